/*
 * Gives the inherited dsInvoice data set the settings of one voucher kind. Both constructors call
 * SetDefaults, which stores five fixed extended properties and then calls blSetProperties.
 */
using BrironexDataControls.DataSets;

namespace BL.Account
{
    class blReceiptVoucher : blVouchers
    {
        public blReceiptVoucher()
        {   SetDefaults();
        }
        public blReceiptVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// TranType, StockFlag and PostInAc hold the same values here as in the other voucher
        /// classes.
        /// </summary>
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "V_RC";
            dsInvoice.ExtendedProperties["Tag"] = 366;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            
            blSetProperties();
        }       

    }
}
