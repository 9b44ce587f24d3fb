/*
 * Plain property-only classes model one return as a tree. A root object holds identifying strings
 * and one collection per section. Each section groups invoices or notes, and each of those holds
 * numbered items whose detail object carries decimal amounts. No class has logic or validation, so
 * nothing checks that item amounts add up to an invoice's val. Every list and nested object stays
 * null until a caller assigns it.
 */
using System.Collections.Generic;

namespace BL.GST
{
    public class RootObject_GSTR1
    {
        public string gstin { get; set; }
        public string fp { get; set; }
        public string version { get; set; }
        public string hash { get; set; }
        public List<B2b_GSTR1> b2b { get; set; }
        public List<B2cl_GSTR1> b2cl { get; set; }
        public List<B2cs_GSTR1> b2cs { get; set; }
        public List<Cdnr_GSTR1> cdnr { get; set; }
        public List<Cdnur_GSTR1> cdnur { get; set; }
        public List<exp_GSTR1> exp { get; set; }
        /// <summary>
        /// Unlike the other sections, hsn is a single object that wraps its list in data.
        /// </summary>
        public Hsn_GSTR1 hsn { get; set; }
    }
    
    public class B2b_GSTR1
    {
        public string ctin { get; set; }
        public List<Inv_B2b> inv { get; set; }
    }
    public class Itm_B2b
    {
        public int num { get; set; }
        public ItmDet_B2b itm_det { get; set; }
    }

    /// <summary>
    /// Invoices here are grouped by the pos string, whereas B2b and Cdnr group by ctin.
    /// </summary>
    public class B2cl_GSTR1
    {
        public string pos { get; set; }
        public List<Inv2_B2cl> inv { get; set; }
    }

    public class Inv2_B2cl
    {
        public string inum { get; set; }
        public string idt { get; set; }
        public decimal val { get; set; }
        public List<Itm2_B2cl> itms { get; set; }
    }

    public class Itm2_B2cl
    {
        public int num { get; set; }
        public ItmDet2_B2cl itm_det { get; set; }
    }

    public class ItmDet2_B2cl
    {
        /// <summary>
        /// Decimal keeps sums exact in base ten, so 0.1 plus 0.2 gives exactly 0.3.
        /// </summary>
        public decimal txval { get; set; }
        public decimal rt { get; set; }
        public decimal iamt { get; set; }
        public decimal csamt { get; set; }
    }

    public class Cdnr_GSTR1
    {
        public string ctin { get; set; }
        public List<Nt_Cdnr> nt { get; set; }
    }
    public class Itm3_Cdnr
    {
        public int num { get; set; }
        public ItmDet3_Cdnr itm_det { get; set; }
    }

    /// <summary>
    /// Each Cdnur entry is one note carrying its own fields and items directly, with no ctin
    /// grouping level above it.
    /// </summary>
    public class Cdnur_GSTR1
    {
        public string nt_num { get; set; }
        public string nt_dt { get; set; }
        public string ntty { get; set; }
        public decimal val { get; set; }
        public string typ { get; set; }
        public string pos { get; set; }
        public List<Itm4_Cdnur> itms { get; set; }
    }

    public class Itm4_Cdnur
    {
        public int num { get; set; }
        public ItmDet4_Cdnur itm_det { get; set; }
    }

    public class ItmDet4_Cdnur
    {
        public decimal txval { get; set; }
        public decimal rt { get; set; }
        public decimal iamt { get; set; }
        public decimal csamt { get; set; }
    }

    public class Hsn_GSTR1
    {
        public List<Datnum_Hsn> data { get; set; }
    }
    public class exp_GSTR1
    {
        public string exp_type { get; set; }
        public List<Inv_exp> inv { get; set; }
    }
}
