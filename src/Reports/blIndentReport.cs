/*
 * Runs the indent report through the uspIndentReport stored procedure. blViewData passes the date
 * range and the pending-only flag to the inherited blGetReportData. SetColumnList defines the
 * result grid after the base columns, and SetParamList adds a date range and a check box after the
 * base parameters.
 */
using System;
using System.Data;
using SystemClass;
using Microsoft.Data.SqlClient;

namespace BL.Reports
{
    class blIndentReport : blReports
    {
        public blIndentReport() : base()
        {
            GetDataSP = "uspIndentReport";
        }

        public blIndentReport(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspIndentReport";
        }

        /// <summary>
        /// ToDate is passed as given, time part included, with no adjustment. The three names pair
        /// with the three values by position.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, bool PendingOnly)
        {
            string[] ParaName = { "FromDate", "ToDate", "PendingOnly" };
            object[] ParaValue = { FromDate, ToDate, PendingOnly };

            return blGetReportData(ParaName, ParaValue);
        }

        public override void SetColumnList(string ReportFlag)
        {
            int intCounter = 0;
            base.SetColumnList(ReportFlag);            
            // The two ID columns take positions 0 and 1. They pass false for the two flags after
            // the width, where every other column here passes true.
            AddIDColumn("FKSeriesID", "FKSeriesID", 15, false, false, intCounter++);
            AddIDColumn("ID", "ID", 15, false, false, intCounter++);
            AddStringColumn("Series", "Series", 15, true, true, intCounter++, 'x');
            AddDateColumn("EntryDate", "EntryDate", 15, true, true, intCounter++, DBNull.Value);
            AddStringColumn("IssuedFrom", "IssuedFrom", 20, true, true, intCounter++, DBNull.Value);
            AddStringColumn("IssuedTo", "IssuedTo", 20, true, true, intCounter++, DBNull.Value);
            AddAmountColumn("GrossAmt", "GrossAmt", 20, true, true, intCounter++, true, true, 'y');
            AddColumn("DraftMode", "DraftMode", 20, true, true, DBNull.Value, typeof(bool), intCounter++);
            AddColumn("IsReceived", "IsReceived", 20, true, true, DBNull.Value, typeof(bool), intCounter++);

        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // DateRange takes 1 and 0 for its two numeric slots with no group. PendingOnly
            // defaults to false, matching the bool that blViewData forwards under the same name.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "DateRange", 100, 100, true, null);
            AddParam("PendingOnly", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 2, "Show Pending Only", 150, 50, true, false);

            ParamCount = 3;
        }
    }
}
