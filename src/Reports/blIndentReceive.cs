/*
 * Retrieves indent-receive rows for the logged-in user through uspIndentReceiveGet, which both
 * constructors assign to GetDataSP before any data call. blViewData sends only the user ID through
 * base.blGetReportData. SetColumnList registers the grid columns in index order after the base
 * columns, and SetParamList leaves the report with no filter parameters.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;


namespace BL.Reports
{
    class blIndentReceive : blReports
    {
        #region Declaration
        #endregion

        #region Constructor
        public blIndentReceive()
        {
            GetDataSP = "uspIndentReceiveGet";
        }

        public blIndentReceive(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspIndentReceiveGet";
        }
        #endregion

        #region Methods
        public DataSet blViewData()
        {
            // The user ID from objSystemDef is the only value sent, so the rows depend on who is
            // logged in; no date, location or series filter is passed.
            string[] ParaList = { "FKUserID" };
            object[] ValueList = { objSystemDef.UserID };
            return base.blGetReportData(ParaList, ValueList);
        }
        #endregion

        #region SetColumnList
        public override void SetColumnList(string ReportFlag)
        {
            int i = 0;
            base.SetColumnList(ReportFlag);

            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, false);
            AddIDColumn("PKTIID", "PKTIID", 10, false, false, i++, false);
            AddColumn("IsReceived", "IsReceived", 18, true, true, DBNull.Value, typeof(bool), i++, false, false);
            AddStringColumn("EntryNo", "EntryNo", 18, true, true, i++, false);
            AddDateColumn("Date", "Date", 10, true, true, i++, false);
            AddStringColumn("StockLocation", "StockLocation", 18, true, true, i++, false);
            AddAmountColumn("GrossAmt", "Amount", 18, true, true, i++, false, false);
            AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, i++, false);
            AddStringColumn("UserName", "UserName", 10, false, true, i++, false);
            AddDateColumn("DATE_MODIFIED", "DATE_MODIFIED", 10, false, false, i++, false);
            AddColumn("PRINT_COUNT", "PRINT_COUNT", 10, false, false, DBNull.Value, typeof(int), i++, false, false);
        }
        #endregion SetColumnList

        #region SetParamList
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // Resetting ParamCount to 0 after the base call means the report declares no parameter
            // inputs, whatever the base method set.
            base.ParamCount = 0;
        }
        #endregion SetParamList

    }
}
