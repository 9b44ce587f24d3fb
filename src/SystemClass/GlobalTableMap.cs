using System;
using System.Collections.Generic;
using System.Data;

namespace SystemClass
{
    /// <summary>
    /// Names of a table's columns as users see them (Excel import and export): a column's caption
    /// is its description (the MS_Description property of the column in the database); a column
    /// without one keeps its own name.
    /// </summary>
    internal static class GlobalTableMap
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Maps = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        private static Dictionary<string, string> Map(string TableName, string ConnectionString)
        {
            if (!Maps.TryGetValue(TableName, out Dictionary<string, string> map))
            {
                map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                DataSet ds = GlobalConnection.GetDataSet(null, "Select c.name As ColumnName, Cast(ep.value As nvarchar(256)) As Caption "
                    + "From sys.columns c Join sys.extended_properties ep On ep.major_id = c.object_id And ep.minor_id = c.column_id "
                    + "And ep.name = 'MS_Description' Where c.object_id = Object_ID(@TableName)",
                    new[] { "TableName" }, new object[] { TableName }, ConnectionString);
                foreach (DataRow dr in ds.Tables[0].Rows)
                    map[Convert.ToString(dr["ColumnName"])] = Convert.ToString(dr["Caption"]);
                Maps[TableName] = map;
            }
            return map;
        }

        /// <summary>Captions the first table's columns with their descriptions.</summary>
        public static DataSet Mapping(DataSet ds, string TableName, string ConnectionString = "")
        {
            if (ds == null || ds.Tables.Count == 0) return ds;
            Dictionary<string, string> map = Map(TableName, ConnectionString);
            foreach (DataColumn dc in ds.Tables[0].Columns)
                if (map.TryGetValue(dc.ColumnName, out string caption)) dc.Caption = caption;
            return ds;
        }

        /// <summary>Names (and captions) the first table's columns back with the table's column names.</summary>
        public static DataSet ReverseMapping(DataSet ds, string TableName, string ConnectionString = "")
        {
            if (ds == null || ds.Tables.Count == 0) return ds;
            Dictionary<string, string> map = Map(TableName, ConnectionString);
            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                foreach (KeyValuePair<string, string> kv in map)
                {
                    if (string.Equals(kv.Value, dc.ColumnName, StringComparison.OrdinalIgnoreCase) || string.Equals(kv.Value, dc.Caption, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!ds.Tables[0].Columns.Contains(kv.Key) || dc.ColumnName == kv.Key) dc.ColumnName = kv.Key;
                        break;
                    }
                }
                dc.Caption = dc.ColumnName;
            }
            return ds;
        }
    }
}
