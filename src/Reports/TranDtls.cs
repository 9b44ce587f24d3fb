namespace BL.Reports
{
    /// <summary>Transaction details of an e-invoice: tax scheme, supply type, reverse charge, e-commerce GSTIN and IGST on intra-state supply.</summary>
    public class TranDtls
    {
        public string TaxSch { get; set; }
        public string SupTyp { get; set; }
        public string RegRev { get; set; }
        public string EcmGstin { get; set; }
        public string IgstOnIntra { get; set; }
    }
}
