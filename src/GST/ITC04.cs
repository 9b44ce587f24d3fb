/*
 * Plain data classes with no logic of their own. An ITC04 root holds gstin and fp plus two lists,
 * m2jw and jw2m, and each entry in those lists carries ctin, jw_stcd, a number, a date, flag and
 * its own item list. Every scalar is a string, amounts and quantities included, so any number or
 * date formatting is left to whoever fills them.
 */
using System.Collections.Generic;

namespace BL.GST
{
    public class ITC04
    {
        public string gstin { get; set; }
        public string fp { get; set; }

        public List<ITC04_m2jw> m2jw { get; set; }
        public List<ITC04_jw2m> jw2m { get; set; }
    }

    public class ITC04_m2jw
    {
        public string ctin { get; set; }
        public string jw_stcd { get; set; }
        public string chnum { get; set; }
        public string chdt { get; set; }
        public string flag { get; set; }
        public List<m2jwItem> itms { get; set; }
    }

    public class ITC04_jw2m
    {
        public string ctin { get; set; }
        public string jw_stcd { get; set; }
        /// <summary>
        /// Unlike ITC04_m2jw, the number and date here are held as o_chnum and o_chdt.
        /// </summary>
        public string o_chnum { get; set; }
        public string o_chdt { get; set; }
        public string flag { get; set; }
        public List<jw2mItem> itms { get; set; }
    }

    public class m2jwItem
    {
        public string goods_ty { get; set; }
        public string desc { get; set; }
        public string uqc { get; set; }
        public string qty { get; set; }
        public string txval { get; set; }
        public string tx_i { get; set; }
        public string tx_c { get; set; }
        public string tx_s { get; set; }
        public string tx_cs { get; set; }
    }

    public class jw2mItem
    {
        public string action { get; set; }
        public string desc { get; set; }
        public string uqc { get; set; }
        public string qty { get; set; }
        public string txval { get; set; }
    }
}
