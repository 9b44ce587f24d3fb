using System;
using System.Collections;
using System.Data;

namespace BrironexDataControls
{
    /// <summary>Base of the typed tables: rows can be enumerated, summed, selected and added.</summary>
    public class BrironexDataTable : DataTable, IEnumerable
    {
        public BrironexDataTable() : base("BrironexDataTable") { }

        public BrironexDataTable(string tableName) : base(tableName) { }

        public int Count
        {
            get { return this.Rows.Count; }
        }

        protected BrironexDataColumn AddColumn(string columnName, Type dataType)
        {
            BrironexDataColumn column = new BrironexDataColumn(columnName, dataType);
            this.Columns.Add(column);
            return column;
        }

        /// <summary>Adds a column with its caption and the value new rows take.</summary>
        public BrironexDataColumn AddDataColumn(string columnName, Type dataType, string caption, object defaultValue)
        {
            BrironexDataColumn column = AddColumn(columnName, dataType);
            column.Caption = caption;
            column.DefaultValue = defaultValue;
            return column;
        }

        protected BrironexDataColumn Column(string columnName)
        {
            return this.Columns[columnName] as BrironexDataColumn;
        }

        public void AddRow(DataRow row)
        {
            this.Rows.Add(row);
        }

        /// <summary>Sum of a numeric column over the rows that pass the filter; 0 when none do.</summary>
        public decimal ComputeSum(string columnName, string filter)
        {
            object sum = this.Compute("Sum(" + columnName + ")", filter);
            return sum == null || sum == DBNull.Value ? 0 : Convert.ToDecimal(sum);
        }

        /// <summary>Largest value of a numeric column over the rows that pass the filter; 0 when none do.</summary>
        public decimal ComputeMax(string columnName, string filter)
        {
            object max = this.Compute("Max(" + columnName + ")", filter);
            return max == null || max == DBNull.Value ? 0 : Convert.ToDecimal(max);
        }

        /// <summary>Adds a new row holding the values of the same-named columns of <paramref name="source"/>.</summary>
        public void AddNewRowByItemArray(DataRow source)
        {
            DataRow row = this.NewRow();
            UpdateRowByItemArray(source, row);
            this.Rows.Add(row);
        }

        /// <summary>Copies the values of the same-named columns of <paramref name="source"/> into <paramref name="target"/>.</summary>
        public void UpdateRowByItemArray(DataRow source, DataRow target)
        {
            foreach (DataColumn column in this.Columns)
            {
                if (source.Table.Columns.Contains(column.ColumnName))
                    target[column.ColumnName] = source[column.ColumnName];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return this.Rows.GetEnumerator();
        }
    }
}
