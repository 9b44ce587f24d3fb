/*
 * Builds a data set with one status table, which the constructor creates, adds and renames to
 * Status_Mas. Rows are drStatus objects that expose only the Name column.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Status master.</summary>
    public class dsStatus : BrironexDataSet
    {
        /// <summary>
        /// Held so Status_Mas needs no lookup by name.
        /// </summary>
        protected dtStatus dtStatus_Mas;

        public dsStatus()
        {
            this.DataSetName = "NewDataSet";
            this.dtStatus_Mas = new dtStatus();
            this.Tables.Add(this.dtStatus_Mas);
            // Works only while the table still carries the name BrironexDataTable. Otherwise the
            // indexer returns null and this line throws.
            this.Tables["BrironexDataTable"].TableName = "Status_Mas";
        }

        public dtStatus Status_Mas
        {
            get { return this.dtStatus_Mas; }
        }
    }

    public class dtStatus : BrironexDataTable<drStatus>
    {
        public dtStatus()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Name", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drStatus : BrironexDataRow
    {
        public drStatus(DataRowBuilder builder) : base(builder) { }

        public string Name
        {
            get { return Get<string>("Name"); }
            set { Set("Name", value); }
        }
    }
}
