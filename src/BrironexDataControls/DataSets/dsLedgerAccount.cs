/*
 * Defines the ledger account set of five tables: AccountMas with 21 account columns, AccountDtl
 * with balance and location columns, LicDetail with number and date columns, Transaction with six
 * columns, and AccountLocDtl with none of its own. Four tables get accessor properties, while
 * Transaction is reached only through Tables["Transaction"]. No DataRelation or constraint is
 * declared among them.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsLedgerAccount : BrironexDataSet
    {
        public dsLedgerAccount()
        {
            // Tables are added in this order, so by index Transaction is Tables[3] and
            // AccountLocDtl is Tables[4].
            this.DataSetName = "dsLedgerAccount";
            this.Tables.Add(new dtAccountMas());
            this.Tables.Add(new dtAccountDtl());
            this.Tables.Add(new dtLicDetail());
            this.Tables.Add(new dtLedgerTransaction());
            this.Tables.Add(new dtAccountLocDtl());
        }

        /// <summary>
        /// Each accessor casts the table found under its constructor's default name. A renamed
        /// table makes the indexer return null, and the property returns null with it.
        /// </summary>
        public dtAccountMas AccountMas => (dtAccountMas)this.Tables["AccountMas"];

        public dtAccountDtl AccountDtl => (dtAccountDtl)this.Tables["AccountDtl"];

        public dtLicDetail LicDetail => (dtLicDetail)this.Tables["LicDetail"];

        public dtAccountLocDtl AccountLocDtl => (dtAccountLocDtl)this.Tables["AccountLocDtl"];
    }

    /// <summary>
    /// Maps 21 columns. drAccountMas types all but GSTNo and OpCrDr, which are reached by column
    /// name.
    /// </summary>
    public class dtAccountMas : BrironexDataTable<drAccountMas>
    {
        public dtAccountMas() : this("AccountMas") { }

        public dtAccountMas(string tableName) : base(tableName)
        {
            // The two GST date columns come first, so Columns[0] is GSTVDate. Inserting a column
            // above shifts every later index.
            AddColumn("GSTVDate", typeof(DateTime));
            AddColumn("GSTDate", typeof(DateTime));
            AddColumn("Account", typeof(string));
            AddColumn("FKAccGrpID", typeof(long));
            AddColumn("Address", typeof(string));
            AddColumn("Station", typeof(string));
            AddColumn("PKID", typeof(long));
            AddColumn("GSTNo", typeof(string));
            // OpCrDr and CurrBalCrDr are strings beside decimal balances. This class stores them
            // as text and checks no value.
            AddColumn("OpCrDr", typeof(string));
            AddColumn("OpBal", typeof(decimal));
            AddColumn("FKUserID", typeof(long));
            AddColumn("Alias", typeof(string));
            AddColumn("FKStationID", typeof(long));
            AddColumn("Pincode", typeof(string));
            AddColumn("CurrBalCrDr", typeof(string));
            AddColumn("FKLocalityID", typeof(long));
            AddColumn("Phone1", typeof(string));
            AddColumn("Phone2", typeof(string));
            AddColumn("Email", typeof(string));
            AddColumn("FKBankID", typeof(long));
            AddColumn("AccountNo", typeof(string));
        }
    }

    public class drAccountMas : BrironexDataRow
    {
        public drAccountMas(DataRowBuilder builder) : base(builder) { }

        public string Account { get => Get<string>("Account"); set => Set("Account", value); }

        public string AccountNo { get => Get<string>("AccountNo"); set => Set("AccountNo", value); }

        public string Address { get => Get<string>("Address"); set => Set("Address", value); }

        public string Alias { get => Get<string>("Alias"); set => Set("Alias", value); }

        public string CurrBalCrDr { get => Get<string>("CurrBalCrDr"); set => Set("CurrBalCrDr", value); }

        public string Email { get => Get<string>("Email"); set => Set("Email", value); }

        public long FKAccGrpID { get => Get<long>("FKAccGrpID"); set => Set("FKAccGrpID", value); }

        public long FKBankID { get => Get<long>("FKBankID"); set => Set("FKBankID", value); }

        public long FKLocalityID { get => Get<long>("FKLocalityID"); set => Set("FKLocalityID", value); }

        public long FKStationID { get => Get<long>("FKStationID"); set => Set("FKStationID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        /// <summary>
        /// GSTDate and GSTVDate read as plain DateTime, so they cannot return null for an unset
        /// date, unlike the DateTime? reads in drVATSum.
        /// </summary>
        public DateTime GSTDate { get => Get<DateTime>("GSTDate"); set => Set("GSTDate", value); }

        public DateTime GSTVDate { get => Get<DateTime>("GSTVDate"); set => Set("GSTVDate", value); }

        public decimal OpBal { get => Get<decimal>("OpBal"); set => Set("OpBal", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string Phone1 { get => Get<string>("Phone1"); set => Set("Phone1", value); }

        public string Phone2 { get => Get<string>("Phone2"); set => Set("Phone2", value); }

        public string Pincode { get => Get<string>("Pincode"); set => Set("Pincode", value); }

        public string Station { get => Get<string>("Station"); set => Set("Station", value); }
    }

    public class dtAccountDtl : BrironexDataTable<drAccountDtl>
    {
        public dtAccountDtl() : this("AccountDtl") { }

        public dtAccountDtl(string tableName) : base(tableName)
        {
            AddColumn("CurrBal", typeof(decimal));
            AddColumn("CurrBalCrDr", typeof(string));
            AddColumn("Account", typeof(string));
            AddColumn("FKLocationID", typeof(long));
            // AddColumn returns the new DataColumn. Setting DefaultValue to 0 makes NewRow fill
            // ModeForm with 0 instead of DBNull, so a fresh AccountDtl row starts with ModeForm 0.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("OpBal", typeof(decimal));
            // OpBal and OpCrDr have pOpBal and pOpCrDr counterparts of the same types, and nothing
            // here relates their values.
            AddColumn("pOpBal", typeof(decimal));
            AddColumn("OpCrDr", typeof(string));
            AddColumn("pOpCrDr", typeof(string));
        }
    }

    /// <summary>
    /// Unlike drAccountMas, this row class has a typed property for each of its table's nine
    /// columns.
    /// </summary>
    public class drAccountDtl : BrironexDataRow
    {
        public drAccountDtl(DataRowBuilder builder) : base(builder) { }

        public string Account { get => Get<string>("Account"); set => Set("Account", value); }

        public decimal CurrBal { get => Get<decimal>("CurrBal"); set => Set("CurrBal", value); }

        public string CurrBalCrDr { get => Get<string>("CurrBalCrDr"); set => Set("CurrBalCrDr", value); }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public decimal OpBal { get => Get<decimal>("OpBal"); set => Set("OpBal", value); }

        public string OpCrDr { get => Get<string>("OpCrDr"); set => Set("OpCrDr", value); }

        public decimal pOpBal { get => Get<decimal>("pOpBal"); set => Set("pOpBal", value); }

        public string pOpCrDr { get => Get<string>("pOpCrDr"); set => Set("pOpCrDr", value); }
    }

    /// <summary>
    /// drLicDetail has no property for FKPartyID or ModeForm, so those two columns are reached by
    /// column name.
    /// </summary>
    public class dtLicDetail : BrironexDataTable<drLicDetail>
    {
        public dtLicDetail() : this("LicDetail") { }

        public dtLicDetail(string tableName) : base(tableName)
        {
            AddColumn("FKAccountID", typeof(long));
            AddColumn("FKPartyID", typeof(long));
            AddColumn("Description", typeof(string));
            AddColumn("No", typeof(string));
            AddColumn("IssueDate", typeof(DateTime));
            AddColumn("ValidTill", typeof(DateTime));
            // Same ModeForm default as AccountDtl, so a new LicDetail row starts with 0.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }
    }

    public class drLicDetail : BrironexDataRow
    {
        public drLicDetail(DataRowBuilder builder) : base(builder) { }

        public string Description { get => Get<string>("Description"); set => Set("Description", value); }

        public long FKAccountID { get => Get<long>("FKAccountID"); set => Set("FKAccountID", value); }

        /// <summary>
        /// IssueDate and ValidTill read as plain DateTime, so these properties cannot return null
        /// for an unset date.
        /// </summary>
        public DateTime IssueDate { get => Get<DateTime>("IssueDate"); set => Set("IssueDate", value); }

        public string No { get => Get<string>("No"); set => Set("No", value); }

        public DateTime ValidTill { get => Get<DateTime>("ValidTill"); set => Set("ValidTill", value); }
    }

    /// <summary>
    /// Rows here are plain BrironexDataRow, and dsLedgerAccount has no property for this table, so
    /// its six columns are read by name through Tables["Transaction"]. Its default name matches the
    /// Transaction table of dsEmployeeUserMas, which is allowed because table names need to be
    /// unique only within one DataSet.
    /// </summary>
    public class dtLedgerTransaction : BrironexDataTable<BrironexDataRow>
    {
        public dtLedgerTransaction() : this("Transaction") { }

        public dtLedgerTransaction(string tableName) : base(tableName)
        {
            AddColumn("Account", typeof(string));
            AddColumn("PKID", typeof(long));
            AddColumn("FKStationID", typeof(long));
            AddColumn("Pincode", typeof(string));
            AddColumn("FKAccGrpID", typeof(long));
            AddColumn("FKUserID", typeof(long));
        }
    }

    /// <summary>
    /// Declares no columns and uses untyped rows. The AccountLocDtl table therefore starts with
    /// only the columns, if any, that its base constructor adds.
    /// </summary>
    public class dtAccountLocDtl : BrironexDataTable<BrironexDataRow>
    {
        public dtAccountLocDtl() : this("AccountLocDtl") { }

        public dtAccountLocDtl(string tableName) : base(tableName)
        {
        }
    }
}
