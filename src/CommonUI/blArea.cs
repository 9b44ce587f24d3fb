/*
 * Maintains areas, each tied to a region, through the shared master-record base class. SetDefaults
 * wires the typed list and edit datasets into the base along with the procedure, table and column
 * names. blValidData checks the first edit row, and blGetAreaData refills the list for a lookup
 * filtered by prefix and region.
 */
using System;
using SystemClass;
using BrironexDataControls.DataSets;

namespace BL.CommonUI
{
    class blArea : BL.Main.blMaster
    {
        public dsArea dsAreaList;
        public dsArea dsArea;

        public blArea()
        {
            SetDefaults();
        }
        public blArea(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }


        /// <summary>
        /// Both constructors call this method. SetSPConnectionProperties runs last, after every
        /// procedure and column name has been assigned.
        /// </summary>
        private void SetDefaults()
        {
            dsAreaList = new dsArea();
            dsMasterList = dsAreaList;

            dsArea = new dsArea();
            dsMaster = dsArea;

            base.dsMaster.ExtendedProperties["Tag"] = 106;

            GetDataSP = "uspAreaGetAll";
            GetDataForListSP = "uspAreaGetAll";
            SaveDataSP = "uspAreaAddUpd";
            DeleteDataSP = "uspAreaDelete";
            TranTableName = "tblArea_Mas";
            UniqueColumn = "Area";
            UniqueColumn1 = "FKRegionID";
            PKIDColumn = "PKAreaID";
            CheckRefrencesSP = "uspAreaDeleteChk";
            GetUniqueDataSP = "uspAreaUniqueGet";

            SetSPConnectionProperties();
        }

        /// <summary>
        /// Both the area name and the region must be present before the duplicate lookup runs.
        /// Because of Trim, a name made only of spaces counts as empty. The duplicate message
        /// labels the record as region-area, for example North-Central.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int Flag = 1;

            if (dsArea.Area_Mas[0].Area.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Area Name"), "Area");
                Flag = 0;
            }

            if (dsArea.Area_Mas[0].FKRegionID <= 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Region Name"), "Region");
                Flag = 0;
            }

            if (Flag == 1)
            {
                if (CheckDuplicate().Length > 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyExist", "This Combination"), dsArea.Area_Mas[0].Region + "-" + dsArea.Area_Mas[0].Area);
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// Runs GetDataForListSP (uspAreaGetAll) with the prefix, record count and region, and
        /// fills dsMasterList in place. Nothing is returned, so callers read the results from
        /// dsAreaList.
        /// </summary>
        public void blGetAreaData(string Prefix, int RecordCount, Int64 FKRegionID)
        {
            string[] ParaNames = { "Prefix", "RecordCount", "FKRegionID" };
            object[] ParaValues = { Prefix, RecordCount, FKRegionID };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, ParaNames, ParaValues, ConnectionString);
        }
    }
}
