/*
 * Sets up a business object for purchase debit notes, mirroring the credit note. Its stock flag
 * differs, and it also switches on rate validation before applying the stored properties.
 */
using System;
namespace BL.Purchase
{
    class blPurchaseDebitNote : blPurchaseCrDrNote
    {
        public blPurchaseDebitNote()
        {
            SetDefaults();
        }
        public blPurchaseDebitNote(String ConnectionString, global::SystemClass.SystemDef objSystemDef, global::SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // Each value is written into the dataset's extended properties, so it travels with
            // dsInvoice rather than living in separate fields.
            dsInvoice.ExtendedProperties["TranAlias"] = "PDRN";
            dsInvoice.ExtendedProperties["Tag"] = 309;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'O';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            // Set before blSetProperties so that call already sees rate validation enabled.
            ValidateRates = true;
            blSetProperties();
        }
    }
}
