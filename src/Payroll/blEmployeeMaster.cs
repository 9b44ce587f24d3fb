/*
 * Manages employee master records on the blMaster base. SetDefaults binds typed employee datasets
 * into the base's list and edit slots, gives new rows the registration serial number from the
 * system definition as ClientID, and names the procedures and the Code uniqueness column.
 * blValidData checks the first employee row for required fields and only then runs the base
 * duplicate check on Code. The blEmployeeGetList overloads call one list procedure with different
 * parameter sets and fill the shared list dataset. The exception is the parameterless overload,
 * which returns its own DataSet from a separate selection procedure.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
namespace BL.Payroll
{
    class blEmployeeMaster: BL.Main.blMaster
    {

        #region Declaration

        public dsEmployeeMas dsEmployeeList; 
        public dsEmployeeMas dsEmployee; 

        #endregion Declaration

        #region Constructor

        public blEmployeeMaster()
        {
            SetDefaults();
        }

        public blEmployeeMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsMasterList=(dsEmployeeList=new dsEmployeeMas());
            dsMaster=(dsEmployee= new dsEmployeeMas());
            dsEmployee.ExtendedProperties["Tag"] = 164;
            // Every Employee_Mas row created after this gets ClientID from RegSrNo unless a value
            // is supplied.
            dsEmployee.Employee_Mas.Columns["ClientID"].DefaultValue = objSystemDef.RegSrNo;
            GetDataSP = "uspEmployeeGetAll";
            GetDataForListSP = "uspEmployeeGetAll";
            SaveDataSP = "uspEmployeeAddUpd";
            DeleteDataSP = "uspEmployeeDelete";
            TranTableName = "tblEmp_Mas";
            UniqueColumn = "Code";
            PKIDColumn = "PKEmpID";
            CheckRefrencesSP = "uspEmpDeleteChk";
            GetUniqueDataSP = "uspEmployeeUniqueGet";//Used while Unique Validation
            SetSPConnectionProperties();

        }
        #endregion

        #region Common-Procedure

   

        #endregion Common-Procedure.

        #region Common-Properties-DataAccessLayer.

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int validate = 1;
            // All checks read row 0, so the edit dataset must hold a row before validation.
            if (dsEmployee.Employee_Mas[0].Employee == string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Employee Name"), "Employee Name");
                validate = 0;
            }
            if (dsEmployee.Employee_Mas[0].Code == string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Employee Code"), "Employee Code");
                validate = 0;
            }
            if (dsEmployee.Employee_Mas[0].Prefix == string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Initials"), "Employee Initials");
                validate = 0;
            }
            // DOJ is tested through its text form, so an empty string there counts as no joining
            // date.
            if (dsEmployee.Employee_Mas[0].DOJ.ToString() == string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Joining Date"), "Employee's Joining Date");
                validate = 0;
            }
            // A wedding date is demanded only when Married holds 'M'.
            if (dsEmployee.Employee_Mas[0].Married == 'M' && dsEmployee.Employee_Mas[0].DOW.ToString() == string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("WeddDtBlank"), "Employee's Wedding Date");
                validate = 0;
            }
            // Reached only when every required field passed; a clash is reported with the entered
            // Code as its key.
            if (validate == 1 && CheckDuplicate().Length != 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Code"), dsEmployee.Employee_Mas[0].Code);
                validate = 0;
            }

            return dsMessages;
        }

        /// <summary>
        /// Results are written into dsEmployeeList, the same object as the base's dsMasterList, so
        /// every fill overload shares it.
        /// </summary>
        public void blEmployeeGetList(bool IsServiced, string Prefix, int RecordCount)
        {
            string[] strParam = { "IsServiced", "Prefix", "RecordCount" };
            object[] objValue = { IsServiced, Prefix, RecordCount };
            SystemClass.GlobalConnection.GetDataSet(dsEmployeeList, "uspEmployeeGetAll", strParam, objValue, ConnectionString);
        }

        public void blEmployeeGetList(Int64 PKID)
        {
            string[] strParam = { "PKID" };
            object[] objValue = { PKID };
            SystemClass.GlobalConnection.GetDataSet(dsEmployeeList, "uspEmployeeGetAll", strParam, objValue, ConnectionString);
        }
        /// <summary>
        /// Unlike the other overloads, this one leaves dsEmployeeList alone and returns its own
        /// DataSet.
        /// </summary>
        public DataSet blEmployeeGetList()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspEmployeeGetAllSelect", ConnectionString);
        }

        public void blEmployeeGetList(bool IsServiced, Int64 FKUserID)
        {
            string[] strParam = { "IsServiced", "FKUserID" };
            object[] objValue = { IsServiced, FKUserID };
            SystemClass.GlobalConnection.GetDataSet(dsEmployeeList, "uspEmployeeGetAll", strParam, objValue, ConnectionString);
        }
       

        #endregion Common-Properties-DataAccessLayer.
    }
}
