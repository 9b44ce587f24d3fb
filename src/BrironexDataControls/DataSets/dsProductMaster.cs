using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Product master: the product with its locations, attributes, lots, opening stock and unique IDs.</summary>
    public class dsProductMaster : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsProductMaster()
        {
            this.DataSetName = "NewDataSet";
            this.Product = new dtProdMas();
            this.Product.TableName = "Product";
            this.Tables.Add(this.Product);
            this.ProductLoc = new dtProdLoc_Lnk();
            this.ProductLoc.TableName = "ProductLoc";
            this.Tables.Add(this.ProductLoc);
            this.ProductAttribute = new dtProductAttribute();
            this.ProductAttribute.TableName = "ProductAttribute";
            this.Tables.Add(this.ProductAttribute);
            this.ProductLot = new dtProdMasLot();
            this.ProductLot.TableName = "ProductLot";
            this.Tables.Add(this.ProductLot);
            this.ProductStock = new dtProductStock();
            this.ProductStock.TableName = "ProductStock";
            this.Tables.Add(this.ProductStock);
            this.ProductUnique = new dtProdMasUnique();
            this.ProductUnique.TableName = "ProductUnique";
            this.Tables.Add(this.ProductUnique);
        }

        public dtProdMas Product { get; set; }

        public dtProdLoc_Lnk ProductLoc { get; set; }

        public dtProductAttribute ProductAttribute { get; set; }

        public dtProdMasLot ProductLot { get; set; }

        public dtProductStock ProductStock { get; set; }

        public dtProdMasUnique ProductUnique { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drProduct"/>.</summary>
    public class dtProdMas : BrironexDataTable<drProduct>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtProdMas()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Product", typeof(System.String));
            this.AddColumn("NameToDisplay", typeof(System.String));
            this.AddColumn("Alias", typeof(System.String));
            this.AddColumn("FKProdCatgID", typeof(System.Int64));
            this.AddColumn("FKSaleTaxID", typeof(System.Int64));
            this.AddColumn("FKPurchaseTaxID", typeof(System.Int64));
            this.AddColumn("FKMktGroupID", typeof(System.Int64));
            this.AddColumn("Unit1", typeof(System.String));
            this.AddColumn("Unit2", typeof(System.String));
            this.AddColumn("Unit3", typeof(System.String));
            this.AddColumn("ProdConv1", typeof(System.Decimal));
            this.AddColumn("ProdConv2", typeof(System.Decimal));
            this.AddColumn("SellLoose", typeof(System.Boolean));
            this.AddColumn("MaxStock", typeof(System.Decimal));
            this.AddColumn("MinStock", typeof(System.Decimal));
            this.AddColumn("MRPSaleRateUnit", typeof(System.Char));
            this.AddColumn("PurchaseRateUnit", typeof(System.Char));
            this.AddColumn("Status", typeof(System.String));
            this.AddColumn("DiscDate", typeof(System.DateTime));
            this.AddColumn("Barcode", typeof(System.Int64));
            this.AddColumn("IsBatchApplied", typeof(System.Boolean));
            this.AddColumn("IsColorApplied", typeof(System.Boolean));
            this.AddColumn("IsExpiryApplied", typeof(System.Boolean));
            this.AddColumn("IsMfgDateApplied", typeof(System.Boolean));
            this.AddColumn("IsUniqueIDApplied", typeof(System.Boolean));
            this.AddColumn("IsBarCodeApplied", typeof(System.Boolean));
            this.AddColumn("NoOfPrompt", typeof(System.Int32));
            this.AddColumn("Prompt1", typeof(System.String));
            this.AddColumn("Prompt2", typeof(System.String));
            this.AddColumn("Prompt3", typeof(System.String));
            this.AddColumn("WidthPrompt1", typeof(System.Int32));
            this.AddColumn("WidthPrompt2", typeof(System.Int32));
            this.AddColumn("WidthPrompt3", typeof(System.Int32));
            this.AddColumn("SalesTaxRate", typeof(System.Decimal));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }

        public BrironexDataColumn Unit1Column => this.Column("Unit1");

        public BrironexDataColumn Unit2Column => this.Column("Unit2");

        public BrironexDataColumn Unit3Column => this.Column("Unit3");

        public BrironexDataColumn ProdConv1Column => this.Column("ProdConv1");

        public BrironexDataColumn ProdConv2Column => this.Column("ProdConv2");

        public BrironexDataColumn IsBatchAppliedColumn => this.Column("IsBatchApplied");

        public BrironexDataColumn IsColorAppliedColumn => this.Column("IsColorApplied");

        public BrironexDataColumn IsExpiryAppliedColumn => this.Column("IsExpiryApplied");

        public BrironexDataColumn IsMfgDateAppliedColumn => this.Column("IsMfgDateApplied");

        public BrironexDataColumn IsUniqueIDAppliedColumn => this.Column("IsUniqueIDApplied");

        public BrironexDataColumn SellLooseColumn => this.Column("SellLoose");

        public BrironexDataColumn IsBarCodeAppliedColumn => this.Column("IsBarCodeApplied");
    }

    /// <summary>Typed table whose rows are <see cref="drProdAttribute"/>.</summary>
    public class dtProductAttribute : BrironexDataTable<drProdAttribute>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtProductAttribute()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("UserName", typeof(System.String));
            this.AddColumn("DATE_MODIFIED", typeof(System.DateTime));
            this.AddColumn("ModeForm", typeof(System.Int32));
        }

        public BrironexDataColumn PKIDColumn => this.Column("PKID");

        public BrironexDataColumn UserNameColumn => this.Column("UserName");

        public BrironexDataColumn DATE_MODIFIEDColumn => this.Column("DATE_MODIFIED");
    }

    public class drProdAttribute : BrironexDataRow
    {
        public drProdAttribute(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => this.Get<long>("PKID"); set => this.Set("PKID", value); }

        public int ModeForm { get => this.Get<int>("ModeForm"); set => this.Set("ModeForm", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drLot"/>.</summary>
    public class dtProdMasLot : BrironexDataTable<drLot>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtProdMasLot()
        {
            this.AddColumn("PKLotID", typeof(System.Int64));
            this.AddColumn("Batch", typeof(System.String));
            this.AddColumn("Color", typeof(System.String));
            this.AddColumn("MfgDate", typeof(System.DateTime));
            this.AddColumn("ExpiryDate", typeof(System.DateTime));
            this.AddColumn("MRPSaleRateUnit", typeof(System.Char));
            this.AddColumn("MRPSaleRateUnitDesc", typeof(System.String));
            this.AddColumn("PurchaseRateUnit", typeof(System.Char));
            this.AddColumn("PurRateUnitDesc", typeof(System.String));
            this.AddColumn("Barcode", typeof(System.Int64));
            this.AddColumn("LotAlias", typeof(System.String));
            this.AddColumn("ModeForm", typeof(System.Int32));
        }

        public BrironexDataColumn ExpiryDateColumn => this.Column("ExpiryDate");
    }

    /// <summary>Typed table whose rows are <see cref="drProductStock"/>.</summary>
    public class dtProductStock : BrironexDataTable<drProductStock>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtProductStock()
        {
            this.AddColumn("SrNo", typeof(System.Int64));
            this.AddColumn("FKLocationID", typeof(System.Int64));
            this.AddColumn("FKLotID", typeof(System.Int64));
            this.AddColumn("LocOpQty", typeof(System.Decimal));
            this.AddColumn("LocCurQty", typeof(System.Decimal));
            this.AddColumn("ModeForm", typeof(System.Decimal));
        }
    }

    public class drProductStock : BrironexDataRow
    {
        public drProductStock(DataRowBuilder builder) : base(builder) { }

        public long SrNo { get => this.Get<long>("SrNo"); set => this.Set("SrNo", value); }

        public long FKLocationID { get => this.Get<long>("FKLocationID"); set => this.Set("FKLocationID", value); }

        public long FKLotID { get => this.Get<long>("FKLotID"); set => this.Set("FKLotID", value); }

        public decimal LocOpQty { get => this.Get<decimal>("LocOpQty"); set => this.Set("LocOpQty", value); }

        public decimal LocCurQty { get => this.Get<decimal>("LocCurQty"); set => this.Set("LocCurQty", value); }

        public decimal ModeForm { get => this.Get<decimal>("ModeForm"); set => this.Set("ModeForm", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drProdUnique"/>.</summary>
    public class dtProdMasUnique : BrironexDataTable<drProdUnique>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtProdMasUnique()
        {
            this.AddColumn("PKProdUniqueID", typeof(System.Int64));
            this.AddColumn("SrNo", typeof(System.Int64));
            this.AddColumn("FKLocationID", typeof(System.Int64));
            this.AddColumn("FKLotID", typeof(System.Int64));
            this.AddColumn("UniqueID", typeof(System.String));
            this.AddColumn("PromptVal1", typeof(System.String));
            this.AddColumn("PromptVal2", typeof(System.String));
            this.AddColumn("PromptVal3", typeof(System.String));
            this.AddColumn("ModeForm", typeof(System.Decimal));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }

        public BrironexDataColumn FKUserIDColumn => this.Column("FKUserID");
    }
}
