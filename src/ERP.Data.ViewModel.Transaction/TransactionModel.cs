/*
 * Holds one stock transaction for a form: the header fields, the edit permission flags, the
 * template line, the detail and return lines, adjustments, advances, billing heads, unique product
 * IDs, payment lines, e-way details and attribute links, plus the shared settings and rights
 * objects. Every nested object and list is created at construction, so a fresh model has empty
 * lists and objects rather than nulls, and callers can add to them at once.
 */
using System;
using System.Collections.Generic;
using ERP.Data.ViewModel.Master;

namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>
    /// Form model of a stock transaction (blTran.blGetData): the header (filled from the header
    /// table's JSON), its tables by position (see blTran.SetTableDetails), the template line, the
    /// edit permissions from the system defaults and the form settings.
    /// </summary>
    public class TransactionModel
    {
        public long PKID { get; set; }
        public long PKInvID { get; set; }
        public long FKSeriesID { get; set; }
        public long FKPartyID { get; set; }
        public long FKLocationID { get; set; }
        public long FKUserID { get; set; }
        public long FKWalkInID { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime CreationDate { get; set; }
        public string CreatedByUser { get; set; }
        public string TrnStatus { get; set; }
        public bool DraftMode { get; set; }
        public string BillingRate { get; set; }
        public bool RateInclusiveTax { get; set; }
        public string ExciseType { get; set; }
        public string Remarks { get; set; }
        public string ShippingAddressRemark { get; set; }
        /// <summary>
        /// CurrentBal is text, not a number, so it holds whatever formatted balance is assigned to
        /// it.
        /// </summary>
        public string CurrentBal { get; set; }
        public int AmountRoundOfFactor { get; set; }
        public int ModeForm { get; set; }
        public string FormHeading { get; set; }
        public string PrintReportName { get; set; }
        public int UploadImageHeight { get; set; }
        public int UploadImageWidth { get; set; }
        public string RestSeries { get; set; }
        public string DefSeries { get; set; }
        public bool isDateEditable { get; set; }
        public bool EditDate { get; set; }
        /// <summary>
        /// These Edit flags and the ones after them are plain booleans that start false, so a new
        /// model allows none of these edits until they are set.
        /// </summary>
        public bool EditDiscAllow { get; set; }
        public bool EditRateAllow { get; set; }
        public bool EditPayMode { get; set; }
        public bool AllowProdSelection { get; set; }
        public bool EditMRP { get; set; }
        public bool EditCashDisc { get; set; }
        public bool EditableBatch { get; set; }
        public bool EditableColor { get; set; }
        public bool EditNoAlias { get; set; }
        public bool ReduceDiscFreeQty { get; set; }
        public bool EditPromoProdQty { get; set; }
        public bool IsSchedule { get; set; }
        public bool IsUpload { get; set; }
        public bool IsUploadData { get; set; }
        public ExtendedProperties ExtProperties { get; set; } = new ExtendedProperties();
        public EditRights EditRights { get; set; } = new EditRights();
        /// <summary>
        /// A single line object, not a list. It starts as an empty TransDetailModel and is not part
        /// of TransDetail.
        /// </summary>
        public TransDetailModel TempTransDetail { get; set; } = new TransDetailModel();
        public List<TransDetailModel> TransDetail { get; set; } = new List<TransDetailModel>();
        /// <summary>
        /// Return lines use the same TransDetailModel type as the other lines but are kept in their
        /// own list. ProdUnqMasReturn likewise keeps the unique product IDs of returns apart.
        /// </summary>
        public List<TransDetailModel> DtReturn { get; set; } = new List<TransDetailModel>();
        public List<AdjustmentsModel> AdjustmentsHdr { get; set; } = new List<AdjustmentsModel>();
        public List<AdvanceAdjModel> AdvanceAdj { get; set; } = new List<AdvanceAdjModel>();
        public List<BillingHeadDtlModel> BillingHeadDtl { get; set; } = new List<BillingHeadDtlModel>();
        public List<ProdUniqueMas> ProdUnqMas { get; set; } = new List<ProdUniqueMas>();
        public List<ProdUniqueMas> ProdUnqMasReturn { get; set; } = new List<ProdUniqueMas>();
        public List<PaymentDtlModel> PaymentDtl { get; set; } = new List<PaymentDtlModel>();
        /// <summary>
        /// dtEWayDetail is one object, not a list, so a transaction carries at most one e-way
        /// detail.
        /// </summary>
        public EWayDetailModel dtEWayDetail { get; set; } = new EWayDetailModel();
        public List<InvProdAttrLnkModel> InvProdAttrLnk { get; set; } = new List<InvProdAttrLnkModel>();
    }
}
