/*
 * Declares the business object for generic-name master records on top of blMaster: SetDefaults
 * points the base at the generic procedures, table and columns, and tags the edit dataset with the
 * generic master enum value. blValidData checks the first row before a save. blGetAreaData refills
 * the shared list dataset with filter parameters. blGenericImportRowNew sends a whole DataSet to
 * an import procedure as a new row and reports only whether an id came back.
 */
using System;
using SystemClass;
using BrironexDataControls.DataSets;
using GeneralClass;
using System.Data;
using BL.Main;
using ErrorClass;

namespace BL.Inventory
{
    class blGenericMaster : blMaster
    {
        public dsGeneric dsGeneric;
        public dsGeneric dsGenericList = new dsGeneric();

        public blGenericMaster() { SetDefaults(); }

        public blGenericMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objRetTypes) : base(ConnectionString, objSystemDef, objRetTypes) { SetDefaults(); }

        void SetDefaults()
        {
            // The list dataset is created in the field initializer and shared by reference, so
            // list loads through dsMasterList appear in dsGenericList.
            dsMasterList = dsGenericList;

            dsMaster = dsGeneric = new dsGeneric();
            dsGeneric.ExtendedProperties["Tag"] = (int)General.Master.InvGenericMaster;

            GetDataSP = "uspGenericGetAll";
            GetDataForListSP = "uspGenericGetAll";
            SaveDataSP = "uspGenericMasAddUpd";
            DeleteDataSP = "uspGenericDelete";
            TranTableName = "tblGeneric_Mas";
            UniqueColumn = "GenericName";
            PKIDColumn = "PKGenericID";
            CheckRefrencesSP = "uspGenericDeleteChk";
            GetUniqueDataSP = "uspGenericMasterUniqueGet";
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nSuccess = 1;

            // Trimming before the length test means a name made only of spaces is also rejected as
            // empty.
            if (dsGeneric.Generic_Mas[0].GenericName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Empty, "Generic Name"), "Generic Name");
                nSuccess = 0;
            }
            if (nSuccess == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Unique, "Name"), dsGeneric.Generic_Mas[0].GenericName);
                }
            }
            return dsMessages;
        }

        public void blGetAreaData(string Prefix, int RecordCount, long FKScheduleID)
        {
            string[] ParameterName = { "Prefix", "RecordCount", "FKScheduleID" };
            object[] ParameterValue = { Prefix, RecordCount, FKScheduleID };
            // The results go into dsMasterList, which is dsGenericList, through the same procedure
            // as the ordinary list load, but with a name prefix, a row count and a schedule id
            // added as parameters.
            GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, ParameterName, ParameterValue, ConnectionString);
        }

        public bool blGenericImportRowNew(DataSet dsGeneric)
        {
            long nUID = 0;
            // Only a positive id from the import procedure is reported as a successful import.
            nUID = GlobalConnection.SetAddDataXML("uspGenericAddRowNew", dsGeneric, nUID, 'A', "tblGeneric_Mas", true, (int)General.Master.InvGenericMaster, "", "", ConnectionString);
            return nUID > 0;
        }
    }
}
