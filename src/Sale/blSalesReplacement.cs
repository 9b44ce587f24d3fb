/*
 * Configures a sales transaction on top of blSales. Both constructors call SetDefaults, which
 * stores the alias, tag, type 'S', stock flag 'O' and PostInAc false in dsInvoice's extended
 * properties and then calls blSetProperties.
 */
using BL.Main;
using SystemClass;

namespace BL.Sale
{
    class blSalesReplacement : blSales
    {
        public blSalesReplacement()
        {
            SetDefaults();
        }

        public blSalesReplacement(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();

        }
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "SGRN";
            dsInvoice.ExtendedProperties["Tag"] = 387;
            dsInvoice.ExtendedProperties["TranType"] = 'S';
            dsInvoice.ExtendedProperties["StockFlag"] = 'O';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
    }
}
