/*
 * Builds a DataSet of two typed tables: a branch master row with its address, contact, bank,
 * database, tax, mail and messaging settings, and the licence rows. Both tables are created under
 * the default name BrironexDataTable and renamed right after each Add; the fields keep the
 * references that the properties return. Row properties convert through Get and Set, so unset text
 * reads as an empty string, unset keys and counts as 0, unset flags as false, and unset GST and
 * composition dates as null.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Branch master with its licence slots.</summary>
    public class dsBranch : BrironexDataSet
    {
        protected dtBranch dtBranch_Mas;
        protected dtBranchLic dtLicDetail;

        public dsBranch()
        {
            this.DataSetName = "NewDataSet";
            this.dtBranch_Mas = new dtBranch();
            this.Tables.Add(this.dtBranch_Mas);
            this.Tables["BrironexDataTable"].TableName = "Branch_Mas";
            this.dtLicDetail = new dtBranchLic();
            this.Tables.Add(this.dtLicDetail);
            // The licence table can only be added because the master was renamed on the line
            // before; two tables named BrironexDataTable in one DataSet would throw a
            // DuplicateNameException.
            this.Tables["BrironexDataTable"].TableName = "LicDetail";
        }

        public dtBranch Branch_Mas
        {
            get { return this.dtBranch_Mas; }
        }

        public dtBranchLic LicDetail
        {
            get { return this.dtLicDetail; }
        }
    }

    public class dtBranch : BrironexDataTable<drBranch>
    {
        public dtBranch()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Branch", typeof(System.String));
            AddColumn("Alias", typeof(System.String));
            // No is Int64 here, while the licence tables keep their own No as text.
            AddColumn("No", typeof(System.Int64));
            AddColumn("BranchType", typeof(System.Char));
            AddColumn("Pwd", typeof(System.String));
            AddColumn("ClientID", typeof(System.String));
            AddColumn("Address", typeof(System.String));
            AddColumn("FKStationID", typeof(System.Int64));
            AddColumn("Station", typeof(System.String));
            AddColumn("District", typeof(System.String));
            AddColumn("State", typeof(System.String));
            AddColumn("FKLocalityID", typeof(System.Int64));
            AddColumn("Locality", typeof(System.String));
            AddColumn("Pincode", typeof(System.String));
            AddColumn("Phone1", typeof(System.String));
            AddColumn("Phone2", typeof(System.String));
            AddColumn("Fax", typeof(System.String));
            AddColumn("Email", typeof(System.String));
            AddColumn("Website", typeof(System.String));
            AddColumn("Contact", typeof(System.String));
            AddColumn("FKBankID", typeof(System.Int64));
            AddColumn("AccountNo", typeof(System.String));
            AddColumn("FKNonSaleableID", typeof(System.Int64));
            AddColumn("FKHoldLocationID", typeof(System.Int64));
            AddColumn("ServerName", typeof(System.String));
            AddColumn("DataBaseName", typeof(System.String));
            AddColumn("UsrName", typeof(System.String));
            AddColumn("DBPassword", typeof(System.String));
            // EnableParty, Composition and MastersFromHO are Boolean columns that read as false
            // when unset.
            AddColumn("EnableParty", typeof(System.Boolean));
            AddColumn("WebSocketPort", typeof(System.Int32));
            AddColumn("GSTNo", typeof(System.String));
            AddColumn("GSTDate", typeof(System.DateTime));
            AddColumn("GSTVDate", typeof(System.DateTime));
            AddColumn("Composition", typeof(System.Boolean));
            AddColumn("CompIDate", typeof(System.DateTime));
            AddColumn("CompVDate", typeof(System.DateTime));
            AddColumn("MailID", typeof(System.String));
            AddColumn("MailPwd", typeof(System.String));
            AddColumn("MailServer", typeof(System.String));
            AddColumn("MailSign", typeof(System.String));
            AddColumn("UPI", typeof(System.String));
            AddColumn("MsgAPI", typeof(System.String));
            AddColumn("WhatsAppAPI", typeof(System.String));
            AddColumn("NoOfUser", typeof(System.Int32));
            AddColumn("MastersFromHO", typeof(System.Boolean));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    /// <summary>
    /// Exposes every column except ClientID, District, State and DATE_MODIFIED, which are read by
    /// column name.
    /// </summary>
    public class drBranch : BrironexDataRow
    {
        public drBranch(DataRowBuilder builder) : base(builder) { }

        public long PKID
        {
            // A new row has DBNull in PKID and so reads 0 here until a key is assigned.
            get { return Get<long>("PKID"); }
            set { Set("PKID", value); }
        }

        public string Branch
        {
            // Like every string property here, Branch reads DBNull as an empty string, and
            // assigning null writes DBNull; for example, Branch = null then reads "".
            get { return Get<string>("Branch"); }
            set { Set("Branch", value); }
        }

        public string Alias
        {
            get { return Get<string>("Alias"); }
            set { Set("Alias", value); }
        }

        public long No
        {
            get { return Get<long>("No"); }
            set { Set("No", value); }
        }

        public char BranchType
        {
            // Get<char> returns the stored char, or '\0' when the column is DBNull.
            get { return Get<char>("BranchType"); }
            set { Set("BranchType", value); }
        }

        public string Pwd
        {
            get { return Get<string>("Pwd"); }
            set { Set("Pwd", value); }
        }

        public string Address
        {
            get { return Get<string>("Address"); }
            set { Set("Address", value); }
        }

        public long FKStationID
        {
            // FKStationID and the Station text are separate columns; setting one does not update
            // the other. The same holds for FKLocalityID and Locality.
            get { return Get<long>("FKStationID"); }
            set { Set("FKStationID", value); }
        }

        public string Station
        {
            get { return Get<string>("Station"); }
            set { Set("Station", value); }
        }

        public long FKLocalityID
        {
            get { return Get<long>("FKLocalityID"); }
            set { Set("FKLocalityID", value); }
        }

        public string Locality
        {
            get { return Get<string>("Locality"); }
            set { Set("Locality", value); }
        }

        public string Pincode
        {
            get { return Get<string>("Pincode"); }
            set { Set("Pincode", value); }
        }

        public string Phone1
        {
            get { return Get<string>("Phone1"); }
            set { Set("Phone1", value); }
        }

        public string Phone2
        {
            get { return Get<string>("Phone2"); }
            set { Set("Phone2", value); }
        }

        public string Fax
        {
            get { return Get<string>("Fax"); }
            set { Set("Fax", value); }
        }

        public string Email
        {
            get { return Get<string>("Email"); }
            set { Set("Email", value); }
        }

        public string Website
        {
            get { return Get<string>("Website"); }
            set { Set("Website", value); }
        }

        public string Contact
        {
            get { return Get<string>("Contact"); }
            set { Set("Contact", value); }
        }

        public long FKBankID
        {
            // An unset FKBankID reads as 0, as do FKNonSaleableID and FKHoldLocationID below.
            get { return Get<long>("FKBankID"); }
            set { Set("FKBankID", value); }
        }

        public string AccountNo
        {
            get { return Get<string>("AccountNo"); }
            set { Set("AccountNo", value); }
        }

        public long FKNonSaleableID
        {
            get { return Get<long>("FKNonSaleableID"); }
            set { Set("FKNonSaleableID", value); }
        }

        public long FKHoldLocationID
        {
            get { return Get<long>("FKHoldLocationID"); }
            set { Set("FKHoldLocationID", value); }
        }

        public string ServerName
        {
            // ServerName, DataBaseName, UsrName and DBPassword are text columns, read and written
            // like the others; nothing here combines them.
            get { return Get<string>("ServerName"); }
            set { Set("ServerName", value); }
        }

        public string DataBaseName
        {
            get { return Get<string>("DataBaseName"); }
            set { Set("DataBaseName", value); }
        }

        public string UsrName
        {
            get { return Get<string>("UsrName"); }
            set { Set("UsrName", value); }
        }

        public string DBPassword
        {
            get { return Get<string>("DBPassword"); }
            set { Set("DBPassword", value); }
        }

        public bool EnableParty
        {
            // EnableParty reads false when unset.
            get { return Get<bool>("EnableParty"); }
            set { Set("EnableParty", value); }
        }

        public int WebSocketPort
        {
            // WebSocketPort is an Int32 column; Get<int> turns DBNull into 0, so an unset port
            // reads as 0.
            get { return Get<int>("WebSocketPort"); }
            set { Set("WebSocketPort", value); }
        }

        public string GSTNo
        {
            get { return Get<string>("GSTNo"); }
            set { Set("GSTNo", value); }
        }

        public DateTime? GSTDate
        {
            // Get<DateTime?> returns null for DBNull, since default(DateTime?) is null, and a
            // stored DateTime passes the is-check as DateTime?. Assigning null goes through Set,
            // which stores DBNull, so null round-trips.
            get { return Get<DateTime?>("GSTDate"); }
            set { Set("GSTDate", value); }
        }

        public DateTime? GSTVDate
        {
            // GSTVDate, CompIDate and CompVDate follow the same null rule as GSTDate.
            get { return Get<DateTime?>("GSTVDate"); }
            set { Set("GSTVDate", value); }
        }

        public bool Composition
        {
            // Composition reads false when unset.
            get { return Get<bool>("Composition"); }
            set { Set("Composition", value); }
        }

        public DateTime? CompIDate
        {
            get { return Get<DateTime?>("CompIDate"); }
            set { Set("CompIDate", value); }
        }

        public DateTime? CompVDate
        {
            get { return Get<DateTime?>("CompVDate"); }
            set { Set("CompVDate", value); }
        }

        public string MailID
        {
            // The mail settings are text columns, and each reads "" when unset.
            get { return Get<string>("MailID"); }
            set { Set("MailID", value); }
        }

        public string MailPwd
        {
            get { return Get<string>("MailPwd"); }
            set { Set("MailPwd", value); }
        }

        public string MailServer
        {
            get { return Get<string>("MailServer"); }
            set { Set("MailServer", value); }
        }

        public string MailSign
        {
            get { return Get<string>("MailSign"); }
            set { Set("MailSign", value); }
        }

        public string UPI
        {
            // UPI, MsgAPI and WhatsAppAPI follow the same string rule.
            get { return Get<string>("UPI"); }
            set { Set("UPI", value); }
        }

        public string MsgAPI
        {
            get { return Get<string>("MsgAPI"); }
            set { Set("MsgAPI", value); }
        }

        public string WhatsAppAPI
        {
            get { return Get<string>("WhatsAppAPI"); }
            set { Set("WhatsAppAPI", value); }
        }

        public int NoOfUser
        {
            // NoOfUser reads 0 when unset.
            get { return Get<int>("NoOfUser"); }
            set { Set("NoOfUser", value); }
        }

        public bool MastersFromHO
        {
            // MastersFromHO reads false when unset.
            get { return Get<bool>("MastersFromHO"); }
            set { Set("MastersFromHO", value); }
        }

        public long FKUserID
        {
            // FKUserID reads 0 when unset.
            get { return Get<long>("FKUserID"); }
            set { Set("FKUserID", value); }
        }
    }

    /// <summary>
    /// Typed counterpart of the address book's licence table: it has the same six columns, but
    /// NewRow here returns drBranchLic.
    /// </summary>
    public class dtBranchLic : BrironexDataTable<drBranchLic>
    {
        public dtBranchLic()
        {
            AddColumn("FKPartyID", typeof(System.Int64));
            AddColumn("Description", typeof(System.String));
            AddColumn("No", typeof(System.String));
            AddColumn("IssueDate", typeof(System.DateTime));
            AddColumn("ValidTill", typeof(System.DateTime));
            AddColumn("ModeForm", typeof(System.Int32));
        }
    }

    /// <summary>
    /// Only the licence number is typed. FKPartyID, Description, IssueDate, ValidTill and ModeForm
    /// are read by column name.
    /// </summary>
    public class drBranchLic : BrironexDataRow
    {
        public drBranchLic(DataRowBuilder builder) : base(builder) { }

        // The licence number is the "No" column that every licence table carries.
        public string LicNo
        {
            // Reads "" when No is DBNull.
            get { return Get<string>("No"); }
            set { Set("No", value); }
        }
    }
}
