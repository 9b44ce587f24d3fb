/*
 * Carries one user between installations and into the user master as a flat set of properties:
 * login and status, expiry and lock dates, credit limits, mail and messaging settings, edit
 * permissions and the locations the user may work in. It has no logic of its own. The nullable
 * members can be empty, while the non-nullable ones (ExpiryDate, the flags, counts and amounts)
 * always hold a value, which is their type's default when never set.
 */
using System;
using System.Collections.Generic;

namespace LMSViewModel.Models
{
    /// <summary>
    /// A user as the branch data sync sends and receives it (blSyncLMSData), and as the user
    /// master imports it (blUserMaster.DownloadData): the login, its limits and locks, its mail and
    /// message settings, its edit permissions and its locations.
    /// </summary>
    public class UserModel
    {
        /// <summary>
        /// Nullable, unlike PKUserID, so a missing key can be told apart from a key of 0.
        /// </summary>
        public long? UserID { get; set; }
        public long PKUserID { get; set; }
        public string UserName { get; set; }
        public string Pwd { get; set; }
        public string Type { get; set; }
        public string Employee { get; set; }
        public string EmpAlias { get; set; }
        public string ERPUserID { get; set; }
        public string MobileNo { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Not nullable: an unset expiry reads as DateTime.MinValue rather than as no date, unlike
        /// PwdExpDate and the lock dates.
        /// </summary>
        public DateTime ExpiryDate { get; set; }
        public DateTime? PwdExpDate { get; set; }
        /// <summary>
        /// LockDate with LockDays, and RptLockDate with RptLockDays, are independent nullable
        /// values, so either one of a pair may be set without the other.
        /// </summary>
        public DateTime? LockDate { get; set; }
        public int? LockDays { get; set; }
        public DateTime? RptLockDate { get; set; }
        public int? RptLockDays { get; set; }
        public bool AllowSalCrLimit { get; set; }
        /// <summary>
        /// AddCrLimit and AddCrDays are nullable and not tied to AllowSalCrLimit in this type, so
        /// any combination can arrive.
        /// </summary>
        public decimal? AddCrLimit { get; set; }
        public int? AddCrDays { get; set; }
        public string DefaultSeries { get; set; }
        public string RestrictedSeries { get; set; }
        public long? FKFormID { get; set; }
        public long? FKRoleID { get; set; }
        public long? FKBranchID { get; set; }
        public int PrintCount { get; set; }
        public bool BirthAnniv { get; set; }
        public bool Transactions { get; set; }
        public bool Reports { get; set; }
        public bool UserDefineForm { get; set; }
        public bool SendMail { get; set; }
        public bool Integration { get; set; }
        public string MailID { get; set; }
        public string MailPWD { get; set; }
        public string MailServer { get; set; }
        public bool EnableSSL { get; set; }
        public string MsgAPI { get; set; }
        public string WhatsAppAPI { get; set; }
        public string MailSign { get; set; }
        public bool MailVerified { get; set; }
        public bool MobileVerified { get; set; }
        public bool EditMRP { get; set; }
        public bool EditDate { get; set; }
        public bool EditRate { get; set; }
        public bool EditDisc { get; set; }
        public bool EditCashDisc { get; set; }
        public bool EditBatch { get; set; }
        public bool EditColor { get; set; }
        public bool EditAlias { get; set; }
        public bool RecalcSaleRate { get; set; }
        public bool ReduceDiscFreeQty { get; set; }
        public bool AllowProdSel { get; set; }
        public bool EditRateForPur { get; set; }
        public bool EditDateForPur { get; set; }
        public bool EditDiscForPur { get; set; }
        public bool EditSalesPayMode { get; set; }
        public bool EditPurPayMode { get; set; }
        public bool EditPromoProdQty { get; set; }
        /// <summary>
        /// MinOverDueAmt, MaxOverDueDays and OverDueFlag default to 0, 0 and null when not set.
        /// </summary>
        public decimal MinOverDueAmt { get; set; }
        public int MaxOverDueDays { get; set; }
        public string OverDueFlag { get; set; }
        public bool AllowProdSelInPurRtn { get; set; }
        public bool AllowAddLess { get; set; }
        public bool SaleBelowCostRate { get; set; }
        /// <summary>
        /// Starts as an empty list, so a user built here without locations has none rather than
        /// null; assigning null still replaces it.
        /// </summary>
        public List<UserLocModel> UserLoc { get; set; } = new List<UserLocModel>();
    }
}
