/*
 * Splits invoice detail rows across the lots of their sold unique-ID items, and finds, totals and
 * applies promotions on the invoice held in dsInvoice. blSetUniqueIdLots walks the sold unique
 * items of one detail row lot by lot; SetUniqueIDRow reuses the row for the first lot and adds a
 * copied row for each further lot. For promotions, blSetPromotions runs blGetPromotions,
 * blSetApplyPromotions and blCalcPromotions in that order. Each step relies on the one before:
 * fetched rows in dsInvoice.Promotions, then the TotalQty and TotalAmt columns filled per
 * promotion, then the rows handed to SetPromotion. dsProduct acts as a cache of the last loaded
 * product and its batches.
 */
using System;
using System.Collections.Generic;
using BrironexDataControls.DataSets;
using BL.Inventory;
using SystemClass;
using System.Data;
using GeneralClass;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region UniqueID Logic
        /// <summary>
        /// Runs only for a row whose ModeForm is not 2, whose FKLinkedProdID is not -1, that has
        /// unique IDs applied, and that has no challan. Qty and FreeQty are passed by ref to
        /// SetUniqueIDRow, so each lot group uses up what the groups before it left over.
        /// </summary>
        public void blSetUniqueIdLots(drDetail dr, dtProdUnique dtProdUnique)
        {
            if (BrironexConvert.ToInt16(dr.ModeForm) != 2 && dr.FKLinkedProdID != -1 && BrironexConvert.ToBoolean(dr.IsUniqueIDApplied) && dr.FKChallanID == 0)
            {
                Int32 x;
                decimal Qty = BrironexConvert.ToDecimal(dr.Qty);
                decimal FreeQty = BrironexConvert.ToDecimal(dr.FreeQty);
                decimal LotDisc = BrironexConvert.ToDecimal(dr.LotDisc);
                decimal TotalAftDisc = BrironexConvert.ToDecimal(dr.TotalAftDisc);
                decimal GrossAmt = BrironexConvert.ToDecimal(dr.GrossAmt);
                // UniqueID is cleared here so that SetUniqueID can fill it again for each
                // resulting row.
                dr.UniqueID = "";
                // Sold items on the row's own lot come first, so that the first group (x = 0)
                // keeps the original detail row.
                drProdUnique[] drProdUnique = dtProdUnique.GetSelectedRows("Sold = True And OutTrnSrNo = " + dr.SrNo + " And FKLotID=" + dr.FKLotID);
                x = 0;
                // The loop has no increment: SetUniqueIDRow moves i forward by the size of the lot
                // group it handled. x counts the groups handled so far.
                for (int i = 0; i < drProdUnique.Length; )
                {
                    SetUniqueIDRow(dr, dtProdUnique, ref Qty, ref FreeQty, GrossAmt, LotDisc, drProdUnique, ref i, x);
                    x = x + 1;
                }
                // Sold items from other lots are sorted by FKLotID, so each lot forms one
                // contiguous block that SetUniqueIDRow takes in one call.
                drProdUnique = dtProdUnique.GetSelectedRows("Sold = True And OutTrnSrNo = " + dr.SrNo + " And FKLotID<>" + dr.FKLotID, "FKLotID");
                for (int i = 0; i < drProdUnique.Length; )
                {
                    SetUniqueIDRow(dr, dtProdUnique, ref Qty, ref FreeQty, GrossAmt, LotDisc, drProdUnique, ref i, x);
                    x = x + 1;
                }

                // Unsold unique items on this row and lot get ModeForm 2, the same value the
                // filters in this file use to leave rows out.
                drProdUnique = dtProdUnique.GetSelectedRows("Sold = False And OutTrnSrNo = " + dr.SrNo + " And FKLotID=" + dr.FKLotID);
                foreach (drProdUnique dr1 in drProdUnique)
                {
                    dr1.ModeForm = 2;
                }
            }
        }

        /// <summary>
        /// Handles one lot group starting at drUnique[i]. When k is 0 it writes to dr itself;
        /// otherwise it adds a copy of dr. It then sets that row's lot and quantities, fills in lot
        /// and price details, and shares out the original lot discount.
        /// </summary>
        private void SetUniqueIDRow(drDetail dr, dtProdUnique dtProdUnique, ref decimal Qty, ref decimal FreeQty, decimal GrossAmt, decimal LotDisc, drProdUnique[] drUnique, ref int i, Int32 k)
        {
            long PKSrNo;
            // Count is the number of sold items of this lot on the original detail row. Because
            // the sort keeps lots together, it is also the length of the block starting at i.
            int Count = dtProdUnique.GetSelectedRows("Sold = True And OutTrnSrNo = " + dr.SrNo + " And FKLotID = " + drUnique[i].FKLotID).Length;
            drDetail drDetail;
            // Only the first group reuses the original row. Every later group gets a new row,
            // which is added to the table before the copy is made.
            if (k == 0)
            {
                drDetail = dr;
            }
            else
            {
                drDetail = dr.dtDetail.GetNewRow();
                dr.dtDetail.AddRow(drDetail);
                PKSrNo = drDetail.SrNo;
                // CopyItemArray overwrites every column, including SrNo, so the new row's own SrNo
                // is saved first and put back afterwards. ModeForm 0 and the reset p-fields
                // separate the new row from the row it was copied from.
                General.CopyItemArray(dr, drDetail);
                drDetail.SrNo = PKSrNo;
                drDetail.ModeForm = 0;
                drDetail.pFKLotID = 0;
                drDetail.pQty = 0;
                drDetail.pFreeQty = 0;
                drDetail.pQtyUnit = '1';
                drDetail.pFreeQtyUnit = '1';
                drDetail.pProdConv1 = 1;
            }
            drDetail.FKLotID = drUnique[i].FKLotID;
            // Paid quantity is used up before free quantity. Example: Qty 5, FreeQty 2, lot groups
            // of 4 and 3. The first group gets Qty 4 and leaves Qty 1. The second gets Qty 1 and
            // FreeQty 2, leaving both at 0. A group larger than what remains keeps the quantities
            // already on the row.
            if (Count <= Qty + FreeQty)
            {
                if (Count <= Qty)
                {
                    drDetail.Qty = Count;
                    drDetail.FreeQty = 0;
                    Qty = Qty - Count;
                }
                else
                {
                    drDetail.Qty = Qty;
                    drDetail.FreeQty = Count - Qty;
                    FreeQty = FreeQty - (Count - Qty);
                    Qty = 0;
                }

            }
            // The unique items of a split-off group are moved to the new row's SrNo, so later
            // lookups by OutTrnSrNo find them under that row.
            if (k != 0)
            {
                for (int j = i; j < i + Count; j++)
                {
                    drUnique[j].OutTrnSrNo = drDetail.SrNo;
                }
            }

            SetUniqueID(drDetail, dtProdUnique);
            // The product is reloaded only when dsProduct has no product or batch rows, or holds a
            // different product than this row's FKProdID.
            if (!(dsProduct.Product.Count != 0 && dsProduct.Batch.Count != 0) || dsProduct.Product[0].PKID != drDetail.FKProdID)
            {
                objblProduct.blGetProductByBarcode(dsProduct, "", BrironexConvert.ToInt64(drDetail.FKLocationID), BrironexConvert.ToInt64(drDetail.FKProdID), 0, false, dsInvoice.Transaction[0].EntryDate, "", dsInvoice.Transaction[0].ProdCatgFilter, dsInvoice.Transaction[0].FKLocationID, false, TranAlias, false, 0, false, true);
            }
            // Lot details are applied only when the batch for the row's FKLotID is among the
            // loaded batches.
            drBatch[] Batch = dsProduct.Batch.GetSelectedRows("PKLotID = " + drDetail.FKLotID);
            if (Batch.Length != 0)
            {
                blSetLotInfo(drDetail, Batch[0], true, "FKLotID", false, true);
            }
            // AcceptChanges commits every pending change in dsInvoice and sets all row states to
            // Unchanged, including the row just added.
            dsInvoice.AcceptChanges();
            blCalculateExpression(drDetail, TranType);
            // The original lot discount is shared out by gross amount. Example: original GrossAmt
            // 1000, LotDisc 50, this row's GrossAmt 400 gives a LotDisc of 20, rounded by
            // AmountRoundOfFactor. A GrossAmt of zero or less leaves LotDisc as copied.
            if (GrossAmt > 0)
            {
                drDetail.LotDisc = BrironexConvert.Round((drDetail.GrossAmt / GrossAmt) * LotDisc, objSystemDef.AmountRoundOfFactor);

            }
            // This moves the caller's loop index past the whole lot group.
            i = i + Count;
        }
        #endregion

        #region Promotions
        /// <summary>
        /// Get All Apllicable Promotions as per Invoice Properties
        /// </summary>
        /// 
        public void blGetPromotions()
        {
            // The list starts with "0", so it is never empty even when no promotions are loaded
            // yet. The IDs already in dsInvoice.Promotions are added to it.
            string PromotionIDs = "0";
            string ProdIDs = "";
            string MktGroupIDs = "";
            string CatgIDs = "";
            string Product = "";
            // Brand starts with an empty quoted literal. After the leading comma is removed, the
            // list always holds '' even when no row has a brand.
            string Brand = ",''";
            // The first character of TranAlias is sent as salePur.
            string PromotionApplyON = TranAlias.Substring(0, 1);
            dtPromotions dtPromotions = new dtPromotions();

            foreach (drPromotions dr in dsInvoice.Promotions.Rows)
            {
                PromotionIDs = PromotionIDs + "," + dr.PKID;
            }

            // Only rows with a product that do not have ModeForm 2 are used. Duplicate IDs are not
            // removed when several rows share a product.
            foreach (drDetail dr1 in dsInvoice.Detail.Rows)
            {
                if (BrironexConvert.ToInt16(dr1.ModeForm) != 2 && dr1.FKProdID > 0)
                {
                    ProdIDs = ProdIDs + "," + dr1.FKProdID;
                    MktGroupIDs = MktGroupIDs + "," + dr1.FKMktGroupID;
                    CatgIDs = CatgIDs + "," + dr1.FKProdCatgID;
                    if (dr1.ProdProduct.ToString().Trim().Length > 0)
                    {
                        // Single quotes are doubled inside each quoted name, so a name like O'Neil
                        // becomes 'O''Neil' in the list.
                        Product = Product + ",'" + dr1.ProdProduct.ToString().Replace("'", "''") + "'";
                    }
                    if (dr1.Brand.ToString().Trim().Length > 0)
                    {
                        Brand = Brand + ",'" + dr1.Brand.ToString().Replace("'", "''") + "'";
                    }

                }
            }
            // Each list was built with a leading comma, which is removed here. Example: ",12,15"
            // becomes "12,15".
            if (ProdIDs != string.Empty) ProdIDs = ProdIDs.Substring(1);
            if (MktGroupIDs != string.Empty) MktGroupIDs = MktGroupIDs.Substring(1);
            if (CatgIDs != string.Empty) CatgIDs = CatgIDs.Substring(1);
            if (Product != string.Empty) Product = Product.Substring(1);
            if (Brand != string.Empty) Brand = Brand.Substring(1);
            // The stored procedure is called only when at least one line has a product. Otherwise
            // Promotions is left as it is.
            if (ProdIDs.Trim().Length > 0)
            {
                string[] ParaName = { "productIds", "LocationID", "partyId", "mktIds", "salePur", "InvDate", "PromotionID", "InvTime", "catgIds" ,"Brands","Products","FKReferByID"};
                // InvTime is built as zero-padded HH:mm from the entry date, so 9:05 becomes
                // "09:05".
                object[] ParaValue = { ProdIDs, dsInvoice.Transaction[0].FKLocationID, dsInvoice.Transaction[0].FKPartyID.ToString(), MktGroupIDs, PromotionApplyON, dsInvoice.Transaction[0].EntryDate, PromotionIDs, dsInvoice.Transaction[0].EntryDate.TimeOfDay.Hours.ToString().PadLeft(2, '0') + ":" + dsInvoice.Transaction[0].EntryDate.TimeOfDay.Minutes.ToString().PadLeft(2, '0'), CatgIDs,Brand,Product, dsInvoice.Transaction[0].FKReferByID1 };
                GlobalConnection.GetDataTable(dtPromotions, "uspGetDistPromotions", ParaName, ParaValue, ConnectionString);
                // Fetched rows are merged into the promotions already loaded instead of replacing
                // them.
                dsInvoice.Promotions.Merge(dtPromotions);
            }

        }
        /// <summary>
        /// Get All Apllicable Promotions as per Product which added in grid
        /// </summary>
        /// 
        public dtPromotions blGetProductPromotions(drDetail drDetail)
        {
            // LotAlias is read only when the detail table has that column. Barcode is read without
            // this check, so that column must exist.
            string LotAlias = "";
            if (drDetail.Table.Columns.Contains("LotAlias"))
            {
                LotAlias = BrironexConvert.ToString(drDetail["LotAlias"]);
            }
            // Looks up promotions for one grid row using the invoice header's location, party,
            // date and refer-by values plus the row's product, barcode and lot.
            return GetProductPromotion(drDetail.FKProdID, dsInvoice.Transaction[0].FKLocationID, dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].EntryDate, BrironexConvert.ToString(drDetail["Barcode"]), LotAlias, dsInvoice.Transaction[0].FKReferByID1, BrironexConvert.ToInt64(drDetail.FKLotID));

        }

        /// <summary>
        /// Returns an empty promotions table without calling the database when FKProdID is zero or
        /// negative.
        /// </summary>
        private dtPromotions GetProductPromotion(long FKProdID, long FKLocationID, long FKPartyID, DateTime EntryDate, string barcode, string LotAlias, long FKReferByID, long FKLotID)
        {
            dtPromotions dtPromotions = new dtPromotions();
            string PromotionApplyON = TranAlias.Substring(0, 1);
            if (FKProdID > 0)
            {
                string[] ParaName = { "ProdID", "LocationID", "partyId", "salePur", "InvDate", "InvTime", "LotAlias", "Barcode", "FKReferByID", "FKLotID" };
                object[] ParaValue = { FKProdID, FKLocationID, FKPartyID, PromotionApplyON, EntryDate, EntryDate.TimeOfDay.Hours.ToString().PadLeft(2, '0') + ":" + EntryDate.TimeOfDay.Minutes.ToString().PadLeft(2, '0'), LotAlias, barcode, FKReferByID, FKLotID };
                GlobalConnection.GetDataTable(dtPromotions, "uspGetProdDistPromotions", ParaName, ParaValue, ConnectionString);
            }
            return dtPromotions;
        }
        /// <summary>
        /// Builds a short "apply+free" text for the smallest free-quantity slab of a product. It
        /// returns an empty string when the product has no matching promotion.
        /// </summary>
        public string blGetFreeQtyProductPromotions(long FKProdID, long FKLocationID, long FKPartyID, DateTime EntryDate, long FKReferByID)
        {
            string PromoStr = "";
            dtPromotions dtPromotions = GetProductPromotion(FKProdID, FKLocationID, FKPartyID, EntryDate, "", "", FKReferByID, 0);

            // Compute returns DBNull when no row matches, and that case becomes an empty list.
            object MinApplyQty = dtPromotions.Compute("Min(PromotionApplyQty)", "Promotion='FQ' And PromotionApplyOn = 'PN'");
            // Only rows at the lowest PromotionApplyQty are kept.
            List<DataRow> dr = new List<DataRow>(MinApplyQty == DBNull.Value ? new DataRow[0] : dtPromotions.GetSelectedRows("Promotion='FQ' And PromotionApplyOn = 'PN' And PromotionApplyQty = " + MinApplyQty));
            if (dr.Count > 0)
            {
                // When several promotions share the lowest apply quantity, the one with the
                // largest PromotionQty is chosen. Example: rows (10,1), (10,2) and (20,5) give
                // "10+2".
                if (dr.Count > 1)
                {
                    DataTable dataTable = dr.CopyToDataTable();
                    DataRow[] s = dataTable.Select("PromotionQty=Max(PromotionQty)");
                    PromoStr = BrironexConvert.RoundQty(s[0]["PromotionApplyQty"], objSystemDef.NumberFormat) + "+" + BrironexConvert.RoundQty(s[0]["PromotionQty"], objSystemDef.NumberFormat);
                }
                else
                {
                    PromoStr = BrironexConvert.RoundQty(dr[0]["PromotionApplyQty"], objSystemDef.NumberFormat) + "+" + BrironexConvert.RoundQty(dr[0]["PromotionQty"], objSystemDef.NumberFormat);
                }
            }
            return PromoStr;
        }

        /// <summary>
        /// Public method to call blGetPromotions, blSetApplyPromotions and blCalcPromotions
        /// </summary>
        public void blSetPromotions()
        {
            // Promotions run only when both the invoice and the system settings allow them. The
            // three calls must run in this order.
            if (dsInvoice.Transaction[0].ApplyPromotion)
            {
                if (objSystemDef.ApplyPromotion)
                {
                    blGetPromotions();
                    blSetApplyPromotions();
                    blCalcPromotions();
                }
            }
        }

        /// <summary>
        /// Set Rows which satisfies the Apply Criteria
        /// </summary>
        public void blSetApplyPromotions()
        {
            // Rows with a CauseOfVirtual value are skipped here and in every total below.
            drDetail[] drDetails = dsInvoice.Detail.GetSelectedRows("IsNull(CauseOfVirtual,0)=0");
            foreach (drDetail dr in drDetails)
            {
                // Every real row goes through each of the five Revert helpers for all seven scope
                // codes, so earlier promotion effects are removed before new totals are taken. The
                // row is then recalculated.
                RevertPRLR(dr, "IV");
                RevertPRLR(dr, "IT");
                RevertPRLR(dr, "PM");
                RevertPRLR(dr, "BR");
                RevertPRLR(dr, "MG");
                RevertPRLR(dr, "PC");
                RevertPRLR(dr, "PP");
                RevertPRLP(dr, "IV");
                RevertPRLP(dr, "IT");
                RevertPRLP(dr, "PM");
                RevertPRLP(dr, "BR");
                RevertPRLP(dr, "MG");
                RevertPRLP(dr, "PC");
                RevertPRLP(dr, "PP");

                RevertPRTD(dr, "IV");
                RevertPRTD(dr, "IT");
                RevertPRTD(dr, "PM");
                RevertPRTD(dr, "BR");
                RevertPRTD(dr, "MG");
                RevertPRTD(dr, "PC");
                RevertPRTD(dr, "PP");

                RevertPRSR(dr, "IV");
                RevertPRSR(dr, "IT");
                RevertPRSR(dr, "PM");
                RevertPRSR(dr, "BR");
                RevertPRSR(dr, "MG");
                RevertPRSR(dr, "PC");
                RevertPRSR(dr, "PP");
                RevertPRSP(dr, "IV");
                RevertPRSP(dr, "IT");
                RevertPRSP(dr, "PM");
                RevertPRSP(dr, "BR");
                RevertPRSP(dr, "MG");
                RevertPRSP(dr, "PC");
                RevertPRSP(dr, "PP");
                blCalculateExpression(dr, TranType);
            }
            // The invoice totals are refreshed before the IV and IT cases read NetAmt and TaxAmt.
            blSetTotalForGrid();
            // Only TotalQty is checked. The two columns are expected to be added together, and
            // only once.
            if (!dsInvoice.Promotions.Columns.Contains("TotalQty"))
            {
                dsInvoice.Promotions.Columns.Add("TotalQty", System.Type.GetType("System.Decimal"));
                dsInvoice.Promotions.Columns.Add("TotalAmt", System.Type.GetType("System.Decimal"));
            }
            // For applied promotions, TotalQty and TotalAmt are set to the base that
            // blCalcPromotions compares against the thresholds. Promotions that are not applied
            // get zeros, so they can never qualify.
            foreach (DataRow drFree in dsInvoice.Promotions.Rows)
            {
                if (BrironexConvert.ToBoolean(drFree["Apply"]))
                {
                    switch ((string)drFree["PromotionApplyOn"])
                    {
                        case "IV":
                            {
                                // IV uses the net amount, rounded to a whole number when the
                                // invoice rounds off. Example: 1234.50 becomes 1235 with
                                // AwayFromZero.
                                decimal TotalAmt = dsInvoice.Transaction[0].NetAmt;
                                if (dsInvoice.Transaction[0].RoundOff)
                                {
                                    TotalAmt = Math.Round(TotalAmt, 0, MidpointRounding.AwayFromZero);
                                }
                                drFree["TotalAmt"] = TotalAmt;
                                if (BrironexConvert.ToDecimal(drFree["PromotionApplyQty"]) > 0)
                                {
                                    drFree["TotalQty"] = dsInvoice.Detail.ComputeSum("TotQty", "IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 ");

                                }
                                break;
                            }
                        case "IT":
                            {
                                // IT uses the net amount minus tax, with no rounding.
                                decimal TotalAmt = dsInvoice.Transaction[0].NetAmt - dsInvoice.Transaction[0].TaxAmt;
                                drFree["TotalAmt"] = TotalAmt;
                                if (BrironexConvert.ToDecimal(drFree["PromotionApplyQty"]) > 0)
                                {
                                    drFree["TotalQty"] = dsInvoice.Detail.ComputeSum("TotQty", "IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 ");

                                }
                                break;
                            }
                        case "PM":
                            {
                                // The scope codes PM, BR, MG, PC and PP map to the detail columns
                                // FKProdID, Brand, FKMktGroupID, FKProdCatgID and ProdProduct.
                                SetApplyAmtQty(drFree, "FKProdID");
                                break;
                            }
                        case "BR":
                            {
                                SetApplyAmtQty(drFree, "Brand");
                                break;
                            }

                        case "MG":
                            {
                                SetApplyAmtQty(drFree, "FKMktGroupID");
                                break;
                            }
                        case "PC":
                            {
                                SetApplyAmtQty(drFree, "FKProdCatgID");
                                break;
                            }
                        case "PP":
                            {
                                SetApplyAmtQty(drFree, "ProdProduct");
                                break;
                            }
                    }
                }
                else
                {
                    // Both values are set to zero, so the threshold checks in blCalcPromotions
                    // cannot pass for this promotion.
                    drFree["TotalQty"] = 0;
                    drFree["TotalAmt"] = 0;
                }
            }
        }
        /// <summary>
        /// Totals the real, non-ModeForm-2 detail rows whose ColumnName value appears in the
        /// promotion's Value list. That list is placed directly into an IN filter, so it must
        /// already be in the column's literal form, for example quoted text for Brand.
        /// </summary>
        private void SetApplyAmtQty(DataRow drFree, string ColumnName)
        {
            if (BrironexConvert.ToDecimal(drFree["PromotionApplyAmt"]) > 0)
            {
                // The amount total is taken only when the promotion has an amount threshold.
                drFree["TotalAmt"] = dsInvoice.Detail.ComputeSum("FinalAmt", "IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 And " + ColumnName + " in (" + drFree["Value"] + ")");
            }
            if (BrironexConvert.ToDecimal(drFree["PromotionApplyQty"]) > 0)
            {
                // PromotionApplyUnit '1' totals TotQty. Any other unit totals TotalQtyUnit2.
                if (BrironexConvert.ToChar(drFree["PromotionApplyUnit"]) == '1')
                {
                    drFree["TotalQty"] = dsInvoice.Detail.ComputeSum("TotQty", "IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 And " + ColumnName + " in (" + drFree["Value"] + ")");
                }
                else
                {
                    drFree["TotalQty"] = dsInvoice.Detail.ComputeSum("TotalQtyUnit2", "IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 And " + ColumnName + " in (" + drFree["Value"] + ")");
                }

            }
        }
        /// <summary>
        /// Set Rows which are linked with Transaction Promotions Rows
        /// </summary>
        public void blCalcPromotions()
        {
            // drDetails is declared outside the loop and replaced by each case of the switch.
            drDetail[] drDetails = null;
            // Points start again from zero, so only the promotions applied in this pass
            // contribute.
            dsInvoice.Transaction[0].Points = 0;
            foreach (DataRow dr in dsInvoice.Promotions.Rows)
            {
                // Scoped promotions are handled first. IV and IT are handled after the invoice has
                // been recalculated.
                if ((string)dr["PromotionApplyOn"] != "IV" && (string)dr["PromotionApplyOn"] != "IT")
                {
                    // A promotion qualifies when its amount threshold or its quantity threshold is
                    // set and reached. A threshold of zero is treated as not set.
                    if ((BrironexConvert.ToDecimal(dr["PromotionApplyAmt"]) > 0 && BrironexConvert.ToDecimal(dr["TotalAmt"]) >= BrironexConvert.ToDecimal(dr["PromotionApplyAmt"]))
                        || (BrironexConvert.ToDecimal(dr["PromotionApplyQty"]) > 0 && BrironexConvert.ToDecimal(dr["TotalQty"]) >= BrironexConvert.ToDecimal(dr["PromotionApplyQty"])))
                    {
                        switch ((string)dr["PromotionApplyOn"])
                        {
                            case "PM":
                                {
                                    drDetails = dsInvoice.Detail.GetSelectedRows("IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 And FKProdID in (" + dr["Value"] + ")");
                                    break;
                                }
                            case "BR":
                                {
                                    drDetails = dsInvoice.Detail.GetSelectedRows("IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 And Brand in (" + BrironexConvert.ToString(dr["Value"]) + ")");
                                    break;
                                }
                            case "MG":
                                {
                                    drDetails = dsInvoice.Detail.GetSelectedRows("IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 And FKMktGroupID in (" + dr["Value"] + ")");
                                    break;
                                }
                            case "PC":
                                {
                                    drDetails = dsInvoice.Detail.GetSelectedRows("IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 And FKProdCatgID in (" + dr["Value"] + ")");
                                    break;
                                }
                            case "PP":
                                {
                                    drDetails = dsInvoice.Detail.GetSelectedRows("IsNull(ModeForm,0)<>2 And IsNull(CauseOfVirtual,0)=0 And ProdProduct in (" + dr["Value"] + ")");
                                    break;
                                }
                        }
                        // SetPromotion gets the matching real rows and the scope code of the
                        // promotion.
                        SetPromotion(drDetails, dr, (string)dr["PromotionApplyOn"]);
                    }
                }
            }
            // The invoice is recalculated and totaled after the item-level promotions. The
            // bill-level checks below still use the TotalAmt and TotalQty stored by
            // blSetApplyPromotions.
            blCalculateExpression(dsInvoice, TranType);
            blSetTotalForGrid();
            // The array is reassigned inside the loop, but foreach goes on through the array it
            // started with.
            DataRow[] drFreeBill = dsInvoice.Promotions.GetSelectedRows("PromotionApplyOn='IV' Or PromotionApplyOn='IT'");
            foreach (DataRow dr in drFreeBill)
            {
                if (BrironexConvert.ToDecimal(dr["PromotionApplyAmt"]) > 0 && BrironexConvert.ToDecimal(dr["TotalAmt"]) >= BrironexConvert.ToDecimal(dr["PromotionApplyAmt"]))
                {
                    // Among bill-level slabs of the same Promotion type, the highest apply amount
                    // not above this row's total is chosen. Example: slabs 500 and 1000 with
                    // TotalAmt 1200 give 1000. The amount check takes priority over the quantity
                    // check.
                    decimal Amt = dsInvoice.Promotions.ComputeMax("PromotionApplyAmt", "(PromotionApplyOn='IV' Or PromotionApplyOn='IT') And Promotion='" + dr["Promotion"] + "' And PromotionApplyAmt <=" + dr["TotalAmt"]);
                    // If several rows share that slab amount, only the first one is applied.
                    drFreeBill = dsInvoice.Promotions.GetSelectedRows("(PromotionApplyOn='IV' Or PromotionApplyOn='IT') And Promotion='" + dr["Promotion"] + "' And PromotionApplyAmt=" + Amt);
                    if (drFreeBill.Length != 0)
                    {
                        // The bill-level promotion is given every row without a CauseOfVirtual
                        // value. ModeForm is not filtered here.
                        drDetails = dsInvoice.Detail.GetSelectedRows("IsNull(CauseOfVirtual,0)=0");
                        SetPromotion(drDetails, drFreeBill[0], (string)dr["PromotionApplyOn"]);
                    }
                }
                else if (BrironexConvert.ToDecimal(dr["PromotionApplyQty"]) > 0 && BrironexConvert.ToDecimal(dr["TotalQty"]) >= BrironexConvert.ToDecimal(dr["PromotionApplyQty"]))
                {
                    // When the amount threshold does not qualify, the quantity slab is chosen the
                    // same way: the highest PromotionApplyQty at or below TotalQty.
                    decimal Qty = dsInvoice.Promotions.ComputeMax("PromotionApplyQty", "(PromotionApplyOn='IV' Or PromotionApplyOn='IT') And Promotion='" + dr["Promotion"] + "' And PromotionApplyQty <=" + dr["TotalQty"]);
                    drFreeBill = dsInvoice.Promotions.GetSelectedRows("(PromotionApplyOn='IV' Or PromotionApplyOn='IT') And Promotion='" + dr["Promotion"] + "' And PromotionApplyQty=" + Qty);
                    if (drFreeBill.Length != 0)
                    {
                        drDetails = dsInvoice.Detail.GetSelectedRows("IsNull(CauseOfVirtual,0)=0");
                        SetPromotion(drDetails, drFreeBill[0], (string)dr["PromotionApplyOn"]);
                    }
                }
            }
            // A second recalculation brings the totals up to date after the bill-level promotions.
            blCalculateExpression(dsInvoice, TranType);
            blSetTotalForGrid();
        }
        #endregion
    }
}
