/*
 * Builds a DataSet of three typed tables: room types, the charge lines of a type and the rooms.
 * Each table is made with the parameterless constructor, which names it BrironexDataTable, so the
 * constructor renames each one right after adding it. The fields keep direct references, and the
 * properties return those rather than looking tables up by name. Rows in the two detail tables
 * carry a ModeForm edit status.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Room types with their charge lines and the rooms generated from the From to TO range.</summary>
    public class dsAccomType : BrironexDataSet
    {
        protected dtAccomType dtAccomType_Mas;
        protected dtAccomChargeDtl dtAccomCharge_Dtl;
        protected dtAccommodation dtAccommodation;

        public dsAccomType()
        {
            this.DataSetName = "NewDataSet";
            this.dtAccomType_Mas = new dtAccomType();
            this.Tables.Add(this.dtAccomType_Mas);
            // The rename must come before the next Add. Table names in a DataSet must be unique,
            // so adding a second table still called BrironexDataTable would throw a
            // DuplicateNameException.
            this.Tables["BrironexDataTable"].TableName = "AccomType_Mas";
            this.dtAccomCharge_Dtl = new dtAccomChargeDtl();
            this.Tables.Add(this.dtAccomCharge_Dtl);
            this.Tables["BrironexDataTable"].TableName = "AccomCharge_Dtl";
            this.dtAccommodation = new dtAccommodation();
            this.Tables.Add(this.dtAccommodation);
            this.Tables["BrironexDataTable"].TableName = "Accommodation";
        }

        public dtAccomType AccomType_Mas
        {
            get { return this.dtAccomType_Mas; }
        }

        public dtAccomChargeDtl AccomCharge_Dtl
        {
            get { return this.dtAccomCharge_Dtl; }
        }

        public dtAccommodation Accommodation
        {
            get { return this.dtAccommodation; }
        }
    }

    /// <summary>
    /// FKUserID and DATE_MODIFIED have no typed property on drAccomType and are read by column
    /// name.
    /// </summary>
    public class dtAccomType : BrironexDataTable<drAccomType>
    {
        public dtAccomType()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Description", typeof(System.String));
            AddColumn("From", typeof(System.Int32));
            AddColumn("TO", typeof(System.Int32));
            AddColumn("Prifix", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drAccomType : BrironexDataRow
    {
        public drAccomType(DataRowBuilder builder) : base(builder) { }

        public long PKID
        {
            get { return Get<long>("PKID"); }
            set { Set("PKID", value); }
        }

        public string Description
        {
            get { return Get<string>("Description"); }
            set { Set("Description", value); }
        }

        public int From
        {
            // A DBNull From or TO reads as 0 through Get<int>, so a row whose range was never set
            // shows 0 to 0.
            get { return Get<int>("From"); }
            set { Set("From", value); }
        }

        public int TO
        {
            get { return Get<int>("TO"); }
            set { Set("TO", value); }
        }

        public string Prifix
        {
            // An unset Prifix reads as an empty string, and assigning null stores DBNull; for
            // example, Prifix = null then reads "".
            get { return Get<string>("Prifix"); }
            set { Set("Prifix", value); }
        }
    }

    public class dtAccomChargeDtl : BrironexDataTable<drAccomChargeDtl>
    {
        public dtAccomChargeDtl()
        {
            AddColumn("FKProdID", typeof(System.Int64));
            AddColumn("ModeForm", typeof(System.Int32));
        }
    }

    public class drAccomChargeDtl : BrironexDataRow
    {
        public drAccomChargeDtl(DataRowBuilder builder) : base(builder) { }

        public long FKProdID
        {
            get { return Get<long>("FKProdID"); }
            set { Set("FKProdID", value); }
        }

        /// <summary>
        /// ModeForm holds the row's edit status; the value 2 is enEditStatus.Cancel, which marks a
        /// row left out of the save.
        /// </summary>
        public int ModeForm
        {
            get { return Get<int>("ModeForm"); }
            set { Set("ModeForm", value); }
        }
    }

    /// <summary>
    /// This table has a ModeForm column, but drAccommodation has no property for it, so it is read
    /// or written by column name.
    /// </summary>
    public class dtAccommodation : BrironexDataTable<drAccommodation>
    {
        public dtAccommodation()
        {
            AddColumn("FKAccomTypeID", typeof(System.Int64));
            AddColumn("Alias", typeof(System.String));
            AddColumn("Description", typeof(System.String));
            AddColumn("Status", typeof(System.Char));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("ModeForm", typeof(System.Int32));
        }
    }

    public class drAccommodation : BrironexDataRow
    {
        public drAccommodation(DataRowBuilder builder) : base(builder) { }

        public long FKAccomTypeID
        {
            get { return Get<long>("FKAccomTypeID"); }
            set { Set("FKAccomTypeID", value); }
        }

        public string Alias
        {
            get { return Get<string>("Alias"); }
            set { Set("Alias", value); }
        }

        public string Description
        {
            get { return Get<string>("Description"); }
            set { Set("Description", value); }
        }

        public char Status
        {
            // Status is a Char column; an unset value reads as '\0' because Get<char> returns
            // default(char) for DBNull.
            get { return Get<char>("Status"); }
            set { Set("Status", value); }
        }

        public long FKUserID
        {
            get { return Get<long>("FKUserID"); }
            set { Set("FKUserID", value); }
        }
    }
}
