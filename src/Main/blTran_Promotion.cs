/*
 * Applies one promotion, described by the drFree row, to the invoice held in the shared dsInvoice
 * dataset. The promotion code picks the effect: free-product quantities, per-line trade, scheme or
 * lot discounts, loyalty points on the transaction header, or a billing-head adjustment. Settings
 * read from objSystemDef decide how points are rounded and how lot discounts are rounded. Whatever
 * the code, the method then makes sure the first invoice row has an attribute link row. The
 * drInvoice array must hold at least one row, since that last step reads its first element.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using GeneralClass;
using ErrorClass;
using BrironexDataControls;

namespace BL.Main
{
    partial class blTran : blBase
    {
        #region User Defined Functions

        /// <summary>
        /// drInvoice holds the detail rows the promotion covers, and drFree holds the promotion
        /// terms and totals. Flag is appended to the tag codes written through ReplacePromoDtl. A
        /// Promotion code not listed below changes no detail values, but the attribute link step at
        /// the end still runs.
        /// </summary>
        private void SetPromotion(drDetail[] drInvoice, DataRow drFree, string Flag)
        {
            decimal decFreeAmt = BrironexConvert.ToDecimal(drFree["TotalAmt"]);

            // The Promotion column is cast straight to string, so a DBNull value there throws
            // before any case runs.
            switch ((string)drFree["Promotion"])
            {
                #region Free Product
                case "FP":
                    // Looks for detail rows already carrying the promotion product with the fixed
                    // linked-product value, ignoring rows whose ModeForm is 2.
                    drDetail[] drFreeRows = dsInvoice.Detail.GetSelectedRows("FKProdID = " + BrironexConvert.ToInt64(drFree["FKPromotionProdID"]).ToString() + " and FKLinkedProdID = 999999999999999999 and ModeForm <> 2");
                    // With no such row yet, GetFreeProductPromotion builds the free line. It is
                    // passed the amount base and threshold when PromotionApplyAmt is positive,
                    // otherwise the quantity base and threshold.
                    if (drFreeRows.Length.Equals(0))
                    {
                        GetFreeProductPromotion(BrironexConvert.ToInt64(drFree["FKPromotionProdID"]), BrironexConvert.ToInt64("999999999999999999"),
                            BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"]) > decimal.Zero ? BrironexConvert.ToDecimal(drFree["TotalAmt"]) : BrironexConvert.ToDecimal(drFree["TotalQty"]),
                            BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"]) > decimal.Zero ? BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"]) : BrironexConvert.ToDecimal(drFree["PromotionApplyQty"]),
                            BrironexConvert.ToChar(drFree["PromotionUnit"]), BrironexConvert.ToDecimal(drFree["PromotionQty"]), BrironexConvert.ToDecimal(drFree["PromotionAmt"]), drFree);
                    }
                    else
                    {
                        // A positive PromotionAmt means the entitlement is kept in Qty. Otherwise
                        // it is kept in FreeQty, and the else branch repeats the same steps on
                        // that column.
                        if (BrironexConvert.ToDecimal(drFree["PromotionAmt"]) > decimal.Zero)
                        {
                            // Sums Qty over every matching row, then subtracts the first row's
                            // share to get the quantity held by the other matching rows.
                            int intOtherQty = (int)dsInvoice.Detail.ComputeSum("Qty", "FKProdID = " + BrironexConvert.ToInt64(drFree["FKPromotionProdID"]).ToString() + " and FKLinkedProdID = 999999999999999999 and ModeForm <> 2");
                            intOtherQty = (int)(intOtherQty - (decimal)drFreeRows[0]["Qty"]);
                            if (BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"]) > decimal.Zero)
                            {
                                // The ratio is not floored before multiplying, and only the
                                // product is truncated by the int cast. For example, PromotionQty
                                // 2, TotalQty 5 and PromotionApplyQty 3 give 2 × 1.667 = 3.33,
                                // which becomes 3.
                                drFreeRows[0]["Qty"] = (int)(BrironexConvert.ToDecimal(drFree["PromotionQty"]) * (BrironexConvert.ToDecimal(drFree["TotalAmt"]) / BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"])));
                            }
                            else
                            {
                                drFreeRows[0]["Qty"] = (int)(BrironexConvert.ToDecimal(drFree["PromotionQty"]) * (BrironexConvert.ToDecimal(drFree["TotalQty"]) / BrironexConvert.ToDecimal(drFree["PromotionApplyQty"])));
                            }
                            // Taking away what the other rows already hold leaves the combined
                            // total across all matching rows equal to the entitlement. For
                            // example, an entitlement of 3 with 1 on other rows sets this row to
                            // 2.
                            drFreeRows[0]["Qty"] = (int)((decimal)drFreeRows[0]["Qty"] - intOtherQty);
                        }
                        else
                        {
                            // Same calculation as the Qty branch, applied to the FreeQty column.
                            int intOtherFreeQty = (int)dsInvoice.Detail.ComputeSum("FreeQty", "FKProdID = " + BrironexConvert.ToInt64(drFree["FKPromotionProdID"]).ToString() + " and FKLinkedProdID = 999999999999999999 and ModeForm <> 2");
                            intOtherFreeQty = (int)(intOtherFreeQty - (decimal)drFreeRows[0]["FreeQty"]);
                            if (BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"]) > decimal.Zero)
                            {
                                drFreeRows[0]["FreeQty"] = (int)(BrironexConvert.ToDecimal(drFree["PromotionQty"]) * (BrironexConvert.ToDecimal(drFree["TotalAmt"]) / BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"])));
                            }
                            else
                            {
                                drFreeRows[0]["FreeQty"] = (int)(BrironexConvert.ToDecimal(drFree["PromotionQty"]) * (BrironexConvert.ToDecimal(drFree["TotalQty"]) / BrironexConvert.ToDecimal(drFree["PromotionApplyQty"])));
                            }
                            // The first matching row absorbs the difference, so other free rows
                            // keep their FreeQty.
                            drFreeRows[0]["FreeQty"] = (int)((decimal)drFreeRows[0]["FreeQty"] - intOtherFreeQty);
                        }
                    }
                    break;
                #endregion

                #region Trade
                // Trade promotion: each covered row keeps the larger of its current TradeDisc and
                // PromotionAmt. Applying several promotions therefore never lowers a discount
                // already set.
                case "TP":
                    foreach (DataRow drRow in drInvoice)
                    {
                        drRow.SetField("TradeDisc", Math.Max(BrironexConvert.ToDecimal(drFree["PromotionAmt"]), (decimal)drRow["TradeDisc"]));
                        // The promo detail tag uses the code plus Flag, with the amount
                        // right-padded to 9 characters.
                        this.ReplacePromoDtl(drRow, "TD" + Flag, BrironexConvert.ToString(drFree["PromotionAmt"]).PadRight(9, ' '));
                    }
                    break;
                #endregion

                #region Scheme Rs
                // Scheme promotion by amount: takes the larger of PromotionAmt and the current
                // SchemeDisc, and marks the type 'R'.
                case "SR":
                    foreach (DataRow drRow in drInvoice)
                    {
                        // Only the value is compared. A row whose SchemeDisc came from a
                        // percentage scheme can keep that value while its type is switched to 'R'.
                        drRow.SetField("SchemeDisc", Math.Max(BrironexConvert.ToDecimal(drFree["PromotionAmt"]), (decimal)drRow["SchemeDisc"]));
                        drRow.SetField("SchemeDiscType", 'R');
                        this.ReplacePromoDtl(drRow, "SR" + Flag, BrironexConvert.ToString(drFree["PromotionAmt"]).PadRight(9, ' '));
                    }
                    break;
                #endregion

                #region Scheme P
                // Scheme promotion by percentage: same max rule as SR, with SchemeDiscType set to
                // 'P'.
                case "SP":
                    foreach (DataRow drRow in drInvoice)
                    {
                        drRow.SetField("SchemeDisc", Math.Max(BrironexConvert.ToDecimal(drFree["PromotionAmt"]), (decimal)drRow["SchemeDisc"]));
                        drRow.SetField("SchemeDiscType", 'P');
                        this.ReplacePromoDtl(drRow, "SP" + Flag, BrironexConvert.ToString(drFree["PromotionAmt"]).PadRight(9, ' '));
                    }
                    break;
                #endregion
                #region Point as Amount
                // Points per step of amount. Steps are TotalAmt / PromotionApplyAmt, and each step
                // earns PromotionAmt points.
                case "PO":
                    if (objSystemDef.PointsInDecimal)
                    {
                        // Decimal mode keeps the fractional step count. For example, TotalAmt 250,
                        // PromotionApplyAmt 100 and PromotionAmt 2 add 2.5 × 2 = 5.00, rounded to
                        // 2 places away from zero.
                        dsInvoice.Transaction[0].Points = decimal.Round(dsInvoice.Transaction[0].Points + BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drFree["TotalAmt"])) / BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"])) * BrironexConvert.ToDecimal(drFree["PromotionAmt"])), 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        // Whole-point mode floors the step count first and goes through Int16
                        // conversions. With the same figures, floor(2.5) = 2 steps × 2 gives 4
                        // points, added to the existing points converted to Int64.
                        dsInvoice.Transaction[0].Points = BrironexConvert.ToInt64(dsInvoice.Transaction[0].Points) + (BrironexConvert.ToInt16((BrironexConvert.ToDecimal(BrironexConvert.ToInt16(Math.Floor(BrironexConvert.ToDecimal(drFree["TotalAmt"]) / BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"])))) * BrironexConvert.ToDecimal(drFree["PromotionAmt"]))));
                    }
                    break;
                #endregion
                #region Point As Percentage
                // Points as a percentage of TotalAmt. Both modes floor the result, so decimal mode
                // only formats the sum to 2 places.
                case "PP":
                    if (objSystemDef.PointsInDecimal)
                    {
                        // For example, TotalAmt 250 at 3 percent gives floor(7.5) = 7 points.
                        dsInvoice.Transaction[0].Points = decimal.Round(dsInvoice.Transaction[0].Points + BrironexConvert.ToDecimal(Math.Floor(BrironexConvert.ToDecimal(drFree["TotalAmt"]) * BrironexConvert.ToDecimal(drFree["PromotionAmt"]) / 100)), 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        dsInvoice.Transaction[0].Points = BrironexConvert.ToInt64(dsInvoice.Transaction[0].Points) + (BrironexConvert.ToInt16(Math.Floor(BrironexConvert.ToDecimal(drFree["TotalAmt"]) * BrironexConvert.ToDecimal(drFree["PromotionAmt"]) / 100)));
                    }
                    break;
                #endregion
                #region Below Billing Head
                case "BH":
                    // Finds an existing billing-head detail row for the promotion's billing head.
                    drBillingHead[] drBHead = dsInvoice.BillingHeadDtl.GetSelectedRows("FKBillingHeadID=" + BrironexConvert.ToDecimal(
                        drFree["FKBillingHeadID"]).ToString());
                    // When none exists, the whole billing-head master list is fetched through
                    // uspBillingHeadGetAll and searched for the matching PKID. If the master has
                    // no such head, nothing is added.
                    if (drBHead.Length.Equals(0))
                    {
                        DataSet dsTmp = SystemClass.GlobalConnection.GetDataSet("uspBillingHeadGetAll", ConnectionString);
                        dsTmp.Tables[0].TableName = "BillingHead_Mas";
                        DataRow[] drBHeadMas = dsTmp.Tables[0].Select("PKID=" + BrironexConvert.ToDecimal(drFree["FKBillingHeadID"]).ToString());
                        if (drBHeadMas.Length != 0)
                        {
                            drBillingHead drBillingHead = dsInvoice.BillingHeadDtl.GetNewRow();
                            drBillingHead.FKBillingHeadID = BrironexConvert.ToInt64(drBHeadMas[0]["PKID"]);
                            drBillingHead.FKAccountID = BrironexConvert.ToInt64(drBHeadMas[0]["FKAccountID"]);
                            drBillingHead.Account = BrironexConvert.ToString(drBHeadMas[0]["Account"]);
                            drBillingHead.BillingHead = BrironexConvert.ToString(drBHeadMas[0]["BillingHead"]);
                            drBillingHead.TaxCalcMethodDesc = BrironexConvert.ToString(drBHeadMas[0]["TaxCalcMethodDesc"]);
                            // TaxCalcMethod is copied only when the master value is not blank, so
                            // a blank value leaves the new row's column untouched.
                            if (BrironexConvert.ToString(drBHeadMas[0]["TaxCalcMethod"]).Trim().Length != 0)
                                drBillingHead["TaxCalcMethod"] = BrironexConvert.ToChar(drBHeadMas[0]["TaxCalcMethod"]);
                            drBillingHead.FKTaxID = BrironexConvert.ToInt64(drBHeadMas[0]["FKTaxID"]);
                            drBillingHead.TaxCode = BrironexConvert.ToString(drBHeadMas[0]["TaxCode"]);
                            drBillingHead.AddLess = BrironexConvert.ToString(drBHeadMas[0]["AddLess"]);
                            drBillingHead.AddLessDesc = BrironexConvert.ToString(drBHeadMas[0]["AddLessDesc"]);
                            // A head marked "L" (AddLess) stores a negative GrossAmt, while Amount
                            // always keeps the positive promotion value. TotalAftDisc and FinalAmt
                            // copy the signed gross.
                            drBillingHead.GrossAmt = drBillingHead["AddLess"].ToString() == "L" ? BrironexConvert.ToDecimal(drFree["PromotionAmt"]) * -1 : BrironexConvert.ToDecimal(drFree["PromotionAmt"]);
                            drBillingHead.TotalAftDisc = BrironexConvert.ToDecimal(drBillingHead["GrossAmt"]);
                            drBillingHead.FinalAmt = BrironexConvert.ToDecimal(drBillingHead["GrossAmt"]);
                            drBillingHead.Amount = BrironexConvert.ToDecimal(drFree["PromotionAmt"]);
                            dsInvoice.BillingHeadDtl.AddRow(drBillingHead);
                        }
                    }
                    else
                    {
                        // Keeps the larger magnitude of the existing amount and the promotion,
                        // then reapplies the sign. For example, an existing -30 on an "L" head
                        // with PromotionAmt 50 becomes -50.
                        drBHead[0].GrossAmt = Math.Max(Math.Abs(drBHead[0].GrossAmt),
                            BrironexConvert.ToDecimal(drFree["PromotionAmt"])) *
                            (drBHead[0].AddLess == "L" ? -1 : 1);

                        drBHead[0].TotalAftDisc = drBHead[0].GrossAmt;
                        drBHead[0].FinalAmt = drBHead[0].GrossAmt;
                    }
                    break;
                #endregion

                #region LOT DISCOUNT - RS

                // Lot discount by amount: only rows with a positive Qty get it, using the same max
                // rule as the trade discount.
                case "LR":
                    foreach (DataRow drRow in drInvoice)
                    {
                        if (BrironexConvert.ToDecimal((drRow["Qty"])) > 0)
                        {
                            drRow.SetField("LotDisc", Math.Max(BrironexConvert.ToDecimal(drFree["PromotionAmt"]), (decimal)drRow["LotDisc"]));
                            this.ReplacePromoDtl(drRow, "LR" + Flag, BrironexConvert.ToString(drFree["PromotionAmt"]).PadRight(9, ' '));
                        }
                    }
                    break;
                #endregion
                #region LOT DISCOUNT - PERCENTAGE
                case "LP":
                    foreach (DataRow drRow in drInvoice)
                    {
                        if (BrironexConvert.ToDecimal((drRow["Qty"])) > 0)
                        {
                            // The percentage is taken of each row's GrossAmt. For example,
                            // GrossAmt 1200 at 5 percent gives 60, which is then compared with the
                            // current LotDisc.
                            decimal dclLotDisc = ((decimal)drRow["GrossAmt"]) * (BrironexConvert.ToDecimal(drFree["PromotionAmt"]) / 100);
                            drRow.SetField("LotDisc", Math.Max(dclLotDisc, (decimal)drRow["LotDisc"]));
                            this.ReplacePromoDtl(drRow, "LP" + Flag, BrironexConvert.ToString(drFree["PromotionAmt"]).PadRight(9, ' '));
                        }
                    }
                    break;
                #endregion
                #region Price In Abated
                // Price-in-abated promotion: for every PromotionApplyQty bought, PromotionQty more
                // units are discounted, so one full block is their sum.
                case "PI":
                    decimal PriceInAbateBasicQty = BrironexConvert.ToDecimal(drFree["TotalQty"]);
                    decimal PriceInAbateQty = BrironexConvert.ToDecimal(drFree["PromotionApplyQty"]) + BrironexConvert.ToDecimal(drFree["PromotionQty"]);

                    // Only whole blocks count. For example, TotalQty 10 with PromotionApplyQty 3
                    // and PromotionQty 1 gives blocks of 4, so (int)(10 / 4) = 2 blocks × 1 = 2
                    // scheme units.
                    decimal dclSchemeQty = (int)(PriceInAbateBasicQty / PriceInAbateQty) * BrironexConvert.ToDecimal(drFree["PromotionQty"]);

                    if (dclSchemeQty > 0)
                    {
                        decimal dclAbatedTotDisc = 0;
                        decimal dclTotAbatedDisc = 0;

                        // PromotionApplyOn picks the column matched against the comma list in
                        // Value: product, market group, product category or brand. Any other code
                        // takes every row not in ModeForm 2. Rate is passed as GetSelectedRows'
                        // second argument.
                        DataRow[] drArr = null;
                        if ((string)drFree["PromotionApplyOn"] == "PM")
                        {
                            drArr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2" + " And " + "FKProdID" + " in (" + BrironexConvert.ToString(drFree["Value"]) + ")", "Rate");
                        }
                        else if ((string)drFree["PromotionApplyOn"] == "MG")
                        {
                            drArr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2" + " And " + "FKMktGroupID" + " in (" + BrironexConvert.ToString(drFree["Value"]) + ")", "Rate");
                        }
                        else if ((string)drFree["PromotionApplyOn"] == "PC")
                        {
                            drArr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2" + " And " + "FKProdCatgID" + " in (" + BrironexConvert.ToString(drFree["Value"]) + ")", "Rate");
                        }
                        else if ((string)drFree["PromotionApplyOn"] == "BR")
                        {
                            drArr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2" + " And " + "Brand" + " in (" + BrironexConvert.ToString(drFree["Value"]) + ")", "Rate");
                        }
                        else
                        {
                            drArr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2", "Rate");
                        }

                        foreach (DataRow drRow in drArr)
                        {
                            // Scheme units are consumed row by row from the returned order. A row
                            // with enough TotQty takes all remaining units; otherwise it gives its
                            // whole TotQty and the rest carries on to the next row.
                            if ((decimal)drRow["TotQty"] >= dclSchemeQty)
                            {
                                // The discount per unit is the row's Rate times PromotionAmt
                                // percent. For example, 2 units at Rate 80 with PromotionAmt 50
                                // add 40 × 2 = 80.
                                dclAbatedTotDisc = dclAbatedTotDisc + (((decimal)drRow["Rate"] * BrironexConvert.ToDecimal(drFree["PromotionAmt"])) / 100) * dclSchemeQty;
                                // Removes any earlier segment running from the first "PRLF"
                                // through the closing "~PRLF" (5 characters) before appending the
                                // new one. Repeated runs therefore leave a single PRLF entry per
                                // row.
                                if (((string)drRow["PromoDtl"]).Contains("~PRLF"))
                                {
                                    drRow["PromoDtl"] = ((string)drRow["PromoDtl"]).Remove(((string)drRow["PromoDtl"]).IndexOf("PRLF"), ((string)drRow["PromoDtl"]).IndexOf("~PRLF") - ((string)drRow["PromoDtl"]).IndexOf("PRLF") + 5);
                                }
                                drRow["PromoDtl"] = (string)drRow["PromoDtl"] + "PRLF" + BrironexConvert.ToString(dclSchemeQty).PadRight(9, ' ') + "~PRLF";
                                dclSchemeQty = 0;
                            }
                            else
                            {
                                dclAbatedTotDisc = dclAbatedTotDisc + (((decimal)drRow["Rate"] * BrironexConvert.ToDecimal(drFree["PromotionAmt"])) / 100) * (decimal)drRow["TotQty"];
                                if (((string)drRow["PromoDtl"]).Contains("~PRLF"))
                                {
                                    drRow["PromoDtl"] = ((string)drRow["PromoDtl"]).Remove(((string)drRow["PromoDtl"]).IndexOf("PRLF"), ((string)drRow["PromoDtl"]).IndexOf("~PRLF") - ((string)drRow["PromoDtl"]).IndexOf("PRLF") + 5);
                                }
                                drRow["PromoDtl"] = (string)drRow["PromoDtl"] + "PRLF" + BrironexConvert.ToString(drRow["TotQty"]).PadRight(9, ' ') + "~PRLF";
                                dclSchemeQty = dclSchemeQty - (decimal)drRow["TotQty"];
                            }

                            // Stops once all scheme units are placed, so later rows keep any older
                            // PRLF segment.
                            if (dclSchemeQty == 0)
                                break;
                        }


                        // The total abated discount is then spread as LotDisc across all selected
                        // rows in proportion to GrossAmt. dclTotAbatedDisc tracks what is left
                        // after rounding.
                        if (dclAbatedTotDisc > 0)
                        {
                            dclTotAbatedDisc = dclAbatedTotDisc;

                            decimal dclTotAvailableAmt = 0;

                            if ((string)drFree["PromotionApplyOn"] == "PM")
                            {
                                // The denominator sums GrossAmt only over rows whose
                                // CauseOfVirtual is null or 0, while the spread loop below visits
                                // every row in drArr.
                                dclTotAvailableAmt = (decimal)dsInvoice.Detail.ComputeSum("GrossAmt", "IsNull(CauseOfVirtual,0)=0 And ModeForm<>2 And " + "FKProdID" + " in (" + BrironexConvert.ToString(drFree["Value"]) + ")");
                            }
                            else if ((string)drFree["PromotionApplyOn"] == "MG")
                            {
                                dclTotAvailableAmt = (decimal)dsInvoice.Detail.ComputeSum("GrossAmt", "IsNull(CauseOfVirtual,0)=0 And ModeForm<>2 And " + "FKMktGroupID" + " in (" + BrironexConvert.ToString(drFree["Value"]) + ")");
                            }
                            else if ((string)drFree["PromotionApplyOn"] == "PC")
                            {
                                dclTotAvailableAmt = (decimal)dsInvoice.Detail.ComputeSum("GrossAmt", "IsNull(CauseOfVirtual,0)=0 And ModeForm<>2 And " + "FKProdCatgID" + " in (" + BrironexConvert.ToString(drFree["Value"]) + ")");
                            }
                            else if ((string)drFree["PromotionApplyOn"] == "BR")
                            {
                                dclTotAvailableAmt = (decimal)dsInvoice.Detail.ComputeSum("GrossAmt", "IsNull(CauseOfVirtual,0)=0 And ModeForm<>2 And " + "Brand" + " in (" + BrironexConvert.ToString(drFree["Value"]) + ")");
                            }
                            else
                            {
                                dclTotAvailableAmt = (decimal)dsInvoice.Detail.ComputeSum("GrossAmt", "IsNull(CauseOfVirtual,0)=0 And ModeForm<>2 ");
                            }

                            foreach (DataRow drRow in drArr)
                            {
                                // Each row's share is total × GrossAmt / available, rounded by
                                // AmountRoundOfFactor. For example, a total of 90 over available
                                // 600 gives a row with GrossAmt 200 a LotDisc of 30.
                                drRow["LotDisc"] = GeneralClass.BrironexConvert.Round(((dclAbatedTotDisc / dclTotAvailableAmt) * (decimal)drRow["GrossAmt"]), objSystemDef.AmountRoundOfFactor);
                                dclTotAbatedDisc = dclTotAbatedDisc - (decimal)drRow["LotDisc"];
                                // Replaces any earlier PRLD segment with the new LotDisc, padded
                                // to 12 characters.
                                if (((string)drRow["PromoDtl"]).Contains("~PRLD"))
                                {
                                    drRow["PromoDtl"] = ((string)drRow["PromoDtl"]).Remove(((string)drRow["PromoDtl"]).IndexOf("PRLD"), ((string)drRow["PromoDtl"]).IndexOf("~PRLD") - ((string)drRow["PromoDtl"]).IndexOf("PRLD") + 5);
                                }
                                drRow["PromoDtl"] = (string)drRow["PromoDtl"] + "PRLD" + BrironexConvert.ToString(drRow["LotDisc"]).PadRight(12, ' ') + "~PRLD";
                            }

                            // A positive rounding remainder goes onto the first selected row. A
                            // negative remainder is left as it is.
                            if (dclTotAbatedDisc > 0)
                            {
                                drArr[0]["LotDisc"] = ((decimal)drArr[0]["LotDisc"]) + dclTotAbatedDisc;
                            }
                        }
                    }

                    break;
                    #endregion
            }

            // Looks for an attribute link row keyed by the first invoice row's SrNo, ID and
            // FKSeriesID.
            DataRow[] invProdAttrLnkRow = ((DataTable)this.dsInvoice.InvProdAttrLnk).Select(
                "SrNo=" + BrironexConvert.ToInt64(drInvoice[0]["SrNo"]).ToString()
              + " And FKID=" + BrironexConvert.ToInt64(drInvoice[0]["ID"]).ToString()
              + " And FKSeriesID=" + BrironexConvert.ToInt64(drInvoice[0]["FKSeriesID"]).ToString());

            // A link is added only when none exists and drFree has columns, copying the attribute
            // id and name from drFree.
            if (invProdAttrLnkRow.Length == 0 && drFree.ItemArray.Length != 0)
            {
                // The new row is created from the typed table and cast to drInvProdAttrLnk, then
                // added through the base DataTable interface.
                drInvProdAttrLnk InvProdAttrLnkNewRow = (drInvProdAttrLnk)((DataTable)this.dsInvoice.InvProdAttrLnk).NewRow();

                InvProdAttrLnkNewRow["FKID"] = BrironexConvert.ToInt64(drInvoice[0]["ID"]);
                InvProdAttrLnkNewRow["FKSeriesID"] = BrironexConvert.ToInt64(drInvoice[0]["FKSeriesID"]);
                InvProdAttrLnkNewRow["FKInvAttrID"] = BrironexConvert.ToInt64(drFree["FKInvAttrID"]);
                InvProdAttrLnkNewRow["SrNo"] = BrironexConvert.ToInt64(drInvoice[0]["SrNo"]);
                InvProdAttrLnkNewRow["InvAttrName"] = drFree["InvAttrName"];

                ((DataTable)this.dsInvoice.InvProdAttrLnk).Rows.Add(InvProdAttrLnkNewRow);
                ((DataTable)this.dsInvoice.InvProdAttrLnk).AcceptChanges();
            }
        }
        #endregion
    }
}
