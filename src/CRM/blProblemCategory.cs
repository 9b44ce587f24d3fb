/*
 * Wraps the problem category stored procedures: save, delete, list all, and fetch a category by
 * key or by name. Each method is a single GlobalConnection call with blBase's connection string,
 * and lookups return the DataSet unchanged.
 */
using System;
using GeneralClass;
using System.Data;
using System.Transactions;
using BL.Main;

namespace BL.CRM
{
    class blProblemCategory : blBase
    {
        public blProblemCategory(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes) { }
        /// <summary>
        /// The caller supplies matching name and value arrays, which go to uspSetProblemCategory as
        /// given.
        /// </summary>
        public bool blSetProblemCategory(string[] paramArray, object[] valueArray)
        {
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspSetProblemCategory", paramArray, valueArray, ConnectionString);
        }

        public bool blProblemCategoryDelete(Int64 PKCategoryID)
        {
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspProblemCategoryDelete", new string[] { "PKCategoryID" }, new object[] { PKCategoryID }, ConnectionString);
        }

        public DataSet blGetAllProblemCategory()
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetAllProblemCategory", ConnectionString);
            return ds;
        }

        public DataSet blGetProblemCategory(Int64 PKProblemCategoryId)
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetProblemCategorybyID", new string[] { "PKProblemCategoryId" }, new object[] { PKProblemCategoryId }, ConnectionString);
            return ds;
        }
        /// <summary>
        /// Unlike blGetNonClientCategoryId, this returns the whole DataSet, so the caller reads the
        /// rows itself.
        /// </summary>
        public DataSet blGetCategoryId(string ProblemCategory)
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetProblemCategorybyName", new string[] { "ProblemCategory" }, new object[] { ProblemCategory }, ConnectionString);
            return ds;
        }
    }
}
