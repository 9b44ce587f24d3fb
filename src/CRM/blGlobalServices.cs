/*
 * Serves lookup data for autocomplete-style controls by turning a delimited contextKey, plus the
 * typed text or an id, into named parameters for lookup stored procedures. The contextKey carries
 * what to query and how. Each method fixes its own delimiter and parameter order.
 */
using System;
using SystemClass;
using GeneralClass;
using System.Data;

namespace BL.CRM
{
    internal class blGlobalServices : blBase
    {
        #region "Constructors"
        
        public blGlobalServices()
        {
        }
        /// <summary>
        /// Accept the connection string, objSystemDef, objReturnTypes and pass them to the base class
        /// </summary>
        /// <param name="ConnectionString"> Connection string </param>
        /// <param name="objSystemDef"> State the object of SystemDef class </param>
        /// <param name="objReturnTypes"> State the object of ReturnTypes class </param>
        public blGlobalServices(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        #endregion

        #region  Public Methods
        public DataSet blGetAutoCompleteData(string prefixText, int count, string contextKey)
        {
            string[] strParams = new string[] { "DataTextField", "DataValueField", "DataTableName", "WhereClause", "OrderByClause", "PrefixText" };

            object[] values = new object[6];
            // Parts of the backtick-separated key fill the first parameters in order, and the last
            // slot is then set to prefixText, replacing any sixth part. For example, "a`b`c`d`e"
            // fills all five descriptors, while fewer parts leave the later descriptors null.
            string[] val = contextKey.Split('`');
            for (int i = 0; i < val.Length; i++)
                values[i] = val[i];
            values[values.Length - 1] = prefixText;
            return GlobalConnection.GetDataSet("uspGetAutoCompleteData", strParams, values, ConnectionString);
        }

        public DataSet blGetAutoCompleteReverse(Int64 ID, int count, string contextKey)
        {
            string[] strParams = new string[] { "DataTextField", "DataValueField", "DataTableName", "WhereClause", "OrderByClause", "ID" };

            object[] values = new object[6];
            string[] val = contextKey.Split('`');
            for (int i = 0; i < val.Length; i++)
                values[i] = val[i];
            // Same layout as blGetAutoCompleteData, except that the sixth parameter is the id to
            // look up instead of the typed text.
            values[values.Length - 1] = ID;
            return GlobalConnection.GetDataSet("uspGetAutoCompleteReverse", strParams, values, ConnectionString);
        }
        public DataSet blGetUniqueListByProduct(string prefixText, int count, string contextKey)
        {
            DataSet ds;
            string[] param = { "FKProdID", "nUID", "PrefixText" };
            // The key must hold at least two comma-separated parts. For example, "12,5" sends
            // FKProdID "12" and nUID "5", both as strings.
            string[] values = contextKey.Split(',');

            object[] objArray ={values[0], values[1], prefixText};
            ds = GlobalConnection.GetDataSet("uspGetSoldUniqueIDByProdIDList", param, objArray, ConnectionString);
            return ds;
        }

        public DataSet blGetAutoCompleteProduct(string prefixText, int count, string contextKey)
        {
            string[] strParams = new string[] { "StrFilterProductLocation", "DataTextField", "PrefixText" };
            // Here contextKey is not split: it goes whole into DataTextField, and the location
            // filter is sent as an empty string.
            object[] objArray = new object[] { "", contextKey, prefixText };
            return GlobalConnection.GetDataSet("uspProductGetForAutoComplete", strParams, objArray, ConnectionString);
        }
        #endregion
    }
}
