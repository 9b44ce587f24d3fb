namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>A payment line (mode and amount) of a transaction. Filled from JSON; the program reads none of its fields.</summary>
    public class PaymentDtlModel
    {
    }
}
