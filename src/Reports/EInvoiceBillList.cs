/*
 * Holds one e-invoice for upload as nested parts: transaction, document, seller, buyer, dispatch
 * and ship-to, lines, totals, payment, references, export and e-way bill details.
 */
using System.Collections.Generic;

namespace BL.Reports
{
    /// <summary>One e-invoice as uploaded (schema version 1.1).</summary>
    public class EInvoiceBillList
    {
        public string version { get; set; }
        public TranDtls TranDtls { get; set; }
        public DocDtls DocDtls { get; set; }
        public SellerDtls SellerDtls { get; set; }
        public BuyerDtls BuyerDtls { get; set; }
        public DispDtls DispDtls { get; set; }
        public ShipDtls ShipDtls { get; set; }
        /// <summary>
        /// ItemList and Add1DocDtls are the only lists; each other part is a single object that may
        /// be left null, as DispDtls is.
        /// </summary>
        public List<ItemList> ItemList { get; set; }
        public ValDtls ValDtls { get; set; }
        public PayDtls PayDtls { get; set; }
        public RefDtls RefDtls { get; set; }
        public List<Add1DocDtls> Add1DocDtls { get; set; }
        public ExpDtls ExpDtls { get; set; }
        public EwbDtls EwbDtls { get; set; }
    }
}
