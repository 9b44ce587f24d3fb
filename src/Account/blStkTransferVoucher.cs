/*
 * Prepares the inherited dsInvoice data set for one voucher kind. Either constructor runs
 * SetDefaults, which stores five constant extended properties and then calls blSetProperties.
 */
using BrironexDataControls.DataSets;

namespace BL.Account
{
    class blStkTransferVoucher : blVouchers
    {
        public blStkTransferVoucher()
        {   SetDefaults();
        }
        public blStkTransferVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "LTRN";
            dsInvoice.ExtendedProperties["Tag"] =721;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            
            // Runs only after the five extended properties have been written.
            blSetProperties();
        }       

    }
}
