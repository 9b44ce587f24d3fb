namespace BL.Reports
{
    /// <summary>Batch details of an e-invoice line; the lines here send none (null).</summary>
    public class BchDtls
    {
    }
}
