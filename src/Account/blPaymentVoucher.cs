/*
 * Configures the inherited dsInvoice data set as one voucher kind. Both constructors call
 * SetDefaults, which stores five fixed extended properties and then calls blSetProperties.
 */
using BrironexDataControls.DataSets;

namespace BL.Account
{
    class blPaymentVoucher : blVouchers
    {
        public blPaymentVoucher()
        {   SetDefaults();
        }
        public blPaymentVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "V_PY";
            dsInvoice.ExtendedProperties["Tag"] =365;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            
            // blSetProperties runs only after all five properties are stored, whichever
            // constructor was used.
            blSetProperties();
        }       

    }
}
