/*
 * Lists stock transfer entries between FromDate and ToDate, optionally pending ones only.
 * blViewData sends those three values plus a fixed FKFormID through blGetReportData and returns
 * the result unchanged. SetColumnList and SetParamList describe the result grid and the two input
 * controls, and both constructors set the same GetDataSP value.
 */
using System;
using System.Data;

namespace BL.Reports
{
    class blStockTransfer : blReports
    {

        public blStockTransfer()
        {
            GetDataSP = "uspStockTransferReport";
        }
        public blStockTransfer(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspStockTransferReport";
        }
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, Boolean PendingOnly)
        {
            String[] Fields = { "FromDate", "ToDate", "PendingOnly", "FKFormID" };
            // FKFormID is not taken from the caller: every call sends 344, and the L suffix makes
            // the boxed value an Int64 rather than an Int32.
            Object[] Value = { FromDate, ToDate, PendingOnly, 344L };
            return blGetReportData(Fields, Value);
        }
        public override void SetColumnList(string ReportFlag)
        {
            // There are eleven columns, at positions 0 to 10 in call order, with FKSeriesID and ID
            // first and Remark last.
            Int32 PosH1 = 0;
            base.SetColumnList(ReportFlag);
            AddIDColumn("FKSeriesID", "FKSeriesID", 15, false, false, PosH1++, false);
            AddIDColumn("ID", "ID", 15, false, false, PosH1++, false);
            AddStringColumn("Series", "Series", 15, true, true, PosH1++, System.DBNull.Value, false);
            AddStringColumn("EntryNo", "EntryNo", 10, true, true, PosH1++, (char)120, false);
            AddDateColumn("EntryDate", "EntryDate", 15, true, true, PosH1++, System.DBNull.Value, false);
            AddStringColumn("IssuedFrom", "IssuedFrom", 20, true, true, PosH1++, System.DBNull.Value, false);
            AddStringColumn("IssuedTo", "IssuedTo", 20, true, true, PosH1++, System.DBNull.Value, false);
            AddAmountColumn("GrossAmt", "GrossAmt", 20, true, true, PosH1++, true, true, 'y', false);
            AddColumn("DraftMode", "DraftMode", 20, true, true, System.DBNull.Value, typeof(bool), PosH1++, false, false, System.DBNull.Value, false);
            AddColumn("IsReceived", "IsReceived", 20, true, true, System.DBNull.Value, typeof(bool), PosH1++, false, false, System.DBNull.Value, false);
            AddColumn("Remark", "Remark", 100, false, false, System.DBNull.Value, typeof(string), PosH1++, false, false, System.DBNull.Value, false);
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "DateRange", 100, 100, true, null, 0);
            AddParam("PendingOnly", "CheckBox", typeof(Boolean), "rtabHome", "rgb1", 2, 2, "Show Pending Only", 150, 50, true, null, 0);
            ParamCount = (SByte)3;
        }
    }
}
