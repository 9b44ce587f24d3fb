namespace LMSViewModel.Models
{
    /// <summary>
    /// The result of importing one record: the sender's key (PKID), the key it was saved under here
    /// (ID, 0 when not saved) and the reason it was not saved.
    /// </summary>
    public class UpdateModel
    {
        public long PKID { get; set; }
        public long ID { get; set; }
        public string Message { get; set; }
    }
}
