namespace BL.Reports
{
    /// <summary>Reply of the CMS (CompuTax) service to an e-way bill upload; error is empty when it was generated.</summary>
    public class CompuTaxUploadResponse
    {
        public string ewayBillNo { get; set; }
        public string ewayBillDate { get; set; }
        public string error { get; set; }
        public string error_cd { get; set; }
    }
}
