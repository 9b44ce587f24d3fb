/*
 * Binds the generic master-record logic to cost centers. It supplies data sets, stored procedure
 * names, and table and key column names, and it adds cost-center validation and a location lookup.
 * SetDefaults runs from both constructors and ends with SetSPConnectionProperties once every name
 * is set. blValidData checks the first CostCenter row and returns the collected messages instead
 * of throwing.
 */
using System;
using BrironexDataControls.DataSets;
using BL.Main;
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Account
{
    internal class blCostCenterMaster : blMaster
    {
        public dsCostCenter dsCostCenterList,dsCostCenter;
		public long nUID=0;
        
        public blCostCenterMaster():base()
        {
            SetDefaults();
        }
     public   blCostCenterMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        void SetDefaults()
        {
            // Each assignment makes the inherited field and the typed field point to one object,
            // so base-class loads and saves fill the same data set that this class validates.
            dsMasterList = dsCostCenterList = new dsCostCenter();
            dsMaster = dsCostCenter = new dsCostCenter();

            dsCostCenter.ExtendedProperties["Tag"] = 147;
            GetDataSP = "uspCostCenterGetAll";
            GetDataForListSP = "uspCostCenterGetAll";
            SaveDataSP = "uspCostCenterAddUpd";
            DeleteDataSP = "uspCostCenterDelete";
            TranTableName = "tblCostCenter_Mas";
            UniqueColumn = "CostCenter";
            PKIDColumn = "PKCostCenterID";
            CheckRefrencesSP = "uspCostCenterDeleteChk";
            GetUniqueDataSP = "uspGetCostCenter";
            SetSPConnectionProperties();
        }

        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int valid = 1;
            if (dsCostCenter.CostCenter[0].CostCenter.Trim() == string.Empty)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Cost Center"), " CostCenter ");
                valid = 0;
            }
            // For an existing record (PKID above 0), a row whose FKCostCenterID equals its own
            // PKID gets an error; new rows with PKID 0 skip this check.
            if (dsCostCenter.CostCenter[0].PKID > 0 && dsCostCenter.CostCenter[0].PKID == dsCostCenter.CostCenter[0].FKCostCenterID)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SameCostCenter"), " CostCenter ");
                valid = 0;
            }
            // The duplicate lookup runs only when both earlier checks passed.
            if ((valid == 1) && (CheckDuplicate().Length != 0))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Name"), dsCostCenter.CostCenter[0].CostCenter);
            }
            return dsMessages;
        }
        public DataSet blGetCostCenterLoc(long FKLocationID, long FKCostCenterID, bool IsAllCost = false)
        {
            string[] ParaName = { "FKLocationID", "FKCostcenterID", "IsAllCost" };
            object[] ParaValue ={ FKLocationID, FKCostCenterID, IsAllCost };
            return SystemClass.GlobalConnection.GetDataSet("uspGetCostCenterLoc", ParaName, ParaValue, ConnectionString);
        }
    }
}
