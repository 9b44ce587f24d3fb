/*
 * Merges the rows a user picks from orders, challans or accommodation lists into the invoice
 * dataset held in dsInvoice, and keeps the linked tables and totals in step. blSetOrderData,
 * blSetChallanData and blSetAccommodationData follow the same pattern: blSetData adds a selected
 * row that has no linked line, and a deselected row that has one marks that line ModeForm 2.
 * Challan lines also update the unique-ID stock table, and any linked receipt is attached through
 * blAssignAdvAdj. Each of these paths ends with blCalculateExpression and blSetTotalForGrid, which
 * reads TranType to choose between grid totals and add/less totals. The remaining methods call
 * stored procedures on ConnectionString for user rights, navigation and entry numbers, auto-link
 * unlinked lines to open orders, and refresh discounts and rates.
 */
using System;
using System.Data;
using System.Linq;
using BrironexDataControls.DataSets;
using BL.Inventory;
using SystemClass;
using GeneralClass;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region General Functions

        /// <summary>
        /// Returns true only when the user has a row from uspGetUserDtl, AllowSalCrLimit is set,
        /// AddCrLimit is above zero, and CreditAmt fits within CreditLimit raised by that
        /// percentage. In every other case it returns false.
        /// </summary>
        public bool blGetRightToSaleOverLimit(long FKUserID, decimal CreditLimit, int CreditDays, decimal CreditAmt)
        {
            DataSet dsUserRights = SystemClass.GlobalConnection.GetDataSet("uspGetUserDtl", "FKUserID", FKUserID, ConnectionString);

            // Only the first row returned by the procedure is read, and the extra-limit check is
            // skipped when no row comes back.
            if (dsUserRights.Tables[0].Rows.Count > 0 && GeneralClass.BrironexConvert.ToBoolean(dsUserRights.Tables[0].Rows[0]["AllowSalCrLimit"]))
            {
                decimal AdditionalCreditLimit = GeneralClass.BrironexConvert.ToDecimal(dsUserRights.Tables[0].Rows[0]["AddCrLimit"]);

                if (AdditionalCreditLimit > decimal.Zero)
                {
                    // AddCrLimit is read as a percentage and the variable is reused for the raised
                    // limit. With CreditLimit 10000 and AddCrLimit 20, the limit becomes 12000, so
                    // CreditAmt 11500 passes and 12500 fails.
                    AdditionalCreditLimit = CreditLimit + CreditLimit * (AdditionalCreditLimit / 100);

                    if (CreditAmt <= AdditionalCreditLimit)
                    {
                        // Only the success path logs the overlimit save, and the log includes the
                        // authorising user's name.
                        SystemClass.GlobalError.ErrorHandling("SaveSaleOverLmt", null, false, "Saving Sales As Overlimit With Authenticate User  " + dsUserRights.Tables[0].Rows[0]["UserName"], "SalesInvoice_OverLimit", true);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Asks uspGetIDForNavigation for the ID of a neighbouring entry, with IsNext choosing the
        /// direction. It passes this transaction's table name, unique column, current user, party
        /// and TranType so the procedure searches the right records, and converts the scalar result
        /// to Int64.
        /// </summary>
        public long blGetIDForNavigation(long FKSeriesID, long EntryNo, bool IsNext, long FKPartyID, string TranType)
        {
            string[] PropName = { "FKSeriesID", "EntryNo", "IsNext", "TableName", "ColumnName", "FKUserID", "FKPartyID","TranType" };
            object[] PropValue = { FKSeriesID, EntryNo, IsNext, TranTableName, UniqueColumn, objSystemDef.UserID, FKPartyID, TranType };
            return GeneralClass.BrironexConvert.ToInt64(SystemClass.GlobalConnection.GetScallerValue("uspGetIDForNavigation", PropName, PropValue, ConnectionString));
        }

        public void blGetShelfDetail(dsShelfDetail dsShelfDetail)
        {
            // Fills the caller's typed dataset in place, and the procedure is called without
            // parameters.
            SystemClass.GlobalConnection.GetDataSet(dsShelfDetail, "uspGetShelfDetail", null, null, ConnectionString);
        }

        public long blGetLastEntryNoofSeries(long FKSeriesID)
        {
            // Limits the search to the current period dates held in objSystemDef, so the last
            // entry number comes from the series within that range only.
            string[] PropName = { "FkSeriesID", "CurrFrDate", "CurrToDate" };
            object[] PropValue = { FKSeriesID, objSystemDef.CurrFRDate, objSystemDef.CurrTODate };
            return GeneralClass.BrironexConvert.ToInt64(SystemClass.GlobalConnection.GetScallerValue("uspGetLastEntryNoofSeries", PropName, PropValue, ConnectionString));
        }

        /// <summary>
        /// Adds or removes invoice lines for picked order rows and returns dsMessage, which holds
        /// any scheme hints raised on the way.
        /// </summary>
        public dsMessage blSetOrderData(DataTable dtOrder, bool UseOrderBatchColor)
        {
            dsMessage dsMessage = new dsMessage();

            // Rows that are selected and have a sales serial are taken in SalesSrNo order, so
            // lines are added in the order chosen. If none qualify, every row is taken in table
            // order, which lets deselected rows remove lines they linked earlier.
            DataRow[] drOrderList = dtOrder.Select("Status=1 And SalesSrNo>0", "SalesSrNo");

            if (drOrderList.Length == 0)
            {
                drOrderList = dtOrder.Select();
            }

            if (drOrderList.Length != 0)
            {
                foreach (drDetail drOrder in drOrderList)
                {
                    SetOrderRow(drOrder, UseOrderBatchColor);

                    // The scheme hint is checked only for selected rows, and only when
                    // ShowSchemeOnQty is on.
                    if (GeneralClass.BrironexConvert.ToBoolean(drOrder["Status"]) && objSystemDef.ShowSchemeOnQty)
                    {
                        dtPromotions dtPromotions = blGetProductPromotions(drOrder);
                        // Looks for a free-quantity promotion applied during sale with a nonzero
                        // threshold for this product. Only the first match is used.
                        DataRow[] drM = dtPromotions.Select("PromotionDuring='S' And Promotion='FQ' And PromotionApplyQty<>0 and FKProdID=" + drOrder["FKProdID"].ToString());

                        if (drM.Length != 0)
                        {
                            // If the ordered Qty is below the threshold, the message names the
                            // scheme. For example, PromotionApplyQty 10 and PromotionQty 1 with
                            // Qty 6 produce "Scheme : 10 + 1" against the product's display name.
                            // Qty is cast directly, so it must hold a decimal.
                            if ((decimal)drOrder["Qty"] < GeneralClass.BrironexConvert.ToDecimal(drM[0]["PromotionApplyQty"]))
                            {
                                blSetErrorMessage(dsMessage, "Scheme : " + GeneralClass.BrironexConvert.ToDecimal(drM[0]["PromotionApplyQty"]).ToString() + " + " + GeneralClass.BrironexConvert.ToDecimal(drM[0]["PromotionQty"]).ToString(), drOrder["NameToDisplay"].ToString());
                            }
                        }
                    }
                }

                // Once all order rows are merged, lines marked FKLinkedProdID -1 get their virtual
                // product rate set and their expression recalculated one by one.
                drDetail[] drd = dsInvoice.Detail.GetSelectedRows("FKLinkedProdID=-1");

                foreach (drDetail dr in drd)
                {
                    blSetVirtualProduct(dr, "Rate", false);
                    blCalculateExpression(dr, TranType);
                }
            }

            // Changes are accepted and totals refreshed even when no order row was processed.
            dsInvoice.Detail.AcceptChanges();
            blSetTotalForGrid();
            return dsMessage;
        }

        /// <summary>
        /// Links one order row to the invoice. An existing line is removed when the row is
        /// deselected and left alone when it stays selected. A selected row with no line is added,
        /// and its advance receipt is attached.
        /// </summary>
        private void SetOrderRow(drDetail drOrder, bool UseOrderBatchColor)
        {
            long FKRcptID, FKRcptSrID;

            long TrnNo = 0;
            // A line belongs to an order row by order ID, order series and order serial number,
            // and lines already marked ModeForm 2 are ignored.
            drDetail[] dr = dsInvoice.Detail.GetSelectedRows("FKOrderID = " + drOrder["ID"].ToString() + " And FKOrderSrID = " + ((long)drOrder["FKSeriesID"]).ToString() + " And OrderSrNo = " + drOrder["SrNo"].ToString() + " And ModeForm <> 2");

            if (dr.Length != 0)
            {
                if (!GeneralClass.BrironexConvert.ToBoolean(drOrder["Status"]))
                {
                    dr[0]["ModeForm"] = 2;
                }
            }
            else
            {
                if (GeneralClass.BrironexConvert.ToBoolean(drOrder["Status"]))
                {
                    // blSetData advances TrnNo through ref, and the flag UseOrderBatchColor is
                    // passed on to it.
                    blSetData(dsInvoice.Detail, drOrder, "FKOrderID", "FKOrderSrID", "OrderSrNo", ref TrnNo, 0, "", false, UseOrderBatchColor);
                    // The receipt columns are optional in the source table, so they are read only
                    // when present.
                    if (drOrder.Table.Columns.Contains("FKRcptID"))
                    {
                        FKRcptID = GeneralClass.BrironexConvert.ToInt64(drOrder["FKRcptID"]);
                        FKRcptSrID = GeneralClass.BrironexConvert.ToInt64(drOrder["FKRcptSrID"]);

                        // An advance is attached only when both the receipt ID and its series are
                        // positive.
                        if (FKRcptID > 0 && FKRcptSrID > 0)
                        {
                            blAssignAdvAdj(FKRcptSrID, FKRcptID);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Does the same link, add or remove work for challan rows. It writes to the Return or
        /// Detail table according to IsReturn and uses the matching unique-ID table.
        /// </summary>
        public void blSetChallanData(DataTable dtChallan, bool IsReturn)
        {
            dtDetail DetailTable = IsReturn ? dsInvoice.Return : dsInvoice.Detail;

            blProduct objProduct = new blProduct(ConnectionString, objSystemDef, objReturnTypes);
            long FKRcptID, FKRcptSrID;
            dtProdUnique ProdUniqueTable = IsReturn ? dsInvoice.ProdUniqueMasReturn : dsInvoice.ProdUniqueMas;
            drDetail[] dr;

            long TrnNo = 0;

            foreach (drDetail drChallan in dtChallan.Rows)
            {
                // Challan lines are matched by challan ID, serial number and series, and lines
                // already at ModeForm 2 are skipped.
                dr = DetailTable.GetSelectedRows("FKChallanID = " + drChallan["ID"].ToString() + " And ChallanSrNo = " + drChallan["SrNo"].ToString() + " And FKChallanSrID = " + ((long)drChallan["FKSeriesID"]).ToString() + " And ModeForm <> 2");
                if (dr.Length != 0)
                {
                    if (!GeneralClass.BrironexConvert.ToBoolean(drChallan["Status"]))
                    {
                        dr[0]["ModeForm"] = 2;

                        //ProdUnique stock detail

                        if (((bool)dr[0]["IsUniqueIDApplied"]))
                        {
                            drProdUnique[] drUnique = null;

                            if (((char)dr[0]["StockFlag"]) == 'I')
                            {
                                drUnique = ProdUniqueTable.GetSelectedRows("FKProdID = " + ((long)drChallan["FKProdID"]).ToString() + " And FKLotID = " + drChallan.FKLotID.ToString() + " And InTrnID = " + drChallan["ID"].ToString() + " And InTrnFKSeriesID = " + ((long)drChallan["FKSeriesID"]).ToString());
                            }
                            else if (((char)dr[0]["StockFlag"]) == 'O')
                            {
                                drUnique = ProdUniqueTable.GetSelectedRows("FKProdID = " + ((long)drChallan["FKProdID"]).ToString() + " And FKLotID = " + drChallan.FKLotID.ToString() + " And OutTrnID = " + drChallan["ID"].ToString() + " And OutTrnFKSeriesID = " + ((long)drChallan["FKSeriesID"]).ToString());
                            }

                            foreach (drProdUnique drU in drUnique)
                            {
                                drU.ModeForm = 2;
                            }
                        }
                    }
                }
                else
                {
                    if (GeneralClass.BrironexConvert.ToBoolean(drChallan["Status"]))
                    {
                        // TrnNo comes back from blSetData as the serial of the new line, and the
                        // unique-ID code below uses it to find that line.
                        blSetData(DetailTable, drChallan, "FKChallanID", "FKChallanSrID", "ChallanSrNo", ref TrnNo, 0, "", IsReturn, false);
                        //ProdUnique stock detail

                        if (((bool)drChallan["IsUniqueIDApplied"]))
                        {
                            DataSet ds = new DataSet();
                            dr = DetailTable.GetSelectedRows("SrNo = " + TrnNo.ToString());

                            if (((char)dr[0]["StockFlag"]) == 'I')
                            {
                                // Fetches the unique IDs tied to this challan, passing the current
                                // invoice series and ID, with the final argument true for inward
                                // stock.
                                ds = objProduct.blGetUniqueIDOfTran((long)drChallan["FKSeriesID"], (long)drChallan["ID"], dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].PKInvID, true);

                                // Narrows the fetched rows to this product, lot, challan ID,
                                // series and challan serial.
                                DataRow[] drDS = ds.Tables[0].Select("FKProdID = " + ((long)drChallan["FKProdID"]).ToString() + " And FKLotID = " + drChallan.FKLotID.ToString() + " And InTrnID = " + drChallan["ID"].ToString() + " And InTrnFKSeriesID = " + ((long)drChallan["FKSeriesID"]).ToString() + " And InTrnSrNo = " + drChallan["SrNo"].ToString());

                                foreach (DataRow drD in drDS)
                                {
                                    // The line's PKProdUniqueID is overwritten for each match, so
                                    // it ends up holding the last one.
                                    dr[0]["PKProdUniqueID"] = GeneralClass.BrironexConvert.ToInt64(drD["PKProdUniqueID"]);

                                    // A unique row already present for this challan serial is only
                                    // flagged Sold. Otherwise the fetched row is copied in with
                                    // this invoice as its reference.
                                    drProdUnique[] drPU = ProdUniqueTable.GetSelectedRows("PKProdUniqueID = " + drD["PKProdUniqueID"].ToString() + " And InTrnSrNo=" + drChallan["SrNo"].ToString());

                                    if (drPU.Length != 0)
                                    {
                                        drPU[0].Sold = true;
                                    }
                                    else
                                    {
                                        drProdUnique drModeUnique = ProdUniqueTable.GetNewRow();
                                        // ItemArray copies values by column position, so the
                                        // fetched table's column order must match ProdUniqueTable.
                                        drModeUnique.ItemArray = drD.ItemArray;

                                        // Records the current invoice and the new line's serial
                                        // TrnNo as the inward reference, and ModeForm 0 marks the
                                        // row as new.
                                        drModeUnique.RefInTrnID = dsInvoice.Transaction[0].PKInvID;
                                        drModeUnique.RefInTrnSrNo = TrnNo;
                                        drModeUnique.RefInTrnFKSeriesID = dsInvoice.Transaction[0].FKSeriesID;
                                        drModeUnique.ModeForm = 0;

                                        ProdUniqueTable.AddRow(drModeUnique);
                                    }
                                }
                            }
                            else if (((char)dr[0]["StockFlag"]) == 'O')
                            {
                                // Outward stock follows the same steps with false as the final
                                // argument, filtering and referencing the Out columns instead.
                                ds = objProduct.blGetUniqueIDOfTran((long)drChallan["FKSeriesID"], (long)drChallan["ID"], dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].PKInvID, false);
                                DataRow[] drDS = ds.Tables[0].Select("FKProdID = " + ((long)drChallan["FKProdID"]).ToString() + " And FKLotID = " + drChallan.FKLotID.ToString() + " And OutTrnID = " + drChallan["ID"].ToString() + " And OutTrnFKSeriesID = " + ((long)drChallan["FKSeriesID"]).ToString() + " And OutTrnSrNo = " + drChallan["SrNo"].ToString());
                                foreach (DataRow drD in drDS)
                                {
                                    drProdUnique[] drPU = ProdUniqueTable.GetSelectedRows("PKProdUniqueID = " + drD["PKProdUniqueID"].ToString() + " And OutTrnSrNo=" + drChallan["SrNo"].ToString());

                                    if (drPU.Length != 0)
                                    {
                                        drPU[0].Sold = true;
                                    }
                                    else
                                    {
                                        drProdUnique drModeUnique = ProdUniqueTable.GetNewRow();
                                        drModeUnique.ItemArray = drD.ItemArray;
                                        drModeUnique.RefOutTrnID = dsInvoice.Transaction[0].PKInvID;
                                        drModeUnique.RefOutTrnSrNo = TrnNo;
                                        drModeUnique.RefOutTrnFKSeriesID = dsInvoice.Transaction[0].FKSeriesID;
                                        drModeUnique.ModeForm = 0;

                                        ProdUniqueTable.AddRow(drModeUnique);
                                    }
                                    // Here the line's PKProdUniqueID is set after each row is
                                    // handled, so it also ends holding the last match.
                                    dr[0]["PKProdUniqueID"] = drD["PKProdUniqueID"];
                                }
                            }
                            // Accepts the unique-ID changes only when the line carries unique IDs.
                            ProdUniqueTable.AcceptChanges();
                        }

                        if (drChallan.Table.Columns.Contains("FKRcptID"))
                        {
                            FKRcptID = GeneralClass.BrironexConvert.ToInt64(drChallan["FKRcptID"]);
                            FKRcptSrID = GeneralClass.BrironexConvert.ToInt64(drChallan["FKRcptSrID"]);

                            if (FKRcptID > 0 && FKRcptSrID > 0)
                            {
                                blAssignAdvAdj(FKRcptSrID, FKRcptID);
                            }
                        }
                    }
                }

            }

            // After all rows are merged, expressions are recalculated over the whole dataset and
            // totals refreshed.
            blCalculateExpression((DataSet)dsInvoice, TranType);
            blSetTotalForGrid();
        }

        /// <summary>
        /// Adds every row from dtOrder as an order-linked line without checking Status, then
        /// handles virtual products among the lines that carry no order link.
        /// </summary>
        public void blSetAccommodationData(DataTable dtOrder)
        {
            long TrnNo = 0;
            drDetail[] dr;

            foreach (drDetail drOrder in dtOrder.Rows)
            {
                blSetData(dsInvoice.Detail, drOrder, "FKOrderID", "FKOrderSrID", "OrderSrNo", ref TrnNo, 0, "", false, false);
            }

            // Picks the lines whose order ID and order series are both zero.
            dr = dsInvoice.Detail.GetSelectedRows("FKOrderID=0 And FKOrderSrID=0");
            foreach (drDetail dr1 in dr)
            {
                // Only when VirtualItem is on and the line is marked -1 are expressions
                // recalculated before setting the virtual product from NameToDisplay.
                if (objSystemDef.VirtualItem && dr1.FKLinkedProdID == -1)
                {
                    blCalculateExpression((DataSet)dsInvoice, TranType);
                    blSetVirtualProduct(dr1, "NameToDisplay", false);
                }
            }

            blCalculateExpression((DataSet)dsInvoice, TranType);
            blSetTotalForGrid();
        }

        /// <summary>
        /// Loads advance details for the invoice party into AdvanceAdjList, then copies the list
        /// rows for the given receipt into AdvanceAdj unless a live adjustment for that receipt
        /// already exists.
        /// </summary>
        public void blAssignAdvAdj(long RcptSrID, long RcptID)
        {
            if ((dsInvoice.Transaction[0].FKPartyID > 0))
            {
                // A positive party ID loads advances for that party.
                blGetAdvanceDtl(dsInvoice.Transaction[0].FKPostAccID, dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].PostInAc, RcptSrID);

            }
            else if ((dsInvoice.Transaction[0].FKPartyID==0 && dsInvoice.Transaction[0].AllowWalkIn && dsInvoice.Transaction[0].Party!=""))
            {
                // With no party, the walk-in customer account from objSystemDef is used, but only
                // when walk-in is allowed and a party name was typed. In any other case nothing is
                // loaded and the existing list is searched as it stands.
                blGetAdvanceDtl(dsInvoice.Transaction[0].FKPostAccID, objSystemDef.WalkInCustomer, dsInvoice.Transaction[0].PostInAc, RcptSrID);
            }

            drAdvanceAdjList[] drAList = dsInvoice.AdvanceAdjList.GetSelectedRows("PKID = " + RcptID.ToString() + " And FKSeriesID = " + RcptSrID.ToString());

            foreach (drAdvanceAdjList drA in drAList)
            {
                // The duplicate check uses the receipt ID and series, not the list row's SrNo, and
                // rows at ModeForm 2 don't count as existing.
                drAdvanceAdj[] drAdv = dsInvoice.AdvanceAdj.GetSelectedRows("ModeForm <> 2  And FKID = " + RcptID.ToString() + " And FKSeriesID = " + RcptSrID.ToString());

                if (drAdv.Length == 0)
                {
                    drAdvanceAdj drAdvanceAdj = dsInvoice.AdvanceAdj.GetNewRow();

                    drAdvanceAdj.FKID = drA.PKID;
                    drAdvanceAdj.FKSeriesID = drA.FKSeriesID;
                    drAdvanceAdj.SrNo = drA.SrNo;
                    drAdvanceAdj.EntryNo = drA.EntryNo;
                    drAdvanceAdj.EntryDate = drA.EntryDate;
                    // Amount and AdvAdjAmt both take the list row's AdjAmt, while interest and
                    // rebate start at zero.
                    drAdvanceAdj.Amount = drA.AdjAmt;
                    drAdvanceAdj.AdvAdjAmt = drA.AdjAmt;
                    drAdvanceAdj.Interest = 0.00m;
                    drAdvanceAdj.Rebate = 0.00m;
                    drAdvanceAdj.IsPDCApplied = drA.IsPDCApplied;

                    dsInvoice.AdvanceAdj.AddRow(drAdvanceAdj);
                }
            }
        }

        /// <summary>
        /// Links new lines (ModeForm 0) that have no order or challan to open orders for the party.
        /// It uses the invoice's entry date, document type and series tax type.
        /// </summary>
        protected void SetAutoOrder()
        {
            drDetail[] drInvoices = dsInvoice.Detail.GetSelectedRows("IsNull(FKOrderID,0)=0 And IsNull(FKChallanID,0)=0 And ModeForm=0");

            if (drInvoices.Length != 0)
            {
                char DocType = dsInvoice.Transaction[0].DocType;
                string SeriesTaxType = dsInvoice.Transaction[0].SeriesTaxType;
                dsInvoiceList dsInvoiceList = new dsInvoiceList();

                // For SINV and SPSL, a DocType of 'B' is looked up as 'O'. Every other alias
                // passes DocType unchanged.
                if (TranAlias == "SINV" || TranAlias == "SPSL")
                    blGetOrderForAutoAdjust(dsInvoiceList, dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].EntryDate, (DocType == 'B') ? 'O' : DocType, SeriesTaxType);
                else
                    blGetOrderForAutoAdjust(dsInvoiceList, dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].EntryDate, DocType, SeriesTaxType);

                foreach (drDetail dri in drInvoices)
                {
                    // Candidate orders must have a positive due quantity, the same product, and a
                    // batch and colour that are blank or equal to the line's. They are sorted by
                    // EntryDate, and single quotes are doubled so the values stay valid inside the
                    // filter literals.
                    drDetail[] drOrderList = dsInvoiceList.InvList.GetSelectedRows("DueQty>0 And FKProdID = " + dri["FKProdID"].ToString() + " And (IsNull(Batch,'')='' Or Batch='" + dri["Batch"].ToString().Replace("'", "''") + "') And (IsNull(Color,'')='' Or Color='" + dri["Color"].ToString().Replace("'", "''") + "')", "EntryDate");

                    if (drOrderList.Length != 0)
                    {
                        // The earliest matching order wins, and its ID, series, serial and number
                        // are copied onto the line.
                        DataRow drOrder = drOrderList[0];
                        dri["FKOrderID"] = drOrder["ID"];
                        dri["FKOrderSrID"] = drOrder["FKSeriesID"];
                        dri["OrderSrNo"] = drOrder["SrNo"];
                        dri["OrderNo"] = drOrder["OrderNo"];
                        // DueQty is reduced so later lines see the remaining balance. With QtyUnit
                        // '1' the Qty is subtracted as is; otherwise Qty is divided by ProdConv1,
                        // so Qty 24 with ProdConv1 12 subtracts 2. DueQty can fall below zero,
                        // after which that order stops matching.
                        if (GeneralClass.BrironexConvert.ToChar(dri["QtyUnit"]) == '1') //if conv is given
                            drOrder["DueQty"] = GeneralClass.BrironexConvert.ToDecimal(drOrder["DueQty"]) - GeneralClass.BrironexConvert.ToDecimal(dri["Qty"]);
                        else
                            drOrder["DueQty"] = GeneralClass.BrironexConvert.ToDecimal(drOrder["DueQty"]) - GeneralClass.BrironexConvert.ToDecimal(dri["Qty"]) / GeneralClass.BrironexConvert.ToDecimal(dri["ProdConv1"]);
                    }
                }
            }
        }

        /// <summary>
        /// Resets and reapplies discounts, promotions and optionally rates on every active line,
        /// then recalculates and refreshes totals.
        /// </summary>
        public void blEditDiscNRate(bool IsRefreshRate, bool RevertDisc)
        {
            DataRow[] drRemark = dsInvoice.Detail.Select();

            foreach (drDetail drRow in drRemark)
            {
                // Lines marked ModeForm 2 are skipped.
                if (GeneralClass.BrironexConvert.ToInt64(drRow["ModeForm"]) == 2)
                {
                }
                else
                {
                    // For note and return aliases, lines linked to a source invoice keep their
                    // values untouched.
                    if (GeneralClass.BrironexConvert.ToInt64(drRow["FKInvoiceID"]) > 0 && GeneralClass.BrironexConvert.ToInt64(drRow["FKInvoiceSrID"]) > 0 && (TranAlias == "SDRN" || TranAlias == "SCRN" || TranAlias == "SRTN" || TranAlias == "PCRN" || TranAlias == "PDRN" || TranAlias == "PRTN"))
                    {
                    }
                    else
                    {
                        // A non-empty DiscDtl clears each discount whose marker it lacks. For
                        // example, "SDM" zeroes TradeDisc and LotDisc but keeps SchemeDisc, while
                        // an empty DiscDtl keeps all three. DiscDtl is cast to string, so it must
                        // not be null.
                        if (!((string)drRow["DiscDtl"]).Contains("TDM")&& !string.IsNullOrWhiteSpace((string)drRow["DiscDtl"]))
                            drRow["TradeDisc"] = 0;

                        if (!((string)drRow["DiscDtl"]).Contains("SDM")&& !string.IsNullOrWhiteSpace((string)drRow["DiscDtl"]))
                            drRow["SchemeDisc"] = 0;

                        if (!((string)drRow["DiscDtl"]).Contains("LDM") && !string.IsNullOrWhiteSpace((string)drRow["DiscDtl"]))
                            drRow["LotDisc"] = 0;

                        if ((int)drRow["ModeForm"] != 2)
                        {
                            // Discount is set before the promotion is applied. The rate is
                            // refreshed and the virtual product updated only when IsRefreshRate is
                            // true.
                            blSetDiscount(drRow, false, true);
                            blApplyProductPromotion(drRow, true, false, true, false);
                            if (IsRefreshRate)
                            {
                                drRow["Rate"] = blGetRate(drRow);
                                blSetVirtualProduct(drRow, "Rate", false);
                            }
                        }
                    }
                }
            }

            // Changes are accepted before the expression and total recalculation.
            dsInvoice.Detail.AcceptChanges();

            blCalculateExpression(dsInvoice, TranType);
            blSetTotalForGrid();
        }

        /// <summary>
        /// TranType 'R' computes add/less amounts; every other type uses the grid total overload.
        /// </summary>
        public void blSetTotalForGrid()
        {
            if(TranType!='R')
                blSetTotalForGrid(dsInvoice);
            else
               blSetAddlessAmount(dsInvoice);
        }

        public void blSetAddlessAmount(dsPurchase dsInvoice)
        {
            // AddLessAmt sums FinalAmt over billing heads that aren't marked deleted.
            dsInvoice.Transaction[0].AddLessAmt = dsInvoice.BillingHeadDtl.ComputeSum("FinalAmt", "ModeForm <> 2");
            // TotalAmt is cash plus cheque plus card plus rebate plus add/less, minus interest.
            // For example, 500 + 200 + 0 + 10 + 40 - 5 gives 745.
            dsInvoice.Transaction[0].TotalAmt = dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].ChequeAmt + dsInvoice.Transaction[0].CreditCardAmt + dsInvoice.Transaction[0].Rebate + dsInvoice.Transaction[0].AddLessAmt - dsInvoice.Transaction[0].Interest;
            dsInvoice.Transaction.AcceptChanges();
        }
        #endregion
    }
}
