/*
 * Carries the Irn, an ExpShipDtls block and the same transport fields EwbDtls has; it holds data
 * and checks nothing.
 */
namespace BL.Reports
{
    /// <summary>Request to generate an e-way bill for an IRN.</summary>
    public class GenerateEwayBill
    {
        public string Irn { get; set; }
        public int Distance { get; set; }
        public string TransMode { get; set; }
        public string TransId { get; set; }
        public string TransName { get; set; }
        public string TransDocNo { get; set; }
        /// <summary>
        /// Kept as text; nothing here parses or checks its format.
        /// </summary>
        public string TransDocDt { get; set; }
        public string VehNo { get; set; }
        public string VehType { get; set; }
        public ExpShipDtls ExpShipDtls { get; set; }
    }
}
