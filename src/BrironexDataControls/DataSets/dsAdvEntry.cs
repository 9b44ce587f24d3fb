/*
 * Declares a one-table DataSet of advances whose table names itself AdvEntry_Dtl. The DataSet
 * property uses that name to find the table again.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Advance paid to an employee on a date.</summary>
    public class dsAdvEntry : BrironexDataSet
    {
        public dsAdvEntry()
        {
            this.DataSetName = "dsAdvEntry";
            this.Tables.Add(new dtAdvEntry());
        }

        public dtAdvEntry AdvEntry_Dtl => (dtAdvEntry)this.Tables["AdvEntry_Dtl"];
    }

    /// <summary>Typed table whose rows are <see cref="drAdvEntry"/>.</summary>
    public class dtAdvEntry : BrironexDataTable<drAdvEntry>
    {
        public dtAdvEntry() : this("AdvEntry_Dtl") { }

        public dtAdvEntry(string tableName) : base(tableName)
        {
            // PKID and FKUserID have no typed property on drAdvEntry.
            AddColumn("PKID", typeof(long));
            AddColumn("FKEmpID", typeof(long));
            AddColumn("Employee", typeof(string));
            AddColumn("AdvDt", typeof(DateTime));
            AddColumn("AdvAmount", typeof(decimal));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drAdvEntry : BrironexDataRow
    {
        public drAdvEntry(DataRowBuilder builder) : base(builder) { }

        public long FKEmpID { get => Get<long>("FKEmpID"); set => Set("FKEmpID", value); }

        public string Employee { get => Get<string>("Employee"); set => Set("Employee", value); }

        /// <summary>
        /// Returns the raw value, so an unset AdvDt is DBNull.Value and not DateTime.MinValue;
        /// callers test for DBNull before casting to DateTime.
        /// </summary>
        public object AdvDt { get => this["AdvDt"]; set => Set("AdvDt", value); }

        /// <summary>
        /// An unset amount reads as 0 through Get&lt;decimal&gt;.
        /// </summary>
        public decimal AdvAmount { get => Get<decimal>("AdvAmount"); set => Set("AdvAmount", value); }
    }
}
