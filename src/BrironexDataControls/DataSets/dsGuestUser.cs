/*
 * Defines a one-table guest user set, GuestUser_Mas, with nine columns. drGuestUser types six of
 * them, while PKID, GuestUser and FKUserID are reached by column name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Guest user register.</summary>
    public class dsGuestUser : BrironexDataSet
    {
        public dsGuestUser()
        {
            this.DataSetName = "dsGuestUser";
            this.Tables.Add(new dtGuestUser());
        }

        public dtGuestUser GuestUser_Mas => (dtGuestUser)this.Tables["GuestUser_Mas"];
    }

    /// <summary>Typed table whose rows are <see cref="drGuestUser"/>.</summary>
    public class dtGuestUser : BrironexDataTable<drGuestUser>
    {
        /// <summary>
        /// The default name must match the lookup in dsGuestUser.GuestUser_Mas, or that property
        /// returns null.
        /// </summary>
        public dtGuestUser() : this("GuestUser_Mas") { }

        public dtGuestUser(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("GuestUser", typeof(string));
            // The column is named "Prifix" and the row property uses the same spelling, so both
            // must change together.
            AddColumn("Prifix", typeof(string));
            AddColumn("FName", typeof(string));
            AddColumn("FKCompanyID", typeof(long));
            AddColumn("DOJ", typeof(DateTime));
            AddColumn("Address", typeof(string));
            AddColumn("Station", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drGuestUser : BrironexDataRow
    {
        public drGuestUser(DataRowBuilder builder) : base(builder) { }

        public string Prifix { get => Get<string>("Prifix"); set => Set("Prifix", value); }

        public string FName { get => Get<string>("FName"); set => Set("FName", value); }

        public long FKCompanyID { get => Get<long>("FKCompanyID"); set => Set("FKCompanyID", value); }

        /// <summary>
        /// DOJ returns the raw indexer value as object, so an unset date comes back as DBNull.Value
        /// rather than a DateTime.
        /// </summary>
        public object DOJ { get => this["DOJ"]; set => Set("DOJ", value); }

        public string Address { get => Get<string>("Address"); set => Set("Address", value); }

        public string Station { get => Get<string>("Station"); set => Set("Station", value); }
    }
}
