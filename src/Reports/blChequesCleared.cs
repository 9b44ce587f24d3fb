/*
 * Defines the cheque report. blViewData calls the inherited blGetReportData with null name and
 * value arrays, so the procedure named in GetDataSP gets no filter arguments, and SetParamList
 * matches this by setting ParamCount to 0. SetColumnList lays out 18 columns at positions 0 to 17.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    class blChequesCleared : blReports
    {
        public blChequesCleared()
        {
            GetDataSP = "uspPDCPaymentGetAll";
        }
        public blChequesCleared(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspPDCPaymentGetAll";
        }
        public DataSet blViewData()
        {
            return blGetReportData(null, null);
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);

            // i advances once per Add call, giving positions 0 to 17 in the order written, as the
            // trailing index comments record. Inserting a column shifts every later one.
            int i = 0;


            // ThroughBank, captioned Verify, is added through the general AddColumn with its type
            // given as bool. DraftMode is the only other bool column in this layout.
            AddColumn("ThroughBank", "Verify", 15, true, true, DBNull.Value, typeof(bool), i++);//0
            AddIDColumn("PKInvID", "PKInvID", 10, false, false, i++);//1
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++);//2
            AddStringColumn("EntryNo", "EntryNo", 15, false, false, i++, 'x');//3
            AddDateColumn("EntryDate", "EntryDate", 18, true, true, i++, DBNull.Value);//4
            AddStringColumn("VendorInvNo", "Ref No.", 18, true, true, i++, DBNull.Value);//5
            AddDateColumn("VendorInvDate", "Ref Date", 18, true, true, i++, DBNull.Value);//6
            AddStringColumn("Account", "Account", 25, true, true, i++, DBNull.Value);//7
            AddStringColumn("PostingAccount", "Posting Account", 25, true, true, i++, DBNull.Value);//8           
            AddAmountColumn("ChequeAmt", "ChequeAmt", 18, true, true, i++, false, false, 'y');//9
            AddStringColumn("ChequeNo", "ChequeNo", 15, true, true, i++, DBNull.Value);//10
            AddDateColumn("ChequeDate", "ChequeDate", 18, true, true, i++, DBNull.Value);//11
            AddDateColumn("EffDate", "Effective Date", 18, true, true, i++, DBNull.Value);//12
            AddIDColumn("FKPostAccID", "FKPostAccID", 10, false, false, i++);//13
            AddIDColumn("FKBankThroughBankID", "FKBankThroughBankID", 10, false, false, i++);//14
            AddColumn("DraftMode", "DraftMode", 20, false, false, DBNull.Value, typeof(bool), i++);//15
            AddStringColumn("UserName", "UserName", 30, false, false, i++, DBNull.Value);//16           
            AddDateColumn("DATE_MODIFIED", "DATE_MODIFIED", 18, false, false, i++, DBNull.Value);//17
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // No AddParam calls follow, so zero agrees with blViewData taking no arguments.
            ParamCount = 0;
        }
    }
}
