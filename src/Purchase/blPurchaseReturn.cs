/*
 * Sets up purchase returns on the credit and debit note logic. The constructors tag the shared
 * invoice dataset with its own alias and tag, a purchase type, stock flag 'O' and no account
 * posting. They also turn rate validation on before blSetProperties applies the settings.
 */
using GeneralClass;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlTypes;
using BrironexDataControls.DataSets;
using SystemClass;
using ErrorClass;

namespace BL.Purchase
{
    class blPurchaseReturn : blPurchaseCrDrNote
    {
        #region Constructor

        public blPurchaseReturn()
        {
            SetDefaults();
        }

        public blPurchaseReturn(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PRTN";
            dsInvoice.ExtendedProperties["Tag"] = 306;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'O';
            dsInvoice.ExtendedProperties["PostInAc"] = false;

            // Set before blSetProperties runs, so that call sees rate validation switched on.
            ValidateRates = true;
            
            blSetProperties();
        }

        #endregion Constructor

        #region Procedures


        public DataSet blPurRtnGetModifiedList()
        {
            // This parameter name carries the @ prefix, unlike the names used elsewhere in these
            // files. Only the current user's ID is passed.
            string[] strParam = { "@FKUserID"};
            object[] objValue = { objSystemDef.UserID};

            return GlobalConnection.GetDataSet("uspPurRtnGetModifiedList", strParam, objValue, ConnectionString);

        }

        #endregion Procedures
    }
}
