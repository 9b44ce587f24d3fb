/*
 * Splits multi-column detail lines of a transaction into one detail row per numbered column that
 * holds a quantity, then recalculates the invoice and renumbers the affected rows. It also checks
 * a cheque number against existing receipts through a stored procedure, and forwards a short save
 * overload to the longer one. The work runs through state shared by the partial class: dsInvoice,
 * dsProduct, objSystemDef and TranType, plus helpers such as blGetProductDetails,
 * blCalculateExpression and blSetTotalForGrid. For each source row the split reads the row,
 * refreshes its product details, moves the numbered values out, then recalculates rows, totals and
 * serial numbers in that order.
 */
using System;
using System.Data;
using System.Linq;
using SystemClass;
using GeneralClass;
using System.Text.RegularExpressions;
using BrironexDataControls;
using BrironexDataControls.DataSets;


namespace BL.Main
{
    partial class blTran : blBase
    {
        /// <summary>
        /// Expands every pending row (ModeForm 0, ProdStrength containing '/') whose per-column
        /// quantities Qty1..Qty30 are filled in. The first column with a positive quantity is
        /// written into the source row itself, and each later one becomes a new row placed directly
        /// after it. IsReturn is passed through to blGetProductDetails.
        /// </summary>
        public void SetMultiColumnQtyValues(dtDetail dtDetail, bool IsReturn = false)
        {
            // Tables without the numbered quantity columns have nothing to split, so the method
            // does nothing for them.
            if (dtDetail.Columns.Contains("Qty1"))
            {
                // Only rows still in ModeForm 0 whose ProdStrength contains a slash are expanded;
                // if none match, nothing changes, including totals and serial numbers.
                drDetail[] arrdrDetailLocal = dtDetail.GetSelectedRows("ModeForm=0 And ProdStrength Like '%/%'");
                if (arrdrDetailLocal.Length > 0)
                {
                    DataRow dr;
                    bool IsFirstRow = true;
                    // grossAmt and lotDisc keep the source row's values from before the split,
                    // because the first split row overwrites the source row's own GrossAmt and
                    // LotDisc.
                    decimal grossAmt=0, lotDisc = 0;
                    int SrNoToPlace=0;
                    decimal SaleRateLocal=0, MRPLocal=0,TradeRateLocal=0,DistributionRateLocal=0, RateLocal=0,CostRateLocal=0;
                    bool IsRowAdded = false;
                    // Both factors start at 1 and are only changed by a Color value carrying the
                    // "RateFactor:" prefix.
                    int RateFactor = 1, FKRateFactor = 1;

                    decimal SaleRate, MRP, TradeRate, DistributionRate, Rate, CostRate;
                    grossAmt = 0; lotDisc = 0; IsFirstRow = true; SaleRateLocal = 0; MRPLocal = 0; TradeRateLocal = 0; DistributionRateLocal = 0; RateLocal = 0; CostRateLocal = 0;

                    foreach (drDetail drd in arrdrDetailLocal)
                    {
                        // Captured before blGetProductDetails and before any split row is
                        // calculated, so later proration uses the row's original gross amount and
                        // lot discount.
                        grossAmt = (decimal)drd["GrossAmt"];
                         lotDisc = (decimal)drd["LotDisc"];
                        IsFirstRow = true;
                        SaleRateLocal = (decimal)drd["SaleRate"];
                        MRPLocal = (decimal)drd["MRP"];
                        TradeRateLocal = (decimal)drd["TradeRate"];
                        DistributionRateLocal = (decimal)drd["DistributionRate"];
                        RateLocal = (decimal)drd["Rate"];
                        CostRateLocal = (decimal)drd["CostRate"];
                        // The length check comes first because Substring(0, 11) would throw on a
                        // Color shorter than 11 characters.
                        if (drd["Color"].ToString().Length > 11)
                        {
                            if (drd["Color"].ToString().Substring(0, 11) == "RateFactor:")
                            {
                                // Takes at most 9 characters after the 11-character prefix; for
                                // example "RateFactor:12" gives Substring(11, Math.Min(2, 9)) =
                                // "12", so RateFactor becomes 12.
                                RateFactor = BrironexConvert.ToInt32(((string)drd["Color"]).Substring(11, Math.Min(((string)drd["Color"]).Length-11, 9)));
                                // A second factor is read from position 32 onward, and only when
                                // Color is longer than 31 characters.
                                if(((string)drd["Color"]).Length>31)
                                    FKRateFactor = BrironexConvert.ToInt32(((string)drd["Color"]).Substring(32));
                            }
                        }


                        // Runs before the numbered columns are read, so the loop below sees the
                        // row as it stands after this call.
                        blGetProductDetails("", drd, IsReturn, true);

                        // Walks the fixed set of 30 numbered column groups in order, which also
                        // fixes the order in which split rows appear in the table.
                        for (int intMulti = 1; intMulti <= 30; intMulti++)
                        {
                            SaleRate = BrironexConvert.ToDecimal(drd["SaleRate" + intMulti.ToString()]);
                            MRP = BrironexConvert.ToDecimal(drd["MRP" + intMulti.ToString()]);
                            TradeRate = BrironexConvert.ToDecimal(drd["TradeRate" + intMulti.ToString()]);
                            DistributionRate = BrironexConvert.ToDecimal(drd["DistributionRate" + intMulti.ToString()]);
                            Rate = BrironexConvert.ToDecimal(drd["Rate" + intMulti.ToString()]);

                            // Columns whose quantity is zero or negative produce no row and leave
                            // their values untouched.
                            if (BrironexConvert.ToDecimal(drd["Qty" + intMulti.ToString()]) > 0)
                            {
                                // Becomes true as soon as any numbered quantity is positive, even
                                // when that quantity only moves into the source row itself.
                                IsRowAdded = true;
                                // The first positive column reuses the source row, so a line with
                                // one filled column stays one row and keeps its place.
                                if (IsFirstRow)
                                {
                                    dr = drd;
                                    // Remembers the source row's position so later split rows can
                                    // be inserted right after it instead of at the end of the
                                    // table.
                                    SrNoToPlace = dtDetail.Rows.IndexOf(dr);
                                    
                                }
                                else
                                {
                                    // Later columns get a new row cloned from the source row,
                                    // which by now already holds the first column's values.
                                    dr = dtDetail.NewRow();
                                    // The clone also copies the numbered columns that are still
                                    // filled for later positions, which is why all of them are
                                    // cleared below.
                                    General.CopyItemArray(drd, dr);
                                    // Reset because the source row may already have been set to
                                    // ModeForm 2 by the stock branch for an earlier column.
                                    dr["ModeForm"] = 0;
                                    // Cleared so the new row does not inherit the lot matched for
                                    // the earlier column; the stock lookup below sets its own lot
                                    // when it finds one.
                                    dr["FKLotID"] = 0;
                                    // Zeroing every numbered Qty, rate, FreeQty and CurrQty column
                                    // makes each split row hold only its single-column values, so
                                    // it cannot be expanded again.
                                    dr["Qty1"] = 0;
                                    dr["Qty2"] = 0;
                                    dr["Qty3"] = 0;
                                    dr["Qty4"] = 0;
                                    dr["Qty5"] = 0;
                                    dr["Qty6"] = 0;
                                    dr["Qty7"] = 0;
                                    dr["Qty8"] = 0;
                                    dr["Qty9"] = 0;
                                    dr["Qty10"] = 0;
                                    dr["Qty11"] = 0;
                                    dr["Qty12"] = 0;
                                    dr["Qty13"] = 0;
                                    dr["Qty14"] = 0;
                                    dr["Qty15"] = 0;
                                    dr["Qty16"] = 0;
                                    dr["Qty17"] = 0;
                                    dr["Qty18"] = 0;
                                    dr["Qty19"] = 0;
                                    dr["Qty20"] = 0;
                                    dr["Qty21"] = 0;
                                    dr["Qty22"] = 0;
                                    dr["Qty23"] = 0;
                                    dr["Qty24"] = 0;
                                    dr["Qty25"] = 0;
                                    dr["Qty26"] = 0;
                                    dr["Qty27"] = 0;
                                    dr["Qty28"] = 0;
                                    dr["Qty29"] = 0;
                                    dr["Qty30"] = 0;
                                    dr["SaleRate1"] = 0;
                                    dr["SaleRate2"] = 0;
                                    dr["SaleRate3"] = 0;
                                    dr["SaleRate4"] = 0;
                                    dr["SaleRate5"] = 0;
                                    dr["SaleRate6"] = 0;
                                    dr["SaleRate7"] = 0;
                                    dr["SaleRate8"] = 0;
                                    dr["SaleRate9"] = 0;
                                    dr["SaleRate10"] = 0;
                                    dr["SaleRate11"] = 0;
                                    dr["SaleRate12"] = 0;
                                    dr["SaleRate13"] = 0;
                                    dr["SaleRate14"] = 0;
                                    dr["SaleRate15"] = 0;
                                    dr["SaleRate16"] = 0;
                                    dr["SaleRate17"] = 0;
                                    dr["SaleRate18"] = 0;
                                    dr["SaleRate19"] = 0;
                                    dr["SaleRate20"] = 0;
                                    dr["SaleRate21"] = 0;
                                    dr["SaleRate22"] = 0;
                                    dr["SaleRate23"] = 0;
                                    dr["SaleRate24"] = 0;
                                    dr["SaleRate25"] = 0;
                                    dr["SaleRate26"] = 0;
                                    dr["SaleRate27"] = 0;
                                    dr["SaleRate28"] = 0;
                                    dr["SaleRate29"] = 0;
                                    dr["SaleRate30"] = 0;
                                    dr["TradeRate1"] = 0;
                                    dr["TradeRate2"] = 0;
                                    dr["TradeRate3"] = 0;
                                    dr["TradeRate4"] = 0;
                                    dr["TradeRate5"] = 0;
                                    dr["TradeRate6"] = 0;
                                    dr["TradeRate7"] = 0;
                                    dr["TradeRate8"] = 0;
                                    dr["TradeRate9"] = 0;
                                    dr["TradeRate10"] = 0;
                                    dr["TradeRate11"] = 0;
                                    dr["TradeRate12"] = 0;
                                    dr["TradeRate13"] = 0;
                                    dr["TradeRate14"] = 0;
                                    dr["TradeRate15"] = 0;
                                    dr["TradeRate16"] = 0;
                                    dr["TradeRate17"] = 0;
                                    dr["TradeRate18"] = 0;
                                    dr["TradeRate19"] = 0;
                                    dr["TradeRate20"] = 0;
                                    dr["TradeRate21"] = 0;
                                    dr["TradeRate22"] = 0;
                                    dr["TradeRate23"] = 0;
                                    dr["TradeRate24"] = 0;
                                    dr["TradeRate25"] = 0;
                                    dr["TradeRate26"] = 0;
                                    dr["TradeRate27"] = 0;
                                    dr["TradeRate28"] = 0;
                                    dr["TradeRate29"] = 0;
                                    dr["TradeRate30"] = 0;
                                    dr["DistributionRate1"] = 0;
                                    dr["DistributionRate2"] = 0;
                                    dr["DistributionRate3"] = 0;
                                    dr["DistributionRate4"] = 0;
                                    dr["DistributionRate5"] = 0;
                                    dr["DistributionRate6"] = 0;
                                    dr["DistributionRate7"] = 0;
                                    dr["DistributionRate8"] = 0;
                                    dr["DistributionRate9"] = 0;
                                    dr["DistributionRate10"] = 0;
                                    dr["DistributionRate11"] = 0;
                                    dr["DistributionRate12"] = 0;
                                    dr["DistributionRate13"] = 0;
                                    dr["DistributionRate14"] = 0;
                                    dr["DistributionRate15"] = 0;
                                    dr["DistributionRate16"] = 0;
                                    dr["DistributionRate17"] = 0;
                                    dr["DistributionRate18"] = 0;
                                    dr["DistributionRate19"] = 0;
                                    dr["DistributionRate20"] = 0;
                                    dr["DistributionRate21"] = 0;
                                    dr["DistributionRate22"] = 0;
                                    dr["DistributionRate23"] = 0;
                                    dr["DistributionRate24"] = 0;
                                    dr["DistributionRate25"] = 0;
                                    dr["DistributionRate26"] = 0;
                                    dr["DistributionRate27"] = 0;
                                    dr["DistributionRate28"] = 0;
                                    dr["DistributionRate29"] = 0;
                                    dr["DistributionRate30"] = 0;
                                    dr["Rate1"] = 0;
                                    dr["Rate2"] = 0;
                                    dr["Rate3"] = 0;
                                    dr["Rate4"] = 0;
                                    dr["Rate5"] = 0;
                                    dr["Rate6"] = 0;
                                    dr["Rate7"] = 0;
                                    dr["Rate8"] = 0;
                                    dr["Rate9"] = 0;
                                    dr["Rate10"] = 0;
                                    dr["Rate11"] = 0;
                                    dr["Rate12"] = 0;
                                    dr["Rate13"] = 0;
                                    dr["Rate14"] = 0;
                                    dr["Rate15"] = 0;
                                    dr["Rate16"] = 0;
                                    dr["Rate17"] = 0;
                                    dr["Rate18"] = 0;
                                    dr["Rate19"] = 0;
                                    dr["Rate20"] = 0;
                                    dr["Rate21"] = 0;
                                    dr["Rate22"] = 0;
                                    dr["Rate23"] = 0;
                                    dr["Rate24"] = 0;
                                    dr["Rate25"] = 0;
                                    dr["Rate26"] = 0;
                                    dr["Rate27"] = 0;
                                    dr["Rate28"] = 0;
                                    dr["Rate29"] = 0;
                                    dr["Rate30"] = 0;
                                    dr["FreeQty1"] = 0;
                                    dr["FreeQty2"] = 0;
                                    dr["FreeQty3"] = 0;
                                    dr["FreeQty4"] = 0;
                                    dr["FreeQty5"] = 0;
                                    dr["FreeQty6"] = 0;
                                    dr["FreeQty7"] = 0;
                                    dr["FreeQty8"] = 0;
                                    dr["FreeQty9"] = 0;
                                    dr["FreeQty10"] = 0;
                                    dr["FreeQty11"] = 0;
                                    dr["FreeQty12"] = 0;
                                    dr["FreeQty13"] = 0;
                                    dr["FreeQty14"] = 0;
                                    dr["FreeQty15"] = 0;
                                    dr["FreeQty16"] = 0;
                                    dr["FreeQty17"] = 0;
                                    dr["FreeQty18"] = 0;
                                    dr["FreeQty19"] = 0;
                                    dr["FreeQty20"] = 0;
                                    dr["FreeQty21"] = 0;
                                    dr["FreeQty22"] = 0;
                                    dr["FreeQty23"] = 0;
                                    dr["FreeQty24"] = 0;
                                    dr["FreeQty25"] = 0;
                                    dr["FreeQty26"] = 0;
                                    dr["FreeQty27"] = 0;
                                    dr["FreeQty28"] = 0;
                                    dr["FreeQty29"] = 0;
                                    dr["FreeQty30"] = 0;
                                    dr["CurrQty1"] = 0;
                                    dr["CurrQty2"] = 0;
                                    dr["CurrQty3"] = 0;
                                    dr["CurrQty4"] = 0;
                                    dr["CurrQty5"] = 0;
                                    dr["CurrQty6"] = 0;
                                    dr["CurrQty7"] = 0;
                                    dr["CurrQty8"] = 0;
                                    dr["CurrQty9"] = 0;
                                    dr["CurrQty10"] = 0;
                                    dr["CurrQty11"] = 0;
                                    dr["CurrQty12"] = 0;
                                    dr["CurrQty13"] = 0;
                                    dr["CurrQty14"] = 0;
                                    dr["CurrQty15"] = 0;
                                    dr["CurrQty16"] = 0;
                                    dr["CurrQty17"] = 0;
                                    dr["CurrQty18"] = 0;
                                    dr["CurrQty19"] = 0;
                                    dr["CurrQty20"] = 0;
                                    dr["CurrQty21"] = 0;
                                    dr["CurrQty22"] = 0;
                                    dr["CurrQty23"] = 0;
                                    dr["CurrQty24"] = 0;
                                    dr["CurrQty25"] = 0;
                                    dr["CurrQty26"] = 0;
                                    dr["CurrQty27"] = 0;
                                    dr["CurrQty28"] = 0;
                                    dr["CurrQty29"] = 0;
                                    dr["CurrQty30"] = 0;
                                    // Pre-incrementing keeps the split rows contiguous: with the
                                    // source at index 4, the second column goes to 5 and the third
                                    // to 6.
                                    dtDetail.Rows.InsertAt(dr, ++SrNoToPlace);
                                }
                                // Rates come from the numbered column read at the top of this
                                // iteration, not from the source row's original rates.
                                dr["SaleRate"] = SaleRate;
                                dr["MRP"] = MRP;
                                dr["MRPToPrint"] = MRP;
                                dr["TradeRate"] = TradeRate;
                                dr["DistributionRate"] = DistributionRate;
                                dr["Rate"] = Rate;

                                // BatchToPrint mirrors Batch so printed output shows the batch of
                                // this column.
                                dr["Batch"] = drd["Batch" + intMulti.ToString()];
                                dr["BatchToPrint"] = dr["Batch"];
                                // The column's quantity and free quantity become the row's
                                // single-line Qty and FreeQty.
                                dr["Qty"] = drd["Qty" + intMulti.ToString()];
                                dr["FreeQty"] = drd["FreeQty" + intMulti.ToString()];
                                // Clears the moved values on the source row so it no longer
                                // carries quantities that now live on their own rows.
                                drd["Qty" + intMulti.ToString()] = 0;
                                drd["FreeQty" + intMulti.ToString()] = 0;

                                // Only rows with StockFlag 'O' are matched against stock batches;
                                // other rows keep the rates taken from the numbered columns.
                                if ((char)drd["StockFlag"] == 'O')
                                {
                                    // Matches on Batch, Color and MRP together, with rows returned
                                    // in StockDate order; only the first match is used.
                                    drBatch[] arrdrBatch = dsProduct.Batch.GetSelectedRows("Batch='" + dr["Batch"] + "' And Color='" + dr["Color"] + "' And MRP=" + dr["MRP"], "StockDate");
                                    if (arrdrBatch.Length > 0)
                                    {
                                        // When a batch is found, its values replace the column
                                        // rates, including the lot link in FKLotID.
                                        DataRow drBatch = arrdrBatch[0];
                                        dr["MRPToPrint"] = dr["MRP"] = drBatch["MRP"];
                                        // The row's SaleRate takes the batch's Rate column, while
                                        // the row's Rate keeps the value from the numbered column.
                                        dr["SaleRate"] = drBatch["Rate"];
                                        dr["TradeRate"] = drBatch["TradeRate"];
                                        dr["DistributionRate"] = drBatch["DistributionRate"];
                                        dr["CostRate"] = drBatch["CostRate"];
                                        dr["PurchaseRate"] = drBatch["PurchaseRate"];
                                        dr["SuggestedRate"] = drBatch["SuggestedRate"];
                                        dr["ExpiryDate"] = drBatch["ExpiryDate"];
                                        dr["Barcode"] = drBatch["Barcode"];
                                        dr["LotAlias"] = drBatch["LotAlias"];
                                        dr["RateUnit"] = drBatch["MRPSaleRateUnit"];
                                        dr["ProdConv1"] = drBatch["ProdConv1"];
                                        dr["FKLotID"] = drBatch["PKLotID"];
                                    }
                                    else
                                    {
                                        // Without a matching batch the row gets no lot, and
                                        // Barcode and LotAlias are blanked.
                                        dr["FKLotID"] = 0;
                                        dr["Barcode"] = 0;
                                        dr["LotAlias"] = "";
                                        // When automatic issue of available stock is off, the row
                                        // moves to ModeForm 2, so it no longer matches the
                                        // ModeForm 0 filter used for renumbering below.
                                        if (!objSystemDef.AutoIssueAvaliableStk)
                                        {
                                            dr["ModeForm"] = 2;
                                        }
                                    }

                                }
                                // Recalculates the row's computed amounts from its new Qty and
                                // rates, so GrossAmt is current before the discount is prorated.
                                blCalculateExpression((drDetail)dr, TranType);
                                if (lotDisc > 0)
                                {
                                    // Spreads the original lot discount by gross share; with an
                                    // original gross of 1000 and lotDisc of 50, a split row
                                    // grossing 400 gets 400 / 1000 * 50 = 20.
                                    dr["LotDisc"] = BrironexConvert.ToDecimal(dr["GrossAmt"]) / grossAmt * lotDisc;
                                }
                                // After the first positive column every further column of this
                                // source row goes to a new row.
                                if (IsFirstRow)
                                {
                                    IsFirstRow = false;
                                }
                            }
                        }
                    }
                    // Commits the new and edited rows before the whole invoice is recalculated and
                    // totalled.
                    dsInvoice.AcceptChanges();
                    // A full recalculation follows the per-row ones so invoice-level amounts
                    // reflect all split rows.
                    blCalculateExpression(dsInvoice, TranType);
                    // Grid totals are refreshed after the invoice calculation so they include the
                    // split rows.
                    blSetTotalForGrid();
                    // Serial numbers are only reassigned when at least one numbered quantity was
                    // moved.
                    if (IsRowAdded)
                    {
                        // Finds the highest current SrNo so renumbered rows start above every
                        // existing number.
                        DataRow[] arrdrSR = dtDetail.Select("SrNo=Max(SrNo)");
                        // Falls back to 1 when the selection returns no row.
                        int SRNo = 1;
                        if (arrdrSR.Length > 0)
                            SRNo = BrironexConvert.ToInt32(arrdrSR[0]["SrNo"]) + 1;
                        
                        // Renumbers in table order, so split rows follow their source row; with a
                        // maximum SrNo of 5 and three matching rows they become 6, 7 and 8.
                        foreach (DataRow dr1 in dtDetail.Rows)
                        {
                            // Uses the same ModeForm 0 and slash test as the selection at the top,
                            // so rows switched to ModeForm 2 keep their old SrNo.
                            if (dr1["ModeForm"].ToString() == "0" &&BrironexConvert.ToString( dr1["ProdStrength"]).Contains("/"))
                            {
                                dr1["SrNo"] = SRNo;
                                SRNo++;
                            }
                                
                        }
                        // Commits the new serial numbers so they do not show up as pending row
                        // changes.
                        dtDetail.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the cheque number passes the check, otherwise a message
        /// naming the receipt entry that already uses it.
        /// </summary>
        public string blValidateCehqueNo(Int64 PKInvID, Int64 FKSeriesID, Int64 FKBankChequeID, string ChequeNo)
        {
            string msg = "";
            // The stored procedure is only called when ChequeNo contains at least one digit
            // anywhere; for example "ABC" skips the check and returns "", while "CH-123" is
            // checked.
            if (Regex.Match(ChequeNo, "\\d+").Success)
            {
                // Parameter names pair by position with the values below, so PKInvID is sent as
                // PKRcptID.
                string[] str = {
																	"PKRcptID",
																	"FKSeriesID","FKBankChequeID","ChequeNo"};
                object[] obj = {
																	PKInvID,FKSeriesID,FKBankChequeID, ChequeNo};
                // Sends the four values to uspValidateReceiptCheque using this object's connection
                // string.
                DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspValidateReceiptCheque", str, obj, this.ConnectionString);
                // Any row in the first result table counts as a conflict, and only the first row's
                // EntryNo is reported.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    msg = "Cheque No: " + ChequeNo + ", already used in Receipt:" + GeneralClass.BrironexConvert.ToString(ds.Tables[0].Rows[0]["EntryNo"]);
                }
            }
            // An empty result means no conflict was found or the number had no digits.
            return msg;
        }

        /// <summary>
        /// Short overload for callers that do not choose the middle flag of the full save; derived
        /// classes can override it.
        /// </summary>
        public virtual Int64 blSaveData(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            // Always passes true as the second argument and hands ErrorMessage through by
            // reference, so the full overload's message reaches the caller.
            return blSaveData(GenerateNewLotNo, true, ref ErrorMessage);
        }

    }
}
