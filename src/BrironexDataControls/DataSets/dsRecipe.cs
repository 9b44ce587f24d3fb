/*
 * Builds a recipe dataset of three tables. RecipeDtl and RecipeReturn share one class,
 * dtRecipeDtl, so they have the same columns. The named constructor makes this work: the same
 * column setup runs twice under two table names, and the dataset properties pick each table by its
 * name. Rows of both detail tables are drRecipeDtl, carrying product id, display name, a char
 * Type, a quantity with a unit code and its description, batch, color and ModeForm.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Recipe (job description): the inputs consumed and the outputs produced.</summary>
    public class dsRecipe : BrironexDataSet
    {
        public dsRecipe()
        {
            this.DataSetName = "dsRecipe";
            this.Tables.Add(new dtRecipe());
            this.Tables.Add(new dtRecipeDtl());
            // The second table of the same class needs its own name, because DataTableCollection
            // throws DuplicateNameException when two tables share a name and namespace.
            this.Tables.Add(new dtRecipeDtl("RecipeReturn"));
        }

        public dtRecipe Recipe_Mas => (dtRecipe)this.Tables["Recipe_Mas"];

        /// <summary>
        /// RecipeDtl and RecipeReturn return the same type, so swapping their name strings would
        /// still compile but hand back the other table.
        /// </summary>
        public dtRecipeDtl RecipeDtl => (dtRecipeDtl)this.Tables["RecipeDtl"];

        public dtRecipeDtl RecipeReturn => (dtRecipeDtl)this.Tables["RecipeReturn"];
    }

    /// <summary>Typed table whose rows are <see cref="drRecipe"/>.</summary>
    public class dtRecipe : BrironexDataTable<drRecipe>
    {
        public dtRecipe() : this("Recipe_Mas") { }

        public dtRecipe(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("Recipe", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drRecipe : BrironexDataRow
    {
        public drRecipe(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// The row exposes only Recipe; PKID and FKUserID are reached by column name.
        /// </summary>
        public string Recipe { get => Get<string>("Recipe"); set => Set("Recipe", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drRecipeDtl"/>.</summary>
    public class dtRecipeDtl : BrironexDataTable<drRecipeDtl>
    {
        public dtRecipeDtl() : this("RecipeDtl") { }

        public dtRecipeDtl(string tableName) : base(tableName)
        {
            AddColumn("SrNo", typeof(long));
            AddColumn("FKProdID", typeof(long));
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("Type", typeof(char));
            AddColumn("Qty", typeof(decimal));
            AddColumn("QtyUnit", typeof(char));
            AddColumn("QtyUnitDesc", typeof(string));
            AddColumn("Batch", typeof(string));
            AddColumn("Color", typeof(string));
            AddColumn("CostRate", typeof(decimal));
            AddColumn("RateUnitDesc", typeof(string));
            // The default of 0 applies to both detail tables, because both are built by this
            // constructor.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }

        /// <summary>
        /// CostRate and RateUnitDesc have no row property; they are read through these column
        /// objects or by name.
        /// </summary>
        public BrironexDataColumn CostRateColumn => Column("CostRate");

        public BrironexDataColumn RateUnitDescColumn => Column("RateUnitDesc");
    }

    public class drRecipeDtl : BrironexDataRow
    {
        public drRecipeDtl(DataRowBuilder builder) : base(builder) { }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public string NameToDisplay { get => Get<string>("NameToDisplay"); set => Set("NameToDisplay", value); }

        public char Type { get => Get<char>("Type"); set => Set("Type", value); }

        public decimal Qty { get => Get<decimal>("Qty"); set => Set("Qty", value); }

        /// <summary>
        /// QtyUnit is a one-char code and QtyUnitDesc holds its text in a separate column; nothing
        /// in this row keeps the two in step.
        /// </summary>
        public char QtyUnit { get => Get<char>("QtyUnit"); set => Set("QtyUnit", value); }

        public string QtyUnitDesc { get => Get<string>("QtyUnitDesc"); set => Set("QtyUnitDesc", value); }

        public string Batch { get => Get<string>("Batch"); set => Set("Batch", value); }

        public string Color { get => Get<string>("Color"); set => Set("Color", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }
    }
}
