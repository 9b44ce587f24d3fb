/*
 * Copies a chosen product's master data into one invoice detail row, then overrides prices, stock,
 * excise and tax with values from a specific lot or an automatically picked batch when one
 * applies. blSetProductDetails reads the first row of dsProduct.Product and the first transaction
 * row of the detail row's dataset. It fills the row in a fixed order: product fields, prices,
 * units, tax, default quantity, purchase excise, and lastly the lot or batch values. Later steps
 * may overwrite earlier ones, so the order of the blocks matters. Tax, default prices and expiry
 * deductions come from SetTaxID, blGetDefaultPriceList and blSetExpiryDeduction. The last excise
 * rate is kept in pExciseRate across calls.
 */
using GeneralClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using System;
using System.Data;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        /// <summary>
        /// Returns false and leaves drInv untouched when dsProduct has no Product row, otherwise
        /// true. TranType 'P' picks purchase rates, and any other value picks sale rates.
        /// Deductions, though, use the sale columns only for 'S', so a third TranType gets sale
        /// rates but purchase deductions. A positive FKTaxID skips the tax lookup. IsReturn, IsAuto
        /// and ColumnName only steer which lot and batch fields get copied further down.
        /// </summary>
        public bool blSetProductDetails(dsProduct dsProduct, drDetail drInv, char TranType, long FKTaxID, string TaxCode, decimal TradeDisc, char SchemeDiscType, bool IsReturn, bool IsAuto = false, string ColumnName = "")
        {
            bool flag = false;
            if (dsProduct.Product.Count > 0)
            {
                // The detail table must belong to a dsPurchase with at least one Transaction row,
                // because Transaction[0] is read unguarded throughout. TranAlias comes from the
                // dataset's extended properties and selects the excise and return rules below.
                dsPurchase dsPurchase = (dsPurchase)drInv.dtDetail.DataSet;
                string strTranAlias = BrironexConvert.ToString(dsPurchase.ExtendedProperties["TranAlias"]);
                // Only the first product row is used, even when the lookup returned more than one.
                drProduct drProduct = dsProduct.Product[0];
                drInv["FKProdID"] = drProduct.PKID;
                drInv["NameToDisplay"] = drProduct.NameToDisplay;
                drInv["NameToPrint"] = drProduct.NameToPrint;
                drInv["ProdAlias"] = drProduct.Alias;
                drInv["Category"] = drProduct.Category;
                drInv["GroupName"] = drProduct.GroupName;
                drInv["MfgGroupName"] = drProduct.MfgGroupName;
                drInv["GroupAlias"] = drProduct.GroupAlias;
                drInv["MfgGroupAlias"] = drProduct.MfgGroupAlias;
                drInv["MinStock"] = drProduct.MinStock;
                drInv["MaxStock"] = drProduct.MaxStock;
                drInv["ProdStock"] = drProduct.CurrQty;
                drInv["CaseLot"] = drProduct.CaseLot;
                drInv["CategoryGroup"] = drProduct.CategoryGroup;
                drInv["Brand"] = drProduct.Brand;
                drInv["ProdProduct"] = drProduct.Product;
                // Barcode and ProdBarcode both start as the product barcode. Barcode may later be
                // replaced from a lot or batch, while ProdBarcode keeps the master value.
                object barcode;
                object obj = barcode = drProduct.Barcode;
                drInv["Barcode"] = barcode;
                drInv["ProdBarcode"] = obj;
                drInv["ProdStrength"] = drProduct.Strength;
                drInv["ShelfID"] = drProduct.ShelfID;
                drInv["FKProdCatgID"] = drProduct.FKProdCatgID;
                drInv["FKMktGroupID"] = drProduct.FKMktGroupID;
                drInv["FKMktCompanyID"] = drProduct.FKMktCompanyID;
                drInv["FKMfgGroupID"] = drProduct.FKMfgGroupID;
                drInv["ProdDesc"] = drProduct.Description;
                drInv["AllowDecimal"] = drProduct.AllowDecimal;
                drInv["MaxDiscount"] = drProduct.MaxDiscount;
                drInv["HSNCODE"] = drProduct.HSNCODE;
                drInv["ProdConv1"] = drProduct.ProdConv1;
                drInv["ProdConv2"] = drProduct.ProdConv2;
                // SKU definition precedence is product first, then the product's category, then
                // the system default. An empty string at one level falls through to the next.
                if (drProduct.SKUDefinition != "")
                {
                    drInv["SKUDefinition"] = drProduct.SKUDefinition;
                }
                else if (drProduct.CatgSKU != "")
                {
                    drInv["SKUDefinition"] = drProduct.CatgSKU;
                }
                else
                {
                    drInv["SKUDefinition"] = objSystemDef.SKUDefinition;
                }
                // Best-before fields are written only for expiry-tracked products. A unit letter
                // other than Y, M or D becomes an empty string.
                if (drProduct.IsExpiryApplied)
                {
                    drInv["BestBefore"] = dsProduct.Product[0].BestBefore;
                    drInv["BestBeforeUnit"] = (dsProduct.Product[0].BestBeforeUnit == 'Y' ? "Year" : ((dsProduct.Product[0].BestBeforeUnit == 'M') ? "Month" : ((dsProduct.Product[0].BestBeforeUnit == 'D') ? "Day" : "")));
                }
                // MRP is zeroed first so the check below can tell whether blGetDefaultPriceList
                // supplied a price.
                drInv["MRP"] = 0;
                // This block runs when automatic batch opening is off, when IssueType is 'O', or
                // when the row is flagged CauseOfVirtual under auto-open. Otherwise MRP stays 0
                // here and Rate is left as it was, because a batch is expected to supply them.
                if (!(dsPurchase.Transaction[0].AutoOpenBatchList && ((char)drInv["IssueType"]) != 'O') || ((dsPurchase.Transaction[0].AutoOpenBatchList && BrironexConvert.ToBoolean(drInv["CauseOfVirtual"]))))
                {
                    if (TranType == 'P')
                    {
                        blGetDefaultPriceList(drInv);
                    }
                    // The product master MRP and rate are used only when the price-list step
                    // (purchases only) left MRP at zero.
                    if ((decimal)drInv["MRP"] == 0m)
                    {
                        drInv["MRP"] = drProduct.MRP;
                        drInv["Rate"] = ((TranType == 'P') ? drProduct.PurchaseRate : drProduct.SaleRate);
                    }
                }
                // RateUnit is set here, before the quantity unit choice below reads it.
                drInv["RateUnit"] = ((TranType == 'P') ? BrironexConvert.ToChar(drProduct.PurchaseRateUnit) : BrironexConvert.ToChar(drProduct.MRPSaleRateUnit));
                drInv["MRPUnit"] = drProduct.MRPSaleRateUnit;
                drInv["SaleRate"] = drProduct.SaleRate;
                drInv["SuggestedRate"] = drProduct.SuggestedRate;
                drInv["TradeRate"] = drProduct.TradeRate;
                drInv["DistributionRate"] = drProduct.DistributionRate;
                drInv["PurchaseRate"] = drProduct.PurchaseRate;
                drInv["PurchaseRateUnit"] = drProduct.PurchaseRateUnit;
                drInv["CostRate"] = drProduct.CostRate;
                // MRPToPrint takes MRP as it stands now, which is from the price list or the
                // product. The lot branch replaces it only when UseLotWiseRate is on.
                drInv["MRPToPrint"] = drInv["MRP"];
                // The Prod-prefixed columns keep the product master values. The unprefixed rate
                // columns above may be overwritten by lot or batch values.
                drInv["ProdMRP"] = drProduct.MRP;
                drInv["ProdSaleRate"] = drProduct.SaleRate;
                drInv["ProdSuggestedRate"] = drProduct.SuggestedRate;
                drInv["ProdTradeRate"] = drProduct.TradeRate;
                drInv["ProdDistributionRate"] = drProduct.DistributionRate;
                drInv["ProdPurchaseRate"] = drProduct.PurchaseRate;
                drInv["ProdCostRate"] = drProduct.CostRate;
                drInv["HSNCODE"] = drProduct.HSNCODE;
                drInv["Generic1"] = drProduct.Generic1;
                drInv["Generic2"] = drProduct.Generic2;
                drInv["Schedule"] = drProduct.Schedule;
                drInv["AddLT"] = drProduct.AddLT;
                // Lot link and batch text are reset for every call. Only the lot or batch branches
                // below fill them again, so otherwise the row ends with no lot.
                drInv.FKLotID = 0L;
                drInv["Batch"] = "";
                drInv["BatchToPrint"] = "";
                drInv["ProdCatgColor"] = drProduct.ProdCatgColor;
                drInv["SaleRateCalcMethod"] = drProduct.SaleRateCalcMethod;
                drInv["DiscountPer"] = drProduct.DiscountPer;
                drInv["DiscountOn"] = drProduct.DiscountOn;
                drInv["MarginPer"] = drProduct.MarginPer;
                drInv["MarginOn"] = drProduct.MarginOn;
                drInv["FKPurchaseTaxID"] = drProduct.FKPurchaseTaxID;
                drInv["FKSaleTaxID"] = drProduct.FKSaleTaxID;
                drInv["STaxCode"] = drProduct.SalesTax;
                drInv["SaleTaxRate"] = drProduct.SaleTaxRate;
                drInv["MRPOn"] = drProduct.MRPOn;
                drInv["MRPCalcFactor"] = drProduct.MRPCalcFactor;
                drInv["MRPCalcRound"] = drProduct.MRPCalcRound;
                drInv["SaleRateCalcRound"] = drProduct.SaleRateCalcRound;
                drInv["DistRateRoundOff"] = drProduct.DistRateRoundOff;
                drInv["TradeRateRoundoff"] = drProduct.TradeRateRoundoff;
                drInv["DistRateMargin"] = drProduct.DistRateMargin;
                drInv["TradeRateMargin"] = drProduct.TradeRateMargin;
                drInv["DistRateOn"] = drProduct.DistRateOn;
                drInv["TradeRateOn"] = drProduct.TradeRateOn;
                // For a sale, DeductionExpired of 2.5 on the product goes straight to the row. For
                // any other TranType the PurDeduction columns are read instead.
                if (TranType == 'S')
                {
                    drInv["DeductionExpired"] = drProduct.DeductionExpired;
                    drInv["DeductionDamaged"] = drProduct.DeductionDamaged;
                }
                else
                {
                    drInv["DeductionExpired"] = drProduct["PurDeductionExpired"];
                    drInv["DeductionDamaged"] = drProduct["PurDeductionDamaged"];
                }
                drInv["DeductionDays"] = drProduct.DeductionDays;
                // Deduction follows the row's return type. Expiry or shelf-expiry returns use the
                // expired deduction, damaged returns use the damaged one, and every other type
                // gets 0.
                if ((long)drInv["ReturnTypeID"] == objReturnTypes.ExpiryID || (long)drInv["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
                {
                    drInv["Deduction"] = (decimal)drInv["DeductionExpired"];
                }
                else if ((long)drInv["ReturnTypeID"] == objReturnTypes.DamagedID)
                {
                    drInv["Deduction"] = (decimal)drInv["DeductionDamaged"];
                }
                else
                {
                    drInv["Deduction"] = 0;
                }
                // When colour is not a rate basis, colour is blanked here and refilled from a lot
                // further down under the same setting.
                if (!objSystemDef.RateOnColourBasis)
                {
                    drInv["Color"] = "";
                    drInv["ColorToPrint"] = "";
                }
                // CurrQty takes the product's Stock unless StockFlag is 'A', in which case it
                // takes CurrQty.
                if ((char)drInv["StockFlag"] != 'A')
                {
                    drInv["CurrQty"] = drProduct.Stock;
                }
                else
                {
                    drInv["CurrQty"] = drProduct.CurrQty;
                }
                drInv["Stock"] = drProduct.Stock;
                // The loose unit ('2') is chosen only when the product sells loose and either the
                // transaction allows loose units or RateUnit is '2'. For example, SellLoose true,
                // SellLooseUnit false and RateUnit '2' gives unit 2. Every other combination gives
                // unit 1.
                if ((!dsPurchase.Transaction[0].SellLooseUnit || !drProduct.SellLoose) && ((char)drInv["RateUnit"] != '2' || !drProduct.SellLoose))
                {
                    drInv["QtyUnit"] = '1';
                    drInv["QtyUnitDesc"] = drProduct.Unit1;
                    drInv["FreeQtyUnit"] = '1';
                    drInv["FreeQtyUnitDesc"] = drProduct.Unit1;
                }
                else
                {
                    drInv["QtyUnit"] = '2';
                    drInv["QtyUnitDesc"] = drProduct.Unit2;
                    drInv["FreeQtyUnit"] = '2';
                    drInv["FreeQtyUnitDesc"] = drProduct.Unit2;
                }
                drInv["ProdConv1"] = drProduct.ProdConv1;
                // The p-prefixed quantity fields are cleared to zero in unit 1 for every product
                // change.
                drInv["pQty"] = 0;
                drInv["pQtyUnit"] = '1';
                drInv["pFreeQty"] = 0;
                drInv["pFreeQtyUnit"] = '1';
                drInv["Unit1"] = drProduct.Unit1;
                drInv["Unit2"] = drProduct.Unit2;
                // Trade discount and scheme type come from the caller. Scheme, lot discount and
                // tax amounts start at zero.
                drInv["TradeDisc"] = TradeDisc;
                drInv["SchemeDisc"] = 0;
                drInv["SchemeDiscType"] = BrironexConvert.ToString(SchemeDiscType);
                drInv["LotDisc"] = 0;
                drInv["TaxAmt"] = 0;
                drInv["TaxableAmt"] = 0;
                drInv["SellLoose"] = drProduct.SellLoose;
                drInv["IsUniqueIDApplied"] = drProduct.IsUniqueIDApplied;
                drInv["IsColorApplied"] = drProduct.IsColorApplied;
                drInv["IsBatchApplied"] = drProduct.IsBatchApplied;
                drInv["IsVirtual"] = drProduct.IsVirtual;
                drInv["IsBarCodeApplied"] = drProduct.IsBarCodeApplied;
                drInv["IsExpiryApplied"] = drProduct.IsExpiryApplied;
                drInv["IsMfgDateApplied"] = drProduct.IsMfgDateApplied;
                drInv["Exempted"] = drProduct.Exempted;
                drInv["DiscDtl"] = "";
                drInv["PromoDtl"] = "";
                // A caller-supplied positive tax id wins. Zero or a negative id falls to SetTaxID
                // with the product row. For sales with FKTaxID 0, a lot or batch found later calls
                // SetTaxID again with that lot or batch.
                if (FKTaxID > 0)
                {
                    drInv["FKTaxID"] = FKTaxID;
                    drInv["TaxCode"] = TaxCode;
                }
                else
                {
                    SetTaxID(drInv, TranType, dsPurchase, strTranAlias, drProduct);
                }
                // Virtual products get -1 as linked product id and all others 0.
                drInv.FKLinkedProdID = (drProduct.IsVirtual ? (-1) : 0);
                // With default quantity on, quantity is forced to 1 unless weight-with-barcode is
                // on and the barcode is not positive or starts with "1". For example, barcode
                // "2001" forces Qty 1, while "1001" keeps a nonzero Qty. Rows with StockFlag 'A'
                // get ActualStock instead of Qty.
                if (dsPurchase.Transaction[0].DefQty)
                {
                    if (!objSystemDef.AddWeightWithBarcode || (objSystemDef.AddWeightWithBarcode && BrironexConvert.ToInt64(drInv["Barcode"]) > 0L && !drInv["Barcode"].ToString().Substring(0, 1).Equals("1")))
                    {
                        if ((char)drInv["StockFlag"] != 'A')
                        {
                            drInv["Qty"] = 1;
                        }
                        else
                        {
                            drInv["ActualStock"] = 1;
                        }
                    }
                    else if ((char)drInv["StockFlag"] != 'A' && BrironexConvert.ToDecimal(drInv["Qty"]) == 0m)
                    {
                        drInv["Qty"] = 1;
                    }
                    else if (BrironexConvert.ToDecimal(drInv["Qty"]) == 0m)
                    {
                        drInv["ActualStock"] = 1;
                    }
                }
                // This runs before the lot and batch branches test StockFlag. An opening-issue row
                // in a CONV transaction therefore becomes 'I' and never takes the 'O' paths below.
                if ((char)drInv["IssueType"] == 'O' && strTranAlias == "CONV")
                {
                    drInv["StockFlag"] = 'I';
                }
                if (dsPurchase.Transaction[0].MultiQtyEditor)
                {
                    drInv["IncreaseSaleRateBy"] = drProduct.IncreaseSaleRateBy;
                }
                // Purchase-type aliases, when not a return and PickLastExcise is on, carry the
                // last known excise rate. The sources, in order, are the given lot, then the
                // newest purchase batch by StockDate, then the pExciseRate value kept from an
                // earlier call.
                if ((char)drInv["ExciseType"] != 'N' && objSystemDef.PickLastExcise && (strTranAlias == "PINV" || strTranAlias == "PPSL" || strTranAlias == "PRTN" || strTranAlias == "PCRN" || strTranAlias == "PGRN") && !IsReturn)
                {
                    if (dsProduct.Lot.Count > 0)
                    {
                        drLot drLot = dsProduct.Lot[0];
                        // Excise types I, R and A read ExciseRate. Types P, %, M and B read the
                        // purchase excise column. Any other type leaves ExciseRate unchanged, yet
                        // pExciseRate is still refreshed from it.
                        if ((char)drInv["ExciseType"] == 'I' || (char)drInv["ExciseType"] == 'R' || (char)drInv["ExciseType"] == 'A')
                        {
                            drInv["ExciseRate"] = drLot.ExciseRate;
                        }
                        else if ((char)drInv["ExciseType"] == 'P' || (char)drInv["ExciseType"] == '%' || (char)drInv["ExciseType"] == 'M' || (char)drInv["ExciseType"] == 'B')
                        {
                            drInv["ExciseRate"] = drLot["PurchaseExciseRate"];
                        }
                        pExciseRate = BrironexConvert.ToDecimal(drInv["ExciseRate"]);
                    }
                    else if (dsProduct.Batch.Count > 0)
                    {
                        // Only batches created by PINV or PPSL are considered, newest StockDate
                        // first, so selectedRows[0] is the latest purchase.
                        drBatch[] selectedRows = dsProduct.Batch.GetSelectedRows("(TranAlias='PINV' Or TranAlias='PPSL')", "StockDate Desc");
                        if (selectedRows != null && selectedRows.Length != 0)
                        {
                            if ((char)drInv["ExciseType"] == 'I' || (char)drInv["ExciseType"] == 'R' || (char)drInv["ExciseType"] == 'A')
                            {
                                drInv["ExciseRate"] = selectedRows[0].ExciseRate;
                            }
                            else if ((char)drInv["ExciseType"] == 'P' || (char)drInv["ExciseType"] == '%' || (char)drInv["ExciseType"] == 'M' || (char)drInv["ExciseType"] == 'B')
                            {
                                drInv["ExciseRate"] = selectedRows[0]["PurchaseExciseRate"];
                            }
                            pExciseRate = BrironexConvert.ToDecimal(drInv["ExciseRate"]);
                        }
                    }
                    else if (pExciseRate > 0m)
                    {
                        drInv["ExciseRate"] = pExciseRate;
                    }
                }
                // A specific lot in dsProduct overrides the product prices, units, dates and
                // manufacturer. Rate follows TranType as above.
                if (dsProduct.Lot.Count > 0)
                {
                    drLot drLot2 = dsProduct.Lot[0];
                    drInv["Batch"] = drLot2.Batch;
                    drInv["BatchToPrint"] = drLot2.Batch;
                    if (!objSystemDef.RateOnColourBasis)
                    {
                        drInv["Color"] = drLot2.Color;
                        drInv["ColorToPrint"] = drLot2.Color;
                    }
                    drInv["Rate"] = ((TranType == 'P') ? drLot2.PurchaseRate : drLot2.SaleRate);
                    drInv["RateUnit"] = ((TranType == 'P') ? drLot2.PurchaseRateUnit : drLot2.MRPSaleRateUnit);
                    drInv["MRP"] = drLot2.MRP;
                    if (objSystemDef.UseLotWiseRate)
                    {
                        drInv["MRPToPrint"] = drLot2.MRP;
                    }
                    drInv["SaleRate"] = drLot2.SaleRate;
                    drInv["TradeRate"] = drLot2.TradeRate;
                    drInv["DistributionRate"] = drLot2.DistributionRate;
                    drInv["SuggestedRate"] = drLot2.SuggestedRate;
                    drInv["PurchaseRate"] = drLot2.PurchaseRate;
                    drInv["CostRate"] = drLot2.CostRate;
                    drInv["MRPUnit"] = drLot2.MRPSaleRateUnit;
                    drInv["PurchaseRateUnit"] = drLot2.PurchaseRateUnit;
                    drInv["ProdConv1"] = drLot2.ProdConv1;
                    drInv["ExpiryDate"] = drLot2.ExpiryDate;
                    // Called after ExpiryDate is copied, so the row it receives already holds this
                    // lot's expiry date.
                    if ((long)drInv["ReturnTypeID"] == objReturnTypes.ExpiryID || (long)drInv["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
                    {
                        blSetExpiryDeduction(drInv, dsPurchase);
                    }
                    drInv["MfgDate"] = drLot2.MfgDate;
                    drInv["FKMfgGroupID"] = drLot2.FKMfgGroupID;
                    drInv["MfgGroupName"] = drLot2.Manufacturer;
                    drInv["MfgGroupAlias"] = drLot2.MfgGroupAlias;
                    drInv["AddLT"] = drLot2.AddLT;
                    // StockFlag decides how much of the lot is bound. 'O' links the lot and its
                    // stock. 'A' copies SKU stock without linking the lot. Returns with a
                    // Lot-based SKU link the lot and its remarks. Transfer documents (DocType 'T')
                    // take only barcode and alias. Otherwise only the field named by ColumnName is
                    // copied.
                    if ((char)drInv["StockFlag"] == 'O')
                    {
                        drInv["Barcode"] = drLot2.Barcode;
                        drInv["LotAlias"] = drLot2.LotAlias;
                        if ((char)drInv["ExciseType"] == 'I' || (char)drInv["ExciseType"] == 'R' || (char)drInv["ExciseType"] == 'A')
                        {
                            drInv["ExciseRate"] = drLot2.ExciseRate;
                        }
                        else if ((char)drInv["ExciseType"] == 'P' || (char)drInv["ExciseType"] == '%' || (char)drInv["ExciseType"] == 'M' || (char)drInv["ExciseType"] == 'B')
                        {
                            drInv["ExciseRate"] = drLot2["SaleExciseRate"];
                        }
                        drInv.FKLotID = drLot2.PKLotID;
                        // When sold loose, stock is converted to loose units and rounded away from
                        // zero. For example, CurStock 1.25 with ProdConv1 10 gives 12.5, which
                        // rounds to 13.
                        drInv["Stock"] = ((bool)drInv["SellLoose"]) ? Math.Round(drLot2.CurStock * (decimal)drInv["ProdConv1"], 0, MidpointRounding.AwayFromZero) : drLot2.CurStock;
                        drInv["CurrQty"] = ((bool)drInv["SellLoose"]) ? Math.Round(drLot2.CurStock * (decimal)drInv["ProdConv1"], 0, MidpointRounding.AwayFromZero) : drLot2.CurStock;
                        drInv["SKUStock"] = drLot2.SKUStock;
                    }
                    else if ((char)drInv["StockFlag"] == 'A')
                    {
                        drInv["Barcode"] = drLot2.Barcode;
                        drInv["LotAlias"] = drLot2.LotAlias;
                        drInv["Stock"] = ((bool)drInv["SellLoose"]) ? Math.Round(drLot2.SKUStock * (decimal)drInv["ProdConv1"], 0, MidpointRounding.AwayFromZero) : drLot2.SKUStock;
                        // Stock may be converted to loose units here, but CurrQty keeps the raw
                        // SKU stock.
                        drInv["CurrQty"] = drLot2.SKUStock;
                        drInv["SKUStock"] = drLot2.SKUStock;
                    }
                    else if ((strTranAlias == "SRTN" || strTranAlias == "SCRN" || ((strTranAlias == "SINV" || strTranAlias == "SPSL") && IsReturn)) && ((string)drInv["SKUDefinition"]).Contains("Lot"))
                    {
                        drInv["Barcode"] = drLot2.Barcode;
                        drInv["LotAlias"] = drLot2.LotAlias;
                        if ((char)drInv["ExciseType"] == 'I' || (char)drInv["ExciseType"] == 'R' || (char)drInv["ExciseType"] == 'A')
                        {
                            drInv["ExciseRate"] = drLot2.ExciseRate;
                        }
                        else if ((char)drInv["ExciseType"] == 'P' || (char)drInv["ExciseType"] == '%' || (char)drInv["ExciseType"] == 'M' || (char)drInv["ExciseType"] == 'B')
                        {
                            drInv["ExciseRate"] = drLot2["SaleExciseRate"];
                        }
                        drInv.FKLotID = drLot2.PKLotID;
                        drInv["Stock"] = ((bool)drInv["SellLoose"]) ? Math.Round(drLot2.CurStock * (decimal)drInv["ProdConv1"], 0, MidpointRounding.AwayFromZero) : drLot2.CurStock;
                        drInv["CurrQty"] = ((bool)drInv["SellLoose"]) ? Math.Round(drLot2.CurStock * (decimal)drInv["ProdConv1"], 0, MidpointRounding.AwayFromZero) : drLot2.CurStock;
                        drInv["SKUStock"] = drLot2.SKUStock;
                        drInv["Remarks"] = drLot2.Remarks;
                    }
                    else if (dsPurchase.Transaction[0].DocType == 'T')
                    {
                        drInv["Barcode"] = drLot2.Barcode;
                        drInv["LotAlias"] = drLot2.LotAlias;
                    }
                    else if (ColumnName == "Barcode")
                    {
                        drInv["Barcode"] = drLot2.Barcode;
                    }
                    else if (ColumnName == "LotAlias")
                    {
                        drInv["LotAlias"] = drLot2.LotAlias;
                    }
                    drInv["LotRemarks"] = drLot2.Remarks;
                    // This covers the default-quantity-off case, since the on case was handled
                    // earlier. The same weight-barcode test applies, using the barcode as replaced
                    // from the lot where that happened.
                    if (!dsPurchase.Transaction[0].DefQty && (!objSystemDef.AddWeightWithBarcode || (objSystemDef.AddWeightWithBarcode && BrironexConvert.ToInt64(drInv["Barcode"]) > 0L && !drInv["Barcode"].ToString().Substring(0, 1).Equals("1"))))
                    {
                        if ((char)drInv["StockFlag"] != 'A')
                        {
                            drInv["Qty"] = 1;
                        }
                        else
                        {
                            drInv["ActualStock"] = 1;
                        }
                    }
                    // Unlike the earlier choice, RateUnit is not consulted here, and the
                    // free-quantity unit is left as set before.
                    if (dsPurchase.Transaction[0].SellLooseUnit && drProduct.SellLoose)
                    {
                        drInv["QtyUnit"] = '2';
                        drInv["QtyUnitDesc"] = drProduct.Unit2;
                    }
                    else
                    {
                        drInv["QtyUnit"] = '1';
                        drInv["QtyUnitDesc"] = drProduct.Unit1;
                    }
                    if (TranType == 'S' && FKTaxID == 0L)
                    {
                        SetTaxID(drInv, TranType, dsPurchase, strTranAlias, drLot2);
                    }
                }
                else if ((((IsAuto || !dsPurchase.Transaction[0].AutoOpenBatchList) && (char)drInv["StockFlag"] == 'O') || (dsPurchase.Transaction[0].AutoOpenBatchList && BrironexConvert.ToBoolean(drInv["CauseOfVirtual"]))) && dsProduct.Batch.Count > 0)
                {
                    drBatch drBatch = null;
                    // With negative stock allowed and the first batch empty or negative, the first
                    // batch with positive SKU stock is taken. FIFO sorts by stock date and any
                    // other basis by expiry, both after Priority. If no batch has stock, the last
                    // batch row is used.
                    if (objSystemDef.NegStock && dsProduct.Batch[0].SKUStock <= 0m)
                    {
                        drBatch[] selectedRows2 = dsProduct.Batch.GetSelectedRows("SKUStock>0", (objSystemDef.StockBasis == "FIFO") ? "Priority,StockDate, PKLotID" : "Priority, ExpiryDate, PKLotID");
                        drBatch = ((selectedRows2.Length == 0) ? dsProduct.Batch[dsProduct.Batch.Count - 1] : selectedRows2[0]);
                    }
                    else
                    {
                        drBatch = dsProduct.Batch[0];
                    }
                    if (drBatch != null)
                    {
                        // The lot is linked unless the multi-quantity editor is on and the
                        // strength text contains "/".
                        if (!dsPurchase.Transaction[0].MultiQtyEditor || !((string)drInv["ProdStrength"]).Contains("/"))
                        {
                            drInv.FKLotID = drBatch.PKLotID;
                        }
                        drInv["MRP"] = drBatch.MRP;
                        if (objSystemDef.UseLotWiseRate)
                        {
                            drInv["MRPToPrint"] = drInv["MRP"];
                        }
                        drInv["BatchToPrint"] = (drInv["Batch"] = drBatch.Batch);
                        drInv["ColorToPrint"] = (drInv["Color"] = drBatch.Color);
                        // Rate and SaleRate both take the batch Rate whatever TranType is, and
                        // MRPUnit mirrors RateUnit.
                        drInv["Rate"] = drBatch.Rate;
                        drInv["SaleRate"] = drBatch.Rate;
                        drInv["TradeRate"] = drBatch.TradeRate;
                        drInv["DistributionRate"] = drBatch.DistributionRate;
                        drInv["RateUnit"] = drBatch.RateUnit;
                        drInv["MRPUnit"] = drInv["RateUnit"];
                        drInv["CostRate"] = drBatch.CostRate;
                        drInv["PurchaseRate"] = drBatch.PurchaseRate;
                        drInv["PurchaseRateUnit"] = drBatch.PurchaseRateUnit;
                        drInv["SuggestedRate"] = drBatch.SuggestedRate;
                        drInv["ExpiryDate"] = drBatch.ExpiryDate;
                        drInv["LotRemarks"] = drBatch.Remarks;
                        if ((long)drInv["ReturnTypeID"] == objReturnTypes.ExpiryID || (long)drInv["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
                        {
                            blSetExpiryDeduction(drInv, dsPurchase);
                        }
                        drInv["Barcode"] = drBatch.Barcode;
                        drInv["LotAlias"] = drBatch.LotAlias;
                        drInv["ProdConv1"] = drBatch.ProdConv1;
                        drInv["MfgDate"] = drBatch.MfgDate;
                        drInv["FKMfgGroupID"] = drBatch.FKMfgGroupID;
                        drInv["MfgGroupName"] = drBatch.Manufacturer;
                        drInv["MfgGroupAlias"] = drBatch.MfgGroupAlias;
                        drInv["SKUStock"] = drBatch.SKUStock;
                        if ((char)drInv["ExciseType"] == 'I' || (char)drInv["ExciseType"] == 'R' || (char)drInv["ExciseType"] == 'A')
                        {
                            drInv["ExciseRate"] = drBatch.ExciseRate;
                        }
                        else if ((char)drInv["ExciseType"] == 'P' || (char)drInv["ExciseType"] == '%' || (char)drInv["ExciseType"] == 'M' || (char)drInv["ExciseType"] == 'B')
                        {
                            drInv["ExciseRate"] = drBatch["SaleExciseRate"];
                        }
                        if (TranType == 'S' && FKTaxID == 0L)
                        {
                            SetTaxID(drInv, TranType, dsPurchase, strTranAlias, drBatch);
                        }
                    }
                }
                else if ((bool)drInv["BarcodeScaned"])
                {
                    if (!dsPurchase.Transaction[0].DefQty && (!objSystemDef.AddWeightWithBarcode || (objSystemDef.AddWeightWithBarcode && BrironexConvert.ToInt64(drInv["Barcode"]) > 0L && !drInv["Barcode"].ToString().Substring(0, 1).Equals("1"))))
                    {
                        if ((char)drInv["StockFlag"] != 'A')
                        {
                            drInv["Qty"] = 1;
                        }
                        else
                        {
                            drInv["ActualStock"] = 1;
                        }
                    }
                    if (dsPurchase.Transaction[0].SellLooseUnit && drProduct.SellLoose)
                    {
                        drInv["QtyUnit"] = '2';
                        drInv["QtyUnitDesc"] = drProduct.Unit2;
                    }
                    else
                    {
                        drInv["QtyUnit"] = '1';
                        drInv["QtyUnitDesc"] = drProduct.Unit1;
                    }
                }
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }
    }
}
