namespace BL.GST
{
    /// <summary>Amounts of one rate line of the quarterly return, as strings with two decimals.</summary>
    public class GSTInvItemDetail
    {
        public string txval { get; set; }
        public string rt { get; set; }
        public string iamt { get; set; }
        public string camt { get; set; }
        public string samt { get; set; }
        public string csamt { get; set; }
    }
}
