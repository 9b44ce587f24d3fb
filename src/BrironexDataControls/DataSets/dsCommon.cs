using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>
    /// A document brought in from a partner in the layout the import procedures read: its header
    /// (Transaction), its lines (Detail) and its charges (BillingHead_Dtl), sent as XML.
    /// </summary>
    public class dsCommon : BrironexDataSet
    {
        public dsCommon()
        {
            this.DataSetName = "dsCommon";
            this.Tables.Add(new dtCommonTransaction());
            this.Tables.Add(new dtCommonDetail());
            this.Tables.Add(new dtCommonBillingHead());
        }
    }

    /// <summary>The header of an imported document.</summary>
    public class dtCommonTransaction : BrironexDataTable
    {
        public dtCommonTransaction() : this("Transaction") { }

        public dtCommonTransaction(string tableName) : base(tableName)
        {
            AddColumn("ID", typeof(long));
            AddColumn("DocumentNo", typeof(string));
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("PartyStation", typeof(string));
            AddColumn("NetAmt", typeof(decimal));
            AddColumn("CashDiscAmt", typeof(decimal));
            AddColumn("CashDiscType", typeof(string));
            AddColumn("OtherAdjAmt", typeof(decimal));
            AddColumn("FreightAmt", typeof(decimal));
            AddColumn("FreightType", typeof(string));
            AddColumn("RatesInclTax", typeof(bool));
            AddColumn("SeriesID", typeof(long));
            AddColumn("RGRegNo", typeof(string));
            AddColumn("PartyID", typeof(long));
            AddColumn("SenderName", typeof(string));
            AddColumn("PartyAlias", typeof(string));
            AddColumn("FKUserID", typeof(long));
            AddColumn("PartyDocumentNo", typeof(string));
            AddColumn("PartyInvDate", typeof(DateTime));
            AddColumn("Remarks", typeof(string));
            AddColumn("CreditDate", typeof(DateTime));
        }
    }

    /// <summary>The lines of an imported document.</summary>
    public class dtCommonDetail : BrironexDataTable
    {
        public dtCommonDetail() : this("Detail") { }

        public dtCommonDetail(string tableName) : base(tableName)
        {
            AddColumn("ID", typeof(long));
            AddColumn("SrNo", typeof(int));
            AddColumn("GroupAlias", typeof(string));
            AddColumn("GroupName", typeof(string));
            AddColumn("Category", typeof(string));
            AddColumn("ColorToPrint", typeof(string));
            AddColumn("Color", typeof(string));
            AddColumn("Brand", typeof(string));
            AddColumn("Strength", typeof(string));
            AddColumn("MfgDate", typeof(DateTime));
            AddColumn("Alias", typeof(string));
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("Batch", typeof(string));
            AddColumn("BatchToPrint", typeof(string));
            AddColumn("ExpiryDate", typeof(DateTime));
            AddColumn("SCRate", typeof(decimal));
            AddColumn("TaxRate", typeof(decimal));
            AddColumn("TradeRate", typeof(decimal));
            AddColumn("ReturnTypeID", typeof(long));
            AddColumn("Rate", typeof(decimal));
            AddColumn("MRP", typeof(decimal));
            AddColumn("MRPToPrint", typeof(string));
            AddColumn("AdSCRate", typeof(decimal));
            AddColumn("Qty", typeof(decimal));
            AddColumn("FreeQty", typeof(decimal));
            AddColumn("RateUnit", typeof(string));
            AddColumn("QtyUnit", typeof(string));
            AddColumn("FreeQtyUnit", typeof(string));
            AddColumn("QtyUnitDesc", typeof(string));
            AddColumn("FreeQtyUnitDesc", typeof(string));
            AddColumn("TradeDisc", typeof(decimal));
            AddColumn("SchemeDisc", typeof(decimal));
            AddColumn("SchemeDiscType", typeof(string));
            AddColumn("LotDisc", typeof(decimal));
            AddColumn("ExciseRate", typeof(decimal));
            AddColumn("BarCode", typeof(string));
            AddColumn("HSNCODE", typeof(string));
            AddColumn("Remarks", typeof(string));
            AddColumn("ExciseType", typeof(string));
            AddColumn("TotalAftDisc", typeof(decimal));
            AddColumn("Scheme", typeof(string));
            AddColumn("Charged", typeof(decimal));
            AddColumn("Free", typeof(decimal));
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("FKProdID", typeof(long));
            AddColumn("FKLocationID", typeof(long));
            AddColumn("ModeForm", typeof(int));
        }
    }

    /// <summary>The charges added to or taken from an imported document.</summary>
    public class dtCommonBillingHead : BrironexDataTable
    {
        public dtCommonBillingHead() : this("BillingHead_Dtl") { }

        public dtCommonBillingHead(string tableName) : base(tableName)
        {
            AddColumn("FKInvID", typeof(long));
            AddColumn("FKSeriesID", typeof(long));
            AddColumn("BillingHead", typeof(string));
            AddColumn("GrossAmt", typeof(decimal));
            AddColumn("Amount", typeof(decimal));
            AddColumn("FinalAmt", typeof(decimal));
            AddColumn("AddLessDesc", typeof(string));
        }
    }
}
