/*
 * Manages form attributes and their values through stored procedures, with each call building
 * parallel parameter-name and value arrays for GlobalConnection. Writes return the procedure's
 * bool result, and reads return the DataSet produced by GetDataSet. blGetAttributeId reduces its
 * result to a single string.
 */
using System;
using SystemClass;
using GeneralClass;
using System.Data;

namespace BL.CRM
{
    internal class blFeatureMaster : blBase
    {
        #region "Constructors"
        /// <summary>
        /// Accept the connection string, objSystemDef, objReturnTypes and pass them to the base class
        /// </summary>
        /// <param name="ConnectionString"> Connection string </param>
        /// <param name="objSystemDef"> State the object of SystemDef class </param>
        /// <param name="objReturnTypes"> State the object of ReturnTypes class </param>
        public blFeatureMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }
        #endregion

        #region Public Methods
        public bool blSetAttributes(string[] paramArray, object[] valueArray)
        {
            // The caller supplies both arrays, and names and values pair up by position, as in the
            // other calls here.
            return GlobalConnection.ExecuteSPReturn("uspSetAttributes", paramArray, valueArray, ConnectionString);
        }
        public bool blDeleteAttributes(long FKFormID, long AttributeID)
        {
            return GlobalConnection.ExecuteSPReturn("uspDeleteAttributes", new string[] { "FKFormId", "AttributeID" }, new object[] { FKFormID, AttributeID }, ConnectionString);
        }
        public DataSet blGetFormAttributes(long FKFormID)
        {
            return GlobalConnection.GetDataSet("uspGetFormAttributes", new string[] { "FKFormID" }, new object[] { FKFormID }, ConnectionString);
        }
        public DataSet blGetAttribute(long PKAttributeId)
        {
            return GlobalConnection.GetDataSet("uspGetAttribute", new string[] { "PKAttributeId" }, new object[] { PKAttributeId }, ConnectionString);
        }
        public DataSet blGetForms()
        {
            return GlobalConnection.GetDataSet("uspGetForms", ConnectionString);
        }
        public string blGetAttributeId(string Attribute)
        {
            DataSet ds = GlobalConnection.GetDataSet("uspGetAttributeId", new string[] { "Attribute" }, new object[] { Attribute }, ConnectionString);
            // Takes the first column of the first row of the first table. A result with no rows
            // throws here, and a database null comes back from Convert.ToString as an empty
            // string.
            return Convert.ToString(ds.Tables[0].Rows[0][0]);
        }
        public DataSet blGetAttributeValues(long FKFormID, long FKTransactionId)
        {
            string[] prm = { "FKFormID", "FKTransactionID" };
            // Both ids are sent as their decimal string forms rather than as numbers; for example,
            // 7 becomes "7".
            object[] values = { FKFormID.ToString(), FKTransactionId.ToString() };
            
            return GlobalConnection.GetDataSet("uspDynamicGet", prm, values, ConnectionString);
        }
        #endregion
    }
}
