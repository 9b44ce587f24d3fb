/*
 * Defines a cheque book dataset with one ChequeBook table and a typed row that reads and writes
 * each of its seven columns by name: PKID, cheque number, bank and account IDs, the EndTo text,
 * amount and user. Unlike the sibling master tables, the table name is fixed in its only
 * constructor. This keeps the ChequeBook property's lookup by name always in step with the table.
 */
using System;

namespace BrironexDataControls.DataSets
{
    /// <summary>Cheque book: one row a cheque of a bank account.</summary>
    public class dsChequeBook : BrironexDataSet
    {
        public dsChequeBook()
        {
            this.DataSetName = "dsChequeBook";
            this.Tables.Add(new dtChequeBook());
        }

        public dtChequeBook ChequeBook => (dtChequeBook)this.Tables["ChequeBook"];
    }

    public class dtChequeBook : BrironexDataTable<drChequeBook>
    {
        public dtChequeBook() : base("ChequeBook")
        {
            // PKID defaults to 0L, a long to match the column type, so a row added without a PKID
            // reads 0 rather than DBNull.
            AddColumn("PKID", typeof(long)).DefaultValue = 0L;
            AddColumn("ChequeNo", typeof(string));
            AddColumn("FKBankID", typeof(long));
            AddColumn("EndTo", typeof(string));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("ChequeAmount", typeof(decimal));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drChequeBook : BrironexDataRow
    {
        public drChequeBook(System.Data.DataRowBuilder builder) : base(builder) { }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }
        public string ChequeNo { get => Get<string>("ChequeNo"); set => Set("ChequeNo", value); }
        public long FKBankID { get => Get<long>("FKBankID"); set => Set("FKBankID", value); }
        public string EndTo { get => Get<string>("EndTo"); set => Set("EndTo", value); }
        public long FKAccountID { get => Get<long>("FKAccountID"); set => Set("FKAccountID", value); }
        public decimal ChequeAmount { get => Get<decimal>("ChequeAmount"); set => Set("ChequeAmount", value); }
        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }
    }
}
