/*
 * Business-layer class for a mail account and its stored messages, with each operation done
 * through a stored procedure. It validates the account fields, looks up and saves the account,
 * loads message lists and bodies, changes account status and deletes messages. Two typed datasets
 * are shared: dsMailRetrive holds the account being worked on, read from Mail_Account row 0, and
 * dsMailRetriveList receives query results. Both constructors call SetDefaults, so the datasets
 * exist, but the caller must add the Mail_Account row before validating, saving or querying.
 */
using System;
using BrironexDataControls.DataSets;
using System.Data;
using SystemClass;

namespace BL.Utilities
{
    internal class blmailretrival : blBase
    {

        #region Declarations
        /// <summary>
        /// Input side: the account row edited by the caller.
        /// </summary>
        public dsMailRetrive dsMailRetrive;
        /// <summary>
        /// Output side: filled by the lookup and message queries.
        /// </summary>
        public dsMailRetrive dsMailRetriveList;

        #endregion

        #region Methods
        public blmailretrival()
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            dsMailRetrive = new dsMailRetrive();
            dsMailRetriveList = new dsMailRetrive();
        }
        #endregion


        #region Constructors 

        public blmailretrival(string ConnectionString, 
                    SystemDef objSystemDef, 
                    ReturnTypes objReturnTypes) 
                    : base(ConnectionString, objSystemDef, objReturnTypes) 
        {

            SetDefaults();
        }

        #endregion

        #region Methods

        #region Valid Data
        /// <summary>
        /// Adds one message per empty ServerName, UserName or Password field of the first account
        /// row. No messages means the row passed.
        /// </summary>
        public dsMessage blValidData()
        {
            dsMessage dsValid = new dsMessage();
            if (dsMailRetrive.Mail_Account[0].ServerName == string.Empty)
            {
                blSetErrorMessage(dsValid, "Empty HostName", "HostName");
            }

            if(dsMailRetrive.Mail_Account[0].UserName == string.Empty)
            {
                blSetErrorMessage(dsValid, "Empty UserName", "UserName");
            }

            if(dsMailRetrive.Mail_Account[0].Password == string.Empty)
            {
                blSetErrorMessage(dsValid, "Empty Password", "Password");
            }
            return dsValid;        
        }
        #endregion


        /// <summary>
        /// The password must arrive already encrypted, while blGetData encrypts the stored plain
        /// password itself.
        /// </summary>
        public DataSet blGetAccount(string EncrptedPassword)
        {
            String[] Param = { "UserName", "Password"};
            Object[] ParamValue = { dsMailRetrive.Mail_Account[0].UserName,EncrptedPassword };
            return GlobalConnection.GetDataSet(dsMailRetriveList, "uspGetMailAccount", Param, ParamValue, ConnectionString);
           
        }

        public Int64 blSaveData()
        {
            // Saves the whole input dataset as XML with action 'A', keyed on PKID of the first
            // account row, and returns the Int64 from SetAddDataXML.
            return GlobalConnection.SetAddDataXML("uspInsertAccount", dsMailRetrive, 'A', dsMailRetrive.Mail_Account[0].PKID, "tblMailAccount_dtl", ConnectionString); ;
        }

        public string blGetMailBody(int Id, int AccountID)
        {
            String[] Param = { "Id", "AccountID" };
            Object[] ParamValue = { Id, AccountID };
            GlobalConnection.GetDataSet(dsMailRetriveList, "uspGetMailBody", Param, ParamValue, ConnectionString);

            // The body is read from the first Mail_Account row after uspGetMailBody has loaded it
            // into the list dataset.
            string strBodyValue = dsMailRetriveList.Mail_Account.Rows[0]["Body"].ToString();
            return strBodyValue;
        }

        public void blGetData(string counttop)
        {
            String[] Param = { "counttop", "UserName", "Password" };
            Object[] ParamValue = { counttop, dsMailRetrive.Mail_Account[0].UserName, General.Encrypt(dsMailRetrive.Mail_Account[0].Password) };
            // Results are loaded only into the Mail_Detail table of the list dataset. counttop is
            // passed as text.
            GlobalConnection.GetDataSet(dsMailRetriveList, "uspGetMail_Dtl", Param, ParamValue, new DataTable[] { dsMailRetriveList.Mail_Detail }, ConnectionString);

        }

        /// <summary>
        /// Unlike blGetAccount, the password is sent exactly as the caller gives it.
        /// </summary>
        public bool blChangeAccountStatus(string UserName, string Password, bool AccountStatus)
        {
            String[] Param = { "UserName", "Password", "AccountStatus" };
            Object[] ParamValue = { UserName, Password, AccountStatus };
            return GlobalConnection.ExecuteSPReturn("uspChangeAccountStatus", Param, ParamValue, ConnectionString);
        }

        public bool blDeleteMail(Int64 id)
        {
            bool Result = false;

            String[] Param = { "mid" };
            Object[] ParamValue = { id };
            Result = GlobalConnection.ExecuteSPReturn("uspDeleteMail", Param, ParamValue, ConnectionString);
            return Result;
        }

        #endregion
    }
}
