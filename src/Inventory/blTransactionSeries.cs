/*
 * Keeps and checks transaction series records through the blMaster base. SetDefaults ties both
 * typed datasets to the base, gives AutoVerify its default from the system settings, and sets the
 * procedure, table and key names. blValidData checks the first Series_Mas row and, once every
 * check passes, marks empty billing-head links for deletion. The duplicate check matches on both
 * Series and TranAlias.
 */
using System;
using BrironexDataControls.DataSets;
using System.Data;
using BL.Main;
using GeneralClass;
using static SystemClass.General;

namespace BL.Inventory
{
    class blTransactionSeries : blMaster
    {

        public dsTransactionSeries dsTranSeriesList;
        public dsTransactionSeries dsTranSeries;

        public blTransactionSeries()
        {
            SetDefaults();
        }
        public blTransactionSeries(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            dsMasterList = dsTranSeriesList = new dsTransactionSeries();
            dsMaster = dsTranSeries = new dsTransactionSeries();

            // New series rows start with AutoVerify set to the system's auto-verify voucher
            // setting.
            dsTranSeries.Series_Mas.AutoVerifyColumn.DefaultValue = this.objSystemDef.AutoVerifyVoucher;
            dsTranSeries.ExtendedProperties["Tag"] = 209;

            GetDataSP = "uspSeriesGetAll";
            GetDataForListSP = "uspSeriesGetAll";
            SaveDataSP = "uspSeriesAddUpd";
            DeleteDataSP = "uspSeriesDelete";
            TranTableName = "tblSeries_Mas";
            UniqueColumn = "Series";
            UniqueColumn1 = "TranAlias";
            PKIDColumn = "PKSeriesID";
            CheckRefrencesSP = "uspSeriesDeleteChk";
            GetUniqueDataSP = "uspSeriesUniqueGet";
            SetSPConnectionProperties();

        }

        public override dsMessage blValidData()
        {
            this.dsMessages = new dsMessage();
            int nRes = 1;
            if (dsTranSeries.Series_Mas[0].Series.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SeriesName"), "Series");
                nRes = 0;
            }

            //Please specify Transaction Name.
            if (dsTranSeries.Series_Mas[0].TransactionName.Trim().Length == 0 || dsTranSeries.Series_Mas[0].TranAlias == "")
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TranName"), "TranName");
                nRes = 0;
            }

            //Name should be unique.
            if (nRes == 1 && CheckDuplicates().Length > 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SeriesTrnCombi"), dsTranSeries.Series_Mas[0].Series + " - " + dsTranSeries.Series_Mas[0].TransactionName);
                nRes = 0;
            }

            if (dsTranSeries.Series_Mas[0].BillingRate.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelBillRate"), "BillingRate");
                nRes = 0;
            }

            if (dsTranSeries.Series_Mas[0].Location.Trim().Length == 0 || dsTranSeries.Series_Mas[0].FKLocationID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelLoc"), "Location");
                nRes = 0;
            }
            
            // Rejects a stock location that is set and equals the series location; 0 means no
            // stock location and is allowed.
            if ((dsTranSeries.Series_Mas[0].FKStockLocID!=0) && (dsTranSeries.Series_Mas[0].FKLocationID==dsTranSeries.Series_Mas[0].FKStockLocID))
            {                
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SameVal", "Series Location", "Stock Location"), "Location");
                nRes = 0;
            }


            // Billing-head link rows with a null or 0 FKBillingHeadID are marked Delete only when
            // every check passed; a failed validation leaves them as they were.
            if (nRes == 1)
            {
                drTranSeriesBillingHead[] drStockArr = dsTranSeries.SeriesBH_Lnk.GetSelectedRows("ISNULL(FKBillingHeadID,0)=0");
                foreach (drTranSeriesBillingHead dr in drStockArr)
                {
                    dr["ModeForm"] = (int)FormMode.Delete;
                }
            }



            return dsMessages;
        }

        public string CheckDuplicates()
        {
            // The order must match the parameter names in CheckDuplicateSeries: table, first
            // column and value, second column and value, then the key column and this record's
            // key.
            string[] ColumnValue = {
            TranTableName, 
            UniqueColumn,dsTranSeries.Series_Mas[0].Series,
            UniqueColumn1, dsTranSeries.Series_Mas[0].TranAlias,
            PKIDColumn,dsTranSeries.Series_Mas[0].PKID.ToString() 
            }; 
            return this.CheckDuplicateSeries(ColumnValue);
        }
        /// <summary>
        /// Returns a fixed message if the procedure gives back any row and an empty string
        /// otherwise, so callers test only the length of the result.
        /// </summary>
        public string CheckDuplicateSeries(string[] ColumnValue)
        {
            string strvalidate = "";
            DataSet dsDuplicate = new DataSet();
            string[] ColName = { "TableName", "ColName", "ColVal", "ColName1", "ColVal1", "MainID", "MainValue" };
            object[] Value = new object[7];
            Object[] objRecords = ColumnValue;
            Value = objRecords;

            dsDuplicate = SystemClass.GlobalConnection.GetDataSet("uspCheckDuplicateSeries", ColName, Value, ConnectionString);

            if (dsDuplicate.Tables[0].Rows.Count != 0)
                strvalidate = "Name should be Unique.";

            return strvalidate;
        }

        public void blGetBillingLoc(long FKSeriesID)
        {
            SystemClass.GlobalConnection.GetDataTable(dsTranSeriesList.SeriesBH_Lnk, "uspSeriesBHGet", "MainID", FKSeriesID, this.ConnectionString);         
        }

        /// <summary>
        /// True when the reference-check procedure returns any non-empty text for the series.
        /// </summary>
        public Boolean blIsTranExist(long PKSeriesID)
        {
            string str = "";
            string[] ColName ={"PKSeriesID"};
            object[] objValue = { PKSeriesID }; 
            string strErrMsg = "";
            str = BrironexConvert.ToString(SystemClass.GlobalConnection.ExecuteSPReturnString("uspSeriesDeleteChk", ColName, objValue, strErrMsg, ConnectionString));
            return (str != "");
        }
    }
}
