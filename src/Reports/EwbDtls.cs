namespace BL.Reports
{
    /// <summary>E-way bill details sent with an e-invoice: transporter, mode (1 road, 2 rail, 3 air, 4 ship), distance, transport document and vehicle (type O or R).</summary>
    public class EwbDtls
    {
        public string TransId { get; set; }
        public string TransName { get; set; }
        public string TransMode { get; set; }
        public int Distance { get; set; }
        public string TransDocNo { get; set; }
        public string TransDocDt { get; set; }
        public string VehNo { get; set; }
        public string VehType { get; set; }
    }
}
