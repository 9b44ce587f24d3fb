/*
 * Fetches one day's payment counter entries for a user from uspGetPaymentCounterHistory and
 * describes their columns. blViewData passes the date and user ID straight to blGetReportData and
 * returns its result unchanged. SetColumnList registers the same column set whatever the report
 * flag.
 */
using System;

using System.Data;


namespace BL.Reports
{
    internal class blPaymentCounterHistory : blReports
    {
        public blPaymentCounterHistory()
        {
            GetDataSP = "uspGetPaymentCounterHistory";
        }

        public blPaymentCounterHistory(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetPaymentCounterHistory";
        }

        /// <summary>
        /// The caller supplies the user ID here, unlike reports that read it from objSystemDef. The
        /// two values are paired with their parameter names by position.
        /// </summary>
        public DataSet blViewData(DateTime Date, long FKUserID)
        {
            string[] objParamName = { "Date", "FKUserID" };
            object[] objParamValue = { Date, FKUserID };
            return blGetReportData(objParamName, objParamValue);
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);

            // The first five columns, Region through OtherTranType, are registered hidden and the
            // rest are shown. FKSeriesID is a string column here, not an ID column.
            int i = 0;
            AddStringColumn("Region", "Region", 15, false, false, i++, DBNull.Value);
            AddStringColumn("PaymentCounterNo", "PaymentCounterNo", 10, false, false, i++, DBNull.Value);
            AddStringColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, DBNull.Value);
            AddStringColumn("TranAlias", "TranAlias", 10, false, false, i++, DBNull.Value);
            AddStringColumn("OtherTranType", "OtherTranType", 10, false, false, i++, DBNull.Value);
            AddStringColumn("EntryNo", "EntryNo", 15, true, true, i++, DBNull.Value);
            AddDateColumn("EntryDate", "EntryDate", 10, true, true, i++, DBNull.Value);
            AddStringColumn("Customer", "Customer", 30, true, true, i++, DBNull.Value);
            AddStringColumn("Description", "Description", 30, true, true, i++, DBNull.Value);
            AddStringColumn("Address", "Address", 30, true, true, i++, DBNull.Value);
            // The amount columns from NetAmt to CreditAmt all pass DBNull.Value as their last
            // argument.
            AddAmountColumn("NetAmt", "NetAmt", 20, true, true, i++, true, true, DBNull.Value);
            AddAmountColumn("ReceivedAmt", "ReceivedAmt", 20, true, true, i++, true, true, DBNull.Value);
            AddAmountColumn("CashAmt", "CashAmt", 20, true, true, i++, true, true, DBNull.Value);
            AddAmountColumn("ChequeAmt", "ChequeAmt", 20, true, true, i++, true, true, DBNull.Value);
            AddAmountColumn("CreditCardAmt", "CreditCardAmt", 20, true, true, i++, true, true, DBNull.Value);
            AddAmountColumn("CreditAmt", "CreditAmt", 20, true, true, i++, true, true, DBNull.Value);
            AddStringColumn("ReferBy", "ReferBy", 25, true, true, i++, DBNull.Value);
            AddStringColumn("CreditCardType", "Card Type", 25, true, true, i++, DBNull.Value);
        }
    }
}
