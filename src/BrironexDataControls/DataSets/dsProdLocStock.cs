/*
 * Holds one ProdLocStock_Dtl table. Each row pairs a product ID and name with a stock location ID
 * and name, plus a batch, a PKID and a user ID. drProdLocStock exposes only the product and
 * location fields as typed properties.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Product stock limits per location.</summary>
    public class dsProdLocStock : BrironexDataSet
    {
        public dsProdLocStock()
        {
            this.DataSetName = "dsProdLocStock";
            this.Tables.Add(new dtProdLocStock());
        }

        /// <summary>
        /// Looks the table up by name each time and yields null if the table no longer carries the
        /// name ProdLocStock_Dtl.
        /// </summary>
        public dtProdLocStock ProdLocStock_Dtl => (dtProdLocStock)this.Tables["ProdLocStock_Dtl"];
    }

    /// <summary>Typed table whose rows are <see cref="drProdLocStock"/>.</summary>
    public class dtProdLocStock : BrironexDataTable<drProdLocStock>
    {
        public dtProdLocStock() : this("ProdLocStock_Dtl") { }

        public dtProdLocStock(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("FKProdID", typeof(long));
            AddColumn("FKLocationID", typeof(long));
            // Batch, PKID and FKUserID have no typed row property and are read by column name.
            AddColumn("Batch", typeof(string));
            AddColumn("Product", typeof(string));
            AddColumn("StockLocation", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drProdLocStock : BrironexDataRow
    {
        public drProdLocStock(DataRowBuilder builder) : base(builder) { }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public string Product { get => Get<string>("Product"); set => Set("Product", value); }

        public string StockLocation { get => Get<string>("StockLocation"); set => Set("StockLocation", value); }
    }
}
