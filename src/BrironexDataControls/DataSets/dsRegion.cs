/*
 * Builds a data set with one region table, which the constructor creates, adds and renames to
 * Region_Mas. Rows are drRegion objects whose properties read and write columns by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Region master.</summary>
    public class dsRegion : BrironexDataSet
    {
        /// <summary>
        /// Held so Region_Mas needs no lookup by name.
        /// </summary>
        protected dtRegion dtRegion_Mas;

        public dsRegion()
        {
            this.DataSetName = "NewDataSet";
            this.dtRegion_Mas = new dtRegion();
            this.Tables.Add(this.dtRegion_Mas);
            // The lookup only finds the table while it still carries the name BrironexDataTable.
            // If it does not, the indexer returns null and this line throws a
            // NullReferenceException.
            this.Tables["BrironexDataTable"].TableName = "Region_Mas";
        }

        public dtRegion Region_Mas
        {
            get { return this.dtRegion_Mas; }
        }
    }

    public class dtRegion : BrironexDataTable<drRegion>
    {
        public dtRegion()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Region", typeof(System.String));
            AddColumn("FKZoneID", typeof(System.Int64));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drRegion : BrironexDataRow
    {
        public drRegion(DataRowBuilder builder) : base(builder) { }

        public string Region
        {
            get { return Get<string>("Region"); }
            set { Set("Region", value); }
        }

        public long FKZoneID
        {
            get { return Get<long>("FKZoneID"); }
            set { Set("FKZoneID", value); }
        }
    }
}
