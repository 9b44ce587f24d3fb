/*
 * Holds one invoice line as plain values: text codes and descriptions, decimal quantities, prices,
 * rates and amounts, and nested batch and attribute details. No amount here is computed from
 * another.
 */
using System.Collections.Generic;

namespace BL.Reports
{
    /// <summary>One line of an e-invoice.</summary>
    public class ItemList
    {
        public string SlNo { get; set; }
        public string PrdDesc { get; set; }
        public string IsServc { get; set; }
        public string HsnCd { get; set; }
        public string Barcde { get; set; }
        public decimal Qty { get; set; }
        public decimal FreeQty { get; set; }
        public string Unit { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal TotAmt { get; set; }
        public decimal Discount { get; set; }
        public decimal PreTaxVal { get; set; }
        public decimal AssAmt { get; set; }
        public decimal GstRt { get; set; }
        public decimal IgstAmt { get; set; }
        public decimal CgstAmt { get; set; }
        public decimal SgstAmt { get; set; }
        public decimal CesRt { get; set; }
        public decimal CesAmt { get; set; }
        public decimal CesNonAdvlAmt { get; set; }
        public decimal StateCesRt { get; set; }
        public decimal StateCesAmt { get; set; }
        public decimal StateCesNonAdvlAmt { get; set; }
        public decimal OthChrg { get; set; }
        /// <summary>
        /// Text while the other amounts are decimal, so it carries whatever formatting the caller
        /// gives it.
        /// </summary>
        public string TotItemVal { get; set; }
        public string OrdLineRef { get; set; }
        public string OrgCntry { get; set; }
        public string PrdSlNo { get; set; }
        public BchDtls BchDtls { get; set; }
        /// <summary>
        /// Neither this list nor BchDtls is initialized here, so both stay null until the caller
        /// sets them.
        /// </summary>
        public List<AttribDtls> AttribDtls { get; set; }
    }
}
