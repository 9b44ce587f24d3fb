/*
 * Configures a sales transaction built on blSalesCrNote. Both constructors call SetDefaults, which
 * stores the alias, tag, type, stock flag and PostInAc true in dsInvoice's extended properties and
 * then calls blSetProperties.
 */
using BL.Main;
using GeneralClass;
using SystemClass;

namespace BL.Sale
{
    class blSalesDebitNote : blSalesCrNote
    { 
        public blSalesDebitNote()
        {
            SetDefaults();
        }

        public blSalesDebitNote(string ConnectionString, SystemDef objSystemDef,ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "SDRN";
            dsInvoice.ExtendedProperties["Tag"] = 389;
            dsInvoice.ExtendedProperties["TranType"] = 'S';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            blSetProperties();
        }       
    }
}
