/*
 * Fixes the alias, tag, transaction type and flags on the inherited dsInvoice for this voucher
 * kind, then applies them through blSetProperties from either constructor.
 */
using BrironexDataControls.Controls;
using BrironexDataControls.DataSets;
using GeneralClass;
namespace BL.Account
{
    class blContraVoucher:blVouchers
    {
        public blContraVoucher():base()
        {
            SetDefaults();
        }
        public blContraVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// The extended properties must be written before blSetProperties runs, because that call
        /// comes last and reads the values set here.
        /// </summary>
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "V_CT";
            dsInvoice.ExtendedProperties["Tag"] = 368;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
    }
}
