/*
 * Builds a GST return for a date range, either as a multi-sheet Excel workbook or as a JSON file,
 * and ends by writing a message file with the outcome and any collected errors. blGenerateData
 * calls the stored procedure uspGetGSTR1 and reads its result tables by fixed index. It then runs
 * three validations that share one error builder. For XLS it copies chosen result tables into
 * named sheets, renames or captions their columns, adds empty template sheets, and passes the set
 * and matching column widths to LibExcel. For JSON it fills a GSTR1NEW object with B2C, B2B,
 * reverse-charge and export sections, using GetGroupBy to total B2C amounts per place of supply
 * and rate, then serializes it with Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using libxl;
using Newtonsoft.Json;
using BL.Utilities;

namespace BL.GST
{
    /// <summary>
    /// Derives from blGST, from which the ConnectionString and objSystemDef members and the
    /// ValidateGSTIN, ValidateHSN and ValiadteUnClearBill calls used below come; the class declares
    /// no fields of its own, so each run of blGenerateData works only on local state.
    /// </summary>
    class blGSTR1New : blGST
    {
        #region "       Constructor     "

        /// <summary>
        /// Passes nothing to blGST, so an instance built this way relies on whatever blGST's
        /// parameterless constructor leaves in the ConnectionString and objSystemDef that
        /// blGenerateData reads.
        /// </summary>
        public blGSTR1New()
        {

        }

        /// <summary>
        /// Hands all three values to blGST; blGenerateData later uses the inherited
        /// ConnectionString for the stored procedure call and objSystemDef.BranchGSTIN for the JSON
        /// header.
        /// </summary>
        public blGSTR1New(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        #endregion

        #region "           blGenerateData      "

        /// <summary>
        /// ExportType is compared case-sensitively with exactly "XLS" and "JSON"; any other value
        /// still fetches the data and runs the validations, then writes only the message file. Path
        /// is the output file for whichever format is chosen, and DateFrom and DateUpto bound both
        /// the procedure call and the unclear-bill check.
        /// </summary>
        public void blGenerateData(string Path, DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID, string ExportType, bool IsConsolidated)
        {
            // Width arrays are matched to sheets by position in dsExcel. Index 0, the Help sheet,
            // has none, and indexes 1 to 10 line up with B2C, B2B, EXP, SEZ, DE, REV, IMPS, IMPG,
            // IMPGSEZ and ECOM. Each array holds one width per column: B2C's nine columns match
            // the nine entries here, and DE's seventeen match index 5. Adding a column to a sheet
            // therefore needs a width added here too.
            int[][] arrColumnWidth = new int[11][];            
            // Shared by the validations and by the procedure's error rows; its text is written
            // after strMessage into the message file at the end.
            System.Text.StringBuilder SBError = new System.Text.StringBuilder();
            // Stays empty unless one of the two export branches runs to the end, so an unknown
            // ExportType leaves only the error text in the message file.
            string strMessage = "";
            arrColumnWidth[1] = new int[] { 20, 15, 15, 10, 15, 15, 15, 15, 15 };
            arrColumnWidth[2] = new int[] { 20, 20, 10, 10, 10, 15, 15, 15, 15, 10, 10, 15, 15, 15, 15, 15 };
            arrColumnWidth[3] = new int[] { 10, 15, 15, 15, 10, 10, 10, 15, 10, 10, 15, 15, 15 };
            arrColumnWidth[4] = new int[] { 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15 };
            arrColumnWidth[5] = new int[] {15,15,15,15,15,15,15,15,15,15,15,15,15,15,15,15,15};
            arrColumnWidth[6] = new int[] { 20, 20, 15, 15, 15, 10, 10, 10, 15, 15, 15, 15, 15 };
            arrColumnWidth[7] = new int[] { 15, 15, 15, 15, 15, 15 };
            arrColumnWidth[8] = new int[] { 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15 };
            arrColumnWidth[9] = new int[] { 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15 };
            arrColumnWidth[10] = new int[] { 15, 15, 15, 15, 15, 15, 15, 15, 15 };

            // Names and values are paired by position, so both arrays must keep the same order and
            // length; the sixth parameter, New, is always sent as 1.
            string[] strParameter = { "DateFrom", "DateUpto", "FKUserID", "IsConsolidated", "ExportType", "New" };
            object[] objValue = { DateFrom, DateUpto, FKUserID, IsConsolidated,ExportType, 1 };
            // Every later step reads result tables by fixed index: 0, 1, 5, 11, 19 and 21 for
            // Excel, and 1, 3, 6, 9 and 11 for JSON. The procedure's table order is therefore part
            // of this method's contract, and a result set with fewer tables makes those lookups
            // throw.
            DataSet dsData = SystemClass.GlobalConnection.GetDataSet("uspGetGSTR1", strParameter, objValue, ConnectionString);

            // The three checks run before either branch, so their messages reach the message file
            // whatever ExportType is.
            ValidateGSTIN(SBError);
            ValidateHSN(SBError);
            ValiadteUnClearBill(DateFrom, DateUpto, SBError);

            if (ExportType == "XLS")
            {
                // intCnt is the index of the table being filled and moves up by one after each
                // sheet. The sheet order it produces must stay in step with arrColumnWidth.
                int intCnt = 0;
                DataSet dsExcel = new DataSet();
                dsExcel.Tables.Add();
                // The new table has no columns, so Merge with the default MissingSchemaAction adds
                // the whole schema of result table 0; the Help sheet is a straight copy of it.
                dsExcel.Tables[intCnt].Merge(dsData.Tables[0]);
                dsExcel.Tables[intCnt].TableName = "Help";                
                intCnt += 1;

                // The B2C sheet is taken from result table 5, while the JSON b2c section further
                // down groups result table 3.
                dsExcel.Tables.Add();
                dsExcel.Tables[intCnt].TableName = "B2C";
                // Place of Supply
                // Differential% of Tax Rate
                // Supply Covered Under Sec 7 of IGST Act
                // Rate
                // Taxable Value
                // Integrated Tax
                // Central Tax
                // State or UT Tax
                // Cess                
                dsExcel.Tables[intCnt].Columns.Add("POS", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Applicable % of Tax Rate", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("SupplyCovered", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("TaxRate", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("TaxableAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("IGSTAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("CGSTAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("SGSTAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("CessAmt", typeof(decimal));                
                // MissingSchemaAction.Ignore copies only the source columns whose names match
                // those declared above and drops the rest. The declared columns therefore fix the
                // sheet's layout and order, and a declared column the source lacks stays empty.
                dsExcel.Tables[intCnt].Merge(dsData.Tables[5], false, MissingSchemaAction.Ignore);
                foreach (DataRow dr in dsExcel.Tables[intCnt].Rows)
                {
                    // Sets the same value on every row, replacing whatever the merge brought into
                    // this column.
                    dr["SupplyCovered"] = "No";
                }
                // Commits the edits made in the loop for every table in dsExcel before the columns
                // are renamed.
                dsExcel.AcceptChanges();
                // Renaming has to come after the merge, because Merge matches columns by name; if
                // the header text were in place first, no source column would match and every cell
                // would stay empty.
                dsExcel.Tables[intCnt].Columns["POS"].ColumnName = "Place of Supply*";
                dsExcel.Tables[intCnt].Columns["Applicable % of Tax Rate"].ColumnName = "Differential % of Tax Rate*";
                dsExcel.Tables[intCnt].Columns["SupplyCovered"].ColumnName = "Supply Covered Under Sec 7 of IGST Act*";
                dsExcel.Tables[intCnt].Columns["TaxRate"].ColumnName = "Rate*";
                dsExcel.Tables[intCnt].Columns["TaxableAmt"].ColumnName = "Taxable Value*";
                dsExcel.Tables[intCnt].Columns["IGSTAmt"].ColumnName = "Integrated Tax";
                dsExcel.Tables[intCnt].Columns["CGSTAmt"].ColumnName = "Central Tax";
                dsExcel.Tables[intCnt].Columns["SGSTAmt"].ColumnName = "State/UT Tax";
                dsExcel.Tables[intCnt].Columns["CessAmt"].ColumnName = "Cess";
                intCnt += 1;

                // The B2B sheet comes from result table 1, the same table the JSON b2b section
                // reads.
                dsExcel.Tables.Add();
                dsExcel.Tables[intCnt].TableName = "B2B";

                // GSTIN/ UIN of Recipient
                // Invoice Number
                // Invoice Date
                // Invoice Value
                // Place Of Supply
                // Applicable % of Tax Rate
                // Rate
                // Taxable Value
                // Cess Amount


                dsExcel.Tables[intCnt].Columns.Add("GSTNo", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("PartyName", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("DocumentType", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("InvoiceNo", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("InvoiceDate", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("InvoiceValue", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("POS", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("DifferentialRate", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("SupplyCovered", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("HSNCode", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("TaxRate", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("TaxableAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("IGSTAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("CGSTAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("SGSTAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("CessAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Merge(dsData.Tables[1], false, MissingSchemaAction.Ignore);

                foreach (DataRow dr in dsExcel.Tables[intCnt].Rows)
                {
                    dr["SupplyCovered"] = "No";
                    // InvoiceDate is a string column here, so the parsed date is written back as
                    // text in day-month-year form with two-digit day and month.
                    dr["InvoiceDate"] = GeneralClass.BrironexConvert.ToDateTime(dr["InvoiceDate"]).ToString("dd-MM-yyyy");                    
                }
                dsExcel.AcceptChanges();
                dsExcel.Tables[intCnt].Columns["GSTNo"].ColumnName = "GSTIN/UIN of Recipient*";
                dsExcel.Tables[intCnt].Columns["PartyName"].ColumnName = "Trade/Legal Name";
                dsExcel.Tables[intCnt].Columns["DocumentType"].ColumnName = "Document Type*";
                dsExcel.Tables[intCnt].Columns["InvoiceNo"].ColumnName = "Document Number*"; ;
                dsExcel.Tables[intCnt].Columns["InvoiceDate"].ColumnName = "Document Date*";
                dsExcel.Tables[intCnt].Columns["InvoiceValue"].ColumnName = "Document Value*";
                // "Pos" finds the column added as "POS" because DataColumnCollection falls back to
                // a case-insensitive name match when no exact match exists.
                dsExcel.Tables[intCnt].Columns["Pos"].ColumnName = "Place of Supply*";
                dsExcel.Tables[intCnt].Columns["DifferentialRate"].ColumnName = "Differential % of Tax Rate*";
                dsExcel.Tables[intCnt].Columns["SupplyCovered"].ColumnName = "Supply Covered Under Sec 7 of IGST Act*";
                dsExcel.Tables[intCnt].Columns["HSNCode"].ColumnName = "HSN Code";
                dsExcel.Tables[intCnt].Columns["TaxRate"].ColumnName = "Rate*";
                dsExcel.Tables[intCnt].Columns["TaxableAmt"].ColumnName = "Taxable Value*";
                dsExcel.Tables[intCnt].Columns["IGSTAmt"].ColumnName = "Integrated Tax";
                dsExcel.Tables[intCnt].Columns["CGSTAmt"].ColumnName = "Central Tax";
                dsExcel.Tables[intCnt].Columns["SGSTAmt"].ColumnName = "State/UT Tax";
                dsExcel.Tables[intCnt].Columns["CessAmt"].ColumnName = "Cess";
                intCnt += 1;

                // The EXP sheet is taken from result table 11, while the JSON export section reads
                // result table 6.
                dsExcel.Tables.Add();
                dsExcel.Tables[intCnt].TableName = "EXP";
                // Document Number*
                // Document Date*
                // Document Value*
                // Export Type*
                // Port Code
                // Shipping Bill Number
                // Shipping Bill Date
                // HSN Code*
                // Rate* 
                // Taxable Value*
                // Integrated Tax 
                // Cess                
                dsExcel.Tables[intCnt].Columns.Add("DocumentType", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("InvoiceNo", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("InvoiceDate", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("BillAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("ExportType", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("PortCode", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("LRNo", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("LRDate", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("HSNCode", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("TaxRate", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("TaxableAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("IGSTAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Columns.Add("CessAmt", typeof(decimal));
                dsExcel.Tables[intCnt].Merge(dsData.Tables[11], false, MissingSchemaAction.Ignore);

                foreach (DataRow dr in dsExcel.Tables[intCnt].Rows)
                {                 
                    dr["InvoiceDate"] = GeneralClass.BrironexConvert.ToDateTime(dr["InvoiceDate"]).ToString("dd-MM-yyyy");
                    // LRNo and LRDate feed the shipping bill columns. LRDate goes through the same
                    // conversion and format as InvoiceDate, so an empty value becomes whatever
                    // BrironexConvert.ToDateTime returns, formatted the same way.
                    dr["LRDate"] = GeneralClass.BrironexConvert.ToDateTime(dr["LRDate"]).ToString("dd-MM-yyyy");
                }
                dsExcel.Tables[intCnt].Columns["DocumentType"].ColumnName = "Document Type*";
                dsExcel.Tables[intCnt].Columns["InvoiceNo"].ColumnName = "Document Number*"; ;
                dsExcel.Tables[intCnt].Columns["InvoiceDate"].ColumnName = "Document Date*";
                dsExcel.Tables[intCnt].Columns["BillAmt"].ColumnName = "Document Value*";
                dsExcel.Tables[intCnt].Columns["ExportType"].ColumnName = "Export Type*";
                dsExcel.Tables[intCnt].Columns["PortCode"].ColumnName = "Port Code";
                dsExcel.Tables[intCnt].Columns["LRNo"].ColumnName = "Shipping Bill Number";
                dsExcel.Tables[intCnt].Columns["LRDate"].ColumnName = "Shipping Bill Date";
                dsExcel.Tables[intCnt].Columns["HSNCode"].ColumnName = "HSN Code*";
                dsExcel.Tables[intCnt].Columns["TaxRate"].ColumnName = "Rate*";
                dsExcel.Tables[intCnt].Columns["TaxableAmt"].ColumnName = "Taxable Value*";
                dsExcel.Tables[intCnt].Columns["IGSTAmt"].ColumnName = "Integrated Tax";                                
                dsExcel.Tables[intCnt].Columns["CessAmt"].ColumnName = "Cess";
                intCnt += 1;


                dsExcel.Tables.Add();
                dsExcel.Tables[intCnt].TableName = "SEZ";
                // GSTIN of Recipient
                // Trade/Legal Name
                // Document Number*
                // Document Date*
                // Document Value*
                // Place of Supply*
                // GST Payment Type*
                // Differential % of Tax Rate*
                // Would You Claim Refund*
                // HSN Code*
                // Rate*
                // Taxable Value*
                // Integrated Tax
                // Cess
                dsExcel.Tables[intCnt].Columns.Add("Column1", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column2", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column3", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column4", typeof(string));                
                dsExcel.Tables[intCnt].Columns.Add("Column5", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column6", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column7", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column8", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column9", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column10", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column11", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column12", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column13", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column14", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column15", typeof(string));

                dsExcel.Tables[intCnt].Columns["Column1"].ColumnName = "GSTIN of Recipient*";
                dsExcel.Tables[intCnt].Columns["Column2"].ColumnName = "Trade/Legal Name";
                dsExcel.Tables[intCnt].Columns["Column3"].ColumnName = "Document Type*";
                dsExcel.Tables[intCnt].Columns["Column4"].ColumnName = "Document Number*";
                dsExcel.Tables[intCnt].Columns["Column5"].ColumnName = "Document Date*";
                dsExcel.Tables[intCnt].Columns["Column6"].ColumnName = "Document Value*";
                dsExcel.Tables[intCnt].Columns["Column7"].ColumnName = "Place of Supply*";
                dsExcel.Tables[intCnt].Columns["Column8"].ColumnName = "GST Payment Type*";
                dsExcel.Tables[intCnt].Columns["Column9"].ColumnName = "Differential % of Tax Rate*";
                dsExcel.Tables[intCnt].Columns["Column10"].ColumnName = "Would You Claim Refund*";
                dsExcel.Tables[intCnt].Columns["Column11"].ColumnName = "HSN Code*";
                dsExcel.Tables[intCnt].Columns["Column12"].ColumnName = "Rate*";
                dsExcel.Tables[intCnt].Columns["Column13"].ColumnName = "Taxable Value*";
                dsExcel.Tables[intCnt].Columns["Column14"].ColumnName = "Integrated Tax";
                dsExcel.Tables[intCnt].Columns["Column15"].ColumnName = "Cess";                
                intCnt += 1;

                dsExcel.Tables.Add();
                dsExcel.Tables[intCnt].TableName = "DE";                
                // Another empty template, with seventeen columns. Unlike SEZ, it sets Caption and
                // leaves ColumnName as Column1 to Column17.
                dsExcel.Tables[intCnt].Columns.Add("Column1", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column2", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column3", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column4", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column5", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column6", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column7", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column8", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column9", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column10", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column11", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column12", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column13", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column14", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column15", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column16", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column17", typeof(string));

                dsExcel.Tables[intCnt].Columns["Column1"].Caption = "GSTIN of Recipient*";
                dsExcel.Tables[intCnt].Columns["Column2"].Caption = "Trade/Legal Name";
                dsExcel.Tables[intCnt].Columns["Column3"].Caption = "Document Type*";
                dsExcel.Tables[intCnt].Columns["Column4"].Caption = "Document Number*";
                dsExcel.Tables[intCnt].Columns["Column5"].Caption = "Document Date*";
                dsExcel.Tables[intCnt].Columns["Column6"].Caption = "Document Value*";
                dsExcel.Tables[intCnt].Columns["Column7"].Caption = "Place of Supply*";
                dsExcel.Tables[intCnt].Columns["Column8"].Caption = "Differential % of Tax Rate*";
                dsExcel.Tables[intCnt].Columns["Column9"].Caption = "Supply Covered Under Sec 7 of IGST Act*";
                dsExcel.Tables[intCnt].Columns["Column10"].Caption = "Would You Claim Refund*";
                dsExcel.Tables[intCnt].Columns["Column11"].Caption = "HSN Code*";
                dsExcel.Tables[intCnt].Columns["Column12"].Caption = "Rate*";
                dsExcel.Tables[intCnt].Columns["Column13"].Caption = "Taxable Value*";
                dsExcel.Tables[intCnt].Columns["Column14"].Caption = "Integrated Tax";
                dsExcel.Tables[intCnt].Columns["Column15"].Caption = "Central Tax";
                dsExcel.Tables[intCnt].Columns["Column16"].Caption = "State/UT Tax";
                dsExcel.Tables[intCnt].Columns["Column17"].Caption = "Cess";
                intCnt += 1;

                // The REV sheet is taken from result table 19, while the JSON rev section reads
                // result table 9.
                dsExcel.Tables.Add();
                dsExcel.Tables[intCnt].TableName = "REV";

                // Every column here, amounts included, is declared as string, unlike the decimal
                // amounts of the B2C and B2B sheets.
                dsExcel.Tables[intCnt].Columns.Add("GSTNo", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("PartyName", typeof(string));                
                dsExcel.Tables[intCnt].Columns.Add("POS", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Applicable % of Tax Rate", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("SupplyCovered", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("SupplyType", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("HSNCODE", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("TaxRate", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("TaxableAmt", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("IGSTAmt", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("CGSTAmt", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("SGSTAmt", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("CessAmt", typeof(string));
                dsExcel.Tables[intCnt].Merge(dsData.Tables[19], false, MissingSchemaAction.Ignore);

                foreach (DataRow dr in dsExcel.Tables[intCnt].Rows)
                {
                    dr["SupplyCovered"] = "No";
                }
                dsExcel.AcceptChanges();
                // Only captions carry the header text on this sheet; the internal names stay as
                // declared, and the merge relied on them.
                dsExcel.Tables[intCnt].Columns["GSTNo"].Caption = "GSTIN/PAN of Supplier*";
                dsExcel.Tables[intCnt].Columns["PartyName"].Caption = "Trade/Legal Name";
                dsExcel.Tables[intCnt].Columns["POS"].Caption = "Place of Supply*";
                dsExcel.Tables[intCnt].Columns["Applicable % of Tax Rate"].Caption = "Differential % of Tax Rate*";
                dsExcel.Tables[intCnt].Columns["SupplyCovered"].Caption = "Supply Covered Under Sec 7 of IGST Act*";
                dsExcel.Tables[intCnt].Columns["SupplyType"].Caption = "Supply Type";
                dsExcel.Tables[intCnt].Columns["HSNCODE"].Caption = "HSN Code";
                dsExcel.Tables[intCnt].Columns["TaxRate"].Caption = "Rate*";
                dsExcel.Tables[intCnt].Columns["TaxableAmt"].Caption = "Taxable Value*";
                dsExcel.Tables[intCnt].Columns["IGSTAmt"].Caption = "Integrated Tax";
                dsExcel.Tables[intCnt].Columns["CGSTAmt"].Caption = "Central Tax";
                dsExcel.Tables[intCnt].Columns["SGSTAmt"].Caption = "State/UT Tax";
                dsExcel.Tables[intCnt].Columns["CessAmt"].Caption = "Cess"; 
                intCnt += 1;

                dsExcel.Tables.Add();
                // Empty template with six captioned columns and no data.
                dsExcel.Tables[intCnt].TableName = "IMPS";
                dsExcel.Tables[intCnt].Columns.Add("Column1", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column2", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column3", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column4", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column5", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column6", typeof(string));
                
                dsExcel.Tables[intCnt].Columns["Column1"].Caption = "Place of Supply*";
                dsExcel.Tables[intCnt].Columns["Column2"].Caption = "HSN Code*";
                dsExcel.Tables[intCnt].Columns["Column3"].Caption = "Rate*";
                dsExcel.Tables[intCnt].Columns["Column4"].Caption = "Taxable Value*";
                dsExcel.Tables[intCnt].Columns["Column5"].Caption = "Integrated Tax";
                dsExcel.Tables[intCnt].Columns["Column6"].Caption = "Cess";
                intCnt += 1;

                dsExcel.Tables.Add();
                // Empty template with eleven captioned columns and no data.
                dsExcel.Tables[intCnt].TableName = "IMPG";
                dsExcel.Tables[intCnt].Columns.Add("Column1", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column2", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column3", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column4", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column5", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column6", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column7", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column8", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column9", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column10", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column11", typeof(string));

                dsExcel.Tables[intCnt].Columns["Column1"].Caption = "Document Type*";
                dsExcel.Tables[intCnt].Columns["Column2"].Caption = "Port Code*";
                dsExcel.Tables[intCnt].Columns["Column3"].Caption = "Bill of Entry Number*";
                dsExcel.Tables[intCnt].Columns["Column4"].Caption = "Bill of Entry Date*";
                dsExcel.Tables[intCnt].Columns["Column5"].Caption = "Bill of Entry Value*";
                dsExcel.Tables[intCnt].Columns["Column6"].Caption = "Place of Supply*";
                dsExcel.Tables[intCnt].Columns["Column7"].Caption = "HSN Code*";
                dsExcel.Tables[intCnt].Columns["Column8"].Caption = "Rate*";
                dsExcel.Tables[intCnt].Columns["Column9"].Caption = "Taxable Value*";
                dsExcel.Tables[intCnt].Columns["Column10"].Caption = "Integrated Tax Paid";
                dsExcel.Tables[intCnt].Columns["Column11"].Caption = "Cess Paid";
                intCnt += 1;

                dsExcel.Tables.Add();
                // Empty template with thirteen captioned columns and no data.
                dsExcel.Tables[intCnt].TableName = "IMPGSEZ";
                dsExcel.Tables[intCnt].Columns.Add("Column1", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column2", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column3", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column4", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column5", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column6", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column7", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column8", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column9", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column10", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column11", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column12", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column13", typeof(string));

                dsExcel.Tables[intCnt].Columns["Column1"].Caption = "GSTIN of Supplier*";
                dsExcel.Tables[intCnt].Columns["Column2"].Caption = "Trade/Legal Name";
                dsExcel.Tables[intCnt].Columns["Column3"].Caption = "Document Type*";
                dsExcel.Tables[intCnt].Columns["Column4"].Caption = "Port Code*";
                dsExcel.Tables[intCnt].Columns["Column5"].Caption = "Bill of Entry Number*";
                dsExcel.Tables[intCnt].Columns["Column6"].Caption = "Bill of Entry Date*";
                dsExcel.Tables[intCnt].Columns["Column7"].Caption = "Bill of Entry Value*";
                dsExcel.Tables[intCnt].Columns["Column8"].Caption = "Place of Supply*";
                dsExcel.Tables[intCnt].Columns["Column9"].Caption = "HSN Code*";
                dsExcel.Tables[intCnt].Columns["Column10"].Caption = "Rate*";
                dsExcel.Tables[intCnt].Columns["Column11"].Caption = "Taxable Value*";
                dsExcel.Tables[intCnt].Columns["Column12"].Caption = "Integrated Tax Paid";
                dsExcel.Tables[intCnt].Columns["Column13"].Caption = "Cess Paid";
                intCnt += 1;

                dsExcel.Tables.Add();
                // Empty template with nine captioned columns and no data; it is the last sheet and
                // matches arrColumnWidth index 10.
                dsExcel.Tables[intCnt].TableName = "ECOM";
                dsExcel.Tables[intCnt].Columns.Add("Column1", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column2", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column3", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column4", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column5", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column6", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column7", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column8", typeof(string));
                dsExcel.Tables[intCnt].Columns.Add("Column9", typeof(string));

                dsExcel.Tables[intCnt].Columns["Column1"].Caption = "GSTIN of E-com*";
                dsExcel.Tables[intCnt].Columns["Column2"].Caption = "Trade/Legal Name";
                dsExcel.Tables[intCnt].Columns["Column3"].Caption = "Value of suppliers made*";
                dsExcel.Tables[intCnt].Columns["Column4"].Caption = "Value of suppliers Returned*";
                dsExcel.Tables[intCnt].Columns["Column5"].Caption = "Net Value of Supplies";
                dsExcel.Tables[intCnt].Columns["Column6"].Caption = "Integrated Tax";
                dsExcel.Tables[intCnt].Columns["Column7"].Caption = "Central Tax";
                dsExcel.Tables[intCnt].Columns["Column8"].Caption = "State/UT Tax";
                dsExcel.Tables[intCnt].Columns["Column9"].Caption = "Cess";
                intCnt += 1;


                dsExcel.Tables.Add();
                // Error takes the schema and rows of result table 21. It is read only for its
                // ErrorMessage column and is removed before writing, so it never becomes a sheet.
                dsExcel.Tables[intCnt].Merge(dsData.Tables[21]);
                dsExcel.Tables[intCnt].TableName = "Error";                
                intCnt += 1;
                // dsExcel holds twelve tables at this point: Help, the ten sheets and Error.
                if (dsExcel.Tables.Count > 11)
                {                    
                    if (dsExcel.Tables["Error"].Rows.Count > 0)
                    {                        
                        foreach (DataRow dr in dsExcel.Tables["Error"].Rows)
                        {
                            // Each error row adds one line; table 21 must have an ErrorMessage
                            // column, or the indexer throws.
                            SBError.AppendLine(dr["ErrorMessage"].ToString());
                        }
                    }
                }
                // Removing Error leaves eleven tables, indexes 0 to 10, which is the size
                // arrColumnWidth was built for.
                dsExcel.Tables.Remove("Error");
                BL.Main.LibExcel objExcel = new BL.Main.LibExcel(Path);
                // The whole set goes to one call, together with the width arrays matched to tables
                // by position.
                objExcel.SetDataToBook(Path, dsExcel, 1, arrColumnWidth, true);
                strMessage = "Excel File " + Path + " Generated" + "\r\n";
            }
           

            if(ExportType=="JSON")
            {
                // Header fields: gstin comes from the system definition, rtnprd is the two-digit
                // month and four-digit year of DateUpto with no separator, and profile and issez
                // are fixed values.
                GSTR1NEW GST1 = new GSTR1NEW();
                GST1.gstin = objSystemDef.BranchGSTIN;
                GST1.rtnprd = DateUpto.ToString("MMyyyy");
                GST1.profile = "MN";
                GST1.issez = "N";
                // The lists are created before filling, so each section serializes as an array,
                // empty when no rows qualify, rather than as null.
                GST1.b2c = new List<b2c>();
                GST1.b2b = new List<b2b>();
                GST1.rev = new List<rev>();                
                GST1.expwp = new List<expwp>();
                b2c BTC;
                b2b BTB;
                rev BRV;
                expwp BEW;
                // B2C rows are grouped on POS and TaxRate, and each of the five amount columns is
                // summed into a column of the same name.
                IList<string> g = new List<string>();
                g.Add("POS");
                g.Add("TaxRate");                
                IList<DataTableAggregateFunction> h = new List<DataTableAggregateFunction>();
                h.Add(new DataTableAggregateFunction { enmFunction = Utilities.AggregateFunction.sum, ColumnName = "TaxableAmt", OutPutColumnName = "TaxableAmt" });
                h.Add(new DataTableAggregateFunction { enmFunction = Utilities.AggregateFunction.sum, ColumnName = "IGSTAmt", OutPutColumnName = "IGSTAmt" });
                h.Add(new DataTableAggregateFunction { enmFunction = Utilities.AggregateFunction.sum, ColumnName = "CGSTAmt", OutPutColumnName = "CGSTAmt" });
                h.Add(new DataTableAggregateFunction { enmFunction = Utilities.AggregateFunction.sum, ColumnName = "SGSTAmt", OutPutColumnName = "SGSTAmt" });
                h.Add(new DataTableAggregateFunction { enmFunction = Utilities.AggregateFunction.sum, ColumnName = "CessAmt", OutPutColumnName = "CessAmt" });
                DataTable Temp = new DataTable();
                Temp.Columns.Add("POS", typeof(string));
                Temp.Columns.Add("TaxRate", typeof(decimal));
                Temp.Columns.Add("TaxableAmt", typeof(decimal));
                Temp.Columns.Add("IGSTAmt", typeof(decimal));
                Temp.Columns.Add("CGSTAmt", typeof(decimal));
                Temp.Columns.Add("SGSTAmt", typeof(decimal));
                Temp.Columns.Add("CessAmt", typeof(decimal));
                // Returns one row per distinct POS and TaxRate pair of result table 3, with totals
                // in string-typed columns. Sorting and then ToTable(true) orders the pairs and
                // drops exact duplicate rows.
                Temp = this.GetGroupBy(dsData.Tables[3], g, h);                
                Temp.DefaultView.Sort = "POS,TaxRate";
                Temp = Temp.DefaultView.ToTable(true);
                DataRow[] arr;
                string POS = "";
                // Because rows are sorted by POS, each place of supply forms one run, and a b2c
                // entry starts at its first row; rows with an empty POS are skipped. Rows (A,5),
                // (A,12) and (B,5) give two entries: A with two items and B with one.
                foreach (DataRow dr in Temp.Rows)
                {
                    if (POS != GeneralClass.BrironexConvert.ToString(dr["POS"]) && GeneralClass.BrironexConvert.ToString(dr["POS"]) != "")
                    {
                        POS = GeneralClass.BrironexConvert.ToString(dr["POS"]);
                        BTC = new b2c();
                        BTC.sec7act = "N";
                        BTC.pos = GeneralClass.BrironexConvert.ToString(dr["POS"]);
                        BTC.rfndelg = "Y";
                        // The Select gathers all rate rows of this POS at once, so the later rows
                        // of the same run only move the loop on.
                        arr = Temp.Select("POS='" + dr["POS"].ToString() + "'");
                        if (arr.Length > 0)
                        {
                            BTC.items = new List<items>();
                            items itm;
                            foreach (DataRow dr1 in arr)
                            {
                                itm = new items();
                                // Formatting with two decimals and parsing back rounds each amount
                                // to two places, so 1234.5678 becomes 1234.57. The same pattern is
                                // used for every JSON amount below.
                                itm.txval = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr1["TaxableAmt"]).ToString("0.00"));
                                itm.rate = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr1["TaxRate"]).ToString("0.00"));
                                itm.igst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr1["IGSTAmt"]).ToString("0.00"));
                                itm.cgst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr1["CGSTAmt"]).ToString("0.00"));
                                itm.sgst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr1["SGSTAmt"]).ToString("0.00"));
                                itm.cess = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr1["CessAmt"]).ToString("0.00"));
                                BTC.items.Add(itm);
                            }
                        }
                        GST1.b2c.Add(BTC);
                    }
                }
                string GSTNo="";
                string Inv="";
                decimal TotInvoiceValue = 0;
                DataTable dtB2B = new DataTable();
                // Sorting by GSTNo and then InvoiceNo makes each recipient, and each invoice
                // within it, a contiguous run; ToTable(true) also drops rows that are identical in
                // every column.
                dsData.Tables[1].DefaultView.Sort = "GSTNo,InvoiceNo";
                dtB2B = dsData.Tables[1].DefaultView.ToTable(true);
                foreach (DataRow dr in dtB2B.Rows)
                {
                    // A b2b entry starts at each change of recipient, and rows with an empty GSTNo
                    // are left out of the JSON.
                    if (GSTNo != GeneralClass.BrironexConvert.ToString(dr["GSTNo"]) && GeneralClass.BrironexConvert.ToString(dr["GSTNo"]) != "")
                    {
                        GSTNo = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]);
                        BTB = new b2b();
                        BTB.ctin = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]);
                        BTB.docs = new List<docs>();
                        DataRow[] arr1 = dtB2B.Select("GSTNo='" + dr["GSTNo"].ToString() + "'");
                        // Inv is reset per recipient, so the first invoice of each recipient is
                        // always picked up, even if its number equals the last invoice of the
                        // previous recipient.
                        Inv = "";
                        foreach (DataRow dr1 in arr1)
                        {
                            // Within a recipient, each change of InvoiceNo starts one docs entry;
                            // rows with an empty invoice number are skipped.
                            if (Inv != GeneralClass.BrironexConvert.ToString(dr1["InvoiceNo"]) && GeneralClass.BrironexConvert.ToString(dr1["InvoiceNo"]) != "")
                            {
                                docs Invoices = new docs();
                                Inv = GeneralClass.BrironexConvert.ToString(dr1["InvoiceNo"]);
                                Invoices.doctyp = "I";
                                if (GeneralClass.BrironexConvert.ToString(dr1["DocumentType"]) == "Credit Note")
                                {
                                    Invoices.doctyp = "C";
                                }
                                if (GeneralClass.BrironexConvert.ToString(dr1["DocumentType"]) == "Debit Note")
                                {
                                    Invoices.doctyp = "D";
                                }
                                Invoices.sec7act = "N";
                                Invoices.rfndelg = "Y";
                                Invoices.pos = GeneralClass.BrironexConvert.ToString(dr1["pos"]);
                                Invoices.doc = new doc();
                                Invoices.doc.num = GeneralClass.BrironexConvert.ToString(dr1["InvoiceNo"]);
                                // The date is passed as the text BrironexConvert.ToString gives
                                // for the stored value; it is not reformatted as it is on the
                                // Excel side.
                                Invoices.doc.dt = GeneralClass.BrironexConvert.ToString(dr1["InvoiceDate"]);
                                Invoices.doc.val =0;
                                Invoices.items = new List<itemshsn>();
                                // Takes every line of this invoice at once; the filter includes
                                // GSTNo, so the same invoice number under two recipients stays
                                // separate.
                                arr = dtB2B.Select("GSTNo='" + dr1["GSTNo"].ToString() + "' AND InvoiceNo='" + dr1["InvoiceNo"].ToString() + "'");
                                TotInvoiceValue = 0;
                                foreach (DataRow dr2 in arr)
                                {
                                    itemshsn itmhsn = new itemshsn();
                                    itmhsn.hsn = GeneralClass.BrironexConvert.ToString(dr2["hsncode"]);
                                    itmhsn.txval = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["TaxableAmt"]).ToString("0.00"));
                                    itmhsn.rate = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["TaxRate"]).ToString("0.00"));
                                    itmhsn.igst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["IGSTAmt"]).ToString("0.00"));
                                    itmhsn.sgst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["SGSTAmt"]).ToString("0.00"));
                                    itmhsn.cgst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["CGSTAmt"]).ToString("0.00"));
                                    itmhsn.cess = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["CessAmt"]).ToString("0.00"));
                                    Invoices.items.Add(itmhsn);

                                    // Adds the taxable value and all four taxes of each line, each
                                    // already rounded to two places.
                                    TotInvoiceValue = TotInvoiceValue + itmhsn.txval+itmhsn.igst + itmhsn.sgst + itmhsn.cgst + itmhsn.cess;
                                }
                                // Rounds the invoice total to a whole amount, with halves rounding
                                // away from zero, so lines totalling 1050.50 give 1051.
                                Invoices.doc.val = Math.Round(TotInvoiceValue,0, MidpointRounding.AwayFromZero);
                                BTB.docs.Add(Invoices);
                            }
                            
                        }
                        
                        GST1.b2b.Add(BTB);
                    }
                }                
                GSTNo = "";
                // Result table 9 is walked in its own order, without sorting. One rev entry per
                // GSTIN comes out only when the procedure returns each GSTIN's rows next to each
                // other.
                foreach (DataRow dr in dsData.Tables[9].Rows)
                {
                    if (GSTNo != GeneralClass.BrironexConvert.ToString(dr["GSTNo"]) && GeneralClass.BrironexConvert.ToString(dr["GSTNo"]) != "")
                    {
                        GSTNo = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]);
                        BRV = new rev();
                        BRV.ctin = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]);
                        // type is taken from the first row of the GSTIN, and suptyp is assigned
                        // intra only when that type is P; otherwise it is not assigned here.
                        BRV.type = GeneralClass.BrironexConvert.ToString(dr["type"]);
                        BRV.docs = new List<docsR>();
                        // Each rev entry holds exactly one docsR, which carries every line of that
                        // GSTIN gathered by the Select below.
                        docsR Invoices = new docsR();
                        if (GeneralClass.BrironexConvert.ToString(dr["type"]) == "P")
                        {
                            Invoices.suptyp = "intra";
                        }
                        Invoices.sec7act = "N";
                        Invoices.pos = GeneralClass.BrironexConvert.ToString(dr["pos"]);
                        Invoices.rfndelg = "Y";
                        Invoices.items = new List<itemshsn>();
                        arr = dsData.Tables[9].Select("GSTNo='" + dr["GSTNo"].ToString() + "'");                        
                        foreach (DataRow dr2 in arr)
                        {
                            itemshsn itmhsn = new itemshsn();
                            itmhsn.hsn = GeneralClass.BrironexConvert.ToString(dr2["hsncode"]);
                            itmhsn.txval = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["TaxableAmt"]).ToString("0.00"));
                            itmhsn.rate = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["TaxRate"]).ToString("0.00"));
                            itmhsn.igst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["IGSTAmt"]).ToString("0.00"));
                            itmhsn.sgst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["SGSTAmt"]).ToString("0.00"));
                            itmhsn.cgst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["CGSTAmt"]).ToString("0.00"));
                            itmhsn.cess = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["CessAmt"]).ToString("0.00"));
                            Invoices.items.Add(itmhsn);                            
                        }                        
                        BRV.docs.Add(Invoices);
                        GST1.rev.Add(BRV);
                    }
                }
                Inv = "";
                // Result table 6 is walked unsorted, and an export entry starts at each change of
                // InvoiceNo, so the lines of one invoice are expected to be adjacent.
                foreach (DataRow dr in dsData.Tables[6].Rows)
                {
                    if (Inv != GeneralClass.BrironexConvert.ToString(dr["InvoiceNo"]) && GeneralClass.BrironexConvert.ToString(dr["InvoiceNo"]) != "")
                    {
                        Inv = GeneralClass.BrironexConvert.ToString(dr["InvoiceNo"]);
                        BEW = new expwp();
                        BEW.doctype = "I";
                        if (GeneralClass.BrironexConvert.ToString(dr["DocumentType"]) == "Credit Note")
                        {
                            BEW.doctype = "C";
                        }
                        if (GeneralClass.BrironexConvert.ToString(dr["DocumentType"]) == "Debit Note")
                        {
                            BEW.doctype = "D";
                        }
                        BEW.rfndelg = "Y";
                        BEW.doc = new doc();
                        BEW.doc.num = GeneralClass.BrironexConvert.ToString(dr["InvoiceNo"]);
                        BEW.doc.dt = GeneralClass.BrironexConvert.ToString(dr["InvoiceDate"]);
                        BEW.doc.val = 0;
                        // Shipping bill details come from the invoice's first row. Its date is
                        // reformatted to day-month-year, while doc.dt keeps the raw text.
                        BEW.sb = new sb();
                        BEW.sb.num = GeneralClass.BrironexConvert.ToString(dr["LRNo"]);
                        BEW.sb.dt = GeneralClass.BrironexConvert.ToDateTime(dr["LRDate"]).ToString("dd-MM-yyyy");
                        BEW.sb.pcode = GeneralClass.BrironexConvert.ToString(dr["PortCode"]);
                        BEW.items = new List<itemsexpwp>();
                        TotInvoiceValue = 0;
                        arr = dsData.Tables[6].Select("InvoiceNo='" + dr["InvoiceNo"].ToString() + "'");
                        foreach (DataRow dr2 in arr)
                        {
                            itemsexpwp itmhsn = new itemsexpwp();
                            itmhsn.hsn = GeneralClass.BrironexConvert.ToString(dr2["HSNCode"]);
                            itmhsn.txval = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["TaxableAmt"]).ToString("0.00"));
                            itmhsn.rate = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["TaxRate"]).ToString("0.00"));
                            itmhsn.igst = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["IGSTAmt"]).ToString("0.00"));                            
                            itmhsn.cess = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr2["CessAmt"]).ToString("0.00"));
                            BEW.items.Add(itmhsn);
                            // The export value adds only taxable value, IGST and cess, since these
                            // items have no central or state tax fields. It is rounded to a whole
                            // amount the same way as B2B.
                            TotInvoiceValue = TotInvoiceValue + itmhsn.txval + itmhsn.igst + itmhsn.cess;
                        }
                        BEW.doc.val = Math.Round(TotInvoiceValue, 0, MidpointRounding.AwayFromZero);
                        GST1.expwp.Add(BEW);
                    }
                    if (dsData.Tables.Count > 10)
                    {
                        if (dsData.Tables[11].Rows.Count > 0)
                        {
                            foreach (DataRow dr1 in dsData.Tables[11].Rows)
                            {
                                SBError.AppendLine(dr1["ErrorMessage"].ToString());
                            }
                        }
                    }
                }
                // Serialized with default settings, so property names follow the class
                // definitions; WriteAllText replaces any existing file at Path.
                string Js = JsonConvert.SerializeObject(GST1);                
                System.IO.File.WriteAllText(Path, Js);
                strMessage = "Json File " + Path + " Generated" + "\r\n";
            }
            // The message file is overwritten on every run, so it holds only the latest result.
            // The BRIRONEXTemp folder must already exist.
            System.IO.File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\GSTR1Error.txt", strMessage + "\r\n" + SBError.ToString());            
        }

        #endregion

        #region "              GetGroupBy       "
        /// <summary>
        /// Returns one row per distinct combination of the group columns, plus one column per
        /// aggregate holding dtSource.Compute over the source rows that match that combination. The
        /// output columns are added without a type and so hold strings, which callers convert back
        /// with ToDecimal.
        /// </summary>
        private DataTable GetGroupBy(DataTable dtSource, IList<string> _groupByColumnNames, IList<DataTableAggregateFunction> _fielsForCal)
        {
            // ToTable(true, names) keeps only the named columns and removes duplicate
            // combinations, giving the group keys.
            DataTable dtDistinct = dtSource.DefaultView.ToTable(true, _groupByColumnNames.ToArray());
            foreach (DataTableAggregateFunction agg in _fielsForCal)
            {
                dtDistinct.Columns.Add(agg.OutPutColumnName);
            }

            for (int i = 0; i < dtDistinct.Rows.Count; i++)
            {
                string filterString = string.Empty;
                // The filter grows one group column at a time. Long and decimal values are written
                // bare, and anything else is quoted, so POS A with rate 5 gives POS = 'A' AND
                // TaxRate = 5.
                for (int j = 0; j < _groupByColumnNames.Count; j++)
                {
                    if (j > 0)
                    {
                        filterString += " AND ";
                    }

                    if (dtDistinct.Columns[_groupByColumnNames[j]].DataType == typeof(long))
                    {
                        filterString += _groupByColumnNames[j] + " = " + dtDistinct.Rows[i][_groupByColumnNames[j]].ToString();
                    }
                    else if (dtDistinct.Columns[_groupByColumnNames[j]].DataType == typeof(decimal))
                    {
                        filterString += _groupByColumnNames[j] + " = " + dtDistinct.Rows[i][_groupByColumnNames[j]].ToString();
                    }
                    else
                    {
                        filterString += _groupByColumnNames[j] + " = '" + dtDistinct.Rows[i][_groupByColumnNames[j]].ToString() + "'";
                    }

                    // The aggregates are computed inside the group-column loop, so each one is
                    // evaluated once per partial filter; the pass with the complete filter comes
                    // last and sets the value that remains.
                    foreach (DataTableAggregateFunction agg in _fielsForCal)
                    {
                        try
                        {
                            // The expression is the enum value's name followed by the column in
                            // brackets, e.g. sum(TaxableAmt). If Compute throws, the empty catch
                            // leaves the cell at its previous value.
                            dtDistinct.Rows[i][agg.OutPutColumnName] = dtSource.Compute(agg.enmFunction + "(" + agg.ColumnName + ")", filterString);
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
            }

            return dtDistinct;
        }

        #endregion

    }

 
}
