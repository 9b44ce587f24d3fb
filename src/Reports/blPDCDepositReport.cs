/*
 * Builds a post-dated cheque deposit report. Both constructors point GetDataSP at
 * uspPDCDepositGetAll. blViewData passes the date range, the pending-only flag and the user's
 * location to blGetReportData. The column and parameter overrides lay out the grid and panel after
 * the base setup.
 */
using System;
using System.Data;
using SystemClass;
using BrironexDataControls;

namespace BL.Reports
{
    class blPDCDepositReport : blReports
    {
        public blPDCDepositReport()
        {
            GetDataSP = "uspPDCDepositGetAll";
        }

        public blPDCDepositReport(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspPDCDepositGetAll";
        }

        /// <summary>
        /// FromDate is typed object rather than DateTime, so whatever the caller passes goes into
        /// argVal as it is. The location filter is not a caller argument; it always comes from
        /// objSystemDef.UserLocationID.
        /// </summary>
        public DataSet blViewData(Object FromDate, DateTime ToDate, bool ShowOnlyPending)
        {
            string[] args = { "FromDate", "ToDate", "ShowOnlyPending", "LocationFilter" };
            object[] argVal = { FromDate, ToDate, ShowOnlyPending, objSystemDef.UserLocationID };
            return blGetReportData(args, argVal);
        }

        public override void SetColumnList(string ReportFlag)
        {
            int iCols = 0;

            base.SetColumnList(ReportFlag);
            AddIDColumn("FKSeriesID", "FKSeriesID", 15, false, false, iCols++, false);
            AddIDColumn("FKID", "FKID", 15, false, false, iCols++, false);
            AddIDColumn("FKAccountID", "FKAccountID", 15, false, false, iCols++, false);
            AddStringColumn("Account", "Account", 18, true, true, iCols++, DBNull.Value, false);
            AddStringColumn("ChequeNo", "ChequeNo", 15, true, true, iCols++, DBNull.Value, false);
            AddDateColumn("ChequeDate", "ChequeDate", 15, true, true, iCols++, DBNull.Value, false);
            AddAmountColumn("ChequeAmt", "ChequeAmt", 18, true, true, iCols++, false, false, 'y', false);
            AddIDColumn("FKBankChequeID", "FKBankChequeID", 15, false, false, iCols++, false);
            AddIDColumn("FKChequeDepositID", "FKChequeDepositID", 15, false, false, iCols++, false);
            AddStringColumn("Bank", "Bank", 18, true, true, iCols++, DBNull.Value, false);

            // The Deposit column exists only when ReportFlag is "P", so Returned's position
            // depends on the flag. With "P", Deposit is 10 and Returned 11; with any other flag,
            // Returned is 10.
            if (ReportFlag == "P")
            {
                AddColumn("Deposit", "Deposit", 18, true, true, DBNull.Value, typeof(bool), iCols++, false, false, DBNull.Value, false);
            }

            AddColumn("Returned", "Returned", 18, true, true, DBNull.Value, typeof(bool), iCols++, false, false, DBNull.Value, false);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // Both parameters carry defaults: the cheque date range starts at DateTime.Now and
            // Show Only Pending starts ticked.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Cheque Date Range", 100, 100, true, DateTime.Now, 0);
            AddParam("ShowOnlyPending", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 2, "Show Only Pending", 150, 20, true, true, 0);
            ParamCount = 3;
        }
    }
}
