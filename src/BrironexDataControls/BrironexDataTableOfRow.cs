/*
 * Makes a table build and return rows of one typed row class. The two overrides make NewRow, and
 * so GetNewRow, create a TRow, which lets the indexer and both GetSelectedRows overloads cast
 * every row of the table back to TRow.
 */
using System;
using System.Data;
using System.Linq;

namespace BrironexDataControls
{
    /// <summary>A typed table whose rows are <typeparamref name="TRow"/>.</summary>
    public class BrironexDataTable<TRow> : BrironexDataTable where TRow : BrironexDataRow
    {
        public BrironexDataTable() { }

        public BrironexDataTable(string tableName) : base(tableName) { }

        public TRow this[int index]
        {
            get { return (TRow)this.Rows[index]; }
        }

        public TRow GetNewRow()
        {
            return (TRow)this.NewRow();
        }

        public TRow[] GetSelectedRows(string filter)
        {
            return this.Select(filter).Cast<TRow>().ToArray();
        }

        public TRow[] GetSelectedRows(string filter, string sort)
        {
            return this.Select(filter, sort).Cast<TRow>().ToArray();
        }

        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            // TRow must have a public constructor that takes one DataRowBuilder; without it
            // CreateInstance throws the first time a row is made.
            return (TRow)Activator.CreateInstance(typeof(TRow), builder);
        }
    }
}
