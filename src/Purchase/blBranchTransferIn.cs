/*
 * A blPurchaseInvoice subclass whose two constructors both write Tag 420 and DocType "T" into
 * dsInvoice.ExtendedProperties. In the second constructor this runs after the base constructor, so
 * these values replace any that it stored.
 */
namespace BL.Purchase
{
    class blBranchTransferIn : blPurchaseInvoice
    {
        public blBranchTransferIn()
        {
            dsInvoice.ExtendedProperties["Tag"] = 420;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
        public blBranchTransferIn(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 420;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
    }
}
