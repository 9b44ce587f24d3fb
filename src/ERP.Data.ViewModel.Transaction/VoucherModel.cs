using System;
using System.Collections.Generic;
using ERP.Data.ViewModel.Master;

namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>
    /// Form model of an account voucher (blVouchers.blGetData): the header (filled from the header
    /// table's JSON), the bills settled, the voucher lines with their bills, the cost centres, the
    /// template line a new row starts from and the form settings.
    /// </summary>
    public class VoucherModel
    {
        public long PKID { get; set; }
        public long PKInvID { get; set; }
        public long FKSeriesID { get; set; }
        public long FKLocationID { get; set; }
        public string StockLocation { get; set; }
        public long FKUserID { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime CreationDate { get; set; }
        public string CreatedByUser { get; set; }
        public string TrnStatus { get; set; }
        public bool DraftMode { get; set; }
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
        public VoucherDtlModel TempTransDetail { get; set; } = new VoucherDtlModel();
        public List<RcptPayDetailModel> TransDetail { get; set; } = new List<RcptPayDetailModel>();
        public List<VoucherDtlModel> dtVoucherDtl { get; set; } = new List<VoucherDtlModel>();
        public List<CostCenterDtlModel> dtCostCenter { get; set; } = new List<CostCenterDtlModel>();
    }
}
