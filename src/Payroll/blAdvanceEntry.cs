/*
 * Handles a single employee-advance record through the blMaster base. SetDefaults points the
 * base's list and edit datasets at typed advance datasets, then names the stored procedures and
 * key columns the base uses to load, save, delete and check uniqueness. blValidData inspects the
 * first detail row for an employee, a date and an amount. Only when all three are present does it
 * ask blCheckDuplicate whether the same employee already has an advance on the same day.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
namespace BL.Payroll
{
    class blAdvanceEntry:BL.Main.blMaster
    {
        #region Declaration

        public dsAdvEntry dsAdvEntryList; 
        public dsAdvEntry dsAdvEntry; 

        #endregion Declarations

        #region Constructor
        public blAdvanceEntry()
        {
            SetDefaults();
        }

        public blAdvanceEntry(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // The chained assignments make the base field and this class's field refer to the same
            // dataset object, so rows the base loads are the rows blValidData reads.
            dsMasterList=(dsAdvEntryList=new dsAdvEntry());
            dsMaster=(dsAdvEntry = new dsAdvEntry());
            dsAdvEntry.ExtendedProperties["Tag"] = 1006;

           
            GetDataSP = "uspPRAdvDtlGetAll";
            GetDataForListSP = "uspPRAdvDtlGetAll";
            SaveDataSP = "uspPRAdvDtlAddUpd";
            DeleteDataSP = "uspPRAdvDtlDelete";
            TranTableName = "tblPRAdv_Dtl";
            UniqueColumn = "FKEmpID";
            UniqueColumn1 = "AdvDt";
            PKIDColumn = "PKAdvID";
            CheckRefrencesSP = "uspAdvEntryDeleteChk";
            GetUniqueDataSP = "uspPRAdvDtlGetByID";//Used while Unique Validation
            // Runs last, after every procedure and column name above is set.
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
         
            // Every check reads row 0, so a detail row must exist before validation.
            if (dsAdvEntry.AdvEntry_Dtl[0].FKEmpID == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Employee Name"), "AdvanceEntry");
                validate = 0;
            }
            if (dsAdvEntry.AdvEntry_Dtl[0].AdvDt == DBNull.Value)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Advance Date"), "AdvanceEntry");
                validate = 0;
            }
            if (dsAdvEntry.AdvEntry_Dtl[0].AdvAmount == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Advance Amount"), "AdvanceEntry");
                validate = 0;
            }
            // The duplicate query is skipped while any required field is missing; a clash is
            // reported under the employee and the date joined with a hyphen.
            if (validate == 1 &&  blCheckDuplicate().Length!=0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("EmpAdvDateUniqCom"), dsAdvEntry.AdvEntry_Dtl[0].Employee + "-" + dsAdvEntry.AdvEntry_Dtl[0].AdvDt);
            }
            return dsMessages;
        }

        public string blCheckDuplicate()
        {
           string Message = "";
            DataSet dsCheckUniqueness = new DataSet();

            object[] strValue;
            // Because SetDefaults sets UniqueColumn1 to AdvDt, the second branch is taken. Its
            // seven values line up with the seven names below: table, employee column, employee
            // value, date column, the date with its time cut off, key column and the current PKID.
            if (UniqueColumn1 == string.Empty)
                strValue = new object[] { TranTableName, ((UniqueColInTable == "") ? UniqueColumn : UniqueColInTable), BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][UniqueColumn]), PKIDColumn, BrironexConvert.ToDateTime(dsMaster.Tables[0].Rows[0]["PKID"]) };
            else
                strValue = new object[] { TranTableName, ((UniqueColInTable == "") ? UniqueColumn : UniqueColInTable), BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][UniqueColumn]), UniqueColumn1, BrironexConvert.ToDateTime(dsMaster.Tables[0].Rows[0][UniqueColumn1]).Date, PKIDColumn, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["PKID"]) };

            string[] strParam = { "TableName", "ColumnName", "ColumnValue", "ColumnName1", "ColumnValue1", "MainID", "MainValue" };
           object[] objValue = new object[strParam.Length];
            // Single quotes in the compared value are doubled, so O'Neil becomes O''Neil.
            strValue[2] = BrironexConvert.ToString(strValue[2]).Replace("'", "''");
            objValue = strValue;

            dsCheckUniqueness = SystemClass.GlobalConnection.GetDataSet("uspCheckDuplicateAdvanceEntry",strParam, objValue, ConnectionString);

            // Any returned row means another record clashes. An empty result gives back an empty
            // string, which blValidData reads as no duplicate.
            if (dsCheckUniqueness.Tables[0].Rows.Count != 0)
                Message = "Employee and Date Should be Unique."; 

            return Message;
        }
        #endregion Common-Properties-DataAccessLayer.
    }
}
