/*
 * Fetches the form stock position for a date range, with one row per form name and integer columns
 * for opening balance, received, total issued and closing balance. blViewData sends only FromDate
 * and ToDate to the fixed procedure name that both constructors set.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    class blFormStockPositionGet : blReports
    {
        public blFormStockPositionGet()
        {
            GetDataSP = "uspFormStockPositionGet";
        }
        public blFormStockPositionGet(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef,objReturnTypes)
        {
            GetDataSP = "uspFormStockPositionGet";
        }

        public DataSet blViewData(DateTime FromDate,DateTime ToDate)
        {
            // The two names pair with the two values by position.
            string[] colName = {"FromDate", "ToDate"};
            object[] values = {FromDate,ToDate};
                              
            return blGetReportData(colName, values);
        }

        public override void SetColumnList(string ReportFlag)
        {

            int pColPos = 0;

            base.SetColumnList(ReportFlag);
            AddStringColumn("Form Name", "Form Name", 20, true, true, pColPos++);
            // The four balance columns are all registered as int.
            AddColumn("Opening Balance", "Opening Balance", 20, true, true, DBNull.Value,typeof(int), pColPos++,false,false,DBNull.Value,false);
            AddColumn("Received", "Received", 20, true, true, DBNull.Value,typeof(int), pColPos++, false, false, DBNull.Value, false);
            AddColumn("Total Issued", "Total Issued", 20, true, true,DBNull.Value,typeof(int), pColPos++, false, false, DBNull.Value, false);
            AddColumn("Closing Balance", "Closing Balance", 20, true, true, DBNull.Value,typeof(int), pColPos++, false, false, DBNull.Value, false);
            
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 100, true);
            ParamCount = 2;

        }
    }
}
