/*
 * A blPurchaseOrder subclass whose two constructors both write Tag 728 and DocType "T" into
 * dsInvoice.ExtendedProperties. In the second constructor this runs after the base constructor, so
 * these values replace any that it stored.
 */
namespace BL.Purchase
{
    class blBranchTransferOrderOut : blPurchaseOrder
    {
        public blBranchTransferOrderOut()
        {
            dsInvoice.ExtendedProperties["Tag"] = 728;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
        public blBranchTransferOrderOut(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 728;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
    }
}
