namespace LMSViewModel.Models
{
    /// <summary>The status names of the LMS service's replies.</summary>
    public enum en_status
    {
        Success
    }
}
