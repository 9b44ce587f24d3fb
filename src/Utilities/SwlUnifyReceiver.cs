namespace BL.Utilities
{
    /// <summary>Whom a shared report is sent to.</summary>
    public class SwlUnifyReceiver
    {
        public string email { get; set; }
    }
}
