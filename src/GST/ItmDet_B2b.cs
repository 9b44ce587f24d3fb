namespace BL.GST
{
    /// <summary>Amounts of one rate line of a b2b invoice.</summary>
    public class ItmDet_B2b
    {
        public decimal txval { get; set; }
        public decimal rt { get; set; }
        public decimal iamt { get; set; }
        public decimal camt { get; set; }
        public decimal samt { get; set; }
        public decimal csamt { get; set; }
    }
}
