/*
 * Declares the business object for HSN/SAC code master records on top of blMaster. Unlike the GST
 * master, SetDefaults also sets a second unique column, FKGSTID, and its own duplicate-check
 * procedure for the base class to use. blValidData checks the first row, and blHSNUnitGetAll
 * returns the procedure's rows for the current user.
 */
using System.Data;
using BrironexDataControls.DataSets; 
using SystemClass;
using GeneralClass;
using BL.Main;
using ErrorClass; 

namespace BL.Inventory
{
    class blHSNMaster : blMaster
    {
        public dsHSN dsHSNList;
        public dsHSN dsHSN;

        public blHSNMaster() { SetDefaults(); }

        public blHSNMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objRetTypes) : base(ConnectionString, objSystemDef, objRetTypes) { SetDefaults(); }

        void SetDefaults()
        {
            dsMasterList = dsHSNList = new dsHSN();
            dsMaster = dsHSN = new dsHSN();
            dsHSN.ExtendedProperties["Tag"] = (int)General.Master.RcmHSNMaster;
            GetDataSP = "uspHSNGetAll";
            GetDataForListSP = "uspHSNGetAllForList";
            SaveDataSP = "uspHSNAddUpd";
            DeleteDataSP = "uspHSNDelete";
            TranTableName = "tblHSN_Mas";
            UniqueColumn = "HSNCODE";
            // UniqueColumn1 and CheckDuplicateSP are handed to blMaster together with
            // UniqueColumn, so the duplicate check that blValidData triggers is configured with
            // both HSNCODE and FKGSTID.
            UniqueColumn1 = "FKGSTID";
            PKIDColumn = "PKHSNID";
            CheckRefrencesSP = "uspHSNDeleteChk";
            GetUniqueDataSP = "uspHSNUniqueGet";
            CheckDuplicateSP = "uspCheckDupHSN";
            SetSPConnectionProperties();
        }
        /// <summary>
        /// This function is used for validating input data
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nSuccess = 1;

            // Only an exactly empty code fails here, because the value is not trimmed.
            if (dsHSN.HSN_Mas[0].HSNCODE == "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Empty, "HSN/SAC"), " HSN/SAC");
                nSuccess = 0;
            }

            if (nSuccess == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Unique, "HSN/SAC"), dsHSN.HSN_Mas[0].HSNCODE);
                }
            }
            return dsMessages;
        }

        public DataSet blHSNUnitGetAll()
        {
            string[] ParameterName = { "FKUserID" };
            // The user id comes from the static General.objSystemDef, not from the objSystemDef
            // instance passed to the constructor.
            object[] ParameterValue = { General.objSystemDef.UserID };
            return GlobalConnection.GetDataSet("uspHSNUnitGetAll", ParameterName, ParameterValue, ConnectionString);
        }
    }
}
