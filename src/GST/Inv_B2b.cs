using System.Collections.Generic;

namespace BL.GST
{
    /// <summary>One invoice to a registered recipient in the b2b section, with its rate lines.</summary>
    public class Inv_B2b
    {
        public string inum { get; set; }
        public string idt { get; set; }
        public decimal val { get; set; }
        public string pos { get; set; }
        public string rchrg { get; set; }
        public string inv_typ { get; set; }
        public List<Itm_B2b> itms { get; set; }
    }
}
