/*
 * Holds the seller's GSTIN, names, address and contact as plain values.
 */
namespace BL.Reports
{
    /// <summary>Seller (the branch) of an e-invoice.</summary>
    public class SellerDtls
    {
        public string Gstin { get; set; }
        public string LglNm { get; set; }
        public string TrdNm { get; set; }
        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string Loc { get; set; }
        /// <summary>
        /// A number, unlike the text fields, so leading zeros are not kept.
        /// </summary>
        public long Pin { get; set; }
        public string Stcd { get; set; }
        public string Ph { get; set; }
        public string Em { get; set; }
    }
}
