/*
 * Builds the party master set shared by customers and vendors. It holds a Transaction table of the
 * party's own fields, LicDetail, a Detail table with no declared columns, a PriceList of product
 * rates and a ProdDtl of product links. One location link table, chosen by the constructor's flag,
 * completes the set. Each table is typed to a row class whose properties read and write columns by
 * name through Get and Set. The set's properties find tables by the names their parameterless
 * constructors give them, so those strings must agree.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsCustVend : BrironexDataSet
    {
        /// <summary>
        /// Five tables are added for either kind of party; only the last one, the location link,
        /// depends on PartyFlag.
        /// </summary>
        public dsCustVend(char PartyFlag)
        {
            this.DataSetName = "dsCustVend";
            this.Tables.Add(new dtCustVend());
            this.Tables.Add(new dtLicDetail());
            this.Tables.Add(new dtCustVendDtl());
            this.Tables.Add(new dtPriceList());
            this.Tables.Add(new dtVendorProd());
            // The test is exact and case-sensitive. 'C' gives CustomerLoc_Lnk, which has a
            // customer key column. Every other character, 'c' included, gives VendorLoc_Lnk.
            if (PartyFlag == 'C')
                this.Tables.Add(new dtCustomerLOCDtl());
            else
                this.Tables.Add(new dtVendorLOCDtl());
        }

        /// <summary>
        /// Each property here casts the result of a name lookup. A name that is not in the set
        /// gives null rather than an exception.
        /// </summary>
        public dtCustVend Transaction => (dtCustVend)this.Tables["Transaction"];

        public dtPriceList PriceList => (dtPriceList)this.Tables["PriceList"];

        public dtVendorProd ProdDtl => (dtVendorProd)this.Tables["ProdDtl"];

        public dtLicDetail LicDetail => (dtLicDetail)this.Tables["LicDetail"];

        /// <summary>
        /// If the set was built with a flag other than 'C', there is no CustomerLoc_Lnk table and
        /// this returns null. The vendor link table is then reached as Tables["VendorLoc_Lnk"].
        /// </summary>
        public dtCustomerLOCDtl CustomerLoc_Lnk => (dtCustomerLOCDtl)this.Tables["CustomerLoc_Lnk"];

        // Clone and Copy create the set through this constructor before copying its schema.
        private dsCustVend() { }
    }

    public class dtCustVend : BrironexDataTable<drCustVend>
    {
        public dtCustVend() : this("Transaction") { }

        /// <summary>
        /// The tableName overload lets the same columns serve under another name; the parameterless
        /// constructor passes Transaction.
        /// </summary>
        public dtCustVend(string tableName) : base(tableName)
        {
            // Many of these columns have no typed property on drCustVend, among them Email,
            // CreditLimit, CreditDays, Points, Phone1 and the Apply flags.
            AddColumn("Status", typeof(string));
            AddColumn("Fax", typeof(string));
            AddColumn("FKStateID", typeof(long));
            AddColumn("StateCode", typeof(string));
            AddColumn("PKID", typeof(long));
            AddColumn("GSTNo", typeof(string));
            AddColumn("Composition", typeof(bool));
            AddColumn("CompIDate", typeof(DateTime));
            AddColumn("CompVDate", typeof(DateTime));
            AddColumn("GSTDate", typeof(DateTime));
            AddColumn("GSTVDate", typeof(DateTime));
            AddColumn("FKReferByID", typeof(long));
            AddColumn("FKReferByIDPD", typeof(long));
            AddColumn("ReferByPD", typeof(string));
            AddColumn("RateHikeBy", typeof(string));
            AddColumn("ProdCatgFilter", typeof(string));
            AddColumn("ReferBy", typeof(string));
            AddColumn("Address", typeof(string));
            AddColumn("Contact", typeof(string));
            AddColumn("CreditDays", typeof(int));
            AddColumn("CreditLimit", typeof(decimal));
            AddColumn("AccountNo", typeof(string));
            AddColumn("FKCarrierID", typeof(long));
            AddColumn("Carrier", typeof(string));
            AddColumn("Party", typeof(string));
            AddColumn("Alias", typeof(string));
            AddColumn("FKPostingID", typeof(long));
            AddColumn("Account", typeof(string));
            AddColumn("Email", typeof(string));
            AddColumn("EmailCC", typeof(string));
            AddColumn("FKStationID", typeof(long));
            AddColumn("FKLocalityID", typeof(long));
            AddColumn("FKAccGrpID", typeof(long));
            AddColumn("DOB", typeof(DateTime));
            AddColumn("OverDueDays", typeof(int));
            AddColumn("Station", typeof(string));
            AddColumn("District", typeof(string));
            AddColumn("Country", typeof(string));
            AddColumn("Phone1", typeof(string));
            AddColumn("Phone2", typeof(string));
            AddColumn("Pincode", typeof(string));
            AddColumn("ApplyDiscount", typeof(bool));
            AddColumn("ApplyPromotion", typeof(bool));
            AddColumn("ApplyTCS", typeof(bool));
            AddColumn("ApplyTDS", typeof(bool));
            AddColumn("Distance", typeof(decimal));
            AddColumn("FKBankID", typeof(long));
            AddColumn("Customer", typeof(string));
            AddColumn("FKUserID", typeof(long));
            AddColumn("IsDefaulter", typeof(bool));
            AddColumn("Points", typeof(int));
            AddColumn("DiscDate", typeof(DateTime));
            AddColumn("StatusDesc", typeof(string));
        }

        /// <summary>The address of the party of <paramref name="party"/>; empty when it has no party row.</summary>
        public string Address(dsParty party)
        {
            // Only the first row of the given set's Party table is read, and any further rows are
            // ignored. This table's own rows play no part in the result. A null party throws
            // NullReferenceException.
            return party.Party.Count > 0 ? party.Party[0].Address : string.Empty;
        }
    }

    public class drCustVend : BrironexDataRow
    {
        public drCustVend(DataRowBuilder builder) : base(builder) { }

        public string Address { get => Get<string>("Address"); set => Set("Address", value); }

        public string Alias { get => Get<string>("Alias"); set => Set("Alias", value); }

        public DateTime CompIDate { get => Get<DateTime>("CompIDate"); set => Set("CompIDate", value); }

        public DateTime CompVDate { get => Get<DateTime>("CompVDate"); set => Set("CompVDate", value); }

        public bool Composition { get => Get<bool>("Composition"); set => Set("Composition", value); }

        public string Contact { get => Get<string>("Contact"); set => Set("Contact", value); }

        public string Customer { get => Get<string>("Customer"); set => Set("Customer", value); }

        /// <summary>
        /// Unlike the other dates on this row, DiscDate is exposed as object, so callers cast it
        /// themselves.
        /// </summary>
        public object DiscDate { get => Get<object>("DiscDate"); set => Set("DiscDate", value); }

        public long FKBankID { get => Get<long>("FKBankID"); set => Set("FKBankID", value); }

        public long FKPostingID { get => Get<long>("FKPostingID"); set => Set("FKPostingID", value); }

        public long FKStateID { get => Get<long>("FKStateID"); set => Set("FKStateID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public string Fax { get => Get<string>("Fax"); set => Set("Fax", value); }

        public DateTime GSTDate { get => Get<DateTime>("GSTDate"); set => Set("GSTDate", value); }

        public string GSTNo { get => Get<string>("GSTNo"); set => Set("GSTNo", value); }

        public DateTime GSTVDate { get => Get<DateTime>("GSTVDate"); set => Set("GSTVDate", value); }

        public bool IsDefaulter { get => Get<bool>("IsDefaulter"); set => Set("IsDefaulter", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string Party { get => Get<string>("Party"); set => Set("Party", value); }

        public string Phone2 { get => Get<string>("Phone2"); set => Set("Phone2", value); }

        public string Station { get => Get<string>("Station"); set => Set("Station", value); }

        public string Status { get => Get<string>("Status"); set => Set("Status", value); }

        public string StatusDesc { get => Get<string>("StatusDesc"); set => Set("StatusDesc", value); }
    }

    /// <summary>
    /// Declares no columns and uses the plain BrironexDataRow. Whatever it holds therefore has no
    /// typed properties.
    /// </summary>
    public class dtCustVendDtl : BrironexDataTable<BrironexDataRow>
    {
        public dtCustVendDtl() : this("Detail") { }

        public dtCustVendDtl(string tableName) : base(tableName)
        {
        }
    }

    public class dtPriceList : BrironexDataTable<drPriceList>
    {
        public dtPriceList() : this("PriceList") { }

        /// <summary>
        /// Each row pairs a product with Rate, RateUnit and MRP over a FromDate to ToDate span,
        /// beside batch, color, party, refer-by and market group fields. drPriceList types every
        /// column except FromDate, ToDate, ModeForm and Select.
        /// </summary>
        public dtPriceList(string tableName) : base(tableName)
        {
            AddColumn("Batch", typeof(string));
            AddColumn("Color", typeof(string));
            AddColumn("FKProdID", typeof(long));
            AddColumn("FromDate", typeof(DateTime));
            AddColumn("ToDate", typeof(DateTime));
            AddColumn("MRP", typeof(decimal));
            // A new row starts with ModeForm 0 unless it is set. The location link and product
            // tables below set the same default.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("Select", typeof(bool));
            AddColumn("FKReferByID", typeof(long));
            AddColumn("FKPartyID", typeof(long));
            AddColumn("FKUserID", typeof(long));
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("NameToPrint", typeof(string));
            AddColumn("Rate", typeof(decimal));
            AddColumn("RateUnit", typeof(string));
            AddColumn("IsBatchApplied", typeof(bool));
            AddColumn("IsColorApplied", typeof(bool));
            AddColumn("FKMktGroupID", typeof(long));
            AddColumn("GroupName", typeof(string));
        }
    }

    public class drPriceList : BrironexDataRow
    {
        public drPriceList(DataRowBuilder builder) : base(builder) { }

        public string Batch { get => Get<string>("Batch"); set => Set("Batch", value); }

        public string Color { get => Get<string>("Color"); set => Set("Color", value); }

        public long FKMktGroupID { get => Get<long>("FKMktGroupID"); set => Set("FKMktGroupID", value); }

        public long FKPartyID { get => Get<long>("FKPartyID"); set => Set("FKPartyID", value); }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public long FKReferByID { get => Get<long>("FKReferByID"); set => Set("FKReferByID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public string GroupName { get => Get<string>("GroupName"); set => Set("GroupName", value); }

        public bool IsBatchApplied { get => Get<bool>("IsBatchApplied"); set => Set("IsBatchApplied", value); }

        public bool IsColorApplied { get => Get<bool>("IsColorApplied"); set => Set("IsColorApplied", value); }

        public decimal MRP { get => Get<decimal>("MRP"); set => Set("MRP", value); }

        public string NameToDisplay { get => Get<string>("NameToDisplay"); set => Set("NameToDisplay", value); }

        public string NameToPrint { get => Get<string>("NameToPrint"); set => Set("NameToPrint", value); }

        public decimal Rate { get => Get<decimal>("Rate"); set => Set("Rate", value); }

        public string RateUnit { get => Get<string>("RateUnit"); set => Set("RateUnit", value); }
    }

    /// <summary>
    /// Each row links one FKCustomerID to one FKLocationID, with a ModeForm that defaults to 0.
    /// </summary>
    public class dtCustomerLOCDtl : BrironexDataTable<drCustomerLOCDtl>
    {
        public dtCustomerLOCDtl() : this("CustomerLoc_Lnk") { }

        public dtCustomerLOCDtl(string tableName) : base(tableName)
        {
            AddColumn("FKCustomerID", typeof(long));
            AddColumn("FKLocationID", typeof(long));
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }

        /// <summary>
        /// Returns the FKCustomerID column object itself, for callers that need the column rather
        /// than a row value. The table's other columns have no such accessor.
        /// </summary>
        public BrironexDataColumn FKCustomerIDColumn => Column("FKCustomerID");
    }

    public class drCustomerLOCDtl : BrironexDataRow
    {
        public drCustomerLOCDtl(DataRowBuilder builder) : base(builder) { }
    }

    /// <summary>
    /// Unlike the customer link, this table has no party key column, only FKLocationID and
    /// ModeForm. Its row class adds no properties.
    /// </summary>
    public class dtVendorLOCDtl : BrironexDataTable<drVendorLOCDtl>
    {
        public dtVendorLOCDtl() : this("VendorLoc_Lnk") { }

        public dtVendorLOCDtl(string tableName) : base(tableName)
        {
            AddColumn("FKLocationID", typeof(long));
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }
    }

    public class drVendorLOCDtl : BrironexDataRow
    {
        public drVendorLOCDtl(DataRowBuilder builder) : base(builder) { }
    }

    /// <summary>
    /// ProdDtl rows hold a product key and a market group key. drVendorProd adds no typed
    /// properties over the base row.
    /// </summary>
    public class dtVendorProd : BrironexDataTable<drVendorProd>
    {
        public dtVendorProd() : this("ProdDtl") { }

        public dtVendorProd(string tableName) : base(tableName)
        {
            AddColumn("FKProdID", typeof(long));
            AddColumn("FKMktGroupID", typeof(long));
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }
    }

    public class drVendorProd : BrironexDataRow
    {
        public drVendorProd(DataRowBuilder builder) : base(builder) { }
    }
}
