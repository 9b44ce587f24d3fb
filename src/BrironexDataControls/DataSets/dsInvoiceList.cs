using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsInvoiceList : BrironexDataSet
    {
        public dsInvoiceList()
        {
            this.DataSetName = "dsInvoiceList";
            this.Tables.Add(new dsInvoiceList.InvListDataTable());
        }

        public dsInvoiceList.InvListDataTable InvList => (dsInvoiceList.InvListDataTable)this.Tables["InvList"];

        public class InvListDataTable : BrironexDataTable<InvListRow>
        {
            public InvListDataTable() : this("InvList") { }

            public InvListDataTable(string tableName) : base(tableName)
            {
                AddColumn("DueQty", typeof(decimal));
                AddColumn("Color", typeof(string));
                AddColumn("Batch", typeof(string));
                AddColumn("FKProdID", typeof(long));
                AddColumn("IsColorApplied", typeof(bool));
                AddColumn("InvoiceNo", typeof(string));
                AddColumn("ID", typeof(long));
                AddColumn("FKLinkedProdID", typeof(long));
                AddColumn("FKSeriesID", typeof(long));
                AddColumn("Status", typeof(bool));
                AddColumn("SrNo", typeof(long));
                AddColumn("Sr", typeof(string));
                AddColumn("GRNO", typeof(string));
                AddColumn("OrderNo", typeof(string));
                AddColumn("VendorInvNo", typeof(string));
                AddColumn("TotFreeQtyUnit2", typeof(decimal));
                AddColumn("TotalQty", typeof(decimal));
                AddColumn("TotalQtyUnit2", typeof(decimal));
                AddColumn("FKInvoiceID", typeof(long));
                AddColumn("ModeForm", typeof(int));
                AddColumn("SeriesNo", typeof(string));
                AddColumn("PayRcptAmt", typeof(decimal));
                AddColumn("Rebate", typeof(decimal));
                AddColumn("Interest", typeof(decimal));
                AddColumn("FKInvoiceSrID", typeof(long));
                AddColumn("InvoiceSrNo", typeof(long));
                AddColumn("pPayRcptAmt", typeof(decimal));
                AddColumn("pRebate", typeof(decimal));
                AddColumn("InvoiceDate", typeof(DateTime));
                AddColumn("Qty", typeof(decimal));
                AddColumn("FKLocationID", typeof(long));
                AddColumn("MRP", typeof(decimal));
                AddColumn("Rate", typeof(decimal));
                AddColumn("RateUnit", typeof(char));
                AddColumn("QtyUnit", typeof(char));
                AddColumn("FreeQty", typeof(decimal));
                AddColumn("FreeQtyUnit", typeof(char));
                AddColumn("TradeDiscAmt", typeof(decimal));
                AddColumn("LotDisc", typeof(decimal));
                AddColumn("IsFreeProduct", typeof(string));
                AddColumn("SchemeDiscAmt", typeof(decimal));
                AddColumn("CauseOfVirtual", typeof(bool));
                AddColumn("Remarks", typeof(string));
                AddColumn("FKOrderID", typeof(long));
                AddColumn("FKOrderSrID", typeof(long));
                AddColumn("OrderSrNo", typeof(long));
                AddColumn("pQty", typeof(decimal));
                AddColumn("pQtyUnit", typeof(char));
                AddColumn("pFreeQty", typeof(decimal));
                AddColumn("pFreeQtyUnit", typeof(char));
                AddColumn("ColorToPrint", typeof(string));
                AddColumn("BatchToPrint", typeof(string));
                AddColumn("ExciseRate", typeof(decimal));
                AddColumn("ExciseType", typeof(char));
                AddColumn("FKLotID", typeof(long));
                AddColumn("Barcode", typeof(long));
                AddColumn("LotAlias", typeof(string));
                AddColumn("OrderDate", typeof(DateTime));
                AddColumn("Exempted", typeof(bool));
                AddColumn("FKChallanID", typeof(long));
                AddColumn("FKChallanSrID", typeof(long));
                AddColumn("ChallanSrNo", typeof(long));
                AddColumn("NameToPrint", typeof(string));
                AddColumn("FKTaxID", typeof(long));
                AddColumn("MRPUnit", typeof(char));
                AddColumn("ExpiryDate", typeof(DateTime));
                AddColumn("UniqueID", typeof(string));
                AddColumn("MRPToPrint", typeof(decimal));
                AddColumn("IsUniqueIDApplied", typeof(bool));
                AddColumn("NameToDisplay", typeof(string));
                AddColumn("QtyUnitDesc", typeof(string));
                AddColumn("FreeQtyUnitDesc", typeof(string));
                AddColumn("CostRate", typeof(decimal));
                AddColumn("NetPurchaseRate", typeof(decimal));
                AddColumn("ReturnTypeID", typeof(long));
                AddColumn("IsExpiryApplied", typeof(bool));
                AddColumn("IsBatchApplied", typeof(bool));
                AddColumn("TaxCalcMethod", typeof(char));
                AddColumn("FKMfgGroupID", typeof(long));
                AddColumn("MfgDate", typeof(DateTime));
                AddColumn("FKSaleTaxID", typeof(long));
                AddColumn("FKPurchaseTaxID", typeof(long));
                AddColumn("StockFlag", typeof(char));
                AddColumn("IsMfgDateApplied", typeof(bool));
                AddColumn("LastCostRate", typeof(decimal));
                AddColumn("SKUDefinition", typeof(string));
                AddColumn("IsVirtual", typeof(bool));
                AddColumn("SaleRate", typeof(decimal));
                AddColumn("ProdConv1", typeof(decimal));
                AddColumn("CurrQty", typeof(decimal));
                AddColumn("ActualStock", typeof(decimal));
                AddColumn("Shortage", typeof(decimal));
                AddColumn("Surplus", typeof(decimal));
                AddColumn("CaseLot", typeof(string));
                AddColumn("MaxDiscount", typeof(decimal));
                AddColumn("DiscDtl", typeof(string));
                AddColumn("PromoDtl", typeof(string));
                AddColumn("MinApplyQty", typeof(decimal));
                AddColumn("pTotalQty", typeof(decimal));
                AddColumn("SalesSrNo", typeof(string));
                AddColumn("OrderBookQty", typeof(decimal));
                AddColumn("pFKLotID", typeof(long));
                AddColumn("IsAlreadyPurchased", typeof(bool));
                AddColumn("BarcodeScaned", typeof(bool));
                AddColumn("Unit1", typeof(string));
                AddColumn("Stock", typeof(decimal));
                AddColumn("SellLoose", typeof(bool));
                AddColumn("TradeRate", typeof(decimal));
                AddColumn("DistributionRate", typeof(decimal));
                AddColumn("PurchaseRate", typeof(decimal));
                AddColumn("SuggestedRate", typeof(decimal));
                AddColumn("RateUnitDesc", typeof(string));
                AddColumn("MrpUnit", typeof(char));
                AddColumn("MrpUnitDesc", typeof(string));
                AddColumn("FKMktGroupID", typeof(long));
                AddColumn("FKProdCatgID", typeof(long));
                AddColumn("FKMktCompanyID", typeof(long));
                AddColumn("SaleCharged", typeof(decimal));
                AddColumn("SaleFree", typeof(decimal));
                AddColumn("SaleSchemeQty", typeof(decimal));
                AddColumn("SaleSchemeDisc", typeof(decimal));
                AddColumn("MfgGroupName", typeof(string));
                AddColumn("TaxCode", typeof(string));
                AddColumn("AddLT", typeof(bool));
                AddColumn("TaxCalcMethodDesc", typeof(string));
                AddColumn("RefDate", typeof(DateTime));
                AddColumn("Category", typeof(string));
                AddColumn("GroupName", typeof(string));
                AddColumn("GroupAlias", typeof(string));
                AddColumn("MfgGroupAlias", typeof(string));
                AddColumn("MinStock", typeof(decimal));
                AddColumn("MaxStock", typeof(decimal));
                AddColumn("CategoryGroup", typeof(string));
                AddColumn("Brand", typeof(string));
                AddColumn("ProdProduct", typeof(string));
                AddColumn("ProdBarcode", typeof(string));
                AddColumn("ShelfID", typeof(long));
                AddColumn("AllowDecimal", typeof(bool));
                AddColumn("HSNCODE", typeof(string));
                AddColumn("ProdConv2", typeof(decimal));
                AddColumn("BestBefore", typeof(int));
                AddColumn("BestBeforeUnit", typeof(char));
                AddColumn("IssueType", typeof(char));
                AddColumn("PurchaseRateUnit", typeof(char));
                AddColumn("ProdMRP", typeof(decimal));
                AddColumn("ProdSaleRate", typeof(decimal));
                AddColumn("ProdSuggestedRate", typeof(decimal));
                AddColumn("ProdTradeRate", typeof(decimal));
                AddColumn("ProdDistributionRate", typeof(decimal));
                AddColumn("ProdPurchaseRate", typeof(decimal));
                AddColumn("ProdCostRate", typeof(decimal));
                AddColumn("Generic1", typeof(string));
                AddColumn("Generic2", typeof(string));
                AddColumn("Schedule", typeof(string));
                AddColumn("ProdCatgColor", typeof(string));
                AddColumn("SaleRateCalcMethod", typeof(string));
                AddColumn("DiscountPer", typeof(decimal));
                AddColumn("DiscountOn", typeof(string));
                AddColumn("MarginPer", typeof(decimal));
                AddColumn("MarginOn", typeof(string));
                AddColumn("SaleTaxRate", typeof(decimal));
                AddColumn("MRPOn", typeof(char));
                AddColumn("MRPCalcFactor", typeof(decimal));
                AddColumn("MRPCalcRound", typeof(decimal));
                AddColumn("SaleRateCalcRound", typeof(decimal));
                AddColumn("DistRateRoundOff", typeof(decimal));
                AddColumn("TradeRateRoundoff", typeof(decimal));
                AddColumn("DistRateMargin", typeof(decimal));
                AddColumn("TradeRateMargin", typeof(decimal));
                AddColumn("DistRateOn", typeof(string));
                AddColumn("TradeRateOn", typeof(string));
                AddColumn("DeductionExpired", typeof(decimal));
                AddColumn("DeductionDamaged", typeof(decimal));
                AddColumn("DeductionDays", typeof(int));
                AddColumn("Unit2", typeof(string));
                AddColumn("TaxAmt", typeof(decimal));
                AddColumn("TaxableAmt", typeof(decimal));
                AddColumn("IsBarCodeApplied", typeof(bool));
                AddColumn("IncreaseSaleRateBy", typeof(decimal));
                AddColumn("SKUStock", typeof(decimal));
                AddColumn("InvDateToPrint", typeof(DateTime));
                AddColumn("GrossAmtOfFreeProd", typeof(decimal));
                AddColumn("LessFreeProdAmt", typeof(decimal));
                AddColumn("TaxForVat", typeof(bool));
                AddColumn("SaleTaxOnMRP", typeof(bool));
                AddColumn("SaleRateOnMRP", typeof(decimal));
                AddColumn("MarginOnAmt", typeof(decimal));
                AddColumn("MarginAmt", typeof(decimal));
                AddColumn("DiscountOnAmt", typeof(decimal));
                AddColumn("DiscountAmt", typeof(decimal));
                AddColumn("VendorMargin", typeof(decimal));
                AddColumn("CustomerMargin", typeof(decimal));
                AddColumn("MRPMargin", typeof(decimal));
                AddColumn("TotQtyUnit2", typeof(decimal));
                AddColumn("FKRcptSrID", typeof(long));
                AddColumn("TotalAftDisc", typeof(decimal));
                AddColumn("FinalAmt", typeof(decimal));
                AddColumn("MRPUnitDesc", typeof(string));
                AddColumn("pTotalQtyUnit2", typeof(decimal));
                AddColumn("AutoAlreadyPurchased", typeof(bool));
                AddColumn("EntryDate", typeof(DateTime));
                AddColumn("PKProdUniqueID", typeof(long));
                AddColumn("UniqueIDRemarks", typeof(string));
                AddColumn("GrossAmt", typeof(decimal));
                AddColumn("TaxRate", typeof(decimal));
                AddColumn("ICAmt", typeof(decimal));
                AddColumn("SCAmt", typeof(decimal));
                AddColumn("AdSCAmt", typeof(decimal));
                AddColumn("ExciseAmt", typeof(decimal));
                AddColumn("FutureScheme", typeof(decimal));
                AddColumn("Location", typeof(string));
                AddColumn("StockLocation", typeof(string));
                AddColumn("ICRate", typeof(decimal));
                AddColumn("OrderStatus", typeof(string));
                AddColumn("pProdConv1", typeof(decimal));
                AddColumn("PrevModeForm", typeof(int));
                AddColumn("CancelEdit", typeof(bool));
                AddColumn("PurchaseRateUnitDesc", typeof(string));
                AddColumn("SCRate", typeof(decimal));
                AddColumn("AdSCRate", typeof(decimal));
                AddColumn("BarCode", typeof(string));
                AddColumn("ReturnQty", typeof(decimal));
                AddColumn("CrDr", typeof(int));
                AddColumn("FKPartyID", typeof(long));
                AddColumn("TranAlias", typeof(string));
                AddColumn("ActualQty", typeof(decimal));
                AddColumn("FKReturnTypeID", typeof(long));
            }
        }

        public class InvListRow : drDetail
        {
            public InvListRow(DataRowBuilder builder) : base(builder) { }
        }
    }
}
