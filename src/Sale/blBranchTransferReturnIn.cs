/*
 * Branch transfer return-in built on blSalesCreditNote, differing only in the Tag and DocType "T"
 * it places on dsInvoice.
 */
using BrironexDataControls;
using GeneralClass;

namespace BL.Sale
{
    class blBranchTransferReturnIn : blSalesCreditNote
    {
        public blBranchTransferReturnIn()
        {
            dsInvoice.ExtendedProperties["Tag"] = 424;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }

        /// <summary>
        /// Both constructors set the same values, so either one tags dsInvoice the same way.
        /// </summary>
        public blBranchTransferReturnIn(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 424;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
    }
}
