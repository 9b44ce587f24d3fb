using SystemClass;
using BrironexDataControls.DataSets;
using BL.Main;
using GeneralClass;

namespace BL.Sale
{
    /// <summary>
    /// Service invoice: invoice behaviour with its own Tag and DocType 'R', written after the base
    /// SetDefaults has run, so the properties are set again with them.
    /// </summary>
    class blSalesServiceInvoice : blSalesInvoice
    {
        public blSalesServiceInvoice()
        {
            // These assignments come after the base SetDefaults, so blSetProperties runs again
            // to see Tag 322 and DocType "R".
            dsInvoice.ExtendedProperties["Tag"] = 322;
            dsInvoice.ExtendedProperties["DocType"] = "R";
            blSetProperties();
        }

        public blSalesServiceInvoice(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 322;
            dsInvoice.ExtendedProperties["DocType"] = "R";
            blSetProperties();
        }
    }
}
