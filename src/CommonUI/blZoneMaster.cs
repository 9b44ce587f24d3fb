/*
 * Zone master business object that sets the procedure, table and column names for the inherited
 * master load, save and delete logic, and validates a zone before it is saved.
 */
using BrironexDataControls;
using BrironexDataControls.DataSets;
using System;
using SystemClass;

namespace BL.CommonUI
{
    class blZoneMaster : BL.Main.blMaster
    {

        /// <summary>
        /// Set up in SetDefaults as the same objects as dsMasterList and dsMaster, so edits through
        /// either name meet.
        /// </summary>
        public dsZone dsZone, dsZoneList;

        public blZoneMaster()
        {
            SetDefaults();
        }

        public blZoneMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        void SetDefaults()
        {
            dsMasterList = dsZoneList = new dsZone();
            dsMaster = dsZone = new dsZone();
            GetDataSP = "uspZoneGetAll";
            GetDataForListSP = "uspZoneGetAll";
            SaveDataSP = "uspZoneAddUpd";
            DeleteDataSP = "uspZoneDelete";
            TranTableName = "tblZone_Mas";
            UniqueColumn = "Zone";
            PKIDColumn = "PKZoneID";
            CheckRefrencesSP = "uspZoneDeleteChk";
            GetUniqueDataSP = "uspZoneUniqueGet";
        }

        /// <summary>
        /// An empty zone name is an error. The duplicate-name database check runs only when the
        /// name is present, and either error is added to dsMessages.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int flag = 1;

            if (dsZone.Zone_Mas[0].Zone.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Zone Name"), "Zone Name");
                flag = 0;
            }

            if (flag == 1 && CheckDuplicate().Length != 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Name"), dsZone.Zone_Mas[0].Zone);
            }

            return dsMessages;
        }
    }
}
