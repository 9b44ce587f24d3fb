using GeneralClass;
using SystemClass;
using System;
using System.Data;
using BrironexDataControls;
using BrironexDataControls.DataSets;

namespace BL.GST
{
    class blGSTRLogin : Main.blMaster
    {
        public blGSTRLogin() : base() { }

        public blGSTRLogin(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        public int blSetOnlySysDefault(DataSet dsSysDefault, bool ChngFinYrForAllUsers)
        {
            bool blCheckComplete = false;
            string[] strParaNames = { "ChngFinYrForAllUsers" };
            object[] ObjValues = {ChngFinYrForAllUsers};

            blCheckComplete = (GlobalConnection.SetAddDataXML("uspSysDefaultAddUpd", dsSysDefault, 0, strParaNames, ObjValues, ConnectionString) > 0);
            SystemClass.General.SetSysDefToGeneral(blGetSystemDefault(SystemClass.General.objSystemDef.UserID), SystemClass.General.objSystemDef.UserID, objSystemDef);

            return (blCheckComplete) ? 1 : 0;

        }


        public DataSet blGetSystemDefault(Int64 FKUserID)
        {
            DataSet dsSys = new dsSysDefaults();
            string[] strParaNames = { "FKUserID" };
            object[] ObjValues = { FKUserID };

            GlobalConnection.GetDataSet(dsSys, "uspSysDefaultGet", strParaNames, ObjValues, ConnectionString);
            return dsSys;
        }

        public int blValidateLogin(string Email, string Password, string ASP)
        {
            if (ASP == "K")
            {
                string[] strParafLGIN = { "SysDefKey", "SysDefValue", "FKUserID" };
                object[] ObjValuefLGIN = { "KarvyEMailID", Email, objSystemDef.UserID };
                GlobalConnection.ExecuteSP("uspSetSysDefByKey", strParafLGIN, ObjValuefLGIN, ConnectionString);

                strParafLGIN = new string[] { "SysDefKey", "SysDefValue", "FKUserID" };
                ObjValuefLGIN = new object[] { "KarvyPwd", Password, objSystemDef.UserID };
                GlobalConnection.ExecuteSP("uspSetSysDefByKey", strParafLGIN, ObjValuefLGIN, ConnectionString);

                objSystemDef.KarvyEMailID = Email;
                objSystemDef.KarvyPwd = Password;
            }
            else
            {
                string[] strParafLGIN = { "SysDefKey", "SysDefValue", "FKUserID" };
                object[] ObjValuefLGIN = { "GSTSureEMailID", Email, objSystemDef.UserID };
                GlobalConnection.ExecuteSP("uspSetSysDefByKey", strParafLGIN, ObjValuefLGIN, ConnectionString);

                strParafLGIN = new string[] { "SysDefKey", "SysDefValue", "FKUserID" };
                ObjValuefLGIN = new object[] { "GSTSurePwd", Password, objSystemDef.UserID };
                GlobalConnection.ExecuteSP("uspSetSysDefByKey", strParafLGIN, ObjValuefLGIN, ConnectionString);

                objSystemDef.GSTSureEMailID = Email;
                objSystemDef.GSTSurePwd = Password;
            }
            return 0;
        }
        }
}
