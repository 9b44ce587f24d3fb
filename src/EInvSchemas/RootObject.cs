using BL.Reports;

namespace EInvSchemas
{
    /// <summary>The error report file the GST portal returns for an uploaded return.</summary>
    public class RootObject
    {
        public ErrorReport error_report { get; set; }
    }
}
