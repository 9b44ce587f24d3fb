using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Recipe (job description): the inputs consumed and the outputs produced.</summary>
    public class dsRecipe : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsRecipe()
        {
            this.DataSetName = "NewDataSet";
            this.Recipe_Mas = new dtRecipe();
            this.Recipe_Mas.TableName = "Recipe_Mas";
            this.Tables.Add(this.Recipe_Mas);
            this.RecipeDtl = new dtRecipeDtl();
            this.RecipeDtl.TableName = "RecipeDtl";
            this.Tables.Add(this.RecipeDtl);
            this.RecipeReturn = new dtRecipeDtl();
            this.RecipeReturn.TableName = "RecipeReturn";
            this.Tables.Add(this.RecipeReturn);
        }

        public dtRecipe Recipe_Mas { get; set; }

        public dtRecipeDtl RecipeDtl { get; set; }

        public dtRecipeDtl RecipeReturn { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drRecipe"/>.</summary>
    public class dtRecipe : BrironexDataTable<drRecipe>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtRecipe()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Recipe", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drRecipe : BrironexDataRow
    {
        public drRecipe(DataRowBuilder builder) : base(builder) { }

        public string Recipe { get => this.Get<string>("Recipe"); set => this.Set("Recipe", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drRecipeDtl"/>.</summary>
    public class dtRecipeDtl : BrironexDataTable<drRecipeDtl>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtRecipeDtl()
        {
            this.AddColumn("SrNo", typeof(System.Int64));
            this.AddColumn("FKProdID", typeof(System.Int64));
            this.AddColumn("NameToDisplay", typeof(System.String));
            this.AddColumn("Type", typeof(System.Char));
            this.AddColumn("Qty", typeof(System.Decimal));
            this.AddColumn("QtyUnit", typeof(System.Char));
            this.AddColumn("QtyUnitDesc", typeof(System.String));
            this.AddColumn("Batch", typeof(System.String));
            this.AddColumn("Color", typeof(System.String));
            this.AddColumn("CostRate", typeof(System.Decimal));
            this.AddColumn("RateUnitDesc", typeof(System.String));
            this.AddColumn("ModeForm", typeof(System.Int32));
        }

        public BrironexDataColumn CostRateColumn => this.Column("CostRate");

        public BrironexDataColumn RateUnitDescColumn => this.Column("RateUnitDesc");
    }

    public class drRecipeDtl : BrironexDataRow
    {
        public drRecipeDtl(DataRowBuilder builder) : base(builder) { }

        public long FKProdID { get => this.Get<long>("FKProdID"); set => this.Set("FKProdID", value); }

        public string NameToDisplay { get => this.Get<string>("NameToDisplay"); set => this.Set("NameToDisplay", value); }

        public char Type { get => this.Get<char>("Type"); set => this.Set("Type", value); }

        public decimal Qty { get => this.Get<decimal>("Qty"); set => this.Set("Qty", value); }

        public char QtyUnit { get => this.Get<char>("QtyUnit"); set => this.Set("QtyUnit", value); }

        public string QtyUnitDesc { get => this.Get<string>("QtyUnitDesc"); set => this.Set("QtyUnitDesc", value); }

        public string Batch { get => this.Get<string>("Batch"); set => this.Set("Batch", value); }

        public string Color { get => this.Get<string>("Color"); set => this.Set("Color", value); }

        public int ModeForm { get => this.Get<int>("ModeForm"); set => this.Set("ModeForm", value); }
    }
}
