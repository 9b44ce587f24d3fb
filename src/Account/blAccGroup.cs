/*
 * Sets up the account group master record and runs its checks. SetDefaults gives the inherited
 * properties their stored procedure names, table and key column names. blValidData checks the
 * first AccGrp_Mas row of the edit data set for a blank name, then a duplicate name and a
 * duplicate alias. Other methods fetch groups by master ID or by name, import a data set of
 * groups, and fill the list data set with export rows.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using GeneralClass;
using BrironexDataControls.DataSets;



namespace BL.Account
{
    class blAccGroup : BL.Main.blMaster
    {
        /// <summary>
        /// Refers to the same instance as dsMaster, because SetDefaults assigns both in one chained
        /// statement.
        /// </summary>
        public dsAccountGrp dsAccountGrp;
        /// <summary>
        /// Refers to the same instance as dsMasterList, so rows loaded by blGetData or
        /// blGetDataToExport can be read through this field.
        /// </summary>
        public dsAccountGrp dsAccountGrpList;
        private bool MasterChk = false;

        public blAccGroup()
        {
            // Both constructors call SetDefaults, so the object holds its procedure and column
            // settings whichever constructor is used.
            SetDefaults();
        }
        public blAccGroup(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }		

        private void SetDefaults()
        {
            // The chained assignment creates one data set and stores it in both fields, so a
            // change made through either name shows through the other.
            dsMasterList = dsAccountGrpList = new dsAccountGrp();
            dsMaster = dsAccountGrp = new dsAccountGrp();
            ((System.Data.DataSet)dsAccountGrp).ExtendedProperties["Tag"] = 142;

            this.GetDataSP = "uspAccGroupGetAll";
            this.GetDataForListSP = "uspAccGroupGetAll";
            this.SaveDataSP = "uspAccGrpAddUpd";
            this.DeleteDataSP = "uspAccGrpDelete";
                        
            this.TranTableName = "tblAccGrp_Mas";
            this.UniqueColumn = "AccountGroup";
            this.PKIDColumn = "PKAccGrpID";
			this.CheckRefrencesSP = "uspLedgerGroupDeleteChk";
            this.GetUniqueDataSP = "uspAccGroupUniqueGet";
            this.AliasColName = "No";

            // Called after every setting above is assigned, so any use it makes of them sees the
            // final values.
            SetSPConnectionProperties();
        }

        public override void blGetData()
        {
            // Passing null for both parameter arrays runs the list procedure with no parameters.
            GlobalConnection.GetDataSet(this.dsMasterList, GetDataSP, null, null, ConnectionString);
        }
        
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int IsChk = 1;

            // Requires at least one AccGrp_Mas row. Trim makes a name of only spaces count as
            // blank, which reports the error and skips both duplicate checks.
            if (dsAccountGrp.AccGrp_Mas[0].AccountGroup.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("AccGrpName"), "Account Group");
                IsChk = 0;
            }
            if (IsChk == 1)
            {
                // A non-empty result marks a duplicate. This branch leaves IsChk at 1, so the
                // alias check below still runs and both messages can come back together.
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Account Group Name"), dsAccountGrp.AccGrp_Mas[0].AccountGroup);
                }
            }
            if (IsChk == 1)
            {
                if (CheckDuplicateNo().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Account Group Alias"), dsAccountGrp.AccGrp_Mas[0].No);
                    IsChk = 0;
                }
            }
            
            return dsMessages;
        }

        private string CheckDuplicateNo()
        {
            BL.Main.blGeneral objGen = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // Passes the table, the alias column, the alias value, the key column and this row's
            // key as text, in that order.
            string[] ValueArray = { "tblAccGrp_Mas", "No", dsAccountGrp.AccGrp_Mas[0].No, "PKAccGrpID", BrironexConvert.ToString(dsAccountGrp.AccGrp_Mas[0].PKID) };
            string MDup = objGen.blCheckDuplicate(ValueArray, "");
            return MDup;
        }

        /// <summary>
        /// to get account grp from group id
        /// </summary>
        /// <param name="GrpID">Grp ID</param>
        /// <returns>Dataset</returns>
        public DataSet blAccGrpByGrpID(long GrpID)
        {
            DataSet objAccGrpDS = new DataSet();
            string[] strParam = { "MainID" };
            object[] objParam = { GrpID };
            objAccGrpDS = SystemClass.GlobalConnection.GetDataSet("uspGetAccGroupbyGrpMaster", strParam, objParam, ConnectionString);
            // Renames the first result table to AccGrp_Mas, the name the typed data set uses. If
            // the procedure returns no table, Tables[0] throws.
            objAccGrpDS.Tables[0].TableName = "AccGrp_Mas";
            return objAccGrpDS;
        }

        /// <summary>
        /// to get acc grp from grp name
        /// </summary>
        /// <param name="GroupName">Grp Name</param>
        /// <returns>dataset</returns>
        public DataSet blAccGrpByGrpName(string GroupName)
        {
            DataSet objAccGrpDS = new DataSet();
            string[] strParam = { "GroupName" };
            object[] objParam = { GroupName };
            objAccGrpDS = SystemClass.GlobalConnection.GetDataSet("uspGetAccGroupbyGrpName", strParam, objParam, ConnectionString);
            // Same renaming as in blAccGrpByGrpID, so results from both lookups can be read the
            // same way.
            objAccGrpDS.Tables[0].TableName = "AccGrp_Mas";
            return objAccGrpDS;
        }

        /// <summary>
        /// to import account group records
        /// </summary>
        /// <param name="dsAccGrp">Dataset</param>
        /// <returns>bool</returns>
        public bool blAccGrpImportRowNew(DataSet dsAccGrp)
        {
            long retValue = 0;
            // Returns true only when the import returns an ID above 0.
            retValue = GlobalConnection.SetAddDataXML("uspAccGrpImportRowNew", dsAccGrp, 0, 'A', "tblAccGrp_Mas", true, 142, "", "", ConnectionString);
            return retValue > 0;
        }

        /// <summary>
        /// Get Records of AccGroup to export.
        /// </summary>
        public void blGetDataToExport()
        {
            string[] strParam = { "ToExport" };
            object[] objParam = { true };
            // Uses the same procedure as the list load but passes ToExport set to true, and writes
            // into dsMasterList.
            GlobalConnection.GetDataSet(this.dsMasterList, GetDataSP, strParam, objParam, ConnectionString);
        }
	}
}
