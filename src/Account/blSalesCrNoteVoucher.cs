/*
 * Sets the inherited dsInvoice data set up for one voucher kind. Both constructors call
 * SetDefaults, which stores five constant extended properties and then runs blSetProperties.
 */
using BrironexDataControls.DataSets;

namespace BL.Account
{
    class blSalesCrNoteVoucher : blVouchers
    {
        public blSalesCrNoteVoucher()
        {   SetDefaults();
        }
        public blSalesCrNoteVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "SCRN";
            dsInvoice.ExtendedProperties["Tag"] =369;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            
            // Comes after every property assignment, so it runs with all five values set.
            blSetProperties();
        }       

    }
}
