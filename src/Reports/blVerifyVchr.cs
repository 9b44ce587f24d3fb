/*
 * Lists voucher transactions for verification. blViewData passes the transaction alias table, date
 * range, draft-only flag and user ID to blGetReportData and returns the result as it comes.
 * SetColumnList and SetParamList describe the columns and inputs of the same report.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    /// <summary>
    /// Both constructors set the same GetDataSP value, so it does not depend on which one is used.
    /// </summary>
    class blVerifyVchr : blReports
    {
        public blVerifyVchr()
        {
            GetDataSP = "uspVoucherTrnGetAll";
        }

        public blVerifyVchr(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspVoucherTrnGetAll";
        }

        /// <summary>
        /// Names and values are paired by position and follow the argument order, so each value
        /// arrives under the name in the same slot.
        /// </summary>
        public DataSet blViewData(DataTable TranAlias, DateTime FromDate, DateTime ToDate, bool ShowOnlyDraft, long FKUserID)
        {

            string[] ParamName = { "TranAlias", "FromDate", "ToDate", "ShowOnlyDraft", "FKUserID" };
            object[] ParamValue = { TranAlias, FromDate, ToDate, ShowOnlyDraft, FKUserID };

            return blGetReportData(ParamName, ParamValue);
        }

        public override void SetColumnList(string ReportFlag)
        {
            int I = 0;
            base.SetColumnList(ReportFlag);
            AddColumn("DraftMode", "DraftMode", 20, true, true, DBNull.Value, typeof(System.Boolean), I++, false, false, DBNull.Value, false);
            AddIDColumn("PKInvID", "PKInvID", 10, false, false, I++, false);
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, I++, false);
            AddStringColumn("TranAlias", "TranAlias", 30, true, true, I++, DBNull.Value, false);
            AddStringColumn("VoucherType", "Voucher Type", 30, true, true, I++, DBNull.Value, false);
            AddStringColumn("Series", "Voucher Series", 30, true,true, I++, DBNull.Value, false);
            AddColumn("EntryNo", "Voucher No.", 20, true, true, DBNull.Value, typeof(System.Int64), I++, false, false, DBNull.Value, false);
            AddDateColumn("EntryDate", "Voucher Date", 18, true, true, I++, DBNull.Value, false);
            AddAmountColumn("NetAmt", "NetAmt", 18, false, false, I++, false, false, 'y', false);
            AddStringColumn("UserName", "UserName", 30, false, false, I++, DBNull.Value, false);
            AddIDColumn("FKUserID", "FKUserID", 10, false, false, I++, false);
            AddDateColumn("DATE_MODIFIED", "DATE_MODIFIED", 18, false, false, I++, DBNull.Value, false);
            AddColumn("PRINT_COUNT", "PRINT_COUNT", 20, false, false, DBNull.Value, typeof(System.Int32), I++, false, false, DBNull.Value, false);

            AddStringColumn("EntryTime", "EntryTime", 30, false, false, I++, DBNull.Value, false);
            AddIDColumn("PKVoucherID", "PKVoucherID", 10, false, false, I++, false);
            AddAmountColumn("VoucherAmt", "Voucher Amount", 18, true, true, I++, true, true, 'y', false);
            AddStringColumn("VoucherNarration", "Voucher Narration", 30, true, true, I++, DBNull.Value, false);
            AddStringColumn("TrnStatus", "TrnStatus", 30, true, true, I++, DBNull.Value, false); 

        }

        /// <summary>
        /// Adds only two inputs yet sets ParamCount to 5, the number of ParamName entries in
        /// blViewData.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 1, "Date Range", 100, 100, true, null);
            AddParam("Transaction", "btnTransactionFilter", typeof(string), "rtabHome", "rgb3", 2, 0, "Transaction", 100, 100, true, null);
            ParamCount = 5;
        }
      
    }
}
