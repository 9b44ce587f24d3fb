/*
 * Builds a shortage/surplus stock adjustment on the shared transaction logic of Main.blTran. It
 * points the base class at this transaction's own stored procedures and table, turns off most base
 * validations, and relabels the detail grid columns. Detail rows come from a report or list grid
 * through blSetReportData, which adds one row for each selected product and lot. It then fills in
 * each row's return type, location, tax, invoice link, rate, unique IDs and actual stock.
 * blGetExtraProduct returns candidate lists carrying the same Select column that blSetReportData
 * reads, and blValidData checks lot assignment and duplicate product-lot pairs.
 */
using System;
using System.Data;

using SystemClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using GeneralClass;
using ErrorClass;
using static SystemClass.General;

namespace BL.Inventory
{
    class blShortSurp: Main.blTran
    {
        /// <summary>
        /// The parameterless constructor leaves all setup to the base class.
        /// </summary>
        public blShortSurp() : base() { 
        }

        /// <summary>
        /// Passes the connection string, system definition and return-type IDs straight to the
        /// base. blSetReportData later reads the ExpiryID, DamagedID and SaleableID values through
        /// objReturnTypes.
        /// </summary>
        public blShortSurp(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes): base(ConnectionString,objSystemDef,objReturnTypes)
        {
        }

        public override void blSetBaseProperties()
        {
            // The base defaults are applied first, so every assignment below overrides them rather
            // than being overwritten.
            base.blSetBaseProperties();

            // These procedure names and the table and key names are what the base class uses for
            // get, save, delete, convert-to-draft and list calls on this transaction.
            GetDataSP = "uspShortSurpAdjusGet";
            SaveDataSP = "uspShrtSurpAddUpdate";
            DeleteDataSP = "uspShrtSurpDelete";
            CancelDataSP = "uspShrtSurpConvertToDraft";
            GetDataForListSP = "uspShrtSurpGetList";
            GetIDListSP = "uspShrtSurpGetIDList";
            TranTableName = "tblShrtSurp_Trn";
            UniqueColumn = "PKShrtSurpID";

            // These checks are switched off for this transaction: footer, references, margin,
            // batch/colour, rates, location and party, and price lists are not applied. Only the
            // actual-quantity check is switched on below.
            ValidateFooter = false;
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = false;
            ValidateRates = false;
            ApplyPriceList = false;
            ValidateLocation = false;
            ValidateParty = false;

            // CheckZeroQtyNRate is turned off, so rows with zero quantity or rate are not checked
            // for that. CheckActualQty is turned on.
            CheckZeroQtyNRate = false; CheckActualQty = true;
        }

        public override void blPostSetProperties()
        {
            // The base call runs first, so the defaults and captions set here replace whatever it
            // set.
            base.blPostSetProperties();
            // Defaults apply to every new detail row, including rows added by blSetReportData. Tax
            // method 'N', stock unit '1' and zero shortage, surplus and actual stock are the
            // starting values.
            dsInvoice.Detail.TaxCalcMethodColumn.DefaultValue = 'N';
            dsInvoice.Detail.StockUnitColumn.DefaultValue = '1';
            dsInvoice.Detail.ShortageColumn.DefaultValue = 0;
            dsInvoice.Detail.SurplusColumn.DefaultValue = 0;
            dsInvoice.Detail.ActualStockColumn.DefaultValue = 0;

            // Each caption is a column name followed by slash-separated flags. The three quantity
            // columns start with the Q flag.
            dsInvoice.Detail.ActualStockColumn.Caption = "ActualStock/Q";
            dsInvoice.Detail.ShortageColumn.Caption = "Shortage/Q";
            dsInvoice.Detail.SurplusColumn.Caption = "Surplus/Q";

            // With ExtraFlag 'H' the surplus column takes the N flag and actual stock gains an L
            // flag. With 'U' the shortage column takes the N flag instead. Any other value keeps
            // the captions set just above.
            if (ExtraFlag == 'H')
            {
                dsInvoice.Detail.SurplusColumn.Caption = "Surplus/N";
                dsInvoice.Detail.ActualStockColumn.Caption = "ActualStock/Q/L";
            }
            else if (ExtraFlag == 'U')
            {
                dsInvoice.Detail.ShortageColumn.Caption = "Shortage/N";
                dsInvoice.Detail.ActualStockColumn.Caption = "ActualStock/Q/L";
            }
            // All columns from here to PartyName take the N flag. This covers order, challan,
            // pricing, margin, discount, excise, invoice and return-link fields that the other
            // branches of this transaction do not fill.
            dsInvoice.Detail.SalesSrNoColumn.Caption = "SalesSrNo/N";
            dsInvoice.Detail.FKOrderIDColumn.Caption = "FKOrderID/N";
            dsInvoice.Detail.FKOrderSrIDColumn.Caption = "FKOrderSrID/N";
            dsInvoice.Detail.OrderSrNoColumn.Caption = "OrderSrNo/N";
            dsInvoice.Detail.OrderNoColumn.Caption = "OrderNo/N";
            dsInvoice.Detail.SaleRateColumn.Caption = "SaleRate/N";
            dsInvoice.Detail.MRPUnitDescColumn.Caption = "MRPUnitDesc/N";
            dsInvoice.Detail.MRPUnitColumn.Caption = "MRPUnit/N";
            dsInvoice.Detail.PurchaseRateUnitDescColumn.Caption = "PurchaseRateUnitDesc/N";
            dsInvoice.Detail.PurchaseRateUnitColumn.Caption = "PurchaseRateUnit/N";
            dsInvoice.Detail.TradeDiscColumn.Caption = "TradeDisc/N";
            dsInvoice.Detail.SchemeDiscColumn.Caption = "SchemeDisc/N";
            dsInvoice.Detail.SchemeDiscTypeColumn.Caption = "SchemeDiscType/N";
            dsInvoice.Detail.LotDiscColumn.Caption = "LotDisc/N";
            dsInvoice.Detail.FKTaxIDColumn.Caption = "FKTaxID/N";
            dsInvoice.Detail.TaxCodeColumn.Caption = "TaxCode/N";
            dsInvoice.Detail.TaxableAmtColumn.Caption = "TaxableAmt/N";
            dsInvoice.Detail.TotalAftDiscColumn.Caption = "TotalAftDisc/N";
            dsInvoice.Detail.FKLinkedProdIDColumn.Caption = "FKLinkedProdID/N";
            dsInvoice.Detail.CauseOfVirtualColumn.Caption = "CauseOfVirtual/N";
            dsInvoice.Detail.MinStockColumn.Caption = "MinStock/N";
            dsInvoice.Detail.MaxStockColumn.Caption = "MaxStock/N";
            dsInvoice.Detail.IsExpiryAppliedColumn.Caption = "IsExpiryApplied/N";
            dsInvoice.Detail.IsMfgDateAppliedColumn.Caption = "IsMfgDateApplied/N";
            dsInvoice.Detail.IsColorAppliedColumn.Caption = "IsColorApplied/N";
            dsInvoice.Detail.IsBarCodeAppliedColumn.Caption = "IsBarCodeApplied/N";
            dsInvoice.Detail.IsBatchAppliedColumn.Caption = "IsBatchApplied/N";
            dsInvoice.Detail.pFreeQtyColumn.Caption = "pFreeQty/N";
            dsInvoice.Detail.pFreeQtyUnitColumn.Caption = "pFreeQtyUnit/N";
            dsInvoice.Detail.SellLooseColumn.Caption = "SellLoose/N";
            dsInvoice.Detail.AddLTColumn.Caption = "AddLT/N";
            dsInvoice.Detail.ChallanNoColumn.Caption = "ChallanNo/N";
            dsInvoice.Detail.FKChallanIDColumn.Caption = "FKChallanID/N";
            dsInvoice.Detail.FKChallanSrIDColumn.Caption = "FKChallanSrID/N";
            dsInvoice.Detail.ChallanSrNoColumn.Caption = "ChallanSrNo/N";
            // Qty is also given the N flag here, while the ActualStock, Shortage and Surplus
            // columns set above keep their Q flag.
            dsInvoice.Detail.DueQtyColumn.Caption = "DueQty/N"; dsInvoice.Detail.QtyColumn.Caption = "Qty/N";
            dsInvoice.Detail.CostRateColumn.Caption = "CostRate/N";
            dsInvoice.Detail.TaxRateColumn.Caption = "TaxRate/N";
            dsInvoice.Detail.SCRateColumn.Caption = "SCRate/N";
            dsInvoice.Detail.AdSCRateColumn.Caption = "AdSCRate/N";
            dsInvoice.Detail.SaleRateCalcMethodColumn.Caption = "SaleRateCalcMethod/N";
            dsInvoice.Detail.TradeRateColumn.Caption = "TradeRate/N";
            dsInvoice.Detail.DistributionRateColumn.Caption = "DistributionRate/N";
            dsInvoice.Detail.SuggestedRateColumn.Caption = "SuggestedRate/N";
            dsInvoice.Detail.PurchaseRateColumn.Caption = "PurchaseRate/N";
            dsInvoice.Detail.ICRateColumn.Caption = "ICRate/N";
            dsInvoice.Detail.ExciseRateColumn.Caption = "ExciseRate/N";
            dsInvoice.Detail.ExciseTypeColumn.Caption = "ExciseType/N";
            dsInvoice.Detail.ProdSaleRateColumn.Caption = "ProdSaleRate/N";
            dsInvoice.Detail.ProdMRPColumn.Caption = "ProdMRP/N";
            dsInvoice.Detail.ProdTradeRateColumn.Caption = "ProdTradeRate/N";
            dsInvoice.Detail.ProdDistributionRateColumn.Caption = "ProdDistributionRate/N";
            dsInvoice.Detail.ProdPurchaseRateColumn.Caption = "ProdPurchaseRate/N";
            dsInvoice.Detail.ProdSuggestedRateColumn.Caption = "ProdSuggestedRate/N";
            dsInvoice.Detail.ProdCostRateColumn.Caption = "ProdCostRate/N";
            dsInvoice.Detail.ProdStrengthColumn.Caption = "ProdStrength/N";
            dsInvoice.Detail.ProdDescColumn.Caption = "ProdDesc/N";
            dsInvoice.Detail.FKSaleTaxIDColumn.Caption = "FKSaleTaxID/N";
            dsInvoice.Detail.MarginPerColumn.Caption = "MarginPer/N";
            dsInvoice.Detail.FKMfgGroupIDColumn.Caption = "FKMfgGroupID/N";
            dsInvoice.Detail.CaseLotColumn.Caption = "CaseLot/N";
            dsInvoice.Detail.FutureSchemeColumn.Caption = "FutureScheme/N";
            dsInvoice.Detail.DeductionColumn.Caption = "Deduction/N";
            dsInvoice.Detail.ChargedColumn.Caption = "Charged/N";
            dsInvoice.Detail.FreeColumn.Caption = "Free/N";
            dsInvoice.Detail.ProdCatgColorColumn.Caption = "ProdCatgColor/N";
            dsInvoice.Detail.StockDateColumn.Caption = "StockDate/N";
            dsInvoice.Detail.CategoryGroupColumn.Caption = "CategoryGroup/N";
            dsInvoice.Detail.pSaleRateColumn.Caption = "pSaleRate/N";
            dsInvoice.Detail.pTradeRateColumn.Caption = "pTradeRate/N";
            dsInvoice.Detail.pDistributionRateColumn.Caption = "pDistributionRate/N";
            dsInvoice.Detail.IsFreeProductColumn.Caption = "IsFreeProduct/N";
            dsInvoice.Detail.OrderedQtyColumn.Caption = "OrderedQty/N";
            dsInvoice.Detail.TradeDiscAmtColumn.Caption = "TradeDiscAmt/N";
            dsInvoice.Detail.FinalAmtColumn.Caption = "FinalAmt/N";
            dsInvoice.Detail.TotQtyColumn.Caption = "TotQty/N";
            dsInvoice.Detail.TotFreeQtyColumn.Caption = "TotFreeQty/N";
            dsInvoice.Detail.TotQtyUnit2Column.Caption = "TotQtyUnit2/N";
            dsInvoice.Detail.TotFreeQtyUnit2Column.Caption = "TotFreeQtyUnit2/N";
            dsInvoice.Detail.NetSalesRateColumn.Caption = "NetSalesRate/N";
            dsInvoice.Detail.SchemeDiscAmtColumn.Caption = "SchemeDiscAmt/N";
            dsInvoice.Detail.ICAmtColumn.Caption = "ICAmt/N";
            dsInvoice.Detail.ExciseAmtColumn.Caption = "ExciseAmt/N";
            dsInvoice.Detail.VendorMarginColumn.Caption = "VendorMargin/N";
            dsInvoice.Detail.CustomerMarginColumn.Caption = "CustomerMargin/N";
            dsInvoice.Detail.SaleRateOnMRPColumn.Caption = "SaleRateOnMRP/N";
            dsInvoice.Detail.MarginAmtColumn.Caption = "MarginAmt/N";
            dsInvoice.Detail.MarginOnColumn.Caption = "MarginOn/N";
            dsInvoice.Detail.DiscountPerColumn.Caption = "DiscountPer/N";
            dsInvoice.Detail.DiscountAmtColumn.Caption = "DiscountAmt/N";
            dsInvoice.Detail.DiscountOnColumn.Caption = "DiscountOn/N";
            dsInvoice.Detail.LessFreeProdAmtColumn.Caption = "LessFreeProdAmt/N";
            dsInvoice.Detail.GrossAmtOfFreeProdColumn.Caption = "GrossAmtOfFreeProd/N";
            dsInvoice.Detail.DiscountOnAmtColumn.Caption = "DiscountOnAmt/N";
            dsInvoice.Detail.MarginOnAmtColumn.Caption = "MarginOnAmt/N";
            dsInvoice.Detail.SaleRateCalcRoundColumn.Caption = "SaleRateCalcRound/N";
            dsInvoice.Detail.IsAlreadyPurchasedColumn.Caption = "IsAlreadyPurchased/N";
            dsInvoice.Detail.SchemeColumn.Caption = "Scheme/N";
            dsInvoice.Detail.LastCostRateColumn.Caption = "LastCostRate/N";
            dsInvoice.Detail.QtyInNosColumn.Caption = "QtyInNos/N";
            dsInvoice.Detail.MRPAmountColumn.Caption = "MRPAmount/N";
            dsInvoice.Detail.MRPCalcFactorColumn.Caption = "MRPCalcFactor/N";
            dsInvoice.Detail.MRPCalcRoundColumn.Caption = "MRPCalcRound/N";
            dsInvoice.Detail.TradeRateOnColumn.Caption = "TradeRateOn/N";
            dsInvoice.Detail.TradeRateMarginColumn.Caption = "TradeRateMargin/N";
            dsInvoice.Detail.TradeRateRoundoffColumn.Caption = "TradeRateRoundoff/N";
            dsInvoice.Detail.DistRateOnColumn.Caption = "DistRateOn/N";
            dsInvoice.Detail.DistRateMarginColumn.Caption = "DistRateMargin/N";
            dsInvoice.Detail.DistRateRoundOffColumn.Caption = "DistRateRoundOff/N";
            dsInvoice.Detail.SaleTaxRateColumn.Caption = "SaleTaxRate/N";
            dsInvoice.Detail.SaleTaxOnMRPColumn.Caption = "SaleTaxOnMRP/N";
            dsInvoice.Detail.TaxForVatColumn.Caption = "TaxForVat/N";
            dsInvoice.Detail.MRPToPrintColumn.Caption = "MRPToPrint/N";
            dsInvoice.Detail.BatchToPrintColumn.Caption = "BatchToPrint/N";
            dsInvoice.Detail.ColorToPrintColumn.Caption = "ColorToPrint/N";
            dsInvoice.Detail.FKReturnTypeIDColumn.Caption = "ReturnTypeID/N";
            dsInvoice.Detail.InvoiceNoColumn.Caption = "InvoiceNo/N";
            dsInvoice.Detail.InvoiceSrNoColumn.Caption = "InvoiceSrNo/N";
            dsInvoice.Detail.InvoiceDateColumn.Caption = "InvoiceDate/N";
            dsInvoice.Detail.ReturnTypeColumn.Caption = "ReturnType/N";
            dsInvoice.Detail.ReturnQtyColumn.Caption = "ReturnQty/N";
            dsInvoice.Detail.FKInvoiceIDColumn.Caption = "FKInvoiceID/N";
            dsInvoice.Detail.FKInvoiceSrIDColumn.Caption = "FKInvoiceSrID/N";
            dsInvoice.Detail.FKReplIDColumn.Caption = "FKReplID/N";
            dsInvoice.Detail.FKReplSrIDColumn.Caption = "FKReplSrID/N";
            dsInvoice.Detail.TaxCalcMethodColumn.Caption = "TaxCalcMethod/N";
            dsInvoice.Detail.TaxCalcMethodDescColumn.Caption = "TaxCalcMethodDesc/N";
            dsInvoice.Detail.OrderBookQtyColumn.Caption = "OrderBookQty/N";
            dsInvoice.Detail.IssueTypeColumn.Caption = "IssueType/N";
            dsInvoice.Detail.ChargedRateColumn.Caption = "ChargedRate/N";
            dsInvoice.Detail.ReturnNoColumn.Caption = "ReturnNo/N";
            dsInvoice.Detail.PKProdUniqueIDColumn.Caption = "PKProdUniqueID/N";
            dsInvoice.Detail.UniqueIDRemarksColumn.Caption = "UniqueIDRemarks/N";
            dsInvoice.Detail.ActProdColumn.Caption = "ActProd/N";
            dsInvoice.Detail.PartyNameColumn.Caption = "PartyName/N";

            // Rate, stock and amount carry the L flag, and stock also carries Q. The lot column
            // gets a plain display caption with no flags.
            dsInvoice.Detail.RateColumn.Caption = "Rate/L";
            dsInvoice.Detail.StockColumn.Caption = "Stock/L/Q";
            dsInvoice.Detail.GrossAmtColumn.Caption = "Amount/L";
            dsInvoice.Detail.FKLotIDColumn.Caption = "Lot No.";

            // These two arrays are paired by position, so the DBName parameter takes the image
            // database name. Both arrays must stay the same length and order.
            ExtraParamArray = new string[] { "DBName" };
            ExtraValueArray = new object[] { General.gblstrImageDBName };
        }

        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            // The base result is not used. Any messages the base adds go into the shared
            // dsMessages, which is what this method returns.
            base.blValidData();
            bool AllOk = true;
            drDetail[] drDetails = null;
            // A received transaction must have a posting account. FKPostAccID 0 means none was
            // chosen.
            if (dsInvoice.Transaction[0].IsReceived && dsInvoice.Transaction[0].FKPostAccID == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelAcc"), "Transaction");
            }
            // This picks which rows count as having no lot. With StockFlag 'A' in draft mode, only
            // negative lot IDs are flagged and linked-product rows are not excluded. In every
            // other case, lot IDs of zero or below are flagged and rows whose FKLinkedProdID is -1
            // are skipped. IsNull treats a missing link as 0.
            if (StockFlag == 'A')
            {
                if (!dsInvoice.Transaction[0].DraftMode)
                {
                    // Rows whose ModeForm is Input are excluded from every filter in this method.
                    drDetails = dsInvoice.Detail.GetSelectedRows("FKLotID <= 0 And ModeForm <> " + (int)FormMode.Input + " And IsNull(FKLinkedProdID,0) <> -1 ");
                }
                else
                {
                    drDetails = dsInvoice.Detail.GetSelectedRows("FKLotID < 0 And ModeForm <> " + (int)FormMode.Input + " ");
                }
            }
            else
            {
                drDetails = dsInvoice.Detail.GetSelectedRows("FKLotID <= 0 And ModeForm <> " + (int)FormMode.Input + " And IsNull(FKLinkedProdID,0) <> -1 ");
            }
            // Lot-less rows fail unless this is an ADJS transaction that already has stock
            // messages. In that case a row is let through only when a StockMessage exists for its
            // row index. For example, if row 3 has FKLotID 0 and a StockMessage with RowIndex=3
            // exists, no LotNtAssign error is raised for it.
            if (drDetails != null && drDetails.Length > 0)
            {
                if (dsMessages.StockMessage.Count > 0 && TranAlias == "ADJS")
                {
                    foreach (drDetail dr in drDetails)
                    {
                        // RowIndex is matched against the row's position in the Detail table, so
                        // stock messages must be keyed by that same table position.
                        if (dsMessages.StockMessage.GetSelectedRows("RowIndex=" + dr.Table.Rows.IndexOf(dr).ToString()).Length == 0)
                        {
                            AllOk = false;
                        }
                    }
                }
                else
                {
                    AllOk = false;
                }
                if (!AllOk)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("LotNtAssign"), "Detail");
                }
            }
            // Duplicate check for ADJS and ROPS: each row looks for another row with a different
            // SrNo that has the same product and the same positive lot. Both rows of a pair find
            // each other, so a duplicate pair gives two ProdLotCom messages, one per row, each
            // naming the product and lot.
            foreach (drDetail drRow in dsInvoice.Detail.Rows)
            {
                if (drRow.ModeForm != (int)FormMode.Input)
                {
                    if (TranAlias == "ADJS" || TranAlias == "ROPS")
                    {
                        drDetail[] drFound = dsInvoice.Detail.GetSelectedRows("FKLotID>0 And ModeForm<> " + ((int)FormMode.Input).ToString() + " And SrNo<>" + drRow.SrNo + " And FKProdID=" + drRow.FKProdID + " And FKLotID=" + drRow.FKLotID);
                        if (drFound.Length != 0)
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("ProdLotCom"), "Detail " + drRow.NameToDisplay + " Lot No. " + GeneralClass.BrironexConvert.ToString(drRow.FKLotID));
                        }
                    }
                }
            }
            // The caller reads errors from the returned message set. Nothing is thrown for failed
            // checks.
            return dsMessages;
        }

        public override void SetTableList()
        {
            base.SetTableList();
            // The order of tables here is the order the base class works through them. ImageDtl
            // goes in only if the data set already has it, and a null entry stands in its place
            // otherwise, so the array always has five slots.
            dtList = new DataTable[] { dtTransaction, dtDetail, dsInvoice.ProdUniqueMas, dsInvoice.ProdUniqueMasReturn, dsInvoice.Tables.Contains("ImageDtl")?dsInvoice.Tables["ImageDtl"]:null };
        }

        /// <summary>
        /// Onbasis picks the stored procedure by exact, case-sensitive text. For example, "Brand"
        /// runs uspGetShortSurpBrandwise. Any other value runs nothing and returns a new DataSet
        /// with no tables. The ds argument is passed as the procedure's parameter set.
        /// </summary>
        public DataSet blGetExtraProduct(DataSet ds, string Onbasis)
        {
            DataSet dsTemp = new DataSet();
            if (Onbasis == "Product")
            {
                dsTemp = GlobalConnection.GetDataSet("uspGetShortSurpProdwise", ds, ConnectionString);
            }
            else if (Onbasis == "Category")
            {
                dsTemp = GlobalConnection.GetDataSet("uspGetShortSurpCatgwise", ds, ConnectionString);
            }
            else if (Onbasis == "Brand")
            {
                dsTemp = GlobalConnection.GetDataSet("uspGetShortSurpBrandwise", ds, ConnectionString);
            }
            else if (Onbasis == "Shelf")
            {
                dsTemp = GlobalConnection.GetDataSet("uspGetShortSurpShelfwise", ds, ConnectionString);
            }
            else if (Onbasis == "Marketing Co.")
            {
                dsTemp = GlobalConnection.GetDataSet("uspGetShortSurpMktwise", ds, ConnectionString);
            }
            else if (Onbasis == "All")
            {
                dsTemp = GlobalConnection.GetDataSet("uspGetShortSurpAll", ds, ConnectionString);
            }

            // A boolean Select column is added as the first column so a grid can tick rows. Its
            // values start as DBNull, which BrironexConvert.ToBoolean in blSetReportData is relied
            // on to treat as not selected. AcceptChanges then marks the fetched rows as unchanged.
            if (dsTemp != null && dsTemp.Tables.Count > 0)
            {
                dsTemp.Tables[0].Columns.Add("Select", typeof(bool));
                dsTemp.Tables[0].Columns["Select"].SetOrdinal(0);
                dsTemp.AcceptChanges();
            }
            return dsTemp;
        }

        /// <summary>
        /// Fills a Prod_Dtl table in the caller's data set with the product detail for TranName and
        /// FKProdID. ParamName and ParamValues are matched by position, and the lot and location
        /// slots are sent as null.
        /// </summary>
        public void blShrtSurpProdDtl(DataSet dsShrtSurpProdDtl, string TranName, long FKProdID, long FKLotID, long FKLocationID)
        {
            string[] ParamName = { "TranName", "FKProdID", "FKLotID", "FKLocationID" };
            object[] ParamValues = new object[] { TranName, FKProdID, null, null };
            // The table is created on first use and cleared on later calls, so each call replaces
            // the earlier result instead of adding to it.
            if (!dsShrtSurpProdDtl.Tables.Contains("Prod_Dtl")) dsShrtSurpProdDtl.Tables.Add("Prod_Dtl");
            dsShrtSurpProdDtl.Tables["Prod_Dtl"].Clear();
            GlobalConnection.GetDataTable(dsShrtSurpProdDtl.Tables["Prod_Dtl"], "uspShrtSurpProdDtl", ParamName, ParamValues, ConnectionString);
        }
        
        /// <summary>
        /// Turns the ticked rows of a report grid into new detail rows. Rows whose product and lot
        /// already exist among non-Input detail rows are skipped, so running this twice over the
        /// same selection adds nothing the second time. The report table must contain Select and
        /// FKVendorID columns, because both are read without a check. Expressions and grid totals
        /// are recalculated once, after the loop.
        /// </summary>
        public void blSetReportData(DataSet dsReport, string RptName, string Remarks)
        {
            drDetail drOrder;
            drDetail[] drOrders;
            long ProdID, LotID;
            foreach (DataRow dr in dsReport.Tables[0].Rows)
            {
                if (BrironexConvert.ToBoolean(dr["Select"]))
                {
                    // The product ID is read from FKProdID, then PKProdID, and is 0 if neither
                    // column exists. The lot is read from "Lot No" and is 0 if that column is
                    // absent.
                    if (dr.Table.Columns.Contains("FKProdID"))
                        ProdID = BrironexConvert.ToInt64(dr["FKProdID"]);
                    else if (dr.Table.Columns.Contains("PKProdID"))
                        ProdID = BrironexConvert.ToInt64(dr["PKProdID"]);
                    else
                        ProdID = 0;                        
                    if (dsReport.Tables[0].Columns.Contains("Lot No"))
                        LotID = BrironexConvert.ToInt64(dr["Lot No"]);
                    else
                        LotID = 0;
                    drOrders = dsInvoice.Detail.GetSelectedRows("ModeForm<>" + (int)FormMode.Input + " And FKProdID = " + ProdID + " And FKLotID = " + LotID);
                    if (drOrders.Length == 0)
                    {
                        // The row is added to the table before its fields are filled, so the
                        // filled values go straight into the live row.
                        drOrder = dsInvoice.Detail.GetNewRow();
                        dsInvoice.Detail.AddRow(drOrder);
                        drOrder.FKProdID = ProdID;
                        // The starting location is the non-saleable location only when the report
                        // row's FKLocationID equals it. Otherwise it is the transaction's main
                        // location. This is set before blGetSetProductDetails so product details
                        // are looked up for that location.
                        if (dr.Table.Columns.Contains("FKLocationID") && BrironexConvert.ToInt64(dr["FKLocationID"]) == dsInvoice.Transaction[0].FKNonSaleableID)
                        {
                            drOrder.FKLocationID = dsInvoice.Transaction[0].FKNonSaleableID;
                        }
                        else
                        {
                            drOrder.FKLocationID = dsInvoice.Transaction[0].FKLocationID;
                        }
                        blGetSetProductDetails(drOrder, false, LotID, false, true);

                        // Return type: rows from the non-saleable location become Expiry when the
                        // product applies expiry and its report ExpiryDate is before today, and
                        // Damaged otherwise. All other rows are Saleable. For example, with a
                        // report location of 5, FKNonSaleableID 5, IsExpiryApplied true and an
                        // expiry date of yesterday, the row gets ExpiryID.
                        if (dr.Table.Columns.Contains("FKLocationID") && BrironexConvert.ToInt64(dr["FKLocationID"]) == dsInvoice.Transaction[0].FKNonSaleableID)
                        {
                            if (drOrder.IsExpiryApplied && dsReport.Tables[0].Columns.Contains("ExpiryDate") && dr["ExpiryDate"].ToString() != "" && BrironexConvert.ToDateTime(dr["ExpiryDate"]).Date < DateTime.Today.Date)
                            {
                                drOrder.FKReturnTypeID = BrironexConvert.ToInt64(objReturnTypes.ExpiryID);
                            }
                            else
                            {
                                drOrder.FKReturnTypeID = BrironexConvert.ToInt64(objReturnTypes.DamagedID);
                            }
                        }
                        else
                        {
                            drOrder.FKReturnTypeID = objReturnTypes.SaleableID;
                        }
                        // The location is worked out again from the return type: Expiry and
                        // Damaged rows go to the non-saleable location and all others to the main
                        // location. This keeps the two fields consistent even if
                        // blGetSetProductDetails changed the location.
                        drOrder.FKLocationID = (drOrder.FKReturnTypeID == objReturnTypes.ExpiryID || drOrder.FKReturnTypeID == objReturnTypes.DamagedID ? dsInvoice.Transaction[0].FKNonSaleableID : dsInvoice.Transaction[0].FKLocationID);

                        // Quantity depends on the report. NonMoving and NonSalable take the unit-1
                        // stock and also set the lot from "Lot No". ExcessStock takes Qty, or
                        // "Excess Stock" when there is no Qty column. Any other report name leaves
                        // Qty at whatever the new row already holds.
                        if (RptName == "NonMoving" || RptName == "NonSalable")
                        {
                            drOrder.Qty = BrironexConvert.ToDecimal(dr["Stock(Unit1)"]);
                            drOrder.FKLotID = BrironexConvert.ToInt64(dr["Lot No"]);
                        }
                        else if (RptName == "ExcessStock")
                        {
                            if (dsReport.Tables[0].Columns.Contains("Qty"))
                            {
                                drOrder.Qty = BrironexConvert.ToDecimal(dr["Qty"]);
                            }
                            else
                            {
                                drOrder.Qty = BrironexConvert.ToDecimal(dr["Excess Stock"]);
                            }
                        }
                        // Color is copied together with Batch, so a report that has a Batch column
                        // must also have a Color column.
                        if (dr.Table.Columns.Contains("Batch"))
                        {
                            drOrder["Batch"] = dr["Batch"];
                            drOrder["Color"] = dr["Color"];
                        }
                        // Tax is taken from the report only when the transaction has no tax of its
                        // own and the report has FKPurchaseTaxID. The report's tax and code are
                        // used when either state is unset or both states match. Between different
                        // states, SetTaxID picks the tax from the first loaded product, falling
                        // back to the report's tax if no product is loaded.
                        if (dsInvoice.Transaction[0].FKTaxID == 0)
                        {
                            if (dr.Table.Columns.Contains("FKPurchaseTaxID"))
                            {
                                if (dsInvoice.Transaction[0].FKStateID == 0 || dsInvoice.Transaction[0].FKStateIDLoc == 0 || dsInvoice.Transaction[0].FKStateID == dsInvoice.Transaction[0].FKStateIDLoc)
                                {
                                    drOrder["FKTaxID"] = dr["FKPurchaseTaxID"];
                                    drOrder["TaxCode"] = dr["TaxCode"];
                                }
                                else
                                {
                                    if (dsProduct != null && dsProduct.Product.Count > 0)
                                    {
                                        drProduct drP = dsProduct.Product[0];
                                        SetTaxID(drOrder, TranType, dsInvoice, TranAlias, drP);
                                    }
                                    else
                                    {
                                        drOrder["FKTaxID"] = dr["FKPurchaseTaxID"];
                                        drOrder["TaxCode"] = dr["TaxCode"];
                                    }
                                }
                            }
                        }
                        drOrder.Remarks = Remarks;
                        // The invoice reference is copied only when the report's vendor is
                        // non-zero, the transaction party is non-zero and the two are equal. These
                        // invoice columns are read only on that branch.
                        if (BrironexConvert.ToInt64(dr["FKVendorID"]) != 0 && dsInvoice.Transaction[0].FKPartyID != 0 && BrironexConvert.ToInt64(dr["FKVendorID"]) == dsInvoice.Transaction[0].FKPartyID)
                        {
                            drOrder.FKInvoiceID = BrironexConvert.ToInt64(dr["FKInvoiceID"]);
                            drOrder.InvoiceNo = BrironexConvert.ToString(dr["InvoiceNo"]);
                            drOrder.InvoiceDate = BrironexConvert.ToDateTime(dr["InvoiceDate"]);
                            drOrder.InvoiceSrNo = BrironexConvert.ToInt64(dr["InvoiceSrNo"]);
                            drOrder.FKInvoiceSrID = BrironexConvert.ToInt64(dr["FKInvoiceSrID"]);
                        }
                        // The rate is worked out after quantity, tax, location and return type are
                        // all set on the row.
                        drOrder.Rate = blGetRate(drOrder);

                        // Unique IDs are reserved only for products that use them, and before the
                        // actual stock is set.
                        if (BrironexConvert.ToBoolean(drOrder.IsUniqueIDApplied))
                        {
                            SetUniqueID(drOrder);
                        }

                        SetActualStock(drOrder);
                    }
                }
            }
            blCalculateExpression(dsInvoice, TranType);
            blSetTotalForGrid();
        }

        /// <summary>
        /// Fetches the available unique IDs for this row's product, lot and location and copies as
        /// many as the row's quantity into ProdUniqueMas. Each copied ID is marked Sold and given
        /// this row's ID and SrNo as its outgoing transaction.
        /// </summary>
        private void SetUniqueID(drDetail drOrder)
        {
            int j = 0;
            // Loose-selling products count in unit 2 (TotalQtyUnit2) and all others in TotalQty.
            decimal Qty = BrironexConvert.ToBoolean(drOrder.SellLoose) ? BrironexConvert.ToDecimal(drOrder.TotalQtyUnit2) : BrironexConvert.ToDecimal(drOrder.TotalQty);
            drProdUnique drUniqueMas;
            dsProdUnique dsUnique = new dsProdUnique();
            blGetUniqueID(dsUnique, dsInvoice.Transaction[0].FKSeriesID, BrironexConvert.ToInt64(drOrder.FKProdID), drOrder.FKLotID, BrironexConvert.ToInt64(drOrder.FKLocationID), BrironexConvert.ToInt64(drOrder.ID), BrironexConvert.ToInt64(drOrder.SrNo));
            foreach (drProdUnique dr in dsUnique.ProdUniqueMas.Rows)
            {
                // j is an integer, so a fractional quantity rounds up. For Qty 2.5, j runs 0, 1
                // and 2, and three IDs are taken. If fewer IDs are returned than the quantity, all
                // of them are taken and no error is raised.
                if (j < Qty)
                {
                    drUniqueMas = dsInvoice.ProdUniqueMas.GetNewRow();
                    drUniqueMas.PKProdUniqueID = dr.PKProdUniqueID;
                    drUniqueMas.UniqueID = dr.UniqueID;
                    drUniqueMas.FKProdID = dr.FKProdID;
                    drUniqueMas.FKLotID = dr.FKLotID;
                    drUniqueMas.FKLocationID = dr.FKLocationID;
                    drUniqueMas.Sold = true;
                    drUniqueMas.OutTrnID = BrironexConvert.ToInt64(drOrder.ID);
                    drUniqueMas.OutTrnSrNo = BrironexConvert.ToInt64(drOrder.SrNo);
                    dsInvoice.ProdUniqueMas.AddRow(drUniqueMas);
                    j++;
                }
                else
                {
                    break;
                }
            }
            // AcceptChanges marks every row in ProdUniqueMas as unchanged, including rows that
            // were pending before this call, not just those added here.
            dsInvoice.ProdUniqueMas.AcceptChanges();
        }
    }
}
