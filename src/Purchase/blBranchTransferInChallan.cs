/*
 * A blPurchaseChallan subclass whose two constructors both write Tag 9031 and DocType "T" into
 * dsInvoice.ExtendedProperties. In the second constructor this runs after the base constructor, so
 * these values replace any that it stored.
 */
namespace BL.Purchase
{
    class blBranchTransferInChallan : blPurchaseChallan
    {
        public blBranchTransferInChallan()
        {
            dsInvoice.ExtendedProperties["Tag"] = 9031;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
        public blBranchTransferInChallan(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 9031;
            dsInvoice.ExtendedProperties["DocType"] = "T";
        }
    }
}
