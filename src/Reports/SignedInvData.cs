namespace BL.Reports
{
    /// <summary>The invoice read back from the signed invoice (the payload of its token).</summary>
    public class SignedInvData
    {
        public DocDtls DocDtls { get; set; }
    }
}
