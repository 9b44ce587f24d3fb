using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Transaction series master with its billing heads.</summary>
    public class dsTransactionSeries : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsTransactionSeries()
        {
            this.DataSetName = "NewDataSet";
            this.Series_Mas = new dtTranSeries();
            this.Series_Mas.TableName = "Series_Mas";
            this.Tables.Add(this.Series_Mas);
            this.SeriesBH_Lnk = new dtTranSeriesBillingHead();
            this.SeriesBH_Lnk.TableName = "SeriesBH_Lnk";
            this.Tables.Add(this.SeriesBH_Lnk);
        }

        public dtTranSeries Series_Mas { get; set; }

        public dtTranSeriesBillingHead SeriesBH_Lnk { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drTranSeries"/>.</summary>
    public class dtTranSeries : BrironexDataTable<drTranSeries>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtTranSeries()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Series", typeof(System.String));
            this.AddColumn("TransactionName", typeof(System.String));
            this.AddColumn("TranAlias", typeof(System.String));
            this.AddColumn("BillingRate", typeof(System.String));
            this.AddColumn("Location", typeof(System.String));
            this.AddColumn("FKLocationID", typeof(System.Int64));
            this.AddColumn("FKStockLocID", typeof(System.Int64));
            this.AddColumn("AutoVerify", typeof(System.Boolean));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }

        public BrironexDataColumn AutoVerifyColumn => this.Column("AutoVerify");
    }

    public class drTranSeries : BrironexDataRow
    {
        public drTranSeries(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => this.Get<long>("PKID"); set => this.Set("PKID", value); }

        public string Series { get => this.Get<string>("Series"); set => this.Set("Series", value); }

        public string TransactionName { get => this.Get<string>("TransactionName"); set => this.Set("TransactionName", value); }

        public string TranAlias { get => this.Get<string>("TranAlias"); set => this.Set("TranAlias", value); }

        public string BillingRate { get => this.Get<string>("BillingRate"); set => this.Set("BillingRate", value); }

        public string Location { get => this.Get<string>("Location"); set => this.Set("Location", value); }

        public long FKLocationID { get => this.Get<long>("FKLocationID"); set => this.Set("FKLocationID", value); }

        public long FKStockLocID { get => this.Get<long>("FKStockLocID"); set => this.Set("FKStockLocID", value); }

        public bool AutoVerify { get => this.Get<bool>("AutoVerify"); set => this.Set("AutoVerify", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drTranSeriesBillingHead"/>.</summary>
    public class dtTranSeriesBillingHead : BrironexDataTable<drTranSeriesBillingHead>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtTranSeriesBillingHead()
        {
            this.AddColumn("FKBillingHeadID", typeof(System.Int64));
            this.AddColumn("ModeForm", typeof(System.Int32));
        }
    }

    public class drTranSeriesBillingHead : BrironexDataRow
    {
        public drTranSeriesBillingHead(DataRowBuilder builder) : base(builder) { }
    }
}
