/*
 * Defines a data set with one table, Lock_Dtl, whose rows carry a product entry with its customer,
 * lot, location, generic, category, marketing company and group, and referrer. Each is stored both
 * as a foreign-key ID and as a display name, alongside brand and MRP. The table's name is fixed in
 * its default constructor, and the Lock_Dtl property finds it again by that name, so the two
 * strings must stay equal. drLockDtl wraps each column in a typed property that reads and writes
 * through the base row's Get and Set.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsLockDtl : BrironexDataSet
    {
        public dsLockDtl()
        {
            this.DataSetName = "dsLockDtl";
            this.Tables.Add(new dtLockDtl());
        }

        /// <summary>
        /// Looks the table up by name on every call. DataTableCollection returns null for an
        /// unknown name, so the cast then yields null rather than throwing.
        /// </summary>
        public dtLockDtl Lock_Dtl => (dtLockDtl)this.Tables["Lock_Dtl"];
    }

    public class dtLockDtl : BrironexDataTable<drLockDtl>
    {
        /// <summary>
        /// The default name Lock_Dtl is the one dsLockDtl.Lock_Dtl searches for; the named
        /// constructor lets the same schema live under another name.
        /// </summary>
        public dtLockDtl() : this("Lock_Dtl") { }

        public dtLockDtl(string tableName) : base(tableName)
        {
            AddColumn("FKCustomerID", typeof(long));
            AddColumn("FKGenericID", typeof(long));
            AddColumn("FKLocationID", typeof(long));
            AddColumn("FKLotID", typeof(long));
            AddColumn("FKMktCompanyID", typeof(long));
            AddColumn("FKMktGroupID", typeof(long));
            AddColumn("FKProdCatgID", typeof(long));
            AddColumn("FKProdID", typeof(long));
            AddColumn("FKReferByID", typeof(long));
            AddColumn("Product", typeof(string));
            AddColumn("Brand", typeof(string));
            AddColumn("MRP", typeof(decimal));
            AddColumn("PKID", typeof(long));
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("Generic", typeof(string));
            AddColumn("ProdCatg", typeof(string));
            AddColumn("MktCompany", typeof(string));
            AddColumn("MktGroup", typeof(string));
            AddColumn("Location", typeof(string));
        }
    }

    /// <summary>
    /// Each property passes its column name as a string, so renaming a column in dtLockDtl means
    /// changing the matching string here too.
    /// </summary>
    public class drLockDtl : BrironexDataRow
    {
        public drLockDtl(DataRowBuilder builder) : base(builder) { }

        public string Brand { get => Get<string>("Brand"); set => Set("Brand", value); }

        public long FKCustomerID { get => Get<long>("FKCustomerID"); set => Set("FKCustomerID", value); }

        public long FKGenericID { get => Get<long>("FKGenericID"); set => Set("FKGenericID", value); }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public long FKLotID { get => Get<long>("FKLotID"); set => Set("FKLotID", value); }

        public long FKMktCompanyID { get => Get<long>("FKMktCompanyID"); set => Set("FKMktCompanyID", value); }

        public long FKMktGroupID { get => Get<long>("FKMktGroupID"); set => Set("FKMktGroupID", value); }

        public long FKProdCatgID { get => Get<long>("FKProdCatgID"); set => Set("FKProdCatgID", value); }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public long FKReferByID { get => Get<long>("FKReferByID"); set => Set("FKReferByID", value); }

        public string Generic { get => Get<string>("Generic"); set => Set("Generic", value); }

        public string Location { get => Get<string>("Location"); set => Set("Location", value); }

        public decimal MRP { get => Get<decimal>("MRP"); set => Set("MRP", value); }

        public string MktCompany { get => Get<string>("MktCompany"); set => Set("MktCompany", value); }

        public string MktGroup { get => Get<string>("MktGroup"); set => Set("MktGroup", value); }

        public string NameToDisplay { get => Get<string>("NameToDisplay"); set => Set("NameToDisplay", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string ProdCatg { get => Get<string>("ProdCatg"); set => Set("ProdCatg", value); }

        public string Product { get => Get<string>("Product"); set => Set("Product", value); }
    }
}
