using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Stock lock details.</summary>
    public class dsLockDtl : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsLockDtl()
        {
            this.DataSetName = "NewDataSet";
            this.Lock_Dtl = new dtLockDtl();
            this.Lock_Dtl.TableName = "Lock_Dtl";
            this.Tables.Add(this.Lock_Dtl);
        }

        public dtLockDtl Lock_Dtl { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drLockDtl"/>.</summary>
    public class dtLockDtl : BrironexDataTable<drLockDtl>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtLockDtl()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("FKCustomerID", typeof(System.Int64));
            this.AddColumn("FKGenericID", typeof(System.Int64));
            this.AddColumn("FKLocationID", typeof(System.Int64));
            this.AddColumn("FKLotID", typeof(System.Int64));
            this.AddColumn("FKMktCompanyID", typeof(System.Int64));
            this.AddColumn("FKMktGroupID", typeof(System.Int64));
            this.AddColumn("FKProdCatgID", typeof(System.Int64));
            this.AddColumn("FKProdID", typeof(System.Int64));
            this.AddColumn("FKReferByID", typeof(System.Int64));
            this.AddColumn("Product", typeof(System.String));
            this.AddColumn("Brand", typeof(System.String));
            this.AddColumn("MRP", typeof(System.Decimal));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drLockDtl : BrironexDataRow
    {
        public drLockDtl(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => this.Get<long>("PKID"); set => this.Set("PKID", value); }

        public long FKCustomerID { get => this.Get<long>("FKCustomerID"); set => this.Set("FKCustomerID", value); }

        public long FKGenericID { get => this.Get<long>("FKGenericID"); set => this.Set("FKGenericID", value); }

        public long FKLocationID { get => this.Get<long>("FKLocationID"); set => this.Set("FKLocationID", value); }

        public long FKLotID { get => this.Get<long>("FKLotID"); set => this.Set("FKLotID", value); }

        public long FKMktCompanyID { get => this.Get<long>("FKMktCompanyID"); set => this.Set("FKMktCompanyID", value); }

        public long FKMktGroupID { get => this.Get<long>("FKMktGroupID"); set => this.Set("FKMktGroupID", value); }

        public long FKProdCatgID { get => this.Get<long>("FKProdCatgID"); set => this.Set("FKProdCatgID", value); }

        public long FKProdID { get => this.Get<long>("FKProdID"); set => this.Set("FKProdID", value); }

        public long FKReferByID { get => this.Get<long>("FKReferByID"); set => this.Set("FKReferByID", value); }

        public string Product { get => this.Get<string>("Product"); set => this.Set("Product", value); }

        public string Brand { get => this.Get<string>("Brand"); set => this.Set("Brand", value); }

        public decimal MRP { get => this.Get<decimal>("MRP"); set => this.Set("MRP", value); }
    }
}
