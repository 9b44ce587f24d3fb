/*
 * Sets up a dataset with one ProdCatg_Mas table. Its rows combine a category name and alias, sale
 * and purchase tax IDs, margin, discount and rounding values, and three prompt texts each paired
 * with a width. The table class also hands out six of its column objects by name, and the row
 * class exposes the category, tax IDs and prompt settings as typed properties.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsProdCategory : BrironexDataSet
    {
        public dsProdCategory()
        {
            this.DataSetName = "dsProdCategory";
            this.Tables.Add(new dtProdCatgMas());
        }

        public dtProdCatgMas ProdCatg_Mas => (dtProdCatgMas)this.Tables["ProdCatg_Mas"];
    }

    public class dtProdCatgMas : BrironexDataTable<drProdCatgMas>
    {
        public dtProdCatgMas() : this("ProdCatg_Mas") { }

        public dtProdCatgMas(string tableName) : base(tableName)
        {
            // NoOfPrompt is an independent int column; nothing in this code ties its value to how
            // many of Prompt1 to Prompt3 hold text.
            AddColumn("NoOfPrompt", typeof(int));
            AddColumn("SaleRateCalcRound", typeof(decimal));
            AddColumn("MarginOnSalesRate", typeof(decimal));
            AddColumn("MarginOnMRP", typeof(decimal));
            AddColumn("MarginOnNetPurRate", typeof(decimal));
            // DiscOnSale is stored as text, while DiscOnSalesDisc next to it is decimal, so moving
            // a value between them needs a conversion.
            AddColumn("DiscOnSale", typeof(string));
            AddColumn("DiscOnSalesDisc", typeof(decimal));
            AddColumn("Prompt1", typeof(string));
            AddColumn("WidthPrompt1", typeof(int));
            AddColumn("Prompt2", typeof(string));
            AddColumn("WidthPrompt2", typeof(int));
            AddColumn("Prompt3", typeof(string));
            AddColumn("WidthPrompt3", typeof(int));
            AddColumn("Category", typeof(string));
            AddColumn("FKSaleTaxID", typeof(long));
            AddColumn("FKPurchaseTaxID", typeof(long));
            AddColumn("PKID", typeof(long));
            AddColumn("Alias", typeof(string));
        }

        /// <summary>
        /// Each accessor calls Column with a literal name on every read instead of caching the
        /// result. Every literal must match the name passed to AddColumn above exactly.
        /// </summary>
        public BrironexDataColumn DiscOnSaleColumn => Column("DiscOnSale");

        public BrironexDataColumn DiscOnSalesDiscColumn => Column("DiscOnSalesDisc");

        public BrironexDataColumn MarginOnMRPColumn => Column("MarginOnMRP");

        public BrironexDataColumn MarginOnNetPurRateColumn => Column("MarginOnNetPurRate");

        public BrironexDataColumn MarginOnSalesRateColumn => Column("MarginOnSalesRate");

        public BrironexDataColumn SaleRateCalcRoundColumn => Column("SaleRateCalcRound");
    }

    public class drProdCatgMas : BrironexDataRow
    {
        public drProdCatgMas(DataRowBuilder builder) : base(builder) { }

        public string Category { get => Get<string>("Category"); set => Set("Category", value); }

        public long FKPurchaseTaxID { get => Get<long>("FKPurchaseTaxID"); set => Set("FKPurchaseTaxID", value); }

        public long FKSaleTaxID { get => Get<long>("FKSaleTaxID"); set => Set("FKSaleTaxID", value); }

        /// <summary>
        /// Prompt1 to Prompt3 pair with WidthPrompt1 to WidthPrompt3 by number. The margin,
        /// discount and rounding columns have no row properties and are reached through the table's
        /// column accessors or by name.
        /// </summary>
        public int NoOfPrompt { get => Get<int>("NoOfPrompt"); set => Set("NoOfPrompt", value); }

        public string Prompt1 { get => Get<string>("Prompt1"); set => Set("Prompt1", value); }

        public string Prompt2 { get => Get<string>("Prompt2"); set => Set("Prompt2", value); }

        public string Prompt3 { get => Get<string>("Prompt3"); set => Set("Prompt3", value); }

        public int WidthPrompt1 { get => Get<int>("WidthPrompt1"); set => Set("WidthPrompt1", value); }

        public int WidthPrompt2 { get => Get<int>("WidthPrompt2"); set => Set("WidthPrompt2", value); }

        public int WidthPrompt3 { get => Get<int>("WidthPrompt3"); set => Set("WidthPrompt3", value); }
    }
}
