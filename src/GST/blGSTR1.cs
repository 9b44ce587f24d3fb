/*
 * Builds a GSTR1 export for a date range as CSV files, an Excel workbook or a JSON return
 * document. blGenerateData calls uspGetGSTR1 and names its result tables by position according to
 * ExportType and RptType. It then sets column captions, drops rows whose rounded taxable amount is
 * negative, and adds a docs table built from uspGetDocumentDtl. For XLS it fills a parallel
 * dataset of summary cells per sheet; LibExcel then creates the workbook and its formats, and
 * SetDataToBook writes one sheet per table. For JSON it walks sorted rows, grouping consecutive
 * rows into nested recipient, invoice and item objects before serializing, and a completed run
 * ends by writing the result message and collected errors to a text file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GeneralClass;
using System.Data;
using System.IO;
using SystemClass;
using libxl;

namespace BL.GST
{
    /// <summary>
    /// Holds the libxl workbook and its cell formats as instance state. LibExcel must run before
    /// SetDataToBook, because SetDataToBook writes through oBook and the format fields that
    /// LibExcel creates on it.
    /// </summary>
    class blGSTR1: blGST
    {
        /// <summary>
        /// Workbook created by LibExcel (XmlBook for .xlsx paths, BinBook otherwise); SetDataToBook
        /// adds one sheet per table to it and saves it to the given path.
        /// </summary>
        public libxl.Book oBook;
        /// <summary>
        /// Wrapping format that SetDataToBook applies to the caption cells of non-numeric columns.
        /// </summary>
        public libxl.Format oFormatWrap;
        /// <summary>
        /// Right-aligned, wrapping format applied to the caption cells of numeric columns and to
        /// summary cells whose text reads as a number.
        /// </summary>
        public libxl.Format oFormatRAlign;
        public libxl.Format oFormatCAlign;
        public libxl.Format oNumFormat;
        public libxl.Format oNumD2Format;
        /// <summary>
        /// Uses the dd/mm/yyyy custom number format registered in LibExcel; DateTime cells get it
        /// unless MMddyyyyFormat is true.
        /// </summary>
        public libxl.Format oDateFormat;
        public libxl.Format oCTextFormat;
        /// <summary>
        /// Left-aligned, vertically centred format that SetDataToBook gives to the blank cell it
        /// writes for an empty text value.
        /// </summary>
        public libxl.Format oLTextFormat;
        /// <summary>
        /// The border, wrap and bold variants from here on are all built in LibExcel from the same
        /// alignment settings, combined with a thin border, wrapping or the bold Arial 10 header
        /// font.
        /// </summary>
        public libxl.Format oCTextBorder;
        public libxl.Format oLTextBorder;
        public libxl.Format oCTextWrap;
        public libxl.Format oLTextWrap;
        public libxl.Format oCTextBorderWrap;
        public libxl.Format oLTextBorderWrap;
        public libxl.Format oCTextBold;
        public libxl.Format oLTextBold;
        public libxl.Format oCTextBoldWrap;
        public libxl.Format oLTextBoldWrap;
        public libxl.Format oCTextBoldWrapBorder;
        public libxl.Format oLTextBoldWrapBorder;
        public libxl.Format oCTextBoldBorder;
        public libxl.Format oLTextBoldBorder;
        public libxl.Format oNumBorder;
        public libxl.Format oNumD2Border;
        public libxl.Format oDateBorder;
        /// <summary>
        /// Format using the library's built-in NUMFORMAT_DATE; it replaces oDateFormat for date
        /// cells when MMddyyyyFormat is true.
        /// </summary>
        public libxl.Format oMMDateFormat;

        /// <summary>
        /// When true, SetDataToBook writes date cells with oMMDateFormat instead of the dd/mm/yyyy
        /// oDateFormat; it defaults to false and no shown code sets it.
        /// </summary>
        public Boolean MMddyyyyFormat = false;
      
        /// <summary>
        /// Performs no setup of its own.
        /// </summary>
        public blGSTR1()
        {

        }

        /// <summary>
        /// Hands the connection string, system definition and return types to blGST; blGenerateData
        /// later reads ConnectionString and objSystemDef as inherited members.
        /// </summary>
        public blGSTR1(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base (ConnectionString, objSystemDef , objReturnTypes)
        {         
            
        }

        /// <summary>
        /// Produces the return for DateFrom to DateUpto. ExportType "CSV" treats Path as a folder
        /// and writes one file per section, "XLS" treats Path as the workbook file, and "JSON"
        /// treats Path as the output file. RptType "Y" adds the b2cl, b2cs, cdnur, exp, exemp, hsn
        /// and docs sections; "Q" names only b2b and cdnr, plus b2ba and cdnra for XLS.
        /// FKLocationID is passed only to the documents query. Validation messages are gathered and
        /// written to the error file at the end rather than thrown.
        /// </summary>
        public void blGenerateData(string Path, DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID, string ExportType, Boolean IsConsolidated, string RptType,bool DrNoteInCDNR)
        {
            // Column widths per sheet. SetDataToBook applies them by sheet position, with index 0
            // for the first sheet, 1 for the second and so on, not by table name. A sheet past
            // index 9, or a column past the end of its row, gets no explicit width.
            int[][] ColWidthArray = new int[10][];
            // Summary cells for XLS. Each table holds (RowNo, ColumnNo, Data) triples that
            // SetDataToBook writes on the matching sheet above the column captions.
            DataSet dsExportData = new DataSet();

            // Collects validation messages, negative-amount reports and the procedure's error
            // rows. Nothing checks it to stop the export; it only ends up in the error file.
            StringBuilder ErrorMessage = new StringBuilder();
            string Message = "";
            DataTable dtb2b = null;
            DataTable dtb2ba = null;
            DataTable dtb2cl = null;
            DataTable dtb2cla = null;
            DataTable dtb2cs = null;
            DataTable dtb2csa = null;
            DataTable dtcdnr = null;
            DataTable dtcdnra = null;
            DataTable dtcdnur = null;
            DataTable dtcdnura = null;
            DataTable dtexp = null;
            DataTable dtexpa = null;
            DataTable dtAT = null;
            DataTable dtATA = null;
            DataTable dtATAdj = null;
            DataTable dtATAAdj = null;
            DataTable dtexemp = null;
            DataTable dthsn = null;
            // Documents-issued table filled from uspGetDocumentDtl below. It is appended to ds,
            // and so exported, only when RptType is "Y".
            DataTable dtB2B = new DataTable("docs");
            ColWidthArray[0] = new int[] { 20 }; //Help
            ColWidthArray[1] = new int[] { 20, 30, 15, 15, 15, 30, 10, 10, 20, 10, 15, 15}; //b2b,sez,de
            ColWidthArray[2] = new int[] { 15, 15, 15, 30, 10, 15, 15, 20 }; //b2ba
            ColWidthArray[3] = new int[] { 10, 30, 10, 15, 15, 20 }; //b2cl
            ColWidthArray[4] = new int[] { 20, 30, 15, 15, 15, 15, 10, 30, 15, 10, 15, 15,10 }; //cdnr
            ColWidthArray[5] = new int[] { 10, 15, 15, 10, 15, 15, 30, 15, 10, 15, 15, 10 }; //cdnra
            ColWidthArray[6] = new int[] { 10, 20, 20, 20, 15, 15, 12, 20, 20, 20, 20 }; //cdnur
            ColWidthArray[7] = new int[] { 50, 40, 40, 40 }; //b2cs
            ColWidthArray[8] = new int[] { 10, 30, 20, 10, 15, 15, 15, 15,15,15 }; //exp
            dtB2B.Columns.Add("DocType", Type.GetType("System.String"));
            dtB2B.Columns.Add("FromBillNo", Type.GetType("System.String"));
            dtB2B.Columns.Add("ToBillNo", Type.GetType("System.String"));
            dtB2B.Columns.Add("TotBills", Type.GetType("System.Int32"));
            dtB2B.Columns.Add("Cancelled", Type.GetType("System.Int32"));
            ColWidthArray[9] = new int[] { 40, 15, 15, 10, 10 }; //docs

            //Fetch Unfiltered/Unvalidated data
            String[] ParamName = new string[] { "DateFrom", "DateUpto", "FKUserID", "IsConsolidated", "ExportType", "RptType", "DrNoteInCDNR" };
            // The procedure's result tables are identified purely by position. The count and order
            // of tables it returns must match the ExportType and RptType branching below exactly;
            // one extra or missing table shifts every later name.
            object[] ParamValue = new object[] { DateFrom, DateUpto, FKUserID, IsConsolidated, ExportType, RptType, DrNoteInCDNR };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetGSTR1", ParamName, ParamValue, ConnectionString);
            // Running position into ds.Tables. For XLS with "Y": 0 Help, 1 b2b,sez,de, 2 b2ba, 3
            // b2cl, 4 b2cla, 5 b2cs, 6 b2csa, 7 cdnr, 8 cdnra, 9 cdnur, 10 cdnura, 11 exp, 12
            // expa, 13 at, 14 ata, 15 atadj, 16 atadja, 17 exemp, 18 hsn, 19 Error, then docs
            // appended as 20.
            int TableIndex = 0;
            // The first table is always named Help. dtAT refers to it until the XLS branch under
            // "Y" reassigns dtAT to the at table.
            dtAT = ds.Tables[TableIndex];
            // Renaming lets later code reach tables by name, such as ds.Tables["Error"], and the
            // names become the sheet names in the workbook.
            ds.Tables[TableIndex].TableName = "Help";
            TableIndex++;
            dtb2b = ds.Tables[TableIndex];
            ds.Tables[TableIndex].TableName = "b2b,sez,de";
            TableIndex++;
            // Amendment tables (b2ba, b2cla, b2csa, cdnra, cdnura, expa and the at group) are
            // expected only for XLS, so other export types do not reserve positions for them.
            if (ExportType == "XLS")
            {
                dtb2ba = ds.Tables[TableIndex];
                ds.Tables[TableIndex].TableName = "b2ba";
                TableIndex++;
            }
            // RptType "Y" adds the b2cl and b2cs positions. With "Q" these variables stay null,
            // and the XLS summary blocks below test for null before using them.
            if (RptType == "Y")
            {
                dtb2cl = ds.Tables[TableIndex];
                ds.Tables[TableIndex].TableName = "b2cl";
                TableIndex++;
                if (ExportType == "XLS")
                {
                    dtb2cla = ds.Tables[TableIndex];
                    ds.Tables[TableIndex].TableName = "b2cla";
                    TableIndex++;
                }
                dtb2cs = ds.Tables[TableIndex];
                ds.Tables[TableIndex].TableName = "b2cs";
                TableIndex++;
                if (ExportType == "XLS")
                {
                    dtb2csa = ds.Tables[TableIndex];
                    ds.Tables[TableIndex].TableName = "b2csa";
                    TableIndex++;
                }
            }
            dtcdnr = ds.Tables[TableIndex];
            ds.Tables[TableIndex].TableName = "cdnr";
            TableIndex++;
            if (ExportType == "XLS")
            {
                dtcdnra = ds.Tables[TableIndex];
                ds.Tables[TableIndex].TableName = "cdnra";
                TableIndex++;
            }
            // Second block used only with "Y". Here the procedure's Error table is the one
            // directly after hsn.
            if (RptType == "Y")
            {
                dtcdnur = ds.Tables[TableIndex];
                ds.Tables[TableIndex].TableName = "cdnur";
                TableIndex++;
                if (ExportType == "XLS")
                {
                    dtcdnura = ds.Tables[TableIndex];
                    ds.Tables[TableIndex].TableName = "cdnura";
                    TableIndex++;
                }
                dtexp = ds.Tables[TableIndex];
                ds.Tables[TableIndex].TableName = "exp";
                TableIndex++;
                if (ExportType == "XLS")
                {
                    dtexpa = ds.Tables[TableIndex];
                    ds.Tables[TableIndex].TableName = "expa";
                    TableIndex++;
                    dtAT = ds.Tables[TableIndex];
                    ds.Tables[TableIndex].TableName = "at";
                    TableIndex++;
                    dtATA = ds.Tables[TableIndex];
                    ds.Tables[TableIndex].TableName = "ata";
                    TableIndex++;
                    dtATAdj = ds.Tables[TableIndex];
                    ds.Tables[TableIndex].TableName = "atadj";
                    TableIndex++;
                    dtATAAdj = ds.Tables[TableIndex];
                    ds.Tables[TableIndex].TableName = "atadja";
                    TableIndex++;
                }
                dtexemp = ds.Tables[TableIndex];
                ds.Tables[TableIndex].TableName = "exemp";
                TableIndex++;
                dthsn = ds.Tables[TableIndex];
                ds.Tables[TableIndex].TableName = "hsn";
                TableIndex++;
                ds.Tables[TableIndex].TableName = "Error";
                TableIndex++;
                // dtB2B does not come from the procedure. It is added to ds so that it is exported
                // and summarised like the procedure's sections.
                ds.Tables.Add(dtB2B);
                // Renaming by TableIndex assumes docs landed at that index, that is, the procedure
                // returned nothing after its Error table; dtB2B was already named docs when it was
                // created.
                ds.Tables[TableIndex].TableName = "docs";
                TableIndex++;
            }
            else if (RptType == "Q")
            {
                // For "Q" only the last table is renamed to Error. Any tables between cdnra (or
                // cdnr) and the last keep whatever names they came back with.
                ds.Tables[ds.Tables.Count - 1].TableName = "Error";
            }

            // Builds one empty summary table per ds table, in the same order and with the same
            // names, after docs has been added. SetDataToBook pairs the two datasets by index, so
            // they must keep the same table order from here on.
            if (ExportType == "XLS")
            {
                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    DataTable dtHelp = new DataTable();
                    dsExportData.Tables.Add(dtHelp);
                    dsExportData.Tables[i].TableName = ds.Tables[i].TableName;
                    // The column order is fixed: SetDataToBook reads RowNo, ColumnNo and Data as
                    // items 0, 1 and 2. RowNo and ColumnNo are zero-based sheet coordinates and
                    // Data is the cell text.
                    dsExportData.Tables[i].Columns.Add("RowNo", Type.GetType("System.Int32"));
                    dsExportData.Tables[i].Columns.Add("ColumnNo", Type.GetType("System.Int32"));
                    dsExportData.Tables[i].Columns.Add("Data", Type.GetType("System.String"));
                }
            }

            // Captions become the column headers that SetDataToBook writes on each sheet. Later
            // code and the JSON section still read the columns by their names.
            dtb2b.Columns["GSTNo"].Caption = "GSTIN/UIN of Recipient";
            dtb2b.Columns["PartyName"].Caption = "Receiver Name";
            dtb2b.Columns["InvoiceNo"].Caption = "Invoice Number";
            dtb2b.Columns["InvoiceDate"].Caption = "Invoice date";
            dtb2b.Columns["InvoiceValue"].Caption = "Invoice Value";
            dtb2b.Columns["Pos"].Caption = "Place Of Supply";
            dtb2b.Columns["ReverseCharge"].Caption = "Reverse Charge";
            dtb2b.Columns["InvoiceType"].Caption = "Invoice Type";
            dtb2b.Columns["EGSTNo"].Caption = "E-Commerce GSTIN";
            dtb2b.Columns["TaxRate"].Caption = "Rate";
            dtb2b.Columns["TaxableAmt"].Caption = "Taxable Value";
            dtb2b.Columns["CessAmt"].Caption = "Cess Amount";
            // The tax split captions matter only while these columns exist; non-JSON exports
            // remove them further down.
            dtb2b.Columns["IGSTAmt"].Caption = "IGSTAmt";
            dtb2b.Columns["CGSTAmt"].Caption = "CGSTAmt";
            dtb2b.Columns["SGSTAmt"].Caption = "SGSTAmt";

            // b2cl and b2cs exist only for "Y", so their captions are set only then; with "Q"
            // these references would be null.
            if (RptType == "Y")
            {
                dtb2cl.Columns["InvoiceNo"].Caption = "Invoice Number";
                dtb2cl.Columns["InvoiceDate"].Caption = "Invoice date";
                dtb2cl.Columns["InvoiceValue"].Caption = "Invoice Value";
                dtb2cl.Columns["Pos"].Caption = "Place Of Supply";
                dtb2cl.Columns["TaxRate"].Caption = "Rate";
                dtb2cl.Columns["TaxableAmt"].Caption = "Taxable Value";
                dtb2cl.Columns["IGSTAmt"].Caption = "IGSTAmt";
                dtb2cl.Columns["CessAmt"].Caption = "Cess Amount";
                dtb2cl.Columns["EGSTNo"].Caption = "E-Commerce GSTIN";

                dtb2cs.Columns["InvoiceType"].Caption = "Type";
                dtb2cs.Columns["Pos"].Caption = "Place Of Supply";
                dtb2cs.Columns["TaxRate"].Caption = "Rate";
                dtb2cs.Columns["TaxableAmt"].Caption = "Taxable Value";
                dtb2cs.Columns["CessAmt"].Caption = "Cess Amount";
                dtb2cs.Columns["EGSTNo"].Caption = "E-Commerce GSTIN";
                dtb2cs.Columns["IGSTAmt"].Caption = "IGSTAmt";
                dtb2cs.Columns["CGSTAmt"].Caption = "CGSTAmt";
                dtb2cs.Columns["SGSTAmt"].Caption = "SGSTAmt";
            }

            // In cdnr the InvoiceValue column carries the note value and DocType the note type,
            // hence their captions.
            dtcdnr.Columns["GSTNo"].Caption = "GSTIN/UIN of Recipient";
            dtcdnr.Columns["PartyName"].Caption = "Receiver Name";
            dtcdnr.Columns["CDNNo"].Caption = "Note Number";
            dtcdnr.Columns["CDNDate"].Caption = "Note Date";
            dtcdnr.Columns["DocType"].Caption = "Note Type";
            dtcdnr.Columns["Pos"].Caption = "Place Of Supply";
            dtcdnr.Columns["ReverseCharge"].Caption = "Reverse Charge";
            dtcdnr.Columns["NoteSupplyType"].Caption = "Note Supply Type";
            dtcdnr.Columns["InvoiceValue"].Caption = "Note Value";
            dtcdnr.Columns["TaxRate"].Caption = "Rate";
            dtcdnr.Columns["TaxableAmt"].Caption = "Taxable Value";
            dtcdnr.Columns["CessAmt"].Caption = "Cess Amount";
            dtcdnr.Columns["IGSTAmt"].Caption = "IGST Amount";
            dtcdnr.Columns["CGSTAmt"].Caption = "CGST Amount";
            dtcdnr.Columns["SGSTAmt"].Caption = "SGST Amount";

            // cdnur, exp, exemp, hsn and docs all exist only for "Y".
            if (RptType == "Y")
            {
                dtcdnur.Columns["URType"].Caption = "UR Type";
                dtcdnur.Columns["CDNNo"].Caption = "Note Number";
                dtcdnur.Columns["CDNDate"].Caption = "Note Date";
                dtcdnur.Columns["DocType"].Caption = "Note Type";
                dtcdnur.Columns["Pos"].Caption = "Place Of Supply";
                dtcdnur.Columns["InvoiceValue"].Caption = "Note Value";
                dtcdnur.Columns["TaxRate"].Caption = "Rate";
                dtcdnur.Columns["TaxableAmt"].Caption = "Taxable Value";
                dtcdnur.Columns["IGSTAmt"].Caption = "IGST Amount";
                dtcdnur.Columns["CessAmt"].Caption = "Cess Amount";

                // ExportType here is a column of the exp table. The JSON section splits export
                // rows on its WOPAY and WPAY values; it is unrelated to the ExportType parameter.
                dtexp.Columns["ExportType"].Caption = "Export Type";
                dtexp.Columns["InvoiceNo"].Caption = "Invoice Number";
                dtexp.Columns["InvoiceDate"].Caption = "Invoice date";
                dtexp.Columns["BillAmt"].Caption = "Invoice Value";
                dtexp.Columns["PortCode"].Caption = "Port Code";
                dtexp.Columns["LRNo"].Caption = "Shipping Bill Number";
                dtexp.Columns["LRDate"].Caption = "Shipping Bill Date";
                dtexp.Columns["TaxRate"].Caption = "Rate";
                dtexp.Columns["TaxableAmt"].Caption = "Taxable Value";
                dtexp.Columns["CessAmt"].Caption = "Cess Amount";
                dtexp.Columns["IGSTAmt"].Caption = "Integrated Tax Amount";

                dtexemp.Columns["Description"].Caption = "Description";
                dtexemp.Columns["NilRatedAmt"].Caption = "Nil Rated Supplies";
                dtexemp.Columns["ExemptedAmt"].Caption = "Exempted(other than nil rated/non GST supply)";
                dtexemp.Columns["NonGSTAmt"].Caption = "Non-GST supplies";

                dthsn.Columns["HSNCODE"].Caption = "HSN";
                dthsn.Columns["Description"].Caption = "Description";
                dthsn.Columns["UQC"].Caption = "UQC";
                dthsn.Columns["TotalQty"].Caption = "Total Quantity";
                dthsn.Columns["TotalValue"].Caption = "Total Value";
                dthsn.Columns["TaxableAmt"].Caption = "Taxable Value";
                dthsn.Columns["IGSTAmt"].Caption = "Integrated Tax Amount";
                dthsn.Columns["CGSTAmt"].Caption = "Central Tax Amount";
                dthsn.Columns["SGSTAmt"].Caption = "State/UT Tax Amount";
                dthsn.Columns["CessAmt"].Caption = "Cess Amount";

                // Captions for the documents-issued table built from uspGetDocumentDtl below.
                dtB2B.Columns["DocType"].Caption = "Nature of Document";
                dtB2B.Columns["FromBillNo"].Caption = "Sr. No. From";
                dtB2B.Columns["ToBillNo"].Caption = "Sr. No. To";
                dtB2B.Columns["TotBills"].Caption = "Total Number";
                dtB2B.Columns["Cancelled"].Caption = "Cancelled";
            }
            // Second query, for the documents-issued section. It passes date-only values and
            // FKLocationID, which the main query does not receive.
            DataSet dsDocument = new DataSet();
            string[] ParamName1 = new string[] { "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "IsConsolidated" };
            object[] ParamValue1 = new object[] { DateFrom.Date, DateUpto.Date, FKLocationID, FKUserID, IsConsolidated };
            dsDocument = SystemClass.GlobalConnection.GetDataSet("uspGetDocumentDtl", ParamName1, ParamValue1, ConnectionString);
            // Only four kinds of row are kept: SINV, SDRN, SCRN whose DocType is not X, and PDRN
            // whose DocType is X. For example, an SCRN row with DocType X and a PDRN row with
            // DocType Y are both skipped.
            foreach (DataRow dr in dsDocument.Tables[0].Rows)
            {
                DataRow AddRow = dtB2B.NewRow();
                if (dr["TranAlias"].ToString() == "SINV" || dr["TranAlias"].ToString() == "SDRN" || (dr["TranAlias"].ToString() == "SCRN" && dr["DocType"].ToString() != "X") || (dr["TranAlias"].ToString() == "PDRN" && dr["DocType"].ToString() == "X"))
                {
                    // Maps the transaction alias to the text shown in the Nature of Document
                    // column.
                    if (dr["TranAlias"].ToString() == "SINV")
                    {
                        AddRow["DocType"] = "Invoices for outward supply";
                    }
                    else if (dr["TranAlias"].ToString() == "SDRN")
                    {
                        AddRow["DocType"] = "Debit Note";
                    }
                    else if (dr["TranAlias"].ToString() == "SCRN")
                    {
                        AddRow["DocType"] = "Credit Note";
                    }

                    // The bill range and counts are copied as returned; TotBills and Cancelled
                    // feed the totals in the docs summary.
                    AddRow["FromBillNo"] = dr["FromBillNo"];                    
                    AddRow["ToBillNo"] = dr["ToBillNo"];
                    AddRow["TotBills"] = dr["TotBills"];
                    AddRow["Cancelled"] = dr["Cancelled"];
                    dtB2B.Rows.Add(AddRow);
                }
            }

            // Select returns a snapshot array, so rows can be removed from dtb2b inside the loop
            // without disturbing the enumeration.
            DataRow[] drb2b = dtb2b.Select();
            // Running b2b totals for the XLS summary. Each addend is first rounded to two places,
            // away from zero.
            decimal DecInvAmt = 0, DecCessAmt = 0, DecTaxAmt = 0;
            foreach (DataRow dr in drb2b)
            {
                // Rows whose taxable amount rounds below zero are reported and dropped from every
                // export. Example: -0.004 rounds to 0.00 and is kept, while -0.005 rounds away
                // from zero to -0.01 and is removed.
                if (Decimal.Round(BrironexConvert.ToDecimal(dr["TaxableAmt"]), 2, MidpointRounding.AwayFromZero) < 0)
                {
                    ErrorMessage.AppendLine("Negative Amount in b2b " + dr["InvoiceNo"] + "," + dr["TaxableAmt"]);
                    dtb2b.Rows.Remove(dr);
                }
                else
                {
                    // Totals accumulate only for XLS and only from rows that pass the negative
                    // check, so the summary covers the same rows the sheet shows.
                    if (ExportType == "XLS")
                    {
                        DecInvAmt = DecInvAmt + Decimal.Round(BrironexConvert.ToDecimal(dr["InvoiceValue"]), 2, MidpointRounding.AwayFromZero);
                        DecCessAmt = DecCessAmt + Decimal.Round(BrironexConvert.ToDecimal(dr["CessAmt"]), 2, MidpointRounding.AwayFromZero);
                        DecTaxAmt = DecTaxAmt + Decimal.Round(BrironexConvert.ToDecimal(dr["TaxableAmt"]), 2, MidpointRounding.AwayFromZero);
                    }
                }
            }
            //Summary_for_b2b_(4A__4B__6B__6C)

            if (ExportType == "XLS")
            {
                // Summary layout per sheet: row 0 holds the title, row 1 the labels and row 2 the
                // values, each value in its label's column. Example: "Total Invoice Value" sits at
                // (1,4) and its total at (2,4), above the captions written on row 3.
                DataRow dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 0;
                dr[1] = 0;
                dr[2] = "Summary For B2B,SEZ,DE(4A,4B,6B,6C)";
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 0;
                dr[2] = "No. of Recipients";
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 2;
                dr[2] = "No.of Invoices";
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);
                
                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 4;
                dr[2] = "Total Invoice Value";
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 11;
                dr[2] = "Total Taxable Value";
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 12;
                dr[2] = "Total Cess";
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 0;
                // Counts distinct recipients after negative rows were removed. ToTable(true, ...)
                // yields one row per distinct GSTNo, so an empty table gives 0.
                dr[2] = dtb2b.DefaultView.ToTable(true, new String[] { "GSTNo" }).Rows.Count;
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 2;
                // Counts distinct invoice numbers, not rows; an invoice spread over several rate
                // rows counts once.
                dr[2] = dtb2b.DefaultView.ToTable(true, new String[] { "InvoiceNo" }).Rows.Count;
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 4;
                // Totals are stored as text. SetDataToBook right-aligns them because the text
                // parses as a number.
                dr[2] = BrironexConvert.ToString(DecInvAmt);
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 11;
                dr[2] = BrironexConvert.ToString(DecTaxAmt);
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2b.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 12;
                dr[2] = BrironexConvert.ToString(DecCessAmt);
                dsExportData.Tables[dtb2b.TableName].Rows.Add(dr);
                

                //Summary_for_b2ba

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                // b2ba is read through its returned column names, which are the display texts
                // themselves, including the leading space in " Original Invoice Number". If the
                // procedure renames a column, the ToTable and Compute calls below throw.
                dr[0] = 0;
                dr[1] = 0;
                dr[2] = "Summary For B2BA";
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                // The extra labels in row 0 mark where the original group (column 1) and the
                // revised group (column 8) start on the b2ba sheet.
                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 0;
                dr[1] = 1;
                dr[2] = "original details";
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);


                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 0;
                dr[1] = 8;
                dr[2] = "Revised Details";
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 0;
                dr[2] = "No. of Recipients";
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 2;
                dr[2] = "No.of Invoices";
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 6;
                dr[2] = "Total Invoice Value";
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 13;
                dr[2] = "Total Taxable Value";
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 1;
                dr[1] = 14;
                dr[2] = "Total Cess";
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 0;
                dr[2] = dtb2ba.DefaultView.ToTable(true, new String[] { "GSTIN/UIN of Recipient" }).Rows.Count;
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 2;
                dr[2] = dtb2ba.DefaultView.ToTable(true, new String[] { " Original Invoice Number" }).Rows.Count;
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 6;
                // Compute SUM over an empty table returns DBNull. The total then relies on
                // BrironexConvert turning that into 0.
                dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2ba.Compute("SUM([Invoice Value])", "")), 2, MidpointRounding.AwayFromZero);
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 13;
                dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2ba.Compute("SUM([Taxable Value])", "")), 2, MidpointRounding.AwayFromZero);
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);

                dr = dsExportData.Tables[dtb2ba.TableName].NewRow();
                dr[0] = 2;
                dr[1] = 14;
                dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2ba.Compute("SUM([Cess Amount])", "")), 2, MidpointRounding.AwayFromZero);
                dsExportData.Tables[dtb2ba.TableName].Rows.Add(dr);


                //Summary_for_b2cl_(5)

                if (dtb2cl != null && dsExportData.Tables[dtb2cl.TableName] != null)
                {
                    // This block runs only when b2cl exists, which means RptType "Y". Looking up
                    // dsExportData by name returns null when no such table was created.
                    dr = dsExportData.Tables[dtb2cl.TableName].NewRow();
                    dr[0] = 0;
                    dr[1] = 0;
                    dr[2] = "Summary for B2CL(5)";
                    dsExportData.Tables[dtb2cl.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2cl.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 0;
                    dr[2] = "No.of Invoices";
                    dsExportData.Tables[dtb2cl.TableName].Rows.Add(dr);
                    
                    dr = dsExportData.Tables[dtb2cl.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 0;
                    dr[2] = dtb2cl.DefaultView.ToTable(true, new String[] { "InvoiceNo" }).Rows.Count;
                    dsExportData.Tables[dtb2cl.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2cl.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 2;
                    // Sums run over the whole b2cl table. Its negative rows are removed only
                    // later, so these totals still include them.
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2cl.Compute("SUM([InvoiceValue])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtb2cl.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2cl.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 6;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2cl.Compute("SUM([TaxableAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtb2cl.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2cl.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 7;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2cl.Compute("SUM([CessAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtb2cl.TableName].Rows.Add(dr);
                }

                //Summary_for_b2cs_(7)

                if (dtb2cs != null && dsExportData.Tables[dtb2cs.TableName] != null)
                {
                    // b2cs has no count cells, only taxable and cess totals in columns 4 and 5.
                    dr = dsExportData.Tables[dtb2cs.TableName].NewRow();
                    dr[0] = 0;
                    dr[1] = 0;
                    dr[2] = "Summary For B2CS(7)";
                    dsExportData.Tables[dtb2cs.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2cs.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 4;
                    dr[2] = "Total Taxable Value";
                    dsExportData.Tables[dtb2cs.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2cs.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 5;
                    dr[2] = "Total Cess";
                    dsExportData.Tables[dtb2cs.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2cs.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 4;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2cs.Compute("SUM([TaxableAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtb2cs.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2cs.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 5;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2cs.Compute("SUM([CessAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtb2cs.TableName].Rows.Add(dr);
                }

                //Summary_of_B2CSA

                if (dtb2csa != null && dsExportData.Tables[dtb2csa.TableName] != null)
                {
                    // Like b2ba, b2csa is read by its display-text column names "Taxable Value"
                    // and "Cess Amount".
                    dr = dsExportData.Tables[dtb2csa.TableName].NewRow();
                    dr[0] = 0;
                    dr[1] = 0;
                    dr[2] = "Summary of B2CSA";
                    dsExportData.Tables[dtb2csa.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2csa.TableName].NewRow();
                    dr[0] = 0;
                    dr[1] = 1;
                    dr[2] = "Original details";
                    dsExportData.Tables[dtb2csa.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2csa.TableName].NewRow();
                    dr[0] = 0;
                    dr[1] = 4;
                    dr[2] = "Revised Details";
                    dsExportData.Tables[dtb2csa.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2csa.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 6;
                    dr[2] = "Total Taxable Value";
                    dsExportData.Tables[dtb2csa.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2csa.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 7;
                    dr[2] = "Total Cess";
                    dsExportData.Tables[dtb2csa.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2csa.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 6;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2csa.Compute("SUM([Taxable Value])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtb2csa.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtb2csa.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 7;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtb2csa.Compute("SUM([Cess Amount])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtb2csa.TableName].Rows.Add(dr);
                }

                // dtcdnr is assigned in every mode, so this summary is written for both "Y" and
                // "Q" XLS runs.
                if (dtcdnr != null && dsExportData.Tables[dtcdnr.TableName] != null)
                {
                    //Summary_for_CDNR(9B)

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    // The cdnr summary counts distinct GSTNo values and distinct CDNNo values, and
                    // sums note value, taxable value and cess.
                    dr[0] = 0;
                    dr[1] = 0;
                    dr[2] = "Summary For CDNR(9B)";
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 0;
                    dr[2] = "No. of Recipients";
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);
                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 2;
                    dr[2] = "No.of Notes";
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 8;
                    dr[2] = "Total Note Value";
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 11;
                    dr[2] = "Total Taxable Value";
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 12;
                    dr[2] = "Total Cess";
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 0;
                    dr[2] = dtcdnr.DefaultView.ToTable(true, new String[] { "GSTNo" }).Rows.Count;
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 2;
                    dr[2] = dtcdnr.DefaultView.ToTable(true, new String[] { "CDNNo" }).Rows.Count;
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 8;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtcdnr.Compute("SUM([InvoiceValue])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 11;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtcdnr.Compute("SUM([TaxableAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnr.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 12;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtcdnr.Compute("SUM([CessAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtcdnr.TableName].Rows.Add(dr);
                }

                if (dtcdnur != null && dsExportData.Tables[dtcdnur.TableName] != null)
                {
                    //Summary_for_CDNUR(9B)

                    dr = dsExportData.Tables[dtcdnur.TableName].NewRow();
                    // cdnur has no recipient column, so its first count is distinct CDNNo values,
                    // placed in column 1.
                    dr[0] = 0;
                    dr[1] = 0;
                    dr[2] = "Summary For CDNUR(9B)";
                    dsExportData.Tables[dtcdnur.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnur.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 1;
                    dr[2] = "No.of Notes/Vouchers";
                    dsExportData.Tables[dtcdnur.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnur.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 5;
                    dr[2] = "Total Note Value";
                    dsExportData.Tables[dtcdnur.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnur.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 8;
                    dr[2] = "Total Taxable Value";
                    dsExportData.Tables[dtcdnur.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnur.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 9;
                    dr[2] = "Total Cess";
                    dsExportData.Tables[dtcdnur.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnur.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 1;
                    dr[2] = dtcdnur.DefaultView.ToTable(true, new String[] { "CDNNo" }).Rows.Count;
                    dsExportData.Tables[dtcdnur.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnur.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 5;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtcdnur.Compute("SUM([InvoiceValue])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtcdnur.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnur.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 8;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtcdnur.Compute("SUM([TaxableAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtcdnur.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtcdnur.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 9;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtcdnur.Compute("SUM([CessAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtcdnur.TableName].Rows.Add(dr);
                }

                // The exp summary counts distinct invoice numbers and sums BillAmt, taxable value
                // and cess.
                if (dtexp != null && dsExportData.Tables[dtexp.TableName] != null)
                {
                    //Summary_for_eXP_(6)

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 0;
                    dr[1] = 0;
                    dr[2] = "Summary For EXP(6)";
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 1;
                    dr[2] = "No.of Invoices";
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 3;
                    dr[2] = "Total Invoice Value";
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 5;
                    dr[2] = "No.of Shipping Bills";
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 8;
                    dr[2] = "Total Taxable Value";
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 9;
                    dr[2] = "Total Cess";
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 1;
                    dr[2] = dtexp.DefaultView.ToTable(true, new String[] { "InvoiceNo" }).Rows.Count;
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 3;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtexp.Compute("SUM([BillAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 5;
                    // The shipping bill count is written as a constant 0 rather than derived from
                    // LRNo.
                    dr[2] = 0;
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 8;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtexp.Compute("SUM([TaxableAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtexp.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 9;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtexp.Compute("SUM([CessAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtexp.TableName].Rows.Add(dr);

                    // The exemp summary is nested inside the exp block, so it is written only when
                    // exp is present too; both exist together under "Y".
                    if (dtexemp != null && dsExportData.Tables[dtexemp.TableName] != null)
                    {
                        //Summary_for_nil_rated,exempted_and_non_GST_outward_supplies(8)

                        dr = dsExportData.Tables[dtexemp.TableName].NewRow();
                        dr[0] = 0;
                        dr[1] = 0;
                        dr[2] = "Summary for nil rated,exempted and non GST outward supplies(8)";
                        dsExportData.Tables[dtexemp.TableName].Rows.Add(dr);

                        dr = dsExportData.Tables[dtexemp.TableName].NewRow();
                        dr[0] = 1;
                        dr[1] = 1;
                        dr[2] = "Total Nil rated Supplies";
                        dsExportData.Tables[dtexemp.TableName].Rows.Add(dr);

                        dr = dsExportData.Tables[dtexemp.TableName].NewRow();
                        dr[0] = 1;
                        dr[1] = 2;
                        dr[2] = "Total Exempted Supplies";
                        dsExportData.Tables[dtexemp.TableName].Rows.Add(dr);

                        dr = dsExportData.Tables[dtexemp.TableName].NewRow();
                        dr[0] = 1;
                        dr[1] = 3;
                        dr[2] = "Total Non-GST Supplies";
                        dsExportData.Tables[dtexemp.TableName].Rows.Add(dr);

                        dr = dsExportData.Tables[dtexemp.TableName].NewRow();
                        dr[0] = 2;
                        dr[1] = 1;
                        dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtexemp.Compute("SUM([NilRatedAmt])", "")), 2, MidpointRounding.AwayFromZero);
                        dsExportData.Tables[dtexemp.TableName].Rows.Add(dr);

                        dr = dsExportData.Tables[dtexemp.TableName].NewRow();
                        dr[0] = 2;
                        dr[1] = 2;
                        dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtexemp.Compute("SUM([ExemptedAmt])", "")), 2, MidpointRounding.AwayFromZero);
                        dsExportData.Tables[dtexemp.TableName].Rows.Add(dr);

                        dr = dsExportData.Tables[dtexemp.TableName].NewRow();
                        dr[0] = 2;
                        dr[1] = 3;
                        dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtexemp.Compute("SUM([NonGSTAmt])", "")), 2, MidpointRounding.AwayFromZero);
                        dsExportData.Tables[dtexemp.TableName].Rows.Add(dr);
                    }
                }

                // The hsn summary counts distinct HSN codes and sums value, taxable value, each
                // tax and cess.
                if (dthsn != null && dsExportData.Tables[dthsn.TableName] != null)
                {
                    //Summary_For_Hsn

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 0;
                    dr[1] = 0;
                    dr[2] = "Summary For Hsn";
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);


                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 0;
                    dr[2] = "No. of HSN";
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 4;
                    dr[2] = "Total Value";
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 6;
                    dr[2] = "Total Taxable Value";
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 7;
                    dr[2] = "Total Integrated Tax";
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);
                    
                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 8;
                    dr[2] = "Total Central Tax";
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 9;
                    dr[2] = "Total State/UT Tax";
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 10;
                    dr[2] = "Total Cess";
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 0;
                    // "HSNCode" finds the HSNCODE column because DataTable column lookups ignore
                    // case when no two columns differ only in case.
                    dr[2] = dthsn.DefaultView.ToTable(true, new String[] { "HSNCode" }).Rows.Count;
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 4;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dthsn.Compute("SUM([TotalValue])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 6;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dthsn.Compute("SUM([TaxableAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 7;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dthsn.Compute("SUM([IGSTAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 8;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dthsn.Compute("SUM([CGSTAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 9;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dthsn.Compute("SUM([SGSTAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dthsn.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 10;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dthsn.Compute("SUM([CessAmt])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dthsn.TableName].Rows.Add(dr);

                }

                // dtB2B is never null here. The name lookup alone limits this block to runs where
                // docs was added to ds, that is, "Y".
                if (dtB2B != null && dsExportData.Tables[dtB2B.TableName] != null)
                {
                    //Summary_of_Documents_Issued_during_the_tax_period_(13)

                    dr = dsExportData.Tables[dtB2B.TableName].NewRow();
                    dr[0] = 0;
                    dr[1] = 0;
                    dr[2] = "Summary of Documents Issued during the tax period(13)";
                    dsExportData.Tables[dtB2B.TableName].Rows.Add(dr);


                    dr = dsExportData.Tables[dtB2B.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 3;
                    dr[2] = "Total Numbers";
                    dsExportData.Tables[dtB2B.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtB2B.TableName].NewRow();
                    dr[0] = 1;
                    dr[1] = 4;
                    dr[2] = "Total Canceled";
                    dsExportData.Tables[dtB2B.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtB2B.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 3;
                    // TotBills and Cancelled are integer columns, but their sums pass through the
                    // same two-place decimal rounding, so 40 stays 40.
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtB2B.Compute("SUM([TotBills])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtB2B.TableName].Rows.Add(dr);

                    dr = dsExportData.Tables[dtB2B.TableName].NewRow();
                    dr[0] = 2;
                    dr[1] = 4;
                    dr[2] = Decimal.Round(BrironexConvert.ToDecimal(dtB2B.Compute("SUM([Cancelled])", "")), 2, MidpointRounding.AwayFromZero);
                    dsExportData.Tables[dtB2B.TableName].Rows.Add(dr);
                }
            }

            // b2cl negatives are removed here, after the XLS b2cl summary above was computed from
            // the full table.
            if (RptType == "Y")
            {
                // Snapshot array again, so removing rows from dtb2cl inside the loop is allowed.
                DataRow[] drb2cl = dtb2cl.Select();

                foreach (DataRow dr in drb2cl)
                {
                    if (Decimal.Round(BrironexConvert.ToDecimal(dr["TaxableAmt"]), 2, MidpointRounding.AwayFromZero) < 0)
                    {
                        ErrorMessage.AppendLine("Negative Amount in b2cl " + dr["InvoiceNo"] + "," + dr["TaxableAmt"]);
                        dtb2cl.Rows.Remove(dr);
                    }
                }

                DataRow[] drcdnur = dtcdnur.Select();
            }
                       
            // These base-class checks receive the same ErrorMessage builder, so any messages they
            // add land in the same error file.
            ValidateGSTIN(ErrorMessage);
            ValidateHSN(ErrorMessage);
            ValiadteUnClearBill(DateFrom, DateUpto, ErrorMessage);

            // Both branches copy the procedure's Error rows into ErrorMessage, and each row needs
            // an ErrorMessage column. The first branch covers "Y" runs, which always have more
            // than nine tables; the second covers "Q" runs with fewer.
            if (ds.Tables.Count > 9 && ds.Tables["Error"].Rows.Count > 0)
            {
                foreach (DataRow EDr in ds.Tables["Error"].Rows)
                {
                    ErrorMessage.AppendLine(EDr["ErrorMessage"].ToString());
                }
            }
            else if(RptType == "Q" && ds.Tables["Error"].Rows.Count > 0)
            {
                foreach (DataRow EDr in ds.Tables["Error"].Rows)
                {
                    ErrorMessage.AppendLine(EDr["ErrorMessage"].ToString());
                }
            }
            // Non-JSON exports drop the tax split and entry bookkeeping columns, so these columns
            // are absent from the CSV files and sheets. JSON keeps them because its item objects
            // read IGSTAmt, CGSTAmt, SGSTAmt and InterState.
            if (ExportType != "JSON")
            {
                // DataColumnCollection.Remove throws when the column is missing, so every listed
                // column must come back from the procedure.
                dtb2b.Columns.Remove("IGSTAmt");
                dtb2b.Columns.Remove("SGSTAmt");
                dtb2b.Columns.Remove("CGSTAmt");
                dtb2b.Columns.Remove("EntryDate");
                dtb2b.Columns.Remove("Series");
                dtb2b.Columns.Remove("EntryNo");

                if (RptType == "Y")
                {
                    dtb2cl.Columns.Remove("IGSTAmt");

                    // b2cs also loses InterState, which only the JSON b2cs entries need to choose
                    // INTER or INTRA.
                    dtb2cs.Columns.Remove("InterState");
                    dtb2cs.Columns.Remove("IGSTAmt");
                    dtb2cs.Columns.Remove("SGSTAmt");
                    dtb2cs.Columns.Remove("CGSTAmt");
                }
                dtcdnr.Columns.Remove("IGSTAmt");
                dtcdnr.Columns.Remove("SGSTAmt");
                dtcdnr.Columns.Remove("CGSTAmt");
                dtcdnr.Columns.Remove("EntryDate");
                dtcdnr.Columns.Remove("Series");
                dtcdnr.Columns.Remove("EntryNo");

                if (RptType == "Y")
                {
                    dtcdnur.Columns.Remove("IGSTAmt");

                    dtexp.Columns.Remove("IGSTAmt");
                }
            }

            // CSV writes one file per section into the folder given by Path; with "Q" only b2b and
            // cdnr are written.
            if (ExportType == "CSV")
            {
                StringBuilder sb = GenerateCSVString(dtb2b, true);
                File.WriteAllText(Path + "\\b2b.csv", sb.ToString());
                
                if (RptType == "Y")
                {
                    sb = GenerateCSVString(dtb2cl, true);
                    File.WriteAllText(Path + "\\b2cl.csv", sb.ToString());

                    sb = GenerateCSVString(dtb2cs, true);
                    File.WriteAllText(Path + "\\b2cs.csv", sb.ToString());
                }
                sb = GenerateCSVString(dtcdnr, true);
                File.WriteAllText(Path + "\\cdnr.csv", sb.ToString());
                
                if (RptType == "Y")
                {
                    sb = GenerateCSVString(dtcdnur, true);
                    File.WriteAllText(Path + "\\cdnur.csv", sb.ToString());

                    sb = GenerateCSVString(dtexp, true);
                    File.WriteAllText(Path + "\\exp.csv", sb.ToString());
                    
                    sb = GenerateCSVString(dthsn, true);
                    File.WriteAllText(Path + "\\hsn.csv", sb.ToString());

                    sb = GenerateCSVString(dtB2B, true);
                    File.WriteAllText(Path + "\\docs.csv", sb.ToString());

                    sb = GenerateCSVString(dtexemp, true);
                    File.WriteAllText(Path + "\\exemp.csv", sb.ToString());

                    Message = "CSV Files with name " + Path + "\\b2b.csv, b2cl.csv, b2cs.csv, cdnr.csv, cdnur.csv, hsn.csv,doc.csv,exempt.csv is Generated\r\n" ;
                }
                else
                {
                    Message = "CSV Files with name " + Path + "\\b2b.csv, cdnr.csv is Generated\r\n";
                }
            }
            else if (ExportType == "XLS")
            {
                // To Remove for Error Message Table , IF Proper Data is There //
                if (ds.Tables.Contains("Error"))
                {
                    // Error is removed from both datasets together so that their tables stay
                    // paired by index. Removing it from only one would give every later sheet the
                    // wrong summary cells and widths.
                    ds.Tables.Remove("Error");
                    dsExportData.Tables.Remove("Error");
                }

                // LibExcel must come first, because it creates oBook and the formats that
                // SetDataToBook writes with.
                LibExcel(Path);
                // Captions go on row 3 so that rows 0 to 2 stay free for the summary cells; data
                // rows start on row 4.
                SetDataToBook(Path, ds, 3, ColWidthArray, dsExportData);
                Message = "Excel File " + Path + " Generated\r\n";
            }
            else if (ExportType == "JSON" && RptType == "Y")
            {
                // strCtin and strINum hold the previous row's group keys, and strCtin1 and
                // strINum1 the current row's. A new object starts whenever a key changes, and INum
                // numbers the items within an invoice from 1.
                string strCtin = "";
                string strCtin1 = "";
                string strINum = "";
                string strINum1 = "";
                int INum = 0;

                #region //   For B2B Section Start

                B2b_GSTR1 b2b = null;
                Inv_B2b b2binv = null;
                exp_GSTR1 exp = null;
                Inv_exp expinv = null;

                // Root of the JSON document. ro.fp is DateUpto's month padded to two digits
                // followed by its year; a month of 3 gives "03" and then the four-digit year.
                RootObject_GSTR1 ro = new RootObject_GSTR1();
                ro.b2b = new List<B2b_GSTR1>();
                string Month = BrironexConvert.ToString(DateUpto.Month).PadLeft(2, '0');
                string Year = BrironexConvert.ToString(DateUpto.Year);
                ro.gstin = this.objSystemDef.BranchGSTIN;
                ro.fp = Month + Year;
                ro.version = "GST3.1.3";
                ro.hash = "Hash";

                // Sorting by GSTNo makes all rows of a recipient adjacent. Example: rows (A,1),
                // (A,1), (A,2), (B,1) by GSTNo and InvoiceNo give two recipients. A gets invoice 1
                // with items 1 and 2, and invoice 2 with item 1; B gets invoice 1 with item 1.
                // Rows merge into one invoice only when they are consecutive.
                DataRow[] drB2bRows = dtb2b.Select("","GSTNo ASC");
                
                foreach (DataRow dr in drB2bRows)
                {
                    strCtin1 = BrironexConvert.ToString(dr["GSTNo"]);
                    if (strCtin1 != strCtin)
                    {
                        b2b = new B2b_GSTR1();
                        b2b.inv = new List<Inv_B2b>();
                        ro.b2b.Add(b2b);
                        b2b.ctin = strCtin1;
                        strCtin = strCtin1;
                        // Clearing the invoice key makes the first row of each recipient open a
                        // new invoice, even if its number equals the previous recipient's last
                        // invoice number.
                        strINum = "";
                     }

                    strINum1 = BrironexConvert.ToString(dr["InvoiceNo"]);
                    if (strINum != strINum1)
                    {
                        b2binv = new Inv_B2b();
                        b2b.inv.Add(b2binv);
                        b2binv.inum = strINum1;
                        b2binv.idt = BrironexConvert.ToString(dr["InvoiceDate"]);
                        // Invoice-level fields come from the first row of each invoice; later rows
                        // only add items. The value passes through "0.00" text to keep two
                        // decimals, so 1234.5 becomes 1234.50.
                        b2binv.val = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["InvoiceValue"]).ToString("0.00"));
                        b2binv.pos = BrironexConvert.ToString(dr["Pos"]);
                        b2binv.rchrg = BrironexConvert.ToString(dr["ReverseCharge"]);
                        // inv_typ is the constant "R" for every b2b invoice; the InvoiceType
                        // column is not consulted here.
                        b2binv.inv_typ = "R";
                        b2binv.itms = new List<Itm_B2b>();
                        INum = 1; 
                        strINum = strINum1;
                    }

                    // Each row becomes one numbered item carrying its taxable value, rate, IGST,
                    // CGST, SGST and cess.
                    Itm_B2b itmrow = new Itm_B2b();
                    b2binv.itms.Add(itmrow);

                    itmrow.num = INum;
                    INum++;
                    itmrow.itm_det = new ItmDet_B2b();
                    itmrow.itm_det.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    itmrow.itm_det.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                    itmrow.itm_det.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.camt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.samt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["SGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                }

                #endregion //For B2B Section End

                #region  //For Export Without pay and with Pay start

                // Export invoices are written as up to two groups, WOPAY rows first and WPAY rows
                // second. The ExpRowNo == 0 test creates a group object only when its selection
                // has at least one row.
                ro.exp = new List<exp_GSTR1>();
                DataRow[] drextwp;
                string strExptype = "";
                int ExpRowNo = 0;
                strINum1 = "";
                strINum = "";

                // This selection has no sort order, so merging rows into one invoice depends on
                // the order in which Select returns them.
                drextwp = dtexp.Select("ExportType='WOPAY'");
                foreach (DataRow dr in drextwp)
                {
                    strExptype = BrironexConvert.ToString(dr["ExportType"]);

                    if (ExpRowNo == 0)
                    {
                        exp = new exp_GSTR1();
                        exp.inv = new List<Inv_exp>();
                        ro.exp.Add(exp);
                        exp.exp_type = strExptype;
                    }

                    strINum1 = BrironexConvert.ToString(dr["InvoiceNo"]);
                    if (strINum != strINum1)
                    {
                        expinv = new Inv_exp();
                        exp.inv.Add(expinv);
                        expinv.inum = strINum1;
                        expinv.idt = BrironexConvert.ToString(dr["InvoiceDate"]);
                        expinv.val = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["BillAmt"]).ToString("0.00"));
                        // Shipping bill fields are filled only when LRNo has non-blank text.
                        // Otherwise they are set to null, so that the text replacement after
                        // serialization can remove them.
                        if (BrironexConvert.ToString(dr["LRNo"]).Trim().Length > 0)
                        {
                            expinv.sbpcode = BrironexConvert.ToString(dr["PortCode"]);
                            expinv.sbnum = BrironexConvert.ToString(dr["LRNo"]);
                            expinv.sbdt = BrironexConvert.ToString(dr["LRDate"]);
                        }
                        else
                        {
                            expinv.sbpcode = null;
                            expinv.sbnum = null;
                            expinv.sbdt =  null; 
                        }
                        expinv.itms = new List<ItmDet2_B2cl>();
                        strINum = strINum1;
                    }

                    // Export items carry no num field, unlike b2b items.
                    ItmDet2_B2cl item = new ItmDet2_B2cl();
                    expinv.itms.Add(item);

                    item.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    item.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                    item.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    item.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                    ExpRowNo++;
                }

                // The keys are cleared so that a WPAY invoice whose number equals the last WOPAY
                // one still starts a new invoice.
                strExptype = "";
                strINum = "";
                strINum1 = "";

                DataRow[] drextp;
                drextp = dtexp.Select("ExportType='WPAY'");
                // Reset so that the WPAY group object is created on its first row.
                ExpRowNo = 0;
                foreach (DataRow dr in drextp)
                {
                    strExptype = BrironexConvert.ToString(dr["ExportType"]);

                    if (ExpRowNo == 0)
                    {
                        exp = new exp_GSTR1();
                        exp.inv = new List<Inv_exp>();
                        ro.exp.Add(exp);
                        exp.exp_type = strExptype;
                    }

                    strINum1 = BrironexConvert.ToString(dr["InvoiceNo"]);
                    if (strINum != strINum1)
                    {
                        expinv = new Inv_exp();
                        exp.inv.Add(expinv);
                        expinv.inum = strINum1;
                        expinv.idt = BrironexConvert.ToString(dr["InvoiceDate"]);
                        expinv.val = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["BillAmt"]).ToString("0.00"));
                        if (BrironexConvert.ToString(dr["LRNo"]).Trim().Length > 0)
                        {
                            expinv.sbpcode = BrironexConvert.ToString(dr["PortCode"]);
                            expinv.sbnum = BrironexConvert.ToString(dr["LRNo"]);
                            expinv.sbdt = BrironexConvert.ToString(dr["LRDate"]);
                        }
                        else
                        {
                            expinv.sbpcode = null;
                            expinv.sbnum = null;
                            expinv.sbdt = null;
                        }
                        expinv.itms = new List<ItmDet2_B2cl>();
                        strINum = strINum1;
                    }

                    ItmDet2_B2cl item = new ItmDet2_B2cl();
                    expinv.itms.Add(item);

                    item.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    item.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                    item.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    item.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                    ExpRowNo++;
                }

                #endregion //For Export Section End

                //For B2CL Section Start

                strCtin = "";
                strCtin1 = "";
                // b2cl groups by place of supply instead of recipient. Sorting on "POS" finds the
                // Pos column because DataTable column lookups ignore case.
                DataRow[] drB2cl = dtb2cl.Select("", "POS ASC");
                
                B2cl_GSTR1 b2cl = null;
                Inv2_B2cl b2clinv = null;


                ro.b2cl = new List<B2cl_GSTR1>();
                foreach (DataRow dr in drB2cl)
                {
                    strCtin1 = BrironexConvert.ToString(dr["Pos"]);
                    if (strCtin1 != strCtin)
                    {
                        b2cl = new B2cl_GSTR1();
                        b2cl.inv = new List<Inv2_B2cl>();
                        ro.b2cl.Add(b2cl);
                        b2cl.pos = strCtin1;
                        strCtin = strCtin1;
                        // Clearing strINum makes the first row of each place of supply open a new
                        // invoice.
                        strINum = "";
                    }

                    strINum1 = BrironexConvert.ToString(dr["InvoiceNo"]);
                    if (strINum != strINum1)
                    {
                        b2clinv = new Inv2_B2cl();
                        b2cl.inv.Add(b2clinv);
                        b2clinv.inum = strINum1;
                        b2clinv.idt = BrironexConvert.ToString(dr["InvoiceDate"]);
                        b2clinv.val = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["InvoiceValue"]).ToString("0.00"));
                        b2clinv.itms = new List<Itm2_B2cl>();
                        // INum restarts at 1 for each b2cl invoice, so numbering does not continue
                        // from the b2b section.
                        INum = 1;
                        strINum = strINum1;
                    }

                    Itm2_B2cl itmrow = new Itm2_B2cl();
                    b2clinv.itms.Add(itmrow);
                    itmrow.itm_det = new ItmDet2_B2cl();

                    itmrow.num = INum;
                    INum++;
                    itmrow.itm_det.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    itmrow.itm_det.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                    itmrow.itm_det.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                }
                //For B2CL Section End

                //For B2CS Section Start

                B2cs_GSTR1 b2cs = null;
                // b2cs entries are not grouped: each row becomes one entry. sply_ty is INTER when
                // the InterState flag is true and INTRA otherwise.
                ro.b2cs = new List<B2cs_GSTR1>();
                foreach (DataRow dr in dtb2cs.Rows)
                {
                    b2cs = new B2cs_GSTR1();
                    ro.b2cs.Add(b2cs);
                    b2cs.sply_ty = (BrironexConvert.ToBoolean(dr["InterState"]) ? "INTER" : "INTRA");
                    b2cs.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                    b2cs.typ = BrironexConvert.ToString(dr["InvoiceType"]);
                    b2cs.pos = BrironexConvert.ToString(dr["Pos"]);
                    b2cs.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    b2cs.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    b2cs.camt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CGSTAmt"]).ToString("0.00"));
                    b2cs.samt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["SGSTAmt"]).ToString("0.00"));
                    b2cs.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                }
                //For B2CS Section End

                //For Cdnr Section Start
                strCtin = "";
                // cdnr uses the same recipient, note and item nesting as b2b, keyed by GSTNo and
                // CDNNo.
                DataRow[] drCdnr = dtcdnr.Select("","GSTNo ASC");
                // This first Cdnr_GSTR1 is never added to ro.cdnr. The first row whose GSTNo
                // differs from the empty key replaces it with a new object, and that one is added.
                Cdnr_GSTR1 cdnr = new Cdnr_GSTR1();
                Nt_Cdnr ntcdnr = null;

                ro.cdnr = new List<Cdnr_GSTR1>();
                cdnr.nt = new List<Nt_Cdnr>();
                foreach (DataRow dr in drCdnr)
                {
                    strCtin1 = BrironexConvert.ToString(dr["GSTNo"]);
                    if (strCtin1 != strCtin)
                    {
                        cdnr = new Cdnr_GSTR1();
                        cdnr.nt = new List<Nt_Cdnr>();
                        cdnr.ctin = strCtin1;
                        ro.cdnr.Add(cdnr);
                        strCtin = strCtin1;
                        strINum = "";
                    }

                    strINum1 = BrironexConvert.ToString(dr["CDNNo"]);
                    if (strINum != strINum1)
                    {
                        ntcdnr = new Nt_Cdnr();
                        cdnr.nt.Add(ntcdnr);
                        ntcdnr.nt_num = strINum1;
                        ntcdnr.nt_dt = BrironexConvert.ToString(dr["CDNDate"]);
                        // DocType supplies the note type and InvoiceValue the note value, matching
                        // the captions set earlier.
                        ntcdnr.ntty = BrironexConvert.ToString(dr["DocType"]);
                        ntcdnr.val = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["InvoiceValue"]).ToString("0.00"));
                        ntcdnr.pos = BrironexConvert.ToString(dr["POS"]);
                        ntcdnr.rchrg = BrironexConvert.ToString(dr["ReverseCharge"]);
                        ntcdnr.inv_typ = "R";
                        ntcdnr.itms = new List<Itm3_Cdnr>();
                        INum = 1;
                        strINum = strINum1;
                    }

                    Itm3_Cdnr itmrow = new Itm3_Cdnr();
                    ntcdnr.itms.Add(itmrow);

                    itmrow.num = INum;
                    INum++;
                    itmrow.itm_det = new ItmDet3_Cdnr();
                    itmrow.itm_det.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    itmrow.itm_det.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                    itmrow.itm_det.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.camt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.samt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["SGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                }
                //For Cdnr Section End

                //For Cdnur Section Start
                strINum = "";
                // cdnur has no recipient level. Rows sorted by CDNNo form one entry per distinct
                // consecutive note number, and each row becomes one numbered item.
                DataRow[] drcdnur1 = dtcdnur.Select("", "CDNNo ASC");
                Cdnur_GSTR1 cdnur = null;
                Itm4_Cdnur itmrow1 = null;

                ro.cdnur = new List<Cdnur_GSTR1>();
                foreach (DataRow dr in drcdnur1)
                {
                    strINum1 = BrironexConvert.ToString(dr["CDNNo"]);
                    if (strINum != strINum1)
                    {
                        cdnur = new Cdnur_GSTR1();
                        ro.cdnur.Add(cdnur);
                        cdnur.nt_num = strINum1;
                        cdnur.nt_dt = BrironexConvert.ToString(dr["CDNDate"]);
                        cdnur.ntty = BrironexConvert.ToString(dr["DocType"]);
                        // Note value, date, type and place of supply come from the first row of
                        // each note.
                        cdnur.val = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["InvoiceValue"]).ToString("0.00"));
                        cdnur.pos = BrironexConvert.ToString(dr["POS"]);
                        cdnur.itms = new List<Itm4_Cdnur>();
                        INum = 1;
                        strINum = strINum1;
                    }

                    itmrow1 = new Itm4_Cdnur();
                    cdnur.itms.Add(itmrow1);
                    itmrow1.itm_det = new ItmDet4_Cdnur();

                    itmrow1.num = INum;
                    INum++;
                    itmrow1.itm_det = new ItmDet4_Cdnur();
                    itmrow1.itm_det.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    itmrow1.itm_det.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                    itmrow1.itm_det.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    itmrow1.itm_det.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                }
                //For Cdnur Section End

                //For HSN Section Start

                ro.hsn = new Hsn_GSTR1();
                // Each hsn row becomes one entry numbered from 1 with no grouping. rt is filled
                // only when the table has a Rate column and otherwise keeps its default.
                ro.hsn.data = new List<Datnum_Hsn>();
                INum = 1;
                foreach (DataRow dr in dthsn.Rows)
                {
                    Datnum_Hsn datainst = new Datnum_Hsn();
                    ro.hsn.data.Add(datainst);
                    datainst.num = INum;
                    INum++;
                    datainst.hsn_sc = BrironexConvert.ToString(dr["HSNCODE"]);
                    datainst.desc = BrironexConvert.ToString(dr["Description"]);
                    datainst.uqc = BrironexConvert.ToString(dr["UQC"]);
                    datainst.qty = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TotalQty"]).ToString("0.00"));
                    if (dr.Table.Columns.Contains("Rate"))
                    {
                        datainst.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["Rate"]).ToString("0.00"));
                    }
                    datainst.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    datainst.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    datainst.samt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["SGSTAmt"]).ToString("0.00"));
                    datainst.camt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CGSTAmt"]).ToString("0.00"));
                    datainst.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                }

                //For HSN Section End

                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(ro);
                // Invoices without shipping bill data serialize their three shipping fields as
                // nulls, and this removes them from the text. The pattern matches only when the
                // three fields appear together in this order and another property follows, so any
                // other position leaves them in place.
                if (jsonString.Contains("\"sbpcode\":null,\"sbnum\":null,\"sbdt\":null,"))
			    {
				    jsonString = jsonString.Replace("\"sbpcode\":null,\"sbnum\":null,\"sbdt\":null,", "");
			    }
                // Path is the JSON file itself; File.WriteAllText replaces any existing content.
                File.WriteAllText(Path, jsonString);

                Message = "Json File " + Path + " Generated";

            }

            else if (ExportType == "JSON" && RptType == "Q")
            {
                string strCtin = "";
                string strCtin1 = "";
                string strINum = "";
                string strINum1 = "";
                int INum = 0;

                #region //   For B2B Section Start

                B2b_GSTR1 b2b = null;
                Inv_B2b b2binv = null;

                // The "Q" document holds only the b2b and cdnr sections, with its own root type
                // and version text; grouping works exactly as in the "Y" branch.
                RootObject_GSTR1Quater ro = new RootObject_GSTR1Quater();
                ro.b2b = new List<B2b_GSTR1>();
                string Month = BrironexConvert.ToString(DateUpto.Month).PadLeft(2, '0');
                string Year = BrironexConvert.ToString(DateUpto.Year);
                ro.gstin = this.objSystemDef.BranchGSTIN; 
                ro.fp = Month + Year;
                ro.version = "GST3.0.0";
                ro.hash = "Hash";

                // Same recipient, invoice and item grouping as the "Y" b2b section: rows sorted by
                // GSTNo, invoices merged only when consecutive.
                DataRow[] drB2bRows = dtb2b.Select("", "GSTNo ASC");
                
                foreach (DataRow dr in drB2bRows)
                {
                    strCtin1 = BrironexConvert.ToString(dr["GSTNo"]);
                    if (strCtin1 != strCtin)
                    {
                        b2b = new B2b_GSTR1();
                        b2b.inv = new List<Inv_B2b>();
                        ro.b2b.Add(b2b);
                        b2b.ctin = strCtin1;
                        strCtin = strCtin1;
                        strINum = "";
                    }

                    strINum1 = BrironexConvert.ToString(dr["InvoiceNo"]);
                    if (strINum != strINum1)
                    {
                        b2binv = new Inv_B2b();
                        b2b.inv.Add(b2binv);
                        b2binv.inum = strINum1;
                        b2binv.idt = BrironexConvert.ToString(dr["InvoiceDate"]);
                        b2binv.val = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["InvoiceValue"]).ToString("0.00"));
                        b2binv.pos = BrironexConvert.ToString(dr["Pos"]);
                        b2binv.rchrg = BrironexConvert.ToString(dr["ReverseCharge"]);
                        b2binv.inv_typ = "R";
                        b2binv.itms = new List<Itm_B2b>();
                        INum = 1;
                        strINum = strINum1;
                    }

                    Itm_B2b itmrow = new Itm_B2b();
                    b2binv.itms.Add(itmrow);

                    itmrow.num = INum;
                    INum++;
                    itmrow.itm_det = new ItmDet_B2b();
                    itmrow.itm_det.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    itmrow.itm_det.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                    itmrow.itm_det.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.camt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.samt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["SGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                }
                
                #endregion //For B2B Section End

                
                #region //For Cdnr Section Start
                strCtin = "";
                // Same cdnr grouping as the "Y" branch. The placeholder object created here is
                // likewise replaced on the first row with a non-empty GSTNo.
                DataRow[] drCdnr = dtcdnr.Select("", "GSTNo ASC");
                Cdnr_GSTR1 cdnr = new Cdnr_GSTR1();
                Nt_Cdnr ntcdnr = null;
    
                ro.cdnr = new List<Cdnr_GSTR1>();
                cdnr.nt = new List<Nt_Cdnr>();
                foreach (DataRow dr in drCdnr)
                {
                    strCtin1 = BrironexConvert.ToString(dr["GSTNo"]);
                    if (strCtin1 != strCtin)
                    {
                        cdnr = new Cdnr_GSTR1();
                        cdnr.nt = new List<Nt_Cdnr>();
                        cdnr.ctin = strCtin1;
                        ro.cdnr.Add(cdnr);
                        strCtin = strCtin1;
                        strINum = "";
                    }

                    strINum1 = BrironexConvert.ToString(dr["CDNNo"]);
                    if (strINum != strINum1)
                    {
                        ntcdnr = new Nt_Cdnr();
                        cdnr.nt.Add(ntcdnr);
                        ntcdnr.nt_num = strINum1;
                        ntcdnr.nt_dt = BrironexConvert.ToString(dr["CDNDate"]);
                        ntcdnr.ntty = BrironexConvert.ToString(dr["DocType"]);
                        ntcdnr.val = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["InvoiceValue"]).ToString("0.00"));
                        ntcdnr.pos = BrironexConvert.ToString(dr["POS"]);
                        ntcdnr.rchrg = BrironexConvert.ToString(dr["ReverseCharge"]);
                        ntcdnr.inv_typ = "R";
                        ntcdnr.itms = new List<Itm3_Cdnr>();
                        INum = 1;
                        strINum = strINum1;
                    }

                    Itm3_Cdnr itmrow = new Itm3_Cdnr();
                    ntcdnr.itms.Add(itmrow);

                    itmrow.num = INum;
                    INum++;
                    itmrow.itm_det = new ItmDet3_Cdnr();
                    itmrow.itm_det.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00"));
                    itmrow.itm_det.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                    itmrow.itm_det.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["IGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.camt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.samt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["SGSTAmt"]).ToString("0.00"));
                    itmrow.itm_det.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00"));
                }
                #endregion //For Cdnr Section End

                // No shipping-field cleanup is applied here, since this document has no export
                // section.
                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(ro);
                File.WriteAllText(Path, jsonString);
               
                Message = "Json File " + Path + " Generated";

            }

            // Runs for every export type, including one that matched no branch; in that case
            // Message is empty and only the errors are written. The file goes under BRIRONEXTemp
            // in the executable directory, and File.WriteAllText fails if that folder does not
            // exist.
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\GSTR1Error.txt", Message + "\r\n" + ErrorMessage.ToString());
        }

        /// <summary>
        /// Writes each table of dsData to its own sheet in oBook, in dataset order. Each sheet gets
        /// captions on StartRowNo, then the dsHeader summary cells for the table at the same index,
        /// then data rows from StartRowNo + 1. dsHeader needs at least as many tables as dsData, in
        /// matching order. Save set to false leaves the book unsaved.
        /// </summary>
        public bool SetDataToBook(string Path, DataSet dsData, int StartRowNo, int[][] ColWidthArray, DataSet dsHeader, bool Save = true)
        {
            bool Results = false;
            try
            {
                int TableIndex = 0;
                foreach (DataTable dtExport in dsData.Tables)
                {
                    int RowNo = StartRowNo;
                    int ColNo = 0;
                    // Sheet names are the table names, for example "b2b,sez,de".
                    libxl.Sheet Sheet1 = oBook.addSheet(dtExport.TableName);
                    foreach (DataColumn dc in dtExport.Columns)
                    {
                        // The header cell holds the caption, which is the column name when no
                        // caption was set.
                        Sheet1.writeStr(RowNo, ColNo, dc.Caption);
                     
                        // Width, header alignment and the 30-point header row height are applied
                        // only when a width exists for this sheet and column; otherwise the
                        // caption is written with no format.
                        if (ColWidthArray != null && ColWidthArray.Length > TableIndex
                                && ColWidthArray[TableIndex] != null && ColWidthArray[TableIndex].Length > ColNo)
                        {
                            Sheet1.setCol(ColNo, ColWidthArray[TableIndex][ColNo]);

                            // Decimal and integer columns get right-aligned captions; all other
                            // columns get wrapping captions.
                            if (dc.DataType == typeof(decimal) || dc.DataType == typeof(int) || dc.DataType == typeof(short) || dc.DataType == typeof(Int32) || dc.DataType == typeof(Int64))
                            {
                                Sheet1.setCellFormat(RowNo, ColNo, oFormatRAlign);
                            }
                            else
                            {
                                Sheet1.setCellFormat(RowNo, ColNo, oFormatWrap);
                            }
                            Sheet1.setRow(RowNo, 30);
                        }
                        ColNo++;
                    }

                    // RowNo now points one past the caption row. The summary cells below use their
                    // own absolute coordinates and do not move it.
                    RowNo++;
                    for (int i = 0; i < dsHeader.Tables[TableIndex].Rows.Count; i++)
                    {
                        // Summary coordinates are converted to short, so the stored RowNo and
                        // ColumnNo values must fit that range.
                        Sheet1.writeStr(BrironexConvert.ToInt16(dsHeader.Tables[TableIndex].Rows[i][0]), BrironexConvert.ToInt16(dsHeader.Tables[TableIndex].Rows[i][1]), BrironexConvert.ToString(dsHeader.Tables[TableIndex].Rows[i][2]));
                        // Text that passes IsDigit, or fails it but parses as a decimal, is
                        // right-aligned; any other text keeps the cell's default format.
                        if (SystemClass.General.IsDigit(BrironexConvert.ToString(dsHeader.Tables[TableIndex].Rows[i][2])))
                        {
                            Sheet1.setCellFormat(BrironexConvert.ToInt16(dsHeader.Tables[TableIndex].Rows[i][0]), BrironexConvert.ToInt16(dsHeader.Tables[TableIndex].Rows[i][1]), oFormatRAlign);
                        }
                        else
                        {
                            decimal num;
                            if (decimal.TryParse(BrironexConvert.ToString(dsHeader.Tables[TableIndex].Rows[i][2]), out num))
                            {
                                Sheet1.setCellFormat(BrironexConvert.ToInt16(dsHeader.Tables[TableIndex].Rows[i][0]), BrironexConvert.ToInt16(dsHeader.Tables[TableIndex].Rows[i][1]), oFormatRAlign);
                            }
                        }
                    }

                    // Data cells are written by column type: numbers as numbers (with nulls left
                    // empty), booleans as booleans, DateTime as date serials, and everything else
                    // as text, with empty text written as a formatted blank.
                    foreach (DataRow dr in dtExport.Rows)
                    {
                        ColNo = 0;
                        foreach (DataColumn dc in dtExport.Columns)
                        {
                            if (dc.DataType == typeof(decimal) || dc.DataType == typeof(int) || dc.DataType == typeof(short) || dc.DataType == typeof(Int32) || dc.DataType == typeof(Int64))
                            {
                                if (dr[dc.ColumnName] != DBNull.Value)
                                {
                                    Sheet1.writeNum(RowNo, ColNo, System.Convert.ToDouble(dr[dc.ColumnName]));
                                }
                            }
                            else if (dc.DataType == typeof(bool))
                            {
                                Sheet1.writeBool(RowNo, ColNo, BrironexConvert.ToBoolean(dr[dc.ColumnName]));
                            }
                            else if (dc.DataType == typeof(DateTime))
                            {
                                // An empty DateTime value writes nothing, since DBNull converts to
                                // an empty string.
                                if (dr[dc.ColumnName].ToString() != "")
                                {
                                    DateTime Date1 = BrironexConvert.ToDateTime(dr[dc.ColumnName]);
                                    // datePack turns the date into the sheet's date number,
                                    // keeping only year, month and day. The format then shows it
                                    // as dd/mm/yyyy or with the built-in date format.
                                    Sheet1.writeNum(RowNo, ColNo, oBook.datePack(Date1.Year, Date1.Month, Date1.Day), MMddyyyyFormat ? oMMDateFormat : oDateFormat);
                                }
                            }
                            else
                            {
                                    if (BrironexConvert.ToString(dr[dc.ColumnName]) != "")
                                    {
                                        Sheet1.writeStr(RowNo, ColNo, BrironexConvert.ToString(dr[dc.ColumnName]));
                                    }
                                    else
                                    {
                                        Sheet1.writeBlank(RowNo, ColNo, oLTextFormat);
                                    }
                            }
                            ColNo++;
                        }
                        RowNo++;
                    }
                    // With no width table at all, every column gets width -1, which libxl treats
                    // as auto-fit.
                    if (ColWidthArray == null)
                    {
                        ColNo = 0;
                        foreach (DataColumn dc in dtExport.Columns)
                        {                            
                            Sheet1.setCol(ColNo, -1);
                            ColNo++;
                        }
                    }
                    // TableIndex advances once per sheet, keeping ColWidthArray and dsHeader
                    // aligned with dsData.
                    TableIndex++;
                }
                if (Save)
                {
                    oBook.save(Path);
                }
                Results = true;
            }
            catch (Exception ex)
            {
                // Any failure leaves through this rethrow, so the only value the method returns is
                // true.
                throw (ex);
            }

            return Results;
        }
       
        /// <summary>
        /// Creates a fresh workbook and every format field. It must run before SetDataToBook;
        /// calling it again replaces oBook and all the formats, losing any sheets not yet saved.
        /// </summary>
        public void LibExcel(string Path)
        {
            // The .XLSX check ignores case and picks XmlBook; any other path, including a null or
            // empty one, gets BinBook.
            if (!String.IsNullOrEmpty(Path) && Path.ToUpper().Contains(".XLSX"))
            {
                oBook = new XmlBook();
            }
            else
            {
                oBook = new BinBook();
            }
            oBook.setKey("LIBXL_LICENSEE_NAME", "LIBXL_LICENSE_KEY");
            // Formats belong to the book that created them, so they are rebuilt for each new book
            // rather than kept across calls.
            oFormatWrap = oBook.addFormat();
            oFormatWrap.wrap = true;

            oFormatRAlign = oBook.addFormat();
            oFormatRAlign.alignH = AlignH.ALIGNH_RIGHT;
            oFormatRAlign.wrap = true;
            oFormatCAlign = oBook.addFormat();
            oFormatCAlign.alignH = AlignH.ALIGNH_CENTER;

            // Bold Arial 10 font shared by every bold format below.
            Font oFontHeader = oBook.addFont();
            oFontHeader.name = "Arial";
            oFontHeader.size = 10;
            oFontHeader.bold = true;

            oNumFormat = oBook.addFormat();
            oNumFormat.setNumFormat(NumFormat.NUMFORMAT_NUMBER);

            oNumD2Format = oBook.addFormat();
            oNumD2Format.setNumFormat(NumFormat.NUMFORMAT_NUMBER_D2);

            // Registers the dd/mm/yyyy custom number format once; oDateFormat and oDateBorder both
            // reuse its index.
            int dateIdx = oBook.addCustomNumFormat("dd/mm/yyyy");
            
            oDateFormat = oBook.addFormat();
            oDateFormat.setNumFormat(dateIdx);


            oMMDateFormat = oBook.addFormat();
            oMMDateFormat.setNumFormat(NumFormat.NUMFORMAT_DATE);

            oCTextFormat = oBook.addFormat();
            oCTextFormat.alignH = AlignH.ALIGNH_CENTER;
            oCTextFormat.alignV = AlignV.ALIGNV_CENTER;

            oLTextFormat = oBook.addFormat();
            oLTextFormat.alignH = AlignH.ALIGNH_LEFT;
            oLTextFormat.alignV = AlignV.ALIGNV_CENTER;

            // The formats from here on combine left or centre alignment and vertical centring with
            // a thin border, wrapping, the bold font, or several of these.
            oCTextBorder = oBook.addFormat();
            oCTextBorder.alignH = AlignH.ALIGNH_CENTER;
            oCTextBorder.alignV = AlignV.ALIGNV_CENTER;
            oCTextBorder.setBorder(BorderStyle.BORDER_THIN);

            oLTextBorder = oBook.addFormat();
            oLTextBorder.alignH = AlignH.ALIGNH_LEFT;
            oLTextBorder.alignV = AlignV.ALIGNV_CENTER;
            oLTextBorder.setBorder(BorderStyle.BORDER_THIN);

            oCTextWrap = oBook.addFormat();
            oCTextWrap.alignH = AlignH.ALIGNH_CENTER;
            oCTextWrap.alignV = AlignV.ALIGNV_CENTER;
            oCTextWrap.wrap = true;

            oLTextWrap = oBook.addFormat();
            oLTextWrap.alignH = AlignH.ALIGNH_LEFT;
            oLTextWrap.alignV = AlignV.ALIGNV_CENTER;
            oLTextWrap.wrap = true;

            oCTextBorderWrap = oBook.addFormat();
            oCTextBorderWrap.alignH = AlignH.ALIGNH_CENTER;
            oCTextBorderWrap.alignV = AlignV.ALIGNV_CENTER;
            oCTextBorderWrap.setBorder(BorderStyle.BORDER_THIN);
            oCTextBorderWrap.wrap = true;


            oLTextBorderWrap = oBook.addFormat();
            oLTextBorderWrap.alignH = AlignH.ALIGNH_LEFT;
            oLTextBorderWrap.alignV = AlignV.ALIGNV_CENTER;
            oLTextBorderWrap.setBorder(BorderStyle.BORDER_THIN);
            oLTextBorderWrap.wrap = true;


            oCTextBold = oBook.addFormat();
            oCTextBold.alignH = AlignH.ALIGNH_CENTER;
            oCTextBold.alignV = AlignV.ALIGNV_CENTER;
            oCTextBold.font = oFontHeader;

            oLTextBold = oBook.addFormat();
            oLTextBold.alignH = AlignH.ALIGNH_LEFT;
            oLTextBold.alignV = AlignV.ALIGNV_CENTER;
            oLTextBold.font = oFontHeader;


            oCTextBoldWrap = oBook.addFormat();
            oCTextBoldWrap.alignH = AlignH.ALIGNH_CENTER;
            oCTextBoldWrap.alignV = AlignV.ALIGNV_CENTER;
            oCTextBoldWrap.font = oFontHeader;
            oCTextBoldWrap.wrap = true;

            oLTextBoldWrap = oBook.addFormat();
            oLTextBoldWrap.alignH = AlignH.ALIGNH_LEFT;
            oLTextBoldWrap.alignV = AlignV.ALIGNV_CENTER;
            oLTextBoldWrap.font = oFontHeader;
            oLTextBoldWrap.wrap = true;

            oCTextBoldWrapBorder = oBook.addFormat();
            oCTextBoldWrapBorder.alignH = AlignH.ALIGNH_CENTER;
            oCTextBoldWrapBorder.alignV = AlignV.ALIGNV_CENTER;
            oCTextBoldWrapBorder.font = oFontHeader;
            oCTextBoldWrapBorder.wrap = true;
            oCTextBoldWrapBorder.setBorder(BorderStyle.BORDER_THIN);


            oLTextBoldWrapBorder = oBook.addFormat();
            oLTextBoldWrapBorder.alignH = AlignH.ALIGNH_LEFT;
            oLTextBoldWrapBorder.alignV = AlignV.ALIGNV_CENTER;
            oLTextBoldWrapBorder.font = oFontHeader;
            oLTextBoldWrapBorder.wrap = true;
            oLTextBoldWrapBorder.setBorder(BorderStyle.BORDER_THIN);

            oCTextBoldBorder = oBook.addFormat();
            oCTextBoldBorder.alignH = AlignH.ALIGNH_CENTER;
            oCTextBoldBorder.alignV = AlignV.ALIGNV_CENTER;
            oCTextBoldBorder.font = oFontHeader;
            oCTextBoldBorder.setBorder(BorderStyle.BORDER_THIN);

            oLTextBoldBorder = oBook.addFormat();
            oLTextBoldBorder.alignH = AlignH.ALIGNH_LEFT;
            oLTextBoldBorder.alignV = AlignV.ALIGNV_CENTER;
            oLTextBoldBorder.font = oFontHeader;
            oLTextBoldBorder.setBorder(BorderStyle.BORDER_THIN);
            
            // Bordered number formats: one with the plain number format, one with the two-decimal
            // number format.
            oNumBorder = oBook.addFormat();
            oNumBorder.setNumFormat(NumFormat.NUMFORMAT_NUMBER);
            oNumBorder.setBorder(BorderStyle.BORDER_THIN);

            oNumD2Border = oBook.addFormat();
            oNumD2Border.setNumFormat(NumFormat.NUMFORMAT_NUMBER_D2);
            oNumD2Border.setBorder(BorderStyle.BORDER_THIN);

            // Bordered variant of oDateFormat that uses the same dd/mm/yyyy index.
            oDateBorder = oBook.addFormat();
            oDateBorder.setNumFormat(dateIdx);
            oDateBorder.setBorder(BorderStyle.BORDER_THIN);
        }
    }
}
