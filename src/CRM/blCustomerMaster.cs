/*
 * Loads and saves CRM customers through stored procedures, using the ConnectionString from blBase.
 * blGetCustomer assembles four named tables: feature attributes, dynamic values, all customers and
 * posting accounts. blGetSelectedCustomer returns one customer's details and dynamic values.
 * blSetCustomer and blDeleteCustomer write back, with blSetCustomer choosing between 'E' and 'A'
 * from the id carried in the data itself.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.CRM
{
    internal class blCustomerMaster : blBase
    {
        #region  Constructors
        public blCustomerMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }
        #endregion
        #region  Public Methods
        public DataSet blGetCustomer()
        {
            

            // Each table is added and filled in turn, so the result holds Attributes, Dynamic,
            // Transaction and Posting in that order. The Contains checks always pass on this new
            // DataSet.
            DataSet dsGetCustomer = new DataSet();
            if (!dsGetCustomer.Tables.Contains("Attributes"))
            {
                dsGetCustomer.Tables.Add("Attributes");
                GlobalConnection.GetDataTable(dsGetCustomer.Tables["Attributes"], "uspGetFeature", ConnectionString);
            }
            if (!dsGetCustomer.Tables.Contains("Dynamic"))
            {
                dsGetCustomer.Tables.Add("Dynamic");
                // Both the form id and the transaction id are sent as zero here, unlike
                // blGetSelectedCustomer, which passes real ids.
                GlobalConnection.GetDataTable(dsGetCustomer.Tables["Dynamic"], "uspGetDynamicValues", new string[] { "FKFormId", "FKTransactionId" }, new object[] { 0, 0 }, ConnectionString);
            }

            if (!dsGetCustomer.Tables.Contains("Transaction"))
            {
                dsGetCustomer.Tables.Add("Transaction");
                GlobalConnection.GetDataTable(dsGetCustomer.Tables["Transaction"], "uspGetAllCustomers", ConnectionString);
            }
            if (!dsGetCustomer.Tables.Contains("Posting"))
            {
                dsGetCustomer.Tables.Add("Posting");
                GlobalConnection.GetDataTable(dsGetCustomer.Tables["Posting"], "uspGetPostingAc", ConnectionString);
            }

            return dsGetCustomer;
        }
        public Int64 blGetProductNo(Int64 FKTransactionID)
        {

            // GetScallerValue yields a single value, which BrironexConvert turns into the long
            // returned to the caller.
            return BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspGetProductNo", new string[] { "FKTransactionID" }, new object[] { FKTransactionID }, ConnectionString));
        }
        public DataSet blGetSelectedCustomer(long PKCustomerID, long FKFormID)
        {
            DataSet dsGetCustomer = new DataSet();
            if (!dsGetCustomer.Tables.Contains("CustomerDetails"))
            {
                dsGetCustomer.Tables.Add("CustomerDetails");
                GlobalConnection.GetDataTable(dsGetCustomer.Tables["CustomerDetails"], "uspGetCustomer", new string[] { "PKCustomerID" }, new object[] { PKCustomerID }, ConnectionString);
            }
            if (!dsGetCustomer.Tables.Contains("DynamicValues"))
            {
                dsGetCustomer.Tables.Add("DynamicValues");
                // The customer id is passed as FKTransactionID, so dynamic values are looked up by
                // the customer itself together with the form.
                GlobalConnection.GetDataTable(dsGetCustomer.Tables["DynamicValues"], "uspGetDynamicValuesForCustomer", new string[] { "FKTransactionID", "FKFormID" }, new object[] { PKCustomerID, FKFormID }, ConnectionString);
            }
            return dsGetCustomer;
        }
        public long blSetCustomer(DataSet dsSave, long PKCustomerID)
        {
            // The status comes from the PKCustomerID in the first Transaction row, not from the
            // PKCustomerID argument. A positive id gives 'E', otherwise 'A'.
            long lID = BrironexConvert.ToInt64(dsSave.Tables["Transaction"].Rows[0]["PKCustomerID"]);
            char cStatus = lID > 0 ? 'E' : 'A';
            return GlobalConnection.SetAddDataXML("uspAddUpdCustomerCRM", dsSave, cStatus, lID, "", ConnectionString);
        }

        public bool blDeleteCustomer(long FormID, long PKCustomerID)
        {
            return GlobalConnection.ExecuteSPReturn("uspDeleteCustomer", new string[] { "FormID", "PKCustomerID" }, new object[] { FormID, PKCustomerID }, ConnectionString);
        }
        #endregion
    }
}
