/*
 * Assembles the product dataset from four tables: a wide Product table of master settings, prices
 * and flags; Batch and Lot tables that both carry rates, dates, manufacturer group, barcode and
 * stock figures; and a dtProdUnique table. Each table class declares its columns in its
 * constructor, and a matching row class wraps them in typed properties that read and write by
 * column name through the base Get and Set. The dataset properties find each table by name and
 * cast it, so the table and column name strings are what tie these classes together. No relations
 * or keys between the tables are defined here.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsProduct : BrironexDataSet
    {
        /// <summary>
        /// Every constructor call creates fresh table instances, because a DataTable can belong to
        /// only one DataSet. dsProduct and dsProdUnique therefore each build their own
        /// dtProdUnique. All four table names must differ, or Add throws a DuplicateNameException.
        /// </summary>
        public dsProduct()
        {
            this.DataSetName = "dsProduct";
            this.Tables.Add(new dtProduct());
            this.Tables.Add(new dtBatch());
            this.Tables.Add(new dtLot());
            this.Tables.Add(new dtProdUnique());
        }

        /// <summary>
        /// Like the three properties below, this finds the table by name on every call. A missing
        /// name gives null, and a table of another class under that name makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public dtProduct Product => (dtProduct)this.Tables["Product"];

        public dtBatch Batch => (dtBatch)this.Tables["Batch"];

        public dtLot Lot => (dtLot)this.Tables["Lot"];

        /// <summary>
        /// Returns the dtProdUnique table only if that table's default name is ProdUniqueMas, since
        /// the constructor adds it without passing a name.
        /// </summary>
        public dtProdUnique ProdUniqueMas => (dtProdUnique)this.Tables["ProdUniqueMas"];
    }

    /// <summary>
    /// The Product table, with drProduct as its typed row class. Batch and Lot repeat several of
    /// its rate, MRP, barcode and manufacturer-group column names with the same types.
    /// </summary>
    public class dtProduct : BrironexDataTable<drProduct>
    {
        /// <summary>
        /// The default name Product is the one dsProduct.Product looks up. The string overload
        /// builds the same columns under another name, the way dsParty adds dtCustVend as Party.
        /// </summary>
        public dtProduct() : this("Product") { }

        public dtProduct(string tableName) : base(tableName)
        {
            // BestBefore is an int, with its unit held as a single char in the next column. The
            // two are stored separately, and no check here ties one to the other.
            AddColumn("BestBefore", typeof(int));
            AddColumn("BestBeforeUnit", typeof(char));
            // SellLoose, IsVirtual and the Is...Applied flags are bool columns. SellLoose and the
            // six Is...Applied flags also get column accessors below, for code that needs the
            // column object rather than a row value.
            AddColumn("SellLoose", typeof(bool));
            AddColumn("IsVirtual", typeof(bool));
            AddColumn("PKID", typeof(long));
            AddColumn("IsExpiryApplied", typeof(bool));
            AddColumn("MRP", typeof(decimal));
            AddColumn("FKMfgGroupID", typeof(long));
            // There are three unit names but only two conversion factors, ProdConv1 and ProdConv2.
            // Unit3 has a column accessor but no row property.
            AddColumn("Unit1", typeof(string));
            AddColumn("Unit2", typeof(string));
            AddColumn("Unit3", typeof(string));
            AddColumn("ProdConv1", typeof(decimal));
            AddColumn("IsBatchApplied", typeof(bool));
            AddColumn("IsColorApplied", typeof(bool));
            AddColumn("IsMfgDateApplied", typeof(bool));
            AddColumn("IsUniqueIDApplied", typeof(bool));
            AddColumn("ProdConv2", typeof(decimal));
            AddColumn("IsBarCodeApplied", typeof(bool));
            AddColumn("FKProdCatgID", typeof(long));
            AddColumn("FKSaleTaxID", typeof(long));
            AddColumn("FKPurchaseTaxID", typeof(long));
            AddColumn("Product", typeof(string));
            AddColumn("FKMktGroupID", typeof(long));
            AddColumn("MaxStock", typeof(decimal));
            AddColumn("MinStock", typeof(decimal));
            // MRPSaleRateUnit, PurchaseRateUnit, MRPOn and BestBeforeUnit are char columns, so
            // each holds a single character.
            AddColumn("MRPSaleRateUnit", typeof(char));
            AddColumn("PurchaseRateUnit", typeof(char));
            AddColumn("Status", typeof(string));
            AddColumn("DiscDate", typeof(DateTime));
            // Barcode is numeric (long) here and in Batch and Lot, while Batch also keeps a
            // separate text ProdBarcode.
            AddColumn("Barcode", typeof(long));
            // NoOfPrompt and the three Prompt/WidthPrompt pairs use the same names and types as
            // the columns of dsProdCategory's ProdCatg_Mas table.
            AddColumn("NoOfPrompt", typeof(int));
            AddColumn("Prompt1", typeof(string));
            AddColumn("WidthPrompt1", typeof(int));
            AddColumn("Prompt2", typeof(string));
            AddColumn("WidthPrompt2", typeof(int));
            AddColumn("Prompt3", typeof(string));
            AddColumn("WidthPrompt3", typeof(int));
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("NameToPrint", typeof(string));
            AddColumn("Alias", typeof(string));
            AddColumn("Category", typeof(string));
            AddColumn("GroupName", typeof(string));
            AddColumn("MfgGroupName", typeof(string));
            AddColumn("GroupAlias", typeof(string));
            AddColumn("MfgGroupAlias", typeof(string));
            // CurrQty and, further down, Stock are both decimal quantity columns; nothing here
            // derives one from the other.
            AddColumn("CurrQty", typeof(decimal));
            AddColumn("CaseLot", typeof(string));
            AddColumn("CategoryGroup", typeof(string));
            AddColumn("Brand", typeof(string));
            AddColumn("Strength", typeof(string));
            AddColumn("ShelfID", typeof(long));
            AddColumn("FKMktCompanyID", typeof(long));
            AddColumn("Description", typeof(string));
            AddColumn("AllowDecimal", typeof(bool));
            AddColumn("MaxDiscount", typeof(decimal));
            AddColumn("HSNCODE", typeof(string));
            AddColumn("SKUDefinition", typeof(string));
            AddColumn("CatgSKU", typeof(string));
            // Six decimal rate columns. Lot carries all six, and Batch carries the same set but
            // has Rate where this table has SaleRate.
            AddColumn("PurchaseRate", typeof(decimal));
            AddColumn("SaleRate", typeof(decimal));
            AddColumn("SuggestedRate", typeof(decimal));
            AddColumn("TradeRate", typeof(decimal));
            AddColumn("DistributionRate", typeof(decimal));
            AddColumn("CostRate", typeof(decimal));
            AddColumn("Generic1", typeof(string));
            AddColumn("Generic2", typeof(string));
            AddColumn("Schedule", typeof(string));
            AddColumn("AddLT", typeof(bool));
            AddColumn("ProdCatgColor", typeof(string));
            // Sale-rate settings: a method text, DiscountPer and MarginPer decimals each paired
            // with a text DiscountOn or MarginOn column, a tax name and rate, and MRP factor and
            // rounding values. They are stored values only; nothing in this code calculates with
            // them.
            AddColumn("SaleRateCalcMethod", typeof(string));
            AddColumn("DiscountPer", typeof(decimal));
            AddColumn("DiscountOn", typeof(string));
            AddColumn("MarginPer", typeof(decimal));
            AddColumn("MarginOn", typeof(string));
            AddColumn("SalesTax", typeof(string));
            AddColumn("SaleTaxRate", typeof(decimal));
            AddColumn("MRPOn", typeof(char));
            AddColumn("MRPCalcFactor", typeof(decimal));
            AddColumn("MRPCalcRound", typeof(decimal));
            AddColumn("SaleRateCalcRound", typeof(decimal));
            // Rounding, margin and On columns for distribution and trade rates. DistRateRoundOff
            // and TradeRateRoundoff differ in capitalisation, and the row properties mirror each
            // spelling exactly.
            AddColumn("DistRateRoundOff", typeof(decimal));
            AddColumn("TradeRateRoundoff", typeof(decimal));
            AddColumn("DistRateMargin", typeof(decimal));
            AddColumn("TradeRateMargin", typeof(decimal));
            AddColumn("DistRateOn", typeof(string));
            AddColumn("TradeRateOn", typeof(string));
            // Four deduction decimals plus a day count. Only DeductionExpired, DeductionDamaged
            // and DeductionDays get row properties, so PurDeductionExpired and PurDeductionDamaged
            // are read by column name.
            AddColumn("DeductionExpired", typeof(decimal));
            AddColumn("DeductionDamaged", typeof(decimal));
            AddColumn("PurDeductionExpired", typeof(decimal));
            AddColumn("PurDeductionDamaged", typeof(decimal));
            AddColumn("DeductionDays", typeof(int));
            AddColumn("Stock", typeof(decimal));
            AddColumn("Exempted", typeof(bool));
            AddColumn("IncreaseSaleRateBy", typeof(decimal));
        }

        /// <summary>
        /// These twelve accessors each call Column with a literal name on every read, with no
        /// caching. Each literal must match its AddColumn name above.
        /// </summary>
        public BrironexDataColumn IsBarCodeAppliedColumn => Column("IsBarCodeApplied");

        public BrironexDataColumn IsBatchAppliedColumn => Column("IsBatchApplied");

        public BrironexDataColumn IsColorAppliedColumn => Column("IsColorApplied");

        public BrironexDataColumn IsExpiryAppliedColumn => Column("IsExpiryApplied");

        public BrironexDataColumn IsMfgDateAppliedColumn => Column("IsMfgDateApplied");

        public BrironexDataColumn IsUniqueIDAppliedColumn => Column("IsUniqueIDApplied");

        /// <summary>
        /// ProdConv1Column, ProdConv2Column and the three Unit accessors expose the unit and
        /// conversion columns together. Unit3Column is the only typed handle on Unit3.
        /// </summary>
        public BrironexDataColumn ProdConv1Column => Column("ProdConv1");

        public BrironexDataColumn ProdConv2Column => Column("ProdConv2");

        public BrironexDataColumn SellLooseColumn => Column("SellLoose");

        public BrironexDataColumn Unit1Column => Column("Unit1");

        public BrironexDataColumn Unit2Column => Column("Unit2");

        public BrironexDataColumn Unit3Column => Column("Unit3");
    }

    /// <summary>
    /// Typed row for the Product table. Each property passes its own column name to the base Get or
    /// Set, and the property types follow the column types declared in dtProduct, for example long
    /// for Barcode and char for MRPOn.
    /// </summary>
    public class drProduct : BrironexDataRow
    {
        /// <summary>
        /// The row is constructed from a DataRowBuilder, the ADO.NET signature for rows a table
        /// builds, and the builder is passed straight to the base class.
        /// </summary>
        public drProduct(DataRowBuilder builder) : base(builder) { }

        public bool AddLT { get => Get<bool>("AddLT"); set => Set("AddLT", value); }

        public string Alias { get => Get<string>("Alias"); set => Set("Alias", value); }

        public bool AllowDecimal { get => Get<bool>("AllowDecimal"); set => Set("AllowDecimal", value); }

        /// <summary>
        /// Barcode is a long, so any leading zeros in a barcode value are lost when it is stored.
        /// Batch keeps ProdBarcode as text.
        /// </summary>
        public long Barcode { get => Get<long>("Barcode"); set => Set("Barcode", value); }

        public int BestBefore { get => Get<int>("BestBefore"); set => Set("BestBefore", value); }

        public char BestBeforeUnit { get => Get<char>("BestBeforeUnit"); set => Set("BestBeforeUnit", value); }

        public string Brand { get => Get<string>("Brand"); set => Set("Brand", value); }

        public string CaseLot { get => Get<string>("CaseLot"); set => Set("CaseLot", value); }

        public string Category { get => Get<string>("Category"); set => Set("Category", value); }

        public string CategoryGroup { get => Get<string>("CategoryGroup"); set => Set("CategoryGroup", value); }

        public string CatgSKU { get => Get<string>("CatgSKU"); set => Set("CatgSKU", value); }

        public decimal CostRate { get => Get<decimal>("CostRate"); set => Set("CostRate", value); }

        public decimal CurrQty { get => Get<decimal>("CurrQty"); set => Set("CurrQty", value); }

        public decimal DeductionDamaged { get => Get<decimal>("DeductionDamaged"); set => Set("DeductionDamaged", value); }

        public int DeductionDays { get => Get<int>("DeductionDays"); set => Set("DeductionDays", value); }

        public decimal DeductionExpired { get => Get<decimal>("DeductionExpired"); set => Set("DeductionExpired", value); }

        public string Description { get => Get<string>("Description"); set => Set("Description", value); }

        public DateTime DiscDate { get => Get<DateTime>("DiscDate"); set => Set("DiscDate", value); }

        public string DiscountOn { get => Get<string>("DiscountOn"); set => Set("DiscountOn", value); }

        public decimal DiscountPer { get => Get<decimal>("DiscountPer"); set => Set("DiscountPer", value); }

        public decimal DistRateMargin { get => Get<decimal>("DistRateMargin"); set => Set("DistRateMargin", value); }

        public string DistRateOn { get => Get<string>("DistRateOn"); set => Set("DistRateOn", value); }

        public decimal DistRateRoundOff { get => Get<decimal>("DistRateRoundOff"); set => Set("DistRateRoundOff", value); }

        public decimal DistributionRate { get => Get<decimal>("DistributionRate"); set => Set("DistributionRate", value); }

        public bool Exempted { get => Get<bool>("Exempted"); set => Set("Exempted", value); }

        public long FKMfgGroupID { get => Get<long>("FKMfgGroupID"); set => Set("FKMfgGroupID", value); }

        public long FKMktCompanyID { get => Get<long>("FKMktCompanyID"); set => Set("FKMktCompanyID", value); }

        public long FKMktGroupID { get => Get<long>("FKMktGroupID"); set => Set("FKMktGroupID", value); }

        public long FKProdCatgID { get => Get<long>("FKProdCatgID"); set => Set("FKProdCatgID", value); }

        public long FKPurchaseTaxID { get => Get<long>("FKPurchaseTaxID"); set => Set("FKPurchaseTaxID", value); }

        public long FKSaleTaxID { get => Get<long>("FKSaleTaxID"); set => Set("FKSaleTaxID", value); }

        public string Generic1 { get => Get<string>("Generic1"); set => Set("Generic1", value); }

        public string Generic2 { get => Get<string>("Generic2"); set => Set("Generic2", value); }

        public string GroupAlias { get => Get<string>("GroupAlias"); set => Set("GroupAlias", value); }

        public string GroupName { get => Get<string>("GroupName"); set => Set("GroupName", value); }

        public string HSNCODE { get => Get<string>("HSNCODE"); set => Set("HSNCODE", value); }

        public decimal IncreaseSaleRateBy { get => Get<decimal>("IncreaseSaleRateBy"); set => Set("IncreaseSaleRateBy", value); }

        /// <summary>
        /// The six Is...Applied properties match the six Is...AppliedColumn accessors on dtProduct
        /// one for one.
        /// </summary>
        public bool IsBarCodeApplied { get => Get<bool>("IsBarCodeApplied"); set => Set("IsBarCodeApplied", value); }

        public bool IsBatchApplied { get => Get<bool>("IsBatchApplied"); set => Set("IsBatchApplied", value); }

        public bool IsColorApplied { get => Get<bool>("IsColorApplied"); set => Set("IsColorApplied", value); }

        public bool IsExpiryApplied { get => Get<bool>("IsExpiryApplied"); set => Set("IsExpiryApplied", value); }

        public bool IsMfgDateApplied { get => Get<bool>("IsMfgDateApplied"); set => Set("IsMfgDateApplied", value); }

        public bool IsUniqueIDApplied { get => Get<bool>("IsUniqueIDApplied"); set => Set("IsUniqueIDApplied", value); }

        public bool IsVirtual { get => Get<bool>("IsVirtual"); set => Set("IsVirtual", value); }

        /// <summary>
        /// MRP, MRPCalcFactor, MRPCalcRound, MRPOn and MRPSaleRateUnit are stored values; this
        /// class does no rounding or calculation with them.
        /// </summary>
        public decimal MRP { get => Get<decimal>("MRP"); set => Set("MRP", value); }

        public decimal MRPCalcFactor { get => Get<decimal>("MRPCalcFactor"); set => Set("MRPCalcFactor", value); }

        public decimal MRPCalcRound { get => Get<decimal>("MRPCalcRound"); set => Set("MRPCalcRound", value); }

        public char MRPOn { get => Get<char>("MRPOn"); set => Set("MRPOn", value); }

        public char MRPSaleRateUnit { get => Get<char>("MRPSaleRateUnit"); set => Set("MRPSaleRateUnit", value); }

        public string MarginOn { get => Get<string>("MarginOn"); set => Set("MarginOn", value); }

        public decimal MarginPer { get => Get<decimal>("MarginPer"); set => Set("MarginPer", value); }

        public decimal MaxDiscount { get => Get<decimal>("MaxDiscount"); set => Set("MaxDiscount", value); }

        public decimal MaxStock { get => Get<decimal>("MaxStock"); set => Set("MaxStock", value); }

        public string MfgGroupAlias { get => Get<string>("MfgGroupAlias"); set => Set("MfgGroupAlias", value); }

        public string MfgGroupName { get => Get<string>("MfgGroupName"); set => Set("MfgGroupName", value); }

        public decimal MinStock { get => Get<decimal>("MinStock"); set => Set("MinStock", value); }

        public string NameToDisplay { get => Get<string>("NameToDisplay"); set => Set("NameToDisplay", value); }

        public string NameToPrint { get => Get<string>("NameToPrint"); set => Set("NameToPrint", value); }

        /// <summary>
        /// NoOfPrompt, Prompt1 to Prompt3 and WidthPrompt1 to WidthPrompt3 have the same names and
        /// types as on drProdCatgMas, so values can be copied between the two row types property by
        /// property.
        /// </summary>
        public int NoOfPrompt { get => Get<int>("NoOfPrompt"); set => Set("NoOfPrompt", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string ProdCatgColor { get => Get<string>("ProdCatgColor"); set => Set("ProdCatgColor", value); }

        /// <summary>
        /// ProdConv1 and ProdConv2 are decimal factors; there is no ProdConv3 column.
        /// </summary>
        public decimal ProdConv1 { get => Get<decimal>("ProdConv1"); set => Set("ProdConv1", value); }

        public decimal ProdConv2 { get => Get<decimal>("ProdConv2"); set => Set("ProdConv2", value); }

        public string Product { get => Get<string>("Product"); set => Set("Product", value); }

        public string Prompt1 { get => Get<string>("Prompt1"); set => Set("Prompt1", value); }

        public string Prompt2 { get => Get<string>("Prompt2"); set => Set("Prompt2", value); }

        public string Prompt3 { get => Get<string>("Prompt3"); set => Set("Prompt3", value); }

        public decimal PurchaseRate { get => Get<decimal>("PurchaseRate"); set => Set("PurchaseRate", value); }

        public char PurchaseRateUnit { get => Get<char>("PurchaseRateUnit"); set => Set("PurchaseRateUnit", value); }

        public string SKUDefinition { get => Get<string>("SKUDefinition"); set => Set("SKUDefinition", value); }

        public decimal SaleRate { get => Get<decimal>("SaleRate"); set => Set("SaleRate", value); }

        public string SaleRateCalcMethod { get => Get<string>("SaleRateCalcMethod"); set => Set("SaleRateCalcMethod", value); }

        public decimal SaleRateCalcRound { get => Get<decimal>("SaleRateCalcRound"); set => Set("SaleRateCalcRound", value); }

        public decimal SaleTaxRate { get => Get<decimal>("SaleTaxRate"); set => Set("SaleTaxRate", value); }

        public string SalesTax { get => Get<string>("SalesTax"); set => Set("SalesTax", value); }

        public string Schedule { get => Get<string>("Schedule"); set => Set("Schedule", value); }

        public bool SellLoose { get => Get<bool>("SellLoose"); set => Set("SellLoose", value); }

        public long ShelfID { get => Get<long>("ShelfID"); set => Set("ShelfID", value); }

        /// <summary>
        /// Status is free text; no set of allowed values is enforced here.
        /// </summary>
        public string Status { get => Get<string>("Status"); set => Set("Status", value); }

        public decimal Stock { get => Get<decimal>("Stock"); set => Set("Stock", value); }

        public string Strength { get => Get<string>("Strength"); set => Set("Strength", value); }

        public decimal SuggestedRate { get => Get<decimal>("SuggestedRate"); set => Set("SuggestedRate", value); }

        public decimal TradeRate { get => Get<decimal>("TradeRate"); set => Set("TradeRate", value); }

        public decimal TradeRateMargin { get => Get<decimal>("TradeRateMargin"); set => Set("TradeRateMargin", value); }

        public string TradeRateOn { get => Get<string>("TradeRateOn"); set => Set("TradeRateOn", value); }

        public decimal TradeRateRoundoff { get => Get<decimal>("TradeRateRoundoff"); set => Set("TradeRateRoundoff", value); }

        /// <summary>
        /// Unit1 and Unit2 are exposed but Unit3 is not; read Unit3 through dtProduct.Unit3Column
        /// or by name.
        /// </summary>
        public string Unit1 { get => Get<string>("Unit1"); set => Set("Unit1", value); }

        public string Unit2 { get => Get<string>("Unit2"); set => Set("Unit2", value); }

        public int WidthPrompt1 { get => Get<int>("WidthPrompt1"); set => Set("WidthPrompt1", value); }

        public int WidthPrompt2 { get => Get<int>("WidthPrompt2"); set => Set("WidthPrompt2", value); }

        public int WidthPrompt3 { get => Get<int>("WidthPrompt3"); set => Set("WidthPrompt3", value); }
    }

    /// <summary>
    /// The Batch table shares many column names and types with Lot. It differs by carrying Rate,
    /// RateUnit, RateUnitDesc and MRPUnit, plus TranAlias, StockDate and a text ProdBarcode.
    /// </summary>
    public class dtBatch : BrironexDataTable<drBatch>
    {
        public dtBatch() : this("Batch") { }

        /// <summary>
        /// TranAlias, ProdBarcode, StockDate, MRPSaleRateUnit and SaleExciseRate have no drBatch
        /// property and are read by column name.
        /// </summary>
        public dtBatch(string tableName) : base(tableName)
        {
            AddColumn("TranAlias", typeof(string));
            AddColumn("SKUStock", typeof(decimal));
            AddColumn("Barcode", typeof(long));
            AddColumn("MRP", typeof(decimal));
            AddColumn("ProdBarcode", typeof(string));
            AddColumn("StockDate", typeof(DateTime));
            AddColumn("Batch", typeof(string));
            AddColumn("Color", typeof(string));
            AddColumn("CostRate", typeof(decimal));
            // MRPSaleRateUnit and MRPUnit are both char columns in this table; drBatch exposes
            // only MRPUnit.
            AddColumn("MRPSaleRateUnit", typeof(char));
            AddColumn("ExpiryDate", typeof(DateTime));
            AddColumn("PKLotID", typeof(long));
            AddColumn("LotAlias", typeof(string));
            AddColumn("Rate", typeof(decimal));
            AddColumn("AddLT", typeof(bool));
            AddColumn("TradeRate", typeof(decimal));
            AddColumn("DistributionRate", typeof(decimal));
            AddColumn("RateUnit", typeof(char));
            AddColumn("PurchaseRate", typeof(decimal));
            AddColumn("PurchaseRateUnit", typeof(char));
            AddColumn("SuggestedRate", typeof(decimal));
            AddColumn("Remarks", typeof(string));
            AddColumn("ProdConv1", typeof(decimal));
            AddColumn("MfgDate", typeof(DateTime));
            AddColumn("FKMfgGroupID", typeof(long));
            AddColumn("Manufacturer", typeof(string));
            AddColumn("MfgGroupAlias", typeof(string));
            AddColumn("ExciseRate", typeof(decimal));
            AddColumn("SaleExciseRate", typeof(decimal));
            AddColumn("RateUnitDesc", typeof(string));
            AddColumn("MRPUnit", typeof(char));
            // Stock and CurrQty are separate decimal columns, while Lot names its current stock
            // CurStock.
            AddColumn("Stock", typeof(decimal));
            AddColumn("CurrQty", typeof(decimal));
        }
    }

    /// <summary>
    /// Typed row for Batch, with properties in alphabetical order. ExpiryDate and MfgDate are plain
    /// DateTime properties over DateTime columns.
    /// </summary>
    public class drBatch : BrironexDataRow
    {
        public drBatch(DataRowBuilder builder) : base(builder) { }

        public bool AddLT { get => Get<bool>("AddLT"); set => Set("AddLT", value); }

        public long Barcode { get => Get<long>("Barcode"); set => Set("Barcode", value); }

        public string Batch { get => Get<string>("Batch"); set => Set("Batch", value); }

        public string Color { get => Get<string>("Color"); set => Set("Color", value); }

        public decimal CostRate { get => Get<decimal>("CostRate"); set => Set("CostRate", value); }

        public decimal CurrQty { get => Get<decimal>("CurrQty"); set => Set("CurrQty", value); }

        public decimal DistributionRate { get => Get<decimal>("DistributionRate"); set => Set("DistributionRate", value); }

        public decimal ExciseRate { get => Get<decimal>("ExciseRate"); set => Set("ExciseRate", value); }

        public DateTime ExpiryDate { get => Get<DateTime>("ExpiryDate"); set => Set("ExpiryDate", value); }

        public long FKMfgGroupID { get => Get<long>("FKMfgGroupID"); set => Set("FKMfgGroupID", value); }

        public string LotAlias { get => Get<string>("LotAlias"); set => Set("LotAlias", value); }

        public decimal MRP { get => Get<decimal>("MRP"); set => Set("MRP", value); }

        public char MRPUnit { get => Get<char>("MRPUnit"); set => Set("MRPUnit", value); }

        public string Manufacturer { get => Get<string>("Manufacturer"); set => Set("Manufacturer", value); }

        public DateTime MfgDate { get => Get<DateTime>("MfgDate"); set => Set("MfgDate", value); }

        public string MfgGroupAlias { get => Get<string>("MfgGroupAlias"); set => Set("MfgGroupAlias", value); }

        /// <summary>
        /// PKLotID has the same name and type in Lot, so code can match a Batch row to a Lot row by
        /// value. No DataRelation ties the two tables here.
        /// </summary>
        public long PKLotID { get => Get<long>("PKLotID"); set => Set("PKLotID", value); }

        public decimal ProdConv1 { get => Get<decimal>("ProdConv1"); set => Set("ProdConv1", value); }

        public decimal PurchaseRate { get => Get<decimal>("PurchaseRate"); set => Set("PurchaseRate", value); }

        public char PurchaseRateUnit { get => Get<char>("PurchaseRateUnit"); set => Set("PurchaseRateUnit", value); }

        /// <summary>
        /// Lot has no Rate, RateUnit or RateUnitDesc columns, so these three exist only on Batch
        /// rows.
        /// </summary>
        public decimal Rate { get => Get<decimal>("Rate"); set => Set("Rate", value); }

        public char RateUnit { get => Get<char>("RateUnit"); set => Set("RateUnit", value); }

        public string RateUnitDesc { get => Get<string>("RateUnitDesc"); set => Set("RateUnitDesc", value); }

        public string Remarks { get => Get<string>("Remarks"); set => Set("Remarks", value); }

        public decimal SKUStock { get => Get<decimal>("SKUStock"); set => Set("SKUStock", value); }

        public decimal Stock { get => Get<decimal>("Stock"); set => Set("Stock", value); }

        public decimal SuggestedRate { get => Get<decimal>("SuggestedRate"); set => Set("SuggestedRate", value); }

        public decimal TradeRate { get => Get<decimal>("TradeRate"); set => Set("TradeRate", value); }
    }

    /// <summary>
    /// The Lot table. Like Batch, it carries rates, dates, manufacturer group and barcode per row.
    /// It adds CurStock and CurStockUnit2, separate purchase and sale excise rates, unit
    /// description texts, and an int ModeForm that defaults to 0.
    /// </summary>
    public class dtLot : BrironexDataTable<drLot>
    {
        public dtLot() : this("Lot") { }

        public dtLot(string tableName) : base(tableName)
        {
            AddColumn("MRP", typeof(decimal));
            AddColumn("PurchaseExciseRate", typeof(decimal));
            AddColumn("SaleExciseRate", typeof(decimal));
            AddColumn("ExpiryDate", typeof(DateTime));
            // CurStock and CurStockUnit2 are stored independently. ProdConv1 sits beside them, but
            // nothing here computes one stock figure from the other.
            AddColumn("CurStockUnit2", typeof(decimal));
            AddColumn("CurStock", typeof(decimal));
            AddColumn("ProdConv1", typeof(decimal));
            AddColumn("PKLotID", typeof(long));
            AddColumn("SaleRate", typeof(decimal));
            AddColumn("TradeRate", typeof(decimal));
            AddColumn("DistributionRate", typeof(decimal));
            AddColumn("CostRate", typeof(decimal));
            AddColumn("PurchaseRate", typeof(decimal));
            AddColumn("SuggestedRate", typeof(decimal));
            AddColumn("PurchaseRateUnit", typeof(char));
            AddColumn("MRPSaleRateUnit", typeof(char));
            AddColumn("PurRateUnitDesc", typeof(string));
            AddColumn("MRPSaleRateUnitDesc", typeof(string));
            // ExciseRate sits alongside PurchaseExciseRate and SaleExciseRate. Only ExciseRate has
            // a drLot property; the other two are read by column name.
            AddColumn("ExciseRate", typeof(decimal));
            AddColumn("Batch", typeof(string));
            AddColumn("Color", typeof(string));
            AddColumn("MfgDate", typeof(DateTime));
            AddColumn("FKMfgGroupID", typeof(long));
            AddColumn("Manufacturer", typeof(string));
            AddColumn("MfgGroupAlias", typeof(string));
            AddColumn("AddLT", typeof(bool));
            AddColumn("Barcode", typeof(long));
            AddColumn("LotAlias", typeof(string));
            AddColumn("SKUStock", typeof(decimal));
            AddColumn("Remarks", typeof(string));
            // As in PendingBills, ModeForm defaults to 0. For example, a Lot row added with only
            // Batch and MRP set already reads ModeForm as 0.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }

        /// <summary>
        /// The only column accessor on dtLot; it looks ExpiryDate up by name on every read.
        /// </summary>
        public BrironexDataColumn ExpiryDateColumn => Column("ExpiryDate");
    }

    /// <summary>
    /// Typed row for Lot. Every dtLot column except PurchaseExciseRate and SaleExciseRate has a
    /// property here, each reading and writing its own column through the base Get and Set.
    /// </summary>
    public class drLot : BrironexDataRow
    {
        public drLot(DataRowBuilder builder) : base(builder) { }

        public bool AddLT { get => Get<bool>("AddLT"); set => Set("AddLT", value); }

        public long Barcode { get => Get<long>("Barcode"); set => Set("Barcode", value); }

        public string Batch { get => Get<string>("Batch"); set => Set("Batch", value); }

        public string Color { get => Get<string>("Color"); set => Set("Color", value); }

        public decimal CostRate { get => Get<decimal>("CostRate"); set => Set("CostRate", value); }

        /// <summary>
        /// CurStock and CurStockUnit2 are independent decimals; setting one leaves the other
        /// unchanged.
        /// </summary>
        public decimal CurStock { get => Get<decimal>("CurStock"); set => Set("CurStock", value); }

        public decimal CurStockUnit2 { get => Get<decimal>("CurStockUnit2"); set => Set("CurStockUnit2", value); }

        public decimal DistributionRate { get => Get<decimal>("DistributionRate"); set => Set("DistributionRate", value); }

        public decimal ExciseRate { get => Get<decimal>("ExciseRate"); set => Set("ExciseRate", value); }

        public DateTime ExpiryDate { get => Get<DateTime>("ExpiryDate"); set => Set("ExpiryDate", value); }

        public long FKMfgGroupID { get => Get<long>("FKMfgGroupID"); set => Set("FKMfgGroupID", value); }

        public string LotAlias { get => Get<string>("LotAlias"); set => Set("LotAlias", value); }

        public decimal MRP { get => Get<decimal>("MRP"); set => Set("MRP", value); }

        public char MRPSaleRateUnit { get => Get<char>("MRPSaleRateUnit"); set => Set("MRPSaleRateUnit", value); }

        public string MRPSaleRateUnitDesc { get => Get<string>("MRPSaleRateUnitDesc"); set => Set("MRPSaleRateUnitDesc", value); }

        public string Manufacturer { get => Get<string>("Manufacturer"); set => Set("Manufacturer", value); }

        public DateTime MfgDate { get => Get<DateTime>("MfgDate"); set => Set("MfgDate", value); }

        public string MfgGroupAlias { get => Get<string>("MfgGroupAlias"); set => Set("MfgGroupAlias", value); }

        /// <summary>
        /// Holds the column default of 0 until it is set.
        /// </summary>
        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        public long PKLotID { get => Get<long>("PKLotID"); set => Set("PKLotID", value); }

        public decimal ProdConv1 { get => Get<decimal>("ProdConv1"); set => Set("ProdConv1", value); }

        /// <summary>
        /// PurRateUnitDesc and MRPSaleRateUnitDesc are text columns beside the char
        /// PurchaseRateUnit and MRPSaleRateUnit; nothing here keeps a description in step with its
        /// char.
        /// </summary>
        public string PurRateUnitDesc { get => Get<string>("PurRateUnitDesc"); set => Set("PurRateUnitDesc", value); }

        public decimal PurchaseRate { get => Get<decimal>("PurchaseRate"); set => Set("PurchaseRate", value); }

        public char PurchaseRateUnit { get => Get<char>("PurchaseRateUnit"); set => Set("PurchaseRateUnit", value); }

        public string Remarks { get => Get<string>("Remarks"); set => Set("Remarks", value); }

        public decimal SKUStock { get => Get<decimal>("SKUStock"); set => Set("SKUStock", value); }

        public decimal SaleRate { get => Get<decimal>("SaleRate"); set => Set("SaleRate", value); }

        public decimal SuggestedRate { get => Get<decimal>("SuggestedRate"); set => Set("SuggestedRate", value); }

        public decimal TradeRate { get => Get<decimal>("TradeRate"); set => Set("TradeRate", value); }
    }
}
