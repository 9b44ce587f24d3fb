/*
 * Sets up the department master on the shared blMaster base. SetDefaults runs from both
 * constructors, shares one dataset pair with the base and names the procedures, table and key
 * columns it uses. blValidData checks the edited row before it is saved.
 */
using BrironexDataControls.DataSets;
using SystemClass;

namespace BL.Inventory
{
    class blDeptMaster : BL.Main.blMaster 
    {
        public dsDept dsDeptList ;
        public dsDept dsDept;
        public blDeptMaster()
        {
            SetDefaults();
        }

        public blDeptMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        
        private void SetDefaults()
        {
            // Base and typed fields point to the same dataset, so the base's load and save work on
            // the rows this class validates.
            dsMasterList = dsDeptList = new dsDept();
            dsMaster = dsDept = new dsDept();
            dsDept.ExtendedProperties["Tag"] = 162;
			
			GetDataSP = "uspDeptGetAll";
			GetDataForListSP = "uspDeptGetAll";		
			SaveDataSP = "uspDeptAddUpd";                   
			DeleteDataSP = "uspDeptDelete";

			TranTableName="tblDept_Mas";
			UniqueColumn="Department";
			PKIDColumn="PKDeptID";

			CheckRefrencesSP = "uspDepartmentDeleteChk";
			GetUniqueDataSP="uspDeptUniqueGet";

            SetSPConnectionProperties();
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int flag = 1;
            // Only row 0 of Dept_Mas is checked, so it must exist. A whitespace-only name trims to
            // length 0 and is rejected.
            if (dsDept.Dept_Mas[0].Department.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Department Name"), " Department");
                flag = 0;
            }
            // Duplicate checking runs only for a non-blank name. Any non-empty result from
            // CheckDuplicate adds a Unique error carrying the entered department.
            if (flag == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Name"), dsDept.Dept_Mas[0].Department);
                }
            }
            return dsMessages;
        }
    }
}
