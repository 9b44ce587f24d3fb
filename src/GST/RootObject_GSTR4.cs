/*
 * Plain property classes that Json.NET can map to and from one nested JSON document: a root with
 * gstin, fp, version and hash plus five lists, where b2b and cdnr entries group invoices or notes
 * under a ctin, b2bur wraps invoice lists without one, and cdnur and txos entries are flat rows.
 * Property names serve directly as the JSON keys, since no attributes rename them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace BL.GST
{
    class RootObject_GSTR4
    {
        public string gstin { get; set; }
        public string fp { get; set; }
        public string version { get; set; }
        public string hash { get; set; }
        public List<JsonGSTIN4b2b> b2b { get; set; }
        public List<JsonGSTIN4b2bur> b2bur { get; set; }
        public List<JsonGSTIN4cdnr> cdnr { get; set; }
        public List<JsonGSTIN4cdnur> cdnur { get; set; }
        public List<JsonGSTtxos> txos { get; set; }
        /// <summary>
        /// Lists start null, so by Json.NET's default an unset list is written as null, and it
        /// stays null when its key is absent on reading.
        /// </summary>
        public RootObject_GSTR4()
        {
        }

    }
    class JsonGSTIN4b2b
    {
        public string ctin { get; set; }
        public List<GSTInv> inv { get; set; }
        public JsonGSTIN4b2b()
        {
        }
    }
    class JsonGSTIN4b2bur
    {
        public List<GSTInvB2BUR> inv { get; set; }
        public JsonGSTIN4b2bur()
        {
        }
    }
    class JsonGSTIN4cdnr
    {
        public string ctin { get; set; }
        public List<GSTnt> nt { get; set; }
        public JsonGSTIN4cdnr()
        {
        }
    }
    /// <summary>
    /// Carries the same fields as GSTnt except that typ takes the place of rchrg, and no ctin
    /// grouping sits above it.
    /// </summary>
    class JsonGSTIN4cdnur
    {
        public string nt_num { get; set; }
        public string nt_dt { get; set; }
        public string inum { get; set; }
        public string idt { get; set; }
        public string p_gst { get; set; }
        public string ntty { get; set; }
        public string sply_ty { get; set; }
        public string typ { get; set; }
        public string val { get; set; }
        public List<GSTInvItem> itms { get; set; }
        public JsonGSTIN4cdnur()
        {
        }
    }
    public class GSTnt
    {
        public string nt_num { get; set; }
        public string nt_dt { get; set; }
        public string inum { get; set; }
        public string idt { get; set; }
        public string p_gst { get; set; }
        public string ntty { get; set; }
        public string sply_ty { get; set; }
        public string rchrg { get; set; }
        public string val { get; set; }
        public List<GSTInvItem> itms { get; set; }
        public GSTnt()
        {
        }
    }
    public class GSTInvItem
    {
        public GSTInvItemDetail itm_det { get; set; }
        /// <summary>
        /// Being an int, num is written as a JSON number, while every amount field in these classes
        /// is a string.
        /// </summary>
        public int num { get; set; }
        public GSTInvItem()
        {
        }
    }
    public class JsonGSTtxos
    {

        public string rt { get; set; }
        public string trnovr { get; set; }
        public string camt { get; set; }
        public string samt { get; set; }
    }
}
