/*
 * Configures the inherited dsInvoice data set for one voucher kind. Either constructor calls
 * SetDefaults, which fills five fixed extended properties and then calls blSetProperties.
 */
using BrironexDataControls.DataSets;

namespace BL.Account
{
    class blPurchaseInvoiceVoucher : blVouchers
    {
        public blPurchaseInvoiceVoucher()
        {   SetDefaults();
        }
        /// <summary>
        /// Runs the base constructor with the connection details first, so dsInvoice comes from the
        /// base before SetDefaults writes to it.
        /// </summary>
        public blPurchaseInvoiceVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PINV";
            dsInvoice.ExtendedProperties["Tag"] =370;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            
            blSetProperties();
        }       

    }
}
