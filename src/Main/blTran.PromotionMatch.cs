/*
 * Picks the promotion rows that apply to one invoice detail line and totals the invoice quantities
 * those promotions are measured against. GetPromotionRow builds DataTable-style filter strings
 * from the line's product, lot, location, barcode and lot alias. It then walks a fixed cascade of
 * sixteen tiers over dtNewPromotions, from the most specific match down to plain product, and
 * takes the first tier that has any rows. For that tier it sums the matching rows of
 * dsInvoice.Detail and picks the highest quantity threshold the totals reach. When the transaction
 * allows part schemes and a free-quantity lookup found nothing, the same tiers are tried again
 * against minimum apply quantities, and every result goes back through ref parameters.
 */
#nullable disable
using Cl = GeneralClass;
using System;
using BrironexDataControls.DataSets;
using BrironexDataControls;
using System.Data;
using System.Linq;

namespace BL.Main;

internal partial class blTran : blBase
{

    #region Method : GetPromotionRow

    /// <summary>
    /// Fills the ref outputs for drDetail. drPromotions gets the promotion rows at the chosen
    /// threshold and drDetailPromo the invoice lines that were counted. The four totals get summed
    /// TotQty, TotQtyUnit2, TotFreeQty and TotFreeQtyUnit2, PromoQty gets the threshold, and
    /// PromotionAmt the largest amount at it. PromoType is put in front of every promotion filter
    /// and must be a complete condition, because each appended piece starts with And. PromoQty,
    /// PromotionAmt and AppliedOnMinQty are not reset, so when no tier matches they keep the
    /// caller's values.
    /// </summary>
    public void GetPromotionRow(ref drPromotions[] drPromotions, ref DataRow[] drDetailPromo, ref decimal totalOrderQty, ref decimal totalOrderQtyUnit2, ref decimal totalFreeQty, ref decimal totalFreeQtyUnit2, ref decimal PromoQty, ref decimal PromotionAmt, ref Boolean PromotionOnLot, drDetail drDetail, string PromoType, dtPromotions dtNewPromotions, long FKPartyID, string LotPromoFlag, ref Boolean AppliedOnMinQty)
    {
        // Added only to the invoice-line sums of the barcode, lot alias and product tiers. A line
        // passes if its PromoDtl has no '~' followed by LotPromoFlag, or if it holds LotPromoFlag,
        // this line's lot ID padded with spaces to 20 characters, then '~' and LotPromoFlag again.
        // With flag F and lot 15 that is F, 15 plus 18 spaces, ~F, so a line whose PromoDtl
        // carries the marker with another lot ID is left out. The match only works where PromoDtl
        // stores lot IDs in this same padded form.
        string sLotFilter = " And (PromoDtl Not Like '%~" + LotPromoFlag + "%' Or PromoDtl Like '%" + LotPromoFlag + drDetail["FKLotID"].ToString().PadRight(20, ' ') + "~" + LotPromoFlag + "%')";
        // Party restriction. Tiers 1 to 6, 13 and 14 add it, while tiers 7 to 12, 15 and 16 leave
        // it out and so accept promotion rows whatever their FKPartyID.
        string sFilter = " And FKPartyID = " + FKPartyID;
        // Plain product promotion: the row must have Apply set and name this product with no lot,
        // location, barcode or alias. IsNull maps missing values to 0 or an empty string, so null
        // and zero count alike. The (long) unboxing casts here and below need FKProdID and
        // FKLocationID to hold non-null long values, or they throw.
        string sProd = " And Apply And FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(FKLotID,0) = 0 And IsNull(FKLocationID,0) = 0  And IsNull(Barcode,0)=0 And IsNull(LotAlias,'')='' ";
        // Same as sProd but bound to the line's location. When the line's FKLocationID is 0 this
        // has the same conditions as sProd, so tiers 13 and 15 then find the same rows as 14 and
        // 16.
        string sProdWithLoc = " And Apply And FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(FKLotID,0)=0 And IsNull(Barcode,0)=0 And IsNull(LotAlias,'')='' And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"];
        // Lot promotion with no location. A line whose FKLotID is 0 or less uses -1 instead. That
        // keeps it from matching rows whose FKLotID is null or 0, which are left to the product
        // tiers.
        string sLot = " And Apply And FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(FKLotID,0) = " + (drDetail.FKLotID > 0 ? drDetail.FKLotID : -1) + " And IsNull(FKLocationID,0) = 0";
        // Barcode promotion with no location. A barcode that converts to 0 or less is replaced by
        // -1 in the same way, so a line without a barcode does not match rows that have no
        // barcode.
        string sProdBarcode = " And Apply And  FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(Barcode,0) = " + (Cl.BrironexConvert.ToInt64(drDetail["Barcode"]) > 0 ? drDetail["Barcode"] : -1) + " And IsNull(FKLocationID,0) = 0";
        // Lot promotion tied to the line's location. Together with sFilter it forms the first and
        // most specific test.
        string sLotInLoc = " And Apply And FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(FKLotID,0) = " + (drDetail.FKLotID > 0 ? drDetail.FKLotID : -1) + " And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"];
        // Barcode promotion tied to the line's location, with the same -1 substitution for a
        // missing barcode.
        string sProdBarcodeInLoc = " And Apply And  FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(Barcode,0) = " + (Cl.BrironexConvert.ToInt64(drDetail["Barcode"]) > 0 ? drDetail["Barcode"] : -1) + " And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"];



        // Invoice-line filters for the totals. Each one keeps the product and drops rows with
        // ModeForm 2 or a nonzero CauseOfVirtual, so those rows never count toward a threshold.
        // This one needs the exact lot and location and serves tiers 1 and 7.
        string sInvLine = "FKProdID = " + (long)drDetail["FKProdID"] + " And FKLotID=" + drDetail.FKLotID + " And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"] + " And ModeForm <> 2 And IsNull(CauseOfVirtual,0)=0";
        // Exact lot at any location, for tiers 2 and 8.
        string sInvLine1 = "FKProdID = " + (long)drDetail["FKProdID"] + " And FKLotID=" + drDetail.FKLotID + " And ModeForm <> 2 And IsNull(CauseOfVirtual,0)=0";
        // Product at the line's location with any lot, for tiers 13 and 15; sLotFilter is added
        // where it is used.
        string sInvLine2 = "FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"] + " And ModeForm <> 2 And IsNull(CauseOfVirtual,0)=0";
        // Barcode at the line's location, for tiers 3 and 9. The barcode value is concatenated as
        // stored, with no -1 substitution; these filters only run after a barcode tier has
        // matched.
        string sInvLine3 = "FKProdID = " + (long)drDetail["FKProdID"] + " And Barcode=" + drDetail["Barcode"] + " And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"] + " And ModeForm <> 2 And IsNull(CauseOfVirtual,0)=0";
        // Barcode at any location, for tiers 4 and 10.
        string sInvLine4 = "FKProdID = " + (long)drDetail["FKProdID"] + " And Barcode=" + drDetail["Barcode"] + " And ModeForm <> 2 And IsNull(CauseOfVirtual,0)=0";
        // Every row of the product, for tiers 14 and 16, narrowed only by sLotFilter.
        string sInvLine5 = "FKProdID = " + (long)drDetail["FKProdID"] + " And ModeForm <> 2 And IsNull(CauseOfVirtual,0)=0";

        // Promotion filters used after a tier is chosen, to find the threshold and the rows. Where
        // a tier test put -1 in place of a missing lot or barcode, these carry the line's raw
        // FKLotID or Barcode. This one pairs with tiers 1 and 7.
        string sLotInLocSch = " And Apply And FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(FKLotID,0) = " + drDetail.FKLotID + " And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"];
        // Lot with no location, paired with tiers 2 and 8.
        string sLotSch = " And Apply And  FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(FKLotID,0) = " + drDetail.FKLotID + " And IsNull(FKLocationID,0) = 0";
        // Barcode at the line's location, paired with tiers 3 and 9.
        string sProdBarcodeInLocSch = " And Apply And  FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(Barcode,0) = " + drDetail["Barcode"] + " And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"];
        // Barcode with no location, paired with tiers 4 and 10.
        string sProdBarcodeSch = " And Apply And  FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(Barcode,0) = " + drDetail["Barcode"] + " And IsNull(FKLocationID,0) = 0";

        // The lot-alias filters stay empty strings unless the detail table has a LotAlias column
        // with a non-empty value. The alias tiers test for the empty string first, so without an
        // alias tiers 5, 6, 11 and 12 are skipped.
        string sLotAliasInLocSch = "", sLotSchAlias = "", sInvLineAlias = "", sInvLineAlias2 = "", sLotAlias = "", sLotAliasSch2 = "";
        if (drDetail.Table.Columns.Contains("LotAlias") && Cl.BrironexConvert.ToString(drDetail["LotAlias"]) != "")
        {
            // Single quotes are doubled so the alias stays one string literal inside the filter
            // expression; an alias O'K becomes O''K.
            string sAlias = Cl.BrironexConvert.ToString(drDetail["LotAlias"]).Replace("'", "''");
            // Alias at the line's location, the test for tiers 5 and 11.
            sLotAliasInLocSch = " And Apply And  FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(LotAlias,'') = '" + sAlias + "' And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"];
            // Alias with no location, the test for tiers 6 and 12.
            sLotSchAlias = " And Apply And  FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(LotAlias,'') = '" + sAlias + "' And IsNull(FKLocationID,0) = 0";
            // Invoice lines with this alias at the line's location, summed in tiers 5 and 11
            // whatever their lot ID.
            sInvLineAlias = "FKProdID = " + (long)drDetail["FKProdID"] + " And LotAlias='" + sAlias + "' And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"] + " And ModeForm <> 2 And IsNull(CauseOfVirtual,0)=0";
            // Invoice lines with this alias at any location, for tiers 6 and 12.
            sInvLineAlias2 = "FKProdID = " + (long)drDetail["FKProdID"] + " And LotAlias='" + sAlias + "' And ModeForm <> 2 And IsNull(CauseOfVirtual,0)=0";
            // Threshold filter for tiers 5 and 11. It holds the same conditions as
            // sLotAliasInLocSch, so the threshold search sees exactly the rows that passed the
            // tier test.
            sLotAlias = " And Apply And  FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(LotAlias,'') = '" + sAlias + "' And IsNull(FKLocationID,0) = " + (long)drDetail["FKLocationID"];
            // Threshold filter for tiers 6 and 12, with the same conditions as sLotSchAlias.
            sLotAliasSch2 = " And Apply And  FKProdID = " + (long)drDetail["FKProdID"] + " And IsNull(LotAlias,'') = '" + sAlias + "' And IsNull(FKLocationID,0) = 0";
        }


        // The outputs are cleared before the cascade. A call where no tier matches therefore
        // returns false, zero totals and null row arrays rather than the caller's earlier values.
        PromotionOnLot = false;
        totalOrderQty = 0;
        totalOrderQtyUnit2 = 0;
        totalFreeQty = 0;
        totalFreeQtyUnit2 = 0;
        // drPromotions stays null, not empty, when nothing matches; the later second-pass check
        // tests for both null and empty.
        drPromotions = null;
        drDetailPromo = null;

        // Tier cascade: the first tier with at least one promotion row wins and the rest are not
        // tried, so the order sets precedence. Tiers 1 to 6 require this party and try lot,
        // barcode and alias forms before plain product. This first tier is this lot at this
        // location for this party.
        if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotInLoc).Length > 0)             // *** 1 Lot In Loc
        {
            // Only invoice lines of this lot at this location feed the totals. The lot tiers do
            // not add sLotFilter.
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine);
            // Quantities are summed over every matching invoice line, not just drDetail, so
            // several lines of the same lot can reach a threshold together.
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine);

            // Threshold pick: the largest PromotionApplyQty the totals reach. Unit '1' rows are
            // compared with totalOrderQty and unit '2' rows with totalOrderQtyUnit2. With unit '1'
            // rows at 10, 20 and 50 and a total of 35, PromoQty is 20.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sFilter + sLotInLocSch + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            // Among rows at that threshold the largest PromotionAmt is taken, so two rows at 20
            // with amounts 5 and 8 give 8.
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sLotInLocSch + " And PromotionApplyQty = " + PromoQty);
            // All rows at the chosen threshold are returned, not only the one with the largest
            // amount.
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotInLocSch + " And PromotionApplyQty = " + PromoQty);
            // PromotionOnLot is set only by the lot tiers 1, 2, 7 and 8, never by barcode, alias
            // or product tiers.
            PromotionOnLot = true;
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLot).Length > 0)             // *** 2 Lot
        {
            // Lot-only totals count the lot across all locations.
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine1);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine1);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine1);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine1);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine1);

            // The threshold uses sLotSch, which carries the raw lot ID where the tier test had the
            // -1 substitute.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sFilter + sLotSch + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sLotSch + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotSch + " And PromotionApplyQty = " + PromoQty);
            PromotionOnLot = true;
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdBarcodeInLoc).Length > 0)             // *** 3 Barcode In Loc
        {

            // From this tier on the totals add sLotFilter, which leaves out lines whose PromoDtl
            // is marked for another lot.
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine3 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine3 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine3 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine3 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine3 + sLotFilter);

            // Same threshold rule as tier 1, applied to barcode-at-location rows.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sFilter + sProdBarcodeInLocSch + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sProdBarcodeInLocSch + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdBarcodeInLocSch + " And PromotionApplyQty = " + PromoQty);
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdBarcode).Length > 0)             // *** 4 Barcode 
        {
            // Totals cover every remaining line with this barcode, across locations.
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine4 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine4 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine4 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine4 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine4 + sLotFilter);

            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sFilter + sProdBarcodeSch + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sProdBarcodeSch + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdBarcodeSch + " And PromotionApplyQty = " + PromoQty);
        }
        else if (sLotAliasInLocSch != "" && dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotAliasInLocSch).Length > 0)             // *** 5  LotAlias In Loc
        {
            // Alias totals span all lines carrying the alias, whatever their lot ID, narrowed only
            // by sLotFilter.
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLineAlias + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLineAlias + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLineAlias + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLineAlias + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLineAlias + sLotFilter);

            // sLotAlias has the same conditions as the tier test, so the threshold search sees the
            // same rows.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sFilter + sLotAlias + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sLotAlias + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotAlias + " And PromotionApplyQty = " + PromoQty);
        }
        else if (sLotSchAlias != "" && dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotSchAlias).Length > 0)      // *** 6 LotAlias 
        {
            // Totals cover every remaining line with the alias at any location.
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLineAlias2 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLineAlias2 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLineAlias2 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLineAlias2 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLineAlias2 + sLotFilter);

            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sFilter + sLotAliasSch2 + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sLotAliasSch2 + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotAliasSch2 + " And PromotionApplyQty = " + PromoQty);
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sLotInLoc).Length > 0)       // *** 7 Lot In Loc
        {
            // Totals are those of tier 1; only the promotion side drops the party condition.
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine);

            // The threshold search likewise drops sFilter, so thresholds may come from rows of
            // several parties.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sLotInLocSch + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sLotInLocSch + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sLotInLocSch + " And PromotionApplyQty = " + PromoQty);
            PromotionOnLot = true;
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sLot).Length > 0)          // *** 8 Lot
        {
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine1);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine1);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine1);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine1);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine1);

            // The threshold over lot rows of any party, using the raw lot ID.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sLotSch + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sLotSch + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sLotSch + " And PromotionApplyQty = " + PromoQty);
            PromotionOnLot = true;
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sProdBarcodeInLoc).Length > 0)   // *** 9 Barcode In Loc
        {
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine3 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine3 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine3 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine3 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine3 + sLotFilter);

            // The barcode-at-location threshold without the party condition.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sProdBarcodeInLocSch + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sProdBarcodeInLocSch + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sProdBarcodeInLocSch + " And PromotionApplyQty = " + PromoQty);
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sProdBarcode).Length > 0)   // *** 10 Barcode
        {
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine4 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine4 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine4 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine4 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine4 + sLotFilter);

            // The largest barcode threshold reached, across all parties.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sProdBarcodeSch + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sProdBarcodeSch + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sProdBarcodeSch + " And PromotionApplyQty = " + PromoQty);
        }
        else if (sLotAliasInLocSch != "" && dtNewPromotions.GetSelectedRows(PromoType + sLotAliasInLocSch).Length > 0)         // *** 11 LotAlias In Loc   
        {
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLineAlias + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLineAlias + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLineAlias + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLineAlias + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLineAlias + sLotFilter);

            // The alias threshold search at the line's location with no party condition.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sLotAlias + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sLotAlias + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sLotAlias + " And PromotionApplyQty = " + PromoQty);
        }
        else if (sLotSchAlias != "" && dtNewPromotions.GetSelectedRows(PromoType + sLotSchAlias).Length > 0)          // *** 12 LotAlias 
        {
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLineAlias2 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLineAlias2 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLineAlias2 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLineAlias2 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLineAlias2 + sLotFilter);

            // The alias threshold over rows with no location, for any party.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sLotAliasSch2 + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sLotAliasSch2 + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sLotAliasSch2 + " And PromotionApplyQty = " + PromoQty);
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdWithLoc).Length > 0)        // *** 13 Prod In Loc
        {
            // Product-at-location totals include every lot of the product at this location, less
            // lines marked for another lot.
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine2 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine2 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine2 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine2 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine2 + sLotFilter);

            // The threshold over product rows bound to this location and party.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sFilter + sProdWithLoc + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sProdWithLoc + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdWithLoc + " And PromotionApplyQty = " + PromoQty);
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProd).Length > 0)             // *** 14 Prod
        {
            // Totals cover every remaining line of the product at any location.
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine5 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine5 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine5 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine5 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine5 + sLotFilter);

            // The threshold over location-free product rows of this party.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sFilter + sProd + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sProd + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProd + " And PromotionApplyQty = " + PromoQty);
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sProdWithLoc).Length > 0)        // *** 15 Prod In Loc
        {
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine2 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine2 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine2 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine2 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine2 + sLotFilter);

            // The same search as tier 13 without sFilter.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sProdWithLoc + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sProdWithLoc + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sProdWithLoc + " And PromotionApplyQty = " + PromoQty);
        }
        else if (dtNewPromotions.GetSelectedRows(PromoType + sProd).Length > 0)             // *** 16 Prod 
        {
            drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine5 + sLotFilter);
            totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine5 + sLotFilter);
            totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine5 + sLotFilter);
            totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine5 + sLotFilter);
            totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine5 + sLotFilter);

            // The threshold over plain product rows of any party; the same rule as every tier
            // above.
            PromoQty = dtNewPromotions.ComputeMax("PromotionApplyQty", PromoType + sProd + " And ((PromotionApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (PromotionApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
            PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sProd + " And PromotionApplyQty = " + PromoQty);
            drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sProd + " And PromotionApplyQty = " + PromoQty);
        }
        // Second pass, run only when the transaction's AllowPartScheme is set, PromoType contains
        // the literal 'FQ' with its quotes, and the first pass returned no rows. It reads
        // dsInvoice.Transaction[0], so the transaction table needs a row. The tier tests match the
        // first pass, so the same tier is chosen and the totals come out the same.
        if (dsInvoice.Transaction[0].AllowPartScheme && PromoType.Contains("'FQ'") && (drPromotions == null || drPromotions.Count() == 0))              // *** Sales Order Qty Based 
        {
            // From here each threshold uses MinApplyQty instead of PromotionApplyQty and skips
            // rows whose MinApplyQty is 0 or below.
            if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotInLoc).Length > 0)             // *** 1 Lot In Loc
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine);

                // Picks the largest positive MinApplyQty the totals reach. A unit '1' row with
                // PromotionApplyQty 50 and MinApplyQty 30 misses the first pass at a total of 35,
                // but here gives PromoQty 30.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sFilter + sLotInLocSch + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                // PromotionAmt and the rows are keyed on MinApplyQty = PromoQty. After this pass
                // PromoQty holds a minimum quantity, not an apply quantity.
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sLotInLocSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotInLocSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                // The lot tiers still set PromotionOnLot in this pass.
                PromotionOnLot = true;
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLot).Length > 0)             // *** 2 Lot
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine1);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine1);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine1);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine1);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine1);

                // The lot minimum search for this party at any location.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sFilter + sLotSch + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sLotSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                PromotionOnLot = true;
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdBarcodeInLoc).Length > 0)             // *** 3 Barcode In Loc
            {

                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine3 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine3 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine3 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine3 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine3 + sLotFilter);

                // The largest positive minimum reached for barcode-at-location rows of this party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sFilter + sProdBarcodeInLocSch + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sProdBarcodeInLocSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdBarcodeInLocSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdBarcode).Length > 0)             // *** 4 Barcode 
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine4 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine4 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine4 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine4 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine4 + sLotFilter);

                // The minimum search for barcode rows with no location, for this party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sFilter + sProdBarcodeSch + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sProdBarcodeSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdBarcodeSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (sLotAliasInLocSch != "" && dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotAliasInLocSch).Length > 0)             // *** 5  LotAlias In Loc
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLineAlias + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLineAlias + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLineAlias + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLineAlias + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLineAlias + sLotFilter);

                // The alias minimum search at the line's location, for this party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sFilter + sLotAlias + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sLotAlias + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotAlias + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (sLotSchAlias != "" && dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotSchAlias).Length > 0)          // *** 6 LotAlias 
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLineAlias2 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLineAlias2 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLineAlias2 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLineAlias2 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLineAlias2 + sLotFilter);

                // The alias minimum search for rows with no location, for this party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sFilter + sLotAliasSch2 + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sLotAliasSch2 + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sLotAliasSch2 + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sLotInLoc).Length > 0)       // *** 7 Lot In Loc
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine);

                // The lot-at-location minimum search over rows of any party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sLotInLocSch + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sLotInLocSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sLotInLocSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                PromotionOnLot = true;
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sLot).Length > 0)          // *** 8 Lot
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine1);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine1);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine1);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine1);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine1);

                // The lot minimum search over rows of any party at any location.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sLotSch + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sLotSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sLotSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                PromotionOnLot = true;
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sProdBarcodeInLoc).Length > 0)   // *** 9 Barcode In Loc
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine3 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine3 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine3 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine3 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine3 + sLotFilter);

                // The barcode-at-location minimum over rows of any party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sProdBarcodeInLocSch + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sProdBarcodeInLocSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sProdBarcodeInLocSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sProdBarcode).Length > 0)   // *** 10 Barcode
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine4 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine4 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine4 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine4 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine4 + sLotFilter);

                // The barcode minimum over location-free rows of any party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sProdBarcodeSch + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sProdBarcodeSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sProdBarcodeSch + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (sLotAliasInLocSch != "" && dtNewPromotions.GetSelectedRows(PromoType + sLotAliasInLocSch).Length > 0)         // *** 11 LotAlias In Loc   
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLineAlias + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLineAlias + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLineAlias + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLineAlias + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLineAlias + sLotFilter);

                // The alias-at-location minimum over rows of any party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sLotAlias + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sLotAlias + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sLotAlias + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (sLotSchAlias != "" && dtNewPromotions.GetSelectedRows(PromoType + sLotSchAlias).Length > 0)          // *** 12 LotAlias 
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLineAlias2 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLineAlias2 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLineAlias2 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLineAlias2 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLineAlias2 + sLotFilter);

                // The alias minimum over location-free rows of any party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sLotAliasSch2 + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sLotAliasSch2 + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sLotAliasSch2 + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdWithLoc).Length > 0)        // *** 13 Prod In Loc
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine2 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine2 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine2 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine2 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine2 + sLotFilter);

                // The product-at-location minimum for this party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sFilter + sProdWithLoc + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sProdWithLoc + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProdWithLoc + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProd).Length > 0)             // *** 14 Prod
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine5 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine5 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine5 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine5 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine5 + sLotFilter);

                // The plain product minimum for this party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sFilter + sProd + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sFilter + sProd + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sFilter + sProd + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sProdWithLoc).Length > 0)        // *** 15 Prod In Loc
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine2 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine2 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine2 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine2 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine2 + sLotFilter);

                // The product-at-location minimum over rows of any party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sProdWithLoc + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sProdWithLoc + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sProdWithLoc + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            else if (dtNewPromotions.GetSelectedRows(PromoType + sProd).Length > 0)             // *** 16 Prod 
            {
                drDetailPromo = dsInvoice.Detail.GetSelectedRows(sInvLine5 + sLotFilter);
                totalOrderQty = dsInvoice.Detail.ComputeSum("TotQty", sInvLine5 + sLotFilter);
                totalOrderQtyUnit2 = dsInvoice.Detail.ComputeSum("TotQtyUnit2", sInvLine5 + sLotFilter);
                totalFreeQty = dsInvoice.Detail.ComputeSum("TotFreeQty", sInvLine5 + sLotFilter);
                totalFreeQtyUnit2 = dsInvoice.Detail.ComputeSum("TotFreeQtyUnit2", sInvLine5 + sLotFilter);

                // The last fallback, the plain product minimum over rows of any party.
                PromoQty = dtNewPromotions.ComputeMax("MinApplyQty", PromoType + sProd + " And MinApplyQty > 0 And ((MinApplyQty <= " + totalOrderQty + " And PromotionApplyUnit='1') Or (MinApplyQty <= " + totalOrderQtyUnit2 + " And PromotionApplyUnit='2'))");
                PromotionAmt = dtNewPromotions.ComputeMax("PromotionAmt", PromoType + sProd + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
                drPromotions = dtNewPromotions.GetSelectedRows(PromoType + sProd + " And MinApplyQty > 0 And MinApplyQty = " + PromoQty);
            }
            // AppliedOnMinQty is set only when the minimum pass found rows. It is never cleared
            // here, so on every other path it keeps the value the caller passed, and callers read
            // it to know which column PromoQty came from.
            if (drPromotions != null && drPromotions.Count() > 0)
            {
                AppliedOnMinQty = true;
            }
        }
    }

    #endregion

}
