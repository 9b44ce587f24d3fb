namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>A product attribute linked to a line of a transaction. Filled from JSON; the program reads none of its fields.</summary>
    public class InvProdAttrLnkModel
    {
    }
}
