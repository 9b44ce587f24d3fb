/*
 * Checks an invoice held in dsInvoice before it is saved and returns what it finds as messages in
 * dsMessages. The code writes warnings as separate rows, but it adds header errors to a
 * comma-separated string with succFlag set to 0, and turns them into one header message near the
 * end. blValidData may first add a missing party, fill in walk-in defaults and rewrite detail
 * Remarks. It then checks, in order, the header, the detail grid, the footer and an optional
 * stored procedure. blValidateSP merges the rows that the procedure returns into dsInvoice and
 * recalculates totals. dsInvoice and dsMessages are fields shared by every method here, so the
 * order of these calls matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GeneralClass;
using System.IO;
using Paytm;
using Microsoft.Data.SqlClient;
using libxl;
using System.Threading;
using BrironexDataControls.DataSets;

using BL.Main;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region Methods

        /// <summary>
        /// Validates the current transaction. If the licence has expired or the date is locked, it
        /// returns at once with one message. Otherwise each failed check adds its text to
        /// errMessage and sets succFlag to 0. Later groups of checks run only while succFlag is
        /// still 1. AllowNearExpiredProd is passed to each detail-grid check.
        /// </summary>
        public virtual dsMessage blValidData(bool AllowNearExpiredProd)
        {
            #region Code

            //Validation For Checking EntryDate Lock
            string errMessage = "";
            // 1 means every check so far has passed and 0 means at least one failed. Nothing sets
            // it back to 1.
            int succFlag = 1;
            // Keeps the party id as it was on entry, before the auto-add or walk-in steps change
            // FKPartyID. The reset near the end uses it to tell a party the user chose from one
            // filled in here.
            long InPartyid = BrironexConvert.ToInt64(dsInvoice.Transaction[0].FKPartyID);
            #region Error Defination
            // Starts a new message set on each call, so messages from an earlier validation don't
            // carry over. The helper methods write into this same field.
            dsMessages = new dsMessage();
            #endregion

            // This is a 60-day grace period after ValidTill. An entry dated 60 days after
            // ValidTill passes, and one dated 61 days after is rejected. A ValidTill of
            // DateTime.MinValue turns the check off.
            if (objSystemDef.ValidTill!=DateTime.MinValue && objSystemDef.ValidTill.AddDays(60).Date < ((DateTime)dsInvoice.Transaction[0]["EntryDate"]).Date)
            {
                //  Services  Dicontinued Due to Non  Payment 
                drMessage drErrorMessage = dsMessages.Messages.GetNewRow();
                drErrorMessage.MessageCenter = "Services Discontinued";
                drErrorMessage.Message = "Your License is Valid Till Date : " + objSystemDef.ValidTill.ToString("dd/MM/yyyy") + "\r\nTo Continue Further Upgrades And Services Please Contact to Contoso";
                dsMessages.Messages.AddRow(drErrorMessage);
                return dsMessages;
            }
            else
            {
                // Entries dated on or before LockDate minus LockExtendDays are rejected. For
                // example, with LockExtendDays = 3, an entry dated 3 days before the lock date
                // fails and one dated 2 days before passes. A LockDate of MinValue turns this
                // check off.
                if (objSystemDef.LockDate.Date != DateTime.MinValue.Date && ((DateTime)dsInvoice.Transaction[0]["EntryDate"]).Date <= objSystemDef.LockDate.Date.AddDays(-1 * (int)dsInvoice.Transaction[0]["LockExtendDays"]))
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SecChkFail"), "Invalid Date");
                    return dsMessages;
                }
                #region Add Party If Doesn't Exists
                // A new customer is created only when no party id is set, both Party and
                // PartyAlias have text, and AutoAddCustomer is on.
                if (((dsInvoice.Transaction[0].FKPartyID == 0) && (BrironexConvert.ToString(dsInvoice.Transaction[0]["Party"]) != "")
                    && (BrironexConvert.ToString(dsInvoice.Transaction[0]["PartyAlias"]) != "")) && ((bool)dsInvoice.Transaction[0]["AutoAddCustomer"] == true))
                {
                    string strMessage = "";
                    // blCustomer gets the same connection and system settings, so the new party is
                    // saved through the customer's own validation and save logic.
                    BL.CommonUI.blCustomer obj = new BL.CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);
                    dsCustVend newdsParty = obj.dsParty;
                    drCustVend newRowParty = newdsParty.Transaction.GetNewRow();
                    // The row is added to the table before its fields are set.
                    newdsParty.Transaction.AddRow(newRowParty);
                    newRowParty.Party = newRowParty.Customer = dsInvoice.Transaction[0].Party;
                    newRowParty.Phone2 = dsInvoice.Transaction[0].PartyAlias;
                    newRowParty.Alias = dsInvoice.Transaction[0].PartyAlias;
                    newRowParty.Address = dsInvoice.Transaction[0].Address;
                    newRowParty.FKUserID = objSystemDef.UserID;

                    // Sets a posting account only when AccCustomer is configured. Otherwise
                    // FKPostingID keeps whatever default the new row has.
                    if (objSystemDef.AccCustomer > 0)
                    {
                        newRowParty.FKPostingID = objSystemDef.AccCustomer;
                    }

                    #region Data Validation
                    obj.blValidData();
                    // If the customer fails validation, nothing is saved. Each of its messages is
                    // added to the invoice's error text with a ", " separator.
                    if (obj.dsMessages != null && obj.dsMessages.Messages.Rows.Count > 0)
                    {
                        foreach (drMessage dr in obj.dsMessages.Messages.Rows)
                        {
                            errMessage += ", " + dr.Message;
                            succFlag = 0;
                        }
                    }
                    #endregion

                    #region Data Save
                    else
                    {
                        // Only a positive id counts as saved. After that, the invoice takes the
                        // new party id and that party's posting account and account name from the
                        // first row blGetAccofCustomer returns.
                        long PartyID = obj.blSaveData(ref strMessage);
                        if (PartyID > 0)
                        {
                            dsInvoice.Transaction[0].FKPartyID = PartyID;
                            dsInvoice.Transaction[0].Phone2 = newRowParty.Phone2;
                            DataSet dsAcc = obj.blGetAccofCustomer(PartyID);
                            dsInvoice.Transaction[0].FKPostAccID = BrironexConvert.ToInt64(dsAcc.Tables[0].Rows[0]["FKPostingID"]);
                            dsInvoice.Transaction[0].PostingAccount = BrironexConvert.ToString(dsAcc.Tables[0].Rows[0]["Account"]);
                        }
                    }
                    #endregion

                }
                #endregion

                #region Party And Location Mandatory Check
                // When walk-in is allowed, the party name must still be given if ValidateParty is
                // set. This error is added on top of any later empty-party error.
                if (ValidateParty && (bool)dsInvoice.Transaction[0]["AllowWalkIn"] && (string)dsInvoice.Transaction[0]["Party"] == "")
                {
                    errMessage += "," + SystemClass.GlobalError.GetMessage("Empty", (TranType == 'P' ? "Vendor" : "Customer"));
                    succFlag = 0;
                }

                #region Walk In
                // When walk-in is allowed and no party is set, the configured walk-in customer and
                // its posting account are used, and CustomerType is marked 'W'. This happens only
                // when WalkInCustomer is above zero. Otherwise the party stays 0 and the next
                // check reports it.
                if ((bool)dsInvoice.Transaction[0]["AllowWalkIn"] && dsInvoice.Transaction[0].FKPartyID == 0)
                {
                    if (objSystemDef.WalkInCustomer > 0)
                    {
                        dsInvoice.Transaction[0]["FKPartyID"] = objSystemDef.WalkInCustomer;
                        dsInvoice.Transaction[0]["FKPostAccID"] = objSystemDef.WalkInPostinAc;
                        dsInvoice.Transaction[0]["PostingAccount"] = objSystemDef.WalkInAccount;
                        dsInvoice.Transaction[0]["CustomerType"] = 'W';
                    }
                }

                #endregion

                // Runs after the walk-in fill, so a transaction that received the walk-in customer
                // passes this check.
                if (ValidateParty && ((dsInvoice.Transaction[0]["FKPartyID"] == DBNull.Value) || ((long)dsInvoice.Transaction[0]["FKPartyID"] == 0)))
                {
                    errMessage += "," + SystemClass.GlobalError.GetMessage("Empty", (TranType == 'P' ? "Vendor" : "Customer"));
                    succFlag = 0;
                }
                // Compares the posting account on the transaction with the account stored for the
                // party. If uspGetCustVendAccID returns no row, PartyAccoutId stays 0. Since the
                // transaction account is above 0 here, that case is reported as a mismatch.
                if (ValidateParty && BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKPartyID"]) > 0
                    && BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKPostAccID"]) > 0)
                {
                    long transactionpartyaccoutid = BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKPostAccID"]);
                    long PartyAccoutId = 0;
                    string custvendor = "";
                    // The procedure's first parameter is "V" for purchases and "C" for sales. For
                    // any other TranType it stays empty.
                    if (TranType == 'P')
                    {
                        custvendor = "V";
                    }
                    else if (TranType == 'S')
                    {
                        custvendor = "C";
                    }
                    string[] parameterNames = { "PartyName", "PartyNameID" };
                    object[] parametervalues = { custvendor, dsInvoice.Transaction[0]["FKPartyID"] };
                    DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetCustVendAccID", parameterNames, parametervalues, ConnectionString);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        PartyAccoutId = BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FKPostingID"]);
                    }
                    if (transactionpartyaccoutid != PartyAccoutId)
                    {
                        errMessage += ", Transaction Posting A/c and Party Posting A/c is different";
                        succFlag = 0;
                    }
                }

                #endregion

                //to check whether entrydate entered
                if (BrironexConvert.ToString(dsInvoice.Tables[dsInvoice.Transaction.TableName].Rows[0]["EntryDate"]) == "")
                {
                    //date should be mandatory                                    
                    errMessage += "," + SystemClass.GlobalError.GetMessage("EntryDt");
                    succFlag = 0;
                }
                // The drug-licence check runs only for these three sales aliases, and only when
                // the header has no errors so far.
                if (succFlag > 0 && (TranAlias =="SINV" || TranAlias =="SPSL" || TranAlias =="SGRN"))
                {
                    // It needs a configured licence description and LockOnExpiredDL set to 'L'.
                    // The walk-in customer is exempt. The party's licence row is looked up by its
                    // Description.
                    if (objSystemDef.LicenseNoForDL != "" && objSystemDef.LockOnExpiredDL == 'L' && dsInvoice.Transaction[0].FKPartyID != objSystemDef.WalkInCustomer)
                    {
                        drLicDtl[] CheckDLvalidity = dsParty.LicDtl.GetSelectedRows("Description='" + objSystemDef.LicenseNoForDL + "'");
                        // The invoice fails when the licence number is present and its ValidTill
                        // date is earlier than the entry date. A licence that expires on the entry
                        // date still passes.
                        if (CheckDLvalidity != null && CheckDLvalidity.Length > 0 && CheckDLvalidity[0].LicNo !="" && !string.IsNullOrWhiteSpace(CheckDLvalidity[0].ValidTill.ToString())  && CheckDLvalidity[0].ValidTill.Date < dsInvoice.Transaction[0].EntryDate.Date)
                        {
                            errMessage += "," + SystemClass.GlobalError.GetMessage("DrugLic", CheckDLvalidity[0].ValidTill.ToString("dd/MM/yyyy"));
                            succFlag = 0;
                        }
                    }
                }
                //to check whether refdate entered
                if (BrironexConvert.ToString(dsInvoice.Tables[dsInvoice.Transaction.TableName].Rows[0]["GRDate"]) == "")
                {
                    //date should be mandatory                                    
                    errMessage += "," + SystemClass.GlobalError.GetMessage("RefDt");
                    succFlag = 0;
                }

                //ToLocation should be mandatory
                if (ValidateLocation && (dsInvoice.Transaction[0]["ToLocationID"] == DBNull.Value || (long)dsInvoice.Transaction[0]["ToLocationID"] == 0))
                {
                    errMessage += "," + SystemClass.GlobalError.GetMessage("loc");
                    succFlag = 0;
                }
                // A series is required for every transaction type. Both DBNull and 0 count as
                // missing.
                if (dsInvoice.Transaction[0]["FKSeriesID"] == DBNull.Value || (long)dsInvoice.Transaction[0]["FKSeriesID"] == 0)
                {
                    errMessage += "," + SystemClass.GlobalError.GetMessage("Series");
                    succFlag = 0;
                }
                // When both refer-by ids are set, they must be different.
                if (dsInvoice.Transaction[0].FKReferByID1 > 0 && dsInvoice.Transaction[0].FKReferByID2 > 0 && dsInvoice.Transaction[0].FKReferByID1 == dsInvoice.Transaction[0].FKReferByID2)
                {
                    errMessage += ", " + SystemClass.GlobalError.GetMessage("DiffRef");
                    succFlag = 0;
                }
                // When IsMandatoryCheckedBy is on, the checked-by person is read from FKSalesPerID
                // and must be non-zero.
                if (IsMandatoryCheckedBy && BrironexConvert.ToInt64(dsInvoice.Transaction[0]["FKSalesPerID"]) == 0)
                {
                    errMessage += ", " + SystemClass.GlobalError.GetMessage("ChkBy");
                    succFlag = 0;
                }
                if (ValidateRefrences)
                {
                    blValidateRefrences(ref errMessage, ref succFlag);
                }

                #region Replacement Validation
                // For these replacement aliases, a return amount that differs from the invoice
                // total gives only a warning. succFlag stays unchanged, so saving can still go
                // ahead.
                if (TranAlias == "SGRN" || TranAlias == "PGRN")
                {
                    if ((decimal)dsInvoice.Transaction[0]["ReturnAmt"] != (decimal)dsInvoice.Transaction[0]["InvTotalAmt"])
                    {
                        blSetwrnMess(dsMessages, SystemClass.GlobalError.GetMessage("RetRepAmt"), "Footer");
                    }
                    
                }
                #endregion

                //Validations for Header 
                if (succFlag > 0)
                {
                    #region Date Validation
                    //Validation for Lock Date
                    if (TranType == 'S' || TranType == 'P')
                    {
                        // Entries with the SPSL and PPSL aliases skip the GST lock-date check.
                        if (TranAlias != "SPSL" && TranAlias != "PPSL")
                        {
                            object LockDate = null;
                            DataSet ds;
                            string Lockdate_Parameter = "";
                            if (TranType == 'S')
                            {
                                Lockdate_Parameter = "LockDateSales";
                            }
                            else if (TranType == 'P')
                            {
                                Lockdate_Parameter = "LockDatePurchase";
                            }
                            // The loop goes through every row of the GSTLockDate parameter set
                            // without stopping early. If several rows match the name, the last one
                            // that has a value is used.
                            ds = this.objblGeneral.GetRptParameter("GSTLockDate", 0);
                            if (Lockdate_Parameter != "")
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                                    {
                                        if (ds.Tables[0].Rows[i]["ParameterName"].ToString() == Lockdate_Parameter && BrironexConvert.ToString(ds.Tables[0].Rows[i]["ParameterValue"]) != "") LockDate = Convert.ToDateTime(ds.Tables[0].Rows[i]["ParameterValue"], SystemClass.General.objGl);
                                    }

                                    // The lock date itself is closed. An entry dated on the lock
                                    // date or earlier is rejected.
                                    if (LockDate != null && Convert.ToDateTime(LockDate, SystemClass.General.objGl).Date >= BrironexConvert.ToDateTime(dsInvoice.Transaction[0]["EntryDate"]).Date)
                                    {
                                        errMessage += ", Wrong Entry Date, GST Lock Date Is " + SystemClass.General.SetDate(Convert.ToDateTime(LockDate, SystemClass.General.objGl));
                                        succFlag = 0;
                                    }
                                }

                            }
                        }
                    }
                    // The stock lock date applies to sales, purchase and TranType 'I'. It skips
                    // the four listed aliases and any DocType 'R'. Only the first parameter row is
                    // read.
                    if (TranAlias != "LTRI" && TranAlias != "PORD" && TranAlias != "SDRN" && TranAlias != "PCRN" && BrironexConvert.ToChar(dsInvoice.Transaction[0]["DocType"]) != 'R' && (TranType == 'S' || TranType == 'P' || TranType == 'I'))
                    {
                        object LockDate = null;
                        DataSet ds = this.objblGeneral.GetRptParameter("StkLockDate", 0);
                        if (ds.Tables[0].Rows.Count > 0 && BrironexConvert.ToString(ds.Tables[0].Rows[0]["ParameterValue"]) != "")
                        {
                            LockDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["ParameterValue"], SystemClass.General.objGl);
                            if (LockDate != null && Convert.ToDateTime(LockDate, SystemClass.General.objGl).Date >= BrironexConvert.ToDateTime(dsInvoice.Transaction[0]["EntryDate"]).Date)
                            {
                                errMessage += ", Wrong Entry Date, Stock Lock Date Is " + SystemClass.General.SetDate(Convert.ToDateTime(LockDate, SystemClass.General.objGl));
                                succFlag = 0;
                            }
                        }

                    }

                    #endregion
                }

            }

            //validate the data on the detail grid - only if there are no errors in the transaction header
            if (succFlag > 0)
            {
                // A failed grid check sets succFlag to 0 but adds nothing to errMessage. The final
                // header-message step needs text in errMessage, so if the grid fails alone, no
                // header message is written there.
                if (!IsDetailGrid(AllowNearExpiredProd)) succFlag = 0;
                else
                {
                    #region Check Discounts
                    // Discounts are checked only after the grid rows have passed validation.
                    CheckDiscounts();
                    #endregion

                    #region Check Scheme
                    // Promotions are applied again for a new invoice (PKInvID 0) or in draft mode
                    // when AutoApplyPromo is on, or whenever EditPromo is set. Only the rows
                    // matched by the filter are validated again afterwards.
                    if (((bool)dsInvoice.Transaction[0]["AutoApplyPromo"] == true && ((long)dsInvoice.Transaction[0]["PKInvID"] == 0 || (bool)dsInvoice.Transaction[0]["pDraftMode"])) || (bool)dsInvoice.Transaction[0]["EditPromo"])
                    {
                        blSetPromotions();
                        drDetail[] GetInfo = dsInvoice.Detail.GetSelectedRows("FKLinkedProdID = 999999999999999999 and ModeForm <> 2");
                        if (GetInfo.Length > 0)
                        {
                            if (!IsDetailGrid(AllowNearExpiredProd, GetInfo)) succFlag = 0;
                        }
                    }
                    #endregion

                    #region Check Additional Info
                    // Puts each row's discount, promotion and print-reference details into Remarks
                    // as tagged blocks. Any older block of the same kind is removed first, so
                    // repeated validation doesn't stack copies.
                    foreach (drDetail dr in this.dsInvoice.Tables[this.dsInvoice.Detail.TableName].Rows)
                    {
                        if (BrironexConvert.ToString(dr["DiscDtl"]) != "")
                        {
                            string Discdetails = dr["Remarks"].ToString();
                            if (Discdetails.Contains("~DISC"))
                            {
                                // Cuts from the first "DISC" through the end of "~DISC". The +5 is
                                // the length of "~DISC". For example, with Remarks
                                // "abcDISC5%~DISC", IndexOf("DISC") is 3 and IndexOf("~DISC") is
                                // 9. The length is 9 + 5 - 3 = 11, which leaves "abc".
                                dr["Remarks"] = ((string)dr["Remarks"]).Remove(Discdetails.IndexOf("DISC"), Discdetails.IndexOf("~DISC") + 5 - Discdetails.IndexOf("DISC"));
                            }
                            dr["Remarks"] = dr["Remarks"] + "DISC" + BrironexConvert.ToString(dr["DiscDtl"]) + "~DISC";
                        }
                        if (BrironexConvert.ToString(dr["PromoDtl"]) != "")
                        {
                            
                            string Promodetails = dr["Remarks"].ToString();
                            if (Promodetails.Contains("~PROM"))
                            {
                                // Works the same way as the DISC block. 5 is the length of
                                // "~PROM".
                                dr["Remarks"] = ((string)dr["Remarks"]).Remove(Promodetails.IndexOf("PROM"), Promodetails.IndexOf("~PROM") + 5 - Promodetails.IndexOf("PROM"));
                            }
                            dr["Remarks"] = dr["Remarks"] + "PROM" + BrironexConvert.ToString(dr["PromoDtl"]) + "~PROM";
                        }
                        if (dr["InvNoToPrint"].ToString() != "")
                        {                           
                            string invToPrintdetails = dr["Remarks"].ToString();
                            if (invToPrintdetails.Contains("~INVTOPRINT"))
                            {
                                // 11 is the length of "~INVTOPRINT". The removal runs from the
                                // start of the first "INVTOPRINT" through the end of the closing
                                // tag.
                                dr["Remarks"] = ((string)dr["Remarks"]).Remove(invToPrintdetails.IndexOf("INVTOPRINT"), invToPrintdetails.IndexOf("~INVTOPRINT") + 11 - invToPrintdetails.IndexOf("INVTOPRINT"));
                            }
                            // The new block holds the print invoice number and date, with the "Ê"
                            // character placed between them.
                            dr["Remarks"] = dr["Remarks"] + "INVTOPRINT" + BrironexConvert.ToString(dr["InvNoToPrint"]) + "Ê"+ BrironexConvert.ToDateTimeString(dr["InvDateToPrint"]) + "~INVTOPRINT";
                        }
                    }
                    // The Return table gets the same DISC and PROM tagging. It has no INVTOPRINT
                    // block.
                    foreach (drDetail dr in this.dsInvoice.Tables[this.dsInvoice.Return.TableName].Rows)
                    {
                        if (BrironexConvert.ToString(dr["DiscDtl"]) != "")
                        {
                            string Discdetails = dr["Remarks"].ToString();
                            if (Discdetails.Contains("~DISC"))
                            {
                                dr["Remarks"] = ((string)dr["Remarks"]).Remove(Discdetails.IndexOf("DISC"), Discdetails.IndexOf("~DISC") + 5 - Discdetails.IndexOf("DISC"));
                            }
                            dr["Remarks"] = dr["Remarks"] + "DISC" + BrironexConvert.ToString(dr["DiscDtl"]) + "~DISC";
                        }
                        if (BrironexConvert.ToString(dr["PromoDtl"]) != "")
                        {
                            
                            string Promodetails = dr["Remarks"].ToString();
                            if (Promodetails.Contains("~PROM"))
                            {
                                dr["Remarks"] = ((string)dr["Remarks"]).Remove(Promodetails.IndexOf("PROM"), Promodetails.IndexOf("~PROM") + 5 - Promodetails.IndexOf("PROM"));
                            }
                            dr["Remarks"] = dr["Remarks"] + "PROM" + BrironexConvert.ToString(dr["PromoDtl"]) + "~PROM";
                        }
                    }
                    #endregion
                }
                // Grid totals are recalculated whenever the header passed, even if the detail grid
                // failed. This gives the footer current totals.
                blSetTotalForGrid();
                //No validation required for gridtotals
                if (succFlag > 0)
                {
                    blValidateFooter(ref errMessage, ref succFlag);
                }
            }
            //Single Message Box For whole validation 
            if (objSystemDef.WarnOnOnlyFree && (TranAlias == "SINV" || TranAlias == "SPSL" || TranAlias == "SGRN") && (bool)dsInvoice.Transaction[0]["AllowFreeQty"])
            {
                this.SetZeroQtyWarning();
            }
            // This check runs regardless of succFlag, so a missing second refer-by is reported
            // with any other header errors.
            if (dsInvoice.Transaction[0].ReferByMandatory && dsInvoice.Transaction[0].FKReferByID2 <= 0)
            {
                errMessage += "," + SystemClass.GlobalError.GetMessage("Refer");
                succFlag = 0;

            }
            // All accumulated header errors become one message. If there are none, the entry-date
            // checks run instead, when ValidateDate is set.
            if (succFlag == 0 && errMessage.Length > 0)
            {
                SetHeaderMsg(errMessage);
            }
            else
            {
                if (ValidateDate)
                {
                    blCheckEntryDate();
                }
            }
            //Walk in Customer Reset now, so that it can be checked everytime
            if ((succFlag == 0 || dsMessages.Warnings.Count > 0) && dsInvoice.Transaction[0].AutoAddCustomer == false && dsInvoice.Transaction[0].AllowWalkIn == true && InPartyid == 0)
            {
                dsInvoice.Transaction[0].FKPartyID = 0;
            }
            if (succFlag > 0)
            {
                // The stored-procedure validation runs last, and only when every earlier check has
                // passed.
                blValidateSP(ref errMessage, ref succFlag);
            }
            return dsMessages;
            #endregion
        }
        /// <summary>
        /// Runs the configured validation procedure only when ValidateSPName is set. Its first
        /// result table becomes messages. In an optional second table, the first cell holds XML
        /// with corrected grid rows, which are merged into dsInvoice before the totals and footer
        /// are checked again.
        /// </summary>
        public void blValidateSP(ref string errMessage, ref int Flag)
        {
            if (BrironexConvert.ToString(this.dsInvoice.ExtendedProperties["ValidateSPName"]) != "")
            {
                DataSet ds = blValidDataSP();
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow Infodr in ds.Tables[0].Rows)
                    {
                        // A one-column result becomes header errors. With two or more columns,
                        // column 0 is the warning text and column 1 is the message center.
                        if (ds.Tables[0].Columns.Count == 1)
                        {
                            this.SetHeaderMsg("  " + Infodr[0].ToString());
                        }
                        else
                        {
                            blSetwrnMess(dsMessages, "  " + Infodr[0].ToString(), Infodr[1].ToString());
                        }

                    }

                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataSet GridDs = new DataSet();
                        // Each table in the XML is matched by name to a table in dsInvoice.
                        GridDs.ReadXml(new StringReader(ds.Tables[1].Rows[0][0].ToString()));
                        foreach (DataTable dt in GridDs.Tables)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                long line = BrironexConvert.ToInt64(dr["SrNo"]);
                                // Rows without a positive SrNo are skipped. SrNo is the key used
                                // to match an existing grid line.
                                if (line > 0)
                                {
                                    DataRow[] gridrr = this.dsInvoice.Tables[dt.TableName].Select("SrNo=" + line.ToString());
                                    if (gridrr != null && gridrr.Length > 0)
                                    {
                                        // For an existing line, every column except SrNo is
                                        // overwritten, but only where the grid table has a column
                                        // of that name.
                                        foreach (DataColumn dc in dr.Table.Columns)
                                        {
                                            if (dc.ColumnName != "SrNo")
                                            {
                                                if (gridrr[0].Table.Columns.Contains(dc.ColumnName))
                                                {
                                                    gridrr[0][dc.ColumnName] = dr[dc.ColumnName];
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A SrNo that is not found becomes a new row. Every column
                                        // of the returned row is copied by name.
                                        DataRow dr1 = this.dsInvoice.Tables[dt.TableName].NewRow();
                                        foreach (DataColumn dc in dr.Table.Columns)
                                        {
                                            dr1[dc.ColumnName] = dr[dc.ColumnName];
                                        }

                                        this.dsInvoice.Tables[dt.TableName].Rows.Add(dr1);
                                    }
                                }
                            }
                        }

                        // After the merge, expressions, adjustments and totals are recalculated in
                        // this order, so the footer check sees the merged values.
                        blCalculateExpression(dsInvoice, TranType);
                        this.blCalculateExpressionAdj();
                        blSetTotalForGrid();
                        this.blValidateFooter(ref errMessage, ref Flag);

                    }

                }
            }
        }

        /// <summary>
        /// Adds one "Free Qty" warning for each active detail row, in SrNo order, that has zero
        /// quantity but a positive free quantity. Rows with ModeForm 2 are left out.
        /// </summary>
        private void SetZeroQtyWarning()
        {
            DataRow[] GetInfo = dsInvoice.Tables[dsInvoice.Detail.TableName].Select("Qty=0 and FreeQty>0 and ModeForm<>2", "SrNo");
            if (GetInfo.Length > 0)
            {
                foreach (DataRow drow in GetInfo)
                {
                    drMessage drErrorMessage = dsMessages.Warnings.GetNewRow();
                    drErrorMessage.MessageCenter = "Free Qty";
                    drErrorMessage.Message = BrironexConvert.ToString(drow["NameToDisplay"]) + " contains only free quantity";
                    dsMessages.Warnings.AddRow(drErrorMessage);
                }
            }
        }
        /// <summary>
        /// Sends the whole dsInvoice as XML to the procedure named in ValidateSPName, on the
        /// connection named in the Connection property. The mode is 'A' when ModeForm equals the
        /// Add form mode and 'E' otherwise.
        /// </summary>
        public virtual DataSet blValidDataSP()
        {
            DataSet ds = new DataSet();
            string[] parameterNames = { "AddData", "ModeForm" };
            object[] parametervalues = { this.dsInvoice.GetXml(), BrironexConvert.ToInt32(this.dsInvoice.ExtendedProperties["ModeForm"]) == (int)SystemClass.General.FormMode.Add ? 'A' : (object)'E' };
            return SystemClass.GlobalConnection.GetDataSetFromOtherDB(ds, this.dsInvoice.ExtendedProperties["ValidateSPName"].ToString(), this.dsInvoice.ExtendedProperties["Connection"].ToString(), parameterNames, parametervalues, this.ConnectionString);
        }
        /// <summary>
        /// Checks the entry date in priority order. A date outside the current financial year is an
        /// error, and a future date is only a warning. The series lock is checked only when neither
        /// applies.
        /// </summary>
        public void blCheckEntryDate()
        {
            if (this.dsInvoice.Transaction[0].EntryDate.Date < objSystemDef.CurrFRDate.Date || this.dsInvoice.Transaction[0].EntryDate.Date > objSystemDef.CurrTODate.Date)
            {
                SetHeaderMsg(SystemClass.GlobalError.GetMessage("OutFinyear"));
            }
            else if (this.dsInvoice.Transaction[0].EntryDate.Date > DateTime.Now.Date)
            {
                blSetwrnMess(dsMessages, SystemClass.GlobalError.GetMessage("DtGrToday", "Entry Date", "Current Date"), "Invalid Date");
            }
            else
            {
                // Both locks start as true. If blGetSeriesLockedStaus returns no row, the date is
                // treated as locked.
                Boolean Islocked = true;
                Boolean Elock = true;
                DataTable dtRecord = blGetSeriesLockedStaus();

                if (dtRecord != null && dtRecord.Rows.Count > 0)
                {
                    Islocked = GeneralClass.BrironexConvert.ToBoolean(dtRecord.Rows[0]["IsLocked"]);
                    Elock = GeneralClass.BrironexConvert.ToBoolean(dtRecord.Rows[0]["ELocked"]);
                }
                // IsLocked blocks only new transactions (PKInvID 0). ELocked blocks both new and
                // existing ones. In both cases the same DtLock message is used.
                if ((Islocked && this.dsInvoice.Transaction[0].PKInvID == 0))
                {
                    SetHeaderMsg(SystemClass.GlobalError.GetMessage("DtLock"));
                }
                else if (Elock == true)
                {
                    SetHeaderMsg(SystemClass.GlobalError.GetMessage("DtLock"));
                }

                // blIsEntryDateCorrect runs only after the date has passed the financial-year and
                // future-date checks, whatever the lock result.
                if (CheckEntryDate)
                {
                    blIsEntryDateCorrect();
                }
            }
        }

        /// <summary>
        /// Each call with non-empty text adds a separate "Header" message. An empty string adds
        /// nothing.
        /// </summary>
        public void SetHeaderMsg(string errMessage)
        {
            if (errMessage != "")
            {
                drMessage drErrorMessage = dsMessages.Messages.GetNewRow();
                drErrorMessage.MessageCenter = "Header";
                // Drops the leading separator of the accumulated list ("," or ", ").
                drErrorMessage.Message = errMessage.TrimStart(',', ' ');
                dsMessages.Messages.AddRow(drErrorMessage);
            }
        }
        /// <summary>
        /// When IsMandatoryRefNo is on, GRNo is required. It is trimmed first, so a value of only
        /// spaces counts as empty.
        /// </summary>
        private void blValidateRefrences(ref string errMessage, ref int Flag)
        {
            if (IsMandatoryRefNo && ((string)dsInvoice.Transaction[0]["GRNo"]).Trim() == "")
            {
                errMessage += "," + SystemClass.GlobalError.GetMessage("RefNo");
                Flag = 0;
            }
        }
        #endregion

        #region BL General Methods

        #endregion
    }
}
