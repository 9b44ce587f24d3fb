using System.Collections.Generic;

namespace BL.GST
{
    /// <summary>
    /// One export invoice. The shipping bill port code, number and date stand in this order just
    /// before itms, so the builder can strip them as one piece when they are null.
    /// </summary>
    public class Inv_exp
    {
        public string inum { get; set; }
        public string idt { get; set; }
        public decimal val { get; set; }
        public string sbpcode { get; set; }
        public string sbnum { get; set; }
        public string sbdt { get; set; }
        public List<ItmDet2_B2cl> itms { get; set; }
    }
}
