/*
 * Declares the business object for the manufacturer/marketing group master on top of blMaster,
 * plus direct helpers for lookups, import and delete. The field nUID is shared state:
 * blGetSingleMfgMkt sets it, and blMfgMktDeleteChk and blSetMfgMktDelete then use it, so a group
 * must be loaded before it is checked or deleted. Two private DataSets are reused across calls, so
 * their table is added once and refilled, and callers get back the same instance each time.
 */
using System;
using SystemClass;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;
using BL.Main;
using ErrorClass; 

namespace BL.Inventory
{
    class blMktGroup : blMaster
    {
        public long nUID = 0;
        public dsMkgMktMaster dsMkgMktMasterList;
        public dsMkgMktMaster dsMkgMktMaster;
        /// <summary>
        /// This instance is returned by blGetSingleMfgMkt and refilled on each call, so a caller
        /// holding an earlier result sees the new data.
        /// </summary>
        private DataSet dsMfgMkt = new DataSet();
        /// <summary>
        /// This is kept apart from dsMkgMktMasterList, so blGetAllMfgGroup does not touch the list
        /// dataset that blMaster uses.
        /// </summary>
        private DataSet dsMfgMktList1 = new DataSet();

        public blMktGroup() { SetDefaults(); }

        public blMktGroup(string ConnectionString, SystemDef objSystemDef, ReturnTypes objRetTypes) : base(ConnectionString, objSystemDef, objRetTypes) { SetDefaults(); }

        void SetDefaults()
        {
            dsMasterList = dsMkgMktMasterList = new dsMkgMktMaster();
            dsMaster = dsMkgMktMaster = new dsMkgMktMaster();
            dsMkgMktMaster.ExtendedProperties["Tag"] = (int)General.Master.RcmMktGroupMaster;

            GetDataSP = "uspMfgGetAll";
            GetDataForListSP = "uspMfgGetAll";
            SaveDataSP = "uspMfgMktAddUpd";
            DeleteDataSP="uspMfgMktDelete";
            TranTableName = "tblMktGroup_Mas";
            UniqueColumn = "GroupName";
            PKIDColumn = "PKMktGroupID";
            CheckRefrencesSP = "uspMfgMktDeleteChk";
            GetUniqueDataSP = "uspMfgMktGetSingle";
            SetSPConnectionProperties();
        }

        /// <summary>
        /// This function is used for validating input data
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nSuccess = 1;

            // A name that trims to empty fails, and the duplicate and alias checks are then
            // skipped.
            if (dsMkgMktMaster.MktGroup_Mas[0].GroupName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Empty, "Group Name"), "Group Name");
                nSuccess = 0;
            }

            if (nSuccess == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Unique, "Name"), dsMkgMktMaster.MktGroup_Mas[0].GroupName);
                }
            }
            // A duplicate name does not clear nSuccess, so the alias check can also add a message.
            if (nSuccess == 1)
            {
                if (objSystemDef.UniqueAlias == true)
                {
                    CheckDuplicateAlias(dsMessages, ref nSuccess);
                }
            }
            return dsMessages;
        }

        public DataSet blGetAllMfgGroup()
        {
            if (!dsMfgMktList1.Tables.Contains("MktGroup_Mas"))
            {
                dsMfgMktList1.Tables.Add("MktGroup_Mas");
            }
            // The table is refilled on every call with the same procedure that is configured as
            // GetDataSP.
            GlobalConnection.GetDataTable(dsMfgMktList1.Tables["MktGroup_Mas"], "uspMfgGetAll", ConnectionString);
            return dsMfgMktList1;
        }

        public DataSet blGetAllMktGroup()
        {
            DataSet lsMktGroup = new DataSet();
            // The empty DataSet made above is replaced by the one the procedure returns.
            lsMktGroup = GlobalConnection.GetDataSet("uspMktGetAll", ConnectionString);
            return lsMktGroup;
        }

        public long blMktMfgIDGetByAlias(String Alias)
        {
            string[] ParameterName = { "Alias" };
            object[] ParameterValue = { Alias };
            // The procedure's scalar result is converted to a long id.
            return BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspMktMfgIDGetByAlias", ParameterName, ParameterValue, ConnectionString));
        }

        public DataSet blGetSingleMfgMkt(long MfgMktID)
        {
            // The requested id is stored in nUID before the load, and the delete helpers below
            // then act on it.
            nUID = MfgMktID;
            if (!dsMfgMkt.Tables.Contains("MktGroup_Mas"))
            {
                dsMfgMkt.Tables.Add("MktGroup_Mas");
            }
            GlobalConnection.GetDataTable(dsMfgMkt.Tables["MktGroup_Mas"], "uspMfgMktGetSingle", "MainID", nUID, ConnectionString);
            return dsMfgMkt;
        }

        public long blGetIDMfgMkt(string MfgMktName)
        {
            string[] ParameterName = { "GroupName" };
            object[] ParameterValue = { MfgMktName };
            Object result = new object();
            // The new object is passed as the result argument, and the returned value is converted
            // to a long id.
            return BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturnId("uspMfgMktGetID", ParameterName, ParameterValue, result, ConnectionString));
        }

        public bool blSetMfgMktImportRow(DataSet dsMfgMkt)
        {
            // This local nUID hides the field, so an import leaves the id of the loaded group
            // unchanged. A positive returned id means success.
            long nUID = 0;
            nUID = GlobalConnection.SetAddDataXML("uspMfgMktImport", dsMfgMkt, nUID, 'A', "tblMktGroup_Mas", true, (int)General.Master.RcmMktGroupMaster, "", "", ConnectionString);
            return nUID > 0 ? true : false;
        }

        public string blMfgMktDeleteChk()
        {
            // Any exception is caught and returned as an empty string, so a failed check cannot be
            // told apart from a result of "".
            try
            {
                String strEntryIDs = "";
                string[] ParameterName = { "GroupID" };
                object[] ParameterValue = { nUID };
                strEntryIDs = GlobalConnection.ExecuteSPReturnString("uspMfgMktDeleteChk", ParameterName, ParameterValue, "OutParam", ConnectionString);
                return BrironexConvert.ToString(strEntryIDs);
            }
            catch
            {
                return "";
            }
        }

        public bool blSetMfgMktDelete()
        {
            bool bRetValue = false;
            string[] ParameterName = { "GroupId" };
            // The id is whatever blGetSingleMfgMkt last stored, or 0 if it was never called.
            object[] ParameterValue = { nUID };

            bRetValue = GlobalConnection.ExecuteSPReturn("uspMfgMktDelete", ParameterName, ParameterValue, ConnectionString);

            return bRetValue;
        }
    }
}
