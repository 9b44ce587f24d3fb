namespace LMSViewModel.Models
{
    /// <summary>A stock location a user may work in.</summary>
    public class UserLocModel
    {
        public long FKUserID { get; set; }
        public long FKLocationID { get; set; }
    }
}
