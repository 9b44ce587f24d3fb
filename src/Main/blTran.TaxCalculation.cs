/*
 * Computes a line's tax, an IC amount and up to five percentage surcharges from a tax master row,
 * plus a fixed per-unit cess in the item-level overload, returning the combined total and passing
 * each component back through ref parameters. The first blCalculateTaxAmt overload works from item
 * pricing (MRP, rate, quantity, free quantity, their units and a conversion factor) and a row
 * found by FindTaxRow. The second works from one given taxable amount and a row loaded by stored
 * procedure. blCalculateAcTax walks detail rows, feeds each row's GrossAmt to the second overload
 * and writes the results back into that row's columns. Both overloads read TranAlias, and for the
 * listed alias codes also the first Transaction row of dsInvoice, so that dataset must hold a
 * transaction whenever one of those codes is active.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;
using ErrorClass;

namespace BL.Main
{
    partial class blTran : blBase
    {
        /// <summary>
        /// Item-level overload. It builds the taxable base from MRP or from the discounted or gross
        /// amount, adds free-goods value when the tax row asks for it, and applies the IC, tax and
        /// surcharge rates in that order. Later steps read amounts set by earlier ones. The return
        /// value equals the final TaxAmt.
        /// </summary>
        public decimal blCalculateTaxAmt(Int64 TaxID, Int64 ProdID, bool yLTExtra, decimal MRP, char MRPUnit, Decimal Rate, char RateUnit, Decimal Qty, char QtyUnit, Decimal FreeQty, char FreeQtyUnit,
                            Decimal ProdConv1, Decimal GrossAmt, Decimal TotalAftDisc,
                        ref decimal ICAmt, ref decimal TaxAmt, ref decimal TaxableAmt, ref decimal TaxPer, ref decimal ICRate, ref decimal SCRate, ref decimal AdSCRate, ref bool TaxOnMRP, ref bool TaxOnFG, ref string TaxCode, char AppliedOn,
        ref decimal SCAmt, ref decimal AdSCAmt, ref decimal SCOnAmt, ref decimal AdSCOnAmt,
        ref decimal AdSCRate1, ref decimal AdSCAmt1, ref decimal AdSCOnAmt1, ref decimal AdSCRate2, ref decimal AdSCAmt2, ref decimal AdSCOnAmt2, ref decimal AdSCRate3, ref decimal AdSCAmt3, ref decimal AdSCOnAmt3)
        {
            decimal Val = 0.0M;
            DataRow tRow = null;
            decimal oMRPValue = 0.0M;
            // A null row (no tax master found) skips all the work, so every amount zeroed just
            // below is returned as zero.
            tRow = FindTaxRow(TaxID);
            TaxableAmt = 0.0M;
            // Only the amount outputs are cleared here. ICAmt, the rate outputs, TaxCode and the
            // TaxOn flags keep whatever the caller passed in until the tax row overwrites them.
            TaxAmt = 0; SCAmt = 0.00M; AdSCAmt = 0.00M; SCOnAmt = 0.00M; AdSCOnAmt = 0.00M; AdSCAmt1 = 0.00M; AdSCOnAmt1 = 0.00M; AdSCAmt2 = 0.00M; AdSCOnAmt2 = 0.00M; AdSCAmt3 = 0.00M; AdSCOnAmt3 = 0.00M;
            {

                // MRP value of the billed quantity, later used as the surcharge base for the 'M'
                // code. It is computed even when no tax row exists.
                oMRPValue = MRP * Qty;
                // When the MRP and quantity units differ, a quantity in unit '1' is scaled up by
                // ProdConv1 and any other unit is scaled down. Example: MRP 10, Qty 2 in unit '1',
                // ProdConv1 12 gives 240. A zero ProdConv1 on the divide path raises
                // DivideByZeroException.
                if (MRPUnit != QtyUnit)
                {
                    if (QtyUnit == '1')
                        oMRPValue = oMRPValue * ProdConv1;
                    else
                        oMRPValue = oMRPValue / ProdConv1;
                }
                // Rounded to the system amount precision before anything else uses it.
                oMRPValue = GeneralClass.BrironexConvert.Round(oMRPValue, objSystemDef.AmountRoundOfFactor);

                if (tRow != null)
                {
                    // For these transaction aliases, when the line is flagged 'P', the party GST
                    // type is not "R", the tax type is GST and the document is not marked
                    // received, nothing is calculated. The line then returns zero tax and leaves
                    // the rate outputs untouched.
                    if ((AppliedOn == 'P') && (TranAlias == "PPSL" || TranAlias == "PINV" || TranAlias == "PRTN" || TranAlias == "PDRN" || TranAlias == "PCRN" || (TranAlias == "SCRN" && dsInvoice.Transaction[0].DocType == 'X'))
                        && (dsInvoice.Transaction[0].PartyGSTType != "R" && tRow["TaxType"].ToString() == "GST") && dsInvoice.Transaction[0].IsReceived == false)
                    {
                        //hooked for only gst tax.
                        //no need to calculate tax for all the items except rcm items.
                    }
                    else {
                        // These flags and the code are copied to the caller before any amounts are
                        // worked out, so callers see them even when every rate is zero.
                        TaxOnMRP = GeneralClass.BrironexConvert.ToBoolean(tRow["TaxOnMRP"]);
                        TaxCode = GeneralClass.BrironexConvert.ToString(tRow["TaxCode"]);
                        TaxOnFG = GeneralClass.BrironexConvert.ToBoolean(tRow["TaxOnFG"]);

                        // Default base; it is replaced inside the IC block and again at the start
                        // of the tax block.
                        TaxableAmt = TotalAftDisc;

                        #region IC

                        // The IC amount is computed only for a positive ICRate. Otherwise ICAmt
                        // stays as passed in, and the non-MRP tax path below still adds that value
                        // to the base.
                        ICRate = GeneralClass.BrironexConvert.ToDecimal(tRow["ICRate"]);
                        if (ICRate > 0)
                        {
                            if (GeneralClass.BrironexConvert.ToBoolean(tRow["ICOnMRP"]))
                            {
                                // IC on MRP: the base is MRP times quantity, unit-converted and
                                // rounded in the same way as oMRPValue.
                                TaxableAmt = MRP * Qty;
                                if (MRPUnit != QtyUnit)
                                {
                                    if (QtyUnit == '1')
                                        TaxableAmt = TaxableAmt * ProdConv1;
                                    else
                                        TaxableAmt = TaxableAmt / ProdConv1;
                                }
                                TaxableAmt = GeneralClass.BrironexConvert.Round(TaxableAmt, objSystemDef.AmountRoundOfFactor);

                                // Free goods valued at MRP, using the free-quantity unit for the
                                // conversion. Val is added to the base only further down, under
                                // the same ICOnFG flag.
                                if (GeneralClass.BrironexConvert.ToBoolean(tRow["ICOnFG"]))
                                {
                                    Val = MRP * FreeQty;
                                    if (MRPUnit != FreeQtyUnit)
                                    {
                                        if (FreeQtyUnit == '1')
                                            Val = Val * ProdConv1;
                                        else
                                            Val = Val / ProdConv1;
                                    }
                                    Val = GeneralClass.BrironexConvert.Round(Val, objSystemDef.AmountRoundOfFactor);
                                }
                            }
                            else
                            {
                                // Without MRP, ICOnDC picks the gross amount as the base instead
                                // of the amount after discount.
                                if (GeneralClass.BrironexConvert.ToBoolean(tRow["ICOnDC"]))
                                {
                                    TaxableAmt = GrossAmt;
                                }
                                else
                                {
                                    TaxableAmt = TotalAftDisc;
                                }

                                // Free goods valued at the item rate when IC is not on MRP,
                                // converted against RateUnit rather than MRPUnit.
                                if (GeneralClass.BrironexConvert.ToBoolean(tRow["ICOnFG"]))
                                {
                                    Val = Rate * FreeQty;
                                    if (RateUnit != FreeQtyUnit)
                                    {
                                        if (FreeQtyUnit == '1')
                                            Val = Val * ProdConv1;
                                        else
                                            Val = Val / ProdConv1;
                                    }
                                    Val = GeneralClass.BrironexConvert.Round(Val, objSystemDef.AmountRoundOfFactor);
                                }

                            }
                            if (GeneralClass.BrironexConvert.ToBoolean(tRow["ICOnFG"]))
                            {
                                TaxableAmt = TaxableAmt + Val;
                            }

                            // Example: base 1000 and ICRate 5 give 50. When ICDTVFor is "ALL" or
                            // yLTExtra is false, ICDRate 10 then takes 10% off, leaving 45.
                            ICAmt = TaxableAmt * (ICRate / 100);
                            if (tRow["ICDTVFor"].ToString() == "ALL" || !yLTExtra)
                                ICAmt = ICAmt - ICAmt * (GeneralClass.BrironexConvert.ToDecimal(tRow["ICDRate"]) / 100);

                            ICAmt = GeneralClass.BrironexConvert.Round(ICAmt, objSystemDef.AmountRoundOfFactor);

                        }

                        #endregion IC

                        #region Tax

                        // The tax block rebuilds TaxableAmt from scratch, so the IC base above
                        // only affects ICAmt and does not carry into the tax base.
                        TaxPer = GeneralClass.BrironexConvert.ToDecimal(tRow["TaxRate"]);
                        // Tax on MRP uses the MRP value alone; ICAmt is not added on this path.
                        if (GeneralClass.BrironexConvert.ToBoolean(tRow["TaxOnMRP"]))
                        {
                            TaxableAmt = MRP * Qty;
                            if (MRPUnit != QtyUnit)
                            {
                                if (QtyUnit == '1')
                                    TaxableAmt = TaxableAmt * ProdConv1;
                                else
                                    TaxableAmt = TaxableAmt / ProdConv1;
                            }
                            TaxableAmt = GeneralClass.BrironexConvert.Round(TaxableAmt, objSystemDef.AmountRoundOfFactor);

                            if (GeneralClass.BrironexConvert.ToBoolean(tRow["TaxOnFG"]))
                            {
                                Val = MRP * FreeQty;

                                if (MRPUnit != FreeQtyUnit)
                                {
                                    if (FreeQtyUnit == '1')
                                        Val = Val * ProdConv1;
                                    else
                                        Val = Val / ProdConv1;
                                }
                                Val = GeneralClass.BrironexConvert.Round(Val, objSystemDef.AmountRoundOfFactor);
                            }
                        }
                        else
                        {

                            // TaxOnDC chooses gross over discounted amount, as in the IC block.
                            if (GeneralClass.BrironexConvert.ToBoolean(tRow["TaxOnDC"]))
                            {
                                TaxableAmt = GrossAmt;
                            }
                            else
                            {
                                TaxableAmt = TotalAftDisc;
                            }

                            // Val is recomputed here at the item rate. A value left from the IC
                            // block is never reused, because it is only added under this same
                            // TaxOnFG flag.
                            if (GeneralClass.BrironexConvert.ToBoolean(tRow["TaxOnFG"]))
                            {
                                Val = Rate * FreeQty;
                                if (RateUnit != FreeQtyUnit)
                                {
                                    if (FreeQtyUnit == '1')
                                        Val = Val * ProdConv1;
                                    else
                                        Val = Val / ProdConv1;
                                }
                                Val = GeneralClass.BrironexConvert.Round(Val, objSystemDef.AmountRoundOfFactor);
                            }

                            // On the non-MRP path the tax is charged on the amount plus the IC
                            // amount. Example: 1000 + 45 gives a base of 1045.
                            TaxableAmt = TaxableAmt + ICAmt;
                        }

                        // Free-goods value joins the base on either path before any base discount.
                        if (GeneralClass.BrironexConvert.ToBoolean(tRow["TaxOnFG"]))
                        {
                            TaxableAmt = TaxableAmt + Val;
                        }
                        if (TaxPer > 0.0M)
                        {
                            // The TaxDRate reduction changes TaxableAmt itself, so the surcharge
                            // bases below also see the reduced figure. Example: 1045 with TaxDRate
                            // 20 becomes 836.
                            if (tRow["TaxDTVFor"].ToString() == "ALL" || !yLTExtra)
                                if (GeneralClass.BrironexConvert.ToDecimal(tRow["TaxDRate"]) > 0)
                                    TaxableAmt = GeneralClass.BrironexConvert.Round(TaxableAmt - (TaxableAmt * (GeneralClass.BrironexConvert.ToDecimal(tRow["TaxDRate"]) / 100)), objSystemDef.AmountRoundOfFactor);
                            // Tax uses TaxRoundOfFactor with midpoints rounded away from zero,
                            // unlike the amount rounding used elsewhere. Example: 836 at 18% gives
                            // 150.48.
                            TaxAmt = Math.Round(TaxableAmt * (TaxPer / 100), TaxRoundOfFactor, MidpointRounding.AwayFromZero);
                        }

                        #endregion Tax

                        #region SC

                        // The SCAppliedOn code picks the surcharge base: 'S' the taxable amount,
                        // 'T' the tax, 'N' both added, 'M' the MRP value; any other code gives a
                        // zero base. Example: 'N' with 1000 and 180 gives 1180, and SCRate 10 then
                        // gives 118.
                        SCRate = GeneralClass.BrironexConvert.ToDecimal(tRow["SCRate"]);
                        if (SCRate > 0)
                        {
                            switch (GeneralClass.BrironexConvert.ToChar(tRow["SCAppliedOn"]))
                            {
                                case 'S':
                                    SCOnAmt = TaxableAmt; break;
                                case 'T':
                                    SCOnAmt = TaxAmt; break;
                                case 'N':
                                    SCOnAmt = TaxableAmt + TaxAmt; break;
                                case 'M':
                                    SCOnAmt = oMRPValue; break;
                                default:
                                    SCOnAmt = 0; break;
                            }
                            SCOnAmt = GeneralClass.BrironexConvert.Round(SCOnAmt, objSystemDef.AmountRoundOfFactor);

                            // Rounded first to the tax precision, then again to the amount
                            // precision, so the stored surcharge matches the amount scale.
                            SCAmt = Math.Round(SCOnAmt * (SCRate / 100), TaxRoundOfFactor, MidpointRounding.AwayFromZero);
                            SCAmt = GeneralClass.BrironexConvert.Round(SCAmt, objSystemDef.AmountRoundOfFactor);
                        }

                        // The AdSC surcharge follows the same base codes and rounding as SC, read
                        // from its own rate and AppliedOn columns.
                        AdSCRate = GeneralClass.BrironexConvert.ToDecimal(tRow["AdSCRate"]);
                        if (AdSCRate > 0)
                        {
                            switch (GeneralClass.BrironexConvert.ToChar(tRow["AdSCAppliedOn"]))
                            {
                                case 'S':
                                    AdSCOnAmt = TaxableAmt; break;
                                case 'T':
                                    AdSCOnAmt = TaxAmt; break;
                                case 'N':
                                    AdSCOnAmt = TaxableAmt + TaxAmt; break;
                                case 'M':
                                    AdSCOnAmt = oMRPValue; break;
                                default:
                                    AdSCOnAmt = 0; break;
                            }
                            AdSCOnAmt = GeneralClass.BrironexConvert.Round(AdSCOnAmt, objSystemDef.AmountRoundOfFactor);
                            AdSCAmt = Math.Round(AdSCOnAmt * (AdSCRate / 100), TaxRoundOfFactor, MidpointRounding.AwayFromZero);
                            AdSCAmt = GeneralClass.BrironexConvert.Round(AdSCAmt, objSystemDef.AmountRoundOfFactor);

                        }

                        // The three numbered AdSC surcharges repeat the same pattern, each with
                        // its own rate and AppliedOn column.
                        AdSCRate1 = GeneralClass.BrironexConvert.ToDecimal(tRow["AdSCRate1"]);
                        if (AdSCRate1 > 0)
                        {
                            switch (GeneralClass.BrironexConvert.ToChar(tRow["AdSCAppliedOn1"]))
                            {
                                case 'S':
                                    AdSCOnAmt1 = TaxableAmt; break;
                                case 'T':
                                    AdSCOnAmt1 = TaxAmt; break;
                                case 'N':
                                    AdSCOnAmt1 = TaxableAmt + TaxAmt; break;
                                case 'M':
                                    AdSCOnAmt1 = oMRPValue; break;
                                default:
                                    AdSCOnAmt1 = 0; break;
                            }
                            AdSCOnAmt1 = GeneralClass.BrironexConvert.Round(AdSCOnAmt1, objSystemDef.AmountRoundOfFactor);
                            AdSCAmt1 = Math.Round(AdSCOnAmt1 * (AdSCRate1 / 100), TaxRoundOfFactor, MidpointRounding.AwayFromZero);
                            AdSCAmt1 = GeneralClass.BrironexConvert.Round(AdSCAmt1, objSystemDef.AmountRoundOfFactor);

                        }
                        AdSCRate2 = GeneralClass.BrironexConvert.ToDecimal(tRow["AdSCRate2"]);
                        if (AdSCRate2 > 0)
                        {
                            switch (GeneralClass.BrironexConvert.ToChar(tRow["AdSCAppliedOn2"]))
                            {
                                case 'S':
                                    AdSCOnAmt2 = TaxableAmt; break;
                                case 'T':
                                    AdSCOnAmt2 = TaxAmt; break;
                                case 'N':
                                    AdSCOnAmt2 = TaxableAmt + TaxAmt; break;
                                case 'M':
                                    AdSCOnAmt2 = oMRPValue; break;
                                default:
                                    AdSCOnAmt2 = 0; break;
                            }
                            AdSCOnAmt2 = GeneralClass.BrironexConvert.Round(AdSCOnAmt2, objSystemDef.AmountRoundOfFactor);
                            AdSCAmt2 = Math.Round(AdSCOnAmt2 * (AdSCRate2 / 100), TaxRoundOfFactor, MidpointRounding.AwayFromZero);
                            AdSCAmt2 = GeneralClass.BrironexConvert.Round(AdSCAmt2, objSystemDef.AmountRoundOfFactor);
                        }

                        AdSCRate3 = GeneralClass.BrironexConvert.ToDecimal(tRow["AdSCRate3"]);
                        if (AdSCRate3 > 0)
                        {
                            switch (GeneralClass.BrironexConvert.ToChar(tRow["AdSCAppliedOn3"]))
                            {
                                case 'S':
                                    AdSCOnAmt3 = TaxableAmt; break;
                                case 'T':
                                    AdSCOnAmt3 = TaxAmt; break;
                                case 'N':
                                    AdSCOnAmt3 = TaxableAmt + TaxAmt; break;
                                case 'M':
                                    AdSCOnAmt3 = oMRPValue; break;
                                default:
                                    AdSCOnAmt3 = 0; break;
                            }
                            AdSCOnAmt3 = GeneralClass.BrironexConvert.Round(AdSCOnAmt3, objSystemDef.AmountRoundOfFactor);
                            AdSCAmt3 = Math.Round(AdSCOnAmt3 * (AdSCRate3 / 100), TaxRoundOfFactor, MidpointRounding.AwayFromZero);
                            AdSCAmt3 = GeneralClass.BrironexConvert.Round(AdSCAmt3, objSystemDef.AmountRoundOfFactor);

                        }

                        // A fixed cess per unit, taken from CessInRs. Its unit comes from CessUnit
                        // and is converted against the quantity unit with ProdConv1.
                        decimal lTempAmt = GeneralClass.BrironexConvert.ToDecimal(tRow["CessInRs"]);
                        char lCessUnit = GeneralClass.BrironexConvert.ToChar(tRow["CessUnit"]);
                        if (lTempAmt > decimal.Zero)
                        {
                            // Example: Qty 4 at a cess of 2.5 gives 10, scaled by ProdConv1 when
                            // the units differ. Free quantity is not included.
                            Val = Qty * lTempAmt;
                            if (lCessUnit != QtyUnit)
                            {
                                if (QtyUnit == '1')
                                    Val = Val * ProdConv1;
                                else
                                    Val = Val / ProdConv1;
                            }

                            // The cess is folded into AdSCAmt after that surcharge was rounded. It
                            // is not rounded here, so AdSCAmt can carry extra precision until the
                            // total below.
                            AdSCAmt = AdSCAmt + Val;

                        }

                        // TaxAmt becomes the grand total of tax, all five surcharges and the cess,
                        // so callers wanting the bare tax must subtract the surcharge outputs.
                        TaxAmt = GeneralClass.BrironexConvert.Round(TaxAmt + SCAmt + AdSCAmt + AdSCAmt1 + AdSCAmt2 + AdSCAmt3, objSystemDef.AmountRoundOfFactor);

                        #endregion SC
                    }
                }

            }

            return TaxAmt;
        }

        /// <summary>
        /// Amount-level overload: the taxable amount arrives ready-made and is passed by value, so
        /// changes made to it here never reach the caller. There is no MRP, free-goods, discount or
        /// cess handling.
        /// </summary>
        public decimal blCalculateTaxAmt(Int64 TaxID, ref decimal ICAmt, ref decimal TaxAmt, ref string TaxCode, ref decimal TaxPer, Decimal TaxableAmt, ref decimal ICRate, ref decimal SCRate, ref decimal AdSCRate,
                        ref decimal SCAmt, ref decimal AdSCAmt, ref decimal SCOnAmt, ref decimal AdSCOnAmt,
            ref decimal AdSCRate1, ref decimal AdSCAmt1, ref decimal AdSCOnAmt1, ref decimal AdSCRate2, ref decimal AdSCAmt2, ref decimal AdSCOnAmt2, ref decimal AdSCRate3, ref decimal AdSCAmt3, ref decimal AdSCOnAmt3)
        {
            // Only these five amounts are cleared. ICAmt and the numbered AdSC amounts keep their
            // incoming values unless a positive rate recomputes them; blCalculateAcTax zeroes them
            // for each row.
            TaxAmt = 0; SCAmt = 0; AdSCAmt = 0; SCOnAmt = 0; AdSCOnAmt = 0;
            // Loads the tax master through the stored procedure uspTaxUniqueGet keyed on MainID.
            // Only the first row of the first table is read.
            DataSet dsTax = SystemClass.GlobalConnection.GetDataSet("uspTaxUniqueGet", "MainID", TaxID, ConnectionString);
            // No matching tax row leaves all outputs as set above and returns 0.
            if (dsTax.Tables[0].Rows.Count > 0)
            {
                // Same skip rule as the item-level overload, without the 'P' flag test and for a
                // shorter list of aliases.
                if ((TranAlias == "PINV" || TranAlias == "PDRN" || TranAlias == "PCRN" || (TranAlias == "SCRN" && dsInvoice.Transaction[0].DocType == 'X'))
                        && (dsInvoice.Transaction[0].PartyGSTType != "R" && dsTax.Tables[0].Rows[0]["TaxType"].ToString() == "GST") && dsInvoice.Transaction[0].IsReceived == false)
                {
                    //hooked for only gst tax import. as import can not be regenerated for rcm.
                    //so RCM transactions will have to search in B2B GSTR.
                    //no need to calculate tax for all the items except rcm items.
                }
                else {
                // The code comes from the "Code" column here, not "TaxCode".
                TaxCode = GeneralClass.BrironexConvert.ToString(dsTax.Tables[0].Rows[0]["Code"]);
                ICRate = GeneralClass.BrironexConvert.ToDecimal(dsTax.Tables[0].Rows[0]["ICRate"]);
                if (ICRate > 0)
                {
                    // Example: 1000 at ICRate 5 gives 50, with no IC discount step in this
                    // overload.
                    ICAmt = GeneralClass.BrironexConvert.Round(TaxableAmt * (ICRate / 100), objSystemDef.AmountRoundOfFactor);
                }
                TaxPer = GeneralClass.BrironexConvert.ToDecimal(dsTax.Tables[0].Rows[0]["TaxRate"]);
                if (TaxPer > 0.0M)
                {
                    // ICAmt joins the base only when TaxPer is positive. The surcharge bases below
                    // therefore include it only in that case. Example: 1000 + 50 at 18% gives 189.
                    TaxableAmt += ICAmt;
                    TaxAmt = GeneralClass.BrironexConvert.Round(TaxableAmt * (TaxPer / 100), objSystemDef.AmountRoundOfFactor);
                }

                SCRate = GeneralClass.BrironexConvert.ToDecimal(dsTax.Tables[0].Rows[0]["SCRate"]);
                if (SCRate > 0)
                {
                    // Same base codes as the other overload, except that 'M' falls back to the
                    // taxable amount because no MRP value exists here.
                    switch (GeneralClass.BrironexConvert.ToChar(dsTax.Tables[0].Rows[0]["SCAppliedOn"]))
                    {
                        case 'S':
                            SCOnAmt = TaxableAmt; break;
                        case 'T':
                            SCOnAmt = TaxAmt; break;
                        case 'N':
                            SCOnAmt = TaxableAmt + TaxAmt; break;
                        case 'M':
                            SCOnAmt = TaxableAmt; break;
                        default:
                            SCOnAmt = 0; break;
                    }
                    SCOnAmt = GeneralClass.BrironexConvert.Round(SCOnAmt, objSystemDef.AmountRoundOfFactor);

                    // Surcharges here round only to the amount precision; TaxRoundOfFactor is not
                    // used.
                    SCAmt = SCOnAmt * (SCRate / 100);
                    SCAmt = GeneralClass.BrironexConvert.Round(SCAmt, objSystemDef.AmountRoundOfFactor);
                }

                AdSCRate = GeneralClass.BrironexConvert.ToDecimal(dsTax.Tables[0].Rows[0]["AdSCRate"]);
                if (AdSCRate > 0)
                {
                    switch (GeneralClass.BrironexConvert.ToChar(dsTax.Tables[0].Rows[0]["AdSCAppliedOn"]))
                    {
                        case 'S':
                            AdSCOnAmt = TaxableAmt; break;
                        case 'T':
                            AdSCOnAmt = TaxAmt; break;
                        case 'N':
                            AdSCOnAmt = TaxableAmt + TaxAmt; break;
                        case 'M':
                            AdSCOnAmt = TaxableAmt; break;
                        default:
                            AdSCOnAmt = 0; break;
                    }
                    AdSCOnAmt = GeneralClass.BrironexConvert.Round(AdSCOnAmt, objSystemDef.AmountRoundOfFactor);
                    AdSCAmt = AdSCOnAmt * (AdSCRate / 100);
                    AdSCAmt = GeneralClass.BrironexConvert.Round(AdSCAmt, objSystemDef.AmountRoundOfFactor);
                }

                // The three numbered surcharges repeat the SC pattern with their own rate and
                // AppliedOn columns.
                AdSCRate1 = GeneralClass.BrironexConvert.ToDecimal(dsTax.Tables[0].Rows[0]["AdSCRate1"]);
                if (AdSCRate1 > 0)
                {
                    switch (GeneralClass.BrironexConvert.ToChar(dsTax.Tables[0].Rows[0]["AdSCAppliedOn1"]))
                    {
                        case 'S':
                            AdSCOnAmt1 = TaxableAmt; break;
                        case 'T':
                            AdSCOnAmt1 = TaxAmt; break;
                        case 'N':
                            AdSCOnAmt1 = TaxableAmt + TaxAmt; break;
                        case 'M':
                            AdSCOnAmt1 = TaxableAmt; break;
                        default:
                            AdSCOnAmt1 = 0; break;
                    }
                    AdSCOnAmt1 = GeneralClass.BrironexConvert.Round(AdSCOnAmt1, objSystemDef.AmountRoundOfFactor);
                    AdSCAmt1 = AdSCOnAmt1 * (AdSCRate1 / 100);
                    AdSCAmt1 = GeneralClass.BrironexConvert.Round(AdSCAmt1, objSystemDef.AmountRoundOfFactor);

                }
                AdSCRate2 = GeneralClass.BrironexConvert.ToDecimal(dsTax.Tables[0].Rows[0]["AdSCRate2"]);
                if (AdSCRate2 > 0)
                {
                    switch (GeneralClass.BrironexConvert.ToChar(dsTax.Tables[0].Rows[0]["AdSCAppliedOn2"]))
                    {
                        case 'S':
                            AdSCOnAmt2 = TaxableAmt; break;
                        case 'T':
                            AdSCOnAmt2 = TaxAmt; break;
                        case 'N':
                            AdSCOnAmt2 = TaxableAmt + TaxAmt; break;
                        case 'M':
                            AdSCOnAmt2 = TaxableAmt; break;
                        default:
                            AdSCOnAmt2 = 0; break;
                    }
                    AdSCOnAmt2 = GeneralClass.BrironexConvert.Round(AdSCOnAmt2, objSystemDef.AmountRoundOfFactor);
                    AdSCAmt2 = AdSCOnAmt2 * (AdSCRate2 / 100);
                    AdSCAmt2 = GeneralClass.BrironexConvert.Round(AdSCAmt2, objSystemDef.AmountRoundOfFactor);
                }

                AdSCRate3 = GeneralClass.BrironexConvert.ToDecimal(dsTax.Tables[0].Rows[0]["AdSCRate3"]);
                if (AdSCRate3 > 0)
                {
                    switch (GeneralClass.BrironexConvert.ToChar(dsTax.Tables[0].Rows[0]["AdSCAppliedOn3"]))
                    {
                        case 'S':
                            AdSCOnAmt3 = TaxableAmt; break;
                        case 'T':
                            AdSCOnAmt3 = TaxAmt; break;
                        case 'N':
                            AdSCOnAmt3 = TaxableAmt + TaxAmt; break;
                        case 'M':
                            AdSCOnAmt3 = TaxableAmt; break;
                        default:
                            AdSCOnAmt3 = 0; break;
                    }
                    AdSCOnAmt3 = GeneralClass.BrironexConvert.Round(AdSCOnAmt3, objSystemDef.AmountRoundOfFactor);
                    AdSCAmt3 = AdSCOnAmt3 * (AdSCRate3 / 100);
                    AdSCAmt3 = GeneralClass.BrironexConvert.Round(AdSCAmt3, objSystemDef.AmountRoundOfFactor);
                }

                // Returned total: tax plus the five surcharges, rounded once more.
                TaxAmt = GeneralClass.BrironexConvert.Round(TaxAmt + SCAmt + AdSCAmt + AdSCAmt1 + AdSCAmt2 + AdSCAmt3, objSystemDef.AmountRoundOfFactor);
                }
            }
            return TaxAmt;
        }
        /// <summary>
        /// Recomputes tax columns in place for each detail row, using the row's GrossAmt as the
        /// taxable amount. The table must contain every column written below except TaxRate, or the
        /// write throws.
        /// </summary>
        public void blCalculateAcTax(DataTable dtDetail)
        {
            Decimal ProductTaxAmt = 0.0M;
            Int64 TaxID = 0;
            Decimal ICAmt = 0.0M, ICRate = 0.0M, TaxableAmt = 0.0M;
            decimal SCAmt = 0, SCRate = 0, AdSCAmt = 0, AdSCRate = 0, TaxPer = 0.0M;

            decimal SCOnAmt = 0, AdSCOnAmt = 0;
            decimal AdSCAmt1 = 0, AdSCRate1 = 0, AdSCOnAmt1 = 0, AdSCAmt2 = 0, AdSCRate2 = 0, AdSCOnAmt2 = 0, AdSCAmt3 = 0, AdSCRate3 = 0, AdSCOnAmt3 = 0;

            string TaxCode = "";

            foreach (DataRow Row in dtDetail.Rows)
            {
                // The amounts that the amount-level overload does not clear itself are reset here
                // for each row. The rate variables are declared outside the loop and are not reset
                // here.
                ProductTaxAmt = 0.0M;
                ICAmt = 0.0M; AdSCAmt1 = 0; AdSCOnAmt1 = 0; AdSCAmt2 = 0; AdSCOnAmt2 = 0; AdSCAmt3 = 0; AdSCOnAmt3 = 0;
                // Rows whose ModeForm is "2", and rows with a blank or DBNull FKTaxID (DBNull
                // prints as an empty string), are left unchanged.
                if (Row["ModeForm"].ToString() != "2" && Row["FKTaxID"].ToString().Trim() != "")
                {
                    char lTaxCalcMethod = '\0';
                    // PurchRtnTaxCalcMethod wins over TaxCalcMethod when both columns exist. A
                    // table with neither is treated as 'N'.
                    if (Row.Table.Columns.Contains("PurchRtnTaxCalcMethod"))
                        lTaxCalcMethod = GeneralClass.BrironexConvert.ToChar(Row["PurchRtnTaxCalcMethod"]);
                    else if (Row.Table.Columns.Contains("TaxCalcMethod"))
                        lTaxCalcMethod = GeneralClass.BrironexConvert.ToChar(Row["TaxCalcMethod"]);
                    else
                        lTaxCalcMethod = 'N';

                    // Method 'N' zeroes the tax amount columns without looking up any tax.
                    // TaxableAmt, ICRate, SCRate and AdSCRate are not touched on that path.
                    if (lTaxCalcMethod != 'N')
                    {

                        TaxID = GeneralClass.BrironexConvert.ToInt64(Row["FKTaxID"]);
                        // Both a tax id and an account id must be positive. Otherwise the row
                        // keeps its previous values.
                        if (TaxID > 0 && GeneralClass.BrironexConvert.ToInt64(Row["FKAccountID"]) > 0)
                        {

                            TaxableAmt = GeneralClass.BrironexConvert.ToDecimal(Row["GrossAmt"]);
                            // ProductTaxAmt is both the ref TaxAmt and the return target. Both
                            // hold the same total, so the assignment is consistent.
                            ProductTaxAmt = blCalculateTaxAmt(TaxID, ref ICAmt, ref ProductTaxAmt, ref TaxCode, ref TaxPer, TaxableAmt, ref ICRate, ref SCRate, ref AdSCRate, ref SCAmt, ref AdSCAmt, ref SCOnAmt, ref AdSCOnAmt,
                                   ref AdSCRate1, ref AdSCAmt1, ref AdSCOnAmt1, ref AdSCRate2, ref AdSCAmt2, ref AdSCOnAmt2, ref AdSCRate3, ref AdSCAmt3, ref AdSCOnAmt3);

                            // When tax, SC and AdSC all come to zero, the row records a zero
                            // taxable amount instead of its gross amount.
                            if (ProductTaxAmt + SCAmt + AdSCAmt == 0)
                            {
                                TaxableAmt = 0.0M;
                            }

                            // TaxAmt stored here already includes SC and the AdSC surcharges,
                            // while those surcharges are also stored in their own columns.
                            Row["TaxAmt"] = ProductTaxAmt;
                            Row["SCAmt"] = SCAmt;
                            Row["AdSCAmt"] = AdSCAmt;
                            Row["TaxableAmt"] = TaxableAmt;
                            Row["ICAmt"] = ICAmt;
                            Row["ICRate"] = ICRate;
                            Row["SCRate"] = SCRate;
                            Row["AdSCRate"] = AdSCRate;

                            Row["SCOnAmt"] = SCOnAmt;
                            Row["AdSCOnAmt"] = AdSCOnAmt;
                            Row["AdSCRate1"] = AdSCRate1;
                            Row["AdSCAmt1"] = AdSCAmt1;
                            Row["AdSCOnAmt1"] = AdSCOnAmt1;
                            Row["AdSCRate2"] = AdSCRate2;
                            Row["AdSCAmt2"] = AdSCAmt2;
                            Row["AdSCOnAmt2"] = AdSCOnAmt2;
                            Row["AdSCRate3"] = AdSCRate3;
                            Row["AdSCAmt3"] = AdSCAmt3;
                            Row["AdSCOnAmt3"] = AdSCOnAmt3;
                            // The DataRow indexer throws when the column is absent, so TaxRate
                            // alone is guarded. Tables without it simply skip this write.
                            try
                            {
                                Row["TaxRate"] = TaxPer;
                            }
                            catch
                            {
                                //This exception is to solve the issue of
                                //Purchase Order . Which is not having Tax Field
                            }
                        }
                    }
                    else
                    {
                        // Only the amount columns and the numbered AdSC rates are cleared on this
                        // path.
                        Row["TaxAmt"] = 0;
                        Row["ICAmt"] = 0;
                        Row["SCAmt"] = 0;
                        Row["AdSCAmt"] = 0;
                        Row["SCOnAmt"] = 0;
                        Row["AdSCOnAmt"] = 0;
                        Row["AdSCRate1"] = 0;
                        Row["AdSCAmt1"] = 0;
                        Row["AdSCOnAmt1"] = 0;
                        Row["AdSCRate2"] = 0;
                        Row["AdSCAmt2"] = 0;
                        Row["AdSCOnAmt2"] = 0;
                        Row["AdSCRate3"] = 0;
                        Row["AdSCAmt3"] = 0;
                        Row["AdSCOnAmt3"] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a six-character registration prefix and suffix around a number that changes
        /// daily, then recombines neighbouring characters into a code. The same RegNo gives a
        /// different result on different days.
        /// </summary>
        public string blBarcodePassword(string RegNo)
        {
            // For Barcode field setting file.
            string tempPass = "";
            string tempPassword = "";
            // A sum of today's year, day and month, not a calendar day count.
            int CurJulianDate = DateTime.Today.Year + DateTime.Today.Day + DateTime.Today.Month;

            // RegNo must be at least six characters long, or Substring throws
            // ArgumentOutOfRangeException.
            tempPass = RegNo.Substring(0, 3) + CurJulianDate.ToString() + RegNo.Substring(3, 3);

            int tempInt = 0;
            // Walks pairs from the end down to the pair at indexes 2 and 1. The first character is
            // only ever used as a partner, so the output has two characters fewer than tempPass.
            for (int counter = tempPass.Length - 1; counter > 1; counter--)
            {
                // Adds the character codes of the current character and the one before it.
                tempInt = GeneralClass.BrironexConvert.ToChar(tempPass.Substring(counter, 1)) + GeneralClass.BrironexConvert.ToChar(tempPass.Substring(counter - 1, 1));

                // If the sum falls in the ASCII ranges for digits, capital letters or small
                // letters, that character is emitted. Example: '0' (48) plus '1' (49) is 97, which
                // gives 'a'.
                if ((tempInt >= 48 && tempInt <= 57) || (tempInt >= 65 && tempInt <= 90) || (tempInt >= 97 && tempInt <= 122))
                {
                    tempPassword += ((char)tempInt).ToString();
                }
                else
                {
                    // Otherwise the current character is copied unchanged.
                    tempPassword += tempPass.Substring(counter, 1);
                }
            }

            // Uppercasing folds the small-letter results into capitals, so 'a' from the example
            // becomes 'A'.
            return tempPassword.ToUpper();
        }

    }
}
