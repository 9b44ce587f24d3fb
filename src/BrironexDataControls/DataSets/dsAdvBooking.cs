/*
 * Declares a one-table DataSet of advance bookings. The table begins with the default name
 * BrironexDataTable and is renamed AdvBooking once added; the field keeps the reference that the
 * property returns. Its rows type the dates as DateTime, so an unset date reads as
 * DateTime.MinValue.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Advance room bookings.</summary>
    public class dsAdvBooking : BrironexDataSet
    {
        protected dtAdvBooking dtAdvBooking;

        public dsAdvBooking()
        {
            this.DataSetName = "NewDataSet";
            this.dtAdvBooking = new dtAdvBooking();
            this.Tables.Add(this.dtAdvBooking);
            this.Tables["BrironexDataTable"].TableName = "AdvBooking";
        }

        public dtAdvBooking AdvBooking
        {
            get { return this.dtAdvBooking; }
        }
    }

    public class dtAdvBooking : BrironexDataTable<drAdvBooking>
    {
        public dtAdvBooking()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("BookingDate", typeof(System.DateTime));
            AddColumn("FKAccomTypeID", typeof(System.Int64));
            AddColumn("FKAccomID", typeof(System.Int64));
            AddColumn("FromDate", typeof(System.DateTime));
            AddColumn("FromTime", typeof(System.String));
            AddColumn("ToDate", typeof(System.DateTime));
            AddColumn("Reference", typeof(System.String));
            // FKUserID and DATE_MODIFIED have no typed property on drAdvBooking.
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drAdvBooking : BrironexDataRow
    {
        public drAdvBooking(DataRowBuilder builder) : base(builder) { }

        public long PKID
        {
            get { return Get<long>("PKID"); }
            set { Set("PKID", value); }
        }

        public DateTime BookingDate
        {
            // Get<DateTime> turns DBNull into default(DateTime), which is DateTime.MinValue.
            // Unlike the nullable dates of drBranch, an unset date here looks the same as a stored
            // MinValue. FromDate and ToDate behave the same way.
            get { return Get<DateTime>("BookingDate"); }
            set { Set("BookingDate", value); }
        }

        public long FKAccomTypeID
        {
            get { return Get<long>("FKAccomTypeID"); }
            set { Set("FKAccomTypeID", value); }
        }

        public long FKAccomID
        {
            // An unset FKAccomID reads as 0, and so does FKAccomTypeID.
            get { return Get<long>("FKAccomID"); }
            set { Set("FKAccomID", value); }
        }

        public DateTime FromDate
        {
            get { return Get<DateTime>("FromDate"); }
            set { Set("FromDate", value); }
        }

        public string FromTime
        {
            // FromTime is a separate text column, not part of FromDate; an unset value reads as an
            // empty string.
            get { return Get<string>("FromTime"); }
            set { Set("FromTime", value); }
        }

        public DateTime ToDate
        {
            get { return Get<DateTime>("ToDate"); }
            set { Set("ToDate", value); }
        }

        public string Reference
        {
            // Reference reads as "" when unset, and setting null stores DBNull.
            get { return Get<string>("Reference"); }
            set { Set("Reference", value); }
        }
    }
}
