using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Stock location master with its product, tax and user links.</summary>
    public class dsStockLocation : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsStockLocation()
        {
            this.DataSetName = "NewDataSet";
            this.Loc_Mas = new dtStockLoc();
            this.Loc_Mas.TableName = "Loc_Mas";
            this.Tables.Add(this.Loc_Mas);
            this.ProdLoc_Lnk = new dtProdLoc_Lnk();
            this.ProdLoc_Lnk.TableName = "ProdLoc_Lnk";
            this.Tables.Add(this.ProdLoc_Lnk);
            this.TaxLoc_Lnk = new dtLocTax_Lnk();
            this.TaxLoc_Lnk.TableName = "TaxLoc_Lnk";
            this.Tables.Add(this.TaxLoc_Lnk);
            this.UserLoc = new dtLocUser();
            this.UserLoc.TableName = "UserLoc";
            this.Tables.Add(this.UserLoc);
        }

        public dtStockLoc Loc_Mas { get; set; }

        public dtProdLoc_Lnk ProdLoc_Lnk { get; set; }

        public dtLocTax_Lnk TaxLoc_Lnk { get; set; }

        public dtLocUser UserLoc { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drStockLoc"/>.</summary>
    public class dtStockLoc : BrironexDataTable<drStockLoc>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtStockLoc()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("StockLocation", typeof(System.String));
            this.AddColumn("Alias", typeof(System.String));
            this.AddColumn("IsBillingLocation", typeof(System.Boolean));
            this.AddColumn("IsAllAccount", typeof(System.Boolean));
            this.AddColumn("IsAllCustomer", typeof(System.Boolean));
            this.AddColumn("IsAllVendor", typeof(System.Boolean));
            this.AddColumn("IsAllCostCenter", typeof(System.Boolean));
            this.AddColumn("IsDifferentTax", typeof(System.Boolean));
            this.AddColumn("Address", typeof(System.String));
            this.AddColumn("Station", typeof(System.String));
            this.AddColumn("FKStationID", typeof(System.Int64));
            this.AddColumn("Locality", typeof(System.String));
            this.AddColumn("FKLocalityID", typeof(System.Int64));
            this.AddColumn("Pincode", typeof(System.String));
            this.AddColumn("Phone1", typeof(System.String));
            this.AddColumn("Phone2", typeof(System.String));
            this.AddColumn("Fax", typeof(System.String));
            this.AddColumn("Email", typeof(System.String));
            this.AddColumn("Website", typeof(System.String));
            this.AddColumn("Account", typeof(System.String));
            this.AddColumn("FKAccountID", typeof(System.Int64));
            this.AddColumn("FKBranchID", typeof(System.Int64));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drStockLoc : BrironexDataRow
    {
        public drStockLoc(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => this.Get<long>("PKID"); set => this.Set("PKID", value); }

        public string StockLocation { get => this.Get<string>("StockLocation"); set => this.Set("StockLocation", value); }

        public string Alias { get => this.Get<string>("Alias"); set => this.Set("Alias", value); }

        public bool IsBillingLocation { get => this.Get<bool>("IsBillingLocation"); set => this.Set("IsBillingLocation", value); }

        public bool IsAllAccount { get => this.Get<bool>("IsAllAccount"); set => this.Set("IsAllAccount", value); }

        public bool IsAllCustomer { get => this.Get<bool>("IsAllCustomer"); set => this.Set("IsAllCustomer", value); }

        public bool IsAllVendor { get => this.Get<bool>("IsAllVendor"); set => this.Set("IsAllVendor", value); }

        public bool IsAllCostCenter { get => this.Get<bool>("IsAllCostCenter"); set => this.Set("IsAllCostCenter", value); }

        public bool IsDifferentTax { get => this.Get<bool>("IsDifferentTax"); set => this.Set("IsDifferentTax", value); }

        public string Address { get => this.Get<string>("Address"); set => this.Set("Address", value); }

        public string Station { get => this.Get<string>("Station"); set => this.Set("Station", value); }

        public long FKStationID { get => this.Get<long>("FKStationID"); set => this.Set("FKStationID", value); }

        public string Locality { get => this.Get<string>("Locality"); set => this.Set("Locality", value); }

        public long FKLocalityID { get => this.Get<long>("FKLocalityID"); set => this.Set("FKLocalityID", value); }

        public string Pincode { get => this.Get<string>("Pincode"); set => this.Set("Pincode", value); }

        public string Phone1 { get => this.Get<string>("Phone1"); set => this.Set("Phone1", value); }

        public string Phone2 { get => this.Get<string>("Phone2"); set => this.Set("Phone2", value); }

        public string Fax { get => this.Get<string>("Fax"); set => this.Set("Fax", value); }

        public string Email { get => this.Get<string>("Email"); set => this.Set("Email", value); }

        public string Website { get => this.Get<string>("Website"); set => this.Set("Website", value); }

        public string Account { get => this.Get<string>("Account"); set => this.Set("Account", value); }

        public long FKAccountID { get => this.Get<long>("FKAccountID"); set => this.Set("FKAccountID", value); }

        public long FKBranchID { get => this.Get<long>("FKBranchID"); set => this.Set("FKBranchID", value); }

        public long FKUserID { get => this.Get<long>("FKUserID"); set => this.Set("FKUserID", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drProdLoc_Lnk"/>.</summary>
    public class dtProdLoc_Lnk : BrironexDataTable<drProdLoc_Lnk>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtProdLoc_Lnk()
        {
            this.AddColumn("FKProdID", typeof(System.Int64));
            this.AddColumn("FKLocationID", typeof(System.Int64));
            this.AddColumn("NameToDisplay", typeof(System.String));
            this.AddColumn("StockLocation", typeof(System.String));
            this.AddColumn("ModeForm", typeof(System.Int32));
        }

        public BrironexDataColumn NameToDisplayColumn => this.Column("NameToDisplay");

        public BrironexDataColumn StockLocationColumn => this.Column("StockLocation");
    }

    public class drProdLoc_Lnk : BrironexDataRow
    {
        public drProdLoc_Lnk(DataRowBuilder builder) : base(builder) { }

        public long FKProdID { get => this.Get<long>("FKProdID"); set => this.Set("FKProdID", value); }

        public long FKLocationID { get => this.Get<long>("FKLocationID"); set => this.Set("FKLocationID", value); }

        public int ModeForm { get => this.Get<int>("ModeForm"); set => this.Set("ModeForm", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drLocTax_Lnk"/>.</summary>
    public class dtLocTax_Lnk : BrironexDataTable<drLocTax_Lnk>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtLocTax_Lnk()
        {
            this.AddColumn("FKDefaultTaxID", typeof(System.Int64));
            this.AddColumn("DefaultTax", typeof(System.String));
            this.AddColumn("DefaultTaxAppliedOn", typeof(System.String));
            this.AddColumn("FKTaxID", typeof(System.Int64));
            this.AddColumn("Code", typeof(System.String));
            this.AddColumn("TaxAppliedOn", typeof(System.String));
            this.AddColumn("ModeForm", typeof(System.Int32));
            this.AddColumn("PrevModeForm", typeof(System.Int32));
        }
    }

    public class drLocTax_Lnk : BrironexDataRow
    {
        public drLocTax_Lnk(DataRowBuilder builder) : base(builder) { }

        public long FKDefaultTaxID { get => this.Get<long>("FKDefaultTaxID"); set => this.Set("FKDefaultTaxID", value); }

        public string DefaultTax { get => this.Get<string>("DefaultTax"); set => this.Set("DefaultTax", value); }

        public string DefaultTaxAppliedOn { get => this.Get<string>("DefaultTaxAppliedOn"); set => this.Set("DefaultTaxAppliedOn", value); }

        public string Code { get => this.Get<string>("Code"); set => this.Set("Code", value); }

        public string TaxAppliedOn { get => this.Get<string>("TaxAppliedOn"); set => this.Set("TaxAppliedOn", value); }
    }

    /// <summary>Table filled from the database as it comes.</summary>
    public class dtLocUser : BrironexDataTable
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtLocUser()
        {
        }
    }
}
