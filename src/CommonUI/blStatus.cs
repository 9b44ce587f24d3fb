/*
 * Connects a status master record to the blMaster base. SetDefaults creates the typed datasets and
 * fills the inherited settings: procedure names, table name, unique column and key column.
 * blValidData checks the single edited row before it is saved. blGetStatusData fills the list
 * dataset through the same procedure that is used for loading.
 */
using System;
using SystemClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using GeneralClass;
using BL.Main;

namespace BL.CommonUI
{
    class blStatus : blMaster
    {
        public dsStatus dsStatusList;
        public dsStatus dsStatus;

        public blStatus()
        {
            SetDefaults();
        }

        public blStatus(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// Both constructors call this. Each dataset is assigned to a local field and to the
        /// matching inherited field at once, so dsStatus and dsMaster are the same object, and
        /// edits made through either are seen by the other.
        /// </summary>
        private void SetDefaults()
        {
            dsMasterList = dsStatusList = new dsStatus();
            dsMaster = dsStatus = new dsStatus();

            dsStatus.ExtendedProperties["Tag"] = (int)PackingDeTm.Status;

            GetDataSP = "uspStatusGetAll";
            GetDataForListSP = "uspStatusGetAll";

            SaveDataSP = "uspStatusAddUpd";
            DeleteDataSP = "uspStatusDelete";

            TranTableName = "tblStatus_Mas";
            UniqueColumn = "Name";
            PKIDColumn = "PKStatusID";

            CheckRefrencesSP = "uspStatusDeleteChk";
            GetUniqueDataSP = "uspStatusUniqueGet";
            SetSPConnectionProperties();
        }

        /// <summary>
        /// Works on row 0 only, so Status_Mas must already hold a row. The duplicate check is
        /// skipped when the name is blank, so a blank name yields exactly one error.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nValid = 1;

            if (dsStatus.Status_Mas[0].Name.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Name"), "Name");
                nValid = 0;
            }
            if (nValid == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(
                                                       "AlreadyExist", "This Combination"),
                                      dsStatus.Status_Mas[0].Name + " - " + dsStatus.Status_Mas[0].Name);
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// The three parameters go to the procedure that GetDataForListSP names. Results land in
        /// dsStatusList, which is the same object as dsMasterList.
        /// </summary>
        public void blGetStatusData(string Prefix, int RecordCount, bool IsRestricted)
        {
            string[] paramName = { "Prefix", "RecordCount", "IsRestricted" };
            object[] paramValue = { Prefix, RecordCount, IsRestricted };

            GlobalConnection.GetDataSet(dsStatusList, GetDataForListSP, paramName, paramValue, ConnectionString);
        }
    }
}
