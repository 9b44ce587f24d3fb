namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>The e-way bill details of a transaction. Filled from JSON; the program reads none of its fields.</summary>
    public class EWayDetailModel
    {
    }
}
