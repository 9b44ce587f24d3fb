/*
 * Defines a typed DataSet with one virtual-item table that links a virtual product ID to an actual
 * product ID, with a quantity, a unit, a value ratio and a form mode. The table takes its default
 * name from its parameterless constructor, and the accessor property finds it by that name. Row
 * properties map columns by name through Get and Set.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Virtual item master: the actual products a virtual product stands for.</summary>
    public class dsVirtualItem : BrironexDataSet
    {
        public dsVirtualItem()
        {
            this.DataSetName = "dsVirtualItem";
            this.Tables.Add(new dtVirtualItem());
        }

        public dtVirtualItem VirtualItem_Mas => (dtVirtualItem)this.Tables["VirtualItem_Mas"];
    }

    /// <summary>Typed table whose rows are <see cref="drVirtualItem"/>.</summary>
    public class dtVirtualItem : BrironexDataTable<drVirtualItem>
    {
        public dtVirtualItem() : this("VirtualItem_Mas") { }

        public dtVirtualItem(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("VFKProdID", typeof(long));
            AddColumn("AFKProdID", typeof(long));
            AddColumn("Qty", typeof(decimal));
            // The unit is stored as a single char, which matches the char QtyUnit row property.
            AddColumn("QtyUnit", typeof(char));
            AddColumn("ValueRatio", typeof(decimal));
            // New rows start with ModeForm 0 from this default. ValueRatio and FKUserID have no
            // row accessor and are read by column name.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drVirtualItem : BrironexDataRow
    {
        public drVirtualItem(DataRowBuilder builder) : base(builder) { }

        public long VFKProdID { get => Get<long>("VFKProdID"); set => Set("VFKProdID", value); }

        public long AFKProdID { get => Get<long>("AFKProdID"); set => Set("AFKProdID", value); }

        public decimal Qty { get => Get<decimal>("Qty"); set => Set("Qty", value); }

        public char QtyUnit { get => Get<char>("QtyUnit"); set => Set("QtyUnit", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }
    }
}
