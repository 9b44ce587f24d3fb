namespace BL.Reports
{
    /// <summary>Ship-to details of an e-invoice; the invoices here send none (null).</summary>
    public class ShipDtls
    {
    }
}
