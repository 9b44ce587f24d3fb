/*
 * Reacts to a user edit of one column on an invoice detail row by updating the dependent columns
 * on that row and, for pricing and quantity columns, recalculating the row expression and the grid
 * totals. A first switch handles columns that identify the product or link the row to an order,
 * invoice or return, so it runs even before a product is set. Everything after it needs FKProdID
 * above zero. The second switch derives lot, stock, discount-marker and scheme fields, and then a
 * fixed series of steps runs in this order: return auto-invoice lookup, expression and totals,
 * discount and promotion, stock check, margin, virtual items, purchase rate calculation and
 * last-lot rates. Instance fields such as pMRP, pSaleRate, pRate, OldMRPValue, the class-level
 * StockFlag and ExtraFlag, dsProduct, dsInvoice and dsInvoiceList are read or changed along the
 * way.
 */
using GeneralClass;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using RestSharp;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using ErrorClass;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        /// <summary>
        /// Returns the message collected from product setup, invoice detail loading or the stock
        /// check, and an empty string means nothing was reported. ColumnName names the edited
        /// column and ColumnValue holds its new value. Several cases (TradeDisc, Charged, Free,
        /// FreeQty, Shortage) re-read the value from drInvoice instead, so the row is expected to
        /// already hold the edited value.
        /// </summary>
        public string blDetailColumnChanged(drDetail drInvoice, string ColumnName, object ColumnValue, bool ApplyScheme, bool IsReturn, bool SetTotal = true)
        {
            // Stays empty unless one of the calls below returns text.
            string sErrMsg = "";
            // Runs before the FKProdID test, so typing a name, barcode, product ID, location or
            // lot alias into an empty row can load the product in the first place.
            switch (ColumnName)
            {
                case "NameToDisplay":
                case "Barcode":
                case "FKProdID":
                case "Location":
                case "LotAlias":
                    // For these five columns this message is what the method returns, because the
                    // later CheckStock assignment only runs for quantity columns.
                    sErrMsg = SetProductAfterUpdate(drInvoice, IsReturn, ColumnName, ColumnValue, true);
                    break;
                case "ReturnTypeID":
                    // ReturnTypeID is also handled in the second switch, where return aliases
                    // reset the tax calculation method. Once a product is present, both steps run
                    // for a single edit.
                    SetAfterChangeRtnType(drInvoice, IsReturn);
                    break;
                case "InvoiceNo":
                    // sErrMsg is still empty at this point, so appending gives the same result as
                    // assigning. The invoice number is passed as text together with ApplyScheme
                    // and IsReturn.
                    sErrMsg += blSetInvoiceDetails(false, BrironexConvert.ToString(ColumnValue), drInvoice, IsReturn, true, ApplyScheme);
                    break;
                case "OrderNo":
                    // An empty order number skips the lookup, so any earlier order link on the row
                    // stays in place.
                    if (ColumnValue.ToString() != "")
                    {
                        // Only dr[0] is used. An order number with no matching row in InvList
                        // leaves the line unchanged.
                        drDetail[] dr = dsOrderList.InvList.GetSelectedRows("ValID = '" + BrironexConvert.ToString(ColumnValue).Replace("'", "''") + "'");
                        // Only the first matching order row is passed to blSetData, together with
                        // the order column names it should use.
                        if (dr.Length > 0)
                            blSetData(dr[0], "FKOrderID", "FKOrderSrID", "OrderSrNo", drInvoice, 0, "", false, false);
                    }
                    break;
                case "ReturnNo":
                    // The return number is passed as text, and the row itself is handed over to be
                    // filled.
                    blSetReturnDetails(false, BrironexConvert.ToString(ColumnValue), drInvoice);
                    break;
                case "MRPToPrint":
                    // Rate is recalculated only for SINV, when MRP editing and sale-rate
                    // recalculation are both enabled and a positive pMRP is held. pMRP and
                    // pSaleRate act as a one-shot snapshot: they are zeroed right after use, so a
                    // second MRPToPrint edit leaves Rate alone until they are set to a positive
                    // value again.
                    if (TranAlias == "SINV" && objSystemDef.EditMRP && objSystemDef.ReCalcSalRate && pMRP > 0.0m)
                    {
                        // The stored MRP and sale rate serve as the old pair, and the edited print
                        // MRP serves as the new MRP.
                        drInvoice["Rate"] = GetCaculatedSaleRate(pMRP, pSaleRate, BrironexConvert.ToDecimal(ColumnValue));
                        pMRP = pSaleRate = 0;
                    }
                    break;
            }

            // Everything below needs a product, so a row whose FKProdID is zero or negative
            // returns right after the first switch. The unboxing cast requires the column to hold
            // a non-null long.
            if ((long)drInvoice["FKProdID"] > 0)
            {
                switch (ColumnName)
                {
                    case "Batch":
                    case "Color":
                    case "MRP":
                        // Only rows with StockFlag 'I' search lot history for the edited batch,
                        // color or MRP. Rows flagged 'N' only fill empty print columns further
                        // down.
                        if ((char)drInvoice["StockFlag"] == 'I')
                        {
                            char ExciseType = (char)drInvoice["ExciseType"];
                            // Product details are reloaded before the lot search in two cases:
                            // when the product tracks expiry or manufacturing date, or when
                            // last-excise picking is on for a purchase alias with one of the
                            // listed excise types. The test for an empty dsProduct.Batch applies
                            // only to the excise case.
                            if ((BrironexConvert.ToBoolean(drInvoice["IsExpiryApplied"]) || BrironexConvert.ToBoolean(drInvoice["IsMfgDateApplied"])) || (objSystemDef.PickLastExcise && (TranAlias == "PINV" || TranAlias == "PPSL" || TranAlias == "PGRN") && (ExciseType == 'I' || ExciseType == 'R' || ExciseType == 'A' || ExciseType == 'P' || ExciseType == '%' || ExciseType == 'M' || ExciseType == 'B') && dsProduct.Batch.Count == 0))
                            {
                                blGetProductDetails("", drInvoice, IsReturn, true);
                            }

                            // Searches loaded lot rows from PINV, PPSL or OpBal entries that match
                            // batch, color (with null treated as empty) and MRP. Rows are sorted
                            // newest StockDate first, so dr[0] is the latest matching entry.
                            drBatch[] dr = dsProduct.Batch.GetSelectedRows("(TranAlias='PINV' Or TranAlias='PPSL' Or TranAlias='OpBal') And IsNull(Batch,'')='" + drInvoice["Batch"]?.ToString() + "' And IsNull(Color,'')='" + drInvoice["Color"]?.ToString() + "' And MRP=" + drInvoice["MRP"]?.ToString(), "StockDate Desc");
                            if (dr.Length == 0)
                            {
                                // Falls back to SRTN and SCRN entries only when no purchase or
                                // opening entry matches.
                                dr = dsProduct.Batch.GetSelectedRows("(TranAlias='SRTN' Or TranAlias='SCRN') And IsNull(Batch,'')='" + drInvoice["Batch"]?.ToString() + "' And IsNull(Color,'')='" + drInvoice["Color"]?.ToString() + "' And MRP=" + drInvoice["MRP"]?.ToString(), "StockDate Desc");
                            }
                            if (dr.Length > 0)
                            {
                                // Expiry date, manufacturing date and last cost rate all come from
                                // the single newest match.
                                drInvoice["ExpiryDate"] = dr[0].ExpiryDate;
                                // The deduction is recomputed only for the expiry and shelf-expiry
                                // return types. It runs after ExpiryDate has been set, so it sees
                                // the lot's date.
                                if ((long)drInvoice["ReturnTypeID"] == objReturnTypes.ExpiryID ||
                                    (long)drInvoice["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
                                {
                                    blSetExpiryDeduction(drInvoice, dsInvoice);
                                }
                                drInvoice["MfgDate"] = dr[0].MfgDate;
                                drInvoice["LastCostRate"] = dr[0].CostRate;
                                // With last-excise picking on for purchase aliases, excise types
                                // I, R and A take the lot's ExciseRate, and types P, %, M and B
                                // take its PurchaseExciseRate. Any other type keeps its current
                                // rate.
                                if (objSystemDef.PickLastExcise && (TranAlias == "PINV" || TranAlias == "PPSL" || TranAlias == "PGRN"))
                                {
                                    if (((char)drInvoice["ExciseType"] == 'I') || ((char)drInvoice["ExciseType"] == 'R') ||
                                            ((char)drInvoice["ExciseType"] == 'A'))
                                    {
                                        drInvoice["ExciseRate"] = dr[0].ExciseRate;
                                    }
                                    else if (((char)drInvoice["ExciseType"] == 'P') || ((char)drInvoice["ExciseType"] == '%') ||
                                            ((char)drInvoice["ExciseType"] == 'M') || ((char)drInvoice["ExciseType"] == 'B'))
                                    {
                                        drInvoice["ExciseRate"] = dr[0]["PurchaseExciseRate"];
                                    }
                                }
                            }
                            // On an MRP edit in purchase aliases, a positive price-list rate takes
                            // precedence. Otherwise, if CalculateRateOnMRP is set, Rate is derived
                            // from OldMRPValue and pRate against the new MRP. Without either, Rate
                            // is left unchanged.
                            if (ColumnName == "MRP" && (TranAlias == "PINV" || TranAlias == "PPSL" || TranAlias == "PGRN"))
                            {
                                if (ApplyPriceList && (char)drInvoice["StockFlag"] == 'I')
                                {
                                    decimal RateFromPriceList = 0;
                                    // The cast requires the detail table to belong to a
                                    // dsPurchase. Its first Transaction row supplies the party,
                                    // entry date and FKReferByID1 for the price-list lookup.
                                    drTransaction drInv = ((dsPurchase)drInvoice.dtDetail.DataSet).Transaction[0];
                                    RateFromPriceList = blGetPriceList(drInv.FKPartyID, (long)drInvoice["FKProdID"], drInvoice["Batch"].ToString(), drInvoice["Color"].ToString(), (decimal)drInvoice["MRP"], drInv.EntryDate, drInv.FKReferByID1);
                                    // A price-list result of zero or less counts as having no
                                    // entry.
                                    if (RateFromPriceList > 0)
                                    {
                                        drInvoice["Rate"] = RateFromPriceList;
                                    }
                                    else if (CalculateRateOnMRP)
                                    {
                                        drInvoice["Rate"] = GetCaculatedSaleRate(OldMRPValue, pRate, BrironexConvert.ToDecimal(ColumnValue));
                                    }
                                }
                                else if (CalculateRateOnMRP)
                                {
                                    drInvoice["Rate"] = GetCaculatedSaleRate(OldMRPValue, pRate, BrironexConvert.ToDecimal(ColumnValue));
                                }
                            }
                            // Keeps the print columns in step. MRPToPrint follows MRP only when
                            // lot-wise rates are on, while BatchToPrint and ColorToPrint always
                            // follow their edited column.
                            if (ColumnName == "MRP")
                            {
                                if (objSystemDef.UseLotWiseRate)
                                {
                                    drInvoice["MRPToPrint"] = drInvoice["MRP"];
                                }
                            }
                            else if (ColumnName == "Batch")
                                drInvoice["BatchToPrint"] = drInvoice["Batch"];
                            else if (ColumnName == "Color")
                                drInvoice["ColorToPrint"] = drInvoice["Color"];
                        }
                        else
                        if (StockFlag == 'A' && ExtraFlag == 'N')
                        {
                            // This branch tests the class-level StockFlag and ExtraFlag fields,
                            // not the row's StockFlag column used by the branches around it.
                            SetActualStock(drInvoice);
                        }
                        else if ((char)drInvoice["StockFlag"] == 'N')
                        {
                            // only to set Name when variant not selected
                            if (ColumnName == "Batch" && BrironexConvert.ToString(drInvoice["BatchToPrint"]) == "")
                            {
                                drInvoice["BatchToPrint"] = drInvoice["Batch"];
                            }
                            else if (ColumnName == "Color" && BrironexConvert.ToString(drInvoice["ColorToPrint"]) == "")
                            {
                                drInvoice["ColorToPrint"] = drInvoice["Color"];
                            }
                        }

                        // With NewLotOnlyOnNewSKU on, an existing lot is looked up by SKU for a
                        // row that meets all of these: it is incoming, has no lot yet, has a SKU
                        // definition without "Lot", is not a price-difference return and is not
                        // virtual.
                        if ((char)drInvoice["StockFlag"] == 'I' && objSystemDef.NewLotOnlyOnNewSKU && drInvoice.FKLotID == 0 &&
                            !((string)drInvoice["SKUDefinition"]).Contains("Lot") && (long)drInvoice["ReturnTypeID"] != objReturnTypes.PriceDiffID &&
                            (bool)drInvoice["IsVirtual"] == false)
                        {
                            // A null or empty result leaves FKLotID at zero and the row as it was
                            // entered.
                            DataTable dt = blGetLotIDBySKU(drInvoice);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // Only the first returned lot is used. Batch is not copied, so the
                                // batch the user typed stays on the row.
                                drInvoice["FKLotID"] = dt.Rows[0]["PKLotID"];
                                drInvoice["Barcode"] = dt.Rows[0]["Barcode"];
                                drInvoice["Color"] = dt.Rows[0]["Color"];
                                drInvoice["MfgDate"] = dt.Rows[0]["MfgDate"];
                                drInvoice["ExpiryDate"] = dt.Rows[0]["ExpiryDate"];
                                drInvoice["MRP"] = dt.Rows[0]["MRP"];
                                drInvoice["SaleRate"] = dt.Rows[0]["SaleRate"];
                                drInvoice["FKMfgGroupID"] = dt.Rows[0]["FKMfgGroupID"];
                                drInvoice["ProdConv1"] = dt.Rows[0]["ProdConv1"];
                                drInvoice["StockDate"] = dt.Rows[0]["StockDate"];
                            }
                        }
                        break;
                    case "FKLotID":
                        // Uses the same class-level flag test as the Batch, Color and MRP branch
                        // above.
                        if (StockFlag == 'A' && ExtraFlag == 'N')
                        {
                            SetActualStock(drInvoice);
                        }
                        break;
                    case "ExpiryDate":
                        if ((long)drInvoice["ReturnTypeID"] == objReturnTypes.ExpiryID ||
                                    (long)drInvoice["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
                        {
                            // The deduction is recomputed from the newly edited expiry date before
                            // SetMfgDate runs, and only for the two expiry return types.
                            blSetExpiryDeduction(drInvoice, dsInvoice);
                        }
                        SetMfgDate(drInvoice);
                        break;
                    case "QtyUnitDesc":
                        // Unit changes in class-level mode 'A' branch three ways. ExtraFlag 'H'
                        // repeats the Shortage calculation, 'U' repeats the Surplus calculation,
                        // and any other flag recounts through SetActualStock.
                        if (StockFlag == 'A')
                        {
                            if (ExtraFlag == 'H')
                            {
                                // CurrQty is converted to base units when QtyUnit is '2'. Example:
                                // CurrQty 3, ProdConv1 12 and Shortage 4 give 36 base units,
                                // ActualStock 32 and Qty -4, and StockFlag is set to 'O'.
                                decimal CurrQty = ((char)drInvoice["QtyUnit"] == '2') ? (decimal)drInvoice["CurrQty"] * (decimal)drInvoice["ProdConv1"] : (decimal)drInvoice["CurrQty"];
                                drInvoice["ActualStock"] = CurrQty - (decimal)drInvoice["Shortage"];
                                drInvoice["Qty"] = -1 * (decimal)drInvoice["Shortage"];
                                drInvoice["StockFlag"] = 'O';
                            }
                            else if (ExtraFlag == 'U')
                            {
                                // Example: CurrQty 36 with QtyUnit '1' and Surplus 5 gives
                                // ActualStock 41 and Qty 5, and StockFlag is set to 'I'.
                                decimal CurrQty = ((char)drInvoice["QtyUnit"] == '2') ? (decimal)drInvoice["CurrQty"] * (decimal)drInvoice["ProdConv1"] : (decimal)drInvoice["CurrQty"];
                                drInvoice["ActualStock"] = CurrQty + (decimal)drInvoice["Surplus"];
                                drInvoice["Qty"] = (decimal)drInvoice["Surplus"];
                                drInvoice["StockFlag"] = 'I';
                            }
                            else
                            {
                                SetActualStock(drInvoice);
                            }
                        }
                        break;
                    case "RateUnitDesc":
                        // For TranType 'S' the MRP unit follows the rate unit, so both factors
                        // written below are taken for the same unit.
                        if (TranType == 'S')
                        {
                            drInvoice["MRPUnit"] = drInvoice["RateUnit"];
                        }
                        if (objSystemDef.RateOnColourBasis)
                        {
                            // Color is rebuilt as "RateFactor:" plus the rate-unit factor
                            // left-justified to 20 characters, then a comma and the MRP-unit
                            // factor. PadRight never shortens a longer factor. ColorToPrint then
                            // copies the result.
                            drInvoice["Color"] = "RateFactor:" + GetRateFactor((char)drInvoice["RateUnit"], (string)drInvoice["CaseLot"]).PadRight(20, ' ') + "," +
                            GetRateFactor((char)drInvoice["MRPUnit"], (string)drInvoice["CaseLot"]);
                            drInvoice["ColorToPrint"] = drInvoice["Color"];
                        }
                        // Rate is taken again from blGetRate after the unit, and possibly Color,
                        // has changed.
                        drInvoice["Rate"] = blGetRate(drInvoice);
                        break;
                    case "TradeDisc":
                        // For sales aliases, a positive MaxDiscount caps the entered discount. For
                        // example, TradeDisc 15 with MaxDiscount 10 becomes 10, and a MaxDiscount
                        // of zero means no cap.
                        if (TranAlias == "SINV" || TranAlias == "SORD" || TranAlias == "SPSL" || TranAlias == "SGRN")
                        {
                            if ((decimal)drInvoice["MaxDiscount"] > 0)
                            {
                                drInvoice["TradeDisc"] = Math.Min((decimal)drInvoice["TradeDisc"], (decimal)drInvoice["MaxDiscount"]);
                            }
                        }
                        // When CFTradeDisc is set on the header, the discount after capping is
                        // kept in prevTradeDisc.
                        if (dsInvoice.Transaction[0].CFTradeDisc)
                        {
                            prevTradeDisc = (decimal)drInvoice["TradeDisc"];
                        }
                        if ((string)drInvoice["DiscDtl"] != "" && ((string)drInvoice["DiscDtl"]).Contains("TD"))
                        {
                            // The nine characters after the first TD in DiscDtl are read as the
                            // discount before manual editing. When the edited value differs, TDM
                            // is appended to mark the manual change.
                            decimal tradediscBeforeManual = BrironexConvert.ToDecimal(((string)drInvoice["DiscDtl"]).Substring(((string)drInvoice["DiscDtl"]).IndexOf("TD") + 2, 9));
                            if ((decimal)drInvoice["TradeDisc"] != tradediscBeforeManual)
                            {
                                drInvoice["DiscDtl"] = (string)drInvoice["DiscDtl"] + "TDM";
                            }
                        }
                        // ~TD~ is appended on every TradeDisc edit, even when the value is
                        // unchanged.
                        drInvoice["EditedDisc"] = BrironexConvert.ToString(drInvoice["EditedDisc"]) + "~TD~";
                        if ((string)drInvoice["PromoDtl"] != "" && ((string)drInvoice["PromoDtl"]).Contains("~PRTD"))
                        {
                            // Applies the same nine-character test to the text after the first
                            // PRTD in PromoDtl. Only a positive promotion value is compared, so a
                            // zero value leaves PromoDtl unmarked.
                            decimal tradediscBeforeManual = BrironexConvert.ToDecimal(((string)drInvoice["PromoDtl"]).Substring(((string)drInvoice["PromoDtl"]).IndexOf("PRTD") + 4, 9));
                            if (tradediscBeforeManual > 0 && tradediscBeforeManual != (decimal)drInvoice["TradeDisc"])
                            {
                                drInvoice["PromoDtl"] = BrironexConvert.ToString(drInvoice["PromoDtl"]) + "PRTDM";
                            }
                        }
                        break;
                    case "SchemeDisc":
                        // Scheme discount type "R" compares against the SDR and PRSR markers and
                        // appends SRDM or PRSRM. Any other type uses SD and PRSP and appends SDM
                        // or PRSPM.
                        if ((string)drInvoice["SchemeDiscType"] == "R")
                        {
                            if ((string)drInvoice["DiscDtl"] != "" && ((string)drInvoice["DiscDtl"]).Contains("SDR"))
                            {
                                // The offset of 3 skips the three-character SDR marker before the
                                // nine-character value.
                                decimal tradediscBeforeManual = BrironexConvert.ToDecimal(((string)drInvoice["DiscDtl"]).Substring(((string)drInvoice["DiscDtl"]).IndexOf("SDR") + 3, 9));
                                if ((decimal)drInvoice["SchemeDisc"] != tradediscBeforeManual)
                                {
                                    drInvoice["DiscDtl"] = (string)drInvoice["DiscDtl"] + "SRDM";
                                }
                            }
                            if ((string)drInvoice["PromoDtl"] != "" && ((string)drInvoice["PromoDtl"]).Contains("~PRSR"))
                            {
                                decimal tradediscBeforeManual = BrironexConvert.ToDecimal(((string)drInvoice["PromoDtl"]).Substring(((string)drInvoice["PromoDtl"]).IndexOf("PRSR") + 4, 9));
                                if (tradediscBeforeManual > 0 && tradediscBeforeManual != (decimal)drInvoice["SchemeDisc"])
                                {
                                    drInvoice["PromoDtl"] = BrironexConvert.ToString(drInvoice["PromoDtl"]) + "PRSRM";
                                }
                            }
                        }
                        else
                        {
                            if ((string)drInvoice["DiscDtl"] != "" && ((string)drInvoice["DiscDtl"]).Contains("SD"))
                            {
                                // The offset of 2 skips the two-character SD marker, and the first
                                // SD in DiscDtl is the one read.
                                decimal tradediscBeforeManual = BrironexConvert.ToDecimal(((string)drInvoice["DiscDtl"]).Substring(((string)drInvoice["DiscDtl"]).IndexOf("SD") + 2, 9));
                                if ((decimal)drInvoice["SchemeDisc"] != tradediscBeforeManual)
                                {
                                    drInvoice["DiscDtl"] = (string)drInvoice["DiscDtl"] + "SDM";
                                }
                            }
                            if ((string)drInvoice["PromoDtl"] != "" && ((string)drInvoice["PromoDtl"]).Contains("~PRSP"))
                            {
                                // Only a positive promotion value is compared, matching the PRTD
                                // rule for trade discount.
                                decimal tradediscBeforeManual = BrironexConvert.ToDecimal(((string)drInvoice["PromoDtl"]).Substring(((string)drInvoice["PromoDtl"]).IndexOf("PRSP") + 4, 9));
                                if (tradediscBeforeManual > 0 && tradediscBeforeManual != (decimal)drInvoice["SchemeDisc"])
                                {
                                    drInvoice["PromoDtl"] = BrironexConvert.ToString(drInvoice["PromoDtl"]) + "PRSPM";
                                }
                            }
                        }
                        // ~SD~ is appended whatever the scheme discount type.
                        drInvoice["EditedDisc"] = BrironexConvert.ToString(drInvoice["EditedDisc"]) + "~SD~";
                        break;
                    case "LotDisc":
                        if ((string)drInvoice["DiscDtl"] != "" && ((string)drInvoice["DiscDtl"]).Contains("LD"))
                        {
                            // Lot discount follows the same nine-character rule with the LD marker
                            // and the LDM flag. No promotion marker is checked for it.
                            decimal tradediscBeforeManual = BrironexConvert.ToDecimal(((string)drInvoice["DiscDtl"]).Substring(((string)drInvoice["DiscDtl"]).IndexOf("LD") + 2, 9));
                            if ((decimal)drInvoice["LotDisc"] != tradediscBeforeManual)
                            {
                                drInvoice["DiscDtl"] = (string)drInvoice["DiscDtl"] + "LDM";
                            }
                        }
                        drInvoice["EditedDisc"] = BrironexConvert.ToString(drInvoice["EditedDisc"]) + "~LD~";
                        break;
                    case "SchemeDiscType":
                        // The new type is held in pSchemeDiscType, and EditedDisc gets ~SD~ just
                        // as for a scheme discount edit.
                        pSchemeDiscType = BrironexConvert.ToChar(ColumnValue);
                        drInvoice["EditedDisc"] = BrironexConvert.ToString(drInvoice["EditedDisc"]) + "~SD~";
                        break;
                    case "ExciseRate":
                        // Only the instance field changes here. The row itself is recalculated by
                        // the shared expression step below, because ExciseRate is in its column
                        // list.
                        pExciseRate = BrironexConvert.ToDecimal(ColumnValue);
                        break;
                    case "ActualStock":
                        SetActualStock(drInvoice);
                        break;
                    case "Shortage":
                        {
                            // Unlike the QtyUnitDesc branch, no class-level flag is tested, so a
                            // Shortage edit always rewrites ActualStock, Qty and StockFlag.
                            decimal CurrQty = ((char)drInvoice["QtyUnit"] == '2') ? (decimal)drInvoice["CurrQty"] * (decimal)drInvoice["ProdConv1"] : (decimal)drInvoice["CurrQty"];
                            drInvoice["ActualStock"] = CurrQty - (decimal)drInvoice["Shortage"];
                            drInvoice["Qty"] = -1 * (decimal)drInvoice["Shortage"];
                            drInvoice["StockFlag"] = 'O';
                        }
                        break;
                    case "Surplus":
                        {
                            // This rewrites the same three columns as the Shortage case, but adds
                            // Surplus to the base-unit quantity and sets StockFlag to 'I'.
                            decimal CurrQty = ((char)drInvoice["QtyUnit"] == '2') ? (decimal)drInvoice["CurrQty"] * (decimal)drInvoice["ProdConv1"] : (decimal)drInvoice["CurrQty"];
                            drInvoice["ActualStock"] = CurrQty + (decimal)drInvoice["Surplus"];
                            drInvoice["Qty"] = (decimal)drInvoice["Surplus"];
                            drInvoice["StockFlag"] = 'I';
                        }
                        break;
                    case "UniqueID":
                        // For StockFlag 'O' rows with SingleUniqueID on the header, the lot named
                        // by FKLotID fills in batch, MRP and lot info, and Qty is fixed at 1.
                        if ((char)drInvoice["StockFlag"] == 'O' && dsInvoice.Transaction[0].SingleUniqueID)
                        {
                            drBatch[] dr = dsProduct.Batch.GetSelectedRows("PKLotID =" + drInvoice.FKLotID.ToString());
                            if (dr.Length > 0)
                            {
                                drInvoice["BatchToPrint"] = drInvoice["Batch"] = dr[0].Batch;
                                // Color is skipped under RateOnColourBasis, because Color then
                                // holds the rate-factor text built in the RateUnitDesc case.
                                if (!objSystemDef.RateOnColourBasis)
                                {
                                    drInvoice["ColorToPrint"] = drInvoice["Color"] = dr[0].Color;
                                }
                                drInvoice["MRP"] = dr[0].MRP;
                                if (objSystemDef.UseLotWiseRate)
                                {
                                    drInvoice["MRPToPrint"] = (decimal)drInvoice["MRP"];
                                }
                                blSetLotInfo(drInvoice, dr[0], false, ColumnName, true, true);
                                drInvoice["Qty"] = 1;
                            }
                        }
                        break;
                    case "Scheme":
                        // A value containing a plus is split at the first plus into Charged and
                        // Free, so "10+2" gives Charged 10, Free 2 and FreeQty 0. Any other value
                        // is taken as FreeQty, so "5" gives FreeQty 5 with Charged and Free set to
                        // 0.
                        if (BrironexConvert.ToString(ColumnValue).Contains("+"))
                        {
                            drInvoice["Charged"] = BrironexConvert.ToDecimal(BrironexConvert.ToString(ColumnValue).Substring(0, BrironexConvert.ToString(ColumnValue).IndexOf("+")));
                            drInvoice["Free"] = BrironexConvert.ToDecimal(BrironexConvert.ToString(ColumnValue).Substring(BrironexConvert.ToString(ColumnValue).IndexOf("+") + 1));
                            drInvoice["FreeQty"] = 0;
                        }
                        else
                        {
                            drInvoice["FreeQty"] = BrironexConvert.ToDecimal(ColumnValue);
                            drInvoice["Charged"] = 0;
                            drInvoice["Free"] = 0;
                        }
                        break;
                    case "Charged":
                    case "Free":
                        // The Scheme text is rebuilt from both row values, so the row must already
                        // hold the edited one. FreeQty is cleared so that the two scheme forms
                        // stay exclusive.
                        drInvoice["Scheme"] = drInvoice["Charged"].ToString() + "+" + drInvoice["Free"].ToString();
                        drInvoice["FreeQty"] = 0;
                        break;
                    case "FreeQty":
                        // A FreeQty of zero or less leaves Scheme, Charged and Free as they were.
                        if (BrironexConvert.ToDecimal(drInvoice["FreeQty"]) > 0)
                        {
                            drInvoice["Scheme"] = drInvoice["FreeQty"].ToString();
                            drInvoice["Charged"] = 0;
                            drInvoice["Free"] = 0;
                            if ((string)drInvoice["PromoDtl"] != "" && ((string)drInvoice["PromoDtl"]).Contains("PRFQ"))
                            {
                                // Uses the nine characters after the first PRFQ in PromoDtl. PRFQM
                                // is appended only when that value is positive and differs from
                                // the edited FreeQty.
                                decimal schemediscBeforeManual = BrironexConvert.ToDecimal(((string)drInvoice["PromoDtl"]).Substring(((string)drInvoice["PromoDtl"]).IndexOf("PRFQ") + 4, 9));
                                if (schemediscBeforeManual > 0 && schemediscBeforeManual != (decimal)drInvoice["FreeQty"])
                                {
                                    drInvoice["PromoDtl"] = BrironexConvert.ToString(drInvoice["PromoDtl"]) + "PRFQM";
                                }
                            }
                        }
                        break;
                    case "MfgDate":
                    case "BestBefore":
                    case "BestBeforeUnit":
                        // Any change to the manufacturing date or the best-before period
                        // recomputes ExpiryDate.
                        SetExpiryDate(drInvoice);
                        break;
                    case "ReturnTypeID":
                    case "InvoiceDate":
                        // The tax calculation method is reset from the return type for the four
                        // return aliases. An InvoiceDate edit uses the row's current ReturnTypeID.
                        if (TranAlias == "SCRN" || TranAlias == "SRTN" || TranAlias == "PDRN" || TranAlias == "PRTN")
                        {
                            long ReturnTypeID = (long)drInvoice["ReturnTypeID"];
                            SetTaxCalcMethod(drInvoice, ReturnTypeID);
                        }
                        break;
                    case "SaleCharged":
                        // MinApplyQty is fetched from uspGetMinApplyQty only while the row's value
                        // is zero and half schemes are off. A result of zero or less keeps it at
                        // zero, so the query runs again on the next SaleCharged edit.
                        if (BrironexConvert.ToDecimal(drInvoice["MinApplyQty"]) == 0 && !objSystemDef.CreateHalfScheme)
                        {
                            string[] colNames = { "FKProdID" };
                            object[] colValues = { drInvoice["FKProdID"] };
                            decimal MinApplyQty = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetMinApplyQty", colNames, colValues, ConnectionString));
                            if (MinApplyQty > 0)
                            {
                                drInvoice["MinApplyQty"] = MinApplyQty;
                            }
                        }
                        break;
                }

                // For return and note aliases, the row can be linked to a source invoice
                // automatically, except on the sales side for the walk-in customer. This needs
                // AutoInvInRtn, no invoice linked yet, batch tracking, an edit to a product or
                // batch column, and a batch or lot on the row.
                if (TranAlias == "SCRN" || TranAlias == "SDRN" || TranAlias == "SRTN" || TranAlias == "PCRN" || TranAlias == "PDRN" || TranAlias == "PRTN")
                {
                    if (!((TranAlias == "SCRN" || TranAlias == "SDRN" || TranAlias == "SRTN") && (dsInvoice.Transaction[0].FKPartyID == objSystemDef.WalkInCustomer)))
                    {
                        if (objSystemDef.AutoInvInRtn && drInvoice.FKInvoiceID == 0 && BrironexConvert.ToBoolean(drInvoice["IsBatchApplied"]) &&
                            (ColumnName == "Batch" || ColumnName == "NameToDisplay" || ColumnName == "Barcode" || ColumnName == "FKProdID" || ColumnName == "LotAlias") &&
                            (BrironexConvert.ToString(drInvoice["Batch"]) != "" || drInvoice.FKLotID > 0))
                        {
                            if (drInvoice.FKLotID > 0)
                            {
                                // When a lot is known, the first invoice returned for the product
                                // and that lot is used as it is.
                                blGetInvoice(dsInvoiceList, null, (long)drInvoice["FKProdID"], "", drInvoice.FKLotID);
                                if (dsInvoiceList.Tables[0].Rows.Count > 0)
                                {
                                    blSetAutoInvoiceDetails(BrironexConvert.ToString(dsInvoiceList.Tables[0].Rows[0]["InvoiceNo"]), drInvoice);
                                }
                            }
                            else
                            {
                                // Without a lot, invoices are fetched by batch and then narrowed
                                // by MRP. Color and expiry date are added to the filter when the
                                // product tracks them and the row has a value.
                                blGetInvoice(dsInvoiceList, null, (long)drInvoice["FKProdID"], "", 0, BrironexConvert.ToString(drInvoice["Batch"]));
                                if (dsInvoiceList.Tables[0].Rows.Count > 0)
                                {
                                    string sFilter = "MRP=" + (drInvoice["MRP"]?.ToString());
                                    if (BrironexConvert.ToBoolean(drInvoice["IsColorApplied"]) && BrironexConvert.ToString(drInvoice["Color"]) != "")
                                    {
                                        sFilter += " And Color='" + drInvoice["Color"]?.ToString() + "'";
                                    }

                                    if (BrironexConvert.ToBoolean(drInvoice["IsExpiryApplied"]) && BrironexConvert.ToString(drInvoice["ExpiryDate"]) != "")
                                    {
                                        sFilter += " And ExpiryDate='" + drInvoice["ExpiryDate"]?.ToString() + "'";
                                    }

                                    // Matches are sorted newest invoice date first. If nothing
                                    // matches the narrower filter, the first row of the unfiltered
                                    // result is used instead.
                                    DataRow[] dr = dsInvoiceList.Tables[0].Select(sFilter, "InvoiceDate Desc");
                                    if (dr.Length > 0)
                                    {
                                        blSetAutoInvoiceDetails(BrironexConvert.ToString(dr[0]["InvoiceNo"]), drInvoice);
                                    }
                                    else
                                    {
                                        blSetAutoInvoiceDetails(BrironexConvert.ToString(dsInvoiceList.Tables[0].Rows[0]["InvoiceNo"]), drInvoice);
                                    }
                                }
                            }
                        }
                    }
                }
                // While Updating Check condition for Only executing when User Enters In TextBox
                if (ColumnName == "Qty" || ColumnName == "QtyUnitDesc" || ColumnName == "FreeQty" || ColumnName == "FreeQtyUnitDesc" || ColumnName == "Rate" ||
                    ColumnName == "RateUnitDesc" || ColumnName == "MRP" || ColumnName == "SchemeDisc" || ColumnName == "SchemeDiscType" ||
                    ColumnName == "TradeDisc" || ColumnName == "LotDisc" || ColumnName == "TaxType" || ColumnName == "ExciseRate" || ColumnName == "Charged" || ColumnName == " Free" ||
                    ColumnName == "FKProdID" || ColumnName == "Batch" || ColumnName == "Color" || ColumnName == "MRP" || ColumnName == "FKLotID" || ColumnName == "BatchToPrint" ||
                    ColumnName == "ColorToPrint" || ColumnName == "MRPToPrint" || ColumnName == "ActualStock" || ColumnName == "Shortage" || ColumnName == "Surplus" ||
                    ColumnName == "TaxCode" || ColumnName == "Charged" || ColumnName == "Free" || ColumnName == "Scheme" || ColumnName == "ReturnTypeID" || ColumnName == "Deduction" || ColumnName == "TaxCalcMethod")
                {
                    // The row is recalculated for any pricing, quantity, lot or tax column. When
                    // SetTotal is false, the grid total is not refreshed here.
                    blCalculateExpression(drInvoice, TranType);
                    if (SetTotal)
                    {
                        blSetTotalForGrid();
                    }
                }
                if (ColumnName == "Qty" || ColumnName == "QtyUnitDesc")
                {
                    // For quantity edits only, the discount is reapplied first and then the
                    // product promotion.
                    blSetDiscount(drInvoice, IsReturn, true);
                    blApplyProductPromotion(drInvoice, true, ApplyScheme, true);
                }
                if (ColumnName == "Qty" || ColumnName == "QtyUnitDesc" || ColumnName == "FreeQty" || ColumnName == "FreeQtyUnitDesc")
                {
                    // For quantity edits the stock check's message becomes the returned text.
                    // These columns never reach the first switch's assignments, so no earlier
                    // message is replaced.
                    sErrMsg = CheckStock(drInvoice);
                }
                if (TranAlias == "SINV" || TranAlias == "SPSL")
                {
                    if (ColumnName == "Qty" || ColumnName == "QtyUnitDesc" || ColumnName == "FreeQty" || ColumnName == "FreeQtyUnitDesc" || ColumnName == "Rate" ||
                        ColumnName == "RateUnitDesc" || ColumnName == "MRP" || ColumnName == "SchemeDisc" || ColumnName == "SchemeDiscType" ||
                        ColumnName == "TradeDisc" || ColumnName == "LotDisc" || ColumnName == "TaxType" || ColumnName == "ExciseRate" || ColumnName == "Charged" || ColumnName == "Free" ||
                        ColumnName == "FKProdID" || ColumnName == "Batch" || ColumnName == "Color" || ColumnName == "MRP" || ColumnName == "FKLotID" || ColumnName == "BatchToPrint" ||
                        ColumnName == "ColorToPrint" || ColumnName == "MRPToPrint" || ColumnName == "ActualStock" || ColumnName == "Shortage" || ColumnName == "Surplus" ||
                        ColumnName == "TaxCode" || ColumnName == "Charged" || ColumnName == "Free" || ColumnName == "Scheme" || ColumnName == "ReturnTypeID" ||
                        ColumnName == "Deduction" || ColumnName == "TaxCalcMethod")
                    {
                        // Margin is recomputed only for SINV and SPSL, over the same column list
                        // as the expression step.
                        SetProdMargin(drInvoice);
                    }
                }
                // For virtual items, the edited field (Qty, FreeQty or Rate) is passed to
                // blSetVirtualProduct. The row and the grid total are then recomputed, even when
                // SetTotal is false.
                if (objSystemDef.VirtualItem)
                {
                    if (ColumnName == "Qty" || ColumnName == "QtyUnitDesc")
                    {
                        blSetVirtualProduct(drInvoice, "Qty", IsReturn);
                        blCalculateExpression(drInvoice, TranType);
                        blSetTotalForGrid();
                    }
                    else if (ColumnName == "FreeQty" || ColumnName == "FreeQtyUnitDesc")
                    {
                        blSetVirtualProduct(drInvoice, "FreeQty", IsReturn);
                        blCalculateExpression(drInvoice, TranType);
                        blSetTotalForGrid();
                    }
                    else if (ColumnName == "Rate" || ColumnName == "RateUnitDesc")
                    {
                        blSetVirtualProduct(drInvoice, "Rate", IsReturn);
                        blCalculateExpression(drInvoice, TranType);
                        blSetTotalForGrid();
                    }
                }

                // Purchase rate recalculation applies to PINV and PPSL, and to PDRN and PCRN only
                // for price-difference returns. Because && binds tighter than ||, the ReturnTypeID
                // column counts only under PDRN or PCRN.
                if ((TranAlias == "PINV" || TranAlias == "PPSL" || ((TranAlias == "PDRN" || TranAlias == "PCRN") && (long)drInvoice["ReturnTypeID"] == objReturnTypes.PriceDiffID)) &&
                    (ColumnName == "Qty" || ColumnName == "QtyUnitDesc" || ColumnName == "FreeQty" || ColumnName == "FreeQtyUnitDesc" || ColumnName == "Rate" ||
                     ColumnName == "RateUnitDesc" || ColumnName == "MRP" || ColumnName == "SchemeDisc" ||
                     ColumnName == "TradeDisc" || ColumnName == "LotDisc" || ColumnName == "TaxCode" || ColumnName == "ExciseRate" || ColumnName == "SaleRate" ||
                     ColumnName == "NetSaleRate" || ColumnName == "STaxCode" || ColumnName == "PurchaseRate" || ColumnName == "ReturnTypeID" && (TranAlias == "PDRN" || TranAlias == "PCRN")))
                {
                    // Freight goes into the rate calculation only for the two freight types
                    // listed; for any other type it is zero.
                    decimal FreightRate = dsInvoice.Transaction[0].FreightType == "FOB_To_Pay" ||
                        dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)" ? dsInvoice.Transaction[0].FreightAmt : 0.00m;

                    // Branch composition applies when the setting is on and the entry date lies
                    // within the from and to dates, where DateTime.MinValue leaves that end open.
                    // For example, with the from date unset and the to date set, every entry up to
                    // and including the to date qualifies.
                    bool isBranchComp = objSystemDef.BranchComposition && (objSystemDef.BranchCompIDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.BranchCompIDate) &&
                                        (objSystemDef.BranchCompVDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date <= objSystemDef.BranchCompVDate);

                    // The call receives the header's cash discount amount, the freight, the
                    // composition flag and the edited column, and the row and grid are then
                    // recalculated.
                    blCalculateRate(drInvoice, dsInvoice.Transaction[0].CashDiscAmt, FreightRate, isBranchComp, ColumnName);
                    blCalculateExpression(drInvoice, TranType);
                    blSetTotalForGrid();
                }

                // Rates are reset from the last lot when MRP differs from OldMRPValue, or no old
                // value is held. This applies to SRTN and SCRN, or to any incoming return row.
                // Since & binds tighter than ||, the test reads as (SRTN or SCRN) or (StockFlag
                // 'I' and IsReturn).
                if (ColumnName == "MRP" && (OldMRPValue == 0 || (decimal)drInvoice["MRP"] != OldMRPValue) && ((TranAlias == "SRTN" || TranAlias == "SCRN") ||
                    (char)drInvoice["StockFlag"] == 'I' & IsReturn))
                {
                    SetRatesByLastLot(drInvoice, ColumnName, IsReturn);
                    blCalculateExpression(drInvoice, TranType);
                    blSetTotalForGrid();
                }
                else
                if ((ColumnName == "Batch" || ColumnName == "BatchToPrint") && (OldMRPValue == 0 || (decimal)drInvoice["MRP"] != OldMRPValue) && ((TranAlias == "SRTN" || TranAlias == "SCRN") ||
                    (char)drInvoice["StockFlag"] == 'I' & IsReturn))
                {
                    // The same rule runs for Batch or BatchToPrint edits and still compares MRP
                    // with OldMRPValue. A batch edit therefore triggers it only when the current
                    // MRP differs from that value or no old MRP is held.
                    SetRatesByLastLot(drInvoice, ColumnName, IsReturn);
                    blCalculateExpression(drInvoice, TranType);
                    blSetTotalForGrid();
                }
            }
            // This is the message from the first switch or from CheckStock; the other steps add
            // nothing to it.
            return sErrMsg;
        }
    }
}
