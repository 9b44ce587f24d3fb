/*
 * Sets up the sales-invoice transaction on top of blSales and adds direct stored-procedure calls
 * for it. Both constructors call SetDefaults, which writes the document settings into dsInvoice's
 * extended properties before calling blSetProperties. The overrides extend the base procedure
 * names and detail captions. The remaining methods pass parameter and value arrays with the
 * connection string to SystemClass.GlobalConnection and return its result, except
 * blConvertCashDiscTradeDisc, which discards it.
 */
using System;
using SystemClass;
using System.Data;
using BrironexDataControls.DataSets;
using BL.Main;
using GeneralClass;

namespace BL.Sale
{
    class blSalesInvoice : blSales
    {
        public blSalesInvoice()
        {
            SetDefaults();
        }

        public blSalesInvoice(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// Protected rather than private; blSalesServiceInvoice inherits this class, and its
        /// constructors change Tag and DocType after this has run.
        /// </summary>
        protected void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "SINV";
            dsInvoice.ExtendedProperties["Tag"] = 383;
            dsInvoice.ExtendedProperties["TranType"] = 'S';
            dsInvoice.ExtendedProperties["StockFlag"] = 'O';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            blSetProperties();
        }

        /// <summary>
        /// Calls the base first so its names are in place, then sets the order and challan list
        /// procedures used by this invoice.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            GetOrderListTrnSP = "uspSalesInvGetOrdTrn";
            GetChallanListTrnSP = "uspSalesInvGetChallanTrn";
        }

        public override void blPostSetProperties()
        {
            base.blPostSetProperties();
            dsInvoice.Detail.OrderNoColumn.Caption = "Order No";
        }

        public DataSet blSalesInvGetModifiedList()
        {
            string[] ParamArray = { "@FKUserID" };
            object[] ValueArray = { objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspSalesInvGetModifiedList", ParamArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// Reads only the first row returned: it writes FKSeriesID through the ref parameter and
        /// returns ID. With no rows it returns 0 and leaves FKSeriesID as the caller passed it.
        /// </summary>
        public long blGetLastSalesID(string RefNo, string TranAlias, ref long FKSeriesID)
        {
            string[] ParamArray = { "RefNo", "TranAlias", "FKUserID" };
            object[] ValueArray = { RefNo, TranAlias, objSystemDef.UserID };
            DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspSalesInvGetLastID", ParamArray, ValueArray, ConnectionString);
            if (dt.Rows.Count > 0)
            {
                FKSeriesID = Convert.ToInt64(dt.Rows[0]["FKSeriesID"]);
                return Convert.ToInt64(dt.Rows[0]["ID"]);
            }
            else
            {
                return 0;
            }
        }

        public DataTable blGetProdIDByAccomID(long PKAccomId)
        {
            string[] ParamArray = { "AccomID" };
            object[] ValueArray = { PKAccomId };
            DataTable dtRegd = SystemClass.GlobalConnection.GetDataTable("uspGetProductByAccomID", ParamArray, ValueArray, ConnectionString);
            return dtRegd;
        }

        /// <summary>
        /// The caller supplies the parameter names and values as parallel arrays, and they are
        /// passed through as given.
        /// </summary>
        public DataSet blGSTRefNoUpd(string[] ParamArray, object[] ValueArray)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGSTRefNoUpd", ParamArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// The DataSet the procedure returns is discarded, so callers get no result or status back.
        /// </summary>
        public void blConvertCashDiscTradeDisc(string[] ParamArray, object[] ValueArray)
        {
            SystemClass.GlobalConnection.GetDataSet("uspUpdateSalesInvoice", ParamArray, ValueArray, ConnectionString);
        }
    }
}
