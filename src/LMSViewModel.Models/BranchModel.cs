/*
 * Carries one branch's record as a plain data model with no behaviour of its own: contact details,
 * bank details, the database connection, tax registration, mail and messaging settings, and the
 * nested licence slots.
 */
using System;

namespace LMSViewModel.Models
{
    /// <summary>
    /// A branch as it is exchanged with the other installation: sent in bulk from the branch table
    /// and saved here by blBranch.DownloadData. PKBranchID is the sender's key, BranchID the key
    /// here (none for a branch not yet saved here).
    /// </summary>
    public class BranchModel
    {
        public long PKBranchID { get; set; }
        public long? BranchID { get; set; }
        public string BranchType { get; set; }
        public string Branch { get; set; }
        public string Alias { get; set; }
        public int No { get; set; }
        public string Pwd { get; set; }
        public string Address { get; set; }
        public string Station { get; set; }
        public string Locality { get; set; }
        public string Pincode { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        /// <summary>
        /// These two location keys are nullable, so a branch with no non-saleable or hold location
        /// sends null, which stays distinct from a key of 0.
        /// </summary>
        public long? FKNonSaleableID { get; set; }
        public long? FKHoldLocationID { get; set; }
        public string Vendor { get; set; }
        public string Customer { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string Contact { get; set; }
        public string AccountNo { get; set; }
        public string Bank { get; set; }
        public string IFSC { get; set; }
        public string ServerName { get; set; }
        public string DataBaseName { get; set; }
        public string DBUserName { get; set; }
        public string DBPassword { get; set; }
        public bool EnableParty { get; set; }
        /// <summary>
        /// Null when no port is set; int? keeps that apart from port 0.
        /// </summary>
        public int? WebSocketPort { get; set; }
        public string GSTNo { get; set; }
        /// <summary>
        /// The GST and composition dates are nullable, so an unset date travels as null rather than
        /// as DateTime.MinValue, the value BrironexConvert.ToDateTime gives for no date.
        /// </summary>
        public DateTime? GSTDate { get; set; }
        public DateTime? GSTVDate { get; set; }
        public bool Composition { get; set; }
        public DateTime? CompIDate { get; set; }
        public DateTime? CompVDate { get; set; }
        public string MailID { get; set; }
        public string MailPWD { get; set; }
        public string MailServer { get; set; }
        public bool EnableSSL { get; set; }
        public string UPI { get; set; }
        /// <summary>
        /// BaseModel.GetMsgAPI and GetWhatsAppAPI pass these settings through unchanged and turn
        /// only null into an empty string.
        /// </summary>
        public string MsgAPI { get; set; }
        public string WhatsAppAPI { get; set; }
        public string MailSign { get; set; }
        public int? NoOfUser { get; set; }
        public bool MastersFromHO { get; set; }
        /// <summary>
        /// A nested LicDtlModel with the five licence slots in their fixed order; as a reference it
        /// is null unless the sender fills it.
        /// </summary>
        public LicDtlModel licence { get; set; }
    }
}
