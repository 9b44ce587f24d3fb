namespace LMSViewModel.Models
{
    /// <summary>
    /// A stock location as it is exchanged with the other installation: sent in bulk from the
    /// location table and saved here by blStockLocation.DownloadData.
    /// </summary>
    public class LocModel
    {
        public long PKLocationID { get; set; }
        public long? LocationID { get; set; }
        public string StockLocation { get; set; }
        public string Alias { get; set; }
        public bool IsBillingLocation { get; set; }
        public bool IsAllProduct { get; set; }
        public bool IsAllCustomer { get; set; }
        public bool IsAllVendor { get; set; }
        public bool IsAllAccount { get; set; }
        public bool IsAllCostCenter { get; set; }
        public bool IsDifferentTax { get; set; }
        public string Address { get; set; }
        public string Station { get; set; }
        public string Locality { get; set; }
        public string Pincode { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string PostingAc { get; set; }
        public long FKBranchID { get; set; }
    }
}
