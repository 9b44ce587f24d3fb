/*
 * Describes one PendingBills table whose rows carry account, location, party and invoice-series
 * IDs, invoice number and date, due amount and date, received amount and remarks. drPendingBills
 * reads and writes those columns by name through the base Get and Set. CrDrFlag and InvSrNo are
 * columns with no typed property.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsPendingBills : BrironexDataSet
    {
        public dsPendingBills()
        {
            this.DataSetName = "dsPendingBills";
            this.Tables.Add(new dtPendingBills());
        }

        public dtPendingBills PendingBills => (dtPendingBills)this.Tables["PendingBills"];
    }

    public class dtPendingBills : BrironexDataTable<drPendingBills>
    {
        public dtPendingBills() : this("PendingBills") { }

        public dtPendingBills(string tableName) : base(tableName)
        {
            AddColumn("FKAccountID", typeof(long));
            AddColumn("FKLocationID", typeof(long));
            AddColumn("PKID", typeof(long));
            AddColumn("FKPartyID", typeof(long));
            AddColumn("FKInvSrID", typeof(long));
            AddColumn("InvSrNo", typeof(string));
            AddColumn("CrDrFlag", typeof(char));
            AddColumn("DueAmt", typeof(decimal));
            AddColumn("DueDate", typeof(DateTime));
            AddColumn("InvNo", typeof(string));
            // ModeForm is the only column here given a default. For example, a row added with only
            // DueAmt = 500 set still holds 0 in ModeForm.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("InvDate", typeof(DateTime));
            AddColumn("Remarks", typeof(string));
            AddColumn("ReceivedAmt", typeof(decimal));
        }
    }

    public class drPendingBills : BrironexDataRow
    {
        public drPendingBills(DataRowBuilder builder) : base(builder) { }

        public decimal DueAmt { get => Get<decimal>("DueAmt"); set => Set("DueAmt", value); }

        /// <summary>
        /// DueDate and InvDate are exposed as object even though their columns are DateTime, so
        /// callers get the stored value uncast and must convert it themselves.
        /// </summary>
        public object DueDate { get => Get<object>("DueDate"); set => Set("DueDate", value); }

        public long FKAccountID { get => Get<long>("FKAccountID"); set => Set("FKAccountID", value); }

        public long FKInvSrID { get => Get<long>("FKInvSrID"); set => Set("FKInvSrID", value); }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public long FKPartyID { get => Get<long>("FKPartyID"); set => Set("FKPartyID", value); }

        public object InvDate { get => Get<object>("InvDate"); set => Set("InvDate", value); }

        public string InvNo { get => Get<string>("InvNo"); set => Set("InvNo", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public decimal ReceivedAmt { get => Get<decimal>("ReceivedAmt"); set => Set("ReceivedAmt", value); }

        public string Remarks { get => Get<string>("Remarks"); set => Set("Remarks", value); }
    }
}
