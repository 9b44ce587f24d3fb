/*
 * Plain data holders for a customer with retailer details and for a list of line items. Every
 * field is a string, including quantities and line numbers, so any parsing or validation falls to
 * the code that reads or fills them.
 */
using System.Collections.Generic;

namespace BL.Utilities
{
    public class customer
    {
        public string mobile { get; set; }
        public string retailer_dl { get; set; }
        public string retailer_gst { get; set; }
        public string firstname { get; set; }
        public string retailer_code { get; set; }
        public string retailer_address { get; set; }
        public string retailer_city { get; set; }
        public string retailer_pin { get; set; }
        public string retailer_dl_two { get; set; }
        public string retailer_pan { get; set; }
    }
    /// <summary>
    /// Wraps the items in one list property whose name matches the item class name.
    /// </summary>
    public class line_itemList
    {
        public List<line_item> line_item { get; set; }
    }
    public class line_item
    {
        public string line_number { get; set; }
        public string description { get; set; }
        public string item_code { get; set; }
        public string qty { get; set; }
        public string free_qty { get; set; }
        public string batch_number { get; set; }
        public string packsize { get; set; }
        public string parent_bill_number { get; set; }
    }
}
