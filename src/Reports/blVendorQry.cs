/*
 * Fetches vendor query data for reports through stored procedures on the global connection.
 * blGetVendorQryDtl builds one DataSet from three procedures: it appends the product detail and
 * financial tables after the tables of the first call. The other methods each return the result of
 * a single procedure, chosen in blGetMonthDateWiseDtl by whether a month is given.
 */
namespace BL.Reports {
    using System;
    using System.Data;
    using GeneralClass;
    
    
    internal class blVendorQry : blBase {
        
        /// <summary>
        /// Returns the Dataset for Loading the Vendor Query
        /// </summary>
        /// <param name="VendorID"></param>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public System.Data.DataSet blGetVendorQryDtl(long VendorID, System.DateTime FrmDate, System.DateTime ToDate, System.Data.DataTable strFilterProduct, System.Data.DataTable FilterLocation) {
            DataSet dsReturn = new DataSet();
            // The product filter is passed only to the second call. All three calls send FrmDate
            // and ToDate with their time of day.
            dsReturn = SystemClass.GlobalConnection.GetDataSet("uspGetVendorQryDtl", new string[] {
                        "VendorID",
                        "FrmDate",
                        "ToDate",
                        "FilterLocation"}, new object[] {
                        VendorID,
                        FrmDate,
                        ToDate,
                        FilterLocation});
            // This table is appended after the first call's tables, so it follows them in the
            // returned set.
            dsReturn.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspVendorQryProdDtl", new string[] {
                            "VendorID",
                            "FrmDate",
                            "ToDate",
                            "ProductFilter",
                            "FilterLocation"}, new object[] {
                            VendorID,
                            FrmDate,
                            ToDate,
                            strFilterProduct,
                            FilterLocation}));
            // Financial data goes last; its procedure takes FromDate where the other two take
            // FrmDate.
            dsReturn.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspGetVendorFinancialData", new string[] {
                            "VendorID",
                            "FromDate",
                            "ToDate",
                            "FilterLocation"}, new object[] {
                            VendorID,
                            FrmDate,
                            ToDate,
                            FilterLocation}));

            return dsReturn;
        }
        
        /// <summary>
        /// Returns the Dataset for Loading Transaction Detail
        /// </summary>
        /// <param name="VendorID"></param>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public System.Data.DataSet blGetVendorQryTrnDtl(string TranName, long VendorID, System.DateTime FrmDate, System.DateTime ToDate) {
            // Returns the procedure's DataSet directly, with TranName passed under the name
            // TranName.
            return SystemClass.GlobalConnection.GetDataSet("uspGetVendorQryTrnDetail", new string[] {
                        "TranName",
                        "VendorID",
                        "FrmDate",
                        "ToDate"}, new object[] {
                        TranName,
                        VendorID,
                        FrmDate,
                        ToDate});
        }
        
        /// <summary>
        /// Returns the Dataset for Loading Transaction Detail
        /// </summary>
        /// <param name="VendorID"></param>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public System.Data.DataSet blGetVendorProdQryTrnDtl(string TranName, long VendorID, System.DateTime FrmDate, System.DateTime ToDate, string ProdId) {
            // TranName is sent under the name TranAlias. An empty ProdId is sent as null, and a
            // null ProdId stays null.
            return SystemClass.GlobalConnection.GetDataSet("uspGetVendorQryProdTrnDetail", new string[] {
                        "TranAlias",
                        "VendorID",
                        "FrmDate",
                        "ToDate",
                        "ProdId"}, new object[] {
                        TranName,
                        VendorID,
                        FrmDate,
                        ToDate,
                        ((ProdId == "") ? null : ProdId)});
        }

        public DataSet blGetMonthDateWiseDtl(long VendorID, DateTime FromDate, DateTime ToDate, string FlagType, string strMonth)
        {
            DataSet dsGet = new DataSet();
            // An empty strMonth calls the month-wise purchase procedure. Any other value,
            // including null, calls the date-wise procedure and is passed on as Strmonth.
            if (strMonth == "")
            {
                dsGet = SystemClass.GlobalConnection.GetDataSet("uspPurchaseVendMonthWise", new string[] { "VendorID","FromDate","ToDate", "FlagType" }, new object[] { VendorID,FromDate,ToDate, FlagType });
            }
            else
            {
                dsGet = SystemClass.GlobalConnection.GetDataSet("uspPurchaseVendDateWise", new string[] { "VendorID","FromDate","ToDate", "FlagType", "Strmonth" }, new object[] { VendorID, FromDate, ToDate, FlagType, strMonth });
            }
            return dsGet;
        }

        public DataSet blGetPurchaseVendorDetailWise(long VendorID, string FlagType, DateTime FromDate, DateTime ToDate)
        {
            DataSet dsGet = new DataSet();            
            // A single call, with FlagType placed before the dates in this parameter order.
            dsGet = SystemClass.GlobalConnection.GetDataSet("uspPurVendorDetailWise", new string[] { "VendorID", "FlagType", "FromDate", "ToDate" }, new object[] { VendorID, FlagType, FromDate, ToDate });                        
            return dsGet;
        }
    }
}
