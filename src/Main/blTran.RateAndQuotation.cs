/*
 * Works out billing rates for transaction detail rows, fills invoice detail rows from order or
 * challan lines, and runs a customer's credit-limit and overdue checks. blGetRate looks at the
 * price list first and then at a rate column picked by a one-letter code ("M", "S", "P", "D", "T",
 * "C"); GetRateFlag and GetBillingRate use the same letters. The blSetData pair finds or adds a
 * detail row and then copies the source line into it. Both blSetData and blSetProductDetails rely
 * on blCalculateExpression to refresh derived amounts once fields change. All of these methods
 * read the shared dsInvoice, TranAlias, TranType and objSystemDef members.
 */
using System;
using System.Data;
using BL.Inventory;
using GeneralClass;
using BrironexDataControls.DataSets;
using SystemClass;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region Get Rate
        /// <summary>
        /// Picks the rate in three steps: a positive price-list rate, otherwise a rate column
        /// chosen by letter, and then the header's percentage hike applied to whichever rate won.
        /// The Prod* arguments are product-level values, used only when the line is tied to a
        /// linked product and lot-wise rates are off. A letter that matches no column leaves the
        /// rate at zero.
        /// </summary>
        public decimal blGetRate(long FKPartyID, DateTime EntryDate, long FKProdID, string Batch, string Color, decimal MRP, long FKReturnTypeID, char RateUnit, string BillingRate,long FKLinkedProdID, decimal SaleRate, decimal PurchaseRate, decimal DistributionRate, decimal TradeRate, decimal CostRate, decimal ProdMRP, decimal ProdSaleRate, decimal ProdPurchaseRate, decimal ProdDistributionRate, decimal ProdTradeRate, decimal ProdCostRate,long FKReferByID)
        {
            decimal retrate = new decimal(0.0);
            decimal pricelistrate = new decimal(0.0);

            // A price-list result of zero or less counts as "no price list", so the column-based
            // rate is used.
            if (ApplyPriceList)
            {
                pricelistrate = blGetPriceList(FKPartyID, FKProdID, Batch, Color, MRP, EntryDate, FKReferByID);
            }

            if (pricelistrate>decimal.Zero)
            {
                retrate = pricelistrate;
            }
            else
            {
                string rptCol;
                // Returns of the four MRP return types are always priced at MRP, whatever the rate
                // unit or billing setting says.
                if (FKReturnTypeID > 0 && (FKReturnTypeID == objReturnTypes.MRPDamagedID || FKReturnTypeID == objReturnTypes.MRPExpiryID || FKReturnTypeID == objReturnTypes.MRPSaleableID || FKReturnTypeID==objReturnTypes.MRPReplID))
                    rptCol = "M";
                else
                {
                    // The unit-specific flag comes first, then the caller's BillingRate. An empty
                    // result or "O" falls back to the sale rate.
                    rptCol = GetRateFlag(RateUnit);
                    if (rptCol == "")
                        rptCol = BrironexConvert.ToString(BillingRate);
                    if (rptCol == "" || rptCol == "O")
                        rptCol = "S";
                }

                // FKLinkedProdID of -1 or lot-wise rating means the lot's own rates apply,
                // otherwise the product-level rates do.
                if (FKLinkedProdID == -1 || objSystemDef.UseLotWiseRate)
                {
                    if (rptCol == "M")
                        retrate = MRP;
                    else if (rptCol == "S")
                        retrate = SaleRate;
                    else if (rptCol == "P")
                        retrate = PurchaseRate;
                    else if (rptCol == "D")
                        retrate = DistributionRate;
                    else if (rptCol == "T")
                        retrate = TradeRate;
                    else if (rptCol == "C")
                        retrate = CostRate;
                }
                else
                {
                    if (rptCol == "M")
                        retrate = ProdMRP;
                    else if (rptCol == "S")
                        retrate = ProdSaleRate;
                    else if (rptCol == "P")
                        retrate = ProdPurchaseRate;
                    else if (rptCol == "D")
                        retrate = ProdDistributionRate;
                    else if (rptCol == "T")
                        retrate = ProdTradeRate;
                    else if (rptCol == "C")
                        retrate = ProdCostRate;
                }
            }

            // The hike also applies to price-list rates. Example: rate 200 with RateHikeBy 5 gives
            // 200 + 200 * 5 / 100 = 210.
            if (dsInvoice.Transaction[0].RateHikeBy != decimal.Zero)
                retrate += retrate * dsInvoice.Transaction[0].RateHikeBy / 100;

            return retrate;
        }

        /// <summary>
        /// Maps rate units '3' to '9' to a rate-column letter from system settings. Unit '3' uses
        /// the case-lot setting. Units '1' and '2', any other character, and any unit whose setting
        /// is empty all return "", and callers treat that as "no preference".
        /// </summary>
        public string GetRateFlag(char RateUnit)
        {
            string rptCol = "";
            if (RateUnit == '3' && objSystemDef.RateFlagRateUnitCaseLot != "")
                rptCol = objSystemDef.RateFlagRateUnitCaseLot;
            else if (RateUnit == '4' && objSystemDef.RateFlagRateUnit4 != "")
                rptCol = objSystemDef.RateFlagRateUnit4;
            else if (RateUnit == '5' && objSystemDef.RateFlagRateUnit5 != "")
                rptCol = objSystemDef.RateFlagRateUnit5;
            else if (RateUnit == '6' && objSystemDef.RateFlagRateUnit6 != "")
                rptCol = objSystemDef.RateFlagRateUnit6;
            else if (RateUnit == '7' && objSystemDef.RateFlagRateUnit7 != "")
                rptCol = objSystemDef.RateFlagRateUnit7;
            else if (RateUnit == '8' && objSystemDef.RateFlagRateUnit8 != "")
                rptCol = objSystemDef.RateFlagRateUnit8;
            else if (RateUnit == '9' && objSystemDef.RateFlagRateUnit9 != "")
                rptCol = objSystemDef.RateFlagRateUnit9;
            return rptCol;
        }

        /// <summary>
        /// Uses the same letter-to-column mapping as blGetRate, but reads the values straight from
        /// the detail row. The direct (decimal) casts need the chosen column to hold a decimal
        /// value, because a DBNull there throws InvalidCastException.
        /// </summary>
        public decimal GetBillingRate(drDetail dr, string BillingRate)
        {
            decimal retrate = new decimal(0.0);
            if (dr.FKLinkedProdID == -1 || objSystemDef.UseLotWiseRate)
            {
                if (BillingRate == "M")
                    retrate = (decimal)dr["MRP"];
                else if (BillingRate == "S")
                    retrate = (decimal)dr["SaleRate"];
                else if (BillingRate == "P")
                    retrate = (decimal)dr["PurchaseRate"];
                else if (BillingRate == "D")
                    retrate = (decimal)dr["DistributionRate"];
                else if (BillingRate == "T")
                    retrate = (decimal)dr["TradeRate"];
                else if (BillingRate == "C")
                    retrate = (decimal)dr["CostRate"];
            }
            else
            {
                if (BillingRate == "M")
                    retrate = (decimal)dr["ProdMRP"];
                else if (BillingRate == "S")
                    retrate = (decimal)dr["ProdSaleRate"];
                else if (BillingRate == "P")
                    retrate = (decimal)dr["ProdPurchaseRate"];
                else if (BillingRate == "D")
                    retrate = (decimal)dr["ProdDistributionRate"];
                else if (BillingRate == "T")
                    retrate = (decimal)dr["ProdTradeRate"];
                else if (BillingRate == "C")
                    retrate = (decimal)dr["ProdCostRate"];
            }

            return retrate;
        }

        /// <summary>
        /// Scales the sale rate in proportion to a new MRP and rounds with the amount rounding
        /// factor. Example: MRP 100, sale rate 80, new MRP 120 gives 120 * 80 / 100 = 96. If the
        /// old MRP is zero or negative, the sale rate comes back unchanged, which also avoids
        /// dividing by zero.
        /// </summary>
        public decimal GetCaculatedSaleRate(decimal pMRP, decimal pSaleRate, decimal NewMRP)
        {
            decimal retRate = pSaleRate;
            if (pMRP > new decimal(0.0))
                retRate = BrironexConvert.Round(NewMRP * pSaleRate / (pMRP), objSystemDef.AmountRoundOfFactor);
            return retRate;
        }
        #endregion

        #region Product Changed
        /// <summary>
        /// Reloads product data for one detail row and then, only if the inner blSetProductDetails
        /// overload returns true, sets discount, unit descriptions, rate, manufacturer group and
        /// derived amounts. The transaction header is read through the row's own table and its
        /// DataSet, so the row has to belong to a dsPurchase.
        /// </summary>
        public void blSetProductDetails(drDetail drInv, dsProduct dsProduct, decimal prevTradeDisc, char pSchemeDiscType, bool IsReturn = false, bool ItemByBarcode = false)
        {
            drTransaction drTran = ((dsPurchase)drInv.dtDetail.DataSet).Transaction[0];

            // The flag is true for lines whose stock flag is neither 'O' nor 'A'. It is also true
            // when this transaction's StockFlag is 'A' and ExtraFlag is not 'H'. It is passed on
            // to blGetProductByBarcode.
            bool endDate = !((char)drInv["StockFlag"] == 'O' || (char)drInv["StockFlag"] == 'A') || (StockFlag == 'A' && ExtraFlag != 'H');

            // Price-difference returns on outward stock under PRTN, PDRN or PCRN, and rows with a
            // negative location ID, force the flag to true.
            if ((char)drInv["StockFlag"] == 'O' && (TranAlias=="PRTN" || TranAlias == "PDRN" || TranAlias == "PCRN") && (long)drInv["ReturnTypeID"] == objReturnTypes.PriceDiffID)
                endDate = true;
            else if ((long)drInv["FKLocationID"] < 0)
                endDate = true;

            objblProduct.blGetProductByBarcode(dsProduct, "", (long)drInv["FKLocationID"], (long)drInv["FKProdID"], drInv.FKLotID, endDate, drTran.EntryDate, drTran.FKLocationID, ItemByBarcode, TranAlias, false, true);

            if (blSetProductDetails(dsProduct, drInv, TranType, drTran.FKTaxID, drTran.TaxCode, prevTradeDisc, pSchemeDiscType, IsReturn, false, ""))
            {               
               blSetDiscount(drInv, IsReturn, true);

                // The last six entries come from the Unit4 to Unit9 settings, the same numbered
                // units that GetRateFlag maps. The first three are fixed text.
                string[] UnitDesc = { "Unit1", "Unit2", "0", objSystemDef.Unit4, objSystemDef.Unit5, objSystemDef.Unit6, objSystemDef.Unit7, objSystemDef.Unit8, objSystemDef.Unit9 };
                blSetUnitDesc(UnitDesc, drInv);

                // With colour-based rating, the Color column is overwritten with "RateFactor:",
                // the rate-unit factor padded to 20 characters, a comma, and the MRP-unit factor.
                if (objSystemDef.RateOnColourBasis)
                    drInv["Color"] = ("RateFactor:" + (GetRateFactor((char)drInv["RateUnit"],(string)drInv["CaseLot"])).PadRight(20,' ') + "," + GetRateFactor((char)drInv["MRPUnit"],(string)drInv["CaseLot"]));

                drInv["Rate"] = blGetRate(drInv);


                // On PINV, PPSL and PGRN transactions with a chosen party, the party is recorded
                // as the line's manufacturer group.
                if ((TranAlias == "PINV" || TranAlias == "PPSL" || TranAlias == "PGRN") && drTran.FKPartyID>0)
                {
                    drInv["FKMfgGroupID"] = drTran.FKPartyID;
                    drInv["MfgGroupName"] = drTran.Party;
                }

                blCalculateExpression(drInv, TranType);
            }

        }
        #endregion

        #region Quotation
        /// <summary>
        /// Adds one source line to the detail table unless a matching live row (ModeForm not 2)
        /// already holds it. For challans and orders, a match also needs the same reference ID,
        /// series and serial number. The filter requires FKLinkedProdID &gt; 0, so a source line
        /// with no positive linked product never matches and is always added.
        /// </summary>
        public void blSetData(dtDetail dtDetail, drDetail drOrder, string RefIDColumn, string RefSeriesColumn, string RefSrNoColumn, ref long SrNo, decimal prevTradeDisc, string pSchemeDiscType, bool IsReturn, bool UseOrderBatchColor)
        {
            drDetail[] drTemp;
            if (RefIDColumn == "FKChallanID")
                drTemp = dtDetail.GetSelectedRows("FKProdID = " + drOrder["FKProdID"] + " And FKLinkedProdID = " + drOrder.FKLinkedProdID.ToString() + " And FKLinkedProdID>0 And ModeForm <> 2 And FKChallanID=" + drOrder["ID"] + " And FKChallanSrID=" + drOrder["FKSeriesID"] + " And ChallanSrNo=" + drOrder["SrNo"]);
            else if (RefIDColumn == "FKOrderID")
                drTemp = dtDetail.GetSelectedRows("FKProdID = " + drOrder["FKProdID"] + " And FKLinkedProdID = " + drOrder.FKLinkedProdID.ToString() + " And FKLinkedProdID>0 And ModeForm <> 2 And FKOrderID=" + drOrder["ID"] + " And FKOrderSrID=" + drOrder["FKSeriesID"] + " And OrderSrNo=" + drOrder["SrNo"]);
            else
                drTemp = dtDetail.GetSelectedRows("FKProdID = " + drOrder["FKProdID"] + " And FKLinkedProdID = " + drOrder.FKLinkedProdID.ToString() + " And FKLinkedProdID>0 And ModeForm <> 2");
            // A blank last row (product 0, ModeForm 0) is reused instead of adding a new one. SrNo
            // passes that row's serial number back to the caller.
            if (drTemp.Length.Equals(0))
            {
                drDetail drv = null;
                if (dtDetail.Rows.Count > 0 && BrironexConvert.ToInt64(dtDetail[dtDetail.Rows.Count - 1]["FKProdID"]) == 0 && BrironexConvert.ToInt64(dtDetail[dtDetail.Rows.Count - 1]["ModeForm"]) == 0)
                    drv = dtDetail[dtDetail.Rows.Count - 1];
                else
                {
                    drv = dtDetail.GetNewRow();
                    dtDetail.AddRow(drv);
                }
                SrNo = (long)drv["SrNo"];
                blSetData(drOrder, RefIDColumn, RefSeriesColumn, RefSrNoColumn, drv, prevTradeDisc, pSchemeDiscType, IsReturn, UseOrderBatchColor);
            }
        }

        /// <summary>
        /// Copies one order or challan line into an invoice detail row, then runs product lookup,
        /// quantity, expression and discount steps in order. Challan and order lines then get their
        /// own lot and reference fields, and the amounts are calculated once more at the end.
        /// </summary>
        public void blSetData(drDetail drOrder, string RefIDColumn, string RefSeriesColumn, string RefSrNoColumn, drDetail drInv, decimal prevTradeDisc, string pSchemeDiscType, bool IsReturn, bool UseOrderBatchColor)
        {
            drInv["FKProdID"] = drOrder["FKProdID"];

            // An order's stock location replaces the row's location only when the order table has
            // the column and the value is positive.
            if (RefIDColumn == "FKOrderID" && drOrder.Table.Columns.Contains("FKLocationID") && BrironexConvert.ToInt64(drOrder["FKLocationID"]) > 0)
            {
                drInv["FKLocationID"] = drOrder["FKLocationID"];
                drInv["Location"] = drOrder["StockLocation"];
            }

            // For order tables with a DocType column, the reference fields are linked only when
            // DocType is not "S". Every other source always gets its reference ID, series, serial
            // number and order number.
            if (RefIDColumn == "FKOrderID" && drOrder.Table.Columns.Contains("DocType"))
            {
                if (BrironexConvert.ToString(drOrder["DocType"]) != "S")
                {
                    drInv[RefIDColumn] = drOrder["ID"];
                    drInv[RefSrNoColumn] = drOrder["SrNo"];
                    drInv[RefSeriesColumn] = drOrder["FKSeriesID"];
                    drInv["OrderNo"] = drOrder["OrderNo"];
                    drInv["OrderDate"] = (DateTime)drOrder["EntryDate"];

                }              
            }
            else
            {
                drInv[RefIDColumn] = drOrder["ID"];
                drInv[RefSrNoColumn] = drOrder["SrNo"];
                drInv[RefSeriesColumn] = drOrder["FKSeriesID"];
                drInv["OrderNo"] = drOrder["OrderNo"];

            }

            blGetSetProductDetails(drInv, IsReturn, false, true, false, true,true);

            // The pQty fields are reset to zero in unit '1' on every copy.
            drInv["pQty"] = 0;
            drInv["pQtyUnit"] = '1';
            drInv["pFreeQty"] = 0;
            drInv["pFreeQtyUnit"] = '1';

            decimal dueQty = new decimal(0.0);
            // Adds Qty and FreeQty after turning any unit-'2' amount into the other unit by
            // dividing by ProdConv1, rounded to four places. Example: Qty 24 in unit '2' with
            // ProdConv1 12 gives 2, plus FreeQty 1 in unit '1', so dueQty is 3.
            dueQty = Math.Round(((char)drOrder["QtyUnit"] == '2' ? (decimal)drOrder["Qty"] / (decimal)drOrder["ProdConv1"] : (decimal)drOrder["Qty"]) + ((char)drOrder["FreeQtyUnit"] == '2' ? (decimal)drOrder["FreeQty"] / (decimal)drOrder["ProdConv1"] : (decimal)drOrder["FreeQty"]), 4, MidpointRounding.AwayFromZero);

            // If that total equals the order's DueQty, or the order's DocType is 'S', the order's
            // Qty and FreeQty are copied unchanged.
            if ((dueQty == (decimal)drOrder["DueQty"]) || (RefIDColumn == "FKOrderID" && drOrder.Table.Columns.Contains("DocType") && BrironexConvert.ToChar(drOrder["DocType"]) == 'S'))
            {
                drInv["Qty"] = drOrder["Qty"];
                drInv["FreeQty"] = drOrder["FreeQty"];
            }
            else
            {
                // Otherwise only the due quantity is billed and free quantity becomes zero. For
                // any unit other than '1', DueQty is multiplied back by ProdConv1 and rounded to a
                // whole number. Example: DueQty 1.5 with ProdConv1 12 gives 18.
                if ((char)drOrder["QtyUnit"] == '1')
                    drInv["Qty"] = drOrder["DueQty"];
                else
                    drInv["Qty"] = Math.Round((decimal)drOrder["DueQty"] * (decimal)drOrder["ProdConv1"], 0, MidpointRounding.AwayFromZero);
                drInv["FreeQty"] = new decimal(0.0);
            }
            
            drInv["QtyUnit"] = drOrder["QtyUnit"];
            drInv["FreeQtyUnit"] = drOrder["FreeQtyUnit"];
            drInv["QtyUnitDesc"] = drOrder["QtyUnitDesc"];
            drInv["FreeQtyUnitDesc"] = drOrder["FreeQtyUnitDesc"];

            drInv["SchemeDisc"] = drOrder["SchemeDisc"];
            drInv["SchemeDiscType"] = drOrder["SchemeDiscType"];
            drInv["TradeDisc"] = drOrder["TradeDisc"];
            drInv["LotDisc"] = drOrder["LotDisc"];
            drInv["Scheme"] = drOrder["Scheme"];
            drInv["Charged"] = drOrder["Charged"];
            drInv["Free"] = drOrder["Free"];
            drInv["FutureScheme"] = drOrder["FutureScheme"];
            drInv["Color"] = drOrder["Color"];
            drInv["ColorToPrint"] = drOrder["ColorToPrint"];
            drInv["Batch"] = drOrder["Batch"];
            drInv["BatchToPrint"] = drOrder["BatchToPrint"];
            drInv["FKLinkedProdID"] = drOrder["FKLinkedProdID"];
            drInv["CauseOfVirtual"] = drOrder["CauseOfVirtual"];
            drInv["Remarks"] = drOrder["Remarks"];
            drInv["ExciseRate"] = drOrder["ExciseRate"];
            drInv["MRP"] = drOrder["MRP"];
            drInv["MRPToPrint"] = drOrder["MRPToPrint"];
            drInv["SaleCharged"] = drOrder["SaleCharged"];
            drInv["SaleFree"] = drOrder["SaleFree"];
            drInv["SaleSchemeQty"] = drOrder["SaleSchemeQty"];
            drInv["SaleSchemeDisc"] = drOrder["SaleSchemeDisc"];
            drInv["Rate"] = drOrder["Rate"];

            // Text between "DISC" and the closing "~DISC" moves to DiscDtl, and the whole span
            // through the closing marker is cut from Remarks. Example: "DISCx5~DISC note" leaves
            // DiscDtl "x5" and Remarks " note".
            if (drInv["Remarks"].ToString().Contains("~DISC"))
            {
                int startIndex = ((string)drInv["Remarks"]).IndexOf("DISC");
                int endIndex = ((string)drInv["Remarks"]).IndexOf("~DISC", startIndex);
                drInv["DiscDtl"] = ((string)drInv["Remarks"]).Substring(startIndex + 4, endIndex - (startIndex + 4));
                drInv["Remarks"] = ((string)drInv["Remarks"]).Remove(startIndex, endIndex + 5 - startIndex);
            }

            // Promotion details are pulled out of Remarks the same way, between "PROM" and
            // "~PROM", into PromoDtl.
            if (drInv["Remarks"].ToString().Contains("~PROM"))
            {
                int startIndex = ((string)drInv["Remarks"]).IndexOf("PROM");
                int endIndex = ((string)drInv["Remarks"]).IndexOf("~PROM", startIndex);
                drInv["PromoDtl"] = ((string)drInv["Remarks"]).Substring(startIndex + 4, endIndex - (startIndex + 4));
                drInv["Remarks"] = ((string)drInv["Remarks"]).Remove(startIndex, endIndex + 5 - startIndex);
            }

            blCalculateQty(drInv);

            blCalculateExpression(drInv, TranType);

            //For Discount Calculation.

            blSetDiscount(drInv, false, false);
            
            // On SCRN transactions and challan copies, each recalculated discount is kept only if
            // it is above the source line's value or negative. Otherwise the source value is
            // restored. Example: order TradeDisc 5 with recalculated 3 gives 5, while recalculated
            // 7 stays 7.
            if (TranAlias == "SCRN" || RefIDColumn=="FKChallanID")
            {
                if (BrironexConvert.ToDecimal(drInv["TradeDisc"]) > BrironexConvert.ToDecimal(drOrder["TradeDisc"]) || BrironexConvert.ToDecimal(drInv["TradeDisc"])<decimal.Zero)
                    ;
                else
                    drInv["TradeDisc"] = drOrder["TradeDisc"];
                if (BrironexConvert.ToDecimal(drInv["SchemeDisc"]) > BrironexConvert.ToDecimal(drOrder["SchemeDisc"]) || BrironexConvert.ToDecimal(drInv["SchemeDisc"]) < decimal.Zero)
                    ;
                else
                    drInv["SchemeDisc"] = drOrder["SchemeDisc"];
                if (BrironexConvert.ToDecimal(drInv["LotDisc"]) > BrironexConvert.ToDecimal(drOrder["LotDisc"]) || BrironexConvert.ToDecimal(drInv["LotDisc"])<decimal.Zero)
                    ; 
                else
                    drInv["LotDisc"] = drOrder["LotDisc"];
            }

            if (RefIDColumn == "FKChallanID")
            {
                // The challan's return type is put on the row before SetStockFlag runs, so the
                // stock flag is set with that return type in place.
                drInv["ReturnType"] = drOrder["ReturnType"];
                drInv["ReturnTypeID"] = drOrder["ReturnTypeID"];
                SetStockFlag(drInv, IsReturn);

                drInv["ChallanNo"] = drOrder["ChallanNo"];
                drInv["ChallanDate"] = (DateTime)drOrder["EntryDate"];
                drInv["ExpiryDate"] = drOrder["ExpiryDate"];
                // The challan's lot, location, rates, tax and invoice references replace whatever
                // the product lookup set.
                drInv.FKLotID = drOrder.FKLotID;
              
                drInv["LotRemarks"] = drOrder["LotRemarks"];
                drInv["FKLocationID"] = drOrder["FKLocationID"];
                drInv["Barcode"] = drOrder["Barcode"];
                drInv["LotAlias"] = drOrder["LotAlias"];
                drInv["CostRate"] = drOrder["CostRate"];
                drInv["TradeRate"] = drOrder["TradeRate"];
                drInv["DistributionRate"] = drOrder["DistributionRate"];
                drInv["SuggestedRate"] = drOrder["SuggestedRate"];
                drInv["SaleRate"] = drOrder["SaleRate"];
                drInv["RateUnitDesc"] = drOrder["RateUnitDesc"];
                drInv["RateUnit"] = drOrder["RateUnit"];

                drInv["MfgDate"] = drOrder["MfgDate"];
                drInv["FKTaxID"] = drOrder["FKTaxID"];
                drInv["TaxCode"] = drOrder["TaxCode"];
                drInv.FKInvoiceID = drOrder.FKInvoiceID;
                drInv.FKInvoiceSrID = drOrder.FKInvoiceSrID;
                drInv["InvoiceSrNo"] = drOrder["InvoiceSrNo"];
                drInv["InvoiceNo"] = drOrder["InvoiceNo"];
                drInv["InvoiceDate"] = drOrder["InvoiceDate"];
                drInv["Deduction"] = drOrder["Deduction"];
                drInv["ChargedRate"] = drOrder["ChargedRate"];
                drInv["UniqueID"] = drOrder["UniqueID"];
                drInv["TaxCalcMethod"] = drOrder["TaxCalcMethod"];
                drInv["TaxCalcMethodDesc"] = drOrder["TaxCalcMethodDesc"];
                drInv["ProdConv1"] = drOrder["ProdConv1"];
            }
            else if (RefIDColumn == "FKOrderID" && (char)drInv["StockFlag"] == 'O')
            {
                // NotOrderBatch becomes false when the order table has live, non-virtual rows
                // linked to this product. It is passed on to blSetLotInfo.
                bool NotOrderBatch = true;
                DataRow[] drVirtuals = drOrder.Table.Select("Isnull(CauseOfVirtual,0)=0 And ModeForm<>2 And FKLinkedProdID = " + drOrder["FKProdID"] + "", "SrNo");

                if (drVirtuals.Length != 0)
                    NotOrderBatch = false;
                drBatch[] drBatches = null;
                // The lot search uses the Batch value, plus Color when rates are not colour-based.
                // Single quotes are doubled so the values stay valid inside the DataTable filter.
                string filterstr = "";
                if (drInv["Batch"].ToString() != "")
                    filterstr = " Batch='" + drInv["Batch"].ToString().Replace("'", "''") + "'";

                if (!objSystemDef.RateOnColourBasis && drInv["Color"].ToString() != "")
                {
                    if(filterstr!="")
                        filterstr += " And ";
                    filterstr = filterstr + " Color='" + drInv["Color"].ToString().Replace("'", "''") + "'";
                }

                if (filterstr != "")
                {
                    // The first matching batch supplies the lot. With no match, the lot is cleared
                    // and Barcode is set to 0, or to -1 when UseOrderBatchColor is set.
                    drBatches = dsProduct.Batch.GetSelectedRows(filterstr);
                    if (drBatches.Length > 0)
                    {
                        drInv.FKLotID = drBatches[0].PKLotID;
                        drInv["Barcode"] = drBatches[0].Barcode;
                        drInv["LotAlias"] = drBatches[0].LotAlias;
                        blSetLotInfo(drInv, drBatches[0], true, "Batch", false, NotOrderBatch);
                    }
                    else
                    {
                        drInv.FKLotID = 0;
                        drInv["LotAlias"] = "";

                        if (!UseOrderBatchColor)
                            drInv["Barcode"] = 0;
                        else
                            drInv["Barcode"] = -1;                     
                    }
                }
                else if(drInv.FKLotID>0)
                {
                    drBatches = dsProduct.Batch.GetSelectedRows("PKLotID=" + drInv.FKLotID.ToString());
                    if (drBatches.Length > 0)
                        blSetLotInfo(drInv, drBatches[0], true, "FKLotID", false, NotOrderBatch);
                }
            }

            // OrderDate is set for every order source here, including DocType 'S' lines that
            // skipped the reference fields.
            if (RefIDColumn == "FKOrderID")
                drInv["OrderDate"] = (DateTime)drOrder["EntryDate"];

            // A final recalculation picks up any lot, rate or tax values changed after the earlier
            // blCalculateExpression.
            blCalculateExpression(drInv, TranType);
        }
        #endregion


        #region Codes for OverCredit and OverDues Limit setting
        /// <summary>
        /// Returns true when the customer's exposure after this bill exceeds a positive credit
        /// limit. The check runs only for credit bills, or SPSL when SPSLInCrLimit is on. When it
        /// does not run, CreditAmt is left as the caller passed it and the result is false.
        /// </summary>
        public bool blCheckOverLimit(ref decimal CreditAmt)
        {
            decimal dueAmount, AdvanceAdj, CreditAdj;
            bool creditover = false;

            if (dsInvoice.Transaction[0].CreditLimit > decimal.Zero && (dsInvoice.Transaction[0].Credit || (TranAlias == "SPSL" && objSystemDef.SPSLInCrLimit)))
            {
                string[] paraname ={"FKCustID", "FKSeriesID", "PKInvID"};
                object[] paravalue ={dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].PKInvID};

                // The outstanding dues come from uspGetDueCustWise, called with the party, series
                // and invoice ID.
                dueAmount = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetDueCustWise", paraname, paravalue, ConnectionString));                
                // Advance and credit adjustments count only for rows that are not ModeForm 2, and
                // they lower the exposure.
                AdvanceAdj = BrironexConvert.ToDecimal(((DataTable)dsInvoice.AdvanceAdj).Compute("Sum(Amount)+ Sum(Interest)", " ModeForm <> 2"));
                CreditAdj = BrironexConvert.ToDecimal(((DataTable)dsInvoice.AdjustmentsHdr).Compute("Sum(AmountCrDr)", "ModeForm <> 2"));

                // SPSL uses the bill's net amount, other transactions use its credit amount.
                // Example: limit 10000, credit 4000, adjustments 1000, dues 8000 gives 11000, so
                // the check returns true.
                if (TranAlias == "SPSL")
                    CreditAmt = dsInvoice.Transaction[0].NetAmt - (AdvanceAdj + CreditAdj) + dueAmount;
                else
                    CreditAmt = dsInvoice.Transaction[0].CreditAmt - (AdvanceAdj + CreditAdj) + dueAmount;

                creditover = dsInvoice.Transaction[0].CreditLimit < (CreditAmt);
            }

            return creditover;
        }

        /// <summary>
        /// Runs uspCheckOverDues for the party, using the date part of the entry date and the
        /// current user, and returns its DataSet unchanged for the caller to read.
        /// </summary>
        public DataSet blCheckOverDues()
        {
            string[] paraname ={"FKCustID", "ToDate", "FKUserID"};
            object[] paravalue ={dsInvoice.Transaction[0].FKPartyID,
            dsInvoice.Transaction[0].EntryDate.Date, objSystemDef.UserID};

            return SystemClass.GlobalConnection.GetDataSet("uspCheckOverDues", paraname, paravalue, ConnectionString);
        }
        #endregion

    }
}
