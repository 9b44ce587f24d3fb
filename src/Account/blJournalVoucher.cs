/*
 * Journal voucher business object. Both constructors fix alias V_JR, tag 367, type 'A', stock flag
 * 'N' and no account posting on dsInvoice, then call blSetProperties with those values in place.
 */
namespace BL.Account
{
    class blJournalVoucher : blVouchers
    {
        public blJournalVoucher()
        {
            SetDefaults();
        }
        public blJournalVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "V_JR";
            dsInvoice.ExtendedProperties["Tag"] = 367;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties(); // Base Method
        }
    }
}
