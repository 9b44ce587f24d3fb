/*
 * Declares a one-table DataSet of area allocations, where each row links FKReferID to five other
 * Int64 keys: region, zone, locality, area and FKMktCompanyID. The table is created as
 * BrironexDataTable and renamed AreaAllocation_Mas right after the Add.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Areas allocated to a referrer.</summary>
    public class dsAreaAllocation : BrironexDataSet
    {
        protected dtAreaAllocation dtAreaAllocation_Mas;

        public dsAreaAllocation()
        {
            this.DataSetName = "NewDataSet";
            this.dtAreaAllocation_Mas = new dtAreaAllocation();
            this.Tables.Add(this.dtAreaAllocation_Mas);
            this.Tables["BrironexDataTable"].TableName = "AreaAllocation_Mas";
        }

        public dtAreaAllocation AreaAllocation_Mas
        {
            get { return this.dtAreaAllocation_Mas; }
        }
    }

    public class dtAreaAllocation : BrironexDataTable<drAreaAllocation>
    {
        public dtAreaAllocation()
        {
            // PKID, FKUserID and DATE_MODIFIED have no typed property on drAreaAllocation.
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("FKReferID", typeof(System.Int64));
            AddColumn("FKRegionID", typeof(System.Int64));
            AddColumn("FKZoneID", typeof(System.Int64));
            AddColumn("FKLocalityID", typeof(System.Int64));
            AddColumn("FKAreaID", typeof(System.Int64));
            AddColumn("FKMktCompanyID", typeof(System.Int64));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drAreaAllocation : BrironexDataRow
    {
        public drAreaAllocation(DataRowBuilder builder) : base(builder) { }

        public long FKReferID
        {
            // Every key here reads DBNull as 0 through Get<long>, so a key that was never set
            // cannot be told apart from one set to 0; test row.IsNull(column) when the difference
            // matters.
            get { return Get<long>("FKReferID"); }
            // Set stores the boxed long, so assigning 0 stores 0, not DBNull.
            set { Set("FKReferID", value); }
        }

        public long FKRegionID
        {
            get { return Get<long>("FKRegionID"); }
            set { Set("FKRegionID", value); }
        }

        public long FKZoneID
        {
            get { return Get<long>("FKZoneID"); }
            set { Set("FKZoneID", value); }
        }

        public long FKLocalityID
        {
            get { return Get<long>("FKLocalityID"); }
            set { Set("FKLocalityID", value); }
        }

        public long FKAreaID
        {
            get { return Get<long>("FKAreaID"); }
            set { Set("FKAreaID", value); }
        }

        public long FKMktCompanyID
        {
            // FKMktCompanyID follows the same DBNull-as-0 rule.
            get { return Get<long>("FKMktCompanyID"); }
            set { Set("FKMktCompanyID", value); }
        }
    }
}
