/*
 * Turns job-work and purchase rows returned by stored procedures into GST return files. ITC-04 can
 * be written as CSV, Excel or JSON, and ITC-03 and ITC-01 are written as Excel workbooks laid out
 * like the government offline tool. For ITC-04, rows from uspGetGSTDetails are folded into two
 * DataTables, one for goods sent to job workers and one for goods received back. Lines that share
 * a challan number, a summed tax rate and a four-digit HSN prefix are merged before the tables are
 * written out in the requested format. The ITC-03 and ITC-01 methods write fixed header cells
 * through libxl by way of a LibExcel wrapper, append one sheet row per qualifying row from
 * uspGetITCDetails, and save the book to Path.
 */
namespace BL.GST
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using GeneralClass;
    using libxl;
    using Newtonsoft.Json;

    /// <summary>
    /// The class keeps no fields of its own. Each method runs its own query with the connection
    /// string held by the base class, and reads the branch GSTIN from objSystemDef for the JSON
    /// output and the workbook headers.
    /// </summary>
    internal class blITC04 : blGST
    {
        public blITC04() : base()
        {
        }

        /// <summary>
        /// Passes the connection string and system definition to the base class. The generators
        /// below read them back as this.ConnectionString and objSystemDef.
        /// </summary>
        public blITC04(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
         : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        /// <summary>
        /// Builds the ITC-04 output for the date range. Source rows are filtered and merged into
        /// the Mfg_to_JW and JW_to_Mfg tables, and ExportType then picks the writer. "CSV" writes
        /// two files into the folder Path, "XLS" writes one workbook at Path, and "JSON" serialises
        /// an ITC04 object to the file Path. Any other ExportType value still runs the query and
        /// builds both tables but writes no file.
        /// </summary>
        public void blGenerateData(string Path, DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID, string ExportType, Boolean IsConsolidated)
        {            
            StringBuilder oCSVString = new StringBuilder();
            string sMessage = "";

            // Both are set again for every source row before use. sHSNCode holds the HSN code cut
            // to four characters, and sEntryDate holds the challan date in the text form the
            // chosen export needs.
            string sEntryDate, sHSNCode;

            // Table for goods sent to job workers. The column names are the keys that the merge
            // loop and the JSON writer look up as strings, while each Caption holds the label
            // text. Renaming a column means changing every string lookup that uses it.
            DataTable oMfg_To_JW = new DataTable("Mfg_to_JW");
            oMfg_To_JW.Columns.Add("GSTNo", System.Type.GetType("System.String"));
            oMfg_To_JW.Columns["GSTNo"].Caption = "GSTIN of job worker(JW)";
            oMfg_To_JW.Columns.Add("State", System.Type.GetType("System.String"));
            oMfg_To_JW.Columns["State"].Caption = "State (in case of unregistered JW)";
            oMfg_To_JW.Columns.Add("Jobworker", System.Type.GetType("System.String"));
            oMfg_To_JW.Columns["Jobworker"].Caption = "Job worker's type";
            oMfg_To_JW.Columns.Add("InvoiceNumber", System.Type.GetType("System.String"));
            oMfg_To_JW.Columns["InvoiceNumber"].Caption = "Challan number";
            oMfg_To_JW.Columns.Add("InvoiceDate", System.Type.GetType("System.String"));
            oMfg_To_JW.Columns["InvoiceDate"].Caption = "Challan Date(dd-mm-yyyy)";
            oMfg_To_JW.Columns.Add("typesofgoods", System.Type.GetType("System.String"));
            oMfg_To_JW.Columns["typesofgoods"].Caption = "Types of Goods";
            oMfg_To_JW.Columns.Add("ShortDesc", System.Type.GetType("System.String"));
            oMfg_To_JW.Columns["ShortDesc"].Caption = "Description of Goods";
            oMfg_To_JW.Columns.Add("HSNUnit", System.Type.GetType("System.String"));
            oMfg_To_JW.Columns["HSNUnit"].Caption = "unique quantity code(UQC)";
            // Qty, TaxableAmt, the rate columns and CessAmt are Decimal, so the merge step can
            // read them back and add to them in place.
            oMfg_To_JW.Columns.Add("Qty", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["Qty"].Caption = "Quantity";
            oMfg_To_JW.Columns.Add("TaxableAmt", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["TaxableAmt"].Caption = "Taxable Value (in Rupees)";
            oMfg_To_JW.Columns.Add("TaxRate", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["TaxRate"].Caption = "Integrated Tax Rate in(%)";
            oMfg_To_JW.Columns.Add("ScRate", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["ScRate"].Caption = "Central Tax Rate in(%)";
            oMfg_To_JW.Columns.Add("AdSCRate", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["AdSCRate"].Caption = "State/UT Tax Rate in(%)";
            oMfg_To_JW.Columns.Add("CessAmt", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["CessAmt"].Caption = "Cess";
            // HSNCODE has no caption. It holds the four-digit HSN prefix that is part of the merge
            // key, and it is removed again before CSV and Excel output.
            oMfg_To_JW.Columns.Add("HSNCODE", System.Type.GetType("System.String"));

            // Width lists for the Excel export, each built next to the table it sits beside: entry
            // 0 here after Mfg_to_JW, and entry 1 after JW_to_Mfg. Only the XLS branch passes the
            // array on.
            int[][] iColWidth = new int[3][];
            iColWidth[0] = new int[] { 40, 20, 30, 30, 30, 20, 40, 20, 30, 30, 20, 20, 30, 30, 30, 30, 20 };
            
            // Table for goods received back from job workers. It uses the same names as Mfg_to_JW
            // for GSTNo, State, InvoiceNumber, InvoiceDate, ShortDesc, HSNUnit, Qty, TaxableAmt,
            // HSNCODE and the rate columns, so the same merge filter text and the same JSON field
            // reads work on both tables.
            DataTable oJW_To_Mfg = new DataTable("JW_to_Mfg");
            oJW_To_Mfg.Columns.Add("GSTNo", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["GSTNo"].Caption = "GSTIN of job worker(JW)";
            oJW_To_Mfg.Columns.Add("State", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["State"].Caption = "State (in case of unregistered JW)";
            oJW_To_Mfg.Columns.Add("InvoiceNumber", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["InvoiceNumber"].Caption = "Original Challan number";
            oJW_To_Mfg.Columns.Add("InvoiceDate", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["InvoiceDate"].Caption = "Original Challan Date(dd-mm-yyyy)";
            oJW_To_Mfg.Columns.Add("Nature", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["Nature"].Caption = "Nature of transaction";
            oJW_To_Mfg.Columns.Add("NO", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["NO"].Caption = "NO.";
            oJW_To_Mfg.Columns.Add("InvoiceDate1", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["InvoiceDate1"].Caption = "Date(dd-mm-yyyy)";
            oJW_To_Mfg.Columns.Add("GSTIN1", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["GSTIN1"].Caption = "GSTIN";
            oJW_To_Mfg.Columns.Add("State1", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["State1"].Caption = "State (in case of unregistered JW)";
            oJW_To_Mfg.Columns.Add("NO1", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["NO1"].Caption = "NO.";
            oJW_To_Mfg.Columns.Add("InvoiceDate2", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["InvoiceDate2"].Caption = "Date(dd-mm-yyyy)";
            oJW_To_Mfg.Columns.Add("ShortDesc", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["ShortDesc"].Caption = "Description of Goods";
            oJW_To_Mfg.Columns.Add("HSNUnit", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns["HSNUnit"].Caption = "Unique Quantity code(UQC)";
            oJW_To_Mfg.Columns.Add("Qty", System.Type.GetType("System.Decimal"));
            oJW_To_Mfg.Columns["Qty"].Caption = "Quantity";
            oJW_To_Mfg.Columns.Add("TaxableAmt", System.Type.GetType("System.Decimal"));
            oJW_To_Mfg.Columns["TaxableAmt"].Caption = "Taxable value";
            // HSNCODE and the four rate columns come after the visible columns. The rate columns
            // are part of the merge filter and are removed again for CSV and Excel output.
            oJW_To_Mfg.Columns.Add("HSNCODE", System.Type.GetType("System.String"));
            oJW_To_Mfg.Columns.Add("TaxRate", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["TaxRate"].Caption = "Integrated Tax Rate in(%)";
            oJW_To_Mfg.Columns.Add("ScRate", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["ScRate"].Caption = "Central Tax Rate in(%)";
            oJW_To_Mfg.Columns.Add("AdSCRate", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["AdSCRate"].Caption = "State/UT Tax Rate in(%)";
            oJW_To_Mfg.Columns.Add("CessAmt", System.Type.GetType("System.Decimal"));
            oMfg_To_JW.Columns["CessAmt"].Caption = "Cess";

            iColWidth[1] = new int[] { 40, 30, 30, 30, 30, 30, 30, 20, 30, 20, 30, 40, 40, 30 };

            // Parameter names and values are matched by position. TrnType is sent as one string
            // that already holds a quoted, comma-separated list of two transaction types, so the
            // quote characters are part of the value sent.
            string[] sFieldName = new string[] { "TrnType", "DateFrom", "DateUpto", "FKUserID", "IsConsolidated" };
            object[] sFieldValue = { "'ReceiveJobWork','IssueJobWork'", DateFrom, DateUpto, FKUserID, IsConsolidated };

            // Only Tables[0] of the result is read. Its rows must carry every column named below
            // (TrnStatus, HSNCODE, EntryDate, TranAlias, Series, EntryNo, GSTNo, StateCode, State,
            // the rates, the amounts and the item fields), or the DataRow indexer throws.
            DataSet dsGSTDetails = SystemClass.GlobalConnection.GetDataSet("uspGetGSTDetails", sFieldName, sFieldValue, this.ConnectionString);

            foreach (DataRow oRow in dsGSTDetails.Tables[0].Rows)
            {
                // Rows whose trimmed TrnStatus is "C" are left out of both tables. Any other
                // status, including an empty one, is exported.
                if (BrironexConvert.ToString(oRow["TrnStatus"]).Trim() != "C")
                {
                    // Only the first four characters of the HSN code are used, both for grouping
                    // and for output. For example, "30049099" becomes "3004", while a
                    // three-character code such as "300" is kept as it is.
                    sHSNCode = oRow["HSNCODE"].ToString().Length > 4 ? oRow["HSNCODE"].ToString().Substring(0, 4) : oRow["HSNCODE"].ToString();

                    // JSON gets an all-numeric date, while CSV and Excel get a month abbreviation.
                    // Day 5 of month 6 becomes "05-06-" plus the year for JSON, and "05-Jun-" plus
                    // the year for the other formats under an English culture, because MMM follows
                    // the current culture.
                    if (ExportType == "JSON")
                        sEntryDate = BrironexConvert.ToDateTime(oRow["EntryDate"]).ToString("dd-MM-yyyy");
                    else
                        sEntryDate = BrironexConvert.ToDateTime(oRow["EntryDate"]).ToString("dd-MMM-yyyy");

                    // PJ_I rows go to Mfg_to_JW. The code first looks for an existing row with the
                    // same challan number, the same sum of the three rate columns and the same HSN
                    // prefix, so repeated item lines collapse into one output line.
                    if (oRow["TranAlias"].ToString() == "PJ_I")
                    {
                        // The filter is built as text, with the challan and HSN values in single
                        // quotes and the rate sum written by decimal.ToString. For example, Series
                        // "JW", EntryNo 12, rates 0.00, 9.00 and 9.00, and HSN "3004" give
                        // InvoiceNumber='JW12' And TaxRate+ScRate+AdSCRate=18.00 And
                        // HSNCODE='3004'.
                        DataRow[] drFind = oMfg_To_JW.Select("InvoiceNumber='" + oRow["Series"].ToString() + oRow["EntryNo"].ToString() + "' And TaxRate+ScRate+AdSCRate=" + (BrironexConvert.ToDecimal(oRow["TaxRate"]) + BrironexConvert.ToDecimal(oRow["AdSCRate"]) + BrironexConvert.ToDecimal(oRow["ScRate"])).ToString() + " And HSNCODE='" + sHSNCode + "'");
                        // A new row is added only when no match exists, so each key has at most
                        // one row in the table. The first element returned is therefore the single
                        // row that collects the totals for that key.
                        if (drFind.Length > 0)
                        {
                            // On a match, taxable value, quantity and cess are added to the stored
                            // row, and the rate columns stay as first stored. For example, two
                            // lines of 5 units worth 100.00 each on challan JW12 end up as one
                            // line of 10 units worth 200.00.
                            drFind[0]["TaxableAmt"] = BrironexConvert.ToDecimal(drFind[0]["TaxableAmt"]) + BrironexConvert.ToDecimal(oRow["TaxableAmt"]);
                            drFind[0]["Qty"] = BrironexConvert.ToDecimal(drFind[0]["Qty"]) + BrironexConvert.ToDecimal(oRow["Qty"]);
                            drFind[0]["CessAmt"] = BrironexConvert.ToDecimal(drFind[0]["CessAmt"]) + BrironexConvert.ToDecimal(oRow["CessAmt"]);

                        }
                        else
                        {
                            // NewRow takes the table's full schema, so every column named below
                            // must already exist. The row joins the table only at Rows.Add, after
                            // all its fields are set.
                            DataRow dr = oMfg_To_JW.NewRow();

                            // A party with a GSTIN is reported by that GSTIN, with State left
                            // blank. A party whose GSTNo is blank or whitespace gets a state
                            // instead: state code 27 with state Maharashtra is stored as "27" for
                            // JSON and "27-Maharashtra" for CSV or Excel.
                            if (!string.IsNullOrWhiteSpace(oRow["GSTNo"].ToString()))
                            {
                                dr["GSTNo"] = oRow["GSTNo"];
                                dr["State"] = "";
                            }
                            else
                            {
                                dr["GSTNo"] = "";
                                dr["State"] = oRow["StateCode"].ToString() + (ExportType == "JSON" ? "" : "-" + oRow["State"].ToString());
                            }
                            // The job worker type and the goods type are fixed text on every row
                            // of this table; they are not taken from the source row.
                            dr["Jobworker"] = "Non SEZ";
                            // The challan number is Series and EntryNo joined with no separator,
                            // so "JW" and 12 give "JW12". The Select filter above builds the same
                            // string, so the two must stay in step or rows stop merging.
                            dr["InvoiceNumber"] = oRow["Series"].ToString() + oRow["EntryNo"].ToString();
                            dr["InvoiceDate"] = sEntryDate;
                            dr["typesofgoods"] = "Inputs";
                            dr["ShortDesc"] = oRow["ShortDesc"];
                            dr["HSNUnit"] = oRow["HSNUnit"];
                            // These values come from the first source row of the group. Later
                            // matching rows only add to Qty, TaxableAmt and CessAmt.
                            dr["Qty"] = oRow["Qty"];
                            dr["TaxableAmt"] = oRow["TaxableAmt"];
                            dr["TaxRate"] = oRow["TaxRate"];
                            dr["ScRate"] = oRow["ScRate"];
                            dr["AdSCRate"] = oRow["AdSCRate"];
                            dr["CessAmt"] = oRow["CessAmt"];
                            // The shortened prefix is stored so that later rows of the same
                            // challan can match on it in the Select filter.
                            dr["HSNCODE"] = sHSNCode;

                            // Once added, the row is visible to Select for the remaining source
                            // rows, which is what lets later lines of the same group find it.
                            oMfg_To_JW.Rows.Add(dr);
                        }
                    }
                    // PJ_R rows go to JW_to_Mfg and use the same match key as above. This is a
                    // separate if rather than an else-if, but one TranAlias value cannot equal
                    // both strings, so a row lands in at most one table. Rows with any other alias
                    // are skipped.
                    if (oRow["TranAlias"].ToString() == "PJ_R")
                    {
                        DataRow[] drFind = oJW_To_Mfg.Select("InvoiceNumber='" + oRow["Series"].ToString() + oRow["EntryNo"].ToString() + "' And TaxRate+ScRate+AdSCRate=" + (BrironexConvert.ToDecimal(oRow["TaxRate"]) + BrironexConvert.ToDecimal(oRow["AdSCRate"]) + BrironexConvert.ToDecimal(oRow["ScRate"])).ToString() + " And HSNCODE='" + sHSNCode + "'");
                        if (drFind.Length > 0)
                        {
                            // On a match here, only taxable value and quantity are added. CessAmt
                            // keeps the value from the first row of the group.
                            drFind[0]["TaxableAmt"] = BrironexConvert.ToDecimal(drFind[0]["TaxableAmt"]) + BrironexConvert.ToDecimal(oRow["TaxableAmt"]);
                            drFind[0]["Qty"] = BrironexConvert.ToDecimal(drFind[0]["Qty"]) + BrironexConvert.ToDecimal(oRow["Qty"]);

                        }
                        else
                        {
                            DataRow dr = oJW_To_Mfg.NewRow();

                            // Same GSTIN-or-state rule as for Mfg_to_JW, including the JSON-only
                            // bare state code.
                            if (!string.IsNullOrWhiteSpace(oRow["GSTNo"].ToString()))
                            {
                                dr["GSTNo"] = oRow["GSTNo"];
                                dr["State"] = "";
                            }
                            else
                            {
                                dr["GSTNo"] = "";
                                dr["State"]= oRow["StateCode"].ToString() + (ExportType == "JSON" ? "" : "-" + oRow["State"].ToString());
                            }


                            // Same Series-plus-EntryNo string as the filter above; it is stored as
                            // the original challan number.
                            dr["InvoiceNumber"] = oRow["Series"].ToString() + oRow["EntryNo"].ToString();
                            dr["InvoiceDate"] = sEntryDate;
                            // Nature is fixed text. Columns not assigned in this block stay DBNull
                            // in the new row.
                            dr["Nature"] = "Goods received from job worker";
                            dr["ShortDesc"] = oRow["ShortDesc"];
                            dr["HSNUnit"] = oRow["HSNUnit"];
                            dr["Qty"] = oRow["Qty"];
                            dr["TaxableAmt"] = oRow["TaxableAmt"];
                            dr["HSNCODE"] = sHSNCode;
                            // The rates are kept so the merge filter and the JSON step can read
                            // them. For other export types they are removed after the loop.
                            dr["TaxRate"] = oRow["TaxRate"];
                            dr["ScRate"] = oRow["ScRate"];
                            dr["AdSCRate"] = oRow["AdSCRate"];
                            dr["CessAmt"] = oRow["CessAmt"];

                            // Later Select calls for the same challan, rate sum and prefix find
                            // this row and add to it.
                            oJW_To_Mfg.Rows.Add(dr);
                        }
                    }
                }
            }

            // Columns are dropped only after every row is merged, because HSNCODE and the rate
            // columns are part of the Select filter above. JSON keeps every column, since its
            // writer reads them by name.
            if (ExportType != "JSON")
            {
                // Removing a column drops its values from every row of the table.
                oMfg_To_JW.Columns.Remove("HSNCODE");

                oJW_To_Mfg.Columns.Remove("HSNCODE");
                // For CSV and Excel, JW_to_Mfg loses its cess and rate columns, so those exports
                // show only quantity and taxable value for returned goods.
                oJW_To_Mfg.Columns.Remove("CessAmt");
                oJW_To_Mfg.Columns.Remove("AdSCRate");
                oJW_To_Mfg.Columns.Remove("ScRate");
                oJW_To_Mfg.Columns.Remove("TaxRate");
            }

            // In this branch Path is a folder. Each table goes to its own file inside it,
            // Mfg_to_JW.csv and JW_to_Mfg.csv, and WriteAllText overwrites any existing file of
            // that name.
            if (ExportType == "CSV")
            {
                // GenerateCSVString is inherited and is not defined in this class. It turns the
                // table, minus the columns removed above, into CSV text.
                oCSVString = this.GenerateCSVString(oMfg_To_JW, true);
                System.IO.File.WriteAllText(Path + @"\Mfg_to_JW.csv", oCSVString.ToString());

                // The StringBuilder is replaced rather than appended to, so the second file holds
                // only JW_to_Mfg.
                oCSVString = this.GenerateCSVString(oJW_To_Mfg, true);
                System.IO.File.WriteAllText(Path + @"\JW_to_Mfg.csv", oCSVString.ToString());

                sMessage = "CSV Files with name " + Path + @"\mfg.csv, jw.csv is Generated\r\n\r\n" +
                            "Please find the links related to offline tool provided by government for GST returns.\r\n " +
                            "1.Download Link Offline Tool\r\n" +
                            "https://www.gst.gov.in/download/returns\r\n" +
                            "2.Downloading and Installing Offline Utility\r\n" +
                            "https://www.gst.gov.in/help/video/downloadingandinstallingofflineutility\r\n" +
                            "3.Uploading Invoices using the Excel Templates\r\n" +
                            "https://www.gst.gov.in/help/video/uploadinginvoicesusingexceltemplates\r\n" +
                            "4.Step - by - step User Manual on uploading invoice data through Returns Offline Utility and troubleshooting\r\n" +
                            "https://tutorial.gst.gov.in/downloads/invoiceuploadVeidofflineutility.pdf";
            }
            else if (ExportType == "XLS")
            {
                // For Excel, Path is the workbook file itself rather than a folder.
                DataSet dsExcel = new DataSet();
                DataTable dtHelp = new DataTable("Help");
                dtHelp.Columns.Add("Description");
                dtHelp.Columns["Description"].Caption = "Description";

                // Both tables go into one DataSet, Mfg_to_JW first and then JW_to_Mfg, the same
                // order as the width lists in iColWidth. Adding them works because neither table
                // belongs to another DataSet yet; a DataTable can belong to only one.
                dsExcel.Tables.Add(oMfg_To_JW);
                dsExcel.Tables.Add(oJW_To_Mfg);
                BL.Main.LibExcel oGenLibXL = new BL.Main.LibExcel(Path);
                oGenLibXL.SetDataToBook(Path, dsExcel, 3, iColWidth, true);

                sMessage = "Excel File " + Path + " Generated" + "\r\n\r\n" +
                            "Please find the links related to offline tool provided by government for GST returns.\r\n " +
                            "1.Download Link Offline Tool\r\n" +
                            "https://www.gst.gov.in/download/returns\r\n" +
                            "2.Downloading and Installing Offline Utility\r\n" +
                            "https://www.gst.gov.in/help/video/downloadingandinstallingofflineutility\r\n" +
                            "3.Uploading Invoices using the Excel Templates\r\n" +
                            "https://www.gst.gov.in/help/video/uploadinginvoicesusingexceltemplates\r\n" +
                            "4.Step - by - step User Manual on uploading invoice data through Returns Offline Utility and troubleshooting\r\n" +
                            "https://tutorial.gst.gov.in/downloads/invoiceuploadVeidofflineutility.pdf";
            }

            // JSON is handled in its own if after the CSV/XLS chain, and Path here is the output
            // file name. The tables still hold HSNCODE and every rate column, because the removal
            // step ran only for other export types.
            if (ExportType == "JSON")
            {                
                // Newtonsoft serialises the ITC04 object by its member names unless the class
                // overrides them with attributes. Renaming a member of ITC04 or its item types can
                // therefore change the JSON keys.
                ITC04 oITC04 = new ITC04(); ;
                // Trim removes spaces around the configured GSTIN. A null BranchGSTIN throws at
                // this call.
                oITC04.gstin = this.objSystemDef.BranchGSTIN.Trim();
                // The period string is the two-digit month followed by the four-digit year of
                // DateUpto. For example, 30-06-2023 gives "062023".
                oITC04.fp = DateUpto.ToString("MM") + DateUpto.ToString("yyyy");
                
                // oM2JW and oJW2M point at the challan entry being filled. Item rows are appended
                // to whichever entry was created most recently.
                ITC04_m2jw oM2JW = null;

                ITC04_jw2m oJW2M = null;

                // Both lists are created up front, so a table with no rows serialises as an empty
                // array rather than null.
                oITC04.m2jw = new List<ITC04_m2jw>();
                oITC04.jw2m = new List<ITC04_jw2m>();

                // sOldInvoice remembers the previous row's challan number, so a new challan entry
                // starts only when the number changes.
                string sGSTNO = "";
                string sOldInvoice = "";
                string sInvoice = "";

                // Rows are sorted by the InvoiceDate text, which holds dd-MM-yyyy, so the order is
                // by day first. In the same year, a challan on day 2 of month 7 sorts before one
                // on day 15 of month 6.
                DataRow[] drM2JW = oMfg_To_JW.Select("", "InvoiceDate ASC");
                foreach (DataRow dr in drM2JW)
                {
                    sGSTNO = BrironexConvert.ToString(dr["GSTNo"]);
                    sInvoice = BrironexConvert.ToString(dr["InvoiceNumber"]);

                    // A new challan entry starts whenever the challan number differs from the
                    // previous row's. If rows of one challan end up separated by another challan
                    // in the sorted order, that challan appears again as a second entry.
                    if (sOldInvoice != sInvoice)
                    {
                        oM2JW = new ITC04_m2jw();
                        // ctin and jw_stcd come from the challan's first row. By the rule used
                        // when the table was filled, at least one of the two is empty.
                        oM2JW.ctin = sGSTNO;
                        oM2JW.jw_stcd = BrironexConvert.ToString(dr["State"]);
                        oM2JW.chnum = sInvoice;
                        oM2JW.chdt = BrironexConvert.ToString(dr["InvoiceDate"]);
                        oM2JW.flag = "N";
                        oM2JW.itms = new List<m2jwItem>();
                        // The entry goes into the list before its items exist. Items are appended
                        // later through the oM2JW reference, which points at the same object that
                        // is in the list.
                        oITC04.m2jw.Add(oM2JW);

                        sOldInvoice = sInvoice;
                    }

                    // One item is created per table row, so each merged row becomes one item of
                    // its challan. goods_ty and flag are the same fixed values on every item and
                    // entry.
                    m2jwItem oM2JWItem = new m2jwItem();
                    oM2JWItem.goods_ty = "8b";
                    oM2JWItem.desc = dr["ShortDesc"].ToString();
                    oM2JWItem.uqc = dr["HSNUnit"].ToString();
                    // Every number is written as a string with exactly two decimals, so 10 becomes
                    // "10.00" and 1234.5 becomes "1234.50".
                    oM2JWItem.qty = BrironexConvert.ToDecimal(dr["Qty"]).ToString("0.00");
                    oM2JWItem.txval = BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00");
                    // tx_i, tx_c and tx_s take TaxRate, ScRate and AdSCRate in that order,
                    // matching the Integrated, Central and State/UT captions given to those
                    // columns.
                    oM2JWItem.tx_i = BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00");
                    oM2JWItem.tx_c = BrironexConvert.ToDecimal(dr["ScRate"]).ToString("0.00");
                    oM2JWItem.tx_s = BrironexConvert.ToDecimal(dr["AdSCRate"]).ToString("0.00");
                    oM2JWItem.tx_cs = BrironexConvert.ToDecimal(dr["CessAmt"]).ToString("0.00");


                    // The item joins the entry created at this row, or at an earlier adjacent row
                    // with the same challan number.
                    oM2JW.itms.Add(oM2JWItem);
                }

                // The tracking strings are reset, so a JW_to_Mfg challan with the same number as
                // the last Mfg_to_JW challan still starts its own entry.
                sOldInvoice = "";
                sInvoice = "";
                sGSTNO = "";

                // Same sort and grouping as above. The original challan number and date go into
                // o_chnum and o_chdt.
                DataRow[] drJW2M = oJW_To_Mfg.Select("", "InvoiceDate ASC");
                foreach (DataRow dr in drJW2M)
                {
                    sGSTNO = BrironexConvert.ToString(dr["GSTNo"]);
                    sInvoice = BrironexConvert.ToString(dr["InvoiceNumber"]);

                    if (sOldInvoice != sInvoice)
                    {
                        oJW2M = new ITC04_jw2m();
                        oJW2M.ctin = sGSTNO;
                        oJW2M.jw_stcd = BrironexConvert.ToString(dr["State"]);
                        oJW2M.o_chnum = sInvoice;
                        oJW2M.o_chdt = BrironexConvert.ToString(dr["InvoiceDate"]);
                        oJW2M.flag = "N";
                        oJW2M.itms = new List<jw2mItem>();
                        oITC04.jw2m.Add(oJW2M);

                        sOldInvoice = sInvoice;
                    }

                    // Each returned line carries the fixed action "RB" with description, unit,
                    // quantity and taxable value only. The rate and cess columns kept for JSON are
                    // not written to this list.
                    jw2mItem oJW2MItem = new jw2mItem();
                    oJW2MItem.action = "RB";
                    // ToString on a DBNull cell gives an empty string, so a missing description or
                    // unit is written as "".
                    oJW2MItem.desc = dr["ShortDesc"].ToString();
                    oJW2MItem.uqc = dr["HSNUnit"].ToString();
                    oJW2MItem.qty = BrironexConvert.ToDecimal(dr["Qty"]).ToString("0.00");
                    oJW2MItem.txval = BrironexConvert.ToDecimal(dr["TaxableAmt"]).ToString("0.00");

                    oJW2M.itms.Add(oJW2MItem);
                }

                String sJSON = "";
                // Newtonsoft defaults are used, so the output is one line with no indentation.
                sJSON = JsonConvert.SerializeObject(oITC04);

                // Overwrites any existing file at Path.
                System.IO.File.WriteAllText(Path, sJSON);

                // A separate status file is written under the executable's BRIRONEXTemp folder.
                // The folder must already exist, or WriteAllText throws.
                System.IO.File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\SWILTemp\GSTR4.json", "GSTR4 Json File " + Path + " Generated");
            }
        }

        /// <summary>
        /// Builds an ITC-03 workbook at Path with three sheets. Home holds fixed labels and a
        /// summary block, Invoice_Available holds rows from registered parties, and
        /// Invoice_Not_Available holds rows whose Composition is "C". Each detail sheet keeps its
        /// own row counter, and the book is saved once, after every row is written.
        /// </summary>
        public void blGenerateDataITC03(string Path, DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID, string ExportType, Boolean IsConsolidated)
        {
            // LibExcel supplies the libxl book and the cell formats used throughout, such as
            // oCTextBold and oLTextBoldWrapBorder. The sheets appear in the book in the order they
            // are added here.
            BL.Main.LibExcel oGenLibXL = new BL.Main.LibExcel(Path);

            Sheet oSheet1 = (Sheet)oGenLibXL.oBook.addSheet("Home");
            // libxl setCol takes the first column, the last column and a width. Column 0 is
            // narrow, column 1 is wide, and columns 2 to 16 are narrow, so the merged ranges
            // across them form the wider cells below.
            oSheet1.setCol(0, 0, 4);
            oSheet1.setCol(1, 1, 60);
            oSheet1.setCol(2, 16, 3);

            // irIndex is the current row on Home. It is advanced before each block, so row 0 stays
            // empty and the title lands on row 1.
            int irIndex = 0;
            irIndex += 1;
            oSheet1.writeStr(irIndex, 0, "Goods and Services Tax-GST ITC-03 Offline Tool(v1.0)", oGenLibXL.oCTextBold);
            // setMerge takes the first row, last row, first column and last column, so this title
            // spans columns 0 to 16 of a single row.
            oSheet1.setMerge(irIndex, irIndex, 0, 16);

            irIndex += 1;
            // This row holds three labels over the merged ranges 0-4, 5-10 and 11-12, and the next
            // row holds the matching values in the same ranges.
            oSheet1.writeStr(irIndex, 0, "GSTIN", oGenLibXL.oLTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.writeStr(irIndex, 5, "Section of filling", oGenLibXL.oLTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 5, 10);
            oSheet1.writeStr(irIndex, 11, "SEZ Unit/Developer", oGenLibXL.oLTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 11, 12);

            irIndex += 1;
            // The branch GSTIN comes from the system definition. The other two cells on this row
            // are fixed answers.
            oSheet1.writeStr(irIndex, 0, BrironexConvert.ToString(objSystemDef.BranchGSTIN), oGenLibXL.oLTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.writeStr(irIndex, 5, "4(a)Opting in for composition scheme", oGenLibXL.oLTextBorderWrap);
            oSheet1.setMerge(irIndex, irIndex, 5, 10);
            oSheet1.writeStr(irIndex, 11, "No", oGenLibXL.oLTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 11, 12);

            irIndex += 1;
            oSheet1.writeStr(irIndex, 0, "4(a)Details of application filed to opt for composition scheme", oGenLibXL.oLTextBorderWrap);
            oSheet1.setMerge(irIndex, irIndex, 0, 14);

            irIndex += 1;
            // The ARN and option-date rows carry labels only; no value is written for either one.
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.writeStr(irIndex, 0, "(i)Application Reference number(ARN)", oGenLibXL.oLTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 10);

            irIndex += 1;
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.writeStr(irIndex, 0, "(II)Date of option in into composition scheme(dd-mm-yyyy)", oGenLibXL.oLTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 10);

            // The two increments leave one blank row before the 4(b) label.
            irIndex += 1;
            irIndex += 1;
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.writeStr(irIndex, 0, "(4b)Date from which exemption is effective(dd-mm-yyyy)", oGenLibXL.oLTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 10);

            irIndex += 1;
            oSheet1.writeStr(irIndex, 0, "GST ITC-03 Summary", oGenLibXL.oCTextBold);
            oSheet1.setMerge(irIndex, irIndex, 0, 16);

            // setRow makes this header row 45 high, which gives room for the wrapped headings.
            irIndex += 1;
            oSheet1.setRow(irIndex, 45);
            oSheet1.writeStr(irIndex, 0, "", oGenLibXL.oLTextBorderWrap);
            oSheet1.setMerge(irIndex, irIndex, 0, 0);
            oSheet1.writeStr(irIndex, 1, "Total Number of Unique invoice(s)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 1, 1);
            oSheet1.writeStr(irIndex, 2, "Total Taxable Value(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 2, 4);
            oSheet1.writeStr(irIndex, 5, "Total Integrated Tax(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 5, 7);
            oSheet1.writeStr(irIndex, 8, "Total Central Tax(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 8, 10);
            oSheet1.writeStr(irIndex, 11, "Total State/UT Tax(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 11, 13);
            oSheet1.writeStr(irIndex, 14, "Total Cess(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 14, 16);

            irIndex += 1;
            oSheet1.writeStr(irIndex, 0, "Summary of Goods with Invoices", oGenLibXL.oCTextBold);
            oSheet1.setMerge(irIndex, irIndex, 0, 16);

            irIndex += 1;
            oSheet1.writeStr(irIndex, 0, "", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 0);
            // The summary figures are the literal text "0". They are not computed from the rows
            // written to the detail sheets.
            oSheet1.writeStr(irIndex, 1, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 1, 1);
            oSheet1.writeStr(irIndex, 2, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 2, 4);
            oSheet1.writeStr(irIndex, 5, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 5, 7);
            oSheet1.writeStr(irIndex, 8, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 8, 10);
            oSheet1.writeStr(irIndex, 11, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 11, 13);
            oSheet1.writeStr(irIndex, 14, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 14, 16);

            irIndex += 1;
            oSheet1.setRow(irIndex, 45);
            oSheet1.writeStr(irIndex, 0, "", oGenLibXL.oLTextBold);
            oSheet1.setMerge(irIndex, irIndex, 0, 0);
            // Second summary block: headings first, then the title row for goods without invoices,
            // then a row of zeros.
            oSheet1.writeStr(irIndex, 1, "Total Number of Record(s)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 1, 1);
            oSheet1.writeStr(irIndex, 2, "Total Taxable Value(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 2, 4);
            oSheet1.writeStr(irIndex, 5, "Total Integrated Tax(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 5, 7);
            oSheet1.writeStr(irIndex, 8, "Total Central Tax(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 8, 10);
            oSheet1.writeStr(irIndex, 11, "Total State/UT Tax(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 11, 13);
            oSheet1.writeStr(irIndex, 14, "Total Cess(Rs)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 14, 16);

            irIndex += 1;

            oSheet1.writeStr(irIndex, 0, "Summary of Goods without Invoices", oGenLibXL.oCTextBold);
            oSheet1.setMerge(irIndex, irIndex, 0, 16);

            irIndex += 1;
            // Again fixed "0" text. Column 0 of this row is left unwritten.
            oSheet1.writeStr(irIndex, 1, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 1, 1);
            oSheet1.writeStr(irIndex, 2, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 2, 4);
            oSheet1.writeStr(irIndex, 5, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 5, 7);
            oSheet1.writeStr(irIndex, 8, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 8, 10);
            oSheet1.writeStr(irIndex, 11, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 11, 13);
            oSheet1.writeStr(irIndex, 14, "0", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 14, 16);

            //Invoice_Available
            oSheet1 = (Sheet)oGenLibXL.oBook.addSheet("Invoice_Available");
            // oSheet1 now refers to Invoice_Available. The Home sheet is not touched after this
            // point.
            oSheet1.setCol(0, 0, 4);
            oSheet1.setCol(1, 1, 20);

            // The width of 6 for columns 2 to 50 is applied first. The per-column setCol calls in
            // the header block then widen columns 2 to 17 to 20, since a later call for a column
            // replaces an earlier width.
            oSheet1.setCol(2, 50, 6);

            // Rows 0 and 1 are made 45 high to hold the two header rows.
            oSheet1.setRow(0, 45);
            oSheet1.setRow(1, 45);

            // Invoice_Not_Available gets the same column and row settings as Invoice_Available,
            // and the same heading text below.
            Sheet oSheet2 = (Sheet)oGenLibXL.oBook.addSheet("Invoice_Not_Available");
            oSheet2.setCol(0, 0, 4);
            oSheet2.setCol(1, 1, 20);

            oSheet2.setCol(2, 50, 6);

            oSheet2.setRow(0, 45);
            oSheet2.setRow(1, 45);

            // irIndex is reused as the row counter for Invoice_Available and restarts at 0.
            irIndex = 0;
            // Row 0 holds group headings over columns 0-2 and 3-4. Row 1 holds the per-column
            // headings, with GSTIN in column 1 and the last heading in column 17.
            oSheet1.writeStr(irIndex, 0, "Only one is mandatory", oGenLibXL.oCTextBold);
            oSheet1.setMerge(irIndex, irIndex, 0, 2);
            oSheet1.writeStr(irIndex, 3, "Invoice/Bill of entry", oGenLibXL.oCTextBold);
            oSheet1.setMerge(irIndex, irIndex, 3, 4);

            irIndex += 1;
            oSheet1.setCol(0, 0, 4);
            oSheet1.setCol(1, 1, 20);
            oSheet1.writeStr(irIndex, 1, "GSTIN", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 1, 1);

            oSheet1.setCol(2, 2, 20);
            oSheet1.writeStr(irIndex, 2, "Registration number under CX/VAT of supplier", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 2, 2);

            oSheet1.setCol(3, 3, 20);
            oSheet1.writeStr(irIndex, 3, "No.", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 3, 3);

            oSheet1.setCol(4, 4, 20);
            oSheet1.writeStr(irIndex, 4, "Date(dd-mm-yyyy)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 4, 4);

            oSheet1.setCol(5, 5, 20);
            oSheet1.writeStr(irIndex, 5, "Goods Type", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 5, 5);

            oSheet1.setCol(6, 6, 20);
            oSheet1.writeStr(irIndex, 6, "Description of goods", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 6, 6);

            oSheet1.setCol(7, 7, 20);
            oSheet1.writeStr(irIndex, 7, "Unit Quantity Code(UQC)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 7, 7);

            oSheet1.setCol(8, 8, 20);
            oSheet1.writeStr(irIndex, 8, "Quantity(Qty)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 8, 8);


            oSheet1.setCol(9, 9, 20);
            oSheet1.writeStr(irIndex, 9, " Value(AS adjusted by debit note / credit note)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 9, 9);

            oSheet1.setCol(10, 10, 20);
            oSheet1.writeStr(irIndex, 10, "Supplier's Type", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 10, 10);

            oSheet1.setCol(11, 11, 20);
            oSheet1.writeStr(irIndex, 11, "Central Tax", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 11, 11);

            oSheet1.setCol(12, 12, 20);
            oSheet1.writeStr(irIndex, 12, "State/UT Tax", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 12, 12);

            oSheet1.setCol(13, 13, 20);
            oSheet1.writeStr(irIndex, 13, "Integrated Tax", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 13, 13);

            oSheet1.setCol(14, 14, 20);
            oSheet1.writeStr(irIndex, 14, "Cess", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 14, 14);

            oSheet1.setCol(15, 15, 20);
            oSheet1.writeStr(irIndex, 15, "Action", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 15, 15);

            oSheet1.setCol(16, 16, 20);
            oSheet1.writeStr(irIndex, 16, "Sheet Validation Error(s)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet1.setMerge(irIndex, irIndex, 16, 16);

            oSheet1.setCol(17, 17, 20);
            // Column 17 uses the left-aligned bordered format, unlike the centred bold format of
            // the other headings.
            oSheet1.writeStr(irIndex, 17, "GST Portal Validation Error(s)", oGenLibXL.oLTextBorderWrap);
            oSheet1.setMerge(irIndex, irIndex, 17, 17);

            // Data rows on Invoice_Available start at row 2, directly under the headings.
            irIndex += 1;


            // irIndex1 is the separate row counter for Invoice_Not_Available, so the two sheets do
            // not share row numbering.
            int irIndex1 = 0;
            irIndex1 = 0;
            oSheet2.writeStr(irIndex1, 0, "Only one is mandatory", oGenLibXL.oCTextBold);
            oSheet2.setMerge(irIndex1, irIndex1, 0, 2);
            oSheet2.writeStr(irIndex1, 3, "Invoice/Bill of entry", oGenLibXL.oCTextBold);
            oSheet2.setMerge(irIndex1, irIndex1, 3, 4);

            irIndex1 += 1;
            oSheet2.setCol(0, 0, 4);
            oSheet2.setCol(1, 1, 20);
            oSheet2.writeStr(irIndex1, 1, "GSTIN", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 1, 1);

            oSheet2.setCol(2, 2, 20);
            oSheet2.writeStr(irIndex1, 2, "Registration number under CX/VAT of supplier", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 2, 2);

            oSheet2.setCol(3, 3, 20);
            oSheet2.writeStr(irIndex1, 3, "No.", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 3, 3);

            oSheet2.setCol(4, 4, 20);
            oSheet2.writeStr(irIndex1, 4, "Date(dd-mm-yyyy)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 4, 4);

            oSheet2.setCol(5, 5, 20);
            oSheet2.writeStr(irIndex1, 5, "Goods Type", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 5, 5);

            oSheet2.setCol(6, 6, 20);
            oSheet2.writeStr(irIndex1, 6, "Description of goods", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 6, 6);

            oSheet2.setCol(7, 7, 20);
            oSheet2.writeStr(irIndex1, 7, "Unit Quantity Code(UQC)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 7, 7);

            oSheet2.setCol(8, 8, 20);
            oSheet2.writeStr(irIndex1, 8, "Quantity(Qty)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 8, 8);


            oSheet2.setCol(9, 9, 20);
            oSheet2.writeStr(irIndex1, 9, " Value(AS adkusted by debit note / credit note)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 9, 9);

            oSheet2.setCol(10, 10, 20);
            oSheet2.writeStr(irIndex1, 10, "Supplier's Type", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 10, 10);

            oSheet2.setCol(11, 11, 20);
            oSheet2.writeStr(irIndex1, 11, "Central Tax", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 11, 11);

            oSheet2.setCol(12, 12, 20);
            oSheet2.writeStr(irIndex1, 12, "State/UT Tax", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 12, 12);

            oSheet2.setCol(13, 13, 20);
            oSheet2.writeStr(irIndex1, 13, "Integrated Tax", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 13, 13);

            oSheet2.setCol(14, 14, 20);
            oSheet2.writeStr(irIndex1, 14, "Cess", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 14, 14);

            oSheet2.setCol(15, 15, 20);
            oSheet2.writeStr(irIndex1, 15, "Action", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 15, 15);

            oSheet2.setCol(16, 16, 20);
            oSheet2.writeStr(irIndex1, 16, "Sheet Validation Error(s)", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex1, irIndex1, 16, 16);

            oSheet2.setCol(17, 17, 20);
            oSheet2.writeStr(irIndex1, 17, "GST Portal Validation Error(s)", oGenLibXL.oLTextBorderWrap);
            oSheet2.setMerge(irIndex1, irIndex1, 17, 17);

            // The two increments put the first data row of Invoice_Not_Available at row 3, one row
            // lower than on Invoice_Available, with row 2 left blank.
            irIndex1 += 1;
            irIndex1 += 1;

            // Purchase invoices and challans are read through uspGetITCDetails, using the same
            // positional parameter scheme as the ITC-04 query. TrnType again carries a quoted list
            // as one string.
            string[] sFieldName = new string[] { "TrnType", "DateFrom", "DateUpto", "FKUserID", "IsConsolidated" };
            object[] sFieldValue = { "'PurchaseInvoice','PurchaseChallan'", DateFrom, DateUpto, FKUserID, IsConsolidated };
            DataSet dsGSTDetails = SystemClass.GlobalConnection.GetDataSet("uspGetITCDetails", sFieldName, sFieldValue, this.ConnectionString);

            foreach (DataRow drGSTDetails in dsGSTDetails.Tables[0].Rows)
            {
                // Rows with PartyGSTType "R" go to Invoice_Available and never reach the
                // Composition test. Any other row goes to Invoice_Not_Available only when
                // Composition is "C"; rows that match neither test are not written anywhere.
                if (BrironexConvert.ToString(drGSTDetails["PartyGSTType"]) == "R")
                {
                    // Every value is written with writeStr, so amounts land in the sheet as text,
                    // right-aligned through oFormatRAlign.
                    oSheet1.writeStr(irIndex, 1, BrironexConvert.ToString(drGSTDetails["GSTNO"]), oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 1, 1);

                    // The CX/VAT registration column is written as an empty string, so the cell
                    // still gets the wrap format.
                    oSheet1.writeStr(irIndex, 2, "", oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 2, 2);

                    oSheet1.writeStr(irIndex, 3, BrironexConvert.ToString(drGSTDetails["RefNo"]), oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 3, 3);
                    // Dates use the numeric dd-MM-yyyy form named in the header. Day 5 of month 6
                    // becomes "05-06-" followed by the year.
                    oSheet1.writeStr(irIndex, 4, BrironexConvert.ToDateTime(drGSTDetails["EntryDate"]).ToString("dd-MM-yyyy"), oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 4, 4);

                    // Goods type, unit, supplier type and action are the same fixed text on every
                    // row; they are not values from the source row.
                    oSheet1.writeStr(irIndex, 5, "Input held in stock", oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 5, 5);

                    oSheet1.writeStr(irIndex, 6, BrironexConvert.ToString(drGSTDetails["Description of goods"]), oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 6, 6);

                    oSheet1.writeStr(irIndex, 7, "TABLET", oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 7, 7);

                    // The quantity written is the paid quantity plus the free quantity, so Qty 10
                    // and FreeQty 2 are written as a total of 12 in text form.
                    oSheet1.writeStr(irIndex, 8, BrironexConvert.ToString(BrironexConvert.ToDecimal(drGSTDetails["Qty"]) + BrironexConvert.ToDecimal(drGSTDetails["FreeQty"])), oGenLibXL.oFormatRAlign);
                    oSheet1.setMerge(irIndex, irIndex, 8, 8);

                    oSheet1.writeStr(irIndex, 9, BrironexConvert.ToString(drGSTDetails["VoucherAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet1.setMerge(irIndex, irIndex, 9, 9);

                    oSheet1.writeStr(irIndex, 10, "NonSez", oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 10, 10);

                    // The Central, State/UT and Integrated amounts come from CGSTAmt, SGSTAmt and
                    // IGSTAmt, in that column order.
                    oSheet1.writeStr(irIndex, 11, BrironexConvert.ToString(drGSTDetails["CGSTAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet1.setMerge(irIndex, irIndex, 11, 11);

                    oSheet1.writeStr(irIndex, 12, BrironexConvert.ToString(drGSTDetails["SGSTAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet1.setMerge(irIndex, irIndex, 12, 12);

                    oSheet1.writeStr(irIndex, 13, BrironexConvert.ToString(drGSTDetails["IGSTAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet1.setMerge(irIndex, irIndex, 13, 13);

                    oSheet1.writeStr(irIndex, 14, BrironexConvert.ToString(drGSTDetails["CessAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet1.setMerge(irIndex, irIndex, 14, 14);

                    oSheet1.writeStr(irIndex, 15, "Add", oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 15, 15);

                    oSheet1.writeStr(irIndex, 16, "", oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 16, 16);

                    oSheet1.writeStr(irIndex, 17, "", oGenLibXL.oLTextWrap);
                    oSheet1.setMerge(irIndex, irIndex, 17, 17);

                    // The row counter moves only after a row is written, so skipped source rows
                    // leave no gaps in the sheet.
                    irIndex += 1;
                }
                else if (BrironexConvert.ToString(drGSTDetails["Composition"]) == "C")
                {
                    // Same cell layout and fixed values as the Invoice_Available branch, written
                    // to the second sheet at row irIndex1.
                    oSheet2.writeStr(irIndex1, 1, BrironexConvert.ToString(drGSTDetails["GSTNO"]), oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 1, 1);
                    oSheet2.writeStr(irIndex1, 2, "", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 2, 2);
                    oSheet2.writeStr(irIndex1, 3, BrironexConvert.ToString(drGSTDetails["RefNo"]), oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 3, 3);
                    oSheet2.writeStr(irIndex1, 4, BrironexConvert.ToDateTime(drGSTDetails["EntryDate"]).ToString("dd-MM-yyyy"), oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 4, 4);
                    oSheet2.writeStr(irIndex1, 5, "Input held in stock", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 5, 5);
                    oSheet2.writeStr(irIndex1, 6, BrironexConvert.ToString(drGSTDetails["Description of goods"]), oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 6, 6);
                    oSheet2.writeStr(irIndex1, 7, "TABLET", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 7, 7);
                    oSheet2.writeStr(irIndex1, 8, BrironexConvert.ToString(BrironexConvert.ToDecimal(drGSTDetails["Qty"]) + BrironexConvert.ToDecimal(drGSTDetails["FreeQty"])), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex1, irIndex1, 8, 8);
                    oSheet2.writeStr(irIndex1, 9, BrironexConvert.ToString(drGSTDetails["VoucherAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex1, irIndex1, 9, 9);
                    oSheet2.writeStr(irIndex1, 10, "NonSez", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 10, 10);
                    oSheet2.writeStr(irIndex1, 11, BrironexConvert.ToString(drGSTDetails["CGSTAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex1, irIndex1, 11, 11);
                    oSheet2.writeStr(irIndex1, 12, BrironexConvert.ToString(drGSTDetails["SGSTAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex1, irIndex1, 12, 12);
                    oSheet2.writeStr(irIndex1, 13, BrironexConvert.ToString(drGSTDetails["IGSTAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex1, irIndex1, 13, 13);
                    oSheet2.writeStr(irIndex1, 14, BrironexConvert.ToString(drGSTDetails["CessAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex1, irIndex1, 14, 14);
                    oSheet2.writeStr(irIndex1, 15, "Add", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 15, 15);
                    oSheet2.writeStr(irIndex1, 16, "", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 16, 16);
                    oSheet2.writeStr(irIndex1, 17, "", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex1, irIndex1, 17, 17);

                    irIndex1 += 1;
                }
            }

            // save writes the whole book to Path. Nothing reaches the file before this call.
            oGenLibXL.oBook.save(Path);
        }

        /// <summary>
        /// Builds an ITC-01 workbook at Path with two sheets. Import_Export_File holds the header
        /// block, and Sec_18_1_A holds column headings followed by one row per source row from a
        /// party whose PartyGSTType is "R". It runs the same query as the ITC-03 method and writes
        /// the same per-row values, except that GSTIN sits in column 2 and there is no CX/VAT
        /// column.
        /// </summary>
        public void blGenerateDataITC01(string Path, DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID, string ExportType, Boolean IsConsolidated)
        {
            BL.Main.LibExcel oGenLibXL = new BL.Main.LibExcel(Path);

            Sheet oSheet1 = (Sheet)oGenLibXL.oBook.addSheet("Import_Export_File");
            oSheet1.setCol(0, 0, 4);
            oSheet1.setCol(1, 1, 80);
            // Columns 2 to 16 are narrow, so the merged label and value ranges below set the
            // visible cell widths.
            oSheet1.setCol(2, 16, 3);

            // Row 0 is left empty, and the title goes on row 1.
            int irIndex = 0;            
            irIndex += 1;
            oSheet1.writeStr(irIndex, 0, "Goods and Services Tax-GST ITC-01 Offline Tool(v1.0)", oGenLibXL.oCTextBold);
            oSheet1.setMerge(irIndex, irIndex, 0, 16);

            irIndex += 1;
            oSheet1.writeStr(irIndex, 0, "GSTIN", oGenLibXL.oLTextBoldBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.writeStr(irIndex, 5, "SEZ Unit/Developer", oGenLibXL.oLTextBoldBorder);
            oSheet1.setMerge(irIndex, irIndex, 5, 13);

            irIndex += 1;
            // The branch GSTIN comes from the system definition, with the fixed answer "No" in the
            // merged range next to it.
            oSheet1.writeStr(irIndex, 0, BrironexConvert.ToString(objSystemDef.BranchGSTIN), oGenLibXL.oLTextBoldBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.writeStr(irIndex, 5, "No", oGenLibXL.oLTextBoldBorder);
            oSheet1.setMerge(irIndex, irIndex, 5, 13);

            irIndex += 1;
            // This row only merges cells. The left range gets no text, and "Date" heads the value
            // ranges of the rows below.
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.writeStr(irIndex, 5, "Date", oGenLibXL.oLTextBoldBorder);
            oSheet1.setMerge(irIndex, irIndex, 5, 10);

            irIndex += 1;
            // Each date label gets an empty merged range on columns 5 to 10 to hold its value.
            oSheet1.writeStr(irIndex, 0, "Date of grant of registration [For claim made under section18(1)(a)and18(1)(b)]", oGenLibXL.oLTextBoldBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.setMerge(irIndex, irIndex, 5, 10);

            irIndex += 1;
            oSheet1.writeStr(irIndex, 0, "Date of opt out from composition scheme[For claim under section18(1)(c)]", oGenLibXL.oLTextBoldBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.setMerge(irIndex, irIndex, 5, 10);

            irIndex += 1;
            oSheet1.writeStr(irIndex, 0, "Date on which goods or services becomes taxable[For claim under section18(1)(d)]", oGenLibXL.oLTextBoldBorder);
            oSheet1.setMerge(irIndex, irIndex, 0, 4);
            oSheet1.setMerge(irIndex, irIndex, 5, 10);

            // On Sec_18_1_A, column 1 gets width 0 and so is hidden. Column 0 stays narrow, and
            // the data starts at column 2.
            Sheet oSheet2 = (Sheet)oGenLibXL.oBook.addSheet("Sec_18_1_A");
            oSheet2.setCol(0, 0, 4);
            oSheet2.setCol(1, 1, 0);

            oSheet2.setRow(0, 45);
            oSheet2.setRow(1, 45);

            // irIndex restarts at 0 for the new sheet.
            irIndex = 0;

            // Row 0 holds only the "Invoice" group heading, over the No. and Date columns (3 and
            // 4).
            oSheet2.setCol(3, 3, 20);
            oSheet2.setCol(4, 4, 20);
            oSheet2.writeStr(irIndex, 3, "Invoice", oGenLibXL.oCTextBoldWrapBorder);
            oSheet2.setMerge(irIndex, irIndex, 3, 4);

            irIndex += 1;
            // Column 0 is merged across both header rows, 0 and 1.
            oSheet2.setMerge(0, 1, 0, 0);
            oSheet2.setCol(2, 2, 20);
            oSheet2.writeStr(irIndex, 2, "GSTIN", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 2, 2);

            oSheet2.setCol(3, 3, 20);
            oSheet2.writeStr(irIndex, 3, "No.", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 3, 3);

            oSheet2.setCol(4, 4, 20);
            oSheet2.writeStr(irIndex, 4, "Date(dd-mm-yyyy)", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 4, 4);

            oSheet2.setCol(5, 5, 20);
            oSheet2.writeStr(irIndex, 5, "Goods Type", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 5, 5);

            oSheet2.setCol(6, 6, 20);
            oSheet2.writeStr(irIndex, 6, "Description of goods", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 6, 6);

            oSheet2.setCol(7, 7, 20);
            oSheet2.writeStr(irIndex, 7, "Unit Quantity Code(UQC)", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 7, 7);

            oSheet2.setCol(8, 8, 20);
            oSheet2.writeStr(irIndex, 8, "Quantity(Qty)", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 8, 8);


            oSheet2.setCol(9, 9, 20);
            oSheet2.writeStr(irIndex, 9, " Value(AS adjusted by debit note / credit note)", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 9, 9);

            oSheet2.setCol(10, 10, 20);
            oSheet2.writeStr(irIndex, 10, "Supplier's Type", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 10, 10);

            oSheet2.setCol(11, 11, 20);
            oSheet2.writeStr(irIndex, 11, "Central Tax", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 11, 11);

            oSheet2.setCol(12, 12, 20);
            oSheet2.writeStr(irIndex, 12, "State/UT Tax", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 12, 12);
            oSheet2.setCol(13, 13, 20);
            oSheet2.writeStr(irIndex, 13, "Integrated Tax", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 13, 13);

            oSheet2.setCol(14, 14, 20);
            oSheet2.writeStr(irIndex, 14, "Cess", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 14, 14);

            oSheet2.setCol(15, 15, 20);
            oSheet2.writeStr(irIndex, 15, "Action", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 15, 15);

            oSheet2.setCol(16, 16, 20);
            oSheet2.writeStr(irIndex, 16, "Sheet Validation Error(s)", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 16, 16);

            oSheet2.setCol(17, 17, 20);
            oSheet2.writeStr(irIndex, 17, "GST Portal Validation Error(s)", oGenLibXL.oLTextBoldBorder);
            oSheet2.setMerge(irIndex, irIndex, 17, 17);

            // Data rows start at row 2, directly below the headings.
            irIndex += 1;
            
            // Same query and parameters as the ITC-03 method, so both workbooks read the same
            // purchase rows for a given range.
            string[] sFieldName = new string[] { "TrnType", "DateFrom", "DateUpto", "FKUserID", "IsConsolidated" };
            object[] sFieldValue = { "'PurchaseInvoice','PurchaseChallan'", DateFrom, DateUpto, FKUserID, IsConsolidated };
            DataSet dsGSTDetails = SystemClass.GlobalConnection.GetDataSet("uspGetITCDetails", sFieldName, sFieldValue, this.ConnectionString);

            foreach (DataRow drGSTDetails in dsGSTDetails.Tables[0].Rows)
            {
                // Only rows from registered parties are written. All other rows are skipped, and
                // the row counter moves only for rows that are written.
                if (BrironexConvert.ToString(drGSTDetails["PartyGSTType"]) == "R")
                {
                    oSheet2.writeStr(irIndex, 2, BrironexConvert.ToString(drGSTDetails["GSTNO"]), oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 2, 2);
                    oSheet2.writeStr(irIndex, 3, BrironexConvert.ToString(drGSTDetails["RefNo"]), oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 3, 3);
                    oSheet2.writeStr(irIndex, 4, BrironexConvert.ToDateTime(drGSTDetails["EntryDate"]).ToString("dd-MM-yyyy"), oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 4, 4);

                    oSheet2.writeStr(irIndex, 5, "Input held in stock", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 5, 5);

                    oSheet2.writeStr(irIndex, 6, BrironexConvert.ToString(drGSTDetails["Description of goods"]), oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 6, 6);

                    oSheet2.writeStr(irIndex, 7, "TABLET", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 7, 7);

                    // The quantity again combines Qty and FreeQty, as in the ITC-03 sheets.
                    oSheet2.writeStr(irIndex, 8, BrironexConvert.ToString(BrironexConvert.ToDecimal(drGSTDetails["Qty"]) + BrironexConvert.ToDecimal(drGSTDetails["FreeQty"])), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex, irIndex, 8, 8);

                    oSheet2.writeStr(irIndex, 9, BrironexConvert.ToString(drGSTDetails["VoucherAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex, irIndex, 9, 9);

                    oSheet2.writeStr(irIndex, 10, "NonSez", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 10, 10);

                    oSheet2.writeStr(irIndex, 11, BrironexConvert.ToString(drGSTDetails["CGSTAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex, irIndex, 11, 11);

                    oSheet2.writeStr(irIndex, 12, BrironexConvert.ToString(drGSTDetails["SGSTAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex, irIndex, 12, 12);

                    oSheet2.writeStr(irIndex, 13, BrironexConvert.ToString(drGSTDetails["IGSTAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex, irIndex, 13, 13);

                    oSheet2.writeStr(irIndex, 14, BrironexConvert.ToString(drGSTDetails["CessAmt"]), oGenLibXL.oFormatRAlign);
                    oSheet2.setMerge(irIndex, irIndex, 14, 14);

                    oSheet2.writeStr(irIndex, 15, "Add", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 15, 15);

                    oSheet2.writeStr(irIndex, 16, "", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 16, 16);

                    oSheet2.writeStr(irIndex, 17, "", oGenLibXL.oLTextWrap);
                    oSheet2.setMerge(irIndex, irIndex, 17, 17);

                    irIndex += 1;
                }
            }

            // The workbook is written to Path only here, after every row has been added.
            oGenLibXL.oBook.save(Path);
        }
    }
}
