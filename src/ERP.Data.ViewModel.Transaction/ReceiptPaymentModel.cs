/*
 * Holds one receipt or payment for a form: the header fields, the settled bills, the billing heads
 * and the cost-centre splits, plus the shared settings and rights objects. Every nested object and
 * list starts non-null and empty, so callers can add lines at once.
 */
using System;
using System.Collections.Generic;
using ERP.Data.ViewModel.Master;

namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>
    /// Form model of a receipt or payment: the header (filled from the header table's JSON), the
    /// bills it settles, its billing heads and cost centres, and the form settings.
    /// </summary>
    public class ReceiptPaymentModel
    {
        public long PKID { get; set; }
        public long PKInvID { get; set; }
        public long FKSeriesID { get; set; }
        public long FKUserID { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime CreationDate { get; set; }
        public string CreatedByUser { get; set; }
        public string TrnStatus { get; set; }
        public bool DraftMode { get; set; }
        public bool ThroughBank { get; set; }
        public bool IsPDCApplied { get; set; }
        /// <summary>
        /// BalanceAmt is a decimal and AmountRoundOfFactor an int; nothing in this class applies
        /// the rounding.
        /// </summary>
        public decimal BalanceAmt { get; set; }
        public int AmountRoundOfFactor { get; set; }
        public int ModeForm { get; set; }
        public string FormHeading { get; set; }
        public string PrintReportName { get; set; }
        public int UploadImageHeight { get; set; }
        public int UploadImageWidth { get; set; }
        public string RestSeries { get; set; }
        public string DefSeries { get; set; }
        public ExtendedProperties ExtProperties { get; set; } = new ExtendedProperties();
        public EditRights EditRights { get; set; } = new EditRights();
        /// <summary>
        /// TransDetail carries the bills settled as RcptPayDetailModel rows, each linking back to
        /// its invoice and line.
        /// </summary>
        public List<RcptPayDetailModel> TransDetail { get; set; } = new List<RcptPayDetailModel>();
        public List<BillingHeadDtlModel> BillingHeadDtl { get; set; } = new List<BillingHeadDtlModel>();
        public List<CostCenterDtlModel> dtCostCenter { get; set; } = new List<CostCenterDtlModel>();
    }
}
