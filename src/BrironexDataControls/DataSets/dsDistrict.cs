/*
 * Builds a one-table district set. The set constructor creates a dtDistrict, adds it to the set,
 * then renames it to District_Mas. The District_Mas property returns that same instance from the
 * field rather than looking it up by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>District master.</summary>
    public class dsDistrict : BrironexDataSet
    {
        protected dtDistrict dtDistrict_Mas;

        public dsDistrict()
        {
            // This set name differs from the type name. DataSet writes DataSetName as the XML root
            // element, so XML written from this set carries "NewDataSet" there.
            this.DataSetName = "NewDataSet";
            this.dtDistrict_Mas = new dtDistrict();
            this.Tables.Add(this.dtDistrict_Mas);
            // dtDistrict passes no table name, so the rename finds the table under
            // "BrironexDataTable". If that default ever differs, the DataTableCollection indexer
            // returns null and this line throws.
            this.Tables["BrironexDataTable"].TableName = "District_Mas";
        }

        public dtDistrict District_Mas
        {
            get { return this.dtDistrict_Mas; }
        }
    }

    public class dtDistrict : BrironexDataTable<drDistrict>
    {
        public dtDistrict()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("District", typeof(System.String));
            AddColumn("FKStateID", typeof(System.Int64));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drDistrict : BrironexDataRow
    {
        public drDistrict(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// Only District and FKStateID have typed properties. PKID, FKUserID and DATE_MODIFIED have
        /// none and must be reached by column name.
        /// </summary>
        public string District
        {
            get { return Get<string>("District"); }
            set { Set("District", value); }
        }

        public long FKStateID
        {
            get { return Get<long>("FKStateID"); }
            set { Set("FKStateID", value); }
        }
    }
}
