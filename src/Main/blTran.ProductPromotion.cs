/*
 * Applies a detail row's promotions to the invoice dataset and undoes promotion effects that no
 * longer qualify. blApplyProductPromotion fetches the row's candidate promotions, then runs fixed
 * sections in order: 'FQ', 'SR', 'SP', 'TP', 'LR', 'LP' and finally 'FP'. Each section calls
 * GetPromotionRow to pick its matching promotion rows and the affected detail rows, writes
 * quantities or discounts into those rows, records what it applied in the PromoDtl marker text
 * through ReplacePromoDtl, and recalculates with blCalculateQty and blCalculateExpression. When a
 * section finds no match, a Revert helper strips its marker. Grid totals are refreshed afterwards
 * and one attribute link row may be added; with no promotions at all, a quantity-change call
 * clears earlier promotion effects instead.
 */
#region NameSpace
using System;
using System.Data;
using System.Linq;

using GeneralClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
#endregion

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region Functions
        /// <summary>
        /// Works on one detail row and returns nothing; every result is written into dsInvoice
        /// rows. IsFromQtyChange makes sections rerun even when PromoDtl already holds their ...M
        /// marker, and it enables the clean-up branch when the product has no promotions.
        /// ApplyScheme enables the stock-limited free-quantity path. ExtraFreeQty switches the
        /// free-quantity section from free units taken out of the entered quantity to free units
        /// added on top of it.
        /// </summary>
        public void blApplyProductPromotion(BrironexDataControls.DataSets.drDetail drDetail, bool IsFromQtyChange, bool ApplyScheme, bool ShowSchemeMsg = true, bool ExtraFreeQty = false)
        {
            // Three gates must all pass: the transaction's ApplyPromotion flag, the system-wide
            // ApplyPromotion flag in objSystemDef, and a positive FKProdID on the row. If any gate
            // fails, the row and its existing promotion markers are left exactly as they are.
            if (dsInvoice.Transaction[0].ApplyPromotion)
            {
                if (objSystemDef.ApplyPromotion && GeneralClass.BrironexConvert.ToInt64(drDetail["FKProdID"]) > 0)
                {
                    // Only these eight transaction aliases take promotions. For any other alias
                    // the method ends without touching the row.
                    if ((TranAlias == "SINV") || (TranAlias == "PINV") || (TranAlias == "SPSL") || (TranAlias == "PPSL") || (TranAlias == "SORD") || (TranAlias == "PORD") || (TranAlias == "SGRN") || (TranAlias == "PGRN"))
                    {
                        dtPromotions dtPromotions = null;
                        // These are the product's candidate promotions for this row. A zero count
                        // skips all sections and goes to the clean-up branch at the end, which
                        // runs only on a quantity change.
                        dtPromotions = blGetProductPromotions(drDetail);

                        if (dtPromotions.Count > 0)
                        {
                            BrironexDataControls.DataSets.drPromotions[] drPromotions = null;
                            // Only rows picked by the Apply filter take part. If none are picked,
                            // no section runs and, unlike the zero-count case, no earlier
                            // promotion effect is cleared.
                            drPromotions = dtPromotions.GetSelectedRows(" Apply ");
                            if (drPromotions.Length != 0)
                            {
                                // These working variables are shared by every section. Each
                                // GetPromotionRow call refreshes most of them through ref, so a
                                // section reads them right after its own call and does not depend
                                // on values left by an earlier section. decFreeQty and decTotalQty
                                // are not passed to GetPromotionRow; the sections set them
                                // directly.
                                DataRow[] drDetails = null;
                                decimal decQty = 0M;
                                decimal decFreeQty = 0M;
                                decimal decTempQty = 0M;
                                decimal decNoOfSchemeApplied = 0M;
                                decimal decTotalQty = 0M;
                                decimal decPrevFreeQty = 0M;
                                decimal decTotalSchemeGivenQty = 0M;
                                decimal decTotGrossAmt = 0M;
                                // blnIsLotUsed is set by GetPromotionRow. It decides whether stock
                                // is read for the row's lot or with lot ID 0, and it is passed to
                                // every ReplacePromoDtl call.
                                bool blnIsLotUsed = false;
                                string strWhere;
                                // blnModQtyWithLink is also set by GetPromotionRow. When true, the
                                // free-quantity section only shows the ratio on the rows and
                                // computes no free units.
                                bool blnModQtyWithLink = false;
                                #region As Per Free Qty
                                // This section runs on a quantity change, or when PromoDtl lacks
                                // PRFQM. On any other call, a row carrying PRFQM keeps its free
                                // quantity exactly as it is.
                                if (IsFromQtyChange || !GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]).Contains("PRFQM"))
                                {
                                    strWhere = "Promotion='FQ' ";
                                    // GetPromotionRow narrows drPromotions to the 'FQ' rows and
                                    // refreshes, through ref, the rows to update (drDetails),
                                    // decQty, decTempQty, decPrevFreeQty, blnIsLotUsed and
                                    // blnModQtyWithLink. A null or empty result sends control to
                                    // the undo branch further down.
                                    GetPromotionRow(ref drPromotions, ref drDetails, ref decQty, ref decTempQty, ref decPrevFreeQty, ref decNoOfSchemeApplied, ref decTotalSchemeGivenQty, ref decTotGrossAmt, ref blnIsLotUsed, drDetail, strWhere, dtPromotions, dsInvoice.Transaction[0].FKPartyID, "PLFQ", ref blnModQtyWithLink);
                                    if (drPromotions != null && drPromotions.Length != 0)
                                    {
                                        // Only the first matching 'FQ' promotion is applied, even
                                        // when several rows match.
                                        BrironexDataControls.DataSets.drPromotions drPromo = drPromotions[0];
                                        if (blnModQtyWithLink)
                                        {
                                            foreach (DataRow dr in drDetails)
                                            {
                                                // Each matched row shows the ratio as text, e.g.
                                                // apply 10 and free 2 give '10+2', with Charged 10,
                                                // Free 2 and FreeQty 0. The PRFS marker stores that
                                                // text padded to 20 characters. The undo code later
                                                // reads exactly 20 characters back after the marker,
                                                // so the two widths must stay in step.
                                                dr["Scheme"] = drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString();
                                                dr["Charged"] = drPromo.PromotionApplyQty;
                                                dr["Free"] = drPromo.PromotionQty;
                                                dr["FreeQty"] = 0;
                                                ReplacePromoDtl(dr, "PRFS", (drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString()).PadRight(20, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 29);
                                                // blCalculateQty runs before blCalculateExpression
                                                // on every touched row throughout this method, so
                                                // the expression step works on the quantities just
                                                // written.
                                                blCalculateQty(dr);
                                                blCalculateExpression(dr, TranType);
                                            }
                                        }
                                        else if (!ExtraFreeQty)
                                        {
                                            // In this path the free units come out of the entered
                                            // quantity. decTotalQty starts as TotQty. When
                                            // PromotionApplyUnit is the character '2', it uses
                                            // TotQtyUnit2 instead and decQty is switched to
                                            // decTempQty.
                                            decFreeQty = 0;
                                            decTotalQty = GeneralClass.BrironexConvert.ToDecimal(drDetail["TotQty"]);
                                            if (drPromo.PromotionApplyUnit == '2')
                                            {
                                                decTotalQty = GeneralClass.BrironexConvert.ToDecimal(drDetail["TotQtyUnit2"]);
                                                decQty = decTempQty;
                                            }
                                            // If decQty is below one apply block, nothing is
                                            // written in this section and the rows keep their
                                            // earlier free-quantity values.
                                            if (decQty >= drPromo.PromotionApplyQty)
                                            {
                                                // decSum is one complete block of charged plus free
                                                // units. decTemp shows whether decQty plus
                                                // decPrevFreeQty fills a whole number of such
                                                // blocks.
                                                decimal decSum = GeneralClass.BrironexConvert.ToDecimal(drPromo.PromotionApplyQty + drPromo.PromotionQty);
                                                decimal decTemp = GeneralClass.BrironexConvert.ToDecimal((decQty + decPrevFreeQty) / decSum);
                                                // Exact-block case: the free share of the whole is
                                                // taken from the total. Example with apply 10, free
                                                // 2, decQty 24 and decPrevFreeQty 0: decTemp is
                                                // 24/12 = 2, so free is 24 − 24×10/12 = 4, and a
                                                // TotQty of 24 becomes 20.
                                                if ((decTemp - GeneralClass.BrironexConvert.ToInt64(decTemp)) == 0)
                                                {
                                                    decFreeQty = (decQty + decPrevFreeQty) - ((decQty + decPrevFreeQty) * (drPromo.PromotionApplyQty / decSum));
                                                    // Rounding to four places absorbs the repeating
                                                    // decimal of apply/decSum, such as 10/12. Only the
                                                    // increase over decPrevFreeQty is then subtracted
                                                    // from the total.
                                                    decFreeQty = Math.Round(decFreeQty, 4, MidpointRounding.AwayFromZero);
                                                    decTotalQty = decTotalQty - (decFreeQty - decPrevFreeQty);
                                                }
                                                else
                                                {
                                                    // Otherwise one free block is given per whole apply
                                                    // block of decQty, and the int cast truncates the
                                                    // division. Example: decQty 25 with apply 10 and
                                                    // free 2 gives (int)2.5 × 2 = 4.
                                                    decFreeQty = (int)(decQty / drPromo.PromotionApplyQty) * drPromo.PromotionQty;
                                                    // If the product cannot be sold loose and total plus
                                                    // free has a fractional part, the free units are
                                                    // deducted from the total. Example: decQty and total
                                                    // 24.5 give free 4; the sum 28.5 is fractional, so
                                                    // the total drops to 20.5. A whole-number sum leaves
                                                    // the total unchanged.
                                                    if (!GeneralClass.BrironexConvert.ToBoolean(drDetail["SellLoose"]) && GeneralClass.BrironexConvert.ToDecimal(decTotalQty + decFreeQty) - (int)(decTotalQty + decFreeQty) != 0)
                                                    {
                                                        decTotalQty = decTotalQty - decFreeQty;
                                                    }
                                                }

                                                // Available stock decides whether the full scheme
                                                // can be given. It is read in the promotion's
                                                // PromotionUnit, and FKLocationID is passed as text
                                                // right-padded with spaces to 12 characters.
                                                decimal decStock = 0;
                                                if (blnIsLotUsed)
                                                {
                                                    // With lots, stock is read for the row's FKLotID.
                                                    // When ModeForm is 1, the row's pTotalQty (for
                                                    // PromotionUnit 1) or pTotalQtyUnit2 is added back,
                                                    // but only when FKLotID still equals pFKLotID;
                                                    // otherwise nothing is added.
                                                    decStock = blGetProdStock(GeneralClass.BrironexConvert.ToInt64(drDetail["FKProdID"]), GeneralClass.BrironexConvert.ToString(drDetail["FKLocationID"]).PadRight(12, ' '), dsInvoice.Transaction[0].EntryDate, TranType, TranAlias, drDetail.FKLotID, drPromo.PromotionUnit);
                                                    if ((GeneralClass.BrironexConvert.ToInt64(drDetail["ModeForm"]) == 1) && (drDetail.FKLotID == drDetail.pFKLotID))
                                                    {
                                                        if (drPromo.PromotionUnit == 1)
                                                        {
                                                            decStock = decStock + GeneralClass.BrironexConvert.ToDecimal(drDetail["pTotalQty"]);
                                                        }
                                                        else
                                                        {
                                                            decStock = decStock + GeneralClass.BrironexConvert.ToDecimal(drDetail["pTotalQtyUnit2"]);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Without lots, stock is read with lot ID 0. When
                                                    // ModeForm is 1, the earlier quantity is added back
                                                    // with no lot comparison.
                                                    decStock = blGetProdStock(GeneralClass.BrironexConvert.ToInt64(drDetail["FKProdID"]), GeneralClass.BrironexConvert.ToString(drDetail["FKLocationID"]).PadRight(12, ' '), dsInvoice.Transaction[0].EntryDate, TranType, TranAlias, 0, drPromo.PromotionUnit);
                                                    if ((GeneralClass.BrironexConvert.ToInt64(drDetail["ModeForm"]) == 1))
                                                    {
                                                        if (drPromo.PromotionUnit == 1)
                                                        {
                                                            decStock = decStock + GeneralClass.BrironexConvert.ToDecimal(drDetail["pTotalQty"]);
                                                        }
                                                        else
                                                        {
                                                            decStock = decStock + GeneralClass.BrironexConvert.ToDecimal(drDetail["pTotalQtyUnit2"]);
                                                        }
                                                    }
                                                }

                                                // When set, blnIsPartSchemeApplied makes the regular
                                                // distribution further down skip. It is set either
                                                // because the stock-limited path has already written
                                                // the rows, or because the call did not come from a
                                                // quantity change.
                                                bool blnIsPartSchemeApplied = false;
                                                // The stock-limited path runs only with ApplyScheme,
                                                // only for SINV and SPSL, and only when stock is
                                                // below decQty plus decFreeQty. In the exact-block
                                                // case the added term is 0, because there the free
                                                // units were already taken out of the total.
                                                if (ApplyScheme && ((TranAlias == "SINV") || (TranAlias == "SPSL")) && decStock < (decQty + (((decTemp - GeneralClass.BrironexConvert.ToInt64(decTemp)) == 0) ? 0 : decFreeQty)))
                                                {
                                                    blnIsPartSchemeApplied = true;
                                                    // The free quantity is cut to what stock can carry:
                                                    // the free share of the stock, floored and then
                                                    // rounded down to a multiple of PromotionQty.
                                                    // Example with apply 10, free 2 and stock 30: 30 −
                                                    // 30×10/12 = 5, floor gives 5, 5/2 = 2.5 is cast to
                                                    // 2, and 2 × 2 gives 4.
                                                    decFreeQty = (int)(Math.Floor(Math.Round(decStock - (GeneralClass.BrironexConvert.ToDecimal(drPromo.PromotionApplyQty / (drPromo.PromotionApplyQty + drPromo.PromotionQty))) * decStock, 4, MidpointRounding.AwayFromZero)) / drPromo.PromotionQty) * drPromo.PromotionQty;

                                                    // decTemp is now computed from stock, not from the
                                                    // request. Stock 30 over a block of 12 gives 2.5,
                                                    // which is not a whole number of blocks.
                                                    decTemp = GeneralClass.BrironexConvert.ToDecimal(decStock / decSum);
                                                    // With AllowPartScheme and a partial block of stock,
                                                    // each matched row shows the ratio instead of a free
                                                    // quantity. Every row's Qty is set to the whole
                                                    // decStock value.
                                                    if (dsInvoice.Transaction[0].AllowPartScheme && ((decTemp - GeneralClass.BrironexConvert.ToInt64(decTemp)) != 0))
                                                    {
                                                        foreach (DataRow dr in drDetails)
                                                        {
                                                            dr["Scheme"] = drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString();
                                                            dr["Charged"] = drPromo.PromotionApplyQty;
                                                            dr["Free"] = drPromo.PromotionQty;
                                                            dr["FreeQty"] = 0;
                                                            // Every matched row receives the same decStock value
                                                            // as its Qty.
                                                            dr["Qty"] = decStock;
                                                            ReplacePromoDtl(dr, "PRFS", (drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString()).PadRight(20, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 29);
                                                            blCalculateQty(dr);
                                                            blCalculateExpression(dr, TranType);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A single matched row takes the capped free
                                                        // quantity directly. Example: stock 30 and free 4
                                                        // give FreeQty 4 and Qty 26, and Scheme shows the
                                                        // FreeQty value as text. The PRFQ marker stores the
                                                        // free quantity padded to 9 characters, the width
                                                        // the undo code reads back.
                                                        if (drDetails.Length == 1)
                                                        {
                                                            drDetail["FreeQty"] = decFreeQty;
                                                            drDetail["Qty"] = decStock - decFreeQty;
                                                            drDetail["Scheme"] = GeneralClass.BrironexConvert.ToString(drDetail["FreeQty"]);
                                                            drDetail["Charged"] = 0;
                                                            drDetail["Free"] = 0;
                                                            ReplacePromoDtl(drDetail, "PRFQ", GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"])).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 18);
                                                            blCalculateQty(drDetail);
                                                            blCalculateExpression(drDetail, TranType);
                                                        }
                                                        else
                                                        {
                                                            // Several rows share the capped free quantity.
                                                            // decRemainFreeQty tracks what is still to be given,
                                                            // and decStock is used up row by row, so later rows
                                                            // see only the stock left by earlier ones. Each
                                                            // row's total comes from its TotalQty, or
                                                            // TotalQtyUnit2 for apply unit '2'.
                                                            decimal decRemainFreeQty = decFreeQty;
                                                            decimal decTempFreeQty = 0M;
                                                            foreach (DataRow dr in drDetails)
                                                            {
                                                                decTempFreeQty = 0;
                                                                decTotalQty = GeneralClass.BrironexConvert.ToDecimal(dr["TotalQty"]);
                                                                if (drPromo.PromotionApplyUnit == '2')
                                                                {
                                                                    decTotalQty = GeneralClass.BrironexConvert.ToDecimal(dr["TotalQtyUnit2"]);
                                                                }

                                                                // A row larger than the remaining stock is capped to
                                                                // that stock, and its free units are whole blocks of
                                                                // decSum within it. Example: stock 30 with apply 10
                                                                // and free 2 gives floor(30/12) × 2 = 4. An uncapped
                                                                // row uses whole apply blocks of its TotQty instead.
                                                                if (decTotalQty > decStock)
                                                                {
                                                                    decTotalQty = decStock;
                                                                    decTempFreeQty = Math.Floor(decTotalQty / decSum) * drPromo.PromotionQty;
                                                                }
                                                                else
                                                                {
                                                                    decTempFreeQty = Math.Floor(GeneralClass.BrironexConvert.ToDecimal(dr["TotQty"]) / drPromo.PromotionApplyQty) * drPromo.PromotionQty;
                                                                }

                                                                // This check can take away one free block. Example:
                                                                // an uncapped row with total and TotQty 24, apply 10
                                                                // and free 2 first gets floor(24/10) × 2 = 4. Since
                                                                // 24 − 4 = 20 is below 10 × 4 = 40, the estimate
                                                                // falls to 2.
                                                                if (decTotalQty - decTempFreeQty < drPromo.PromotionApplyQty * decTempFreeQty)
                                                                {
                                                                    decTempFreeQty -= drPromo.PromotionQty;
                                                                }

                                                                // A row left with positive free units gets FreeQty,
                                                                // Qty = total minus free, Scheme as text and the
                                                                // PRFQ marker, and its share is taken off
                                                                // decRemainFreeQty.
                                                                if (decTempFreeQty > 0)
                                                                {
                                                                    dr["FreeQty"] = decTempFreeQty;
                                                                    dr["Qty"] = decTotalQty - GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"]);
                                                                    dr["Scheme"] = GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"]));
                                                                    dr["Charged"] = 0;
                                                                    dr["Free"] = 0;
                                                                    ReplacePromoDtl(dr, "PRFQ", GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"])).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 18);
                                                                    decRemainFreeQty -= GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"]);
                                                                }
                                                                else
                                                                {
                                                                    // A row with no free units left is reset to Qty =
                                                                    // its total, an empty Scheme and zero FreeQty, and
                                                                    // its PRFQ marker is removed.
                                                                    dr["FreeQty"] = 0;
                                                                    dr["Qty"] = decTotalQty;
                                                                    dr["Scheme"] = "";
                                                                    dr["Charged"] = 0;
                                                                    dr["Free"] = 0;
                                                                    RevertPromoDtl(dr, "PRFQ", "PLFQ", 18);
                                                                }

                                                                // On this path, stock left is reduced by the row's
                                                                // total only. The free units are already part of
                                                                // that total, since Qty was set to the total minus
                                                                // free.
                                                                decStock = decStock - decTotalQty;
                                                                blCalculateQty(dr);
                                                                blCalculateExpression(dr, TranType);
                                                            }
                                                            // Any free quantity not placed on the matched rows
                                                            // is added to drDetail's own FreeQty. drDetail's Qty
                                                            // becomes its TotQty (or TotQtyUnit2) minus that
                                                            // remainder.
                                                            if (decRemainFreeQty > 0)
                                                            {
                                                                decTotalQty = GeneralClass.BrironexConvert.ToDecimal(drDetail["TotQty"]);
                                                                if (drPromo.PromotionApplyUnit == '2')
                                                                {
                                                                    decTotalQty = GeneralClass.BrironexConvert.ToDecimal(drDetail["TotQtyUnit2"]);
                                                                }
                                                                drDetail["FreeQty"] = GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"]) + decRemainFreeQty;
                                                                drDetail["Qty"] = decTotalQty - decRemainFreeQty;
                                                                drDetail["Scheme"] = GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"]));
                                                                drDetail["Charged"] = 0;
                                                                drDetail["Free"] = 0;
                                                                ReplacePromoDtl(drDetail, "PRFQ", GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"])).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 18);
                                                                blCalculateQty(drDetail);
                                                                blCalculateExpression(drDetail, TranType);
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (!IsFromQtyChange)
                                                {
                                                    blnIsPartSchemeApplied = true;
                                                }

                                                if (!blnIsPartSchemeApplied)
                                                {
                                                    // Regular distribution. With AllowPartScheme and a
                                                    // request that is not whole blocks, rows show the
                                                    // ratio with FreeQty 0. Their Qty is left as it is,
                                                    // unlike the stock-limited path, which also sets
                                                    // Qty.
                                                    decTemp = GeneralClass.BrironexConvert.ToDecimal((decQty + decPrevFreeQty) / decSum);
                                                    if (dsInvoice.Transaction[0].AllowPartScheme && ((decTemp - GeneralClass.BrironexConvert.ToInt64(decTemp)) != 0))
                                                    {
                                                        foreach (DataRow dr in drDetails)
                                                        {
                                                            dr["Scheme"] = drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString();
                                                            dr["Charged"] = drPromo.PromotionApplyQty;
                                                            dr["Free"] = drPromo.PromotionQty;
                                                            dr["FreeQty"] = 0;
                                                            ReplacePromoDtl(dr, "PRFS", (drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString()).PadRight(20, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 29);
                                                            blCalculateQty(dr);
                                                            blCalculateExpression(dr, TranType);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // decTotalSchemeAppliedQty is the pool of free units
                                                        // still to be spread over the matched rows.
                                                        decimal decTotalSchemeAppliedQty = decFreeQty;
                                                        decimal decSchemeOnLot = 0M;
                                                        // drDetail's Qty is set to the adjusted decTotalQty
                                                        // only in the exact-block case, or when a product
                                                        // that cannot be sold loose ends up with a
                                                        // fractional free quantity. Otherwise the entered
                                                        // Qty stays.
                                                        if (((decTemp - GeneralClass.BrironexConvert.ToInt64(decTemp)) == 0) || (!GeneralClass.BrironexConvert.ToBoolean(drDetail["SellLoose"]) && (decFreeQty - GeneralClass.BrironexConvert.ToInt64(decFreeQty)) != 0))
                                                        {
                                                            drDetail["Qty"] = decTotalQty;
                                                            blCalculateQty(drDetail);
                                                        }

                                                        foreach (DataRow dr in drDetails)
                                                        {
                                                            decSchemeOnLot = 0;
                                                            // Each row qualifies on its own quantity in the
                                                            // apply unit: '1' uses TotQty, otherwise
                                                            // TotQtyUnit2. A row below one apply block is
                                                            // cleared to an empty Scheme and zero FreeQty.
                                                            if (((drPromo.PromotionApplyUnit == '1') ? GeneralClass.BrironexConvert.ToDecimal(dr["TotQty"]) : GeneralClass.BrironexConvert.ToDecimal(dr["TotQtyUnit2"])) >= drPromo.PromotionApplyQty)
                                                            {
                                                                // A qualifying row reached after the pool is empty
                                                                // keeps its existing Scheme and FreeQty. It still
                                                                // gets Charged and Free zeroed and its PRFQ marker
                                                                // rewritten from FreeQty.
                                                                if (decTotalSchemeAppliedQty > 0)
                                                                {
                                                                    // Free units are proportional to the row's quantity
                                                                    // and truncated only after the multiplication.
                                                                    // Example: 25/10 × 2 = 5, which is then capped at
                                                                    // what is left in the pool.
                                                                    decSchemeOnLot = (int)((((drPromo.PromotionApplyUnit == '1') ? GeneralClass.BrironexConvert.ToDecimal(dr["TotQty"]) : GeneralClass.BrironexConvert.ToDecimal(dr["TotQtyUnit2"])) / drPromo.PromotionApplyQty) * drPromo.PromotionQty);

                                                                    if (decSchemeOnLot <= decTotalSchemeAppliedQty)
                                                                    {
                                                                        dr["Scheme"] = decSchemeOnLot;
                                                                    }
                                                                    else
                                                                    {
                                                                        dr["Scheme"] = decTotalSchemeAppliedQty;
                                                                    }
                                                                    // FreeQty copies Scheme, so both hold the same
                                                                    // number, and that number leaves the pool.
                                                                    dr["FreeQty"] = dr["Scheme"];
                                                                    decTotalSchemeAppliedQty -= GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"]);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                dr["Scheme"] = "";
                                                                dr["FreeQty"] = 0;
                                                            }
                                                            dr["Charged"] = 0;
                                                            dr["Free"] = 0;
                                                            // Here the marker text comes from the FreeQty value
                                                            // as it stands, not from a decimal conversion as in
                                                            // the stock-limited path.
                                                            ReplacePromoDtl(dr, "PRFQ", GeneralClass.BrironexConvert.ToString(dr["FreeQty"]).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 18);
                                                            blCalculateQty(dr);
                                                            blCalculateExpression(dr, TranType);
                                                        }

                                                        // Free units not placed on any matched row go onto
                                                        // drDetail's FreeQty and Scheme. Its Qty is not
                                                        // changed here, unlike the stock-limited path.
                                                        if (decTotalSchemeAppliedQty > 0)
                                                        {
                                                            drDetail["FreeQty"] = GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"]) + decTotalSchemeAppliedQty;
                                                            drDetail["Scheme"] = drDetail["FreeQty"].ToString();
                                                            drDetail["Charged"] = 0;
                                                            drDetail["Free"] = 0;
                                                            ReplacePromoDtl(drDetail, "PRFQ", GeneralClass.BrironexConvert.ToString(drDetail["FreeQty"]).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 18);
                                                            blCalculateQty(drDetail);
                                                            blCalculateExpression(drDetail, TranType);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            #region Apply Qty Increase
                                            // ExtraFreeQty path: free units are given on top of
                                            // the charged quantity instead of coming out of it.
                                            // decSum is only the apply quantity, and
                                            // decPrevFreeQty is not read. Rows below one apply
                                            // block are left untouched.
                                            decFreeQty = 0;
                                            decTotalQty = GeneralClass.BrironexConvert.ToDecimal(drDetail["TotQty"]);
                                            if (drPromo.PromotionApplyUnit == '2')
                                            {
                                                decTotalQty = GeneralClass.BrironexConvert.ToDecimal(drDetail["TotQtyUnit2"]);
                                                decQty = decTempQty;
                                            }
                                            if (decQty >= drPromo.PromotionApplyQty)
                                            {
                                                decimal decSum = GeneralClass.BrironexConvert.ToDecimal(drPromo.PromotionApplyQty);
                                                decimal decTemp = GeneralClass.BrironexConvert.ToDecimal(decQty / decSum);
                                                // Example: decQty 25 with apply 10 and free 2 gives
                                                // decFreeQty (int)2.5 × 2 = 4, and all 25 stay
                                                // charged.
                                                decFreeQty = (int)(decQty / drPromo.PromotionApplyQty) * drPromo.PromotionQty;
                                                decimal decStock = 0;
                                                if (blnIsLotUsed)
                                                {
                                                    // Stock is read and adjusted for ModeForm 1 the same
                                                    // way as in the other path: lot-specific only while
                                                    // the lot is unchanged, otherwise with lot ID 0.
                                                    decStock = blGetProdStock(GeneralClass.BrironexConvert.ToInt64(drDetail["FKProdID"]), GeneralClass.BrironexConvert.ToString(drDetail["FKLocationID"]).PadRight(12, ' '), dsInvoice.Transaction[0].EntryDate, TranType, TranAlias, drDetail.FKLotID, drPromo.PromotionUnit);
                                                    if ((GeneralClass.BrironexConvert.ToInt64(drDetail["ModeForm"]) == 1) && (drDetail.FKLotID == drDetail.pFKLotID))
                                                    {
                                                        if (drPromo.PromotionUnit == 1)
                                                        {
                                                            decStock = decStock + GeneralClass.BrironexConvert.ToDecimal(drDetail["pTotalQty"]);
                                                        }
                                                        else
                                                        {
                                                            decStock = decStock + GeneralClass.BrironexConvert.ToDecimal(drDetail["pTotalQtyUnit2"]);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    decStock = blGetProdStock(GeneralClass.BrironexConvert.ToInt64(drDetail["FKProdID"]), GeneralClass.BrironexConvert.ToString(drDetail["FKLocationID"]).PadRight(12, ' '), dsInvoice.Transaction[0].EntryDate, TranType, TranAlias, 0, drPromo.PromotionUnit);
                                                    if ((GeneralClass.BrironexConvert.ToInt64(drDetail["ModeForm"]) == 1))
                                                    {
                                                        if (drPromo.PromotionUnit == 1)
                                                        {
                                                            decStock = decStock + GeneralClass.BrironexConvert.ToDecimal(drDetail["pTotalQty"]);
                                                        }
                                                        else
                                                        {
                                                            decStock = decStock + GeneralClass.BrironexConvert.ToDecimal(drDetail["pTotalQtyUnit2"]);
                                                        }
                                                    }
                                                }

                                                // As in the other path, this flag makes the regular
                                                // distribution further down skip once the
                                                // stock-limited path has written the rows.
                                                bool blnIsPartSchemeApplied = false;
                                                // In this mode, when ApplyScheme is set and stock
                                                // cannot cover the charged and free quantity, the free
                                                // quantity is bounded by stock, whatever the document
                                                // alias. Otherwise the fallback distribution below runs.
                                                if (ApplyScheme && decStock < (decQty + decFreeQty))
                                                {
                                                    blnIsPartSchemeApplied = true;
                                                    // The cap uses the same free-share formula as the
                                                    // other path, with apply/(apply + free), even though
                                                    // decSum here is only the apply quantity. With apply
                                                    // 10, free 2 and stock 30 it still yields 4.
                                                    decFreeQty = (int)(Math.Floor(Math.Round(decStock - (GeneralClass.BrironexConvert.ToDecimal(drPromo.PromotionApplyQty / (drPromo.PromotionApplyQty + drPromo.PromotionQty))) * decStock, 4, MidpointRounding.AwayFromZero)) / drPromo.PromotionQty) * drPromo.PromotionQty;
                                                    // decTemp is stock over the apply quantity. Stock 30
                                                    // gives 3, a whole number, so the ratio display is
                                                    // skipped and the free units are distributed.
                                                    decTemp = decStock / decSum;
                                                    if (dsInvoice.Transaction[0].AllowPartScheme && ((decTemp - GeneralClass.BrironexConvert.ToInt64(decTemp)) != 0))
                                                    {
                                                        foreach (DataRow dr in drDetails)
                                                        {
                                                            dr["Scheme"] = drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString();
                                                            dr["Charged"] = drPromo.PromotionApplyQty;
                                                            dr["Free"] = drPromo.PromotionQty;
                                                            dr["FreeQty"] = 0;
                                                            // As in the other path, every matched row's Qty
                                                            // becomes the whole decStock value.
                                                            dr["Qty"] = decStock;
                                                            ReplacePromoDtl(dr, "PRFS", (drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString()).PadRight(20, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 29);
                                                            blCalculateQty(dr);
                                                            blCalculateExpression(dr, TranType);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Distribution across rows follows the same steps as
                                                        // the other path. The one difference is how much
                                                        // stock each row uses up, shown below.
                                                        decimal decRemainFreeQty = decFreeQty;
                                                        decimal decTempFreeQty = 0M;
                                                        foreach (DataRow dr in drDetails)
                                                        {
                                                            decTempFreeQty = 0;
                                                            decTotalQty = GeneralClass.BrironexConvert.ToDecimal(dr["TotalQty"]);
                                                            if (drPromo.PromotionApplyUnit == '2')
                                                            {
                                                                decTotalQty = GeneralClass.BrironexConvert.ToDecimal(dr["TotalQtyUnit2"]);
                                                            }

                                                            if (decTotalQty > decStock)
                                                            {
                                                                decTotalQty = decStock;
                                                                // Here the capped row's free quantity is the number
                                                                // of apply blocks multiplied by the free
                                                                // quantity.
                                                                decTempFreeQty = Math.Floor(decTotalQty / decSum) * drPromo.PromotionQty;
                                                            }
                                                            else
                                                            {
                                                                // An uncapped row gets one free block per whole
                                                                // apply block of its TotQty. The check just below
                                                                // can still remove one block.
                                                                decTempFreeQty = Math.Floor(GeneralClass.BrironexConvert.ToDecimal(dr["TotQty"]) / drPromo.PromotionApplyQty) * drPromo.PromotionQty;
                                                            }

                                                            if (decTotalQty - decTempFreeQty < drPromo.PromotionApplyQty * decTempFreeQty)
                                                            {
                                                                decTempFreeQty -= drPromo.PromotionQty;
                                                            }

                                                            if (decTempFreeQty > 0)
                                                            {
                                                                // Qty is the row total minus its free units here
                                                                // too.
                                                                dr["FreeQty"] = decTempFreeQty;
                                                                dr["Qty"] = decTotalQty - GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"]);
                                                                dr["Scheme"] = GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"]));
                                                                dr["Charged"] = 0;
                                                                dr["Free"] = 0;
                                                                ReplacePromoDtl(dr, "PRFQ", GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"])).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 18);
                                                                decRemainFreeQty -= GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"]);
                                                            }
                                                            else
                                                            {
                                                                dr["FreeQty"] = 0;
                                                                dr["Qty"] = decTotalQty;
                                                                dr["Scheme"] = "";
                                                                dr["Charged"] = 0;
                                                                dr["Free"] = 0;
                                                                RevertPromoDtl(dr, "PRFQ", "PLFQ", 18);
                                                            }

                                                            // Unlike the other path, stock left falls by the
                                                            // row's total plus its free units. Example: stock
                                                            // 30, row total 20 and free 4 leave 6 for the next
                                                            // row.
                                                            decStock = decStock - (decTotalQty + decTempFreeQty);
                                                            blCalculateQty(dr);
                                                            blCalculateExpression(dr, TranType);
                                                        }
                                                        // Leftover free quantity goes onto drDetail, whose
                                                        // Qty becomes its total minus that leftover.
                                                        if (decRemainFreeQty > 0)
                                                        {
                                                            decTotalQty = GeneralClass.BrironexConvert.ToDecimal(drDetail["TotQty"]);
                                                            if (drPromo.PromotionApplyUnit == '2')
                                                            {
                                                                decTotalQty = GeneralClass.BrironexConvert.ToDecimal(drDetail["TotQtyUnit2"]);
                                                            }
                                                            drDetail["FreeQty"] = GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"]) + decRemainFreeQty;
                                                            drDetail["Qty"] = decTotalQty - decRemainFreeQty;
                                                            drDetail["Scheme"] = GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"]));
                                                            drDetail["Charged"] = 0;
                                                            drDetail["Free"] = 0;
                                                            ReplacePromoDtl(drDetail, "PRFQ", GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"])).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 18);
                                                            blCalculateQty(drDetail);
                                                            blCalculateExpression(drDetail, TranType);
                                                        }
                                                    }
                                                }
                                                // Regular distribution for this mode. It runs
                                                // whenever the stock cap was not applied; there is
                                                // no skip for calls that do not come from a quantity
                                                // change.
                                                if (!blnIsPartSchemeApplied)
                                                {
                                                    // With AllowPartScheme and decQty not a whole number
                                                    // of apply blocks, e.g. 25/10 = 2.5, rows show the
                                                    // ratio instead of a free quantity.
                                                    decTemp = decQty / decSum;
                                                    if (dsInvoice.Transaction[0].AllowPartScheme && ((decTemp - GeneralClass.BrironexConvert.ToInt64(decTemp)) != 0))
                                                    {
                                                        foreach (DataRow dr in drDetails)
                                                        {
                                                            dr["Scheme"] = drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString();
                                                            dr["Charged"] = drPromo.PromotionApplyQty;
                                                            dr["Free"] = drPromo.PromotionQty;
                                                            dr["FreeQty"] = 0;
                                                            ReplacePromoDtl(dr, "PRFS", (drPromo.PromotionApplyQty.ToString() + "+" + drPromo.PromotionQty.ToString()).PadRight(20, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 29);
                                                            blCalculateQty(dr);
                                                            blCalculateExpression(dr, TranType);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Free units are spread the same way as in the other
                                                        // path. drDetail's Qty is never reset here, because
                                                        // no free units were deducted from the total in this
                                                        // mode.
                                                        decimal decTotalSchemeAppliedQty = decFreeQty;
                                                        decimal decSchemeOnLot = 0M;
                                                        foreach (DataRow dr in drDetails)
                                                        {
                                                            decSchemeOnLot = 0;
                                                            if (((drPromo.PromotionApplyUnit == '1') ? GeneralClass.BrironexConvert.ToDecimal(dr["TotQty"]) : GeneralClass.BrironexConvert.ToDecimal(dr["TotQtyUnit2"])) >= drPromo.PromotionApplyQty)
                                                            {
                                                                if (decTotalSchemeAppliedQty > 0)
                                                                {
                                                                    // The proportional share is truncated after
                                                                    // multiplying. Example: 25/10 × 2 = 5, capped at the
                                                                    // remaining pool.
                                                                    decSchemeOnLot = (int)((((drPromo.PromotionApplyUnit == '1') ? GeneralClass.BrironexConvert.ToDecimal(dr["TotQty"]) : GeneralClass.BrironexConvert.ToDecimal(dr["TotQtyUnit2"])) / drPromo.PromotionApplyQty) * drPromo.PromotionQty);

                                                                    if (decSchemeOnLot <= decTotalSchemeAppliedQty)
                                                                    {
                                                                        dr["Scheme"] = decSchemeOnLot;
                                                                    }
                                                                    else
                                                                    {
                                                                        dr["Scheme"] = decTotalSchemeAppliedQty;
                                                                    }
                                                                    dr["FreeQty"] = dr["Scheme"];
                                                                    decTotalSchemeAppliedQty -= GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"]);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                dr["Scheme"] = "";
                                                                dr["FreeQty"] = 0;
                                                            }
                                                            dr["Charged"] = 0;
                                                            dr["Free"] = 0;
                                                            ReplacePromoDtl(dr, "PRFQ", GeneralClass.BrironexConvert.ToString(dr["FreeQty"]).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 18);
                                                            blCalculateQty(dr);
                                                            blCalculateExpression(dr, TranType);
                                                        }

                                                        if (decTotalSchemeAppliedQty > 0)
                                                        {
                                                            // Whatever is left of the pool is added to
                                                            // drDetail's FreeQty and shown in its Scheme.
                                                            drDetail["FreeQty"] = GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"]) + decTotalSchemeAppliedQty;
                                                            drDetail["Scheme"] = drDetail["FreeQty"].ToString();
                                                            drDetail["Charged"] = 0;
                                                            drDetail["Free"] = 0;
                                                            ReplacePromoDtl(drDetail, "PRFQ", GeneralClass.BrironexConvert.ToString(drDetail["FreeQty"]).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFQ", 18);
                                                            blCalculateQty(drDetail);
                                                            blCalculateExpression(drDetail, TranType);
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                    else
                                    {
                                        // No 'FQ' promotion matched, so any earlier free quantity
                                        // is undone. The value is read from the 9 characters after
                                        // 'PRFQ', the width used when it was written, and is 0
                                        // when PromoDtl lacks '~PRFQ'. The direct (string) cast
                                        // needs PromoDtl to hold a string and fails on DBNull.
                                        decimal decTempSchemeQty = ((string)drDetail["PromoDtl"]).Contains("~PRFQ") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDetail["PromoDtl"]).Substring(((string)drDetail["PromoDtl"]).IndexOf("PRFQ") + 4, 9)) : 0;
                                        if (decTempSchemeQty > 0)
                                        {
                                            // On a call that is not from a quantity change, the
                                            // free units go back into Qty (Qty += FreeQty) and any
                                            // PRSC marker is reverted. On a quantity change, Qty
                                            // stays as entered.
                                            if (!IsFromQtyChange)
                                            {
                                                drDetail["Qty"] = GeneralClass.BrironexConvert.ToDecimal(drDetail["Qty"]) + GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"]);
                                                if (((string)drDetail["PromoDtl"]).Contains("~PRSC"))
                                                {
                                                    RevertPromoDtl(drDetail, "PRSC", "PLSC", 29);
                                                }
                                            }

                                            // FreeQty and Scheme are cleared and the PRFQ marker
                                            // removed before recalculating.
                                            drDetail["FreeQty"] = 0;
                                            drDetail["Scheme"] = "";
                                            RevertPromoDtl(drDetail, "PRFQ", "PLFQ", 18);
                                            blCalculateQty(drDetail);
                                            blCalculateExpression(drDetail, TranType);
                                        }
                                        // An earlier ratio display is undone the same way.
                                        // Substring needs at least 20 characters after 'PRFS',
                                        // which the 20-character padding at write time provides.
                                        // Any value found clears Scheme, Charged and Free and
                                        // removes the marker.
                                        string strTempScheme = ((string)drDetail["PromoDtl"]).Contains("~PRFS") ? ((string)drDetail["PromoDtl"]).Substring(((string)drDetail["PromoDtl"]).IndexOf("PRFS") + 4, 20) : "";
                                        if (strTempScheme != "")
                                        {
                                            drDetail["Scheme"] = "";
                                            drDetail["Charged"] = 0;
                                            drDetail["Free"] = 0;
                                            RevertPromoDtl(drDetail, "PRFS", "PLFQ", 29);
                                            blCalculateQty(drDetail);
                                            blCalculateExpression(drDetail, TranType);
                                        }
                                    }
                                }
                                #endregion
                                #region As Per Rate Per Rate
                                // The 'SR' section is skipped when PromoDtl carries PRSRM, unless
                                // the call is a quantity change. Every matching promotion row is
                                // applied in turn, not only the first.
                                if (IsFromQtyChange || !GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]).Contains("PRSRM"))
                                {
                                    strWhere = "Promotion='SR' ";
                                    GetPromotionRow(ref drPromotions, ref drDetails, ref decQty, ref decTempQty, ref decPrevFreeQty, ref decNoOfSchemeApplied, ref decTotalSchemeGivenQty, ref decTotGrossAmt, ref blnIsLotUsed, drDetail, strWhere, dtPromotions, dsInvoice.Transaction[0].FKPartyID, "PLSR", ref blnModQtyWithLink);
                                    if (drPromotions != null && drPromotions.Length != 0)
                                    {
                                        foreach (BrironexDataControls.DataSets.drPromotions drPromo in drPromotions)
                                        {
                                            // The qualifying quantity is decQty, or decTempQty
                                            // when PromotionApplyUnit is '2'.
                                            decTotalQty = decQty;
                                            if (drPromo.PromotionApplyUnit == '2')
                                            {
                                                decTotalQty = decTempQty;
                                            }
                                            if (decTotalQty >= drPromo.PromotionApplyQty)
                                            {
                                                #region Rate Factor Change
                                                // RateFactor defaults to 1. Color must hold a
                                                // string; the direct cast fails on DBNull. A value
                                                // longer than 11 characters that starts with
                                                // 'RateFactor:' supplies up to 9 characters after
                                                // the prefix, so 'RateFactor:12' gives 12.
                                                int RateFactor = 1;
                                                if (((string)drDetail["Color"]).Length > 11)
                                                {
                                                    if (((string)drDetail["Color"]).Substring(0, 11) == "RateFactor:")
                                                    {
                                                        RateFactor = GeneralClass.BrironexConvert.ToInt32(((string)drDetail["Color"]).Substring(11, Math.Min(((string)drDetail["Color"]).Length - 11, 9)));
                                                    }
                                                }
                                                #endregion
                                                // blGetGrossAmt receives PromotionUnit, the row's
                                                // RateUnit as a char, PromotionAmt, 1, ProdConv1 and
                                                // RateFactor, and its result replaces the
                                                // decTotGrossAmt left by GetPromotionRow.
                                                // Convert.ToChar needs RateUnit to be a
                                                // one-character value, and ProdConv1 is unboxed with
                                                // a plain (decimal) cast, so it must hold a decimal.
                                                decTotGrossAmt = blGetGrossAmt(drPromo.PromotionUnit, Convert.ToChar(drDetail["RateUnit"]), drPromo.PromotionAmt, 1, (decimal)(drDetail["ProdConv1"]), RateFactor);
                                                foreach (DataRow dr in drDetails)
                                                {
                                                    // SchemeDisc is only ever raised here: a row that
                                                    // already holds a larger value keeps it along with
                                                    // its SchemeDiscType. ReplacePromoDtl is still
                                                    // called with decTotGrossAmt either way.
                                                    if (GeneralClass.BrironexConvert.ToDecimal(dr["SchemeDisc"]) < decTotGrossAmt)
                                                    {
                                                        dr["SchemeDisc"] = decTotGrossAmt;
                                                        dr["SchemeDiscType"] = "R";
                                                    }
                                                    ReplacePromoDtl(dr, "PRSR", GeneralClass.BrironexConvert.ToString(decTotGrossAmt).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLSR", 18);
                                                    blCalculateExpression(dr, TranType);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no 'SR' promotion, the PRSR effect is reverted on
                                        // the rows GetPromotionRow returned, or only on drDetail
                                        // when it returned no row array.
                                        if (drDetails != null)
                                        {
                                            foreach (DataRow dr in drDetails)
                                            {
                                                RevertPRSR(dr, "", 18);
                                            }
                                        }
                                        else
                                        {
                                            RevertPRSR(drDetail, "", 18);
                                        }
                                    }
                                }
                                #endregion
                                #region As Per Percentage Percentage
                                // The 'SP' section uses decTotGrossAmt exactly as GetPromotionRow
                                // filled it, with no conversion, and marks each row's
                                // SchemeDiscType 'P'.
                                if (IsFromQtyChange || (!GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]).Contains("PRSPM")))
                                {
                                    strWhere = "Promotion='SP' ";
                                    GetPromotionRow(ref drPromotions, ref drDetails, ref decQty, ref decTempQty, ref decPrevFreeQty, ref decNoOfSchemeApplied, ref decTotalSchemeGivenQty, ref decTotGrossAmt, ref blnIsLotUsed, drDetail, strWhere, dtPromotions, dsInvoice.Transaction[0].FKPartyID, "PLSP", ref blnModQtyWithLink);
                                    if (drPromotions != null && drPromotions.Length != 0)
                                    {
                                        foreach (BrironexDataControls.DataSets.drPromotions drPromo in drPromotions)
                                        {
                                            decTotalQty = decQty;
                                            if (drPromo.PromotionApplyUnit == '2')
                                            {
                                                decTotalQty = decTempQty;
                                            }
                                            if (decTotalQty >= drPromo.PromotionApplyQty)
                                            {
                                                foreach (DataRow dr in drDetails)
                                                {
                                                    // The Max branch can run only on a quantity change,
                                                    // because the section is otherwise skipped when
                                                    // PRSPM is present; it keeps a larger existing
                                                    // SchemeDisc. Without PRSPM the value is
                                                    // overwritten, even when that lowers it.
                                                    if (GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]).Contains("PRSPM"))
                                                    {
                                                        dr["SchemeDisc"] = Math.Max(GeneralClass.BrironexConvert.ToDecimal(dr["SchemeDisc"]), decTotGrossAmt);
                                                    }
                                                    else
                                                    {
                                                        dr["SchemeDisc"] = decTotGrossAmt;
                                                    }
                                                    dr["SchemeDiscType"] = "P";
                                                    ReplacePromoDtl(dr, "PRSP", GeneralClass.BrironexConvert.ToString(decTotGrossAmt).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLSP", 18);
                                                    blCalculateExpression(dr, TranType);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (drDetails != null)
                                        {
                                            foreach (DataRow dr in drDetails)
                                            {
                                                // With no 'SP' promotion, the PRSP effect is
                                                // reverted on the returned rows, or on drDetail when
                                                // none were returned.
                                                RevertPRSP(dr, "", 18);
                                            }
                                        }
                                        else
                                        {
                                            RevertPRSP(drDetail, "", 18);
                                        }
                                    }
                                }
                                #endregion
                                #region As Per Trade Discount Percentage
                                // The 'TP' section sets TradeDisc by the same rule as 'SP': it
                                // overwrites normally and keeps the larger value only when PRTDM
                                // is present on a quantity change.
                                strWhere = "Promotion='TP' ";
                                if (IsFromQtyChange || !GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]).Contains("PRTDM"))
                                {
                                    GetPromotionRow(ref drPromotions, ref drDetails, ref decQty, ref decTempQty, ref decPrevFreeQty, ref decNoOfSchemeApplied, ref decTotalSchemeGivenQty, ref decTotGrossAmt, ref blnIsLotUsed, drDetail, strWhere, dtPromotions, dsInvoice.Transaction[0].FKPartyID, "PLTD", ref blnModQtyWithLink);
                                    if (drPromotions != null && drPromotions.Length != 0)
                                    {
                                        foreach (BrironexDataControls.DataSets.drPromotions drPromo in drPromotions)
                                        {
                                            decTotalQty = decQty;
                                            if (drPromo.PromotionApplyUnit == '2')
                                            {
                                                decTotalQty = decTempQty;
                                            }
                                            if (decTotalQty >= drPromo.PromotionApplyQty)
                                            {
                                                foreach (DataRow dr in drDetails)
                                                {
                                                    if (GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]).Contains("PRTDM"))
                                                    {
                                                        dr["TradeDisc"] = Math.Max(GeneralClass.BrironexConvert.ToDecimal(dr["TradeDisc"]), decTotGrossAmt);
                                                    }
                                                    else
                                                    {
                                                        dr["TradeDisc"] = decTotGrossAmt;
                                                    }
                                                    // The PRTD marker records decTotGrossAmt padded to 9
                                                    // characters, whether or not TradeDisc was kept
                                                    // higher.
                                                    ReplacePromoDtl(dr, "PRTD", GeneralClass.BrironexConvert.ToString(decTotGrossAmt).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLTD", 18);
                                                    blCalculateExpression(dr, TranType);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (drDetails != null)
                                        {
                                            foreach (DataRow dr in drDetails)
                                            {
                                                // With no 'TP' promotion, the PRTD effect is
                                                // reverted on the returned rows, or on drDetail.
                                                RevertPRTD(dr, "", 18);
                                            }
                                        }
                                        else
                                        {
                                            RevertPRTD(drDetail, "", 18);
                                        }
                                    }
                                }
                                #endregion
                                #region As Per Lot Discount Rs
                                // The 'LR' section computes its amount through blGetGrossAmt, like
                                // 'SR', with the same preconditions on Color, RateUnit and
                                // ProdConv1.
                                if (IsFromQtyChange || !GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]).Contains("PRLRM"))
                                {
                                    strWhere = "Promotion='LR' ";
                                    GetPromotionRow(ref drPromotions, ref drDetails, ref decQty, ref decTempQty, ref decPrevFreeQty, ref decNoOfSchemeApplied, ref decTotalSchemeGivenQty, ref decTotGrossAmt, ref blnIsLotUsed, drDetail, strWhere, dtPromotions, dsInvoice.Transaction[0].FKPartyID, "PLLR", ref blnModQtyWithLink);
                                    if (drPromotions != null && drPromotions.Length != 0)
                                    {
                                        foreach (BrironexDataControls.DataSets.drPromotions drPromo in drPromotions)
                                        {
                                            decTotalQty = decQty;
                                            if (drPromo.PromotionApplyUnit == '2')
                                            {
                                                decTotalQty = decTempQty;
                                            }
                                            if (decTotalQty >= drPromo.PromotionApplyQty)
                                            {
                                                #region Rate Factor Change
                                                int RateFactor = 1;
                                                if (((string)drDetail["Color"]).Length > 11)
                                                {
                                                    if (((string)drDetail["Color"]).Substring(0, 11) == "RateFactor:")
                                                    {
                                                        RateFactor = GeneralClass.BrironexConvert.ToInt32(((string)drDetail["Color"]).Substring(11, Math.Min(((string)drDetail["Color"]).Length - 11, 9)));
                                                    }
                                                }
                                                #endregion
                                                decTotGrossAmt = blGetGrossAmt(drPromo.PromotionUnit, Convert.ToChar(drDetail["RateUnit"]), drPromo.PromotionAmt, 1, (decimal)drDetail["ProdConv1"],RateFactor);
                                                foreach (DataRow dr in drDetails)
                                                {
                                                    // LotDisc is only ever raised here, never lowered;
                                                    // the PRLR marker still records the computed amount.
                                                    if (GeneralClass.BrironexConvert.ToDecimal(dr["LotDisc"]) < decTotGrossAmt)
                                                    {
                                                        dr["LotDisc"] = decTotGrossAmt;
                                                    }
                                                    ReplacePromoDtl(dr, "PRLR", GeneralClass.BrironexConvert.ToString(decTotGrossAmt).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLLR", 18);
                                                    blCalculateExpression(dr, TranType);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (drDetails != null)
                                        {
                                            foreach (DataRow dr in drDetails)
                                            {
                                                // With no 'LR' promotion, the PRLR effect is
                                                // reverted on the returned rows, or on drDetail.
                                                RevertPRLR(dr, "", 18);
                                            }
                                        }
                                        else
                                        {
                                            RevertPRLR(drDetail, "", 18);
                                        }
                                    }
                                }
                                #endregion
                                #region As Per Lot Discount %
                                // The 'LP' section turns decTotGrossAmt into an amount per row,
                                // based on that row's GrossAmt.
                                if(IsFromQtyChange || !GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]).Contains("PRLPM"))
                                {
                                    strWhere = "Promotion='LP' ";
                                    GetPromotionRow(ref drPromotions, ref drDetails, ref decQty, ref decTempQty, ref decPrevFreeQty, ref decNoOfSchemeApplied, ref decTotalSchemeGivenQty, ref decTotGrossAmt, ref blnIsLotUsed, drDetail, strWhere, dtPromotions, dsInvoice.Transaction[0].FKPartyID, "PLLP", ref blnModQtyWithLink);
                                    if (drPromotions != null && drPromotions.Length != 0)
                                    {
                                        foreach (BrironexDataControls.DataSets.drPromotions drPromo in drPromotions)
                                        {
                                            decTotalQty = decQty;
                                            if (drPromo.PromotionApplyUnit == '2')
                                            {
                                                decTotalQty = decTempQty;
                                            }
                                            if (decTotalQty >= drPromo.PromotionApplyQty)
                                            {
                                                foreach (DataRow dr in drDetails)
                                                {
                                                    // Example: GrossAmt 500 with a value of 4 gives 500
                                                    // × 4/100 = 20. Each row gets its own amount, and
                                                    // the PRLP marker stores that amount, not the 4.
                                                    decimal decLotDisc = GeneralClass.BrironexConvert.ToDecimal(dr["GrossAmt"]) * (decTotGrossAmt / 100);
                                                    // The larger existing LotDisc is kept only when
                                                    // PRLPM is present, which here can happen only on a
                                                    // quantity change. Otherwise LotDisc is overwritten.
                                                    if (GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]).Contains("PRLPM"))
                                                    {
                                                        dr["LotDisc"] = Math.Max(GeneralClass.BrironexConvert.ToDecimal(dr["LotDisc"]), decLotDisc);
                                                    }
                                                    else
                                                    {
                                                        dr["LotDisc"] = decLotDisc;
                                                    }
                                                    ReplacePromoDtl(dr, "PRLP", GeneralClass.BrironexConvert.ToString(decLotDisc).PadRight(9, ' '), blnIsLotUsed, drPromo.FKLotID, "PLLP", 18);
                                                    blCalculateExpression(dr, TranType);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (drDetails != null)
                                        {
                                            foreach (DataRow dr in drDetails)
                                            {
                                                // With no 'LP' promotion, the PRLP effect is
                                                // reverted on the returned rows, or on drDetail.
                                                RevertPRLP(dr, "", 18);
                                            }
                                        }
                                        else
                                        {
                                            RevertPRLP(drDetail, "", 18);
                                        }
                                    }
                                }
                                #endregion
                                #region As Per Free Product
                                // The 'FP' section runs on every call; there is no marker gate.
                                strWhere = "Promotion='FP' ";
                                GetPromotionRow(ref drPromotions, ref drDetails, ref decQty, ref decTempQty, ref decPrevFreeQty, ref decNoOfSchemeApplied, ref decTotalSchemeGivenQty, ref decTotGrossAmt, ref blnIsLotUsed, drDetail, strWhere, dtPromotions, dsInvoice.Transaction[0].FKPartyID, "PLFP", ref blnModQtyWithLink);
                                if (drPromotions != null && drPromotions.Length != 0)
                                {
                                    foreach (BrironexDataControls.DataSets.drPromotions drPromo in drPromotions)
                                    {
                                        decFreeQty = 0;
                                        decTotalQty = decQty;
                                        if (drPromo.PromotionApplyUnit == '2')
                                        {
                                            decTotalQty = decTempQty;
                                        }
                                        if (decTotalQty >= drPromo.PromotionApplyQty)
                                        {
                                            // Here decFreeQty holds PromotionApplyQty when the
                                            // quantity qualifies and 0 otherwise. It is used as
                                            // the divisor for the linked row's quantity.
                                            decFreeQty = drPromo.PromotionApplyQty;
                                        }

                                        // This finds the linked detail row that carries the free
                                        // product: FKProdID equals FKPromotionProdID, it is linked
                                        // back to the promotion's FKProdID, and its ModeForm is
                                        // not 2.
                                        BrironexDataControls.DataSets.drDetail[] drLinkedDetail = dsInvoice.Detail.GetSelectedRows("FKProdID = " + drPromo.FKPromotionProdID.ToString() + " And FKLinkedProdID = " + drPromo.FKProdID.ToString() + " And ModeForm <> 2");
                                        if (drLinkedDetail.Length.Equals(0))
                                        {
                                            if (decFreeQty > 0)
                                            {
                                                // drPromotions is reassigned to the applied
                                                // promotions that carry FKInvAttrID. The enclosing
                                                // foreach keeps going over the array it started
                                                // with, because foreach evaluates its collection
                                                // once.
                                                drPromotions = dtPromotions.GetSelectedRows(" Apply='True' AND FKInvAttrID IS NOT NULL ");
                                                DataRow dr = null;
                                                if (drPromotions != null && drPromotions.Length != 0)
                                                {
                                                    // When such a promotion exists, its row is passed on
                                                    // and PRFA records drDetail's FKProdID padded to 20.
                                                    // Otherwise GetFreeProductPromotion receives a null
                                                    // row.
                                                    dr = drPromotions[0];
                                                    ReplacePromoDtl(drDetail, "PRFA", GeneralClass.BrironexConvert.ToString(drDetail["FKProdID"]).PadRight(20, ' '), blnIsLotUsed, drPromo.FKLotID, "PLFA", 29);
                                                }
                                                // GetFreeProductPromotion is given the promotion
                                                // product, the base product, the qualifying total,
                                                // the apply quantity, and the promotion's unit,
                                                // quantity and amount.
                                                GetFreeProductPromotion(drPromo.FKPromotionProdID, drPromo.FKProdID, decTotalQty, decFreeQty, drPromo.PromotionUnit, drPromo.PromotionQty, drPromo.PromotionAmt, dr);
                                            }
                                        }
                                        else
                                        {
                                            // An existing linked row is updated instead of a new
                                            // one being added. If PromotionAmt is above zero its
                                            // Qty is set, otherwise its FreeQty, to PromotionQty ×
                                            // total / apply, truncated: 1 × 25/10 gives (int)2.5 =
                                            // 2. A quantity that does not qualify sets it to 0.
                                            if (drPromo.PromotionAmt > 0)
                                            {
                                                if (decFreeQty > 0)
                                                {
                                                    ((System.Data.DataRow)drLinkedDetail[0])["Qty"] = (int)(drPromo.PromotionQty * (decTotalQty / decFreeQty));
                                                }
                                                else
                                                {
                                                    ((System.Data.DataRow)drLinkedDetail[0])["Qty"] = 0;
                                                }
                                            }
                                            else
                                            {
                                                if (decFreeQty > 0)
                                                {
                                                    ((System.Data.DataRow)drLinkedDetail[0])["FreeQty"] = (int)(drPromo.PromotionQty * (decTotalQty / decFreeQty));
                                                }
                                                else
                                                {
                                                    ((System.Data.DataRow)drLinkedDetail[0])["FreeQty"] = 0;
                                                }
                                            }
                                            // When drDetail itself is in ModeForm 2, the linked
                                            // row is also set to ModeForm 2, which drops it from
                                            // the linked-row queries in this method.
                                            if (GeneralClass.BrironexConvert.ToInt64(drDetail["ModeForm"]) == 2)
                                            {
                                                ((System.Data.DataRow)drLinkedDetail[0])["ModeForm"] = 2;
                                            }
                                            blCalculateExpression((System.Data.DataRow)drLinkedDetail[0], TranType);
                                        }
                                    }
                                }
                                else
                                {
                                    // With no 'FP' promotion, linked rows for this product at the
                                    // same location with CauseOfVirtual 0 are moved to ModeForm 2.
                                    BrironexDataControls.DataSets.drDetail[] drLinkedDetail = dsInvoice.Detail.GetSelectedRows("FKLinkedProdID = " + GeneralClass.BrironexConvert.ToInt64(drDetail["FKProdID"]).ToString() + "And ModeForm <>2 And IsNull(FKLocationID,0)=" + GeneralClass.BrironexConvert.ToInt64(drDetail["FKLocationID"]).ToString() + " And CauseOfVirtual=0");
                                    foreach (BrironexDataControls.DataSets.drDetail drLinked in drLinkedDetail)
                                    {
                                        drLinked["ModeForm"] = 2;
                                    }
                                }
                                #endregion

                                // Grid totals are refreshed once, after all sections, not once per
                                // row.
                                blSetTotalForGrid();

                                // An attribute link is added only when PromoDtl is non-empty, an
                                // applied promotion carries FKInvAttrID, and no InvProdAttrLnk row
                                // exists yet for this SrNo, ID and FKSeriesID. At most one row is
                                // added, taken from the first such promotion.
                                if (GeneralClass.BrironexConvert.ToString(drDetail["PromoDtl"]) != "")
                                {
                                    drPromotions = dtPromotions.GetSelectedRows(" Apply='True' AND FKInvAttrID IS NOT NULL ");
                                    DataRow[] drDetailRows = ((System.Data.DataTable)dsInvoice.InvProdAttrLnk).Select("SrNo=" + GeneralClass.BrironexConvert.ToInt64(drDetail["SrNo"]).ToString() + " And FKID=" + GeneralClass.BrironexConvert.ToInt64(drDetail["ID"]).ToString() + " And FKSeriesID=" + GeneralClass.BrironexConvert.ToInt64(drDetail["FKSeriesID"]).ToString());
                                    if ((drDetailRows.Length == 0) && (drPromotions.Length != 0))
                                    {
                                        // AcceptChanges right after Rows.Add marks every pending
                                        // change in InvProdAttrLnk, including this new row, as
                                        // Unchanged instead of Added.
                                        BrironexDataControls.DataSets.drInvProdAttrLnk dr = (BrironexDataControls.DataSets.drInvProdAttrLnk)((System.Data.DataTable)dsInvoice.InvProdAttrLnk).NewRow();
                                        dr["FKID"] = GeneralClass.BrironexConvert.ToInt64(drDetail["ID"]);
                                        dr["FKSeriesID"] = GeneralClass.BrironexConvert.ToInt64(drDetail["FKSeriesID"]);
                                        dr["FKInvAttrID"] = GeneralClass.BrironexConvert.ToInt64(drPromotions[0]["FKInvAttrID"]);
                                        dr["SrNo"] = GeneralClass.BrironexConvert.ToInt64(drDetail["SrNo"]);
                                        dr["InvAttrName"] = drPromotions[0]["InvAttrName"];
                                        ((System.Data.DataTable)dsInvoice.InvProdAttrLnk).Rows.Add(dr);
                                        ((System.Data.DataTable)dsInvoice.InvProdAttrLnk).AcceptChanges();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Clean-up when the product has no promotions, run only on a quantity
                            // change. Linked free-product rows are moved to ModeForm 2. Free
                            // quantity and ratio are then cleared only if they still equal what
                            // their markers recorded, so values that differ from the marker are
                            // kept.
                            if (IsFromQtyChange)
                            {
                                BrironexDataControls.DataSets.drDetail[] drLinkedDetail = dsInvoice.Detail.GetSelectedRows("FKLinkedProdID = " + GeneralClass.BrironexConvert.ToInt64(drDetail["FKProdID"]).ToString() + "And ModeForm <>2 And IsNull(FKLocationID,0)=" + GeneralClass.BrironexConvert.ToInt64(drDetail["FKLocationID"]).ToString() + " And CauseOfVirtual=0");
                                foreach (BrironexDataControls.DataSets.drDetail drLinked in drLinkedDetail)
                                {
                                    drLinked["ModeForm"] = 2;
                                }

                                decimal decTempSchemeQty = ((string)drDetail["PromoDtl"]).Contains("~PRFQ") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDetail["PromoDtl"]).Substring(((string)drDetail["PromoDtl"]).IndexOf("PRFQ") + 4, 9)) : 0;
                                // Example: a marker of 4 with FreeQty 4 clears FreeQty, while a
                                // FreeQty of 5 stays. Unlike the no-'FQ' undo above, Qty is not
                                // increased by the free units.
                                if (decTempSchemeQty > 0 && decTempSchemeQty == GeneralClass.BrironexConvert.ToDecimal(drDetail["FreeQty"]))
                                {
                                    drDetail["FreeQty"] = 0;
                                    drDetail["Scheme"] = "";
                                    RevertPromoDtl(drDetail, "PRFQ", "PLFQ", 18);
                                    blCalculateQty(drDetail);
                                    blCalculateExpression(drDetail, TranType);
                                }
                                string strTempScheme = ((string)drDetail["PromoDtl"]).Contains("~PRFS") ? ((string)drDetail["PromoDtl"]).Substring(((string)drDetail["PromoDtl"]).IndexOf("PRFS") + 4, 20) : "";
                                // The PRFS text is compared after its padding is trimmed, so
                                // '10+2' padded to 20 characters matches a Scheme of '10+2'.
                                if (strTempScheme != "" && strTempScheme.TrimEnd() == GeneralClass.BrironexConvert.ToString(drDetail["Scheme"]))
                                {
                                    drDetail["Scheme"] = "";
                                    drDetail["Charged"] = 0;
                                    drDetail["Free"] = 0;
                                    RevertPromoDtl(drDetail, "PRFS", "PLFQ", 29);
                                    blCalculateQty(drDetail);
                                    blCalculateExpression(drDetail, TranType);
                                }
                                // A final recalculation runs even when neither marker matched.
                                // After it, every discount marker and PRSC are reverted without
                                // any condition.
                                blCalculateQty(drDetail);
                                blCalculateExpression(drDetail, TranType);
                                RevertPRTD(drDetail, "", 18);
                                RevertPRSR(drDetail, "", 18);
                                RevertPRSP(drDetail, "", 18);
                                RevertPRLR(drDetail, "", 18);
                                RevertPRLP(drDetail, "", 18);
                                RevertPromoDtl(drDetail, "PRSC", "PLSC", 29);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
