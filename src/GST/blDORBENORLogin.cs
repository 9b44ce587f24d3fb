/*
 * Saves and loads a set of login and token settings for each ASP and branch through two stored
 * procedures. Both methods rebuild FirmCode from objSystemDef.BranchNo at call time, so values are
 * read and written under the current branch. Reading returns its results through ref parameters,
 * matching each returned row by key name.
 */
using System;

using System.Data;
using GeneralClass;
using BL.Main;

namespace BL.GST
{
    class blDORBENORLogin : blMaster
    {
        #region Variable

        /// <summary>
        /// Branch suffix used by both methods: "/" plus BranchNo padded to two digits. Branch 3
        /// gives "/03", and branch 123 stays "/123" because PadLeft never truncates.
        /// </summary>
        string FirmCode;

        #endregion

        #region Constructor

        public blDORBENORLogin()
        {
            SetDefaults();
        }

        public blDORBENORLogin(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        #endregion

        #region Defaults

        private void SetDefaults()
        {
            FirmCode = "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }

        #endregion

        #region Method

        public void blUpdateDORBENORLoginDetail(string DORBENORUserID, string DORBENORPassword, string Token, string CompanyPassword, string ASP, DateTime ValidTill, DateTime EffDate, string DORBENORUserName)
        {
            // Recomputed here rather than taken from construction, so a change to BranchNo in
            // objSystemDef after this object was built still takes effect.
            FirmCode = "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
            string[] strParam = { "FirmCode", "ASP", "UserID", "Password", "Token", "CompanyPassword", "ValidTill", "EffDate", "FKUserID", "UserName" };
            // Names and values are paired by position. The user ID is taken from objSystemDef, so
            // the caller does not pass it.
            object[] objValues = { FirmCode, ASP, DORBENORUserID, DORBENORPassword, Token, CompanyPassword, ValidTill.ToString("yyyy/MM/dd"), EffDate.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture), objSystemDef.UserID,DORBENORUserName };
            SystemClass.GlobalConnection.ExecuteSP("uspUpdateDORBENORLoginDtl", strParam, objValues, ConnectionString);
        }

        /// <summary>
        /// A ref parameter keeps its incoming value when no row matches its key, and a missing row
        /// is not treated as an error.
        /// </summary>
        public void blGetDORBENORLoginDetail(string ASP, ref string DORBENORUserID, ref string PWCpassword, ref string DORBENORToken, ref string CompanyPassword, ref DateTime ValidTill, ref DateTime EffDate, ref string UserName)
        {
            FirmCode = "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
            DataSet dsGSTIN;
            string[] strParam = { "FirmCode", "ASP" };
            string[] strValue = { FirmCode, ASP };
            dsGSTIN = SystemClass.GlobalConnection.GetDataSet("uspGetDORBENORLoginDtl", strParam, strValue, ConnectionString);
            foreach (DataRow dr in dsGSTIN.Tables[0].Rows)
            {
                // Each row is one setting whose SysDefKey is ASP + field name + FirmCode; with ASP
                // "X" and branch 3, the user ID key is "XUserID/03". Matching is exact and
                // case-sensitive. If two rows share a key, the later row wins.
                if (BrironexConvert.ToString(dr["SysDefKey"]) == ASP + "UserID" + FirmCode)
                {
                    DORBENORUserID = BrironexConvert.ToString(dr["SysDefValue"]);
                }
                else if (BrironexConvert.ToString(dr["SysDefKey"]) == ASP + "Password" + FirmCode)
                {
                    PWCpassword = BrironexConvert.ToString(dr["SysDefValue"]);
                }
                else if (BrironexConvert.ToString(dr["SysDefKey"]) == ASP + "Token" + FirmCode)
                {
                    DORBENORToken = BrironexConvert.ToString(dr["SysDefValue"]);
                }
                else if (BrironexConvert.ToString(dr["SysDefKey"]) == ASP + "CompanyPassword" + FirmCode)
                {
                    CompanyPassword = BrironexConvert.ToString(dr["SysDefValue"]);
                }
                else if (BrironexConvert.ToString(dr["SysDefKey"]) == ASP + "ValidTill" + FirmCode)
                {
                    ValidTill = BrironexConvert.ToDateTime(dr["SysDefValue"]);
                }
                else if (BrironexConvert.ToString(dr["SysDefKey"]) == ASP + "EffDate" + FirmCode)
                {
                    EffDate = BrironexConvert.ToDateTime(dr["SysDefValue"]);
                }
                else if (BrironexConvert.ToString(dr["SysDefKey"]) == ASP + "UserName" + FirmCode)
                {
                    UserName = BrironexConvert.ToString(dr["SysDefValue"]);
                }
            }
        }

        #endregion
    }
}
