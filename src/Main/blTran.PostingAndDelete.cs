/*
 * Handles the save-side and delete-side work of a transaction held in dsInvoice. It pushes
 * already-purchased detail and return rows into a purchase challan, posts the accounting voucher
 * and builds each detail row's comma list of unit ids. It also checks entry dates and references
 * and wraps the stored procedures for delete, cancel, draft conversion, lists and party details.
 * Most methods read the header from dsInvoice.Transaction[0], so that table must hold a row before
 * they run. Database work goes through SystemClass.GlobalConnection with parallel name and value
 * arrays matched by position, and delete, cancel and draft calls add a DBName parameter only when
 * ExtraParamArray is set.
 */
using System;
using System.Linq;
using BrironexDataControls.DataSets;
using GeneralClass;
using BL.CommonUI;
using BL.Inventory;
using BL.Account;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        /// <summary>
        /// Saves the sale rows flagged IsAlreadyPurchased as a purchase challan through
        /// objPurchase, detail rows first and then return rows. When AutoAlreadyPurchase is off, it
        /// reads the saved challan back and copies its barcodes and lots onto the sale rows. It
        /// returns false only when the challan fails validation, with the messages joined into
        /// ErrorMessage; an unsaved challan only sets ErrorMessage and still returns true. When
        /// dsInvoice.Detail is null it does nothing and returns true.
        /// </summary>
        private bool blSaveAlreadyPurchase(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            bool Flag = true;
            if (dsInvoice.Detail != null)
            {
                try
                {
                    // One table of SKU keys collects the rows whose lots must be looked up, and it
                    // is sent in a single call to the lot procedure.
                    System.Data.DataTable dtSKU = CreateSKUDetail();
                    // Rows with ModeForm 2 are left out. dr holds the rows to push, while dr1 only
                    // decides whether the challan is built and validated.
                    var dr = dsInvoice.Detail.GetSelectedRows("IsAlreadyPurchased = 1 And ModeForm <> 2", "SrNo");
                    var dr1 = dsInvoice.Detail.GetSelectedRows("AutoAlreadyPurchased = 1 And ModeForm <> 2", "SrNo");
                    if (dr.Length != 0)
                    {
                        // The purchase object is created once and kept in the objPurchase field,
                        // so the return pass below works with the same instance and the challan it
                        // holds.
                        if (objPurchase == null)
                        {
                            objPurchase = new BL.Purchase.blPurchaseChallan(ConnectionString, objSystemDef, objReturnTypes);
                        }
                        // The challan is built from the detail table and validated only when the
                        // auto setting is on or some row was auto-marked. Otherwise objPurchase
                        // keeps the dsInvoice it already has, and the header check below decides
                        // whether anything is saved.
                        if (objSystemDef.AutoAlreadyPurchase || dr1.Length !=0)
                        {
                            objPurchase.blSetPurchaseChallan(dsInvoice, dsInvoice.Detail.TableName);
                            objPurchase.blValidData(true);
                            if (objPurchase.dsMessages.Messages.Rows.Count > 0)
                            {
                                foreach (drMessage m in objPurchase.dsMessages.Messages.Rows)
                                {
                                    ErrorMessage = ErrorMessage + m.Message + " ";
                                }
                                return false;
                            }
                        }
                        // A challan with no header row counts as not saved properly: the error
                        // text is set, but the method still goes on to the return rows.
                        if (objPurchase.dsInvoice != null && objPurchase.dsInvoice.Tables.Count > 0 && objPurchase.dsInvoice.Tables[0].Rows.Count > 0)
                        {
                            objPurchase.blSaveData(GenerateNewLotNo, ref ErrorMessage);
                            if (!objSystemDef.AutoAlreadyPurchase)
                            {
                                // Reloads the saved challan by its series and id, so each sale row
                                // can be matched to the challan row whose SrNo equals the sale
                                // row's SalesSrNo.
                                objPurchase.blGetAlreadyPurchaseDtl(objPurchase.dsInvoice.Transaction[0].FKSeriesID, objPurchase.dsInvoice.Transaction[0].PKInvID);
                                foreach (drDetail d in dr)
                                {
                                    var drD = objPurchase.dsInvoice.Detail.GetSelectedRows("SrNo=" + d["SalesSrNo"]?.ToString());
                                    if (drD.Length != 0)
                                    {
                                        // If saving changed the barcode, the old lot no longer
                                        // applies, so FKLotID is reset to 0 to force a lot lookup.
                                        // For example, a sale row with barcode 1001 and a challan
                                        // row with 1005 leaves the sale row with barcode 1005 and
                                        // lot 0.
                                        if ((long)d["Barcode"] != (long)drD[0]["Barcode"])
                                        {
                                            d["Barcode"] = drD[0]["Barcode"];
                                            d.FKLotID = 0;
                                        }
                                        if (d.FKLotID == 0)
                                        {
                                            // Loads the product and the batch for the challan
                                            // row's lot into dsProduct at the challan's entry
                                            // date, so the lot details can be copied onto the sale
                                            // row.
                                            objblProduct.blGetProductByBarcode(dsProduct, "", (long)d["FKLocationID"], (long)d["FKProdID"], drD[0].FKLotID, false, objPurchase.dsInvoice.Transaction[0].EntryDate, 0, false, TranAlias, false, true);
                                            var drLb = dsProduct.Batch.GetSelectedRows("PKLotID=" + drD[0].FKLotID.ToString());
                                            if (drLb.Length != 0)
                                            {
                                                blSetLotInfo(d, drLb[0], true, "FKLotID", false, true);
                                            }
                                        }
                                        // Each matched row goes into the SKU table, whether or not
                                        // its lot was reset.
                                        SetSKURow(dtSKU, d);
                                    }
                                }
                                if (dtSKU != null && dtSKU.Rows.Count > 0)
                                {
                                    string[] strParamLot = new string[] { "SKUDetail", "LocationID", "AutoIssue", "CheckExpiry" };
                                    // The location comes from the first row of the invoice's first
                                    // table and applies to all rows sent.
                                    object[] objValueLot = new object[] { dtSKU, (long)dsInvoice.Tables[0].Rows[0]["FKLocationID"], false, false };
                                    // The lot result is stored in the dsLots field before
                                    // blGetLotNew runs on each flagged row.
                                    dsLots = SystemClass.GlobalConnection.GetDataSet("uspDistInvGetLot", strParamLot, objValueLot, ConnectionString);

                                    foreach (drDetail d in dr)
                                    {
                                        blGetLotNew(d, true, dsInvoice.Detail, dsInvoice.ProdUniqueMas, true);
                                    }
                                }
                                // Totals and payment options are recomputed because barcodes and
                                // lots on the detail rows may have changed.
                                blSetTotalForGrid();
                                blSetPaymentOptions();
                            }
                        }
                        else
                        {
                            ErrorMessage = SystemClass.GlobalError.GetMessage("NtSaveProper");
                        }
                    }
                    // Empties the SKU table so the return pass sends only its own rows.
                    dtSKU.Clear();
                    // The return pass repeats the detail steps against dsInvoice.Return, but it
                    // has no validation step and does not reset payment options.
                    dr = dsInvoice.Return.GetSelectedRows("IsAlreadyPurchased = 1 And ModeForm <> 2", "SrNo");
                    if (dr.Length != 0)
                    {
                        // Only with the auto setting is the challan rebuilt from the return table;
                        // otherwise the challan objPurchase already holds is used.
                        if(objSystemDef.AutoAlreadyPurchase)
                        { 
                            objPurchase.blSetPurchaseChallan(dsInvoice, dsInvoice.Return.TableName);
                        }
                        if (objPurchase.dsInvoice != null && objPurchase.dsInvoice.Tables.Count > 0 && objPurchase.dsInvoice.Tables[0].Rows.Count > 0)
                        {
                            objPurchase.blSaveData(GenerateNewLotNo, ref ErrorMessage);
                            if (!objSystemDef.AutoAlreadyPurchase)
                            {
                                objPurchase.blGetAlreadyPurchaseDtl(objPurchase.dsInvoice.Transaction[0].FKSeriesID, objPurchase.dsInvoice.Transaction[0].PKInvID);
                                foreach (drDetail d in dr)
                                {
                                    var drD = objPurchase.dsInvoice.Detail.GetSelectedRows("SrNo=" + d["SalesSrNo"]?.ToString());
                                    if (drD.Length != 0)
                                    {
                                        if ((long)d["Barcode"] != (long)drD[0]["Barcode"])
                                        {
                                            d["Barcode"] = drD[0]["Barcode"];
                                            d.FKLotID = 0;
                                        }
                                        if (d.FKLotID == 0)
                                        {
                                            objblProduct.blGetProductByBarcode(dsProduct, "", (long)d["FKLocationID"], (long)d["FKProdID"], drD[0].FKLotID, false, objPurchase.dsInvoice.Transaction[0].EntryDate, 0, false, TranAlias, false, true);
                                            var drLb = dsProduct.Batch.GetSelectedRows("PKLotID=" + drD[0].FKLotID.ToString());
                                            if (drLb.Length != 0)
                                            {
                                                blSetLotInfo(d, drLb[0], true, "FKLotID", false, true);
                                            }
                                        }
                                        SetSKURow(dtSKU, d);
                                    }
                                }
                                if (dtSKU != null && dtSKU.Rows.Count > 0)
                                {

                                    string[] strParamLot = new string[] { "SKUDetail", "LocationID", "AutoIssue", "CheckExpiry" };
                                    object[] objValueLot = new object[] { dtSKU, (long)dsInvoice.Tables[0].Rows[0]["FKLocationID"], false, false };
                                    dsLots = SystemClass.GlobalConnection.GetDataSet("uspDistInvGetLot", strParamLot, objValueLot, ConnectionString);
                                    foreach (drDetail d in dr)
                                    {
                                        // Return rows are matched against the return unique-id
                                        // table instead of the detail one.
                                        blGetLotNew(d, true, dsInvoice.Return, dsInvoice.ProdUniqueMasReturn, true);
                                    }
                                }
                                blSetTotalForGrid();
                            }
                        }
                        else
                        {
                            ErrorMessage = SystemClass.GlobalError.GetMessage("NtSaveProper");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Flag = false;
                    // Logs the failure with the whole dataset as XML, then rethrows, so callers
                    // see the exception rather than a false result.
                    SystemClass.GlobalError.ErrorHandling("NtSaveProper", ex, true, ex.Message + dsInvoice.GetXml(), "blSalesInvoice__blSetPurchaseChallan");
                    throw ex;
                }
            }
            return Flag;
        }
        /// <summary>
        /// Builds the voucher narration and posts the invoice through blVouchers, but only when the
        /// header has PostInAc set and is not a draft. A voucher whose amount comes out as zero is
        /// dropped. The method returns true on every path and does not write ErrorMsg.
        /// </summary>
        public virtual bool blPostingAccount(ref string ErrorMsg)
        {
            if ((dsInvoice.Transaction[0].PostInAc && !dsInvoice.Transaction[0].DraftMode))
            {
                blVouchers objblVoucher = new blVouchers(ConnectionString, objSystemDef, objReturnTypes);
                string strComboAdjNarration = "";
                string strComboAdvanceAdjNarration = "";


                // Narration is a field, so the cheque number and the adjustment texts are appended
                // to whatever it already holds.
                if (dsInvoice.Transaction[0].Cheque)
                    Narration = Narration + " Cheque No " + dsInvoice.Transaction[0].ChequeNo;

                foreach (drAdjustments row1 in dsInvoice.AdjustmentsHdr)
                {
                    if (row1.ModeForm != 2)
                    {
                        // Only the part of EntryNo before the first double space is used. For
                        // example, entry "CN/12  ABC" with amount 500 adds " Cr/Dr Note: CN/12
                        // Amount: 500 ,".
                        strComboAdjNarration += " Cr/Dr Note: " + row1.EntryNo.Substring(0, row1.EntryNo.IndexOf("  ")) + " Amount: " + row1.AdjAmt + " ,";

                    }
                }
                SystemClass.General.RemoveLastComma(ref strComboAdjNarration);

                foreach (drAdvanceAdj row2 in dsInvoice.AdvanceAdj)
                {
                    if (row2.ModeForm != 2)
                    {
                        // A TranType of 'P' labels advances as Payment; any other type labels them
                        // as Receipt.
                        strComboAdvanceAdjNarration += ((TranType == 'P') ? " Payment " : " Receipt")  + ":" + row2.EntryNo + " Amount: " + row2.Amount + " ,";

                    }
                }
                SystemClass.General.RemoveLastComma(ref strComboAdvanceAdjNarration);

                Narration = Narration + strComboAdjNarration + strComboAdvanceAdjNarration;

                // A credit card sale that has no posting account takes the posting id from its
                // card type master before the voucher is built.
                if (dsInvoice.Transaction[0].CreditCard && dsInvoice.Transaction[0].FKCreditCardPostID == 0)
                {
                    blCrCardTypeMaster objCrCards = new blCrCardTypeMaster(ConnectionString, objSystemDef, objReturnTypes);
                    objCrCards.blGetUniqueData((long)dsInvoice.Transaction[0].FKBankCreditCardID,SystemClass.General.FormMode.Modify);
                    if (objCrCards.dsCreditCardType.CreditCardType_Mas.Count > 0)
                    {
                        dsInvoice.Transaction[0].FKCreditCardPostID = objCrCards.dsCreditCardType.CreditCardType_Mas[0].FKPostingID;
                    }
                    objCrCards = null;
                }
                objblVoucher.blPostingAccount(dsInvoice, Narration, TranAlias, TranType);

                // A zero amount means there is nothing to post. A saved invoice (PKInvID above 0)
                // has its stored voucher deleted, and both voucher tables are cleared so no empty
                // voucher is kept.
                if (dsInvoice.VoucherTrn[0].VoucherAmt == (decimal)0.0)
                {
                    if (dsInvoice.Transaction[0].PKInvID > 0 && dsInvoice.VoucherTrn.Count > 0)
                    {
                        objblVoucher.blVoucherMasDelete(dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].PKInvID);
                    }
                    dsInvoice.VoucherTrn.Clear();
                    dsInvoice.VoucherDtl.Clear();
                }
            }
            return true;
        }
        /// <summary>
        /// Fills the UniqueID column of each detail row not marked ModeForm 2 from the matching
        /// rows of dtProdUnique.
        /// </summary>
        public void SetUniqueIDs(dtDetail dtDetail, dtProdUnique dtProdUnique, bool IsReturn)
        {
            drDetail[] dr = dtDetail.GetSelectedRows("ModeForm <> 2");
            foreach (drDetail drDtl in dr)
            {
                SetUniqueID(drDtl, dtProdUnique);
            }
        }
        /// <summary>
        /// Picks the unit rows for one detail row by stock direction and challan link, then joins
        /// their distinct UniqueID values with commas into the row's UniqueID column. When nothing
        /// matches, an empty string is written.
        /// </summary>
        private void SetUniqueID(drDetail drDtl, dtProdUnique dtProdUnique)
        {
            drProdUnique[] drU;
            long FKChallanID, SrNo;
            string strUniqueID = "";
            FKChallanID = drDtl.FKChallanID;
            SrNo = (long)drDtl["SrNo"];
            strUniqueID = "";
            // Inward rows ('I') match units by the in-transaction serial. All other rows match by
            // lot and out-transaction serial and also need a non-zero PKProdUniqueID.
            if ((char)drDtl["StockFlag"] == 'I')
            {
                // A row linked to a challan matches on the challan's serial plus this row's SrNo
                // as the reference. For example, ChallanSrNo 3 and SrNo 7 give InTrnSrNo=3 And
                // RefInTrnSrNo=7.
                if (FKChallanID != 0)
                {
                    drU = dtProdUnique.GetSelectedRows("FKProdID=" + ((long)drDtl["FKProdID"]).ToString() + " And (InTrnSrNo=" + drDtl.ChallanSrNo.ToString()  + " And RefInTrnSrNo =" + ((long)drDtl["SrNo"]).ToString() +" )" +
                    "And ModeForm<>2 And (Sold Is Null OR Sold=true)");
                }
                else
                {
                    drU = dtProdUnique.GetSelectedRows("FKProdID=" + ((long)drDtl["FKProdID"]).ToString() + " And (InTrnSrNo=" + ((long)drDtl["SrNo"]).ToString() + ")" +
                    " And ModeForm<>2 And (Sold Is Null OR Sold=true)");
                }
            }
            else
            {
                if (FKChallanID != 0)
                {
                    drU = dtProdUnique.GetSelectedRows("FKProdID=" + ((long)drDtl["FKProdID"]).ToString() + " And FKLotID=" + drDtl.FKLotID.ToString() + " And (OutTrnSrNo=" + drDtl.ChallanSrNo.ToString() + " And RefOutTrnSrNo =" + ((long)drDtl["SrNo"]).ToString()  + ")" +
                    " And ModeForm<>2 And (Sold Is Null OR Sold=true) And IsNull(PKProdUniqueID,0)<>0");
                }
                else
                {
                    drU = dtProdUnique.GetSelectedRows("FKProdID=" + ((long)drDtl["FKProdID"]).ToString() + " And FKLotID=" + drDtl.FKLotID.ToString() + " And (OutTrnSrNo=" + ((long)drDtl["SrNo"]).ToString() + ")" +
                    " And ModeForm<>2 And (Sold Is Null OR Sold=true) And IsNull(PKProdUniqueID,0)<>0");
                }
            }

            foreach (drProdUnique d in drU)
            {
                // Duplicates are skipped, giving a comma list such as "A1,B2" from units A1, B2,
                // A1. An id that ends another id already in the list, such as "1" after "11",
                // is still added.
                if (!("," + strUniqueID).Contains("," + d.UniqueID + ","))
                    strUniqueID = strUniqueID + d.UniqueID + ",";
            }
            // Removes the trailing comma, so "A1,B2," becomes "A1,B2".
            if (strUniqueID.Length > 0)
            {
                strUniqueID = strUniqueID.Substring(0, strUniqueID.Length - 1);
            }
            drDtl["UniqueID"] = strUniqueID;
        }
        /// <summary>
        /// Runs uspGetDeleteRight for the header's series and entry date, with the time part
        /// removed, and returns the table it gives back.
        /// </summary>
        public System.Data.DataTable blGetSeriesLockedStaus()
        {
            string[] strParam = new string[] { "FKSeriesID", "EntryDate" };
            object[] strValues = new object[] { dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].EntryDate.Date };
            return SystemClass.GlobalConnection.GetDataTable("uspGetDeleteRight", strParam, strValues, ConnectionString);

        }
        /// <summary>
        /// Checks the header's entry date against the neighbouring entries of the same series
        /// returned by uspGetLastEntryDate. When the date falls outside the allowed range, it adds
        /// an "Invalid Date" message to dsMessages and returns false. A missing previous or next
        /// date is replaced by the entry date itself, so that bound passes, and an empty result
        /// returns true.
        /// </summary>
        public  bool blIsEntryDateCorrect()
        {
            bool retValue = true;

            DateTime PrevDate;
            DateTime NextDate;
            string[] strParameter = new string[] { "TableName", "ColName","ColValue", "FKseriesID", "EntryDate", "EntryNo" };
            object[] strValue = new object[] { TranTableName, UniqueColumn, dsInvoice.Transaction[0].PKInvID, dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].EntryDate.Date, dsInvoice.Transaction[0].EntryNo };
            System.Data.DataSet dst = SystemClass.GlobalConnection.GetDataSet("uspGetLastEntryDate", strParameter, strValue, ConnectionString);
            if (dst.Tables.Count > 0 && dst.Tables[0].Rows.Count > 0)
            {
                bool blDraftMode = GeneralClass.BrironexConvert.ToBoolean(dst.Tables[0].Rows[0]["DraftMode"]);
                if (dst.Tables[0].Rows[0]["prevEntryDate"] == DBNull.Value)
                    PrevDate = dsInvoice.Transaction[0].EntryDate.Date;
                else
                    PrevDate = GeneralClass.BrironexConvert.ToDateTime(dst.Tables[0].Rows[0]["prevEntryDate"]);

                if (dst.Tables[0].Rows[0]["NextEntryDate"] == DBNull.Value)
                    NextDate = dsInvoice.Transaction[0].EntryDate.Date;
                else
                    NextDate = GeneralClass.BrironexConvert.ToDateTime(dst.Tables[0].Rows[0]["NextEntryDate"]);

                // In draft mode the date may not be earlier than the next entry's date.
                if(blDraftMode)
                {
                    if (dsInvoice.Transaction[0].EntryDate.Date < NextDate.Date)
                    {
                        retValue = false;
                        blSetErrorMessage(dsMessages, "Entries Generated On Next Dates (" + GeneralClass.BrironexConvert.ToDateTime(NextDate).GetDateTimeFormats()[8] + ") , Prevoius Date Entries Not Allowed", "Invalid Date");
                    }
                }
                else if (dsInvoice.Transaction[0].PKInvID == 0)
                {
                    // A new entry (PKInvID 0) may not be dated before the previous entry.
                    if (dsInvoice.Transaction[0].EntryDate.Date < PrevDate.Date)
                    {
                        retValue = false;
                        blSetErrorMessage(dsMessages, "Entries Generated On Next Dates (" + GeneralClass.BrironexConvert.ToDateTime(PrevDate).GetDateTimeFormats()[8] + ") , Prevoius Date Entries Not Allowed", "Invalid Date");
                    }
                }
                else
                {
                    // An existing entry must stay between its neighbours, with both ends allowed.
                    // For example, with the previous entry on day 5 and the next on day 9, days 5
                    // to 9 pass, while day 4 or day 10 fails with the matching message.
                    if (dsInvoice.Transaction[0].EntryDate.Date < PrevDate.Date || dsInvoice.Transaction[0].EntryDate.Date > NextDate.Date)
                    {
                        retValue = false;
                        if (dsInvoice.Transaction[0].EntryDate.Date < PrevDate)
                            blSetErrorMessage(dsMessages, "Entry Date Cannot Less Than " + GeneralClass.BrironexConvert.ToDateTime(PrevDate).GetDateTimeFormats()[8], "Invalid Date");
                        else if (dsInvoice.Transaction[0].EntryDate.Date > NextDate)
                            blSetErrorMessage(dsMessages, "Entry Date Cannot Greater Than " + GeneralClass.BrironexConvert.ToDateTime(NextDate).GetDateTimeFormats()[8], "Invalid Date");
                    }
                }
            }
            return retValue;
        }
        /// <summary>
        /// Runs DeleteDataSP with locking and returns its numeric result. When ExtraParamArray is
        /// set, the global gblstrImageDBName value is added as DBName.
        /// </summary>
        public virtual long blDeleteData(long FKSeriesID, long nUID, object DateModified)
        {
            long ret = 0;
            if (ExtraParamArray == null)
            {
                string[] strParam = new string[] { "FKSeriesID", "PKID", "FKFormID", "DateModified" };
                // The form id is read from the dataset's "Tag" extended property; a missing tag is
                // converted by BrironexConvert.ToInt32.
                object[] value = new object[] { FKSeriesID, nUID, GeneralClass.BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]), DateModified };

                ret = SystemClass.GlobalConnection.ExecuteSPReturnWithLock(DeleteDataSP, strParam, value, ConnectionString);
            }
            else
            {
                string[] strParam = new string[] { "FKSeriesID", "PKID", "FKFormID", "DateModified", "DBName" };
                object[] value = new object[] { FKSeriesID, nUID, GeneralClass.BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]), DateModified, SystemClass.General.gblstrImageDBName };
                ret = SystemClass.GlobalConnection.ExecuteSPReturnWithLock(DeleteDataSP, strParam, value, ConnectionString);
            }
            return ret;
        }
        /// <summary>
        /// Cancel and draft conversion share one procedure and are told apart by the IsCancel flag.
        /// </summary>
        public virtual long blCancelData(long FKSeriesID, long nUID, object DateModified)
        {
            return blCancelNDraft(FKSeriesID, nUID, true, DateModified);
        }
        public virtual long blConvertToDraft(long FKSeriesID, long nUID, object DateModified = null)
        {
            return blCancelNDraft(FKSeriesID, nUID, false, DateModified);
        }
        /// <summary>
        /// Runs CancelDataSP with locking, passing TranAlias and IsCancel, adds DBName when
        /// ExtraParamArray is set, and returns the procedure's result.
        /// </summary>
        private long blCancelNDraft(long FKSeriesID, long nUID, bool IsCancel, object DateModified)
        {
            long ret = 0;
            if (ExtraParamArray == null)
            {
                string[] strParam = new string[] { "FKSeriesID", "PKID", "TranAlias", "IsCancel", "DateModified" };
                object[] value = new object[] { FKSeriesID, nUID, TranAlias, IsCancel, DateModified };
                ret = SystemClass.GlobalConnection.ExecuteSPReturnWithLock(CancelDataSP, strParam, value, ConnectionString);
            }
            else
            {
                string[] strParam = new string[] { "FKSeriesID", "PKID", "TranAlias", "IsCancel", "DateModified", "DBName" };
                object[] value = new object[] { FKSeriesID, nUID, TranAlias, IsCancel, DateModified, SystemClass.General.gblstrImageDBName };
                ret = SystemClass.GlobalConnection.ExecuteSPReturnWithLock(CancelDataSP, strParam, value, ConnectionString);
            }
            return ret;
        }
        /// <summary>
        /// Returns true when the entry must not be deleted and puts the reason in ErrorMsg. That
        /// happens when CheckRefrencesSP names a table that refers to the entry, or when removing
        /// its lots would take stock negative. An "IRN Generated" result sets ErrorMsg but returns
        /// false and still runs the stock check, which may overwrite ErrorMsg.
        /// </summary>
        public virtual bool blCheckReferences(long FKSeriesID, long nUID, ref string ErrorMsg)
        {
            bool retValue = false;
            string strTable = blCheckRef(FKSeriesID, nUID);
            if (strTable.Trim() == "IRN Generated")
            {
                ErrorMsg = strTable;
                retValue = false;
            }

            else if (strTable.Trim().Length > 0)
            {
                ErrorMsg = "Entry Exist In " + strTable;
                retValue = true;
            }

            if (!retValue)
            {
                // Which tables are checked depends on StockFlag: 'I' checks detail and return, 'O'
                // only return, and 'A' only detail. Any other flag checks nothing.
                if (StockFlag == 'I')
                {
                    strTable = blIsProdLotDeletableByQty(dsInvoice.Detail);
                    strTable += blIsProdLotDeletableByQty(dsInvoice.Return);
                }
                else if (StockFlag == 'O')
                {
                    strTable = blIsProdLotDeletableByQty(dsInvoice.Return);
                }
                else if (StockFlag == 'A')
                {
                    strTable = blIsProdLotDeletableByQty(dsInvoice.Detail);
                }
                if (strTable.Trim().Length > 0 && strTable.Trim() != "IRN Generated")
                {
                    ErrorMsg = "Stock Is Going Negative For: " + strTable;
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns an empty string when CheckRefrencesSP is not set; otherwise it returns the
        /// procedure's string result.
        /// </summary>
        public String blCheckRef(long FKSeriesID, long nUID)
        {
            string ret = "";
            if (CheckRefrencesSP != null)
            {
                String[] strParam = new String[] { "FKSeriesID", "PKID" };
                Object[] value = new Object[] { FKSeriesID, nUID };

                ret = SystemClass.GlobalConnection.ExecuteSPReturnString(CheckRefrencesSP, strParam, value, ret, ConnectionString);
            }
            return ret;
        }
        /// <summary>
        /// Returns the string from uspGetDetailRefrences for one detail serial of the entry.
        /// </summary>
        public string blGeDetailRefrences(long FKSeriesID, long nUID, long SrNo)
        {
            string ret = "";

            String[] strParam = new String[] { "FKSeriesID", "PKID", "SrNo" };
            Object[] value = new Object[] { FKSeriesID, nUID, SrNo };

            ret = SystemClass.GlobalConnection.ExecuteSPReturnString("uspGetDetailRefrences", strParam, value, ret, ConnectionString);

            return ret;
        }
        /// <summary>
        /// Runs GetDataForListSP with the caller's parallel parameter and value arrays.
        /// </summary>
        public System.Data.DataSet blGetList(string[] ParamArray, object[] ValueArray)
        {
            return SystemClass.GlobalConnection.GetDataSet(GetDataForListSP, ParamArray, ValueArray, ConnectionString);
        }
        public System.Data.DataSet blGetIDList(string[] ParamArray, object[] ValueArray)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet(GetIDListSP, ParamArray, ValueArray, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Fills dsParty from GetPartyDetailSP. CurrToDate is the entry date capped at
        /// objSystemDef.CurrTODate. FKLocationID is sent as text padded to 12 characters, so 42
        /// becomes "42" followed by ten spaces.
        /// </summary>
        public void blGetPartyDtl(dsParty dsParty, long PartyID, long FKLocationID,DateTime EntryDate)
        {
            string[] strParameter = new string[] { "FKPartyID", "TranAlias", "FKLocationID", "CurrToDate", "EntryDate" };
            object[] strValue = new object[] { PartyID, TranAlias, FKLocationID.ToString().PadRight(12, ' '), (EntryDate > objSystemDef.CurrTODate ? objSystemDef.CurrTODate : EntryDate), EntryDate };
            SystemClass.GlobalConnection.GetDataSet(dsParty, GetPartyDetailSP, strParameter, strValue, ConnectionString);
        }
        /// <summary>
        /// Works like the overload above, but takes the entry date from the header row instead of a
        /// parameter.
        /// </summary>
        public void blGetPartyDtl(dsParty dsParty, long PartyID, long FKLocationID)
        {
            string[] strParameter = new string[] { "FKPartyID", "TranAlias", "FKLocationID", "CurrToDate", "EntryDate" };
            object[] strValue = new object[] { PartyID, TranAlias, FKLocationID.ToString().PadRight(12, ' '), (dsInvoice.Transaction[0].EntryDate > objSystemDef.CurrTODate ? objSystemDef.CurrTODate : dsInvoice.Transaction[0].EntryDate), dsInvoice.Transaction[0].EntryDate };
            SystemClass.GlobalConnection.GetDataSet(dsParty, GetPartyDetailSP, strParameter, strValue, ConnectionString);
        }
        
    }
}
