namespace BL.GST
{
    /// <summary>Amounts of one rate line of a supplier invoice.</summary>
    public class ItmDet_GSTR2
    {
        public double txval { get; set; }
        public double rt { get; set; }
        public double iamt { get; set; }
        public double camt { get; set; }
        public double samt { get; set; }
        public double csamt { get; set; }
    }
}
