namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>A bill adjusted against a transaction; the first row also carries the total adjusted.</summary>
    public class AdjustmentsModel
    {
        public decimal AdjAmt { get; set; }
        public decimal AmountCrDr { get; set; }
    }
}
