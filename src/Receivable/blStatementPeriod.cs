/*
 * Wraps three statement stored procedures. Each one sends its DataSet argument as the XML text
 * from GetXml. blStatementGenerate returns the Int64 id from the procedure call,
 * blTransactionIsExist returns the procedure's string, and blUndoPayment returns SetAddData's
 * boolean.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;

namespace BL.Receivable
{
    class blStatementPeriod:blBase
    {
        public blStatementPeriod()
        {
           
        }

        public blStatementPeriod(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            
        }

     
        /// <summary>
        /// Note the parameter order: EndDate is sent as AsOnDate, ahead of the user. A null
        /// dsCustomerFilter throws when GetXml is called.
        /// </summary>
        public Int64 blStatementGenerate(long FKuserID, int StmtPeriodVal, DateTime EndDate, System.Data.DataSet dsCustomerFilter)
        {
            object result = 0;
            string[] strParam = { "AsOnDate",  "FKuserID", "StmtPeriodVal", "CustomerFilter" };
            object[] arrValue = {EndDate, FKuserID, StmtPeriodVal, dsCustomerFilter.GetXml() };
            result = SystemClass.GlobalConnection.ExecuteSPReturnId("uspSalesStatementGenerate", strParam, arrValue, result, ConnectionString);
            return GeneralClass.BrironexConvert.ToInt64(result);
        }

        /// <summary>
        /// The whole dataset is sent as one XML parameter, and the procedure's string is returned
        /// unchanged.
        /// </summary>
        public string blTransactionIsExist(System.Data.DataSet dsData)
        {
            string[] strParam = { "AddData" };
            object[] arrValue = {  dsData.GetXml() };
            string result = "";
            result = SystemClass.GlobalConnection.ExecuteSPReturnString("uspSalesStmtIsExist", strParam, arrValue, result, ConnectionString);
            return result;
        }

        /// <summary>
        /// The whole dataset is sent as one XML parameter, and SetAddData's boolean is returned
        /// directly.
        /// </summary>
        public bool blUndoPayment(System.Data.DataSet dsData)
        {
            string[] strParam = { "AddData" };
            object[] arrValue = { dsData.GetXml()};
            
            return SystemClass.GlobalConnection.SetAddData("uspSalesStmtCancel", strParam, arrValue, ConnectionString);

        }
    }
}
