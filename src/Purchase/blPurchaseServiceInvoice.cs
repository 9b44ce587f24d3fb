/*
 * Makes a purchase invoice variant whose two constructors both stamp the shared invoice dataset
 * with tag 305 and document type "R". They do this after the base constructor has run, so these
 * values replace any the base stored under those keys.
 */
using GeneralClass;
using System.Data.OleDb;
using System.Data.SqlTypes;
using BrironexDataControls.DataSets;
using SystemClass;
using ErrorClass;
namespace BL.Purchase
{
    class blPurchaseServiceInvoice : blPurchaseInvoice
    {
        public blPurchaseServiceInvoice()
        {

            dsInvoice.ExtendedProperties["Tag"] = 305;
            dsInvoice.ExtendedProperties["DocType"] = "R";

        }
        public blPurchaseServiceInvoice(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            
            dsInvoice.ExtendedProperties["Tag"] = 305;
            dsInvoice.ExtendedProperties["DocType"] = "R";


           
        }

    }
}
