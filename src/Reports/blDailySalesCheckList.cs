/*
 * Produces the daily sales check list as one DataSet of five tables, in order: invoice detail,
 * return detail, cancel detail, receipt detail and series-wise total. Each table comes from its
 * own stored procedure call with the same date, time, series and user filters. Later code reaches
 * the first two tables by index, so their order matters. SetColumnList builds the column set for
 * whichever tab is shown, reading a composite ReportFlag string, and SetParamList registers the
 * filter controls that supply blViewData's arguments.
 */
using System;
using System.Data;

using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    /// <summary>
    /// Check-list report that lists individual invoices, returns, cancellations and receipts for a
    /// period, plus totals per series.
    /// </summary>
    class blDailySalesCheckList : blReports
    {
        #region Constructors

        public blDailySalesCheckList() { }

        public blDailySalesCheckList(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes) { }

        #endregion

        #region Get Report Data

        /// <summary>
        /// Runs the invoice and return queries, blanking EntryDate on some of their rows, then
        /// always appends the cancel, receipt and series total tables whatever the check-box
        /// arguments are. Of the flags, DayWise chooses the procedures and RcptAccWise is sent to
        /// the receipt query.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, String FromTime, String ToTime,
                                  long SIStartNo, long SIEndNo, long SRStartNo, long SREndNo,
                                  DataTable SeriesFilter, char RtnPymtMode, char PymtMode, DataTable FilterUser,
                                  bool SeriesWise, bool DayWise,
                                  Boolean RcptWise, Boolean RcptAccWise)
        {
            // The empty DataSet created here is replaced by the one GetDataSet returns, and every
            // later table is added to that returned set.
            DataSet DsViewData = new DataSet();
            #region Invoice
            // DayWise only changes which invoice procedure runs; the parameter names and values
            // are identical in both branches.
            if (!DayWise)
            {
                String[] ParaName ={ "FromDate", "ToDate", "FromTime", "ToTime",
                                     "SIStartNo", "SIEndNo", "SRStartNo", "SREndNo",
                                     "SeriesFilter", "RtnPymtMode", "PymtMode", "UserFilter" };

                Object[] ParaValue ={ FromDate, ToDate, FromTime, ToTime,
                                      SIStartNo, SIEndNo, SRStartNo, SREndNo,
                                      SeriesFilter, RtnPymtMode, PymtMode, FilterUser };
                // Table 0 of the returned DataSet becomes the invoice detail table that the loop
                // below edits.
                DsViewData = SystemClass.GlobalConnection.GetDataSet("uspGetCheckListInvoiceDetail", ParaName, ParaValue, ConnectionString);
            }
            else
            {
                String[] ParaName ={ "FromDate", "ToDate", "FromTime", "ToTime",
                                     "SIStartNo", "SIEndNo", "SRStartNo", "SREndNo",
                                     "SeriesFilter", "RtnPymtMode", "PymtMode", "UserFilter" };

                Object[] ParaValue ={ FromDate, ToDate, FromTime, ToTime,
                                      SIStartNo, SIEndNo, SRStartNo, SREndNo,
                                      SeriesFilter, RtnPymtMode, PymtMode, FilterUser };
                DsViewData = SystemClass.GlobalConnection.GetDataSet("uspGetCheckListInvoiceDetailDayWise", ParaName, ParaValue, ConnectionString);
            }

            // Clears EntryDate on rows whose SeqID is 1, 2, 3, 5, 6, 7, 8 or 9. For example, a row
            // with SeqID 4 or 10 keeps its date, while one with SeqID 5 gets DBNull. The value is
            // converted again for each comparison.
            foreach (DataRow objRow in DsViewData.Tables[0].Rows)
            {
                if (BrironexConvert.ToInt64(objRow["SeqID"]) == 1 || BrironexConvert.ToInt64(objRow["SeqID"]) == 2 ||
                    BrironexConvert.ToInt64(objRow["SeqID"]) == 3 || BrironexConvert.ToInt64(objRow["SeqID"]) == 5 ||
                    BrironexConvert.ToInt64(objRow["SeqID"]) == 6 || BrironexConvert.ToInt64(objRow["SeqID"]) == 7 ||
                    BrironexConvert.ToInt64(objRow["SeqID"]) == 8 ||
                    BrironexConvert.ToInt64(objRow["SeqID"]) == 9)
                {
                    objRow["EntryDate"] = DBNull.Value;
                }
            }
            #endregion
            #region Return

            // As with invoices, DayWise only switches the return procedure. Return queries take
            // only the return number range, not the invoice range.
            if (!DayWise)
            {
                String[] ParaName ={ "FromDate", "ToDate", "FromTime", "ToTime",
                                     "SRStartNo", "SREndNo",
                                     "SeriesFilter", "PymtMode", "UserFilter" };

                // RtnPymtMode is sent under the name "PymtMode", so the return procedure receives
                // the return payment mode in that parameter and PymtMode itself is not sent.
                Object[] ParaValue ={ FromDate, ToDate, FromTime, ToTime,
                                      SRStartNo, SREndNo,
                                      SeriesFilter, RtnPymtMode, FilterUser };
                DataTable dtReturn = SystemClass.GlobalConnection.GetDataTable("uspGetCheckListReturnDetail", ParaName, ParaValue, ConnectionString);
                // The table is renamed before being added, so the DataSet holds it under
                // "ReturnDetail" whatever name the query result carried.
                dtReturn.TableName = "ReturnDetail";
                DsViewData.Tables.Add(dtReturn);
            }
            else
            {
                String[] ParaName ={ "FromDate", "ToDate", "FromTime", "ToTime",
                                     "SRStartNo", "SREndNo",
                                     "SeriesFilter", "PymtMode", "UserFilter" };

                Object[] ParaValue ={ FromDate, ToDate, FromTime, ToTime,
                                      SRStartNo, SREndNo,
                                      SeriesFilter, RtnPymtMode, FilterUser };
                DataTable dtReturn = SystemClass.GlobalConnection.GetDataTable("uspGetCheckListReturnDetailDayWise", ParaName, ParaValue, ConnectionString);
                dtReturn.TableName = "ReturnDetail";
                DsViewData.Tables.Add(dtReturn);
            }

            // Tables[1] is the return table only while the invoice call yields exactly one table;
            // otherwise this loop would edit a different table. Here just SeqID 1, 2 and 3 have
            // EntryDate cleared.
            foreach (DataRow objRow in DsViewData.Tables[1].Rows)
            {
                if (BrironexConvert.ToInt64(objRow["SeqID"]) == 1 || BrironexConvert.ToInt64(objRow["SeqID"]) == 2 || BrironexConvert.ToInt64(objRow["SeqID"]) == 3)
                {
                    objRow["EntryDate"] = DBNull.Value;
                }
            }
            #endregion
            #region Cancel

            {
                // The cancel, receipt and series-total blocks run unconditionally, each in its own
                // braces so ParaName and ParaValue can be declared again.
                String[] ParaName ={ "FromDate", "ToDate", "FromTime", "ToTime",
                                     "SIStartNo", "SIEndNo", "SRStartNo", "SREndNo",
                                     "SeriesFilter", "UserFilter" };

                Object[] ParaValue ={ FromDate , ToDate, FromTime, ToTime,
                                    SIStartNo, SIEndNo, SRStartNo, SREndNo,
                                    SeriesFilter, FilterUser };
                DataTable dtCancel = SystemClass.GlobalConnection.GetDataTable("uspGetCheckListCancelDetail", ParaName, ParaValue, ConnectionString);
                dtCancel.TableName = "CancelDetail";
                DsViewData.Tables.Add(dtCancel);
            }
            #endregion
            #region Receipt

            {
                String[] ParaName ={ "FromDate", "ToDate", "FromTime", "ToTime",
                                     "SeriesFilter", "RcptAcWise", "UserFilter" };

                // RcptAccWise is sent as "RcptAcWise". The receipt query uses no invoice or return
                // number ranges and no payment mode.
                Object[] ParaValue ={ FromDate , ToDate, FromTime, ToTime,
                                    SeriesFilter, RcptAccWise, FilterUser };
                DataTable dtReceipt = SystemClass.GlobalConnection.GetDataTable("uspGetCheckListReceiptDetail", ParaName, ParaValue, ConnectionString);
                dtReceipt.TableName = "ReceiptDetail";
                DsViewData.Tables.Add(dtReceipt);
            }
            #endregion

            #region Series Wise Total

            {
                // Uses the same filters as the cancel query, adding a fifth table named
                // "SeriesTotal" last.
                String[] ParaName ={ "FromDate", "ToDate", "FromTime", "ToTime",
                                     "SIStartNo", "SIEndNo", "SRStartNo", "SREndNo",
                                     "SeriesFilter", "UserFilter" };

                Object[] ParaValue ={ FromDate , ToDate, FromTime, ToTime,
                                    SIStartNo, SIEndNo, SRStartNo, SREndNo,
                                    SeriesFilter, FilterUser };
                DataTable dtSeriesTotal = SystemClass.GlobalConnection.GetDataTable("uspGetCheckListSeriesWiseTotal", ParaName, ParaValue, ConnectionString);
                dtSeriesTotal.TableName = "SeriesTotal";
                DsViewData.Tables.Add(dtSeriesTotal);
            }
            #endregion

            // Returns the DataSet with its tables in the order the blocks ran: invoice,
            // ReturnDetail, CancelDetail, ReceiptDetail, SeriesTotal.
            return DsViewData;
        }

        /// <summary>
        /// Builds the column list for one tab. TabName picks the column set, and ReportFlag carries
        /// three packed values. An unknown TabName leaves only the columns from base.SetColumnList.
        /// </summary>
        public override void SetColumnList(string ReportFlag, string TabName)
        {
            base.SetColumnList(ReportFlag);
            // ReportFlag must contain ":RptType:", or IndexOf returns -1 and Substring throws. For
            // "X:RptType:D:All:A" the three values are RptFlag "X", RptType "D" and DetailFlag
            // "A".
            string RptFlag = ReportFlag.Substring(0, ReportFlag.IndexOf(":RptType:"));

            // Takes the single character right after the 9-character marker ":RptType:".
            string RptType = ReportFlag.Substring(ReportFlag.IndexOf(":RptType:") + 9, 1);
            // Everything after the 5-character ":All:" marker. If the marker is absent, IndexOf
            // gives -1 and the substring starts at index 4 of ReportFlag instead.
            string DetailFlag = ReportFlag.Substring(ReportFlag.IndexOf(":All:") + 5);
            string CashFlag = "";
            // Only DetailFlag "A" keeps CashFlag "A"; any other value, for example "D", gives "C".
            // The flag decides between separate cash and credit columns and a single Amount
            // column.
            if (DetailFlag != "A")
            {
                CashFlag = "C";
            }
            else
            {
                CashFlag = "A";
            }
            #region Setting Columns In List

            int i = 0;
            // IsTotal is false on the invoice and return tabs and true on the cancel, receipt and
            // series tabs, and it is passed to both boolean slots of every amount column.
            Boolean IsTotal = (TabName == "tcpInvoiceDetail" || TabName == "tcpReturnDetail") ? false : true;
            #region Only in Inv, Rtn and Cancel Details

            // Column set shared by the invoice, return and cancel tabs. The positions of
            // InvoiceNo, the payment columns and the user columns vary by tab, as the conditions
            // below show.
            if (TabName == "tcpInvoiceDetail" || TabName == "tcpReturnDetail" || TabName == "tcpCancelDetail")
            {
                AddStringColumn("Transaction", "Transaction", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("TranNameID", "TranNameID", 30, false, false, i++, DBNull.Value, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, false);
                AddIDColumn("ID", "ID", 10, false, false, i++, false);
                // The cancel tab places InvoiceNo before the party columns, while the invoice and
                // return tabs add it after EntryDate.
                if (TabName == "tcpCancelDetail")
                {
                    AddStringColumn("InvoiceNo", "InvoiceNo", 10, true, true, i++, DBNull.Value, false);
                }
                AddStringColumn("Customer", "Party", 50, false, false, i++, DBNull.Value, false);
                // i is passed by reference, so the columns this call adds take the next positions
                // and later columns continue from the value it leaves.
                AddCustomerColumns(ref i, true, false, false);
                AddDateColumn("EntryDate", "EntryDate", 15, true, true, i++, 'x', false);
                if (TabName == "tcpInvoiceDetail" || TabName == "tcpReturnDetail")
                {
                    AddStringColumn("InvoiceNo", "InvoiceNo", 10, true, true, i++, DBNull.Value, false);
                }
                AddStringColumn("Time", "Time", 10, true, true, i++, DBNull.Value, false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("GrossAmt", "GrossAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("TotalAmt", "TotalAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("RoundOff", "RoundOff", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("TaxAmt", "TaxAmt", 12, false, false, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("AdjAmt", "AdjAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                // ThroughBankAmt appears on the invoice and cancel tabs but never on the return
                // tab.
                if (TabName != "tcpReturnDetail")
                {
                    AddAmountColumn("ThroughBankAmt", "ThroughBankAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                }
                if (TabName == "tcpInvoiceDetail")
                {
                    // On the invoice tab, CashFlag "A" gives separate CashAmt and CreditAmt
                    // columns, and "C" gives one Amount column instead. The return and cancel tabs
                    // always get CashAmt and CreditAmt in the else branch below.
                    if(CashFlag == "A")
                    {
                        AddAmountColumn("CashAmt", "CashAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                        AddAmountColumn("CreditAmt", "CreditAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    }
                    else if (CashFlag == "C")
                    {
                        AddAmountColumn("Amount", "Amount", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    }
                    // DetailFlag "D" or "A" adds the credit card detail column. With "D", CashFlag
                    // is "C", so the tab shows Amount plus this detail column.
                    if (DetailFlag == "D" || DetailFlag == "A")
                    {
                        AddMultiColumn("CreditCardDetail", "Credit Card Detail", 25, false, false, i++, false, false, false);
                    }
                }
                else
                {
                    AddAmountColumn("CashAmt", "CashAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("CreditAmt", "CreditAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                }
                // The cheque and credit card columns need CashFlag "A", so a cancel tab built with
                // any other DetailFlag omits them as well.
                if (TabName != "tcpReturnDetail" && CashFlag == "A")
                {
                    AddAmountColumn("ChequeAmt", "ChequeAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("CreditCardAmt", "CreditCardAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                }
                AddAmountColumn("TradeDisc", "TradeDisc", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("SchemeDisc", "SchemeDisc", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("LotDisc", "LotDisc", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("CashDisc", "CashDisc", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                if (TabName == "tcpInvoiceDetail")
                {
                    AddStringColumn("AdvRcptNo", "Advance Receipt No", 20, true, true, i++, DBNull.Value, false);
                    AddAmountColumn("AdvRcptAmt", "Advance Receipt Amt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                }
                // The cancel tab lists User before CreatedByUser, while the invoice and return
                // tabs put CreatedByUser first.
                if (TabName == "tcpCancelDetail")
                {
                    AddStringColumn("User", "UserName", 15, true, true, i++, DBNull.Value, false);                    
                    AddStringColumn("CreatedByUser", "Created By", 15, true, true, i++, DBNull.Value, false);
                }
                else if (TabName == "tcpInvoiceDetail" || TabName == "tcpReturnDetail")
                {
                    AddStringColumn("CreatedByUser", "Created By", 15, true, true, i++, DBNull.Value, false);
                    AddStringColumn("User", "UserName", 15, true, true, i++, DBNull.Value, false);
                }
                AddStringColumn("SalesPerson", "SalesPerson", 20, true, true, i++, DBNull.Value, false);
                AddStringColumn("Remark", "Remark", 20, true, true, i++, DBNull.Value, false);
                if (TabName == "tcpInvoiceDetail" || TabName == "tcpReturnDetail")
                {
                    // SeqID is added only for the two tabs whose rows blViewData blanks by SeqID.
                    AddColumn("SeqID", "SeqID", 10, false, false, DBNull.Value, typeof(int), i++, false, false, DBNull.Value, true);
                }
                // RptType "D" appends Series and EntryNo to the invoice and return tabs for the
                // drill-down report.
                if ((TabName == "tcpInvoiceDetail" || TabName == "tcpReturnDetail") && RptType == "D")//for drill down reprot
                {
                    AddStringColumn("Series", "Series", 10, false, false, i++, DBNull.Value, false);
                    AddColumn("EntryNo", "EntryNo", 10, false, false, DBNull.Value, typeof(long), i++, false, false, DBNull.Value, false);
                }
            }
            #endregion

            // Receipt tab: RptFlag "A" omits the Account and party columns and adds BalanceAmt.
            // Any other RptFlag shows the account and customer columns without a balance.
            if (TabName == "tcpRcptDetail")
            {
                if (RptFlag != "A")
                {
                    AddStringColumn("Account", "Account", 50, true, true, i++, DBNull.Value, false);
                    AddStringColumn("Customer", "Party", 50, false, false, i++, DBNull.Value, false);
                    AddCustomerColumns(ref i, true, false, false);
                    AddColumn("RcptNo", "Receipt No", 10, false, false, DBNull.Value, typeof(long), i++, false, false, DBNull.Value, false);
                    AddDateColumn("RcptDate", "Receipt Date", 15, false, false, i++, 'x', false);
                    AddAmountColumn("CashAmt", "CashAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("ChequeAmt", "ChequeAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("CreditCardAmt", "CreditCardAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("Rebate", "Rebate", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("Interest", "Interest", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);

                    AddStringColumn("CreditCardType", "CreditCardType", 50, false, false, i++, DBNull.Value, false);                    
                }
                else
                {
                    AddColumn("RcptNo", "Receipt No", 10, false, false, DBNull.Value, typeof(long), i++, false, false, DBNull.Value, false);
                    AddDateColumn("RcptDate", "Receipt Date", 15, false, false, i++, 'x', false);
                    AddAmountColumn("CashAmt", "CashAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("ChequeAmt", "ChequeAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("CreditCardAmt", "CreditCardAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("Rebate", "Rebate", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("Interest", "Interest", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                    AddAmountColumn("BalanceAmt", "BalanceAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);

                    AddStringColumn("CreditCardType", "CreditCardType", 50, false, false, i++, DBNull.Value, false);                    
                }
            }

            // Series total tab. Several field names contain spaces and differ from their captions;
            // for example, field "Cash Sale" has caption "Cash Sales".
            if (TabName == "tcpSeriesWiseTotal")
            {
                AddStringColumn("Series", "Series", 10, true, true, i++, DBNull.Value, false);
                AddStringColumn("TranName", "TranName", 30, true, true, i++, DBNull.Value, false);
                AddAmountColumn("Cash Sale", "Cash Sales", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("Credit Sale", "Credit Sales", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("Cheque Sale", "Cheque Sales", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("Credit Card Sale", "Credit Card Sales", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("Through Bank", "Through Bank", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddAmountColumn("Total Sales", "Total Sales", 12, true, true, i++, IsTotal, IsTotal, 'y', false);
                AddColumn("Total No Of Bills", "Total No Of Bills", 10, true, true, DBNull.Value, typeof(int), i++, false, false, DBNull.Value, false);
            }
            #endregion
        }

        /// <summary>
        /// Registers the check-list filters after the base parameters. Control names such as
        /// InvFrom and PymntMode differ from the stored-procedure names used in blViewData.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, DateTime.Now, 0);
            // The from and to times are strings with defaults "00.00" and "23.99", and these
            // strings are what blViewData receives as FromTime and ToTime.
            AddParam("FromTime", "TimePicker", typeof(string), "rtabHome", "rgb1", 2, 2, "From", 50, 50, true, "00.00", 0);
            AddParam("ToTime", "TimePicker", typeof(string), "rtabHome", "rgb1", 3, 3, "To", 50, 50, true, "23.99", 0);


            // The invoice number range defaults to 1 through 1000, grouped with the payment mode
            // under "rgb2".
            AddParam("InvFrom", "IntTextBox", typeof(long), "rtabHome", "rgb2", 4, 4, "From", 80, 50, true, 1, 0);
            AddParam("InvTo", "IntTextBox", typeof(long), "rtabHome", "rgb2", 5, 5, "To", 80, 50, true, 1000, 0);
            // Payment mode is a char with default 'A'.
            AddParam("PymntMode", "cboInvoicePymnt", typeof(char), "rtabHome", "rgb2", 6, 10, "Payment Mode", 80, 100, true, 'A', 0);

            // The return number range also defaults to 1 through 1000, in its own group "rgb5".
            AddParam("RtnFrom", "IntTextBox", typeof(long), "rtabHome", "rgb5", 11, 6, "From", 30, 50, true, 1, 0);
            AddParam("RtnTo", "IntTextBox", typeof(long), "rtabHome", "rgb5", 12, 7, "To", 30, 50, true, 1000, 0);

            // The four check boxes in "rgb3" all default to true.
            AddParam("SeriesWise", "checkbox", typeof(bool), "rtabHome", "rgb3", 7, 12, "Series Wise", 85, 10, true, true, 0);
            AddParam("DayWise", "checkbox", typeof(bool), "rtabHome", "rgb3", 8, 13, "Day Wise", 85, 10, true, true, 0);
            AddParam("ReceiptDtl", "checkbox", typeof(bool), "rtabHome", "rgb3", 9, 14, "Receipt Detail", 85, 10, true, true, 0);
            AddParam("AccountWise", "checkbox", typeof(bool), "rtabHome", "rgb3", 10, 15, "Account Wise", 85, 10, true, true, 0);

            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb6", 13, 8, "Series", 75, 75, true, null, 0);
            AddParam("User", "btnUserFilter", typeof(string), "rtabHome", "rgb6", 14, 11, "User", 75, 75, true, null, 0);

            // Assigned after the AddParam calls, so it replaces any count left by
            // base.SetParamList.
            ParamCount = 16;
        }

        #endregion
    }
}
