namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>
    /// A bill settled by a receipt, payment or voucher line (filled from the detail table's JSON),
    /// with the link back to the line and to the bill it settles.
    /// </summary>
    public class RcptPayDetailModel
    {
        public long ID { get; set; }
        public long FKSeriesID { get; set; }
        public int SrNo { get; set; }
        public string SeriesNo { get; set; }
        public string SeriesNoDesc { get; set; }
        public string Party { get; set; }
        public string PartyName { get; set; }
        public decimal CreditAmt { get; set; }
        public decimal DueAmt { get; set; }
        public long FKInvoiceID { get; set; }
        public long FKInvoiceSrID { get; set; }
        public int InvoiceSrNo { get; set; }
        public long FKLinkID { get; set; }
        public long FKLinkSrID { get; set; }
        public int LinkSrNo { get; set; }
        public long FKLinkedID { get; set; }
        public long FKLinkedSrID { get; set; }
        public int LinkedSrNo { get; set; }
    }
}
