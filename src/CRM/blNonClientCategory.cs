/*
 * Wraps the non-client category stored procedures: save, delete, list all, fetch one category by
 * key and look up a key by name. Each method makes a single call through
 * SystemClass.GlobalConnection with the connection string held by blBase, and passes its result
 * straight back.
 */
using System;
using GeneralClass;
using System.Data;
using System.Transactions;
using BL.Main;

namespace BL.CRM
{
    class blNonClientCategory : blBase
    {
        public blNonClientCategory(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes) { }
        /// <summary>
        /// The caller supplies parallel name and value arrays, which go to the procedure unchanged,
        /// so their order and lengths must match.
        /// </summary>
        public bool blSetNonClientCategory(string[] paramArray, object[] valueArray)
        {
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspSetNonClientCategory", paramArray, valueArray, ConnectionString);
        }

        public bool blNonClientCategoryDelete(Int64 nUID)
        {
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspNonClientCategoryDelete", new string[] { "nUID" }, new object[] { nUID }, ConnectionString);
        }

        public DataSet blGetAllNonClientCategory()
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetAllNonClientCategory", ConnectionString);
            return ds;
        }

        public DataSet blGetNonClientCategory(Int64 PKNonClientCategoryId)
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetNonClientCategory", new string[] { "PKNonClientCategoryId" }, new object[] { PKNonClientCategoryId }, ConnectionString);
            return ds;
        }

        public String blGetNonClientCategoryId(string CategoryName)
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetNonClientCategoryId", new string[] { "CategoryName" }, new object[] { CategoryName }, ConnectionString);
            // Reads the first column of the first row. A result with no rows makes Rows[0] throw,
            // and a DBNull value converts to an empty string.
            return Convert.ToString(ds.Tables[0].Rows[0][0]);

        }
    }
}
