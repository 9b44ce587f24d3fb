namespace BL.GST
{
    /// <summary>One rate line of a supplier invoice: its amounts and the input tax credit claimed on it.</summary>
    public class Itm_GSTR2
    {
        public int num { get; set; }
        public ItmDet_GSTR2 itm_det { get; set; }
        public Itc_GSTR2 itc { get; set; }
    }
}
