/*
 * Validates and prepares a transaction's detail and return rows before saving, and fills dsLots
 * with lot allocations from the database. IsDetailGrid is the entry point: with no rows passed it
 * first runs grid-wide steps (unique-ID reset, multi-quantity columns, rate and packing
 * recalculation), then walks the Detail and Return rows. For each row it normalises the mode and
 * return type, collects stock lines through CreateSKUDetail and SetSKURow, and sends them to
 * uspDistInvGetLot. A second pass tags remarks, checks order due quantity, invoice location and
 * discontinued taxes. All findings go to dsMessages, and any error or stock message makes the
 * result false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using GeneralClass;
using BrironexDataControls.BaseClasses;

namespace BL.Main
{
    partial class blTran : blBase
    {
        /// <summary>
        /// Returns true when the rows pass validation. With drDetail null it checks the whole
        /// Detail and Return grids, including the grid-wide preparation and the row-count checks;
        /// with rows given it checks only those rows and no return rows.
        /// </summary>
        protected bool IsDetailGrid(bool AllowNearExpiredProd, drDetail[] drDetail = null)
        {
            bool ok = true;
            if (drDetail == null)
            {
                // With a single unique ID per transaction, the unique-ID tables are emptied here
                // so the later SetSingleUniqueID calls rebuild them from the current rows.
                if ((bool)dsInvoice.Transaction[0]["SingleUniqueID"])
                {
                    dsInvoice.ProdUniqueMas.Clear();
                    dsInvoice.ProdUniqueMasReturn.Clear();
                }

                // Multi-quantity values are folded into the row quantities before rates are worked
                // out, so the purchase rate recalculation below sees the final quantities.
                if ((bool)dsInvoice.Transaction[0]["MultiQtyEditor"])
                {
                    SetMultiColumnQtyValues(dsInvoice.Detail);
                    SetMultiColumnQtyValues(dsInvoice.Return, true);

                    if (TranAlias == "PINV" || TranAlias == "PPSL")
                        blCalculateRates("NameToDisplay");
                }
                else if ((TranAlias == "PINV" || TranAlias == "PPSL") && (objSystemDef.AddFreightInPurRate || objSystemDef.AddCashDiscInPurRate))
                    blCalculateRates("NameToDisplay");

                // Purchase debit notes, credit notes and returns have their rates recalculated in
                // every case.
                if(TranAlias == "PDRN" || TranAlias == "PCRN" || TranAlias == "PRTN")
                    blCalculateRates("NameToDisplay");

                // Packing masters apply per transaction side, purchase or sales, by system
                // setting, and the expressions are recalculated after them because packing can
                // change row values.
                if (((TranType == 'P' && objSystemDef.ApplyPackingMasOnPur) || (TranType == 'S' && objSystemDef.ApplyPackingMasOnSales)))
                {
                    blApplyPackingMas();
                    blCalculateExpression(dsInvoice, TranType);
                }
            }

            drDetail[] drDetails = null;
            drDetail[] drDetails1 = null;
            // Collects one row per product, lot and location whose stock must be checked or
            // allotted.
            DataTable dtSKUDetail = CreateSKUDetail();
            if (drDetail == null)
            {
                // Whole-grid mode takes every Detail and Return row, ordered by SrNo.
                drDetails = dsInvoice.Detail.GetSelectedRows("", "SrNo");
                drDetails1 = dsInvoice.Return.GetSelectedRows("", "SrNo");
            }
            else
                drDetails = drDetail;
            // First pass: normalise each row and gather stock lines before any lot lookup.
            foreach (drDetail sr in drDetails)
            {
                // A row with no product is marked ModeForm 2, which the later checks use to skip
                // rows.
                if ((long)sr["FKProdID"] == 0)
                    sr["ModeForm"] = 2;
                if (sr["ModeForm"] == null || sr["ModeForm"] == DBNull.Value)
                    sr["ModeForm"] = 0;
                // A missing or zero return type defaults to the saleable type.
                if (sr["ReturnTypeID"] == DBNull.Value || sr["ReturnTypeID"] == null || (long)sr["ReturnTypeID"] == 0)
                    sr["ReturnTypeID"] = objReturnTypes.SaleableID;
                // Detail rows add stock lines only for outward stock, and only when the row is not
                // skipped, has a linked product other than -1, is not tied to a challan and is not
                // a price difference.
                if(StockFlag == 'O' && (int)sr["ModeForm"] != 2
                    && BrironexConvert.ToInt64(sr["FKLinkedProdID"]) != -1
                    && BrironexConvert.ToInt64(sr["FKChallanID"]) == 0
                    && (long)sr["ReturnTypeID"] != objReturnTypes.PriceDiffID)
                    SetSKURow(dtSKUDetail, sr);
            }
            if (drDetails1 != null)
            {
                foreach (drDetail sr in drDetails1)
                {
                    if ((long)sr["FKProdID"] == 0)
                        sr["ModeForm"] = 2;
                    if (sr["ModeForm"] == null || sr["ModeForm"] == System.DBNull.Value)
                        sr["ModeForm"] = 0;
                    if (sr["ReturnTypeID"] == null
                            || sr["ReturnTypeID"] == System.DBNull.Value
                            || (long)sr["ReturnTypeID"] == 0)
                        sr["ReturnTypeID"] = objReturnTypes.SaleableID;
                    // Return rows add stock lines for inward stock when return lots are to be set
                    // and the return is not a replacement, MRP replacement or price difference;
                    // for outward stock only replacement returns add lines.
                    if (StockFlag == 'I' && SetLotsForReturn && (int)sr["ModeForm"] != 2
                        && sr.FKLinkedProdID != -1 && sr.FKChallanID == 0
                        && (long)sr["ReturnTypeID"] != objReturnTypes.ReplID
                        && (long)sr["ReturnTypeID"] != objReturnTypes.MRPReplID
                        && (long)sr["ReturnTypeID"] != objReturnTypes.PriceDiffID)
                        SetSKURow(dtSKUDetail, sr);
                    else if (StockFlag == 'O' && (int)sr["ModeForm"] != 2
                        && sr.FKLinkedProdID != -1 && sr.FKChallanID == 0
                        && ((long)sr["ReturnTypeID"] == objReturnTypes.ReplID
                        || (long)sr["ReturnTypeID"] == objReturnTypes.MRPReplID))
                        SetSKURow(dtSKUDetail, sr);
                }
            }

            // The lot procedure runs only when at least one stock line was gathered, so dsLots
            // keeps its earlier value otherwise.
            if (dtSKUDetail != null && dtSKUDetail.Rows.Count > 0)
            {
                // Available stock is auto-issued only on sales.
                bool autoissue = objSystemDef.AutoIssueAvaliableStk && TranType == 'S';
                bool checkexpiry = false;
                // Expiry is not checked on purchases, nor on a location transfer whose destination
                // is the non-saleable location; every other case checks it.
                if (TranType == 'P' || (TranAlias == "LTRN" && (long)dsInvoice.Transaction[0]["ToLocationID"] == (long)dsInvoice.Transaction[0]["FKNonSaleableID"]))
                {
                    checkexpiry = false;
                }
                else
                {
                    checkexpiry = true;
                }

                String[] paramName = { "SKUDetail", "LocationID", "AutoIssue", "CheckExpiry", "AllowNearExpiredProd" };
                object[] InParam = { dtSKUDetail, (long)dsInvoice.Transaction[0]["FKLocationID"], autoissue, checkexpiry, AllowNearExpiredProd };

                // The parameter names pair by position with the values above and must stay in the
                // same order.
                dsLots = SystemClass.GlobalConnection.GetDataSet("uspDistInvGetLot", paramName, InParam, ConnectionString);
            }

            // Second pass: remarks tagging, detail checks and cross-checks for each row.
            foreach (drDetail sr in drDetails)
            {
                if ((bool)sr["IsUniqueIDApplied"] && (bool)dsInvoice.Transaction[0]["SingleUniqueID"])
                    SetSingleUniqueID(sr, dsInvoice.ProdUniqueMas);
                    // An earlier DISC block is cut out before the new one is added. For Remarks
                    // "abcDISCxyz~DISC", IndexOf("DISC") is 3 and IndexOf("~DISC") is 10, so 15 -
                    // 3 = 12 characters are removed, leaving "abc" before "DISC" + DiscDtl +
                    // "~DISC" is appended.
                    if ((string)sr["DiscDtl"] != "")
                    {
                        string remark =sr["Remarks"].ToString();
                        if (remark.Contains("~DISC"))
                        {
                            sr["Remarks"] = ((string)sr["Remarks"]).Remove(remark.IndexOf("DISC"), (remark.IndexOf("~DISC") + 5) - remark.IndexOf("DISC"));
                        }
                        sr["Remarks"] = sr["Remarks"].ToString() + "DISC" + (string)sr["DiscDtl"] + "~DISC";
                    
                    }
                

                // The same replace-then-append scheme holds the promotion block, bounded by "PROM"
                // and "~PROM".
                if ((string)sr["PromoDtl"] != "")
                {
                    string remark = sr["Remarks"].ToString();
                    if (remark.Contains("~PROM"))
                    {
                        sr["Remarks"] = ((string)sr["Remarks"]).Remove(remark.IndexOf("PROM"), (remark.IndexOf("~PROM") + 5) - remark.IndexOf("PROM"));
                    }
                    sr["Remarks"] = sr["Remarks"].ToString() + "PROM" + (string)sr["PromoDtl"]+"~PROM";
                }
                    
                // The invoice number and date to print are kept in an INVTOPRINT block; 11 is the
                // length of "~INVTOPRINT", so the old block is removed up to and including its
                // closing marker.
                if (sr["InvNoToPrint"].ToString() != "")
                {
                    string remark = sr["Remarks"].ToString();
                    if (remark.Contains("~INVTOPRINT"))
                    {
                        sr["Remarks"] = ((string)sr["Remarks"]).Remove(remark.IndexOf("INVTOPRINT"), (remark.IndexOf("~INVTOPRINT") + 11) - remark.IndexOf("INVTOPRINT"));
                    }
                    sr["Remarks"] = sr["Remarks"].ToString() + "INVTOPRINT" + (string)sr["InvNoToPrint"] + "Ê" + BrironexConvert.ToDateTimeString(sr["InvDateToPrint"]) + "~INVTOPRINT";
                }
                // The result of CheckDetail is assigned to ok for each Detail row.
                if (CheckDetails)
                {
                    string ErrMsg = "";
                    ok = CheckDetail(sr, false, false, ref ErrMsg);
                }
                // check order due qty if pDraft is true
                if (BrironexConvert.ToInt64(sr["ModeForm"]) != 2 && (TranAlias == "SINV" || TranAlias == "SPSL" || TranAlias == "PINV" || TranAlias == "PPSL") && ((sr.FKOrderID != 0 && dsInvoice.Transaction[0].pDraftMode) && !dsInvoice.Transaction[0].DraftMode))
                {
                    decimal orderdueqty = blGetOrderDueQty(sr.FKOrderSrID, sr.FKOrderID, sr.OrderSrNo);
                    // The row's earlier saved quantity is added back because the due quantity
                    // already counts it. For example, due 5 and pTotalQty 3 give 8, so a TotalQty
                    // of 9 is reported.
                    orderdueqty = orderdueqty + BrironexConvert.ToDecimal(sr["pTotalQty"]);

                    if (orderdueqty <= 0 || BrironexConvert.ToDecimal(sr["TotalQty"]) > orderdueqty)
                    {
                        // On a new entry the excess is an error, which fails validation through
                        // the final message count; when editing it is only a warning.
                        char modeform = (BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["ModeForm"]) == (int)SystemClass.General.FormMode.New) ? 'A' : 'E';
                        if (modeform == 'A')
                        {
                            drMessage dr = dsMessages.Messages.GetNewRow();
                            dr["MessageCenter"] = "Detail";
                            dr["Message"] = sr["NameToDisplay"]?.ToString() + ": Qty is Greater then Order Due Qty";
                            dsMessages.Messages.AddRow(dr);
                        }
                        else
                        {
                            drMessage dr = dsMessages.Warnings.GetNewRow();
                            dr["MessageCenter"] = "Detail";
                            dr["Message"] = sr["NameToDisplay"]?.ToString() + ": Qty is Greater then Order Due Qty";
                            dsMessages.Warnings.AddRow(dr);
                        }
                    }
                }

                // For sales and purchase returns and notes that refer to an invoice, the invoice's
                // series location must match the transaction location unless the system allows a
                // different location.
                if (BrironexConvert.ToInt64(sr["ModeForm"]) != 2 && BrironexConvert.ToInt64(sr["FKInvoiceID"]) > 0 && BrironexConvert.ToInt64(sr["FKInvoiceSrID"]) > 0
                    && ((TranAlias == "SDRN" || TranAlias == "SCRN" || TranAlias == "SRTN" || TranAlias == "PCRN" || TranAlias == "PDRN" || TranAlias == "PRTN")
                    && !objSystemDef.AllowDiffLocInvInRtn))
                {
                    // The location is read from the first row of the first table returned for the
                    // invoice series.
                    Int64 OLocationID = BrironexConvert.ToInt64(objblGeneral.blGetSeriesDtl(BrironexConvert.ToInt64(sr["FKInvoiceSrID"])).Tables[0].Rows[0]["FKLocationID"]);
                    if (OLocationID != BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKLocationID"]))
                    {
                        ok = false;
                        drMessage dr = dsMessages.Messages.GetNewRow();
                        dr["MessageCenter"] = "Detail";
                        dr["Message"] = sr["NameToDisplay"]?.ToString() + ": Selected invoice has different location";
                        dsMessages.Messages.AddRow(dr);
                    }
                }
                ValidateDiscTax(sr);
            }

            // Return rows get the same unique-ID and remarks handling, and each is always run
            // through CheckDetail as a return row.
            if (drDetails1 != null)
            {
                foreach (drDetail sr in drDetails1)
                {
                    if ((bool)sr["IsUniqueIDApplied"] && (bool)dsInvoice.Transaction[0]["SingleUniqueID"])
                        SetSingleUniqueID(sr, dsInvoice.ProdUniqueMasReturn);

                    if ((string)sr["DiscDtl"] != "")
                    {
                        string remark = sr["Remarks"].ToString();
                        if (remark.Contains("~DISC"))
                        {
                            sr["Remarks"] = ((string)sr["Remarks"]).Remove(remark.IndexOf("DISC"), (remark.IndexOf("~DISC") + 5) - remark.IndexOf("DISC"));
                        }
                        sr["Remarks"] = sr["Remarks"].ToString() + "DISC" + (string)sr["DiscDtl"] + "~DISC";
                    }
                    if ((string)sr["PromoDtl"] != "")
                    {
                        string remark = sr["Remarks"].ToString();
                        if (remark.Contains("~PROM"))
                        {
                            sr["Remarks"] = ((string)sr["Remarks"]).Remove(remark.IndexOf("PROM"), (remark.IndexOf("~PROM") + 5) - remark.IndexOf("PROM"));
                        }
                        sr["Remarks"] = sr["Remarks"].ToString() + "PROM" + (string)sr["PromoDtl"] + "~PROM";
                    }
                    string ErrMsg = "";
                    // Results are combined with &=, so one failing return row leaves ok false.
                    ok &= CheckDetail(sr, false, true, ref ErrMsg);
                }
            }

            // Row-count checks apply only in whole-grid mode.
            if(drDetail == null)
            {
                if (CheckDetailCount)
                {
                    // A transaction needs at least one active detail row or one active billing
                    // head row.
                    drDetail[] drDetails3 = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 ");
                    drBillingHead[] dr2 = dsInvoice.BillingHeadDtl.GetSelectedRows("ModeForm <> 2 ");

                    if (drDetails3.Length == 0 && dr2.Length == 0)
                    {
                        drMessage dr = dsMessages.Messages.GetNewRow();
                        dr["MessageCenter"] = "Header";
                        dr["Message"] = SystemClass.GlobalError.GetMessage("ProdAdLes");
                        dsMessages.Messages.AddRow(dr);
                        ok = false;
                    }
                }

                if (CheckReturnCount)
                {
                    drDetail[] drDetails3 = dsInvoice.Return.GetSelectedRows("ModeForm <> 2 ");

                    if (drDetails3.Length == 0)
                    {
                        drMessage dr = dsMessages.Messages.GetNewRow();
                        dr["MessageCenter"] = "Header";
                        dr["Message"] = SystemClass.GlobalError.GetMessage("ProdAdLes");
                        dsMessages.Messages.AddRow(dr);
                        ok = false;
                    }
                }
            }

            // Any error or stock message, including ones added before this call, makes the result
            // false; warnings do not.
            if (dsMessages.Messages.Count > 0 || dsMessages.StockMessage.Count > 0)
                ok = false;

            return ok;
        }

        /// <summary>
        /// Returns zero in this class; being virtual, a subclass may override it to supply the
        /// quantity still due on an order line.
        /// </summary>
        public virtual decimal blGetOrderDueQty(Int64 FKSeriesID, Int64 FKInvID, Int64 SrNo)
        {
            return 0;
        }

        /// <summary>
        /// Adds a warning, not an error, when the row's tax is marked "D" and its DiscDate is on or
        /// before the transaction entry date, so a tax discontinued the same day already warns.
        /// </summary>
        private void ValidateDiscTax(drDetail drDtl)
        {
            if (BrironexConvert.ToInt64(drDtl["FKTaxID"]) > 0)
            {
                drTaxMaster drTax = FindTaxRow(BrironexConvert.ToInt64(drDtl["FKTaxID"]));
                if (BrironexConvert.ToString(drTax["Status"]) == "D" && BrironexConvert.ToDateTime(drTax["DiscDate"]) <= dsInvoice.Transaction[0].EntryDate)
                {
                    drMessage dr = dsMessages.Warnings.GetNewRow();
                    dr["MessageCenter"] = "Detail";
                    dr["Message"] = "Tax " + drTax["Code"]?.ToString() + " is discontinued.";
                    dsMessages.Warnings.AddRow(dr);
                }
            }
        }

        /// <summary>
        /// Asks uspValidateInvLock for the lock details that match the given customer, refer-by,
        /// location, product and lot, and returns them merged into a new typed table.
        /// </summary>
        protected dtLockDtl ValidateLock(Int64 FKCustomerID, Int64 FKReferByID, Int64 FKLocationID, Int64 FKProdID, Int64 FKLotID)
        {
            dtLockDtl dtLockDtls = new dtLockDtl();

            String[] paramName = { "FKCustomerID", "FKReferByID", "FKLocationID", "FKProdID", "FKLotID" };
            Object[] InParam = { FKCustomerID, FKReferByID, FKLocationID, FKProdID, FKLotID };
            dtLockDtls.Merge(SystemClass.GlobalConnection.GetDataTable("uspValidateInvLock", paramName, InParam, ConnectionString));
            return dtLockDtls;
        }

        /// <summary>
        /// Builds the table sent as the SKUDetail parameter of uspDistInvGetLot; column names and
        /// types are those the procedure is sent.
        /// </summary>
        protected static DataTable CreateSKUDetail()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("FKProdID", typeof(Int64));
            dt.Columns.Add("Barcode", typeof(Int64));
            dt.Columns.Add("Qty", typeof(decimal));
            dt.Columns.Add("pQty", typeof(decimal));
            dt.Columns.Add("FKLocationID", typeof(Int64));
            dt.Columns.Add("FKLotID", typeof(Int64));
            dt.Columns.Add("InvoiceDate", typeof(DateTime));
            dt.Columns.Add("MRP", typeof(decimal));
            dt.Columns.Add("Batch", typeof(string));
            dt.Columns.Add("Color", typeof(string));
            dt.Columns.Add("ExcludeLots", typeof(string));
            dt.Columns.Add("DtlSrNo", typeof(int));

            return dt;
        }

        /// <summary>
        /// Adds stock lines for one row. Only quantity beyond what was already saved on the same
        /// lot counts, and when the lot changed since saving the old lot gets its own line so its
        /// earlier quantity is accounted for.
        /// </summary>
        protected void SetSKURow(DataTable dtSKUDetail, drDetail dr)
        {
            decimal TotalQty = 0;
            decimal pTotalQty = 0;
            string sExcludeLots = "";

            TotalQty = (decimal)dr["TotalQty"];
            // The saved quantity is subtracted only when not in draft mode and the lot is
            // unchanged. Example: TotalQty 10, pTotalQty 4 gives 6, so a line is written; TotalQty
            // 4 against 4 writes nothing.
            if (!(bool)(dsInvoice.Transaction[0]["DraftMode"]) && (long)dr["pFKLotID"] == (long)dr["FKLotID"])
                pTotalQty = (decimal)dr["pTotalQty"];

            if (TotalQty - pTotalQty > 0)
            {
                DataRow drSKU = dtSKUDetail.NewRow();
                DataRow[] drsku = dtSKUDetail.Select("FKProdID=" + dr["FKProdID"]?.ToString() + " And FKLotID=" + dr["FKLotID"]?.ToString() + " And FKLocationID=" + dr["FKLocationID"]?.ToString());
                // A line already present for the same product, lot and location is merged by
                // adding the full TotalQty and pTotalQty to it.
                if (drsku.Length > 0)
                {
                    drsku[0]["Qty"] = (decimal)drsku[0]["Qty"] + TotalQty;
                    drsku[0]["pQty"] = (decimal)drsku[0]["pQty"] + pTotalQty;
                }
                else
                {
                    // ExcludeLots lists the other lots the same product already uses at this
                    // location in rows with ModeForm 0; a null lot is read as 0 and skipped.
                    DataRow[] drLots = dr.Table.Select("ModeForm=0 And FKProdID = " + ((long)dr["FKProdID"]).ToString() + " And IsNull(FKLotID,0) <> " + ((long)dr["FKLotID"]).ToString() + " And FKLocationID=" + ((long)dr["FKLocationID"]).ToString());
                    foreach (DataRow drLot in drLots)
                    {
                        // Each lot ID is padded to 15 characters and followed by a comma, so lots
                        // 7 and 12 give "7" plus 14 spaces, a comma, then "12" plus 13 spaces once
                        // the trailing comma is cut.
                        if ((long)drLot["FKLotID"] != 0)
                            sExcludeLots += (drLot["FKLotID"].ToString()).PadRight(15, ' ') + ",";
                    }
                    if (sExcludeLots.Length > 0)
                        sExcludeLots = sExcludeLots.Substring(0, sExcludeLots.Length - 1);

                    drSKU["FKProdID"] = dr["FKProdID"];
                    drSKU["Barcode"] = dr["Barcode"];
                    drSKU["Qty"] = dr["TotalQty"];
                    drSKU["pQty"] = pTotalQty;
                    drSKU["FKLocationID"] = dr["FKLocationID"];
                    drSKU["FKLotID"] = dr["FKLotID"];
                    // Purchases send no invoice date; other transactions send the entry date.
                    if (TranType == 'P')
                        drSKU["InvoiceDate"] = System.DBNull.Value;
                    else
                        drSKU["InvoiceDate"] = dsInvoice.Transaction[0]["EntryDate"];
                    drSKU["MRP"] = dr["MRP"];
                    drSKU["Batch"] = dr["Batch"];
                    drSKU["Color"] = dr["Color"];
                    drSKU["ExcludeLots"] = sExcludeLots;
                    drSKU["DtlSrNo"] = dr["SrNo"];

                    dtSKUDetail.Rows.Add(drSKU);
                }
            }
            // When the lot was changed on a saved row, the previous lot gets a line with Qty 0 and
            // the saved quantity as pQty.
            if (!(bool)dsInvoice.Transaction[0]["DraftMode"] && (long)dr["pFKLotID"] > 0 && (long)dr["pFKLotID"] != (long)dr["FKLotID"])
            {
                DataRow drSKU = dtSKUDetail.NewRow();
                Int64 DtlSrNo = (long)dr["SrNo"];
                DataRow[] drsku = dtSKUDetail.Select("FKProdID=" + dr["FKProdID"]?.ToString() + " And FKLotID=" + dr["FKLotID"]?.ToString() + " And FKLocationID=" + dr["FKLocationID"]?.ToString());
                // The line for the old lot keeps the DtlSrNo of the new lot's line if one exists,
                // so both lines point to the same detail row.
                if (drsku.Length > 0)
                    DtlSrNo = (int)drsku[0]["DtlSrNo"];
                drsku = dtSKUDetail.Select("FKProdID=" + dr["FKProdID"]?.ToString() + " And FKLotID=" + dr["pFKLotID"]?.ToString() + " And FKLocationID=" + dr["FKLocationID"]?.ToString());
                if (drsku.Length > 0)
                    drsku[0]["pQty"] = (decimal)drsku[0]["pQty"] + (decimal)dr["pTotalQty"];
                else
                {
                    sExcludeLots = "";
                    DataRow[] drLots = dr.Table.Select("ModeForm=0 And FKProdID = " + ((long)dr["FKProdID"]).ToString() + " And IsNull(FKLotID,0) <> " + ((long)dr["pFKLotID"]).ToString() + " And FKLocationID=" + ((long)dr["FKLocationID"]).ToString());
                    foreach (DataRow drLot in drLots)
                    {
                        if ((long)drLot["FKLotID"] != 0)
                            sExcludeLots += (drLot["FKLotID"].ToString()).PadRight(15, ' ') + ",";
                    }
                    if (sExcludeLots.Length > 0)
                        sExcludeLots = sExcludeLots.Substring(0, sExcludeLots.Length - 1);

                    drSKU["FKProdID"] = dr["FKProdID"];
                    drSKU["Barcode"] = dr["Barcode"];
                    drSKU["Qty"] = 0;
                    drSKU["pQty"] = dr["pTotalQty"];
                    drSKU["FKLocationID"] = dr["FKLocationID"];
                    drSKU["FKLotID"] = dr["pFKLotID"];
                    if (TranType == 'P')
                        drSKU["InvoiceDate"] = System.DBNull.Value;
                    else
                        drSKU["InvoiceDate"] = dsInvoice.Transaction[0]["EntryDate"];
                    drSKU["MRP"] = dr["MRP"];
                    drSKU["Batch"] = dr["Batch"];
                    drSKU["Color"] = dr["Color"];
                    drSKU["ExcludeLots"] = sExcludeLots;
                    drSKU["DtlSrNo"] = DtlSrNo;

                    dtSKUDetail.Rows.Add(drSKU);
                }
            }
        }

        /// <summary>
        /// Clears trade, scheme or lot discount on rows whose discount amount exceeds the total of
        /// all rows sharing the same discount ID, then recalculates those rows and the grid totals.
        /// </summary>
        private void CheckDiscounts()
        {
            Int64 DiscID = 0;
            decimal dDiscAmt = 0;
            bool pChanged = false;
            bool ChangedInd = false;
            drDetail[] drDetails = dsInvoice.Detail.GetSelectedRows("DiscDtl<>''", "SrNo");
            foreach (drDetail dr in drDetails)
            {
                // DiscDtl holds "ID", a 20-character discount ID from position 2, and a
                // 20-character amount from position 27; the same layout is rebuilt in the Like
                // filter below.
                DiscID = BrironexConvert.ToInt64(((string)dr["DiscDtl"]).Substring(2, 20));
                if (DiscID > 0)
                {
                    pChanged = false;
                    dDiscAmt = BrironexConvert.ToDecimal(((string)dr["DiscDtl"]).Substring(27, 20));
                    if (dDiscAmt > 0)
                    {
                        // The TDM, SDM and LDM markers keep trade, scheme and lot discount from
                        // being cleared. For ID 15, the filter matches DiscDtl starting with
                        // "ID15" plus 18 spaces, and an amount above the summed totals of those
                        // rows clears the discount.
                        if (!(((string)dr["DiscDtl"]).Contains("TDM")) && (dDiscAmt > BrironexConvert.ToDecimal(((DataTable)dsInvoice.Detail).Compute("Sum(TotalAftDisc)+Sum(TradeDiscAmt)+Sum(SchemeDiscAmt)+Sum(LotDisc)", "DiscDtl Like 'ID" + DiscID.ToString().PadRight(20, ' ') + "%'"))))
                        {
                            dr["TradeDisc"] = 0;
                            pChanged = true;
                            ChangedInd = true;
                        }
                        if (!(((string)dr["DiscDtl"]).Contains("SDM")) && (dDiscAmt > BrironexConvert.ToDecimal(((DataTable)dsInvoice.Detail).Compute("Sum(TotalAftDisc)+Sum(TradeDiscAmt)+Sum(SchemeDiscAmt)+Sum(LotDisc)", "DiscDtl Like 'ID" + DiscID.ToString().PadRight(20, ' ') + "%'"))))
                        {
                            dr["SchemeDisc"] = 0;
                            pChanged = true;
                            ChangedInd = true;
                        }
                        if (!(((string)dr["DiscDtl"]).Contains("LDM")) && (dDiscAmt > BrironexConvert.ToDecimal(((DataTable)dsInvoice.Detail).Compute("Sum(TotalAftDisc)+Sum(TradeDiscAmt)+Sum(SchemeDiscAmt)+Sum(LotDisc)", "DiscDtl Like 'ID" + DiscID.ToString().PadRight(20, ' ') + "%'"))))
                        {
                            dr["LotDisc"] = 0;
                            pChanged = true;
                            ChangedInd = true;
                        }
                        // Only changed rows are recalculated.
                        if (pChanged)
                            blCalculateExpression(dr, TranType);
                    }
                }
            }
            // Return rows get the same check against sums over the Return table.
            drDetails = dsInvoice.Return.GetSelectedRows("DiscDtl<>''", "SrNo");
            foreach (drDetail dr in drDetails)
            {
                DiscID = BrironexConvert.ToInt64(((string)dr["DiscDtl"]).Substring(2, 20));
                if (DiscID > 0)
                {
                    pChanged = false;
                    dDiscAmt = BrironexConvert.ToDecimal(((string)dr["DiscDtl"]).Substring(27, 20));
                    if (dDiscAmt > 0)
                    {
                        if (!(((string)dr["DiscDtl"]).Contains("TDM")) && (dDiscAmt > BrironexConvert.ToDecimal(((DataTable)dsInvoice.Return).Compute("Sum(TotalAftDisc)+Sum(TradeDiscAmt)+Sum(SchemeDiscAmt)+Sum(LotDisc)", "DiscDtl Like 'ID" + DiscID.ToString().PadRight(20, ' ') + "%'"))))
                        {
                            dr["TradeDisc"] = 0;
                            pChanged = true;
                            ChangedInd = true;
                        }
                        if (!(((string)dr["DiscDtl"]).Contains("SDM")) && (dDiscAmt > BrironexConvert.ToDecimal(((DataTable)dsInvoice.Return).Compute("Sum(TotalAftDisc)+Sum(TradeDiscAmt)+Sum(SchemeDiscAmt)+Sum(LotDisc)", "DiscDtl Like 'ID" + DiscID.ToString().PadRight(20, ' ') + "%'"))))
                        {
                            dr["SchemeDisc"] = 0;
                            pChanged = true;
                            ChangedInd = true;
                        }
                        if (!(((string)dr["DiscDtl"]).Contains("LDM")) && (dDiscAmt > BrironexConvert.ToDecimal(((DataTable)dsInvoice.Return).Compute("Sum(TotalAftDisc)+Sum(TradeDiscAmt)+Sum(SchemeDiscAmt)+Sum(LotDisc)", "DiscDtl Like 'ID" + DiscID.ToString().PadRight(20, ' ') + "%'"))))
                        {
                            dr["LotDisc"] = 0;
                            pChanged = true;
                            ChangedInd = true;
                        }
                        if (pChanged)
                            blCalculateExpression(dr, TranType);
                    }
                }
            }
            // Grid totals are refreshed once, and only if some discount was cleared in either
            // table.
            if (ChangedInd)
                blSetTotalForGrid();
        }
    }
}
