/*
 * Produces an invoice-wise profit report from uspCustomerWiseProfit and adds two computed margin
 * columns. Both constructors set GetDataSP to that procedure. blViewData always sends report type
 * 'I' and then attaches Expression columns to the first returned table, so the margins are worked
 * out per row from that row's values. SetColumnList and SetParamList define the grid and the
 * filter controls.
 */
using JioBillingPos.POCO;
using JioMoneyDLL;
using System;
using System.Data;


namespace BL.Reports
{
    class blInvoiceWiseProfit : blReports
    { public blInvoiceWiseProfit()
        {
            GetDataSP = "uspCustomerWiseProfit";
        }
        public blInvoiceWiseProfit(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCustomerWiseProfit";
        }
        public DataSet blViewData(DateTime fromDate, DateTime toDate, bool DeductRet, bool DeductCashDisc, char ReportType,DataTable SeriesFilter, bool DeductRedeemPoints)
        {
            DataSet ds = new DataSet();
            // The caller's ReportType is overwritten, so the procedure always receives 'I'.
            ReportType = 'I';
            string[] ParameterList = new string[] { "fromDate", "ToDate", "DeductRet", "DeductCashDisc", "RptType", "SeriesFilter", "DeductRedeemPoints" };
            object[] ValueList = new object[] { fromDate, toDate, DeductRet, DeductCashDisc, ReportType, SeriesFilter, DeductRedeemPoints };
            ds = blGetReportData(ParameterList, ValueList);
            // The margin columns are added after the data is loaded and are filled by expressions,
            // not by the procedure.
            ds.Tables[0].Columns.Add("PerMargin", typeof(decimal));
            ds.Tables[0].Columns.Add("RsMargin", typeof(decimal));
            // iif returns 0 when ValRateAmount is zero or negative, which avoids division by zero.
            // With ValRateAmount 200 and CostValue 150, PerMargin is 25 and RsMargin is 50.
            // Setting these expressions requires both source columns in Tables[0].
            ds.Tables[0].Columns["PerMargin"].Expression = "iif(ValRateAmount > 0,(ValRateAmount-CostValue)/ValRateAmount*100,0)";
            ds.Tables[0].Columns["RsMargin"].Expression = "ValRateAmount-CostValue";
            return ds;
        }
        public override void SetColumnList(string ReportFlag)
        {

            int Cnt = 0;
            base.SetColumnList(ReportFlag);
            AddDateColumn("EntryDate", "Date", 15, true, true, Cnt++, DBNull.Value, true);
            AddStringColumn("TranName", "Tran Name", 20, false, false, Cnt++, 'x');
            AddIDColumn("FKSeriesID", "FKSeriesID", 100, false, false, Cnt++);
            AddIDColumn("ID", "ID", 10, false, false, Cnt++);
            AddStringColumn("InvoiceNo", "Invoice No", 15, true, true, Cnt++, DBNull.Value, false);
            AddStringColumn("EntryTime", "Time", 15, true, true, Cnt++, DBNull.Value, true);
            AddAmountColumn("SaleValue", "Sale Value", 18, true, true, Cnt++, true, true, 'y');
            AddAmountColumn("CostValue", "Cost Value", 18, true, true, Cnt++, true, true, 'y');
            AddAmountColumn("ValRateAmount", "Val Rate Amount", 18, true, true, Cnt++, true, true, 'y');
            AddAmountColumn("PerMargin", "% Margin", 18, true, true, Cnt++, false, false, 'y');
            AddAmountColumn("RsMargin", "Margin", 18, true, true, Cnt++, true, true, 'y');
            AddAmountColumn("NetAmt", "Invoice Value", 18, false, true, Cnt++, true, true, 'y');

        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The checkbox, series and redeem-point controls share rtabHome with the date range;
            // ParamCount is then set to 7.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 100);
            AddParam("DeductRet", "checkbox", typeof(bool), "rtabHome", "rgb1", 2, 2, "Deduct Return", 125, 75);
            AddParam("DeductCashDisc", "checkbox", typeof(bool), "rtabHome", "rgb1", 3, 3, "Deduct Cash Disc", 125, 75);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 5, 5, "Series", 100, 100);
            AddParam("DeductRedeemPoint", "checkbox", typeof(bool), "rtabHome", "rgb1", 4, 6, "Deduct Redeem Points", 125, 75);

            ParamCount = 7;
        }
    }
}
