/*
 * Gives the inherited voucher logic a fixed alias, tag and flags in the dsInvoice extended
 * properties, then calls blSetProperties; both constructors run the same setup.
 */
using BrironexDataControls.Controls;
using BrironexDataControls.DataSets;
using GeneralClass;
namespace BL.Account
{
    class blChequeDepositVoucher:blVouchers
    {
        public blChequeDepositVoucher()
            : base()
        {
            SetDefaults();
        }
        public blChequeDepositVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// TranType 'A', StockFlag 'N' and PostInAc false are the same in every voucher class here,
        /// and only the alias and tag differ between them.
        /// </summary>
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "CHDP";
            dsInvoice.ExtendedProperties["Tag"] = 746;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
    }
}
