using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Product category master.</summary>
    public class dsProdCategory : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsProdCategory()
        {
            this.DataSetName = "NewDataSet";
            this.ProdCatg_Mas = new dtProdCatg();
            this.ProdCatg_Mas.TableName = "ProdCatg_Mas";
            this.Tables.Add(this.ProdCatg_Mas);
        }

        public dtProdCatg ProdCatg_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drProdCatg"/>.</summary>
    public class dtProdCatg : BrironexDataTable<drProdCatg>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtProdCatg()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Category", typeof(System.String));
            this.AddColumn("Alias", typeof(System.String));
            this.AddColumn("NoOfPrompt", typeof(System.Int32));
            this.AddColumn("Prompt1", typeof(System.String));
            this.AddColumn("Prompt2", typeof(System.String));
            this.AddColumn("Prompt3", typeof(System.String));
            this.AddColumn("WidthPrompt1", typeof(System.Int32));
            this.AddColumn("WidthPrompt2", typeof(System.Int32));
            this.AddColumn("WidthPrompt3", typeof(System.Int32));
            this.AddColumn("FKSaleTaxID", typeof(System.Int64));
            this.AddColumn("FKPurchaseTaxID", typeof(System.Int64));
            this.AddColumn("FKCatgGroupID", typeof(System.Int64));
            this.AddColumn("FKHSNID", typeof(System.Int64));
            this.AddColumn("SaleRateCalcRound", typeof(System.Decimal));
            this.AddColumn("MarginOnSalesRate", typeof(System.Boolean));
            this.AddColumn("MarginOnMRP", typeof(System.Boolean));
            this.AddColumn("MarginOnNetPurRate", typeof(System.Boolean));
            this.AddColumn("DiscOnSale", typeof(System.Boolean));
            this.AddColumn("DiscOnSalesDisc", typeof(System.Boolean));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }

        public BrironexDataColumn SaleRateCalcRoundColumn => this.Column("SaleRateCalcRound");

        public BrironexDataColumn MarginOnSalesRateColumn => this.Column("MarginOnSalesRate");

        public BrironexDataColumn MarginOnMRPColumn => this.Column("MarginOnMRP");

        public BrironexDataColumn MarginOnNetPurRateColumn => this.Column("MarginOnNetPurRate");

        public BrironexDataColumn DiscOnSaleColumn => this.Column("DiscOnSale");

        public BrironexDataColumn DiscOnSalesDiscColumn => this.Column("DiscOnSalesDisc");
    }

    public class drProdCatg : BrironexDataRow
    {
        public drProdCatg(DataRowBuilder builder) : base(builder) { }

        public string Category { get => this.Get<string>("Category"); set => this.Set("Category", value); }

        public int NoOfPrompt { get => this.Get<int>("NoOfPrompt"); set => this.Set("NoOfPrompt", value); }

        public string Prompt1 { get => this.Get<string>("Prompt1"); set => this.Set("Prompt1", value); }

        public string Prompt2 { get => this.Get<string>("Prompt2"); set => this.Set("Prompt2", value); }

        public string Prompt3 { get => this.Get<string>("Prompt3"); set => this.Set("Prompt3", value); }

        public int WidthPrompt1 { get => this.Get<int>("WidthPrompt1"); set => this.Set("WidthPrompt1", value); }

        public int WidthPrompt2 { get => this.Get<int>("WidthPrompt2"); set => this.Set("WidthPrompt2", value); }

        public int WidthPrompt3 { get => this.Get<int>("WidthPrompt3"); set => this.Set("WidthPrompt3", value); }

        public long FKSaleTaxID { get => this.Get<long>("FKSaleTaxID"); set => this.Set("FKSaleTaxID", value); }

        public long FKPurchaseTaxID { get => this.Get<long>("FKPurchaseTaxID"); set => this.Set("FKPurchaseTaxID", value); }
    }
}
