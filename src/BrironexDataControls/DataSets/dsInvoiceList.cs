/*
 * Builds the in-memory schema for an invoice line listing. A set class adds one table under the
 * name Detail, and the table class declares every column with its CLR type in its constructor. The
 * row class inherits the purchase line row type, so the same typed accessors serve both. Callers
 * reach the table through the InvList property, which finds it by that same name, so the name and
 * the property must agree. Nothing here loads or computes data; the columns exist as soon as the
 * set is constructed.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>
    /// The constructor adds a single table, whose rows are InvListRow and so carry the accessors of
    /// drDetail.
    /// </summary>
    public class dsInvoiceList : BrironexDataSet
    {
        /// <summary>
        /// The table is created here rather than lazily, so InvList can be read right after
        /// construction with no load step.
        /// </summary>
        public dsInvoiceList()
        {
            this.DataSetName = "dsInvoiceList";
            // The parameterless table constructor names the table Detail, which is the string
            // InvList looks up. Building the table with any other name here would break that
            // lookup.
            this.Tables.Add(new dsInvoiceList.InvListDataTable());
        }

        /// <summary>
        /// Looks the table up by name and casts it on every read; nothing is cached. If a table of
        /// another class were stored under Detail, the cast would throw InvalidCastException.
        /// </summary>
        public dsInvoiceList.InvListDataTable InvList => (dsInvoiceList.InvListDataTable)this.Tables["Detail"];

        /// <summary>
        /// Typed table whose schema is set entirely by its constructor; the generic argument ties
        /// it to InvListRow.
        /// </summary>
        public class InvListDataTable : BrironexDataTable<InvListRow>
        {
            /// <summary>
            /// Defaults to Detail, the name the InvList property of the set expects.
            /// </summary>
            public InvListDataTable() : this("Detail") { }

            /// <summary>
            /// Both constructors end here, so every instance gets the same columns whatever its
            /// name.
            /// </summary>
            public InvListDataTable(string tableName) : base(tableName)
            {
                // The inherited drDetail accessors address cells by column name. Any accessor used
                // on an InvListRow therefore needs a column declared here under that name with a
                // fitting type; for example, Batch reads this string column and Qty reads the
                // decimal Qty below.
                AddColumn("Batch", typeof(string));
                AddColumn("Color", typeof(string));
                AddColumn("DueQty", typeof(decimal));
                AddColumn("FKProdID", typeof(long));
                AddColumn("IsColorApplied", typeof(bool));
                AddColumn("InvoiceNo", typeof(string));
                AddColumn("FKLinkedProdID", typeof(long));
                AddColumn("FKSeriesID", typeof(long));
                AddColumn("ID", typeof(long));
                // Status is bool here but string in dtDetail, so values copied between the two
                // tables by column name need converting.
                AddColumn("Status", typeof(bool));
                AddColumn("RefNo", typeof(string));
                AddColumn("SrNo", typeof(long));
                AddColumn("Sr", typeof(string));
                AddColumn("GRNO", typeof(string));
                AddColumn("ReturnNo", typeof(string));
                AddColumn("OrderNo", typeof(string));
                AddColumn("VendorInvNo", typeof(string));
                AddColumn("FKInvoiceID", typeof(long));
                // ModeForm is the only column given a default, so new rows start with 0 until it
                // is set.
                AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
                AddColumn("FKInvoiceSrID", typeof(long));
                AddColumn("InvoiceSrNo", typeof(long));
                AddColumn("InvoiceDate", typeof(DateTime));
                AddColumn("Qty", typeof(decimal));
                AddColumn("FKLocationID", typeof(long));
                AddColumn("MRP", typeof(decimal));
                AddColumn("Rate", typeof(decimal));
                // The unit markers are single chars. RateUnit, QtyUnit and FreeQtyUnit each have a
                // readable string companion further down: RateUnitDesc, QtyUnitDesc and
                // FreeQtyUnitDesc.
                AddColumn("RateUnit", typeof(char));
                AddColumn("QtyUnit", typeof(char));
                AddColumn("FreeQty", typeof(decimal));
                AddColumn("FreeQtyUnit", typeof(char));
                AddColumn("TradeDisc", typeof(decimal));
                AddColumn("SchemeDisc", typeof(decimal));
                AddColumn("SchemeDiscType", typeof(string));
                AddColumn("LotDisc", typeof(decimal));
                AddColumn("CauseOfVirtual", typeof(bool));
                AddColumn("Remarks", typeof(string));
                AddColumn("FKOrderID", typeof(long));
                AddColumn("FKOrderSrID", typeof(long));
                AddColumn("OrderSrNo", typeof(long));
                AddColumn("ValID", typeof(string));
                AddColumn("pQty", typeof(decimal));
                AddColumn("pQtyUnit", typeof(char));
                AddColumn("pFreeQty", typeof(decimal));
                AddColumn("pFreeQtyUnit", typeof(char));
                AddColumn("Scheme", typeof(string));
                AddColumn("ColorToPrint", typeof(string));
                AddColumn("BatchToPrint", typeof(string));
                AddColumn("ExciseRate", typeof(decimal));
                AddColumn("ExciseType", typeof(char));
                AddColumn("FKLotID", typeof(long));
                // Barcode is a long, as in dtDetail, so a code with leading zeros or letters can't
                // be stored in it as written.
                AddColumn("Barcode", typeof(long));
                AddColumn("LotAlias", typeof(string));
                AddColumn("OrderDate", typeof(DateTime));
                AddColumn("FKChallanID", typeof(long));
                AddColumn("FKChallanSrID", typeof(long));
                AddColumn("ChallanSrNo", typeof(long));
                AddColumn("ChallanDate", typeof(DateTime));
                AddColumn("NameToPrint", typeof(string));
                AddColumn("FKTaxID", typeof(long));
                AddColumn("Charged", typeof(decimal));
                AddColumn("Free", typeof(decimal));
                AddColumn("ExpiryDate", typeof(DateTime));
                AddColumn("UniqueID", typeof(string));
                AddColumn("MRPToPrint", typeof(decimal));
                AddColumn("IsUniqueIDApplied", typeof(bool));
                AddColumn("NameToDisplay", typeof(string));
                AddColumn("QtyUnitDesc", typeof(string));
                AddColumn("FreeQtyUnitDesc", typeof(string));
                AddColumn("CostRate", typeof(decimal));
                AddColumn("ReturnTypeID", typeof(long));
                AddColumn("IsExpiryApplied", typeof(bool));
                AddColumn("IsBatchApplied", typeof(bool));
                AddColumn("TaxCalcMethod", typeof(char));
                AddColumn("FKMfgGroupID", typeof(long));
                AddColumn("MfgDate", typeof(DateTime));
                AddColumn("FKSaleTaxID", typeof(long));
                AddColumn("FKPurchaseTaxID", typeof(long));
                AddColumn("ChargedRate", typeof(decimal));
                AddColumn("StockFlag", typeof(char));
                AddColumn("IsMfgDateApplied", typeof(bool));
                AddColumn("SaleRate", typeof(decimal));
                AddColumn("ProdConv1", typeof(decimal));
                AddColumn("DiscDtl", typeof(string));
                AddColumn("PromoDtl", typeof(string));
                AddColumn("pTotalQty", typeof(decimal));
                AddColumn("ChallanNo", typeof(string));
                AddColumn("Unit1", typeof(string));
                AddColumn("Stock", typeof(decimal));
                AddColumn("SellLoose", typeof(bool));
                AddColumn("TradeRate", typeof(decimal));
                AddColumn("DistributionRate", typeof(decimal));
                AddColumn("PurchaseRate", typeof(decimal));
                AddColumn("SuggestedRate", typeof(decimal));
                AddColumn("RateUnitDesc", typeof(string));
                AddColumn("FKMktGroupID", typeof(long));
                AddColumn("FKProdCatgID", typeof(long));
                AddColumn("ProdStrength", typeof(string));
                AddColumn("SaleCharged", typeof(decimal));
                AddColumn("SaleFree", typeof(decimal));
                AddColumn("SaleSchemeQty", typeof(decimal));
                AddColumn("SaleSchemeDisc", typeof(decimal));
                AddColumn("MfgGroupName", typeof(string));
                AddColumn("LotRemarks", typeof(string));
                AddColumn("TaxCode", typeof(string));
                AddColumn("AddLT", typeof(bool));
                AddColumn("TaxCalcMethodDesc", typeof(string));
                AddColumn("RefInvoiceNo", typeof(string));
                AddColumn("RefInvoiceDate", typeof(DateTime));
                AddColumn("RefDate", typeof(DateTime));
                AddColumn("ProdAlias", typeof(string));
                AddColumn("MinStock", typeof(decimal));
                AddColumn("MaxStock", typeof(decimal));
                AddColumn("ProdProduct", typeof(string));
                AddColumn("ShelfID", typeof(long));
                AddColumn("PurchaseRateUnit", typeof(char));
                AddColumn("ProdCatgColor", typeof(string));
                AddColumn("Deduction", typeof(decimal));
                AddColumn("TaxAmt", typeof(decimal));
                AddColumn("TaxableAmt", typeof(decimal));
                AddColumn("IsBarCodeApplied", typeof(bool));
                AddColumn("TotQty", typeof(decimal));
                AddColumn("TotQtyUnit2", typeof(decimal));
                AddColumn("TotalAftDisc", typeof(decimal));
                AddColumn("FinalAmt", typeof(decimal));
                AddColumn("pTotalQtyUnit2", typeof(decimal));
                AddColumn("ReturnType", typeof(string));
                AddColumn("EntryDate", typeof(DateTime));
                AddColumn("FutureScheme", typeof(decimal));
                AddColumn("Location", typeof(string));
                AddColumn("StockLocation", typeof(string));
                // DocType is a string here and in dtDetail but a char in dtTransaction, so it does
                // not copy across directly.
                AddColumn("DocType", typeof(string));
                AddColumn("Select", typeof(bool));
                AddColumn("pProdConv1", typeof(decimal));
                AddColumn("FKPartyID", typeof(long));
                AddColumn("TranAlias", typeof(string));
            }
        }

        /// <summary>
        /// Adds no members of its own; every typed accessor comes from drDetail. drDetail's
        /// dtDetail property casts the owning table to dtDetail. InvListDataTable is not a
        /// dtDetail, so that property throws InvalidCastException on these rows.
        /// </summary>
        public class InvListRow : drDetail
        {
            /// <summary>
            /// DataRow subclasses need a DataRowBuilder constructor; this one just hands the
            /// builder to the base.
            /// </summary>
            public InvListRow(DataRowBuilder builder) : base(builder) { }
        }
    }
}
