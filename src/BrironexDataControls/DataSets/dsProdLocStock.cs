using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Product stock limits per location.</summary>
    public class dsProdLocStock : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsProdLocStock()
        {
            this.DataSetName = "NewDataSet";
            this.ProdLocStock_Dtl = new dtProdLocStock();
            this.ProdLocStock_Dtl.TableName = "ProdLocStock_Dtl";
            this.Tables.Add(this.ProdLocStock_Dtl);
        }

        public dtProdLocStock ProdLocStock_Dtl { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drProdLocStock"/>.</summary>
    public class dtProdLocStock : BrironexDataTable<drProdLocStock>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtProdLocStock()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("FKProdID", typeof(System.Int64));
            this.AddColumn("FKLocationID", typeof(System.Int64));
            this.AddColumn("Batch", typeof(System.String));
            this.AddColumn("Product", typeof(System.String));
            this.AddColumn("StockLocation", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drProdLocStock : BrironexDataRow
    {
        public drProdLocStock(DataRowBuilder builder) : base(builder) { }

        public long FKProdID { get => this.Get<long>("FKProdID"); set => this.Set("FKProdID", value); }

        public long FKLocationID { get => this.Get<long>("FKLocationID"); set => this.Set("FKLocationID", value); }

        public string Product { get => this.Get<string>("Product"); set => this.Set("Product", value); }

        public string StockLocation { get => this.Get<string>("StockLocation"); set => this.Set("StockLocation", value); }
    }
}
