/*
 * Lot and stock helpers that call stored procedures directly instead of working through a master
 * dataset. GenerateNewLot posts a transaction dataset with its stock date to the lot-update
 * procedure and returns the id it gets back. blGenerateNewStock passes product, location, lot and
 * date to the new-stock procedure. IsLotNotExist asks blProduct for a product's rows under a lot.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls;
using BL.Main;

namespace BL.Inventory
{
    class blProdStock:blBase
    {

        public blProdStock()
        {
            
        }
        public blProdStock(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            
        }


        #region Lot 処理
        public Int64 GenerateNewLot(DataSet dsTransaction,DateTime StockDate)
        {
            // Starts at 0 and is passed as the id argument; the value SetAddDataXML returns
            // replaces it.
            Int64 retLotid = 0;   
            string[] strParam = { "StockDate" };
            object[] objParamValue = { StockDate };
            retLotid = SystemClass.GlobalConnection.SetAddDataXML("uspPurLotUpdate", dsTransaction, retLotid, strParam, objParamValue, ConnectionString);            
            return retLotid;
        }

        /// <summary>
        /// True when the first table of the product-by-lot result has no rows, false when any row
        /// comes back.
        /// </summary>
        private bool IsLotNotExist(Int64 prodId, Int64 lotId)
        {
            blProduct blPR = new blProduct(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsProductList = blPR.blGetProductByLot(prodId, lotId);

            if (dsProductList.Tables[0].Rows.Count == 0)
                return true;
            else
                return false;
        }

        #endregion

        #region その他処理
        /// <summary>
        /// Fires the stock procedure and discards whatever it returns.
        /// </summary>
        public void blGenerateNewStock(Int64 FKProdID, Int64 FKLocationID, Int64 FKLotID, DateTime EntryDate)
        {
            string[] strParam = { "FKProdID", "FKLocationID", "FKLotID", "EntryDate" };
            object[] objParamValue = { FKProdID, FKLocationID, FKLotID, EntryDate };
            SystemClass.GlobalConnection.ExecuteSPReturn("uspGenerateNewStock", strParam, objParamValue, ConnectionString);

        }
        #endregion
    }
}
