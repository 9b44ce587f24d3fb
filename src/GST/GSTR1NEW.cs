/*
 * Property-only classes form a tree of return data: a GSTR1NEW root holds header strings and four
 * lists, and each list element nests further down to line items. Nothing here validates, fills or
 * reads values, and each list property stays null until assigned.
 */
using BL.GST;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BL.GST
{
    public class GSTR1NEW
    {
        public string gstin { get; set; }
        public string rtnprd { get; set; }
        public string profile { get; set; }
        public string issez { get; set; }

        public List<b2c> b2c { get; set; }

        public List<b2b> b2b { get; set; }
        public List<rev> rev { get; set; }
        public List<expwp> expwp { get; set; }
    }
    public class b2c
    {
        public string sec7act { get; set; }
        public string pos { get; set; }
        public string rfndelg { get; set; }

        public List<items> items { get; set; }
    }
    public class b2b
    {
        public string ctin { get; set; }
        public List<docs> docs { get; set; }
    }

    public class docs
    {
        public string doctyp { get; set; }
        public string sec7act { get; set; }
        public string rfndelg { get; set; }
        public string pos { get; set; }
        /// <summary>
        /// The number, date and value header; expwp reuses this same type.
        /// </summary>
        public doc doc { get; set; }

        public List<itemshsn> items { get; set; }
    }
    public class doc
    {
        public string num { get; set; }
        public string dt { get; set; }
        /// <summary>
        /// Amounts are decimal, so base-ten sums stay exact; dates are kept as plain strings.
        /// </summary>
        public decimal val { get; set; }
    }
    public class rev
    {
        public string ctin { get; set; }
        public string type { get; set; }
        /// <summary>
        /// Entries use docsR, which, unlike docs, has no doc header.
        /// </summary>
        public List<docsR> docs { get; set; }

    }
    public class docsR
    {
        public string suptyp { get; set; }
        public string sec7act { get; set; }
        public string pos { get; set; }
        public string rfndelg { get; set; }

        public List<itemshsn> items { get; set; }
    }

    public class expwp
    {
        public string doctype { get; set; }
        public string rfndelg { get; set; }
        public doc doc { get; set; }
        /// <summary>
        /// A second number and date pair beside the doc header, plus pcode.
        /// </summary>
        public sb sb { get; set; }
        public List<itemsexpwp> items { get; set; }
    }
    public class sb
    {
        public string num { get; set; }
        public string dt { get; set; }
        public string pcode { get; set; }
    }
    /// <summary>
    /// Nothing here derives igst or cess from txval and rate.
    /// </summary>
    public class itemsexpwp
    {
        public string hsn { get; set; }
        public decimal txval { get; set; }
        public decimal rate { get; set; }
        public decimal igst { get; set; }
        public decimal cess { get; set; }
    }

}
