/*
 * Station master records are handled on the blMaster base. SetDefaults shares the two dsStation
 * instances with the base and names the station procedures and columns, and blValidData validates
 * the edited row.
 */
using System;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
namespace BL.CommonUI
{
    class blStation : Main.blMaster
    {
        public dsStation dsStationList;
        public dsStation dsStation;

        public blStation()
        {
            SetDefaults();
        }
        public blStation(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            // Aliasing the base dsMasterList and dsMaster fields means inherited load and save
            // calls fill the same rows that blValidData reads.
            dsMasterList = dsStationList = new dsStation();
            dsMaster = dsStation = new dsStation();

            dsStation.ExtendedProperties["Tag"] = 107;
            GetDataSP = "uspStationGetAll";
            GetDataForListSP = "uspStationGetAll";
            SaveDataSP = "uspStationAddUpd";
            DeleteDataSP = "uspStationDelete";
            TranTableName = "tblStation_Mas";
            UniqueColumn = "Station";
            PKIDColumn = "PKStationID";
            CheckRefrencesSP = "uspStationDeleteChk";
            GetUniqueDataSP = "uspStationUniqueGet";
            SetSPConnectionProperties();
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int Valid = 1;

            if (dsStation.Station_Mas[0].Station.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.Empty, "Station Name"), "Station Name");
                Valid = 0;
            }
            // A district ID of 0 or below counts as missing, and both checks run so both problems
            // are reported at once.
            if (dsStation.Station_Mas[0].FKDistrictID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.Empty, "District Name"), "District Name");
                Valid = 0;
            }

            if (Valid == 1)
            {
                // Reached only when both checks pass. The message shows the pair as Station -
                // District, so a station A in district B reads A - B.
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.AlreadyExist, "This Combination"), dsStation.Station_Mas[0].Station + " - " + dsStation.Station_Mas[0].District);
                }
            }
            return dsMessages;
        }
    }
}
