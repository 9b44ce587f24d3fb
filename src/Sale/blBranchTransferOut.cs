/*
 * Branch transfer out built on blSalesInvoice, differing only in the Tag and DocType "T" it places
 * on dsInvoice.
 */
using BrironexDataControls;
using GeneralClass;

namespace BL.Sale
{
    class blBranchTransferOut : blSalesInvoice
    {
        public blBranchTransferOut()
        {
            dsInvoice.ExtendedProperties["Tag"] = 412;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }

        /// <summary>
        /// Both constructors set the same values, so either one tags dsInvoice the same way.
        /// </summary>
        public blBranchTransferOut(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 412;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
    }
}
