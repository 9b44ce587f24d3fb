namespace ERP.Data.ViewModel.ViewModel
{
    /// <summary>The status a ResponseModel carries, by name.</summary>
    public enum en_status
    {
        ok,
        fail
    }
}
