/*
 * Fetches the sales return status report and describes its grid columns and filter controls.
 * blViewData picks a summary or detail stored procedure from the Summary code and sends eight
 * named values through blGetReportData. For the detail code 'L' it then passes the result to
 * MergingCommonRowsForDtlReport, which blanks repeated return columns in place. SetColumnList and
 * SetParamList override the base versions: each calls the base first, then adds this report's
 * columns or parameters. The column names in the 'L' layout are the same strings the merge step
 * reads and writes.
 */
using System;
using System.Data;

using SystemClass;
using GeneralClass;

namespace BL.Reports
{
    class blSalesReturnStatus : blReports
    {
        /// <summary>
        /// Leaves GetDataSP empty; blViewData assigns it on every call before fetching, so the
        /// empty value is replaced before any fetch made through blViewData.
        /// </summary>
        public blSalesReturnStatus() : base()
        { GetDataSP = ""; }

        public blSalesReturnStatus(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Returns the report rows for the date range and filters. Summary decides two separate
        /// things: 'S' selects the summary procedure and any other character selects the detail
        /// one, while only 'L' triggers the row merge afterwards. A detail fetch made with a
        /// different code therefore comes back unmerged. For example, 'S' returns summary data as
        /// fetched, and 'L' returns detail data with repeated return columns blanked.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate, char Summary, bool All, bool Pending, bool Adjusted, bool PartiallyAdjusted,string TranAlias, DataTable PartyFilter, DataTable SeriesFilter)
        {
            DataSet dsPending = new DataSet();
            
            // Names and values pair by position, eight of each, so a new parameter must go at the
            // same index in both arrays. Summary and TranAlias are not among them, so the
            // procedure never receives them.
            string[] strPara = { "FromDate",   "ToDate", "All",  "Pending",  "Adjusted",  "PartiallyAdjusted",  "PartyFilter",  "SeriesFilter" };
            object[] objValue = { fromDate, toDate,  All,  Pending, Adjusted, PartiallyAdjusted, PartyFilter,SeriesFilter };
            // Whatever the caller passed, TranAlias becomes "SRTN" before it is handed to the
            // merge step.
            TranAlias = "SRTN";
            if (Summary == 'S')
            {
                GetDataSP = "uspGetSalesRtnStatusSummry";
            }
            else
            {
                GetDataSP = "uspGetSalesRtnStatusDetail";
            }
              dsPending = blGetReportData(strPara, objValue);
            if (Summary == 'L')
            {
                MergingCommonRowsForDtlReport(dsPending, TranAlias, 'S');
            }
            return dsPending;
        }

        /// <summary>
        /// Works in place on the first table of dsPending. For each row it finds every row with the
        /// same return number, customer, tax, net amount, both return IDs, status and transaction
        /// name. In a group of more than one row it clears those columns on every row after the
        /// first. Example: a return with three rows that differ only in their invoice columns keeps
        /// its values on the first row, while the second and third keep their invoice columns but
        /// show empty return columns.
        /// </summary>
        void MergingCommonRowsForDtlReport(DataSet dsPending, string TranAlias ,char TranType)
        {
            #region var
            string strRetEntryNo = "";
            string strRetEntryDate = "";
            string strReturnId = "";
            string strRetSrID = "";
            string strRetTranName = "";
            string strCustomer = "";
            #endregion
            
            // These names must match both the columns the detail procedure returns and the names
            // declared in SetColumnList for flag "L". If one is missing, the Select filter or the
            // assignments below throw for an unknown column.
            strCustomer = "Customer"; 
            #region get Column Name

            strRetEntryNo = "RetEntryNo";
            strRetEntryDate = "RetEntryDate";
            strReturnId = "ReturnID";
            strRetSrID = "ReturnSrID";
            strRetTranName = "ReturnTranName";
            #endregion

            // Each row runs its own Select over the whole table, including rows already blanked by
            // earlier passes. Once a group has been cleared, its surviving row matches only
            // itself, so later passes leave that group as it is.
            foreach (DataRow dr in dsPending.Tables[0].Rows)
            {
                // The filter compares return number, customer, tax, net amount, both return IDs,
                // status and transaction name. An apostrophe in a text value is doubled, so it
                // stays part of the quoted value. Decimal and Int64 values are written with the
                // current culture's ToString, so a culture that uses a comma as the decimal
                // separator may not parse.
                DataRow[] flDr = dsPending.Tables[0].Select(" " + strRetEntryNo + "='" + BrironexConvert.ToString(dr[strRetEntryNo]).Replace("'", "''") + "' And " + strCustomer + " ='" + BrironexConvert.ToString(dr[strCustomer]).Replace("'", "''") + "' And TaxAmt  = " + BrironexConvert.ToDecimal(dr["TaxAmt"]).ToString() + "  And NetAmt  = " + BrironexConvert.ToDecimal(dr["NetAmt"]).ToString() + "  And " + strReturnId + " =" + BrironexConvert.ToInt64(dr[strReturnId]).ToString() + "  And " + strRetSrID + " = " + BrironexConvert.ToInt64(dr[strRetSrID]).ToString() + "  And Status ='" + BrironexConvert.ToString(dr["Status"]).Replace("'", "''") + "' And " + strRetTranName + "='" + BrironexConvert.ToString(dr[strRetTranName]).Replace("'", "''") + "'");

                // A row that matches only itself gives a one-element result and is left unchanged.
                if (flDr.Length > 1)
                {
                    // i counts positions within flDr, so the first match in the Select result
                    // keeps its values and every later match is cleared.
                    int i = 1;

                    foreach (DataRow x in flDr)
                    {
                        if (i > 1)
                        {

                            // The string columns RetEntryNo and Customer get an empty string and
                            // the rest get DBNull. The invoice-side columns of these rows are not
                            // touched.
                            x[strRetEntryNo] = "";
                            x[strRetEntryDate] = DBNull.Value;
                            x[strCustomer] = "";
                            x["TaxAmt"] = DBNull.Value;
                            x["NetAmt"] = DBNull.Value;
                            x[strReturnId] = DBNull.Value;
                            x[strRetSrID] = DBNull.Value;
                            x["Status"] = DBNull.Value;
                            x[strRetTranName] = DBNull.Value;
                        }
                        i++;
                    }
                }
            }
        }
        #region override methods

        /// <summary>
        /// Declares the grid columns for the layout. "L" builds the detail layout that blViewData's
        /// merge step works on, and any other flag builds the summary layout. The base version runs
        /// first in both branches, and i supplies each column's running position argument.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int i = 0;
            if (ReportFlag == "L")
            {
                base.SetColumnList(ReportFlag);

                AddStringColumn("RetEntryNo", "RetEntryNo", 10, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("ReturnTranName", "ReturnTranName", 30, true, true, i++, System.DBNull.Value, false);
                AddDateColumn("RetEntryDate", "RetEntryDate", 18, true, true, i++, System.DBNull.Value, false);
                AddStringColumn("Customer", "Customer", 25, true, true, i++, 'x', false);
                AddStringColumn("Alias", "Alias", 10, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("Address", "Address", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Email", "Email", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 10, false, false, i++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 10, false, false, i++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 10, false, false, i++,  'x', false);
                AddStringColumn("Region", "Region", 10, false, false, i++, 'x', false);
                AddStringColumn("Area", "Area", 10, false, false, i++,  'x', false);
                AddStringColumn("Locality", "Locality", 10, false, false, i++, 'x', false);
                // TaxAmt and NetAmt are also part of the merge key, so after merging they stay
                // filled only on the first row of each return.
                AddAmountColumn("TaxAmt", "TaxAmt", 15, true, true, i++, false, false, 'y', false);
                AddAmountColumn("NetAmt", "NetAmt", 15, true, true, i++, false, false, 'y', false);
                AddIDColumn("ReturnID", "ReturnID", 10, false, false, i++, false);
                AddIDColumn("ReturnSrID", "ReturnSrID", 10, false, false, i++, false);
                AddStringColumn("Status", "Status", 10, true, true, i++, DBNull.Value, false);
                AddStringColumn("TranName", "TranName", 20, true, true, i++, System.DBNull.Value, true);

                // Columns from EntryNo onward are outside the merge key, so they keep their values
                // on every row of a merged return.
                AddStringColumn("EntryNo", "EntryNo", 18, true, true, i++, DBNull.Value, false);
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, i++, DBNull.Value, false);
                AddAmountColumn("InvTaxAmt", "InvTaxAmt", 15, true, true, i++, false, false, 'y', false);

                AddIDColumn("ID", "ID", 100, false, false, i++, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, true);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 18, false, false, i++, false, false, 'y', false);

                AddAmountColumn("ICAmt", "ICAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("ExciseAmt", "ExciseAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("GrossAmt", "GrossAmt", 18, false, false, i++, false, false, 'y', false);
                // TotalAmt is the only column in this layout whose second argument, "Amount",
                // differs from its name.
                AddAmountColumn("TotalAmt", "Amount", 15, true, true, i++, true, true, 'y', false);
                AddAmountColumn("AdjAmt", "AdjAmt", 15, true, true, i++, false, false, 'y', false);

                AddAmountColumn("CashAmt", "CashAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("CreditAmt", "CreditAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("ChequeAmt", "ChequeAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, false, false, i++, false, false, 'y', false);
            }
            else
            {
                base.SetColumnList(ReportFlag);
                AddStringColumn("Transaction", "Transaction", 20, true, true, i++, 'x', false);
                AddStringColumn("TranName", "Tran Name", 30, true, true, i++, 'x', false);
                AddStringColumn("EntryNo", "EntryNo", 18, true, true, i++, 'x', false);
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, i++, System.DBNull.Value, false);
                AddStringColumn("Customer", "Customer", 25, true, true, i++, 'x', false);
                AddStringColumn("Alias", "Alias", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Address", "Address", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Email", "Email", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 10, false, false, i++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 10, false, false, i++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 10, false, false, i++, 'x', false);
                AddStringColumn("Region", "Region", 10, false, false, i++, 'x', false);
                AddStringColumn("Area", "Area", 10, false, false, i++, 'x', false);
                AddStringColumn("Locality", "Locality", 10, false, false, i++, 'x', false);
                 // From here the position argument is written out instead of taking i++. The
                 // eighteen calls above used 0 to 17, so 18 to 23 continue the same sequence, and
                 // a column inserted above would need these numbers shifted by hand.
                 AddAmountColumn("Tax Amount", "Tax Amount", 18, false, false,18, true, true, 'y', false);
                AddAmountColumn("Amount", "Amount", 18, true, true, 19, true, true, 'y', false);
                AddStringColumn("Status", "Status", 15, true, true, 20, DBNull.Value, false);
                AddIDColumn("ID", "ID", 10, false, false, 21, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, 22, false);
                AddStringColumn("Remarks", "Remarks", 20, true, true, 23, DBNull.Value, false);
            }

        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null, 0);
            // ReportType passes "S", the code blViewData treats as a summary request.
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 2, 2, "Report Type", 75, 75, true, "S", 0);
            // All, Adjusted and Pending share group rgb2, and only All passes true in the twelfth
            // argument. Their seventh arguments are 3, 5 and 4, which puts Pending before
            // Adjusted, as in blViewData's parameter list.
            AddParam("OptAll", "RadioButton", typeof(bool), "rtabHome", "rgb2", 3, 3, "All", 75, 50, true, true, 0);
            AddParam("OptAdjusted", "RadioButton", typeof(bool), "rtabHome", "rgb2", 4, 5, "Adjusted", 75, 50, true, false, 0);
            AddParam("OptPending", "RadioButton", typeof(bool), "rtabHome", "rgb2", 5, 4, "Pending", 75, 50, true, false, 0);
            AddParam("PartiallyAdjusted", "CheckBox", typeof(bool), "rtabHome", "rgb3", 6, 6, "Partially Adjusted", 115, 10, true, false, 0);
            AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb4", 7, 8, "Customer", 75, 75, true, null, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb4", 8, 9, "Series", 75, 75, true, null, 0);
            ParamCount = 10;
        }

        #endregion override methods
    }
}
