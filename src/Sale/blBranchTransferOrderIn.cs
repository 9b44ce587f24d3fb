/*
 * Branch transfer order-in built on blSalesOrder, differing only in the Tag and DocType "T" it
 * places on dsInvoice.
 */
using BrironexDataControls;
using GeneralClass;

namespace BL.Sale
{
    class blBranchTransferOrderIn : blSalesOrder
    {
        public blBranchTransferOrderIn()
        {
            dsInvoice.ExtendedProperties["Tag"] = 727;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }

        /// <summary>
        /// Both constructors set the same values, so either one tags dsInvoice the same way.
        /// </summary>
        public blBranchTransferOrderIn(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 727;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
    }
}
