using GeneralClass;
using SystemClass;

namespace BL.Inventory
{
    /// <summary>
    /// Sets up blShortSurp for an opening-stock reconciliation document. It uses alias "ROPS", type
    /// 'I', stock flag 'A', its own tag and no account posting, then calls blSetProperties after
    /// all of these are set.
    /// </summary>
    class blReconcileOpStock : blShortSurp
    {
        public blReconcileOpStock()
        {
            SetDefaults();
        }
        public blReconcileOpStock(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "ROPS";
            dsInvoice.ExtendedProperties["Tag"] = 346;
            dsInvoice.ExtendedProperties["TranType"] = 'I';
            dsInvoice.ExtendedProperties["StockFlag"] = 'A';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
    }
}
