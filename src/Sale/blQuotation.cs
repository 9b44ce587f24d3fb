/*
 * Uses the sales order logic for quotations. Both constructors set dsInvoice's Tag and DocType
 * "Q", so the shared order code can tell quotations apart from other order documents.
 */
using SystemClass;
using ERP.Data.ViewModel.Transaction;
using ERP.Data.ViewModel;
using GeneralClass;


namespace BL.Sale
{
    class blQuotation : blSalesOrder
    {
        public blQuotation()
        {
            dsInvoice.ExtendedProperties["Tag"] = 396;   // Quotatoion
            dsInvoice.ExtendedProperties["DocType"] = "Q";
        }

        public blQuotation(string ConnectionString,
                           SystemDef objSystemDef,
                           ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 396;   // Quotatoion
            dsInvoice.ExtendedProperties["DocType"] = "Q";
        }

    }
}
