/*
 * Fetches a month-by-month profit dataset from a stored procedure, adds margin columns to it, and
 * declares the report's grid columns and input controls. blViewData passes the dates, two
 * deduction flags, a fixed report type and a series filter to the inherited blGetReportData, then
 * attaches two expression columns to the first result table. SetColumnList and SetParamList call
 * their base versions before adding their own entries.
 */
using GeneralClass;
using System;
using System.Data;
using static SystemClass.clsCommonData;
using SystemClass;
namespace BL.Reports
{
    internal class blMonthWiseProfit : blReports
    {
        #region Constructor
        public blMonthWiseProfit()
        {
            GetDataSP = "uspCustomerWiseProfit";
        }
        public blMonthWiseProfit(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCustomerWiseProfit";
        }


        #endregion Constructor

        /// <summary>
        /// Views the data.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="DeductRet">if set to <c>true</c> [deduct ret].</param>
        /// <param name="DeductCashDisc">if set to <c>true</c> [deduct cash disc].</param>
        /// <param name="SeriesFilter">The series filter.</param>
        /// <returns>DataSet.</returns>
        public DataSet blViewData(DateTime fromDate, DateTime toDate, bool DeductRet, bool DeductCashDisc, DataTable SeriesFilter)
        {
            DataSet ds = new DataSet();
            char RptType = 'M';
            // Names and values pair up by position, so both arrays must keep the same order and
            // length; RptType is fixed at 'M' and is not a method argument.
            ds = blGetReportData(new string[] { "fromDate", "ToDate", "DeductRet", "DeductCashDisc", "RptType","SeriesFilter" },
                new object[] { fromDate, toDate, DeductRet, DeductCashDisc, RptType, SeriesFilter });

            // Table 0 must exist and must hold ValRateAmount and CostValue, because setting an
            // Expression that names a missing column throws.
            ds.Tables[0].Columns.Add("PerMargin", typeof(decimal));
            ds.Tables[0].Columns.Add("RsMargin", typeof(decimal));

            // Margin as a percentage of ValRateAmount, forced to 0 when ValRateAmount is zero or
            // negative so no division happens; ValRateAmount 200 and CostValue 150 give
            // (200-150)/200*100 = 25.
            ds.Tables[0].Columns["PerMargin"].Expression = "iif(ValRateAmount > 0,(ValRateAmount-CostValue)/ValRateAmount*100,0)";
            // With the same figures RsMargin is 50, recomputed whenever either source value in the
            // row changes.
            ds.Tables[0].Columns["RsMargin"].Expression = "ValRateAmount-CostValue";

            return ds;
        }

        public override void SetColumnList(string ReportFlag)
        {
            int DisplayIndex = 0;
            base.SetColumnList(ReportFlag);
            // DisplayIndex rises by one per call, so call order is display order; PerMargin is the
            // only amount column here passing false for the two trailing flags.
            AddColumn("Year", "Year", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DBNull.Value, typeof(int), DisplayIndex++);
            AddStringColumn("Month", "Month", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
            AddAmountColumn("SaleValue", "Sale Value", AppUIList.User.Common.ucFilterList.ColumnSize.VerySmall, true, true, DisplayIndex++, true, true, 'y');
            AddAmountColumn("CostValue", "Cost Value", AppUIList.User.Common.ucFilterList.ColumnSize.VerySmall, true, true, DisplayIndex++, true, true, 'y');
            AddAmountColumn("ValRateAmount", "Val Rate Amount", AppUIList.User.Common.ucFilterList.ColumnSize.VerySmall, true, true, DisplayIndex++, true, true, 'y');
            AddAmountColumn("PerMargin", "% Margin", AppUIList.User.Common.ucFilterList.ColumnSize.VerySmall, true, true, DisplayIndex++, false, false, 'y');
            AddAmountColumn("RsMargin", "Margin", AppUIList.User.Common.ucFilterList.ColumnSize.VerySmall, true, true, DisplayIndex++, true, true, 'y');
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 100, true);
            AddParam("DeductRet", "checkbox", typeof(bool), "rtabHome", "rgb1", 2, 2, "Deduct Return", 125, 75, true);
            AddParam("DeductCashDisc", "checkbox", typeof(bool), "rtabHome", "rgb1", 3, 3, "Deduct Cash Disc", 125, 75, true);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 4, 4, "Series", 100, 100, true);
            // ParamCount is assigned directly rather than derived from the AddParam calls above,
            // so it needs revisiting when a parameter is added or removed.
            ParamCount = 5;
        }
    }
}
