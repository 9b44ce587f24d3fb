/*
 * Configures the inherited dsInvoice data set for one voucher kind. Both constructors call
 * SetDefaults, which stores five fixed extended properties and then calls blSetProperties.
 */
using BrironexDataControls.DataSets;

namespace BL.Account
{
    class blSalesInvoiceVoucher : blVouchers
    {
        public blSalesInvoiceVoucher()
        {   SetDefaults();
        }
        public blSalesInvoiceVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// Tag and TranAlias differ between the voucher classes, while the other three values are
        /// the same in each.
        /// </summary>
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "SINV";
            dsInvoice.ExtendedProperties["Tag"] = 742;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            
            blSetProperties();
        }       

    }
}
