/*
 * Declares a one-table DataSet whose table names itself AWACS_Dtl through its default constructor.
 * The DataSet adds it without renaming, and its property finds it again by that name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsAWACSDtl : BrironexDataSet
    {
        public dsAWACSDtl()
        {
            this.DataSetName = "dsAWACSDtl";
            this.Tables.Add(new dtAWACSDtl());
        }

        /// <summary>
        /// Looks the table up by name on every call; if the table were renamed, the lookup would
        /// give null and so would this property.
        /// </summary>
        public dtAWACSDtl AWACS_Dtl => (dtAWACSDtl)this.Tables["AWACS_Dtl"];
    }

    public class dtAWACSDtl : BrironexDataTable<drAWACSDtl>
    {
        public dtAWACSDtl() : this("AWACS_Dtl") { }

        public dtAWACSDtl(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("AWACSCode", typeof(string));
            AddColumn("AWACSUserName", typeof(string));
            AddColumn("AWACSPwd", typeof(string));
            AddColumn("IssueDate", typeof(DateTime));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drAWACSDtl : BrironexDataRow
    {
        public drAWACSDtl(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// An unset PKID reads as 0 through Get&lt;long&gt;.
        /// </summary>
        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string AWACSCode { get => Get<string>("AWACSCode"); set => Set("AWACSCode", value); }

        public string AWACSUserName { get => Get<string>("AWACSUserName"); set => Set("AWACSUserName", value); }

        public string AWACSPwd { get => Get<string>("AWACSPwd"); set => Set("AWACSPwd", value); }

        /// <summary>
        /// Read through Get&lt;object&gt;, so an unset date comes back as DBNull.Value rather than
        /// a default DateTime; callers must test for DBNull before casting.
        /// </summary>
        public object IssueDate { get => Get<object>("IssueDate"); set => Set("IssueDate", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }
    }
}
