using System.Collections.Generic;

namespace BL.GST
{
    /// <summary>One supplier invoice of the inward-supplies return, with its portal flags and checksum.</summary>
    public class Inv_GSTR2
    {
        public string chksum { get; set; }
        public string inum { get; set; }
        public string idt { get; set; }
        public double val { get; set; }
        public string pos { get; set; }
        public string rchrg { get; set; }
        public string inv_typ { get; set; }
        public string flag { get; set; }
        public string updby { get; set; }
        public string cflag { get; set; }
        public List<Itm_GSTR2> itms { get; set; }
    }
}
