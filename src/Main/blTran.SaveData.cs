/*
 * Saves one invoice-style transaction held in dsInvoice: it validates and completes the rows,
 * sends them to a stored procedure through SystemClass.GlobalConnection.SetAddDataXML, and turns
 * the outcome into a signed id plus text appended to ErrorMessage. blSaveData first runs
 * blSaveAlreadyPurchase, then fills walk-in and tax data and checks payment modes, lots, row
 * counts and posting accounts, assigns unique IDs and normalises EntryNo and EntryDate.
 * RemoveColumns and then SetTableList run before the save; when dtList ends up null or empty, the
 * whole dataset is sent instead of a table list. Class fields dtList, dtTransaction, dtDetail,
 * dtReturn, dtBillingHeadDtl, ConstraintErrMsg and AdjErrMsg are shared with the save call and are
 * cleared on the normal exit path.
 */
using System;
using System.Linq;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;


namespace BL.Main
{
	partial class blTran : blBase
	{
		#region blSaveData

		/// <summary>
		/// Returns the saved id when positive, 0 when a check fails or blSaveAlreadyPurchase
		/// refuses, -1 for "AlreadyUpd" or a saveSp result, -10 for "Unique", -11 for "ServerBusy"
		/// and -2 for other constraint messages; ErrorMessage is appended to, never replaced.
		/// </summary>
		public virtual long blSaveData(bool GenerateNewLotNo, bool ShowMsg, ref string ErrorMessage)
		{
            bool b = true;
			try
			{
                // Every later step depends on this call; a false result skips the whole save and
                // returns 0.
                b = blSaveAlreadyPurchase(GenerateNewLotNo, ref ErrorMessage);
                if (b)
                {
                    bool DraftMode = false;
                    long PkSrId = 0;
                    long FKSeriesId = 0;
					// Cleared before RemoveColumns and SetTableList run, so a list left over from
					// an earlier call cannot decide which save branch is taken.
					dtList = null;

                    if (dsInvoice.Transaction[0].AutoAddCustomer)
                    {

                    }
                    else if (dsInvoice.Transaction[0].AllowWalkIn && dsInvoice.Transaction[0].FKPartyID == 0)
                    {
                        // A walk-in sale only gets a party when a walk-in customer is configured
                        // (above 0); otherwise FKPartyID stays 0.
                        if (objSystemDef.WalkInCustomer > 0)
                        {
                            dsInvoice.Transaction[0].FKPartyID = objSystemDef.WalkInCustomer;
                            dsInvoice.Transaction[0].FKPostAccID = objSystemDef.WalkInPostinAc;
                            dsInvoice.Transaction[0].PostingAccount = objSystemDef.WalkInAccount;
                            // 'W' marks the party as the configured walk-in customer rather than
                            // one chosen on the entry.
                            dsInvoice.Transaction[0].CustomerType = 'W';
                        }
                    }

                    if (PostInAc)
                    {
                        blGetTaxDetail(false);
                    }

					objblGeneral.blSetVirtualProdLot(dsInvoice); 
					
					// These values are read before the save because the Transaction row can later
					// be cleared and replaced from dtTransaction; PkSrId of 0 is treated below as
					// a new entry.
					PkSrId = dsInvoice.Transaction[0].PKInvID;
					FKSeriesId = dsInvoice.Transaction[0].FKSeriesID;
					DraftMode = dsInvoice.Transaction[0].DraftMode;

                    // The payment-mode check only applies with ValidateFooter and PostInAc set and
                    // a gross amount above 0; the inner if has no braces of its own.
                    if (ValidateFooter && PostInAc && dsInvoice.Transaction[0].InvGrossAmt > 0)
						if (dsInvoice.Transaction[0].Cash == false && dsInvoice.Transaction[0].Credit == false && dsInvoice.Transaction[0].Cheque == false && dsInvoice.Transaction[0].CreditCard == false)
						{
							// Each of Cash, Credit, Cheque and CreditCard must be checked off
							// before this fails; one true flag is enough to pass.
							ErrorMessage += "Payment Mode not  Assigned Properly, Unable to Save Data\r\n";
							return 0;
						}

					if (dsInvoice.Detail != null)
					{
                        BrironexDataControls.DataSets.drDetail[] dr = null;
                        BrironexDataControls.DataSets.drDetail[] dr2 = null;
						// The unassigned-lot check is skipped entirely for TranAlias "PJ_R".
						if (TranAlias != "PJ_R")
						{
                            if (objSystemDef.AutoAlreadyPurchase)
							{
                                // Selects outgoing-stock ('O') rows with no lot (FKLotID = 0),
                                // ModeForm other than 2, FKLinkedProdID not -1 and not of the
                                // price-difference return type; with AutoAlreadyPurchase on, rows
                                // already marked IsAlreadyPurchased are also excluded.
                                dr = (BrironexDataControls.DataSets.drDetail[])dsInvoice.Detail.GetSelectedRows("StockFlag='O' And IsNull(IsAlreadyPurchased,0) = 0 And IsNull(AutoAlreadyPurchased,0) = 0 And FKLotID = 0 And ModeForm <> 2 And IsNull(FKLinkedProdID,0) <> -1 And ReturnTypeID <> " + objReturnTypes.PriceDiffID.ToString());
                                dr2 = (BrironexDataControls.DataSets.drDetail[])dsInvoice.Return.GetSelectedRows("StockFlag='O' And IsNull(IsAlreadyPurchased,0) = 0  And IsNull(AutoAlreadyPurchased,0) = 0 And FKLotID = 0 And ModeForm <> 2 And IsNull(FKLinkedProdID,0) <> -1 And ReturnTypeID <>" + objReturnTypes.PriceDiffID.ToString());
							}
							else
							{
                                // Same filter without the IsAlreadyPurchased condition, so
                                // already-purchased rows without a lot are caught here too.
                                dr = (BrironexDataControls.DataSets.drDetail[])dsInvoice.Detail.GetSelectedRows("StockFlag='O' And IsNull(AutoAlreadyPurchased,0) = 0 And FKLotID = 0 And ModeForm <> 2 And IsNull(FKLinkedProdID,0) <> -1 And ReturnTypeID <> " + objReturnTypes.PriceDiffID.ToString());
                                dr2 = (BrironexDataControls.DataSets.drDetail[])dsInvoice.Return.GetSelectedRows("StockFlag='O' And IsNull(AutoAlreadyPurchased,0) = 0 And FKLotID = 0 And ModeForm <> 2 And IsNull(FKLinkedProdID,0) <> -1 And ReturnTypeID <>" + objReturnTypes.PriceDiffID.ToString());
							}
                            // Draft entries may keep rows without lots; for a final save, ShowMsg
                            // decides between refusing the save and silently setting ModeForm to 2
                            // on those rows.
                            if ((dr.Length > 0 || dr2.Length > 0) && (!DraftMode))
							{
								if (ShowMsg)
								{
									ErrorMessage += "Lots not Assigned Properly, Unable to Save Data\r\n";
									return 0;
								}
								else
								{
                                    // Setting ModeForm to 2 makes these rows fail the "ModeForm <>
                                    // 2" filters used by the count checks that follow, so they no
                                    // longer count as selected products.
                                    foreach (BrironexDataControls.DataSets.drDetail r in dr)
                                        r["ModeForm"] = 2;
									foreach (BrironexDataControls.DataSets.drDetail r in dr2)
										r["ModeForm"] = 2;
								}
							}
						}

						if (CheckDetailCount == true)
						{
                            // Transaction types 'A', 'R' and 'N' are exempt; for the rest, either
                            // one product row or one Add/Less billing-head row with ModeForm other
                            // than 2 is enough.
                            if (TranType != 'A' && TranType != 'R' && TranType != 'N')
                            {
                                dr = (BrironexDataControls.DataSets.drDetail[])dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 ");
                                BrironexDataControls.DataSets.drBillingHead[] dr1 = (BrironexDataControls.DataSets.drBillingHead[])dsInvoice.BillingHeadDtl.GetSelectedRows("ModeForm <> 2 ");
                                if (dr.Length == 0 && dr1.Length == 0)
                                {
                                    ErrorMessage += "Please Select At Least One Product Or Add/Less\r\n";
                                    return 0;
                                }
                            }
						}

						if (CheckReturnCount == true)
						{
                            // Only the Return table is counted here, so a return-style entry with
                            // detail rows but no return rows is still refused.
                            dr2 = (BrironexDataControls.DataSets.drDetail[])dsInvoice.Return.GetSelectedRows("ModeForm <> 2 ");
							if (dr2.Length == 0)
							{
								ErrorMessage += "Please Select At Least One Product Or Add/Less\r\n";
								return 0;
							}
						}

                        // Posting needs both the class-level PostInAc flag and the row's own
                        // PostInAc, and is skipped for drafts; a false result from
                        // blPostingAccount stops the save with 0.
                        if (PostInAc && dsInvoice.Transaction[0].PostInAc && dsInvoice.Transaction[0].DraftMode == false)
						{
							bool blnRetVal1;
							blnRetVal1 = blPostingAccount(ref ErrorMessage);
							if (blnRetVal1 == false)
								return 0;
						}

						//-----------------------Set Unique ID---------------//
						if (dsInvoice.ProdUniqueMas.Count > 0)
							SetUniqueIDs(dsInvoice.Detail,dsInvoice.ProdUniqueMas,false);

						// The final argument tells SetUniqueIDs that it is working on the Return
						// table and its own unique-master table rather than Detail.
						if (dsInvoice.ProdUniqueMasReturn.Count > 0)
							SetUniqueIDs(dsInvoice.Return,dsInvoice.ProdUniqueMasReturn,true);
						//------------------------End -----------------------//
					}
					
					// A null EntryNo is stored as 0 so the save receives a number.
					if ((object)dsInvoice.Transaction[0]["EntryNo"] == (object)System.DBNull.Value)
					{
						dsInvoice.Transaction[0]["EntryNo"] = 0;
					}


                    // Only new entries (PkSrId 0) get their time stamped: today's date keeps the
                    // current time of day, any other day gets 23:59, because
                    // Date.AddDays(1).AddMinutes(-1) is one minute before the next midnight.
                    if (PkSrId == 0 && dsInvoice.Transaction.Columns.Contains("EntryDate"))
                    {
                        if (dsInvoice.Transaction[0].EntryDate.Date == DateTime.Now.Date)
                        {
                            dsInvoice.Transaction[0].EntryDate = dsInvoice.Transaction[0].EntryDate.Date + DateTime.Now.TimeOfDay;
                        }
                        else
                        {
                            dsInvoice.Transaction[0].EntryDate = dsInvoice.Transaction[0].EntryDate.Date + dsInvoice.Transaction[0].EntryDate.Date.AddDays(1).AddMinutes(-1).TimeOfDay;
                        }
                    }

					// Both message fields are filled by reference during the save, so they are
					// emptied first and only this call's messages are read back.
					ConstraintErrMsg = "";
                    AdjErrMsg = "";
					// ExtendedProperties["ModeForm"] equal to 1 means a new entry ('A'); any other
					// value, including a missing one converted by BrironexConvert, is treated as
					// an edit ('E').
					char operationMode = BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["ModeForm"]) == 1 ? 'A' : 'E';

					//------UploadEInvoice----//
					bool eInvoiceUpload = true; string partyGSTNo = "";
					// UploadEInvoice and PartyGSTNo are kept before the save, because the
					// Transaction row is later rebuilt from dtTransaction, and are put back only
					// in the CallSPWBT branch.
					if (dsInvoice.Transaction.Columns.Contains("UploadEInvoice"))
					{
						eInvoiceUpload = dsInvoice.Transaction[0].UploadEInvoice;
						partyGSTNo = dsInvoice.Transaction[0]["PartyGSTNo"].ToString();
					}

					// RemoveColumns runs before SetTableList, so the table list is built from the
					// trimmed dataset.
					RemoveColumns();
					SetTableList();

					if (dtList != null && dtList.Length > 0)
					{
                        
                        // The CallSPWBT variant of the save also reports saveSp by reference and
                        // maps more constraint messages to their own codes than the other branch
                        // does.
                        if (CallSPWBT)
						{
                            bool saveSp = false;
                            PkSrId = SystemClass.GlobalConnection.SetAddDataXML(SaveDataSP, dtList, operationMode, PkSrId, TranTableName, ref ConstraintErrMsg, ref AdjErrMsg, BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]), dsInvoice.Transaction[0].Connection, dsInvoice.Transaction[0].SPName, true, ref saveSp, ExtraParamArray, ExtraValueArray, ConnectionString, ref dsExtraSpOutput);

							// A positive id means the row was stored; dtTransaction, when the save
							// filled it, holds the refreshed header, which replaces the row in
							// dsInvoice.
							if (PkSrId > 0)
							{
								if (dtTransaction != null && dtTransaction.Count > 0) //get refresh data after save
								{
                                    if (dsInvoice.Tables.Contains("ExtraInfo") && dsInvoice.Tables["ExtraInfo"].Rows.Count > 0)
                                    {
                                        // Remarks from the first ExtraInfo row are saved
                                        // separately through uspSaveTrnExtraInfo, keyed by the new
                                        // id and the series read before the save.
                                        string[] prmNames1 = { "Remarks", "nUID", "FKSeriesID" };
                                        object[] prmValues1 = { BrironexConvert.ToString(dsInvoice.Tables["ExtraInfo"].Rows[0]["Remarks"]), PkSrId, FKSeriesId};
                                        SystemClass.GlobalConnection.SetAddData("uspSaveTrnExtraInfo", prmNames1, prmValues1, ConnectionString);
                                    }

                                    dsInvoice.Transaction.Clear();
									dsInvoice.Transaction.AddNewRowByItemArray(dtTransaction[0]);
									if(dsInvoice.Transaction.Columns.Contains("UploadEInvoice"))
									{
										dsInvoice.Transaction[0].UploadEInvoice = eInvoiceUpload;
										dsInvoice.Transaction[0]["PartyGSTNo"] = partyGSTNo;
									}

								}
							}

                            // When the save reports saveSp, AdjErrMsg is moved into ErrorMessage
                            // here and then emptied, so the common append after the branches does
                            // not add it a second time.
                            if (saveSp)
                            {
                                if (AdjErrMsg.Length > 0)
                                {
                                    ErrorMessage = ErrorMessage + AdjErrMsg + "\r\n";
                                    AdjErrMsg = "";
                                }
                                // A new entry, or one whose pDraftMode is set, is turned into a
                                // draft with blConvertToDraft, and the message is also logged
                                // through ErrorHandling with code 100.
                                if (operationMode == 'A' || dsInvoice.Transaction[0].pDraftMode)
                                {
                                    blConvertToDraft(FKSeriesId, PkSrId);
                                    ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage("ConvertedToDraft") + "\r\n";
                                    SystemClass.GlobalError.ErrorHandling(100, null, false, ErrorMessage + SystemClass.GlobalError.GetMessage("ConvertedToDraft"), "blTran_blSaveData");
                                }
                                else
                                {
                                    ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage("SavedMainTran") + "\r\n"; // "Succesfully Saved Main Transaction";
                                }
                                // Both outcomes of this block return -1, the same code as
                                // "AlreadyUpd", while ErrorMessage carries the difference.
                                PkSrId = -1;
                            }
                            else
                            {
                                // Fixed keys from the save map to codes: "AlreadyUpd" -1, "Unique"
                                // -10, "ServerBusy" -11; messages naming a check constraint, and
                                // any other text, give -2.
                                if (ConstraintErrMsg != "")
                                {
                                    if (ConstraintErrMsg == "AlreadyUpd")
                                    {
                                        ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage("AlreadyUpd") + "\r\n";// "Records Already Updated, Please Try Again Later\r\n";
                                        PkSrId = -1;
                                    }
                                    else if (ConstraintErrMsg == "Unique")
                                    {
                                        ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage("Unique", "Reference No") + "\r\n"; // "Reference No. Is Already There.\r\n";
                                        PkSrId = -10;
                                    }
                                    else if (ConstraintErrMsg == "ServerBusy")
                                    {
                                        ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage("ServerBusy") + "\r\n"; // "Server Busy...";
                                        PkSrId = -11;
                                    }
                                    else if (ConstraintErrMsg.Contains("CK_tblProdStock_Dtl"))
                                    {
                                        string strStock = "";
                                        strStock = blIsProdLotDeletableByQty(dsInvoice.Detail, true);
                                        if (strStock != "")
                                        {
                                            ErrorMessage = ErrorMessage + "Stock Is Going Negative For: " + strStock + ", Save Not Allowed In This Case.\r\n";
                                            PkSrId = -2;
                                        }
                                        else
                                        {
                                            ErrorMessage = ErrorMessage + "Save Not Allowed\r\n" + ConstraintErrMsg + "\r\n";
                                            PkSrId = -2;
                                        }
                                    }
                                    else if (ConstraintErrMsg.Contains("CK_"))
                                    {
                                        // Other CK_ messages are rebuilt per row; each part starts
                                        // with ", " so Substring(1) below removes the leading
                                        // comma.
                                        string strMsg = "";
                                        foreach (drDetail dr in dsInvoice.Detail)
                                        {
                                            if (dr.FKChallanID > 0 && dr.ChallanSrNo > 0)
                                            {
                                                // The previously saved quantity is added back to the
                                                // challan's due quantity: with due 5 and pTotalQty 3
                                                // the row may hold up to 8, so a TotalQty of 10 is
                                                // reported.
                                                decimal Qty = blGetChallanDueQty(dr.FKChallanSrID, dr.FKChallanID, dr.ChallanSrNo);
                                                Qty = Qty + (decimal)dr["pTotalQty"];
                                                if ((decimal)dr["TotalQty"] > Qty)
                                                    strMsg += ", Qty Cannot Be Greater Than Due Qty of ChallanNo " + BrironexConvert.ToString(dr["ChallanNo"]) + " for " + (string)dr["NameToDisplay"];
                                            }
                                        }
                                        foreach (drDetail dr in dsInvoice.Return)
                                        {
                                            if (dr.FKChallanID > 0 && dr.ChallanSrNo > 0)
                                            {
                                                decimal Qty = blGetChallanDueQty(dr.FKChallanSrID, dr.FKChallanID, dr.ChallanSrNo);
                                                Qty = Qty + (decimal)dr["pTotalQty"];
                                                if ((decimal)dr["TotalQty"] > Qty)
                                                    strMsg += ", Return Qty Cannot Be Greater Than Due Qty for " + (string)dr["NameToDisplay"];
                                            }
                                        }
                                        foreach (drDetail dr in dsInvoice.Detail)
                                        {
                                            // A row that was lowered by more than its remaining
                                            // DueQty is reported: pTotalQty 10, TotalQty 4 and
                                            // DueQty 2 means a cut of 6 against only 2 unadjusted.
                                            if ((decimal)dr["TotalQty"] < (decimal)dr["pTotalQty"] && (decimal)dr["DueQty"] < ((decimal)dr["pTotalQty"] - (decimal)dr["TotalQty"]))
                                            {
                                                string extraStr = "";
                                                DataSet dsAdjInv = new DataSet();
                                                // Only the first InvoiceNo returned by
                                                // blGetAdjInvDtl is named in the message.
                                                dsAdjInv = blGetAdjInvDtl(dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].PKInvID, TranAlias, (long)dr["FKProdID"]);
                                                if (dsAdjInv.Tables[0].Rows.Count > 0)
                                                {
                                                    extraStr = "in Invoices " + dsAdjInv.Tables[0].Rows[0]["InvoiceNo"].ToString() + " ";
                                                }
                                                strMsg += ", Qty Cannot Be Less Than Adjusted Qty  " + extraStr  + " for " + (string)dr["NameToDisplay"];
                                            }
                                        }
                                        foreach (drDetail dr in dsInvoice.Return)
                                        {
                                            if ((decimal)dr["TotalQty"] < (decimal)dr["pTotalQty"] && (decimal)dr["DueQty"] < ((decimal)dr["pTotalQty"] - (decimal)dr["TotalQty"]))
                                            {
                                                // Return rows name ChallanNo in this message instead
                                                // of looking up adjusting invoices.
                                                strMsg += ", Qty Cannot Be Less Than Adjusted Qty in Invoices " + BrironexConvert.ToString(dr["ChallanNo"]) + "for " + (string)dr["NameToDisplay"];
                                            }
                                        }
                                        if(strMsg.Length == 0)
                                            strMsg = ConstraintErrMsg;
                                        // When no row explained the failure, strMsg falls back to
                                        // the constraint text before being appended.
                                        ErrorMessage = ErrorMessage + strMsg.Substring(1) + "\r\n";
                                        PkSrId = -2;
                                    }
                                    else
                                    {
                                        ErrorMessage = ErrorMessage + ConstraintErrMsg + "\r\n";
                                        PkSrId = -2;
                                    }
                                }
                            }

                        }
                        else
                        {
                            // Without CallSPWBT, only "AlreadyUpd" (-1) and check-constraint or
                            // other messages (-2) are told apart, and ExtraInfo and the e-invoice
                            // fields are not handled.
                            PkSrId = SystemClass.GlobalConnection.SetAddDataXML(SaveDataSP, dtList, operationMode, PkSrId, TranTableName, ref ConstraintErrMsg, ref AdjErrMsg, BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]), dsInvoice.Transaction[0].Connection, dsInvoice.Transaction[0].SPName, ExtraParamArray, ExtraValueArray, ConnectionString, ref dsExtraSpOutput);

                            if (PkSrId > 0)
                            {
                                // Same refresh as above: the header row is replaced from
                                // dtTransaction after a successful save.
                                if (dtTransaction != null && dtTransaction.Count > 0) //get refresh data after save
                                {
                                    dsInvoice.Transaction.Clear();
                                    dsInvoice.Transaction.AddNewRowByItemArray(dtTransaction[0]);
                                }
                            }

                            if (ConstraintErrMsg != "")
                            {
                                if (ConstraintErrMsg == "AlreadyUpd")
                                {
                                    ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage("AlreadyUpd") + "\r\n";// "Records Already Updated, Please Try Again Later\r\n";
                                    PkSrId = -1;
                                }
                                else if (ConstraintErrMsg.Contains("CK_tblProdStock_Dtl"))
                                {
                                    string strStock = "";
                                    strStock = blIsProdLotDeletableByQty(dsInvoice.Detail, true);
                                    if (strStock != "")
                                    {
                                        ErrorMessage = ErrorMessage + "Stock Is Going Negative For: " + strStock + ", Save Not Allowed In This Case.\r\n";
                                        PkSrId = -2;
                                    }
                                    else
                                    {
                                        ErrorMessage = ErrorMessage + "Save Not Allowed\r\n" + ConstraintErrMsg + "\r\n";
                                        PkSrId = -2;
                                    }
                                }
                                else
                                {
                                    ErrorMessage = ErrorMessage + ConstraintErrMsg + "\r\n";
                                    PkSrId = -2;
                                }
                            }
                        }
					}
					else
					{
                        // With no table list, an ImageDtl table is sent as a one-table list
                        // alongside the dataset; otherwise the whole dataset goes to the save
                        // call.
                        if (dsInvoice.Tables.Contains("ImageDtl"))
                        {
                            dtList = new DataTable[1];
                            dtList[0] = dsInvoice.Tables["ImageDtl"];

                            PkSrId = SystemClass.GlobalConnection.SetAddDataXML(SaveDataSP, dtList, dsInvoice, operationMode, PkSrId, TranTableName, ref ConstraintErrMsg, ref AdjErrMsg, BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]), dsInvoice.Transaction[0].Connection, dsInvoice.Transaction[0].SPName, ExtraParamArray, ExtraValueArray, ConnectionString);

                        }
                        else
                        {
                            PkSrId = SystemClass.GlobalConnection.SetAddDataXML(SaveDataSP, dsInvoice, operationMode, PkSrId, TranTableName, ref ConstraintErrMsg, ref AdjErrMsg, BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]), dsInvoice.Transaction[0].Connection, dsInvoice.Transaction[0].SPName, ExtraParamArray, ExtraValueArray, ConnectionString);
                        }

						// Here only "AlreadyUpd" changes the returned id; any other constraint
						// text leaves the id as the save call returned it and adds nothing to
						// ErrorMessage.
						if (ConstraintErrMsg != "")
						{
							if (ConstraintErrMsg == "AlreadyUpd")
							{
								ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage("AlreadyUpd") + "\r\n"; // "Records Already Updated, Please Try Again Later\r\n";
								PkSrId = -1;
							}
                           
						}
					}
                    // Adjustment warnings are reported on every branch, even when the save
                    // succeeded.
                    if (AdjErrMsg.Length > 0)
                    {
                        ErrorMessage = ErrorMessage + AdjErrMsg + "\r\n";
                    }
					// The table fields are released so the next call starts without stale tables.
					dtTransaction = null;
                    dtDetail = null;
                    dtReturn = null;
                    dtBillingHeadDtl = null;
					dtList = null;
					return PkSrId;
				}
				else
				{
					// blSaveAlreadyPurchase returned false; its own message, if any, is already in
					// ErrorMessage.
					return 0;
				}
			}
			catch (Exception err)
			{
				// When the save had already set a constraint message, the exception is turned into
				// the same stock and challan-quantity text as above and the method returns 0.
				if (ConstraintErrMsg != "")
				{
					if (ConstraintErrMsg.Contains("CK_tblProdStock_Dtl"))
					{
						string strStock = "";
						strStock = blIsProdLotDeletableByQty(dsInvoice.Detail, true);
						if (strStock != "")
						{
							ErrorMessage = ErrorMessage + "Stock Is Going Negative For: " + strStock + ", Save Not Allowed In This Case.\r\n";
						}
						else
						{
							ErrorMessage = ErrorMessage + "Save Not Allowed\r\n" + ConstraintErrMsg + "\r\n";
						}
					}
					else if (ConstraintErrMsg.Contains("CK_"))
					{
                        string strMsg = "";
                        foreach (drDetail dr in dsInvoice.Detail)
                        {
                            if (dr.FKChallanID > 0 && dr.ChallanSrNo > 0)
                            {
                                decimal Qty = blGetChallanDueQty(dr.FKChallanSrID, dr.FKChallanID, dr.ChallanSrNo);
                                Qty = Qty + (decimal)dr["pTotalQty"];
                                if ((decimal)dr["TotalQty"] > Qty)
                                    strMsg += ", Qty Cannot Be Greater Than Due Qty for " + (string)dr["NameToDisplay"];
                            }
                        }
                        foreach (drDetail dr in dsInvoice.Return)
                        {
                            if (dr.FKChallanID > 0 && dr.ChallanSrNo > 0)
                            {
                                decimal Qty = blGetChallanDueQty(dr.FKChallanSrID, dr.FKChallanID, dr.ChallanSrNo);
                                Qty = Qty + (decimal)dr["pTotalQty"];
                                if ((decimal)dr["TotalQty"] > Qty)
                                    strMsg += ", Return Qty Cannot Be Greater Than Due Qty for " + (string)dr["NameToDisplay"];
                            }
                        }
                        if (strMsg.Length == 0)
                            strMsg = ConstraintErrMsg;
                        ErrorMessage = ErrorMessage + strMsg.Substring(1) + "\r\n";
					}
				}
				else
				{
					// With no constraint message the failure is logged, shown depending on
					// ShowMsg, and then rethrown to the caller.
					SystemClass.GlobalError.ErrorHandling("NtSaveProper", err, ShowMsg, err.Message, "blTran__blSaveData");
					throw err;
				}
				return 0;
			}
		}

		#endregion

        /// <summary>
        /// Hook called right after RemoveColumns to fill dtList; this body does nothing, so with it
        /// the save takes the dataset-level branch unless something else has set dtList.
        /// </summary>
        public virtual void SetTableList()
        {
            

        }

	}
}
