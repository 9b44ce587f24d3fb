namespace BL.Utilities
{
    /// <summary>The period a shared report covers, written yyyy/MM/dd.</summary>
    public class SwlUnifyReportDate
    {
        public string from { get; set; }
        public string to { get; set; }
    }
}
