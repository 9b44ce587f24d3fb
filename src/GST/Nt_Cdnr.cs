using System.Collections.Generic;

namespace BL.GST
{
    /// <summary>One credit or debit note to a registered recipient in the cdnr section, with its rate lines.</summary>
    public class Nt_Cdnr
    {
        public string nt_num { get; set; }
        public string nt_dt { get; set; }
        public string ntty { get; set; }
        public decimal val { get; set; }
        public string pos { get; set; }
        public string rchrg { get; set; }
        public string inv_typ { get; set; }
        public List<Itm3_Cdnr> itms { get; set; }
    }
}
