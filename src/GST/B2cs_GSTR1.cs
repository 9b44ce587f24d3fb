namespace BL.GST
{
    /// <summary>One b2cs entry: small supplies to unregistered buyers of one rate and place of supply.</summary>
    public class B2cs_GSTR1
    {
        public string sply_ty { get; set; }
        public decimal rt { get; set; }
        public string typ { get; set; }
        public string pos { get; set; }
        public decimal txval { get; set; }
        public decimal iamt { get; set; }
        public decimal camt { get; set; }
        public decimal samt { get; set; }
        public decimal csamt { get; set; }
    }
}
