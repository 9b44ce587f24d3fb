/*
 * Builds a packing dataset with one table, Packing_Mas. Each row carries two product IDs, a
 * product name, a decimal TotalQty and a WarningFlag, all read and written by column name through
 * the base Get and Set.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsPacking : BrironexDataSet
    {
        public dsPacking()
        {
            this.DataSetName = "dsPacking";
            this.Tables.Add(new dtPackingMas());
        }

        /// <summary>
        /// Looks the table up by name on every call. Casting a missing table yields null rather
        /// than throwing, so if Packing_Mas is renamed this property returns null.
        /// </summary>
        public dtPackingMas Packing_Mas => (dtPackingMas)this.Tables["Packing_Mas"];
    }

    public class dtPackingMas : BrironexDataTable<drPacking>
    {
        public dtPackingMas() : this("Packing_Mas") { }

        public dtPackingMas(string tableName) : base(tableName)
        {
            AddColumn("FKProdID", typeof(long));
            AddColumn("Product", typeof(string));
            AddColumn("PKProdID", typeof(long));
            AddColumn("TotalQty", typeof(decimal));
            AddColumn("WarningFlag", typeof(bool));
        }
    }

    public class drPacking : BrironexDataRow
    {
        public drPacking(DataRowBuilder builder) : base(builder) { }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public long PKProdID { get => Get<long>("PKProdID"); set => Set("PKProdID", value); }

        public string Product { get => Get<string>("Product"); set => Set("Product", value); }

        public decimal TotalQty { get => Get<decimal>("TotalQty"); set => Set("TotalQty", value); }

        public bool WarningFlag { get => Get<bool>("WarningFlag"); set => Set("WarningFlag", value); }
    }
}
