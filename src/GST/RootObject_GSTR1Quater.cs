using System.Collections.Generic;

namespace BL.GST
{
    /// <summary>Root of the quarterly outward-supplies return, which carries only the b2b and cdnr sections.</summary>
    public class RootObject_GSTR1Quater
    {
        public string gstin { get; set; }
        public string fp { get; set; }
        public string version { get; set; }
        public string hash { get; set; }
        public List<B2b_GSTR1> b2b { get; set; }
        public List<Cdnr_GSTR1> cdnr { get; set; }
    }
}
