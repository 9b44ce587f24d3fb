/*
 * Sets up a business object for purchase invoices, built on blPurchase rather than the
 * credit/debit note base. Both constructors store its fixed transaction settings in the dataset's
 * extended properties and then apply them. Two overridden hooks extend the base setup: one adds
 * captions to the detail columns, the other names the stored procedures that fetch order and
 * challan lists.
 */
using System;
namespace BL.Purchase
{
    class blPurchaseInvoice : blPurchase
    {
        public blPurchaseInvoice()
        {
            SetDefaults();
        }
        public blPurchaseInvoice(String ConnectionString, global::SystemClass.SystemDef objSystemDef, global::SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        public override void blPostSetProperties()
        {
            // The base runs first, so these two captions replace any that it set.
            base.blPostSetProperties();
            dsInvoice.Detail.OrderNoColumn.Caption = "Order No";
            dsInvoice.Detail.HSNCODEColumn.Caption = "HSN(SAC)";
        }
        public override void blSetBaseProperties()
        {
            // Base settings are applied first; the invoice-specific procedure names below then
            // take effect.
            base.blSetBaseProperties();
            GetOrderListTrnSP = "uspPurInvGetOrdTrn";
            GetChallanListTrnSP = "uspPurInvGetChallanTrn";
        }
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PINV";
            dsInvoice.ExtendedProperties["Tag"] = 304;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'I';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            // Runs last so the setup sees the invoice values assigned just above.
            blSetProperties();
        }
    }
}
