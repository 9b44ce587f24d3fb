/*
 * Sets up the designation master on the shared blMaster base. Both constructors run SetDefaults,
 * which shares one dataset pair with the base and names the procedures, table and key columns.
 * blValidData checks the edited row before saving.
 */
using BrironexDataControls.DataSets;
using SystemClass;

namespace BL.Inventory
{
    class blDesignation : BL.Main.blMaster 
    {
        public dsDesignation  dsDesignationList;
        public dsDesignation dsDesignation;

        public blDesignation()
        {
            SetDefaults();
        }

        public blDesignation(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        
        private void SetDefaults()
        {
            // Base and typed fields refer to one dataset, so the base's load and save act on the
            // rows validated here. Tag 167 is set on the edit dataset only.
            dsMasterList = dsDesignationList = new dsDesignation();
            dsMaster = dsDesignation = new dsDesignation();
            dsDesignation.ExtendedProperties["Tag"] = 167;
			
			GetDataSP = "uspDesignationGetAll";
			GetDataForListSP = "uspDesignationGetAll";		
			SaveDataSP = "uspDesignationAddUpd";                   
			DeleteDataSP = "uspDesignationDelete";

			TranTableName="tblDesg_Mas";
			UniqueColumn="Designation";
			PKIDColumn="PKDesgID";

			CheckRefrencesSP = "uspDesignationDeleteChk";
			GetUniqueDataSP = "uspDesignationUniqueGet";
                        
            SetSPConnectionProperties();
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int flag = 1;
            // Only row 0 of Designation_Mas is read, so that row must exist. A name of spaces
            // trims to length 0 and is reported as empty.
            if (dsDesignation.Designation_Mas[0].Designation.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Designation"), "Designation");
                flag = 0;
            }
            // The duplicate lookup is skipped when the name is blank. Any non-empty result from
            // CheckDuplicate adds a Unique error naming the entered designation.
            if (flag == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Name"), dsDesignation.Designation_Mas[0].Designation);
                }
            }
            return dsMessages;
        }

    }
}
