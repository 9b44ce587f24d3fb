namespace BL.Utilities
{
    /// <summary>Which report is shared: its type, its name and the period it covers.</summary>
    public class SwlUnifyReportDetails
    {
        public string reportType { get; set; }
        public string report_name { get; set; }
        public SwlUnifyReportDate report_date { get; set; }
    }
}
