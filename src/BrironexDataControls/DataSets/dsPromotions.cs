/*
 * Sets up a two-table dataset for promotions: Promotion_Mas with typed rows, and Promotion_Dtl, a
 * plain table of ModeForm and Value. Promotion_Mas keeps product, lot and promotion-product ids, a
 * date range, from and to times held as strings, and two groups of quantity, char unit and amount:
 * ApplyQty/ApplyUnit/ApplyAmt and Qty/Unit/Amt. Rows read and write cells by column name, so
 * property names and AddColumn names must stay in step.
 */
using System;

namespace BrironexDataControls.DataSets
{
    /// <summary>Promotion master: the promotion and the items it applies to.</summary>
    public class dsPromotions : BrironexDataSet
    {
        public dsPromotions()
        {
            this.DataSetName = "dsPromotions";
            this.Tables.Add(new dtPromotion_Mas());
            this.Tables.Add(new dtPromotion_Dtl());
        }

        /// <summary>
        /// Only Promotion_Mas has a typed property; Promotion_Dtl is reached through Tables by name
        /// or by index.
        /// </summary>
        public dtPromotion_Mas Promotion_Mas => (dtPromotion_Mas)this.Tables["Promotion_Mas"];
    }

    public class dtPromotion_Mas : BrironexDataTable<drPromotion_Mas>
    {
        /// <summary>
        /// There is no constructor that takes a name, so this schema can only be registered as
        /// Promotion_Mas.
        /// </summary>
        public dtPromotion_Mas() : base("Promotion_Mas")
        {
            AddColumn("PKID", typeof(long));
            AddColumn("Promotion", typeof(string));
            AddColumn("PromotionToDisplay", typeof(string));
            AddColumn("PromotionApplyOn", typeof(string));
            AddColumn("PromotionApplyOnToDisplay", typeof(string));
            AddColumn("FKProdID", typeof(long));
            AddColumn("FKLotID", typeof(long));
            AddColumn("FKPromotionProdID", typeof(long));
            // Dates and times are split across columns: the date columns are DateTime and the time
            // columns are free strings, so nothing here checks the format of a time.
            AddColumn("PromotionFromDt", typeof(DateTime));
            AddColumn("PromotionToDt", typeof(DateTime));
            AddColumn("PromotionFromTime", typeof(string));
            AddColumn("PromotionToTime", typeof(string));
            AddColumn("PromotionApplyQty", typeof(decimal));
            // Each unit column is a single char, while the quantity and amount beside it are
            // decimal.
            AddColumn("PromotionApplyUnit", typeof(char));
            AddColumn("PromotionApplyAmt", typeof(decimal));
            AddColumn("PromotionQty", typeof(decimal));
            AddColumn("PromotionUnit", typeof(char));
            AddColumn("PromotionAmt", typeof(decimal));
        }
    }

    public class drPromotion_Mas : BrironexDataRow
    {
        public drPromotion_Mas(System.Data.DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// The row has no property for PKID or FKProdID; those cells are reached by column name.
        /// </summary>
        public string Promotion { get => Get<string>("Promotion"); set => Set("Promotion", value); }
        public string PromotionToDisplay { get => Get<string>("PromotionToDisplay"); set => Set("PromotionToDisplay", value); }
        public string PromotionApplyOn { get => Get<string>("PromotionApplyOn"); set => Set("PromotionApplyOn", value); }
        public string PromotionApplyOnToDisplay { get => Get<string>("PromotionApplyOnToDisplay"); set => Set("PromotionApplyOnToDisplay", value); }
        public long FKLotID { get => Get<long>("FKLotID"); set => Set("FKLotID", value); }
        public long FKPromotionProdID { get => Get<long>("FKPromotionProdID"); set => Set("FKPromotionProdID", value); }
        /// <summary>
        /// Typed as object even though the column is DateTime, so the property passes on whatever
        /// Get&lt;object&gt; yields for the cell, and callers must test or cast it themselves.
        /// </summary>
        public object PromotionFromDt { get => Get<object>("PromotionFromDt"); set => Set("PromotionFromDt", value); }
        public object PromotionToDt { get => Get<object>("PromotionToDt"); set => Set("PromotionToDt", value); }
        public string PromotionFromTime { get => Get<string>("PromotionFromTime"); set => Set("PromotionFromTime", value); }
        public string PromotionToTime { get => Get<string>("PromotionToTime"); set => Set("PromotionToTime", value); }
        public decimal PromotionApplyQty { get => Get<decimal>("PromotionApplyQty"); set => Set("PromotionApplyQty", value); }
        public char PromotionApplyUnit { get => Get<char>("PromotionApplyUnit"); set => Set("PromotionApplyUnit", value); }
        public decimal PromotionApplyAmt { get => Get<decimal>("PromotionApplyAmt"); set => Set("PromotionApplyAmt", value); }
        public decimal PromotionQty { get => Get<decimal>("PromotionQty"); set => Set("PromotionQty", value); }
        public char PromotionUnit { get => Get<char>("PromotionUnit"); set => Set("PromotionUnit", value); }
        public decimal PromotionAmt { get => Get<decimal>("PromotionAmt"); set => Set("PromotionAmt", value); }
    }

    /// <summary>The items (groups, products, categories) a promotion applies to.</summary>
    public class dtPromotion_Dtl : BrironexDataTable
    {
        /// <summary>
        /// Derives from the non-generic BrironexDataTable, so its rows get no typed row class.
        /// ModeForm has no DefaultValue here, unlike the ModeForm columns of the other detail
        /// tables in this namespace.
        /// </summary>
        public dtPromotion_Dtl() : base("Promotion_Dtl")
        {
            AddColumn("ModeForm", typeof(int));
            AddColumn("Value", typeof(string));
        }
    }
}
