/*
 * Groups six tables in one dataset: dtCustVend and dtAccountMas are added under the names Party
 * and Account, and dtLicDtl, dtBalance, dtLicDetail and dtLedgerLic keep their default names. Five
 * of them get typed properties that find the table by name and cast it; dtLicDetail has none.
 * LicDtl and LedgerLic both carry IssueDate, ValidTill and No columns, but they are separate
 * tables and no relation is defined between them here.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsParty : BrironexDataSet
    {
        public dsParty()
        {
            // Table names within a DataSet must differ, and adding a table under a name already
            // present throws a DuplicateNameException. Any change to these classes' default names
            // must keep all six distinct.
            this.DataSetName = "dsParty";
            this.Tables.Add(new dtCustVend("Party"));
            this.Tables.Add(new dtLicDtl());
            this.Tables.Add(new dtBalance());
            this.Tables.Add(new dtLicDetail());
            this.Tables.Add(new dtLedgerLic());
            this.Tables.Add(new dtAccountMas("Account"));
        }

        public dtCustVend Party => (dtCustVend)this.Tables["Party"];

        public dtLicDtl LicDtl => (dtLicDtl)this.Tables["LicDtl"];

        public dtBalance Balance => (dtBalance)this.Tables["Balance"];

        public dtLedgerLic LedgerLic => (dtLedgerLic)this.Tables["LedgerLic"];

        public dtAccountMas Account => (dtAccountMas)this.Tables["Account"];
    }

    public class dtLicDtl : BrironexDataTable<drLicDtl>
    {
        public dtLicDtl() : this("LicDtl") { }

        /// <summary>
        /// Description and No are columns with no typed property on drLicDtl, so they are read by
        /// column name. drLicDtl exposes only IssueDate, LicNo and ValidTill.
        /// </summary>
        public dtLicDtl(string tableName) : base(tableName)
        {
            AddColumn("Description", typeof(string));
            AddColumn("IssueDate", typeof(DateTime));
            AddColumn("ValidTill", typeof(DateTime));
            AddColumn("No", typeof(string));
            AddColumn("LicNo", typeof(string));
        }
    }

    public class drLicDtl : BrironexDataRow
    {
        public drLicDtl(DataRowBuilder builder) : base(builder) { }

        public DateTime IssueDate { get => Get<DateTime>("IssueDate"); set => Set("IssueDate", value); }

        public string LicNo { get => Get<string>("LicNo"); set => Set("LicNo", value); }

        public DateTime ValidTill { get => Get<DateTime>("ValidTill"); set => Set("ValidTill", value); }
    }

    public class dtBalance : BrironexDataTable<drBalance>
    {
        public dtBalance() : this("Balance") { }

        public dtBalance(string tableName) : base(tableName)
        {
            // A one-column table: each row holds just a decimal CurrentBal.
            AddColumn("CurrentBal", typeof(decimal));
        }
    }

    public class drBalance : BrironexDataRow
    {
        public drBalance(DataRowBuilder builder) : base(builder) { }

        public decimal CurrentBal { get => Get<decimal>("CurrentBal"); set => Set("CurrentBal", value); }
    }

    public class dtLedgerLic : BrironexDataTable<drLedgerLic>
    {
        public dtLedgerLic() : this("LedgerLic") { }

        /// <summary>
        /// drLedgerLic exposes all three of these columns. No also exists in LicDtl, where it has
        /// no typed property.
        /// </summary>
        public dtLedgerLic(string tableName) : base(tableName)
        {
            AddColumn("IssueDate", typeof(DateTime));
            AddColumn("ValidTill", typeof(DateTime));
            AddColumn("No", typeof(string));
        }
    }

    public class drLedgerLic : BrironexDataRow
    {
        public drLedgerLic(DataRowBuilder builder) : base(builder) { }

        public DateTime IssueDate { get => Get<DateTime>("IssueDate"); set => Set("IssueDate", value); }

        public string No { get => Get<string>("No"); set => Set("No", value); }

        public DateTime ValidTill { get => Get<DateTime>("ValidTill"); set => Set("ValidTill", value); }
    }
}
