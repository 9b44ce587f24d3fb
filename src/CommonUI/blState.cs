/*
 * State master records are handled on the blMaster base. SetDefaults shares the two dsState
 * instances with the base and names the procedures it calls, and blValidData checks the edited row
 * before asking for duplicates.
 */
using System;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
namespace BL.CommonUI
{
    class blState : Main.blMaster
    {
        public dsState dsStateList;
        public dsState dsState;

        public blState()
        {
            SetDefaults();
        }
        public blState(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            // dsStateList and dsState alias dsMasterList and dsMaster, so changes made through
            // either name reach the same data set.
            dsMasterList = dsStateList = new dsState();
            dsMaster = dsState = new dsState();

            dsState.ExtendedProperties["Tag"] = 104;
            GetDataSP = "uspStateGetAll";
            GetDataForListSP = "uspStateGetAll";
            SaveDataSP = "uspStateAddUpd";
            DeleteDataSP = "uspStateDelete";
            TranTableName = "tblState_Mas";
            UniqueColumn = "State";
            PKIDColumn = "PKStateID";
            CheckRefrencesSP = "uspStateDeleteChk";
            GetUniqueDataSP = "uspStateUniqueGet";
            SetSPConnectionProperties();
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int Valid = 1;

            // Both checks run, so a blank name and a missing country are reported together.
            if (dsState.State_Mas[0].State.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.Empty, "State Name"), "State Name");
                Valid = 0;
            }
            // A country ID of 0 or below counts as missing. The duplicate check runs only if both
            // name and country are present, and it reports the state text as the offending value.
            if (dsState.State_Mas[0].FKCountryID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.Empty, "Country Name"), "Country Name");
                Valid = 0;
            }
            if (Valid == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.Unique, "State Name"), dsState.State_Mas[0].State);
                }
            }
            return dsMessages;
        }
    }
}
