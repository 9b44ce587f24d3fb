namespace BL.Reports
{
    /// <summary>Reply of the DORBENOR portal to an e-invoice upload: error flag, message, status code and the registration data.</summary>
    public class PWCEInvoiceIRN
    {
        public bool error { get; set; }
        public string message { get; set; }
        public string status { get; set; }
        public Data data { get; set; }
    }
}
