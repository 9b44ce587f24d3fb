/*
 * Checks and completes the footer of the invoice held in dsInvoice before it is saved. The TDS,
 * TCS or remarks-only TDS branch computes a withholding or collection amount from running totals
 * fetched by stored procedure, and the first two keep a matching billing-head row in step. After
 * that it recalculates billing heads and checks adjustments, totals, vendor amount, payments and
 * free-quantity schemes. Errors are added to errMessage as a comma-prefixed list and clear Flag to
 * 0, while warnings go to dsMessages. Smaller helpers load a billing-head definition, test whether
 * an entry number exists and read a customer's points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;
using SystemClass;
using RestSharp;

namespace BL.Main
{
    partial class blTran : blBase
    {
        /// <summary>
        /// Flag is only ever lowered to 0 here, never raised, so every check still runs after an
        /// earlier one fails. The scheme-quantity check at the end runs whether or not
        /// ValidateFooter is set.
        /// </summary>
        public virtual void blValidateFooter(ref string errMessage, ref int Flag)
        {
            //Validate Footer
            if (ValidateFooter)
            {
                // Created on demand because the TDS, TCS and vendor-amount warnings below write
                // into it.
                if (dsMessages == null) { dsMessages = new dsMessage(); }
                foreach (drAdvanceAdj drAdv in dsInvoice.AdvanceAdj.Rows)
                {
                    // Advance rows with no FKID get ModeForm 2, which keeps them out of the
                    // "ModeForm <> 2" sums in blValidatePaymentDetail.
                    if (drAdv.FKID == 0)
                    {
                        drAdv.ModeForm = 2;
                    }
                }
                foreach (drAdjustments drAdj in dsInvoice.AdjustmentsHdr.Rows)
                {
                    // Same rule for adjustment headers that carry no FKLinkedID.
                    if (drAdj.FKLinkedID == 0)
                    {
                        drAdj.ModeForm = 2;
                    }
                }
                //Validate Freight
                if (dsInvoice.Transaction[0].FreightAmt > 0 && dsInvoice.Transaction[0].FreightType == string.Empty)
                {
                    // A freight amount without a freight type is an error; the message is appended
                    // rather than returned, so later checks still add theirs.
                    errMessage += "," + GlobalError.GetMessage("Freight");
                    Flag = 0;
                }
                //Validate Cash Discount
                if (dsInvoice.Transaction[0].CashDiscAmt > 0 && dsInvoice.Transaction[0].CashDiscType == string.Empty)
                {
                    errMessage += "," + GlobalError.GetMessage("CashDisc");
                    Flag = 0;
                }
                //Calculate and set TDS
                dsInvoice.Transaction[0]["TDS"] = 0;
                // Main TDS path. PINV needs CalculateTDS and a BHTDSCollected head, SINV needs
                // CalculateTDSOnSales and a BHTDSDeducted head, and both need ApplyTDS with an
                // entry date on or after TDSCurrentDate. Otherwise an SINV may take the TCS
                // branch, and anything else falls to the remarks-only branch. TDS was reset to 0
                // just above, so no stale value survives when no branch sets it.
                if (((TranAlias == "PINV" && objSystemDef.CalculateTDS && objSystemDef.BHTDSCollected > 0) ||
                    (TranAlias == "SINV" && objSystemDef.CalculateTDSOnSales && objSystemDef.BHTDSDeducted > 0)) &&
                    dsInvoice.Transaction[0].ApplyTDS && (dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.TDSCurrentDate.Date))
                {                                             
                    // Parameter names and values are matched by position, so both arrays must keep
                    // the same order.
                    string[] _Param = { "PKID", "FKSeriesID", "FKPartyID", "EntryDate"
                                       , "CurrFrDate", "CurrToDate", "TranType" };
                    object[] _values = { dsInvoice.Transaction[0].PKInvID,dsInvoice.Transaction[0].FKSeriesID,dsInvoice.Transaction[0].FKPartyID,dsInvoice.Transaction[0].EntryDate
                                        ,objSystemDef.CurrFRDate,objSystemDef.CurrTODate,TranType};
                    // NetAmount from the first result row is taken as the amount already counted
                    // toward the TDS threshold.
                    DataTable dt = GlobalConnection.GetDataTable("uspGetTDS", _Param, _values, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        decimal TDSCollected = BrironexConvert.ToDecimal(dt.Rows[0]["NetAmount"]);
                        // The TDS base is the invoice net amount without tax.
                        decimal InvNetAmt = dsInvoice.Transaction[0].NetAmt - dsInvoice.Transaction[0].TaxAmt;
                        // Finds a TDS billing-head row already on the invoice that is not
                        // excluded, using the purchase or sales head to match TranAlias.
                        drBillingHead[] drTDS = dsInvoice.BillingHeadDtl.GetSelectedRows("ModeForm<>2 And FKBillingHeadID=" + ((TranAlias == "PINV")? objSystemDef.BHTDSCollected : objSystemDef.BHTDSDeducted));
                        // This method stores a TDS row's FinalAmt as minus the TDS amount, so
                        // subtracting it adds the earlier deduction back onto the base. For
                        // example, a net of 10,000 with a row of -200 gives a base of 10,200.
                        if (drTDS.Length > 0) { InvNetAmt -= drTDS[0].FinalAmt; }
                        // TDS applies only once the earlier total plus this invoice's base reaches
                        // TDSLimit. Below it, any existing TDS row is dropped in the else branch.
                        if (TDSCollected + InvNetAmt >= objSystemDef.TDSLimit)
                        {
                            decimal TDSAmt = 0;
                            decimal TDSRate = 0;
                            decimal TDSOnAmount = 0;
                            string LicNo = "";
                            // Scans the party's licence rows for the one described as the PAN
                            // licence; if several match, the last one wins, and an empty result
                            // means no PAN.
                            foreach (DataRow dr in dsParty.LicDtl.Rows)
                            {
                                if (BrironexConvert.ToString(dr["Description"]) == objSystemDef.LicenseNoForPAN)
                                {
                                    LicNo = BrironexConvert.ToString(dr["No"]);
                                }
                            }
                            if (LicNo == "")//Without PAN
                            {
                                TDSRate = objSystemDef.TDSRateWithoutPAN;
                            }
                            else//Within PAN
                            {
                                TDSRate = objSystemDef.TDSRateWthPAN;
                            }
                            // Only the part above the limit is taxed unless the limit was already
                            // passed. Example: limit 5,000,000, collected 4,900,000, base 300,000
                            // gives 200,000 taxed, and at a 0.1 rate that is 200. When collected
                            // equals the limit, the else branch also yields the whole base.
                            if (TDSCollected > objSystemDef.TDSLimit)
                            {
                                TDSOnAmount = InvNetAmt;
                            }
                            else
                            {
                                TDSOnAmount = TDSCollected + InvNetAmt - objSystemDef.TDSLimit;
                            }
                            // A zero base (sum exactly at the limit) or a negative one yields no
                            // TDS. Any existing TDS row is then excluded in the else branch below.
                            if (TDSOnAmount > 0)
                            {
                                // The rate is a percentage, and the result is rounded with the
                                // system amount rounding factor.
                                TDSAmt = BrironexConvert.Round(TDSOnAmount * TDSRate / 100, objSystemDef.AmountRoundOfFactor);
                                dsInvoice.Transaction[0]["TDS"] = TDSAmt;//Set TDS Amount
                                if (drTDS.Length > 0)
                                {
                                    drBillingHead dr = drTDS[0];
                                    // The matched row's ModeForm is set back to its PrevModeForm
                                    // before its amounts are checked.
                                    dr.ModeForm = dr.PrevModeForm;
                                    // The row is rewritten and the warning raised only when the
                                    // amount changed, so validating again with the same figures
                                    // adds no duplicate warning.
                                    if (dr.GrossAmt != TDSAmt * (-1))
                                    {
                                        // TDS is a deduction: gross, after-discount and final
                                        // amounts hold the negative value, while Amount keeps it
                                        // positive. Remarks read like "0.1% of 200000".
                                        dr.TotalAftDisc = dr.FinalAmt = dr.GrossAmt = (-1) * TDSAmt;
                                        dr.Amount = TDSAmt;
                                        dr.Remarks = Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString() + "% of " + BrironexConvert.Round(TDSOnAmount, objSystemDef.AmountRoundOfFactor).ToString();
                                        blSetwrnMess(dsMessages, GlobalError.GetMessage("TDSDeducted"
                                             , BrironexConvert.Round(TDSAmt, objSystemDef.AmountRoundOfFactor).ToString()
                                             , Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString(), BrironexConvert.Round(TDSOnAmount, objSystemDef.AmountRoundOfFactor).ToString()), "TDS Applied");
                                    }
                                }
                                else
                                {
                                    // With no TDS row yet, a new one is filled from the
                                    // billing-head master by blGetSetBillingHead before the
                                    // amounts are set and the row is added.
                                    drBillingHead dr = dsInvoice.BillingHeadDtl.GetNewRow();
                                    blGetSetBillingHead(dr, (TranAlias == "PINV")?objSystemDef.BHTDSCollected:objSystemDef.BHTDSDeducted);
                                    dr.GrossAmt = (-1) * TDSAmt;
                                    dr.TotalAftDisc = (-1) * TDSAmt;
                                    dr.FinalAmt = (-1) * TDSAmt;
                                    dr.Amount = TDSAmt;
                                    dr.Remarks = Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString() + "% of " + BrironexConvert.Round(TDSOnAmount, objSystemDef.AmountRoundOfFactor).ToString();
                                    dsInvoice.BillingHeadDtl.AddRow(dr);
                                    blSetwrnMess(dsMessages, GlobalError.GetMessage("TDSDeducted"
                                        , BrironexConvert.Round(TDSAmt, objSystemDef.AmountRoundOfFactor).ToString()
                                        , Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString(), BrironexConvert.Round(TDSOnAmount, objSystemDef.AmountRoundOfFactor).ToString()), "TDS Applied");
                                }
                            }
                            else
                            {
                                if (drTDS.Length > 0)
                                {
                                    // Excluding the row and recalculating grid totals removes an
                                    // earlier TDS deduction when the base is no longer positive.
                                    drTDS[0].ModeForm = 2;
                                    blSetTotalForGrid();
                                }
                            }
                            // Grid totals are refreshed after every outcome above, so on the
                            // exclusion path they are computed twice.
                            blSetTotalForGrid();
                        }
                        else
                        {
                            if (drTDS.Length > 0)
                            {
                                // Below the threshold, an existing TDS row is excluded so it no
                                // longer counts.
                                drTDS[0].ModeForm = 2;
                                blSetTotalForGrid();
                            }
                        }
                    }
                }
                else if (TranAlias == "SINV" && dsInvoice.Transaction[0].ApplyTCS && objSystemDef.CalculateTCS && objSystemDef.BHTCSCollected > 0
                    && dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.TCSCurrentDate.Date)
                {
                    // TCS path: SINV only, with ApplyTCS, CalculateTCS, a BHTCSCollected head and
                    // an entry date on or after TCSCurrentDate. Unlike the TDS call, no TranType
                    // parameter is sent.
                    string[] _Param = { "PKID", "FKSeriesID", "FKPartyID", "EntryDate"
                                       , "CurrFrDate", "CurrToDate"};
                    object[] _values = { dsInvoice.Transaction[0].PKInvID,dsInvoice.Transaction[0].FKSeriesID,dsInvoice.Transaction[0].FKPartyID,dsInvoice.Transaction[0].EntryDate
                                        ,objSystemDef.CurrFRDate,objSystemDef.CurrTODate};
                    DataTable dt = GlobalConnection.GetDataTable("uspGetTCS", _Param, _values, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // NetSales is the earlier sales total counted toward the TCS limit.
                        decimal SalesAmount = BrironexConvert.ToDecimal(dt.Rows[0]["NetSales"]);
                        // Unlike TDS, the TCS base includes tax.
                        decimal InvNetAmt = dsInvoice.Transaction[0].NetAmt;
                        drBillingHead[] drTDS = dsInvoice.BillingHeadDtl.GetSelectedRows("ModeForm<>2 And FKBillingHeadID=" + objSystemDef.BHTCSCollected);
                        // A TCS row holds a positive FinalAmt, so subtracting it removes the
                        // earlier collection from the base.
                        if (drTDS.Length > 0) { InvNetAmt -= drTDS[0].FinalAmt; }
                        if (SalesAmount + InvNetAmt >= objSystemDef.TCSSalesLimit)
                        {
                            decimal TDSAmt = 0;
                            decimal TDSRate = 0;
                            decimal TDSOnAmount = 0;
                            string LicNo = "";
                            foreach (DataRow dr in dsParty.LicDtl.Rows)
                            {
                                if (BrironexConvert.ToString(dr["Description"]) == objSystemDef.LicenseNoForPAN)
                                {
                                    LicNo = BrironexConvert.ToString(dr["No"]);
                                }
                            }
                            // The rate depends on the entry date. Before TCSRevisedDate the
                            // current rates apply, and on or after it the revised rates apply,
                            // each chosen by whether a PAN licence was found.
                            if (dsInvoice.Transaction[0].EntryDate.Date < objSystemDef.TCSRevisedDate.Date)
                            {
                                if (LicNo == "")//Without PAN
                                {
                                    TDSRate = objSystemDef.TCSCurrentRateWithoutPAN;
                                }
                                else//Within PAN
                                {
                                    TDSRate = objSystemDef.TCSCurrentRateWthPAN;
                                }
                            }
                            else
                            {
                                if (LicNo == "")//Without PAN
                                {
                                    TDSRate = objSystemDef.TCSRevisedRateWithoutPAN;
                                }
                                else//Within PAN
                                {
                                    TDSRate = objSystemDef.TCSRevisedRateWthPAN;
                                }
                            }
                            // Same slicing as TDS against TCSSalesLimit. Example: limit 5,000,000,
                            // sales 4,800,000 and invoice 500,000 put 300,000 under TCS.
                            if (SalesAmount > objSystemDef.TCSSalesLimit)
                            {
                                TDSOnAmount = InvNetAmt;
                            }
                            else
                            {
                                TDSOnAmount = SalesAmount + InvNetAmt - objSystemDef.TCSSalesLimit;
                            }
                            if (TDSOnAmount > 0)
                            {
                                // This branch does not write the Transaction TDS column, so it
                                // stays at the 0 set earlier.
                                TDSAmt = BrironexConvert.Round(TDSOnAmount * TDSRate / 100, objSystemDef.AmountRoundOfFactor);
                                if (drTDS.Length > 0)
                                {
                                    drBillingHead dr = drTDS[0];
                                    // As in the TDS branch, the matched row's ModeForm is set back
                                    // to its PrevModeForm.
                                    dr.ModeForm = dr.PrevModeForm;
                                    // TCS is added to the bill, so all four amount fields hold the
                                    // same positive value.
                                    if (dr.GrossAmt != TDSAmt)
                                    {
                                        dr.GrossAmt = dr.TotalAftDisc = dr.FinalAmt = dr.Amount = TDSAmt;
                                        dr.Remarks = Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString() + "% of " + BrironexConvert.Round(TDSOnAmount, objSystemDef.AmountRoundOfFactor).ToString();
                                        blSetwrnMess(dsMessages, GlobalError.GetMessage("TCSAdded"
                                             , BrironexConvert.Round(TDSAmt, objSystemDef.AmountRoundOfFactor).ToString()
                                             , Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString(), BrironexConvert.Round(TDSOnAmount, objSystemDef.AmountRoundOfFactor).ToString()), "TCS Applied");
                                    }
                                }
                                else
                                {
                                    drBillingHead dr = dsInvoice.BillingHeadDtl.GetNewRow();
                                    blGetSetBillingHead(dr, objSystemDef.BHTCSCollected);
                                    dr.GrossAmt = TDSAmt;
                                    // TotalAftDisc and FinalAmt are read back from the GrossAmt
                                    // column just set, so all three equal TDSAmt.
                                    dr.TotalAftDisc = BrironexConvert.ToDecimal(dr["GrossAmt"]);
                                    dr.FinalAmt = BrironexConvert.ToDecimal(dr["GrossAmt"]);
                                    dr.Amount = TDSAmt;
                                    dr.Remarks = Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString() + "% of " + BrironexConvert.Round(TDSOnAmount, objSystemDef.AmountRoundOfFactor).ToString();
                                    dsInvoice.BillingHeadDtl.AddRow(dr);
                                    blSetwrnMess(dsMessages, GlobalError.GetMessage("TCSAdded"
                                        , BrironexConvert.Round(TDSAmt, objSystemDef.AmountRoundOfFactor).ToString()
                                        , Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString(), BrironexConvert.Round(TDSOnAmount, objSystemDef.AmountRoundOfFactor).ToString()), "TCS Applied");
                                }
                            }
                            else
                            {
                                if (drTDS.Length > 0)
                                {
                                    // A zero or negative TCS base excludes any existing TCS row
                                    // and refreshes grid totals.
                                    drTDS[0].ModeForm = 2;
                                    blSetTotalForGrid();
                                }
                            }
                            blSetTotalForGrid();
                        }
                        else
                        {
                            if (drTDS.Length > 0)
                            {
                                // Below the sales limit, an existing TCS row is excluded.
                                drTDS[0].ModeForm = 2;
                                blSetTotalForGrid();
                            }
                        }
                    }
                }
                else
                {
                    // Reached when neither branch above applied, for example when the calculate
                    // setting is off or the head ID is 0. For PINV or SINV with ApplyTDS it
                    // computes TDS without a billing-head row, storing it in the Transaction TDS
                    // column and a marked segment of Remarks.
                    if ((TranAlias == "PINV" || TranAlias == "SINV") && dsInvoice.Transaction[0].ApplyTDS 
                        && (dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.TDSCurrentDate.Date))
                    {
                        // Removes an earlier marked TDS segment from Remarks. The length runs from
                        // the start marker through the 5-character end marker, and nothing is
                        // removed unless the end marker comes after the start.
                        int stTDS = dsInvoice.Transaction[0].Remarks.IndexOf("ÊTDS");
                        if (stTDS >= 0)
                        {
                            int fnTDS = dsInvoice.Transaction[0].Remarks.IndexOf("~TDSÊ");
                            if (fnTDS > stTDS)
                            {
                                dsInvoice.Transaction[0].Remarks = dsInvoice.Transaction[0].Remarks.Remove(stTDS, (fnTDS - stTDS + 5));
                            }
                        }
                        string[] _Param = { "PKID", "FKSeriesID", "FKPartyID", "EntryDate"
                                       , "CurrFrDate", "CurrToDate", "TranType" };
                        object[] _values = { dsInvoice.Transaction[0].PKInvID,dsInvoice.Transaction[0].FKSeriesID,dsInvoice.Transaction[0].FKPartyID,dsInvoice.Transaction[0].EntryDate
                                        ,objSystemDef.CurrFRDate,objSystemDef.CurrTODate,TranType};
                        DataTable dt = GlobalConnection.GetDataTable("uspGetTDS", _Param, _values, ConnectionString);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            decimal TDSCollected = BrironexConvert.ToDecimal(dt.Rows[0]["NetAmount"]);
                            // No existing billing-head row is subtracted here, because this branch
                            // never creates one.
                            decimal InvNetAmt = dsInvoice.Transaction[0].NetAmt - dsInvoice.Transaction[0].TaxAmt;
                            if (TDSCollected + InvNetAmt >= objSystemDef.TDSLimit)
                            {
                                decimal TDSAmt = 0;
                                decimal TDSRate = 0;
                                decimal TDSOnAmount = 0;
                                string LicNo = "";
                                foreach (DataRow dr in dsParty.LicDtl.Rows)
                                {
                                    if (BrironexConvert.ToString(dr["Description"]) == objSystemDef.LicenseNoForPAN)
                                    {
                                        LicNo = BrironexConvert.ToString(dr["No"]);
                                    }
                                }
                                if (LicNo == "")//Without PAN
                                {
                                    TDSRate = objSystemDef.TDSRateWithoutPAN;
                                }
                                else//Within PAN
                                {
                                    TDSRate = objSystemDef.TDSRateWthPAN;
                                }
                                if (TDSCollected > objSystemDef.TDSLimit)
                                {
                                    TDSOnAmount = InvNetAmt;
                                }
                                else
                                {
                                    TDSOnAmount = TDSCollected + InvNetAmt - objSystemDef.TDSLimit;
                                }
                                if (TDSOnAmount > 0)
                                {
                                    TDSAmt = BrironexConvert.Round(TDSOnAmount * TDSRate / 100, objSystemDef.AmountRoundOfFactor);
                                    // Appends the new amount between the markers. Together with
                                    // the removal above, a repeat run replaces a single earlier
                                    // segment instead of adding another.
                                    dsInvoice.Transaction[0].Remarks += "ÊTDS" + BrironexConvert.Round(TDSAmt, objSystemDef.AmountRoundOfFactor) + "~TDSÊ";
                                    dsInvoice.Transaction[0]["TDS"] = TDSAmt;//Set TDS Amount
                                }
                            }
                        }
                    }
                }
                // Billing heads are recalculated after the TDS and TCS rows have changed and
                // before the adjustment and total checks.
                blCalcBillingHead();
                //Validate Adjustments
                if (!blCheckAccountAdjustment()) Flag = 0;
                //Validate Total
                if (dsInvoice.Transaction[0].TotalAmt < 0)
                {
                    // A negative total is accepted only when its size equals the rounding
                    // difference. Any other negative total is an error.
                    if (Math.Abs(dsInvoice.Transaction[0].TotalAmt) == Math.Abs(dsInvoice.Transaction[0].RoundOfDiff))
                    { }
                    else
                    {
                        errMessage += "," + GlobalError.GetMessage("ZeroAmtVal");
                        Flag = 0;
                    }
                }
                //Check if vendor inv amount is defined and the net amount is different
                if (dsInvoice.Transaction[0].VendorInvAmt > 0)
                {
                    // When a vendor invoice amount is given and differs from NetAmt, OtherAdjAmt
                    // absorbs the gap. Example: NetAmt 1,000, OtherAdjAmt 10, vendor 1,005 gives
                    // OtherAdjAmt 1,005 - 990 = 15 and NetAmt 1,000 - 10 + 15 = 1,005, with a
                    // warning of 5.
                    decimal NetAmt = dsInvoice.Transaction[0].NetAmt;
                    decimal OtherAdjAmt = dsInvoice.Transaction[0].OtherAdjAmt;
                    if (dsInvoice.Transaction[0].VendorInvAmt != NetAmt)
                    {

                        dsInvoice.Transaction[0].OtherAdjAmt = dsInvoice.Transaction[0].VendorInvAmt - (NetAmt - OtherAdjAmt);
                        dsInvoice.Transaction[0].NetAmt = dsInvoice.Transaction[0].NetAmt - OtherAdjAmt + dsInvoice.Transaction[0].OtherAdjAmt;
                        blSetwrnMess(dsMessages, GlobalError.GetMessage("VendNetAmt", BrironexConvert.ToString(dsInvoice.Transaction[0].VendorInvAmt - NetAmt)), "Difference in Bill Amount");
                    }
                }
                //Validate Payment Detail
                blValidatePaymentDetail(ref errMessage, ref Flag);
            }
            else
            {

                //Validate Adjustments
                blCalcBillingHead();
                // With footer validation off, billing heads are still recalculated and account
                // adjustments still checked.
                if (!blCheckAccountAdjustment()) Flag = 0;
            }

            // Free-quantity scheme check for SINV and SPSL when AllowSchemeQty is on, independent
            // of ValidateFooter.
            if (objSystemDef.AllowSchemeQty && (TranAlias == "SINV" || TranAlias == "SPSL"))
            {
                foreach (drDetail dr in dsInvoice.Detail.Rows)
                {
                    // Skips excluded lines and lines whose Scheme text contains "+".
                    if (BrironexConvert.ToInt16(dr["ModeForm"]) != 2
                        && !BrironexConvert.ToString(dr["Scheme"]).Contains("+"))
                    {
                        dtPromotions dsPromo = blGetProductPromotions(dr);
                        long PKID = 0;
                        decimal SUMQty = 0, SUMFreeQty = 0;
                        drPromotions[] dPromotions = null;
                        string promoDtl = BrironexConvert.ToString(dr["PromoDtl"]);
                        // A "~PRSC" tag in PromoDtl names the promotion in a fixed-width form: the
                        // 29 characters from "PRSC" form the match key, and the 20 characters
                        // after the 4-letter tag hold the promotion ID.
                        if (promoDtl.Contains("~PRSC"))
                        {
                            string PromoDtl = promoDtl.Substring(promoDtl.IndexOf("PRSC"), 29);
                            PKID = BrironexConvert.ToInt64(promoDtl.Substring(promoDtl.IndexOf("PRSC") + 4, 20));
                            dPromotions = dsPromo.GetSelectedRows("PKID=" + PKID);
                            if (dPromotions != null && dPromotions.Length > 0)
                            {
                                // PromotionApplyUnit '1' sums quantities in the first unit, and
                                // any other value uses the unit-2 columns. Both sums cover every
                                // line of the same product carrying the same promotion key.
                                if (dPromotions[0].PromotionApplyUnit == '1')
                                {
                                    SUMQty = dsInvoice.Detail.ComputeSum("TotQty", "FKProdID=" + dr["FKProdID"] + " And PromoDtl Like '%" + PromoDtl + "%'");
                                    SUMFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", "FKProdID=" + dr["FKProdID"] + " And PromoDtl Like '%" + PromoDtl + "%'");
                                }
                                else
                                {
                                    SUMQty = dsInvoice.Detail.ComputeSum("TotQtyUnit2", "FKProdID=" + dr["FKProdID"] + " And PromoDtl Like '%" + PromoDtl + "%'");
                                    SUMFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", "FKProdID=" + dr["FKProdID"] + " And PromoDtl Like '%" + PromoDtl + "%'");
                                }
                            }
                        }
                        else
                        {
                            // Without a tag, GetPromotionRow looks up an 'FQ' promotion for the
                            // product and party and returns the matching rows and quantity totals
                            // through its ref arguments.
                            DataRow[] dr1 = null; decimal TotQty = 0, TotQty1 = 0, TotFreeQty = 0, TotFreeQty1 = 0, Rate = 0, Amt = 0;
                            bool foundPromo = false;
                            bool isPromoCompony = false;
                            GetPromotionRow(ref dPromotions, ref dr1, ref TotQty, ref TotQty1, ref TotFreeQty, ref TotFreeQty1
                                , ref Rate, ref Amt, ref foundPromo, dr, "Promotion='FQ' ", dsPromo,dsInvoice.Transaction[0].FKPartyID,"PLFQ",ref isPromoCompony);
                            if (dPromotions != null && dPromotions.Length > 0)
                            {

                                // Picks the first-unit or unit-2 totals returned above, by the
                                // same PromotionApplyUnit rule.
                                if (dPromotions[0].PromotionApplyUnit == '1')
                                {
                                    SUMQty = TotQty;
                                    SUMFreeQty = TotFreeQty;
                                }
                                else
                                {
                                    SUMQty = TotQty1;
                                    SUMFreeQty = TotFreeQty1;
                                }
                            }
                        }
                        // Passes only when the paid quantity is a whole multiple of
                        // PromotionApplyQty, the free quantity is a whole multiple of
                        // PromotionQty, and some free quantity exists. Example: apply 10 and free
                        // 1 accept 20 with 2 free but reject 25 with 2 free.
                        if (dPromotions != null && dPromotions.Length > 0)
                        {
                            decimal PromoApplyQty = BrironexConvert.ToDecimal(dPromotions[0]["PromotionApplyQty"]);
                            decimal PromoQty = BrironexConvert.ToDecimal(dPromotions[0]["PromotionQty"]);
                            decimal Mod = SUMQty % PromoApplyQty;
                            decimal Mod1 = SUMFreeQty % PromoQty;
                            if (Mod == 0 && Mod1 == 0 && SUMFreeQty > 0)
                            {
                                //Validataion Passed
                            }
                            else
                            {
                                //Validataion Failed
                                blSetMessage(dr, false, GlobalError.GetMessage("SchemeQty"), "", false);
                                // The failure is marked on the detail line and also fails the
                                // whole validation.
                                Flag = 0;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Checks adjustments and payment modes against NetAmt and moves any remaining balance into
        /// cash or credit when exactly one of them is selected. It can lower Flag or leave it
        /// unchanged, never raise it.
        /// </summary>
        public void blValidatePaymentDetail(ref string errMessage, ref int Flag)
        {
            //Validate Payment Detail
            decimal AdvAdjAmt = BrironexConvert.ToDecimal(dsInvoice.AdvanceAdj.Compute("Sum(Amount)+ Sum(Interest)", " ModeForm <> 2"));
            // Totals the advances (amount plus interest) and the adjustments, counting only rows
            // not marked ModeForm 2.
            decimal AdjAmt = BrironexConvert.ToDecimal(dsInvoice.AdjustmentsHdr.Compute("Sum(AmountCrDr)", "ModeForm <> 2"));
            // Credit is switched on and raised so that it at least covers everything adjusted.
            if (dsInvoice.Transaction[0].CreditAmt < (AdvAdjAmt + AdjAmt))
            {
                dsInvoice.Transaction[0].Credit = true;
                dsInvoice.Transaction[0].CreditAmt = AdvAdjAmt + AdjAmt;
            }
            // Adjustments larger than the invoice net amount are an error.
            if (AdjAmt + AdvAdjAmt > dsInvoice.Transaction[0].NetAmt)
            {
                errMessage += "," + GlobalError.GetMessage("AdjNetAmt");
                Flag = 0;
            }
            // Only while no error has been raised so far, and for SCRN, SDRN or SINV whose
            // StatusMessage mentions "Adjustment", the adjustment total recorded for this invoice
            // is fetched and also checked against NetAmt.
            if (Flag == 1 && (TranAlias == "SCRN" || TranAlias == "SDRN" || TranAlias == "SINV") && BrironexConvert.ToString(dsInvoice.Transaction[0]["StatusMessage"]).Contains("Adjustment"))
            {
                decimal Adj = 0;
                string[] param = { "FKID", "FKSeriesID" };
                object[] val = { dsInvoice.Transaction[0].PKInvID, dsInvoice.Transaction[0].FKSeriesID };
                Adj = BrironexConvert.ToDecimal(GlobalConnection.GetScallerValue("uspGetTotalAdjustmentAmt", param, val, ConnectionString));
                if (Adj > dsInvoice.Transaction[0].NetAmt)
                {
                    errMessage += "," + GlobalError.GetMessage("AdjNetAmt");
                    Flag = 0;
                }
            }

            //Validate Payment Detail
            blSetPaymentOptions();
            // Payment options are set up just before this check, and a failed check adds its own
            // text to errMessage.
            if (!blCheckPaymentOptions(ref errMessage))
            {                
                Flag = 0;
            }
            // The balance is recalculated so the checks below see the current payment amounts.
            blCalculateBalAmt();
            if (dsInvoice.Transaction[0].BalAmt < 0)
            {
                errMessage += "," + GlobalError.GetMessage("PaidInvAmt");
                Flag = 0;
            }
            // Only the first matching case in this chain runs: negative cash, then adjustments
            // above net, then an unpaid balance beyond the advance adjustment.
            if (dsInvoice.Transaction[0].CashAmt < 0)
            {
                errMessage += "," + GlobalError.GetMessage("PaidInvAmt");
                Flag = 0;
            }
            else if (dsInvoice.Transaction[0].NetAmt - (AdvAdjAmt + AdjAmt) < 0)
            {
                errMessage += "," + GlobalError.GetMessage("PaidNetAmt");
                Flag = 0;
            }
            else if (dsInvoice.Transaction[0].BalAmt - dsInvoice.Transaction[0].AdvanceAdjAmt > 0)
            {
                // When cash is the only mode, the leftover goes to cash. Example: BalAmt 500 and
                // AdvanceAdjAmt 100 add 400 to CashAmt and set BalAmt to 0. Credit-only works the
                // same way on CreditAmt.
                if (dsInvoice.Transaction[0].Cash && dsInvoice.Transaction[0].Credit == false && dsInvoice.Transaction[0].Cheque == false && dsInvoice.Transaction[0].CreditCard == false)
                {
                    dsInvoice.Transaction[0].CashAmt += dsInvoice.Transaction[0].BalAmt - dsInvoice.Transaction[0].AdvanceAdjAmt;
                    dsInvoice.Transaction[0].BalAmt = 0;
                }
                else if (dsInvoice.Transaction[0].Cash == false && dsInvoice.Transaction[0].Credit && dsInvoice.Transaction[0].Cheque == false && dsInvoice.Transaction[0].CreditCard == false)
                {
                    dsInvoice.Transaction[0].CreditAmt += dsInvoice.Transaction[0].BalAmt - dsInvoice.Transaction[0].AdvanceAdjAmt;
                    dsInvoice.Transaction[0].BalAmt = 0;
                }
                // With several modes selected, nothing is moved and the leftover, net of
                // AdvanceAdjAmt, is reported as an error.
                if (dsInvoice.Transaction[0].BalAmt > 0)
                {
                    errMessage += "," + GlobalError.GetMessage("AdjRemain", BrironexConvert.ToString(dsInvoice.Transaction[0].BalAmt - dsInvoice.Transaction[0].AdvanceAdjAmt));
                    Flag = 0;
                }
            }
            //End Payment Detail
        }
        /// <summary>
        /// Fills a billing-head row from the master row that uspBillingHeadUniqueGet returns for
        /// the given ID. If no row comes back, the row is left unchanged.
        /// </summary>
        public void blGetSetBillingHead(drBillingHead drBillingHead, long FKBillingHeadID)
        {
            DataSet ds = GlobalConnection.GetDataSet("uspBillingHeadUniqueGet", "MainID", FKBillingHeadID, ConnectionString);
            if (ds.Tables[0].Rows.Count > 0)
            {
                drBillingHead.FKBillingHeadID = BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["PKID"]);
                drBillingHead.FKAccountID = BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FKAccountID"]);
                drBillingHead.Account = BrironexConvert.ToString(ds.Tables[0].Rows[0]["Account"]);
                drBillingHead.BillingHead = BrironexConvert.ToString(ds.Tables[0].Rows[0]["BillingHead"]);
                drBillingHead.TaxCalcMethodDesc = BrironexConvert.ToString(ds.Tables[0].Rows[0]["TaxCalcMethodDesc"]);
                // TaxCalcMethod is copied only when the source value is not blank; otherwise the
                // row keeps its existing value.
                if (BrironexConvert.ToString(ds.Tables[0].Rows[0]["TaxCalcMethod"]).Trim().Length != 0)
                    drBillingHead["TaxCalcMethod"] = BrironexConvert.ToChar(ds.Tables[0].Rows[0]["TaxCalcMethod"]);
                drBillingHead.FKTaxID = BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FKTaxID"]);
                drBillingHead.TaxCode = BrironexConvert.ToString(ds.Tables[0].Rows[0]["TaxCode"]);

                drBillingHead.AddLess = BrironexConvert.ToString(ds.Tables[0].Rows[0]["AddLess"]);
                drBillingHead.AddLessDesc = BrironexConvert.ToString(ds.Tables[0].Rows[0]["AddLessDesc"]);
            }
        }
        /// <summary>
        /// Asks uspIsSeriesNoExist about this entry number within the series and entry date for the
        /// transaction table and unique column, and returns the scalar result as a long.
        /// </summary>
        public long blCheckEntryNo()
        {
            string[] Param = { "TableName", "ColumnName", "SeriesNo", "FKSeriesID", "EntryDate" };
            object[] Values = { TranTableName, UniqueColumn, dsInvoice.Transaction[0].EntryNo, dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].EntryDate.Date };
            return BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspIsSeriesNoExist", Param, Values, ConnectionString));
        }
        /// <summary>
        /// Reads points without naming an invoice, by passing 0 for both FKID and FKSeriesID.
        /// </summary>
        public decimal blGetCustPoints(long FKCustomerID, DateTime InvDate)
        {
            return blGetCustPoints(FKCustomerID, 0, 0, InvDate);
        }
        /// <summary>
        /// InvDate is sent as both InvDate and EntryDate. The first column of the first row is
        /// returned, or 0 when no row comes back.
        /// </summary>
        public decimal blGetCustPoints(long FKCustomerID, long FKID, long FKSeriesID, DateTime InvDate)
        {
            decimal points = 0;
            string[] Param = { "FKCustomerID", "FKID", "FKSeriesID", "InvDate", "EntryDate" };
            object[] Values = { FKCustomerID, FKID, FKSeriesID, InvDate, InvDate };
            DataSet ds = GlobalConnection.GetDataSet("uspGetPoints", Param, Values, ConnectionString);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                points = BrironexConvert.ToDecimal(ds.Tables[0].Rows[0][0]);
            }
            return points;
        }
    }
}
