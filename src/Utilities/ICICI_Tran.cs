namespace BL.Utilities
{
    /// <summary>A payment from the distributor's account, authorised by the one-time password sent for UNIQUEID.</summary>
    public class ICICI_Tran : ICICI
    {
        public string UNIQUEID { get; set; }
        public string DEBITACC { get; set; }
        public string CREDITACC { get; set; }
        public string IFSC { get; set; }
        public string AMOUNT { get; set; }
        public string CURRENCY { get; set; }
        public string TXNTYPE { get; set; }
        public string PAYEENAME { get; set; }
        public string REMARKS { get; set; }
        public string OTP { get; set; }
    }
}
