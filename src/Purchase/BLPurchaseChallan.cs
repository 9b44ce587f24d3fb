/*
 * Sets up the inherited purchase logic for a challan: both constructors stamp transaction
 * properties onto dsInvoice before calling blSetProperties, and the overrides supply the
 * order-list procedure name and the already-purchased lookup.
 */
using System.Data;

namespace BL.Purchase {
    internal class blPurchaseChallan : blPurchase {
        #region "[ Constructor Section ]"
        public blPurchaseChallan() {
            SetDefaults();
        }

        public blPurchaseChallan(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes) {
            SetDefaults();
        }
        private void SetDefaults() {
            dsInvoice.ExtendedProperties["TranAlias"] = "PPSL";
            dsInvoice.ExtendedProperties["Tag"] = 311;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'I';

            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
        #endregion

        public override void blSetBaseProperties() {
            // The base runs first, so the assignment below wins over any value the base sets.
            base.blSetBaseProperties();
            this.GetOrderListTrnSP = "uspPurInvGetOrdTrn";
        }

        public override DataSet blGetAlreadyPurchase() {
            // Runs the procedure with no parameters, using this instance's connection string.
            return SystemClass.GlobalConnection.GetDataSet("uspGetAlreadyPurchase", ConnectionString);
        }


    }
}
