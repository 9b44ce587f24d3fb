using System.Collections.Generic;

namespace BL.GST
{
    /// <summary>Root of the inward-supplies return as the portal file holds it and as it is sent back.</summary>
    public class RootObject_GSTR2
    {
        public string gstin { get; set; }
        public string fp { get; set; }
        public string version { get; set; }
        public string hash { get; set; }
        public List<B2b_GSTR2> b2b { get; set; }
    }
}
