/*
 * Defines the user set with three tables. Transaction holds a user record in 39 columns, UserLoc
 * holds branch and location pairs with a Select flag, and SysDefault holds key and value strings.
 * Each accessor property casts the table found under the name its constructor sets, so renaming a
 * table without changing the lookup makes the property return null. No DataRelation is declared
 * between the tables.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsEmployeeUserMas : BrironexDataSet
    {
        public dsEmployeeUserMas()
        {
            // Tables are added in this order, so by index Tables[0] is Transaction, Tables[1] is
            // UserLoc and Tables[2] is SysDefault.
            this.DataSetName = "dsEmployeeUserMas";
            this.Tables.Add(new dtEmpUserMas());
            this.Tables.Add(new dtUserLoc());
            this.Tables.Add(new dtSysDefault());
        }

        /// <summary>
        /// dtLedgerTransaction in dsLedgerAccount also defaults to the name "Transaction", with
        /// other columns. Table names need to be unique only within one DataSet, so the two do not
        /// clash.
        /// </summary>
        public dtEmpUserMas Transaction => (dtEmpUserMas)this.Tables["Transaction"];

        public dtUserLoc UserLoc => (dtUserLoc)this.Tables["UserLoc"];

        public dtSysDefault SysDefault => (dtSysDefault)this.Tables["SysDefault"];
    }

    /// <summary>
    /// Maps 39 columns. drEmpUserMas gives typed properties to all but ClientID, LockDate and
    /// RptLockDate, which are reached by column name.
    /// </summary>
    public class dtEmpUserMas : BrironexDataTable<drEmpUserMas>
    {
        public dtEmpUserMas() : this("Transaction") { }

        /// <summary>
        /// Column order here is the order of DataTable.Columns and of any access by column index.
        /// Appending a column keeps existing indexes, while inserting one shifts every later index.
        /// </summary>
        public dtEmpUserMas(string tableName) : base(tableName)
        {
            AddColumn("ClientID", typeof(long));
            AddColumn("UserName", typeof(string));
            AddColumn("Pwd", typeof(string));
            AddColumn("FKBranchID", typeof(long));
            // Type and Status are single-character columns, matching the char properties in
            // drEmpUserMas.
            AddColumn("Type", typeof(char));
            AddColumn("Status", typeof(char));
            AddColumn("FKEmpID", typeof(long));
            AddColumn("ExpiryDate", typeof(DateTime));
            AddColumn("FKRoleID", typeof(long));
            AddColumn("PKID", typeof(long));
            AddColumn("MobileNo", typeof(string));
            AddColumn("ERPUserID", typeof(string));
            AddColumn("RunSchBirthday", typeof(bool));
            AddColumn("RunSchTransaction", typeof(bool));
            AddColumn("RunSchReports", typeof(bool));
            AddColumn("RunSchUserDefForm", typeof(bool));
            AddColumn("RunSendMail", typeof(bool));
            AddColumn("RunSchIntegration", typeof(bool));
            AddColumn("FKFormID", typeof(long));
            // LockDate and RptLockDate are separate columns from LockDays and RptLockDays, and
            // nothing here derives one from the other.
            AddColumn("LockDate", typeof(DateTime));
            AddColumn("RptLockDate", typeof(DateTime));
            AddColumn("Employee", typeof(string));
            AddColumn("LockDays", typeof(long));
            AddColumn("RptLockDays", typeof(long));
            AddColumn("AllowSalCrLimit", typeof(bool));
            // AddCrLimit is decimal and AddCrDays is int, and the row properties use the same
            // types. A change to a column type here must be repeated in the matching Get<T> call.
            AddColumn("AddCrLimit", typeof(decimal));
            AddColumn("AddCrDays", typeof(int));
            AddColumn("DefaultSeries", typeof(string));
            AddColumn("RestrictedSeries", typeof(string));
            AddColumn("PrintCount", typeof(int));
            AddColumn("MailID", typeof(string));
            AddColumn("MailPwd", typeof(string));
            AddColumn("MailServer", typeof(string));
            AddColumn("MsgAPI", typeof(string));
            AddColumn("WhatsAppAPI", typeof(string));
            AddColumn("MailSign", typeof(string));
            AddColumn("MailVerified", typeof(bool));
            AddColumn("MobileVerified", typeof(bool));
            AddColumn("FKUserID", typeof(long));
        }
    }

    /// <summary>
    /// Properties are not in column order. Each one passes its column's type as the Get&lt;T&gt;
    /// argument, so the two lists must be kept in step by name.
    /// </summary>
    public class drEmpUserMas : BrironexDataRow
    {
        public drEmpUserMas(DataRowBuilder builder) : base(builder) { }

        public int AddCrDays { get => Get<int>("AddCrDays"); set => Set("AddCrDays", value); }

        public decimal AddCrLimit { get => Get<decimal>("AddCrLimit"); set => Set("AddCrLimit", value); }

        public bool AllowSalCrLimit { get => Get<bool>("AllowSalCrLimit"); set => Set("AllowSalCrLimit", value); }

        public string DefaultSeries { get => Get<string>("DefaultSeries"); set => Set("DefaultSeries", value); }

        public string ERPUserID { get => Get<string>("ERPUserID"); set => Set("ERPUserID", value); }

        public string Employee { get => Get<string>("Employee"); set => Set("Employee", value); }

        /// <summary>
        /// ExpiryDate reads as a plain DateTime, so unlike the DateTime? accessors in drVATSum it
        /// cannot return null for an empty date.
        /// </summary>
        public DateTime ExpiryDate { get => Get<DateTime>("ExpiryDate"); set => Set("ExpiryDate", value); }

        public long FKBranchID { get => Get<long>("FKBranchID"); set => Set("FKBranchID", value); }

        public long FKEmpID { get => Get<long>("FKEmpID"); set => Set("FKEmpID", value); }

        public long FKFormID { get => Get<long>("FKFormID"); set => Set("FKFormID", value); }

        public long FKRoleID { get => Get<long>("FKRoleID"); set => Set("FKRoleID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long LockDays { get => Get<long>("LockDays"); set => Set("LockDays", value); }

        public string MailID { get => Get<string>("MailID"); set => Set("MailID", value); }

        public string MailPwd { get => Get<string>("MailPwd"); set => Set("MailPwd", value); }

        public string MailServer { get => Get<string>("MailServer"); set => Set("MailServer", value); }

        public string MailSign { get => Get<string>("MailSign"); set => Set("MailSign", value); }

        public bool MailVerified { get => Get<bool>("MailVerified"); set => Set("MailVerified", value); }

        public string MobileNo { get => Get<string>("MobileNo"); set => Set("MobileNo", value); }

        public bool MobileVerified { get => Get<bool>("MobileVerified"); set => Set("MobileVerified", value); }

        public string MsgAPI { get => Get<string>("MsgAPI"); set => Set("MsgAPI", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public int PrintCount { get => Get<int>("PrintCount"); set => Set("PrintCount", value); }

        public string Pwd { get => Get<string>("Pwd"); set => Set("Pwd", value); }

        public string RestrictedSeries { get => Get<string>("RestrictedSeries"); set => Set("RestrictedSeries", value); }

        public long RptLockDays { get => Get<long>("RptLockDays"); set => Set("RptLockDays", value); }

        public bool RunSchBirthday { get => Get<bool>("RunSchBirthday"); set => Set("RunSchBirthday", value); }

        public bool RunSchIntegration { get => Get<bool>("RunSchIntegration"); set => Set("RunSchIntegration", value); }

        public bool RunSchReports { get => Get<bool>("RunSchReports"); set => Set("RunSchReports", value); }

        public bool RunSchTransaction { get => Get<bool>("RunSchTransaction"); set => Set("RunSchTransaction", value); }

        public bool RunSchUserDefForm { get => Get<bool>("RunSchUserDefForm"); set => Set("RunSchUserDefForm", value); }

        public bool RunSendMail { get => Get<bool>("RunSendMail"); set => Set("RunSendMail", value); }

        public char Status { get => Get<char>("Status"); set => Set("Status", value); }

        public char Type { get => Get<char>("Type"); set => Set("Type", value); }

        public string UserName { get => Get<string>("UserName"); set => Set("UserName", value); }

        public string WhatsAppAPI { get => Get<string>("WhatsAppAPI"); set => Set("WhatsAppAPI", value); }
    }

    public class dtUserLoc : BrironexDataTable<drUserLoc>
    {
        public dtUserLoc() : this("UserLoc") { }

        public dtUserLoc(string tableName) : base(tableName)
        {
            // Select is a bool per branch and location pair. drUserLoc exposes it and FKLocationID
            // but not FKBranchID.
            AddColumn("Select", typeof(bool));
            AddColumn("FKBranchID", typeof(long));
            AddColumn("FKLocationID", typeof(long));
        }
    }

    public class drUserLoc : BrironexDataRow
    {
        public drUserLoc(DataRowBuilder builder) : base(builder) { }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public bool Select { get => Get<bool>("Select"); set => Set("Select", value); }
    }

    /// <summary>
    /// Uses the base BrironexDataRow as its row type, so SysDefault has no typed row class and its
    /// key and value columns are read by name.
    /// </summary>
    public class dtSysDefault : BrironexDataTable<BrironexDataRow>
    {
        public dtSysDefault() : this("SysDefault") { }

        public dtSysDefault(string tableName) : base(tableName)
        {
            AddColumn("PKSysDefID", typeof(long));
            AddColumn("SysDefKey", typeof(string));
            AddColumn("SysDefValue", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }
}
