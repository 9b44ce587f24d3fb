/*
 * Sets up a business object for purchase credit notes. Both constructors call SetDefaults, which
 * stores this note's fixed transaction alias, tag, type, stock flag and posting flag in the
 * invoice dataset's extended properties and then applies them.
 */
using System;
namespace BL.Purchase
{
    class blPurchaseCreditNote : blPurchaseCrDrNote
    {
        public blPurchaseCreditNote()
        {
            SetDefaults();
        }
        public blPurchaseCreditNote(String ConnectionString, global::SystemClass.SystemDef objSystemDef, global::SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PCRN";
            dsInvoice.ExtendedProperties["Tag"] = 314;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            // This call stays after the assignments above, so the property setup runs with this
            // note's values already in place.
            blSetProperties();
        }
    }
}
