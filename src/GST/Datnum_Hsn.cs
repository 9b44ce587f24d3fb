namespace BL.GST
{
    /// <summary>One line of the HSN summary: the code, its unit and quantity, and its amounts.</summary>
    public class Datnum_Hsn
    {
        public int num { get; set; }
        public string hsn_sc { get; set; }
        public string desc { get; set; }
        public string uqc { get; set; }
        public decimal qty { get; set; }
        public decimal rt { get; set; }
        public decimal txval { get; set; }
        public decimal iamt { get; set; }
        public decimal samt { get; set; }
        public decimal camt { get; set; }
        public decimal csamt { get; set; }
    }
}
