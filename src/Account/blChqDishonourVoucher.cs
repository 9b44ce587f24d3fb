/*
 * Configures the inherited voucher logic by writing a fixed alias, tag, type and flags into the
 * dsInvoice extended properties and then applying them with blSetProperties.
 */
using BrironexDataControls.DataSets;
using BrironexDataControls.Controls;
using GeneralClass;

namespace BL.Account
{
    class blChqDishonourVoucher : blVouchers
    {
        public blChqDishonourVoucher()
            : base()
        {
            SetDefaults();
        }
        public blChqDishonourVoucher(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// Runs after the base constructor, so dsInvoice already exists; blSetProperties is called
        /// only after all five properties are set.
        /// </summary>
        void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "CHDH";
            dsInvoice.ExtendedProperties["Tag"] = 747;
            dsInvoice.ExtendedProperties["TranType"] = 'A';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
    }
}
