/*
 * Rolls up the Detail, Return and BillingHeadDtl rows of an invoice dataset into its single
 * Transaction row: gross, discounts, tax, surcharges, totals, return adjustments, cash discounts,
 * net amount, round-off, due and balance. blSetTotalForGrid drives the calculation. It calls
 * blSetCashDiscount and blSetReturnCashDiscount before NetAmt is formed, blSetTotalForAdj before
 * DueAmt, and blCalculateBalAmt last. The helper methods read and write the class member
 * dsInvoice, not the argument of blSetTotalForGrid. Return rows with ReturnTypeID in the Expiry,
 * ShelfExpiry, Damaged, Saleable, RecdShort and PriceDiff set reduce the invoice. ReplID rows
 * count toward it.
 */
using System;

using GeneralClass;
using BrironexDataControls;

using BrironexDataControls.DataSets;

namespace BL.Main
{
    partial class blTran : blBase
    {

        #region METHODS

        #region TRANSACTION

        /// <summary>
        /// Recomputes every total on Transaction[0] from the current rows, so it must be rerun
        /// after any row edit; Transaction needs at least one row or the indexer throws. The filter
        /// ModeForm &lt;&gt; 2 drops rows marked 2, and IsNull(CauseOfVirtual,0)=0 keeps rows whose
        /// CauseOfVirtual is null or 0 while dropping the rest.
        /// </summary>
        public void blSetTotalForGrid(dsPurchase dsInvoice)
        {
            //Inv
            dsInvoice.Transaction[0].InvGrossAmt = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("GrossAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0"));
            dsInvoice.Transaction[0].InvTradeDisc = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("TradeDiscAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0"));
            dsInvoice.Transaction[0].InvSchemeDisc = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("SchemeDiscAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0"));
            dsInvoice.Transaction[0].InvLotDisc = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("LotDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0"));

            //Adj 
            dsInvoice.Transaction[0].AdjGrossAmt = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("GrossAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")")) - BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("GrossAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID));
            dsInvoice.Transaction[0].AdjTradeDisc = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TradeDiscAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")")) - BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TradeDiscAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID));
            dsInvoice.Transaction[0].AdjSchemeDisc = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("SchemeDiscAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")")) - BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("SchemeDiscAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID));
            dsInvoice.Transaction[0].AdjLotDisc = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("LotDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")")) - BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("LotDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID));

            //billing head
            dsInvoice.Transaction[0].BHGrossAmt = BrironexConvert.ToDecimal(dsInvoice.BillingHeadDtl.ComputeSum("GrossAmt", " ModeForm <> 2")); 
            // Only GrossAmt includes the billing-head sum; e.g. InvGrossAmt 1000 plus BHGrossAmt
            // 50 minus AdjGrossAmt 300 gives 750 before rounding. The three discounts use invoice
            // minus adjustment only, and TotalDisc adds the already rounded parts without rounding
            // again.
            dsInvoice.Transaction[0].GrossAmt = BrironexConvert.Round(dsInvoice.Transaction[0].InvGrossAmt + dsInvoice.Transaction[0].BHGrossAmt - dsInvoice.Transaction[0].AdjGrossAmt, objSystemDef.AmountRoundOfFactor);
            dsInvoice.Transaction[0].TradeDisc = BrironexConvert.Round(dsInvoice.Transaction[0].InvTradeDisc - dsInvoice.Transaction[0].AdjTradeDisc, objSystemDef.AmountRoundOfFactor);
            dsInvoice.Transaction[0].SchemeDisc = BrironexConvert.Round(dsInvoice.Transaction[0].InvSchemeDisc - dsInvoice.Transaction[0].AdjSchemeDisc, objSystemDef.AmountRoundOfFactor);
            dsInvoice.Transaction[0].LotDisc = BrironexConvert.Round(dsInvoice.Transaction[0].InvLotDisc - dsInvoice.Transaction[0].AdjLotDisc, objSystemDef.AmountRoundOfFactor);
            dsInvoice.Transaction[0].TotalDisc = dsInvoice.Transaction[0].TradeDisc + dsInvoice.Transaction[0].SchemeDisc + dsInvoice.Transaction[0].LotDisc;
            
            // vTotalAmt collects post-discount amounts plus only the tax whose TaxCalcMethod is
            // 'R'; tax with method 'T' is gathered separately in vTaxAmt and may or may not be
            // added at the TotalAmt branch below.
            decimal vTotalAmt = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("TotalAftDisc", "ModeForm<>2 And IsNull(CauseOfVirtual,0)=0"));
            vTotalAmt += BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TotalAftDisc", "ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And ReturnTypeID =" + objReturnTypes.ReplID));
            vTotalAmt += BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("TaxAmt", "ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And TaxCalcMethod='R'"));
            vTotalAmt += BrironexConvert.ToDecimal(dsInvoice.BillingHeadDtl.ComputeSum("TotalAftDisc", "ModeForm<>2 "));
            vTotalAmt += BrironexConvert.ToDecimal(dsInvoice.BillingHeadDtl.ComputeSum("TaxAmt", "ModeForm<>2 And TaxCalcMethod='R'"));

            // vAdjAmt is a scratch variable: here it holds the listed returns' TotalAftDisc plus
            // their 'R' tax, and it is reassigned, not accumulated, for the 'T' tax, SCAmt and
            // AdSCAmt steps that follow.
            decimal vAdjAmt = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TotalAftDisc", "ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And ReturnTypeID in (" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")"));
            vAdjAmt += BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TaxAmt", "ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And TaxCalcMethod='R' And ReturnTypeID in (" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")"));

            vTotalAmt -= vAdjAmt;

            // Tax with method 'T' follows the same add-then-subtract pattern: Detail plus ReplID
            // returns plus billing head, minus the listed return types.
            decimal vTaxAmt = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("TaxAmt", "TaxCalcMethod='T' And ModeForm<>2 And IsNull(CauseOfVirtual,0)=0"));
            vTaxAmt += BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TaxAmt", "TaxCalcMethod='T' And ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And ReturnTypeID =" + objReturnTypes.ReplID));
            vTaxAmt += BrironexConvert.ToDecimal(dsInvoice.BillingHeadDtl.ComputeSum("TaxAmt", "TaxCalcMethod='T' And ModeForm<>2"));

            vAdjAmt = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TaxAmt", "TaxCalcMethod='T' And ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And ReturnTypeID in (" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")"));

            vTaxAmt -= vAdjAmt;

            // SCAmt and AdSCAmt repeat the 'T'-method pattern used for vTaxAmt, each with its own
            // subtraction of listed returns.
            decimal vSCAmt = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("SCAmt", "TaxCalcMethod='T' And ModeForm<>2 And IsNull(CauseOfVirtual,0)=0"));
            vSCAmt += BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("SCAmt", "TaxCalcMethod='T' And ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And ReturnTypeID =" + objReturnTypes.ReplID));
            vSCAmt += BrironexConvert.ToDecimal(dsInvoice.BillingHeadDtl.ComputeSum("SCAmt", "TaxCalcMethod='T' And ModeForm<>2"));

            vAdjAmt = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("SCAmt", "TaxCalcMethod='T' And ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And ReturnTypeID in (" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")"));

            vSCAmt -= vAdjAmt;

            decimal vAdSCAmt = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("AdSCAmt", "TaxCalcMethod='T' And ModeForm<>2 And IsNull(CauseOfVirtual,0)=0"));
            vAdSCAmt += BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("AdSCAmt", "TaxCalcMethod='T' And ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And ReturnTypeID =" + objReturnTypes.ReplID));
            vAdSCAmt += BrironexConvert.ToDecimal(dsInvoice.BillingHeadDtl.ComputeSum("AdSCAmt", "TaxCalcMethod='T' And ModeForm<>2"));

            vAdjAmt = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("AdSCAmt", "TaxCalcMethod='T' And ModeForm<>2 And IsNull(CauseOfVirtual,0)=0 And ReturnTypeID in (" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")"));

            vAdSCAmt -= vAdjAmt;

            // These three are stored without rounding, unlike GrossAmt and the discounts.
            dsInvoice.Transaction[0].TaxAmt = vTaxAmt;
            dsInvoice.Transaction[0].SCAmt = vSCAmt;
            dsInvoice.Transaction[0].AdSCAmt = vAdSCAmt;

            // InvTotalAmt sums Detail FinalAmt only, with no returns or billing-head rows.
            dsInvoice.Transaction[0].InvTotalAmt = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0"));
            // && binds tighter than ||, so the DocType 'X' test applies only to SCRN, and
            // IsReceived must be true for any alias; e.g. PINV with IsReceived true takes this
            // branch, while SCRN with DocType other than 'X' falls to the else.
            if ((TranAlias == "PINV" || TranAlias == "PDRN" || TranAlias == "PCRN" || TranAlias == "SCRN" && dsInvoice.Transaction[0].DocType == 'X') && dsInvoice.Transaction[0].IsReceived == true)                
            {                
                // In this branch the 'T' tax in vTaxAmt is left out of TotalAmt.
                dsInvoice.Transaction[0].TotalAmt = vTotalAmt;                
            }
            else
            {
                // E.g. vTotalAmt 750 and vTaxAmt 90 give TotalAmt 840.
                dsInvoice.Transaction[0].TotalAmt = vTotalAmt + vTaxAmt;
            }            


            // For SGRN and PGRN, ReturnAmt uses TotalAftDisc rather than FinalAmt. TotalAmt is
            // recomputed from the Detail rows alone, so it overrides the value set above; ModeForm
            // 2 and virtual rows stay excluded.
            if (TranAlias == "SGRN" || TranAlias == "PGRN")
            {
                // Only this branch rounds ReturnAmt; the else branch stores the raw FinalAmt sum.
                dsInvoice.Transaction[0].ReturnAmt = BrironexConvert.Round(BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TotalAftDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")")), objSystemDef.AmountRoundOfFactor);
                dsInvoice.Transaction[0].TotalAmt = BrironexConvert.Round(BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("TotalAftDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0")), objSystemDef.AmountRoundOfFactor);                
            }
            else
            {
                dsInvoice.Transaction[0].ReturnAmt = dsInvoice.Return.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")");
            }
            // ReplAmt and the two MRP amounts use FinalAmt for every alias; the MRP return types
            // are a separate set, and nothing below in these methods reads MRPReturnAmt or
            // MRPReplAmt.
            dsInvoice.Transaction[0].ReplAmt = dsInvoice.Return.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID);

            dsInvoice.Transaction[0].MRPReturnAmt = dsInvoice.Return.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.MRPExpiryID + "," + objReturnTypes.MRPDamagedID + "," + objReturnTypes.MRPSaleableID + ")");
            dsInvoice.Transaction[0].MRPReplAmt = dsInvoice.Return.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.MRPReplID);

            
            // Both cash discounts must be set before AdjAmt and NetAmt, which read CashDiscAmt and
            // ReturnCashDiscAmt; the value returned by blSetCashDiscount is not used here.
            blSetCashDiscount();
            blSetReturnCashDiscount();

            // E.g. ReturnAmt 400, ReplAmt 150, ReturnOtherAdj 10 and ReturnCashDiscAmt 5 give
            // AdjAmt 400 - 150 + 10 - 5 = 255.
            dsInvoice.Transaction[0].AdjAmt =  dsInvoice.Transaction[0].ReturnAmt - dsInvoice.Transaction[0].ReplAmt + dsInvoice.Transaction[0].ReturnOtherAdj -  dsInvoice.Transaction[0].ReturnCashDiscAmt;
            // E.g. TotalAmt 840, OtherAdjAmt 20, ReturnOtherAdj 10, CashDiscAmt 16.80 and
            // ReturnCashDiscAmt 5 give 840 + 10 - 11.80 = 838.20.
            dsInvoice.Transaction[0].NetAmt = BrironexConvert.Round(dsInvoice.Transaction[0].TotalAmt +  (dsInvoice.Transaction[0].OtherAdjAmt - dsInvoice.Transaction[0].ReturnOtherAdj) - (dsInvoice.Transaction[0].CashDiscAmt - dsInvoice.Transaction[0].ReturnCashDiscAmt), objSystemDef.AmountRoundOfFactor);

            // Freight changes NetAmt only when it is positive and FreightType matches one of the
            // two exact, case-sensitive strings; any other type leaves NetAmt as it is.
            if (dsInvoice.Transaction[0].FreightAmt > 0)
            {
                if (dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)")
                {
                    dsInvoice.Transaction[0].NetAmt = dsInvoice.Transaction[0].NetAmt + dsInvoice.Transaction[0].FreightAmt;
                }
                if (dsInvoice.Transaction[0].FreightType == "FOR_To_Pay(Less)")
                {
                    dsInvoice.Transaction[0].NetAmt = dsInvoice.Transaction[0].NetAmt - dsInvoice.Transaction[0].FreightAmt;
                }
            }

            // RoundOfDiff must be taken before NetAmt is overwritten; e.g. 838.20 rounds to 838
            // with RoundOfDiff -0.20, and 838.50 rounds away from zero to 839 with RoundOfDiff
            // 0.50.
            if (dsInvoice.Transaction[0].RoundOff == true)
            {
                dsInvoice.Transaction[0].RoundOfDiff = BrironexConvert.Round(BrironexConvert.ToDecimal(System.Math.Round(dsInvoice.Transaction[0].NetAmt, 0, MidpointRounding.AwayFromZero)) - dsInvoice.Transaction[0].NetAmt, objSystemDef.AmountRoundOfFactor);
                dsInvoice.Transaction[0].NetAmt = System.Math.Round(dsInvoice.Transaction[0].NetAmt, 0, MidpointRounding.AwayFromZero);
            }
           
            //Income
            dsInvoice.Transaction[0].ICAmt = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("ICAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0")) + BrironexConvert.ToDecimal(dsInvoice.BillingHeadDtl.ComputeSum("ICAmt", " ModeForm <> 2 "));
            //ExciseAmt
            dsInvoice.Transaction[0].ExciseAmt = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("ExciseAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0"));

            // Must run before DueAmt because it sets AdvanceAdjAmt and AdjPostAmt.
            blSetTotalForAdj();

            //DueAmt = CreditAmt - (AdvanceAdjAmt + AdjPostAmt)
            dsInvoice.Transaction[0].DueAmt = dsInvoice.Transaction[0].CreditAmt - (dsInvoice.Transaction[0].AdvanceAdjAmt + dsInvoice.Transaction[0].AdjPostAmt);

            // AcceptChanges commits the computed values so the row no longer shows them as
            // pending; BalAmt, written next, makes an Unchanged row Modified again.
            dsInvoice.Transaction[0].AcceptChanges();
            blCalculateBalAmt();
        }
        /// <summary>
        /// Fills the three adjustment totals used by DueAmt: billing-head FinalAmt, advance
        /// adjustments and posted adjustments, each skipping ModeForm 2 rows.
        /// </summary>
        public void blSetTotalForAdj()
        {
            dsInvoice.Transaction[0].AddLessAmt = dsInvoice.BillingHeadDtl.ComputeSum("FinalAmt", "ModeForm <> 2");
            // On its own the expression string has unbalanced parentheses; it reads as
            // Sum(Amount)+Sum(Rebate)-Sum(Interest) only if ComputeSum wraps it in Sum( ).
            dsInvoice.Transaction[0].AdvanceAdjAmt = dsInvoice.AdvanceAdj.ComputeSum("Amount)+Sum(Rebate)-Sum(Interest", "ModeForm <> 2");
            dsInvoice.Transaction[0].AdjPostAmt = dsInvoice.AdjustmentsHdr.ComputeSum("AmountCrDr", "ModeForm <> 2");
        }

        /// <summary>
        /// Sets and returns CashDiscAmt; when CashDisc is zero or negative it stays 0. Type "I"
        /// takes CashDisc as a percentage of the TotalAftDisc base, "N" as a percentage of the
        /// FinalAmt base, and any other type uses CashDisc unchanged as a flat amount.
        /// </summary>
        public decimal blSetCashDiscount()
        {
            decimal vsubtot = 0.00M;

            decimal vsubtotaft = 0.00M;

            decimal vCashDiscAmt = 0.00M;

            if (dsInvoice.Transaction[0].CashDisc > 0)
            {
                // With no return cash discount, the base includes ReplID returns and subtracts the
                // listed returns. Otherwise the base is the Detail rows alone, because
                // blSetReturnCashDiscount discounts the returns separately.
                if(dsInvoice.Transaction[0].ReturnCashDisc == 0.00M) 
                {
                    vsubtot = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0")) + BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID)) - BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")"));
                    vsubtotaft = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("TotalAftDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0")) + BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TotalAftDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID)) - BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TotalAftDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")"));
                }
                else
                {
                    vsubtot = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0"));
                    vsubtotaft = BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("TotalAftDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0"));
                }
                vCashDiscAmt = dsInvoice.Transaction[0].CashDisc;
                if (dsInvoice.Transaction[0].CashDiscType == "I")
                {
                    vCashDiscAmt = (vsubtotaft) * vCashDiscAmt / 100;
                }
                else if (dsInvoice.Transaction[0].CashDiscType == "N")
                {
                    // E.g. CashDisc 2 with type "N" on a base of 840 gives 840 * 2 / 100 = 16.80.
                    vCashDiscAmt = (vsubtot) * vCashDiscAmt / 100;
                }
            }
            
            dsInvoice.Transaction[0].CashDiscAmt = BrironexConvert.Round(vCashDiscAmt, objSystemDef.AmountRoundOfFactor);
            return dsInvoice.Transaction[0].CashDiscAmt;
        }

        /// <summary>
        /// Mirrors blSetCashDiscount for returns, with the base set to listed returns minus ReplID
        /// returns; e.g. listed FinalAmt 400, ReplID 150, ReturnCashDisc 2 and type "N" give 250 *
        /// 2 / 100 = 5.00.
        /// </summary>
        public void blSetReturnCashDiscount()
        {
            decimal vsubtot = 0.00M;
            decimal vsubtotaft = 0.00M;
            decimal vCashDiscAmt = 0.00M;

            if (dsInvoice.Transaction[0].ReturnCashDisc > 0)
            {
                vsubtot = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")")) - BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("FinalAmt", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID));
                vsubtotaft = BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TotalAftDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID + "," + objReturnTypes.ShelfExpiryID + "," + objReturnTypes.DamagedID + "," + objReturnTypes.SaleableID + "," + objReturnTypes.RecdShortID + "," + objReturnTypes.PriceDiffID + ")")) - BrironexConvert.ToDecimal(dsInvoice.Return.ComputeSum("TotalAftDisc", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID));
                vCashDiscAmt = dsInvoice.Transaction[0].ReturnCashDisc;
                if (dsInvoice.Transaction[0].ReturnCashDiscType == "I")
                {
                    vCashDiscAmt = (vsubtotaft) * vCashDiscAmt / 100;
                }
                else if (dsInvoice.Transaction[0].ReturnCashDiscType == "N")
                {
                    vCashDiscAmt = (vsubtot) * vCashDiscAmt / 100;
                }

            }
           
            dsInvoice.Transaction[0].ReturnCashDiscAmt = BrironexConvert.Round(vCashDiscAmt, objSystemDef.AmountRoundOfFactor);        
        }
      
        /// <summary>
        /// BalAmt can go negative here because there is no clamp, unlike blCalcBalNRefund; e.g.
        /// NetAmt 838 less cash 300 and credit 500 gives 38.
        /// </summary>
        public void blCalculateBalAmt()
        {
            dsInvoice.Transaction[0].BalAmt = dsInvoice.Transaction[0].NetAmt - (dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].CreditAmt + dsInvoice.Transaction[0].ChequeAmt + dsInvoice.Transaction[0].CreditCardAmt);
        }

        /// <summary>
        /// Splits what is still owed into BalAmt or RefundAmt. When FromPayDtl is true, the
        /// PaymentDtl sum takes the place of CreditCardAmt; it is passed an empty filter, so
        /// ModeForm 2 rows are not excluded.
        /// </summary>
        public void blCalcBalNRefund(bool FromPayDtl)
        {
            decimal vCashSet = 0;
            if (FromPayDtl)
            {
                vCashSet = BrironexConvert.ToDecimal(dsInvoice.PaymentDtl.ComputeSum("Amount", "")) + dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].CreditAmt + dsInvoice.Transaction[0].ChequeAmt;
            }
            else
            {
                vCashSet = dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].CreditAmt + dsInvoice.Transaction[0].ChequeAmt + dsInvoice.Transaction[0].CreditCardAmt;
            }


            decimal vBalRef = dsInvoice.Transaction[0].NetAmt - vCashSet;

            // Zero or below counts as settled; e.g. NetAmt 838 against 900 paid gives vBalRef -62,
            // so BalAmt 0 and RefundAmt 62, and an exact payment leaves both at 0.
            if (vBalRef > 0)
            {
                dsInvoice.Transaction[0].BalAmt = vBalRef;
                dsInvoice.Transaction[0].RefundAmt = 0;
            }
            else
            {
                dsInvoice.Transaction[0].BalAmt = 0;
                dsInvoice.Transaction[0].RefundAmt = System.Math.Abs(vBalRef);
            }
            
            // Unlike blSetTotalForGrid, this commits BalAmt and RefundAmt together, leaving the
            // row Unchanged afterward.
            dsInvoice.Transaction[0].AcceptChanges();
        }


        #endregion

        #endregion

    }
}
