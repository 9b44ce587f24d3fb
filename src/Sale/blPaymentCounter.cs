/*
 * Backs a payment counter screen that lists unpaid bills, records payments, other payments, cash
 * discounts and vouchers, and undoes payments. Each method builds matching name and value arrays
 * and passes them to a GlobalConnection stored-procedure call. Unpaid bills are loaded into
 * dsUnClearBills, and saved counter data and other transactions into dsSavedTran. Receivable
 * figures come from a blReceivable instance created with the same connection values as this
 * object.
 */
using BrironexDataControls;
using BrironexDataControls.DataSets;
using BL.Reports;
using GeneralClass;
using SystemClass;
using System;
using System.Data;

namespace BL.Sale
{
    class blPaymentCounter : blSales
    {
        /// <summary>
        /// dsUnClearBills holds the unpaid-bill list; dsSavedTran holds saved counter data and
        /// saved other transactions.
        /// </summary>
        public dsPaymentCounter dsUnClearBills, dsSavedTran;
        blReceivable objReceivable;

        public blPaymentCounter()
        {
            dsUnClearBills = new dsPaymentCounter();
            dsSavedTran = new dsPaymentCounter();
            blSetProperties();
            // Built after the base setup, so it receives the connection values this object holds
            // at that point.
            objReceivable = new blReceivable(ConnectionString, objSystemDef, objReturnTypes);
        }

        public blPaymentCounter(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsUnClearBills = new dsPaymentCounter();
            dsSavedTran = new dsPaymentCounter();
            blSetProperties();
            objReceivable = new blReceivable(ConnectionString, objSystemDef, objReturnTypes);
        }

        public void blGetAllUnClearBills(long SalesPersonID,long CustomerID, long ReferID)
        {
            string[] ParamArray = new string[] { "SalesPersonID","CustomerID", "ReferID", "FKUserID" };
            object[] ValueArray = new object[] { SalesPersonID, CustomerID, ReferID, objSystemDef.UserID };
            // Results go into the Transaction table of dsUnClearBills.
            GlobalConnection.GetDataSet(dsUnClearBills, "uspGetUnclearBills", ParamArray, ValueArray, dsUnClearBills.Transaction, ConnectionString);
        }

        public void blGetAllUnClearBills(DateTime FromDate,DateTime Todate)
        {
            string[] ParamArray = new string[] { "SalesPersonID", "CustomerID", "ReferID", "FromDate","ToDate", "FKUserID" };
            // Selects by date range alone by sending 0 for the salesperson, customer and refer
            // ids.
            object[] ValueArray = new object[] { 0, 0, 0, FromDate, Todate, objSystemDef.UserID};
            GlobalConnection.GetDataSet(dsUnClearBills, "uspGetUnclearBills", ParamArray, ValueArray, dsUnClearBills.Transaction, ConnectionString);
        }

        public void blGetPaymentCounter()
        {
            // Sends no parameters and fills dsSavedTran.
            GlobalConnection.GetDataSet(dsSavedTran, "uspGetPaymentCounter", null, null, ConnectionString);
        }
        
        public bool blSetPaymentCounter(DataSet dsPaymentCounter)
        {
            string[] ParamArray = new string[] { "FKUserID" };
            // Takes the user id from the global General.objSystemDef, not from this instance's
            // objSystemDef.
            object[] ValueArray = new object[] { General.objSystemDef.UserID };
            return GlobalConnection.SetAddDataXML("uspPaymentCounterAddUpd", dsPaymentCounter, ParamArray, ValueArray, ConnectionString);
        }

        public bool blSetOtherPayments(string Remarks,decimal ReceivedAmt, char EditMode, long FKID, long FKUserID, long FKSeriesID, long FKLocationID)
        {
            string[] ParamArray = new string[] { "Remarks", "ReceivedAmt", "EditMode", "TranID" , "FKUserID", "FKSeriesID", "FKLocationID" };
            object[] ValueArray = new object[] { Remarks, ReceivedAmt, EditMode, FKID, FKUserID, FKSeriesID, FKLocationID };
            return GlobalConnection.SetAddData("uspOtherPaymentsAddUpd", ParamArray, ValueArray, ConnectionString);
        }

        public bool blSetCashDiscount(DateTime InvDate,long FKSeriesID,long FKID,string TranAlias, decimal CashDisc,decimal CashDiscAmt,string CashDiscType)
        {
            string[] ParamArray = new string[] { "InvDate","FKSeriesID","FKID","TranAlias","CashDisc","CashDiscAmt","CashDiscType" };
            object[] ValueArray = new object[] { InvDate, FKSeriesID, FKID, TranAlias, CashDisc, CashDiscAmt, CashDiscType };
            return GlobalConnection.SetAddData("uspCashDiscountAddUpd", ParamArray, ValueArray, ConnectionString);
        }


        public void blGetAllSavedOtherTran(long FKUserID)
        {
            string[] ParamArray = new string[] { "FKUserID" };
            object[] ValueArray = new object[] { FKUserID };
            // Results go into the SavedTran table of dsSavedTran.
            GlobalConnection.GetDataSet(dsSavedTran, "uspGetSavedOtherTran", ParamArray, ValueArray, dsSavedTran.SavedTran, ConnectionString);
        }

        public bool blDeleteOtherTran(long FKID,long FKUSerID,long FKSeriesID,long FKLocationID)
        {
            string[] ParamArray = new string[] { "FKID", "FKUSerID", "FKSeriesID", "FKLocationID" };
            object[] ValueArray = new object[] { FKID, FKUSerID, FKSeriesID, FKLocationID };
            return GlobalConnection.SetAddData("uspDeleteOtherTran", ParamArray, ValueArray, ConnectionString);
        }

        public DataSet blGetPaymentCounterHistory(DateTime Date, long FKUserID)
        {
            String[] ParamArray = new String[] { "Date", "FKUserID" };
            object[] ValueArray = new object[] { Date, FKUserID };
            return GlobalConnection.GetDataSet("uspGetPaymentCounterHistory", ParamArray, ValueArray, ConnectionString);
        }

        public bool blUndoPayment(long FKID,long FKSeriesID)
        {
            string[] ParamArray = new string[] { "FKID", "FKSeriesID" };
            object[] ValueArray = new object[] { FKID, FKSeriesID };
            return GlobalConnection.SetAddData("uspPaymentCounterCancel", ParamArray, ValueArray, ConnectionString);
        }

        public DataSet blGetAllPendingSalesOrdChaln(long FKCustomerID, Char Trn)
        {
            string[] ParamArray = new string[] { "FKCustomerID", "Trn" };
            object[] ValueArray = new object[] { FKCustomerID, Trn };
            return GlobalConnection.GetDataSet("uspGetPendingSalesOrdChall", ParamArray, ValueArray, ConnectionString);
        }

        public DataSet blGetAllPendingDistOrd(long FKCustomerID)
        {
            string[] ParamArray = new string[] { "FKCustomerID" };
            object[] ValueArray = new object[] { FKCustomerID };
            return GlobalConnection.GetDataSet("uspGetDistPendingOrderForMessage", ParamArray, ValueArray, ConnectionString);
        }

        public string blSalesInvIsExist(long nUID, long FKSeriesID, bool isPayCounterCheck)
        {
            string[] ParamArray = new string[] { "PKID", "FKSeriesID", "SrNo", "CheckHeaderLevel", "isPayCounterCheck" };
            // SrNo and CheckHeaderLevel are always sent as 0, and any returned message is passed
            // back as it is.
            object[] ValueArray = new object[] { nUID, FKSeriesID, 0, 0, isPayCounterCheck };
            string Message = "";
            Message = GlobalConnection.ExecuteSPReturnString("uspSalesInvIsExist", ParamArray, ValueArray, Message, ConnectionString);
            return Message;
        }

        public bool blAllowUndo(long FKID,long FKSeriesID)
        {
            string[] ParamArray = new string[] { "FKID", "FKSeriesID" };
            object[] ValueArray = new object[] { FKID, FKSeriesID };
            // A result of 0 allows the undo; any other value refuses it.
            int result = GeneralClass.BrironexConvert.ToInt32(GlobalConnection.GetScallerValue("uspChekcPayCounterAllowUndo", ParamArray, ValueArray, ConnectionString));
            return result==0?true:false;
        }

        public DataSet blGetReceivable(DataTable dtParty)
        {
            // An empty table with a single long PKID column is passed for several table arguments.
            // Apart from the party table, the receivable view runs as of today's date with this
            // fixed column list and sort.
            DataTable SeType = new DataTable();
            SeType.Columns.Add("PKID", typeof(long));
            return objReceivable.blViewData(DateTime.Now.Date, SeType, "L", ",FKPartyID,Party,EntryNo,EntryDate,NetAmt,PDCAmt,ReceiptAmt,DueAmt,ReferBy,RefNo,Account,DueDate,TranName,", "EntryNo", false, true, 0, true, 'A', 0, SeType, false, dtParty, SeType, 0,0, 0, 1, false, false, false, false, false, false, 0);
        }

        public bool blSaveVoucher(string[] ParamArray,object[] ValueArray)
        {
            // Passes the caller's arrays unchanged, so their names and values must line up.
            return GlobalConnection.SetAddData("uspVoucherAddUpdPC", ParamArray, ValueArray, ConnectionString);
        }

        public DataSet blGetAllBills()
        {
            string[] ParamArray = new string[] { "FKUserID" };
            object[] ValueArray = new object[] { objSystemDef.UserID };
            // Returns a new data set rather than filling dsUnClearBills.
            return GlobalConnection.GetDataSet("uspGetUnclearBills", ParamArray, ValueArray, ConnectionString);
        }

    }
}
