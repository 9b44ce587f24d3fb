namespace BL.Utilities
{
    /// <summary>The body of every call to the bank gateway: the encrypted registration number and the encrypted request.</summary>
    public class ICICI_Req
    {
        public string RegNo { get; set; }
        public string ReqData { get; set; }
    }
}
