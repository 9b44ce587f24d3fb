/*
 * Supplies the log report screens: it fetches, purges and describes transaction, master, print,
 * barcode-print and user activity logs, each through a named stored procedure. Most query and
 * delete methods build two parallel arrays, one of parameter names and one of values in the same
 * order. They hand these, with the procedure name and the inherited ConnectionString, to
 * SystemClass.GlobalConnection; blViewData instead goes through the inherited blGetReportData.
 * Calls on the transaction and master logs also pass DBName, read from
 * SystemClass.General.gblstrLogDBName. SetParamList and SetColumnList override the base, call it
 * first, then add the filters and grid columns for the tab named by ReportFlag.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Reports
{
    /// <summary>
    /// Both constructors set GetDataSP to uspTranLogGet, so the instance carries the
    /// transaction-log procedure name whichever constructor built it.
    /// </summary>
    class blLogRpt : blReports
    {
        /// <summary>
        /// Holds the MasterID last passed to blGetMasterLog, and stays empty until that method
        /// runs.
        /// </summary>
        private string MasterID = "";
        public blLogRpt()
        {
            GetDataSP = "uspTranLogGet";
        }
        /// <summary>
        /// Forwards the connection string, system definition and return types to the base
        /// constructor before GetDataSP is set; the direct GlobalConnection calls below read the
        /// inherited ConnectionString.
        /// </summary>
        public blLogRpt(string ConnectionString, SystemClass.SystemDef objSystemDef, ReturnTypes objReturnTypes)
          : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspTranLogGet";
        }
        /// <summary>
        /// Fetches the main transaction log grid through the inherited blGetReportData rather than
        /// naming a procedure here. The eleven names pair by index with the eleven values, e.g.
        /// FkProdID is index 7 in both arrays, and DBName is last; add any new parameter at the
        /// same index in each array.
        /// </summary>
        public DataSet blViewData(DateTime DateFrom, DateTime DateUpTo, long pUserID, long nUserID, string FilterSeries, string FilterProduct, string MasterID, DateTime ModiFromDate, DateTime ModiToDate, long FkProdID, long FKID, long FKSeriesID)
        {
            DataSet DS = new DataSet();
            string[] ParamList = { "DateFrom", "DateUpTo", "pUserID", "nUserID", "FilterSeries", "ModiFromDate", "ModiToDate", "FkProdID", "FKID", "FKSeriesID", "DBName" };
            object[] ParamValue = { DateFrom, DateUpTo, pUserID, nUserID, FilterSeries, ModiFromDate, ModiToDate, FkProdID, FKID, FKSeriesID, SystemClass.General.gblstrLogDBName };
            DS = blGetReportData(ParamList, ParamValue);
            return DS;
        }
        /// <summary>
        /// Reads the print log for a date range and one user from uspPrintTranLogGet; unlike the
        /// transaction and master log calls, no DBName is sent.
        /// </summary>
        public DataSet blGetPrintTranLog(DateTime DateFrom, DateTime DateUpTo, long UserID)
        {
            DataSet DS = new DataSet();
            string[] ParamList = { "DateFrom", "DateUpTo", "UserID" };
            object[] ParamValue = { DateFrom, DateUpTo, UserID };
            DS = SystemClass.GlobalConnection.GetDataSet("uspPrintTranLogGet", ParamList, ParamValue, ConnectionString);
            return DS;
        }
        /// <summary>
        /// Reads the barcode print log; FilterProduct goes through as a string, matching the
        /// string-typed Product filter that SetParamList adds for rtabPrintBarCodeLog.
        /// </summary>
        public DataSet blGetPrintBarcodeLog(DateTime DateFrom, DateTime DateUpTo, long UserID, string FilterProduct)
        {
            DataSet DS = new DataSet();
            string[] ParamList = { "DateFrom", "DateUpTo", "UserID", "FilterProduct" };
            object[] ParamValue = { DateFrom, DateUpTo, UserID, FilterProduct };
            DS = SystemClass.GlobalConnection.GetDataSet("uspPrintBarcodeLogGet", ParamList, ParamValue, ConnectionString);
            return DS;
        }
        /// <summary>
        /// Reads master log detail from uspMasterLogDtl for a date range, two user ids and a
        /// master, with the log database name appended as DBName.
        /// </summary>
        public DataSet blGetMasterLog(DateTime DateFrom, DateTime DateUpTo, long pUserID, long nUserID, string MasterID)
        {
            DataSet DS = new DataSet();
            // The parameter shadows the field, so "this." is needed; without it the argument would
            // be assigned to itself and the field would stay unchanged.
            this.MasterID = MasterID;
            string[] ParamList = { "DateFrom", "DateUpTo", "pUserID", "nUserID", "MasterID","DBName" };
            object[] ParamValue = { DateFrom, DateUpTo, pUserID, nUserID, MasterID, SystemClass.General.gblstrLogDBName };
            DS = SystemClass.GlobalConnection.GetDataSet("uspMasterLogDtl", ParamList, ParamValue, ConnectionString);
            return DS;
        }
        /// <summary>
        /// Reads the user activity log, narrowed by FKID and FKSeriesID besides the date range and
        /// user; no DBName is passed.
        /// </summary>
        public DataSet blGetUserActivityLog(DateTime DateFrom, DateTime DateUpTo, long UserID, long FKID, long FKSeriesID)
        {
            DataSet DS = new DataSet();
            string[] ParamList = { "DateFrom", "DateUpTo", "UserID", "FKID", "FKSeriesID" };
            object[] ParamValue = { DateFrom, DateUpTo, UserID, FKID, FKSeriesID };
            DS = SystemClass.GlobalConnection.GetDataSet("uspUserActivityLogGet", ParamList, ParamValue, ConnectionString);
            return DS;
        }
        /// <summary>
        /// Purges transaction log rows between FromDate and ToDate in the log database and returns
        /// the bool reported by ExecuteSPReturn unchanged.
        /// </summary>
        public bool blDeleteTranLog(DateTime FromDate, DateTime ToDate)
        {
            string[] ParamList = { "FromDate", "ToDate", "DBName" };
            object[] ParamValue = { FromDate, ToDate, SystemClass.General.gblstrLogDBName };
            return (SystemClass.GlobalConnection.ExecuteSPReturn("uspTranLogDelete", ParamList, ParamValue, ConnectionString));
        }
        /// <summary>
        /// Purges the print log for the date range; this procedure gets no DBName.
        /// </summary>
        public bool blDeletePrintTranLog(DateTime FromDate, DateTime ToDate)
        {
            string[] ParamList = { "FromDate", "ToDate" };
            object[] ParamValue = { FromDate, ToDate };
            return (SystemClass.GlobalConnection.ExecuteSPReturn("uspPrintTranLogDelete", ParamList, ParamValue, ConnectionString));
        }
        /// <summary>
        /// Purges the barcode print log for the date range, again without DBName.
        /// </summary>
        public bool blDeletePrintBarcodeLog(DateTime FromDate, DateTime ToDate)
        {
            string[] ParamList = { "FromDate", "ToDate" };
            object[] ParamValue = { FromDate, ToDate };
            return (SystemClass.GlobalConnection.ExecuteSPReturn("uspPrintBarcodeLogDelete", ParamList, ParamValue, ConnectionString));
        }
        /// <summary>
        /// Purges the master log for the date range; like the transaction log purge, it passes the
        /// log database name.
        /// </summary>
        public bool blDeleteMasterLog(DateTime FromDate, DateTime ToDate)
        {
            string[] ParamList = { "FromDate", "ToDate", "DBName" };
            object[] ParamValue = { FromDate, ToDate, SystemClass.General.gblstrLogDBName };
            return (SystemClass.GlobalConnection.ExecuteSPReturn("uspMasterLogDelete", ParamList, ParamValue, ConnectionString));
        }
        /// <summary>
        /// Purges user activity rows for the date range, further limited by FKID and FKSeriesID as
        /// in blGetUserActivityLog.
        /// </summary>
        public bool blDeleteUserActivityLog(DateTime FromDate, DateTime ToDate, long FKID, long FKSeriesID)
        {
            string[] ParamList = { "FromDate", "ToDate", "FKID", "FKSeriesID" };
            object[] ParamValue = { FromDate, ToDate, FKID, FKSeriesID };
            return (SystemClass.GlobalConnection.ExecuteSPReturn("uspUserActivityLogDelete", ParamList, ParamValue, ConnectionString));
        }
        /// <summary>
        /// Adds the report filters for one tab after the base list; the tab flag is passed through
        /// to every AddParam call.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // DateRange is added for every flag, including flags with no branch below such as
            // rtabMasterLog127, which get only this filter beyond the base.
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);
            // An empty flag gets the same six filters as rtabHome.
            if (ReportFlag == "rtabHome" || ReportFlag == "")
            {
                // LastUser and User both use the cboUser control but are separate parameters with
                // different names and captions.
                AddParam("LastUser", "cboUser", typeof(long), ReportFlag, "rgb1", 2, 3, "Last User", 100, 100, true, null, 1);
                AddParam("User", "cboUser", typeof(long), ReportFlag, "rgb1", 3, 2, "User", 100, 100, true, null, 0);
                AddParam("Product", "cboProduct", typeof(long), ReportFlag, "rgb1", 4, 5, "Product", 100, 200, true, null, 3);
                // Series is a string filter from a button, matching the string FilterSeries
                // argument of blViewData.
                AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 5, 4, "Series", 100, 100, true, null, 2);
                // The two modify-date pickers share the rgbModiDate group and bound the
                // last-modified date from both sides.
                AddParam("ModiFromDate", "DateTimePicker", typeof(DateTime), ReportFlag, "rgbModiDate", 6, 6, "Last Modify Date >=", 100, 75, true, null, 0);
                AddParam("ModiToDate", "DateTimePicker", typeof(DateTime), ReportFlag, "rgbModiDate", 7, 7, "Last Modify Date <=", 100, 75, true, null, 0);
            }
            if (ReportFlag == "rtabPrintLog")
            {
                AddParam("User", "cboUser", typeof(long), ReportFlag, "rgb1", 2, 2, "User", 100, 100, true, null, 1);
            }
            if (ReportFlag == "rtabPrintBarCodeLog")
            {
                AddParam("User", "cboUser", typeof(long), ReportFlag, "rgb1", 2, 2, "User", 100, 100, true, null, 1);
                // Here Product is a string from btnProductFilter, whereas the home tab uses
                // cboProduct typed long.
                AddParam("Product", "btnProductFilter", typeof(string), ReportFlag, "rgb2", 3, 5, "Product", 100, 100, true, null, 2);
            }
            if (ReportFlag == "rtabMasterLog")
            {
                // The master log tab adds a Master selector ahead of the two user filters.
                AddParam("Master", "cboTrialMastersName", typeof(string), ReportFlag, "rgb1", 4, 6, "Master", 100, 100, true, null, 1);
                AddParam("LastUser", "cboUser", typeof(long), ReportFlag, "rgb1", 2, 3, "Last User", 100, 100, true, null, 0);
                AddParam("User", "cboUser", typeof(long), ReportFlag, "rgb1", 3, 2, "User", 100, 100, true, null, 0);
            }
            // rtabResetSaleRate, rtabResequenceEntryNo and rtabImportProductMaster each get the
            // same single User filter as rtabPrintLog.
            if (ReportFlag == "rtabResetSaleRate") {
                AddParam("User", "cboUser", typeof(long), ReportFlag, "rgb1", 2, 2, "User", 100, 100, true, null, 1);
            }
            if (ReportFlag == "rtabResequenceEntryNo") {
                AddParam("User", "cboUser", typeof(long), ReportFlag, "rgb1", 2, 2, "User", 100, 100, true, null, 1);
            }
            if (ReportFlag == "rtabImportProductMaster") {
                AddParam("User", "cboUser", typeof(long), ReportFlag, "rgb1", 2, 2, "User", 100, 100, true, null, 1);
            }
            // ParamCount is set to 10 after every branch, whatever the flag, while the number of
            // filters added here varies by tab, e.g. seven for rtabHome and two for rtabPrintLog.
            ParamCount = 10;
        }
        /// <summary>
        /// Returns the stored content of one transaction log entry as a string. The scalar is
        /// converted through BrironexConvert rather than cast directly.
        /// </summary>
        public string blGetTranLogXML(long PKTranLogID)
        {
            string[] ParamList = { "PKTranLogID", "DBName" };
            object[] ParamValue = { PKTranLogID, SystemClass.General.gblstrLogDBName };
            return GeneralClass.BrironexConvert.ToString(SystemClass.GlobalConnection.GetScallerValue("uspGetTranLogXML", ParamList, ParamValue, ConnectionString));
        }
        /// <summary>
        /// Same lookup as blGetTranLogXML for one master log entry, keyed by PKMasterLogID through
        /// uspGetMasterLogXML.
        /// </summary>
        public string blGetMasterLogXML(long PKMasterLogID)
        {
            string[] ParamList = { "PKMasterLogID", "DBName" };
            object[] ParamValue = { PKMasterLogID, SystemClass.General.gblstrLogDBName };
            return GeneralClass.BrironexConvert.ToString(SystemClass.GlobalConnection.GetScallerValue("uspGetMasterLogXML", ParamList, ParamValue, ConnectionString));
        }
        /// <summary>
        /// Defines the grid columns for one tab after the base columns; flags with no branch, e.g.
        /// rtabImportProductMaster or an empty string, get only the base columns.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            // iCol++ is post-increment, so each column takes its position in call order starting
            // at 0; moving a line changes the positions of every later column.
            int iCol = 0;
            base.SetColumnList(ReportFlag);
            if (ReportFlag == "rtabHome")
            {
                // On the home tab LogID, ID and FKSeriesID take positions 0 to 2, so Transaction
                // lands at 3 and JsonFlag at 16 of 17 columns.
                AddIDColumn("LogID", "LogID", 15, false, false, iCol++, true);
                AddIDColumn("ID", "ID", 15, false, false, iCol++, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 15, false, false, iCol++, true);
                AddStringColumn("Transaction", "Transaction", 25, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Series", "Series", 10, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("EntryNo", "Entry No", 10, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("EntryDate", "Entry Date", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("EntryTime", "Entry Time", 10, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Status", "Status", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("LastUserName", "Last User Name", 30, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("LastDATE_MODIFIED", "Last Date Modified", 20, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("LastTime", "Last Time", 10, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("UserName", "User Name", 30, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("DATE_MODIFIED", "Date Modified", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Time", "Time", 10, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("DocumentType", "DocumentType", 10, false, false, iCol++, System.DBNull.Value, true);
                AddBoolColumn("JsonFlag", "JsonFlag", 10, false, false, iCol++, System.DBNull.Value, true);
            }
            else if (ReportFlag == "rtabPrintLog")
            {
                AddStringColumn("Transaction", "Transaction", 25, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Series", "Series", 10, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("EntryNo", "Entry No", 10, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("EntryDate", "Entry Date", 15, true, true, iCol++, System.DBNull.Value, false);
                // Counts use the general AddColumn with an explicit int type, since there is no
                // typed helper for them here.
                AddColumn("NoOfCopies", "No. of Copies", 10, true, true, System.DBNull.Value, typeof(int), iCol++, false, false, System.DBNull.Value, false);
                AddColumn("NoOfTime", "No. of Time", 10, true, true, System.DBNull.Value, typeof(int), iCol++, false, false, System.DBNull.Value, false);
                AddStringColumn("UserName", "User Name", 30, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("DATE_MODIFIED", "Date Modified", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Time", "Time", 10, true, true, iCol++, System.DBNull.Value, false);
            }
            else if (ReportFlag == "rtabPrintBarCodeLog")
            {
                // The barcode log has six columns: Product at 0, LotNo as long, NoofBarcode as
                // decimal, then user and modification time.
                AddStringColumn("Product", "Product", 25, true, true, iCol++, System.DBNull.Value, false);
                AddColumn("LotNo", "Lot No", 10, true, true, System.DBNull.Value, typeof(long), iCol++, false, false, System.DBNull.Value, false);
                AddColumn("NoofBarcode", "No of Barcode", 20, true, true, System.DBNull.Value, typeof(decimal), iCol++, false, false, System.DBNull.Value, false);
                AddStringColumn("UserName", "User Name", 30, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("DATE_MODIFIED", "Date Modified", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Time", "Time", 10, true, true, iCol++, System.DBNull.Value, false);
            }
            else if (ReportFlag == "rtabMasterLog")
            {
                // DisplayColumn is shown under the caption Master; the ID columns come last here,
                // at positions 10 to 12, with JsonFlag at 13.
                AddStringColumn("DisplayColumn", "Master", 25, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("EntryDate", "Entry Date", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("EntryTime", "Entry Time", 10, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Status", "Status", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("LastUserName", "Last User Name", 30, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("LastDATE_MODIFIED", "Last Date Modified", 20, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("LastTime", "Last Time", 10, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("UserName", "User Name", 30, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("DATE_MODIFIED", "Date Modified", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Time", "Time", 10, true, true, iCol++, System.DBNull.Value, false);
                AddIDColumn("LogID", "LogID", 15, false, false, iCol++, true);
                AddIDColumn("FKID", "FKID", 15, false, false, iCol++, true);
                AddIDColumn("FKFormID", "FKFormID", 15, false, false, iCol++, true);
                AddBoolColumn("JsonFlag", "JsonFlag", 10, false, false, iCol++, System.DBNull.Value, true);
            }
            else if (ReportFlag == "rtabMasterLog127")
            {
                // Same as rtabMasterLog except that Alias is inserted at position 1 and JsonFlag
                // is absent, so every later column shifts by one, e.g. LogID moves from 10 to 11.
                AddStringColumn("DisplayColumn", "Master", 25, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Alias", 12, false, false, iCol++, System.DBNull.Value, false);
                AddDateColumn("EntryDate", "Entry Date", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("EntryTime", "Entry Time", 10, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Status", "Status", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("LastUserName", "Last User Name", 30, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("LastDATE_MODIFIED", "Last Date Modified", 20, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("LastTime", "Last Time", 10, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("UserName", "User Name", 30, true, true, iCol++, System.DBNull.Value, false);
                AddDateColumn("DATE_MODIFIED", "Date Modified", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Time", "Time", 10, true, true, iCol++, System.DBNull.Value, false);
                AddIDColumn("LogID", "LogID", 15, false, false, iCol++, true);
                AddIDColumn("FKID", "FKID", 15, false, false, iCol++, true);
                AddIDColumn("FKFormID", "FKFormID", 15, false, false, iCol++, true);
            } 
            else if (ReportFlag == "rtabResetSaleRate") {
                // The reset sale rate tab lists activity date, time, activity, type, remark and
                // user, positions 0 to 5.
                AddDateColumn("ActivityDate", "Activity Date", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("ActivityTime", "Activity Time", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Activity", "Activity", 25, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Type", "Type", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Remark", "Remark", 25, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("UserName", "User Name", 30, true, true, iCol++, System.DBNull.Value, false);
            }
            else if (ReportFlag == "rtabResequenceEntryNo")
            {
                // The resequence tab has four columns, with a wider Remark (45) instead of
                // separate Activity and Type columns.
                AddDateColumn("ActivityDate", "Activity Date", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("ActivityTime", "Activity Time", 15, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("Remark", "Remark", 45, true, true, iCol++, System.DBNull.Value, false);
                AddStringColumn("UserName", "User Name", 30, true, true, iCol++, System.DBNull.Value, false);
            }
        }
    }
}
