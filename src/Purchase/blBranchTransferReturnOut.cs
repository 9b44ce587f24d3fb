/*
 * A blPurchaseDebitNote subclass whose two constructors both write Tag 440 and DocType "T" into
 * dsInvoice.ExtendedProperties. In the second constructor this runs after the base constructor, so
 * these values replace any that it stored.
 */
namespace BL.Purchase
{
    class blBranchTransferReturnOut : blPurchaseDebitNote
    {
        public blBranchTransferReturnOut()
        {
            dsInvoice.ExtendedProperties["Tag"] = 440;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
        public blBranchTransferReturnOut(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 440;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
    }
}
