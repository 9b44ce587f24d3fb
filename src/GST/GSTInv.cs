using System.Collections.Generic;

namespace BL.GST
{
    /// <summary>One invoice from a registered supplier in the b2b section of the quarterly return; amounts are strings with two decimals.</summary>
    public class GSTInv
    {
        public string inum { get; set; }
        public string idt { get; set; }
        public string val { get; set; }
        public string pos { get; set; }
        public string rchrg { get; set; }
        public string inv_typ { get; set; }
        public List<GSTInvItem> itms { get; set; }
    }
}
