/*
 * Allocates stock lots to one invoice detail row: it trims the row to the stock of a lot, splits
 * the rest over further lots as new detail rows, and reports any shortfall. blGetLotNew reads the
 * row's requested quantities and looks up location stock in dsLots.Tables[1] and lot stock in
 * dsLots.Tables[0]. It serves the row's current lot first, then walks candidate lots in SrNo,RowNo
 * order. Lot rows are changed in place as stock is taken, so later calls see the reduced CurStock,
 * CurStockUnit2 and IssueQty. A row that cannot be filled gets an OrderBookQty and a stock message
 * or warning, and the method returns false.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using GeneralClass;
using SystemClass;

namespace BL.Main
{
    partial class blTran : blBase
    {
        /// <summary>
        /// Returns true when the row needs no allocation or was fully placed, and false when stock
        /// ran short or the row was set aside. IsIssueAvailable switches between two ways of
        /// serving the row's current lot. In the lot loop it also takes each other lot's pQty out
        /// of that lot's stock while the lot is considered. ApplyPromotion only affects rows added
        /// by splitting. Rates and totals are recalculated through blGetRate, blCalculateExpression
        /// and blCalculateQty.
        /// </summary>
        public bool blGetLotNew(drDetail drSalesInv, bool IsIssueAvailable, dtDetail dtDetail, dtProdUnique dtProdUnique, bool ApplyPromotion)
        {
            // retVal starts true and is cleared only on shortfall paths, so a row that needs
            // nothing more returns true.
            bool retVal = true;

            // Unique-ID, virtual, auto already-purchased and price-difference return rows succeed
            // at once, without reading or changing any lot stock.
            if ((bool)drSalesInv["IsUniqueIDApplied"] || BrironexConvert.ToBoolean(drSalesInv["IsVirtual"]))
                return retVal;

            if (BrironexConvert.ToBoolean(drSalesInv["AutoAlreadyPurchased"]))
                return retVal;

            if ((long)drSalesInv["ReturnTypeID"] == objReturnTypes.PriceDiffID)
                return retVal;

            // qty, freeqty, qty2 and freeqty2 are the unit-1 and unit-2 paid and free amounts
            // still to be placed; each lot that serves the row subtracts what it supplied.
            decimal qty = (decimal)drSalesInv["TotQty"];
            decimal freeqty = (decimal)drSalesInv["TotFreeQty"];
            decimal qty2 = (decimal)drSalesInv["TotQtyUnit2"];
            decimal freeqty2 = (decimal)drSalesInv["TotFreeQtyUnit2"];
            // availQty is the requested paid plus free quantity in the row's own unit: QtyUnit '1'
            // uses the unit-1 totals and anything else uses the unit-2 totals. It counts down as
            // lots are used. For example, QtyUnit '2' with 4 paid and 1 free in unit 2 gives 5,
            // whatever the unit-1 figures are. billTotQty is always the unit-1 total and is the
            // base for prorating LotDisc.
            decimal availQty = Math.Round(((char)drSalesInv["QtyUnit"] == '1' ? qty + freeqty : qty2 + freeqty2), 4, MidpointRounding.AwayFromZero);
            decimal billTotQty = Math.Round(qty + freeqty, 4, MidpointRounding.AwayFromZero);

            decimal billGrossAmt = (decimal)drSalesInv["GrossAmt"];

            // The line's whole lot discount is kept so that each row carved from this line gets a
            // share in proportion to its TotalQty.
            decimal billLotDisc = (decimal)drSalesInv["LotDisc"];
            decimal exciserate = BrironexConvert.ToDecimal(drSalesInv["ExciseRate"]);
            char excisetype = (char)drSalesInv["ExciseType"];
            long taxid = (long)drSalesInv["FKTaxID"];
            // IsSalesTaxSame and poppup turn false when the row's current lot has a different sale
            // tax or excise rate. They then stop SetTaxID and the excise-rate copy for every row
            // filled from lots.
            bool IsSalesTaxSame = true;
            decimal fproductstock = 0;
            drDetail drNewRow;
            bool poppup = true;
            // lBarcode keeps the barcode as entered, because filling the original row from a lot
            // overwrites its Barcode column before later lots are tested.
            long lBarcode = (long)drSalesInv["Barcode"];
            long lSrNo;

            // StockQty is the unit-1 stock of the lots eligible for this row and TotStockQtyForSKU
            // is the unit-2 stock of the same lots. InitStockQty keeps StockQty from before the
            // loop for messages, and productStock feeds OrderBookQty.
            decimal StockQty = 0;
            decimal TotStockQtyForSKU = 0;
            decimal InitStockQty = 0;
            decimal productStock = 0;

            // totQty and totfreeQty start from the row's entered Qty and FreeQty and drop by what
            // each filled row receives. With negative stock allowed, the remainder is added back
            // to the original row at the end.
            decimal totQty = (decimal)drSalesInv["Qty"];
            decimal totfreeQty = (decimal)drSalesInv["FreeQty"];
            decimal pQty = 0.0001M;
            decimal pStockQty = 0;
            decimal pQty2 = 0.0001M;
            decimal pStockQty2 = 0;
            decimal TotStockQtyForProd = 0;
            DataRow[] drfindProduct;
            DataRow[] drfind = null;

            // pQty is the row's whole TotalQty; the 0.0001 initial values are always replaced
            // here.
            pQty = (decimal)drSalesInv["TotalQty"];
            pQty2 = (decimal)drSalesInv["TotalQtyUnit2"];
            // pStockQty is the quantity the saved row already holds on this same lot. It is zero
            // in draft mode or when the lot changed, and otherwise equals pTotalQty. Only pQty -
            // pStockQty needs new stock. For example, saved 8 on lot 12 and now 10 on lot 12 needs
            // 2 more. At 8 or less nothing is allocated and true is returned.
            if ((bool)dsInvoice.Transaction[0]["DraftMode"])
            {
                pStockQty = 0;
            }
            else if ((long)drSalesInv["pFKLotID"] == (long)drSalesInv["FKLotID"])
            {
                pStockQty = (decimal)drSalesInv["pTotalQty"];
                pStockQty2 = (decimal)drSalesInv["pTotalQtyUnit2"];
            }
            if (pQty - pStockQty > 0.0000M)
            {
                // Only the first Tables[1] match for product and location is read; with no match
                // the location stock stays 0.
                drfindProduct = dsLots.Tables[1].Select("FKProdID=" + drSalesInv["FKProdID"] + " And FKLocationID=" + drSalesInv["FKLocationID"]);

                if (drfindProduct.Length > 0)
                {
                    TotStockQtyForProd = Math.Round((decimal)drfindProduct[0]["ProdStock"], 4, MidpointRounding.AwayFromZero);
                }
                productStock = TotStockQtyForProd;
                // With no stock at the location and the already-purchased message enabled, the row
                // is set aside as ModeForm 2 and its whole TotalQty becomes OrderBookQty.
                if (TotStockQtyForProd == 0 && objSystemDef.ShowMsgForAlreadyPurchased)
                {

                    drSalesInv["ModeForm"] = 2;
                    drSalesInv["OrderBookQty"] = drSalesInv["TotalQty"];


                    // ModeForm was set to 2 just above. In draft mode the row's Qty, FreeQty,
                    // their units and its lot are therefore taken back from the p-columns;
                    // otherwise ModeForm stays 2. Either way false is returned.
                    if ((int)drSalesInv["ModeForm"] == 0)
                    {
                        drSalesInv["ModeForm"] = 2;
                    }
                    else if (dsInvoice.Transaction[0].DraftMode)
                    {
                        // For Restoring Original Orders
                        drSalesInv["Qty"] = drSalesInv["pQty"];
                        drSalesInv["QtyUnit"] = drSalesInv["pQtyUnit"];
                        drSalesInv["FreeQty"] = drSalesInv["pFreeQty"];
                        drSalesInv["FreeQtyUnit"] = drSalesInv["pFreeQtyUnit"];
                        drSalesInv["FKLotID"] = drSalesInv["pFKLotID"];

                    }
                    else
                    {
                        drSalesInv["ModeForm"] = 2;
                    }

                    return false;

                }

                // Allocation goes ahead when there is stock at the location, for a ModeForm 1 row,
                // or when negative stock is allowed. Otherwise drfind stays null and the shortfall
                // branch at the end handles the row.
                if (TotStockQtyForProd > 0 || (int)drSalesInv["ModeForm"] == 1 || objSystemDef.NegStock)
                {
                    // cond1 holds an extra FKLotID Not In filter. It stays empty unless the
                    // non-issue path finds the current lot too small.
                    string strIgnoreLots = "";
                    string cond1 = "";
                    if (!IsIssueAvailable)
                    {
                        // The row's own lot is looked up first, at its location and with stock
                        // left. IsNull maps a null lot id to 0, so a row whose FKLotID is 0 can
                        // match lot rows without a lot id.
                        drfind = dsLots.Tables[0].Select("CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + " And IsNull(FKLotID,0) = " + (long)drSalesInv["FKLotID"] + " And FKLocationID=" + (long)drSalesInv["FKLocationID"]);
                        if (drfind != null && drfind.Length > 0 && (decimal)drfind[0]["CurStock"] > 0)
                        {
                            DataRow dr = drfind[0];
                            // currentStockQty is this lot's stock in the row's unit; it is taken
                            // off availQty once the row has been trimmed to the lot.
                            decimal currentStockQty = (char)drSalesInv["QtyUnit"] == '1' ? (decimal)dr["CurStock"] : (decimal)dr["CurStockUnit2"];
                            // Excise types I, R and A are compared with the lot's ExciseRate, and
                            // P, %, M and B with its SaleExciseRate. Any other type leaves poppup
                            // unchanged.
                            if (excisetype == 'I' || excisetype == 'R' || excisetype == 'A')
                            {
                                if (exciserate != BrironexConvert.ToDecimal(dr["ExciseRate"]))
                                    poppup = false;
                            }
                            else
                                if (excisetype == 'P' || excisetype == '%' || excisetype == 'M' || excisetype == 'B')
                            {
                                if (exciserate != (decimal)dr["SaleExciseRate"])
                                    poppup = false;
                            }
                            // A lot with a different sale tax turns off SetTaxID for the rows
                            // filled below.
                            if (taxid != (long)dr["FKSaleTaxID"])
                                IsSalesTaxSame = false;

                            // When the current lot alone covers the whole TotalQty, availQty
                            // becomes 0, so no other lots are searched; the stock is still
                            // deducted further down.
                            if ((decimal)dr["CurStock"] >= pQty)
                            {
                                availQty = 0;

                            }
                            else
                            {
                                // To merge same sku with diff lot with diff rate
                                drDetail[] drOtherProds = dtDetail.GetSelectedRows("ModeForm<>2 And FKProdID = " + (long)drSalesInv["FKProdID"] + " And IsNull(FKLotID,0) <> " + (long)drSalesInv["FKLotID"] + " And FKLocationID=" + (long)drSalesInv["FKLocationID"]);
                                // Other live rows of the same product and location that sit on
                                // different lots are checked. A lot with no stock row where
                                // CurStock > 0 and CurStock > IssueQty goes on the ignore list, so
                                // it is not offered again. Each id is padded to 15 characters and
                                // followed by a comma, and the last comma is cut off next.
                                foreach (drDetail dr1 in drOtherProds)
                                {
                                    if (dr1.FKLotID != 0)
                                    {
                                        DataRow[] drfind1 = dsLots.Tables[0].Select("CurStock > 0 And CurStock>IssueQty And FKProdID = " + (long)dr1["FKProdID"] + " And FKLotID=" + (long)dr1["FKLotID"] + " And FKLocationID=" + (long)dr1["FKLocationID"]);
                                        if (drfind1.Length == 0)
                                        {
                                            strIgnoreLots = strIgnoreLots + dr1.FKLotID.ToString().PadRight(15, ' ') + ",";
                                        }
                                    }
                                }

                                if (strIgnoreLots.Length > 0)
                                {
                                    strIgnoreLots = strIgnoreLots.Substring(0, strIgnoreLots.Length - 1);
                                }

                                if (strIgnoreLots != "")
                                    cond1 = "And FKLotID Not In (" + strIgnoreLots + ")";

                                // Candidate stock is every lot of the product with stock, outside
                                // the ignore list. It is limited to the row's barcode unless
                                // auto-issue is on or the barcode is 0.
                                DataRow[] drLotStock = dsLots.Tables[0].Select("CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1 + (objSystemDef.AutoIssueAvaliableStk || ((long)drSalesInv["Barcode"] == 0) ? "" : " And Barcode=" + (long)drSalesInv["Barcode"]));
                                StockQty = Math.Round(BrironexConvert.ToDecimal(dsLots.Tables[0].Compute("Sum(CurStock)", "CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1 + (objSystemDef.AutoIssueAvaliableStk || ((long)drSalesInv["Barcode"] == 0) ? "" : " And Barcode=" + (long)drSalesInv["Barcode"]))), 4, MidpointRounding.AwayFromZero);

                                // When different rates may not share one SKU, lots whose computed
                                // rate or unit conversion differs from the row's are taken out of
                                // StockQty. The lot loop later skips them under the same rule. The
                                // DetailIn table, auto-issue, barcode 0 and SINV documents of
                                // DocType 'T' are exempt.
                                if (dtDetail.TableName != "DetailIn" && !objSystemDef.AllowDiffRateSameSKU && !objSystemDef.AutoIssueAvaliableStk && (long)drSalesInv["Barcode"] > 0 && !(TranAlias == "SINV" && dsInvoice.Transaction[0].DocType == 'T'))
                                {
                                    foreach (DataRow dr1 in drLotStock)
                                    {
                                        decimal BillRate = blGetRate(drSalesInv);
                                        decimal LotRate = blGetRate(dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].EntryDate, (long)drSalesInv["FKProdID"], dr1["Batch"].ToString(), dr1["Color"].ToString(), (decimal)dr1["MRP"],
                                            (long)drSalesInv["ReturnTypeID"], (char)drSalesInv["RateUnit"], (string)dsInvoice.Transaction[0]["BillingRate"], drSalesInv.FKLinkedProdID,
                                            (decimal)dr1["SaleRate"], (decimal)dr1["PurchaseRate"], (decimal)dr1["DistributionRate"], (decimal)dr1["TradeRate"], (decimal)dr1["CostRate"],
                                            (decimal)drSalesInv["ProdMRP"], (decimal)drSalesInv["ProdSaleRate"], (decimal)drSalesInv["ProdPurchaseRate"], (decimal)drSalesInv["ProdDistributionRate"], (decimal)drSalesInv["ProdTradeRate"], (decimal)drSalesInv["ProdCostRate"],
                                            dsInvoice.Transaction[0].FKReferByID1);

                                        if (LotRate != BillRate || (decimal)dr1["ProdConv1"] != (decimal)drSalesInv["ProdConv1"])
                                        {
                                            StockQty -= (decimal)dr1["CurStock"];
                                        }
                                    }
                                }

                                // Without negative stock the row fails here, and OrderBookQty is
                                // the part eligible lots cannot cover; for example, TotalQty 10
                                // against StockQty 6 orders 4.
                                if (StockQty < billTotQty && !objSystemDef.NegStock)
                                {

                                    drSalesInv["OrderBookQty"] = (decimal)drSalesInv["TotalQty"] - StockQty;
                                    SetStockMessage(dtDetail, StockQty, TotStockQtyForProd, drSalesInv);
                                    return false;
                                }
                                // When the requested unit-2 quantity reaches this lot's unit-2
                                // stock, the row is cut down to the lot's stock, and the rest is
                                // placed on other lots below.
                                if ((decimal)dr["CurStockUnit2"] <= (qty2 + freeqty2))
                                {
                                    // Free quantity keeps its share of the lot: free = floor(stock
                                    // - qty / (qty + freeqty) * stock), and paid = stock - free.
                                    // For example, qty 10, free 2 and lot stock 6 give 6 - 5 = 1
                                    // free and 5 paid.
                                    if (freeqty > 0)
                                    {
                                        decimal stckfreeqty = 0;
                                        if ((char)drSalesInv["QtyUnit"] == '2')
                                        {
                                            stckfreeqty = Math.Floor(Math.Round((decimal)dr["CurStockUnit2"] - ((qty2 / (qty2 + freeqty2)) * (decimal)dr["CurStockUnit2"]), 4, MidpointRounding.AwayFromZero));
                                        }
                                        else
                                        {
                                            stckfreeqty = Math.Floor(Math.Round((decimal)dr["CurStock"] - (qty / (qty + freeqty)) * (decimal)dr["CurStock"], 4, MidpointRounding.AwayFromZero));
                                        }
                                        drSalesInv["FreeQty"] = stckfreeqty;
                                        drSalesInv["Qty"] = ((char)drSalesInv["QtyUnit"] == '2' ? (decimal)dr["CurStockUnit2"] : (decimal)dr["CurStock"]) - stckfreeqty;
                                    }
                                    else
                                    {
                                        drSalesInv["Qty"] = ((char)drSalesInv["QtyUnit"] == '2' ? (decimal)dr["CurStockUnit2"] : (decimal)dr["CurStock"]);
                                    }
                                    // totQty and totfreeQty drop by what this row now holds, for
                                    // the negative-stock top-up at the end.
                                    totQty = totQty - BrironexConvert.ToDecimal(drSalesInv["Qty"]);
                                    totfreeQty = totfreeQty - BrironexConvert.ToDecimal(drSalesInv["FreeQty"]);
                                }
                                // The row is recalculated before its TotQty and TotalQty columns
                                // are read below.
                                blCalculateExpression(drSalesInv, TranType);
                                if (dtDetail.TableName != "DetailIn")
                                {
                                    // A row whose TotalQty no longer equals the billed total gets
                                    // LotDisc scaled by TotalQty / billTotQty, rounded by
                                    // AmountRoundOfFactor, and is then recalculated again. For
                                    // example, LotDisc 24 on 12 units with 6 kept gives 12.
                                    if (billTotQty != (decimal)drSalesInv["TotalQty"] && billLotDisc > 0)
                                    {
                                        drSalesInv["LotDisc"] = BrironexConvert.Round((decimal)drSalesInv["TotalQty"] / billTotQty * billLotDisc, objSystemDef.AmountRoundOfFactor);
                                        blCalculateExpression(drSalesInv, TranType);
                                    }
                                }
                                // After this, qty, qty2, freeqty and freeqty2 hold only what still
                                // needs another lot.
                                qty = qty - (decimal)drSalesInv["TotQty"];
                                qty2 = qty2 - (decimal)drSalesInv["TotQtyUnit2"];
                                freeqty = freeqty - (decimal)drSalesInv["TotFreeQty"];
                                freeqty2 = freeqty2 - (decimal)drSalesInv["TotFreeQtyUnit2"];

                                // A Scheme without '+' is replaced by the row's new FreeQty; an
                                // empty Scheme or one with '+' is left as it is.
                                if ((string)drSalesInv["Scheme"] != "" && !((string)drSalesInv["Scheme"]).Contains("+"))
                                    drSalesInv["Scheme"] = drSalesInv["FreeQty"];
                                availQty = availQty - currentStockQty;
                            }
                            // The row's TotalQty is taken out of the lot so that later lookups and
                            // calls see the reduced stock. IssueQty is cut only on the row's own
                            // lot.
                            dr["CurStock"] = (decimal)dr["CurStock"] - ((decimal)drSalesInv["TotalQty"]);
                            dr["CurStockUnit2"] = (decimal)dr["CurStockUnit2"] - (decimal)drSalesInv["TotalQtyUnit2"];
                            if ((long)dr["FKLotID"] == (long)drSalesInv["FKLotID"])
                                dr["IssueQty"] = (decimal)dr["IssueQty"] - (decimal)drSalesInv["TotalQty"];
                            // fproductstock totals the unit-1 quantity placed on lots during this
                            // call; at the end it is compared with pQty to detect a shortfall.
                            fproductstock += (decimal)drSalesInv["TotalQty"];

                        }
                        else
                            if (((int)drSalesInv["ModeForm"] == 0 || dsInvoice.Transaction[0].pDraftMode) && (long)drSalesInv["FKLotID"] > 0) // in else because for a new row of a normal invoice FKLotID is 0
                        {
                            // This block for avoiding to merge with orders - for MergeOnBarcode and NegStock Functionality

                            DataRow[] drMatch = drSalesInv.Table.Select("FKProdID = " + drSalesInv["FKProdID"] + " And IsNull(FKLotID,0) = " + drSalesInv["FKLotID"] + " And FKLocationID = " + drSalesInv["FKLocationID"] + " And SrNo <> " + drSalesInv["SrNo"] + " And ModeForm<>2");
                            // The row's own lot has no stock left. This applies to a ModeForm 0 or
                            // former draft row that already names a lot. If another live row holds
                            // the same product, lot and location, or auto-issue is on, this row's
                            // Qty and FreeQty are zeroed. The row becomes ModeForm 2 only when
                            // MergeOnBarcode is on and negative stock is off.
                            if (drMatch.Length > 0 || (objSystemDef.AutoIssueAvaliableStk))
                            {
                                drSalesInv["Qty"] = 0;
                                drSalesInv["FreeQty"] = 0;

                                if (objSystemDef.NegStock || !objSystemDef.MergeOnBarcode)
                                { }
                                else
                                    drSalesInv["ModeForm"] = 2;

                                blCalculateExpression(drSalesInv, TranType);
                            }

                        }

                        // drfind and both stock sums are reset so the candidate search below
                        // starts fresh.
                        drfind = null;

                        StockQty = 0;
                        TotStockQtyForSKU = 0;

                        // With quantity still unplaced, candidate lots are selected in SrNo then
                        // RowNo order, which is the order they are used in, and their unit-1 and
                        // unit-2 stock is summed. Otherwise the current lot sufficed and true is
                        // returned.
                        if (availQty > 0)
                        {
                            drfind = dsLots.Tables[0].Select("CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1 + (objSystemDef.AutoIssueAvaliableStk || ((long)drSalesInv["Barcode"] == 0) ? "" : " And Barcode=" + (long)drSalesInv["Barcode"]), "SrNo,RowNo");
                            StockQty = Math.Round(BrironexConvert.ToDecimal(dsLots.Tables[0].Compute("Sum(CurStock)", "CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1 + (objSystemDef.AutoIssueAvaliableStk || ((long)drSalesInv["Barcode"] == 0) ? "" : " And Barcode=" + (long)drSalesInv["Barcode"]))), 4, MidpointRounding.AwayFromZero);
                            TotStockQtyForSKU = BrironexConvert.ToDecimal(dsLots.Tables[0].Compute("Sum(CurStockUnit2)", "CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1 + (objSystemDef.AutoIssueAvaliableStk || ((long)drSalesInv["Barcode"] == 0) ? "" : " And Barcode=" + (long)drSalesInv["Barcode"])));

                            // The same rate and conversion rule as above applies here, removing
                            // both the unit-1 and the unit-2 stock of lots that do not match.
                            if (dtDetail.TableName != "DetailIn" && !objSystemDef.AllowDiffRateSameSKU && !objSystemDef.AutoIssueAvaliableStk && (long)drSalesInv["Barcode"] > 0 && !(TranAlias == "SINV" && dsInvoice.Transaction[0].DocType == 'T'))
                            {
                                foreach (DataRow dr1 in drfind)
                                {
                                    decimal BillRate = blGetRate(drSalesInv);
                                    decimal LotRate = blGetRate(dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].EntryDate, (long)drSalesInv["FKProdID"], dr1["Batch"].ToString(), dr1["Color"].ToString(), (decimal)dr1["MRP"],
                                        (long)drSalesInv["ReturnTypeID"], (char)drSalesInv["RateUnit"], (string)dsInvoice.Transaction[0]["BillingRate"], drSalesInv.FKLinkedProdID,
                                        (decimal)dr1["SaleRate"], (decimal)dr1["PurchaseRate"], (decimal)dr1["DistributionRate"], (decimal)dr1["TradeRate"], (decimal)dr1["CostRate"],
                                        (decimal)drSalesInv["ProdMRP"], (decimal)drSalesInv["ProdSaleRate"], (decimal)drSalesInv["ProdPurchaseRate"], (decimal)drSalesInv["ProdDistributionRate"], (decimal)drSalesInv["ProdTradeRate"], (decimal)drSalesInv["ProdCostRate"],
                                        dsInvoice.Transaction[0].FKReferByID1);

                                    if (LotRate != BillRate || (decimal)dr1["ProdConv1"] != (decimal)drSalesInv["ProdConv1"])
                                    {
                                        StockQty -= (decimal)dr1["CurStock"];
                                        TotStockQtyForSKU -= (decimal)dr1["CurStockUnit2"];
                                    }
                                }
                            }
                        }
                        else
                        {
                            return retVal;
                        }
                    }
                    else
                    {
                        // In issue mode the row's current lot is served first in the same way. The
                        // difference is that a lot holding more than the requested unit-2 quantity
                        // takes all remaining paid and free quantity in their own units.
                        bool IsLotFound = false;
                        drfind = dsLots.Tables[0].Select("CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + " And IsNull(FKLotID,0) = " + (long)drSalesInv["FKLotID"] + " And FKLocationID=" + (long)drSalesInv["FKLocationID"]);
                        if (drfind != null && drfind.Length > 0)
                        {
                            DataRow drLot = drfind[0];
                            decimal lotStockQty = (char)drSalesInv["QtyUnit"] == '1' ? (decimal)drLot["CurStock"] : (decimal)drLot["CurStockUnit2"];
                            IsLotFound = true;
                            if (excisetype == 'I' || excisetype == 'R' || excisetype == 'A')
                            {
                                if (exciserate != (decimal)drLot["ExciseRate"])
                                    poppup = false;
                            }
                            else
                                if (excisetype == 'P' || excisetype == '%' || excisetype == 'M' || excisetype == 'B')
                            {
                                if (exciserate != (decimal)drLot["SaleExciseRate"])
                                    poppup = false;
                            }
                            if (taxid != (long)drLot["FKSaleTaxID"])
                                IsSalesTaxSame = false;

                            // For example, with 8 requested in unit 2, no free quantity and the
                            // lot holding 5, the row is cut to 5; with the lot holding 12, the row
                            // keeps its 8.
                            if ((decimal)drLot["CurStockUnit2"] <= (qty2 + freeqty2))
                            {
                                if (freeqty > 0)
                                {
                                    decimal stckfreeqty = 0;
                                    if ((char)drSalesInv["QtyUnit"] == '2')
                                    {
                                        stckfreeqty = Math.Floor(Math.Round((decimal)drLot["CurStockUnit2"] - ((qty2 / (qty2 + freeqty2)) * (decimal)drLot["CurStockUnit2"]), 4, MidpointRounding.AwayFromZero));
                                    }
                                    else
                                    {
                                        stckfreeqty = Math.Floor(Math.Round((decimal)drLot["CurStock"] - ((qty / (qty + freeqty)) * (decimal)drLot["CurStock"]), 4, MidpointRounding.AwayFromZero));
                                    }
                                    drSalesInv["FreeQty"] = stckfreeqty;
                                    drSalesInv["Qty"] = ((char)drSalesInv["QtyUnit"] == '2' ? (decimal)drLot["CurStockUnit2"] : (decimal)drLot["CurStock"]) - stckfreeqty;
                                }
                                else
                                {
                                    drSalesInv["Qty"] = ((char)drSalesInv["QtyUnit"] == '2' ? (decimal)drLot["CurStockUnit2"] : (decimal)drLot["CurStock"]);
                                }
                            }
                            else
                            {
                                drSalesInv["Qty"] = ((char)drSalesInv["QtyUnit"] == '2' ? qty2 : qty);
                                drSalesInv["FreeQty"] = ((char)drSalesInv["FreeQtyUnit"] == '2' ? freeqty2 : freeqty);
                            }
                            blCalculateExpression(drSalesInv, TranType);
                            if (dtDetail.TableName != "DetailIn")
                            {
                                if (billTotQty != (decimal)drSalesInv["TotalQty"] && billLotDisc > 0)
                                {
                                    drSalesInv["LotDisc"] = BrironexConvert.Round((decimal)drSalesInv["TotalQty"] / billTotQty * billLotDisc, objSystemDef.AmountRoundOfFactor);
                                    blCalculateExpression(drSalesInv, TranType);
                                }
                            }
                            qty = qty - (decimal)drSalesInv["TotQty"];
                            qty2 = qty2 - (decimal)drSalesInv["TotQtyUnit2"];
                            freeqty = freeqty - (decimal)drSalesInv["TotFreeQty"];
                            freeqty2 = freeqty2 - (decimal)drSalesInv["TotFreeQtyUnit2"];

                            if ((string)drSalesInv["Scheme"] != "" && !((string)drSalesInv["Scheme"]).Contains("+"))
                                drSalesInv["Scheme"] = drSalesInv["FreeQty"];
                            // lotStockQty is subtracted even when the lot held more than needed,
                            // so availQty drops to zero or below and the search below is skipped.
                            // For example, availQty 4 against lot stock 10 leaves -6, and true is
                            // returned.
                            availQty = availQty - lotStockQty;

                            // The placed TotalQty comes off the lot at once, so the candidate
                            // query below sees what is left.
                            drLot["CurStock"] = (decimal)drLot["CurStock"] - ((decimal)drSalesInv["TotalQty"]);
                            drLot["CurStockUnit2"] = (decimal)drLot["CurStockUnit2"] - (decimal)drSalesInv["TotalQtyUnit2"];
                            if ((long)drLot["FKLotID"] == (long)drSalesInv["FKLotID"])
                                drLot["IssueQty"] = (decimal)drLot["IssueQty"] - (decimal)drSalesInv["TotalQty"];
                            fproductstock += (decimal)drSalesInv["TotalQty"];
                        }

                        // Further lots must be the row's current lot or lots whose CurStock
                        // exceeds their own pQty column. They are limited to the row's barcode
                        // unless auto-issue is on; cond1 is always empty on this path.
                        if (availQty > 0)
                        {
                            drfind = dsLots.Tables[0].Select("CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1 + " And (FKLotID=" + (long)drSalesInv["FKLotID"] + " Or CurStock>pQty)" + (objSystemDef.AutoIssueAvaliableStk ? "" : " And Barcode=" + (long)drSalesInv["Barcode"]), "SrNo,RowNo");
                            // A row without a lot that finds nothing falls back to any stocked lot
                            // of the product at its location, with no barcode limit. The sums here
                            // use only the product filter and cond1.
                            if ((drfind == null || drfind.Length == 0) && (long)drSalesInv["FKLotID"] == 0)
                            {
                                drfind = dsLots.Tables[0].Select("CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1 + " And FKLocationID=" + (long)drSalesInv["FKLocationID"], "SrNo,RowNo");
                                StockQty = Math.Round(BrironexConvert.ToDecimal(dsLots.Tables[0].Compute("Sum(CurStock)", "CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1)), 4, MidpointRounding.AwayFromZero);
                                TotStockQtyForSKU = BrironexConvert.ToDecimal(dsLots.Tables[0].Compute("Sum(CurStockUnit2)", "CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1));
                            }
                            else
                            {
                                StockQty = Math.Round(BrironexConvert.ToDecimal(dsLots.Tables[0].Compute("Sum(CurStock)", "CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1 + " And (FKLotID=" + (long)drSalesInv["FKLotID"] + " Or CurStock>pQty)" + (objSystemDef.AutoIssueAvaliableStk ? "" : " And Barcode=" + (long)drSalesInv["Barcode"]))), 4, MidpointRounding.AwayFromZero);
                                TotStockQtyForSKU = BrironexConvert.ToDecimal(dsLots.Tables[0].Compute("Sum(CurStockUnit2)", "CurStock>0 And FKProdID = " + (long)drSalesInv["FKProdID"] + cond1 + " And (FKLotID=" + (long)drSalesInv["FKLotID"] + " Or CurStock>pQty)" + (objSystemDef.AutoIssueAvaliableStk ? "" : " And Barcode=" + (long)drSalesInv["Barcode"])));
                            }
                            // If the current lot was served and no further lot matches, the row
                            // keeps what it got and true is returned.
                            if (drfind != null && drfind.Length == 0 && IsLotFound)
                                return retVal;
                        }
                        else
                        {
                            return retVal;
                        }
                    }
                }
            }

            // The lot loop runs only with candidate lots and positive eligible stock; otherwise
            // the shortfall branch below decides the result.
            if (drfind != null && drfind.Length > 0 && StockQty > 0.0000M)
            {

                // productStock adds back what the saved row already holds on its lot, so
                // OrderBookQty later counts only what that holding plus location stock cannot
                // cover.
                productStock = TotStockQtyForProd + pStockQty;
                InitStockQty = StockQty;
                int qCount = 0;

                int times = 1;  // To avoid multiple copies on printing when lots get split
                // times 0 makes the first lot go into the original row rather than a copy; this
                // happens when nothing has been placed yet and the row is not set aside. After the
                // first filled lot, times is at least 1, so each further lot goes to a new row.
                if (fproductstock == 0 && (int)drSalesInv["ModeForm"] != 2)
                {
                    times = 0;
                }
                bool sameRate = true;
                bool batSame = false;
                bool colSame = false;
                decimal sRate = 0;
                // sRate is the rate blGetRate now gives for the row; DetailIn rows keep 0.
                if (dtDetail.TableName != "DetailIn")
                {
                    sRate = blGetRate(drSalesInv);
                }
                // If different rates may not share an SKU and the row's stored Rate differs from
                // the computed one, sameRate turns false. Every filled row then keeps the stored
                // rate and rate unit.
                if (!objSystemDef.AllowDiffRateSameSKU && sRate != (decimal)drSalesInv["Rate"])
                {
                    sameRate = false;
                }
                // A print batch or colour that equals the row's own value is cleared on the filled
                // row, so it is taken from the lot below.
                if (BrironexConvert.ToString(drSalesInv["BatchToPrint"]) == BrironexConvert.ToString(drSalesInv["Batch"]))
                    batSame = true;
                if (BrironexConvert.ToString(drSalesInv["ColorToPrint"]) == BrironexConvert.ToString(drSalesInv["Color"]))
                    colSame = true;
                // locstock is the eligible stock in the row's unit. Each lot used up is taken off
                // it, and the non-issue check compares it with what remains to be placed.
                decimal locstock = Math.Round(((char)drSalesInv["QtyUnit"] == '1' ? StockQty : TotStockQtyForSKU), 4, MidpointRounding.AwayFromZero);
                foreach (DataRow dr in drfind)
                {
                    if (IsIssueAvailable && !((long)drSalesInv["pFKLotID"] == (long)dr["FKLotID"]))
                    {
                        // In issue mode, each lot other than the row's previous one has its pQty
                        // taken out of CurStock while it is considered. Unit 2 is recomputed as
                        // CurStock * ProdConv1 rounded to whole units; for example, 10 - 3 = 7
                        // with ProdConv1 0.5 gives 3.5, which rounds to 4.
                        dr["CurStock"] = (decimal)dr["CurStock"] - (decimal)dr["pQty"];
                        dr["CurStockUnit2"] = Math.Round((decimal)dr["CurStock"] * (decimal)dr["ProdConv1"], 0, MidpointRounding.AwayFromZero);
                    }

                    bool Addrow = false;
                    decimal lotstock = (char)drSalesInv["QtyUnit"] == '1' ? (decimal)dr["CurStock"] : (decimal)dr["CurStockUnit2"];
                    // tmpbilltotqty, tmpqty and tmpqty2 record the amounts still unplaced before
                    // this lot; below they decide whether the lot is only partly used and how much
                    // is deducted from it.
                    decimal tmpbilltotqty = availQty;
                    decimal tmpqty = qty + freeqty;
                    decimal tmpqty2 = qty2 + freeqty2;
                    decimal tmpStockRate = 0;
                    // A lot with no more than 0.0001 in CurStock is passed over, apart from the
                    // issue-mode restore after this block.
                    if ((decimal)dr["CurStock"] > 0.0001M)
                    {
                        if (dtDetail.TableName != "DetailIn")
                        {
                            // tmpStockRate is the rate for this lot's batch, colour, MRP and lot
                            // rates. With different rates allowed, a lot that yields 0 makes the
                            // filled rows keep the stored rate.
                            tmpStockRate = blGetRate(dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].EntryDate, (long)drSalesInv["FKProdID"], dr["Batch"].ToString(), dr["Color"].ToString(), (decimal)dr["MRP"],
                                                    (long)drSalesInv["ReturnTypeID"], (char)drSalesInv["RateUnit"], (string)dsInvoice.Transaction[0]["BillingRate"], drSalesInv.FKLinkedProdID,
                                                    (decimal)dr["SaleRate"], (decimal)dr["PurchaseRate"], (decimal)dr["DistributionRate"], (decimal)dr["TradeRate"], (decimal)dr["CostRate"],
                                                    (decimal)drSalesInv["ProdMRP"], (decimal)drSalesInv["ProdSaleRate"], (decimal)drSalesInv["ProdPurchaseRate"], (decimal)drSalesInv["ProdDistributionRate"], (decimal)drSalesInv["ProdTradeRate"], (decimal)drSalesInv["ProdCostRate"],
                                                    dsInvoice.Transaction[0].FKReferByID1);
                            if (objSystemDef.AllowDiffRateSameSKU && tmpStockRate == 0.0000M)
                            {
                                sameRate = false;
                            }
                        }

                        // A lot whose rate or conversion differs from the row's is skipped here,
                        // under the same rule that excluded its stock from StockQty.
                        if (!objSystemDef.AllowDiffRateSameSKU && (  (tmpStockRate != sRate || (decimal)dr["ProdConv1"] != (decimal)drSalesInv["ProdConv1"]) && !objSystemDef.AutoIssueAvaliableStk && lBarcode != 0)
                            && !(TranAlias == "SINV" && dsInvoice.Transaction[0].DocType == 'T'))
                        {
                        }
                        else
                        {

                            // In non-issue mode without negative stock, eligible stock below the
                            // unplaced amount stops the loop with a stock message and false.
                            if (!IsIssueAvailable && locstock < tmpbilltotqty && !objSystemDef.NegStock)
                            {

                                SetStockMessage(dtDetail, InitStockQty, TotStockQtyForProd, drSalesInv);
                                retVal = false;
                                break;
                            }

                            // A row with no lot yet is filled in place. Its FKLotID is set to this
                            // lot below, so any following lot goes through the copy branch.
                            if ((long)drSalesInv["FKLotID"] == 0)
                            {
                                drNewRow = drSalesInv;
                                // IsAlreadyPurchased is cleared when new SKUs are allowed and the
                                // row is being filled from stock in non-issue mode.
                                if (objSystemDef.AllowNewSKU && !IsIssueAvailable && BrironexConvert.ToBoolean(drNewRow["IsAlreadyPurchased"]))
                                {
                                    drNewRow["IsAlreadyPurchased"] = false;
                                }
                                if (batSame)
                                    drNewRow["BatchToPrint"] = "";
                                if (colSame)
                                    drNewRow["ColorToPrint"] = "";
                            }
                            else
                            {
                                if (times > 0)
                                {
                                    // The new detail row is a copy of the original with its own
                                    // SrNo. Its quantities, order quantity, lot discount and
                                    // previous-state columns are zeroed, so it carries only what
                                    // this lot supplies.
                                    drNewRow = dtDetail.GetNewRow();
                                    lSrNo = (long)drNewRow["SrNo"];
                                    SystemClass.General.CopyItemArray(drSalesInv, drNewRow);
                                    drNewRow["SrNo"] = lSrNo;
                                    drNewRow["ModeForm"] = 0;
                                    drNewRow["OrderBookQty"] = 0;
                                    drNewRow["LotDisc"] = 0;
                                    drNewRow["Qty"] = 0;
                                    drNewRow["FreeQty"] = 0;
                                    drNewRow["pTotalQty"] = 0;
                                    if (batSame)
                                        drNewRow["BatchToPrint"] = "";
                                    if (colSame)
                                        drNewRow["ColorToPrint"] = "";
                                    drNewRow["pQty"] = 0;
                                    drNewRow["pFreeQty"] = 0;
                                    drNewRow["pFKLotID"] = 0;
                                    drNewRow["PrevModeForm"] = 0;
                                    dtDetail.AddRow(drNewRow);

                                    Addrow = true;

                                    // The first attribute link of the original row, matched on
                                    // SrNo, ID and series, is copied to the new SrNo, and
                                    // AcceptChanges then marks every link row as unchanged.
                                    if (dsInvoice.InvProdAttrLnk.Rows.Count > 0)
                                    {
                                        DataRow[] mDRL = dsInvoice.InvProdAttrLnk.Select("SrNo=" + BrironexConvert.ToInt64(drSalesInv["SrNo"]) + " And FKID=" + BrironexConvert.ToInt64(drSalesInv["ID"]) + " And FKSeriesID=" + BrironexConvert.ToInt64(drSalesInv["FKSeriesID"]));
                                        if (mDRL.Length > 0)
                                        {
                                            drInvProdAttrLnk drProdLink = (drInvProdAttrLnk)dsInvoice.InvProdAttrLnk.NewRow();
                                            drProdLink["FKID"] = mDRL[0]["FKID"];
                                            drProdLink["FKSeriesID"] = mDRL[0]["FKSeriesID"];
                                            drProdLink["FKInvAttrID"] = mDRL[0]["FKInvAttrID"];
                                            drProdLink["SrNo"] = lSrNo;
                                            drProdLink["InvAttrName"] = mDRL[0]["InvAttrName"];
                                            dsInvoice.InvProdAttrLnk.Rows.Add(drProdLink);
                                            dsInvoice.InvProdAttrLnk.AcceptChanges();
                                        }
                                    }


                                }
                                else
                                {
                                    // With times 0, the original row takes the first lot even
                                    // though it already names a lot.
                                    drNewRow = drSalesInv;
                                }
                            }

                            // The row takes the lot's id, barcode, alias and expiry.
                            drNewRow["FKLotID"] = dr["FKLotID"];
                            drNewRow["Barcode"] = dr["Barcode"];
                            drNewRow["LotAlias"] = dr["LotAlias"];
                            drNewRow["ExpiryDate"] = dr["ExpiryDate"];

                            // mrp, srate and srateunit keep the row's values before the lot data
                            // overwrites them; the rate is restored from them further down when
                            // sameRate is false.
                            decimal mrp = (decimal)drNewRow["MRP"];
                            decimal srate = (decimal)drNewRow["Rate"];
                            char srateunit = (char)drNewRow["RateUnit"];

                            // Makes MRP and price diffrence factor constant
                            if (objSystemDef.UseLotWiseRate)
                            {
                                // With lot-wise rates, the printed MRP becomes the lot MRP. When
                                // MRP is editable and the row has an MRP, it is instead scaled by
                                // lot MRP / row MRP, which has to happen before MRP is overwritten
                                // below. For example, row MRP 100, printed 90 and lot MRP 110 give
                                // 99.
                                if (!objSystemDef.EditMRP || (decimal)drNewRow["MRP"] == 0.0000M)
                                    drNewRow["MRPToPrint"] = dr["MRP"];
                                else
                                {
                                    drNewRow["MRPToPrint"] = (decimal)dr["MRP"] / (decimal)drNewRow["MRP"] * (decimal)drNewRow["MRPToPrint"];
                                }
                            }
                            // Print batch and colour come from the lot when they are not editable
                            // or are empty.
                            if (!objSystemDef.EditableBatch || (string)drNewRow["BatchToPrint"] == "") drNewRow["BatchToPrint"] = dr["Batch"];
                            if (!objSystemDef.EditableColour || (string)drNewRow["ColorToPrint"] == "") drNewRow["ColorToPrint"] = dr["Color"];
                            drNewRow["MRP"] = dr["MRP"];
                            drNewRow["Batch"] = dr["Batch"];
                            drNewRow["Color"] = dr["Color"];
                            drNewRow["ProdConv1"] = dr["ProdConv1"];
                            drNewRow["SaleRate"] = dr["SaleRate"];
                            drNewRow["TradeRate"] = dr["TradeRate"];
                            drNewRow["DistributionRate"] = dr["DistributionRate"];
                            drNewRow["CostRate"] = dr["CostRate"];
                            drNewRow["PurchaseRate"] = dr["PurchaseRate"];
                            drNewRow["SuggestedRate"] = dr["SuggestedRate"];
                            drNewRow["MfgDate"] = dr["MfgDate"];
                            drNewRow["FKMfgGroupID"] = dr["FKMfgGroupID"];
                            drNewRow["MfgGroupName"] = dr["Manufacturer"];
                            drNewRow["MfgGroupAlias"] = dr["MfgGroupAlias"];
                            drNewRow["MRPUnit"] = dr["MRPSaleRateUnit"];

                            // SetTaxID runs only for sales, only when the lot's tax matched, and
                            // only when the transaction has no FKTaxID of its own.
                            if (IsSalesTaxSame)
                            {
                                if (TranType == 'S')
                                {
                                    if (dsInvoice.Transaction[0].FKTaxID == 0)
                                    {
                                        SetTaxID(drNewRow, TranType, dsInvoice, TranAlias, dr);


                                    }
                                }
                            }
                            // The lot's excise rate is copied only when the current lot matched
                            // the bill's excise rate and StockFlag is 'O'; the column used follows
                            // the same type groups as above.
                            if (poppup && (char)drNewRow["StockFlag"] == 'O')
                            {
                                if (((char)drNewRow["ExciseType"] == 'I') || ((char)drNewRow["ExciseType"] == 'R') || ((char)drNewRow["ExciseType"] == 'A'))
                                {
                                    drNewRow["ExciseRate"] = dr["ExciseRate"];
                                }
                                else
                                    if (((char)drNewRow["ExciseType"] == 'P') || ((char)drNewRow["ExciseType"] == '%') || ((char)drNewRow["ExciseType"] == 'M') || ((char)drNewRow["ExciseType"] == 'B'))
                                {
                                    drNewRow["ExciseRate"] = dr["SaleExciseRate"];
                                }
                            }

                            // The rate unit follows the lot's sale unit when the data set's
                            // TranType property is 'S', and its purchase unit otherwise.
                            if ((char)dsInvoice.ExtendedProperties["TranType"] == 'S')
                            {
                                drNewRow["RateUnit"] = dr["MRPSaleRateUnit"];
                            }
                            else
                            {
                                drNewRow["RateUnit"] = dr["PurchaseRateUnit"];
                            }
                            if (drNewRow.FKInvoiceID != 0)
                            {
                                // Don't do anything, Rate will come automatically from POS
                            }
                            else
                            {
                                // A row without FKInvoiceID takes the lot's computed rate, which
                                // is 0 for DetailIn rows.
                                drNewRow["Rate"] = tmpStockRate;
                            }

                            // When rows keep the stored rate, its unit is restored, and for sales
                            // MRPUnit follows it. If the lot's MRP is above the row's old MRP, the
                            // rate is scaled by the same ratio; for example, rate 90 at MRP 100 on
                            // a lot of MRP 120 gives 108.
                            if (!sameRate)
                            {
                                drNewRow["RateUnit"] = srateunit;
                                drNewRow["Rate"] = srate;
                                if ((char)dsInvoice.ExtendedProperties["TranType"] == 'S')
                                {
                                    drNewRow["MRPUnit"] = drNewRow["RateUnit"];
                                }
                                if (mrp > 0 && (decimal)drNewRow["MRP"] > 0 && mrp < (decimal)drNewRow["MRP"])
                                {
                                    drNewRow["Rate"] = BrironexConvert.Round((decimal)drNewRow["Rate"] / mrp * (decimal)drNewRow["MRP"], objSystemDef.AmountRoundOfFactor);
                                }
                            }
                            decimal tmpQty5 = 0;
                            decimal tmpFQty5 = 0;
                            // Only a row other than the original adds the lot's quantity to what
                            // it already holds; the original row's Qty and FreeQty are
                            // overwritten.
                            if (drNewRow != drSalesInv)
                            {
                                tmpQty5 = (decimal)drNewRow["Qty"];
                                tmpFQty5 = (decimal)drNewRow["FreeQty"];
                            }

                            // When the lot's stock in the row's unit does not exceed availQty, the
                            // lot is used towards the line. Otherwise it holds more than needed
                            // and takes all the remaining quantity.
                            if (lotstock <= availQty)
                            {
                                if ((decimal)dr["CurStock"] <= (qty + freeqty)) // while merging entire lot
                                {
                                    // The whole lot is split between paid and free with the same
                                    // proportional floor formula as above, computed in the row's
                                    // unit.
                                    if (freeqty > 0)
                                    {
                                        decimal stckfreeqty = 0;
                                        if ((char)drNewRow["QtyUnit"] == '2')
                                        {
                                            stckfreeqty = Math.Floor(Math.Round((decimal)dr["CurStockUnit2"] - ((qty2 / (qty2 + freeqty2)) * (decimal)dr["CurStockUnit2"]), 4, MidpointRounding.AwayFromZero));
                                        }
                                        else
                                        {
                                            stckfreeqty = Math.Floor(Math.Round((decimal)dr["CurStock"] - ((qty / (qty + freeqty)) * (decimal)dr["CurStock"]), 4, MidpointRounding.AwayFromZero));
                                        }
                                        drNewRow["FreeQty"] = tmpFQty5 + stckfreeqty;
                                        drNewRow["Qty"] = tmpQty5 + (((char)drNewRow["QtyUnit"] == '2' ? (decimal)dr["CurStockUnit2"] : (decimal)dr["CurStock"]) - stckfreeqty);



                                        blCalculateQty(drNewRow);

                                    }
                                    else
                                    {
                                        drNewRow["Qty"] = tmpQty5 + ((char)drNewRow["QtyUnit"] == '2' ? (decimal)dr["CurStockUnit2"] : (decimal)dr["CurStock"]);


                                    }


                                    // blCalculateQty runs before TotQty and the related columns
                                    // are read; the remaining amounts then drop by this row's
                                    // totals.
                                    blCalculateQty(drNewRow);
                                    qty = qty - (decimal)drNewRow["TotQty"];
                                    qty2 = qty2 - (decimal)drNewRow["TotQtyUnit2"];
                                    freeqty = freeqty - (decimal)drNewRow["TotFreeQty"];
                                    freeqty2 = freeqty2 - (decimal)drNewRow["TotFreeQtyUnit2"];
                                    if ((string)drNewRow["Scheme"] != "" && !((string)drNewRow["Scheme"]).Contains("+"))
                                        drNewRow["Scheme"] = drNewRow["FreeQty"];
                                    totQty = totQty - BrironexConvert.ToDecimal(drNewRow["Qty"]);
                                    totfreeQty = totfreeQty - BrironexConvert.ToDecimal(drNewRow["FreeQty"]);
                                }
                                else /* while merging partial lot */
                                {
                                    // Here the lot's unit-1 stock exceeds the remaining paid and
                                    // free quantity, although its stock in the row's unit does not
                                    // exceed availQty. The row takes the remaining paid quantity,
                                    // plus, if there is free quantity, the rest of the lot as
                                    // free. freeqty drops by that part and paid quantity goes to
                                    // 0.
                                    drNewRow["Qty"] = tmpQty5 + ((char)drNewRow["QtyUnit"] == '2' ? qty2 : qty);
                                    drNewRow["FreeQty"] = tmpFQty5 + ((freeqty > 0) ? (((char)drNewRow["FreeQtyUnit"] == '2') ? (decimal)dr["CurStockUnit2"] - qty2 : (decimal)dr["CurStock"] - qty) : 0);


                                    freeqty = freeqty - ((decimal)dr["CurStock"] - qty);
                                    freeqty2 = freeqty2 - ((decimal)dr["CurStockUnit2"] - qty2);
                                    qty = 0;
                                    qty2 = 0;
                                    if ((string)drNewRow["Scheme"] != "" && !((string)drNewRow["Scheme"]).Contains("+"))
                                        drNewRow["Scheme"] = drNewRow["FreeQty"];
                                    totQty = totQty - BrironexConvert.ToDecimal(drNewRow["Qty"]);
                                    totfreeQty = totfreeQty - BrironexConvert.ToDecimal(drNewRow["FreeQty"]);
                                }
                                // availQty drops by the lot's stock in the row's unit.
                                availQty = availQty - lotstock;
                            }
                            else
                            {
                                // The lot holds more than needed, so all remaining paid and free
                                // quantity goes on the row. Every remaining amount becomes 0,
                                // which ends the loop below.
                                drNewRow["Qty"] = tmpQty5 + ((char)drNewRow["QtyUnit"] == '2' ? qty2 : qty);
                                drNewRow["FreeQty"] = tmpFQty5 + ((char)drNewRow["FreeQtyUnit"] == '2' ? freeqty2 : freeqty);

                                availQty = 0;
                                qty = 0;
                                freeqty = 0;
                                qty2 = 0;
                                freeqty2 = 0;
                                if ((string)drNewRow["Scheme"] != "" && !((string)drNewRow["Scheme"]).Contains("+"))
                                    drNewRow["Scheme"] = drNewRow["FreeQty"];
                                totQty = totQty - BrironexConvert.ToDecimal(drNewRow["Qty"]);
                                totfreeQty = totfreeQty - BrironexConvert.ToDecimal(drNewRow["FreeQty"]);
                            }
                            // times rises after every filled lot, so any later lot gets a new row.
                            times++;

                            // Filled rows are recalculated, and LotDisc is always prorated for
                            // rows added by splitting. For example, a new row of 4 out of 12
                            // billed with LotDisc 24 gets 8.
                            if (dtDetail.TableName != "DetailIn")
                            {
                                blCalculateExpression(drNewRow, TranType);
                                if ((billTotQty != (decimal)drNewRow["TotalQty"] || Addrow) && billLotDisc > 0)
                                {
                                    drNewRow["LotDisc"] = BrironexConvert.Round((decimal)drNewRow["TotalQty"] / billTotQty * billLotDisc, objSystemDef.AmountRoundOfFactor);
                                    blCalculateExpression(drNewRow, TranType);
                                }
                            }

                            // For rows added here with promotions on, the listed promotion entries
                            // are cut from PromoDtl before blApplyProductPromotion applies product
                            // promotions again. Each cut starts at the four-letter code just after
                            // its tilde and removes a fixed 29 characters.
                            if (Addrow && ApplyPromotion)
                            {
                                string strPromoDtl1 = drNewRow["PromoDtl"].ToString();
                                if (strPromoDtl1.Contains("~PLFQ"))
                                {
                                    strPromoDtl1 = strPromoDtl1.Remove(strPromoDtl1.IndexOf("PLFQ"), 29);
                                }
                                if (strPromoDtl1.Contains("~PLTD"))
                                {
                                    strPromoDtl1 = strPromoDtl1.Remove(strPromoDtl1.IndexOf("PLTD"), 29);
                                }
                                if (strPromoDtl1.Contains("~PLSR"))
                                {
                                    strPromoDtl1 = strPromoDtl1.Remove(strPromoDtl1.IndexOf("PLSR"), 29);
                                }
                                if (strPromoDtl1.Contains("~PLSP"))
                                {
                                    strPromoDtl1 = strPromoDtl1.Remove(strPromoDtl1.IndexOf("PLSP"), 29);
                                }
                                if (strPromoDtl1.Contains("~PLLR"))
                                {
                                    strPromoDtl1 = strPromoDtl1.Remove(strPromoDtl1.IndexOf("PLLR"), 29);
                                }
                                if (strPromoDtl1.Contains("~PLLP"))
                                {
                                    strPromoDtl1 = strPromoDtl1.Remove(strPromoDtl1.IndexOf("PLLP"), 29);
                                }
                                if (strPromoDtl1.Contains("~PRSC"))
                                {
                                    strPromoDtl1 = strPromoDtl1.Remove(strPromoDtl1.IndexOf("PRSC"), 29);
                                }
                                drNewRow["PromoDtl"] = strPromoDtl1;
                                blApplyProductPromotion(drNewRow, false, true, false, false);

                                // If promotion details remain, the Remarks section from the first
                                // PROM to the end of ~PROM is replaced. For example,
                                // "abcPROMx~PROM" loses the 10 characters "PROMx~PROM", and PROM,
                                // the new PromoDtl and ~PROM are appended.
                                if ((string)drNewRow["PromoDtl"] != "")
                                {
                                    string strFreeQty11 = drNewRow["Remarks"].ToString();
                                    if (strFreeQty11.Contains("~PROM"))
                                    {
                                        drNewRow["Remarks"] = ((string)drNewRow["Remarks"]).Remove(strFreeQty11.IndexOf("PROM"), strFreeQty11.IndexOf("~PROM") + 5 - strFreeQty11.IndexOf("PROM"));
                                    }
                                    drNewRow["Remarks"] = drNewRow["Remarks"] + "PROM" + (string)drNewRow["PromoDtl"] + "~PROM";

                                }
                            }



                            // If this lot covered everything still unplaced, only that unit-1 and
                            // unit-2 amount comes off the lot and the running totals, and IssueQty
                            // is cut on the row's own lot. Otherwise the lot is emptied and its
                            // stock also comes off locstock.
                            if (tmpbilltotqty <= lotstock)
                            {
                                fproductstock += tmpqty;
                                TotStockQtyForSKU -= tmpqty2;
                                StockQty -= tmpqty;
                                dr["CurStock"] = (decimal)dr["CurStock"] - tmpqty;
                                dr["CurStockUnit2"] = (decimal)dr["CurStockUnit2"] - tmpqty2;
                                if ((long)dr["FKLotID"] == (long)drSalesInv["FKLotID"])
                                    dr["IssueQty"] = (decimal)dr["IssueQty"] - tmpqty;
                            }
                            else
                            {
                                fproductstock += (decimal)dr["CurStock"];
                                TotStockQtyForSKU -= (decimal)dr["CurStockUnit2"];
                                StockQty -= (decimal)dr["CurStock"];
                                locstock -= ((char)drSalesInv["QtyUnit"] == '1' ? (decimal)dr["CurStock"] : (decimal)dr["CurStockUnit2"]);
                                dr["CurStock"] = 0;
                                dr["CurStockUnit2"] = 0;
                            }
                        }
                    }
                    if (IsIssueAvailable && !((long)drSalesInv["pFKLotID"] == (long)dr["FKLotID"]))
                    {
                        dr["CurStock"] = (decimal)dr["CurStock"] + (decimal)dr["pQty"]; // Restores the pending orders reduced at the start of this run
                        // The restored unit-2 stock is rounded to 4 decimals.
                        dr["CurStockUnit2"] = Math.Round((decimal)dr["CurStock"] * (decimal)dr["ProdConv1"], 4, MidpointRounding.AwayFromZero);
                    }
                    qCount++;
                    // The loop stops as soon as nothing is left to place; otherwise the next lot
                    // in SrNo,RowNo order is tried.
                    if (availQty.Equals(0))
                        break;
                }
                // to save fraction qty
                if (!IsIssueAvailable && Math.Abs(fproductstock - pQty) > 0.0001M)
                {
                    // In non-issue mode, a placed total that differs from pQty by more than 0.0001
                    // means the lots fell short. With negative stock, the unplaced Qty and FreeQty
                    // are added back onto the original row, provided something was placed. For
                    // example, Qty 10 with 7 placed elsewhere adds 3.
                    if (objSystemDef.NegStock)
                    {
                        if (fproductstock > 0)
                        {
                            drSalesInv["Qty"] = BrironexConvert.ToDecimal(drSalesInv["Qty"]) + totQty;
                            drSalesInv["FreeQty"] = BrironexConvert.ToDecimal(drSalesInv["FreeQty"]) + totfreeQty;
                            blCalculateExpression(drSalesInv, TranType);
                        }
                    }
                    else
                    {
                        // Without negative stock, OrderBookQty is TotalQty minus productStock, and
                        // a stock message is added only if the loop has not already added one.
                        drSalesInv["OrderBookQty"] = (decimal)drSalesInv["TotalQty"] - productStock;
                        if (retVal)
                            SetStockMessage(dtDetail, InitStockQty, TotStockQtyForProd, drSalesInv);
                        retVal = false;
                    }
                }

            }
            else if (pQty - pStockQty > 0)
            {
                // For Restoring Orginal Values
                if (!IsIssueAvailable)
                {
                    // When no usable lot was found in non-issue mode with negative stock, the
                    // unplaced quantity is added to the row. If nothing was placed and the row's
                    // Qty is 0, the entered Qty and FreeQty are put back instead.
                    if (objSystemDef.NegStock)
                    {
                        if (fproductstock > 0)
                        {
                            drSalesInv["Qty"] = BrironexConvert.ToDecimal(drSalesInv["Qty"]) + totQty;
                            drSalesInv["FreeQty"] = BrironexConvert.ToDecimal(drSalesInv["FreeQty"]) + totfreeQty;
                        }
                        else if (fproductstock == 0 && BrironexConvert.ToDecimal(drSalesInv["Qty"]) == decimal.Zero) // To prevent the overwriting
                        {
                            drSalesInv["Qty"] = totQty;
                            drSalesInv["FreeQty"] = totfreeQty;
                        }
                        blCalculateExpression(drSalesInv, TranType);
                    }
                    else
                    {
                        // Without negative stock, one stock message is built from the row's name,
                        // batch, colour and MRP, with the required TotalQty, zero available and
                        // the row's index in dtDetail.
                        drStockMessage drNew = dsMessages.StockMessage.GetNewRow();
                        drNew["NameToDisplay"] = (string)drSalesInv["NameToDisplay"] + (drSalesInv["Batch"].ToString() != "" ? " Batch: " + (string)drSalesInv["Batch"] : "") + (drSalesInv["Color"].ToString() != "" ? " Color: " + (string)drSalesInv["Color"] : "") + (((decimal)drSalesInv["MRP"]) > 0 ? " MRP: " + drSalesInv["MRP"].ToString() : "");
                        drNew["RequiredQty"] = drSalesInv["TotalQty"];
                        drNew["AvailableQty"] = 0;
                        drNew["ProductStock"] = TotStockQtyForProd;
                        drNew["SrNo"] = drSalesInv["SrNo"];
                        drNew["AlreadyPurchased"] = drSalesInv["IsAlreadyPurchased"];
                        drNew.RowIndex = dtDetail.Rows.IndexOf(drSalesInv);
                        dsMessages.StockMessage.AddRow(drNew);
                    }
                }
                else
                {
                    // In issue mode, a ModeForm 1 row returns to its previous quantities and
                    // units, with the uncovered part as OrderBookQty and a NoMoreLot warning. Any
                    // other row loses its lot and orders the whole pQty; both cases return false.
                    if ((int)drSalesInv["ModeForm"] == 1)
                    {

                        drSalesInv["OrderBookQty"] = pQty - pStockQty;
                        drSalesInv["Qty"] = drSalesInv["pQty"];
                        drSalesInv["QtyUnit"] = drSalesInv["pQtyUnit"];
                        drSalesInv["FreeQty"] = drSalesInv["pFreeQty"];
                        drSalesInv["FreeQtyUnit"] = drSalesInv["pFreeQtyUnit"];

                        string[] unitname = { "Unit1", "Unit2", "0", objSystemDef.Unit4, objSystemDef.Unit5, objSystemDef.Unit6, objSystemDef.Unit7, objSystemDef.Unit8, objSystemDef.Unit9 };
                        blSetUnitDesc(unitname, drSalesInv);
                        blSetwrnMess(dsMessages, SystemClass.GlobalError.GetMessage("NoMoreLot"), (string)drSalesInv["NameToDisplay"] + (drSalesInv["Batch"].ToString() != "" ? " Batch: " + (string)drSalesInv["Batch"] : "") + (drSalesInv["Color"].ToString() != "" ? " Color: " + (string)drSalesInv["Color"] : "") + (((decimal)drSalesInv["MRP"]) > 0 ? " MRP: " + ((decimal)drSalesInv["MRP"]).ToString() : ""));
                    }
                    else
                    {
                        drSalesInv["FKLotID"] = 0;
                        drSalesInv["OrderBookQty"] = pQty;
                    }

                    retVal = false;
                }
            }

            // retVal is false if any shortfall path set it above, and true otherwise.
            return retVal;
        }

    }
}
