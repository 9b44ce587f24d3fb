/*
 * Stores and reads per-branch login settings for two login kinds, "CMS" and "CMSE", and registers
 * a user with a web service. Each method recomputes a branch suffix (FirmCode) from objSystemDef,
 * so every branch keeps its settings under its own keys. blUpdateLoginDetail sends all values to
 * one save procedure. blGetLoginDetail reads key/value rows and copies each row whose key is a
 * known prefix plus that suffix into a ref parameter. blCheckUplodedCRM refreshes the web-service
 * address from version data, calls the service, writes the result to files in the executable
 * folder and opens a fixed web address.
 */
using BL.Main;
using GeneralClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
using System;
using System.Data;
using System.Globalization;

namespace BL.GST
{
    internal class blCMSLogin : blMaster
    {
        /// <summary>
        /// Branch suffix built from BranchNo padded to two digits: BranchNo 3 gives "/03" and 12
        /// gives "/12", while 123 is not cut and gives "/123".
        /// </summary>
        string FirmCode;
        public blCMSLogin()
        {
            SetDefaults();
        }
        public blCMSLogin(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
        : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// Sets FirmCode once at construction; the public methods also rebuild it before use, so a
        /// BranchNo changed after construction still yields the right keys.
        /// </summary>
        private void SetDefaults()
        {
            FirmCode = "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Parameter names and values are matched by position, so both arrays must keep the same
        /// order and the same length of fourteen. FKUserID comes from objSystemDef.UserID, not from
        /// an argument. The two dates are sent as formatted text rather than DateTime values.
        /// </summary>
        public void blUpdateLoginDetail(string CMSUserID, string CMSPassword, string EWBUserID, string EWBPassword, string ASP,
             string CMSEInvPwd,  DateTime CMSEInvValidTill,  DateTime CMSEInvEffDate,
             string SwilUserID, string SwilPassword,string Path,bool IsCMS)
        {
            FirmCode = "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
            string[] ParaList = { "FirmCode", "ASP", "CMSUserID", "CMSPassword", "EWBUserID", "EWBPassword","CMSEInvPwd","CMSEInvValidTill","CMSEInvEffDate",
                                  "FKUserID","SwilUserID","SwilPassword","Path", "IsCMS"};
            object[] ParaValue = { FirmCode, ASP, CMSUserID, CMSPassword, EWBUserID, EWBPassword,CMSEInvPwd,CMSEInvValidTill.ToString("yyyy/MM/dd"),
                CMSEInvEffDate.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture),objSystemDef.UserID,SwilUserID,SwilPassword,Path, IsCMS};
            GlobalConnection.ExecuteSP("uspUpdateCMSLoginDtl", ParaList, ParaValue, ConnectionString);
        }

        /// <summary>
        /// Returns the service's reply as it is. The address is refreshed before GetWebService is
        /// called, and the reply is logged before the page opens.
        /// </summary>
        public string blCheckUplodedCRM(string CMSUserID)
        {
            string ResResult = "";
            DataSet dsAll = GlobalConnection.GetDataSet("uspGetVersion", ConnectionString);
            // The address sits in the third result set, so the call needs at least three tables
            // and a row in the third. Otherwise the WebServiceUri already held in objSystemDef is
            // kept.
            if (dsAll.Tables.Count > 2 && dsAll.Tables[2].Rows.Count > 0)
            {
                objSystemDef.WebServiceUri = BrironexConvert.ToString(dsAll.Tables[2].Rows[0]["SysDefValue"]);
            }

            wsGeneral.IwsGeneralClient client = GetWebService();
            ResResult = client.wsCMSEwayReg(objSystemDef.BranchGSTIN, objSystemDef.RegSrNo, CMSUserID, "SWIL", "SWIL");
            // CRMResponse.txt grows by one line per call, holding the status and the local time.
            // CRMUploadUrl.txt is overwritten each time and so holds only the last address used.
            System.IO.File.AppendAllText(SystemClass.General.gblstrExecutableDir + "\\CRMResponse.txt", "status:" + ResResult + " Date:" + DateTime.Now.ToString() + Environment.NewLine);
            System.IO.File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\CRMUploadUrl.txt", "URL: " + objSystemDef.WebServiceUri);
            // Process.Start hands the address to the shell's default handler, so the call returns
            // without waiting for the page.
            System.Diagnostics.Process.Start("http://www.computaxonline.com/UserLogin.aspx?transto=swilpurchase");

            return ResResult;
        }

        /// <summary>
        /// A ref argument is changed only when a row with its key is found, so the caller's values
        /// survive for missing keys. An ASP other than "CMS" or "CMSE" still runs the procedure but
        /// assigns nothing. In the "CMS" branch the three CMSEInv arguments are never set. If a key
        /// appears twice, the later row wins.
        /// </summary>
        public void blGetLoginDetail(string ASP, ref string CMSUserID, ref string CMSpassword,
            ref string EwayUserID, ref string EwayPassword,
             ref string CMSEInvPwd,  ref DateTime CMSEInvValidTill,  ref DateTime CMSEInvEffDate,
              ref string SwilUserID,ref string SwilPassword,ref string Path, ref bool IsCMS)
        {            
            FirmCode = "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
            String[] ParaList = { "FirmCode", "ASP" };
            string[] ParaValue = { FirmCode, ASP };
            DataSet dsAll = GlobalConnection.GetDataSet("uspGetCMSLoginDtl", ParaList, ParaValue, ConnectionString);
            // Keys are prefix plus suffix: with FirmCode "/03" the user ID is read from
            // "CMSEmailID/03". Both branches fill the same ref arguments, but "CMSE" reads CMSE,
            // EIB and CMSEInv prefixes where "CMS" reads CMS and EWB prefixes.
            if(ASP=="CMS")
            {
                foreach (DataRow dr in dsAll.Tables[0].Rows)
                {
                    if (BrironexConvert.ToString(dr["SysDefKey"]) == "CMSEmailID"+FirmCode)
                    {
                        CMSUserID = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "CMSPwd" + FirmCode)
                    {
                        CMSpassword = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EWBEmailID" + FirmCode)
                    {
                        EwayUserID = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EWBPwd" + FirmCode)
                    {
                        EwayPassword = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EWBSwilPwd" + FirmCode)
                    {
                        SwilPassword = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EWBSwilUserID" + FirmCode)
                    {
                        SwilUserID = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EWBPath" + FirmCode)
                    {
                        Path = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EWBIsCMS" + FirmCode)
                    {
                        // The stored value is text in a key/value table, so it is converted with
                        // BrironexConvert rather than read as a typed column.
                        IsCMS = BrironexConvert.ToBoolean(dr["SysDefValue"]);
                    }
                }
            }
            else if (ASP == "CMSE")
            {
                foreach (DataRow dr in dsAll.Tables[0].Rows)
                {
                    if (BrironexConvert.ToString(dr["SysDefKey"]) == "CMSEEmailID"+FirmCode)
                    {
                        CMSUserID = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "CMSEPwd" + FirmCode)
                    {
                        CMSpassword = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EIBEmailID" + FirmCode)
                    {
                        EwayUserID = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EIBPwd" + FirmCode)
                    {
                        EwayPassword = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "CMSEInvPwd" + FirmCode)
                    {
                        CMSEInvPwd = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "CMSEInvValidTill" + FirmCode)
                    {
                        // Date settings are stored as text too and converted back here; the
                        // parameter keeps its incoming value when the key is absent.
                        CMSEInvValidTill = BrironexConvert.ToDateTime(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "CMSEInvEffDate" + FirmCode)
                    {
                        CMSEInvEffDate = BrironexConvert.ToDateTime(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EIBSwilPwd" + FirmCode)
                    {
                        SwilPassword = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EIBSwilUserID" + FirmCode)
                    {
                        SwilUserID = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EIBPath" + FirmCode)
                    {
                        Path = BrironexConvert.ToString(dr["SysDefValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["SysDefKey"]) == "EIBIsCMS" + FirmCode)
                    {
                        IsCMS = BrironexConvert.ToBoolean(dr["SysDefValue"]);
                    }
                }
            }
        }

    }
}
