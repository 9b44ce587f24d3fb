/*
 * Builds a date-wise profit report on top of the shared report base class. Both constructors point
 * the base at the same stored procedure. blViewData runs it and adds computed margin columns,
 * while SetColumnList and SetParamList describe the grid columns and the input controls that feed
 * blViewData's arguments.
 */
using System;
using static SystemClass.SystemDef;
using SystemClass;
using static SystemClass.ErrorDef;
using System.Data;

namespace BL.Reports
{
    class blDateWiseProfit : blReports
    {
        public blDateWiseProfit()
        {
            GetDataSP = "uspCustomerWiseProfit";
        }
        public blDateWiseProfit(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCustomerWiseProfit";
        }

        public DataSet blViewData(DateTime fromDate, DateTime toDate, bool DeductRet, bool DeductCashDisc, char ReportType, DataTable SeriesFilter)
        {
            DataSet tempdata = new DataSet();
            // The ReportType argument is overwritten, so the procedure always receives 'D'
            // whatever the caller passes.
            ReportType = 'D';
            // Names pair with tval values by position, so both arrays must keep the same order.
            string[] tparameters = { "fromDate", "ToDate", "DeductRet", "DeductCashDisc", "RptType", "SeriesFilter" };
            object[] tval = { fromDate, toDate, DeductRet, DeductCashDisc, ReportType, SeriesFilter };
            tempdata = blGetReportData(tparameters, tval);

            // Margin columns are added only when the result has ValRateAmount; otherwise the first
            // table is returned unchanged.
            if (tempdata.Tables[0].Columns.Contains("ValRateAmount"))
            {
                tempdata.Tables[0].Columns.Add("PerMargin", typeof(decimal));
                tempdata.Tables[0].Columns.Add("RsMargin", typeof(decimal));

                // Example: ValRateAmount 200 and CostValue 150 give (200-150)/200*100 = 25. A zero
                // or negative ValRateAmount yields 0, avoiding division by zero.
                tempdata.Tables[0].Columns["PerMargin"].Expression = "iif(ValRateAmount > 0,(ValRateAmount-CostValue)/ValRateAmount*100,0)";
                tempdata.Tables[0].Columns["RsMargin"].Expression = "ValRateAmount-CostValue";
            }

            return tempdata;
        }
        public override void SetColumnList(string ReportFlag)
        {
            // The post-increment gives the eight columns positions 0 to 7 in the order they are
            // added.
            int vC = 0;
            base.SetColumnList(ReportFlag);
            #region ColumnList
            AddDateColumn("EntryDate", "Date", 15, true, true, vC++);
            AddColumn("Year", "Year", 15, false, false, System.DBNull.Value, typeof(int), vC++);
            AddStringColumn("Month", "Month", 15, false, false, vC++);
            AddAmountColumn("SaleValue", "Sale Value", 18, true, true, vC++);
            AddAmountColumn("CostValue", "Cost Value", 18, true, true, vC++);
            AddAmountColumn("ValRateAmount", "Val Rate Amount", 18, true, true, vC++);
            AddAmountColumn("PerMargin", "% Margin", 18, true, true, vC++, false, false);
            AddAmountColumn("RsMargin", "Margin", 18, true, true, vC++);
            #endregion
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            #region Params
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 100);
            AddParam("DeductRet", "checkbox", typeof(bool), "rtabHome", "rgb1", 2, 2, "Deduct Return", 125);
            AddParam("DeductCashDisc", "checkbox", typeof(bool), "rtabHome", "rgb1", 3, 3, "Deduct Cash Disc", 125);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 5, 5, "Series", 100, 100);
            ParamCount = 6;
            #endregion
        }
    }
}
