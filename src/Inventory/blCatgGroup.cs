/*
 * Sets up a master-data object for category groups on top of the shared blMaster base. SetDefaults
 * runs from both constructors and gives the base its datasets, stored procedure names, table and
 * key columns. blValidData then checks the single edited row before the base saves it.
 * blCatgGroupImport and blGetDataForList go around the base and call GlobalConnection directly
 * with their own procedure and parameters.
 */
using System;
using BrironexDataControls.DataSets;
using System.Data;
using SystemClass;

namespace BL.Inventory
{
    class blCatgGroup : BL.Main.blMaster
    {
        public dsCategoryGroupLevel dsCategoryGroupLevelList;
        public dsCategoryGroupLevel dsCategoryGroupLevel;
        public long nUID = 0;

        public blCatgGroup()
        {
            SetDefaults();
        }

        public blCatgGroup(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        
        private void SetDefaults()
        {
            // One new dataset goes into both the base field and the typed field, so rows filled or
            // edited through either name are the same object.
            dsMasterList = dsCategoryGroupLevelList = new dsCategoryGroupLevel();
            dsMaster = dsCategoryGroupLevel = new dsCategoryGroupLevel();
            dsCategoryGroupLevel.ExtendedProperties["Tag"] = 333;
            
            GetDataSP = "uspCategoryGroupGetAll";
			GetDataForListSP = "uspCategoryGroupGetAll";		
			SaveDataSP = "uspCategoryGroupAddUpd";                   
			DeleteDataSP = "uspCatgGroupDelete";

			TranTableName="tblCatgGroup_Mas";
            UniqueColumn = "CategoryGroup";
            PKIDColumn = "PKCatgGroupID";

			CheckRefrencesSP = "uspCategoryGroupDeleteChk";
            GetUniqueDataSP = "uspGetCategoryGroup";
            
            SetSPConnectionProperties();
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int flag = 1;
            // Only row 0 of CatgGroup_Mas is checked, so that row must exist or the indexer
            // throws. A name such as "  " trims to length 0 and is rejected.
            if (dsCategoryGroupLevel.CatgGroup_Mas[0].CategoryGroup.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Category Group"), " CategoryGroup ");
                flag = 0;
            }

            if (dsCategoryGroupLevel.CatgGroup_Mas[0].GroupLevel <= 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("GrpLevelNt0"), "GroupLevel ");
                flag = 0;
            }
            // The duplicate lookup runs only when both field checks passed. A row with a blank
            // name and GroupLevel 0 gets two errors and no database lookup.
            if (flag == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyExist", "This Category Group"), dsCategoryGroupLevel.CatgGroup_Mas[0].CategoryGroup);
                }
            }
            return dsMessages;
        }

        public bool blCatgGroupImport(DataSet dsCatgGroup)
        {
            long PKID = 0;
            // Mode 'A', table tblCatgGroup_Mas and tag 333 match the values SetDefaults gives this
            // class. An exception from the call propagates instead of reaching the return.
            PKID = GlobalConnection.SetAddDataXML("uspCategoryGroupImport", dsCatgGroup, 0, 'A', "tblCatgGroup_Mas", true, 333,"","", ConnectionString);
            
            return true;
        }

        public void blGetDataForList(string Prefix, int GroupLevel)
        {
            // Names and values pair by position, so RecordCount receives objSystemDef.ProductCount
            // and GroupLevel the caller's level.
            string[] cParName = new string[] { "Prefix", "RecordCount", "GroupLevel" };
            object[] cParValue = new object[] { Prefix, objSystemDef.ProductCount, GroupLevel };
            GlobalConnection.GetDataSet(dsCategoryGroupLevelList, "uspCategoryGroupGetAll", cParName, cParValue, ConnectionString);
        }
    }
}
