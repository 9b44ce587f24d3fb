namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>An advance adjusted against a transaction. Filled from JSON; the program reads none of its fields.</summary>
    public class AdvanceAdjModel
    {
    }
}
