namespace ERP.Data.ViewModel.Master
{
    /// <summary>A unique product ID (serial number) of a transaction line. Filled from JSON; the program reads none of its fields.</summary>
    public class ProdUniqueMas
    {
    }
}
