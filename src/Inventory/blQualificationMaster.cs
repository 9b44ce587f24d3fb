/*
 * Sets up the generic master-record logic of blMaster for qualification records. SetDefaults gives
 * the base class its datasets, stored-procedure names, table name, and unique and key columns,
 * then calls SetSPConnectionProperties. blValidData checks the single master row for an empty name
 * and then for a duplicate.
 */
using System;
using BrironexDataControls.DataSets;
using BL.Main;
using GeneralClass;
using SystemClass;

namespace BL.Inventory
{
	internal class blQualificationMaster : blMaster
    {
        public dsQualification dsQualificationList;
        public dsQualification dsQualification;

        public blQualificationMaster() { SetDefaults(); }
        public blQualificationMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // The base fields and the typed fields point to the same dataset instances, so
            // base-class operations act on the data this class exposes.
            dsMasterList = dsQualificationList = new dsQualification();
            dsMaster = dsQualification = new dsQualification();
            dsQualification.ExtendedProperties["Tag"] = 163;

            GetDataSP = "uspQualificationGetAll";
            GetDataForListSP = "uspQualificationGetAll";
            SaveDataSP = "uspQualificationAddUpd";
            DeleteDataSP = "uspQualificationDelete";
            TranTableName = "tblQualification_Mas";
            UniqueColumn = "Qualification";
            PKIDColumn = "PKQualificationID";

            CheckRefrencesSP = "uspQualificationDeleteChk";
            GetUniqueDataSP = "uspQualificationUniqueGet";

            // Called only after every procedure, table and column name above has been assigned.
            SetSPConnectionProperties();
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            int FlagValid = 1;

            // Reads row 0, so Qualification_Mas must already have a row. Trim makes an all-space
            // name count as empty.
            if (this.dsQualification.Qualification_Mas[0].Qualification.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Qualification Name"), "Qualification");
                FlagValid = 0;
            }

            // The duplicate lookup runs only when the name is non-empty, so at most one of the two
            // errors is raised.
            if (FlagValid == 1 && CheckDuplicate().Length > 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Name"), dsQualification.Qualification_Mas[0].Qualification);
            }
            return dsMessages;
        }
    }
}
