/*
 * Declares a one-table DataSet for room master rows. The table starts out named BrironexDataTable
 * and is renamed Accommodation_Mas right after it is added; the field keeps the reference that the
 * property returns.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Rooms: the row the room master edits.</summary>
    public class dsAccommodation : BrironexDataSet
    {
        protected dtAccommodationMas dtAccommodation_Mas;

        public dsAccommodation()
        {
            this.DataSetName = "NewDataSet";
            this.dtAccommodation_Mas = new dtAccommodationMas();
            this.Tables.Add(this.dtAccommodation_Mas);
            this.Tables["BrironexDataTable"].TableName = "Accommodation_Mas";
        }

        public dtAccommodationMas Accommodation_Mas
        {
            get { return this.dtAccommodation_Mas; }
        }
    }

    public class dtAccommodationMas : BrironexDataTable<drAccommodationMas>
    {
        public dtAccommodationMas()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Description", typeof(System.String));
            AddColumn("FKAccomTypeID", typeof(System.Int64));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    /// <summary>
    /// Only Description is typed. PKID, FKAccomTypeID, FKUserID and DATE_MODIFIED are reached by
    /// column name.
    /// </summary>
    public class drAccommodationMas : BrironexDataRow
    {
        public drAccommodationMas(DataRowBuilder builder) : base(builder) { }

        public string Description
        {
            // An unset Description reads as an empty string, never null.
            get { return Get<string>("Description"); }
            set { Set("Description", value); }
        }
    }
}
