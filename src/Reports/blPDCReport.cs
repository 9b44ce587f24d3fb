/*
 * Builds a post-dated cheque payment report. It fetches rows for a cheque date range through
 * uspPDCPaymentGetAll, which both constructors place in GetDataSP. It then defines the grid
 * columns and a single date-range parameter, after the base setup.
 */
using System;
using System.Data;
using SystemClass;
using BrironexDataControls;

namespace BL.Reports
{
    class blPDCReport : blReports
    {
        public blPDCReport()
        {
            GetDataSP = "uspPDCPaymentGetAll";
        }

        public blPDCReport(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspPDCPaymentGetAll";
        }

        public DataSet blViewData(DateTime FromDate, DateTime ToDate)
        {
            DataSet ds = new DataSet();
            // Only the two dates are sent, each paired by index with the name "FromDate" or
            // "ToDate".
            string[] args = { "FromDate", "ToDate" };
            object[] argVal = { FromDate, ToDate };

            ds = blGetReportData(args, argVal);
            return ds;
        }

        public override void SetColumnList(string ReportFlag)
        {
            // Positions run from 0 in the order of the calls below: PKInvID 0, ChequeDate 2,
            // EntryNo 4, Account 8, ChequeAmt 10, ending with DATE_MODIFIED at 16. Inserting a
            // column shifts every later index.
            int iCols = 0;

            base.SetColumnList(ReportFlag);

            AddIDColumn("PKInvID", "PKInvID", 15, false, false, iCols++, false);
            AddIDColumn("FKSeriesID", "FKSeriesID", 15, false, false, iCols++, false);
            AddDateColumn("ChequeDate", "ChequeDate", 15, true, true, iCols++, DBNull.Value, false);
            AddStringColumn("ChequeNo", "ChequeNo", 15, true, true, iCols++, DBNull.Value, false);
            AddStringColumn("EntryNo", "EntryNo", 15, true, true, iCols++, 'x', false);
            AddDateColumn("EntryDate", "EntryDate", 15, true, true, iCols++, DBNull.Value, false);
            // The vendor's invoice number and date appear under the headings "Ref No" and "Ref
            // Date".
            AddStringColumn("VendorInvNo", "Ref No", 15, true, true, iCols++, DBNull.Value, false);
            AddDateColumn("VendorInvDate", "Ref Date", 15, true, true, iCols++, DBNull.Value, false);
            AddStringColumn("Account", "Account", 18, true, true, iCols++, DBNull.Value, false);
            AddStringColumn("PostingAccount", "PostingAccount", 18, true, true, iCols++, DBNull.Value, false);
            AddAmountColumn("ChequeAmt", "ChequeAmt", 18, true, true, iCols++, false, false, 'y', false);
            // The posting-account and bank IDs and the ThroughBank and DraftMode flags are added
            // with both display flags false, as are UserName and DATE_MODIFIED.
            AddIDColumn("FKPostAccID", "FKPostAccID", 100, false, false, iCols++, false);
            AddIDColumn("FKBankThroughBankID", "FKBankThroughBankID", 15, false, false, iCols++, false);
            AddColumn("ThroughBank", "ThroughBank", 15, false, false, DBNull.Value, typeof(bool), iCols++, false, false, DBNull.Value, false);
            AddColumn("DraftMode", "DraftMode", 15, false, false, DBNull.Value, typeof(bool), iCols++, false, false, DBNull.Value, false);
           
            AddStringColumn("UserName", "UserName", 15, false, false, iCols++, DBNull.Value, false);
            AddDateColumn("DATE_MODIFIED", "DATE_MODIFIED", 10, false, false, iCols++, DBNull.Value, false);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The only parameter is the cheque date range, which defaults to DateTime.Now.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Cheque Date Range", 100, 100, true, DateTime.Now, 0);
            ParamCount = 2;
        }
    }
}
