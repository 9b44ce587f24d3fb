/*
 * Writes a fixed alias, tag, transaction type and stock and posting flags into the inherited
 * dsInvoice extended properties, then applies them with blSetProperties.
 */
using GeneralClass;
using BrironexDataControls.DataSets;
using BrironexDataControls.Controls;
namespace BL.Account
{
    class blAcPaymentVoucher : blVouchers
    {
        public blAcPaymentVoucher() : base()
        {
            SetDefaults();
        }
        public blAcPaymentVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// Both constructors end here, so either path gets the same settings; blSetProperties is
        /// called only after all five values are in place.
        /// </summary>
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "V_PY";
            dsInvoice.ExtendedProperties["Tag"] = 365;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
    }
}
