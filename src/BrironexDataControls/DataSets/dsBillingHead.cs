/*
 * Declares a one-table DataSet of billing heads whose table names itself BillingHead_Mas. Its row
 * class has a typed property for each of the table's nine columns.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsBillingHead : BrironexDataSet
    {
        public dsBillingHead()
        {
            this.DataSetName = "dsBillingHead";
            this.Tables.Add(new dtBillingHeadMas());
        }

        public dtBillingHeadMas BillingHead_Mas => (dtBillingHeadMas)this.Tables["BillingHead_Mas"];
    }

    /// <summary>
    /// Unlike most tables here, this one adds no PKID, FKUserID or DATE_MODIFIED column.
    /// </summary>
    public class dtBillingHeadMas : BrironexDataTable<drBillingHeadMas>
    {
        public dtBillingHeadMas() : this("BillingHead_Mas") { }

        public dtBillingHeadMas(string tableName) : base(tableName)
        {
            AddColumn("BillingHead", typeof(string));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("FKTaxID", typeof(long));
            AddColumn("TaxCode", typeof(string));
            AddColumn("FKSPPostAccID", typeof(long));
            AddColumn("FKTPostAccID", typeof(long));
            AddColumn("FKSCPostAccID", typeof(long));
            AddColumn("FKAdSCPostAccID", typeof(long));
            AddColumn("TaxDesc", typeof(string));
        }
    }

    public class drBillingHeadMas : BrironexDataRow
    {
        public drBillingHeadMas(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// BillingHead, TaxCode and TaxDesc read DBNull as an empty string, and setting null stores
        /// DBNull.
        /// </summary>
        public string BillingHead { get => Get<string>("BillingHead"); set => Set("BillingHead", value); }

        /// <summary>
        /// All six key properties read DBNull as 0 through Get&lt;long&gt;, so an unset key shows
        /// as 0.
        /// </summary>
        public long FKAccountID { get => Get<long>("FKAccountID"); set => Set("FKAccountID", value); }

        public long FKAdSCPostAccID { get => Get<long>("FKAdSCPostAccID"); set => Set("FKAdSCPostAccID", value); }

        public long FKSCPostAccID { get => Get<long>("FKSCPostAccID"); set => Set("FKSCPostAccID", value); }

        public long FKSPPostAccID { get => Get<long>("FKSPPostAccID"); set => Set("FKSPPostAccID", value); }

        public long FKTPostAccID { get => Get<long>("FKTPostAccID"); set => Set("FKTPostAccID", value); }

        public long FKTaxID { get => Get<long>("FKTaxID"); set => Set("FKTaxID", value); }

        public string TaxCode { get => Get<string>("TaxCode"); set => Set("TaxCode", value); }

        public string TaxDesc { get => Get<string>("TaxDesc"); set => Set("TaxDesc", value); }
    }
}
