/*
 * Holds discount and scheme rules in one table, Discount_Mas. Each row carries trade and scheme
 * discounts, apply quantity and amount thresholds, and free product values. These sit beside
 * party, product, category, group, location, company and refer-by keys and a date and time span.
 * The constructor adds the table under its default name and renames it, and a field keeps it, so
 * the Discount_Mas property does not depend on the name. Ten columns are exposed as column objects
 * on the table, and drDiscountMas types most of the values.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Discount and scheme masters (one layout, told apart by During).</summary>
    public class dsDiscountMas : BrironexDataSet
    {
        protected dtDiscountMas dtDiscount_Mas;

        public dsDiscountMas()
        {
            this.DataSetName = "NewDataSet";
            this.dtDiscount_Mas = new dtDiscountMas();
            this.Tables.Add(this.dtDiscount_Mas);
            // The rename must follow Add, while the table still has its default name; otherwise
            // the lookup returns null.
            this.Tables["BrironexDataTable"].TableName = "Discount_Mas";
        }

        public dtDiscountMas Discount_Mas
        {
            get { return this.dtDiscount_Mas; }
        }
    }

    public class dtDiscountMas : BrironexDataTable<drDiscountMas>
    {
        public dtDiscountMas()
        {
            AddColumn("PKID", typeof(System.Int64));
            // During is stored as a single char and read back as char.
            AddColumn("During", typeof(System.Char));
            AddColumn("FKPartyID", typeof(System.Int64));
            AddColumn("FKProdID", typeof(System.Int64));
            AddColumn("FKProdCatgID", typeof(System.Int64));
            AddColumn("FKMktGroupID", typeof(System.Int64));
            AddColumn("FKLocationID", typeof(System.Int64));
            AddColumn("FKMktCompanyID", typeof(System.Int64));
            AddColumn("FKReferByID", typeof(System.Int64));
            // Dates and times are separate columns. FromDate and ToDate are DateTime, while
            // FromTime and ToTime are plain strings.
            AddColumn("FromDate", typeof(System.DateTime));
            AddColumn("FromTime", typeof(System.String));
            AddColumn("ToDate", typeof(System.DateTime));
            AddColumn("ToTime", typeof(System.String));
            AddColumn("TradeDisc", typeof(System.Decimal));
            AddColumn("SchemeDisc", typeof(System.Decimal));
            AddColumn("SchemeDiscRs", typeof(System.Decimal));
            AddColumn("StockLocation", typeof(System.String));
            AddColumn("FKLotID", typeof(System.Int64));
            AddColumn("ApplyQty", typeof(System.Decimal));
            // ApplyQtyUnit is a single char kept beside the decimal ApplyQty.
            AddColumn("ApplyQtyUnit", typeof(System.Char));
            AddColumn("ApplyAmt", typeof(System.Decimal));
            AddColumn("FKFreeProdID", typeof(System.Int64));
            AddColumn("FreeProduct", typeof(System.String));
            AddColumn("FreeQty", typeof(System.Decimal));
            AddColumn("FreeValue", typeof(System.Decimal));
            AddColumn("LowestFree", typeof(System.Boolean));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }

        /// <summary>
        /// Each accessor returns a column object by name. Only these ten columns, from TradeDisc to
        /// LowestFree, have one.
        /// </summary>
        public BrironexDataColumn TradeDiscColumn => Column("TradeDisc");

        public BrironexDataColumn SchemeDiscColumn => Column("SchemeDisc");

        public BrironexDataColumn SchemeDiscRsColumn => Column("SchemeDiscRs");

        public BrironexDataColumn StockLocationColumn => Column("StockLocation");

        public BrironexDataColumn FKLotIDColumn => Column("FKLotID");

        public BrironexDataColumn ApplyAmtColumn => Column("ApplyAmt");

        public BrironexDataColumn FreeProductColumn => Column("FreeProduct");

        public BrironexDataColumn FreeQtyColumn => Column("FreeQty");

        public BrironexDataColumn FreeValueColumn => Column("FreeValue");

        public BrironexDataColumn LowestFreeColumn => Column("LowestFree");
    }

    /// <summary>
    /// Typed properties cover most columns. There are none for StockLocation, FKLotID, FreeProduct,
    /// FreeValue, LowestFree, FKUserID or DATE_MODIFIED.
    /// </summary>
    public class drDiscountMas : BrironexDataRow
    {
        public drDiscountMas(DataRowBuilder builder) : base(builder) { }

        public long PKID
        {
            get { return Get<long>("PKID"); }
            set { Set("PKID", value); }
        }

        public char During
        {
            get { return Get<char>("During"); }
            set { Set("During", value); }
        }

        public long FKPartyID
        {
            get { return Get<long>("FKPartyID"); }
            set { Set("FKPartyID", value); }
        }

        public long FKProdID
        {
            get { return Get<long>("FKProdID"); }
            set { Set("FKProdID", value); }
        }

        public long FKProdCatgID
        {
            get { return Get<long>("FKProdCatgID"); }
            set { Set("FKProdCatgID", value); }
        }

        public long FKMktGroupID
        {
            get { return Get<long>("FKMktGroupID"); }
            set { Set("FKMktGroupID", value); }
        }

        public long FKLocationID
        {
            get { return Get<long>("FKLocationID"); }
            set { Set("FKLocationID", value); }
        }

        public long FKMktCompanyID
        {
            get { return Get<long>("FKMktCompanyID"); }
            set { Set("FKMktCompanyID", value); }
        }

        public long FKReferByID
        {
            get { return Get<long>("FKReferByID"); }
            set { Set("FKReferByID", value); }
        }

        /// <summary>
        /// FromDate and ToDate come back as DateTime through Get&lt;DateTime&gt;, not as object the
        /// way drDeclareMas returns its dates.
        /// </summary>
        public DateTime FromDate
        {
            get { return Get<DateTime>("FromDate"); }
            set { Set("FromDate", value); }
        }

        public string FromTime
        {
            get { return Get<string>("FromTime"); }
            set { Set("FromTime", value); }
        }

        public DateTime ToDate
        {
            get { return Get<DateTime>("ToDate"); }
            set { Set("ToDate", value); }
        }

        public string ToTime
        {
            get { return Get<string>("ToTime"); }
            set { Set("ToTime", value); }
        }

        public decimal TradeDisc
        {
            get { return Get<decimal>("TradeDisc"); }
            set { Set("TradeDisc", value); }
        }

        public decimal SchemeDisc
        {
            get { return Get<decimal>("SchemeDisc"); }
            set { Set("SchemeDisc", value); }
        }

        /// <summary>
        /// SchemeDiscRs is a separate decimal column from SchemeDisc, and each is read and written
        /// on its own.
        /// </summary>
        public decimal SchemeDiscRs
        {
            get { return Get<decimal>("SchemeDiscRs"); }
            set { Set("SchemeDiscRs", value); }
        }

        public decimal ApplyQty
        {
            get { return Get<decimal>("ApplyQty"); }
            set { Set("ApplyQty", value); }
        }

        public char ApplyQtyUnit
        {
            get { return Get<char>("ApplyQtyUnit"); }
            set { Set("ApplyQtyUnit", value); }
        }

        public decimal ApplyAmt
        {
            get { return Get<decimal>("ApplyAmt"); }
            set { Set("ApplyAmt", value); }
        }

        public long FKFreeProdID
        {
            get { return Get<long>("FKFreeProdID"); }
            set { Set("FKFreeProdID", value); }
        }

        /// <summary>
        /// FreeQty has a typed property, but FreeValue, the column beside it in the table, does
        /// not.
        /// </summary>
        public decimal FreeQty
        {
            get { return Get<decimal>("FreeQty"); }
            set { Set("FreeQty", value); }
        }
    }
}
