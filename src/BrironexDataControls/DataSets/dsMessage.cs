/*
 * Gathers messages into three tables. Messages and Warnings share one schema of a message text and
 * its MessageCenter. StockMessage holds one row per item with its row index, display name,
 * required and available quantities, product stock, a serial number and five flags. The data set
 * adds the three tables under fixed names, and its properties find them again by those names.
 * dtMessage takes a name so that one class can back two tables.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsMessage : BrironexDataSet
    {
        public dsMessage()
        {
            this.DataSetName = "dsMessage";
            this.Tables.Add(new dtMessage());
            // The second dtMessage needs its own name, because reusing Messages would make
            // DataTableCollection.Add throw a duplicate-name error.
            this.Tables.Add(new dtMessage("Warnings"));
            this.Tables.Add(new dtStockMessage());
        }

        public dtMessage Messages => (dtMessage)this.Tables["Messages"];

        /// <summary>
        /// Warnings is also a dtMessage, so rows created in it are drMessage with the same two
        /// columns as Messages.
        /// </summary>
        public dtMessage Warnings => (dtMessage)this.Tables["Warnings"];

        public dtStockMessage StockMessage => (dtStockMessage)this.Tables["StockMessage"];
    }

    public class dtMessage : BrironexDataTable<drMessage>
    {
        public dtMessage() : this("Messages") { }

        public dtMessage(string tableName) : base(tableName)
        {
            AddColumn("MessageCenter", typeof(string));
            AddColumn("Message", typeof(string));
        }
    }

    public class drMessage : BrironexDataRow
    {
        public drMessage(DataRowBuilder builder) : base(builder) { }

        public string Message { get => Get<string>("Message"); set => Set("Message", value); }

        public string MessageCenter { get => Get<string>("MessageCenter"); set => Set("MessageCenter", value); }
    }

    public class dtStockMessage : BrironexDataTable<drStockMessage>
    {
        public dtStockMessage() : this("StockMessage") { }

        public dtStockMessage(string tableName) : base(tableName)
        {
            // RowIndex is an int while SrNo is a long; no constraints or defaults are set on these
            // columns here.
            AddColumn("RowIndex", typeof(int));
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("RequiredQty", typeof(decimal));
            AddColumn("AvailableQty", typeof(decimal));
            AddColumn("ProductStock", typeof(decimal));
            AddColumn("SrNo", typeof(long));
            AddColumn("AlreadyPurchased", typeof(bool));
            AddColumn("IssueAvailable", typeof(bool));
            AddColumn("Discard", typeof(bool));
            AddColumn("CauseOfVirtual", typeof(bool));
            AddColumn("Continue", typeof(bool));
        }
    }

    public class drStockMessage : BrironexDataRow
    {
        public drStockMessage(DataRowBuilder builder) : base(builder) { }

        public bool AlreadyPurchased { get => Get<bool>("AlreadyPurchased"); set => Set("AlreadyPurchased", value); }

        public decimal AvailableQty { get => Get<decimal>("AvailableQty"); set => Set("AvailableQty", value); }

        public bool CauseOfVirtual { get => Get<bool>("CauseOfVirtual"); set => Set("CauseOfVirtual", value); }

        public bool Continue { get => Get<bool>("Continue"); set => Set("Continue", value); }

        public bool Discard { get => Get<bool>("Discard"); set => Set("Discard", value); }

        public bool IssueAvailable { get => Get<bool>("IssueAvailable"); set => Set("IssueAvailable", value); }

        public string NameToDisplay { get => Get<string>("NameToDisplay"); set => Set("NameToDisplay", value); }

        public decimal ProductStock { get => Get<decimal>("ProductStock"); set => Set("ProductStock", value); }

        public decimal RequiredQty { get => Get<decimal>("RequiredQty"); set => Set("RequiredQty", value); }

        public int RowIndex { get => Get<int>("RowIndex"); set => Set("RowIndex", value); }

        public long SrNo { get => Get<long>("SrNo"); set => Set("SrNo", value); }
    }
}
