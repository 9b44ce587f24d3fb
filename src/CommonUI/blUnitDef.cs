/*
 * Connects a unit definition master to the blMaster base and adds two direct lookups. blValidData
 * requires Unit and Unit1 and checks uniqueness on the Unit column. On a valid row it also
 * replaces zero conversion constants with 1 before the row is saved. blUnitDefGet reloads one
 * record into the shared dsUnitDef, and blUnitDefGetID returns the id for a unit name.
 */
using System;
using System.Data;
using SystemClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using GeneralClass;
using BL.Main;

namespace BL.CommonUI
{
    class blUnitDef : blMaster
    {
        public dsUnitDef dsUnitDefList;
        public dsUnitDef dsUnitDef;

        long nUID = 0;


        public blUnitDef()
        {
            SetDefaults();
        }

        public blUnitDef(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsMasterList = dsUnitDefList = new dsUnitDef();
            dsMaster = dsUnitDef = new dsUnitDef();
            dsUnitDef.ExtendedProperties["Tag"] = (int)PackingDeTm.UnitDef;

            GetDataSP = "uspUnitDefGetAll";
            GetDataForListSP = "uspUnitDefGetAll";

            SaveDataSP = "uspUnitDefAddUpd";
            DeleteDataSP = "uspUnitDefDelete";

            TranTableName = "tblUnitDef_Mas";
            UniqueColumn = "Unit";
            PKIDColumn = "PKUnitDefID";

            // Unlike the other masters in this folder, no reference-check procedure is named here;
            // the setting is an empty string.
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspUnitDefGet";
            SetSPConnectionProperties();
        }

        /// <summary>
        /// Both blank checks run before the uniqueness check, so a row missing both fields gets two
        /// errors and no duplicate lookup.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            int nValid = 1;

            if (dsUnitDef.UnitDef_Mas[0].Unit.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Unit"),
                                  "Unit");
                nValid = 0;
            }

            if (dsUnitDef.UnitDef_Mas[0].Unit1.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Unit Definition"),
                                  "Unit Definition");
                nValid = 0;
            }

            if (nValid == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Unit Definition"),
                                    dsUnitDef.UnitDef_Mas[0].Unit1);
                    nValid = 0;
                }
            }
            // Zero constants become 1, so a row with Constant1 0 and Constant2 12 is stored as 1
            // and 12. This edits dsUnitDef in place and happens only when no error was found.
            if (nValid == 1)
            {
                if (dsUnitDef.UnitDef_Mas[0].Constant1 == 0)
                {
                    dsUnitDef.UnitDef_Mas[0].Constant1 = 1;
                }
                if (dsUnitDef.UnitDef_Mas[0].Constant2 == 0)
                {
                    dsUnitDef.UnitDef_Mas[0].Constant2 = 1;
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// Creates the UnitDef_Mas table if the dataset lacks it, then fills it through
        /// uspUnitDefGet with MainID set to the given id. The returned object is dsUnitDef itself,
        /// which is also held as dsMaster, so the caller gets the same instance the base works on.
        /// </summary>
        public DataSet blUnitDefGet(long UnitDefID)
        {
            nUID = UnitDefID;
            if (!dsUnitDef.Tables.Contains("UnitDef_Mas")) dsUnitDef.Tables.Add("UnitDef_Mas");
            GlobalConnection.GetDataTable(dsUnitDef.Tables["UnitDef_Mas"], "uspUnitDefGet", "MainID", UnitDefID,
                                         ConnectionString);
            return dsUnitDef;
        }

        public long blUnitDefGetID(string Unit)
        {
            string[] paramName = { "Unit" };
            object[] paramValue = { Unit };
            // The scalar result goes through BrironexConvert.ToInt64 before it is returned.
            return BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspUnitDefGetID", paramName, paramValue, ConnectionString));
        }

    }
}
