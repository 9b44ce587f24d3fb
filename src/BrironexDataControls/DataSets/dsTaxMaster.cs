/*
 * Defines a tax master data set holding a Tax_Mas table and a TaxLoc_Lnk table, each added under
 * its default name. Tax_Mas rows are drTaxMaster objects whose accessors, listed alphabetically,
 * each read or write one column by its name string. Those accessors cover only part of the table's
 * columns. The link table here is a different class from the TaxLoc_Lnk table of the stock
 * location data set, and it starts with no columns.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsTaxMaster : BrironexDataSet
    {
        public dsTaxMaster()
        {
            this.DataSetName = "dsTaxMaster";
            this.Tables.Add(new dtTaxMaster());
            // This table has no typed property. Callers reach it with Tables["TaxLoc_Lnk"] cast to
            // dtTaxLocLnk, and a null result means the table was renamed or removed.
            this.Tables.Add(new dtTaxLocLnk());
        }

        /// <summary>
        /// Casts the result of a lookup by name, so it returns null if no table is named Tax_Mas.
        /// </summary>
        public dtTaxMaster Tax_Mas => (dtTaxMaster)this.Tables["Tax_Mas"];

    }

    public class dtTaxMaster : BrironexDataTable<drTaxMaster>
    {
        public dtTaxMaster() : this("Tax_Mas") { }

        /// <summary>
        /// Adds 47 columns: the tax's own rate and applied-on code, the SC and AdSC rates with
        /// AdSC1 to AdSC3 variants and their matching applied-on codes, and posting account ids.
        /// </summary>
        public dtTaxMaster(string tableName) : base(tableName)
        {
            // InterState, AppliedOn and the SC and AdSC applied-on columns are char, so each holds
            // a single character rather than a string.
            AddColumn("InterState", typeof(char));
            AddColumn("TaxType", typeof(string));
            // Rate and StateRate are strings, while TaxRate and the SC rates are decimal. Only the
            // decimal ones can be used in arithmetic without parsing.
            AddColumn("Rate", typeof(string));
            AddColumn("FormType", typeof(string));
            AddColumn("StateRate", typeof(string));
            AddColumn("FKTPostAccID", typeof(long));
            AddColumn("Code", typeof(string));
            AddColumn("FKSPPostAccID", typeof(long));
            AddColumn("FKRPostAccID", typeof(long));
            AddColumn("FKCPostAccID", typeof(long));
            AddColumn("PostAcc", typeof(string));
            AddColumn("ReturnPostAcc", typeof(string));
            AddColumn("ClaimsPostAcc", typeof(string));
            AddColumn("Description", typeof(string));
            AddColumn("AppliedOn", typeof(char));
            AddColumn("TaxRate", typeof(decimal));
            AddColumn("SCRate", typeof(decimal));
            AddColumn("AdSCRate", typeof(decimal));
            AddColumn("AdSCRate1", typeof(decimal));
            AddColumn("AdSCRate2", typeof(decimal));
            AddColumn("AdSCRate3", typeof(decimal));
            AddColumn("SCAppliedOn", typeof(char));
            AddColumn("AdSCAppliedOn", typeof(char));
            AddColumn("AdSCAppliedOn1", typeof(char));
            AddColumn("AdSCAppliedOn2", typeof(char));
            AddColumn("AdSCAppliedOn3", typeof(char));
            AddColumn("Status", typeof(string));
            // DiscDate is the only DateTime column and has no default, so it is DBNull on a new
            // row until set.
            AddColumn("DiscDate", typeof(DateTime));
            AddColumn("WithinInterState", typeof(string));
            AddColumn("ForVAT", typeof(bool));
            AddColumn("FKTaxIDWithoutCForm", typeof(long));
            AddColumn("FKTaxIDWithCForm", typeof(long));
            // PKTaxID is the only PK-named column in this table, and it has no typed property on
            // drTaxMaster.
            AddColumn("PKTaxID", typeof(long));
            AddColumn("FKSCPostAccID", typeof(long));
            AddColumn("FKAdSCPostAccID", typeof(long));
            AddColumn("TaxDescription", typeof(string));
            AddColumn("HSNCODE", typeof(string));
            AddColumn("FKBTSPPostAccID", typeof(long));
            AddColumn("FKRCMTPostAccID", typeof(long));
            AddColumn("FKRCMSCPostAccID", typeof(long));
            AddColumn("FKRCMAdSCPostAccID", typeof(long));
            AddColumn("FKAdSCPostAccID1", typeof(long));
            AddColumn("FKAdSCPostAccID2", typeof(long));
            AddColumn("FKAdSCPostAccID3", typeof(long));
            AddColumn("FKBTRPostAccID", typeof(long));
            AddColumn("FKBTCPostAccID", typeof(long));
            // ForVAT and TaxOnDC are booleans with no default, so they are DBNull on new rows
            // until set.
            AddColumn("TaxOnDC", typeof(bool));
        }
    }

    /// <summary>
    /// Covers 33 of the 47 columns. SCRate, the AdSCRate columns, the SC and AdSC applied-on
    /// columns, Status, DiscDate, PKTaxID and HSNCODE have no property here.
    /// </summary>
    public class drTaxMaster : BrironexDataRow
    {
        public drTaxMaster(DataRowBuilder builder) : base(builder) { }

        public char AppliedOn { get => Get<char>("AppliedOn"); set => Set("AppliedOn", value); }

        public string ClaimsPostAcc { get => Get<string>("ClaimsPostAcc"); set => Set("ClaimsPostAcc", value); }

        public string Code { get => Get<string>("Code"); set => Set("Code", value); }

        public string Description { get => Get<string>("Description"); set => Set("Description", value); }

        public long FKAdSCPostAccID { get => Get<long>("FKAdSCPostAccID"); set => Set("FKAdSCPostAccID", value); }

        public long FKAdSCPostAccID1 { get => Get<long>("FKAdSCPostAccID1"); set => Set("FKAdSCPostAccID1", value); }

        public long FKAdSCPostAccID2 { get => Get<long>("FKAdSCPostAccID2"); set => Set("FKAdSCPostAccID2", value); }

        public long FKAdSCPostAccID3 { get => Get<long>("FKAdSCPostAccID3"); set => Set("FKAdSCPostAccID3", value); }

        public long FKBTCPostAccID { get => Get<long>("FKBTCPostAccID"); set => Set("FKBTCPostAccID", value); }

        public long FKBTRPostAccID { get => Get<long>("FKBTRPostAccID"); set => Set("FKBTRPostAccID", value); }

        public long FKBTSPPostAccID { get => Get<long>("FKBTSPPostAccID"); set => Set("FKBTSPPostAccID", value); }

        public long FKCPostAccID { get => Get<long>("FKCPostAccID"); set => Set("FKCPostAccID", value); }

        public long FKRCMAdSCPostAccID { get => Get<long>("FKRCMAdSCPostAccID"); set => Set("FKRCMAdSCPostAccID", value); }

        public long FKRCMSCPostAccID { get => Get<long>("FKRCMSCPostAccID"); set => Set("FKRCMSCPostAccID", value); }

        public long FKRCMTPostAccID { get => Get<long>("FKRCMTPostAccID"); set => Set("FKRCMTPostAccID", value); }

        public long FKRPostAccID { get => Get<long>("FKRPostAccID"); set => Set("FKRPostAccID", value); }

        public long FKSCPostAccID { get => Get<long>("FKSCPostAccID"); set => Set("FKSCPostAccID", value); }

        public long FKSPPostAccID { get => Get<long>("FKSPPostAccID"); set => Set("FKSPPostAccID", value); }

        public long FKTPostAccID { get => Get<long>("FKTPostAccID"); set => Set("FKTPostAccID", value); }

        public long FKTaxIDWithCForm { get => Get<long>("FKTaxIDWithCForm"); set => Set("FKTaxIDWithCForm", value); }

        public long FKTaxIDWithoutCForm { get => Get<long>("FKTaxIDWithoutCForm"); set => Set("FKTaxIDWithoutCForm", value); }

        public bool ForVAT { get => Get<bool>("ForVAT"); set => Set("ForVAT", value); }

        public string FormType { get => Get<string>("FormType"); set => Set("FormType", value); }

        public char InterState { get => Get<char>("InterState"); set => Set("InterState", value); }

        public string PostAcc { get => Get<string>("PostAcc"); set => Set("PostAcc", value); }

        public string Rate { get => Get<string>("Rate"); set => Set("Rate", value); }

        public string ReturnPostAcc { get => Get<string>("ReturnPostAcc"); set => Set("ReturnPostAcc", value); }

        public string StateRate { get => Get<string>("StateRate"); set => Set("StateRate", value); }

        public string TaxDescription { get => Get<string>("TaxDescription"); set => Set("TaxDescription", value); }

        public bool TaxOnDC { get => Get<bool>("TaxOnDC"); set => Set("TaxOnDC", value); }

        public decimal TaxRate { get => Get<decimal>("TaxRate"); set => Set("TaxRate", value); }

        public string TaxType { get => Get<string>("TaxType"); set => Set("TaxType", value); }

        /// <summary>
        /// WithinInterState is a string column, unlike the char InterState, so the two cannot be
        /// compared without a conversion.
        /// </summary>
        public string WithinInterState { get => Get<string>("WithinInterState"); set => Set("WithinInterState", value); }
    }

    /// <summary>
    /// Declares BrironexDataRow as its row type and adds no columns, so rows created through it
    /// have no typed accessors.
    /// </summary>
    public class dtTaxLocLnk : BrironexDataTable<BrironexDataRow>
    {
        public dtTaxLocLnk() : this("TaxLoc_Lnk") { }

        public dtTaxLocLnk(string tableName) : base(tableName)
        {
        }
    }
}
