using System.Collections.Generic;

namespace BL.GST
{
    /// <summary>One invoice from an unregistered supplier in the b2bur section of the quarterly return.</summary>
    public class GSTInvB2BUR
    {
        public string inum { get; set; }
        public string idt { get; set; }
        public string val { get; set; }
        public string pos { get; set; }
        public string sply_ty { get; set; }
        public List<GSTInvItem> itms { get; set; }
    }
}
