namespace BL.Utilities
{
    /// <summary>A request for the one-time password that authorises the payment under UNIQUEID.</summary>
    public class ICICI_OTP : ICICI
    {
        public string UNIQUEID { get; set; }
    }
}
