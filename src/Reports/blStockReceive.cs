/*
 * Fetches rows from uspLocationReceiveGet for the current user and describes the grid columns for
 * them, with no user-entered parameters. blViewData sends only objSystemDef.UserID as FKUserID, so
 * the result depends on the user carried by the SystemDef that the base class holds.
 */
using BL;
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    class blStockReceive : blReports
    {
        public blStockReceive()
        {
            GetDataSP = "uspLocationReceiveGet";
        }
        public blStockReceive(string ConnectionString, SystemClass.SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspLocationReceiveGet";
        }

        /// <summary>
        /// The trailing commas in both arrays are allowed by C# and leave each array with exactly
        /// one element.
        /// </summary>
        public DataSet blViewData()
        {
            string[] ParmName = { "FKUserID", };
            object[] param = { objSystemDef.UserID, };

            return blGetReportData(ParmName, param);
        }

        public override void SetColumnList(string ReportFlag)
        {
            // Ord is set before base.SetColumnList runs, but it counts only this class's columns,
            // starting with FKSeriesID at 0 and ending with Remarks.
            int Ord = 0;
            base.SetColumnList(ReportFlag);

            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, Ord++, false);
            AddIDColumn("PKInvID", "PKInvID", 10, false, false, Ord++, false);
            AddColumn("IsReceived", "IsReceived", 18, true, true, System.DBNull.Value, typeof(Boolean), Ord++, false, false, System.DBNull.Value, false);
            AddStringColumn("EntryNo", "EntryNo", 18, true, true, Ord++, 'x');
            AddDateColumn("Date", "Date", 18, true, true, Ord++);
			AddAmountColumn("GrossAmt", "Amount", 18, true, true, Ord++);

			AddIDColumn("ToLocationID", "ToLocationID", 10, false, false, Ord++, false);
            AddIDColumn("TempLocationID", "TempLocationID", 10, false, false, Ord++, false);

            AddStringColumn("StockLocation", "StockLocation", 18, true, true, Ord++);

            AddStringColumn("UserName", "UserName", 18, false, false, Ord++);
            AddStringColumn("CreatedBy", "CreatedBy", 18, false, false, Ord++);
            AddDateColumn("DATE_MODIFIED", "DATE_MODIFIED", 15, false, false, Ord++);
            AddColumn("PRINT_COUNT", "PRINT_COUNT", 10, false, false, System.DBNull.Value, typeof(int), Ord++, false, false, System.DBNull.Value, false);
            AddStringColumn("Remarks", "Remarks", 100, true,true, Ord++);
        }

        /// <summary>
        /// No parameters are added after the base list, and ParamCount 0 records that none come
        /// from the user; the user filter comes from objSystemDef instead.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            ParamCount = 0;
        }

    }
}
