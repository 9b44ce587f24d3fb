using System;
using System.Linq;
using System.Text;
using SystemClass;
using GeneralClass;
using BL.Main;
using BrironexDataControls;
using System.Data;
using System.Net;
using ERP.Data.ViewModel;
using System.IO;
using System.Diagnostics;
using ERP.Data.ViewModel.ViewModel;
using System.Data.SQLite;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;

namespace BL.Utilities
{
    class blAllScan : blBase
    {
        private BL.Main.blGeneral objblGeneral;
        /// <summary>
        /// Defaults to today; blRestoreRegParameters overwrites it when a stored value exists.
        /// </summary>
        private DateTime ValidTill = DateTime.Now.Date;
        /// <summary>
        /// FirmCode is the upper-cased RegSrNo, a slash, and the branch number padded to two
        /// digits; for example "ab1" and branch 4 give "AB1/04". An empty AllScanPassword means no
        /// valid licence, and the guarded methods then return "" without calling the server.
        /// </summary>
        private string FirmCode, AllScanPassword = "", ClientType = "";
        /// <summary>
        /// Static, so it holds the server process started by the most recent login in any instance.
        /// </summary>
        private static Process pro;
        private string erpCode = "BRIRONEX";
        /// <summary>
        /// Holds the base address without a port until CheckHealth appends one; Request and
        /// GetOutput then append each endpoint path.
        /// </summary>
        static string UrltoConnect = "http://127.0.0.1:";
        /// <summary>
        /// Replaced by the first port that answers the health check. If none answers, it keeps its
        /// previous value, which may be a port found by an earlier probe, because the field is
        /// static.
        /// </summary>
        static string Port = "27279";
        /// <summary>
        /// Set by a successful login and cleared by register and logout; while it is empty, Request
        /// and GetOutput send no Authorization header.
        /// </summary>
        static string Token = "";

        /// <summary>
        /// Uses the base class defaults, then loads the stored licence values into the fields.
        /// Loading also re-validates the password through blCheckPassword, which may call the web
        /// service.
        /// </summary>
        public blAllScan() : base()
        {
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            blRestoreRegParameters(ref ValidTill, ref AllScanPassword, ref ClientType);
        }

        /// <summary>
        /// Does not load the stored licence values, so AllScanPassword stays "" on this instance,
        /// and the methods that test it return without contacting the server.
        /// </summary>
        public blAllScan(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
        }

        /// <summary>
        /// Registration needs a branch email; without one it returns the fixed message and sends
        /// nothing. On success, when called directly, it resets the shared URL and token, asks the
        /// running server window to close, and logs in again. The result of that login is
        /// discarded, so the method still returns "". When blAllScanLogin calls it, the server and
        /// shared state are left alone so the login loop can retry.
        /// </summary>
        public string blRegister(string Password, string ClientType, bool CalledFromLogin = false)
        {
            string ErrorMsg = "";

            if (!string.IsNullOrEmpty(objSystemDef.BranchEmail))
            {
                Register BLReq = new Register();
                BL.CommonUI.blBranch oBranch = new BL.CommonUI.blBranch();
                // Loads the branch row so its District, State and Pincode can be appended to the
                // address.
                oBranch.blGetUniqueData(objSystemDef.BranchNo, SystemClass.General.FormMode.Find);
                string BranchAdd = objSystemDef.BranchAdd.Trim() + " " + objSystemDef.BranchStation.Trim();
                BLReq.name = objSystemDef.BranchName;
                if (oBranch.dsBranch.Tables[0].Rows.Count > 0)
                {
                    // The address parts are joined with single spaces: branch address, station,
                    // district, state, then pincode. The last three are added only when the branch
                    // row exists.
                    BranchAdd += " " + BrironexConvert.ToString(oBranch.dsBranch.Tables[0].Rows[0]["District"]) + " " + BrironexConvert.ToString(oBranch.dsBranch.Tables[0].Rows[0]["State"]) + " " + BrironexConvert.ToString(oBranch.dsBranch.Tables[0].Rows[0]["Pincode"]);
                }
                BLReq.address = BranchAdd;
                BLReq.phone1 = objSystemDef.BranchContact1;
                BLReq.phone2 = objSystemDef.BranchContact2;
                BLReq.email1 = objSystemDef.BranchEmail;
                BLReq.email2 = "";
                BLReq.gst = objSystemDef.BranchGSTIN;
                BLReq.pan = objSystemDef.BranchPAN;
                BLReq.dl1 = "";
                BLReq.dl2 = "";
                BLReq.dl3 = "";
                BLReq.dl4 = "";
                BLReq.erpCode = erpCode;
                BLReq.clientId = FirmCode;
                BLReq.installationId = objSystemDef.UserName;
                BLReq.client_type = ClientType;
                BLReq.password = Password;
                // Request reports ok only when the response body contains "success"; any other
                // outcome leaves the server's or the exception's message.
                ResponseModel objResponse = Request(UrltoConnect, BLReq, "/user/register", "register");
                if (objResponse.Status != en_status.ok.ToString())
                {
                    ErrorMsg = objResponse.Message;
                }
                else
                {
                    if (!CalledFromLogin)
                    {
                        UrltoConnect = "http://127.0.0.1:";
                        Token = "";
                        if (pro != null)
                        {
                            // CloseMainWindow only asks the window to close and does not wait, so
                            // the old process may still be running when the new login starts
                            // another.
                            pro.CloseMainWindow();
                        }
                        // Passing true makes this login report errors instead of re-registering,
                        // so register and login cannot call each other in a loop.
                        blAllScanLogin(true);
                    }
                }
            }
            else
            {
                ErrorMsg = "Email Blank in Branch";
            }
            return ErrorMsg;
        }

        /// <summary>
        /// Order matters: it starts the server, probes for its port, reloads the licence values,
        /// and logs in only when a password survived validation. With no password it returns "" and
        /// no token is set. Exceptions inside the login loop are logged and the message gathered so
        /// far is returned; a failure to start the process is not caught here. There is no wait
        /// between starting the server and probing, so a server that is still starting leaves Port
        /// at its earlier value.
        /// </summary>
        public string blAllScanLogin(bool CalledFromRegister=false)
        {
            string ErrorMsg = "";
            Login BLReq = new Login();
            // Each call creates a new process and replaces the shared reference.
            pro = new Process();
            pro.StartInfo.FileName = "allscans-server.Exe";
            pro.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
            pro.Start();
            CheckHealth();
            blRestoreRegParameters(ref ValidTill, ref AllScanPassword, ref ClientType);
            if (AllScanPassword.Length > 0)
            {
                try
                {
                    BLReq.installationId = objSystemDef.UserName;
                    BLReq.erpCode = erpCode;
                    BLReq.clientId = FirmCode;
                    BLReq.password = AllScanPassword;
                    // Normally runs once. It repeats only when login fails with error 102 and the
                    // following registration succeeds.
                    while (true)
                    {
                        ResponseModel objResponse = Request(UrltoConnect, BLReq, "/user/login", "login");
                        if (objResponse.Status != en_status.ok.ToString())
                        {
                            if (CalledFromRegister == false)
                            {
                                // This matches only when Request kept the raw body as the message.
                                // A body that also has "description" is turned into "code
                                // description" and so goes to the else branch.
                                if(objResponse.Message.StartsWith("{\"error\":\"102\""))
                                {
                                    // Re-registers with the stored password and client type. A
                                    // registration error ends the loop with that message.
                                    ErrorMsg = blRegister(AllScanPassword, ClientType,true);
                                    if (string.IsNullOrEmpty(ErrorMsg))
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    ErrorMsg = objResponse.Message;
                                }
                            }
                            else
                            {
                                ErrorMsg = objResponse.Message;
                            }
                        }
                        else
                        {
                            // The token comes from data.token in the success body and is then sent
                            // by every later call.
                            LoginRes BLRes = JsonConvert.DeserializeObject<LoginRes>(objResponse.Data.ToString());
                            Token = BLRes.data.token;
                        }
                        break;
                    }
                }
                catch(Exception ex)
                {
                    GlobalError.ErrorHandling(ex: ex, strMessage: ex.Message, strProcedureName: "blAllScan_blAllScanLogin");
                }
            }
            return ErrorMsg;
        }

        /// <summary>
        /// Sends an empty POST with the token. URL receives the current port even when the call
        /// fails; on success QrCode receives the response's data field as a string.
        /// </summary>
        public string blPairDevice(ref string QrCode,ref string URL)
        {
            string ErrorMsg = "";
            URL = Port;
            ResponseModel objResponse = Request(UrltoConnect, null, "/pair-scanner", "pair-scanner", Token);
            if (objResponse.Status != en_status.ok.ToString())
            {
                ErrorMsg = objResponse.Message;
            }
            else
            {
                PairRes BLRes = JsonConvert.DeserializeObject<PairRes>(BrironexConvert.ToString(objResponse.Data));
                QrCode= BrironexConvert.ToString(BLRes.data);
            }
            return ErrorMsg;
        }

        /// <summary>
        /// SessionID is changed only on success; with no licence password the method returns "" and
        /// leaves it as it was.
        /// </summary>
        public string blStartSession(string ModuleType, ref string SessionID)
        {
            string ErrorMsg = "";
            StartSession BLReq = new StartSession();
            BLReq.module_type = ModuleType;
            if (AllScanPassword.Length > 0)
            {
                ResponseModel objResponse = Request(UrltoConnect, BLReq, "/scan/start-session", "start-session", Token);
                if (objResponse.Status==en_status.ok.ToString())
                {
                    StartSessionRes BLRes = JsonConvert.DeserializeObject<StartSessionRes>(objResponse.Data.ToString());
                    SessionID = BLRes.data.sessionId;
                }
                else
                {
                    ErrorMsg = objResponse.Message;
                }
            }
            return ErrorMsg;
        }

        /// <summary>
        /// Only starts the search on the server. The scanned results are fetched afterwards with
        /// blSearchOutput using the same session id.
        /// </summary>
        public string blSearch(string SessionID,string MethodType)
        {
            string ErrorMsg = "";
            if (!string.IsNullOrEmpty(AllScanPassword))
            {
                SearchInput BLReq = new SearchInput();
                BLReq.sessionId = SessionID;
                BLReq.module_type = MethodType;
                ResponseModel objResponse = Request(UrltoConnect, BLReq, "/scan/search", "search", Token);
                if (objResponse.Status!=en_status.ok.ToString())
                {
                    ErrorMsg = objResponse.Message;
                }
            }
            return ErrorMsg;
        }

        /// <summary>
        /// Always returns a dataset with this eight-column table. Rows are added only when
        /// GetOutput parsed a success body. ErrorMsg is set to "" when there is no licence
        /// password.
        /// </summary>
        public DataSet blSearchOutput(string SessionID, ref string ErrorMsg)
        {
            string tmpErrorMsg="";
            DataSet ds = new DataSet();
            DataTable dtTable = new DataTable();
            dtTable.Columns.Add("SKU", typeof(string));
            dtTable.Columns.Add("mrp", typeof(string));
            dtTable.Columns.Add("expiry", typeof(string));
            dtTable.Columns.Add("mfg", typeof(string));
            dtTable.Columns.Add("batch", typeof(string));
            dtTable.Columns.Add("scannedImage", typeof(string));
            // Item code and barcode go through BrironexConvert.ToInt64. Non-numeric barcodes
            // therefore do not keep their original text in this table.
            dtTable.Columns.Add("itemcode", typeof(Int64));
            dtTable.Columns.Add("barcode", typeof(Int64));
            ds.Tables.Add(dtTable);
            if (!string.IsNullOrEmpty(AllScanPassword))
            {
                SearchResult Response = null;
                // The session id is appended to the query string unencoded.
                tmpErrorMsg = GetOutput(UrltoConnect, ref Response, "/scan/result?session_id=" + SessionID, "result", Token);
                if (Response != null)
                {
                    foreach (SearchData i in Response.data)
                    {
                        DataRow drRow = dtTable.NewRow();
                        drRow["SKU"] = i.title;
                        drRow["mrp"] = i.mrp;
                        drRow["expiry"] = i.expiry;
                        drRow["mfg"] = i.mfg;
                        drRow["batch"] = i.obatch;
                        drRow["scannedImage"] = i.scannedImage;
                        // A numeric code such as "8901234567890" becomes the Int64 8901234567890.
                        drRow["itemcode"] = BrironexConvert.ToInt64(i.itemCode);
                        drRow["barcode"] = BrironexConvert.ToInt64(i.barcode1);
                        dtTable.Rows.Add(drRow);
                    }
                    // The file is overwritten on each call that returns rows, so it holds only the
                    // latest batch.
                    if (Response.data.Count > 0)
                    {
                        TextWriter twi = new StreamWriter(General.gblstrExecutableDir + @"\AllScanData.txt", false);
                        twi.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + JsonConvert.SerializeObject(Response.data));
                        twi.Close();
                    }
                }
            }
            ErrorMsg = tmpErrorMsg;
            return ds;
        }

        /// <summary>
        /// Sends the session id in a Search body; the method returns "" without a call when there
        /// is no licence password.
        /// </summary>
        public string blEndSession(string sessionId)
        {
            string ErrorMsg = "";
            if (AllScanPassword.Length > 0)
            {
                Search BLReq = new Search();
                BLReq.sessionId = sessionId;
                ResponseModel objResponse = Request(UrltoConnect, BLReq, "/scan/stop-session", "stop-session", Token);
                if (objResponse.Status!=en_status.ok.ToString())
                {
                    ErrorMsg = objResponse.Message;
                }
            }
            return ErrorMsg;
        }

        /// <summary>
        /// Sends an empty POST. The URL and token are reset whatever the server answers, so the
        /// next login probes ports again. The window is asked to close only if the process is still
        /// running.
        /// </summary>
        public string blAllScanLogOut()
        {
            string ErrorMsg = "";
            ResponseModel objResponse = Request(UrltoConnect, null, "/user/logout", "logout", Token);
            if (objResponse.Status != en_status.ok.ToString())
            {
                ErrorMsg = objResponse.Message;
            }
            UrltoConnect = "http://127.0.0.1:";
            Token = "";
            if (pro != null && pro.HasExited == false)
            {
                pro.CloseMainWindow();
            }
            return ErrorMsg;
        }

        /// <summary>
        /// All three values are stored as report parameters under "AllScan" plus FirmCode, the same
        /// key that blRestoreRegParameters reads.
        /// </summary>
        public void blSaveRegParameters(DateTime ValidTill, string AllScanPassword,string ClientType)
        {
            string[] arrParameterName = new string[] { "ValidTill", "AllScanPassword", "ClientType" };
            // ValidTill is stored as text in yyyy/MM/dd form and read back with
            // BrironexConvert.ToDateTime in blRestoreRegParameters.
            object[] arrValue = new object[] { ValidTill.ToString("yyyy/MM/dd"), AllScanPassword,ClientType };
            objblGeneral.blSetRptParameter(arrParameterName, arrValue, "AllScan" + FirmCode, true);
        }

        /// <summary>
        /// Tries the given password first, then a password fetched from the web service. Both are
        /// compared with one generated from the registration details and the validity date. A
        /// fetched password that matches is saved together with the instance's ClientType. Any
        /// exception during the fallback gives false.
        /// </summary>
        public bool blCheckPassword(string TypedPass, DateTime ValidTill)
        {
            bool ChkStatus = false;
            // A password stops matching more than 30 days after ValidTill: with ValidTill on day D
            // it is accepted through day D+30 and blanked from D+31.
            if (General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
            {
                TypedPass = "";
            }
            // With branch 3, SKK is "A/03/". With FirmCode "X12/03" the combined key "A/03/X12/03"
            // has 11 characters and is padded to 16 as "A/03/X12/0300000".
            string SKK = "A/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "/";
            string RegTo = objSystemDef.RegTo;
            // Removes "M/S" and the character just before it. For example, "ABC M/S XYZ" becomes
            // "ABC" + " " + " XYZ", and the space cleanup below turns that into "ABC XYZ".
            int i = RegTo.IndexOf("M/S");
            if (i != -1)
            {
                RegTo = ((i > 0) ? RegTo.Substring(0, i - 1) : "") + " " + RegTo.Substring(i + 3);
            }
            // Each pass halves runs of spaces, so runs of up to eight spaces end as one.
            RegTo = RegTo.Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");
            if (!string.IsNullOrEmpty(TypedPass))
            {
                string paswrd = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, (SKK + FirmCode).PadRight(16, '0'), "1", "ALSCAN1.1", "", ValidTill, "1", ValidTill,objSystemDef.RegBrand);
                // The comparison ignores leading and trailing spaces on both sides.
                if (!string.IsNullOrEmpty(paswrd) && !string.IsNullOrEmpty(TypedPass) && paswrd.Trim() == TypedPass.Trim())
                {
                    ChkStatus = true;
                }
            }
            if (ChkStatus == false)
            {
                try
                {
                    wsGeneral.IwsGeneralClient objClient = GetWebService();
                    // The response is expected as "password;date". A response with no semicolon
                    // leaves ChkStatus false.
                    string strResponse = objClient.wsGetClientIntgPWD(objSystemDef.RegSrNo, "ALS", "BRIRONEX", "BRIRONEX");
                    if (strResponse != "")
                    {
                        string[] values = strResponse.Split(new char[] { ';' });
                        if (values.Length > 1)
                        {
                            TypedPass = BrironexConvert.ToString(values[0]);
                            ValidTill = BrironexConvert.ToDateTime(values[1]);
                            // The same 30-day grace applies to the date that came back from the
                            // service.
                            if (General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
                            {
                                TypedPass = "";
                            }
                            if (!string.IsNullOrEmpty(TypedPass))
                            {
                                string paswrd = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, (SKK + FirmCode).PadRight(16, '0'), "1", "ALSCAN1.1", "", ValidTill, "1", ValidTill,objSystemDef.RegBrand);
                                if (!string.IsNullOrEmpty(paswrd) && !string.IsNullOrEmpty(TypedPass) && paswrd.Trim() == TypedPass.Trim())
                                {
                                    // Saving here means the next restore finds the valid password
                                    // locally without calling the service.
                                    blSaveRegParameters(ValidTill, TypedPass, ClientType);
                                    ChkStatus = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    ChkStatus = false;
                }
            }
            return ChkStatus;
        }

        /// <summary>
        /// Fills the ref arguments from the stored parameters, ignoring unknown names. If any rows
        /// exist, it blanks the password when blCheckPassword rejects it. With no rows the
        /// arguments keep their incoming values and no check runs.
        /// </summary>
        public void blRestoreRegParameters(ref DateTime ValidTill, ref string AllScanPassword, ref string ClientType)
        {
            // This local instance hides the field of the same name; both are built from the same
            // settings.
            BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet ds = new DataSet();
            ds= objblGeneral.GetRptParameter("AllScan" + FirmCode, 0);
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string Value = BrironexConvert.ToString(ds.Tables[0].Rows[i]["ParameterValue"]);
                    switch (BrironexConvert.ToString(ds.Tables[0].Rows[i]["ParameterName"]))
                    {
                        case "ValidTill":
                            ValidTill = BrironexConvert.ToDateTime(Value);
                            break;
                        case "AllScanPassword":
                            AllScanPassword = Value;
                            break;
                        case "ClientType":
                            ClientType = Value;
                            break;
                    }
                }
                // Blanking the password here is what turns off the server calls in the session
                // methods.
                if(blCheckPassword(AllScanPassword, ValidTill) == false)
                {
                    AllScanPassword = "";
                }
            }
        }

        /// <summary>
        /// For Filter Sale and Purchase
        /// </summary>
        /// <param name="dsBase"></param>
        /// <returns></returns>
        public string blExportProductCSV(DataSet dsBase)
        {
            // Always writes at least the header line. A null dataset gives a header-only file, and
            // the import tool is still started.
            StringBuilder sb = new StringBuilder();
            //Header
            string strHeader = "ITEM_CODE,SKU,BATCHNUMBER,MRP,EXPIRYDATE,MFG_DATE,BARCODE1,BARCODE2,OPTIONAL1,OPTIONAL2";
            sb.AppendLine(strHeader);

            // Two input shapes are accepted. A dataset whose first table is "Product" supplies lot
            // rows from ProdLot_Dtl, all with the single product's display name. Otherwise the
            // second table's rows each carry their own name.
            if (dsBase != null && dsBase.Tables[0].TableName == "Product")
            {
                if (dsBase.Tables.Contains("ProdLot_Dtl"))
                {
                    if (dsBase.Tables["ProdLot_Dtl"].Rows.Count > 0)
                    {
                        foreach (DataRow dr in dsBase.Tables["ProdLot_Dtl"].Rows)
                        {
                            //Rows Add
                            string ExpDate = FormatedDate(dr["ExpiryDate"]);
                            string MFG = FormatedDate(dr["MfgDate"]);
                            // Each line has ten columns, and the trailing ",,," leaves BARCODE2
                            // and the two optional columns empty. MRP is rounded to two places, so
                            // 12.346 becomes 12.35, and dates are written as MM-yyyy by
                            // FormatedDate.
                            strHeader = BrironexConvert.ToString(FormatedStr(dr["FKProdId"], false)) + "," + FormatedStr(dsBase.Tables[0].Rows[0]["NameToDisplay"], true) + "," + FormatedStr(dr["Batch"], true) + "," + Math.Round(BrironexConvert.ToDecimal(dr["MRP"]), 2) + "," + ExpDate + "," + MFG + "," + FormatedStr(dr["Barcode"], false) + ",,,";
                            sb.AppendLine(strHeader);
                        }
                    }
                }
            }
            else if(dsBase != null && dsBase.Tables.Count>1)
            {
                foreach (DataRow dr in dsBase.Tables[1].Rows)
                {
                    //Rows Add
                    string ExpDate = FormatedDate(dr["ExpiryDate"]);
                    string MFG = FormatedDate(dr["MfgDate"]);
                    strHeader = BrironexConvert.ToString(FormatedStr(dr["FKProdId"], false)) + "," + FormatedStr(dr["NameToDisplay"], true) + "," + FormatedStr(dr["Batch"], true) + "," + Math.Round(BrironexConvert.ToDecimal(dr["MRP"]), 2) + "," + ExpDate + "," + MFG + "," + FormatedStr(dr["Barcode"], false) + ",,,";
                    sb.AppendLine(strHeader);
                }
            }
            // Overwrites the previous export in the executable folder; the import tool is given
            // only the file name.
            File.WriteAllText(General.gblstrExecutableDir + @"\AllScanProducts.csv", sb.ToString());
            try
            {
                // This local process hides the static server field, so the shared server reference
                // is unchanged. The tool is not waited on, and "" is returned as soon as it
                // starts.
                Process pro = new Process();
                pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pro.StartInfo.FileName = "import-products.exe";
                pro.StartInfo.Arguments = " --file AllScanProducts.csv";
                pro.Start();
            }
            catch (Exception ex)
            {
                return BrironexConvert.ToString(ex.ToString());
            }
            return "";
        }

        /// <summary>
        /// For Full Export
        /// </summary>
        /// <returns></returns>
        public string blExportProductCSV()
        {
            // Same CSV layout as the filtered export, but the rows come from the stored procedure.
            // The product id column is PKProdId and the price column is LotMRP.
            StringBuilder sb = new StringBuilder();
            //Header
            string strHeader = "ITEM_CODE,SKU,BATCHNUMBER,MRP,EXPIRYDATE,MFG_DATE,BARCODE1,BARCODE2,OPTIONAL1,OPTIONAL2";
            sb.AppendLine(strHeader);

            DataSet ds = GlobalConnection.GetDataSet("uspAllScanProductExport", ConnectionString);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    //Rows Add
                    string ExpDate = FormatedDate(dr["ExpiryDate"]);
                    string MFG = FormatedDate(dr["MfgDate"]);
                    strHeader = BrironexConvert.ToString(FormatedStr(dr["PKProdId"], false)) + "," + FormatedStr(dr["NameToDisplay"], true) + "," + FormatedStr(dr["Batch"], true) + "," + Math.Round(BrironexConvert.ToDecimal(dr["LotMRP"]), 2) + "," + ExpDate + "," + MFG + "," + FormatedStr(dr["Barcode"], false) + ",,,";
                    sb.AppendLine(strHeader);
                }
            }

            File.WriteAllText(General.gblstrExecutableDir + @"\AllScanProducts.csv", sb.ToString());
            try
            {
                Process pro = new Process();
                pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pro.StartInfo.FileName = "import-products.exe";
                pro.StartInfo.Arguments = " --file AllScanProducts.csv";
                pro.Start();
            }
            catch (Exception ex)
            {
                return BrironexConvert.ToString(ex.ToString());
            }
            return "";
        }

        /// <summary>
        /// Replaces the server's products table with the full product export. Exceptions from the
        /// config read, the connection open or the table creation are not caught here and reach the
        /// caller. Only failures inside the insert loop are rolled back, logged and returned as the
        /// message.
        /// </summary>
        public string blExportProductDB()
        {
            string ErrorMsg = "";
            DataSet ds = GlobalConnection.GetDataSet("uspAllScanProductExport", ConnectionString);
            string json = File.ReadAllText(General.gblstrExecutableDir + @"\allscans-config.json");
            var config = JsonConvert.DeserializeObject<ConfigData>(json);

            // Any dbType other than "sqlite" goes to the MySQL branch, using the connection
            // details from the same config file.
            if (config.dbType == "sqlite")
            {
                using (SQLiteConnection sqlite_conn = new SQLiteConnection("Data Source=" + General.gblstrExecutableDir + @"\allscans;", true))
                using (SQLiteCommand sqlite_cmd = new SQLiteCommand(sqlite_conn))
                {
                    sqlite_conn.Open();
                    // Creates the table on first use; the schema is identical in both branches.
                    sqlite_cmd.CommandText = "Create Table if not exists products(itemCode text, sku text, batch text, mrp double, expiryDate text, mfgDate text, barcode1 text, barcode2 text, optional1 text, optional2 text, obatch text);";
                    sqlite_cmd.ExecuteNonQuery();
                    using (var sqlite_tran = sqlite_conn.BeginTransaction())
                    {
                        try
                        {
                            // The delete and the inserts share one transaction, so a failed insert
                            // rolls back the delete as well and the old rows remain.
                            sqlite_cmd.CommandText = "Delete from products;";
                            sqlite_cmd.ExecuteNonQuery();
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                sqlite_cmd.CommandText = "insert into products(itemCode, sku, batch, mrp, expiryDate, mfgDate, barcode1, barcode2, optional1, optional2, obatch) " +
                                    "values(@itemCode, @sku, @batch, @mrp, @expiryDate, @mfgDate, @barcode1, @barcode2, @optional1, @optional2, @obatch); ";
                                // The same command object is reused for every row, so the previous
                                // row's parameters must be cleared first.
                                sqlite_cmd.Parameters.Clear();
                                sqlite_cmd.Parameters.AddWithValue("@itemCode", Convert.ToString(dr["PKProdID"]));
                                sqlite_cmd.Parameters.AddWithValue("@sku", FormatedStr(dr["NameToDisplay"], false));
                                // Removes every character that is not a letter, digit or
                                // underscore, so "AB-12/3" is stored as "AB123". The unchanged
                                // batch goes to obatch.
                                sqlite_cmd.Parameters.AddWithValue("@batch", FormatedStr(Regex.Replace(dr["Batch"].ToString(), @"[^\w\d]", string.Empty), false));
                                sqlite_cmd.Parameters.AddWithValue("@mrp", Math.Round(BrironexConvert.ToDecimal(dr["LotMRP"]), 2));
                                sqlite_cmd.Parameters.AddWithValue("@expiryDate", FormatedDate(dr["ExpiryDate"]));
                                sqlite_cmd.Parameters.AddWithValue("@mfgDate", FormatedDate(dr["MfgDate"]));
                                sqlite_cmd.Parameters.AddWithValue("@barcode1", Convert.ToString(dr["Barcode"]));
                                sqlite_cmd.Parameters.AddWithValue("@barcode2", "");
                                sqlite_cmd.Parameters.AddWithValue("@optional1", "");
                                sqlite_cmd.Parameters.AddWithValue("@optional2", "");
                                sqlite_cmd.Parameters.AddWithValue("@obatch", FormatedStr(dr["Batch"], false));
                                sqlite_cmd.ExecuteNonQuery();
                            }
                            sqlite_tran.Commit();
                        }
                        catch (Exception ex)
                        {
                            sqlite_tran.Rollback();
                            ErrorMsg = ex.Message;
                            GlobalError.ErrorHandling(ex: ex, strMessage: ex.Message, strProcedureName: "blAllScan_blExportProductDB");
                        }
                    }
                    sqlite_conn.Close();
                }
            }
            else
            {
                using (MySqlConnection mysql_conn = new MySqlConnection("server=" + config.mysql.host + ";uid=" + config.mysql.username + ";PASSWORD=" + config.mysql.password + "; database =" + config.mysql.database + "; "))
                using (MySqlCommand mysql_cmd = new MySqlCommand("", mysql_conn))
                {
                    mysql_conn.Open();
                    mysql_cmd.CommandText = "Create Table if not exists products(itemCode text, sku text, batch text, mrp double, expiryDate text, mfgDate text, barcode1 text, barcode2 text, optional1 text, optional2 text, obatch text);";
                    mysql_cmd.ExecuteNonQuery();
                    using (var msyql_tran = mysql_conn.BeginTransaction())
                    {
                        try
                        {
                            mysql_cmd.CommandText = "Delete from products;";
                            mysql_cmd.ExecuteNonQuery();
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                mysql_cmd.CommandText = "insert into products(itemCode, sku, batch, mrp, expiryDate, mfgDate, barcode1, barcode2, optional1, optional2, obatch) " +
                                    "values(@itemCode, @sku, @batch, @mrp, @expiryDate, @mfgDate, @barcode1, @barcode2, @optional1, @optional2, @obatch); ";
                                mysql_cmd.Parameters.Clear();
                                mysql_cmd.Parameters.AddWithValue("@itemCode", Convert.ToString(dr["PKProdID"]));
                                mysql_cmd.Parameters.AddWithValue("@sku", FormatedStr(dr["NameToDisplay"], false));
                                mysql_cmd.Parameters.AddWithValue("@batch", FormatedStr(Regex.Replace(dr["Batch"].ToString(), @"[^\w\d]", string.Empty), false));
                                mysql_cmd.Parameters.AddWithValue("@mrp", Math.Round(BrironexConvert.ToDecimal(dr["LotMRP"]), 2));
                                mysql_cmd.Parameters.AddWithValue("@expiryDate", FormatedDate(dr["ExpiryDate"]));
                                mysql_cmd.Parameters.AddWithValue("@mfgDate", FormatedDate(dr["MfgDate"]));
                                mysql_cmd.Parameters.AddWithValue("@barcode1", Convert.ToString(dr["Barcode"]));
                                mysql_cmd.Parameters.AddWithValue("@barcode2", "");
                                mysql_cmd.Parameters.AddWithValue("@optional1", "");
                                mysql_cmd.Parameters.AddWithValue("@optional2", "");
                                mysql_cmd.Parameters.AddWithValue("@obatch", FormatedStr(dr["Batch"], false));
                                mysql_cmd.ExecuteNonQuery();
                            }
                            msyql_tran.Commit();
                        }
                        catch (Exception ex)
                        {
                            msyql_tran.Rollback();
                            ErrorMsg = ex.Message;
                            GlobalError.ErrorHandling(ex: ex, strMessage: ex.Message, strProcedureName: "blAllScan_blExportProductDB");
                        }
                    }
                    mysql_conn.Close();
                }
            }
            return ErrorMsg;
        }

        /// <summary>
        /// Sends the detail dataset to the stored procedure with the user id taken from the global
        /// system definition, not from this instance's objSystemDef.
        /// </summary>
        public void blAddCheckTrnDtl(DataSet dsDetail)
        {
            string[] arrParameterName = new string[] { "FKUserID" };
            object[] arrValue = new object[] { General.objSystemDef.UserID };
            GlobalConnection.SetAddDataXML("uspAddCheckTrnDtl", dsDetail, arrParameterName, arrValue, ConnectionString);
        }

        public DataSet blGetCheckTrnDtl()
        {
            return GlobalConnection.GetDataSet("uspGetCheckTrnDtl", ConnectionString);
        }

        /// <summary>
        /// Both ids are passed as stored procedure parameters named FKSeriesID and FKID.
        /// </summary>
        public DataSet blGetCheckedDtl(long FKSeriesID, long FKID)
        {
            string[] arrParameterName = new string[] { "FKSeriesID", "FKID" };
            object[] arrValue = new object[] { FKSeriesID, FKID };
            return GlobalConnection.GetDataSet("uspGetCheckedDtl", arrParameterName, arrValue, ConnectionString);
        }

        /// <summary>
        /// Tries 14 ports in a fixed order and stops at the first one whose /health endpoint
        /// returns 200. A refused connection, a timeout or a non-2xx status throws and moves to the
        /// next port. It expects UrltoConnect to hold the bare base address, because the chosen
        /// port is appended to whatever is there.
        /// </summary>
        private void CheckHealth()
        {
            string[] Ports = new string[] { "27279", "15559", "18889", "21999", "22101", "22102", "22103", "22104", "22105", "22106", "22107", "22108", "22109", "22110" };
            foreach(string i in Ports)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(UrltoConnect + i + "/health");
                    request.ContentType = "application/json";
                    request.Method = "GET";
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    if(response.StatusCode==HttpStatusCode.OK)
                    {
                        Port = i;
                        break;
                    }
                }
                catch
                {
                    continue;
                }
            }
            UrltoConnect =  UrltoConnect + Port;
        }

        /// <summary>
        /// Posts JSON to the base URL plus the endpoint path. Success is judged only by the word
        /// "success" appearing anywhere in the body. Failures carry either "code description" from
        /// an error body, the raw body, or the exception message, because HttpWebRequest throws on
        /// non-2xx statuses. Each call overwrites a per-endpoint log file with the response or the
        /// exception.
        /// </summary>
        private ResponseModel Request(string ALLSCANURL, object DataString, string FileName, string WriteFileName, string Token = "")
        {
            ResponseModel objResponse = new ResponseModel();
            ALLSCANURL = ALLSCANURL + FileName;
            StreamReader reader;
            string fileWriteMsg = "";

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ALLSCANURL);

            try
            {
                if (Token != "")
                {
                    request.Headers.Add("Authorization", "Bearer " + Token);
                }
                request.ContentType = "application/json";
                request.Method = "POST";
                // The timeout is 1,000,000 ms, about 16.7 minutes, so a server that does not
                // answer blocks the caller that long.
                request.Timeout = 1000000;
                Stream uploadStream = default(Stream);
                if (DataString != null)
                {
                    // A null body sends ContentLength 0 and never opens the request stream.
                    byte[] dataBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(DataString));
                    request.ContentLength = dataBytes.Length;
                    uploadStream = request.GetRequestStream();
                    uploadStream.Write(dataBytes, 0, dataBytes.Length);
                }
                else
                {
                    request.ContentLength = 0;
                }

                WebResponse response = request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                string jsonResponse = reader.ReadToEnd();
                reader.Close();
                if (uploadStream != null)
                {
                    uploadStream.Close();
                }
                if (jsonResponse.Contains("success"))
                {
                    objResponse.Status = en_status.ok.ToString();
                    objResponse.Data = jsonResponse;
                }
                else
                {
                    objResponse.Status = en_status.fail.ToString();
                    // Only bodies containing "description" are parsed as ErrorRes; other failure
                    // bodies are kept whole, which is what the 102 check in blAllScanLogin relies
                    // on.
                    if (jsonResponse.Contains("description"))
                    {
                        ErrorRes BLRes = JsonConvert.DeserializeObject<ErrorRes>(jsonResponse);
                        objResponse.Message = BLRes.error.code + " " + BLRes.error.description;
                    }
                    else
                    {
                        objResponse.Message = jsonResponse;
                    }
                }
                fileWriteMsg += jsonResponse;
            }
            catch (Exception ex)
            {
                objResponse.Status = en_status.fail.ToString();
                objResponse.Message = ex.Message;
                fileWriteMsg += "Data String:" + LogData(DataString) + " AllSanURL:" + ALLSCANURL + " Exception:" + ex.ToString();
            }

            if (DataString != null)
            {
                // The masked request body is written to a file named after the endpoint plus
                // ".json" in the current working directory, not in the executable folder.
                JsonWrite(WriteFileName, LogData(DataString));
            }
            TextWriter tw = new StreamWriter(SystemClass.General.gblstrExecutableDir + @"\AllScan" + WriteFileName + ".txt", false);
            tw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + fileWriteMsg);
            tw.Close();
            return objResponse;
        }

        /// <summary>
        /// A null argument gives the JSON text "null". Otherwise only a top-level "password"
        /// property is replaced with "****" before logging.
        /// </summary>
        private string LogData(object DataString)
        {
            if (DataString == null)
            {
                return JsonConvert.SerializeObject(DataString);
            }
            JObject jo = JObject.FromObject(DataString);
            if (jo["password"] != null)
            {
                jo["password"] = "****";
            }
            return jo.ToString(Formatting.None);
        }

        /// <summary>
        /// Turns a date into MM-yyyy, so March gives "03-" and November gives "11-" followed by the
        /// four-digit year. An empty value is returned as its own string, which is "" for DBNull.
        /// Parsing uses Convert.ToDateTime and the current culture.
        /// </summary>
        private string FormatedDate(object str)
        {
            if (BrironexConvert.ToString(str).Length > 0)
            {
                DateTime ExpDate = Convert.ToDateTime(str.ToString());
                return ExpDate.Month <= 9 ? "0" + ExpDate.Month.ToString() + "-" + ExpDate.Year.ToString() : ExpDate.Month.ToString() + "-" + ExpDate.Year.ToString();
            }
            else return str.ToString();
        }

        /// <summary>
        /// The path is relative, so the file lands in the process's current working directory.
        /// </summary>
        private void JsonWrite(string FileName, string str)
        {
            FileName += ".json";
            TextWriter twi = new StreamWriter(FileName, false);
            twi.WriteLine(str);
            twi.Close();
        }

        /// <summary>
        /// Sends a GET with no body. On a success body it fills output; otherwise output is left
        /// unchanged, null in the shown caller. Error bodies are always parsed as ErrorRes.
        /// Exceptions return the full ex.ToString(), not just the message. The log file also
        /// records the requested URL.
        /// </summary>
        private string GetOutput(string ALLSCANURL, ref SearchResult output, string FileName, string WriteFileName, string Token = "")
        {
            ALLSCANURL = ALLSCANURL + FileName;
            StreamReader reader;
            string methodtype = "GET";
            string fileWriteMsg = "";
            string errorMsg="";

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ALLSCANURL);
            if (Token != "")
            {
                request.Headers.Add("Authorization", "Bearer " + Token);
            }
            request.ContentType = "application/json";
            request.Method = methodtype;

            try
            {
                WebResponse response = request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                string jsonResponse = reader.ReadToEnd();
                reader.Close();
                if (jsonResponse.Contains("success"))
                {
                    output = JsonConvert.DeserializeObject<SearchResult>(jsonResponse);
                }
                else
                {
                    ErrorRes BLRes = JsonConvert.DeserializeObject<ErrorRes>(jsonResponse);
                    errorMsg = BLRes.error.code + " " + BLRes.error.description;
                }
                fileWriteMsg += jsonResponse;
            }
            catch (Exception ex)
            {
                errorMsg= ex.ToString();
                fileWriteMsg += ex.ToString();
            }

            TextWriter tw = new StreamWriter(SystemClass.General.gblstrExecutableDir + @"\AllScan" + WriteFileName + ".txt", false);
            tw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + ALLSCANURL + Environment.NewLine + fileWriteMsg);
            tw.Close();
            return errorMsg;
        }
    }

    /// <summary>
    /// Serialized as-is by JsonConvert, so these property names, including client_type, are the
    /// JSON keys the register endpoint receives.
    /// </summary>
    public class Register
    {
        public string name { get; set; }
        public string address { get; set; }
        public string phone1 { get; set; }
        public string phone2 { get; set; }
        public string email1 { get; set; }
        public string email2 { get; set; }
        public string gst { get; set; }
        public string pan { get; set; }
        public string dl1 { get; set; }
        public string dl2 { get; set; }
        public string dl3 { get; set; }
        public string dl4 { get; set; }
        public string erpCode { get; set; }
        public string clientId { get; set; }
        public string installationId { get; set; }
        public string client_type { get; set; }
        public string password { get; set; }
    }

    /// <summary>
    /// Body of /user/login. The password here is masked as "****" in the request log by LogData.
    /// </summary>
    public class Login
    {
        public string installationId { get; set; }
        public string erpCode { get; set; }
        public string clientId { get; set; }
        public string password { get; set; }
    }

    public class Logout
    {
        public string installationId { get; set; }
        public string clientId { get; set; }
    }

    /// <summary>
    /// module_type is sent to /scan/start-session; blSearch sends the same key together with a
    /// session id.
    /// </summary>
    public class StartSession
    {
        public string module_type { get; set; }
    }
}
