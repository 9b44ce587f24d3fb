/*
 * Builds a DataSet of an address-book entry table and a licence table. Each is created under the
 * default name BrironexDataTable and renamed right after it is added, so the second Add does not
 * clash with the first. The entry table hands out drAddressBook rows. The licence table is a
 * non-generic BrironexDataTable, so its rows are plain DataRow objects.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Address book entry and its licence rows.</summary>
    public class dsAddressBook : BrironexDataSet
    {
        protected dtAddressBook dttblAddressBook_Mas;
        protected dtAddressBookLic dtLicDetail;

        public dsAddressBook()
        {
            this.DataSetName = "NewDataSet";
            this.dttblAddressBook_Mas = new dtAddressBook();
            this.Tables.Add(this.dttblAddressBook_Mas);
            this.Tables["BrironexDataTable"].TableName = "tblAddressBook_Mas";
            this.dtLicDetail = new dtAddressBookLic();
            this.Tables.Add(this.dtLicDetail);
            this.Tables["BrironexDataTable"].TableName = "LicDetail";
        }

        public dtAddressBook tblAddressBook_Mas
        {
            get { return this.dttblAddressBook_Mas; }
        }

        public dtAddressBookLic LicDetail
        {
            get { return this.dtLicDetail; }
        }
    }

    /// <summary>
    /// PKID, Alias, FKUserID and DATE_MODIFIED have no typed property on drAddressBook.
    /// </summary>
    public class dtAddressBook : BrironexDataTable<drAddressBook>
    {
        public dtAddressBook()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Name", typeof(System.String));
            AddColumn("Alias", typeof(System.String));
            AddColumn("Address", typeof(System.String));
            AddColumn("Station", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drAddressBook : BrironexDataRow
    {
        public drAddressBook(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// Name, Address and Station all read DBNull as an empty string, and assigning null to any
        /// of them stores DBNull.
        /// </summary>
        public string Name
        {
            get { return Get<string>("Name"); }
            set { Set("Name", value); }
        }

        public string Address
        {
            get { return Get<string>("Address"); }
            set { Set("Address", value); }
        }

        public string Station
        {
            get { return Get<string>("Station"); }
            set { Set("Station", value); }
        }
    }

    /// <summary>
    /// It has the same six columns as dtBranchLic but no row class. NewRow returns a DataRow, and
    /// values are read as row["No"] and so on, with DBNull left as it is rather than mapped to a
    /// default.
    /// </summary>
    public class dtAddressBookLic : BrironexDataTable
    {
        public dtAddressBookLic()
        {
            AddColumn("FKPartyID", typeof(System.Int64));
            AddColumn("Description", typeof(System.String));
            AddColumn("No", typeof(System.String));
            AddColumn("IssueDate", typeof(System.DateTime));
            AddColumn("ValidTill", typeof(System.DateTime));
            AddColumn("ModeForm", typeof(System.Int32));
        }
    }
}
