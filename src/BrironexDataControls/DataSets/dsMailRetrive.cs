/*
 * Builds a two-table data set. Mail_Account carries the server, user name and password of an
 * account, plus a Body column, and Mail_Detail receives the mails read. Both tables are added
 * under fixed names that the two accessor properties look up again, so each table name and its
 * property string have to match.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>A mail account to read mail from (Mail_Account) and the mails read (Mail_Detail).</summary>
    public class dsMailRetrive : BrironexDataSet
    {
        public dsMailRetrive()
        {
            this.DataSetName = "dsMailRetrive";
            this.Tables.Add(new dtMailAccount());
            this.Tables.Add(new dtMailDetail());
        }

        /// <summary>
        /// DataTableCollection returns null for a name it does not hold, so these casts yield null
        /// instead of throwing if a table is renamed.
        /// </summary>
        public dtMailAccount Mail_Account => (dtMailAccount)this.Tables["Mail_Account"];

        public dtMailDetail Mail_Detail => (dtMailDetail)this.Tables["Mail_Detail"];
    }

    public class dtMailAccount : BrironexDataTable<drMailAccount>
    {
        public dtMailAccount() : this("Mail_Account") { }

        public dtMailAccount(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("ServerName", typeof(string));
            AddColumn("UserName", typeof(string));
            AddColumn("Password", typeof(string));
            // Body has no typed property on drMailAccount and is reached by column name.
            AddColumn("Body", typeof(string));
        }
    }

    public class drMailAccount : BrironexDataRow
    {
        public drMailAccount(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string ServerName { get => Get<string>("ServerName"); set => Set("ServerName", value); }

        public string UserName { get => Get<string>("UserName"); set => Set("UserName", value); }

        public string Password { get => Get<string>("Password"); set => Set("Password", value); }
    }

    public class dtMailDetail : BrironexDataTable<drMailDetail>
    {
        public dtMailDetail() : this("Mail_Detail") { }

        /// <summary>
        /// Passes only the name to the base and adds no columns itself.
        /// </summary>
        public dtMailDetail(string tableName) : base(tableName) { }
    }

    public class drMailDetail : BrironexDataRow
    {
        public drMailDetail(DataRowBuilder builder) : base(builder) { }
    }
}
