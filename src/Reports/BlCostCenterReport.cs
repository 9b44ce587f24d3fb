/*
 * Builds a cost-centre balance report. blViewData sends only FromDate and ToDate to the procedure
 * and returns its result unchanged, so ParamCount is 2. SetColumnList declares a Particulars
 * column, Credit, Debit and Total amounts, and an int Level column. SetParamList adds a single
 * date-range control on "rtabHome".
 */
using System;
using System.Data;
using SystemClass; using static SystemClass.General;  using static SystemClass.Common;


namespace BL.Reports
{

    internal class blCostCenterReport : blReports 
    {
        public blCostCenterReport()
        {
            GetDataSP = "uspGetCostCenterWithBal";
        }

        public blCostCenterReport(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetCostCenterWithBal";
        }
        public DataSet blViewData(DateTime  FromDate,DateTime ToDate)
        {
            var Params = new[] { "FromDate", "ToDate" };
            var Vals = new object[] { FromDate, ToDate };

            return blGetReportData(Params, Vals);
        }

        public override void SetColumnList(string ReportFlag)
        {
            int NxtColPos = 0;

            base.SetColumnList(ReportFlag);

            AddStringColumn("Particulars", "Particulars", 30, true, true, NxtColPos++, DBNull.Value);
            AddAmountColumn("Credit", "Credit", 18, true, true, NxtColPos++, true, true, 'y');
            AddAmountColumn("Debit", "Debit", 18, true, true, NxtColPos++, true, true, 'y');
            AddAmountColumn("Total", "Total", 18, true, true, NxtColPos++, true, true, 'y');

            AddColumn("Level", "Level", 20, false, false, DBNull.Value,  typeof(int), NxtColPos++);
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // DateTime.Now is read each time SetParamList runs, not once when the object is
            // created.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "",  1,0, "Date Range",100,100,true,DateTime.Now);
            
            ParamCount = 2;
        }
       
    }
}
