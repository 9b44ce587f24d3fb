/*
 * Wraps one AWACS detail record held in the typed dataset dsAWACSDtl. blGetData fills it through a
 * stored procedure. blValidData checks the first row's required fields and returns any errors in a
 * message dataset. blSaveData stamps the user on that row and sends it to an add-or-edit
 * procedure. Callers fill or load row 0 before validating or saving it.
 */
using System;
using BrironexDataControls.DataSets;
using SystemClass;


namespace BL.Utilities
{
    class blAWACSDtl : blBase
    {
        /// <summary>
        /// Replaced with a new instance on every blValidData call, so messages never carry over
        /// between validations.
        /// </summary>
        private dsMessage dsMsg;
        /// <summary>
        /// Both blSaveData and blValidData read row 0 directly, so the table must hold at least one
        /// row before either is called.
        /// </summary>
        public dsAWACSDtl dsAWACSDtl = new dsAWACSDtl();

        public blAWACSDtl()
        { }

        public blAWACSDtl(string ConnectionString, SystemDef objSystemDef,
            ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        public void blGetData()
        {
            // Runs "uspAWACSDtlGet" with no parameters and loads the result into the shared
            // dsAWACSDtl.
            GlobalConnection.GetDataSet(dsAWACSDtl, "uspAWACSDtlGet", null, null, ConnectionString);
        }

        public long blSaveData()
        {
            // Records the current system user on the row before it is written.
            dsAWACSDtl.AWACS_Dtl[0].FKUserID = objSystemDef.UserID;
            // A positive PKID marks an existing record, giving 'E'. Otherwise 'A'. For example,
            // PKID 0 gives 'A' and PKID 17 gives 'E'.
            char Action = (dsAWACSDtl.AWACS_Dtl[0].PKID > 0) ? 'E' : 'A';
            return GlobalConnection.SetAddDataXML("uspAWACSDtlAddUpD", dsAWACSDtl, Action, dsAWACSDtl.AWACS_Dtl[0].PKID, "tblAWACS_Dtl", ConnectionString);
        }

        public dsMessage blValidData()
        {
            dsMsg = new dsMessage();
            // Trim makes a value of only spaces fail the same way as an empty one.
            if (dsAWACSDtl.AWACS_Dtl[0].AWACSCode.Trim().Length == 0)
            {
                blSetErrorMessage(dsMsg, "Empty Code", "Code");
            }

            if (dsAWACSDtl.AWACS_Dtl[0].AWACSUserName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMsg, "Empty User Name", "User Name");
            }

            if (dsAWACSDtl.AWACS_Dtl[0].AWACSPwd.Trim().Length == 0)
            {
                blSetErrorMessage(dsMsg, "Empty Password", "Password");
            }

            if (dsAWACSDtl.AWACS_Dtl[0].IssueDate.ToString() == (string.Empty))
            {
                blSetErrorMessage(dsMsg, "Empty Issue Date", "Issue Date");
            }

            // Each failed check adds to the same dsMsg without returning early, so several missing
            // fields are reported together.
            return dsMsg;
        }
    }
}
