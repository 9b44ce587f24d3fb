namespace BL.Reports
{
    /// <summary>Document details as the DORBENOR portal takes them: the e-invoice ones plus the reason of a credit or debit note.</summary>
    public class DORBENORDocDtls
    {
        public string Typ { get; set; }
        public string No { get; set; }
        public string Dt { get; set; }
        public string ReasonForCnDn { get; set; }
    }
}
