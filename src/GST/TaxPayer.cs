using System;

namespace BL.GST
{
    /// <summary>
    /// Registration details of one taxpayer as the lookup service returns them: the details that
    /// blSearchTaxPayer.blUpdateTaxPayerDtl writes back to the party.
    /// </summary>
    public class TaxPayer
    {
        public string GSTIN { get; set; }
        public string Address { get; set; }
        public string Pincode { get; set; }
        public DateTime IssueDate { get; set; }
        public bool IsComposition { get; set; }
        public string ContactPerson { get; set; }
    }
}
