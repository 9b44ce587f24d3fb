/*
 * Wraps the CRM login and registration stored procedures behind blBase, and each method sends its
 * arguments by name to GlobalConnection with the ConnectionString held by the base class. Read
 * methods build a fresh DataSet, add one named table and let GetDataTable fill it, so callers find
 * results under that table name. Writes return either the id that SetAddDataXML gives back or the
 * bool result of the procedure. No state is kept between calls.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.CRM
{
    internal class blCRMLogin : blBase
    {
        /// <summary>
        /// Hands the connection string and the two shared settings objects to blBase, which
        /// supplies the ConnectionString used by every call here.
        /// </summary>
        public blCRMLogin(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
        private DataSet blValidateLogin(string UserName, string Password)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add("Login");
            GlobalConnection.GetDataTable(ds.Tables["Login"], "uspValidateLoginForCRM", new string[] { "UserName", "Password" }, new object[] { UserName, Password }, ConnectionString);
            return ds;
        }
        public DataSet blFormFromRoleName(string RoleName)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add("Form");
            GlobalConnection.GetDataTable(ds.Tables["Form"], "uspGetFormFromRoleName", new string[] { "RoleName" }, new object[] { RoleName }, ConnectionString);
            return ds;
        }
        public long blSetRegistrationDetails(DataSet dsRegistrationDetails)
        {
            // Needs a Details table with at least one row. A positive PKUserID selects 'E', and
            // zero or less selects 'A', so PKUserID 0 gives 'A' and PKUserID 15 gives 'E'.
            long lID = BrironexConvert.ToInt64(dsRegistrationDetails.Tables["Details"].Rows[0]["PKUserID"]);
            char cStatus;
            if (lID > 0)
                cStatus = 'E';
            else
                cStatus = 'A';

            // The caller receives whatever id SetAddDataXML returns, not the one read from the row
            // above.
            lID = GlobalConnection.SetAddDataXML("uspCRMLoginDtlAddUpd", dsRegistrationDetails, cStatus, lID, "", ConnectionString);
            return lID;
        }
        public DataSet blGetRegistrationDetails(char UserType)
        {
            DataSet ds = new DataSet();
            // The DataSet was created just above, so this check always passes and Details is
            // always added and filled.
            if (!ds.Tables.Contains("Details"))
            {
                ds.Tables.Add("Details");
                string[] prm = new string[1];
                object[] values = new object[1];

                prm[0] = "UserType";
                values[0] = UserType;

                GlobalConnection.GetDataTable(ds.Tables["Details"], "uspGetCRMLoginDtl", prm, values, ConnectionString);
            }
            return ds;
        }
        public bool blChangePassword(long UserID, string OldPassword, string ConfirmPassword)
        {
            string[] prm = new string[3];
            object[] values = new object[3];

            prm[0] = "UserID";
            values[0] = UserID;
            prm[1] = "OldPass";
            values[1] = OldPassword;
            prm[2] = "ConfirmPass";
            values[2] = ConfirmPassword;


            return GlobalConnection.ExecuteSPReturn("uspChangePassword", prm, values, ConnectionString);
        }
        public DataSet blGetLoginRecord(string UserName)
        {
            DataSet dsLoginRecord = new DataSet();
            if (!dsLoginRecord.Tables.Contains("LoginRecord"))
            {
                dsLoginRecord.Tables.Add("LoginRecord");
                GlobalConnection.GetDataTable(dsLoginRecord.Tables["LoginRecord"], "uspGetLoginRecord", new string[] { "UserName" }, new object[] { UserName }, ConnectionString);
            }

            return dsLoginRecord;
        }
    }
}
