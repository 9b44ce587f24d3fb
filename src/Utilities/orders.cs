/*
 * Plain data holders for an invoice: retailer details on the transaction, plus a list of its line
 * items, all as settable properties with no logic of their own.
 */
using System.Collections.Generic;

namespace BL.Utilities
{
    public class GSKtransactions
    {
        public string invoiceNo { get; set; }
        public string invoiceDate { get; set; }
        public string stockistName { get; set; }
        public string retailerCode { get; set; }
        public string retailerName { get; set; }
        public string retailerGSTNO { get; set; }
        public string retailerDLNO { get; set; }
        public string retailerAddress1 { get; set; }
        public string retailerAddress2 { get; set; }
        public string retailerCity { get; set; }
        public string retailerArea { get; set; }
        public string retailerState { get; set; }
        public string retailerPincode { get; set; }
        public string retailerMobileNo { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<GSKline_item> lineItems { get; set; }
    }
    public class GSKline_item
    {
        public string productName { get; set; }
        public string productCode { get; set; }
        public int mrp { get; set; }
        public int ptr { get; set; }
        /// <summary>
        /// Kept as text, while the neighbouring mrp, ptr and free fields are int, so arithmetic on
        /// it needs parsing first.
        /// </summary>
        public string qty { get; set; }
        public int free { get; set; }
        public string packing { get; set; }
        public string companyname { get; set; }

    }

}
