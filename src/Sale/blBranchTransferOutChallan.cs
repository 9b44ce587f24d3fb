/*
 * Branch transfer out challan built on blSalesChallan; it changes only the Tag on dsInvoice.
 */
using BrironexDataControls;
using GeneralClass;

namespace BL.Sale
{
    class blBranchTransferOutChallan : blSalesChallan
    {
        public blBranchTransferOutChallan()
        {
            dsInvoice.ExtendedProperties["Tag"] = 9030;
        }

        /// <summary>
        /// Unlike the other branch transfer classes, it sets no DocType here.
        /// </summary>
        public blBranchTransferOutChallan(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 9030;
        }
    }
}
