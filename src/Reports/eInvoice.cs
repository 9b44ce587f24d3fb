/*
 * Declares JSON-shaped classes for an invoice item and an error report's b2b list.
 */
using EInvSchemas;
using Newtonsoft.Json;
using SystemClass;
using QrInvoicing;
using System.Collections.Generic;

namespace BL.Reports
{
    public class Itm
    {
        public int num { get; set; }
        public ItmDet itm_det { get; set; }
    }

    public class ErrorReport
    {
        public List<B2b> b2b { get; set; }
    }
}
