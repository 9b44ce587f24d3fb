/*
 * Plain data holders with public get/set properties and no behaviour: a versioned root holding a
 * list of bills, a bill record with its item lines, and several request and result shapes. Nothing
 * here validates or converts values, so every reference property starts as null and every number
 * as zero until a caller assigns it.
 */
using System;
using System.Collections.Generic;

namespace BL.Reports
{
    /// <summary>
    /// Pairs a version string with billLists; the list is null until assigned, so callers must
    /// create it before adding entries.
    /// </summary>
    public class RootObject_EWayBill
    {
        public string version { get; set; }
        public List<EWayBillList> billLists { get; set; }
    }

    /// <summary>
    /// One bill: header values, two mirrored groups of party fields prefixed v and c, and its lines
    /// in items.
    /// </summary>
    public class EWayBillSuperTax
    {
        public string gstin { get; set; }
        public string company_name { get; set; }
        public string supply_type { get; set; }
        public string supply_subtype { get; set; }
        public string doc_type { get; set; }
        public string inum { get; set; }
        public string idt { get; set; }
        /// <summary>
        /// val is the only numeric header field; every other header value, including the date-like
        /// idt, stays an unparsed string.
        /// </summary>
        public decimal val { get; set; }
        public string vcode { get; set; }
        public string vname { get; set; }
        public string vtin { get; set; }
        public string v_act_state { get; set; }
        public string v_address_1 { get; set; }
        public string v_address_2 { get; set; }
        public string v_place { get; set; }
        public string v_pin_code { get; set; }
        public string v_state { get; set; }
        public string ccode { get; set; }
        public string cname { get; set; }
        public string ctin { get; set; }
        public string c_act_state { get; set; }
        public string c_address_1 { get; set; }
        public string c_address_2 { get; set; }
        public string c_place { get; set; }
        public string c_pin_code { get; set; }
        public string c_state { get; set; }
        public List<EWayBillItem2> items { get; set; }
    }

    /// <summary>
    /// One line of a bill; the t-prefixed fields sit on each line, so their values repeat per line
    /// rather than once per bill.
    /// </summary>
    public class EWayBillItem2
    {
        public string product_code { get; set; }
        public string product_name { get; set; }
        public string desc { get; set; }
        public int hsn_sac { get; set; }
        public string uqc { get; set; }
        public decimal qty { get; set; }
        public decimal txval { get; set; }
        /// <summary>
        /// The amounts and rate are decimal and are not derived from each other here, so callers
        /// must compute iamt, camt, samt and csamt themselves.
        /// </summary>
        public decimal rt { get; set; }
        public decimal iamt { get; set; }
        public decimal camt { get; set; }
        public decimal samt { get; set; }
        public decimal csamt { get; set; }
        public string tmode { get; set; }
        /// <summary>
        /// tdistance and hsn_sac are the only integer fields and read 0 when never set.
        /// </summary>
        public int tdistance { get; set; }
        public string tcode { get; set; }
        public string ttin { get; set; }
        public string tname { get; set; }
        public string tinum { get; set; }
        public string tdate { get; set; }
        public string tvnum { get; set; }
    }

    public class SuperTaxResponse
    {
        public string status_cd { get; set; }
        public string message { get; set; }
        public string transid { get; set; }
        public string error_cd {  get; set; }
    }

    /// <summary>
    /// balance is a string here but an int in CompuTaxCheckBalResponse; validity is a non-nullable
    /// DateTime, so it reads DateTime.MinValue when unset.
    /// </summary>
    public class CompuTaxResponse
    {
        public string status { get; set; }
        public string token { get; set; }
        public string error { get; set; }
        public string error_cd { get; set; }
        public string balance { get; set; }
        public DateTime validity { get; set; }
    }
    public class CompuTaxCheckBalResponse
    {
        public string status {get;set;}
        public int balance {get;set;}
        public DateTime validity {get;set;}
        public string error {get;set;}
        public string error_cd {get;set;}
    }

    /// <summary>
    /// Names the bill by ewbNo and the reason by cancelRsnCode, both kept as strings.
    /// </summary>
    public class CancelPostData
    {
        public string ewbNo { get; set; }
        public string cancelRsnCode { get; set; }
    }

    public class CompuTaxCancelResponse
    {
        public string ewayBillNo { get; set; }
        /// <summary>
        /// cancelDate stays a string, unlike the DateTime validity fields above.
        /// </summary>
        public string cancelDate {  get; set; }
        public string error { get; set; }
        public string error_cd { get; set; }
        public string errorListVersion { get; set; }
    }


}
