/*
 * Uses the sales order logic for Performa invoices. Both constructors give dsInvoice its own Tag
 * and set DocType to "P", so the shared order code handles these documents separately from other
 * order types.
 */
using SystemClass;
using ERP.Data.ViewModel.Transaction;
using ERP.Data.ViewModel;
using GeneralClass;

namespace BL.Sale
{
    class blPerformaInvoice : blSalesOrder
    {
        public blPerformaInvoice()
        {

            dsInvoice.ExtendedProperties["Tag"] = 398;   // Performa Invoice
            dsInvoice.ExtendedProperties["DocType"] = "P";
        }

        public blPerformaInvoice(string ConnectionString,
                                 SystemDef objSystemDef,
                                 ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 398;   // Performa Invoice
            dsInvoice.ExtendedProperties["DocType"] = "P";
        }
    }
}
