/*
 * Builds a data set with one state table, which the constructor creates, adds and renames to
 * State_Mas. Rows are drState objects whose properties read and write columns by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>State master.</summary>
    public class dsState : BrironexDataSet
    {
        /// <summary>
        /// Held so State_Mas needs no lookup by name.
        /// </summary>
        protected dtState dtState_Mas;

        public dsState()
        {
            this.DataSetName = "NewDataSet";
            this.dtState_Mas = new dtState();
            this.Tables.Add(this.dtState_Mas);
            // The lookup only finds the table while it still carries the name BrironexDataTable.
            // If it does not, the indexer returns null and this line throws a
            // NullReferenceException.
            this.Tables["BrironexDataTable"].TableName = "State_Mas";
        }

        public dtState State_Mas
        {
            get { return this.dtState_Mas; }
        }
    }

    public class dtState : BrironexDataTable<drState>
    {
        public dtState()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("State", typeof(System.String));
            AddColumn("FKCountryID", typeof(System.Int64));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drState : BrironexDataRow
    {
        public drState(DataRowBuilder builder) : base(builder) { }

        public string State
        {
            get { return Get<string>("State"); }
            set { Set("State", value); }
        }

        public long FKCountryID
        {
            get { return Get<long>("FKCountryID"); }
            set { Set("FKCountryID", value); }
        }
    }
}
