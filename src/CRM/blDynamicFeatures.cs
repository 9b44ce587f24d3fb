using System;
using SystemClass;
using GeneralClass;
using System.Data;

namespace BL.CRM
{
    /// <summary>
    /// Reads the dynamic feature set of a form.
    /// </summary>
    internal class blDynamicFeatures : blBase
    {        
        #region "Constructors"
        /// <summary>
        /// Accept the connection string, objSystemDef, objReturnTypes and pass them to the base class
        /// </summary>
        /// <param name="ConnectionString"> Connection string </param>
        /// <param name="objSystemDef"> State the object of SystemDef class </param>
        /// <param name="objReturnTypes"> State the object of ReturnTypes class </param>
        public blDynamicFeatures(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a DataSet with one table, "Feature", filled for the given form. This uses the
        /// overload of GetDataTable that takes a single parameter name and value.
        /// </summary>
        public DataSet blGetDynamicFeatures(long FKFormId)
        {
            DataSet ds = new DataSet();
            if (!ds.Tables.Contains("Feature"))
            {
                ds.Tables.Add("Feature");
                GlobalConnection.GetDataTable(ds.Tables["Feature"], "uspGetNonClientFeatureDataSet", "FKFormId", FKFormId, ConnectionString);
            }
            return ds;
        } 
        #endregion
    }
}
