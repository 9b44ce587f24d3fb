/*
 * Defines a stock location data set with four tables: the location master, product links, tax
 * links and a user table. The constructor adds each table under the name its property later looks
 * up. The product link table gets its name passed in; the others use their default names. Location
 * rows and tax link rows are typed, while the user table starts with no columns and no typed rows.
 * Each typed accessor reads and writes one column by its name string, so those strings must match
 * the AddColumn calls exactly.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Stock location master with its product, tax and user links.</summary>
    public class dsStockLocation : BrironexDataSet
    {
        public dsStockLocation()
        {
            this.DataSetName = "dsStockLocation";
            this.Tables.Add(new dtStockLoc());
            // The name is passed here, so the ProdLoc_Lnk property finds the table under exactly
            // that name.
            this.Tables.Add(new dtProdLocLnk("ProdLoc_Lnk"));
            this.Tables.Add(new dtLocTax_Lnk());
            this.Tables.Add(new dtLocUser());
        }

        public dtStockLoc Loc_Mas => (dtStockLoc)this.Tables["Loc_Mas"];

        public dtProdLocLnk ProdLoc_Lnk => (dtProdLocLnk)this.Tables["ProdLoc_Lnk"];

        /// <summary>
        /// The property is TaxLoc_Lnk but the class is dtLocTax_Lnk. The lookup succeeds because
        /// that class's default name is TaxLoc_Lnk.
        /// </summary>
        public dtLocTax_Lnk TaxLoc_Lnk => (dtLocTax_Lnk)this.Tables["TaxLoc_Lnk"];

        /// <summary>
        /// Casts the result of a lookup by name. If no table is named UserLoc, the property returns
        /// null.
        /// </summary>
        public dtLocUser UserLoc => (dtLocUser)this.Tables["UserLoc"];
    }

    /// <summary>Typed table whose rows are <see cref="drStockLoc"/>.</summary>
    public class dtStockLoc : BrironexDataTable<drStockLoc>
    {
        public dtStockLoc() : this("Loc_Mas") { }

        /// <summary>
        /// Builds the location master from the IsAll flags, the address and contact strings, and
        /// the link ids. Station, Locality and Account are each kept as a text column beside their
        /// FK id column.
        /// </summary>
        public dtStockLoc(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("StockLocation", typeof(string));
            AddColumn("Alias", typeof(string));
            // The boolean flags have no default value, so a new row holds DBNull in them until
            // they are set.
            AddColumn("IsBillingLocation", typeof(bool));
            AddColumn("IsAllProduct", typeof(bool));
            AddColumn("IsAllAccount", typeof(bool));
            AddColumn("IsAllCustomer", typeof(bool));
            AddColumn("IsAllVendor", typeof(bool));
            AddColumn("IsAllCostCenter", typeof(bool));
            AddColumn("IsDifferentTax", typeof(bool));
            AddColumn("Address", typeof(string));
            AddColumn("Station", typeof(string));
            AddColumn("FKStationID", typeof(long));
            AddColumn("Locality", typeof(string));
            AddColumn("FKLocalityID", typeof(long));
            // Pincode and the phone and fax numbers are strings, so leading zeros and separators
            // are kept as entered.
            AddColumn("Pincode", typeof(string));
            AddColumn("Phone1", typeof(string));
            AddColumn("Phone2", typeof(string));
            AddColumn("Fax", typeof(string));
            AddColumn("Email", typeof(string));
            AddColumn("Website", typeof(string));
            AddColumn("Account", typeof(string));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("FKBranchID", typeof(long));
            AddColumn("FKUserID", typeof(long));
        }
    }

    /// <summary>
    /// Has a property for every column of dtStockLoc, in the same order.
    /// </summary>
    public class drStockLoc : BrironexDataRow
    {
        public drStockLoc(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string StockLocation { get => Get<string>("StockLocation"); set => Set("StockLocation", value); }

        public string Alias { get => Get<string>("Alias"); set => Set("Alias", value); }

        public bool IsBillingLocation { get => Get<bool>("IsBillingLocation"); set => Set("IsBillingLocation", value); }

        public bool IsAllProduct { get => Get<bool>("IsAllProduct"); set => Set("IsAllProduct", value); }

        public bool IsAllAccount { get => Get<bool>("IsAllAccount"); set => Set("IsAllAccount", value); }

        public bool IsAllCustomer { get => Get<bool>("IsAllCustomer"); set => Set("IsAllCustomer", value); }

        public bool IsAllVendor { get => Get<bool>("IsAllVendor"); set => Set("IsAllVendor", value); }

        public bool IsAllCostCenter { get => Get<bool>("IsAllCostCenter"); set => Set("IsAllCostCenter", value); }

        public bool IsDifferentTax { get => Get<bool>("IsDifferentTax"); set => Set("IsDifferentTax", value); }

        public string Address { get => Get<string>("Address"); set => Set("Address", value); }

        public string Station { get => Get<string>("Station"); set => Set("Station", value); }

        public long FKStationID { get => Get<long>("FKStationID"); set => Set("FKStationID", value); }

        public string Locality { get => Get<string>("Locality"); set => Set("Locality", value); }

        public long FKLocalityID { get => Get<long>("FKLocalityID"); set => Set("FKLocalityID", value); }

        public string Pincode { get => Get<string>("Pincode"); set => Set("Pincode", value); }

        public string Phone1 { get => Get<string>("Phone1"); set => Set("Phone1", value); }

        public string Phone2 { get => Get<string>("Phone2"); set => Set("Phone2", value); }

        public string Fax { get => Get<string>("Fax"); set => Set("Fax", value); }

        public string Email { get => Get<string>("Email"); set => Set("Email", value); }

        public string Website { get => Get<string>("Website"); set => Set("Website", value); }

        public string Account { get => Get<string>("Account"); set => Set("Account", value); }

        public long FKAccountID { get => Get<long>("FKAccountID"); set => Set("FKAccountID", value); }

        public long FKBranchID { get => Get<long>("FKBranchID"); set => Set("FKBranchID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drLocTax_Lnk"/>.</summary>
    public class dtLocTax_Lnk : BrironexDataTable<drLocTax_Lnk>
    {
        public dtLocTax_Lnk() : this("TaxLoc_Lnk") { }

        /// <summary>
        /// Pairs a default tax (id, name, applied-on) with a tax (id, code, applied-on), and adds
        /// ModeForm and PrevModeForm columns.
        /// </summary>
        public dtLocTax_Lnk(string tableName) : base(tableName)
        {
            AddColumn("FKDefaultTaxID", typeof(long));
            AddColumn("DefaultTax", typeof(string));
            AddColumn("DefaultTaxAppliedOn", typeof(string));
            AddColumn("FKTaxID", typeof(long));
            AddColumn("Code", typeof(string));
            AddColumn("TaxAppliedOn", typeof(string));
            // New rows get ModeForm 0. PrevModeForm has no default and stays DBNull until it is
            // set.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("PrevModeForm", typeof(int));
        }
    }

    /// <summary>
    /// Types five of the eight columns; FKTaxID, ModeForm and PrevModeForm have no property here.
    /// </summary>
    public class drLocTax_Lnk : BrironexDataRow
    {
        public drLocTax_Lnk(DataRowBuilder builder) : base(builder) { }

        public long FKDefaultTaxID { get => Get<long>("FKDefaultTaxID"); set => Set("FKDefaultTaxID", value); }

        public string DefaultTax { get => Get<string>("DefaultTax"); set => Set("DefaultTax", value); }

        public string DefaultTaxAppliedOn { get => Get<string>("DefaultTaxAppliedOn"); set => Set("DefaultTaxAppliedOn", value); }

        public string Code { get => Get<string>("Code"); set => Set("Code", value); }

        public string TaxAppliedOn { get => Get<string>("TaxAppliedOn"); set => Set("TaxAppliedOn", value); }
    }

    /// <summary>Table filled from the database as it comes.</summary>
    public class dtLocUser : BrironexDataTable
    {
        public dtLocUser() : this("UserLoc") { }

        /// <summary>
        /// Adds no columns, so any code that reads columns by name from this table depends on those
        /// columns being created when the table is filled.
        /// </summary>
        public dtLocUser(string tableName) : base(tableName)
        {
        }
    }
}
