/*
 * Runs the stored procedures behind the MIS dashboards for purchases, sales, stock items, payroll,
 * accounts, and sales and purchase returns. Each method returns the DataSet its procedure yields.
 * Every method builds a list of parameter names and a matching list of values in the same order.
 * It hands both, with the inherited ConnectionString, to GlobalConnection.GetDataSet, and stores
 * the result in the shared dsMis field before returning it. Many methods turn blank text filters
 * into null before the call, while others pass them unchanged.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;


namespace BL.Reports
{
    /// <summary>
    /// ConnectionString and objSystemDef come from blReports. The stock item methods read
    /// objSystemDef.StockValCalcOn to supply their RateFlag parameter instead of taking it from the
    /// caller.
    /// </summary>
    class blMISViews : blReports
    {
        /// <summary>
        /// Shared result slot that every report method overwrites with the DataSet it fetched and
        /// then returns. A caller keeps the object it was handed, while the field moves on to the
        /// next call's result.
        /// </summary>
        DataSet dsMis = new DataSet();
        /// <summary>
        /// Class-level name list read only by blAccVoucherDtl. Most other methods declare a local
        /// paramArray that hides this field.
        /// </summary>
        private string[] paramArray = { "fromDate", "toDate" };
        private string[] paramArrayWithRateFlag = { "fromDate", "toDate", "RateFlag" };


        public blMISViews()
        {

        }

        /// <summary>
        /// Hands the connection string, system definitions and return types to blReports. The
        /// report methods later read them back through ConnectionString and objSystemDef.
        /// </summary>
        public blMISViews(string ConnectionString, SystemDef objSystemDef,
        ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }


        /// <summary>
        /// Vendor-wise purchases. An empty series filter becomes null, but the test uses Length
        /// without trimming, so a filter of one space is sent as it is. The product filter is never
        /// mapped. A null strFilterSeries throws NullReferenceException before any database work.
        /// </summary>
        public DataSet blPurchVendWise(DateTime fromDate, DateTime toDate, string strFilterSeries, string strFilterProduct)
        {
            // The names and values pair by position. Reordering one array without the other would
            // send a value under the wrong parameter name.
            string[] paramArray = { "fromDate", "toDate", "SeriesFilter", "ProductFilter" };
            object[] paramValue = { fromDate, toDate, strFilterSeries.Length == 0 ? null : strFilterSeries, strFilterProduct };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchVendWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Due purchase orders. Both filters go through untouched, so an empty string reaches the
        /// procedure as empty text, not null.
        /// </summary>
        public DataSet blPurchDueOrders(DateTime fromDate, DateTime toDate, string strFilterSeries, string strFilterProduct)
        {
            string[] paramArray = { "fromDate", "toDate", "SeriesFilter", "ProductFilter" };
            object[] paramValue = { fromDate, toDate, strFilterSeries, strFilterProduct };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchDueOrders", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Category-wise purchases. Each filter is trimmed only for the test. If the trimmed text
        /// is empty the procedure gets null; otherwise the untrimmed original is sent. For example,
        /// "  " becomes null while " A12 " is passed with its spaces. A null filter throws at Trim.
        /// </summary>
        public DataSet blPurchCategWise(DateTime fromDate, DateTime toDate, string strFilterProduct, string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray =
              {
                    "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter"
              };
            object[] paramValue =
            {
                    fromDate, toDate, strFilterProduct.Trim().Length==0?null:strFilterProduct,
                    strFilterLocation.Trim().Length==0?null:strFilterLocation,
                    strFilterSeries.Trim().Length==0?null:strFilterSeries
              };
            dsMis = GlobalConnection.GetDataSet("UspMisPurchCateWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Date-wise purchases, with both filters passed unchanged as in blPurchDueOrders.
        /// </summary>
        public DataSet blPurchDateWise(DateTime fromDate, DateTime toDate, string strFilterSeries, string strFilterProduct)
        {
            string[] paramArray = { "fromDate", "toDate", "SeriesFilter", "ProductFilter" };
            object[] paramValue = { fromDate, toDate, strFilterSeries, strFilterProduct };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchDateWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        public DataSet blPurchProductWise(DateTime fromDate, DateTime toDate, int NoOfRecords, string strFilterProduct,
            string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray =
           {
                    "fromdate", "todate", "NoOfRecords", "ProductFilter", "@LocationFilter", "SeriesFilter"
              };
            object[] paramValue =
            {
                    fromDate, toDate,  NoOfRecords,strFilterProduct.Trim().Length==0?null:strFilterProduct,
                    strFilterLocation.Trim().Length==0?null:strFilterLocation,
                    strFilterSeries.Trim().Length==0?null:strFilterSeries
              };
            dsMis = GlobalConnection.GetDataSet("UspMisPurchProductWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Brand-wise purchases, mapping all three filters from blank to null after trimming, as
        /// blPurchCategWise does.
        /// </summary>
        public DataSet blPurchBrandWise(DateTime fromDate,
            DateTime toDate, string strFilterProduct, string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue = {
                    fromDate, toDate, strFilterProduct.Trim().Length==0?null:strFilterProduct,
                    strFilterLocation.Trim().Length==0?null:strFilterLocation,
                    strFilterSeries.Trim().Length==0?null:strFilterSeries
                                  };
            dsMis = GlobalConnection.GetDataSet("UspMisPurchBrandWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Market-company-wise purchases, with the same trimmed blank-to-null mapping of product,
        /// location and series.
        /// </summary>
        public DataSet blPurchMktCompWise(DateTime fromDate, DateTime toDate, string strFilterProduct,
            string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue =
            {
                    fromDate, toDate, strFilterProduct.Trim().Length==0?null:strFilterProduct,
                    strFilterLocation.Trim().Length==0?null:strFilterLocation,
                    strFilterSeries.Trim().Length==0?null:strFilterSeries
                                  };
            dsMis = GlobalConnection.GetDataSet("UspMisPurchMktCompWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }


        /// <summary>
        /// Tax-wise purchases. Product and location are compared with "" exactly, so only the empty
        /// string becomes null and whitespace-only text is sent. The series filter passes
        /// unchanged. A null product filter does not throw here: null == "" is false, so the null
        /// itself is passed along.
        /// </summary>
        public DataSet blPurchTaxWise(DateTime fromDate, DateTime toDate, String ProductFilter, String LocationFilter, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue =
            {
                    fromDate,toDate,ProductFilter=="" ?null :ProductFilter,LocationFilter=="" ?null :LocationFilter,strFilterSeries
               };
            dsMis = GlobalConnection.GetDataSet("UspMisPurchTaxWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Salesperson-wise sales, with the series and product filters passed exactly as received.
        /// </summary>
        public DataSet blSalesSalesPerWise(DateTime fromDate, DateTime toDate, string strFilterSeries, string strFilterProduct)
        {
            string[] paramArray = { "fromDate", "toDate", "SeriesFilter", "ProductFilter" };
            object[] paramValue = { fromDate, toDate, strFilterSeries, strFilterProduct };
            dsMis = GlobalConnection.GetDataSet("UspMisSalesSalesPerWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Tax-wise sales. Here the series filter is also mapped, so all three filters turn from
        /// exactly "" into null, while "  " would still be sent.
        /// </summary>
        public DataSet blSalesTaxWise(DateTime fromDate, DateTime toDate, String ProductFilter, String LocationFilter, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue =
            {
                    fromDate, toDate,ProductFilter == ""? null : ProductFilter,
                    LocationFilter==""?null:LocationFilter,strFilterSeries==""?null:strFilterSeries
               };
            dsMis = GlobalConnection.GetDataSet("UspMisSalesTaxWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }
        /// <summary>
        /// Sales bill report backed by uspMisUserDateWiseCash, with both filters passed unchanged.
        /// </summary>
        public DataSet blMisSalesBillRpt(DateTime fromDate,
           DateTime toDate, string strFilterSeries, string strFilterProduct)
        {
            string[] paramArray = { "fromDate", "toDate", "SeriesFilter", "ProductFilter" };
            object[] paramValue = { fromDate, toDate, strFilterSeries, strFilterProduct };
            dsMis = GlobalConnection.GetDataSet("uspMisUserDateWiseCash", paramArray, paramValue, ConnectionString);
            return dsMis;
        }


        /// <summary>
        /// Top collection report. The series filter arrives as a DataTable and is passed along as a
        /// single value, not mapped. The char flags, location ID and record count are boxed as
        /// given with no validation.
        /// </summary>
        public DataSet blTopCollectionRpt(DateTime fromDate, DateTime toDate, char RptType, char BasisOf, Int64 FKLocationID,
            char FlagSalePurchase, DataTable strFilterSeries, Int64 NoofRecords)
        {
            string[] paramArray =
            {
                "FromDate", "ToDate", "RptType", "BasisOf", "FKLocationID", "FlagSalePurchase",
                "strFilterSeries", "NoofRecords"
            };
            object[] paramValue =
            {
                    fromDate, toDate, RptType, BasisOf, FKLocationID,
                    FlagSalePurchase,strFilterSeries,NoofRecords
              };
            dsMis = GlobalConnection.GetDataSet("uspTopCollection", paramArray, paramValue, ConnectionString);
            return dsMis;
        }



        /// <summary>
        /// Category-wise items. RateFlag is read from objSystemDef.StockValCalcOn, so changing that
        /// setting changes what every item report sends without touching their signatures. Blank
        /// product and location filters become null after trimming.
        /// </summary>
        public DataSet blItemCatgWise(DateTime fromDate,
                    DateTime toDate, string StrFilterProduct, string StrFilterLocation)
        {
            string[] paramArray =
                     {"fromdate","todate","RateFlag","ProductFilter","LocationFilter"};
            object[] paramValue =
             {fromDate,toDate, objSystemDef.StockValCalcOn,StrFilterProduct.Trim().Length==0?null:StrFilterProduct,
                    StrFilterLocation.Trim().Length==0?null:StrFilterLocation};
            dsMis = GlobalConnection.GetDataSet("uspMisItemCatgWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Market-wise items, built like blItemCatgWise but with the date names capitalised as
        /// fromDate and toDate.
        /// </summary>
        public DataSet blItemMktWise(DateTime fromDate,
                    DateTime toDate, string StrFilterProduct, string StrFilterLocation)
        {
            string[] paramArray =
                     {"fromDate","toDate","RateFlag","ProductFilter","LocationFilter"};
            object[] paramValue =
             {fromDate,toDate, objSystemDef.StockValCalcOn,StrFilterProduct.Trim().Length==0?null:StrFilterProduct,
                    StrFilterLocation.Trim().Length==0?null:StrFilterLocation};
            dsMis = GlobalConnection.GetDataSet("uspMisItemMktWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }
        /// <summary>
        /// Items by maximum stock. This report has no date range, and NoOfRecords is sent as given.
        /// Both filters go through unchanged, so a blank filter reaches the procedure as empty
        /// text.
        /// </summary>
        public DataSet blItemMaxStock(int NoOfRecords, string StrFilterProduct, string StrFilterLocation)
        {
            string[] paramArray =
                     {"NoOfRecords","RateFlag","ProductFilter","LocationFilter"};
            object[] paramValue =
             {NoOfRecords, objSystemDef.StockValCalcOn, StrFilterProduct,StrFilterLocation};
            dsMis = GlobalConnection.GetDataSet("uspMisItemMaxStock", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Items not sold. RateFlag sits last in this list, so StockValCalcOn must stay fifth in
        /// the value array to keep the pairing.
        /// </summary>
        public DataSet blItemNotSold(DateTime fromDate, DateTime toDate,
            string strFilterProduct, string strFilterLocation)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "RateFlag" };
            object[] paramValue = {
                    fromDate,toDate,strFilterProduct.Trim().Length==0?null:strFilterProduct,
                    strFilterLocation.Trim().Length==0?null:strFilterLocation,
                    objSystemDef.StockValCalcOn
                                  };
            dsMis = GlobalConnection.GetDataSet("uspMisItemNotSold", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Items at minimum level. Unlike blItemNotSold, the filters are not mapped to null, so
        /// empty text is sent as empty text.
        /// </summary>
        public DataSet blItemMinLevel(DateTime fromDate,
            DateTime toDate, string strFilterProduct, string strFilterLocation)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "RateFlag" };
            object[] paramValue = { fromDate, toDate, strFilterProduct, strFilterLocation, objSystemDef.StockValCalcOn };
            dsMis = GlobalConnection.GetDataSet("uspMisItemMinLevel", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Same shape as blItemMinLevel, calling uspMisItemMaxLevel.
        /// </summary>
        public DataSet blItemMaxLevel(DateTime fromDate,
            DateTime toDate, string strFilterProduct, string strFilterLocation)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "RateFlag" };
            object[] paramValue = { fromDate, toDate, strFilterProduct, strFilterLocation, objSystemDef.StockValCalcOn };
            dsMis = GlobalConnection.GetDataSet("uspMisItemMaxLevel", paramArray, paramValue, ConnectionString);
            return dsMis;
        }
        #region "Payroll Dashboard"
        /// <summary>
        /// Uses the GetDataSet overload without name and value arrays, so the procedure is called
        /// with no parameters.
        /// </summary>
        public DataSet blPayrollEmpList()
        {
            dsMis = GlobalConnection.GetDataSet("uspMisPayrollEmpList", ConnectionString);
           return dsMis;
         }
        /// <summary>
        /// Status is sent exactly as received, with no check on its content.
        /// </summary>
        public DataSet blPayrollEmpListSt(string Status)
        {
            string[] ParamArray = { "Status" };
            object[] ParamValue = { Status };
            dsMis = GlobalConnection.GetDataSet("uspMisPayrollEmpListSt", ParamArray, ParamValue, ConnectionString);
            return dsMis;
        }

        #endregion

        #region "MIS Sales Dashboard"    
        /// <summary>
        /// Another parameterless call, using the same overload as blPayrollEmpList.
        /// </summary>
        public DataSet blPayrollTopSalesPerson()
        {
            dsMis = GlobalConnection.GetDataSet("uspMisPayrollTopSalesPerson", ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Fetches the record for one employee, with EmpID sent as a long without validation.
        /// </summary>
        public DataSet blPayrollLeaveRec(long EmpID)
        {
            string[] ParamArray = { "EmpID" };
            object[] ParamValue = { EmpID};
            dsMis = GlobalConnection.GetDataSet("uspMISPayrollLeaveRec", ParamArray, ParamValue, ConnectionString);
            return dsMis;
        }
        /// <summary>
        /// Salary structure for one employee and period. MonthID and SalYear are longs with no
        /// range check, so a month of 13 reaches the procedure unchanged.
        /// </summary>
        public DataSet blPayrollEmpSalStur(long EmpID, long MonthID, long SalYear)
        {
            string[] ParamArray = { "EmpID", "MonthID", "SalYear" };
            object[] ParamValue = { EmpID,MonthID,SalYear };
            dsMis = GlobalConnection.GetDataSet("uspMISPayrollSalStur", ParamArray, ParamValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Takes the same three inputs as blPayrollEmpSalStur, in the same order, against
        /// uspMISPayrollSalDetail.
        /// </summary>
        public DataSet blPayrollEmpSalDetail(long EmpID, long MonthID, long SalYear)
        {
            string[] ParamArray = { "EmpID", "MonthID", "SalYear" };
            object[] ParamValue = { EmpID, MonthID, SalYear };
            dsMis = GlobalConnection.GetDataSet("uspMISPayrollSalDetail", ParamArray, ParamValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// The first argument is sent under the name HeadID. Whatever a caller passes as EmpID
        /// fills the procedure's HeadID parameter.
        /// </summary>
        public DataSet blPRHeadval(long EmpID, long MonthID, long SalYear)
        {
            string[] ParamArray = { "HeadID", "MonthID", "SalYear" };
            object[] ParamValue = { EmpID, MonthID, SalYear };
            dsMis = GlobalConnection.GetDataSet("uspMisPRSalHeadVal", ParamArray, ParamValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Parameterless account group list.
        /// </summary>
        public DataSet blAccGroupList()
        {
            dsMis = GlobalConnection.GetDataSet("uspMisAccGroupList", ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Parameterless account head list.
        /// </summary>
        public DataSet blAccHeadList()
        {
            dsMis = GlobalConnection.GetDataSet("uspMisAccHeadList", ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Relies on the class-level paramArray field for its names. The two values must keep the
        /// order fromDate, toDate, and the field cannot gain entries unless this array gains
        /// matching ones.
        /// </summary>
        public DataSet blAccVoucherDtl(DateTime fromDate, DateTime toDate)
        {
            object[] paramValue = { fromDate, toDate };
            dsMis = GlobalConnection.GetDataSet("uspMisAccVoucherDtl", paramArray, paramValue, ConnectionString);
            return dsMis;
        }


        /// <summary>
        /// Parameterless vendor detail list.
        /// </summary>
        public DataSet blAccVendorDtl()
        {

            dsMis = GlobalConnection.GetDataSet("uspMisAccVendorDtl", ConnectionString);
            return dsMis;
        }
        #endregion

        #region "Sales Return Dashboard"

        /// <summary>
        /// Best-sold sales returns. NoOfRecords is sent as given, and all three filters are trimmed
        /// for the blank test and mapped to null. The location name here has no @ prefix, unlike
        /// blPurchProductWise.
        /// </summary>
        public DataSet blSalesRtnBestSold(DateTime fromDate, DateTime toDate, int NoOfRecords,
            string strFilterProduct, string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray =
          {
                "fromDate", "toDate", "NoOfRecords", "ProductFilter", "LocationFilter","SeriesFilter"
            };
            object[] paramValue =
            {
                fromDate, toDate,  NoOfRecords,strFilterProduct.Trim().Length==0?null:strFilterProduct,
                strFilterLocation.Trim().Length==0?null:strFilterLocation,strFilterSeries.Trim().Length==0?null:strFilterSeries
             };
            dsMis = GlobalConnection.GetDataSet("uspMisSalesReturnBestSold", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Category-wise sales returns, with the trimmed blank-to-null mapping on product, location
        /// and series.
        /// </summary>
        public DataSet blSalesRtnCategoryWise(DateTime fromDate, DateTime toDate, string strFilterProduct,
            string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue =
            {
                fromDate, toDate, strFilterProduct.Trim().Length==0?null:strFilterProduct,
                strFilterLocation.Trim().Length==0?null:strFilterLocation,
                strFilterSeries.Trim().Length==0?null:strFilterSeries
             };
            dsMis = GlobalConnection.GetDataSet("uspMisSalesReturnCategoryWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }
        /// <summary>
        /// Tax-wise sales returns, following blPurchTaxWise: an exactly empty product or location
        /// becomes null, and the series filter is passed unchanged.
        /// </summary>
        public DataSet blSalesRtnTaxWise(DateTime fromDate, DateTime toDate,
         String ProductFilter, String LocationFilter, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue =
            {
                fromDate,toDate,ProductFilter=="" ?null :ProductFilter,LocationFilter=="" ?null :LocationFilter,
                strFilterSeries
             };
            dsMis = GlobalConnection.GetDataSet("uspMisSalesReturnTaxWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }
        /// <summary>
        /// Brand-wise sales returns, with all three filters mapped from blank to null after
        /// trimming.
        /// </summary>
        public DataSet blSalesRtnBrandWise(DateTime fromDate,
          DateTime toDate, string strFilterProduct, string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue =
            {
                fromDate, toDate, strFilterProduct.Trim().Length==0?null:strFilterProduct,
                                    strFilterLocation.Trim().Length==0?null:strFilterLocation,strFilterSeries.Trim().Length==0?null:strFilterSeries
              };
            dsMis = GlobalConnection.GetDataSet("uspMisSalesReturnBrandWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Date-wise sales returns, with both filters passed unchanged.
        /// </summary>
        public DataSet blSalesRtnDateWise(DateTime fromDate,
          DateTime toDate, string strFilterSeries, string strFilterProduct)
        {
            string[] paramArray = { "fromDate", "toDate", "SeriesFilter", "ProductFilter" };
            object[] paramValue = { fromDate, toDate, strFilterSeries, strFilterProduct };
            dsMis = GlobalConnection.GetDataSet("uspMisSalesReturnDateWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }
        /// <summary>
        /// Market-company-wise sales returns, with the same trimmed mapping as the brand-wise
        /// method.
        /// </summary>
        public DataSet blSalesRtnMktCompWise(DateTime fromDate, DateTime toDate, string strFilterProduct,
            string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue =
            {
                fromDate, toDate, strFilterProduct.Trim().Length==0?null:strFilterProduct,
                strFilterLocation.Trim().Length==0?null:strFilterLocation,strFilterSeries.Trim().Length==0?null:strFilterSeries
              };
            dsMis = GlobalConnection.GetDataSet("uspMisSalesReturnMktCompWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Sales return bill report backed by uspMisUserDateWiseCashReturn, with filters passed
        /// unchanged.
        /// </summary>
        public DataSet blMisSalesRtnBillRpt(DateTime fromDate, DateTime toDate, string strFilterSeries, string strFilterProduct)
        {
            string[] paramArray = { "fromDate", "toDate", "SeriesFilter", "ProductFilter" };
            object[] paramValue = { fromDate, toDate, strFilterSeries, strFilterProduct };
            dsMis = GlobalConnection.GetDataSet("uspMisUserDateWiseCashReturn", paramArray, paramValue, ConnectionString);
            return dsMis;
        }
        #endregion

        #region "Purchase Return Dashboard"
        /// <summary>
        /// Vendor-wise purchase returns. Unlike blPurchVendWise, an empty series filter is not
        /// turned into null here.
        /// </summary>
        public DataSet blPurchRtnVendWise(DateTime fromDate, DateTime toDate, string strFilterSeries, string strFilterProduct)
        {
            string[] paramArray = { "fromDate", "toDate", "SeriesFilter", "ProductFilter" };
            object[] paramValue = { fromDate, toDate, strFilterSeries, strFilterProduct };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchReturnVendWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Category-wise purchase returns, mirroring blPurchCategWise against the return procedure.
        /// </summary>
        public DataSet blPurchRtnCategWise(DateTime fromDate,
            DateTime toDate, string strFilterProduct, string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray =
              {
                    "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter"
              };
            object[] paramValue =
            {
                    fromDate, toDate, strFilterProduct.Trim().Length==0?null:strFilterProduct,
                    strFilterLocation.Trim().Length==0?null:strFilterLocation,
                    strFilterSeries.Trim().Length==0?null:strFilterSeries
              };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchReturnCateWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Date-wise purchase returns, with both filters passed unchanged.
        /// </summary>
        public DataSet blPurchRtnDateWise(DateTime fromDate,
            DateTime toDate, string strFilterSeries, string strFilterProduct)
        {
            string[] paramArray = { "fromDate", "toDate", "SeriesFilter", "ProductFilter" };
            object[] paramValue = { fromDate, toDate, strFilterSeries, strFilterProduct };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchReturnDateWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        public DataSet blPurchRtnProductWise(DateTime fromDate, DateTime toDate, int NoOfRecords, string strFilterProduct,
            string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray =
           {
                    "fromdate", "todate", "NoOfRecords", "ProductFilter", "@LocationFilter", "SeriesFilter"
              };
            object[] paramValue =
            {
                    fromDate, toDate,  NoOfRecords,strFilterProduct.Trim().Length==0?null:strFilterProduct,
                    strFilterLocation.Trim().Length==0?null:strFilterLocation,
                    strFilterSeries.Trim().Length==0?null:strFilterSeries
              };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchReturnProductWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Tax-wise purchase returns: exactly empty product and location become null, and the
        /// series filter is passed as received.
        /// </summary>
        public DataSet blPurchRtnTaxWise(DateTime fromDate, DateTime toDate, String ProductFilter, String LocationFilter,
            string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue =
            {
                    fromDate,toDate,ProductFilter=="" ?null :ProductFilter,LocationFilter=="" ?null :LocationFilter,
                    strFilterSeries
               };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchReturnTaxWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Brand-wise purchase returns, with the trimmed blank-to-null mapping on all three
        /// filters.
        /// </summary>
        public DataSet blPurchRtnBrandWise(DateTime fromDate,
            DateTime toDate, string strFilterProduct, string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue = {
                    fromDate, toDate, strFilterProduct.Trim().Length==0?null:strFilterProduct,
                    strFilterLocation.Trim().Length==0?null:strFilterLocation,
                    strFilterSeries.Trim().Length==0?null:strFilterSeries
                                  };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchReturnBrandWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }

        /// <summary>
        /// Market-company-wise purchase returns, mirroring blPurchMktCompWise.
        /// </summary>
        public DataSet blPurchRtnMktCompWise(DateTime fromDate, DateTime toDate, string strFilterProduct,
            string strFilterLocation, string strFilterSeries)
        {
            string[] paramArray = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "SeriesFilter" };
            object[] paramValue =
            {
                    fromDate, toDate, strFilterProduct.Trim().Length==0?null:strFilterProduct,
                    strFilterLocation.Trim().Length==0?null:strFilterLocation,
                    strFilterSeries.Trim().Length==0?null:strFilterSeries
                                  };
            dsMis = GlobalConnection.GetDataSet("uspMisPurchReturnMktCompWise", paramArray, paramValue, ConnectionString);
            return dsMis;
        }
        #endregion
    }
}
