using System.Collections.Generic;

namespace EInvSchemas
{
    /// <summary>The b2b entries of one counter-party (ctin) in a GST error report, with the error and its invoices.</summary>
    public class B2b
    {
        public string ctin { get; set; }
        public string error_cd { get; set; }
        public string error_msg { get; set; }
        public List<Inv> inv { get; set; }
    }
}
