/*
 * Builds four customer reports on the blReports base. Each constructor sets GetDataSP, and each
 * blViewData fetches a DataSet from parameter-name and value arrays that pair up by position. The
 * SetColumnList and SetParamList overrides call the base version first, then add their own grid
 * columns and input controls. The ledger class does the most work: for report type 'L' it blanks
 * repeated invoice cells and zero receipt cells, then drops rows left with nothing to show. It
 * then writes a Balance on the last row of each invoice or receipt run and a running DueBalance
 * for each customer. The profit class adds computed margin columns, and the product class calls
 * its stored procedure through GlobalConnection.
 */
using System;
using System.Data;
using SystemClass;
using System.Collections.Generic;
using GeneralClass;

namespace BL.Reports
{
    /// <summary>
    /// Customer ledger report; for type 'L' it reshapes the fetched rows in memory, and for the
    /// other types it returns them unchanged.
    /// </summary>
    class blCustomerLedger : blReports
    {
        #region Constructor
        public blCustomerLedger()
        {
            GetDataSP = "uspGetCustomerLedger";
        }
        /// <summary>
        /// Hands the connection details to the base; both constructors set the same GetDataSP
        /// value.
        /// </summary>
        public blCustomerLedger(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetCustomerLedger";
        }
        #endregion

        #region blViewData

        /// <summary>
        /// Fetches the ledger data and, only when ReportType is 'L', runs four passes over
        /// Tables[0] in this order: blank repeats, remove empty rows, set per-group Balance, set
        /// per-customer DueBalance. Each pass relies on the one before it and on rows arriving
        /// grouped by invoice and customer.
        /// </summary>
        public DataSet blViewData(object fromDate, DateTime toDate, DataTable PartyFilter, char ReportType, Boolean OnlyAdjustInAccount, long FKLocationID, long PartyID, long AccountID, Boolean PrintPDCRcpt, string ColumnString, Boolean PrintOpBal
                    , bool ShowCashInv)
        {
            DataSet ds = new DataSet();
            long FKInvoiceID = 0;
            long FKInvoiceSrID = 0;
            long SrNo = 1;
            // Names and values pair by index, so ColumnString sits before PrintPDCRcpt here even
            // though the signature lists them the other way round; a new parameter must go at the
            // same index in both arrays.
            string[] ParametersName = { "DateFrom", "DateUpto", "PartyFilter", "RptType", "OnlyAdjustInAccount", "FKLocationID", "PartyID", "AccountID", "ColumnString", "PrintPDCRcpt", "FKUserID", "PrintOpBal", "ShowCashInv" };
            Object[] ParametersValue = { fromDate, toDate, PartyFilter, ReportType, OnlyAdjustInAccount, FKLocationID, PartyID, AccountID, ColumnString, PrintPDCRcpt, objSystemDef.UserID, PrintOpBal, ShowCashInv };
            ds = blGetReportData(ParametersName, ParametersValue);
            Decimal Balance = 0;
            if (ReportType == 'L')
            {
                // SHOWING ONLY NET LINES , DISPLAYING BLANK FOR ADJUSTED IN SAME LINE.

                if (ds.Tables[0].Columns.Contains("FKInvoiceID"))
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The first row only records its invoice key pair. Later rows are compared
                        // with the last recorded pair, so only consecutive rows of the same
                        // invoice count as repeats and lose their sales cells, which leaves those
                        // values on the first row of the run. A pair whose FKInvoiceID is 0 never
                        // counts as a repeat.
                        if (SrNo == 1)
                        {
                            FKInvoiceID = GeneralClass.BrironexConvert.ToInt64(dr["FKInvoiceID"]);
                            FKInvoiceSrID = GeneralClass.BrironexConvert.ToInt64(dr["FKInvoiceSrID"]);

                        }
                        else if (FKInvoiceID > 0 && FKInvoiceID == GeneralClass.BrironexConvert.ToInt64(dr["FKInvoiceID"]) && FKInvoiceSrID == GeneralClass.BrironexConvert.ToInt64(dr["FKInvoiceSrID"]))
                        {
                            // SALES SECTION
                            dr["SalesInvNo"] = System.DBNull.Value;
                            dr["NetAmt"] = System.DBNull.Value;
                            dr["DueAmt"] = System.DBNull.Value;
                            dr["ReceivedAmt"] = System.DBNull.Value;
                            dr["SalesInvDate"] = System.DBNull.Value;
                        }
                        else
                        {
                            // A different invoice starts a new run, and its key pair becomes the
                            // one that following rows are compared with.
                            FKInvoiceID = GeneralClass.BrironexConvert.ToInt64(dr["FKInvoiceID"]);
                            FKInvoiceSrID = GeneralClass.BrironexConvert.ToInt64(dr["FKInvoiceSrID"]);
                        }

                        // Each receipt cell is compared through its Int64 conversion. When all
                        // four are zero, they and PaymentMode are set to DBNull, so the row shows
                        // blanks and the Select below can see RcptAmt as null.
                        if (GeneralClass.BrironexConvert.ToInt64(dr["RcptAmt"]) == 0
                            && GeneralClass.BrironexConvert.ToInt64(dr["Interest"]) == 0
                            && GeneralClass.BrironexConvert.ToInt64(dr["Rebate"]) == 0
                            && GeneralClass.BrironexConvert.ToInt64(dr["PDCAmt"]) == 0
                            )
                        {
                            dr["RcptAmt"] = System.DBNull.Value;
                            dr["Interest"] = System.DBNull.Value;
                            dr["Rebate"] = System.DBNull.Value;
                            dr["PDCAmt"] = System.DBNull.Value;
                            dr["PaymentMode"] = System.DBNull.Value;
                        }

                        // The same blanking for the sales amounts. It makes NetAmt null on rows
                        // with no invoice amount, which is what the removal step tests for.
                        if (GeneralClass.BrironexConvert.ToInt64(dr["NetAmt"]) == 0 &&
                            GeneralClass.BrironexConvert.ToInt64(dr["DueAmt"]) == 0 &&
                            GeneralClass.BrironexConvert.ToInt64(dr["ReceivedAmt"]) == 0
                            )
                        {
                            dr["NetAmt"] = System.DBNull.Value;
                            dr["DueAmt"] = System.DBNull.Value;
                            dr["ReceivedAmt"] = System.DBNull.Value;
                        }

                        // SrNo counts processed rows; only its first value, 1, changes the
                        // behaviour above.
                        SrNo++;
                    }
                }
            }
            if (ReportType == 'L')
            {
                // Matches rows where both the sales and receipt amounts were blanked and Remark is
                // null or empty. For example, a repeated invoice row with no receipt and no remark
                // is dropped. Select returns a separate array, so removing rows from the table
                // inside this loop does not disturb the enumeration.
                DataRow[] dr1 = ds.Tables[0].Select(" NetAmt is Null " + " And RcptAmt is Null " + " And IsNull(Remark,'')=''");
                foreach (DataRow dr in dr1)// NET=0 RCPT=0 REMARK=NULL
                {
                    ds.Tables[0].Rows.Remove(dr);
                }

                // Sums DueAmt - RcptAmt over each consecutive run of rows sharing a key and writes
                // the total to the run's last row. Example: rows A(due 1000), A(rcpt 400), then
                // receipt R(rcpt 300) give Balance 600 on the second A row and -300 on R. The loop
                // index is moved inside the body, so it is not a simple one-row-per-iteration
                // loop.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    FKInvoiceID = GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKInvoiceID"]);
                    FKInvoiceSrID = GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKInvoiceSrID"]);                    
                    // Both invoice IDs non-zero marks an invoice row. Otherwise the row is grouped
                    // by its receipt key instead.
                    if (FKInvoiceID != 0 && FKInvoiceSrID != 0)
                    {
                        // CODING FOR EFFECTING SALESINVOICE AMT.
                        while (GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKInvoiceID"]) == GeneralClass.BrironexConvert.ToInt64(FKInvoiceID)
                              && GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKInvoiceSrID"]) == GeneralClass.BrironexConvert.ToInt64(FKInvoiceSrID))
                        {
                            // Because the first pass blanked DueAmt on repeated invoice rows, the
                            // invoice's due amount enters this sum from its first row. Later rows
                            // add whatever ToDecimal returns for DBNull.
                            Balance = Balance + GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["DueAmt"]) - GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["RcptAmt"]);
                            // On the last row, i is pushed to Rows.Count and the loop is left, so
                            // Rows[i] is never read past the end; the i-- below brings it back.
                            if ((i + 1) == ds.Tables[0].Rows.Count)
                            { i++; break; }
                            i++;
                        }
                    }

                    else
                    {
                        // Receipt rows are grouped by PKRcptID and FKSeriesID in the same way. A
                        // receipt needs PKRcptID above zero and a non-zero FKSeriesID to form a
                        // group.
                        FKInvoiceID = GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["PKRcptID"]);
                        FKInvoiceSrID = GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKSeriesID"]);
                        if (FKInvoiceID > 0 && FKInvoiceSrID != 0)
                        {
                            // CODING FOR EFFECTING SALESINVOICE AMT.
                            while (GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["PKRcptID"]) == GeneralClass.BrironexConvert.ToInt64(FKInvoiceID)
                                  && GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKSeriesID"]) == GeneralClass.BrironexConvert.ToInt64(FKInvoiceSrID))
                            {
                                Balance = Balance + GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["DueAmt"]) - GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["RcptAmt"]);
                                if ((i + 1) == ds.Tables[0].Rows.Count)
                                { i++; break; }
                                i++;
                            }
                        }
                        else
                        {
                            // A row with neither key valid: this i++ and the i-- below leave i on
                            // the same row, which then gets a Balance of 0.
                            i++;
                        }

                    }
                    // Steps back from the first row after the run to the run's last row. The for
                    // loop's i++ then lands on the next run's first row.
                    i--;
                    // Only the run's last row is written here; earlier rows in the run keep
                    // whatever Balance value the fetched data gave them.
                    ds.Tables[0].Rows[i]["Balance"] = GeneralClass.BrironexConvert.ToDecimal(Balance);
                    Balance = 0;
                }


                // Running balance per customer over consecutive rows with the same FKCustomerID,
                // reset at each new customer. Example: one customer's rows with due 1000, rcpt 400
                // and due 200 get DueBalance 1000, 600 and 800.
                for (int i = 0; i < ds.Tables[0].Rows.Count; )
                {
                    Balance = 0; long CustID = GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKCustomerID"]);
                    // The first row of a run always matches its own CustID, so the inner loop
                    // consumes at least one row. The outer loop has no increment of its own yet
                    // still ends, and the i < Count check stops the run at the table's end.
                    while (i < ds.Tables[0].Rows.Count && GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows[i]["FKCustomerID"]) == GeneralClass.BrironexConvert.ToInt64(CustID))
                    {
                        Balance = Balance + GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["DueAmt"]) - GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["RcptAmt"]);
                        ds.Tables[0].Rows[i]["DueBalance"] = GeneralClass.BrironexConvert.ToDecimal(Balance);
                        i++;
                    }
                }
            }
            return ds;
        }
        #endregion

        #region SetColumnList

        /// <summary>
        /// Column positions come from the counter i, in the order of the calls. AddCustomerColumns
        /// takes i by ref so the customer columns advance it and the following columns continue
        /// after them.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int i = 0;
            if (ReportFlag == "L")
            {

                AddCustomerColumns(ref i, true, true, false);
                AddDateColumn("EntryDate", "SortingDate", 15, false, false, i++, DBNull.Value, false);
                AddStringColumn("TranName", "TranName", 10, false, false, i++, 'x', true);
                AddStringColumn("SalesInvNo", "SalesInvNo", 10, true, true, i++, DBNull.Value, false);
                AddDateColumn("SalesInvDate", "SalesInvDate", 15, true, true, i++, DBNull.Value, false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, i++, true, true, 'y', false);
                AddAmountColumn("ReceivedAmt", "ReceivedAmt", 12, false, false, i++, true, true, 'y', false);
                AddAmountColumn("DueAmt", "DueAmt", 12, false, false, i++, true, true, 'y', false);
                AddDateColumn("ReceiptDate", "ReceiptDate", 15, true, true, i++, DBNull.Value, false);
                AddStringColumn("RcptNo", "RcptNo", 10, true, true, i++, DBNull.Value, false);
                AddStringColumn("PaymentMode", "PaymentMode", 15, true, true, i++, DBNull.Value, false);
                AddAmountColumn("RcptAmt", "RcptAmt", 12, true, true, i++, true, true, 'y', false);
                AddAmountColumn("Interest", "Interest", 12, false, false, i++, true, true, 'y', false);
                AddAmountColumn("Rebate", "Rebate", 12, false, false, i++, true, true, 'y', false);
                AddAmountColumn("PDCAmt", "PDCAmt", 12, false, false, i++, true, true, 'y', false);
                AddAmountColumn("Balance", "Balance", 12, true, true, i++, true, true, 'y', false);
                AddAmountColumn("DueBalance", "DueBalance", 12, true, true, i++, false, false, 'y', false);
                AddStringColumn("Remark", "Remark", 20, true, true, i++, DBNull.Value, false);
                // After Remark is added, its entry in ColumnList is looked up and forced to be
                // visible, printed and mandatory. The null check skips this if no column with that
                // FieldName exists.
                SystemClass.General.ColumnStr objCol = null;
                objCol = ColumnList.Find(x => x.FieldName == "Remark");
                if (objCol != null)
                {
                    objCol.Visible = true;
                    objCol.Print = true;
                    objCol.IsMandatory = true;
                }
                AddIDColumn("FKInvoiceID", "FKInvoiceID", 10, false, false, i++, true);
                AddIDColumn("FKInvoiceSrID", "FKInvoiceSrID", 10, false, false, i++, true);
                AddIDColumn("PKRcptID", "PKRcptID", 20, false, false, i++, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 20, false, false, i++, false);
                AddStringColumn("STranName", "STranName", 20, false, false, i++, DBNull.Value, false);
                AddStringColumn("UserName", "UserName", 15, false, false, i++, DBNull.Value, false);
                AddStringColumn("CreatedBy", "Created By", 15, false, false, i++, DBNull.Value, false);
                AddStringColumn("RefNo", "RefNo", 10, false, false, i++, DBNull.Value, false);
                AddDateColumn("RefDate", "RefDate", 15, false, false, i++, DBNull.Value, false);
            }
            else
            {
                // For non-'L' flags, "M" adds a leading Month column and "D" adds a leading
                // EntryDate column captioned SalesInvDate. Any other flag gets neither and starts
                // with the customer columns.
                if (ReportFlag == "M")
                {
                    AddStringColumn("Month", "Month", 18, true, true, i++, DBNull.Value, false);
                }
                if (ReportFlag == "D")
                {
                    AddDateColumn("EntryDate", "SalesInvDate", 18, true, true, i++, DBNull.Value, false);
                }
                AddCustomerColumns(ref i, true, true, false);
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("DueAmt", "DueAmt", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("RcptAmt", "RcptAmt", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("Balance", "Balance", 18, true, true, i++, true, true, 'y', false);
            }


        }

        #endregion

        /// <summary>
        /// Adds the ledger's input controls after the base ones, then sets ParamCount and
        /// ColumnStrPos. ShowCashInv is given the same third numeric argument, 6, as PrintOpBal.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null, 0);
            AddParam("Location", "cboLocation", typeof(long), "rtabHome", "rgb1", 2, 5, "Location", 100, 100, true, null, 0);
            AddParam("ReportType", "cboReportType", typeof(char), "rtabHome", "rgb1", 3, 3, "Report Type", 100, 100, true, "S", 0);
            AddParam("ShowOnAccTrn", "CheckBox", typeof(bool), "rtabHome", "rgb3", 4, 4, "Only Unadjusted Transactions", 170, 25, true, null, 0);
            AddParam("PrintPDCRcpt", "CheckBox", typeof(bool), "rtabHome", "rgb3", 5, 8, "Print PDC Entries", 110, 25, true, null, 0);
            AddParam("PrintOpBal", "CheckBox", typeof(bool), "rtabHome", "rgb3", 6, 10, "Print Opening Balance", 170, 25, true, null, 0);
            AddParam("Customer", "cboCustomer", typeof(long), "rtabHome", "rgb2", 7, 6, "Customer", 100, 200, true, null, 0);
            AddParam("PostingAcc", "cboAccount", typeof(long), "rtabHome", "rgb2", 8, 7, "Posting A/c", 100, 200, true, null, 0);
            AddParam("Customerbtn", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 9, 2, "Customer", 75, 100, true, null, 0);
            AddParam("ShowCashInv", "CheckBox", typeof(bool), "rtabHome", "rgb3", 6, 11, "Show Cash Sales Invoice", 170, 25, true, null, 0);

            ParamCount = 12; ColumnStrPos = 9;
        }

    }

    /// <summary>
    /// Customer points report, either summary or detail; blViewData passes its inputs straight
    /// through with no reshaping.
    /// </summary>
    class blCustomerPoints : blReports
    {
        #region Constructor
        public blCustomerPoints()
        {
            GetDataSP = "uspCustomerPoints";
        }
        public blCustomerPoints(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCustomerPoints";
        }
        #endregion

        #region blViewData

        /// <summary>
        /// Sends three parameters, with AsOnDate under the name EntryDate, and returns the fetched
        /// DataSet as is.
        /// </summary>
        public DataSet blViewData(string Orderby, DateTime AsOnDate, Char RptType, DataTable CustomerFilter)
        {
            string[] ParametersName = { "EntryDate", "CustomerFilter", "RptType" };
            Object[] ParametersValue = { AsOnDate, CustomerFilter, RptType };
            DataSet ds = blGetReportData(ParametersName, ParametersValue);
            return ds;
        }
        #endregion

        #region SetColumnList

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int i = 0;
            // "S" gives one row layout per customer. Every other flag uses the same columns plus
            // EntryNo and EntryDate, placed before the point amounts.
            if (ReportFlag == "S")
            {
                AddStringColumn("Customer", "Customer", 30, true, true, i++, 'x', true);
                AddStringColumn("Alias", "Alias", 15, true, true, i++, 'x', false);
                AddStringColumn("Station", "Station", 15, true, true, i++, 'x', false);
                AddStringColumn("Phone", "Phone", 15, true, true, i++, 'x', false);
                AddStringColumn("Mobile", "Mobile", 15, true, true, i++, 'x', false);
                AddAmountColumn("OpeningPoints", "Opening Points", 15, true, true, i++, true, true, 'y', false);
                AddAmountColumn("AddPoints", "Add Points", 12, true, true, i++, true, true, 'y', false);
                AddAmountColumn("LessPoints", "Less Points", 12, true, true, i++, true, true, 'y', false);
                AddAmountColumn("ExpirePoints", "Expired Points", 12, true, true, i++, true, true, 'y', false);
                AddAmountColumn("BalancePoints", "Balance Points", 12, true, true, i++, true, true, 'y', false);
            }
            else
            {
                AddStringColumn("Customer", "Customer", 30, true, true, i++, 'x', true);
                AddStringColumn("Alias", "Alias", 15, true, true, i++, 'x', false);
                AddStringColumn("Station", "Station", 15, true, true, i++, 'x', false);
                AddStringColumn("Phone", "Phone", 15, true, true, i++, 'x', false);
                AddStringColumn("Mobile", "Mobile", 15, true, true, i++, 'x', false);
                AddStringColumn("EntryNo", "EntryNo", 15, true, true, i++, 'x', false);
                AddDateColumn("EntryDate", "EntryDate", 15, true, true, i++, 'x', false);
                AddAmountColumn("OpeningPoints", "Opening Points", 15, true, true, i++, true, true, 'y', false);
                AddAmountColumn("AddPoints", "Add Points", 12, true, true, i++, true, true, 'y', false);
                AddAmountColumn("LessPoints", "Less Points", 12, true, true, i++, true, true, 'y', false);
                AddAmountColumn("ExpirePoints", "Expired Points", 12, true, true, i++, true, true, 'y', false);
                AddAmountColumn("BalancePoints", "Balance Points", 12, true, true, i++, true, true, 'y', false);

            }
        }

        #endregion

        /// <summary>
        /// Adds the as-on date, the report type (defaulting to "S") and the customer filter button,
        /// then sets ParamCount.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("AsOnDate", "DateTimePicker", typeof(DateTime), "rtabHome", "rgb1", 1, 1, "As On Date", 100, 65, true, null, 0);
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb2", 2, 2, "Report Type", 75, 75, true, "S", 0);
            AddParam("Customerbtn", "btnCustomerFilter", typeof(string), "rtabHome", "rgb3", 3, 3, "Customer", 75, 100, true, null, 0);
            ParamCount = 4;
        }

    }

    /// <summary>
    /// Customer-wise profit report; it adds two computed margin columns to the fetched table.
    /// </summary>
    class blCustomerWiseProfit : blReports
    {
        #region Constructor
        public blCustomerWiseProfit()
        {
            GetDataSP = "uspCustomerWiseProfit";
        }
        public blCustomerWiseProfit(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCustomerWiseProfit";
        }
        #endregion

        #region blViewData

        public DataSet blViewData(DateTime fromDate, DateTime toDate, Boolean DeductRet, Boolean DeductCashDisc, DataTable PartyFilter, DataTable SeriesFilter, string ColumnString)
        {
            DataSet ds = new DataSet();
            // The report type sent to the procedure is fixed at 'C'; callers cannot choose it.
            char RptType = 'C';
            string[] ParametersName = { "fromDate", "ToDate", "DeductRet", "DeductCashDisc", "PartyFilter", "SeriesFilter", "RptType", "ColumnString" };
            Object[] ParametersValue = { fromDate, toDate, DeductRet, DeductCashDisc, PartyFilter, SeriesFilter, RptType, ColumnString };
            ds = blGetReportData(ParametersName, ParametersValue);
            // The margin columns are added only when ValRateAmount was returned. CostValue must
            // also exist, or setting the expressions fails.
            if (ds.Tables[0].Columns.Contains("ValRateAmount"))
            {
                ds.Tables[0].Columns.Add("PerMargin", typeof(Decimal));
                ds.Tables[0].Columns.Add("RsMargin", typeof(Decimal));
                // Expression columns are computed by the DataTable and follow changes to their
                // source values. The iif returns 0 when ValRateAmount is zero or negative, which
                // avoids dividing by zero. Example: ValRateAmount 1000 and CostValue 800 give
                // PerMargin 20 and RsMargin 200.
                ds.Tables[0].Columns["PerMargin"].Expression = "iif(ValRateAmount > 0,(ValRateAmount-CostValue)/ValRateAmount*100,0)";
                ds.Tables[0].Columns["RsMargin"].Expression = "ValRateAmount-CostValue";
            }
            return ds;
        }
        #endregion

        #region SetColumnList

        /// <summary>
        /// One fixed column layout whatever ReportFlag is. PerMargin and RsMargin here match the
        /// columns added in blViewData.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int i = 0;
            base.SetColumnList(ReportFlag);
            AddIDColumn("ID", "ID", 100, false, false, i++, false);
            AddStringColumn("CustomerName", "Customer", 20, true, true, i++, 'x', false);
            AddStringColumn("CustomerAddress", "Address", 20, false, false, i++, DBNull.Value, false);
            AddStringColumn("Phone", "Phone", 15, false, false, i++, DBNull.Value, false);
            AddStringColumn("Mobile", "Mobile", 15, false, false, i++, DBNull.Value, false);
            AddStringColumn("Fax", "Fax", 15, false, false, i++, DBNull.Value, false);
            AddStringColumn("Email", "Email", 15, false, false, i++, DBNull.Value, false);
            AddStringColumn("Website", "Website", 15, false, false, i++, DBNull.Value, false);
            AddDateColumn("DOB", "DOB", 12, false, false, i++, DBNull.Value, false);
            AddDateColumn("DOW", "DOW", 12, false, false, i++, DBNull.Value, false);
            AddStringColumn("Region", "Region", 15, false, false, i++, 'x', false);
            AddStringColumn("Area", "Area", 15, false, false, i++, 'x', false);
            AddStringColumn("Station", "Station", 15, false, false, i++, 'x', false);
            AddStringColumn("Locality", "Locality", 15, false, false, i++, 'x', false);
            AddAmountColumn("SaleValue", "Sale Value", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("CostValue", "Cost Value", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("ValRateAmount", "Val Rate Amount", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("PerMargin", "% Margin", 18, true, true, i++, false, false, 'y', false);
            AddAmountColumn("RsMargin", "Margin", 18, true, true, i++, true, true, 'y', false);
        }
        #endregion

        /// <summary>
        /// Adds the date range, the two deduction checkboxes and the customer and series filter
        /// buttons, then sets ParamCount and ColumnStrPos.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 100, true, null, 0);
            AddParam("DeductRet", "checkbox", typeof(bool), "rtabHome", "rgb1", 2, 2, "Deduct Return", 125, 75, true, null, 0);
            AddParam("DeductCashDisc", "checkbox", typeof(bool), "rtabHome", "rgb1", 3, 3, "Deduct Cash Disc", 125, 75, true, null, 0);
            AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 4, 4, "Customer", 100, 100, true, null, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 5, 5, "Series", 100, 100, true, null, 0);
            ParamCount = 7; ColumnStrPos = 6;
        }

    }

    /// <summary>
    /// Customer-wise product sales listing for a creation-date range and a customer filter.
    /// </summary>
    class blCustWiseProd : blReports
    {
        #region Constructor
        public blCustWiseProd()
        {
            // GetDataSP is left empty because blViewData names its procedure itself.
            GetDataSP = "";
        }
        public blCustWiseProd(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "";
        }
        #endregion

        #region blViewData

        public DataSet blViewData(DateTime CreationDate, DateTime CreationDateTo, DataTable PartyFilter)
        {
            DataSet ds = new DataSet();
            string[] ParametersName = { "CreationDate", "CreationDateTo", "PartyFilter" };
            Object[] ParametersValue = { CreationDate, CreationDateTo, PartyFilter };
            // Bypasses blGetReportData and calls GlobalConnection.GetDataSet with the procedure
            // name and this instance's ConnectionString.
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetCustWiseProd", ParametersName, ParametersValue, this.ConnectionString);
            return ds;
        }
        #endregion

        #region SetColumnList

        /// <summary>
        /// One fixed layout of customer, product, entry and quantity columns, ending with the
        /// amount after discount.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int i = 0;
            AddStringColumn("Customer", "Customer", 25, true, true, i++, 'y', false);
            AddStringColumn("Alias", "Alias", 20, false, false, i++, 'y', false);
            AddStringColumn("NameToDisplay", "Product", 25, true, true, i++, 'y', false);
            AddStringColumn("Category", "Category", 25, false, false, i++, 'y', false);
            AddStringColumn("EntryNo", "EntryNo", 15, true, true, i++, 'y', false);
            AddDateColumn("EntryDate", "Entry Date", 15, true, true, i++, DBNull.Value, false);
            AddQtyColumn("Qty", "Qty", 12, true, true, i++, true, true, 'y', false);
            AddQtyColumn("FreeQty", "Free Qty", 12, true, true, i++, true, true, 'y', false);
            AddAmountColumn("TotalAftDisc", "Amount", 12, true, true, i++, true, true, 'y', false);
        }
        #endregion

        /// <summary>
        /// Adds only the date range and the customer filter button, then sets ParamCount.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true, null, 0);
            AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 2, 1, "Customer", 100, 100, true, null, 0);
            ParamCount = 3;
        }
    }
}
