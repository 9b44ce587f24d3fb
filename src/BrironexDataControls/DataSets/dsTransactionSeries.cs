/*
 * Defines a typed DataSet with two tables: a series master and a link between series and billing
 * heads. Each table builds its named columns in its constructor. The DataSet constructor adds both
 * tables under their default names, and the two accessor properties find them again by those same
 * names. Row properties read and write each column through Get and Set by column name, so the name
 * string in a property must match the column added in the table constructor.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsTransactionSeries : BrironexDataSet
    {
        public dsTransactionSeries()
        {
            this.DataSetName = "dsTransactionSeries";
            this.Tables.Add(new dtSeriesMas());
            this.Tables.Add(new dtTranSeriesBillingHead());
        }

        /// <summary>
        /// The cast works because the table was added under this name. If no table of this name is
        /// in the set, the indexer gives null and so does this property.
        /// </summary>
        public dtSeriesMas Series_Mas => (dtSeriesMas)this.Tables["Series_Mas"];

        public dtTranSeriesBillingHead SeriesBH_Lnk => (dtTranSeriesBillingHead)this.Tables["SeriesBH_Lnk"];
    }

    public class dtSeriesMas : BrironexDataTable<drSeriesMas>
    {
        public dtSeriesMas() : this("Series_Mas") { }

        public dtSeriesMas(string tableName) : base(tableName)
        {
            AddColumn("FKLocationID", typeof(long));
            AddColumn("AutoVerify", typeof(bool));
            AddColumn("Series", typeof(string));
            AddColumn("TransactionName", typeof(string));
            AddColumn("TranAlias", typeof(string));
            AddColumn("BillingRate", typeof(string));
            AddColumn("Location", typeof(string));
            AddColumn("FKStockLocID", typeof(long));
            AddColumn("PKID", typeof(long));
        }

        /// <summary>
        /// Only the AutoVerify column has a typed accessor here; the other columns are reached by
        /// name.
        /// </summary>
        public BrironexDataColumn AutoVerifyColumn => Column("AutoVerify");
    }

    public class drSeriesMas : BrironexDataRow
    {
        public drSeriesMas(DataRowBuilder builder) : base(builder) { }

        public bool AutoVerify { get => Get<bool>("AutoVerify"); set => Set("AutoVerify", value); }

        public string BillingRate { get => Get<string>("BillingRate"); set => Set("BillingRate", value); }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public long FKStockLocID { get => Get<long>("FKStockLocID"); set => Set("FKStockLocID", value); }

        public string Location { get => Get<string>("Location"); set => Set("Location", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string Series { get => Get<string>("Series"); set => Set("Series", value); }

        public string TranAlias { get => Get<string>("TranAlias"); set => Set("TranAlias", value); }

        public string TransactionName { get => Get<string>("TransactionName"); set => Set("TransactionName", value); }
    }

    public class dtTranSeriesBillingHead : BrironexDataTable<drTranSeriesBillingHead>
    {
        public dtTranSeriesBillingHead() : this("SeriesBH_Lnk") { }

        public dtTranSeriesBillingHead(string tableName) : base(tableName)
        {
            AddColumn("FKBillingHeadID", typeof(long));
            // New rows start with ModeForm 0 because of this default. The row class has no typed
            // accessors, so both columns of this table are read by name.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }
    }

    public class drTranSeriesBillingHead : BrironexDataRow
    {
        public drTranSeriesBillingHead(DataRowBuilder builder) : base(builder) { }
    }
}
