/*
 * Keeps a per-row text log of applied promotions in the PromoDtl column and undoes them. Each
 * promotion is stored as a four-character flag, a nine-character value, a tilde and the flag
 * again. It may be followed by a lot segment of flag, twenty-character padded lot ID, tilde and
 * flag. ReplacePromoDtl writes or rewrites a segment and RevertPromoDtl cuts one out. The RevertPR
 * methods restore a discount column from the promo log or the DiscDtl string while that column
 * still equals the promo value, then recompute the row with blCalculateExpression.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GeneralClass;
using Paytm;
using BrironexDataControls;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        /// <summary>
        /// Removes any earlier segment for PromoFlag and, when LotFlag is given, any earlier lot
        /// segment, then appends the new one, so repeated calls keep one segment per flag. Count
        /// defaults to 18, which is 4 + 9 + 1 + 4 only when PromoFlag has four characters and
        /// PromoValue nine; other widths need a matching Count.
        /// </summary>
        private void ReplacePromoDtl(DataRow drDtl, string PromoFlag, string PromoValue, bool PromotionOnLot = false, long FKLotID = 0, string LotFlag = "", int Count = 18)
        {
            string PromoDtl = drDtl["PromoDtl"].ToString();
            if (PromoDtl.Contains(PromoFlag))
            {
                // Only the first occurrence is cut, starting at the opening flag, so the value,
                // tilde and closing flag go with it.
                PromoDtl = PromoDtl.Remove(PromoDtl.IndexOf(PromoFlag), Count);
                drDtl["PromoDtl"] = PromoDtl;
            }

            // Tests for the closing marker "~" + LotFlag but cuts from the first match of LotFlag,
            // the opening marker; 29 is 4 + 20 + 1 + 4 for a four-character flag and the
            // twenty-character padded lot ID.
            if (LotFlag != "" && PromoDtl.Contains("~" + LotFlag))
            {
                PromoDtl = PromoDtl.Remove(PromoDtl.IndexOf(LotFlag), 29);
                drDtl["PromoDtl"] = PromoDtl;
            }

            // Re-reads the column, which already holds any trimmed string. Example: flag PRLP with
            // lot 57 and LotFlag PLLP appends PRLP, the value, ~PRLP, then PLLP, "57" padded to
            // twenty characters, ~PLLP.
            drDtl["PromoDtl"] = GeneralClass.BrironexConvert.ToString(drDtl["PromoDtl"]) + PromoFlag + PromoValue + "~" + PromoFlag + (PromotionOnLot ? LotFlag + FKLotID.ToString().PadRight(20, ' ') + "~" + LotFlag : "");
        }

        /// <summary>
        /// Does the same trimming as ReplacePromoDtl without appending, so both segments disappear;
        /// an empty LotFlag leaves lot segments alone.
        /// </summary>
        private void RevertPromoDtl(DataRow drDtl, string PromoFlag, string LotFlag , int Count = 18)
            {
            string PromoDtl = drDtl["PromoDtl"].ToString();
            if (PromoDtl.Contains(PromoFlag))
            {
                PromoDtl = PromoDtl.Remove(PromoDtl.IndexOf(PromoFlag), Count);
                drDtl["PromoDtl"] = PromoDtl;
            }

            if (LotFlag != "" && PromoDtl.Contains("~" + LotFlag))
            {
                PromoDtl = PromoDtl.Remove(PromoDtl.IndexOf(LotFlag), 29);
                drDtl["PromoDtl"] = PromoDtl;
            }
        }

        /// <summary>
        /// Restores LotDisc from a PRLP promotion, or from its variant "LP" + Flag, only while
        /// LotDisc still equals the stored promo value; if LotDisc has since changed, the row is
        /// left as it is.
        /// </summary>
        private void RevertPRLP(DataRow drDtl,  string Flag = "" , int Count = 18)
        {
            string PramoFlag = "PRLP";
            if (Flag != "")
                PramoFlag = "LP" + Flag;
            // The closing "~" + flag confirms a full segment, and the value is the nine characters
            // after the opening flag; the +4 offset assumes a four-character flag, so Flag must be
            // two characters. Both columns must hold strings, as the direct casts throw on DBNull.
            decimal PromoValue = ((string)drDtl["PromoDtl"]).Contains("~" + PramoFlag) ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf(PramoFlag) + 4, 9)) : 0.00m;
            // Zero means no segment, so nothing is reverted. Example: with LotDisc 12.50, a stored
            // value converting to 12.50 triggers the revert, while LotDisc 11 does not.
            if (PromoValue > 0 && PromoValue == (decimal)drDtl["LotDisc"]) 
            {
                if (Flag != "")
                {
                    // A flagged promotion falls back first to the base PRLP value, so removing a
                    // layered promotion returns to the one beneath it. Only without a base
                    // promotion does it use the LD value kept in DiscDtl.
                    decimal LotPrice = ((string)drDtl["PromoDtl"]).Contains("~PRLP") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf("PRLP") + 4, 9)) : 0.00m;
                    // LD has two characters, so its value starts two places after it.
                    if (LotPrice == 0) LotPrice = ((string)drDtl["DiscDtl"]).Contains("~LD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("LD") + 2, 9)) : 0.00m;
                    drDtl["LotDisc"] = LotPrice;
                }
                else
                {
                    // The base promotion returns straight to the LD value in DiscDtl, or to zero
                    // if DiscDtl has no LD entry.
                    decimal LotPrice = ((string)drDtl["DiscDtl"]).Contains("~LD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("LD") + 2, 9)) : 0.00m;
                    drDtl["LotDisc"] = LotPrice;
                }
                // Only the base promotion also drops its PLLP lot segment; a flagged one passes an
                // empty lot flag and leaves lot data untouched.
                RevertPromoDtl(drDtl, PramoFlag, Flag == "" ? "PLLP" : "", 18);
                // Runs after the column and log are updated, so the derived amounts use the
                // restored discount.
                blCalculateExpression(drDtl, TranType);
            }
        }

        /// <summary>
        /// Mirrors RevertPRLP for PRLR or "LR" + Flag, with the same LotDisc match test, PRLR then
        /// LD fallback, and PLLR as lot flag.
        /// </summary>
        private void RevertPRLR(DataRow drDtl,  string Flag = "" , int Count = 18)
        {
            string PramoFlag = "PRLR";
            if (Flag != "")
                PramoFlag = "LR" + Flag;
            decimal PromoValue = ((string)drDtl["PromoDtl"]).Contains("~" + PramoFlag) ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf(PramoFlag) + 4, 9)) : 0.00m;
            if (PromoValue > 0 && PromoValue == (decimal)drDtl["LotDisc"])
            {
                if (Flag != "")
                {
                    decimal LotPrice = ((string)drDtl["PromoDtl"]).Contains("~PRLR") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf("PRLR") + 4, 9)) : 0.00m;
                    if (LotPrice == 0) LotPrice = ((string)drDtl["DiscDtl"]).Contains("~LD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("LD") + 2, 9)) : 0.00m;
                    drDtl["LotDisc"] = LotPrice;
                }
                else
                {
                    decimal LotPrice = ((string)drDtl["DiscDtl"]).Contains("~LD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("LD") + 2, 9)) : 0.00m;
                    drDtl["LotDisc"] = LotPrice;
                }
                RevertPromoDtl(drDtl, PramoFlag, Flag == "" ? "PLLR" : "", 18);
                blCalculateExpression(drDtl, TranType);
            }
        }

        /// <summary>
        /// Mirrors RevertPRLP against TradeDisc, with PRTD or "TD" + Flag, the TD entry of DiscDtl
        /// as fallback and PLTD as lot flag; this one forwards Count to RevertPromoDtl instead of a
        /// fixed 18.
        /// </summary>
        private void RevertPRTD(DataRow drDtl,  string Flag = "",  int Count = 18)
        {
            string PramoFlag = "PRTD";
            if (Flag != "")
                PramoFlag = "TD" + Flag;
            decimal PromoValue = ((string)drDtl["PromoDtl"]).Contains("~" + PramoFlag) ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf(PramoFlag) + 4, 9)) : 0.00m;
            if (PromoValue > 0 && PromoValue == (decimal)drDtl["TradeDisc"])
            {
                if (Flag != "")
                {
                    decimal LotPrice = ((string)drDtl["PromoDtl"]).Contains("~PRTD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf("PRTD") + 4, 9)) : 0.00m;
                    if (LotPrice == 0) LotPrice = ((string)drDtl["DiscDtl"]).Contains("~TD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("TD") + 2, 9)) : 0.00m;
                    drDtl["TradeDisc"] = LotPrice;
                }
                else
                {
                    decimal LotPrice = ((string)drDtl["DiscDtl"]).Contains("~TD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("TD") + 2, 9)) : 0.00m;
                    drDtl["TradeDisc"] = LotPrice;
                }
                RevertPromoDtl(drDtl, PramoFlag, Flag == "" ? "PLTD" : "", Count);
                blCalculateExpression(drDtl, TranType);
            }
        }

        /// <summary>
        /// Mirrors RevertPRLP against SchemeDisc, but reverts only when SchemeDiscType is "R", so a
        /// SchemeDisc of another type with the same number is left alone. The fallback is the SD
        /// entry of DiscDtl and the lot flag is PLSR.
        /// </summary>
        private void RevertPRSR(DataRow drDtl, string Flag = "", int Count = 18)
        {
            string PramoFlag = "PRSR";
            if (Flag != "")
                PramoFlag = "SR" + Flag;
            decimal PromoValue = ((string)drDtl["PromoDtl"]).Contains("~" + PramoFlag) ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf(PramoFlag) + 4, 9)) : 0.00m;
            if (PromoValue > 0 && PromoValue == (decimal)drDtl["SchemeDisc"] && drDtl["SchemeDiscType"].ToString() == "R")
            {
                if (Flag != "")
                {
                    decimal LotPrice = ((string)drDtl["PromoDtl"]).Contains("~PRSR") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf("PRSR") + 4, 9)) : 0.00m;
                    if (LotPrice == 0) LotPrice = ((string)drDtl["DiscDtl"]).Contains("~SD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("SD") + 2, 9)) : 0.00m;
                    drDtl["SchemeDisc"] = LotPrice;
                    // The type is set back to "R" whichever source supplied the value.
                    drDtl["SchemeDiscType"] = "R";
                }
                else
                {
                    decimal LotPrice = ((string)drDtl["DiscDtl"]).Contains("~SD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("SD") + 2, 9)) : 0.00m;
                    drDtl["SchemeDisc"] = LotPrice;
                    drDtl["SchemeDiscType"] = "R";
                }
                RevertPromoDtl(drDtl, PramoFlag, Flag == "" ? "PLSR" : "", 18);
                blCalculateExpression(drDtl, TranType);
            }
        }

        /// <summary>
        /// Works like RevertPRSR for SchemeDiscType "P", with flags PRSP or "SP" + Flag and lot
        /// flag PLSP. It shares the SD entry of DiscDtl with RevertPRSR, so both fall back to the
        /// same stored scheme disc.
        /// </summary>
        private void RevertPRSP(DataRow drDtl, string Flag = "", int Count = 18)
        {
            string PramoFlag = "PRSP";
            if (Flag != "")
                PramoFlag = "SP" + Flag;
            decimal PromoValue = ((string)drDtl["PromoDtl"]).Contains("~" + PramoFlag) ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf(PramoFlag) + 4, 9)) : 0.00m;
            if (PromoValue > 0 && PromoValue == (decimal)drDtl["SchemeDisc"] && drDtl["SchemeDiscType"].ToString() == "P")
            {
                if (Flag != "")
                {
                    decimal LotPrice = ((string)drDtl["PromoDtl"]).Contains("~PRSP") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["PromoDtl"]).Substring(((string)drDtl["PromoDtl"]).IndexOf("PRSP") + 4, 9)) : 0.00m;
                    if (LotPrice == 0) LotPrice = ((string)drDtl["DiscDtl"]).Contains("~SD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("SD") + 2, 9)) : 0.00m;
                    drDtl["SchemeDisc"] = LotPrice;
                    drDtl["SchemeDiscType"] = "P";
                }
                else
                {
                    decimal LotPrice = ((string)drDtl["DiscDtl"]).Contains("~SD") ? GeneralClass.BrironexConvert.ToDecimal(((string)drDtl["DiscDtl"]).Substring(((string)drDtl["DiscDtl"]).IndexOf("SD") + 2, 9)) : 0.00m;
                    drDtl["SchemeDisc"] = LotPrice;
                    drDtl["SchemeDiscType"] = "P";
                }
                RevertPromoDtl(drDtl, PramoFlag, Flag == "" ? "PLSP" : "", 18);
                blCalculateExpression(drDtl, TranType);
            }
        }
    }
}
