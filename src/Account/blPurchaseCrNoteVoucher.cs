/*
 * Sets up the inherited dsInvoice data set for one voucher kind. Each constructor calls
 * SetDefaults, which writes five fixed extended properties and then calls blSetProperties.
 */
using BrironexDataControls.DataSets;

namespace BL.Account
{
    class blPurchaseCrNoteVoucher : blVouchers
    {
        /// <summary>
        /// The parameterless constructor uses the base default constructor but still applies the
        /// same defaults.
        /// </summary>
        public blPurchaseCrNoteVoucher()
        {   SetDefaults();
        }
        public blPurchaseCrNoteVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PCRN";
            dsInvoice.ExtendedProperties["Tag"] = 744;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            
            blSetProperties();
        }       

    }
}
