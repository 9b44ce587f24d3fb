namespace BL.Reports
{
    /// <summary>Request to the DORBENOR portal to generate an e-way bill for an IRN.</summary>
    public class DORBENORGenerateEwayByIRN
    {
        public string User_GSTIN { get; set; }
        public string Irn { get; set; }
        public string TransId { get; set; }
        public string TransName { get; set; }
        public string TransMode { get; set; }
        public string TransDocNo { get; set; }
        public string TransDocDt { get; set; }
        public string VehNo { get; set; }
        public string VehType { get; set; }
    }
}
