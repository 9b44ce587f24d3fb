/*
 * Sets up the inherited voucher logic for one voucher kind by storing fixed extended properties on
 * dsInvoice and then calling blSetProperties.
 */
using BrironexDataControls.Controls;
using BrironexDataControls.DataSets;
using GeneralClass;
namespace BL.Account
{
    class blAcReceiptVoucher:blVouchers
    {
        public blAcReceiptVoucher():base()
        {
            SetDefaults();
        }
        public blAcReceiptVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// Runs from both constructors after the base is built, so dsInvoice exists; the five
        /// properties are written before blSetProperties is called.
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
