/*
 * Builds the daily sales or purchase summary report on top of the blReports base class. blViewData
 * picks the sales or purchase stored procedure from the transaction type and passes the date
 * range, invoice and return number ranges, series and user filters to blGetReportData.
 * SetColumnList defines the grid columns for the "S" or "P" layout, and SetParamList registers the
 * filter controls whose values feed blViewData. Column positions come from a running counter, so
 * the order of the Add calls is the display order.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    /// <summary>
    /// Report class for daily totals per entry date, optionally split by series, with separate
    /// sales and purchase column layouts.
    /// </summary>
    class blDailyReport : blReports
    {
        public blDailyReport() { }

        /// <summary>
        /// Hands the connection string and the shared system and return-type objects to blReports
        /// unchanged; this class adds no state of its own.
        /// </summary>
        public blDailyReport(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes) { }

        #region Get Report Data

        /// <summary>
        /// Returns the report DataSet produced by blGetReportData. The name and value arrays below
        /// are passed as parallel arrays, so each name must sit at the same index as its value.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, Boolean SeriesWiseTotal, DataTable SeriesFilter, char TranType, long SIStartNo, long SIEndNo, long SRStartNo, long SREndNo, DataTable FilterUser)
        {
            // Only 'S' selects the sales procedure; any other character, including 'P' or a blank,
            // falls through to the purchase procedure. GetDataSP is an inherited field, so each
            // call overwrites the value set by the previous one.
            if (TranType == 'S') { GetDataSP = "uspDailySalesReport"; }
            else { GetDataSP = "uspDailyPurchaseReport"; }

            // Some parameter names differ from the argument names: SeriesWiseTotal is sent as
            // "SeriesWise" and FilterUser as "UserFilter". Renaming an entry here changes the
            // parameter name sent with the call, not the C# argument.
            String[] ParaName ={ "FromDate", "ToDate", "SeriesFilter", "SeriesWise",
                                  "SIStartNo", "SIEndNo", "SRStartNo", "SREndNo", 
                                  "UserFilter" };

            // SeriesFilter and FilterUser are whole DataTables sent as single parameter values.
            // The four long values bound the sales invoice (SI) and sales return (SR) number
            // ranges in the order start, end.
            object[] ParaValue ={ FromDate, ToDate, SeriesFilter, SeriesWiseTotal, 
                                   SIStartNo, SIEndNo, SRStartNo, SREndNo, 
                                   FilterUser };
            return blGetReportData(ParaName, ParaValue);
        }

        /// <summary>
        /// Defines the grid columns for the "S" or "P" flag. Any other flag adds nothing and does
        /// not even call the base method, because both base calls sit inside the branches.
        /// </summary>
        public override void SetColumnList(string ColumnFlag)
        {
            // Running display position shared by every Add call in the chosen branch. For example,
            // EntryDate gets 0, Series 1, CashSales 2, and so on, so inserting a call shifts every
            // later column by one.
            int i = 0;
            if (ColumnFlag == "S")
            {
                // The base list is set up before this class appends its own columns, so Find below
                // searches the list after EntryDate has been added to it.
                base.SetColumnList(ColumnFlag);
                AddDateColumn("EntryDate", "Entry Date", 15, true, true, i++, DBNull.Value, false);
                General.ColumnStr objColumn = null;
                // Looks up the just-added EntryDate column by FieldName. Only the sales layout
                // marks it mandatory, and the null check leaves the list unchanged if no such
                // column exists.
                objColumn = (this.ColumnList.Find(delegate (General.ColumnStr X) { return X.FieldName == "EntryDate"; }));
                if (objColumn != null) objColumn.IsMandatory = true;

                AddStringColumn("Series", "Series", 15, true, true, i++, DBNull.Value, false);
                // The amount columns come in gross, return and net triples per payment mode and
                // discount type. The 28 calls on these lines take positions 2 through 29.
                AddAmountColumn("CashSales", "Cash Sales", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashSalesRet", "Cash Sales Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashSalesNet", "Cash Sales Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditSales", "Credit Sales", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditSalesRet", "Credit Sales Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditSalesNet", "Credit Sales Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("ChequeSales", "Cheque Sales", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("ChequeSalesRet", "Cheque Sales Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("ChequeSalesNet", "Cheque Sales Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditCardSales", "Credit Card Sales", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditCardSalesRet", "Credit Card SalesRet", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditCardSalesNet", "Credit Card Sales Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("NetSales", "Net Sales", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TradeDisc", "Trade Disc", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TradeDiscRet", "Trade Disc Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TradeDiscNet", "Trade Disc Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("SchemeDisc", "Scheme Disc", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("SchemeDiscRet", "Scheme Disc Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("SchemeDiscNet", "Scheme Disc Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("LotDisc", "Lot Disc", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("LotDiscRet", "Lot Disc Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("LotDiscNet", "Lot Disc Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashDisc", "Cash Disc", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashDiscRet", "Cash Disc Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashDiscNet", "Cash Disc Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TaxAmtRet", "TaxAmtRet", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TaxAmtNet", "TaxAmtNet", 18, true, true, i++, true, true, 'y', false);
                // Added with both of its flags true in the sales layout. The purchase layout
                // passes false for both, so the two layouts differ here and not only in captions
                // and widths.
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, true, true, i++, false);
                AddColumn("NoOfBills", "NoOfBills", 12, true, true, DBNull.Value, typeof(int), i++, true, true, DBNull.Value, false);
                AddColumn("NoOfReturns", "NoOfReturns", 12, true, true, DBNull.Value, typeof(int), i++, true, true, DBNull.Value, false);
                // The last column in each branch, at position 33 after 34 calls counted from 0.
                AddStringColumn("MonthYear", "Month", 25, true, true, i++, DBNull.Value, false);
            }
            else if (ColumnFlag == "P")
            {
                // The purchase layout mirrors the sales layout one for one with purchase field
                // names, fuller captions and narrower date and series widths. EntryDate is not
                // marked mandatory here.
                base.SetColumnList(ColumnFlag);
                AddDateColumn("EntryDate", "Entry Date", 12, true, true, i++, DBNull.Value, false);
                AddStringColumn("Series", "Series", 10, true, true, i++, DBNull.Value, false);
                AddAmountColumn("CashPurchase", "Cash Purchase", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashPurchaseRet", "Cash Purchase Return", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashPurchaseNet", "Cash Purchase Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditPurchase", "Credit Purchase", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditPurchaseRet", "Credit Purchase Return", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditPurchaseNet", "Credit Purchase Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("ChequePurchase", "Cheque Purchase", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("ChequePurchaseRet", "Cheque Purchase Return", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("ChequePurchaseNet", "Cheque Purchase Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditCardPurchase", "Credit Card Purchase", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditCardPurchaseRet", "Credit Card Purchase Return", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CreditCardPurchaseNet", "Credit Card Purchase Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("NetPurchase", "Net Purchase", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TradeDisc", "Trade Discount", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TradeDiscRet", "Trade Discount Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TradeDiscNet", "Trade Discount Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("SchemeDisc", "Scheme Discount", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("SchemeDiscRet", "Scheme Discount Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("SchemeDiscNet", "Scheme Discount Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("LotDisc", "Lot Discount", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("LotDiscRet", "Lot Discount Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("LotDiscNet", "Lot Discount Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashDisc", "Cash Discount", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashDiscRet", "Cash Discount Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashDiscNet", "Cash Discount Net", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TaxAmt", "Tax Amount", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TaxAmtRet", "Tax Amount Ret", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("TaxAmtNet", "Tax Amount Net", 18, true, true, i++, true, true, 'y', false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, false);
                AddColumn("NoOfBills", "No Of Bills", 15, true, true, DBNull.Value, typeof(int), i++, true, true, DBNull.Value, false);
                AddColumn("NoOfReturns", "No Of Returns", 15, true, true, DBNull.Value, typeof(int), i++, true, true, DBNull.Value, false);
                AddStringColumn("MonthYear", "Month", 25, true, true, i++, DBNull.Value, false);
            }
        }

        /// <summary>
        /// Registers the report's filter controls after the base parameters. The names here, such
        /// as InvFrom and RtnFrom, are control identifiers and do not match the stored-procedure
        /// parameter names used in blViewData.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // Date range control with no group name, defaulting to the current moment when the
            // list is built.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, DateTime.Now, 0);

            // The invoice number range pair shares group "rgb3", and both bounds default to 0.
            AddParam("InvFrom", "IntTextBox", typeof(long), "rtabHome", "rgb3", 2, 4, "From", 50, 50, true, 0, 0);
            AddParam("InvTo", "IntTextBox", typeof(long), "rtabHome", "rgb3", 3, 5, "To", 50, 50, true, 0, 0);

            // The return number range pair is grouped separately under "rgb5", and both bounds
            // also default to 0.
            AddParam("RtnFrom", "IntTextBox", typeof(long), "rtabHome", "rgb5", 4, 6, "From", 50, 50, true, 0, 0);
            AddParam("RtnTo", "IntTextBox", typeof(long), "rtabHome", "rgb5", 5, 7, "To", 50, 50, true, 0, 0);

            // Check box that defaults to true and feeds the SeriesWiseTotal argument of
            // blViewData.
            AddParam("SeriesWiseTotal", "CheckBox", typeof(bool), "rtabHome", "rgb1", 6, 2, "Series Wise Total", 125, 0, true, true, 0);

            // The series and user filters share group "rgb2" and have a null default, so no filter
            // table exists until one is chosen.
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 7, 3, "Series", 0, 100, true, null, 0);
            AddParam("User", "btnUserFilter", typeof(string), "rtabHome", "rgb2", 8, 8, "User", 0, 100, true, null, 0);

            // Assigned after all AddParam calls, so it replaces any count set by
            // base.SetParamList.
            ParamCount = 9;
        }

        #endregion
    }
}
