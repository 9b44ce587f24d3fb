/*
 * Defines the purchase replacement transaction. The constructors tag the shared invoice dataset as
 * a purchase with stock flag 'I' and no account posting before blSetProperties runs. Saving first
 * recalculates the replacement net purchase rates and then hands over to the ordinary purchase
 * save.
 */
using System;


using GeneralClass;
using System.Data.OleDb;
using System.Data.SqlTypes;
using BrironexDataControls.DataSets;
using SystemClass;
using ErrorClass;

namespace BL.Purchase
{
    class blPurchaseReplacement : blPurchase
    {
        #region Declaration
        #endregion Declaration
        #region Constructor

        public blPurchaseReplacement()
        {
            SetDefaults();
        }

        public blPurchaseReplacement(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PGRN";
            dsInvoice.ExtendedProperties["Tag"] = 308;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'I';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
        #endregion Constructor
        #region Common Procedures

        #endregion Common Procedures
        #region Procedures
        public override Int64 blSaveData(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            // Must run before the base save so the stored rows carry the recalculated rates.
            blCalculateReplNetPurRate();
            return base.blSaveData(GenerateNewLotNo, ref ErrorMessage);
        }



        #endregion Procedures
    }
}
