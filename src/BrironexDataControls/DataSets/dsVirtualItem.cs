using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Virtual item master: the actual products a virtual product stands for.</summary>
    public class dsVirtualItem : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsVirtualItem()
        {
            this.DataSetName = "NewDataSet";
            this.VirtualItem_Mas = new dtVirtualItem();
            this.VirtualItem_Mas.TableName = "VirtualItem_Mas";
            this.Tables.Add(this.VirtualItem_Mas);
        }

        public dtVirtualItem VirtualItem_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drVirtualItem"/>.</summary>
    public class dtVirtualItem : BrironexDataTable<drVirtualItem>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtVirtualItem()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("VFKProdID", typeof(System.Int64));
            this.AddColumn("AFKProdID", typeof(System.Int64));
            this.AddColumn("Qty", typeof(System.Decimal));
            this.AddColumn("QtyUnit", typeof(System.Char));
            this.AddColumn("ValueRatio", typeof(System.Decimal));
            this.AddColumn("ModeForm", typeof(System.Int32));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drVirtualItem : BrironexDataRow
    {
        public drVirtualItem(DataRowBuilder builder) : base(builder) { }

        public long VFKProdID { get => this.Get<long>("VFKProdID"); set => this.Set("VFKProdID", value); }

        public long AFKProdID { get => this.Get<long>("AFKProdID"); set => this.Set("AFKProdID", value); }

        public decimal Qty { get => this.Get<decimal>("Qty"); set => this.Set("Qty", value); }

        public char QtyUnit { get => this.Get<char>("QtyUnit"); set => this.Set("QtyUnit", value); }

        public int ModeForm { get => this.Get<int>("ModeForm"); set => this.Set("ModeForm", value); }
    }
}
