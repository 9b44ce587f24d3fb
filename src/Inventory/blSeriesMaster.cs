/*
 * Loads, saves, deletes and checks numbering series through stored procedures. blGetUniqueSeries
 * loads the master table and its billing-head link table into the shared dsSeries and sets nUID.
 * blSeriesAdUpNew later saves that same dataset, and blDeleteSeries deletes the series with id
 * nUID, so a series must be loaded before either call. Most other methods are thin wrappers that
 * return procedure results. blGetMissingEntryNo also merges the rows for each series into one
 * comma-separated entry list.
 */
using System;
using System.Linq;
using GeneralClass;
using SystemClass;
using System.Data;

namespace BL.Inventory
{
    internal class blSeriesMaster : blBase
    {
        /// <summary>
        /// Holds the current series id. 0 means a save adds a new series. A load or a save sets it
        /// to the series id.
        /// </summary>
        public long nUID = 0;
        /// <summary>
        /// Built up lazily and reused across calls. Its tables are created on the first load and
        /// refilled on later loads.
        /// </summary>
        DataSet dsSeries = new DataSet();
        DataSet dsSeriesList = new DataSet();

        public blSeriesMaster() { }
        public blSeriesMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public DataSet blGetUniqueSeries(long SeriesID)
        {
            nUID = SeriesID;
            bool NewCol = false;
            // NewCol is true only when the table is first created. This keeps FromDate and ToDate
            // from being added a second time, which would throw DuplicateNameException.
            if (!dsSeries.Tables.Contains("Series_Mas"))
            {
                NewCol = true;
                dsSeries.Tables.Add("Series_Mas");
            }

            GlobalConnection.GetDataTable(dsSeries.Tables["Series_Mas"], "uspSeriesUniqueGet", "MainID", SeriesID, ConnectionString);

            if (NewCol)
            {
                dsSeries.Tables["Series_Mas"].Columns.Add("FromDate", typeof(DateTime));
                dsSeries.Tables["Series_Mas"].Columns.Add("ToDate", typeof(DateTime));
            }

            // Fills the link table in the same dsSeries. The return value is not needed because
            // the field is shared.
            blGetSeriesBH(SeriesID);
            return dsSeries;
        }
        private DataSet blGetSeriesBH(Int64 SeriesID)
        {
            if (!dsSeries.Tables.Contains("SeriesBH_Lnk"))
            {
                dsSeries.Tables.Add("SeriesBH_Lnk");
            }

            GlobalConnection.GetDataTable(dsSeries.Tables["SeriesBH_Lnk"], "uspSeriesBHGet", "MainID", SeriesID, ConnectionString);

            // The procedure result must include these three columns, or the column indexer returns
            // null. Rows added later start with 0 in each.
            dsSeries.Tables["SeriesBH_Lnk"].Columns["ModeForm"].DefaultValue = 0;
            dsSeries.Tables["SeriesBH_Lnk"].Columns["prevModeForm"].DefaultValue = 0;
            dsSeries.Tables["SeriesBH_Lnk"].Columns["pFKBillingHeadID"].DefaultValue = 0;
            return dsSeries;
        }

        public DataSet blGetAllSeries()
        {
            // This local variable hides the field, so the loaded series held in the field are not
            // changed.
            DataSet dsSeries = new DataSet();
            dsSeries = GlobalConnection.GetAllMappedData("uspSeriesGetAll", "tblSeries_Mas", ConnectionString);
            return dsSeries;
        }
        public DataSet blGetAllSeriesNew()
        {
            dsSeriesList = GlobalConnection.GetDataSet("uspSeriesGetAll", ConnectionString);
            return dsSeriesList;
        }
        public long blSeriesAdUpNew()
        {
            // For example, after blGetUniqueSeries(12) the save edits series 12. On a new instance
            // the save adds a series, and nUID takes the id the procedure returns.
            char mode = nUID > 0 ? 'E' : 'A';
            nUID = GlobalConnection.SetAddDataXML("uspSeriesAddUpd", dsSeries, mode, nUID, "tblSeries_Mas", ConnectionString);
            return nUID;
        }
        public bool blSeriesNew(string[] paramArray, object[] valueArray)
        {
            bool Result = false;
            Result = GlobalConnection.ExecuteSPReturn("uspSeriesNew", paramArray, valueArray, ConnectionString);
            return Result;
        }

        public DataSet blChkDuplSeries(string[] paramArray, object[] valueArray)
        {
            return GlobalConnection.GetDataSet("uspCheckDuplSeries", paramArray, valueArray, ConnectionString);
        }

        public bool blDeleteSeries()
        {
            bool Result = false;

            // Deletes the series in nUID, not one passed in, so load the series first.
            string[] paramArray = new string[] { "PKSeriesID" };            
            object[] valueArray = new object[] { nUID };

            Result = GlobalConnection.ExecuteSPReturn("uspSeriesDelete", paramArray, valueArray, ConnectionString);
            return Result;
        }
        public string blISSeriesDeleteable(Int64 SeriesID)
        {
            string[] buParams = new string[] { "PKSeriesID" };
            object[] buValues = new object[] { SeriesID };

            String buData = "";

            return BrironexConvert.ToString(GlobalConnection.ExecuteSPReturnString("uspSeriesDeleteChk", buParams, buValues, buData, ConnectionString));

        }
        public string blCheckDuplicateSeries(string[] ColumnValue) // For Checking Duplicate
        {
            String DupMess = "";
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "TableName", "ColName", "ColVal", "ColName1", "ColVal1", "MainID", "MainValue" };
            
            // The new array is replaced straight away by the caller's array. ColumnValue must
            // therefore hold the seven values in the same order as the names above.
            object[] valueArray = new object[7];
            object[] ColValue = ColumnValue;
            valueArray = ColValue;

            ds = GlobalConnection.GetDataSet("uspCheckDuplicateSeries", paramArray, valueArray, ConnectionString);
            // Any returned row means the name is taken. The procedure must return at least one
            // table.
            if (ds.Tables[0].Rows.Count != 0) DupMess = "Name should be Unique.";
            return DupMess;
        }
        public string blCheckDuplicateSalesSeries(string Series, string TranAlias, Int64 PKSeriesID) // For Checking Duplicate
        {
            String DupMess = "";
            DataSet ds = new DataSet();

            string[] paramArray = new string[] { "Series", "TranAlias", "PKSeriesID" };
            object[] valueArray = new object[] { Series, TranAlias, PKSeriesID };

            ds = GlobalConnection.GetDataSet("uspCheckDuplicateSalesSeries", paramArray, valueArray, ConnectionString);
            if (ds.Tables[0].Rows.Count != 0) DupMess = "Name should be Unique.";
            return DupMess;
        }
        public DataSet blGetTranBySeries(Int64 SeriesID)
        {
            return GlobalConnection.GetDataSet("uspSeriesTranGet", "MainID", SeriesID, ConnectionString);
        }

        public DataSet blGetSeriesForMissingNo()
        {
            DataSet dsSeries = new DataSet();
            dsSeries = GlobalConnection.GetDataSet("uspGetSeriesForMissingNo", ConnectionString);
            return dsSeries;
        }
        public DataSet blGetMissingEntryNo(DataSet dsSeries)
        {
            DataSet dsMissingSeries = new DataSet();
            string[] paramArray = new string[] { "AddData" };
            // The whole input dataset is sent to the procedure as a single XML string.
            object[] valueArray = new object[] { dsSeries.GetXml() };
            DataSet dsRes = new DataSet();
            dsRes = GlobalConnection.GetDataSet("uspGetMissingEntryNo", paramArray, valueArray, ConnectionString);
            // Clone copies only the schema, so the result starts empty with the same columns.
            dsMissingSeries = dsRes.Clone();
            dsMissingSeries.AcceptChanges();
            // Rows for one series must be next to each other. A series whose rows are split into
            // separate runs is output once for each run.
            for (int i = 0; i < dsRes.Tables[0].Rows.Count;i++ )
            {
                string EntryNo = "";
                DataRow dr = dsRes.Tables[0].Rows[i];
                // For example, if rows 0 to 2 belong to series 5 with entry numbers 3, 7 and 9,
                // the joined text is ",3,7,9".
                DataRow[] drMiss = dsRes.Tables[0].Select("PKSeriesID = " + dr["PKSeriesID"]);
                foreach (DataRow dr1 in drMiss)
                    EntryNo = EntryNo + "," + BrironexConvert.ToString(dr1["EntryNo"]);

                // Drops the leading comma, so ",3,7,9" becomes "3,7,9". An empty join stays empty.
                if (EntryNo.Trim().Length > 0)
                    EntryNo = EntryNo.Substring(1, EntryNo.Length - 1);

                dr["EntryNo"] = EntryNo;
                dsMissingSeries.Tables[0].Rows.Add(dr.ItemArray);
                // Moves past the rest of the group. With three rows starting at i=0, i becomes 2
                // and the loop step takes it to 3.
                i = i + drMiss.Length - 1;
            }
            return dsMissingSeries;
        }

        public DataSet blSeriesLnkGetAll(long FKSeriesID, System.DateTime FromDate, System.DateTime ToDate) 
        {
            string[] paramArray = new string[] { "FKSeriesID","FromDate","ToDate" };
            object[] valueArray = new object[] { FKSeriesID, FromDate, ToDate };
            DataSet ds = new DataSet();
            return GlobalConnection.GetDataSet("uspSeriesLnkGetAll", paramArray, valueArray, ConnectionString);
        }
        public DataSet blSaveSeriesLnk(string[] ParamArray,object[] ValueArray)
        {
           // The caller's arrays are passed straight through and must match in order and length.
           return GlobalConnection.GetDataSet("uspSeriesLnkAddUpd", ParamArray, ValueArray, ConnectionString);
        }
    }
}
