/*
 * List, lookup and status-update helpers: each method pairs a fixed array of stored-procedure
 * parameter names with values and returns what GlobalConnection gives back. Callers must pass
 * ValueArr in the same order and length as the names in the method they call. Several methods add
 * the logged-in user's id from objSystemDef as FKUserID. GetMonthYear is the only method that does
 * not touch the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SystemClass;

namespace BL.Main
{
    /// <summary>
    /// Thin wrapper over blBase that keeps no state of its own.
    /// </summary>
    internal class blView : blBase
    {
        public blView(){}

        public blView(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes){ }

        //Get Pending Orders
        public DataSet blPendingOrder()
        {
            // Runs uspPendingOrder and maps its result to a table named tblPurchaseOrd_Trn.
            return GlobalConnection.GetAllMappedData("uspPendingOrder", "tblPurchaseOrd_Trn", ConnectionString);
        }

        //Get Current Stock
        public DataSet blCurrentStock()
        {
            // Runs uspCurrentStock and maps its result to a table named CurrentStock.
            return GlobalConnection.GetAllMappedData("uspCurrentStock", "CurrentStock", ConnectionString);
        }

        //Get Last Purchase
        public DataSet blLastPurchase()
        {
            // Runs uspLastPurchase and maps its result to a table named LastPurchase.
            return GlobalConnection.GetAllMappedData("uspLastPurchase", "LastPurchase", ConnectionString);
        }

        /// <summary>
        /// ValueArr is matched by position to tblName, TranAlias, FromDate, ToDate and
        /// SeriesFilter; blGetListMonthly calls the same procedure but names its fifth value
        /// strFilters.
        /// </summary>
        public DataSet blGetTrnListMonthly(object[] ValueArr)
        {
            string[] strParam = new string[] { "tblName", "TranAlias", "FromDate", "ToDate", "SeriesFilter" };
            return GlobalConnection.GetDataSet("uspMonthWiseListGet", strParam, ValueArr, ConnectionString);
        }
        public DataSet blGetListMonthly(object[] ValueArr)
        {
            string[] strParam = new string[] { "tblName", "TranAlias", "FromDate", "ToDate", "strFilters" };
            return GlobalConnection.GetDataSet("uspMonthWiseListGet", strParam, ValueArr, ConnectionString);
        }

        /// <summary>
        /// Month-wise list keyed by TranName instead of a table name and alias, with four values in
        /// order.
        /// </summary>
        public DataSet blTranMonthWsGetList(object[] ValueArr)
        {
            string[] strParam = new string[] { "TranName", "FromDate", "ToDate", "SeriesFilter" };
            DataSet ds = new DataSet();
            ds = GlobalConnection.GetDataSet("uspTranMonthWsGetList", strParam, ValueArr, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Date-wise list taking seven values in order, with Month and Year before the date range;
        /// bGetListDatewise differs only in sending strFilters in place of SeriesFilter.
        /// </summary>
        public DataSet bGetTrnListDatewise(object[] ValueArr)
        {
            string[] strParam = new string[] { "tblName", "TranAlias", "Month", "Year", "FromDate", "ToDate", "SeriesFilter" };
            return GlobalConnection.GetDataSet("uspDateWiseListGet", strParam, ValueArr, ConnectionString);
        }
        public DataSet bGetListDatewise(object[] ValueArr)
        {
            string[] strParam = new string[] { "tblName", "TranAlias", "Month", "Year", "FromDate", "ToDate", "strFilters" };
            return GlobalConnection.GetDataSet("uspDateWiseListGet", strParam, ValueArr, ConnectionString);
        }
        /// <summary>
        /// Date-wise transaction list that takes TranAlias without a table name.
        /// </summary>
        public DataSet bTranstionDateWiseListGet(object[] ValueArr)
        {
            string[] strParam = new string[] { "TranAlias", "Month", "Year", "FromDate", "ToDate", "SeriesFilter" };
            DataSet ds = new DataSet();
            ds = GlobalConnection.GetDataSet("uspTranstionDateWiseListGet", strParam, ValueArr, ConnectionString);
            return ds;
         }   

        /// <summary>
        /// Customer-wise list; ColumnName is passed third, before the date range, and
        /// bGetListCustwise swaps SeriesFilter for strFilters.
        /// </summary>
        public DataSet bGetTrnListCustwise(object[] ValueArr)
        {
            string[] strParam = new string[] { "tblName", "TranAlias", "ColumnName", "FromDate", "ToDate", "SeriesFilter" };
            return GlobalConnection.GetDataSet("uspCustWiseListGet", strParam, ValueArr, ConnectionString);
        }
        public DataSet bGetListCustwise(object[] ValueArr)
        {
            string[] strParam = new string[] { "tblName", "TranAlias", "ColumnName", "FromDate", "ToDate", "strFilters" };
            return GlobalConnection.GetDataSet("uspCustWiseListGet", strParam, ValueArr, ConnectionString);
        }

        /// <summary>
        /// Customer-wise transaction list from uspTranCustWiseListGet, without tblName.
        /// </summary>
        public DataSet blTranGetTrnListCustwise(object[] ValueArr)
        {
            string[] strParam = new string[] { "TranAlias", "ColumnName", "FromDate", "ToDate", "SeriesFilter" };
            DataSet ds = new DataSet();
            ds = GlobalConnection.GetDataSet("uspTranCustWiseListGet", strParam, ValueArr, ConnectionString);
            return ds;
        }
        
        /// <summary>
        /// Turns a month number into a label with Year appended after a space; for example, 9 and
        /// "Y" give "Sept Y". Months outside 1–12 give an empty string, and the labels mix short
        /// and full forms, such as Jan and March.
        /// </summary>
        public string GetMonthYear(int intMonth, string Year)
        {
            string strMonth = "";
            switch (intMonth)
            {
                case 1:
                    strMonth = "Jan " + Year;
                    break;
                case 2:
                    strMonth = "Feb " + Year;
                    break;
                case 3:
                    strMonth = "March " + Year;
                    break;
                case 4:
                    strMonth = "April " + Year;
                    break;
                case 5:
                    strMonth = "May " + Year;
                    break;
                case 6:
                    strMonth = "June " + Year;
                    break;
                case 7:
                    strMonth = "July " + Year;
                    break;
                case 8:
                    strMonth = "Aug " + Year;
                    break;
                case 9:
                    strMonth = "Sept " + Year;
                    break;
                case 10:
                    strMonth = "Oct " + Year;
                    break;
                case 11:
                    strMonth = "Nov " + Year;
                    break;
                case 12:
                    strMonth = "Dec " + Year;
                    break;
                default:
                    strMonth = "";
                    break;
            }
            return strMonth;
        }

        /// <summary>
        /// Function to get the Rights for Desktop Window List.
        /// </summary>
        /// <returns>Returns rights in dataset.</returns>
        public DataSet blGetRightforDesktopWindow()
        {
            // Rights are looked up for the logged-in user only.
            return GlobalConnection.GetDataSet("uspGetRightsForDesktopWindow", "FKUserID", objSystemDef.UserID, ConnectionString);
        }

        /// <summary>
        /// Function to get the transaction data for Desktop Window List.
        /// </summary>
        /// <param name="ParamArray">ParamaArray contains the parameters to be passed in sp.</param>
        /// <param name="Valuearray">Valuearray contains the value for parameters.</param>
        /// <returns>Returns transaction details in dataset.</returns>
        public DataSet blGetTransactionList(string[] ParamArray, object[] Valuearray)
        {
            // Parameter names and values come from the caller and are passed through unchanged, so
            // the two arrays must line up.
            return GlobalConnection.GetDataSet("uspTransactionGetList", ParamArray, Valuearray, ConnectionString);
        }

        /// <summary>
        /// Function to get the transaction filters.
        /// </summary>
        /// <returns>Returns get the transaction filters details in dataset.</returns>
        public DataSet blGetTransactionFilters()
        {
            // Runs uspGetTransactionFilters with no parameters.
            return GlobalConnection.GetDataSet("uspGetTransactionFilters", ConnectionString);
        }
        /// <summary>
        /// Function to get the transaction filters on basis of DocType.
        /// </summary>
        public DataSet blGetTransactionFilters(string TranAlias, string strFilterLoc, char DocType,string RestrictedSeries)
        {
            // The same procedure, filtered by alias, location filter, document type and restricted
            // series, with the logged-in user added as FKUserID.
            string[] paramarray = new string[] { "TranAlias", "LocationFilter", "DocType", "RestrictedSeries", "FKUserID" };
            object[] objvaluearray = new object[] { TranAlias, strFilterLoc, DocType, RestrictedSeries, objSystemDef.UserID };
            return GlobalConnection.GetDataSet("uspGetTransactionFilters", paramarray, objvaluearray, ConnectionString);
        }
         public bool blUpdateTrnStatus(DataSet dsList, long EmployeeID, string Status,bool IsFromStatus)
         {
             // Sends dsList through SetAddDataXML together with the status values and the current
             // user; returns true when the call returns a value above 0.
             string[] paramarray = new string[] { "Status", "EmployeeID", "FKUserID","IsFromStatus" };
             object[] objvaluearray = new object[] { Status, EmployeeID, objSystemDef.UserID,IsFromStatus };
             return (GlobalConnection.SetAddDataXML("uspUpdateTrnStatus", dsList, 0, paramarray, objvaluearray, ConnectionString) > 0);
         }
        // Update from Review Section
         public void blUpdateTrnStatusFromReview(long EmployeeID, string Status, long FKSeriesID, long PKID, string TrayName, int NoOfCases, DateTime ExpDeliveryDate,string Remark)
         {
             // Updates one transaction's status from the review screen, identified by FKSeriesID
             // and PKID, along with tray, case count, expected delivery date and remark; nothing
             // is returned.
             string[] paramarray = new string[] { "Status", "EmployeeID", "FKSeriesID", "PKID", "TrayName", "NoOfCases", "ExpDeliveryDate", "Remark", "FKUserID" };
             object[] objvaluearray = new object[] { Status, EmployeeID, FKSeriesID, PKID, TrayName, NoOfCases, ExpDeliveryDate, Remark, objSystemDef.UserID };
             GlobalConnection.ExecuteSP("uspUpdTrnStatusFromReview", paramarray, objvaluearray, ConnectionString);
         }
         public void blUpdateTrnStatusFromConvert(long ID,long FKSeriesID)
         {
             // Updates status after conversion for the given ID and series, tagged with the
             // current user.
             string[] paramarray = new string[] {"ID","FKSeriesID", "FKUserID" };
             object[] objvaluearray = new object[] { ID,FKSeriesID, objSystemDef.UserID};
             GlobalConnection.ExecuteSP("uspUpdTrnStatusFromConvert", paramarray, objvaluearray, ConnectionString);
         }
    }
}
