/*
 * Data access for merging master records and for moving transactions from one series to another.
 * The reads return DataSets from GlobalConnection.GetDataSet, and the two updates return the
 * boolean from ExecuteSPReturn. Each method pairs an array of names with an array of values
 * matched by position, so the two must stay aligned when edited.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.CommonUI
{
    class blMergeMaster : blBase
    {
        public blMergeMaster()
        {
        }

        public blMergeMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public DataSet blGetAllMaster()
        {
            return GlobalConnection.GetDataSet("uspGetAllMAster", ConnectionString);
        }

        public bool blUpdateMaster(string Table, string PKID, DataSet ds, bool DeleteMaster)
        {
            // Serializes the whole DataSet, every table and row, to an XML string sent as AddData.
            // GetXml writes no schema, so the procedure has to rely on the DataSet's own table and
            // column names.
            string strxmlData = ds.GetXml();

            string[] str = new[] { "Table", "PKID", "AddData", "DeleteMaster" };
            object[] val = new object[] { Table, PKID, strxmlData, DeleteMaster };
            // DeleteMaster is passed through as a boolean, and the call's boolean result goes back
            // to the caller.
            return GlobalConnection.ExecuteSPReturn("uspUpdateMasterMerge", str, val, ConnectionString);
        }

        public DataSet blGetSeries(string TranAlias, string LocationID, bool CheckGenerateNo)
        {
            string[] str = new[] { "TranAlias", "LocationID", "CheckGenerateNo" };
            object[] val = new object[] { TranAlias, LocationID, CheckGenerateNo };
            return GlobalConnection.GetDataSet("uspgetSeriesByTran", str, val, ConnectionString);
        }

        public DataSet blGetTransactions(string TranName, long SeriesID, DateTime FromDate, DateTime ToDate)
        {
            string[] str = new[] { "TranName", "SeriesID", "FromDate", "ToDate" };
            object[] val = new object[] { TranName, SeriesID, FromDate, ToDate };
            return GlobalConnection.GetDataSet("uspGetTransaction", str, val, ConnectionString);
        }

        public bool blUpdateSeries(string TableName, string TranColumnName, long oldSeriesID, long NewSeriesID, string PKID, DateTime NewDate)
        {
            // Parameter names differ from argument names: TranColumnName goes to ColumnName,
            // oldSeriesID to OldFKSeriesID, and the PKID string to strOldTransactionID.
            string[] str = new[] { "TableName", "ColumnName", "OldFKSeriesID", "NewFKSeriesID", "strOldTransactionID", "NewDate" };
            object[] val = new object[] { TableName, TranColumnName, oldSeriesID, NewSeriesID, PKID, NewDate };
            return GlobalConnection.ExecuteSPReturn("uspChangeSeries", str, val, ConnectionString);
        }

        public DataSet blGetDropDownData(string table, string Valumem, string Displaymem)
        {
            // The table and column names travel as parameter values, and the procedure uses them
            // to build the list it returns.
            string[] str = new[] { "table", "Valumem", "Displaymem" };
            object[] val = new object[] { table, Valumem, Displaymem };
            return GlobalConnection.GetDataSet("uspGetMergeMasDDData", str, val, ConnectionString);
        }
    }
}
