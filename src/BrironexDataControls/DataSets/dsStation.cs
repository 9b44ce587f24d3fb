/*
 * Defines a data set with one station table, named Station_Mas and reached through a property that
 * finds it by that name. Rows are drStation objects with a property for each of the five columns.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsStation : BrironexDataSet
    {
        public dsStation()
        {
            this.DataSetName = "dsStation";
            this.Tables.Add(new dtStationMas());
        }

        public dtStationMas Station_Mas => (dtStationMas)this.Tables["Station_Mas"];
    }

    public class dtStationMas : BrironexDataTable<drStation>
    {
        public dtStationMas() : this("Station_Mas") { }

        public dtStationMas(string tableName) : base(tableName)
        {
            AddColumn("Station", typeof(string));
            AddColumn("FKDistrictID", typeof(long));
            AddColumn("District", typeof(string));
            AddColumn("FKUserID", typeof(long));
            // PKID is added last here, unlike most tables in these files. The accessors go by
            // name, so column order does not affect them; it matters only to code that reads
            // columns by position.
            AddColumn("PKID", typeof(long));
        }
    }

    public class drStation : BrironexDataRow
    {
        public drStation(DataRowBuilder builder) : base(builder) { }

        public string District { get => Get<string>("District"); set => Set("District", value); }

        public long FKDistrictID { get => Get<long>("FKDistrictID"); set => Set("FKDistrictID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string Station { get => Get<string>("Station"); set => Set("Station", value); }
    }
}
