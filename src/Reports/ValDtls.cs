/*
 * Holds an e-invoice's totals as decimals; nothing here derives them from the item lines.
 */
namespace BL.Reports
{
    /// <summary>Value totals of an e-invoice.</summary>
    public class ValDtls
    {
        public decimal AssVal { get; set; }
        public decimal CgstVal { get; set; }
        public decimal SgstVal { get; set; }
        public decimal IgstVal { get; set; }
        public decimal CesVal { get; set; }
        public decimal StCesVal { get; set; }
        /// <summary>
        /// Discount and OthChrg share their names with ItemList's line fields; nothing here links
        /// them.
        /// </summary>
        public decimal Discount { get; set; }
        public decimal OthChrg { get; set; }
        public decimal RndOffAmt { get; set; }
        public decimal TotInvVal { get; set; }
        public decimal TotInvValFC { get; set; }
    }
}
