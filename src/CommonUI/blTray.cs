/*
 * Connects a tray master record to the blMaster base by setting its typed datasets, procedure
 * names, table name and key columns. It also validates row 0 of Tray_Mas before saving. Both Name
 * and Status must be non-blank, and only then is the duplicate check on the Name column run.
 */
using System;
using SystemClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using GeneralClass;
using BL.Main;

namespace BL.CommonUI
{
    class blTray : blMaster
    {
        public dsTray dsTrayList;
        public dsTray dsTray;

        public blTray()
        {
            SetDefaults();
        }

        public blTray(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // Each dataset is held in both a local field and the inherited field, so the base sees
            // the same rows these members edit.
            dsMasterList = dsTrayList = new dsTray();
            dsMaster = dsTray = new dsTray();

            dsTray.ExtendedProperties["Tag"] = (int)PackingDeTm.Tray;

            GetDataSP = "uspTrayGetAll";
            GetDataForListSP = "uspTrayGetAll";

            SaveDataSP = "uspTrayAddUpd";
            DeleteDataSP = "uspTrayDelete";

            TranTableName = "tblTray_Mas";
            UniqueColumn = "Name";
            PKIDColumn = "PKTrayID";

            CheckRefrencesSP = "uspTrayDeleteChk";
            GetUniqueDataSP = "uspTrayUniqueGet";
            SetSPConnectionProperties();
        }
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            dsMessages = new dsMessage();
            int nValid = 1;
            if (dsTray.Tray_Mas[0].Name.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Name"), "Name");
                nValid = 0;
            }
            if (dsTray.Tray_Mas[0].Status.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Status"), "Status");
                nValid = 0;
            }
            // CheckDuplicate runs only when both fields are filled, so a row with a blank field
            // gets only the blank-field errors.
            if (nValid == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyExist", "This Combination"), dsTray.Tray_Mas[0].Name + " - " + dsTray.Tray_Mas[0].Name);

                }
            }
            return dsMessages;
        }
    }
}
