/*
 * Builds a GSTR-4 return for a date range out of purchase, debit-note and sales figures fetched
 * through stored procedures, and writes it either as a JSON file or as a three-sheet Excel
 * workbook. One method does all the work in a fixed order. It declares in-memory DataTables, fills
 * and merges them row by row from the query results, and computes a one-row composition-tax
 * summary. It then turns those same tables into whichever format ExportType names. Purchase
 * invoices and credit notes go into a registered table and an unregistered table, debit notes into
 * a note table, and sales turnover into the summary. The shared integer TransRowIndex first
 * numbers the items inside each JSON invoice and later tracks the current Excel row; only one of
 * those two branches runs per call, so the Excel writing always starts at row 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Newtonsoft.Json;
using System.IO;

using libxl;
using GeneralClass;
using DataTable = System.Data.DataTable;

namespace BL.GST
{
    /// <summary>
    /// Adds a GSTR-4 generator to blGST. The connection string and the system definition reach it
    /// through the base constructor. It reads them as ConnectionString and objSystemDef, which
    /// supplies the branch GSTIN and the composition rate.
    /// </summary>
    internal class blGSTR4 : blGST
    {
        /// <summary>
        /// Sets nothing itself. blGenerateData reads ConnectionString and objSystemDef, so it
        /// depends on whatever state blGST leaves when built this way.
        /// </summary>
        public blGSTR4()
        {
        }

        /// <summary>
        /// Hands the connection string and both system objects straight to blGST; this class keeps
        /// no fields of its own.
        /// </summary>
        public blGSTR4(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Path is the single output file for either format. FKLocationID reaches only the sales
        /// turnover query, and IsConsolidated reaches only the two purchase queries. ExportType is
        /// compared case-sensitively with "JSON" and "XLS". Any other value builds every table and
        /// writes nothing. No exception is caught here, so a failed query or file write surfaces to
        /// the caller.
        /// </summary>
        public void blGenerateData(string Path, DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID, string ExportType, bool IsConsolidated)
        {
            // Serves as the 1-based item serial inside a JSON invoice or note, and as the current
            // row on an Excel sheet. Its starting value of 0 is the Excel title row.
            int TransRowIndex = 0;
            // Both are assigned again for every source row before they are read. Their text format
            // depends on ExportType, and they are stored as strings rather than as DateTime
            // values.
            string InvDate, NoteDate;

            #region Declaration of Data Table Summary [Table 4 & 5]

            // b2b gets one row per supplier GSTIN, invoice number and combined tax rate for
            // registered parties. b2bur gets one row per invoice number and rate for every other
            // party type. An invoice billed at two rates therefore gives two rows.
            DataTable TableF4b2b = new DataTable("b2b");
            DataTable TableF4b2bur = new DataTable("b2bur");

            TableF4b2b.Columns.Add("GSTNo", typeof(string));
            TableF4b2b.Columns.Add("InvoiceNo", typeof(string));
            TableF4b2b.Columns.Add("InvoiceDate", typeof(string));
            TableF4b2b.Columns.Add("InvoiceValue", typeof(decimal));
            TableF4b2b.Columns.Add("InvoiceType", typeof(string));
            TableF4b2b.Columns.Add("TaxRate", typeof(decimal));
            // The caption only changes how a display control labels the column. The JSON and Excel
            // code below look the column up by its name, TaxRate.
            TableF4b2b.Columns["TaxRate"].Caption = "Rate";
            TableF4b2b.Columns.Add("TaxableAmt", typeof(decimal));
            TableF4b2b.Columns.Add("IGSTAmt", typeof(decimal));
            TableF4b2b.Columns.Add("CGSTAmt", typeof(decimal));
            TableF4b2b.Columns.Add("SGSTAmt", typeof(decimal));
            TableF4b2b.Columns.Add("CessAmount", typeof(decimal));
            TableF4b2b.Columns.Add("Pos", typeof(string));  // To Store combination of StateCode-StateName

            TableF4b2bur.Columns.Add("GSTNo", typeof(string));
            TableF4b2bur.Columns.Add("InvoiceNo", typeof(string));
            TableF4b2bur.Columns.Add("InvoiceDate", typeof(string));
            TableF4b2bur.Columns.Add("InvoiceValue", typeof(decimal));
            TableF4b2bur.Columns.Add("InvoiceType", typeof(string));
            TableF4b2bur.Columns.Add("TaxRate", typeof(decimal));
            TableF4b2bur.Columns.Add("TaxableAmt", typeof(decimal));
            TableF4b2bur.Columns.Add("IGSTAmt", typeof(decimal));
            TableF4b2bur.Columns.Add("CGSTAmt", typeof(decimal));
            TableF4b2bur.Columns.Add("SGSTAmt", typeof(decimal));
            TableF4b2bur.Columns.Add("CessAmount", typeof(decimal));
            TableF4b2bur.Columns.Add("Pos", typeof(string));  // To Store combination of StateCode-StateName
            #endregion
            #region Declaration of Data Table Credit

            DataTable TableF4cdn = new DataTable("cdn");

            TableF4cdn.Columns.Add("GSTNo", typeof(string));
            TableF4cdn.Columns.Add("InvoiceNo", typeof(string));
            TableF4cdn.Columns.Add("InvoiceDate", typeof(string));
            TableF4cdn.Columns.Add("RGSTNo", typeof(string));
            TableF4cdn.Columns.Add("NoteNo", typeof(string));
            TableF4cdn.Columns.Add("NoteDate", typeof(string));
            TableF4cdn.Columns.Add("NoteValue", typeof(string));
            TableF4cdn.Columns.Add("TaxRate", typeof(decimal));
            TableF4cdn.Columns.Add("TaxableAmt", typeof(decimal));
            TableF4cdn.Columns.Add("IGSTAmt", typeof(decimal));
            TableF4cdn.Columns.Add("CGSTAmt", typeof(decimal));
            TableF4cdn.Columns.Add("SGSTAmt", typeof(decimal));
            TableF4cdn.Columns.Add("CessAmount", typeof(decimal));
            TableF4cdn.Columns.Add("Pos", typeof(string));  // To Store combination of StateCode-StateName
            // Kept only so the JSON branch can split notes into registered (cdnr) and unregistered
            // (cdnur) groups. For any other export it is dropped before output.
            TableF4cdn.Columns.Add("PartyGSTType", typeof(string));
            #endregion
            #region Declaration of Data Table Summary [Table 6]

            // Table 6 has exactly one rate, so this table holds a single row. Its tax columns are
            // worked out from the turnover total after the sales loop.
            DataTable TableF4Summary = new DataTable("Summary");
            TableF4Summary.Columns.Add("TaxRate", typeof(decimal));
            TableF4Summary.Columns.Add("TaxableAmt", typeof(decimal));
            TableF4Summary.Columns.Add("CGSTAmt", typeof(decimal));
            TableF4Summary.Columns.Add("SGSTAmt", typeof(decimal));

            // The row is added before any data arrives so the sales loop can add straight into
            // Rows[0]. TaxableAmt starts at 0 so that adding to it never meets DBNull. CGSTAmt and
            // SGSTAmt stay DBNull until they are computed after the loop.
            DataRow SummaryRow = TableF4Summary.NewRow();
            SummaryRow["TaxRate"] = objSystemDef.CompRate;
            SummaryRow["TaxableAmt"] = 0;
            TableF4Summary.Rows.Add(SummaryRow);
            #endregion

            #region Generate B2B (Regular, Export, SEZ), And B2BUR Invoice Data
            // TrnType is one string that holds both transaction names, each wrapped in single
            // quotes and separated by a comma. Purchase invoices and purchase credit notes return
            // together in Tables[0] and are merged into the same b2b and b2bur rows. Nothing below
            // tells the two kinds apart.
            string[] strParamName = { "TrnType", "DateFrom", "DateUpto", "FKUserID", "IsConsolidated" };
            object[] obj = { "'PurchaseInvoice','PurchaseCrNote'", DateFrom, DateUpto, FKUserID, IsConsolidated };
            DataSet dsData = SystemClass.GlobalConnection.GetDataSet("uspGetGSTDetails", strParamName, obj, ConnectionString);
            // Each row is routed by party GST type and by the sum of its IGST, CGST and SGST
            // rates. A row whose rate sum is zero or negative matches neither branch and is
            // dropped.
            foreach (DataRow drow in dsData.Tables[0].Rows)
            {
                // A blank RefInvDate is filled from RefDate inside the fetched DataSet. The
                // invoice date exported below is always taken from RefDate.
                if (drow["RefInvDate"].ToString() == "")
                {
                    drow["RefInvDate"] = drow["RefDate"];
                }

                // JSON gets day, two-digit month and year separated by dashes. Other exports get
                // the abbreviated month name, which follows the current culture.
                if (ExportType == "JSON")
                    InvDate = GeneralClass.BrironexConvert.ToDateTime(drow["RefDate"]).ToString("dd-MM-yyyy");
                else
                    InvDate = GeneralClass.BrironexConvert.ToDateTime(drow["RefDate"]).ToString("dd-MMM-yyyy");

                // A party type of "R" with a positive rate sum goes to b2b. For example, IGST 0
                // with CGST 2.5 and SGST 2.5 gives a combined rate of 5, and that rate becomes
                // part of the row key.
                if ((GeneralClass.BrironexConvert.ToString(drow["PartyGSTType"]) == "R") && (GeneralClass.BrironexConvert.ToDecimal(drow["IGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTRate"]) > 0))
                {
                    // Builds a DataTable filter expression. Single quotes in RefNo are doubled so
                    // an apostrophe in an invoice number does not end the literal. The rate is
                    // compared as a number. For example, GSTIN X, invoice 101 and rates 0+9+9
                    // give: GSTNo='X' And InvoiceNo='101' And TaxRate=18.
                    DataRow[] Rows = TableF4b2b.Select("GSTNo='" + drow["GSTNo"]?.ToString() + "' And InvoiceNo='" + drow["RefNo"].ToString().Replace("'", "''") + "' And TaxRate=" + (GeneralClass.BrironexConvert.ToDecimal(drow["IGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTRate"])).ToString());
                    // A match means another line of the same invoice at the same rate, so only the
                    // amount columns are added up. InvoiceValue, InvoiceDate and Pos keep the
                    // values from the first line seen. Cess arrives as CessAmt and is stored as
                    // CessAmount.
                    if (Rows.Length != 0)
                    {
                        Rows[0]["TaxableAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["TaxableAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["TaxableAmt"]);
                        Rows[0]["IGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["IGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["IGSTAmt"]);
                        Rows[0]["CGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["CGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTAmt"]);
                        Rows[0]["SGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["SGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTAmt"]);
                        Rows[0]["CessAmount"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["CessAmount"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CessAmt"]);
                    }
                    else
                    {
                        // Starts a new invoice/rate row. InvoiceType is always "Regular" here, and
                        // InvoiceValue is the source row's BillAmt, taken once and never summed.
                        DataRow dRow = TableF4b2b.NewRow();
                        dRow["GSTNo"] = drow["GSTNo"];
                        dRow["InvoiceNo"] = drow["RefNo"].ToString();
                        dRow["InvoiceDate"] = InvDate;
                        dRow["InvoiceValue"] = drow["BillAmt"];
                        dRow["InvoiceType"] = "Regular";
                        dRow["TaxRate"] = GeneralClass.BrironexConvert.ToDecimal(drow["IGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTRate"]);
                        dRow["TaxableAmt"] = drow["TaxableAmt"];
                        dRow["IGSTAmt"] = drow["IGSTAmt"];
                        dRow["CGSTAmt"] = drow["CGSTAmt"];
                        dRow["SGSTAmt"] = drow["SGSTAmt"];
                        dRow["CessAmount"] = drow["CessAmt"];
                        // JSON keeps only the state code; other formats append a dash and the
                        // state name. For example, code 27 gives "27" for JSON and "27-" followed
                        // by the state name otherwise.
                        dRow["Pos"] = drow["StateCode"].ToString() + (ExportType == "JSON" ? "" : "-" + drow["State"].ToString());

                        TableF4b2b.Rows.Add(dRow);
                    }

                }
                else if ((GeneralClass.BrironexConvert.ToString(drow["PartyGSTType"]) != "R") && (GeneralClass.BrironexConvert.ToDecimal(drow["IGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTRate"]) > 0))
                {
                    // Same filter-building scheme as the b2b lookup, but matched on invoice number
                    // and combined rate only.
                    DataRow[] Rows = TableF4b2bur.Select("InvoiceNo='" + drow["RefNo"].ToString().Replace("'", "''") + "'" + " And TaxRate=" + (GeneralClass.BrironexConvert.ToDecimal(drow["IGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTRate"])).ToString());
                    // A repeated invoice/rate pair only adds its taxable, IGST, CGST, SGST and
                    // cess amounts to the existing row. The first row's value, date and place of
                    // supply are kept.
                    if (Rows.Length != 0)
                    {
                        Rows[0]["TaxableAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["TaxableAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["TaxableAmt"]);
                        Rows[0]["IGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["IGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["IGSTAmt"]);
                        Rows[0]["CGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["CGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTAmt"]);
                        Rows[0]["SGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["SGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTAmt"]);
                        Rows[0]["CessAmount"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["CessAmount"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CessAmt"]);
                    }
                    else
                    {
                        // InvoiceType is never set for these rows and stays DBNull; none of the
                        // output code below reads it for b2bur.
                        DataRow dRow = TableF4b2bur.NewRow();
                        dRow["GSTNo"] = drow["GSTNo"];
                        dRow["InvoiceNo"] = drow["RefNo"].ToString();
                        dRow["InvoiceDate"] = InvDate;
                        dRow["InvoiceValue"] = drow["BillAmt"];
                        dRow["TaxRate"] = GeneralClass.BrironexConvert.ToDecimal(drow["IGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTRate"]);
                        dRow["TaxableAmt"] = drow["TaxableAmt"];
                        dRow["IGSTAmt"] = drow["IGSTAmt"];
                        dRow["CGSTAmt"] = drow["CGSTAmt"];
                        dRow["SGSTAmt"] = drow["SGSTAmt"];
                        dRow["CessAmount"] = drow["CessAmt"];
                        dRow["Pos"] = drow["StateCode"].ToString() + (ExportType == "JSON" ? "" : "-" + drow["State"].ToString());
                        TableF4b2bur.Rows.Add(dRow);
                    }
                }
            }

            dsData = new DataSet();
            strParamName = new string[] { "TrnType", "DateFrom", "DateUpto", "FKUserID", "IsConsolidated" };
            // Debit notes are fetched by the same procedure with the same parameters; only TrnType
            // changes, to a single quoted name.
            obj = new object[] { "'PurchaseDrNote'", DateFrom, DateUpto, FKUserID, IsConsolidated };
            dsData = SystemClass.GlobalConnection.GetDataSet("uspGetGSTDetails", strParamName, obj, ConnectionString);

            // Every debit-note row with a positive rate sum goes into cdn whatever its party type.
            // The registered/unregistered split happens only in the JSON branch, through
            // PartyGSTType.
            foreach (DataRow drow in dsData.Tables[0].Rows)
            {
                if (drow["RefInvDate"].ToString() == "")
                {
                    drow["RefInvDate"] = drow["RefDate"];
                }

                // The invoice date comes from RefInvDatePur, the date of the purchase invoice the
                // note refers to. The note date comes from RefDate. The format rule matches the
                // purchase loop.
                if (ExportType == "JSON")
                {
                    InvDate = GeneralClass.BrironexConvert.ToDateTime(drow["RefInvDatePur"]).ToString("dd-MM-yyyy");
                    NoteDate = GeneralClass.BrironexConvert.ToDateTime(drow["RefDate"]).ToString("dd-MM-yyyy");
                }
                else
                {
                    InvDate = GeneralClass.BrironexConvert.ToDateTime(drow["RefInvDatePur"]).ToString("dd-MMM-yyyy");
                    NoteDate = GeneralClass.BrironexConvert.ToDateTime(drow["RefDate"]).ToString("dd-MMM-yyyy");
                }

                // Rows whose IGST, CGST and SGST rates sum to zero or less are skipped, just as in
                // the purchase loop.
                if ((GeneralClass.BrironexConvert.ToDecimal(drow["IGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTRate"]) > 0))
                {
                    // The note number is built as TranAlias, a dash, then BillNo; alias "DN" with
                    // bill "15" gives "DN-15". The key joins that number with the referenced
                    // invoice number, whose quotes are doubled, and the combined rate. Each
                    // note/invoice/rate group is summed into one row.
                    DataRow[] Rows = TableF4cdn.Select("NoteNo='" + drow["TranAlias"].ToString() + "-" + drow["BillNo"].ToString() + "' And InvoiceNo='" + drow["RefInvNoPur"].ToString().Replace("'", "''") + "' And TaxRate=" + (GeneralClass.BrironexConvert.ToDecimal(drow["IGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTRate"])).ToString());
                    if (Rows.Length != 0)
                    {
                        Rows[0]["TaxableAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["TaxableAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["TaxableAmt"]);
                        Rows[0]["IGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["IGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["IGSTAmt"]);
                        Rows[0]["CGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["CGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTAmt"]);
                        Rows[0]["SGSTAmt"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["SGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTAmt"]);
                        Rows[0]["CessAmount"] = GeneralClass.BrironexConvert.ToDecimal(Rows[0]["CessAmount"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CessAmt"]);
                    }
                    else
                    {
                        // RGSTNo receives the same GSTNo as the GSTNo column. Pos here always
                        // holds code and name joined by a dash, even for JSON, unlike the b2b and
                        // b2bur tables.
                        DataRow dRow = TableF4cdn.NewRow();
                        dRow["GSTNo"] = drow["GSTNo"];
                        dRow["InvoiceNo"] = drow["RefInvNoPur"].ToString();
                        dRow["InvoiceDate"] = InvDate;
                        dRow["RGSTNo"] = drow["GSTNo"];
                        dRow["NoteNo"] = drow["TranAlias"].ToString() + "-" + drow["BillNo"].ToString();
                        dRow["NoteDate"] = NoteDate;
                        // NoteValue is the first row's BillAmt; later rows of the same note and
                        // rate add only their tax and taxable amounts.
                        dRow["NoteValue"] = drow["BillAmt"];
                        dRow["TaxRate"] = GeneralClass.BrironexConvert.ToDecimal(drow["IGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["CGSTRate"]) + GeneralClass.BrironexConvert.ToDecimal(drow["SGSTRate"]);
                        dRow["TaxableAmt"] = drow["TaxableAmt"];
                        dRow["IGSTAmt"] = drow["IGSTAmt"];
                        dRow["CGSTAmt"] = drow["CGSTAmt"];
                        dRow["SGSTAmt"] = drow["SGSTAmt"];
                        dRow["CessAmount"] = drow["CessAmt"];
                        dRow["PartyGSTType"] = drow["PartyGSTType"];
                        dRow["Pos"] = drow["StateCode"].ToString() + "-" + drow["State"].ToString();

                        TableF4cdn.Rows.Add(dRow);
                    }
                }
            }
            #endregion

            #region Generate Table 6 - Summary

            // Sales turnover comes from a different procedure whose TrnType list is
            // slash-separated. TaxTypeStr is empty, and InclCrDrData and GroupByEntryNo are both
            // true. The upper bound passed is midnight of the day after DateUpto, because .Date
            // removes any time of day.
            strParamName = new string[] { "TrnType", "DateFrom", "DateUpto", "TaxTypeStr", "FKLocationID", "FKUserID", "InclCrDrData", "GroupByEntryNo" };
            obj = new object[] { "SalesInvoice/SalesDrNote/SalesCrNote", DateFrom, DateUpto.AddDays(1).Date, "", FKLocationID, FKUserID, true, true, }; ;
            DataSet dsSalesTaxTypeTurn = SystemClass.GlobalConnection.GetDataSet("uspGetTaxTypeWiseTurnover", strParamName, obj, ConnectionString);
            decimal BillAmt = 0;
            // Every returned BillAmt is added into the summary row's TaxableAmt. The local BillAmt
            // keeps the same running total alongside it.
            foreach (DataRow drow in dsSalesTaxTypeTurn.Tables[0].Rows)
            {
                TableF4Summary.Rows[0]["TaxableAmt"] = GeneralClass.BrironexConvert.ToDecimal(TableF4Summary.Rows[0]["TaxableAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drow["BillAmt"]);
                BillAmt = BillAmt + GeneralClass.BrironexConvert.ToDecimal(drow["BillAmt"]);
            }

            // Half the composition rate is charged as central tax and half as state tax. For
            // example, CompRate 1 on turnover 200000 gives 200000 × 0.5 / 100 = 1000 for each
            // half. No rounding is applied here; the JSON output later formats the value to two
            // decimals.
            decimal sumTaxAmt = GeneralClass.BrironexConvert.ToDecimal(TableF4Summary.Rows[0]["TaxableAmt"]) * (GeneralClass.BrironexConvert.ToDecimal(TableF4Summary.Rows[0]["TaxRate"]) / 2) / 100;
            TableF4Summary.Rows[0]["CGSTAmt"] = sumTaxAmt;
            TableF4Summary.Rows[0]["SGSTAmt"] = sumTaxAmt;
            #endregion

            #region JSON Generation
            // For XLS or any other non-JSON export the helper column is dropped. The Excel code
            // reads cdn columns by name and never asks for PartyGSTType.
            if (ExportType != "JSON")
            {
                TableF4cdn.Columns.Remove("PartyGSTType");
            }
            if (ExportType == "JSON")
            {
                // The root object collects the return header and the five sections. Newtonsoft
                // serializes it as a whole once every section is filled.
                RootObject_GSTR4 ss = new RootObject_GSTR4();
                // The branch GSTIN is trimmed because surrounding spaces would be written into the
                // JSON as they stand.
                ss.gstin = objSystemDef.BranchGSTIN.Trim();
                // The filing period is the two-digit month followed by the four-digit year, both
                // taken from DateUpto only; DateFrom has no effect on it.
                ss.fp = DateUpto.ToString("MM") + DateUpto.ToString("yyyy");
                // version and hash are fixed literal strings written as they are into the header.
                ss.version = "2.1";
                ss.hash = "GSTR_HASH_VALUE_V2.1";

                JsonGSTIN4b2b aObj = null;
                JsonGSTIN4b2bur bObj = null;
                JsonGSTIN4cdnur dObj = null;
                JsonGSTIN4cdnr cObj = null;
                JsonGSTtxos txObj = null;

                // Each list starts empty so that a section with no rows is serialized as an empty
                // array and not as null.
                ss.b2b = new List<JsonGSTIN4b2b>();
                ss.b2bur = new List<JsonGSTIN4b2bur>();
                ss.cdnr = new List<JsonGSTIN4cdnr>();
                ss.cdnur = new List<JsonGSTIN4cdnur>();
                ss.txos = new List<JsonGSTtxos>();

                // Control-break state for the grouped loops below. pGSTNo and pGSTNo2 compare the
                // current party with the previous one, and pInvNo and pInvNo2 do the same for the
                // invoice or note number. They are cleared between sections.
                string pGSTNo = "";
                string pGSTNo2 = "";
                string pInvNo = "";
                string pInvNo2 = "";

                GSTInv rObj = null;

                // The empty filter with this sort order places rows of one GSTIN next to each
                // other, and within it rows of one invoice. The break logic below depends on that
                // adjacency.
                DataRow[] dRow0 = TableF4b2b.Select("", "GSTNo ASC,InvoiceNo ASC");
                foreach (DataRow drow in dRow0)
                {
                    pGSTNo = GeneralClass.BrironexConvert.ToString(drow["GSTNo"]);
                    // A new supplier opens a new b2b entry. Clearing pInvNo forces a new invoice
                    // object even when the new supplier's first invoice number equals the previous
                    // supplier's last one.
                    if (pGSTNo != pGSTNo2)
                    {
                        aObj = new JsonGSTIN4b2b();
                        aObj.inv = new List<GSTInv>();
                        ss.b2b.Add(aObj);

                        aObj.ctin = pGSTNo;
                        pGSTNo2 = pGSTNo;
                        pInvNo = "";
                    }

                    pInvNo2 = GeneralClass.BrironexConvert.ToString(drow["InvoiceNo"]);
                    // A change of invoice number opens a new invoice object under the current
                    // supplier. Value, date and place of supply come from the first sorted row of
                    // that invoice.
                    if (pInvNo != pInvNo2)
                    {
                        rObj = new GSTInv();
                        aObj.inv.Add(rObj);

                        rObj.inum = pInvNo2;
                        rObj.idt = GeneralClass.BrironexConvert.ToString(drow["InvoiceDate"]);
                        rObj.val = GeneralClass.BrironexConvert.ToDecimal(drow["InvoiceValue"]).ToString("0.00");
                        rObj.pos = GeneralClass.BrironexConvert.ToString(drow["Pos"]);
                        // Reverse charge is always "N" and the invoice type is always "R" for
                        // every b2b invoice this method writes.
                        rObj.rchrg = "N";
                        rObj.inv_typ = "R";
                        rObj.itms = new List<GSTInvItem>();

                        // Item serials restart at 1 for each invoice and are post-incremented as
                        // items are added.
                        TransRowIndex = 1;
                        pInvNo = pInvNo2;
                    }

                    // Each merged row, meaning one tax rate, becomes one item. An invoice holding
                    // a 5 and an 18 row therefore gets items numbered 1 and 2.
                    GSTInvItem tObj = new GSTInvItem();
                    rObj.itms.Add(tObj);

                    tObj.num = TransRowIndex++;
                    tObj.itm_det = new GSTInvItemDetail();

                    // Amounts are written as text with two decimals. decimal.ToString with a
                    // format string and no provider uses the current culture's decimal separator.
                    tObj.itm_det.txval = GeneralClass.BrironexConvert.ToDecimal(drow["TaxableAmt"]).ToString("0.00");
                    tObj.itm_det.rt = GeneralClass.BrironexConvert.ToDecimal(drow["TaxRate"]).ToString("0.00");
                    tObj.itm_det.iamt = GeneralClass.BrironexConvert.ToDecimal(drow["IGSTAmt"]).ToString("0.00");
                    tObj.itm_det.camt = GeneralClass.BrironexConvert.ToDecimal(drow["CGSTAmt"]).ToString("0.00");
                    tObj.itm_det.samt = GeneralClass.BrironexConvert.ToDecimal(drow["SGSTAmt"]).ToString("0.00");
                    tObj.itm_det.csamt = GeneralClass.BrironexConvert.ToDecimal(drow["CessAmount"]).ToString("0.00");
                }

                pGSTNo = "";
                pGSTNo2 = "";
                pInvNo = "";
                pInvNo2 = "";

                GSTInvB2BUR rObj1 = null;

                DataRow[] dRow1 = TableF4b2bur.Select("", "InvoiceNo ASC");
                foreach (DataRow drow in dRow1)
                {
                    // pGSTNo is the constant "1", so the block test below is true only on the
                    // first row. All unregistered invoices share a single b2bur entry, and that
                    // entry has no ctin.
                    pGSTNo = "1";
                    if (pGSTNo != pGSTNo2)
                    {
                        bObj = new JsonGSTIN4b2bur();
                        bObj.inv = new List<GSTInvB2BUR>();
                        ss.b2bur.Add(bObj);

                        pGSTNo2 = pGSTNo;
                        pInvNo = "";
                    }

                    // Rows are sorted by invoice number alone, so lines of one invoice number are
                    // adjacent even when they came from different suppliers.
                    pInvNo2 = GeneralClass.BrironexConvert.ToString(drow["InvoiceNo"]);
                    if (pInvNo != pInvNo2)
                    {
                        rObj1 = new GSTInvB2BUR();
                        bObj.inv.Add(rObj1);

                        rObj1.inum = pInvNo2;
                        rObj1.idt = GeneralClass.BrironexConvert.ToString(drow["InvoiceDate"]);
                        rObj1.val = GeneralClass.BrironexConvert.ToDecimal(drow["InvoiceValue"]).ToString("0.00");
                        rObj1.pos = GeneralClass.BrironexConvert.ToString(drow["Pos"]);
                        // Every unregistered invoice is marked INTER without looking at the place
                        // of supply.
                        rObj1.sply_ty = "INTER";
                        rObj1.itms = new List<GSTInvItem>();

                        // Item numbering restarts at 1 for each new invoice number, as in the b2b
                        // section.
                        TransRowIndex = 1;
                        pInvNo = pInvNo2;
                    }

                    GSTInvItem tObj = new GSTInvItem();
                    rObj1.itms.Add(tObj);

                    tObj.num = TransRowIndex++;
                    tObj.itm_det = new GSTInvItemDetail();

                    // Each merged invoice/rate row becomes one item, formatted to two decimals the
                    // same way as the b2b items.
                    tObj.itm_det.txval = GeneralClass.BrironexConvert.ToDecimal(drow["TaxableAmt"]).ToString("0.00");
                    tObj.itm_det.rt = GeneralClass.BrironexConvert.ToDecimal(drow["TaxRate"]).ToString("0.00");
                    tObj.itm_det.iamt = GeneralClass.BrironexConvert.ToDecimal(drow["IGSTAmt"]).ToString("0.00");
                    tObj.itm_det.camt = GeneralClass.BrironexConvert.ToDecimal(drow["CGSTAmt"]).ToString("0.00");
                    tObj.itm_det.samt = GeneralClass.BrironexConvert.ToDecimal(drow["SGSTAmt"]).ToString("0.00");
                    tObj.itm_det.csamt = GeneralClass.BrironexConvert.ToDecimal(drow["CessAmount"]).ToString("0.00");
                }

                pGSTNo = "";
                pGSTNo2 = "";
                pInvNo = "";
                pInvNo2 = "";

                GSTnt rObj2 = null;

                // Only notes from party type "R" go to cdnr. They are sorted by supplier GSTIN,
                // then note number, so each supplier block holds its notes grouped together.
                DataRow[] dRow2 = TableF4cdn.Select("PartyGSTType='R'", "RGSTNo ASC, NoteNo ASC");
                foreach (DataRow drow in dRow2)
                {
                    pGSTNo = GeneralClass.BrironexConvert.ToString(drow["RGSTNo"]);
                    // A new supplier GSTIN opens a cdnr entry with ctin set from RGSTNo. Clearing
                    // pInvNo makes its first note open a fresh note object.
                    if (pGSTNo != pGSTNo2)
                    {
                        cObj = new JsonGSTIN4cdnr();
                        cObj.nt = new List<GSTnt>();
                        ss.cdnr.Add(cObj);

                        cObj.ctin = pGSTNo;
                        pGSTNo2 = pGSTNo;
                        pInvNo = "";
                    }

                    pInvNo2 = GeneralClass.BrironexConvert.ToString(drow["NoteNo"]);
                    // A change of note number opens a note object. The original invoice number and
                    // date come from the first row of that note. p_gst, ntty, sply_ty and rchrg
                    // are fixed literals for every registered note.
                    if (pInvNo != pInvNo2)
                    {
                        rObj2 = new GSTnt();
                        cObj.nt.Add(rObj2);

                        rObj2.nt_num = pInvNo2;
                        rObj2.nt_dt = GeneralClass.BrironexConvert.ToString(drow["NoteDate"]);
                        rObj2.inum = GeneralClass.BrironexConvert.ToString(drow["InvoiceNo"]);
                        rObj2.idt = GeneralClass.BrironexConvert.ToString(drow["InvoiceDate"]);
                        rObj2.p_gst = "Y";
                        rObj2.ntty = "C";
                        rObj2.sply_ty = "INTRA";
                        rObj2.rchrg = "N";
                        rObj2.val = GeneralClass.BrironexConvert.ToDecimal(drow["NoteValue"]).ToString("0.00");
                        rObj2.itms = new List<GSTInvItem>();

                        // Item serials restart at 1 for each note, and each note/invoice/rate row
                        // adds one item.
                        TransRowIndex = 1;
                        pInvNo = pInvNo2;
                    }

                    GSTInvItem tObj = new GSTInvItem();
                    rObj2.itms.Add(tObj);

                    tObj.num = TransRowIndex++;
                    tObj.itm_det = new GSTInvItemDetail();

                    tObj.itm_det.txval = GeneralClass.BrironexConvert.ToDecimal(drow["TaxableAmt"]).ToString("0.00");
                    tObj.itm_det.rt = GeneralClass.BrironexConvert.ToDecimal(drow["TaxRate"]).ToString("0.00");
                    tObj.itm_det.iamt = GeneralClass.BrironexConvert.ToDecimal(drow["IGSTAmt"]).ToString("0.00");
                    tObj.itm_det.camt = GeneralClass.BrironexConvert.ToDecimal(drow["CGSTAmt"]).ToString("0.00");
                    tObj.itm_det.samt = GeneralClass.BrironexConvert.ToDecimal(drow["SGSTAmt"]).ToString("0.00");
                    tObj.itm_det.csamt = GeneralClass.BrironexConvert.ToDecimal(drow["CessAmount"]).ToString("0.00");
                }

                // In the cdnur loop only pInvNo is compared. The first row always opens a note
                // because pInvNo starts empty.
                pGSTNo = "1";
                pGSTNo2 = "";
                pInvNo = "";
                pInvNo2 = "";

                // Any PartyGSTType other than 'R' is taken here. Rows are sorted by note number
                // alone, and no supplier level exists in this section.
                DataRow[] dRow3 = TableF4cdn.Select("PartyGSTType<>'R'", "NoteNo ASC");
                foreach (DataRow drow in dRow3)
                {
                    pInvNo2 = GeneralClass.BrironexConvert.ToString(drow["NoteNo"]);
                    // Each new note number becomes its own top-level cdnur entry. Fixed literals
                    // fill p_gst, ntty, sply_ty and typ, and the value and dates come from the
                    // note's first row.
                    if (pInvNo != pInvNo2)
                    {
                        dObj = new JsonGSTIN4cdnur();

                        dObj.nt_num = pInvNo2;
                        dObj.nt_dt = GeneralClass.BrironexConvert.ToString(drow["NoteDate"]);
                        dObj.inum = GeneralClass.BrironexConvert.ToString(drow["InvoiceNo"]);
                        dObj.idt = GeneralClass.BrironexConvert.ToString(drow["InvoiceDate"]);
                        dObj.p_gst = "N";
                        dObj.ntty = "C";
                        dObj.sply_ty = "INTRA";
                        dObj.typ = "B2BUR";
                        dObj.val = GeneralClass.BrironexConvert.ToDecimal(drow["NoteValue"]).ToString("0.00");
                        dObj.itms = new List<GSTInvItem>();

                        TransRowIndex = 1;
                        pInvNo = pInvNo2;
                        // The note is added to ss.cdnur as soon as it is created; later rows with
                        // the same note number append items to the same object through dObj.
                        ss.cdnur.Add(dObj);
                    }

                    // One item is added per note/invoice/rate row, with serials counting from 1
                    // within each note.
                    GSTInvItem tObj = new GSTInvItem();
                    dObj.itms.Add(tObj);

                    tObj.num = TransRowIndex++;
                    tObj.itm_det = new GSTInvItemDetail();

                    tObj.itm_det.txval = GeneralClass.BrironexConvert.ToDecimal(drow["TaxableAmt"]).ToString("0.00");
                    tObj.itm_det.rt = GeneralClass.BrironexConvert.ToDecimal(drow["TaxRate"]).ToString("0.00");
                    tObj.itm_det.iamt = GeneralClass.BrironexConvert.ToDecimal(drow["IGSTAmt"]).ToString("0.00");
                    tObj.itm_det.camt = GeneralClass.BrironexConvert.ToDecimal(drow["CGSTAmt"]).ToString("0.00");
                    tObj.itm_det.samt = GeneralClass.BrironexConvert.ToDecimal(drow["SGSTAmt"]).ToString("0.00");
                    tObj.itm_det.csamt = GeneralClass.BrironexConvert.ToDecimal(drow["CessAmount"]).ToString("0.00");
                }

                // The single txos entry is built from the one summary row. The rate, turnover and
                // tax amounts are formatted to two decimals like every other amount.
                txObj = new JsonGSTtxos();
                txObj.rt = GeneralClass.BrironexConvert.ToDecimal(TableF4Summary.Rows[0]["TaxRate"]).ToString("0.00");
                txObj.trnovr = GeneralClass.BrironexConvert.ToDecimal(TableF4Summary.Rows[0]["TaxableAmt"]).ToString("0.00");
                txObj.camt = GeneralClass.BrironexConvert.ToDecimal(TableF4Summary.Rows[0]["CGSTAmt"]).ToString("0.00");
                txObj.samt = GeneralClass.BrironexConvert.ToDecimal(TableF4Summary.Rows[0]["CGSTAmt"]).ToString("0.00");
                ss.txos.Add(txObj);

                string taxObj = "";

                // The whole object tree is serialized with Newtonsoft's default settings, and then
                // any existing file at Path is overwritten.
                taxObj = JsonConvert.SerializeObject(ss);

                File.WriteAllText(Path, taxObj);
                // A status line naming the output path is written into the SWILTemp folder under
                // the executable directory, overwriting the previous one. File.WriteAllText throws
                // if that folder does not exist.
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\SWILTemp\GSTR4.json", "GSTR4 Json File " + Path + " Generated");
            }

            #endregion

            #region Save to Excel
            // Runs only for exactly "XLS". The JSON branch cannot have run, so TransRowIndex is
            // still 0 when the first sheet is written.
            if (ExportType == "XLS")
            {
                // objExcel supplies the libxl book (oBook) and the named cell formats used on
                // every sheet. The same Path is given again to save at the end.
                BL.Main.LibExcel objExcel = new BL.Main.LibExcel(Path);

                // The three sheets are added in this order and map to Table 4 (purchases), Table 5
                // (notes) and Table 6 (composition summary).
                libxl.Sheet objSheet1 = objExcel.oBook.addSheet("Form GSTR-4(Table 4)");
                libxl.Sheet objSheet2 = objExcel.oBook.addSheet("Form GSTR-4(Table 5)");
                libxl.Sheet objSheet3 = objExcel.oBook.addSheet("Form GSTR-4(Table 6)");

                #region Gen-Table 4 To Xl

                // The section title goes in row 0 and is merged across columns 0 to 10, the full
                // width of this sheet's data.
                objSheet1.writeStr(TransRowIndex, 0, "4. Inward supplies including supplies on which tax is to be paid on reverse charge", objExcel.oLTextBold);
                objSheet1.setMerge(TransRowIndex, TransRowIndex, 0, 10);
                TransRowIndex = TransRowIndex + 1;

                // The header spans two rows. Single headings are merged down over both rows, and
                // group headings such as invoice details and tax amounts are merged across on the
                // first row, with their sub-headings on the second.
                objSheet1.writeStr(TransRowIndex, 0, "GSTIN of supplier", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(0, 0, 20);
                objSheet1.setMerge(TransRowIndex, TransRowIndex + 1, 0, 0);

                objSheet1.writeStr(TransRowIndex, 1, "Invoice details", objExcel.oCTextBoldWrapBorder);
                objSheet1.setMerge(TransRowIndex, TransRowIndex, 1, 3);

                objSheet1.writeStr(TransRowIndex, 4, "Rate", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(4, 4, 10);
                objSheet1.setMerge(TransRowIndex, TransRowIndex + 1, 4, 4);

                objSheet1.writeStr(TransRowIndex, 5, "Taxable value", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(5, 5, 15);
                objSheet1.setMerge(TransRowIndex, TransRowIndex + 1, 5, 5);

                objSheet1.writeStr(TransRowIndex, 6, "Amount of Tax", objExcel.oCTextBoldWrapBorder);
                objSheet1.setMerge(TransRowIndex, TransRowIndex, 6, 9);

                objSheet1.writeStr(TransRowIndex, 10, "Place of supply(Name of State/UT)", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(10, 10, 30);
                objSheet1.setMerge(TransRowIndex, TransRowIndex + 1, 10, 10);
                TransRowIndex = TransRowIndex + 1;

                // Second header row holding the sub-headings under the two horizontally merged
                // groups; column widths are set as each one is written.
                objSheet1.writeStr(TransRowIndex, 1, "No", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(1, 1, 15);
                objSheet1.writeStr(TransRowIndex, 2, "Date", objExcel.oCTextBoldWrapBorder);
                // This call widens columns 2 and 3 together; column 3 then gets the same width
                // again on its own.
                objSheet1.setCol(2, 3, 15);
                objSheet1.writeStr(TransRowIndex, 3, "Value", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(3, 3, 15);
                objSheet1.writeStr(TransRowIndex, 6, "Integrated Tax", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(6, 6, 15);
                objSheet1.writeStr(TransRowIndex, 7, "Central Tax", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(7, 7, 15);
                objSheet1.writeStr(TransRowIndex, 8, "State/UT Tax", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(8, 8, 15);
                objSheet1.writeStr(TransRowIndex, 9, "CESS", objExcel.oCTextBoldWrapBorder);
                objSheet1.setCol(9, 9, 15);
                TransRowIndex = TransRowIndex + 1;

                // A row numbering columns 1 to 11 as text, printed beneath the headings.
                objSheet1.writeStr(TransRowIndex, 0, "1", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 1, "2", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 2, "3", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 3, "4", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 4, "5", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 5, "6", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 6, "7", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 7, "8", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 8, "9", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 9, "10", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 10, "11", objExcel.oCTextBoldWrapBorder);
                TransRowIndex = TransRowIndex + 1;

                // Sub-section 4A lists b2b rows in insertion order. Unlike the JSON branch, this
                // table is not sorted first.
                objSheet1.writeStr(TransRowIndex, 0, "4A. Inward supplies received from a registered supplier(other than supplies attracting reverse charge)", objExcel.oLTextBold);
                objSheet1.setMerge(TransRowIndex, TransRowIndex, 0, 10);
                TransRowIndex = TransRowIndex + 1;

                foreach (DataRow drow in TableF4b2b.Rows)
                {
                    objSheet1.writeStr(TransRowIndex, 0, GeneralClass.BrironexConvert.ToString(drow["GSTNo"]), objExcel.oLTextBoldWrapBorder);
                    objSheet1.writeStr(TransRowIndex, 1, GeneralClass.BrironexConvert.ToString(drow["InvoiceNo"]), objExcel.oLTextBoldWrapBorder);
                    objSheet1.writeStr(TransRowIndex, 2, GeneralClass.BrironexConvert.ToString(drow["InvoiceDate"]), objExcel.oLTextBoldWrapBorder);
                    objSheet1.writeNum(TransRowIndex, 3, GeneralClass.BrironexConvert.ToDouble(drow["InvoiceValue"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 4, GeneralClass.BrironexConvert.ToDouble(drow["TaxRate"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 5, GeneralClass.BrironexConvert.ToDouble(drow["TaxableAmt"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 6, GeneralClass.BrironexConvert.ToDouble(drow["IGSTAmt"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 7, GeneralClass.BrironexConvert.ToDouble(drow["SGSTAmt"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 8, GeneralClass.BrironexConvert.ToDouble(drow["CGSTAmt"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 9, GeneralClass.BrironexConvert.ToDouble(drow["CessAmount"]), objExcel.oNumD2Border);
                    objSheet1.writeStr(TransRowIndex, 10, GeneralClass.BrironexConvert.ToString(drow["Pos"]), objExcel.oLTextBoldWrapBorder);
                    TransRowIndex = TransRowIndex + 1;
                }
                // A bordered blank row closes each sub-section, whether or not it had data.
                objSheet1.writeStr(TransRowIndex, 0, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 1, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 2, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 3, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 4, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 5, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 6, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 7, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 8, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 9, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 10, "", objExcel.oCTextBoldWrapBorder);
                TransRowIndex = TransRowIndex + 1;


                // Nothing in this method supplies reverse-charge purchases, so 4B gets only its
                // title and one bordered blank row.
                objSheet1.writeStr(TransRowIndex, 0, "4B. Inward supplies received from a registered supplier(attracting reverse charge)", objExcel.oLTextBold);
                objSheet1.setMerge(TransRowIndex, TransRowIndex, 0, 10);
                TransRowIndex = TransRowIndex + 1;

                objSheet1.writeStr(TransRowIndex, 0, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 1, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 2, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 3, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 4, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 5, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 6, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 7, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 8, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 9, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 10, "", objExcel.oCTextBoldWrapBorder);
                TransRowIndex = TransRowIndex + 1;

                // Sub-section 4C lists every b2b-unregistered row, again in the order the purchase
                // loop added them.
                objSheet1.writeStr(TransRowIndex, 0, "4C. Inward supplies received from a unregistered supplier", objExcel.oLTextBold);
                objSheet1.setMerge(TransRowIndex, TransRowIndex, 0, 10);
                TransRowIndex = TransRowIndex + 1;

                // GSTNo is written as it came from the query, which may be blank for unregistered
                // parties.
                foreach (DataRow drow in TableF4b2bur.Rows)
                {
                    objSheet1.writeStr(TransRowIndex, 0, GeneralClass.BrironexConvert.ToString(drow["GSTNo"]), objExcel.oLTextBoldWrapBorder);
                    objSheet1.writeStr(TransRowIndex, 1, GeneralClass.BrironexConvert.ToString(drow["InvoiceNo"]), objExcel.oLTextBoldWrapBorder);
                    objSheet1.writeStr(TransRowIndex, 2, GeneralClass.BrironexConvert.ToString(drow["InvoiceDate"]), objExcel.oLTextBoldWrapBorder);
                    objSheet1.writeNum(TransRowIndex, 3, GeneralClass.BrironexConvert.ToDouble(drow["InvoiceValue"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 4, GeneralClass.BrironexConvert.ToDouble(drow["TaxRate"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 5, GeneralClass.BrironexConvert.ToDouble(drow["TaxableAmt"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 6, GeneralClass.BrironexConvert.ToDouble(drow["IGSTAmt"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 7, GeneralClass.BrironexConvert.ToDouble(drow["SGSTAmt"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 8, GeneralClass.BrironexConvert.ToDouble(drow["CGSTAmt"]), objExcel.oNumD2Border);
                    objSheet1.writeNum(TransRowIndex, 9, GeneralClass.BrironexConvert.ToDouble(drow["CessAmount"]), objExcel.oNumD2Border);
                    objSheet1.writeStr(TransRowIndex, 10, GeneralClass.BrironexConvert.ToString(drow["Pos"]), objExcel.oLTextBoldWrapBorder);
                    TransRowIndex = TransRowIndex + 1;
                }
                objSheet1.writeStr(TransRowIndex, 0, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 1, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 2, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 3, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 4, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 5, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 6, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 7, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 8, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 9, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 10, "", objExcel.oCTextBoldWrapBorder);
                TransRowIndex = TransRowIndex + 1;

                // 4D has no data source here and, as the last sub-section of this sheet, ends with
                // a single bordered blank row.
                objSheet1.writeStr(TransRowIndex, 0, "4D. Import of service", objExcel.oLTextBold);
                objSheet1.setMerge(TransRowIndex, TransRowIndex, 0, 10);
                TransRowIndex = TransRowIndex + 1;

                objSheet1.writeStr(TransRowIndex, 0, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 1, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 2, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 3, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 4, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 5, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 6, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 7, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 8, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 9, "", objExcel.oCTextBoldWrapBorder);
                objSheet1.writeStr(TransRowIndex, 10, "", objExcel.oCTextBoldWrapBorder);

                #endregion
                #region Gen-Table 5 To Xl

                // Each sheet has its own row numbering, so the index restarts at 0 for Table 5.
                TransRowIndex = 0;
                objSheet2.writeStr(TransRowIndex, 0, "5.Amendments to details of inward supplies furnished in returns for earlier tax periods in Table1[including debit notes/credit notes and their subsequent amendments", objExcel.oLTextBold);
                objSheet2.setMerge(TransRowIndex, TransRowIndex, 0, 15);
                TransRowIndex = TransRowIndex + 1;

                // The first header row groups columns 0 to 2 as the original invoice and columns 3
                // to 6 as the revised details. Rate, taxable value and place of supply are merged
                // down over both header rows.
                objSheet2.writeStr(TransRowIndex, 0, "Details of original invoice", objExcel.oCTextBoldWrapBorder);
                objSheet2.setMerge(TransRowIndex, TransRowIndex, 0, 2);
                objSheet2.setCol(0, 0, 20);

                objSheet2.writeStr(TransRowIndex, 3, "Revised details of invoice", objExcel.oCTextBoldWrapBorder);
                objSheet2.setMerge(TransRowIndex, TransRowIndex, 3, 6);

                objSheet2.writeStr(TransRowIndex, 7, "Rate", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(7, 7, 10);
                objSheet2.setMerge(TransRowIndex, TransRowIndex + 1, 7, 7);

                objSheet2.writeStr(TransRowIndex, 8, "Taxable value", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(8, 8, 15);
                objSheet2.setMerge(TransRowIndex, TransRowIndex + 1, 8, 8);

                objSheet2.writeStr(TransRowIndex, 9, "Amount of Tax", objExcel.oCTextBoldWrapBorder);
                objSheet2.setMerge(TransRowIndex, TransRowIndex, 9, 12);

                objSheet2.writeStr(TransRowIndex, 13, "Place of supply(Name of State/UT)", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(13, 13, 30);
                objSheet2.setMerge(TransRowIndex, TransRowIndex + 1, 13, 13);
                TransRowIndex = TransRowIndex + 1;

                // Second header row. Column 0's width set earlier to 20 is replaced here by 15.
                objSheet2.writeStr(TransRowIndex, 0, "GSTIN", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(0, 0, 15);
                objSheet2.writeStr(TransRowIndex, 1, "No", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(1, 1, 15);
                objSheet2.writeStr(TransRowIndex, 2, "Date", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(2, 2, 15);
                objSheet2.writeStr(TransRowIndex, 3, "GSTIN", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(3, 3, 15);
                objSheet2.writeStr(TransRowIndex, 4, "No", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(4, 4, 15);
                objSheet2.writeStr(TransRowIndex, 5, "Date", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(5, 5, 15);
                objSheet2.writeStr(TransRowIndex, 6, "Value", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(6, 6, 15);
                objSheet2.writeStr(TransRowIndex, 9, "Integrated Tax", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(9, 9, 15);
                objSheet2.writeStr(TransRowIndex, 10, "Central Tax", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(10, 10, 15);
                objSheet2.writeStr(TransRowIndex, 11, "State/UT Tax", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(11, 11, 15);
                objSheet2.writeStr(TransRowIndex, 12, "CESS", objExcel.oCTextBoldWrapBorder);
                objSheet2.setCol(12, 12, 15);
                TransRowIndex = TransRowIndex + 1;

                // Column-number row 1 to 14, matching the fourteen data columns written below.
                objSheet2.writeStr(TransRowIndex, 0, "1", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 1, "2", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 2, "3", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 3, "4", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 4, "5", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 5, "6", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 6, "7", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 7, "8", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 8, "9", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 9, "10", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 10, "11", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 11, "12", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 12, "13", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 13, "14", objExcel.oCTextBoldWrapBorder);
                TransRowIndex = TransRowIndex + 1;

                // 5A has no data source here and gets its title and one bordered blank row.
                objSheet2.writeStr(TransRowIndex, 0, "5A.Supplies[information furnished in Table1 of earlier returns]-if details furnished earlier were incorrect", objExcel.oLTextBold);
                objSheet2.setMerge(TransRowIndex, TransRowIndex, 0, 15);
                TransRowIndex = TransRowIndex + 1;

                objSheet2.writeStr(TransRowIndex, 0, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 1, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 2, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 3, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 4, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 5, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 6, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 7, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 8, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 9, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 10, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 11, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 12, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 13, "", objExcel.oCTextBoldWrapBorder);
                TransRowIndex = TransRowIndex + 1;

                // 5B lists every cdn row, registered and unregistered alike, in insertion order.
                // RGSTNo always equals GSTNo, so columns 0 and 3 show the same GSTIN.
                objSheet2.writeStr(TransRowIndex, 0, "5B.Debit Notes/Credit Notes[original]", objExcel.oLTextBold);
                objSheet2.setMerge(TransRowIndex, TransRowIndex, 0, 15);
                TransRowIndex = TransRowIndex + 1;

                // Columns 0 to 2 show the referenced purchase invoice, and columns 3 to 6 show the
                // note's GSTIN, number, date and value.
                foreach (DataRow drow in TableF4cdn.Rows)
                {
                    objSheet2.writeStr(TransRowIndex, 0, GeneralClass.BrironexConvert.ToString(drow["GSTNo"]), objExcel.oLTextBoldWrapBorder);
                    objSheet2.writeStr(TransRowIndex, 1, GeneralClass.BrironexConvert.ToString(drow["InvoiceNo"]), objExcel.oLTextBoldWrapBorder);
                    objSheet2.writeStr(TransRowIndex, 2, GeneralClass.BrironexConvert.ToString(drow["InvoiceDate"]), objExcel.oLTextBoldWrapBorder);
                    objSheet2.writeStr(TransRowIndex, 3, GeneralClass.BrironexConvert.ToString(drow["RGSTNo"]), objExcel.oLTextBoldWrapBorder);
                    objSheet2.writeStr(TransRowIndex, 4, GeneralClass.BrironexConvert.ToString(drow["NoteNo"]), objExcel.oLTextBoldWrapBorder);
                    objSheet2.writeStr(TransRowIndex, 5, GeneralClass.BrironexConvert.ToString(drow["NoteDate"]), objExcel.oLTextBoldWrapBorder);
                    objSheet2.writeNum(TransRowIndex, 6, GeneralClass.BrironexConvert.ToDouble(drow["NoteValue"]), objExcel.oNumD2Border);

                    objSheet2.writeNum(TransRowIndex, 7, GeneralClass.BrironexConvert.ToDouble(drow["TaxRate"]), objExcel.oNumD2Border);
                    objSheet2.writeNum(TransRowIndex, 8, GeneralClass.BrironexConvert.ToDouble(drow["TaxableAmt"]), objExcel.oNumD2Border);
                    objSheet2.writeNum(TransRowIndex, 9, GeneralClass.BrironexConvert.ToDouble(drow["IGSTAmt"]), objExcel.oNumD2Border);
                    objSheet2.writeNum(TransRowIndex, 10, GeneralClass.BrironexConvert.ToDouble(drow["SGSTAmt"]), objExcel.oNumD2Border);
                    objSheet2.writeNum(TransRowIndex, 11, GeneralClass.BrironexConvert.ToDouble(drow["CGSTAmt"]), objExcel.oNumD2Border);
                    objSheet2.writeNum(TransRowIndex, 12, GeneralClass.BrironexConvert.ToDouble(drow["CessAmount"]), objExcel.oNumD2Border);
                    objSheet2.writeStr(TransRowIndex, 13, GeneralClass.BrironexConvert.ToString(drow["Pos"]), objExcel.oLTextBoldWrapBorder);
                    TransRowIndex = TransRowIndex + 1;
                }

                // This extra step leaves one unformatted empty row between the last note and the
                // bordered blank row.
                TransRowIndex = TransRowIndex + 1;
                objSheet2.writeStr(TransRowIndex, 0, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 1, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 2, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 3, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 4, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 5, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 6, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 7, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 8, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 9, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 10, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 11, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 12, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 13, "", objExcel.oCTextBoldWrapBorder);
                TransRowIndex = TransRowIndex + 1;

                // 5C has no data source here; its title is followed by one bordered blank row.
                objSheet2.writeStr(TransRowIndex, 0, "5C.Debit Notes/Credit Notes[amendment of debit notes/credit notes furnished in earlier tax periods]]", objExcel.oLTextBold);
                objSheet2.setMerge(TransRowIndex, TransRowIndex, 0, 17);
                TransRowIndex = TransRowIndex + 1;


                objSheet2.writeStr(TransRowIndex, 0, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 1, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 2, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 3, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 4, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 5, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 6, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 7, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 8, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 9, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 10, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 11, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 12, "", objExcel.oCTextBoldWrapBorder);
                objSheet2.writeStr(TransRowIndex, 13, "", objExcel.oCTextBoldWrapBorder);
                #endregion
                #region Gen-Table 6 To Xl

                // Table 6 restarts at row 0 on the third sheet.
                TransRowIndex = 0;
                objSheet3.writeStr(TransRowIndex, 0, "6.Tax on outward supplies made(net of advance and goods returned)", objExcel.oLTextBold);
                objSheet3.setMerge(TransRowIndex, TransRowIndex, 0, 15);
                TransRowIndex = TransRowIndex + 1;

                objSheet3.writeStr(TransRowIndex, 0, "Rate of tax", objExcel.oCTextBoldWrapBorder);
                objSheet3.setCol(0, 0, 20);
                objSheet3.setMerge(TransRowIndex, TransRowIndex + 1, 0, 0);

                objSheet3.writeStr(TransRowIndex, 1, "Turnover", objExcel.oCTextBoldWrapBorder);
                objSheet3.setCol(1, 1, 20);
                objSheet3.setMerge(TransRowIndex, TransRowIndex + 1, 1, 1);

                // The heading is merged over columns 2 and 3. Writing an empty bordered cell at
                // column 3 gives the right half of the merged area its border.
                objSheet3.writeStr(TransRowIndex, 2, "Composition tax amount", objExcel.oCTextBoldWrapBorder);
                objSheet3.setMerge(TransRowIndex, TransRowIndex, 2, 3);
                objSheet3.writeStr(TransRowIndex, 3, "", objExcel.oLTextBorder);
                TransRowIndex = TransRowIndex + 1;

                // Second header row holding the central tax and state/UT tax sub-headings under
                // the merged composition heading.
                objSheet3.writeStr(TransRowIndex, 2, "Central tax", objExcel.oCTextBoldWrapBorder);
                objSheet3.setCol(2, 2, 15);
                objSheet3.writeStr(TransRowIndex, 3, "State/UT tax", objExcel.oCTextBoldWrapBorder);
                objSheet3.setCol(3, 3, 15);
                TransRowIndex = TransRowIndex + 1;

                objSheet3.writeStr(TransRowIndex, 0, "1", objExcel.oCTextBoldWrapBorder);
                objSheet3.writeStr(TransRowIndex, 1, "2", objExcel.oCTextBoldWrapBorder);
                objSheet3.writeStr(TransRowIndex, 2, "3", objExcel.oCTextBoldWrapBorder);
                objSheet3.writeStr(TransRowIndex, 3, "4", objExcel.oCTextBoldWrapBorder);
                TransRowIndex = TransRowIndex + 1;


                // The single data row holds the composition rate, the summed sales turnover and
                // the two equal halves of the tax computed after the sales loop.
                objSheet3.writeNum(TransRowIndex, 0, GeneralClass.BrironexConvert.ToDouble(TableF4Summary.Rows[0]["TaxRate"]), objExcel.oNumD2Border);
                objSheet3.writeNum(TransRowIndex, 1, GeneralClass.BrironexConvert.ToDouble(TableF4Summary.Rows[0]["TaxableAmt"]), objExcel.oNumD2Border);
                objSheet3.writeNum(TransRowIndex, 2, GeneralClass.BrironexConvert.ToDouble(TableF4Summary.Rows[0]["CGSTAmt"]), objExcel.oNumD2Border);
                objSheet3.writeNum(TransRowIndex, 3, GeneralClass.BrironexConvert.ToDouble(TableF4Summary.Rows[0]["SGSTAmt"]), objExcel.oNumD2Border);
                #endregion

                // Nothing reaches disk until this call writes the workbook to Path; an exception
                // on an earlier line leaves no Excel file.
                objExcel.oBook.save(Path);
            }

            #endregion
        }

    }
}
