/*
 * Locality master data set holding one typed table of localities, each tied to an area by FKAreaID
 * and stamped with a user ID and a modification date. The data set builds the table, adds it, then
 * renames it to Locality_Mas. drLocality gives typed access to the locality name and its area.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Locality master.</summary>
    public class dsLocality : BrironexDataSet
    {
        protected dtLocality dtLocality_Mas;

        public dsLocality()
        {
            this.DataSetName = "NewDataSet";
            this.dtLocality_Mas = new dtLocality();
            this.Tables.Add(this.dtLocality_Mas);
            // The dtLocality constructor passes no name, so the table just added is looked up here
            // as BrironexDataTable. If it carried another name, the indexer would return null and
            // this line would throw.
            this.Tables["BrironexDataTable"].TableName = "Locality_Mas";
        }

        public dtLocality Locality_Mas
        {
            get { return this.dtLocality_Mas; }
        }
    }

    public class dtLocality : BrironexDataTable<drLocality>
    {
        public dtLocality()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Locality", typeof(System.String));
            AddColumn("FKAreaID", typeof(System.Int64));
            AddColumn("Area", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drLocality : BrironexDataRow
    {
        public drLocality(DataRowBuilder builder) : base(builder) { }

        public string Locality
        {
            get { return Get<string>("Locality"); }
            set { Set("Locality", value); }
        }

        public long FKAreaID
        {
            get { return Get<long>("FKAreaID"); }
            set { Set("FKAreaID", value); }
        }

        public string Area
        {
            get { return Get<string>("Area"); }
            set { Set("Area", value); }
        }
    }
}
