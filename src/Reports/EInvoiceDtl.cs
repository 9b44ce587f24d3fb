namespace BL.Reports
{
    /// <summary>Reply of the e-invoice upload: acknowledgement, IRN, signed invoice and QR code, and the e-way bill made with it; error is set when the upload failed.</summary>
    public class EInvoiceDtl
    {
        public string AckNo { get; set; }
        public string AckDt { get; set; }
        public string Irn { get; set; }
        public string SignedInvoice { get; set; }
        public string SignedQRCode { get; set; }
        public string Status { get; set; }
        public string EwbNo { get; set; }
        public string EwbDt { get; set; }
        public string EwbValidTill { get; set; }
        public string Remarks { get; set; }
        public string error { get; set; }
    }
}
