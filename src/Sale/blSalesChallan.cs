/*
 * Configures a sales challan object on top of blSales and fetches lists of pending challans and
 * converted invoices. Both constructors run SetDefaults, which tags the dsInvoice DataSet and then
 * calls blSetProperties. The two overrides extend the base setup hooks, and the query methods pass
 * name and value arrays, matched by position, to GlobalConnection.GetDataSet with this instance's
 * connection string.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;
using BrironexDataControls;

namespace BL.Sale
{
    class blSalesChallan : blSales
    {
        public blSalesChallan()
        {
            SetDefaults();
        }

        public blSalesChallan(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// Stores the transaction markers in dsInvoice.ExtendedProperties before blSetProperties is
        /// called, so they are already in place when it runs; PostInAc is false here.
        /// </summary>
        private void SetDefaults()
        {
            this.dsInvoice.ExtendedProperties["TranAlias"] = "SPSL";
            this.dsInvoice.ExtendedProperties["Tag"] = 385;
            this.dsInvoice.ExtendedProperties["TranType"] = 'S';
            this.dsInvoice.ExtendedProperties["StockFlag"] = 'O';           
            this.dsInvoice.ExtendedProperties["PostInAc"] = false;
            this.blSetProperties();
        }
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            // Assigned after the base call, so this procedure name takes precedence over any the
            // base sets.
            this.GetOrderListTrnSP = "uspSalesInvGetOrdTrn";
        }
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();
            dsInvoice.Detail.OrderNoColumn.Caption = "Order No";
        }
        public DataSet blGetPendingChallan(Int64 PKAccomID, DateTime FromDate, DateTime ToDate)
        {
            // FKUserID comes from objSystemDef rather than from the caller.
            string[] ParamArray ={ "PKAccomID", "FromDate", "ToDate", "FKUserID" };
            object[] ValueArray ={ PKAccomID, FromDate, ToDate, objSystemDef.UserID};
            return SystemClass.GlobalConnection.GetDataSet("uspGetPendingChallanByAccomID", ParamArray, ValueArray, this.ConnectionString);
        }
        /// <summary>
        /// Same query as the DateTime overload, but any date object is passed to the procedure
        /// unchanged.
        /// </summary>
        public DataSet blGetPendingChallan(Int64 PKAccomID, object FromDate, object ToDate)
        {
            string[] ParamArray ={ "PKAccomID", "FromDate", "ToDate", "FKUserID" };
            object[] ValueArray ={ PKAccomID, FromDate, ToDate, objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetPendingChallanByAccomID", ParamArray, ValueArray, this.ConnectionString);
        }
        public DataSet blGetConvertedInvList(Int64 FKSeriesID, Int64 PKID)
        {
            string[] ParamArray ={ "FKSeriesID", "PKID" };
            object[] ValueArray ={ FKSeriesID, PKID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetConvertedInvList", ParamArray, ValueArray, this.ConnectionString);
        }
    }
}
