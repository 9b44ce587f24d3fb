/*
 * Region master records are handled on the blMaster base. SetDefaults binds the list and edit data
 * sets to the base and names the procedures and columns that the inherited load, save, delete and
 * uniqueness routines use. blValidData checks the edited row and only then asks for a duplicate.
 * blGetDataForZone reads a filtered list straight into a new DataSet.
 */
using System;
using System.Data;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
using LMSViewModel;
using RestSharp;
using Newtonsoft.Json;
namespace BL.CommonUI
{
    class blRegion : Main.blMaster
    {
        public dsRegion dsRegionList;
        public dsRegion dsRegion;

        public blRegion()
        {
            SetDefaults();
        }
        public blRegion(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            // The chained assignment makes dsRegionList the same instance as dsMasterList, and
            // dsRegion the same as dsMaster, so inherited methods and this class work on one set
            // of rows.
            dsMasterList = dsRegionList = new dsRegion();
            dsMaster = dsRegion = new dsRegion();

            dsRegion.ExtendedProperties["Tag"] = 103;
            GetDataSP = "uspRegionGetAll";
            GetDataForListSP = "uspRegionGetAll";
            SaveDataSP = "uspRegionAddUpd";
            DeleteDataSP = "uspRegionDelete";
            TranTableName = "tblRegion_Mas";
            UniqueColumn = "Region";
            PKIDColumn = "PKRegionID";
            CheckRefrencesSP = "uspRegionDeleteChk";
            GetUniqueDataSP = "uspRegionUniqueGet";
            SetSPConnectionProperties();
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int Valid = 1;

            // Both field checks run, so every missing value is reported. The duplicate lookup runs
            // only when both pass, and its message names the region text itself.
            if (dsRegion.Region_Mas[0].Region.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.Empty, "Region Name"), "Region Name");
                Valid = 0;
            }
            if (dsRegion.Region_Mas[0].FKZoneID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.Empty, "Zone Name"), "Zone Name");
                Valid = 0;
            }
            if (Valid == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.Unique, "Name"), dsRegion.Region_Mas[0].Region);
                }
            }
            return dsMessages;
        }

        public DataSet blGetDataForZone(string Prefix, Int64 FKZoneID)
        {
            // Reuses the list procedure with a Prefix, the RecordCount taken from
            // objSystemDef.ProductCount, and the zone, and returns a new DataSet instead of
            // filling dsRegionList.
            string[] strParam = { "Prefix", "RecordCount", "FKZoneID" };
            object[] objValue = { Prefix, this.objSystemDef.ProductCount, FKZoneID };

            return SystemClass.GlobalConnection.GetDataSet(GetDataForListSP, strParam, objValue, this.ConnectionString);
        }
    }
}
