/*
 * Declares a one-table DataSet of areas. The table starts out named BrironexDataTable and is
 * renamed Area_Mas right after it is added; the field keeps the reference that the property
 * returns.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Area master.</summary>
    public class dsArea : BrironexDataSet
    {
        protected dtArea dtArea_Mas;

        public dsArea()
        {
            this.DataSetName = "NewDataSet";
            this.dtArea_Mas = new dtArea();
            this.Tables.Add(this.dtArea_Mas);
            this.Tables["BrironexDataTable"].TableName = "Area_Mas";
        }

        public dtArea Area_Mas
        {
            get { return this.dtArea_Mas; }
        }
    }

    public class dtArea : BrironexDataTable<drArea>
    {
        public dtArea()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Area", typeof(System.String));
            AddColumn("FKRegionID", typeof(System.Int64));
            // The table keeps the Region text beside the FKRegionID key. The row exposes both,
            // while PKID, FKUserID and DATE_MODIFIED are reached only by column name.
            AddColumn("Region", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drArea : BrironexDataRow
    {
        public drArea(DataRowBuilder builder) : base(builder) { }

        public string Area
        {
            // An unset Area reads as "".
            get { return Get<string>("Area"); }
            set { Set("Area", value); }
        }

        public long FKRegionID
        {
            // An unset FKRegionID reads as 0; setting it does not change the Region text.
            get { return Get<long>("FKRegionID"); }
            set { Set("FKRegionID", value); }
        }

        public string Region
        {
            get { return Get<string>("Region"); }
            set { Set("Region", value); }
        }
    }
}
