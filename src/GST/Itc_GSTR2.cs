namespace BL.GST
{
    /// <summary>Input tax credit of one rate line: its eligibility and the credit of each tax.</summary>
    public class Itc_GSTR2
    {
        public string elg { get; set; }
        public double tx_i { get; set; }
        public double tx_c { get; set; }
        public double tx_s { get; set; }
        public double tx_cs { get; set; }
    }
}
