/*
 * Declares the business object for the GST master records: a blMaster subclass that supplies that
 * base with its stored procedure names, table name, key columns and datasets, and checks a record
 * before it is saved. The base reads its settings from fields that SetDefaults fills in the
 * constructor, so every instance is configured before use. It also has two helpers that pass an
 * as-on date to stock procedures.
 */
using System;
using SystemClass;
using GeneralClass;
using BrironexDataControls.DataSets;
using BL.Main; 
using ErrorClass;  

namespace BL.Inventory
{
    class blGSTMaster : blMaster
    {
        public dsGST dsGSTList;
        public dsGST dsGST;

        public blGSTMaster() { SetDefaults(); }

        public blGSTMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objRetTypes) : base(ConnectionString, objSystemDef, objRetTypes) { SetDefaults(); }

        void SetDefaults()
        {
            // dsMasterList and dsGSTList hold the same dataset instance, so data that blMaster
            // loads into dsMasterList can be read through dsGSTList, and the same holds for
            // dsMaster and dsGST.
            dsMasterList = dsGSTList = new dsGST();
            dsMaster = dsGST = new dsGST();
            GetDataSP = "uspGSTGetAll";
            GetDataForListSP = "uspGSTGetAll";
            SaveDataSP = "uspGSTAddUpd";
            DeleteDataSP = "uspGSTDelete";
            TranTableName = "tblGST_Mas";
            UniqueColumn = "GSTCODE";
            PKIDColumn = "PKGSTID";
            GetUniqueDataSP = "uspGSTUniqueGet";
            SetSPConnectionProperties();
        }
        /// <summary>
        /// This function is used for validating input data
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nSuccess = 1;

            // The first row of GST_Mas must exist. Only an exactly empty code is rejected here,
            // because this check does not trim the value.
            if (dsGST.GST_Mas[0].GSTCODE == "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Empty, "GST CODE"), " GST CODE");
                nSuccess = 0;
            }
            
            // The duplicate lookup runs only when the code is present. Any non-empty result from
            // CheckDuplicate is reported as a uniqueness error against the entered code.
            if (nSuccess == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Unique, "GST CODE"), dsGST.GST_Mas[0].GSTCODE);
                }
            }
            return dsMessages;
        }

        public void blGenerateStock(Object AsOnDate)
        {
            string[] ParameterName = {"AsOnDate"};
            object[] ParameterValue = { AsOnDate };
            // The dataset that comes back is discarded, so the call is made only for what the
            // procedure does with the date.
            GlobalConnection.GetDataSet("uspCalcStockAsOn", ParameterName,ParameterValue,ConnectionString);
        }
        public String blCheckStock(DateTime AsOnDate)
        {
            string strEntryIDs = "";

            string[] ParameterName = { "AsOnDate" };
            object[] ParameterValue = { AsOnDate };
            // The empty strEntryIDs is the value passed in, and the procedure's string result
            // replaces it.
            strEntryIDs = GlobalConnection.ExecuteSPReturnString("uspLockStkDateIsExist", ParameterName, ParameterValue, strEntryIDs, ConnectionString);
            return strEntryIDs;
        }
    }
}
