/*
 * Configures the inherited dsInvoice data set for one voucher kind. Each constructor calls
 * SetDefaults, which writes five fixed extended properties and then calls blSetProperties.
 */
using BrironexDataControls.DataSets;

namespace BL.Account
{
    class blSalesDrNoteVoucher : blVouchers
    {
        /// <summary>
        /// Without connection arguments the base default constructor runs, but the same defaults
        /// are still applied.
        /// </summary>
        public blSalesDrNoteVoucher()
        {   SetDefaults();
        }
        public blSalesDrNoteVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "SDRN";
            dsInvoice.ExtendedProperties["Tag"] =371;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            
            blSetProperties();
        }       

    }
}
