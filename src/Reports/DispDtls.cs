namespace BL.Reports
{
    /// <summary>Dispatch-from details of an e-invoice; the invoices here send none (null).</summary>
    public class DispDtls
    {
    }
}
