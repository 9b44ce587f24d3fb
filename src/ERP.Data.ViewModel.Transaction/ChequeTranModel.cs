using System;
using System.Collections.Generic;

namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>
    /// Form model of the cheque deposit, dishonour and return entries: the header (filled from the
    /// header table's JSON), its cheque lines and the form settings.
    /// </summary>
    public class ChequeTranModel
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
        public int ModeForm { get; set; }
        public string FormHeading { get; set; }
        public string PrintReportName { get; set; }
        public int UploadImageHeight { get; set; }
        public int UploadImageWidth { get; set; }
        public string RestSeries { get; set; }
        public string DefSeries { get; set; }
        public ExtendedProperties ExtProperties { get; set; } = new ExtendedProperties();
        public EditRights EditRights { get; set; } = new EditRights();
        public List<ChequeDtlModel> Detail { get; set; } = new List<ChequeDtlModel>();
    }
}
