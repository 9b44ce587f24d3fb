/*
 * Lists purchase entries for a chosen month and per-day limit so the user can mark or unmark them
 * as RCM, then posts only the rows the user changed. blViewData fills the grid laid out by
 * SetParamList and SetColumnList, and blPostRCMInvoice reads that same table back. Both
 * stored-procedure calls use the ConnectionString and objSystemDef held by the base report class.
 */
using BrironexDataControls;

using System;
using SystemClass;

namespace BL.Purchase
{
    class blCreateRCMInvoice : Reports.blReports
    {
        public blCreateRCMInvoice()
        {

        }
        public blCreateRCMInvoice(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
        /// <summary>
        /// The parameter names and values are matched by position, so Month goes first, then
        /// PerDayLimit, then the logged-in user's ID from objSystemDef.
        /// </summary>
        public System.Data.DataSet blViewData(long PerDayLimit, long Month)
        {
            string[] Params = { "Month", "PerDayLimit", "FKUserID" };
            object[] ParamValues = { Month, PerDayLimit, objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspCreateRCMInvoice", Params, ParamValues, ConnectionString);
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // Only the two controls added here are counted, so ParamCount below is 2.
            AddParam("txtPerDayLimit", "IntTextBox", typeof(long), "rtabHome", "rgb1", 1, 0, "Per Day Limit", 100, 100, true, DBNull.Value, 0);
            AddParam("Month", "cboMonth", typeof(long), "rtabHome", "rgb1", 2, 1, "Month", 100, 100, true, DBNull.Value, 0);
            ParamCount = 2;
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int i = 0;
            // The counter i sets each column's position, so Select is at 0 and RCM is at 5.
            AddColumn("Select", "Select", 10, true, true, DBNull.Value, typeof(Boolean), i++, false, false, DBNull.Value, false);
            AddStringColumn("Series", "Series", 16, true, true, i++, DBNull.Value, false);
            AddColumn("EntryNo", "EntryNo", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
            AddDateColumn("EntryDate", "EntryDate", 15, true, true, i++, DBNull.Value, false);
            AddAmountColumn("NetAmt", "NetAmt", 16, true, true, i++, true, true, 'y', false);
            AddColumn("RCM", "RCM", 10, true, true, DBNull.Value, typeof(Boolean), i++, false, false, DBNull.Value, false);
        }
        public void blPostRCMInvoice(System.Data.DataSet dsRCM)
        {
            foreach (System.Data.DataRow dr in dsRCM.Tables[0].Rows)
            {
                // This test is an exclusive or: a row is posted only when Select and RCM differ.
                // Select true with RCM false posts Select = true, and Select false with RCM true
                // posts Select = false. Rows where the two agree are skipped.
                if ((GeneralClass.BrironexConvert.ToBoolean(dr["Select"]) && !GeneralClass.BrironexConvert.ToBoolean(dr["RCM"])) || (!GeneralClass.BrironexConvert.ToBoolean(dr["Select"]) && GeneralClass.BrironexConvert.ToBoolean(dr["RCM"])))
                {
                    string[] Params = { "FKSeriesID", "PKID", "Select" };
                    // The table must also hold FKSeriesID and PKID, which are not among the grid
                    // columns above.
                    object[] ParamValues = { dr["FKSeriesID"], dr["PKID"], dr["Select"] };
                    SystemClass.GlobalConnection.ExecuteSP("uspPostRCMInvoice", Params, ParamValues, ConnectionString);
                }
            }
        }
    }
}
