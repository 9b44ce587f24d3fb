/*
 * Works out how an invoice's total is split across the four payment modes (cash, credit, cheque,
 * credit card), prices the billing heads, and rebuilds the tax summary. All of it reads and writes
 * the first Transaction row of the shared dsInvoice dataset. blSetPaymentOptions sets the mode
 * flags and routes each fill-in through SetPaymentAmt, which adds the balance from
 * blCalculateBalAmt to one amount column. blCalcBillingHead adds the series' default heads, prices
 * the percentage-based ones, then calls blCalculateExpressionAdj to back tax out of tax-inclusive
 * amounts. blGetTaxDetail clears TaxDetail and refills it from item, return and billing-head rows.
 */
using GeneralClass;
using BrironexDataControls.DataSets;
using System;
using System.Data;

namespace BL.Main
{
   internal partial class blTran : blBase
    {
        public void blSetPaymentOptions()
        {
            // SeriesPayMode 'R' forces credit-only payment. CreditAmt is kept and the other three
            // amounts are zeroed, so the flag-driven branch below sees exactly one mode.
            if (dsInvoice.Transaction[0].SeriesPayMode == 'R')
            {
                dsInvoice.Transaction[0].Cash = false;
                dsInvoice.Transaction[0].Credit = true;
                dsInvoice.Transaction[0].Cheque = false;
                dsInvoice.Transaction[0].CreditCard = false;

                dsInvoice.Transaction[0].CashAmt = 0;
                dsInvoice.Transaction[0].ChequeAmt = 0;
                dsInvoice.Transaction[0].CreditCardAmt = 0;

            }
            else if (dsInvoice.Transaction[0].SeriesPayMode == 'C')
            {
                dsInvoice.Transaction[0].Cash = true;
                dsInvoice.Transaction[0].Credit = false;
                dsInvoice.Transaction[0].Cheque = false;
                dsInvoice.Transaction[0].CreditCard = false;

                dsInvoice.Transaction[0].CreditAmt = 0;
                dsInvoice.Transaction[0].ChequeAmt = 0;
                dsInvoice.Transaction[0].CreditCardAmt = 0;

            }
            else if (dsInvoice.Transaction[0].SeriesPayMode == 'B')
            {
                if (!dsInvoice.Transaction[0].Cash && !dsInvoice.Transaction[0].Credit && !dsInvoice.Transaction[0].Cheque && !dsInvoice.Transaction[0].CreditCard)
                {
                    // For these four TranAlias values the default is cash, and the non-cash
                    // amounts are zeroed. Any other alias picks its mode from CreditDays.
                    if (TranAlias == "SPSL" || TranAlias == "PPSL" || TranAlias == "SRTN" || TranAlias == "PRTN")
                    {
                        dsInvoice.Transaction[0].Cash = true;
                        dsInvoice.Transaction[0].Credit = false;
                        dsInvoice.Transaction[0].CreditAmt = 0;
                        dsInvoice.Transaction[0].ChequeAmt = 0;
                        dsInvoice.Transaction[0].CreditCardAmt = 0;

                    }
                    else
                    {
                        // CreditDays decides the mode. For example, 30 sets Credit and leaves Cash
                        // off, and 0 sets Cash. A negative value leaves both flags off.
                        dsInvoice.Transaction[0].Credit = (dsInvoice.Transaction[0].CreditDays > 0);
                        dsInvoice.Transaction[0].Cash = (dsInvoice.Transaction[0].CreditDays == 0);

                        // Each call adds the current balance to the column when its flag is on,
                        // and zeroes it when the flag is off. The mode not chosen therefore ends
                        // at 0.
                        SetPaymentAmt("CreditAmt", dsInvoice.Transaction[0].Credit);
                        this.SetPaymentAmt("CashAmt", dsInvoice.Transaction[0].Cash);

                    }
                }
            }
            // Catches any series mode that still has all four flags off and applies the same
            // CreditDays default as the 'B' branch.
            if (!dsInvoice.Transaction[0].Cash && !dsInvoice.Transaction[0].Credit && !dsInvoice.Transaction[0].Cheque && !dsInvoice.Transaction[0].CreditCard)
            {
                dsInvoice.Transaction[0].Credit = (dsInvoice.Transaction[0].CreditDays > 0);
                dsInvoice.Transaction[0].Cash = (dsInvoice.Transaction[0].CreditDays == 0);

                SetPaymentAmt("CreditAmt", dsInvoice.Transaction[0].Credit);
                this.SetPaymentAmt("CashAmt", dsInvoice.Transaction[0].Cash);


            }
            else
            {
                // mCount counts the flagged modes. mNextPayMode keeps the last flagged one,
                // checked in the order cheque, card, cash, credit; it is only used when mCount is
                // 1, where it is the sole mode.
                int mCount = 0;
                char mNextPayMode = ' ';

                decimal mBalAmt;
                mBalAmt = 0;
                if (dsInvoice.Transaction[0].Cheque)
                {
                    mNextPayMode = 'H';
                    mCount += 1;
                }
                if (dsInvoice.Transaction[0].CreditCard)
                {
                    mNextPayMode = 'R';
                    mCount += 1;
                    // A card payment whose Remarks contain this marker counts twice. mCount then
                    // reaches at least 2, so the card amount is never filled in automatically
                    // below.
                    if (dsInvoice.Transaction[0].Remarks.Contains("~JPS~") == true)
                    {
                        mCount += 1; // For JioPayStatus
                    }
                }
                if (dsInvoice.Transaction[0].Cash)
                {
                    mNextPayMode = 'A';
                    mCount += 1;
                }
                if (dsInvoice.Transaction[0].Credit)
                {
                    mNextPayMode = 'D';
                    mCount += 1;
                }
                // Shortfall between NetAmt and what the four amounts already cover. For example,
                // NetAmt 1000 with CashAmt 400 and the rest 0 gives 600.
                mBalAmt = (dsInvoice.Transaction[0].NetAmt - (dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].CreditAmt + dsInvoice.Transaction[0].ChequeAmt + dsInvoice.Transaction[0].CreditCardAmt));
                // With a single mode and money still owing, that mode takes the balance. Under
                // several modes a positive shortfall is left for the user to split.
                if (mCount == 1 && mBalAmt > 0)
                {
                    if (mNextPayMode == 'H')
                    {
                        SetPaymentAmt("ChequeAmt", dsInvoice.Transaction[0].Cheque);
                    }
                    else if (mNextPayMode == 'R')
                    {
                        SetPaymentAmt("CreditCardAmt", dsInvoice.Transaction[0].CreditCard);
                    }
                    else if (mNextPayMode == 'A')
                    {
                        SetPaymentAmt("CashAmt", dsInvoice.Transaction[0].Cash);
                    }
                    else if (mNextPayMode == 'D')
                    {
                        SetPaymentAmt("CreditAmt", dsInvoice.Transaction[0].Credit);
                    }
                }
                else if (mBalAmt < 0)
                {
                    //if modifing Invoice
                    if (dsInvoice.Transaction[0].Cash)
                    {
                        SetPaymentAmt("CashAmt", dsInvoice.Transaction[0].Cash);
                    }

                    if (dsInvoice.Transaction[0].Cheque)
                    {
                        SetPaymentAmt("ChequeAmt", dsInvoice.Transaction[0].Cheque);
                    }

                    if (dsInvoice.Transaction[0].CreditCard)
                    {
                        SetPaymentAmt("CreditCardAmt", dsInvoice.Transaction[0].CreditCard);
                    }

                    if (dsInvoice.Transaction[0].Credit)
                    {
                        SetPaymentAmt("CreditAmt", dsInvoice.Transaction[0].Credit);
                    }
                }
                // mBalAmt still holds the value taken before the adjustments above. With several
                // modes and nothing owing, a cash flag that carries no amount is switched off and
                // ReceivedAmt cleared.
                if (mCount > 1 && mBalAmt <= 0)
                {
                    if (dsInvoice.Transaction[0].Cash == true && dsInvoice.Transaction[0].CashAmt == 0)
                    {
                        dsInvoice.Transaction[0].Cash = false;
                        dsInvoice.Transaction[0].ReceivedAmt = 0;
                    }
                }
            }
            // Refreshes BalAmt after all amount changes, before the derived totals are set.
            blCalculateBalAmt();
            // PaidAmt adds the cash, credit-card and two adjustment amounts. ChequeAmt and
            // CreditAmt are not part of this sum.
            dsInvoice.Transaction[0].PaidAmt = (dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].CreditCardAmt + dsInvoice.Transaction[0].AdjPostAmt + dsInvoice.Transaction[0].AdvanceAdjAmt);
            // DueAmt is credit net of adjustments. For example, CreditAmt 500, AdvanceAdjAmt 100
            // and AdjPostAmt 50 give 350.
            dsInvoice.Transaction[0].DueAmt = (dsInvoice.Transaction[0].CreditAmt - (dsInvoice.Transaction[0].AdvanceAdjAmt + dsInvoice.Transaction[0].AdjPostAmt));



        }

        /// <summary>
        /// SetPaymentAmt
        /// </summary>
        private void SetPaymentAmt(string ColumnName, bool ColumnValue)
        {
            // BalAmt is recomputed before use, so the amount added reflects any column changed by
            // an earlier call.
            blCalculateBalAmt();
            if (ColumnName == "CreditCardAmt")
            {
                // For the card column, the first PaymentDtl row with a positive Amount gets the
                // same balance added, or is zeroed when the flag is off. With no such row, only
                // the transaction column changes.
                drPaymentDtl[] drPayment = dsInvoice.PaymentDtl.GetSelectedRows("Amount>0");
                if (drPayment.Length > 0)
                {
                    drPayment[0].Amount = ColumnValue ? drPayment[0].Amount + dsInvoice.Transaction[0].BalAmt : 0;
                }
            }
            // New value is the current column value plus BalAmt when the flag is on, else 0. For
            // example, CashAmt 400 and BalAmt 600 give 1000.
            dsInvoice.Transaction[0][ColumnName] = ColumnValue ? BrironexConvert.ToDecimal(dsInvoice.Transaction[0][ColumnName]) + dsInvoice.Transaction[0].BalAmt : 0;
            blCalculateBalAmt();
            // Only when the system settings allow editing the pay mode for this TranType ('S' or
            // 'P'), any amount whose flag is off is forced to 0.
            if ((TranType == 'S' && objSystemDef.EditSalesPayMode == true) || (TranType == 'P' && objSystemDef.EditPurchasePayMode == true))
            {
                if (!(dsInvoice.Transaction[0].Cash)) dsInvoice.Transaction[0].CashAmt = 0;
                if (!(dsInvoice.Transaction[0].Credit)) dsInvoice.Transaction[0].CreditAmt = 0;
                if (!(dsInvoice.Transaction[0].Cheque)) dsInvoice.Transaction[0].ChequeAmt = 0;
                if (!(dsInvoice.Transaction[0].CreditCard)) dsInvoice.Transaction[0].CreditCardAmt = 0;
            }

        }

        public void blCalcBillingHead()
        {
            // Nothing is done unless the dataset already holds at least one billing-head row.
            if (dsInvoice != null && dsInvoice.BillingHeadDtl != null && dsInvoice.BillingHeadDtl.Rows.Count > 0)
            {
                drBillingHead[] drArray;
                drBillingHead drNew;

                dtBillingHeadDtl dtBillingHeadDtl = new dtBillingHeadDtl();

                int mRoundOff;
             
                decimal mAmount=0;

                // FinalAmt of the percentage-based heads, skipping rows whose ModeForm is 2. It is
                // taken out of TotalAmt to give mAmount, so those heads are excluded from the base
                // they are priced on.
                decimal mPerRateAmt = dsInvoice.BillingHeadDtl.ComputeSum("FinalAmt", "ModeForm <> 2 And  PerRate>0");

                if (TranType != 'R')
                {
                    mAmount = (dsInvoice.Transaction[0].TotalAmt - mPerRateAmt);
                }
                else
                {
                    // For TranType 'R' the base is the cash, cheque and card amounts instead of
                    // the invoice total.
                    mAmount = (dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].ChequeAmt + dsInvoice.Transaction[0].CreditCardAmt);
                }

                long mSeriesID = dsInvoice.Transaction[0].FKSeriesID;
                // Loads the series' default heads through the stored procedure, keyed on the
                // transaction's FKSeriesID.
                SystemClass.GlobalConnection.GetDataTable(dtBillingHeadDtl, "uspAccountAdjDtlGetBySeriesID", "SeriesID", mSeriesID, ConnectionString);
                foreach (drBillingHead dr in dtBillingHeadDtl.Rows)
                {
                    // A default head is added only if no row with the same FKBillingHeadID exists
                    // outside ModeForm 2. Repeated calls therefore don't duplicate it.
                    drArray = dsInvoice.BillingHeadDtl.GetSelectedRows("ModeForm <> 2 And FKBillingHeadID = " + dr.FKBillingHeadID.ToString());
                    long mSrNo;
                    if (drArray.Length == 0)
                    {
                        drNew = dsInvoice.BillingHeadDtl.GetNewRow();
                        // The new row's own SrNo is saved before CopyItemArray and restored after,
                        // because the copy overwrites every column. ModeForm is set to 0.
                        mSrNo = drNew.SrNo;
                        SystemClass.General.CopyItemArray(dr, drNew);
                        drNew.SrNo = mSrNo;
                        drNew.ModeForm = 0;
                        dsInvoice.BillingHeadDtl.AddRow(drNew);
                    }
                    else
                    {
                        drNew = drArray[0];
                    }
                    // Both newly added and already present matches are marked IsDefault.
                    drNew.IsDefault = true;
                }

                foreach (drBillingHead dr in dsInvoice.BillingHeadDtl.Rows)
                {
                    if (dr.PerRate > 0)
                    {
                        // RoundOff rows round to whole units, and others to AmountRoundOfFactor
                        // decimals.
                        mRoundOff = dr.RoundOff ? 0 : objSystemDef.AmountRoundOfFactor;

                        if (dr.PerRateOn == 'R') // Rs
                        {
                            dr.Amount = dr.PerRate;
                        }
                        else if (dr.PerRateOn == 'I') // Item Wise
                        {
                            decimal mInvoiceAmt;
                            mInvoiceAmt = 0;
                            if (TranType != 'R')
                            {
                                mInvoiceAmt = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("TotalAftDisc", "ModeForm <> 2"));
                                mInvoiceAmt += BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TotalAftDisc", "ReturnTypeID = " + objReturnTypes.PriceDiffID.ToString() + " And ModeForm <> 2"));
                            }
                            else mInvoiceAmt = (dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].ChequeAmt + dsInvoice.Transaction[0].CreditCardAmt);

                            // Item-wise heads take a percentage of the item lines' TotalAftDisc
                            // plus price-difference returns, skipping ModeForm 2 rows. For
                            // TranType 'R' they use the received amounts.
                            dr.Amount = Math.Round(mInvoiceAmt * dr.PerRate / 100, mRoundOff,
                                MidpointRounding.AwayFromZero);

                        }
                        else
                        {
                            // Other heads take a percentage of mAmount. For example, 1234.5 at
                            // PerRate 2 gives 24.69 with two decimals, or 25 when RoundOff is set.
                            // Midpoints go away from zero, so 12.5 becomes 13.
                            dr.Amount = Math.Round(mAmount * dr.PerRate / 100, mRoundOff,
                                MidpointRounding.AwayFromZero);

                        }
                        // AddLess "L" turns the head into a deduction. An Amount of 24.69 becomes
                        // -24.69 in both FinalAmt and GrossAmt.
                        dr.FinalAmt = dr.GrossAmt = dr.AddLess == "L" ? dr.Amount * -1 : dr.Amount;
                        dr.TotalAftDisc = dr.GrossAmt;
                    }
                }

                // Tax and the inclusive-amount adjustment run only for TranTypes other than 'R'.
                // The grid totals are refreshed in every case.
                if(TranType != 'R')
                {
                    blCalculateAcTax(dsInvoice.BillingHeadDtl);
                    blCalculateExpressionAdj();
                }
                
                blSetTotalForGrid();
            }
        }


        public void blCalculateExpressionAdj()
        {
            // Applies the per-row calculation below to every billing-head row, whatever its
            // ModeForm.
            foreach (drBillingHead dr in dsInvoice.BillingHeadDtl.Rows)
            {
                blCalculateExpressionAdj(dr);
            }
        }

        public void blCalculateExpressionAdj(drBillingHead dr)
        {
            decimal mTaxAmt = 0;
            long mTaxID = 0;
            decimal mICAmt = 0, mTotAmt = 0;
            decimal mICRate = 0, mTaxRate = 0, mSCRate = 0, mAdSCRate = 0, mSCAmt = 0, mAdSCAmt = 0, mSCOnAmt = 0, mAdSCOnAmt = 0;
            string sNature = "";
            decimal mAdSCRate1 = 0, mAdSCAmt1 = 0, mAdSCOnAmt1 = 0;
            decimal mAdSCRate2 = 0, mAdSCAmt2 = 0, mAdSCOnAmt2 = 0;
            decimal mAdSCRate3 = 0, mAdSCAmt3 = 0, mAdSCOnAmt3 = 0;
            // TaxCalcMethod 'N' skips tax entirely and zeroes the tax fields. Tax is also only
            // computed when both FKTaxID and FKAccountID are positive.
            char mTaxCalcMethod = BrironexConvert.ToChar(dr["TaxCalcMethod"]);
            string mBillingRate = "";

            // BillingRate comes from the first row of the first table in the row's dataset, when
            // that column exists. Otherwise it stays empty, and no inclusive rate setting can
            // match.
            if (dr.Table.DataSet != null && dr.Table.DataSet.Tables[0].Rows.Count > 0
                && dr.Table.DataSet.Tables[0].Columns.Contains("BillingRate"))
            {
                mBillingRate = (string)dr.Table.DataSet.Tables[0].Rows[0]["BillingRate"];
            }
            if (mTaxCalcMethod != 'N')
            {
                mTaxID = BrironexConvert.ToInt64(dr["FKTaxID"]);
                if (mTaxID > 0 && BrironexConvert.ToInt64(dr["FKAccountID"]) > 0)
                {
                    // Amount is treated as tax-inclusive when the matching RateInclusiveTax
                    // setting is on for BillingRate "S", "D" or "T", or BillingRate is "M".
                    // AmountInclTax must also be positive.
                    if (((objSystemDef.RateInclusiveTax && mBillingRate == "S")
                        || (objSystemDef.DRateInclusiveTax && mBillingRate == "D")
                        || (objSystemDef.TRateInclusiveTax && mBillingRate == "T")
                        || mBillingRate == "M")
                        && BrironexConvert.ToDecimal(dr["AmountInclTax"]) > 0)
                    {
                        DataRow drTax = FindTaxRow(mTaxID);
                        mTaxRate = (decimal)drTax["TaxRate"];
                        mSCRate = (decimal)drTax["SCRate"];
                        mAdSCRate = (decimal)drTax["AdSCRate"];
                        mAdSCRate1 = (decimal)drTax["AdSCRate1"];
                        mAdSCRate2 = (decimal)drTax["AdSCRate2"];
                        mAdSCRate3 = (decimal)drTax["AdSCRate3"];
                        // Builds one effective rate. 'S' adds the surcharge rate itself, 'T' adds
                        // it as a percentage, and 'N' does both. SC's percentage uses the running
                        // rate, while the additional surcharges use the original rate. For
                        // example, rate 10 with SC 5 on 'T' gives 10.5, and then AdSC 2 on 'S'
                        // gives 12.5.
                        decimal mActualTaxRate = mTaxRate;
                        if (mSCRate > 0)
                        {
                            if ((char)drTax["SCAppliedOn"] == 'S') mTaxRate += mSCRate;
                            else if ((char)drTax["SCAppliedOn"] == 'T') mTaxRate += mTaxRate * mSCRate / 100;
                            else if ((char)drTax["SCAppliedOn"] == 'N') mTaxRate = mTaxRate + mSCRate + (mTaxRate * mSCRate / 100);
                        }
                        if (mAdSCRate > 0)
                        {
                            if ((char)drTax["AdSCAppliedOn"] == 'S') mTaxRate += mAdSCRate;
                            else if ((char)drTax["AdSCAppliedOn"] == 'T') mTaxRate += (mActualTaxRate * mAdSCRate / 100);
                            else if ((char)drTax["AdSCAppliedOn"] == 'N') mTaxRate = mTaxRate + mAdSCRate + (mActualTaxRate * mAdSCRate / 100);
                        }
                        if (mAdSCRate1 > 0)
                        {
                            if ((char)drTax["AdSCAppliedOn1"] == 'S') mTaxRate += mAdSCRate1;
                            else if ((char)drTax["AdSCAppliedOn1"] == 'T') mTaxRate += (mActualTaxRate * mAdSCRate1 / 100);
                            else if ((char)drTax["AdSCAppliedOn1"] == 'N') mTaxRate = mTaxRate + mAdSCRate1 + (mActualTaxRate * mAdSCRate1 / 100);
                        }
                        if (mAdSCRate2 > 0)
                        {
                            if ((char)drTax["AdSCAppliedOn2"] == 'S') mTaxRate += mAdSCRate2;
                            else if ((char)drTax["AdSCAppliedOn2"] == 'T') mTaxRate += (mActualTaxRate * mAdSCRate2 / 100);
                            else if ((char)drTax["AdSCAppliedOn2"] == 'N') mTaxRate = mTaxRate + mAdSCRate2 + (mActualTaxRate * mAdSCRate2 / 100);
                        }
                        if (mAdSCRate3 > 0)
                        {
                            if ((char)drTax["AdSCAppliedOn3"] == 'S') mTaxRate += mAdSCRate3;
                            else if ((char)drTax["AdSCAppliedOn3"] == 'T') mTaxRate += (mActualTaxRate * mAdSCRate3 / 100);
                            else if ((char)drTax["AdSCAppliedOn3"] == 'N') mTaxRate = mTaxRate + mAdSCRate3 + (mActualTaxRate * mAdSCRate3 / 100);
                        }

                        //HSCess
                        decimal mCessRate = BrironexConvert.ToDecimal(drTax["CessInRs"]);
                        char mCessUnit = BrironexConvert.ToChar(drTax["CessUnit"]);
                        decimal mAmountInclTax = BrironexConvert.ToDecimal(dr["AmountInclTax"]);



                        // A flat cess is taken off the inclusive amount before the rate is backed
                        // out.
                        if (mCessRate > 0)
                        {
                            mAmountInclTax -= mCessRate;
                        }

                        // Backs out the taxable part. For example, 1125 at an effective rate of
                        // 12.5 gives 100 / 112.5 * 1125 = 1000.
                        decimal mTaxableAmt = 100 / (100 + mTaxRate) * mAmountInclTax;
                        decimal formDtl = blCalculateTaxAmt(mTaxID, ref mICAmt, ref mTaxAmt, ref sNature, ref mTaxRate, mTaxableAmt, ref mICRate, ref mSCRate, ref mAdSCRate,
                            ref mSCAmt, ref mAdSCAmt, ref mSCOnAmt, ref mAdSCOnAmt, ref mAdSCRate1, ref mAdSCAmt1, ref mAdSCOnAmt1,
                            ref mAdSCRate2, ref mAdSCAmt2, ref mAdSCOnAmt2, ref mAdSCRate3, ref mAdSCAmt3, ref mAdSCOnAmt3);


                        // Amount is the inclusive amount minus the value returned by
                        // blCalculateTaxAmt. GrossAmt takes the same value, negated for AddLess
                        // "L" heads.
                        mTotAmt = BrironexConvert.ToDecimal(dr["AmountInclTax"]) - formDtl;
                        dr.Amount = mTotAmt;                        
                        dr.GrossAmt = dr.AddLess == "L" ? mTotAmt * -1 : mTotAmt;
                    }
                    // Tax is then computed on GrossAmt, which is either the value just set above
                    // or the existing one when the amount isn't inclusive. The ref values this
                    // call leaves are written back to the row.
                    mTotAmt = BrironexConvert.ToDecimal(dr["GrossAmt"]);
                    mTaxAmt = blCalculateTaxAmt(mTaxID, ref mICAmt, ref mTaxAmt, ref sNature, ref mTaxRate, mTotAmt,
                        ref mICRate, ref mSCRate, ref mAdSCRate, ref mSCAmt, ref mAdSCAmt, ref mSCOnAmt, ref mAdSCOnAmt,
                        ref mAdSCRate1, ref mAdSCAmt1, ref mAdSCOnAmt1,
                        ref mAdSCRate2, ref mAdSCAmt2, ref mAdSCOnAmt2, ref mAdSCRate3, ref mAdSCAmt3, ref mAdSCOnAmt3);
                    dr["TaxAmt"] = mTaxAmt;
                    dr["TaxableAmt"] = mTotAmt;
                    dr["ICAmt"] = mICAmt;
                    dr["ICRate"] = mICRate;
                    dr["SCRate"] = mSCRate;
                    dr["AdSCRate"] = mAdSCRate;
                    dr["TaxRate"] = mTaxRate;
                    dr["SCAmt"] = mSCAmt;
                    dr["AdSCAmt"] = mAdSCAmt;
                    dr["SCOnAmt"] = mSCOnAmt;
                    dr["AdSCOnAmt"] = mAdSCOnAmt;
                }
                else
                {
                    dr["TaxAmt"] = 0;
                    dr["ICAmt"] = 0;
                    dr["SCAmt"] = 0;
                    dr["AdSCAmt"] = 0;
                    dr["SCOnAmt"] = 0;
                    dr["AdSCOnAmt"] = 0;
                }
            }
            else
            {
                dr["TaxAmt"] = 0;
                dr["ICAmt"] = 0;
                dr["SCAmt"] = 0;
                dr["AdSCAmt"] = 0;
                dr["SCOnAmt"] = 0;
                dr["AdSCOnAmt"] = 0;
            }
            // TotalAftDisc adds ICAmt to GrossAmt, and FinalAmt adds TaxAmt. For example, 1000 + 0
            // + 125 gives 1125. The zeroed branches keep GrossAmt as it was.
            dr.TotalAftDisc = dr.GrossAmt + dr.ICAmt;
            dr.FinalAmt = dr.TotalAftDisc + dr.TaxAmt;

        }

        public void blSetBillingHeadTax(drBillingHead dr, drBillingHeadMas drDropDown)
        {
            // Runs only when the chosen head master carries a tax. Otherwise the row's tax fields
            // are left unchanged.
            if (BrironexConvert.ToInt64(drDropDown.FKTaxID) > 0)
            {
                bool mFormConditionMet = false;
                string mCustomerGSTIN = dsInvoice.Transaction[0]["PartyGSTNo"].ToString().ToUpper();
                string mGSTIN = dsInvoice.Transaction[0].BranchGSTIN;
                // With both GSTINs present and the party not "UNREGISTERED", the first two
                // characters (the GSTIN state prefix) are compared. Only otherwise does the check
                // fall back to comparing the positive StateCode and StateCodeLoc values.
                if (!(string.IsNullOrWhiteSpace(mCustomerGSTIN) || mCustomerGSTIN == "UNREGISTERED"
                                || string.IsNullOrWhiteSpace(mGSTIN)))
                {
                    if ((mCustomerGSTIN.Substring(0, 2) != mGSTIN.Substring(0, 2)))
                    {
                        mFormConditionMet = true;
                    }
                }
                else if (drDropDown.FKTaxID > 0 && BrironexConvert.ToInt16(dsInvoice.Transaction[0].StateCode) > 0
                            && BrironexConvert.ToInt16(dsInvoice.Transaction[0].StateCodeLoc) > 0
                            && BrironexConvert.ToInt16(dsInvoice.Transaction[0].StateCode) != BrironexConvert.ToInt16(dsInvoice.Transaction[0].StateCodeLoc))
                {
                    mFormConditionMet = true;
                }

                if (mFormConditionMet == true)
                {
                    drTaxMaster drTaxMas = this.FindTaxRow(drDropDown.FKTaxID);

                    drTaxMaster drBillingTaxMas = null;

                    // On a state mismatch the master tax points to an alternate tax, chosen by
                    // whether License2 is empty. The alternate's IDs are copied if it is found; if
                    // not, the head master's own tax settings are used.
                    if (dsInvoice.Transaction[0].License2 == "")
                    {
                        drBillingTaxMas = this.FindTaxRow(drTaxMas.FKTaxIDWithoutCForm);
                    }
                    else
                    {
                        drBillingTaxMas = this.FindTaxRow(drTaxMas.FKTaxIDWithCForm);
                    }
                    if (drBillingTaxMas != null)
                    {
                        dr.FKTaxID = BrironexConvert.ToInt64(drBillingTaxMas["PKTaxID"]);
                        dr.TaxCode = drBillingTaxMas.Code;
                        dr.FKSPPostAccID = drBillingTaxMas.FKSPPostAccID;
                        dr.FKTPostAccID = drBillingTaxMas.FKTPostAccID;
                        dr.FKSCPostAccID = drBillingTaxMas.FKSCPostAccID;
                        dr.FKAdSCPostAccID = drBillingTaxMas.FKAdSCPostAccID;
                        dr.TaxDesc = drBillingTaxMas.TaxDescription;
                    }
                    else
                    {
                        dr.FKTaxID = drDropDown.FKTaxID;
                        dr.TaxCode = drDropDown.TaxCode;
                        dr.FKSPPostAccID = drDropDown.FKSPPostAccID;
                        dr.FKTPostAccID = drDropDown.FKTPostAccID;
                        dr.FKSCPostAccID = drDropDown.FKSCPostAccID;
                        dr.FKAdSCPostAccID = drDropDown.FKAdSCPostAccID;
                        dr.TaxDesc = drDropDown.TaxDesc;
                    }
                }
                else
                {
                    dr.FKTaxID = drDropDown.FKTaxID;
                    dr.TaxCode = drDropDown.TaxCode;
                    dr.FKSPPostAccID = drDropDown.FKSPPostAccID;
                    dr.FKTPostAccID = drDropDown.FKTPostAccID;
                    dr.FKSCPostAccID = drDropDown.FKSCPostAccID;
                    dr.FKAdSCPostAccID = drDropDown.FKAdSCPostAccID;
                    dr.TaxDesc = drDropDown.TaxDesc;
                }
            }
        }

        public void blGetTaxDetail(bool ToModify)
        {
            // Runs on the instance's dsInvoice. The overload below works on whichever dsPurchase
            // it is given.
            blGetTaxDetail(dsInvoice, ToModify);
        }
        public void blGetTaxDetail(dsPurchase dsInvoice, bool ToModify)
        {
            if (dsInvoice.TaxDetail != null)
            {
                // TaxDetail is cleared and rebuilt from scratch on each call.
                dsInvoice.TaxDetail.Clear();
                int mIsRelatedPurchase = -1;

                foreach (drDetail dr in dsInvoice.Detail.Rows)
                {
                    // Item rows enter with factor 1, skipping ModeForm 2 rows and rows flagged
                    // CauseOfVirtual.
                    if ((int)dr["ModeForm"] != 2 && !BrironexConvert.ToBoolean(dr["CauseOfVirtual"]))
                    {
                        SetTaxDetails(dsInvoice, dr, 1, false, false);
                    }
                }

                foreach (drDetail dr in dsInvoice.Return.Rows)
                {
                    if ((int)dr["ModeForm"] != 2)
                    {
                        // Replacement returns pass 1 and the listed return types pass -1, as the
                        // third argument of SetTaxDetails. Any other return type is left out of
                        // the tax detail.
                        if ((long)dr["ReturnTypeID"] == objReturnTypes.ReplID)
                        {
                            mIsRelatedPurchase = 1;
                        }
                        else if ((long)dr["ReturnTypeID"] == objReturnTypes.ExpiryID ||
                            (long)dr["ReturnTypeID"] == objReturnTypes.ShelfExpiryID ||
                            (long)dr["ReturnTypeID"] == objReturnTypes.DamagedID ||
                            (long)dr["ReturnTypeID"] == objReturnTypes.SaleableID ||
                            (long)dr["ReturnTypeID"] == objReturnTypes.RecdShortID
                            || (long)dr["ReturnTypeID"] == objReturnTypes.PriceDiffID)
                        {
                            mIsRelatedPurchase = -1;
                        }
                        else
                        {
                            mIsRelatedPurchase = 0;
                        }
                        if (mIsRelatedPurchase != 0)
                        {
                            SetTaxDetails(dsInvoice, dr, mIsRelatedPurchase, true, false);
                        }
                    }
                }

                // Billing heads with a tax are included only when ToModify is false.
                if (ToModify == false)
                {
                    foreach (drBillingHead dr in dsInvoice.BillingHeadDtl.Rows)
                    {
                        if (dr.ModeForm != 2 && dr.FKTaxID > 0)
                        {
                            SetTaxDetails(dsInvoice, dr, 1, false, true);
                        }
                    }
                }


                // AcceptChanges commits the rebuilt rows before rounding. Under DataTable rules,
                // the rounding edits then leave those rows marked as modified.
                dsInvoice.TaxDetail.AcceptChanges();
                foreach (drTaxDetail dr in dsInvoice.TaxDetail.Rows)
                {
                    dr.PostingAmt = BrironexConvert.Round(dr.PostingAmt, objSystemDef.AmountRoundOfFactor);
                    dr.TaxableAmt = BrironexConvert.Round(dr.TaxableAmt, objSystemDef.AmountRoundOfFactor);
                    dr.TaxAmt = BrironexConvert.Round(dr.TaxAmt, objSystemDef.AmountRoundOfFactor);
                    dr.SCAmt = BrironexConvert.Round(dr.SCAmt, objSystemDef.AmountRoundOfFactor);
                    dr.AdSCAmt = BrironexConvert.Round(dr.AdSCAmt, objSystemDef.AmountRoundOfFactor);
                    dr.SCOnAmt = BrironexConvert.Round(dr.SCOnAmt, objSystemDef.AmountRoundOfFactor);
                    dr.AdSCOnAmt = BrironexConvert.Round(dr.AdSCOnAmt, objSystemDef.AmountRoundOfFactor);
                    dr.InvPostingAmt = BrironexConvert.Round(dr.InvPostingAmt, objSystemDef.AmountRoundOfFactor);
                    dr.InvTaxableAmt = BrironexConvert.Round(dr.InvTaxableAmt, objSystemDef.AmountRoundOfFactor);
                    dr.InvMRPAmt = BrironexConvert.Round(dr.InvMRPAmt, objSystemDef.AmountRoundOfFactor);
                    dr.AdjPostingAmt = BrironexConvert.Round(dr.AdjPostingAmt, objSystemDef.AmountRoundOfFactor);
                    dr.AdjTaxableAmt = BrironexConvert.Round(dr.AdjTaxableAmt, objSystemDef.AmountRoundOfFactor);
                    dr.AdjMRPAmt = BrironexConvert.Round(dr.AdjMRPAmt, objSystemDef.AmountRoundOfFactor);
                    // TotalAmt is computed from the already rounded PostingAmt and TaxAmt, so it
                    // adds up exactly to the values shown.
                    dr.TotalAmt = dr.PostingAmt + dr.TaxAmt;
                }
            }
        }

    }
}
