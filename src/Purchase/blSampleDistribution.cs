/*
 * Declares two sample distribution documents: an inward one built on the purchase invoice and a
 * returning one built on the purchase debit note. Each stamps the shared invoice dataset with its
 * own tag and document type "M" in both of its constructors.
 */
using GeneralClass;
using System.Data.OleDb;
using System.Data.SqlTypes;
using BrironexDataControls.DataSets;
using SystemClass;
using ErrorClass;

namespace BL.Purchase
{
    class blSampleDistributionIn : blPurchaseInvoice
    {
        #region Constructor

        public blSampleDistributionIn()
        {
            // The parameterless constructor runs the base's parameterless constructor first, so
            // the values written here are the last ones stored.
            dsInvoice.ExtendedProperties["Tag"] = 419;
            dsInvoice.ExtendedProperties["DocType"] = "M";
        }

        public blSampleDistributionIn(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 419;
            dsInvoice.ExtendedProperties["DocType"] = "M";
        }
        #endregion Constructor
    }

    /// <summary>
    /// Follows the same pattern as the class above, with tag 439 in place of 419.
    /// </summary>
    class blSampleDistributionReturnOut : blPurchaseDebitNote
    {
        #region Constructor

        public blSampleDistributionReturnOut()
        {
            dsInvoice.ExtendedProperties["Tag"] = 439;
            dsInvoice.ExtendedProperties["DocType"] = "M";
        }

        public blSampleDistributionReturnOut(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 439;
            dsInvoice.ExtendedProperties["DocType"] = "M";
        }
        #endregion Constructor
    }
}
