/*
 * Validates area allocation records, each for a referrer, using the shared master-record base
 * class. SetDefaults connects the typed list and edit datasets and the procedure, table and column
 * names to the base. blValidData checks only the first edit row and returns every error it finds.
 */
using SystemClass;
using BrironexDataControls.DataSets;
using GeneralClass;

namespace BL.CommonUI
{
    class blAreaAllocationMaster : BL.Main.blMaster
    {
        public dsAreaAllocation dsAreaAllocationList;
        public dsAreaAllocation dsAreaAllocation;

        public blAreaAllocationMaster()
        {
            SetDefaults();
        }
        public blAreaAllocationMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }


        private void SetDefaults()
        {
            dsAreaAllocationList = new dsAreaAllocation();
            dsMasterList = dsAreaAllocationList;

            dsAreaAllocation = new dsAreaAllocation();
            dsMaster = dsAreaAllocation;

            base.dsMaster.ExtendedProperties["Tag"] = 218;

            GetDataSP = "uspAreaAllocationGetAll";
            GetDataForListSP = "uspAreaAllocationGetAll";
            SaveDataSP = "uspAreaAllocationAddUpd";
            DeleteDataSP = "uspAreaAllocationDelete";
            TranTableName = "tblAreaAllocation_Mas";
            UniqueColumn = "FKRegionID";
            UniqueColumn1 = "FKReferID";
            PKIDColumn = "PKAreaAllocationID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspAreaAllocationUniqueGet";

            SetSPConnectionProperties();
        }

        /// <summary>
        /// No flag gates a later step here, so both rules are always evaluated and both messages
        /// can come back together.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            if (dsAreaAllocation.AreaAllocation_Mas[0].FKReferID <= 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "ReferBy Name"), "Refer By");
            }
            // At least one of region, zone, locality, area or FKMktCompanyID must be set. The
            // error appears only when all five IDs are 0; for example, setting just a zone passes.
            if (dsAreaAllocation.AreaAllocation_Mas[0].FKRegionID == 0 && dsAreaAllocation.AreaAllocation_Mas[0].FKZoneID == 0 && dsAreaAllocation.AreaAllocation_Mas[0].FKLocalityID == 0 && dsAreaAllocation.AreaAllocation_Mas[0].FKAreaID == 0 && dsAreaAllocation.AreaAllocation_Mas[0].FKMktCompanyID == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelectOne"),"");
            }

            return dsMessages;
        }
    }
}
