using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Net;
using System.Text;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
using BL.Main;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Net.Http;
using C1.C1Zip;

namespace BL.Reports
{
    /// <summary>
    /// Extends blReports, which supplies the grid set-up members (SetParamList, SetColumnList,
    /// AddParam, AddColumn) and ConnectionString, objSystemDef and objReturnTypes. One instance
    /// keeps the credentials of both services in fields once they are loaded. The upload and cancel
    /// methods therefore only work on an instance on which a credential load has already run; the
    /// blAuto methods run that load themselves at their start.
    /// </summary>
    class blEInvoice : blReports
    {
        /// <summary>
        /// Credentials of the first service and of the file-upload path.
        /// blCMSLogin.blGetLoginDetail fills them all through ref arguments, called from
        /// GetAPICredentials and IsCMSApplicable, and they stay empty until one of those runs. The
        /// user IDs and passwords go into the request URLs of LoginCompuTax and the later calls.
        /// CMSEInvPwd is the registration password that blCheckPassword compares. The three
        /// Brironex values are used by blGenerateBrironexJSon and by blCancelIRN when IsBrironex is
        /// set.
        /// </summary>
        string CMSUserID = "", CMSpassword = "", EwayUserID = "", EwayPassword = "", CMSEInvPwd = "", BrironexUserID = "", BrironexPassword = "", BrironexPath = "";
        /// <summary>
        /// CMSEInvValidTill is an input to the generated registration password and also the start
        /// of its 30-day grace period in blCheckPassword. CMSEInvEffDate is the earliest FromDate
        /// for which blGetDataToUpload returns data. As fields, both hold DateTime.MinValue until a
        /// credential load sets them.
        /// </summary>
        DateTime CMSEInvValidTill, CMSEInvEffDate;
        /// <summary>
        /// IsCMS is passed by ref to every credential load. When it is false, GetAPICredentials no
        /// longer requires the four user and password fields, and blCheckPassword builds its user
        /// ID from RegSrNo instead of CMSUserID. IsDemo selects the prod=0 or prod=1 suffix that
        /// SetURL adds to each request URL of the first service; it is initialized to false.
        /// </summary>
        bool IsCMS = true, IsDemo = false;

        /// <summary>
        /// Message set that the blAuto methods return, filled through blSetErrorMessage. It is
        /// replaced with a new instance by both GetAPICredentials overloads, by blCancelIRN(string,
        /// ref string) and by the multi-row path of blAutoCancelIRNByRpt. It therefore holds only
        /// messages raised since the last of those calls, and the Messages.Count checks in the
        /// cancel flows rely on that reset.
        /// </summary>
        dsMessage dsMessages;

        public blEInvoice() : base()
        {
        }
        /// <summary>
        /// Hands the connection string, system definition and return types to blReports. The same
        /// three values are passed on to every helper business object this class creates, such as
        /// blCMSLogin, blGeneral, blUpdateEWayBills and the transaction classes.
        /// </summary>
        public blEInvoice(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Fetches the candidate documents for the grid from uspGetEWayBillDtl, filtered by date
        /// range, party, transaction type, status and the two filter tables. blGetDataToUpload uses
        /// the same call. The first table of the result is what every generate and cancel method
        /// here reads by column name (TranAlias, EntryNoSNo, PKID, FKSeriesID, IRN, the address and
        /// transport fields), so those names must stay as the builders expect.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, Int64 PerDayLimit, string transType, string Transaction, Int64 FKPartyID, string Generate, Int64 FKID, Int64 FKSeriesID, string RptType, DataTable SeriesFilter, DataTable DeliveryStatus)
        {
            // Names and values are paired by position, 13 of each, so the two arrays must keep the
            // same order. FKUserID is not a method argument: it is the current user from
            // objSystemDef, placed fourth.
            string[] aParaName = { "FromDate", "ToDate", "PerDayLimit", "FKUserID", "TransType", "Transaction", "FKPartyID", "Generate", "FKID", "FKSeriesID", "RptType" ,"SeriesFilter" , "DeliveryStatus"};
            Object[] aParaValue = { FromDate, ToDate, PerDayLimit, objSystemDef.UserID, transType, Transaction, FKPartyID, Generate, FKID, FKSeriesID, RptType, SeriesFilter , DeliveryStatus};

            // GetDataSet receives the procedure name, the paired arrays and this object's
            // connection string. The document rows come back in the first table of the DataSet.
            return SystemClass.GlobalConnection.GetDataSet("uspGetEWayBillDtl", aParaName, aParaValue, this.ConnectionString);
        }

        
        /// <summary>
        /// Registers the report's filter controls: date range, transaction type, customer, vendor,
        /// status, series filter and delivery status filter. Each uses the base AddParam, called
        /// after the base class has built its own list.
        /// </summary>
        public override void  SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            this.AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true);
            this.AddParam("cboTranType", "ComboBox", typeof(string), "rtabHome", "rgb2", 3, 2, "Transaction", 80, 210, true);
            this.AddParam("cboCustomer", "cboCustomer", typeof(Int64), "rtabHome", "rgb2", 4, 3, "Party", 80, 210, true);
            this.AddParam("cboVendor", "cboVendor", typeof(Int64), "rtabHome", "rgb2", 5, 4, "Party", 80, 210, true);
            this.AddParam("cboStatus", "ComboBox", typeof(string), "rtabHome", "rgb2", 6, 5, "Status", 80, 100, true);

            this.AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb3", 7, 6, "Series", 150, 100, true);
            this.AddParam("btnDeliveryStatusFilter", "btnDeliveryStatusFilter", typeof(string), ReportFlag, "rgb3", 8, 7, "Delivery Status", 150, 100, true);

            // ParamCount is assigned by hand rather than counted from the AddParam calls above, so
            // adding or removing a filter means revisiting this number.
            this.ParamCount = 8;
        }

        /// <summary>
        /// Defines the grid columns in display order. Each call takes the next value of cnt, so
        /// positions run 0, 1, 2 and so on, and inserting a column shifts every later one. Field
        /// names must match columns returned by uspGetEWayBillDtl. Several of them are also read by
        /// name when requests are built, so renaming one here alone is not enough.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int cnt = 0;
            // The Select column is the check box behind every processing method in this class.
            // They all pick rows with the filter expression ISnull(Select,False)=true, which
            // treats a null cell as unchecked.
            AddColumn("Select", "Select", 8, true, true, DBNull.Value, typeof(bool), cnt++, false, false, System.DBNull.Value, false);
            AddStringColumn("EntryNoSNo", "EntryNo", 10, true, true, cnt++);
            AddDateColumn("EntryDate", "EntryDate", 12, true, true, cnt++);
            AddStringColumn("TranAlias", "TranAlias", 10, true, true, cnt++);
            AddAmountColumn("GrossAmt", "GrossAmt", 15, true, true, cnt++, false, false, "", false);
            AddAmountColumn("TaxAmt", "TaxAmt", 15, false, false, cnt++, true, true, "", false);
            AddAmountColumn("NetAmt", "NetAmt", 15, true, true, cnt++, false, false, "", false);
            AddStringColumn("Party", "Party", 20, true, true, cnt++);
            AddStringColumn("PartyAlias", "PartyAlias", 15, true, true, cnt++);
            AddStringColumn("Address", "Address*", 20, true, true, cnt++);
            AddStringColumn("Station", "Station*", 15, true, true, cnt++);
            AddStringColumn("PartyState", "PartyState*", 15, true, true, cnt++);
            AddStringColumn("Pincode", "Pincode*", 10, true, true, cnt++);
            AddStringColumn("Email", "Email", 20, true, true, cnt++);
            AddStringColumn("Phone", "Phone*", 20, true, true, cnt++);
            AddStringColumn("GSTNo", "GSTIN*", 20, true, true, cnt++);
            
            AddStringColumn("AckNo", "AckNo", 20, true, true, cnt++);
            AddDateColumn("AckDt", "AckDate", 12, true, true, cnt++);
            AddStringColumn("Irn", "IRN", 70, true, true, cnt++);
            AddStringColumn("EInvStatus", "IRN Status", 20, true, true, cnt++,System.DBNull.Value,true);
            AddDateColumn("EInvCancelIRNDate", "IRN Cancel Date", 15, true, true, cnt++);

            AddStringColumn("EInvEwbNo", "EwaybillNo", 20, true, true, cnt++);
            AddDateColumn("EInvEwbDt", "EwaybillDate", 12, true, true, cnt++);
            AddStringColumn("EWayStatus", "Eway Status", 15, true, true, cnt++);
            AddDateColumn("EWBCancelDate", "Eway Cancel Date", 20, true, true, cnt++);
            
            AddStringColumn("EInvUser", "User", 15, true, true, cnt++);
            AddDateColumn("EInvDateModified", "DateModified", 12, true, true, cnt++);
            AddStringColumn("EInvoiceRemark", "Invoice Remark", 20, true, true, cnt++);
            AddStringColumn("CancelRemark", "Cancel Remark", 20, true, true, cnt++);
            AddStringColumn("TrnStatus", "TrnStatus", 20, false, false, cnt++,System.DBNull.Value, true);
            AddStringColumn("DeliveryStatus", "Delivery Status", 20, true, true, cnt++);
            // blValidateInvoice reads ProductHSNLenODD and appends any text in it to the
            // validation message, as the list of HSN entries to check in the master.
            AddStringColumn("ProductHSNLenODD", "ProductHSNLenODD", 20, false, false, cnt++);
        }
        
        /// <summary>
        /// Checks one grid row for the fields a request needs. It returns a message naming the
        /// faulty ones, or an empty string when nothing is found. Missing-value checks and format
        /// checks go into one comma-separated list ending in ' Not Proper.', and the HSN list from
        /// ProductHSNLenODD follows as a separate paragraph.
        /// </summary>
        public string blValidateInvoice(DataRow dr)
        {
            string strInValid = "";

            if (dr["BranchGSTIN"].ToString().Trim() == "")
                strInValid = strInValid + "From GSTIN,";
            if (GeneralClass.BrironexConvert.ToString(dr["FromPlace"]) == "")
                strInValid = strInValid + "From Station,";
            if (GeneralClass.BrironexConvert.ToString(dr["FromPin"]).Trim() == "")
                strInValid = strInValid + "From PinCode,";
            if (GeneralClass.BrironexConvert.ToString(dr["FromStateCode"]) == "")
                strInValid = strInValid + "From StateCode,";
            if (GeneralClass.BrironexConvert.ToString(dr["Pincode"]).Trim() == "")
                strInValid = strInValid + "Party PinCode,";
            if (GeneralClass.BrironexConvert.ToString(dr["PartyStateCode"]) == "")
                strInValid = strInValid + "Party StateCode,";
            if (GeneralClass.BrironexConvert.ToString(dr["Address"]) == "")
                strInValid = strInValid + "Party Address,";

            // Phone numbers are optional: only a non-empty value is tested. It must be 6 to 12
            // digits with nothing else, so a value such as 12345 67890 (with a space) or one with
            // a leading plus sign is reported.
            if(GeneralClass.BrironexConvert.ToString(dr["FromPhone"]) != "")
            { 
                if (!Regex.IsMatch(GeneralClass.BrironexConvert.ToString(dr["FromPhone"]), @"^[0-9]{6,12}$"))
                    strInValid = strInValid + "Company Phone No.,";
            }

            if (GeneralClass.BrironexConvert.ToString(dr["Phone"]) != "")
            {
                if (!Regex.IsMatch(GeneralClass.BrironexConvert.ToString(dr["Phone"]), @"^[0-9]{6,12}$"))
                    strInValid = strInValid + "Party Phone No.,";
            }

            // The company email test only needs text, an at sign, and a domain of letters, digits,
            // dots and hyphens, so a value like a@b passes here.
            if (GeneralClass.BrironexConvert.ToString(dr["FromEmail"]) != "")
            {
                if (!Regex.IsMatch(GeneralClass.BrironexConvert.ToString(dr["FromEmail"]), @"^[a-zA-Z0-9+_.-]+@[a-zA-Z0-9.-]+$"))
                    strInValid = strInValid + "Company Email,";
            }

            if (GeneralClass.BrironexConvert.ToString(dr["Email"]) != "")
            {
                if (!Regex.IsMatch(GeneralClass.BrironexConvert.ToString(dr["Email"]), @"^[a-zA-Z0-9+_.-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,4}$"))
                    strInValid = strInValid + "Party Email,";
            }

            // Drops the trailing comma and closes the sentence: 'Party PinCode,Party Address,'
            // becomes 'Party PinCode,Party Address Not Proper.' followed by two line breaks, which
            // separate it from the HSN paragraph.
            if (strInValid.Length > 0)
                strInValid = strInValid.Substring(0, strInValid.Length - 1) + " Not Proper.\r\n\r\n";

            if (GeneralClass.BrironexConvert.ToString(dr["ProductHSNLenODD"]).Trim().Length > 0)
                strInValid = strInValid + "Following HSN Length Not Valid:\r\n\r\n" + GeneralClass.BrironexConvert.ToString(dr["ProductHSNLenODD"]).Trim() + "\r\n\r\nPlease Check HSN Code in Master.";
     
            // An empty result is the only sign of a valid row; any problem, including an HSN-only
            // one, gives non-empty text.
            return strInValid;
        }

        /// <summary>
        /// Fetches the item lines of one document from uspGetEWayBillItem, keyed by the document's
        /// PKID, series and TranAlias together with the current user. SetDataEInvoice and
        /// DORBENORSetDataEInvoice read the first table of the result.
        /// </summary>
        private DataSet GetTransDetail(Int64 TrnPKID, Int64 FKSeriesID, string TranAlias)
        {
            string[] aParaName = { "FKUserID", "TrnPKID", "FKSeriesID", "TranAlias" };
            Object[] aParaValue = { objSystemDef.UserID, TrnPKID, FKSeriesID, TranAlias };

            return SystemClass.GlobalConnection.GetDataSet("uspGetEWayBillItem", aParaName, aParaValue, this.ConnectionString);
        }

        /// <summary>
        /// Loads the credentials, then returns the grid data only when FromDate is on or after the
        /// effective date loaded with them; otherwise it returns null, which callers must handle.
        /// For example, with an effective date on day 10 of a month, a range starting on day 9
        /// gives null even when ToDate is later.
        /// </summary>
        public DataSet blGetDataToUpload(DateTime FromDate, DateTime ToDate, long PerDayLimit, string transType, string Transaction, long FKPartyID, string Generate, long FKID, long FKSeriesID, string RptType,DataTable SeriesFilter, DataTable DeliveryStatus)
        {
            DataSet dsEWayBills = null;

            // Called here to fill CMSEInvEffDate; the data below is loaded whether or not it
            // returns true.
            GetAPICredentials();

            if (FromDate.Date >= this.CMSEInvEffDate.Date)
            {
                dsEWayBills = blViewData(FromDate, ToDate, PerDayLimit, transType, Transaction, FKPartyID, Generate, FKID, FKSeriesID, RptType, SeriesFilter, DeliveryStatus);
            }

            return dsEWayBills;
        }

        /// <summary>
        /// Loads the first service's credentials, dates, Brironex settings and IsCMS into the
        /// fields, and starts a fresh dsMessages. It returns false, with one message recorded, only
        /// when IsCMS is set and any of the CMS or e-way user ID or password is empty. CMSEInvPwd
        /// and the Brironex values are not part of this test.
        /// </summary>
        public bool GetAPICredentials()
        {
            dsMessages = new dsMessage();

            BL.GST.blCMSLogin objblogin = new BL.GST.blCMSLogin(ConnectionString, objSystemDef, objReturnTypes);
            objblogin.blGetLoginDetail("CMSE", ref CMSUserID, ref CMSpassword, ref EwayUserID, ref EwayPassword, ref CMSEInvPwd, ref CMSEInvValidTill, ref CMSEInvEffDate, ref BrironexUserID, ref BrironexPassword, ref BrironexPath, ref IsCMS);

            if (IsCMS && (CMSUserID == "" || CMSpassword == "" || EwayUserID == "" || EwayPassword == ""))
            {
                blSetErrorMessage(dsMessages, "API login credentials are not defined", "EWay Bills");
                // AcceptChanges commits the pending rows of dsMessages; committed rows still count
                // in Messages.Count.
                dsMessages.AcceptChanges();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Refreshes the same fields as GetAPICredentials and returns IsCMS. It leaves dsMessages
        /// untouched and does no completeness check.
        /// </summary>
        public bool IsCMSApplicable()
        {
            BL.GST.blCMSLogin objblogin = new BL.GST.blCMSLogin(ConnectionString, objSystemDef, objReturnTypes);
            objblogin.blGetLoginDetail("CMSE", ref CMSUserID, ref CMSpassword, ref EwayUserID, ref EwayPassword, ref CMSEInvPwd, ref CMSEInvValidTill, ref CMSEInvEffDate, ref BrironexUserID, ref BrironexPassword, ref BrironexPath, ref IsCMS);
            return IsCMS;
        }

        /// <summary>
        /// Returns the status of the first service's login and leaves the token to use in the ref
        /// token argument. A cached token for the branch is reused while its stored ValidTill is in
        /// the future. Otherwise it logs in, validates the new token with ValidateCompuTax, and
        /// caches it only when both steps report validated. When validation fails or an exception
        /// occurs, token is cleared and strLoginError carries the reason; callers still check that
        /// the status is validated.
        /// </summary>
        public string LoginCompuTax(string CMSUserID, string CMSpassword, string EwayUserID, string EwayPassword, ref string token,ref string strLoginError)
        {
            // Per-branch cache key: BranchNo 3 gives '/03' and the parameter group
            // 'CompuTaxToken/03'. A three-digit branch number is used as it is.
            string strHubID = "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');

            string status = "";
            bool isGenerate = true;

            BL.Main.blGeneral objGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // Reads the saved token group for this branch. The 0 argument matches the one used
            // when blSetRptParameter stores the group below.
            DataSet dsRptParameter = objGeneral.GetRptParameter("CompuTaxToken" + strHubID, 0);

            // When the cache group has rows, its Token and ValidTill entries are read. ValidTill
            // starts at the current time, so a group without a ValidTill row counts as expired and
            // forces a new login.
            if (dsRptParameter != null && dsRptParameter.Tables.Count>0 && dsRptParameter.Tables[0].Rows.Count>0)
            {
                DateTime ValidTill = System.DateTime.Now;
                foreach (DataRow dr in dsRptParameter.Tables[0].Rows)
                {
                    if (dr["ParameterName"].ToString() == "Token")
                        token = dr["ParameterValue"].ToString();
                    else if (dr["ParameterName"].ToString() == "ValidTill")
                        ValidTill = GeneralClass.BrironexConvert.ToDateTime(dr["ParameterValue"]);

                }
                // A cached token is reused only while ValidTill is strictly in the future and the
                // token is non-empty. In that case status is set to 'validated' directly and no
                // request is sent. If the group has no rows at all, isGenerate stays true.
                if (ValidTill <= System.DateTime.Now || token == "")
                {
                    isGenerate = true;
                }
                else
                {
                    isGenerate = false;
                    status = "validated";
                }
            }

            if (isGenerate == true)
            {
                string techType = "LoginCompuTax";
                string strFileName = "";
                string strFilePath = "";

                // Only & and # are percent-encoded, because either would otherwise end the query
                // parameter or start a URL fragment. The parameters are local copies, so the
                // caller's password strings are unchanged.
                CMSpassword = CMSpassword.Replace("&", "%26");
                EwayPassword = EwayPassword.Replace("&", "%26");
                CMSpassword = CMSpassword.Replace("#", "%23");
                EwayPassword = EwayPassword.Replace("#", "%23");
                // The trailing '&' leaves room for the prod flag that SetURL appends, which gives
                // a URL ending in 'App=EInv&prod=1' when IsDemo is false.
                string loginURL = "https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?action=login&userid=" + CMSUserID + "&password=" + CMSpassword + "&App=EInv&";
                loginURL = SetURL(loginURL);
                string method = "GET";
                string strResponse = "";

                try
                {
                    String accept = "application/json";
                    String client = "brironex";

                    HttpWebRequest httpWebRequest =
                        (HttpWebRequest)WebRequest.Create(loginURL);
                    httpWebRequest.Accept = accept;
                    httpWebRequest.Headers.Add("client", client);

                    httpWebRequest.Method = method;

                    // GetResponse throws a WebException for error status codes as well as for
                    // network failures. The catch below turns either into an empty token, with the
                    // exception text as the status.
                    WebResponse response = httpWebRequest.GetResponse();
                    var streamReader = new StreamReader(response.GetResponseStream());
                    strResponse = streamReader.ReadToEnd();

                    CompuTaxResponse objLogin = JsonConvert.DeserializeObject<CompuTaxResponse>(strResponse);
                    token = objLogin.token;
                    status = objLogin.status;

                    // A freshly issued token is checked at once with ValidateCompuTax. If that
                    // call does not report validated, the token is cleared and the validation
                    // status and error replace the login result, so nothing unvalidated is cached.
                    if (status.ToLower() == "validated" && token != "")
                    {
                        string validError = "";
                        CompuTaxResponse objValidate = ValidateCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, token, ref validError);
                        if (objValidate.status != null && objValidate.status.ToLower() == "validated")
                        {

                        }
                        else
                        {
                            token = "";
                            status = objValidate.status;
                            strLoginError = objValidate.error;
                        }
                    }

                    // Caches the token with ValidTill set to the current time plus 5.5 hours. This
                    // comparison is case-sensitive, so only an exact 'validated' status is cached.
                    if (token != "" && status == "validated")
                    {
                        object[] aRptValue = { token, System.DateTime.Now.AddHours(5.5) };
                        string[] aRptName = { "Token", "ValidTill" };

                        // Saves the two name/value pairs under the same group name and 0 that
                        // GetRptParameter read above, so the next call within 5.5 hours can skip
                        // the login request.
                        objGeneral.blSetRptParameter(aRptName, aRptValue, "CompuTaxToken" + strHubID, 0, false);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including a JSON parse failure, clears the token and puts the
                    // full exception text into both status and strLoginError.
                    token = "";
                    status = ex.ToString();
                    strLoginError = ex.ToString();
                }

                // The log file is deleted before the append-mode writer opens it, so it holds only
                // the entry of the latest login that went to the service.
                if (File.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt"))
                {
                    File.Delete(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt");
                }
                if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                {
                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                }
                // Masks the password before logging by replacing the escaped form that was put
                // into the URL. The search text includes the surrounding '&password=' and '&', so
                // it matches exactly that query parameter.
                string logURL = loginURL.Replace("&password=" + CMSpassword + "&", "&password=****&");
                // The entry records the time, the masked URL, the status, the token and the raw
                // response.
                TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt", true);
                writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + techType + "LoginURL:" + logURL + "Status:" + status + "token" + token + "Response:" + GeneralClass.BrironexConvert.ToString(strResponse));
                writer.Close();
            }
            return status;
        }

        /// <summary>
        /// Sends the token, branch GSTIN and e-way credentials to the validateuser action and
        /// returns the parsed response. When the request or parsing fails, the result is the
        /// default new instance with a null status, which the callers treat as not validated, and
        /// strValidError holds the exception text.
        /// </summary>
        public CompuTaxResponse ValidateCompuTax(string CMSUserID, string CMSpassword, string EwayUserID, string EwayPassword, string token, ref string strValidError)
        {
            string techType = "ValidateCompuTax";
            string strRequest = "";
            string validResponse = "";

            CMSpassword = CMSpassword.Replace("&", "%26");
            EwayPassword = EwayPassword.Replace("&", "%26");
            CMSpassword = CMSpassword.Replace("#", "%23");
            EwayPassword = EwayPassword.Replace("#", "%23");
            CompuTaxResponse objValidate = new CompuTaxResponse();
            // This URL carries EwayPassword rather than CMSpassword. The GSTIN comes from
            // objSystemDef.BranchGSTIN, trimmed.
            string validURL = "https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?action=einv_validateuser&userid=" + CMSUserID + "&gstin=" + objSystemDef.BranchGSTIN.Trim() + "&uid=" + EwayUserID + "&password=" + EwayPassword + "&token=" + token + "&App=EInv&";
            validURL = SetURL(validURL);
            string method = "GET";

            try
            {
                String accept = "application/json";
                String client = "brironex";

                HttpWebRequest httpWebRequest =
                    (HttpWebRequest)WebRequest.Create(validURL);
                httpWebRequest.Accept = accept;
                httpWebRequest.Headers.Add("client", client);

                httpWebRequest.Method = method;

                WebResponse response = httpWebRequest.GetResponse();
                var streamReader = new StreamReader(response.GetResponseStream());
                validResponse = streamReader.ReadToEnd();

                // If the body is not JSON of this shape, parsing throws, and the default object
                // created above is returned together with the exception text.
                objValidate = JsonConvert.DeserializeObject<CompuTaxResponse>(validResponse);
            }
            catch (Exception ex)
            {
                strValidError = ex.ToString();
                strValidError = ex.ToString();
            }

            // As in LoginCompuTax, the log file is recreated on each call. The e-way password is
            // masked before the URL is written, along with the token and the raw response.
            if (File.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt"))
            {
                File.Delete(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt");
            }
            if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
            {
                Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
            }
            string logURL = validURL.Replace("&password=" + EwayPassword + "&", "&password=****&");
            TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt", true);
            writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + techType + "Token:"+ GeneralClass.BrironexConvert.ToString(token)+"ValidateURL:" + logURL + "Responsev:" + GeneralClass.BrironexConvert.ToString(validResponse));
            writer.Close();

            return objValidate;
        }

        /// <summary>
        /// Checks the registration password stored with the first service's settings against one
        /// generated from the registration details. The stored password is ignored once the current
        /// date is more than 30 days past CMSEInvValidTill. When IsCMS is true, a pass also needs a
        /// CMSUserID. It returns true only when both strings match after trimming.
        /// </summary>
        private bool blCheckPassword()
        {
            bool IsRegOk = false;

            // Grace period: the password still works on the 30th day after CMSEInvValidTill and is
            // blanked from the 31st day on, which makes the check below fail.
            if (System.DateTime.Now.Date > CMSEInvValidTill.AddDays(30).Date)
                CMSEInvPwd = "";

            if (!string.IsNullOrEmpty(CMSEInvPwd) && (!IsCMS || !string.IsNullOrEmpty(CMSUserID)))
            {
                // The user ID fed to the generator is 'E/', then the two-digit branch, '/', and
                // the CMS user ID (or RegSrNo when IsCMS is false), right-padded with zeros to 16
                // characters. Branch 3 and user 'abc' give 'E/03/abc00000000'; longer IDs are
                // passed unpadded.
                string strUserID = "E/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "/";

                // Removes an 'M/S' marker from the registered name, along with the character
                // before it, and collapses the spaces around it: 'ABC M/S XYZ' becomes 'ABC' + ' '
                // + ' XYZ' and then 'ABC XYZ'. The three Replace passes shrink a run of up to
                // eight spaces to one (8, 4, 2, 1). A marker at the very start leaves one leading
                // space.
                string strRegTo = objSystemDef.RegTo;
                int iLoc = strRegTo.IndexOf("M/S");
                if (iLoc != -1)
                {
                    strRegTo = (iLoc>0?strRegTo.Substring(0, iLoc-1):"") + " " + strRegTo.Substring(iLoc + 3);
                }
                strRegTo = strRegTo.Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");

                if (IsCMS)
                {
                    // With IsCMS the CMS user ID completes the user ID, otherwise the registration
                    // serial number does, so the same installation expects different passwords in
                    // the two modes.
                    strUserID += CMSUserID;
                }
                else
                {
                    strUserID += objSystemDef.RegSrNo;
                }

                // The generator gets the registration serial, normalized name, address and
                // station, the padded user ID, and the fixed product tag 'CMSE1.1', with
                // CMSEInvValidTill as both date arguments. Changing any of these inputs changes
                // the expected password.
                string strCheckString = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, strRegTo, objSystemDef.RegAddress,
                            objSystemDef.RegStation, strUserID.PadRight(16, '0'), "1", "CMSE1.1", "", CMSEInvValidTill, "1", CMSEInvValidTill);

                if (!string.IsNullOrEmpty(strCheckString) && !string.IsNullOrEmpty(CMSEInvPwd) && strCheckString.Trim() == CMSEInvPwd.Trim())
                {
                    IsRegOk = true;
                }
            }
            return IsRegOk;
        }

        /// <summary>
        /// Loads the fields, then runs blCheckPassword on them; the load's own result is not part
        /// of the returned value.
        /// </summary>
        public bool blCheckEInvPwd()
        {
            GetAPICredentials();
            
            return blCheckPassword();
        }

        /// <summary>
        /// Shorthand that passes 'E' as the form type.
        /// </summary>
        public void blGenerateJSon(DataSet dsEWayBill)
        {
            blGenerateJSon(dsEWayBill, "E");
        }

        /// <summary>
        /// Writes the selected rows as one JSON array of e-invoice objects to a timestamped file in
        /// BRIRONEXTemp under the executable directory; no service is called. The table must have
        /// at least one row, since the name suffix is read from its first row even when that row is
        /// not selected. Any alias other than the four listed adds no suffix.
        /// </summary>
        public void blGenerateJSon(DataSet dsEWayBill,string FormType)
        {

           // Rows are chosen by the Select check box, with a null cell counting as unchecked. The
           // array is sized to this count, so each selected row gets one slot.
           DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

            string strFileName = "BRIRONEX_EInvoice";
            EInvoiceBillList[] eInvoiceList;
            int iRowCount = drSelRows.Length;
            eInvoiceList = new EInvoiceBillList[iRowCount];

            int i = 0;

            // The suffix depends on the first row of the whole table, selected or not. SINV, SCRN,
            // PDRN and SDRN add _Sales, _SalesCreditNote, _PurchaseDebitNote and _SalesDebitNote.
            if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
            {
                strFileName += "_Sales";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
            {
                strFileName += "_SalesCreditNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
            {
                strFileName += "_PurchaseDebitNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
            {
                strFileName += "_SalesDebitNote";
            }

            foreach (DataRow dr in drSelRows)
            {
                EInvoiceBillList objEInvoice = new EInvoiceBillList();

                SetDataEInvoice(objEInvoice, dr);
                eInvoiceList[i] = objEInvoice;
                i++;
            }

            // Serializing the array gives a JSON list with one object per selected row, in the
            // order Select returned them.
            string strEInvoice = JsonConvert.SerializeObject(eInvoiceList);

            // Appends a ddMMyyHHmmss stamp: day and month padded to two digits, the four-digit
            // year with its first two digits removed, then hour, minute and second of the current
            // time. Two calls in the same second for the same alias produce the same name, and the
            // later file overwrites the earlier.
            strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + ".json";

            if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
            {
                Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
            }
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strEInvoice);
        }

        /// <summary>
        /// Builds the same JSON array as blGenerateJSon, writes it under BrironexPath and passes
        /// the file to SeleniumAutomation.EInvoice.UplaodEInvoice. When that returns a zip path,
        /// each JSON file inside is applied to the database with blUpdateEInvoiceDtl and then
        /// removed. BrironexPath and the Brironex user and password are only filled by a credential
        /// load, so GetAPICredentials or blCheckEInvPwd must already have run on this instance.
        /// </summary>
        public void blGenerateBrironexJSon(DataSet dsEWayBill)
        {

            DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");
            EInvoiceBillList[] eInvoiceList;
            int iRowCount = drSelRows.Length;
            eInvoiceList = new EInvoiceBillList[iRowCount];
            int i = 0;

            // string.Format joins BrironexPath and the base name with a backslash, so the file
            // lands directly inside the configured folder.
            var files = string.Format("{0}\\BrironexEInvoiceBills", BrironexPath);

            if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
            {
                files += "_Sales";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
            {
                files += "_SalesCreditNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
            {
                files += "_PurchaseDebitNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
            {
                files += "_SalesDebitNote";
            }

            files = files + DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + ".json";

            foreach (DataRow dr in drSelRows)
            {
                EInvoiceBillList objEInvoice = new EInvoiceBillList();
                SetDataEInvoice(objEInvoice, dr);
                eInvoiceList[i] = objEInvoice;
                i++;
            }

            string strEInvoice = JsonConvert.SerializeObject(eInvoiceList);

            // The file is written to BrironexPath only; unlike blGenerateJSon, nothing goes to
            // BRIRONEXTemp here.
            File.WriteAllText(files, strEInvoice);

            string lastFileName = "";

            var strFilePath=SeleniumAutomation.EInvoice.UplaodEInvoice(BrironexUserID, BrironexPassword, files, ref lastFileName);

            // A non-empty lastFileName from the automation is written to the ErrBrironexEInvoice
            // file in the executable directory, replacing its previous content.
            if(lastFileName.Length > 0)
            {
                File.WriteAllText(string.Format("{0}\\ErrBrironexEInvoice", SystemClass.General.gblstrExecutableDir), lastFileName);
            }

            if (!string.IsNullOrWhiteSpace(strFilePath))
            {
                // Extraction folder: BRIRONEXTemp, plus the returned zip path without '.zip', plus
                // a time stamp, so runs at different times do not extract into the same folder.
                var strFolder = string.Format("{0}\\BRIRONEXTemp\\{1}{2}", SystemClass.General.gblstrExecutableDir,
                    strFilePath.Replace(".zip", ""), DateTime.Now.ToString("ddmmyyyyHHmmss"));

                if (!Directory.Exists(strFolder))
                {
                    Directory.CreateDirectory(strFolder);
                }

                // C1ZipFile opens the returned zip, and ExtractFolder unpacks its entries into the
                // folder just created.
                var c1Zip = new C1ZipFile(strFilePath);
                
                c1Zip.Entries.ExtractFolder(strFolder);

                // A separate instance applies the files; blUpdateEInvoiceDtl needs only the
                // connection and system definition, not this instance's credentials.
                var eInvoice = new blEInvoice(ConnectionString, objSystemDef, objReturnTypes);

                // Each extracted JSON file is read, stored through blUpdateEInvoiceDtl and
                // deleted. A parse or database failure throws out of this method and leaves the
                // remaining files in place.
                foreach (var sFile in Directory.GetFiles(strFolder, "*.json"))
                {
                    var text = File.ReadAllText(sFile);
                    eInvoice.blUpdateEInvoiceDtl(text);
                    File.Delete(sFile);
                }

                // Directory.Delete without the recursive flag only succeeds on an empty folder, so
                // any non-JSON entry in the zip makes this step throw.
                if (Directory.Exists(strFolder))
                {
                    Directory.Delete(strFolder);
                }
            }
        }

        /// <summary>
        /// Generates IRNs for the selected rows through the first service, one request per row. The
        /// steps run in order: load credentials, check the registration password, get a token
        /// (LoginCompuTax, or a fixed token for the demo account), validate it, then build, save
        /// and post each invoice. A successful response is stored with UpdateEInvoice. Each failed
        /// step records one message in dsMessages, and any exception is appended to
        /// EInvoiceError.txt and recorded too.
        /// </summary>
        public void blAutoGenerateJSon(DataSet dsEWayBill)
        {
            try
            {
                // When the credential load fails, its own message is already in dsMessages and
                // nothing else runs.
                if(GetAPICredentials())
                { 
                    if (blCheckPassword() == true)
                    {
                        string strLoginError = "";
                        string strGenerateError = "";
                        string status = "";
                        string token = "";
                        // For the demo account user ID no login request is sent: status and a
                        // fixed token are set directly, and only the validation call below reaches
                        // the service.
                        if (CMSUserID == "demoaccount")
                        {
                            status = "validated";
                            token = "YOUR_DEMO_TOKEN";
                        }
                        else
                        {
                            // LoginCompuTax returns the status text and leaves the token in token.
                            // strLoginError is filled only when validation or the request itself
                            // failed.
                            status = LoginCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, ref token, ref strLoginError);
                        }

                        if (status.ToLower() == "validated" && token != "")
                        {
                            string validError = "";
                            // Validation runs again here because a token that LoginCompuTax took
                            // from its cache has not been validated during this call.
                            CompuTaxResponse objValidate = ValidateCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, token, ref validError);
                            if (objValidate.status != null && objValidate.status.ToLower() == "validated")
                            {

                                // Rows are selected only after the token is confirmed, so a
                                // failure anywhere in the chain above leaves every row
                                // unprocessed.
                                DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

                                foreach (DataRow dr in drSelRows)
                                {
                                    // Unlike blGenerateJSon, the file-name suffix comes from each
                                    // row's own TranAlias, so each file is named after its own
                                    // document type.
                                    string strFileName = "BRIRONEX_EInvoice";
                                    if (GeneralClass.BrironexConvert.ToString(dr["TranAlias"]).ToUpper() == "SINV")
                                    {
                                        strFileName += "_Sales";
                                    }
                                    else if (GeneralClass.BrironexConvert.ToString(dr["TranAlias"]).ToUpper() == "SCRN")
                                    {
                                        strFileName += "_SalesCreditNote";
                                    }
                                    else if (GeneralClass.BrironexConvert.ToString(dr["TranAlias"]).ToUpper() == "PDRN")
                                    {
                                        strFileName += "_PurchaseDebitNote";
                                    }
                                    else if (GeneralClass.BrironexConvert.ToString(dr["TranAlias"]).ToUpper() == "SDRN")
                                    {
                                        strFileName += "_SalesDebitNote";
                                    }

                                    string uploadError = "";

                                    EInvoiceBillList objEInvoice = new EInvoiceBillList();

                                    SetDataEInvoice(objEInvoice, dr);

                                    // A single object, not an array, is serialized here, so the
                                    // service receives one invoice per request.
                                    string strEInvoice = JsonConvert.SerializeObject(objEInvoice);

                                    strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + ".json";

                                    if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                                    {
                                        Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                                    }
                                    // The request is kept in BRIRONEXTemp before it is posted, so
                                    // a copy exists even when the post fails.
                                    File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strEInvoice);

                                    EInvoiceDtl objEInvoiceRec = UploadDataToCompuTax(strEInvoice, CMSUserID, CMSpassword, EwayUserID, EwayPassword, token, ref uploadError);

                                    // Success is judged only by an empty error field on the
                                    // response. UpdateEInvoice then stores the ack number, IRN and
                                    // signed data by decoding SignedInvoice to find the document.
                                    // An exception in that step is caught by the outer handler, so
                                    // the remaining selected rows are not processed.
                                    if (GeneralClass.BrironexConvert.ToString(objEInvoiceRec.error).Length == 0)
                                    {
                                        UpdateEInvoice(objEInvoiceRec);
                                    }
                                    else
                                    {
                                        // uploadError holds the raw response or the exception
                                        // text, so the message shows what the service sent back.
                                        blSetErrorMessage(dsMessages, uploadError, "Generate API Error");
                                    }

                                }
                            }
                            else
                            {
                                // A null error means no error text was parsed, for example after
                                // an exception in ValidateCompuTax. A fixed text is used so the
                                // message is never empty.
                                if (objValidate.error == null)
                                {
                                    objValidate.error ="No Response from API";
                                }

                                blSetErrorMessage(dsMessages, objValidate.error, "Validate API");
                            }
                        }
                        else
                        {
                            // A failed login records strLoginError. It stays empty when the
                            // service answered with a status other than validated without an
                            // exception.
                            blSetErrorMessage(dsMessages, strLoginError, "Login API");
                        }
                    }
                    else
                    {
                        blSetErrorMessage(dsMessages, "Invalid Password", "Registration");
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the per-call logs, EInvoiceError.txt is appended to and never cleared
                // here, so it collects every exception these blAuto methods catch.
                if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                {
                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                }
                File.AppendAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\EInvoiceError.txt", ex.ToString());
                blSetErrorMessage(dsMessages, ex.ToString(), "API Error");
            }
        }

        /// <summary>
        /// Runs blAutoGenerateJSon and returns the messages it left. An empty set means that each
        /// selected row was accepted, or that no row was selected.
        /// </summary>
        public dsMessage blAutoUploadJSon(DataSet dsEWayBill)
        {
            blAutoGenerateJSon(dsEWayBill);

            return dsMessages;
        }

        /// <summary>
        /// Posts one invoice JSON to the GENERATE action and returns the parsed response. On
        /// success the raw response is also appended to strGenerateError. On an exception, the
        /// returned object is a new EInvoiceDtl whose error field holds the exception text, which
        /// is how the caller tells the two cases apart.
        /// </summary>
        public EInvoiceDtl UploadDataToCompuTax(string DataSting, string CMSUserID, string CMSpassword, string EwayUserID, string EwayPassword, string token,ref string strGenerateError)
        {
            string techType = "UploadDataToCompuTax";
            
            CMSpassword = CMSpassword.Replace("&", "%26");
            EwayPassword = EwayPassword.Replace("&", "%26");
            CMSpassword = CMSpassword.Replace("#", "%23");
            EwayPassword = EwayPassword.Replace("#", "%23");
            // This URL carries the user ID, branch GSTIN and token but no password, which is why
            // it is logged below without masking.
            string generateURL = "https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?action=einv_post&userid=" + CMSUserID + "&gstin=" + objSystemDef.BranchGSTIN.Trim() + "&action2=GENERATE&token=" + token + "&App=EInv&";
            generateURL=SetURL(generateURL);

            string method = "POST";
            string strResponse = "";
            EInvoiceDtl objeInvoiceIRN = new EInvoiceDtl();

            try
            {
                String accept = "application/json";
                String client = "brironex";
                String content = "application/json";

                HttpWebRequest httpWebRequest =
                    (HttpWebRequest)WebRequest.Create(generateURL);
                httpWebRequest.Accept = accept;
                httpWebRequest.ContentType = content;
                httpWebRequest.Headers.Add("client", client);

                httpWebRequest.Method = method;
                // ContentType and Method must be set before GetRequestStream. The body is the
                // UTF-8 bytes of the JSON text, written in full before GetResponse.
                var stream = httpWebRequest.GetRequestStream();
                var concatstr = DataSting;
                var myStr = System.Text.Encoding.UTF8.GetBytes(concatstr);

                stream.Write(myStr, 0, myStr.Length);

                WebResponse response = httpWebRequest.GetResponse();
                var streamReader = new StreamReader(response.GetResponseStream());
                strResponse = streamReader.ReadToEnd();
                // The raw response is appended on every successful exchange, so strGenerateError
                // is non-empty even when the invoice was accepted; the caller decides success from
                // the parsed error field instead.
                strGenerateError = strGenerateError + "\n" + strResponse;

                objeInvoiceIRN = JsonConvert.DeserializeObject<EInvoiceDtl>(strResponse);
            }
            catch (Exception ex)
            {
                strGenerateError = ex.ToString();
                // The error text is also put into the response object, so the caller's empty-error
                // test fails for an exception.
                objeInvoiceIRN.error = ex.ToString();
            }

            if (File.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt"))
            {
                File.Delete(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt");
            }
            if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
            {
                Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
            }
            TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt", true);

            writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + techType + "URL:" + generateURL + "ResponseData:" + GeneralClass.BrironexConvert.ToString(strResponse));

            writer.Close();


            return objeInvoiceIRN;
        }

        /// <summary>
        /// Maps one grid row plus its item lines into an EInvoiceBillList request. Header values
        /// come from the grid row and items from GetTransDetail; the invoice totals in ValDtls are
        /// sums of item values computed in the loop. DORBENORSetDataEInvoice repeats the same item
        /// and totals logic for the second service, so a change in one usually has to be made in
        /// the other.
        /// </summary>
        private void SetDataEInvoice(EInvoiceBillList objEInvoice, DataRow dr)
        {
            string strPartyStateCode = dr["PartyStateCode"].ToString();

            bool IsExportTrans = false;

            // A party state code starting with '99' marks the document as an export. Its only
            // effect is on how exempted items are treated in the loop below.
            if (!string.IsNullOrWhiteSpace(strPartyStateCode) && strPartyStateCode.Length>=2 && strPartyStateCode.Substring(0, 2) == "99")
                IsExportTrans = true;

            // The schema version sent with each invoice is the fixed text '1.1'.
            objEInvoice.version = "1.1";

            TranDtls objTranDtls = new TranDtls();
            objEInvoice.TranDtls = objTranDtls;
            // Tax scheme, supply type and IgstOnIntra are the same for every document; RegRev and
            // EcmGstin are sent as null.
            objEInvoice.TranDtls.TaxSch = "GST";
            objEInvoice.TranDtls.SupTyp = "B2B";
            objEInvoice.TranDtls.IgstOnIntra = "N";
            objEInvoice.TranDtls.RegRev = null;
            objEInvoice.TranDtls.EcmGstin = null;

            DocDtls objDocDtls = new DocDtls();
            objEInvoice.DocDtls = objDocDtls;

            // TranAlias sets the document type: SINV gives INV, SCRN gives CRN, and both PDRN and
            // SDRN give DBN; any other alias leaves Typ unset. A DocumentType of 'R' is used later
            // to mark every item as a service.
            string strDocType = GeneralClass.BrironexConvert.ToString(dr["TranAlias"]).ToUpper();
            string strFormType = GeneralClass.BrironexConvert.ToString(dr["DocumentType"]).ToUpper();

            if (strDocType == "SINV")
            {
                objEInvoice.DocDtls.Typ = "INV";
            }
            else if (strDocType == "SCRN")
            {
                objEInvoice.DocDtls.Typ = "CRN";
            }
            else if (strDocType == "PDRN" || strDocType == "SDRN")
            {
                objEInvoice.DocDtls.Typ = "DBN";
            }

            objEInvoice.DocDtls.No = dr["EntryNoSNo"].ToString().Trim();
            // Document dates go out as dd/MM/yyyy text.
            objEInvoice.DocDtls.Dt = GeneralClass.BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yyyy");

            SellerDtls objSellerDetails = new SellerDtls();
            objEInvoice.SellerDtls = objSellerDetails;
            // Seller GSTIN, name and address come from the branch columns of the grid row. The
            // legal and trade names both use BranchName, with the trade name null when blank.
            objEInvoice.SellerDtls.Gstin = dr["BranchGSTIN"].ToString().Trim();
            objEInvoice.SellerDtls.LglNm = dr["BranchName"].ToString().Trim();
            objEInvoice.SellerDtls.TrdNm = dr["BranchName"].ToString().Trim().Length > 0 ? dr["BranchName"].ToString().Trim() : null;
            // An address longer than 100 characters is split: the first 100 go to Addr1 and the
            // rest to Addr2. When only one or two characters spill over, '..' is appended, so a
            // 101-character address gives an Addr2 of three characters. Shorter addresses leave
            // Addr2 null.
            if (dr["FromAddress"].ToString().Trim().Length > 100)
            {
                objEInvoice.SellerDtls.Addr1 = dr["FromAddress"].ToString().Trim().Substring(0, 100);
                objEInvoice.SellerDtls.Addr2 = dr["FromAddress"].ToString().Trim().Substring(100, dr["FromAddress"].ToString().Trim().Length - 100);
                if (dr["FromAddress"].ToString().Trim().Length < 103)
                    objEInvoice.SellerDtls.Addr2 = objEInvoice.SellerDtls.Addr2 + "..";
            }
            else
            {
                objEInvoice.SellerDtls.Addr1 = dr["FromAddress"].ToString().Trim();
                objEInvoice.SellerDtls.Addr2 = null;
            }
            objEInvoice.SellerDtls.Loc = dr["FromPlace"].ToString().Trim();
            objEInvoice.SellerDtls.Pin = GeneralClass.BrironexConvert.ToInt64(dr["FromPin"].ToString().Trim());
            objEInvoice.SellerDtls.Stcd = dr["FromStateCode"].ToString().Trim();
            // The optional seller and buyer text fields are sent as null when blank; the seller
            // phone is the exception and is always sent as trimmed text.
            objEInvoice.SellerDtls.Ph = dr["FromPhone"].ToString().Trim();
            objEInvoice.SellerDtls.Em = dr["FromEmail"].ToString().Trim().Length>0? dr["FromEmail"].ToString().Trim():null;

            BuyerDtls objBuyerDetails = new BuyerDtls();
            objEInvoice.BuyerDtls = objBuyerDetails;
            // A blank party GSTIN is replaced by the literal 'URP'.
            if (string.IsNullOrWhiteSpace(dr["GSTNo"].ToString()))
            {
                objEInvoice.BuyerDtls.Gstin = "URP";
            }
            else
            {
                objEInvoice.BuyerDtls.Gstin = dr["GSTNo"].ToString().Trim();
            }
          
            // Buyer legal and trade names both come from Party, with the trade name null when
            // blank.
            objEInvoice.BuyerDtls.LglNm = dr["Party"].ToString().Trim();
            objEInvoice.BuyerDtls.TrdNm = dr["Party"].ToString().Trim().Length > 0 ? dr["Party"].ToString().Trim() : null;
            // Place of supply and buyer state code both come from PartyStateCode.
            objEInvoice.BuyerDtls.Pos = dr["PartyStateCode"].ToString().Trim();
            if (dr["Address"].ToString().Trim().Length > 100)
            {
                objEInvoice.BuyerDtls.Addr1 = dr["Address"].ToString().Trim().Substring(0, 100);
                objEInvoice.BuyerDtls.Addr2 = dr["Address"].ToString().Trim().Substring(100, dr["Address"].ToString().Trim().Length - 100);
                if(dr["Address"].ToString().Trim().Length < 103)
                    objEInvoice.BuyerDtls.Addr2 = objEInvoice.BuyerDtls.Addr2 + "..";
            }
            else
            {
                objEInvoice.BuyerDtls.Addr1 = dr["Address"].ToString().Trim();
                objEInvoice.BuyerDtls.Addr2 = null;
            }
            objEInvoice.BuyerDtls.Loc = dr["Station"].ToString().Trim();
            // Pin codes are converted to Int64 from the trimmed text.
            objEInvoice.BuyerDtls.Pin = GeneralClass.BrironexConvert.ToInt64(dr["Pincode"].ToString().Trim());
            objEInvoice.BuyerDtls.Stcd = dr["PartyStateCode"].ToString().Trim();
            objEInvoice.BuyerDtls.Ph = dr["Phone"].ToString().Trim().Length > 0 ? dr["Phone"].ToString().Trim() : null;
            objEInvoice.BuyerDtls.Em = dr["Email"].ToString().Trim().Length > 0 ? dr["Email"].ToString().Trim() : null;

            // Dispatch and shipping sections are sent as null.
            DispDtls objDispDetails = new DispDtls();
            objDispDetails = null;
            objEInvoice.DispDtls = objDispDetails;

            ShipDtls objShipDetails = new ShipDtls();
            objShipDetails = null;
            objEInvoice.ShipDtls = objShipDetails;

            ValDtls objvalDtls = new ValDtls();
            objEInvoice.ValDtls = objvalDtls;
            // Header-level other charges, round-off and cash discount come straight from the grid
            // row. Each is rounded to two decimals by formatting with '0.00' and converting back,
            // the pattern used for every amount below.
            objEInvoice.ValDtls.OthChrg = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr["OtherAdjAmt"]).ToString("0.00"));
            objEInvoice.ValDtls.RndOffAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr["RoundOfDiff"]).ToString("0.00"));
            objEInvoice.ValDtls.Discount = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr["CashDiscAmt"]).ToString("0.00"));
            objEInvoice.ValDtls.TotInvValFC = 0;

            ExpDtls objExpnDtls = new ExpDtls();
            objExpnDtls = null;
            objEInvoice.ExpDtls = objExpnDtls;

            EwbDtls objEwayDetails = new EwbDtls();
            // Transport details are included only when both VehicleNo and TransportDoc are
            // non-blank; otherwise EwbDtls is null and the request carries no e-way part.
            if (GeneralClass.BrironexConvert.ToString(dr["VehicleNo"]).Trim().Length > 0 && GeneralClass.BrironexConvert.ToString(dr["TransportDoc"]).Trim().Length > 0)
            {
                objEInvoice.EwbDtls = objEwayDetails;
                objEInvoice.EwbDtls.TransId = dr["TransportID"].ToString().Trim();
                objEInvoice.EwbDtls.TransName = dr["TransportName"].ToString().Trim();
                objEInvoice.EwbDtls.TransMode = "";
                // Mode text is matched case-insensitively to codes 1 to 4 for road, rail, air and
                // ship; any other text leaves an empty string.
                if (dr["TransMode"].ToString().ToLower() == "road")
                    objEInvoice.EwbDtls.TransMode = "1";
                else if (dr["TransMode"].ToString().ToLower() == "rail")
                    objEInvoice.EwbDtls.TransMode = "2";
                else if (dr["TransMode"].ToString().ToLower() == "air")
                    objEInvoice.EwbDtls.TransMode = "3";
                else if (dr["TransMode"].ToString().ToLower() == "ship")
                    objEInvoice.EwbDtls.TransMode = "4";

                // Distance is TransDistance converted to Int32.
                objEInvoice.EwbDtls.Distance = GeneralClass.BrironexConvert.ToInt32(dr["TransDistance"]);
                objEInvoice.EwbDtls.TransDocNo = dr["TransportDoc"].ToString().Trim();
                objEInvoice.EwbDtls.TransDocDt = GeneralClass.BrironexConvert.ToDateTime(dr["TransportDate"]).ToString("dd/MM/yyyy");
                objEInvoice.EwbDtls.VehNo = dr["VehicleNo"].ToString().Trim();
                objEInvoice.EwbDtls.VehType = "";
                // Vehicle type 'odc' gives 'O' and 'regular' gives 'R'; anything else gives an
                // empty string.
                if (dr["VehicleType"].ToString().ToLower() == "odc")
                    objEInvoice.EwbDtls.VehType = "O";
                else if (dr["VehicleType"].ToString().ToLower() == "regular")
                    objEInvoice.EwbDtls.VehType = "R";
                else
                    objEInvoice.EwbDtls.VehType = "";
            }
            else
            { 
                EwbDtls objEwayDetails1 = new EwbDtls();
                objEwayDetails1 = null;
                objEInvoice.EwbDtls = objEwayDetails1;
            }

            PayDtls objPayDetails = new PayDtls();
            objPayDetails = null;
            objEInvoice.PayDtls = objPayDetails;

            RefDtls objRefDtls = new RefDtls();
            objRefDtls = null;
            objEInvoice.RefDtls = objRefDtls;

            // One Add1DocDtls entry with all members null is always present; the list is rebuilt
            // the same way on each item below.
            Add1DocDtls objAddDoc = new Add1DocDtls();
            objEInvoice.Add1DocDtls = new List<Add1DocDtls>();
            objEInvoice.Add1DocDtls.Add(objAddDoc);
            objEInvoice.Add1DocDtls[0].Url = null;
            objEInvoice.Add1DocDtls[0].Docs = null;
            objEInvoice.Add1DocDtls[0].Info = null;

            DataTable dtTransDetails = new DataTable();

            // When the item query returns no rows, ItemList is empty, all totals are zero, and
            // TotInvVal equals OtherAdjAmt plus RoundOfDiff minus CashDiscAmt.
            dtTransDetails = GetTransDetail(GeneralClass.BrironexConvert.ToInt64(dr["PKID"]), GeneralClass.BrironexConvert.ToInt64(dr["FKSeriesID"]), GeneralClass.BrironexConvert.ToString(dr["TranAlias"])).Tables[0];

            objEInvoice.ItemList = new List<ItemList>();

            // Running totals for ValDtls, each added once per item at the end of the loop body.
            int slNo = 0;
            decimal decSgstAmt = 0, decCgstAmt = 0, dCesAmt = 0, dIgstAmt = 0, dAssAmt = 0, dOthChrg = 0,
                    dLineDiscAmt = 0, dLineGrossAmt = 0;
            foreach (DataRow row in dtTransDetails.Rows)
            {
                ItemList objitem = new ItemList();

                // Serial numbers run 1, 2, 3 in item order, as text; slNo is only advanced at the
                // end of the loop body.
                objitem.SlNo = (slNo + 1).ToString();
                objitem.PrdDesc = row["NameToDisplay"].ToString();

                // When the document's DocumentType is 'R', every item is a service. Otherwise an
                // HSN code starting with '99' makes that single item a service below.
                if (strFormType == "R")
                    objitem.IsServc = "Y";
                else
                    objitem.IsServc = "N";

                // HsnCd is the item's HSNCODE as text, and it decides the service rule right
                // below.
                objitem.HsnCd = GeneralClass.BrironexConvert.ToString(row["HSNCODE"]);

                if (objitem.HsnCd.StartsWith("99"))
                {
                    objitem.IsServc = "Y";
                    objitem.Barcde = null;
                    // HSN-99 service lines go out with quantity zero. That rules out the first
                    // price branch below, so they take the tax-inclusive service branch or the
                    // last branch, where a zero quantity is replaced by 1 as divisor.
                    objitem.Qty = 0;
                    objitem.FreeQty = 0;
                    objitem.Unit = row["Unit"].ToString();
                    objitem.Discount = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]).ToString("0.00"));
                }
                else
                {
                    objitem.Barcde = null;
                    // Goods quantity includes the free quantity, which is then sent as zero: 10
                    // billed plus 2 free gives Qty 12.00 and FreeQty 0.
                    objitem.Qty = GeneralClass.BrironexConvert.ToDecimal((GeneralClass.BrironexConvert.ToDecimal(row["Qty"]) + GeneralClass.BrironexConvert.ToDecimal(row["FreeQty"])).ToString("0.00"));
                    objitem.FreeQty = 0;
                    objitem.Unit = row["Unit"].ToString();
                    objitem.Discount = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]).ToString("0.00"));
                }

                objitem.PreTaxVal = 0;
                // GstRt is the item's GSTRate, rounded to two decimals.
                objitem.GstRt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["GSTRate"]).ToString("0.00"));

                // For InterState 'I', the amount in the SGSTAmt column is sent as IGST; for 'S',
                // as SGST. Any other value sets neither, while CGST is always taken from CGSTAmt.
                if (GeneralClass.BrironexConvert.ToString(row["InterState"]) == "I")
                {
                    objitem.IgstAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["SGSTAmt"]).ToString("0.00"));
                }
                else if (GeneralClass.BrironexConvert.ToString(row["InterState"]) == "S")
                {
                    objitem.SgstAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["SGSTAmt"]).ToString("0.00"));
                }

                objitem.CgstAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["CGSTAmt"]).ToString("0.00"));
                // Cess rate and amount come from cessrate and CessAmt, and the non-ad-valorem cess
                // from CessAmtRs. State cess and item other charges start at zero.
                objitem.CesRt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["cessrate"]).ToString("0.00"));
                objitem.CesAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["CessAmt"]).ToString("0.00"));
                objitem.CesNonAdvlAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["CessAmtRs"]).ToString("0.00"));
                objitem.StateCesRt = 0;
                objitem.StateCesAmt = 0;
                objitem.StateCesNonAdvlAmt = 0;
                objitem.OthChrg = 0;

                // This branch applies to a line with a quantity and a rate whose document bills
                // tax-inclusive: BillingRate S, D or T with the matching objSystemDef flag, or M
                // regardless of flags. The unit price is rebuilt from the line total plus
                // discount. Example: TotalAmt 1000 and DiscAmt 0 over Qty 3 give a unit price of
                // 333.333 and TotAmt 999.999, sent as 1000.00.
                if (objitem.Qty > 0 && GeneralClass.BrironexConvert.ToDecimal(row["Rate"]) > 0 && ((objSystemDef.RateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "S") ||
                    (objSystemDef.DRateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "D") || (objSystemDef.TRateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "T") || GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "M"))
                {
                    objitem.UnitPrice = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.Round((GeneralClass.BrironexConvert.ToDecimal(row["TotalAmt"]) + GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"])) / (objitem.Qty == 0 ? 1 : objitem.Qty), 3));
                    objitem.TotAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(objitem.Qty * objitem.UnitPrice).ToString("0.00"));
                }
                else if(objitem.IsServc == "Y" && ((objSystemDef.RateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "S") ||
                    (objSystemDef.DRateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "D") || (objSystemDef.TRateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "T") || GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "M"))
                {
                    // Tax-inclusive service lines with no quantity use TotalAmt plus DiscAmt as
                    // both unit price and TotAmt: 500 plus 20 gives 520 for both.
                    objitem.UnitPrice = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.Round(GeneralClass.BrironexConvert.ToDecimal(row["TotalAmt"]) + GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]), 3));
                    objitem.TotAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(objitem.UnitPrice).ToString("0.00"));
                }
                else
                {
                    // Otherwise GrossAmt becomes TotAmt, and GrossAmt divided by the quantity,
                    // rounded to three places, becomes the unit price. GrossAmt 1000 over Qty 8
                    // gives 125.000; with Qty 0 the divisor is 1.
                    objitem.UnitPrice = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.Round(GeneralClass.BrironexConvert.ToDecimal(row["GrossAmt"]) / (objitem.Qty == 0 ? 1 : objitem.Qty), 3));
                    objitem.TotAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["GrossAmt"]).ToString("0.00"));
                }

                // With HSNInEInvoice set, the item description comes from the Description column
                // and the unit price is sent as zero. A negative DiscAmt is folded into the total
                // instead of being sent as a discount: TotAmt 500 with DiscAmt -20 becomes TotAmt
                // 520.00 and Discount 0.
                if (objSystemDef.HSNInEInvoice)
                {
                    objitem.PrdDesc = row["Description"].ToString();
                    
                    objitem.UnitPrice = 0;
                    if (GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]) < 0)
                    {
                        objitem.Discount = 0;
                        objitem.TotAmt = GeneralClass.BrironexConvert.ToDecimal((objitem.TotAmt + -1 * GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"])).ToString("0.00"));
                    }
                }

                // Exempted items outside exports carry their value as other charges rather than
                // assessable value: TotAmt 1000 with Discount 50 becomes OthChrg 950, with AssAmt,
                // TotAmt and Discount all 0. Every other item gets AssAmt = TotAmt - Discount,
                // which is 950 in the same example.
                if (GeneralClass.BrironexConvert.ToBoolean(row["Exempted"]) && !IsExportTrans)
                {
                    objitem.OthChrg = objitem.TotAmt - objitem.Discount;
                    objitem.AssAmt = 0;
                    objitem.TotAmt = 0;
                    objitem.Discount = 0;
                }
                else
                {
                    objitem.AssAmt = objitem.TotAmt - objitem.Discount;
                }

                // Item value adds SGST, IGST, CGST, both cess amounts, the assessable amount and
                // other charges. The CGST and cess parts are taken unrounded from the row and only
                // the sum is rounded, so the result can differ slightly from adding the rounded
                // item fields.
                objitem.TotItemVal = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(objitem.SgstAmt) + GeneralClass.BrironexConvert.ToDecimal(row["CGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(objitem.IgstAmt) + GeneralClass.BrironexConvert.ToDecimal(row["CessAmt"]) + GeneralClass.BrironexConvert.ToDecimal(row["CessAmtRs"]) + (objitem.AssAmt) + objitem.OthChrg).ToString("0.00");

                objitem.OrdLineRef = null;
                objitem.OrgCntry = null;
                objitem.PrdSlNo = null;
                BchDtls objBchDtls = new BchDtls();
                objBchDtls = null;
                objitem.BchDtls = objBchDtls;
                AttribDtls objAttr = new AttribDtls();
                objitem.AttribDtls = new List<AttribDtls>();
                objitem.AttribDtls.Add(objAttr);
                objitem.AttribDtls[0].Nm = null;
                objitem.AttribDtls[0].Val = null;

                objEInvoice.Add1DocDtls = new List<Add1DocDtls>();
                objEInvoice.Add1DocDtls.Add(objAddDoc);
                objEInvoice.Add1DocDtls[0].Url = null;
                objEInvoice.Add1DocDtls[0].Docs = null;
                objEInvoice.Add1DocDtls[0].Info = null;
                // Invoice tax totals add the unrounded row amounts, split between IGST and SGST by
                // InterState as for the item, and are rounded once after the loop.
                if (GeneralClass.BrironexConvert.ToString(row["InterState"]) == "I")
                {
                    dIgstAmt += GeneralClass.BrironexConvert.ToDecimal(row["SGSTAmt"]);
                }
                else if (GeneralClass.BrironexConvert.ToString(row["InterState"]) == "S")
                {
                    decSgstAmt += GeneralClass.BrironexConvert.ToDecimal(row["SGSTAmt"]);
                }
                
                decCgstAmt += GeneralClass.BrironexConvert.ToDecimal(row["CGSTAmt"]);
                dCesAmt += GeneralClass.BrironexConvert.ToDecimal(row["CessAmt"]) + GeneralClass.BrironexConvert.ToDecimal(row["CessAmtRs"]);
                // dAssAmt and dOthChrg add the item values after the exemption rule has run, so an
                // exempted item adds to other charges and nothing to the assessable total.
                dAssAmt += objitem.AssAmt;
                dOthChrg += objitem.OthChrg;
                dLineDiscAmt += GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]);
                dLineGrossAmt += GeneralClass.BrironexConvert.ToDecimal(row["GrossAmt"]);
                slNo += 1;
                objEInvoice.ItemList.Add(objitem);

            }
            objEInvoice.ValDtls.CgstVal = GeneralClass.BrironexConvert.ToDecimal(decCgstAmt.ToString("0.00"));
            objEInvoice.ValDtls.SgstVal = GeneralClass.BrironexConvert.ToDecimal(decSgstAmt.ToString("0.00"));
            objEInvoice.ValDtls.CesVal = GeneralClass.BrironexConvert.ToDecimal(dCesAmt.ToString("0.00"));
            objEInvoice.ValDtls.IgstVal = GeneralClass.BrironexConvert.ToDecimal(dIgstAmt.ToString("0.00"));
            objEInvoice.ValDtls.AssVal = GeneralClass.BrironexConvert.ToDecimal(dAssAmt.ToString("0.00"));
            objEInvoice.ValDtls.StCesVal = 0;
            // TotInvVal is the tax totals plus assessable value and other charges, plus
            // OtherAdjAmt and RoundOfDiff, minus CashDiscAmt. CGST 45, SGST 45, assessable 950,
            // adjustment 10, round-off 0.40 and cash discount 5 give 1045.40.
            objEInvoice.ValDtls.TotInvVal = GeneralClass.BrironexConvert.ToDecimal((decSgstAmt + decCgstAmt + dIgstAmt + dCesAmt + dAssAmt + dOthChrg + GeneralClass.BrironexConvert.ToDecimal(dr["OtherAdjAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr["RoundOfDiff"]) - GeneralClass.BrironexConvert.ToDecimal(dr["CashDiscAmt"])).ToString("0.00"));
        }

        /// <summary>
        /// Appends the environment flag to a URL that already ends in '&amp;': prod=0 when IsDemo
        /// is set, prod=1 otherwise. Every request of the first service goes through here.
        /// </summary>
        private string SetURL(string GenerateURL)
        {
            if (IsDemo == true)
            {
                GenerateURL += "prod=0";
            }
            else
            {
                GenerateURL += "prod=1";
            }
            return GenerateURL;
        }

        /// <summary>
        /// Builds one cancellation JSON per selected row. With IsBrironex, the file goes under
        /// BrironexPath and is passed to SeleniumAutomation.EInvoice.CancelEInvoice; otherwise it
        /// is only written to BRIRONEXTemp. The table needs at least one row, because the name
        /// suffix is read from its first row.
        /// </summary>
        public void blCancelIRN(DataSet dsEWayBill, bool IsBrironex = false)
        {
            DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

            string strFileName = "BRIRONEX_Cancel_IRN";
            if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
            {
                strFileName += "_Sales";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
            {
                strFileName += "_SalesCreditNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
            {
                strFileName += "_PurchaseDebitNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
            {
                strFileName += "_SalesDebitNote";
            }

            foreach (DataRow dr in drSelRows)
            {
                CancelIRN objCancelIRN = new CancelIRN();
                SetDataCancelIRN(dr, objCancelIRN);
                // Each cancellation is serialized on its own as a single JSON object.
                string strCancelIRN = JsonConvert.SerializeObject(objCancelIRN);

                strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + ".json";

                if (IsBrironex)
                {
                    File.WriteAllText(string.Format("{0}\\{1}", BrironexPath, strFileName), strCancelIRN);

                    string lastFileName = "";
                    // A non-empty lastFileName from the automation replaces the content of
                    // ErrBrironexEInvoice in the executable directory, as in
                    // blGenerateBrironexJSon.
                    SeleniumAutomation.EInvoice.CancelEInvoice(BrironexUserID, BrironexPassword, string.Format("{0}\\{1}", BrironexPath, strFileName), ref lastFileName);

                    if (lastFileName.Length > 0)
                    {
                        File.WriteAllText(string.Format("{0}\\ErrBrironexEInvoice", SystemClass.General.gblstrExecutableDir), lastFileName);
                    }
                }
                else
                {
                    if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                    {
                        Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                    }
                    // Without IsBrironex, the cancellation is only written to BRIRONEXTemp and
                    // nothing is sent.
                    File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strCancelIRN);
                }
            }
        }

        /// <summary>
        /// A cancellation takes the IRN from the row, the fixed reason code '2', and the row's
        /// CancelRemark, falling back to 'Wrong Entry' when that is empty.
        /// </summary>
        private void SetDataCancelIRN(DataRow dr, CancelIRN objCancelIRN)
        {
            objCancelIRN.Irn = GeneralClass.BrironexConvert.ToString(dr["IRN"]);
            objCancelIRN.CnlRsn = "2";
            objCancelIRN.CnlRem = GeneralClass.BrironexConvert.ToString(dr["CancelRemark"]).Length > 0 ? GeneralClass.BrironexConvert.ToString(dr["CancelRemark"]) : "Wrong Entry";
        }

        /// <summary>
        /// Cancels the IRN of each selected row through the first service, one CANCEL request per
        /// row, after the same credential, registration, login and validation chain as
        /// blAutoGenerateJSon. Each response goes to UpdateCancelIRnResponse, which stores the
        /// cancel date or records a message, and the message set is returned.
        /// </summary>
        public dsMessage blAutoCancelIRN(DataSet dsEWayBill)
        {
            try
            {
                // The credential load also creates the dsMessages that this method returns.
                if (GetAPICredentials())
                {
                    if (blCheckPassword() == true)
                    {
                        string strLoginError = "";
                        string validError = "";
                        string status = "";
                        string token = "";
                        if (CMSUserID == "demoaccount")
                        {
                            status = "validated";
                            token = "YOUR_DEMO_TOKEN";
                        }
                        else
                        {
                            status = LoginCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, ref token, ref strLoginError);
                        }

                        if (status.ToLower() == "validated" && token != "")
                        {
                            // The cached or fresh token is validated once more before the
                            // cancellations are sent, as in blAutoGenerateJSon.
                            CompuTaxResponse objValidate = ValidateCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, token, ref validError);
                            if (objValidate.status != null && objValidate.status.ToLower() == "validated")
                            {
                                DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

                                foreach (DataRow dr in drSelRows)
                                {
                                    string strCancelError = "";
                                    CancelIRN objCancelIRN = new CancelIRN();
                                    SetDataCancelIRN(dr, objCancelIRN);
                                    string strCancelIRN = JsonConvert.SerializeObject(objCancelIRN);

                                    CancelIRNResponse objCancelRec = CancelIRN(strCancelIRN, CMSUserID, CMSpassword, EwayUserID, EwayPassword, token, ref strCancelError);
                                    // Each response is stored or turned into a message row by row,
                                    // so an error reported for one row does not stop the remaining
                                    // cancellations.
                                    UpdateCancelIRnResponse(strCancelError, objCancelRec);
                                }
                            }
                            else
                            {
                                if (objValidate.error == null)
                                {
                                    objValidate.error = "No Response from API";
                                }

                                blSetErrorMessage(dsMessages, objValidate.error, "Validate API");
                            }
                        }
                        else
                        {
                            blSetErrorMessage(dsMessages, strLoginError, "Login API");
                        }
                    }
                    else
                    {
                        blSetErrorMessage(dsMessages, "Invalid Password", "Registration");
                    }
                }
            }
            catch (Exception ex)
            {
                if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                {
                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                }
                File.AppendAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\EInvoiceError.txt", ex.ToString());
                // Exceptions are appended to EInvoiceError.txt and recorded as 'API Error', which
                // ends the loop for any remaining rows.
                blSetErrorMessage(dsMessages, ex.ToString(), "API Error");
            }

            return dsMessages;
        }

        /// <summary>
        /// Stores a cancellation whose response has an empty error field through CancelIRNUpdate;
        /// otherwise records the passed text as a message.
        /// </summary>
        private void UpdateCancelIRnResponse(string strGenerateError, CancelIRNResponse IRNResponse)
        {
            if (GeneralClass.BrironexConvert.ToString(IRNResponse.error).Length == 0)
            {
                CancelIRNUpdate(IRNResponse);
            }
            else
            {
                blSetErrorMessage(dsMessages, strGenerateError, "Generate API Error");
            }
        }

        /// <summary>
        /// Cancels the IRN and then the document itself for the selected rows. When several rows
        /// are selected, each is handled by calling this method again on a single-row copy and
        /// merging the messages. For one row, the document is cancelled only when blCheckReferences
        /// reports no references with ErrorMsg 'IRN Generated' and the IRN cancellation left no
        /// messages.
        /// </summary>
        public dsMessage blAutoCancelIRNByRpt(DataSet dsEWayBill)
        {
            BL.Main.blTran objblTransx = null;

            // The transaction class is chosen from the first row's TranAlias by exact,
            // case-sensitive match. Any alias other than SINV, SCRN and SDRN is handled as a
            // purchase debit note.
            string tranAlias = GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]);
            if (tranAlias == "SINV")
            {
                objblTransx = new BL.Sale.blSalesInvoice(ConnectionString, objSystemDef, objReturnTypes);
            }
            else if (tranAlias == "SCRN")
            {
                objblTransx = new BL.Sale.blSalesCreditNote(ConnectionString, objSystemDef, objReturnTypes);
            }
            else if (tranAlias == "SDRN")
            {
                objblTransx = new BL.Sale.blSalesDebitNote(ConnectionString, objSystemDef, objReturnTypes);
            }
            else
            {
                objblTransx = new BL.Purchase.blPurchaseDebitNote(ConnectionString, objSystemDef, objReturnTypes);
            }

            DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

            // The recursion goes one level deep: each copy holds only its checked row, so the
            // nested call takes the single-row path.
            if (drSelRows.Length > 1)
            {
                dsMessage dsAllMessages = new dsMessage();
                foreach (DataRow drSel in drSelRows)
                {
                    // Clone copies the schema without rows, and ImportRow adds the one selected
                    // row with its values, including Select, so the nested Select finds it.
                    DataSet dsRow = dsEWayBill.Clone();
                    dsRow.Tables[0].ImportRow(drSel);
                    // A new dsMessages for each row means a reference error is recorded against
                    // that row alone; blAutoCancelIRN resets it again when it loads credentials.
                    dsMessages = new dsMessage();
                    // The nested call returns its own dsMessages, which is merged into the
                    // combined set; dsMessages is replaced by that combined set before returning.
                    dsMessage dsRowMessages = blAutoCancelIRNByRpt(dsRow);
                    if (dsRowMessages != null)
                        dsAllMessages.Merge(dsRowMessages);
                }
                dsMessages = dsAllMessages;
                return dsMessages;
            }

            // With no row selected, drSelRows[0] throws here, so callers must supply a checked
            // row.
            Int64 FKSeriesID = GeneralClass.BrironexConvert.ToInt64(drSelRows[0]["FKSeriesID"]);
            Int64 PK_ID = GeneralClass.BrironexConvert.ToInt64(drSelRows[0]["PKID"]);
            Int64 EntryNo = GeneralClass.BrironexConvert.ToInt64(drSelRows[0]["EntryNo"]);
            string ErrorMsg = "";

            // blCheckReferences reports through both its return value and ErrorMsg.
            bool bRefExist = objblTransx.blCheckReferences(FKSeriesID, PK_ID, ref ErrorMsg);

            // Only this exact combination leads on: no references reported and ErrorMsg equal to
            // 'IRN Generated'. Any other non-empty ErrorMsg is recorded as an 'IRN Reference'
            // message and the document is left as it is.
            if (bRefExist == false && ErrorMsg == "IRN Generated")
            {
                blAutoCancelIRN(dsEWayBill);
                // The document is cancelled only if the IRN cancellation recorded nothing. Because
                // blAutoCancelIRN started a new dsMessages, older messages do not block it.
                if (dsMessages != null && dsMessages.Messages.Count == 0)
                {
                    objblTransx.TranAlias = tranAlias;
                    // The document is loaded in edit mode first, and blCancelData is given the
                    // loaded DATE_MODIFIED. A result of 1 leads to the activity and transaction
                    // logs below.
                    objblTransx.blGetData(FKSeriesID, PK_ID, SystemClass.General.FormMode.Edit);
                    Int64 mode = objblTransx.blCancelData(FKSeriesID, PK_ID, GeneralClass.BrironexConvert.ToDateTime(objblTransx.dsInvoice.Transaction[0].DATE_MODIFIED));
                    if (mode == 1)
                    {
                        string seriesName = "";
                        string entryNo = "";
                        string partyName = "";
                        seriesName = GeneralClass.BrironexConvert.ToString(objblTransx.dsInvoice.Tables[0].Rows[0]["Series"]);
                        entryNo = GeneralClass.BrironexConvert.ToString(objblTransx.dsInvoice.Tables[0].Rows[0]["EntryNo"]);
                        partyName = GeneralClass.BrironexConvert.ToString(objblTransx.dsInvoice.Tables[0].Rows[0]["Party"]);
                        // Activity text: series 'S1', entry '45' and party 'X' give 'Entry No: S1
                        // 45 For Party (X) '. The party part is left out when the name is empty.
                        string strentry = "Entry No: " + seriesName + " " + entryNo + (partyName != "" ? " For Party (" + partyName + ") " : "");
                        BL.Main.blGeneral objGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                        // The activity log entry carries the current user, the series and document
                        // key, the 'C' flag and the text built above.
                        objGeneral.blSetActLog(objSystemDef.UserID, FKSeriesID, PK_ID, 'C', strentry);

                        string strXML = objblTransx.dsInvoice.GetXml();
                        Int64 UserID = GeneralClass.BrironexConvert.ToInt64(objblTransx.dsInvoice.Tables[0].Rows[0]["FKUserID"]);
                        DateTime DateModi = GeneralClass.BrironexConvert.ToDateTime(objblTransx.dsInvoice.Tables[0].Rows[0]["DATE_MODIFIED"]);
                        // The transaction log gets the loaded document as XML with the 'C' flag,
                        // the grid row's EntryNo and EntryDate, and the user and modification time
                        // read from the loaded document.
                        objblTransx.blSetTranLog(strXML, false, GeneralClass.BrironexConvert.ToInt64(FKSeriesID), PK_ID, EntryNo, GeneralClass.BrironexConvert.ToDateTime(drSelRows[0]["EntryDate"]), UserID, DateModi, "C");
                    }
                }
            }
            else if (!string.IsNullOrEmpty(ErrorMsg))
            {
                blSetErrorMessage(dsMessages, ErrorMsg, "IRN Reference");
            }

            return dsMessages;
        }

        /// <summary>
        /// Posts one cancellation JSON to the CANCEL action and returns the parsed response. On an
        /// exception, the returned object is a new response whose error holds the exception text,
        /// and strCancelError gets the same text. A response parsed from the service is returned as
        /// it came.
        /// </summary>
        public CancelIRNResponse CancelIRN(string DataSting, string CMSUserID, string CMSpassword, string EwayUserID, string EwayPassword, string token, ref string strCancelError)
        {
            string techType = "CancelIRN";

            CMSpassword = CMSpassword.Replace("&", "%26");
            EwayPassword = EwayPassword.Replace("&", "%26");
            CMSpassword = CMSpassword.Replace("#", "%23");
            EwayPassword = EwayPassword.Replace("#", "%23");
            CancelIRNResponse objCancelIRN = new CancelIRNResponse();
            string cancelURL = "https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?action=einv_post&userid=" + CMSUserID + "&gstin=" + objSystemDef.BranchGSTIN.Trim() + "&action2=CANCEL&token=" + token + "&App=EInv&";
            cancelURL = SetURL(cancelURL);

            string method = "POST";
            string strResponse = "";

            try
            {
                String accept = "application/json";
                String client = "brironex";
                String content = "application/json";

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(cancelURL);
                httpWebRequest.Accept = accept;
                httpWebRequest.ContentType = content;
                httpWebRequest.Headers.Add("client", client);
                httpWebRequest.Method = method;
                var stream = httpWebRequest.GetRequestStream();
                var myStr = System.Text.Encoding.UTF8.GetBytes(DataSting);

                stream.Write(myStr, 0, myStr.Length);

                WebResponse response = httpWebRequest.GetResponse();
                var streamReader = new StreamReader(response.GetResponseStream());
                strResponse = streamReader.ReadToEnd();

                objCancelIRN = JsonConvert.DeserializeObject<CancelIRNResponse>(strResponse);
            }
            catch (Exception ex)
            {
                strCancelError = ex.ToString();
                objCancelIRN = new CancelIRNResponse();
                objCancelIRN.error = ex.ToString();
            }

            if (File.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt"))
            {
                File.Delete(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt");
            }
            if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
            {
                Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
            }
            TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt", true);
            writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + techType + "URL:" + cancelURL + "ResponseData:" + GeneralClass.BrironexConvert.ToString(strResponse));
            writer.Close();

            return objCancelIRN;
        }

        /// <summary>
        /// Records the cancellation through uspEInvoiceCancelIRN with the IRN, the response's
        /// CancelDate converted to DateTime, and the current user.
        /// </summary>
        private void CancelIRNUpdate(CancelIRNResponse CancelIRNResponse)
        {
            string[] cName = { "IRN", "CancelDate", "FKUSerID" };
            object[] cValue = { CancelIRNResponse.Irn, GeneralClass.BrironexConvert.ToDateTime(CancelIRNResponse.CancelDate), objSystemDef.UserID };

            SystemClass.GlobalConnection.SetAddData("uspEInvoiceCancelIRN", cName, cValue, ConnectionString);
        }

        /// <summary>
        /// Writes one e-way bill request per selected row to BRIRONEXTemp, built from the row's IRN
        /// and transport data; no service is called.
        /// </summary>
        public void blGenerateEwayBill(DataSet dsEWayBill,bool IsUpload=false)
        {
            DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

            string strFileName = "BRIRONEX_GenerateEwayBill";

            if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
            {
                strFileName += "_Sales";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
            {
                strFileName += "_SalesCreditNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
            {
                strFileName += "_PurchaseDebitNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
            {
                strFileName += "_SalesDebitNote";
            }

            int i = 1;

            foreach (DataRow dr in drSelRows)
            {
                GenerateEwayBill objEWay = new GenerateEwayBill();
                SetEwayData(dr, objEWay);
                // Each request is serialized as one object. The counter i, starting at 1, is added
                // before '.json', so rows written within the same second get different names.
                string strEWayBill = JsonConvert.SerializeObject(objEWay);

                strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + i.ToString() + ".json";
                if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                {
                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                }
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strEWayBill);
                i = i + 1;
            }
        }

        /// <summary>
        /// Fills an e-way bill request for a document that already has an IRN, using the transport
        /// columns and the party address. Mode and vehicle type use the same text-to-code mapping
        /// as SetDataEInvoice.
        /// </summary>
        private void SetEwayData(DataRow dr, GenerateEwayBill objGenerate)
        {
            // The request refers to the invoice by its IRN, so the row must already carry one.
            objGenerate.Irn = GeneralClass.BrironexConvert.ToString(dr["IRN"]);

            objGenerate.Distance = GeneralClass.BrironexConvert.ToInt32(dr["TransDistance"]);
            objGenerate.TransMode = "";
            if (dr["TransMode"].ToString().ToLower() == "road")
                objGenerate.TransMode = "1";
            else if (dr["TransMode"].ToString().ToLower() == "rail")
                objGenerate.TransMode = "2";
            else if (dr["TransMode"].ToString().ToLower() == "air")
                objGenerate.TransMode = "3";
            else if (dr["TransMode"].ToString().ToLower() == "ship")
                objGenerate.TransMode = "4";

            objGenerate.TransId = dr["TransportID"].ToString().Trim();
            objGenerate.TransName = dr["TransportName"].ToString().Trim();
            objGenerate.TransDocNo = dr["TransportDoc"].ToString().Trim();
            // The transport document date is sent as dd/MM/yyyy text, like the invoice date.
            objGenerate.TransDocDt = GeneralClass.BrironexConvert.ToDateTime(dr["TransportDate"]).ToString("dd/MM/yyyy");
            objGenerate.VehNo = dr["VehicleNo"].ToString().Trim();

            if (dr["VehicleType"].ToString().ToLower() == "odc")
                objGenerate.VehType = "O";
            else if (dr["VehicleType"].ToString().ToLower() == "regular")
                objGenerate.VehType = "R";
            else
                objGenerate.VehType = "";

            // Without a vehicle number, the mode, vehicle type and transport document number and
            // date are sent as null. Distance and transporter ID and name are still sent.
            if (objGenerate.VehNo == string.Empty)
            {
                objGenerate.VehNo = null;
                objGenerate.TransMode = null;
                objGenerate.VehType = null;
                objGenerate.TransDocNo = null;
                objGenerate.TransDocDt = null;
            }

            // The ship-to details are always the party's address, station, pincode and state code,
            // with the address split at 100 characters like the invoice addresses.
            ExpShipDtls objexpship = new ExpShipDtls();
            objGenerate.ExpShipDtls = objexpship;
            if (dr["Address"].ToString().Trim().Length > 100)
            {
                objexpship.Addr1 = dr["Address"].ToString().Trim().Substring(0, 100);
                objexpship.Addr2 = dr["Address"].ToString().Trim().Substring(100, dr["Address"].ToString().Trim().Length - 100);
                if (dr["Address"].ToString().Trim().Length < 103)
                    objexpship.Addr2 = objexpship.Addr2 + "..";
            }
            else
            {
                objexpship.Addr1 = dr["Address"].ToString().Trim();
                objexpship.Addr2 = null;
            }
            objexpship.Loc = dr["Station"].ToString().Trim();
            // The pin code is converted to Int64 from the trimmed Pincode text.
            objexpship.Pin = GeneralClass.BrironexConvert.ToInt64(dr["Pincode"].ToString().Trim());
            objexpship.Stcd = dr["PartyStateCode"].ToString().Trim();
        }

        /// <summary>
        /// Generates e-way bills for the selected rows through the first service's GENERATEEWB
        /// action, after the same credential, registration, login and validation chain as
        /// blAutoGenerateJSon. Each request is also saved to BRIRONEXTemp. A response with an e-way
        /// bill number is stored through blUpdateEWayBills.blSetEWayDataByEInv, keyed by the row's
        /// EntryNoSNo and EntryDate.
        /// </summary>
        public dsMessage blAutoGenerateEwayBill(DataSet dsEWayBill)
        {
            try
            {
                if (GetAPICredentials())
                {
                    if (blCheckPassword() == true)
                    {
                        string strLoginError = "";
                        string validError = "";
                        string status = "";
                        string token = "";
                        if (CMSUserID == "demoaccount")
                        {
                            status = "validated";
                            token = "YOUR_DEMO_TOKEN";
                        }
                        else
                        {
                            status = LoginCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, ref token, ref strLoginError);
                        }

                        if (status.ToLower() == "validated" && token != "")
                        {
                            CompuTaxResponse objValidate = ValidateCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, token, ref validError);
                            if (objValidate.status != null && objValidate.status.ToLower() == "validated")
                            {
                                DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

                                string strFileName = "BRIRONEX_GenerateEwayBill";
                                if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
                                {
                                    strFileName += "_Sales";
                                }
                                else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
                                {
                                    strFileName += "_SalesCreditNote";
                                }
                                else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
                                {
                                    strFileName += "_PurchaseDebitNote";
                                }
                                else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
                                {
                                    strFileName += "_SalesDebitNote";
                                }

                                foreach (DataRow dr in drSelRows)
                                {
                                    string uploadError = "";
                                    GenerateEwayBill objEWay = new GenerateEwayBill();
                                    SetEwayData(dr, objEWay);
                                    string strEWayBill = JsonConvert.SerializeObject(objEWay);

                                    strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + ".json";
                                    if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                                    {
                                        Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                                    }
                                    // As in blAutoGenerateJSon, each request is written to
                                    // BRIRONEXTemp before it is posted.
                                    File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strEWayBill);

                                    EWayResponse objEWayRec = UploadEway(strEWayBill, CMSUserID, CMSpassword, EwayUserID, EwayPassword, token, ref uploadError);
                                    // Success is judged by a non-empty EwbNo. Any other response,
                                    // including one with an error, records a message carrying
                                    // uploadError, which holds the raw response or the exception
                                    // text.
                                    if (GeneralClass.BrironexConvert.ToString(objEWayRec.EwbNo).Length > 0)
                                    {
                                        blUpdateEWayBills objEway = new blUpdateEWayBills(ConnectionString, objSystemDef, objReturnTypes);
                                        // Stores the row's document number and date with the e-way
                                        // bill number, date, validity and remarks from the
                                        // response, the dates converted from the response text by
                                        // BrironexConvert.
                                        objEway.blSetEWayDataByEInv(GeneralClass.BrironexConvert.ToString(dr["EntryNoSNo"]), GeneralClass.BrironexConvert.ToDateTime(dr["EntryDate"]), objEWayRec.EwbNo, GeneralClass.BrironexConvert.ToDateTime(objEWayRec.EwbDt), GeneralClass.BrironexConvert.ToDateTime(objEWayRec.EwbValidTill), GeneralClass.BrironexConvert.ToString(objEWayRec.Remarks));
                                    }
                                    else
                                    {
                                        blSetErrorMessage(dsMessages, uploadError, "Generate API Error");
                                    }
                                }
                            }
                            else
                            {
                                if (objValidate.error == null)
                                {
                                    objValidate.error = "No Response from API";
                                }

                                blSetErrorMessage(dsMessages, objValidate.error, "Validate API");
                            }
                        }
                        else
                        {
                            blSetErrorMessage(dsMessages, strLoginError, "Login API");
                        }
                    }
                    else
                    {
                        blSetErrorMessage(dsMessages, "Invalid Password", "Registration");
                    }
                }
            }
            catch (Exception ex)
            {
                if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                {
                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                }
                File.AppendAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\EInvoiceError.txt", ex.ToString());
                blSetErrorMessage(dsMessages, ex.ToString(), "API Error");
            }

            return dsMessages;
        }

        /// <summary>
        /// Posts one e-way bill JSON to the GENERATEEWB action and returns the parsed response. On
        /// an exception, the returned object is the empty new EWayResponse; its missing EwbNo is
        /// what the caller treats as failure.
        /// </summary>
        public EWayResponse UploadEway(string DataSting, string CMSUserID, string CMSpassword, string EwayUserID, string EwayPassword, string token, ref string strGenerateError)
        {
            string techType = "UploadEway";

            CMSpassword = CMSpassword.Replace("&", "%26");
            EwayPassword = EwayPassword.Replace("&", "%26");
            CMSpassword = CMSpassword.Replace("#", "%23");
            EwayPassword = EwayPassword.Replace("#", "%23");
            // The URL carries the user ID, branch GSTIN and token with action2 GENERATEEWB, plus
            // the prod flag from SetURL.
            string generateURL = "https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?action=einv_post&userid=" + CMSUserID + "&gstin=" + objSystemDef.BranchGSTIN.Trim() + "&action2=GENERATEEWB&token=" + token + "&App=EInv&";
            generateURL = SetURL(generateURL);
            string method = "POST";
            string strResponse = "";
            EWayResponse objEWayBill = new EWayResponse();

            try
            {
                String accept = "application/json";
                String client = "brironex";
                String content = "application/json";

                HttpWebRequest httpWebRequest =
                    (HttpWebRequest)WebRequest.Create(generateURL);
                httpWebRequest.Accept = accept;
                httpWebRequest.ContentType = content;
                httpWebRequest.Headers.Add("client", client);

                httpWebRequest.Method = method;
                var stream = httpWebRequest.GetRequestStream();
                var concatstr = DataSting;
                var myStr = System.Text.Encoding.UTF8.GetBytes(concatstr);
                stream.Write(myStr, 0, myStr.Length);
                
                WebResponse response = httpWebRequest.GetResponse();
                var streamReader = new StreamReader(response.GetResponseStream());
                strResponse = streamReader.ReadToEnd();
                // The raw response is appended to strGenerateError only after parsing succeeds; if
                // parsing throws, strGenerateError holds just the exception text.
                objEWayBill = JsonConvert.DeserializeObject<EWayResponse>(strResponse);
                strGenerateError = strGenerateError + "\n" + strResponse;
            }
            catch (Exception ex)
            { 
                strGenerateError = ex.ToString();
            }

            // The per-call log is recreated each time and holds the URL and raw response of the
            // latest e-way bill request.
            if (File.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt"))
            {
                File.Delete(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt");
            }
            if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
            {
                Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
            }
            TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt", true);
            writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + techType + "URL:" + generateURL + "ResponseData:" + GeneralClass.BrironexConvert.ToString(strResponse));
            writer.Close();

            return objEWayBill;
        }

        /// <summary>
        /// Writes one e-way bill cancellation JSON per selected row to BRIRONEXTemp, with a running
        /// counter in each file name like blGenerateEwayBill; no service is called.
        /// </summary>
        public void blCancelEwayBill(DataSet dsEWayBill)
        {
            DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

            string strFileName = "BRIRONEX_Cancel_EwayBill";

            int i = 1;

            if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
            {
                strFileName += "_Sales";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
            {
                strFileName += "_SalesCreditNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
            {
                strFileName += "_PurchaseDebitNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
            {
                strFileName += "_SalesDebitNote";
            }

            foreach (DataRow dr in drSelRows)
            {
                CancelEwayBill objCancel = new CancelEwayBill();
                SetCancelEWay(dr, objCancel);
                string strEWayBill = JsonConvert.SerializeObject(objCancel);
                strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + i.ToString() + ".json";
                if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                {
                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                }
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strEWayBill);

                i = i + 1;
            }
        }

        /// <summary>
        /// A cancellation takes the e-way bill number from EInvEwbNo, the fixed reason code '2',
        /// and CancelRemark as it is. Unlike SetDataCancelIRN there is no default remark, so an
        /// empty remark is sent empty.
        /// </summary>
        private static void SetCancelEWay(System.Data.DataRow dr, CancelEwayBill objCancel)
        {
            objCancel.ewbNo = GeneralClass.BrironexConvert.ToString(dr["EInvEwbNo"]);
            objCancel.cancelRsnCode = "2";
            objCancel.cancelRmrk = GeneralClass.BrironexConvert.ToString(dr["CancelRemark"]);
        }

        /// <summary>
        /// Cancels the e-way bills of the selected rows through the CANEWB action, after the usual
        /// credential, registration, login and validation chain. When a response carries an e-way
        /// bill number, uspUpdateEWayNo is called for that row; otherwise the response or exception
        /// text becomes a message.
        /// </summary>
        public dsMessage blAutoCancelEwayBill(DataSet dsEWayBill)
        {
            try
            {
                if (GetAPICredentials())
                {
                    if (blCheckPassword() == true)
                    {
                        string strLoginError = "";
                        string validError = "";
                        string status = "";
                        string token = "";
                        if (CMSUserID == "demoaccount")
                        {
                            status = "validated";
                            token = "YOUR_DEMO_TOKEN";
                        }
                        else
                        {
                            status = LoginCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, ref token, ref strLoginError);
                        }

                        if (status.ToLower() == "validated" && token != "")
                        {
                            CompuTaxResponse objValidate = ValidateCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, token, ref validError);
                            if (objValidate.status != null && objValidate.status.ToLower() == "validated")
                            {
                                DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

                                string strFileName = "BRIRONEX_Cancel_EwayBill";
                                if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
                                {
                                    strFileName += "_Sales";
                                }
                                else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
                                {
                                    strFileName += "_SalesCreditNote";
                                }
                                else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
                                {
                                    strFileName += "_PurchaseDebitNote";
                                }
                                else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
                                {
                                    strFileName += "_SalesDebitNote";
                                }

                                foreach (DataRow dr in drSelRows)
                                {
                                    string strCancelError = "";
                                    CancelEwayBill objCancel = new CancelEwayBill();
                                    SetCancelEWay(dr, objCancel);
                                    string strEWayBill = JsonConvert.SerializeObject(objCancel);

                                    strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + ".json";
                                    if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                                    {
                                        Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                                    }
                                    File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strEWayBill);

                                    CancelEWayResponse objCancelRec = CancelEWay(strEWayBill, CMSUserID, CMSpassword, EwayUserID, EwayPassword, token, ref strCancelError);
                                    if (GeneralClass.BrironexConvert.ToString(objCancelRec.ewayBillNo).Length > 0)
                                    {
                                        string entryNo = dr["EntryNoSNo"].ToString();
                                        DateTime entryDate = GeneralClass.BrironexConvert.ToDateTime(dr["EntryDate"]);
                                        string[] aValue = { "DocNo", "DocDate", "Type" };
                                        // The procedure receives DocNo, DocDate and Type 'C',
                                        // identifying the document by the row's EntryNoSNo and
                                        // EntryDate.
                                        object[] aPara = { entryNo, entryDate, "C" };

                                        SystemClass.GlobalConnection.ExecuteSP("uspUpdateEWayNo", aValue, aPara, ConnectionString);
                                    }
                                    else
                                    {
                                        blSetErrorMessage(dsMessages, strCancelError, "Generate API Error");
                                    }
                                }
                            }
                            else
                            {
                                if (objValidate.error == null)
                                {
                                    objValidate.error = "No Response from API";
                                }

                                blSetErrorMessage(dsMessages, objValidate.error, "Validate API");
                            }
                        }
                        else
                        {
                            blSetErrorMessage(dsMessages, strLoginError, "Login API");
                        }
                    }
                    else
                    {
                        blSetErrorMessage(dsMessages, "Invalid Password", "Registration");
                    }
                }
            }
            catch (Exception ex)
            {
                if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                {
                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                }
                File.AppendAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\EInvoiceError.txt", ex.ToString());
                blSetErrorMessage(dsMessages, ex.ToString(), "API Error");
            }

            return dsMessages;
        }

        /// <summary>
        /// Posts one e-way bill cancellation to the CANEWB action. strCancelError is set to the raw
        /// response on success and extended with the exception text on failure. In the failure
        /// case, the returned object is a new empty response without an e-way bill number.
        /// </summary>
        public CancelEWayResponse CancelEWay(string DataSting, string CMSUserID, string CMSpassword, string EwayUserID, string EwayPassword, string token, ref string strCancelError)
        {
            string techType = "";

            CMSpassword = CMSpassword.Replace("&", "%26");
            EwayPassword = EwayPassword.Replace("&", "%26");
            CMSpassword = CMSpassword.Replace("#", "%23");
            EwayPassword = EwayPassword.Replace("#", "%23");
            // The cancel URL uses action2 CANEWB and, like the other post calls, carries the token
            // but no password.
            string cancelURL = "https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?action=einv_post&userid=" + CMSUserID + "&gstin=" + objSystemDef.BranchGSTIN.Trim() + "&action2=CANEWB&token=" + token + "&App=EInv&";
            cancelURL = SetURL(cancelURL);

            string method = "POST";
            string strResponse = "";
            CancelEWayResponse objeInvoiceIRN = new CancelEWayResponse();

            try
            {
                String accept = "application/json";
                String client = "brironex";
                String content = "application/json";

                HttpWebRequest httpWebRequest =(HttpWebRequest)WebRequest.Create(cancelURL);
                httpWebRequest.Accept = accept;
                httpWebRequest.ContentType = content;
                httpWebRequest.Headers.Add("client", client);
                httpWebRequest.Method = method;
                var stream = httpWebRequest.GetRequestStream();
                var concatstr = DataSting;
                var myStr = System.Text.Encoding.UTF8.GetBytes(concatstr);

                stream.Write(myStr, 0, myStr.Length);

                WebResponse response = httpWebRequest.GetResponse();
                var streamReader = new StreamReader(response.GetResponseStream());
                strResponse = streamReader.ReadToEnd();

                objeInvoiceIRN = JsonConvert.DeserializeObject<CancelEWayResponse>(strResponse);
                strCancelError = strResponse;
            }
            catch (Exception ex)
            {
                strCancelError = strCancelError + "\n" + ex.ToString();
                objeInvoiceIRN = new CancelEWayResponse();
            }

            if (File.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt"))
            {
                File.Delete(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt");
            }
            if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
            {
                Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
            }
            TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + techType + ".txt", true);
            writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + techType + "URL:" + cancelURL + "ResponseData:" + GeneralClass.BrironexConvert.ToString(strResponse));
            writer.Close();

            return objeInvoiceIRN;
        }

        /// <summary>
        /// Calls uspEInvoiceCancelIRN with the IRN and cancel date of the given response and the
        /// current user, the same call that CancelIRNUpdate makes.
        /// </summary>
        private void CancelEwayUpdate(CancelIRNResponse CancelIRNResponse)
        {
            string[] cName = { "IRN", "CancelDate", "FKUSerID" };
            object[] cValue = { CancelIRNResponse.Irn, GeneralClass.BrironexConvert.ToDateTime(CancelIRNResponse.CancelDate), objSystemDef.UserID };

            SystemClass.GlobalConnection.SetAddData("uspEInvoiceCancelIRN", cName, cValue, ConnectionString);
        }

        /// <summary>
        /// Stores one generation response given as JSON text, as read from the files in
        /// blGenerateBrironexJSon. It returns true whenever it does not throw; a parse or database
        /// error escapes to the caller.
        /// </summary>
        public bool blUpdateEInvoiceDtl(string EInvoiceData)
        {
            bool blnRetVal = true;

            EInvoiceDtl objEInvoice = JsonConvert.DeserializeObject<EInvoiceDtl>(EInvoiceData);
            
            UpdateEInvoice(objEInvoice);
            
            return blnRetVal;
        }

        /// <summary>
        /// Applies a cancellation response given as JSON text. It stores the cancel date for the
        /// IRN, then cancels the matching document under the same reference rule as
        /// blAutoCancelIRNByRpt. ErrorMsg receives the text from blCheckReferences and is cleared
        /// when that text is 'IRN Generated'. The return value is true whenever no exception is
        /// thrown.
        /// </summary>
        public bool blCancelIRN(string CancelData, ref string ErrorMsg)
        {
            bool blnRetVal = true;
            string tranAlias = "";
            // A fresh message set, so the count test below reflects only this cancellation.
            dsMessages = new dsMessage();

            CancelIRNResponse objEInvoice = JsonConvert.DeserializeObject<CancelIRNResponse>(CancelData);

            // The cancel date is expected as three dash-separated parts, and its first two parts
            // are swapped before storing: 'a-b-c' becomes 'b-a-c'. A value with a different number
            // of parts is left as it is.
            var cancelDate = objEInvoice.CancelDate.Split('-');
            if (cancelDate.Length == 3)
            {
                objEInvoice.CancelDate = cancelDate[1] + "-" + cancelDate[0] + "-" + cancelDate[2];
            }
            
            string[] aParName2 = { "IRN"};
            object[] aParValue2 = { objEInvoice.Irn };

            // The document is found from the IRN through uspGetTranDtlByIRN; with no matching row,
            // Rows[0] below throws.
            DataSet dsTranDtl = SystemClass.GlobalConnection.GetDataSet("uspGetTranDtlByIRN", aParName2, aParValue2, this.ConnectionString);

            BL.Main.blTran objblTransx = null;

            tranAlias = GeneralClass.BrironexConvert.ToString(dsTranDtl.Tables[0].Rows[0]["TranAlias"]);
            if (tranAlias == "SINV")
            {
                objblTransx = new BL.Sale.blSalesInvoice(ConnectionString, objSystemDef, objReturnTypes);
            }
            else if (tranAlias == "SCRN")
            {
                objblTransx = new BL.Sale.blSalesCreditNote(ConnectionString, objSystemDef, objReturnTypes);
            }
            else if (tranAlias == "SDRN")
            {
                objblTransx = new BL.Sale.blSalesDebitNote(ConnectionString, objSystemDef, objReturnTypes);
            }
            else
            {
                objblTransx = new BL.Purchase.blPurchaseDebitNote(ConnectionString, objSystemDef, objReturnTypes);
            }

            DataRow dr = dsTranDtl.Tables[0].Rows[0];

            Int64 FKSeriesID = GeneralClass.BrironexConvert.ToInt64(dr["FKSeriesID"]);
            // The document key comes from the FKID column of this lookup, while
            // blAutoCancelIRNByRpt reads PKID from the grid row.
            Int64 PK_ID = GeneralClass.BrironexConvert.ToInt64(dr["FKID"]);

            bool bRefExist = objblTransx.blCheckReferences(FKSeriesID, PK_ID, ref ErrorMsg);

            if (bRefExist == false && ErrorMsg == "IRN Generated")
            {
                ErrorMsg = "";
                // The raw CancelData is passed as the message text, so when the response carries
                // an error, the recorded message is the whole response.
                UpdateCancelIRnResponse(CancelData, objEInvoice);
                if (dsMessages != null && dsMessages.Messages.Count == 0)
                {
                    objblTransx.TranAlias = tranAlias;
                    objblTransx.blGetData(FKSeriesID, PK_ID, SystemClass.General.FormMode.Edit);
                    // DATE_MODIFIED is read from the first table of the loaded document and passed
                    // to blCancelData; a result of 1 leads to the activity and transaction logs.
                    Int64 mode = objblTransx.blCancelData(FKSeriesID, PK_ID, GeneralClass.BrironexConvert.ToDateTime(objblTransx.dsInvoice.Tables[0].Rows[0]["DATE_MODIFIED"]));
                    if (mode == 1)
                    {
                        /* Activity Log */
                        string seriesName = "";
                        string entryNo = "";
                        string partyName = "";
                        seriesName = GeneralClass.BrironexConvert.ToString(objblTransx.dsInvoice.Tables[0].Rows[0]["Series"]);
                        entryNo = GeneralClass.BrironexConvert.ToString(objblTransx.dsInvoice.Tables[0].Rows[0]["EntryNo"]);
                        partyName = GeneralClass.BrironexConvert.ToString(objblTransx.dsInvoice.Tables[0].Rows[0]["Party"]);
                        string strentry = "Entry No: " + seriesName + " " + entryNo + (partyName != "" ? " For Party (" + partyName + ") " : "");
                        BL.Main.blGeneral objGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                        objGeneral.blSetActLog(objSystemDef.UserID, FKSeriesID, PK_ID, 'C', strentry);
                        /* Tran Log */
                        string strXML = objblTransx.dsInvoice.GetXml();
                        Int64 UserID = GeneralClass.BrironexConvert.ToInt64(objblTransx.dsInvoice.Tables[0].Rows[0]["FKUserID"]);
                        DateTime DateModi = GeneralClass.BrironexConvert.ToDateTime(objblTransx.dsInvoice.Tables[0].Rows[0]["DATE_MODIFIED"]);
                        // The logged entry number is the loaded document's EntryNo converted to a
                        // number, and the entry date comes from the IRN lookup.
                        objblTransx.blSetTranLog(strXML, false, GeneralClass.BrironexConvert.ToInt64(FKSeriesID), PK_ID, GeneralClass.BrironexConvert.ToInt64(entryNo), GeneralClass.BrironexConvert.ToDateTime(dsTranDtl.Tables[0].Rows[0]["EntryDate"]), UserID, DateModi, "C");
                    }
                }
            }

            return blnRetVal;
        }

        /// <summary>
        /// Stores a generation response against its document. The document number, date and type
        /// are read back out of the signed invoice rather than taken from the caller.
        /// uspGetIDByEntryNo turns them into PKID and FKSeriesID, and uspEInvoiceDtlAddUpd saves
        /// the ack, IRN, signed data and e-way fields. When no document matches, nothing is stored
        /// and no message is raised.
        /// </summary>
        private void UpdateEInvoice(EInvoiceDtl EInvoiceDtl)
        {
            SignedInvData objSignedInv = DecodeSignedInv(EInvoiceDtl.SignedInvoice);

            string[] cName = {"EntryNo", "EntryDate", "Type"};
            object[] cValue = {objSignedInv.DocDtls.No, SystemClass.General.GetDate(objSignedInv.DocDtls.Dt), objSignedInv.DocDtls.Typ};

            DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspGetIDByEntryNo", cName, cValue, this.ConnectionString);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Thirteen names and values paired by position; the last is the current user.
                cName = new string[] { "FKID", "FKSeriesID", "AckNo", "AckDt", "Irn", "SignedInvoice", "SignedQRCode", "Status", "EwbNo", "EwbDt", "EwbValidTill", "Remarks", "FKUserID" };
                cValue = new object[] { dt.Rows[0]["PKID"], dt.Rows[0]["FKSeriesID"], EInvoiceDtl.AckNo, EInvoiceDtl.AckDt, EInvoiceDtl.Irn, EInvoiceDtl.SignedInvoice, EInvoiceDtl.SignedQRCode, EInvoiceDtl.Status, EInvoiceDtl.EwbNo, EInvoiceDtl.EwbDt, EInvoiceDtl.EwbValidTill, EInvoiceDtl.Remarks, objSystemDef.UserID };

                SystemClass.GlobalConnection.SetAddData("uspEInvoiceDtlAddUpd", cName, cValue, this.ConnectionString);

                // An e-way bill number in the same response is also written through
                // blSetEWayDataByEInv, with a null remark.
                if (EInvoiceDtl.EwbNo != null)
                {
                    blUpdateEWayBills objEway = new blUpdateEWayBills(ConnectionString, objSystemDef, objReturnTypes);
                    objEway.blSetEWayDataByEInv(objSignedInv.DocDtls.No, GeneralClass.BrironexConvert.ToDateTime(SystemClass.General.GetDate(objSignedInv.DocDtls.Dt)), EInvoiceDtl.EwbNo, GeneralClass.BrironexConvert.ToDateTime(EInvoiceDtl.EwbDt), GeneralClass.BrironexConvert.ToDateTime(EInvoiceDtl.EwbValidTill), null);
                }
            }
        }

        /// <summary>
        /// Reads the invoice data out of a signed invoice given as the three dot-separated
        /// Base64Url parts of a compact JWS. Fewer than three parts make the array access below
        /// throw.
        /// </summary>
        public SignedInvData DecodeSignedInv(string SignedInvoice)
        {
            // Split the Signed Invoice in 3 parts
            var arr = SignedInvoice.Split('.');
            var header = arr[0];
            var payload = arr[1];
            var signature = arr[2];
            var crypto = GeneralClass.Base64Url.Decode(arr[2]);

            // Decode header and data
            string headerDecoded = Encoding.UTF8.GetString(GeneralClass.Base64Url.Decode(header));
            string payloadDecoded = Encoding.UTF8.GetString(GeneralClass.Base64Url.Decode(payload));

            // The payload is parsed as SignedInvoice. Its data member holds JSON text of its own,
            // which is parsed again into SignedInvData to reach DocDtls.
            var parameters = JsonConvert.DeserializeObject<SignedInvoice>(payloadDecoded); 
            SignedInvData objData = JsonConvert.DeserializeObject<SignedInvData>(parameters.data.ToString());

            return objData;
        }
        
        /// <summary>
        /// Saves e-invoice details built on this machine rather than taken from a service response.
        /// The ack number combines the fifth comma-separated part of SignedQRCode, the first part
        /// of CounterString and the machine name. For example, 'a,b,c,d,E,f,g' with counter '7,x'
        /// gives 'E-7,' followed by the machine name. It stays empty unless the QR code has more
        /// than six parts.
        /// </summary>
        public void blUpdateEInvoice(long FKID, long FKSeriesID, string SignedQRCode, string SignedInvoice, string Status, string CounterString)
        {
            string strAckNo = "";
            var strSingedQRCode = SignedQRCode.Split(',');
            var strCounter = CounterString.Split(',');
            if(strSingedQRCode.Length > 6 && strCounter.Length > 0)
            {
                strAckNo = strSingedQRCode[4] + "-" + strCounter[0] + "," + Environment.MachineName;
            }

            string[] cName = { "FKID", "FKSeriesID", "AckNo", "AckDt", "Irn", "SignedInvoice", "SignedQRCode", "Status", "FKUserID" };
            // CounterString is stored in the Irn column and AckDt is sent as an empty string; the
            // e-way fields are not part of this call.
            object[] cValue = { FKID, FKSeriesID, strAckNo, "", CounterString, SignedInvoice, SignedQRCode, Status, objSystemDef.UserID };

            SystemClass.GlobalConnection.SetAddData("uspEInvoiceDtlAddUpd", cName, cValue, this.ConnectionString);
        }

        /// <summary>
        /// Reads the stored e-invoice details of one document from uspGetEInvoiceDtl.
        /// </summary>
        public DataTable blGetEInvoiceDtl(long FKID, long FKSeriesID)
        {
            string[] aParaName = { "FKID", "FKSeriesID" };
            Object[] aParaValue = { FKID, FKSeriesID };

            return SystemClass.GlobalConnection.GetDataTable("uspGetEInvoiceDtl", aParaName, aParaValue, ConnectionString);
        }

        /// <summary>
        /// Settings of the second service, filled by GetAPICredentials(string) through
        /// blDORBENORLogin. DORBENORToken, DORBENORUserID and the branch GSTIN go into the headers
        /// of every request to that service. DORBENORUserName and PWCpassword are sent as headers
        /// only by PostCancelEWB. CompanyPassword is the registration password checked by
        /// blDORBENORCheckPassword.
        /// </summary>
        string DORBENORUserID = "", PWCpassword = "", DORBENORToken = "", CompanyPassword="", DORBENORUserName="";
        /// <summary>
        /// ValidTill starts the 30-day grace period in blDORBENORCheckPassword and is passed to the
        /// password generator. Both dates stay DateTime.MinValue until GetAPICredentials(string)
        /// loads them.
        /// </summary>
        DateTime ValidTill, EffDate;

        /// <summary>
        /// Loads the second service's settings for the given ASP value and starts a fresh
        /// dsMessages. Unlike the parameterless overload there is no IsCMS condition: if any of the
        /// user ID, password, company password or token is empty, it records one message and
        /// returns false.
        /// </summary>
        public bool GetAPICredentials(string ASP)
        {
            dsMessages = new dsMessage();

            BL.GST.blDORBENORLogin objblogin = new BL.GST.blDORBENORLogin(ConnectionString, objSystemDef, objReturnTypes);
            // blGetDORBENORLoginDetail fills all seven settings through ref arguments from the ASP
            // value given.
            objblogin.blGetDORBENORLoginDetail(ASP, ref DORBENORUserID, ref PWCpassword, ref DORBENORToken, ref CompanyPassword, ref ValidTill, ref EffDate, ref DORBENORUserName);

            if (DORBENORUserID == "" || PWCpassword == "" || CompanyPassword == "" || DORBENORToken == "")
            {
                blSetErrorMessage(dsMessages, "API login credentials are not defined", "EWay Bills");
                dsMessages.AcceptChanges();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the second service's settings and returns the registration check; the load's own
        /// result is not part of the returned value.
        /// </summary>
        public bool blCheckEInvPwd(string ASP)
        {
            GetAPICredentials(ASP);

            return blDORBENORCheckPassword();
        }

        /// <summary>
        /// The same registration check as blCheckPassword, for the second service. 'P/' replaces
        /// 'E/' as the user ID prefix, DORBENORUserID is always the suffix, the product tag is
        /// 'DORBENOR1.1', and CompanyPassword lapses 30 days after ValidTill. There is no user-ID
        /// precondition, so the check runs even with an empty DORBENORUserID.
        /// </summary>
        private bool blDORBENORCheckPassword()
        {
            bool IsRegOk = false;

            if (System.DateTime.Now.Date > ValidTill.AddDays(30).Date)
                CompanyPassword = "";

            // Branch 3 with user 'u1' gives 'P/03/u1', padded to 'P/03/u1000000000' (16
            // characters) before generation.
            string strUserID = "P/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "/";
            string strRegTo = objSystemDef.RegTo;
            int iLoc = strRegTo.IndexOf("M/S");
            if (iLoc != -1)
            {
                strRegTo = (iLoc > 0 ? strRegTo.Substring(0, iLoc - 1) : "") + " " + strRegTo.Substring(iLoc + 3);
            }
            // The registered name is normalized exactly as in blCheckPassword, so both checks feed
            // the same name text to the generator.
            strRegTo = strRegTo.Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");

            strUserID += DORBENORUserID;

            string strCheckString = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, strRegTo, objSystemDef.RegAddress,
                        objSystemDef.RegStation, strUserID.PadRight(16, '0'), "1", "DORBENOR1.1", "", ValidTill, "1", ValidTill);

            // A match needs a non-empty generated string and a non-empty CompanyPassword, compared
            // after trimming.
            if (!string.IsNullOrEmpty(strCheckString) && !string.IsNullOrEmpty(CompanyPassword) && strCheckString.Trim() == CompanyPassword.Trim())
            {
                IsRegOk = true;
            }

            return IsRegOk;

        }

        /// <summary>
        /// Cancels the IRNs of all selected rows in a single request to the second service and
        /// returns its result text. The reason and remark come from SetDataDORBENORCancelIRN. The
        /// table must have at least one row, because the first row's TranAlias is read.
        /// </summary>
        public string blDORBENORCancelIRN(DataSet dsEWayBill, string FormType)
        {
            DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

            List<CancelIRN> lstEInvoices = new List<CancelIRN>();
            string strFileName = "BRIRONEX_Cancel_IRN";
            if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
            {
                strFileName += "_Sales";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
            {
                strFileName += "_SalesCreditNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
            {
                strFileName += "_PurchaseDebitNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
            {
                strFileName += "_SalesDebitNote";
            }

            foreach (DataRow dr in drSelRows)
            {
                CancelIRN objCancelIRN = new CancelIRN();
                SetDataDORBENORCancelIRN(dr, objCancelIRN);
                lstEInvoices.Add(objCancelIRN);
            }

            // All cancellations go out as one JSON array in a single request, unlike the first
            // service's one-per-row calls.
            string strCancelIRN = JsonConvert.SerializeObject(lstEInvoices);
            
            string strResult = PostCancelIRN(strCancelIRN);

            strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + ".json";

            return strResult;

        }

        /// <summary>
        /// The second service receives reason code '1' and the remark 'Wrong Entry' for every row;
        /// the row's CancelRemark is not read here.
        /// </summary>
        private void SetDataDORBENORCancelIRN(DataRow dr, CancelIRN objCancelIRN)
        {
            objCancelIRN.Irn = GeneralClass.BrironexConvert.ToString(dr["IRN"]);
            objCancelIRN.CnlRsn = "1";
            objCancelIRN.CnlRem = "Wrong Entry";
        }

        /// <summary>
        /// Generates IRNs for all selected rows in one request to the second service. It then
        /// writes the same JSON to a timestamped file in BRIRONEXTemp and returns the result text
        /// from PostPWCJSON. Posting comes first, so the local copy is written after the service
        /// has answered, unless an exception escapes PostPWCJSON.
        /// </summary>
        public string blGeneratePWCJSon(DataSet dsEWayBill, string FormType)
        {
            DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

            string strFileName = "BRIRONEX_EInvoice";
            PWCEInvoiceBillList[] eInvoiceList;
            int iRowCount = drSelRows.Length;
            eInvoiceList = new PWCEInvoiceBillList[iRowCount];

            int i = 0;

            if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
            {
                strFileName += "_Sales";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
            {
                strFileName += "_SalesCreditNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
            {
                strFileName += "_PurchaseDebitNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
            {
                strFileName += "_SalesDebitNote";
            }

            foreach (DataRow dr in drSelRows)
            {
                PWCEInvoiceBillList objEInvoice = new PWCEInvoiceBillList();

                DORBENORSetDataEInvoice(objEInvoice, dr, FormType);
                eInvoiceList[i] = objEInvoice;
                i++;
            }

            string strEInvoice = JsonConvert.SerializeObject(eInvoiceList);

            // The whole batch is posted in one request; its result text is returned after the
            // local copy is written.
            string strResult = PostPWCJSON(strEInvoice);

            strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + ".json";
            if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
            {
                Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
            }
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strEInvoice);

            return strResult;
        }

        /// <summary>
        /// Builds a PWCEInvoiceBillList for the second service. Seller, buyer, transport, items and
        /// totals follow SetDataEInvoice step for step. The differences are the wrapper's header
        /// fields, the wider fixed TranDtls block, a fixed ReasonForCnDn, and three extra sections
        /// sent as null at the end.
        /// </summary>
        private void DORBENORSetDataEInvoice(PWCEInvoiceBillList objEInvoice, DataRow dr, string FormType)
        {
            string strPartyStateCode = dr["PartyStateCode"].ToString();

            bool IsExportTrans = false;

            if (!string.IsNullOrWhiteSpace(strPartyStateCode) && strPartyStateCode.Length >= 2 && strPartyStateCode.Substring(0, 2) == "99")
                IsExportTrans = true;

            // The wrapper names the branch GSTIN as the requesting user and asks for an IRN with
            // an empty IRN field. It starts with is_ewb 'N', switched to 'Y' below only when
            // transport details are included.
            objEInvoice.User_GSTIN = objSystemDef.BranchGSTIN;
            objEInvoice.version = "1.1";
            objEInvoice.IRN = "";
            objEInvoice.SourceSystem = "SAP";
            objEInvoice.is_irn = "Y";
            objEInvoice.is_ewb = "N";

            DORBENORTranDtls objTranDtls = new DORBENORTranDtls();
            objEInvoice.TranDtls = objTranDtls;
            objEInvoice.TranDtls.TaxSch = "GST";
            // Every TranDtls value here is a constant, including the cancel flag 'N'; no row value
            // changes them.
            objEInvoice.TranDtls.OutwardInward = "";
            objEInvoice.TranDtls.SubType = "SUPPLY";
            objEInvoice.TranDtls.SubTypeDescription = "Others";
            objEInvoice.TranDtls.SupTyp = "B2B";
            objEInvoice.TranDtls.RegRev = "N";
            objEInvoice.TranDtls.Typ = "REG";
            objEInvoice.TranDtls.DiffPercentage = "0";
            objEInvoice.TranDtls.Taxability = "Taxable";
            objEInvoice.TranDtls.IgstOnIntra = "N";
            objEInvoice.TranDtls.CancelFlag = "N";
            objEInvoice.TranDtls.CnlRsn = "1";
            objEInvoice.TranDtls.CnlRem = "d";

            DORBENORDocDtls objDocDtls = new DORBENORDocDtls();
            objEInvoice.DocDtls = objDocDtls;

            string strDocType = GeneralClass.BrironexConvert.ToString(dr["TranAlias"]).ToUpper();
            string strFormType = GeneralClass.BrironexConvert.ToString(dr["DocumentType"]).ToUpper();

            if (strDocType == "SINV")
            {
                objEInvoice.DocDtls.Typ = "INV";
            }
            else if (strDocType == "SCRN")
            {
                objEInvoice.DocDtls.Typ = "CRN";
            }
            else if (strDocType == "PDRN" || strDocType == "SDRN")
            {
                objEInvoice.DocDtls.Typ = "DBN";
            }

            objEInvoice.DocDtls.No = dr["EntryNoSNo"].ToString().Trim();
            objEInvoice.DocDtls.Dt = GeneralClass.BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yyyy");
            // Every document carries the reason text 'Sales return', whatever its type.
            objEInvoice.DocDtls.ReasonForCnDn = "Sales return";

            SellerDtls objSellerDetails = new SellerDtls();
            objEInvoice.SellerDtls = objSellerDetails;
            objEInvoice.SellerDtls.Gstin = dr["BranchGSTIN"].ToString().Trim();
            objEInvoice.SellerDtls.LglNm = dr["BranchName"].ToString().Trim();
            objEInvoice.SellerDtls.TrdNm = dr["BranchName"].ToString().Trim().Length > 0 ? dr["BranchName"].ToString().Trim() : null;
            if (dr["FromAddress"].ToString().Trim().Length > 100)
            {
                objEInvoice.SellerDtls.Addr1 = dr["FromAddress"].ToString().Trim().Substring(0, 100);
                objEInvoice.SellerDtls.Addr2 = dr["FromAddress"].ToString().Trim().Substring(100, dr["FromAddress"].ToString().Trim().Length - 100);
                if (dr["FromAddress"].ToString().Trim().Length < 103)
                    objEInvoice.SellerDtls.Addr2 = objEInvoice.SellerDtls.Addr2 + "..";
            }
            else
            {
                objEInvoice.SellerDtls.Addr1 = dr["FromAddress"].ToString().Trim();
                objEInvoice.SellerDtls.Addr2 = null;
            }
            objEInvoice.SellerDtls.Loc = dr["FromPlace"].ToString().Trim();
            objEInvoice.SellerDtls.Pin = GeneralClass.BrironexConvert.ToInt64(dr["FromPin"].ToString().Trim());
            objEInvoice.SellerDtls.Stcd = dr["FromStateCode"].ToString().Trim();
            objEInvoice.SellerDtls.Ph = dr["FromPhone"].ToString().Trim();
            objEInvoice.SellerDtls.Em = dr["FromEmail"].ToString().Trim().Length > 0 ? dr["FromEmail"].ToString().Trim() : null;

            BuyerDtls objBuyerDetails = new BuyerDtls();
            objEInvoice.BuyerDtls = objBuyerDetails;
            if (string.IsNullOrWhiteSpace(dr["GSTNo"].ToString()))
            {
                objEInvoice.BuyerDtls.Gstin = "URP";
            }
            else
            {
                objEInvoice.BuyerDtls.Gstin = dr["GSTNo"].ToString().Trim();
            }

            objEInvoice.BuyerDtls.LglNm = dr["Party"].ToString().Trim();
            objEInvoice.BuyerDtls.TrdNm = dr["Party"].ToString().Trim().Length > 0 ? dr["Party"].ToString().Trim() : null;
            objEInvoice.BuyerDtls.Pos = dr["PartyStateCode"].ToString().Trim();
            if (dr["Address"].ToString().Trim().Length > 100)
            {
                objEInvoice.BuyerDtls.Addr1 = dr["Address"].ToString().Trim().Substring(0, 100);
                objEInvoice.BuyerDtls.Addr2 = dr["Address"].ToString().Trim().Substring(100, dr["Address"].ToString().Trim().Length - 100);
                if (dr["Address"].ToString().Trim().Length < 103)
                    objEInvoice.BuyerDtls.Addr2 = objEInvoice.BuyerDtls.Addr2 + "..";
            }
            else
            {
                objEInvoice.BuyerDtls.Addr1 = dr["Address"].ToString().Trim();
                objEInvoice.BuyerDtls.Addr2 = null;
            }
            objEInvoice.BuyerDtls.Loc = dr["Station"].ToString().Trim();
            objEInvoice.BuyerDtls.Pin = GeneralClass.BrironexConvert.ToInt64(dr["Pincode"].ToString().Trim());
            objEInvoice.BuyerDtls.Stcd = dr["PartyStateCode"].ToString().Trim();
            objEInvoice.BuyerDtls.Ph = dr["Phone"].ToString().Trim().Length > 0 ? dr["Phone"].ToString().Trim() : null;
            objEInvoice.BuyerDtls.Em = dr["Email"].ToString().Trim().Length > 0 ? dr["Email"].ToString().Trim() : null;
            
            DispDtls objDispDetails = new DispDtls();
            objDispDetails = null;
            objEInvoice.DispDtls = objDispDetails;
            
            ShipDtls objShipDetails = new ShipDtls();
            objShipDetails = null;
            objEInvoice.ShipDtls = objShipDetails;
           
            ValDtls objvalDtls = new ValDtls();
            objEInvoice.ValDtls = objvalDtls;
            objEInvoice.ValDtls.OthChrg = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr["OtherAdjAmt"]).ToString("0.00"));
            objEInvoice.ValDtls.RndOffAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr["RoundOfDiff"]).ToString("0.00"));
            objEInvoice.ValDtls.Discount = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(dr["CashDiscAmt"]).ToString("0.00"));
            objEInvoice.ValDtls.TotInvValFC = 0;

            ExpDtls objExpnDtls = new ExpDtls();
            objExpnDtls = null;
            objEInvoice.ExpDtls = objExpnDtls;

            EwbDtls objEwayDetails = new EwbDtls();
            // Including transport details also sets is_ewb to 'Y', so the same request asks for an
            // e-way bill.
            if (GeneralClass.BrironexConvert.ToString(dr["VehicleNo"]).Trim().Length > 0 && GeneralClass.BrironexConvert.ToString(dr["TransportDoc"]).Trim().Length > 0)
            {
                objEInvoice.EwbDtls = objEwayDetails;
                objEInvoice.EwbDtls.TransId = dr["TransportID"].ToString().Trim();
                objEInvoice.EwbDtls.TransName = dr["TransportName"].ToString().Trim();
                objEInvoice.EwbDtls.TransMode = "";
                if (dr["TransMode"].ToString().ToLower() == "road")
                    objEInvoice.EwbDtls.TransMode = "1";
                else if (dr["TransMode"].ToString().ToLower() == "rail")
                    objEInvoice.EwbDtls.TransMode = "2";
                else if (dr["TransMode"].ToString().ToLower() == "air")
                    objEInvoice.EwbDtls.TransMode = "3";
                else if (dr["TransMode"].ToString().ToLower() == "ship")
                    objEInvoice.EwbDtls.TransMode = "4";

                objEInvoice.EwbDtls.Distance = GeneralClass.BrironexConvert.ToInt32(dr["TransDistance"]);
                objEInvoice.EwbDtls.TransDocNo = dr["TransportDoc"].ToString().Trim();
                objEInvoice.EwbDtls.TransDocDt = GeneralClass.BrironexConvert.ToDateTime(dr["TransportDate"]).ToString("dd/MM/yyyy");
                objEInvoice.EwbDtls.VehNo = dr["VehicleNo"].ToString().Trim();
                objEInvoice.EwbDtls.VehType = "";
                if (dr["VehicleType"].ToString().ToLower() == "odc")
                    objEInvoice.EwbDtls.VehType = "O";
                else if (dr["VehicleType"].ToString().ToLower() == "regular")
                    objEInvoice.EwbDtls.VehType = "R";
                else
                    objEInvoice.EwbDtls.VehType = "";
                objEInvoice.is_ewb = "Y";
            }
            else
            {
                EwbDtls objEwayDetails1 = new EwbDtls();
                objEwayDetails1 = null;
                objEInvoice.EwbDtls = objEwayDetails1;
            }

            PayDtls objPayDetails = new PayDtls();
            objPayDetails = null;
            objEInvoice.PayDtls = objPayDetails;

            RefDtls objRefDtls = new RefDtls();
            objRefDtls = null;
            objEInvoice.RefDtls = objRefDtls;

            Add1DocDtls objAddDoc = new Add1DocDtls();
            objEInvoice.Add1DocDtls = new List<Add1DocDtls>();
            objEInvoice.Add1DocDtls.Add(objAddDoc);
            objEInvoice.Add1DocDtls[0].Url = null;
            objEInvoice.Add1DocDtls[0].Docs = null;
            objEInvoice.Add1DocDtls[0].Info = null;

            DataTable dtTransDetails = new DataTable();

            dtTransDetails = GetTransDetail(GeneralClass.BrironexConvert.ToInt64(dr["PKID"]), GeneralClass.BrironexConvert.ToInt64(dr["FKSeriesID"]), GeneralClass.BrironexConvert.ToString(dr["TranAlias"])).Tables[0];

            // The item loop below matches the one in SetDataEInvoice; the examples there for the
            // price, exemption and total rules apply unchanged.
            objEInvoice.ItemList = new List<ItemList>();

            int slNo = 0;
            decimal decSgstAmt = 0, decCgstAmt = 0, dCesAmt = 0, dIgstAmt = 0, dAssAmt = 0, dOthChrg = 0,
                    dLineDiscAmt = 0, dLineGrossAmt = 0;
            foreach (DataRow row in dtTransDetails.Rows)
            {
                ItemList objitem = new ItemList();

                objitem.SlNo = (slNo + 1).ToString();
                objitem.PrdDesc = row["NameToDisplay"].ToString();

                if (strFormType == "R")
                    objitem.IsServc = "Y";
                else
                    objitem.IsServc = "N";

                objitem.HsnCd = GeneralClass.BrironexConvert.ToString(row["HSNCODE"]);

                if (objitem.HsnCd.StartsWith("99"))
                {
                    objitem.IsServc = "Y";
                    objitem.Barcde = null;
                    objitem.Qty = 0;
                    objitem.FreeQty = 0;
                    objitem.Unit = row["Unit"].ToString();
                    objitem.Discount = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]).ToString("0.00"));
                }
                else
                {
                    objitem.Barcde = null;
                    objitem.Qty = GeneralClass.BrironexConvert.ToDecimal((GeneralClass.BrironexConvert.ToDecimal(row["Qty"]) + GeneralClass.BrironexConvert.ToDecimal(row["FreeQty"])).ToString("0.00"));
                    objitem.FreeQty = 0;
                    objitem.Unit = row["Unit"].ToString();
                    objitem.Discount = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]).ToString("0.00"));
                }

                objitem.PreTaxVal = 0;
                objitem.GstRt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["GSTRate"]).ToString("0.00"));

                if (GeneralClass.BrironexConvert.ToString(row["InterState"]) == "I")
                {
                    objitem.IgstAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["SGSTAmt"]).ToString("0.00"));
                }
                else if (GeneralClass.BrironexConvert.ToString(row["InterState"]) == "S")
                {
                    objitem.SgstAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["SGSTAmt"]).ToString("0.00"));
                }

                objitem.CgstAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["CGSTAmt"]).ToString("0.00"));
                objitem.CesRt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["cessrate"]).ToString("0.00"));
                objitem.CesAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["CessAmt"]).ToString("0.00"));
                objitem.CesNonAdvlAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["CessAmtRs"]).ToString("0.00"));
                objitem.StateCesRt = 0;
                objitem.StateCesAmt = 0;
                objitem.StateCesNonAdvlAmt = 0;
                objitem.OthChrg = 0;

                if (objitem.Qty > 0 && GeneralClass.BrironexConvert.ToDecimal(row["Rate"]) > 0 && ((objSystemDef.RateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "S") ||
                    (objSystemDef.DRateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "D") || (objSystemDef.TRateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "T") || GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "M"))
                {
                    objitem.UnitPrice = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.Round((GeneralClass.BrironexConvert.ToDecimal(row["TotalAmt"]) + GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"])) / (objitem.Qty == 0 ? 1 : objitem.Qty), 3));
                    objitem.TotAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(objitem.Qty * objitem.UnitPrice).ToString("0.00"));
                }
                else if (objitem.IsServc == "Y" && ((objSystemDef.RateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "S") ||
                    (objSystemDef.DRateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "D") || (objSystemDef.TRateInclusiveTax && GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "T") || GeneralClass.BrironexConvert.ToString(dr["BillingRate"]) == "M"))
                {
                    objitem.UnitPrice = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.Round(GeneralClass.BrironexConvert.ToDecimal(row["TotalAmt"]) + GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]), 3));
                    objitem.TotAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(objitem.UnitPrice).ToString("0.00"));
                }
                else
                {
                    objitem.UnitPrice = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.Round(GeneralClass.BrironexConvert.ToDecimal(row["GrossAmt"]) / (objitem.Qty == 0 ? 1 : objitem.Qty), 3));
                    objitem.TotAmt = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(row["GrossAmt"]).ToString("0.00"));
                }

                if (objSystemDef.HSNInEInvoice)
                {
                    objitem.PrdDesc = row["Description"].ToString();

                    objitem.UnitPrice = 0;
                    if (GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]) < 0)
                    {
                        objitem.Discount = 0;
                        objitem.TotAmt = GeneralClass.BrironexConvert.ToDecimal((objitem.TotAmt + -1 * GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"])).ToString("0.00"));
                    }
                }

                if (GeneralClass.BrironexConvert.ToBoolean(row["Exempted"]) && !IsExportTrans)
                {
                    objitem.OthChrg = objitem.TotAmt - objitem.Discount;
                    objitem.AssAmt = 0;
                    objitem.TotAmt = 0;
                    objitem.Discount = 0;
                }
                else
                {
                    objitem.AssAmt = objitem.TotAmt - objitem.Discount;
                }

                objitem.TotItemVal = GeneralClass.BrironexConvert.ToDecimal(GeneralClass.BrironexConvert.ToDecimal(objitem.SgstAmt) + GeneralClass.BrironexConvert.ToDecimal(row["CGSTAmt"]) + GeneralClass.BrironexConvert.ToDecimal(objitem.IgstAmt) + GeneralClass.BrironexConvert.ToDecimal(row["CessAmt"]) + GeneralClass.BrironexConvert.ToDecimal(row["CessAmtRs"]) + (objitem.AssAmt) + objitem.OthChrg).ToString("0.00");

                objitem.OrdLineRef = null;
                objitem.OrgCntry = null;
                objitem.PrdSlNo = null;
                BchDtls objBchDtls = new BchDtls();
                objBchDtls = null;
                objitem.BchDtls = objBchDtls;
                AttribDtls objAttr = new AttribDtls();
                objitem.AttribDtls = new List<AttribDtls>();
                objitem.AttribDtls.Add(objAttr);
                objitem.AttribDtls[0].Nm = null;
                objitem.AttribDtls[0].Val = null;

                objEInvoice.Add1DocDtls = new List<Add1DocDtls>();
                objEInvoice.Add1DocDtls.Add(objAddDoc);
                objEInvoice.Add1DocDtls[0].Url = null;
                objEInvoice.Add1DocDtls[0].Docs = null;
                objEInvoice.Add1DocDtls[0].Info = null;
                if (GeneralClass.BrironexConvert.ToString(row["InterState"]) == "I")
                {
                    dIgstAmt += GeneralClass.BrironexConvert.ToDecimal(row["SGSTAmt"]);
                }
                else if (GeneralClass.BrironexConvert.ToString(row["InterState"]) == "S")
                {
                    decSgstAmt += GeneralClass.BrironexConvert.ToDecimal(row["SGSTAmt"]);
                }

                decCgstAmt += GeneralClass.BrironexConvert.ToDecimal(row["CGSTAmt"]);
                dCesAmt += GeneralClass.BrironexConvert.ToDecimal(row["CessAmt"]) + GeneralClass.BrironexConvert.ToDecimal(row["CessAmtRs"]);
                dAssAmt += objitem.AssAmt;
                dOthChrg += objitem.OthChrg;
                dLineDiscAmt += GeneralClass.BrironexConvert.ToDecimal(row["DiscAmt"]);
                dLineGrossAmt += GeneralClass.BrironexConvert.ToDecimal(row["GrossAmt"]);
                slNo += 1;
                objEInvoice.ItemList.Add(objitem);

            }

            objEInvoice.ValDtls.CgstVal = GeneralClass.BrironexConvert.ToDecimal(decCgstAmt.ToString("0.00"));
            objEInvoice.ValDtls.SgstVal = GeneralClass.BrironexConvert.ToDecimal(decSgstAmt.ToString("0.00"));
            objEInvoice.ValDtls.CesVal = GeneralClass.BrironexConvert.ToDecimal(dCesAmt.ToString("0.00"));
            objEInvoice.ValDtls.IgstVal = GeneralClass.BrironexConvert.ToDecimal(dIgstAmt.ToString("0.00"));
            objEInvoice.ValDtls.AssVal = GeneralClass.BrironexConvert.ToDecimal(dAssAmt.ToString("0.00"));
            objEInvoice.ValDtls.StCesVal = 0;

            objEInvoice.ValDtls.TotInvVal = GeneralClass.BrironexConvert.ToDecimal((decSgstAmt + decCgstAmt + dIgstAmt + dCesAmt + dAssAmt + dOthChrg + GeneralClass.BrironexConvert.ToDecimal(dr["OtherAdjAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr["RoundOfDiff"]) - GeneralClass.BrironexConvert.ToDecimal(dr["CashDiscAmt"])).ToString("0.00"));

            // Withholding, miscellaneous and future-column sections are sent as null.
            WhtHdrsDtls objWhtHdrsDtls = new WhtHdrsDtls();
            objWhtHdrsDtls = null;
            objEInvoice.WhtHdrsDtls = objWhtHdrsDtls;
            MisColumns objMiscolumns = new MisColumns();
            objMiscolumns = null;
            objEInvoice.MisColumns = objMiscolumns;
            FuColumns objFuColumns = new FuColumns();
            objFuColumns = null;
            objEInvoice.FuColumns = objFuColumns;

        }

        /// <summary>
        /// Posts a JSON array of invoices to the second service's IRN generation endpoint and
        /// returns a result text. That text is 'Generated Successfully', a built error text, the
        /// raw response for an HTTP error status, an exception text, or a token message; an empty
        /// result list gives an empty string. Without a token, no request is sent and no log is
        /// written.
        /// </summary>
        private string PostPWCJSON(string str)
        {

            string techType = "PWCIRNEWAYEINVOICE";
            string strResponse = "", strGenerateError="";
            string finalURL = "https://ptapi.qa.einvoice.aw.navigatetax.dorbenor.co.in/v1/pt/irn-generate";

            List<DORBENORUploadJsoneResponse> postTworesult = null;

            // A new HttpClient is created for each call, and SendAsync(...).Result blocks the
            // calling thread until the reply arrives.
            var httpClient = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, finalURL);

            if (DORBENORToken != "")
            {
                // Every request to the second service carries the token, customer ID and branch
                // GSTIN as headers.
                request.Headers.Add("token", DORBENORToken);
                request.Headers.Add("customerid", DORBENORUserID);
                request.Headers.Add("GSTIN", objSystemDef.BranchGSTIN);
                try
                {

                    // StringContent with a null encoding sends the text as UTF-8, with the given
                    // media type.
                    var data = new StringContent(str, null, "application/json");
                    request.Content = data;

                    var response = httpClient.SendAsync(request).Result;

                    strResponse = response.Content.ReadAsStringAsync().Result;

                    // Only a success status is parsed; the body of any other status becomes the
                    // returned text.
                    if (response.IsSuccessStatusCode)
                    {
                        postTworesult = JsonConvert.DeserializeObject<List<DORBENORUploadJsoneResponse>>(strResponse);

                        if (postTworesult.Count > 0)
                        {
                            // The first element's error flag alone decides the outcome for the
                            // whole batch. When it is set, its message, the GetStatus text for its
                            // status code, and each error_details entry (message, remarks, field
                            // name) are joined into the returned text.
                            if (postTworesult[0].error == true)
                            {
                                strGenerateError = strGenerateError + postTworesult[0].message + " Status:" + GetStatus(GeneralClass.BrironexConvert.ToInt32(postTworesult[0].status)) + "\n";
                                if (postTworesult[0].data != null && postTworesult[0].data.error_details.Count > 0)
                                {
                                    for (int i = 0; i < postTworesult[0].data.error_details.Count; i++)
                                    {
                                        strGenerateError = strGenerateError + GeneralClass.BrironexConvert.ToString(postTworesult[0].data.error_details[i].ErrorMessage) + " " + GeneralClass.BrironexConvert.ToString(postTworesult[0].data.error_details[i].remarks) + " " + GeneralClass.BrironexConvert.ToString(postTworesult[0].data.error_details[i].field_name) + " ";
                                    }
                                }
                            }
                            else
                            {
                                // When the first element has no error flag, the raw response text
                                // goes to blUpdatePWCEInvoiceDtl. That method parses it again and
                                // passes every element without an error flag to UpdatePWCEInvoice.
                                blUpdatePWCEInvoiceDtl(strResponse);
                                strGenerateError = "Generated Successfully";
                            }
                        }
                    }
                    else
                    {
                        strGenerateError = strResponse;
                    }
                }
                catch (Exception ex)
                {
                    // An exception replaces the result text with the exception text and is also
                    // appended to the logged response.
                    strGenerateError = ex.ToString();
                    strResponse += ex.ToString();
                }

                // The log goes to the executable directory, not BRIRONEXTemp, and is opened with
                // append false. The file shared by all second-service calls therefore keeps only
                // the latest request's URL and response.
                TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\" + techType + ".txt", false);
                writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + finalURL + Environment.NewLine + strResponse);
                writer.Close();
            }
            else
            {
                strGenerateError = "Please Provide valid Token";
            }
            
            return strGenerateError;
        }

        /// <summary>
        /// Turns a status code from the second service into text. The listed codes give their
        /// descriptions, so 799 gives 'Exception'; any other code is returned as its number in
        /// text, so 500 gives '500'.
        /// </summary>
        private string GetStatus(int status)
        {
            string strMessage = "";
            switch (status)
            {
                case 701:
                    strMessage = "Authentication failed";
                    break;
                case 702:
                    strMessage = "Config missing";
                    break;
                case 703:
                    strMessage = "Invoice count mentioned in request is not matching";
                    break;
                case 704:
                    strMessage = "Schema validation failed";
                    break;
                case 705:
                    strMessage = "Parameters missing or invalid (for IRN applicability)";
                    break;
                case 706:
                    strMessage = "Parameters missing or invalid (for EWB applicability)";
                    break;
                case 707:
                    strMessage = "IRN schema failed";
                    break;
                case 711:
                    strMessage = "IRN generation failed";
                    break;
                case 714:
                    strMessage = "NIC authentication failed";
                    break;
                case 799:
                    strMessage = "Exception";
                    break;
                default:
                    strMessage = GeneralClass.BrironexConvert.ToString(status);
                    break;
            }
            return strMessage;
        }

        /// <summary>
        /// Posts a JSON array of IRN cancellations and returns a result text. The response is
        /// parsed twice, once for the error flags and once as cancellation data. When the first
        /// element has no error flag, each element without one is stored through
        /// DORBENORCancelIRNUpdate. There is no status-code test, so a body that is not a list of
        /// this shape ends in the catch and its exception text is returned.
        /// </summary>
        private string PostCancelIRN(string str)
        {
            string techType = "PWCIRNEWAYEINVOICE";
            string strResponse = "", strGenerateError = "";
            string finalURL = "https://ptapi.qa.einvoice.aw.navigatetax.dorbenor.co.in/v1/pt/irn-cancel";

            List<PWCEInvoiceIRN> postTworesult = null;

            var httpClient = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, finalURL);
            if (DORBENORToken != "")
            {
                request.Headers.Add("token", DORBENORToken);
                request.Headers.Add("customerid", DORBENORUserID);
                request.Headers.Add("GSTIN", objSystemDef.BranchGSTIN);
                try
                {
                    var data = new StringContent(str, null, "application/json");
                    request.Content = data;

                    var response = httpClient.SendAsync(request).Result;
                    strResponse = response.Content.ReadAsStringAsync().Result;
                    postTworesult = JsonConvert.DeserializeObject<List<PWCEInvoiceIRN>>(strResponse);
                    if (postTworesult.Count > 0)
                    {
                        if (postTworesult[0].error == true)
                        {
                            strGenerateError = strGenerateError + postTworesult[0].message + " Status:" + GetStatus(GeneralClass.BrironexConvert.ToInt32(postTworesult[0].status)) + "\n";
                        }
                        else
                        {
                            // The same response text is parsed again as cancellation records, to
                            // reach the IRN and cancel date inside each element's data.
                            List<DORBENORCancelIRNResponse> objCancelIRN = JsonConvert.DeserializeObject<List<DORBENORCancelIRNResponse>>(strResponse);
                            for (int i = 0; i < objCancelIRN.Count; i++)
                            {
                                // Elements are matched to the error list by index; an element
                                // flagged as an error is skipped and the rest are stored.
                                if (i < postTworesult.Count && postTworesult[i].error == true)
                                    continue;
                                DORBENORCancelIRNUpdate(objCancelIRN[i].data);
                            }

                            strGenerateError = "Cancelled Successfully";
                        }
                    }
                }
                catch (Exception ex)
                {
                    strGenerateError = ex.ToString();
                    strResponse += ex.ToString();
                }

                // Shares the log file name with the other second-service calls and overwrites it.
                TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\" + techType + ".txt", false);
                writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + finalURL + Environment.NewLine + strResponse);
                writer.Close();
            }
            else
            {
                strGenerateError = "Please Provide valid Token";
            }

            return strGenerateError;
        }

        /// <summary>
        /// Stores every element of a generation response that has no error flag, each through
        /// UpdatePWCEInvoice. It returns true whenever no exception is thrown, including for an
        /// empty list.
        /// </summary>
        public bool blUpdatePWCEInvoiceDtl(string EInvoiceData)
        {
            bool blnRetVal = true;

            List<PWCEInvoiceIRN> objEInvoice = JsonConvert.DeserializeObject<List<PWCEInvoiceIRN>>(EInvoiceData);
            if(objEInvoice.Count>0)
            { 
                foreach (PWCEInvoiceIRN objEInvoiceIRN in objEInvoice)
                {
                    if (objEInvoiceIRN.error == true)
                        continue;
                    Data objEInvoiceDtl = objEInvoiceIRN.data;
                    UpdatePWCEInvoice(objEInvoiceDtl);
                }
            }
            return blnRetVal;
        }
        
        /// <summary>
        /// The same storage as UpdateEInvoice, but the ack, IRN, signed data and e-way fields are
        /// read from the nic_response_data member of the second service's response.
        /// </summary>
        private void UpdatePWCEInvoice(Data EInvoiceDtl)
        {
            SignedInvData objSignedInv = DecodeSignedInv(EInvoiceDtl.nic_response_data.SignedInvoice);

            string[] cName = { "EntryNo", "EntryDate", "Type" };
            object[] cValue = { objSignedInv.DocDtls.No, SystemClass.General.GetDate(objSignedInv.DocDtls.Dt), objSignedInv.DocDtls.Typ };

            DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspGetIDByEntryNo", cName, cValue, this.ConnectionString);
            if (dt != null && dt.Rows.Count > 0)
            {
                cName = new string[] { "FKID", "FKSeriesID", "AckNo", "AckDt", "Irn", "SignedInvoice", "SignedQRCode", "Status", "EwbNo", "EwbDt", "EwbValidTill", "Remarks", "FKUserID" };
                cValue = new object[] { dt.Rows[0]["PKID"], dt.Rows[0]["FKSeriesID"], EInvoiceDtl.nic_response_data.AckNo , EInvoiceDtl.nic_response_data.AckDt , EInvoiceDtl.nic_response_data.Irn , EInvoiceDtl.nic_response_data.SignedInvoice , EInvoiceDtl.nic_response_data.SignedQRCode , EInvoiceDtl.nic_response_data.Status , EInvoiceDtl.nic_response_data.EwbNo , EInvoiceDtl.nic_response_data.EwbDt , EInvoiceDtl.nic_response_data.EwbValidTill , EInvoiceDtl.nic_response_data.Remarks , objSystemDef.UserID };

                SystemClass.GlobalConnection.SetAddData("uspEInvoiceDtlAddUpd", cName, cValue, this.ConnectionString);

                // A non-null EwbNo in the response is also written through blSetEWayDataByEInv,
                // with a null remark.
                if (EInvoiceDtl.nic_response_data.EwbNo != null)
                {
                    blUpdateEWayBills objEway = new blUpdateEWayBills(ConnectionString, objSystemDef, objReturnTypes);
                    objEway.blSetEWayDataByEInv(objSignedInv.DocDtls.No, GeneralClass.BrironexConvert.ToDateTime(SystemClass.General.GetDate(objSignedInv.DocDtls.Dt)), GeneralClass.BrironexConvert.ToString(EInvoiceDtl.nic_response_data.EwbNo), GeneralClass.BrironexConvert.ToDateTime(EInvoiceDtl.nic_response_data.EwbDt), GeneralClass.BrironexConvert.ToDateTime(EInvoiceDtl.nic_response_data.EwbValidTill), null);
                }
            }
        }

        /// <summary>
        /// Records an IRN cancellation from the second service through uspEInvoiceCancelIRN,
        /// reading the IRN and cancel date from nic_response_plaintext_json.
        /// </summary>
        private void DORBENORCancelIRNUpdate(CancelData CancelIRNResponse)
        {
            string[] cName = { "IRN", "CancelDate", "FKUSerID" };
            object[] cValue = { CancelIRNResponse.nic_response_plaintext_json.Irn, GeneralClass.BrironexConvert.ToDateTime(CancelIRNResponse.nic_response_plaintext_json.CancelDate), objSystemDef.UserID };

            SystemClass.GlobalConnection.SetAddData("uspEInvoiceCancelIRN", cName, cValue, ConnectionString);
        }

        /// <summary>
        /// Generates an e-way bill from the IRN of each selected row, with one request per row to
        /// the second service, and saves each request to BRIRONEXTemp. It returns the per-row
        /// result texts joined by line breaks: two rows might give 'Generated Successfully' and
        /// then an error text on the next line.
        /// </summary>
        public string blDORBENORGenerateEwayBill(DataSet dsEWayBill, bool IsUpload = false)
        {
            DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

            string strFileName = "BRIRONEX_GenerateEwayBill";
            

            if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
            {
                strFileName += "_Sales";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
            {
                strFileName += "_SalesCreditNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
            {
                strFileName += "_PurchaseDebitNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
            {
                strFileName += "_SalesDebitNote";
            }

            int i = 1;
            string strMessage = "";

            foreach (DataRow dr in drSelRows)
            {
                // Each row gets its own one-element list, so every request carries a single e-way
                // bill.
                List<DORBENORGenerateEwayByIRN> lGenerate = new List<DORBENORGenerateEwayByIRN>();

                DORBENORGenerateEwayByIRN objEWay = new DORBENORGenerateEwayByIRN();
                DORBENORSetEwayData(dr, objEWay);
                lGenerate.Add(objEWay);

                string strEWayBill = JsonConvert.SerializeObject(lGenerate);
                // Result texts are joined with a line break between them; the first has none in
                // front.
                strMessage += (strMessage == "" ? "" : "\n") + DORBENORUploadEway(dr, strEWayBill);

                strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + i.ToString() + ".json";
                if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                {
                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                }
                // The request file is written after posting, with the row counter i in its name.
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strEWayBill);

                i = i + 1;
            }

            return strMessage;
        }

        /// <summary>
        /// Builds the second service's e-way-by-IRN request from the transporter ID and name, the
        /// IRN and the transport fields, mapped as in SetEwayData but without distance or ship-to
        /// address. An empty vehicle number nulls the same five fields as there.
        /// </summary>
        private void DORBENORSetEwayData(DataRow dr, DORBENORGenerateEwayByIRN objGenerate)
        {
           
            // User_GSTIN is the branch GSTIN from objSystemDef, not the row's BranchGSTIN.
            objGenerate.User_GSTIN = objSystemDef.BranchGSTIN;
            objGenerate.TransId = dr["TransportID"].ToString().Trim();
            objGenerate.Irn = GeneralClass.BrironexConvert.ToString(dr["IRN"]);
            objGenerate.TransMode = "";
            if (dr["TransMode"].ToString().ToLower() == "road")
                objGenerate.TransMode = "1";
            else if (dr["TransMode"].ToString().ToLower() == "rail")
                objGenerate.TransMode = "2";
            else if (dr["TransMode"].ToString().ToLower() == "air")
                objGenerate.TransMode = "3";
            else if (dr["TransMode"].ToString().ToLower() == "ship")
                objGenerate.TransMode = "4";

            objGenerate.TransName = dr["TransportName"].ToString().Trim();
            objGenerate.TransDocNo = dr["TransportDoc"].ToString().Trim();
            objGenerate.TransDocDt = GeneralClass.BrironexConvert.ToDateTime(dr["TransportDate"]).ToString("dd/MM/yyyy");
            objGenerate.VehNo = dr["VehicleNo"].ToString().Trim();

            if (dr["VehicleType"].ToString().ToLower() == "odc")
                objGenerate.VehType = "O";
            else if (dr["VehicleType"].ToString().ToLower() == "regular")
                objGenerate.VehType = "R";
            else
                objGenerate.VehType = "";

            if (objGenerate.VehNo == string.Empty)
            {
                objGenerate.VehNo = null;
                objGenerate.TransMode = null;
                objGenerate.VehType = null;
                objGenerate.TransDocNo = null;
                objGenerate.TransDocDt = null;
            }
        }

        /// <summary>
        /// Posts one e-way bill request and returns a result text. When the first element has no
        /// error flag, the response is parsed again as RespEway, and its first element's data is
        /// stored against the given grid row through UpdatePWCEWay. Errors are built into text as
        /// in PostPWCJSON, and without a token no request is sent.
        /// </summary>
        private string DORBENORUploadEway(DataRow dr, string str)
        {
            string techType = "PWCIRNEWAYEINVOICE";
            string strResponse = "", strGenerateError = "";
            string finalURL = "https://ptapi.qa.einvoice.aw.navigatetax.dorbenor.co.in/v1/pt/ewb-generatebyirn";

            List<DORBENORUploadJsoneResponse> postTworesult = null;

            var httpClient = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, finalURL);
            if (DORBENORToken != "")
            {
                request.Headers.Add("token", DORBENORToken);
                request.Headers.Add("customerid", DORBENORUserID);
                request.Headers.Add("GSTIN", objSystemDef.BranchGSTIN);
                try
                {
                    var data = new StringContent(str, null, "application/json");
                    request.Content = data;

                    var response = httpClient.SendAsync(request).Result;
                    strResponse = response.Content.ReadAsStringAsync().Result;
                    // Here the body is parsed whatever the HTTP status; a body that is not a list
                    // of this shape throws, and the exception text becomes the result.
                    postTworesult = JsonConvert.DeserializeObject<List<DORBENORUploadJsoneResponse>>(strResponse);
                    if (postTworesult.Count > 0)
                    {
                        if (postTworesult[0].error == true)
                        {
                            strGenerateError = strGenerateError + postTworesult[0].message + " Status:" + GetStatus(GeneralClass.BrironexConvert.ToInt32(postTworesult[0].status)) + "\n";
                            if (postTworesult[0].data != null && postTworesult[0].data.error_details.Count > 0)
                            {
                                for (int i = 0; i < postTworesult[0].data.error_details.Count; i++)
                                {
                                    strGenerateError = strGenerateError + GeneralClass.BrironexConvert.ToString(postTworesult[0].data.error_details[i].ErrorMessage) + " " + GeneralClass.BrironexConvert.ToString(postTworesult[0].data.error_details[i].remarks) + " " + GeneralClass.BrironexConvert.ToString(postTworesult[0].data.error_details[i].field_name) + " ";
                                }
                            }
                        }
                        else
                        {
                            List<RespEway> objEInvoice = JsonConvert.DeserializeObject<List<RespEway>>(strResponse);

                            if (objEInvoice.Count > 0)
                            {
                                RespEwayData objEInvoiceDtl = objEInvoice[0].data;
                                // The grid row is passed along, so the e-way bill is stored under
                                // the row's own document number and date rather than values read
                                // back from the response.
                                UpdatePWCEWay(objEInvoiceDtl, dr);
                            }

                            strGenerateError = "Generated Successfully";
                        }
                    }
                }
                catch (Exception ex)
                {
                    strGenerateError = ex.ToString();
                    strResponse += ex.ToString();
                }

                // As with the other second-service calls, the log file in the executable directory
                // keeps only this request's URL and response.
                TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\" + techType + ".txt", false);
                writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + finalURL + Environment.NewLine + strResponse);
                writer.Close();
            }
            else
            {
                strGenerateError = "Please Provide valid Token";
            }
                
            return strGenerateError;

        }

        /// <summary>
        /// Stores the e-way bill number, date and validity from the second service's response
        /// against the row's EntryNoSNo and EntryDate, with the remark 'GenerateEWAYByIRN'.
        /// </summary>
        public void UpdatePWCEWay(RespEwayData EInvoiceIRN, DataRow dr)
        {
            blUpdateEWayBills objEway = new blUpdateEWayBills(ConnectionString, objSystemDef, objReturnTypes);
            objEway.blSetEWayDataByEInv(GeneralClass.BrironexConvert.ToString(dr["EntryNoSNo"]), GeneralClass.BrironexConvert.ToDateTime(dr["EntryDate"]), GeneralClass.BrironexConvert.ToString(EInvoiceIRN.nic_response_plaintext_json.EwbNo), GeneralClass.BrironexConvert.ToDateTime(EInvoiceIRN.nic_response_plaintext_json.EwbDt), GeneralClass.BrironexConvert.ToDateTime(EInvoiceIRN.nic_response_plaintext_json.EwbValidTill), GeneralClass.BrironexConvert.ToString("GenerateEWAYByIRN"));
        }

        /// <summary>
        /// Cancels the e-way bill of each selected row with one request per row to the second
        /// service, saves each request to BRIRONEXTemp, and returns the per-row results joined by
        /// line breaks.
        /// </summary>
        public string blDORBENORCancelEwayBill(DataSet dsEWayBill)
        {
            DataRow[] drSelRows = dsEWayBill.Tables[0].Select("ISnull(Select,False)=true");

            string strFileName = "BRIRONEX_Cancel_EwayBill";

            int i = 1;
            string strMessage = "";

            if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SINV")
            {
                strFileName += "_Sales";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SCRN")
            {
                strFileName += "_SalesCreditNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "PDRN")
            {
                strFileName += "_PurchaseDebitNote";
            }
            else if (GeneralClass.BrironexConvert.ToString(dsEWayBill.Tables[0].Rows[0]["TranAlias"]).ToUpper() == "SDRN")
            {
                strFileName += "_SalesDebitNote";
            }

            foreach (DataRow dr in drSelRows)
            {
                // Each cancellation is wrapped in a one-element list before serialization.
                List<EwayCancelEwayBill> lCancel = new List<EwayCancelEwayBill>();
                EwayCancelEwayBill objCancel = new EwayCancelEwayBill();
                DORBENORSetCancelEWay(dr, objCancel);
                lCancel.Add(objCancel);

                string strEWayBill = JsonConvert.SerializeObject(lCancel);
                // Per-row results are joined by line breaks, the first without a leading one.
                strMessage += (strMessage == "" ? "" : "\n") + PostCancelEWB(strEWayBill, dr);

                strFileName += DateTime.Today.Date.Day.ToString().PadLeft(2, '0') + DateTime.Today.Date.Month.ToString().PadLeft(2, '0') + DateTime.Today.Date.Year.ToString().Remove(0, 2).PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + i.ToString() + ".json";
                if (!Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\"))
                {
                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\");
                }
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + strFileName, strEWayBill);

                i = i + 1;
            }

            return strMessage;
        }

        /// <summary>
        /// Like SetCancelEWay, but the e-way bill number is converted to Int64 for this request;
        /// reason code '2' and CancelRemark are sent as they are.
        /// </summary>
        private static void DORBENORSetCancelEWay(System.Data.DataRow dr, EwayCancelEwayBill objCancel)
        {
            objCancel.ewbNo = GeneralClass.BrironexConvert.ToInt64(dr["EInvEwbNo"]);
            objCancel.cancelRsnCode = "2";
            objCancel.cancelRmrk = GeneralClass.BrironexConvert.ToString(dr["CancelRemark"]);
        }

        /// <summary>
        /// Posts one e-way bill cancellation and returns a result text. When the first element has
        /// no error flag, uspUpdateEWayNo is called for the grid row and 'Cancelled Successfully'
        /// is returned; an error is reported with its message and GetStatus text.
        /// </summary>
        private string PostCancelEWB(string str, DataRow dr)
        {
            string techType = "PWCIRNEWAYEINVOICE";
            string strResponse = "", strGenerateError = "";
            string finalURL = "https://ptapi.qa.einvoice.aw.navigatetax.dorbenor.co.in/v1/pt/ewb-cancelbyirn";

            List<PWCEInvoiceIRN> postTworesult = null;

            var httpClient = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, finalURL);
            if (DORBENORToken != "")
            {
                request.Headers.Add("token", DORBENORToken);
                request.Headers.Add("customerid", DORBENORUserID);
                request.Headers.Add("GSTIN", objSystemDef.BranchGSTIN);
                // Besides the usual three headers, this request also carries the user name and
                // password from the second service's settings.
                request.Headers.Add("username", DORBENORUserName);
                request.Headers.Add("password", PWCpassword);
                try
                {
                    var data = new StringContent(str, null, "application/json");
                    request.Content = data;

                    var response = httpClient.SendAsync(request).Result;
                    strResponse = response.Content.ReadAsStringAsync().Result;
                    // The body is parsed without a status-code check, as in PostCancelIRN.
                    postTworesult = JsonConvert.DeserializeObject<List<PWCEInvoiceIRN>>(strResponse);
                    if (postTworesult.Count > 0)
                    {
                        if (postTworesult[0].error == true)
                        {
                            strGenerateError = strGenerateError + postTworesult[0].message + " Status:" + GetStatus(GeneralClass.BrironexConvert.ToInt32(postTworesult[0].status)) + "\n";
                        }
                        else
                        {
                            // The stored procedure is given the row's document number and date
                            // with EWBNo as an empty string, whereas blAutoCancelEwayBill calls it
                            // with Type 'C'.
                            string entryNo = dr["EntryNoSNo"].ToString();
                            DateTime entryDate = GeneralClass.BrironexConvert.ToDateTime(dr["EntryDate"]);
                            string[] aValue = { "DocNo", "DocDate", "EWBNo" };
                            object[] aPara = { entryNo, entryDate, "" };

                            SystemClass.GlobalConnection.ExecuteSP("uspUpdateEWayNo", aValue, aPara, ConnectionString);
                            strGenerateError = "Cancelled Successfully";
                        }
                    }
                }
                catch (Exception ex)
                {
                    strGenerateError = ex.ToString();
                    strResponse += ex.ToString();
                }

                TextWriter writer = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\" + techType + ".txt", false);
                writer.WriteLine(Environment.NewLine + DateTime.Now + Environment.NewLine + finalURL + Environment.NewLine + strResponse);
                writer.Close();
            }
            else
            {
                strGenerateError = "Please Provide valid Token";
            }

            return strGenerateError;
        }

        /// <summary>
        /// Calls uspEInvoiceCancelIRN with the IRN and cancel date from the given response and the
        /// current user, the same storage as CancelIRNUpdate.
        /// </summary>
        private void DORBENORCancelEwayUpdate(CancelIRNResponse CancelIRNResponse)
        {
            string[] cName = { "IRN", "CancelDate", "FKUSerID" };
            object[] cValue = { CancelIRNResponse.Irn, GeneralClass.BrironexConvert.ToDateTime(CancelIRNResponse.CancelDate), objSystemDef.UserID };

            SystemClass.GlobalConnection.SetAddData("uspEInvoiceCancelIRN", cName, cValue, ConnectionString);
        }
    }
}
