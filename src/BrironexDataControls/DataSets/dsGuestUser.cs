using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Guest user register.</summary>
    public class dsGuestUser : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsGuestUser()
        {
            this.DataSetName = "NewDataSet";
            this.GuestUser_Mas = new dtGuestUser();
            this.GuestUser_Mas.TableName = "GuestUser_Mas";
            this.Tables.Add(this.GuestUser_Mas);
        }

        public dtGuestUser GuestUser_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drGuestUser"/>.</summary>
    public class dtGuestUser : BrironexDataTable<drGuestUser>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtGuestUser()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("GuestUser", typeof(System.String));
            this.AddColumn("Prifix", typeof(System.String));
            this.AddColumn("FName", typeof(System.String));
            this.AddColumn("FKCompanyID", typeof(System.Int64));
            this.AddColumn("DOJ", typeof(System.DateTime));
            this.AddColumn("Address", typeof(System.String));
            this.AddColumn("Station", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drGuestUser : BrironexDataRow
    {
        public drGuestUser(DataRowBuilder builder) : base(builder) { }

        public string Prifix { get => this.Get<string>("Prifix"); set => this.Set("Prifix", value); }

        public string FName { get => this.Get<string>("FName"); set => this.Set("FName", value); }

        public long FKCompanyID { get => this.Get<long>("FKCompanyID"); set => this.Set("FKCompanyID", value); }

        public object DOJ { get => this["DOJ"]; set => this.Set("DOJ", value); }

        public string Address { get => this.Get<string>("Address"); set => this.Set("Address", value); }

        public string Station { get => this.Get<string>("Station"); set => this.Set("Station", value); }
    }
}
