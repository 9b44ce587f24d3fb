/*
 * Configures a sales transaction built on blSalesCrNote. Both constructors call SetDefaults, which
 * stores the alias, tag, type 'S', stock flag 'I' and PostInAc false in dsInvoice's extended
 * properties and then calls blSetProperties.
 */
using BL.Main;
using GeneralClass;
using SystemClass;

namespace BL.Sale
{
    class blSalesReturn : blSalesCrNote
    { 
        public blSalesReturn()
        {
            SetDefaults();
        }

        public blSalesReturn(string ConnectionString,SystemDef objSystemDef,ReturnTypes objReturnTypes)
            : base(ConnectionString,objSystemDef,objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "SRTN";
            dsInvoice.ExtendedProperties["Tag"] = 386;
            dsInvoice.ExtendedProperties["TranType"] = 'S';
            dsInvoice.ExtendedProperties["StockFlag"] = 'I';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }       
    }
}
