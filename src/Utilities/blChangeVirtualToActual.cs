/*
 * Reads today's virtual stock for a product and saves virtual product stock data.
 * blGetVirtualStockAsOn puts the single returned table into a new DataSet named StockDetail.
 * blVirtualProductStockAddUpd sends a product DataSet as XML keyed by the given ID and returns the
 * ID the save reports.
 */
using System;


using System.Data;
using SystemClass;
using GeneralClass;
namespace BL.Utilities
{
    class blChangeVirtualToActual : blBase
    {
        #region Constructors
        public blChangeVirtualToActual()
        {
        }

        public blChangeVirtualToActual(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        #endregion      

        #region Function

        public DataSet blGetVirtualStockAsOn(long FKProdID)
        {
            DataSet ds = new DataSet();
            string[] ParamName = { "FromDate", "FilterLocation", "FKProdID" };
            // The date is today with no time part and the location filter is null. The product ID
            // is sent as text padded on the right to 12 characters, so 42 becomes "42" followed by
            // ten spaces.
            object[] ParamValue = new object[] { DateTime.Now.Date, null, FKProdID.ToString().PadRight(12, ' ') };
            ds.Tables.Add(GlobalConnection.GetDataTable("uspVirtualStockAsOn", ParamName, ParamValue, ConnectionString));
            ds.Tables[0].TableName = "StockDetail";
            return ds;
        }

        public long blVirtualProductStockAddUpd(DataSet dsProduct,  long ProdId)
        {
            long VirtualProdStockId = ProdId;

            // ProdId is passed as the record ID for the save, and the value SetAddDataXML returns
            // replaces it.
            VirtualProdStockId = GlobalConnection.SetAddDataXML("uspVirtualProdStockAddUpd", dsProduct, VirtualProdStockId, ConnectionString);
            return VirtualProdStockId;
        }

        #endregion
    }


}
