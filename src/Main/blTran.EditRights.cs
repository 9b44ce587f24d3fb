/*
 * Decides which toolbar actions a transaction form offers and whether the loaded record is locked,
 * using the first row of dsInvoice, system settings in objSystemDef and a user-rights row.
 * SetDefaultButtons sets a baseline of flags. SetEditRights then applies a long chain of rules in
 * which later rules can override earlier ones, and it leaves untouched any flag that no rule
 * reaches. Shared instance state includes dsInvoice, TranAlias, TranType and AllowLockedSave,
 * which one rule also writes. The file also resolves a print format name through a stored
 * procedure and sets mail, SMS and upload flags on a transaction model from the schedule table.
 */
using System;
using System.Data;
using System.Linq;
using ERP.Data.ViewModel.Transaction;
using GeneralClass;
using BrironexDataControls;
using Azure;
using System.Net.Http;
using SystemClass;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Threading;
using System.Security.Cryptography;
namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region ***** R I G H T S *****
        /// <summary>
        /// Works only when dsInvoice has a first row. It changes flags on EditRights in place and
        /// appends status suffixes to FormHeading through the ref parameter. Rules run in a fixed
        /// order, so reordering blocks changes which of two conflicting rules wins.
        /// </summary>
        private void SetEditRights(EditRights EditRights, DataRow drRights, long PKID, ref string FormHeading)
        {
            // Starts true. It becomes false once LockDesc already holds adjustment text, so later
            // CrNoteExists text is appended rather than replacing it.
            bool IsLockDateWarning = true;
            bool IsLocked = false;
            if (dsInvoice != null && dsInvoice.Tables.Count > 0 && dsInvoice.Tables[0].Rows.Count > 0)
            {
                // A LockDate of DateTime.MinValue means no lock date is set, and the date check is
                // skipped.
                if (objSystemDef.LockDate != DateTime.MinValue && dsInvoice.Tables[0].Columns.Contains("EntryDate"))
                {
                    // Compares date parts only, and LockExtendDays moves the cutoff earlier. With
                    // lock date D and LockExtendDays 5, entries dated D-5 or earlier lose save,
                    // delete, cancel, convert-to-draft and save-before-print.
                    if (BrironexConvert.ToDateTime(dsInvoice.Tables[0].Rows[0]["EntryDate"]).Date <= SystemClass.General.objSystemDef.LockDate.Date.AddDays(-1 * BrironexConvert.ToInt16(dsInvoice.Tables[0].Rows[0]["LockExtendDays"])))
                    {
                        EditRights.IsSaveButton = EditRights.IsDeleteButton =EditRights.IsCancelButton =EditRights.IsConvertToDraftButton =EditRights.AllowSaveBeforePrint = false;
                    }
                }
                #region ***** Check Location Wise Rights *****
                if (PKID != 99999999999999999)
                {
                    // UserLocationID is searched as text for the location ID padded with spaces to
                    // 12 characters. For example, ID 45 must appear as "45" followed by ten
                    // spaces. A null list skips the check.
                    long LocationID = BrironexConvert.ToInt64(dsInvoice.Tables[0].Rows[0]["FKLocationID"]);
                    if (SystemClass.General.objSystemDef.UserLocationID != null && !SystemClass.General.objSystemDef.UserLocationID.Contains(BrironexConvert.ToString(LocationID).PadRight(12,' ')))
                    {
                        EditRights.IsSaveButton = EditRights.IsDeleteButton = EditRights.IsCancelButton = EditRights.IsConvertToDraftButton = EditRights.AllowSaveBeforePrint = false;
                    }
                }
                #endregion
                DataRow dr = dsInvoice.Tables[0].Rows[0];
                // A TrnStatus of "C" marks the record cancelled. IsLocked then keeps the draft
                // rules below from running, and nearly every action is switched off.
                if (dsInvoice.Tables[0].Columns.Contains("TrnStatus") && BrironexConvert.ToString(dr["TrnStatus"]).Trim() == "C")
                {
                    IsLocked = true;
                    FormHeading = FormHeading + " (Cancelled)";
                    EditRights.IsRecallButton = EditRights.IsRecallButton;
                    EditRights.IsPrintButton = EditRights.IsPreviewButton= EditRights.IsDeleteButton= EditRights.IsSaveAsDraftButton= EditRights.IsSaveButton = false;
                    EditRights.IsOpenVoucherButton = EditRights.IsCancelButton= EditRights.IsConvertToDraftButton= EditRights.AllowSaveBeforePrint= false;
                }
                else
                {
                    // Recall is offered only for cancelled records.
                    EditRights.IsRecallButton = false;
                }
                // All remaining status, GST, counter and IRN rules run only when the row has a
                // DraftMode column.
                if (dsInvoice.Tables[0].Columns.Contains("DraftMode"))
                {
                    if (!IsLocked)
                    {
                        bool IsDraft = BrironexConvert.ToBoolean(dr["DraftMode"]);
                        // Save as Draft survives only if it was already allowed and the record is
                        // still a draft.
                        EditRights.IsSaveAsDraftButton = EditRights.IsSaveAsDraftButton && IsDraft;
                        if (IsDraft)
                        {
                            FormHeading = FormHeading + " (Drafted)";
                            // Delete is forced on for drafts even when the lock-date rule above
                            // turned it off, because this line runs later.
                            EditRights.IsDeleteButton = true; EditRights.IsCancelButton = EditRights.IsConvertToDraftButton = EditRights.IsOpenVoucherButton = false;
                        }
                    }
                    // Sales and purchase orders skip this block. Their status lock is handled in
                    // the print-count region at the end.
                    if (TranAlias != "SORD" && TranAlias != "PORD" && dsInvoice.Tables[0].Columns.Contains("StatusMessage") && BrironexConvert.ToString(dr["StatusMessage"]).Trim() != "" && BrironexConvert.ToString(dr["StatusMessage"]).Trim() != "")
                    {
                        EditRights.IsSaveAsDraftButton = EditRights.IsDeleteButton = EditRights.IsCancelButton = EditRights.IsConvertToDraftButton = false;
                        // For any alias other than RCPH, a status without "Cheque Deposit" locks
                        // the record. Save stays on unless AllowLockedSave is false, or unless a
                        // receipt (RCPT) shows "Receipt" or "Auto Generate".
                        if ((TranAlias != "RCPH" && !(BrironexConvert.ToString(dr["StatusMessage"]).Contains("Cheque Deposit"))))
                        {
                            EditRights.IsLocked = true;
                            EditRights.IsSaveAsDraftButton = EditRights.IsDeleteButton = EditRights.IsCancelButton = EditRights.IsConvertToDraftButton = false;
                            // AllowLockedSave is an instance field, and the receipt rule further
                            // down can set it to true.
                            if (AllowLockedSave == false || (TranAlias == "RCPT" && (BrironexConvert.ToString(dr["StatusMessage"]).Contains("Receipt") || BrironexConvert.ToString(dr["StatusMessage"]).Contains("Auto Generate"))))
                            {
                                EditRights.IsSaveButton = EditRights.AllowSaveBeforePrint= false;
                            }
                        }

                        // A cheque deposit locks every alias except RCPH and RCPT, and it also
                        // removes save.
                        if (TranAlias != "RCPH" && TranAlias != "RCPT" && (BrironexConvert.ToString(dr["StatusMessage"]).Contains("Cheque Deposit")))
                        {
                            EditRights.IsLocked = true;
                            EditRights.IsSaveButton = EditRights.AllowSaveBeforePrint = false;
                        }
                        // A receipt tied to a cheque deposit is locked, but its save button is
                        // left as it was.
                        if (TranAlias == "RCPT" && (BrironexConvert.ToString(dr["StatusMessage"]).Contains("Cheque Deposit")))
                        {
                            EditRights.IsLocked = true;
                            EditRights.IsSaveAsDraftButton = EditRights.IsDeleteButton = EditRights.IsCancelButton = EditRights.IsConvertToDraftButton = false;
                        }
                        // The following checks run after the disabling rules above, so they can
                        // re-enable save for listed alias and status combinations when
                        // AllowLockedSave is false.
                        if (TranAlias == "SINV" && BrironexConvert.ToString(dr["StatusMessage"]).Contains("Receipt") && !BrironexConvert.ToString(dr["StatusMessage"]).Contains("Cheque Deposit") && AllowLockedSave == false && SystemClass.General.objSystemDef.AllowEditAfterRcpt == true)
                        {
                            EditRights.IsSaveButton = EditRights.AllowSaveBeforePrint = true;
                        }
                        if (TranAlias == "PINV" && BrironexConvert.ToString(dr["StatusMessage"]).Contains("Payment") && AllowLockedSave == false && SystemClass.General.objSystemDef.AllowEditAfterPymt == true)
                        {
                            EditRights.IsSaveButton = EditRights.AllowSaveBeforePrint = true;
                        }
                        if ((TranAlias == "SCRN" || TranAlias == "SDRN" || TranAlias == "SINV") && (BrironexConvert.ToString(dr["StatusMessage"]).Contains("Adjustment")
                            || BrironexConvert.ToString(dr["StatusMessage"]).Contains("Receipt")
                            || BrironexConvert.ToString(dr["StatusMessage"]).Contains("Adjustment(Voucher)")) && !BrironexConvert.ToString(dr["StatusMessage"]).Contains("Cheque Deposit") && AllowLockedSave == false)
                        {
                            EditRights.IsSaveButton = EditRights.AllowSaveBeforePrint = true;
                        }
                        if (TranAlias == "CHDP" && BrironexConvert.ToString(dr["StatusMessage"]).Contains("Cheque Dishanoured") && AllowLockedSave == false)
                        {
                            EditRights.IsSaveButton = EditRights.AllowSaveBeforePrint = true;
                        }

                        if (TranAlias == "CHDP" && BrironexConvert.ToString(dr["StatusMessage"]).Contains("Cheque Dishanoured") && AllowLockedSave == false)
                        {
                            EditRights.IsSaveButton = EditRights.AllowSaveBeforePrint = true;
                        }
                        // A sales invoice adjusted by a credit or debit note stays locked.
                        // Clearing IsLockDateWarning makes the later CrNoteExists text append to
                        // LockDesc.
                        if (TranAlias == "SINV" && BrironexConvert.ToString(dr["StatusMessage"]).Contains("Adjustment") &&
                            (BrironexConvert.ToString(dr["StatusMessage"]).Contains("SCRN") || BrironexConvert.ToString(dr["StatusMessage"]).Contains("SDRN")))
                        {
                            EditRights.IsLocked = true;
                            IsLockDateWarning = false;
                        }
                        // Every branch of this block ends with the raw status text as the lock
                        // description. Later rules may overwrite or extend it.
                        EditRights.LockDesc = dr["StatusMessage"].ToString();
                    }
                    // The GST lock applies only to sales or purchase types, and never to the SPSL
                    // or PPSL aliases.
                    if (TranAlias != "SPSL" && TranAlias != "PPSL" && (TranType == 'S' || TranType == 'P'))
                    {
                        object LockDate = null;
                        string GstLockField = "";
                        if (TranType == 'S')
                        {
                            GstLockField = "LockDateSales";
                        }
                        else if (TranType == 'P')
                        {
                            GstLockField = "LockDatePurchase";
                        }
                        if (GstLockField != "")
                        {
                            // Scans the "StkLockDate" report parameters for the matching field. If
                            // several rows match, the last non-empty value wins. The value is
                            // parsed with General.objGl.
                            DataSet ds1 = objblGeneral.GetRptParameter("StkLockDate", 0);
                            foreach (DataRow dr1 in ds1.Tables[0].Rows)
                            {
                                if (dr1["ParameterName"].ToString() == GstLockField)
                                {
                                    if (BrironexConvert.ToString(dr1["ParameterValue"]) != "")
                                    {
                                        LockDate = Convert.ToDateTime(dr1["ParameterValue"], General.objGl);
                                    }
                                }
                            }
                            // Entries dated on or before the GST lock date are locked, and this
                            // description replaces any earlier status text.
                            if (LockDate != null && ((Convert.ToDateTime(LockDate, General.objGl)).Date >= BrironexConvert.ToDateTime(dr["EntryDate"]).Date))
                            {
                                EditRights.LockDesc = "GST Lock Date: " + Convert.ToDateTime(LockDate, General.objGl).ToString();
                                EditRights.IsLocked = true;
                                EditRights.IsSaveAsDraftButton = EditRights.IsDeleteButton =EditRights.IsCancelButton =EditRights.IsConvertToDraftButton =EditRights.IsSaveButton  = false;
                            }
                        }
                    }
                    // A journal voucher (V_JR) with a positive PaymentCounter is locked.
                    if (TranAlias == "V_JR" && dsInvoice.Tables[0].Columns.Contains("PaymentCounter") && BrironexConvert.ToInt16(dr["PaymentCounter"]) > 0)
                    {
                        EditRights.LockDesc = "Payment Counter Entry";
                        EditRights.IsLocked = true;
                        EditRights.IsSaveAsDraftButton = EditRights.IsDeleteButton = EditRights.IsCancelButton = EditRights.IsConvertToDraftButton = EditRights.IsSaveButton = false;
                    }
                    if (TranAlias == "SINV" && dsInvoice.Tables[0].Columns.Contains("SalesStatement") && BrironexConvert.ToInt16(dr["SalesStatement"]) > 0)
                    {
                        EditRights.LockDesc = "Statement Generated";
                        EditRights.IsLocked = true;
                        EditRights.IsSaveAsDraftButton = EditRights.IsDeleteButton = EditRights.IsCancelButton = EditRights.IsConvertToDraftButton = EditRights.IsSaveButton = false;
                    }
                    // Non-empty CrNoteExists text always locks the record. It replaces LockDesc,
                    // unless the adjustment rule above already cleared IsLockDateWarning, in which
                    // case it is appended.
                    if(dsInvoice.Tables[0].Columns.Contains("CrNoteExists") && BrironexConvert.ToString(dsInvoice.Tables[0].Rows[0]["CrNoteExists"]).Length>0)
                    {
                        if(IsLockDateWarning)
                        {
                            EditRights.LockDesc = BrironexConvert.ToString(dsInvoice.Tables[0].Rows[0]["CrNoteExists"]);
                        }
                        else
                        {
                            EditRights.LockDesc += BrironexConvert.ToString(dsInvoice.Tables[0].Rows[0]["CrNoteExists"]);
                        }
                        IsLockDateWarning = false;
                        EditRights.IsLocked = true;
                    }
                    // An exact "IRN Generated" status leaves save as it was and re-enables cancel.
                    // A status that only contains that phrase among other text removes all editing
                    // actions and locks the record.
                    if (TranAlias == "SINV" && BrironexConvert.ToString(dr["StatusMessage"]) == "IRN Generated")
                    {
                         EditRights.LockDesc = BrironexConvert.ToString(dr["StatusMessage"]);
                         EditRights.IsCancelButton = true;
                        EditRights.IsSaveAsDraftButton = EditRights.IsDeleteButton = EditRights.IsConvertToDraftButton = false;
                    }
                    else if (TranAlias == "SINV" && BrironexConvert.ToString(dr["StatusMessage"]).Contains("IRN Generated"))
                    {
                        EditRights.IsSaveButton = EditRights.IsSaveAsDraftButton = EditRights.IsDeleteButton = EditRights.IsCancelButton = EditRights.IsConvertToDraftButton = false;
                        EditRights.LockDesc = BrironexConvert.ToString(dr["StatusMessage"]);
                        EditRights.IsLocked = true;
                    }
                    // This runs after the re-enable rules, so when editing after receipt is
                    // disallowed it overrides them. It also sets AllowLockedSave to true for the
                    // rest of this instance's life.
                    if (TranAlias == "SINV" && BrironexConvert.ToString(dr["StatusMessage"]).Contains("Receipt") && SystemClass.General.objSystemDef.AllowEditAfterRcpt==false)
                    {
                        EditRights.IsLocked = true;
                        AllowLockedSave = true;
                        EditRights.IsSaveButton =EditRights.AllowSaveBeforePrint= false;
                    }
                    if (TranAlias == "PINV" && BrironexConvert.ToString(dr["StatusMessage"]).Contains("Payment") && SystemClass.General.objSystemDef.AllowEditAfterPymt == false)
                    {
                        EditRights.IsLocked = true;
                        AllowLockedSave = true;
                        EditRights.IsSaveButton = EditRights.AllowSaveBeforePrint = false;
                    }
                }
                #region **** Edit Rights Check after print=>CPL_315
                // Applies only to non-draft records. DraftMode is read again directly from the
                // row.
                if (dsInvoice.Tables[0].Columns.Contains("PRINT_COUNT") && !(BrironexConvert.ToBoolean(dsInvoice.Tables[0].Rows[0]["DraftMode"])))
                {
                    int PrintCount = BrironexConvert.ToInt32(dr["PRINT_COUNT"]);
                    // Once a record has been printed at least the configured number of times, each
                    // of save, delete/convert and print is kept only when the user has both the
                    // normal right and the matching lock right. Otherwise it is forced off. This
                    // region never turns on a button that is already off.
                    if (PrintCount >= objSystemDef.PrintCount)
                    {
                        if (BrironexConvert.ToBoolean(drRights["RightEdit"]) 
                            && BrironexConvert.ToBoolean(drRights["RightLockEdit"]))
                        {
                            EditRights.IsSaveButton = EditRights.IsSaveButton;
                        }
                        else
                        {
                            EditRights.IsSaveButton = false;
                        }
                        if (BrironexConvert.ToBoolean(drRights["RightDelete"])
                            && BrironexConvert.ToBoolean(drRights["RightLockDelete"]))
                        {
                            EditRights.IsDeleteButton = EditRights.IsDeleteButton;
                            EditRights.IsConvertToDraftButton = EditRights.IsConvertToDraftButton;
                        }
                        else
                        {
                            EditRights.IsDeleteButton =EditRights.IsConvertToDraftButton = false;
                        }
                        if (BrironexConvert.ToBoolean(drRights["RightPrint"])
                            && BrironexConvert.ToBoolean(drRights["RightLockPrint"]))
                        {
                            EditRights.IsPrintButton = EditRights.IsPrintButton;
                        }
                        else
                        {
                            EditRights.IsPrintButton = false;
                        }
                    }
                    // For orders, a user lacking both edit rights gets save and delete removed
                    // whenever a status message exists, and that message becomes the lock
                    // description.
                    if(TranAlias == "SORD" || TranAlias == "PORD")
                    {
                        if (BrironexConvert.ToBoolean(drRights["RightEdit"])
                            && BrironexConvert.ToBoolean(drRights["RightLockEdit"]))
                        {
                        }
                        else
                        {
                            if (dsInvoice.Tables[0].Columns.Contains("StatusMessage") && BrironexConvert.ToString(dr["StatusMessage"]).Trim() != "")
                            {
                                EditRights.IsSaveButton = EditRights.IsDeleteButton = false;
                                EditRights.LockDesc = BrironexConvert.ToString(dr["StatusMessage"]).Trim();
                                EditRights.IsLocked = true;
                            }
                        }
                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// Sets the starting flags. New, preview, save, print and browse are always on. LTRN and
        /// LTRI never get Save as Draft.
        /// </summary>
        protected void SetDefaultButtons(EditRights EditRights, int ModeForm)
        {
            EditRights.IsNewButton = true;
            EditRights.IsSaveAsDraftButton = true;
            if (TranAlias == "LTRN" || TranAlias == "LTRI")
                EditRights.IsSaveAsDraftButton = false;
            EditRights.IsPreviewButton = true;
            EditRights.IsSaveButton = true;
            EditRights.IsPrintButton = true;
            EditRights.IsBrowseButton = true;
            // ModeForm 1 turns off cancel, delete, convert, recall and open-voucher. Any other
            // value turns them all on.
            if (ModeForm == 1)
            {
                EditRights.IsCancelButton = false;
                EditRights.IsDeleteButton = false;
                EditRights.IsConvertToDraftButton = false;
                EditRights.IsRecallButton = false;
                EditRights.IsOpenVoucherButton = false;
            }
            else
            {
                EditRights.IsCancelButton = true;
                EditRights.IsDeleteButton = true;
                EditRights.IsConvertToDraftButton = true;
                EditRights.IsRecallButton = true;
                EditRights.IsOpenVoucherButton = true;
            }
        }
        /// <summary>
        /// Print Format
        /// </summary>
        public string SetPrintFormatFileName(long FKSeriesID)
        {
            string FormatName = "";
            string[] parameter = new string[] { "SeriesID", "TranAlias", "UserID" };
            object[] values = new object[]
                {
                    FKSeriesID,
                    TranAlias,
                    objSystemDef.UserID
                };
            // Looks up the format for this series, alias and user. It returns the first row's
            // FormatName, or an empty string when no table or no row comes back.
            DataSet ds = GlobalConnection.GetDataSet("uspGetFormatFileName", parameter, values, ConnectionString);
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    FormatName = BrironexConvert.ToString(ds.Tables[0].Rows[0]["FormatName"]);
                }
            }
            return FormatName;
        }
        #endregion*****_*****

        /* *** Mail and SMS Schedule ****/
        public void SetScheduleTran(TransactionModel Trans)
        {
            /*
            E	EMAIL
            S	SMS
            W	WHATSAPP
            U	URL UPLOAD
            D   DATA UPLOAD
            */
            string party = "";
            // Maps the transaction to a party flag: V for purchases and PYMT payments, C for sales
            // and the listed receipt and cheque aliases. Any other transaction passes an empty
            // flag.
            if (Trans.ExtProperties.TranType == "P" || (Trans.ExtProperties.TranType == "R" && Trans.ExtProperties.TranAlias == "PYMT"))
            {
                party = "V"; //Vendor
            }
            else if ((Trans.ExtProperties.TranType == "S") || (Trans.ExtProperties.TranType == "R" && (Trans.ExtProperties.TranAlias == "RCPH" || Trans.ExtProperties.TranAlias == "RCPT"
                                                || Trans.ExtProperties.TranAlias == "CHDP" || Trans.ExtProperties.TranAlias == "CHDH" || Trans.ExtProperties.TranAlias == "CHRT")))
            {
                party = "C";  //Customer/Sales
            }

            string[] Params = { "TranFlag", "FKFormID", "PartyFlag" };
            // 'T' is passed as a char, together with the form ID and the party flag.
            object[] values = { 'T', Trans.ExtProperties.FKFormID, party };
            DataSet ds = GlobalConnection.GetDataSet("uspMailSMSScheduleGetAll", Params, values, ConnectionString);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Each filter only sets its flag to true when matching rows exist. A flag that is
                // already true on Trans is never reset here.
                DataRow[] dr1= ds.Tables[0].Select("MailFlag ='E' or MailFlag='S' or MailFlag='W'");
                if (dr1.Length > 0) Trans.IsSchedule = true;
                dr1 = ds.Tables[0].Select("MailFlag='U'");
                if (dr1.Length > 0) Trans.IsUpload = true;
                dr1 = ds.Tables[0].Select("MailFlag='D'");
                if (dr1.Length > 0) Trans.IsUploadData = true;
            }
        }

    }
}
