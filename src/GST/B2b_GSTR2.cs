using System.Collections.Generic;

namespace BL.GST
{
    /// <summary>The invoices of one supplier (ctin), with the supplier's filing status (cfs).</summary>
    public class B2b_GSTR2
    {
        public string ctin { get; set; }
        public string cfs { get; set; }
        public List<Inv_GSTR2> inv { get; set; }
    }
}
