/*
 * Defines a typed DataSet with one zone master table, whose rows expose the Zone column through
 * Get and Set.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Zone master.</summary>
    public class dsZone : BrironexDataSet
    {
        protected dtZone dtZone_Mas;

        public dsZone()
        {
            this.DataSetName = "NewDataSet";
            this.dtZone_Mas = new dtZone();
            this.Tables.Add(this.dtZone_Mas);
            // Renames the table, found by its default name, to Zone_Mas. If no table of that name
            // was added, the lookup returns null and this line throws.
            this.Tables["BrironexDataTable"].TableName = "Zone_Mas";
        }

        public dtZone Zone_Mas
        {
            get { return this.dtZone_Mas; }
        }
    }

    public class dtZone : BrironexDataTable<drZone>
    {
        public dtZone()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Zone", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drZone : BrironexDataRow
    {
        public drZone(DataRowBuilder builder) : base(builder) { }

        public string Zone
        {
            get { return Get<string>("Zone"); }
            set { Set("Zone", value); }
        }
    }
}
