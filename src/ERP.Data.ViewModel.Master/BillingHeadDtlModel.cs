namespace ERP.Data.ViewModel.Master
{
    /// <summary>A billing head (extra charge or deduction) line of a transaction. Filled from JSON; the program reads none of its fields.</summary>
    public class BillingHeadDtlModel
    {
    }
}
