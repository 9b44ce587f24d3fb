/*
 * A thin data-access class on blBase whose one method forwards a table name, column name, ID field
 * name, ID and series ID to uspGetProdColDtl and returns the resulting DataSet.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;

namespace BL.CommonUI
{
    class blRemarks : blBase
    {

        public blRemarks()
        {
        }
        public blRemarks(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public DataSet blGetProdKeyDtl(string tableName, string ColName, string IDFieldName, Int64 ID, Int64 FKSeriesID)
        {
            // All five values pass through unchanged, paired by position with the names in
            // strParam.
            string[] strParam = { "tableName", "ColName", "IDFieldName", "ID", "FKSeriesID" };
            object[] objValue = { tableName, ColName, IDFieldName, ID, FKSeriesID };

            return SystemClass.GlobalConnection.GetDataSet("uspGetProdColDtl", strParam, objValue, ConnectionString);
        }

    }
}
