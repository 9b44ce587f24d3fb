using System.Collections.Generic;

namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>A line of an account voucher with the bills it settles, and the template line a new row starts from.</summary>
    public class VoucherDtlModel
    {
        public int RowIndex { get; set; }
        public long FKVoucherID { get; set; }
        public long FKSeriesID { get; set; }
        public int SrNo { get; set; }
        public long FKLocationID { get; set; }
        public string StockLocation { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public string CreditDebit { get; set; }
        public List<RcptPayDetailModel> InvoiceList { get; set; } = new List<RcptPayDetailModel>();
    }
}
