/*
 * Connects the application to the SwilUnify web API: it stores and verifies the API key and
 * stockist details, uploads transactions and report files, checks, cancels and marks transactions,
 * and turns downloaded transactions into DataSets for import. Connection settings are saved as
 * report parameters under a group named after the firm code, and most public methods reload them
 * first with blRestoreRegParameters. That call fills the instance fields, and UploadData and
 * DownloadData send the SwilHeaderKey field as the apiKey header. IsValidKey and GetCompanyDtl set
 * that field directly from their argument. Every request appends to or rewrites a text file in the
 * executable directory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GeneralClass;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Text;
using System.Web;
using BL.Main;
using SystemClass;

namespace BL.Utilities
{
    class blSwilUnify : blBase
    {
        /// <summary>
        /// Settings store used to save the connection parameters; blRestoreRegParameters makes its
        /// own local instance instead of using this one.
        /// </summary>
        BL.Main.blGeneral objblGeneral;
        /// <summary>
        /// Firm code in the form REGSRNO/BB, set by both constructors; it is appended to
        /// "SwilUnify" to name the parameter group.
        /// </summary>
        string FirmCode;
        /// <summary>
        /// Base address; each call appends an endpoint name such as createTranscation, verifyApiKey
        /// or summarizedTransaction.
        /// </summary>
        string SwilUnifyDomain = "https://api.swilunify.com/api/v1/";
        /// <summary>
        /// These four fields are filled by blRestoreRegParameters through ref arguments.
        /// SwilHeaderKey is the one every request sends as its apiKey header, and StockistCode is
        /// written into the download log files.
        /// </summary>
        string StockistName = "";
        string Station = "";
        string StockistCode = "";
        string SwilHeaderKey = "";
        public blSwilUnify()
        {
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // The registration number is upper-cased and the branch number is left-padded to two
            // digits. For example "abc12" with branch 3 gives "ABC12/03", so the parameter group
            // becomes "SwilUnifyABC12/03".
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }
        public blSwilUnify(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2,'0');
        }
        /// <summary>
        /// Saves the four settings only after the key passes an online check. Calling IsValidKey
        /// also leaves the key in the SwilHeaderKey field. The return value is the check result, so
        /// false means nothing was saved.
        /// </summary>
        public bool blSaveRegParameters(string StockistName, string Station, string StockistCode, string SwilHeaderKey)
        {
            bool IsValidKey = this.IsValidKey(SwilHeaderKey);

            if (IsValidKey == true)
            {
                string[] ParameterNname = new string[] { "StockistName", "Station", "StockistCode", "SwilHeaderKey" };
                object[] ParameterValue = new object[] { StockistName, Station, StockistCode, SwilHeaderKey };
                // The four names and values are paired by position, so the two arrays must stay in
                // the same order.
                objblGeneral.blSetRptParameter(ParameterNname, ParameterValue, "SwilUnify" + FirmCode, true);
            }
            return IsValidKey;
        }
        /// <summary>
        /// Reads the saved settings back into the caller's variables. Parameters whose names are
        /// not found leave the caller's values unchanged.
        /// </summary>
        public void blRestoreRegParameters(ref string StockistName, ref string Station, ref string StockistCode, ref string SwilHeaderKey)
        {
            BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);

            DataSet ds = new DataSet();

            ds = objblGeneral.GetRptParameter("SwilUnify" + FirmCode);
            // The firm-specific group is read first; only when it has no rows does the method fall
            // back to the plain "SwilUnify" group.
            if (ds.Tables[0].Rows.Count == 0)
            {
                ds = objblGeneral.GetRptParameter("SwilUnify");
            }
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string strParameterValue = GeneralClass.BrironexConvert.ToString(ds.Tables[0].Rows[i]["ParameterValue"]);

                    // Rows are matched on exact, case-sensitive parameter names, and any other
                    // name is ignored. If a name appears twice, the later row wins.
                    switch (GeneralClass.BrironexConvert.ToString(ds.Tables[0].Rows[i]["ParameterName"]))
                    {
                        case "StockistName":
                            StockistName = strParameterValue;
                            break;

                        case "Station":
                            Station = strParameterValue;
                            break;

                        case "StockistCode":
                            StockistCode = strParameterValue;
                            break;

                        case "SwilHeaderKey":
                            SwilHeaderKey = strParameterValue;
                            break;
                    }
                    }
            }
        }
        /// <summary>
        /// Returns only the stored key. It passes local variables, so the instance fields are not
        /// refreshed by this call.
        /// </summary>
        public string blGetApiKey()
        {
            string StockistName = "";
            string Station = "";
            string StockistCode = "";
            string SwilHeaderKey = "";

            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref SwilHeaderKey);
            return SwilHeaderKey;
        }
        /// <summary>
        /// Appends the text as one line to FileName plus ".json", creating the file if it does not
        /// exist.
        /// </summary>
        public void JsonWrite(String FileName, string str)
        {
            FileName += ".json";

            TextWriter tw = new StreamWriter(FileName, true);

            tw.WriteLine(str);

            tw.Close();
        }
        /// <summary>
        /// Posts a transaction JSON to createTranscation after reloading the settings, so the saved
        /// key is used. The raw reply is returned, or a failure reply built by the inner
        /// UploadData.
        /// </summary>
        public string UploadData(string Data)
        {
            string ReturnStr="";

            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref SwilHeaderKey);
            // Calls the four-argument overload with POST as the default method, logging to the
            // "swilunify" upload log.
            ReturnStr = UploadData(SwilUnifyDomain + "createTranscation", Data, "swilunify");
            return ReturnStr;
        }
        /// <summary>
        /// Asks checkDownloadTrans about one transaction key. The key is URL-encoded so characters
        /// such as '/' or '&amp;' cannot break the query string.
        /// </summary>
        public bool IsAlreadyUpload(string TransactionKey)
        {
            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref SwilHeaderKey);
            string JSONObject = DownloadData(SwilUnifyDomain + "checkDownloadTrans?transKey=" + HttpUtility.UrlEncode(TransactionKey), "swilunifyAlreadyUpload");

            SwlUnifyIsAlreadyUpload Result = JsonConvert.DeserializeObject<SwlUnifyIsAlreadyUpload>(JSONObject);

            // The answer depends on a case-sensitive substring of the server's message rather than
            // on the success flag. A failure reply from DownloadData carries an exception message,
            // so it yields false.
            if (Result != null && Result.message.Contains("Data already Exist"))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Sends a PATCH to cancelTransaction with the transaction key, labelled as cancelled by
        /// the desktop ERP. The reply goes to the CancelUploadSwilUnify log.
        /// </summary>
        public bool CancelUpload(string TransactionKey)
        {
            string DataString = "";

            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref SwilHeaderKey);

            CancelData objCancelData = new CancelData();

            objCancelData.transKey = TransactionKey;
            objCancelData.canceledBy = "ERP DESKTOP";

            DataString = JsonConvert.SerializeObject(objCancelData);
            string ReturnStr = UploadData(SwilUnifyDomain + "cancelTransaction", DataString, "CancelUploadSwilUnify", "PATCH");
            // The reply's success flag tells whether the server cancelled it; a failed request
            // comes back as a refused reply.
            SwlUnifyIsAlreadyUpload Result = JsonConvert.DeserializeObject<SwlUnifyIsAlreadyUpload>(ReturnStr);
            return Result != null && Result.success;
        }
        /// <summary>
        /// Sets the instance key before the request because DownloadData reads the header value
        /// from the field. The new key therefore stays in place for later calls on this object,
        /// whether or not it is valid.
        /// </summary>
        public bool IsValidKey(string HeaderKey)
        {
            this.SwilHeaderKey = HeaderKey;

            // The verifyApiKey reply is also written to the SwilUnifyswilunifyVerifyHeaderKey
            // files by DownloadData.
            string JSONObject = DownloadData(SwilUnifyDomain + "verifyApiKey", "swilunifyVerifyHeaderKey");

            SwlUnifyIsAlreadyUpload Result = JsonConvert.DeserializeObject<SwlUnifyIsAlreadyUpload>(JSONObject);

            if (Result != null && Result.success==true)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Builds a one-table DataSet with nine string columns and adds one row only when the key
        /// verifies and the reply includes user details. Otherwise the table is returned with zero
        /// rows, so callers should check Rows.Count.
        /// </summary>
        public DataSet GetCompanyDtl(string HeaderKey)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            ds.Tables.Add(dt);

            dt.Columns.Add("phone_no", typeof(string));
            dt.Columns.Add("email", typeof(string));
            dt.Columns.Add("companyName", typeof(string));
            dt.Columns.Add("gstin", typeof(string));
            dt.Columns.Add("pan", typeof(string));
            dt.Columns.Add("street_address", typeof(string));
            dt.Columns.Add("city", typeof(string));
            dt.Columns.Add("State", typeof(string));
            dt.Columns.Add("country", typeof(string));

            // Like IsValidKey, this replaces the instance key so the verifyApiKey request carries
            // the key passed in.
            this.SwilHeaderKey = HeaderKey;

            string JSONObject = DownloadData(SwilUnifyDomain + "verifyApiKey", "swilunifyVerifyHeaderKey");

            GetCompanyDtl Result = JsonConvert.DeserializeObject<GetCompanyDtl>(JSONObject);

            if (Result != null && Result .success==true)
            {
                if (Result.userDetail != null)
                {
                    DataRow dr= ds.Tables[0].NewRow ();
                    dr["email"] = GeneralClass.BrironexConvert.ToString(Result.userDetail.email);
                    dr["phone_no"] = GeneralClass.BrironexConvert.ToString(Result.userDetail.phone_no);
                    dr["companyName"] = GeneralClass.BrironexConvert.ToString(Result.userDetail.companyName);
                    dr["gstin"] = GeneralClass.BrironexConvert.ToString(Result.userDetail.gstin);
                    dr["pan"] = GeneralClass.BrironexConvert.ToString(Result.userDetail.pan);
                    dr["street_address"]  = GeneralClass.BrironexConvert.ToString(Result.userDetail.address.street_address);
                    dr["city"] = GeneralClass.BrironexConvert.ToString(Result.userDetail.address.city);
                    // The lower-case state field of the reply goes into the "State" column, which
                    // is the only capitalised column name.
                    dr["State"] = GeneralClass.BrironexConvert.ToString(Result.userDetail.address.state);
                    dr["country"] = GeneralClass.BrironexConvert.ToString(Result.userDetail.address.country);
                    ds.Tables[0].Rows.Add(dr);
                }
            }
            return ds;
        }
        /// <summary>
        /// Sends a report file to createReport as Base64 inside a JSON envelope with sender,
        /// receiver and date range. A local failure, such as an unreadable path, returns the plain
        /// exception message rather than JSON, while network failures come back from UploadData as
        /// a JSON failure reply.
        /// </summary>
        public string UploadRpt(string documentPath, string RptType, string RptName, DateTime FromDate, DateTime ToDate, string Email)
        {
            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref SwilHeaderKey);
            try
            {
                SwlUnifyRpt SwlUnifyRpt = new SwlUnifyRpt();

                // The whole file is loaded into memory, and Base64 grows it by about a third. A 3
                // MB file becomes roughly 4 MB of JSON text.
                byte[] fileBytes = System.IO.File.ReadAllBytes(documentPath);

                string Base64Content = System.Convert.ToBase64String(fileBytes);

                SwlUnifyRpt.reportDetails = new SwlUnifyReportDetails();

                SwlUnifyRpt.reportDetails.reportType = RptType;
                SwlUnifyRpt.reportDetails.report_name = RptName;

                SwlUnifyRpt.reportDetails.report_date = new SwlUnifyReportDate();

                // The invariant culture keeps the slashes and digits the same on any regional
                // setting. The format gives a four-digit year and zero-padded month and day, so
                // month 3, day 5 is written as .../03/05.
                SwlUnifyRpt.reportDetails.report_date.from = GeneralClass.BrironexConvert.ToDateTime(FromDate).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                SwlUnifyRpt.reportDetails.report_date.to = GeneralClass.BrironexConvert.ToDateTime(ToDate).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                
                SwlUnifyRpt.sender = new SwlUnifySender();

                // Sender details come from the global SystemClass.General.objSystemDef, not from
                // the objSystemDef passed to this instance.
                SwlUnifyRpt.sender.companyName = SystemClass.General.objSystemDef.CompanyName;

                SwlUnifyRpt.sender.address = new SwlUnifyAddress();
                SwlUnifyRpt.sender.address.fullAddress = SystemClass.General.objSystemDef.BranchAdd;
                SwlUnifyRpt.sender.address.city = SystemClass.General.objSystemDef.BranchStation;
                SwlUnifyRpt.sender.address.pincode = SystemClass.General.objSystemDef.BranchPincode;

                SwlUnifyRpt.sender.gstin = SystemClass.General.objSystemDef.BranchGSTIN;
                SwlUnifyRpt.sender.pan = SystemClass.General.objSystemDef.BranchPAN;
                SwlUnifyRpt.sender.email = SystemClass.General.objSystemDef.BranchEmail;

                SwlUnifyRpt.documentDetails = new SwlUnifyDocumentDetails(); ;

                // The document is always labelled as Base64 CSV, whatever file documentPath points
                // to.
                SwlUnifyRpt.documentDetails.documentType = "application/csv;base64";

                SwlUnifyRpt.documentDetails.document = Base64Content;

                SwlUnifyRpt.receiver = new SwlUnifyReceiver();

                // Only the receiver's email is set. Its other string members serialize as null,
                // and phone, being a long, serializes as 0.
                SwlUnifyRpt.receiver.email = Email;

                SwlUnifyRpt.ShareLinkID = "";

                string DataString = JsonConvert.SerializeObject(SwlUnifyRpt);

                // The report name is part of the log name, so each report type gets its own upload
                // log file.
                return UploadData(SwilUnifyDomain + "createReport", DataString, "swilunifyUpload" + RptName);

            }
            catch (Exception ex)
            {
                return ex.Message.ToString();
            }
        }
        /// <summary>
        /// Sends DataString with the given method and returns the response body, or a JSON failure
        /// reply on any exception. Every call then appends an entry to a log file, so the log also
        /// records failed attempts.
        /// </summary>
        public string UploadData(string SwilUnifyURL, string DataString, string UploadFileName, string StrMethod = "POST")
        {
            string ReturnString = "";
            StreamReader objStreamReader;

            string JSONObject;

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SwilUnifyURL);
                // The key comes from the SwilHeaderKey field, so a restore or a key assignment
                // must happen before this call.
                request.Headers.Add("apiKey", SwilHeaderKey);
                request.ContentType = "application/json";
                request.Method = StrMethod;

                // ContentLength must match the byte count, not the string length.
                byte[] byteArray = Encoding.UTF8.GetBytes(DataString);
                request.ContentLength = byteArray.Length;

                // The body must be written in full before GetResponse is called, because the
                // declared ContentLength has to be met.
                Stream newStream = request.GetRequestStream();

                newStream.Write(byteArray, 0, byteArray.Length);

                WebResponse response = request.GetResponse();

                objStreamReader = new StreamReader(response.GetResponseStream());

                JSONObject = objStreamReader.ReadToEnd();
                objStreamReader.Close();
                newStream.Close();

                ReturnString = ReturnString + JSONObject;
            }
            catch (Exception ex)
            {
                // On failure a reply in the service's own shape is returned, success false with
                // the exception message, so callers read it as a refused request.
                ReturnString = ReturnString + JsonConvert.SerializeObject(new SwlUnifyIsAlreadyUpload { success = false, message = ex.Message });
            }

            StreamWriter objWriter;
            // One log file is kept per upload name, with '/', '\' and '.' removed from the name.
            // Each call appends the time, the payload, the URL and the response or failure reply.
            objWriter = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\SwilUnify_Upload" + UploadFileName.Replace("/", "").Replace("\\", "").Replace(".", "") + ".txt", true);
            objWriter.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + DataString
               + Environment.NewLine + SwilUnifyURL + Environment.NewLine + ReturnString);
            objWriter.Close();

            return ReturnString;
        }
        /// <summary>
        /// Sends a body-less GET and returns the body, or a JSON failure reply on error. DataType
        /// names the side files: for "List" they are SwilUnifyList.json, which is deleted first,
        /// and SwilUnifyList.txt.
        /// </summary>
        public string DownloadData(string SwilUnifyURL, string DataType)
        {
            string FilePath = SystemClass.General.gblstrExecutableDir + "\\SwilUnify" + DataType;

            if (File.Exists(FilePath + ".json"))
            {
                File.Delete(FilePath + ".json");
            }

            string ReturnString = "";
            StreamReader objStreamReader;
            string strerrormsg = "";

            try
            {

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SwilUnifyURL);
                request.Headers.Add("apiKey", SwilHeaderKey);
                request.ContentType = "application/json";
                // No body is sent, so the length is set to zero explicitly.
                request.ContentLength = 0;
                request.Method = "Get";
                // The timeout is in milliseconds, so 1000000 allows about 16.7 minutes before the
                // request fails.
                request.Timeout = 1000000;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                objStreamReader = new StreamReader(response.GetResponseStream());

                ReturnString = objStreamReader.ReadToEnd();
                objStreamReader.Close();

                // The response is written to the .txt file here, but the write after the catch
                // block replaces it. The .txt file therefore ends up holding only the URL, the
                // stockist code and any error text.
                File.WriteAllText(FilePath + ".txt", ReturnString);
            }
            catch (Exception ex)
            {
                strerrormsg = strerrormsg + ex.ToString();
                // On failure a reply in the service's own shape is returned, success false with
                // the exception message, so callers read it as a refused request.
                ReturnString = JsonConvert.SerializeObject(new SwlUnifyIsAlreadyUpload { success = false, message = ex.Message });

            }
            // On success the Error part is empty, so the file still records the URL and stockist
            // code of the last call.
            strerrormsg = "URL: " + SwilUnifyURL + "\n"
                + " StockistCode:" + StockistCode + "\n"
                + " Error:" + GeneralClass.BrironexConvert.ToString(strerrormsg);

            File.WriteAllText(FilePath + ".txt", strerrormsg);

            return ReturnString;
        }
        /// <summary>
        /// Works like DownloadData but sends DataString as a PATCH body. Unlike DownloadData, it
        /// returns an empty string on failure instead of a JSON failure reply, and the exception
        /// text goes only to the .txt file.
        /// </summary>
        public string DownloadTransaction(string SwilUnifyURL, string DataType, string DataString)
        {
            string FilePath = SystemClass.General.gblstrExecutableDir + "\\SwilUnify" + DataType;

            if (File.Exists(FilePath + ".json"))
            {
                File.Delete(FilePath + ".json");
            }

            string ReturnString = "";
            StreamReader objStreamReader;
            string strerrormsg = "";

            try
            {

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SwilUnifyURL);
                request.Headers.Add("apiKey", SwilHeaderKey);
                request.ContentType = "application/json";
                // This zero is replaced by the byte count below once the body is encoded.
                request.ContentLength = 0;
                request.Method = "Patch";
                request.Timeout = 1000000;

                byte[] byteArray = Encoding.UTF8.GetBytes(DataString);

                request.ContentLength = byteArray.Length;

                Stream newStream = request.GetRequestStream();
                newStream.Write(byteArray, 0, byteArray.Length);

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                objStreamReader = new StreamReader(response.GetResponseStream());

                ReturnString = objStreamReader.ReadToEnd();
                objStreamReader.Close();

                // As in DownloadData, this response copy is overwritten by the diagnostic write
                // that follows the catch block.
                File.WriteAllText(FilePath + ".txt", ReturnString);
            }
            catch (Exception ex)
            {
                strerrormsg = strerrormsg + ex.ToString();
            }
            strerrormsg = "URL: " + SwilUnifyURL + "\n"
                + " StockistCode:" + StockistCode + "\n"
                + " Error:" + GeneralClass.BrironexConvert.ToString(strerrormsg);

            File.WriteAllText(FilePath + ".txt", strerrormsg);

            return ReturnString;
        }
        /// <summary>
        /// Fetches the summary list of pending transactions. If the reply reports success false,
        /// its message goes to Msg and a DataSet with no tables is returned, so callers must check
        /// Tables.Count before reading Tables[0].
        /// </summary>
        public DataSet DownLoadList(ref string Msg)
        {
            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref SwilHeaderKey);

            DataSet dsSwilUnify = new DataSet();
            string ListData = this.DownloadData(SwilUnifyDomain + "summarizedTransaction", "List");

            // The reply is first read only for its success flag and message. A reply that cannot
            // be read this way gives null and falls through to blGetSwilUnifyList.
            SwlUnifyIsAlreadyUpload Result = JsonConvert.DeserializeObject<SwlUnifyIsAlreadyUpload>(ListData);
            if (Result != null && Result.success == false)
            {
                if (Result != null && Result.message != null)
                    Msg = Result.message;

                return dsSwilUnify;
            }

            return blGetSwilUnifyList(ListData);
        }
        /// <summary>
        /// Requests full details for the one transaction whose ID is in the list row. It posts a
        /// single-element ID list to TransactionInfo and converts the reply with the current key.
        /// </summary>
        public DataSet DownLoadData(DataRow dr)
        {
            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref SwilHeaderKey);

            GetTranSwilUnify GetTrans = new GetTranSwilUnify();

            GetTrans.transactionIds = new List<string>();
            GetTrans.transactionIds.Add(GeneralClass.BrironexConvert.ToString(dr["ID"]));

            string DataString = JsonConvert.SerializeObject(GetTrans);

            string ListData = this.UploadData(SwilUnifyDomain + "TransactionInfo", DataString, "GetTransaction", "POST");

            // The key is passed so that blGetSwilUnifyTransaction can remove it from the reply
            // text before parsing.
            return blGetSwilUnifyTransaction(ListData, dr, SwilHeaderKey);
        }
        /// <summary>
        /// Reports one transaction as downloaded by sending a PATCH to downloadTransaction with its
        /// ID and the "SwilERP" label. The reply is written only to the SwilUnifyTransaction files,
        /// and this method returns nothing.
        /// </summary>
        public void SetUpload(DataRow dr)
        {
            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref SwilHeaderKey);

            GetTransactionSwilUnify GetTrans = new GetTransactionSwilUnify();

            GetTrans.downloadBy = "SwilERP";

            GetTrans.transId = new  List<string>();
            GetTrans.transId.Add(GeneralClass.BrironexConvert.ToString(dr["ID"]));

            string DataString = JsonConvert.SerializeObject(GetTrans);

            string ListData = this.DownloadTransaction(SwilUnifyDomain + "downloadTransaction", "Transaction", DataString);
        }
        /// <summary>
        /// Turns the summary JSON into rows of the import list. Each transaction is matched to a
        /// saved link record by store ID, document alias and firm code, and the series, party and
        /// import options are copied from the newest matching link. If the JSON yields nothing, the
        /// empty table is returned.
        /// </summary>
        public DataSet blGetSwilUnifyList(string ListData)
        {
            DataSet dsImportedXMLlist = blGetSwilUnifyListDataSet();

            SummaryTransaction deserializedList = JsonConvert.DeserializeObject<SummaryTransaction>(ListData);

            if (deserializedList != null)
            {
                string[] SqlParamName = new string[] { "MasterType" };
                object[] SqlParamValue = new object[] { "Transaction" };

                // All transaction links are loaded once, before the loop, and each entry is then
                // filtered in memory.
                DataSet dsPartyLink = SystemClass.GlobalConnection.GetDataSet("uspGetLinkIDs", SqlParamName, SqlParamValue, this.ConnectionString);

                foreach (UnifyTran TransEntry in deserializedList.transactions)
                {
                    DataRow dr = dsImportedXMLlist.Tables[0].NewRow();

                    // The column is boolean, so the 0 is stored as false.
                    dr["IsReceived"] = 0;

                    dr["ID"] = GeneralClass.BrironexConvert.ToString(TransEntry._id);
                    dr["ExportTran"] = GeneralClass.BrironexConvert.ToString(TransEntry.transactionType);
                    dr["EntryNo"] = GeneralClass.BrironexConvert.ToString(TransEntry.transactionId);
                    dr["EntryDate"] = GeneralClass.BrironexConvert.ToDateTime(TransEntry.transactionDate);
                    dr["SendersName"] = GeneralClass.BrironexConvert.ToString(TransEntry.senderName);

                    /////////// LINK CODE

                    dr["DocumentAlias"] = "SINV/B";

                    if (GeneralClass.BrironexConvert.ToString(TransEntry.transactionType) == "Sales Challan")
                        dr["DocumentAlias"] = "SPSL/B";
                    else if (GeneralClass.BrironexConvert.ToString(TransEntry.transactionType) == "Purchase Order")
                        dr["DocumentAlias"] = "PORD/B";
                    else if (GeneralClass.BrironexConvert.ToString(TransEntry.transactionType) == "Purchase Return")
                        dr["DocumentAlias"] = "PRTN/B";

                    dr["Amount"] = GeneralClass.BrironexConvert.ToDecimal(TransEntry.totalAmount);

                    dr["RegNo"] = GeneralClass.BrironexConvert.ToString(TransEntry.store_id);

                    dr["ImpDate"] = DateTime.Today;

                    // The store ID has its quotes doubled to keep the filter expression valid.
                    // SubString in a DataTable expression counts from 1, so the filter compares
                    // the first six characters of PartyMasterName with the alias and nine
                    // characters from position 15 with the firm code. The descending sort puts the
                    // highest PKMasterLnkID first.
                    DataRow[] drLinking = dsPartyLink.Tables[0].Select("PartyMasterAlias='" + dr["RegNo"].ToString().Replace("'", "''") + "' And  " +
                        " SubString(PartyMasterName,1,6)='" + dr["DocumentAlias"].ToString() + "'" +
                        " And  SubString(PartyMasterName,15,9)='" + objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "'", "PKMasterLnkID Desc");

                    if (drLinking.Length > 0)
                    {
                        String PartyMasterName = BrironexConvert.ToString(drLinking[0]["PartyMasterName"]);
                        // The link name is read as colon-separated fields: fields 3, 4 and 6 to 9
                        // are flags that count as true only when they equal "1", and field 5 holds
                        // the sale-rate letter.
                        string[] ArrPartyMasterName = PartyMasterName.Split(':');

                        dr["Series"] = drLinking[0]["Series"];
                        dr["FKSeriesID"] = drLinking[0]["FKSeriesID"];
                        dr["ImportTran"] = drLinking[0]["ImportTran"];
                        dr["TranAlias"] = drLinking[0]["TranAlias"];
                        dr["FKPartyID"] = drLinking[0]["FKPartyID"];
                        dr["Party"] = drLinking[0]["Party"];
                        dr["PartyMasterName"] = drLinking[0]["PartyMasterName"];
                        dr["ImpDocType"] = drLinking[0]["ImpDocType"];
                        // When the system option is on, the trade rate applies regardless of the
                        // link's rate letter.
                        if (objSystemDef.ImpTradeRate==true)
                        {
                            dr["ImportSaleRateType"] = "T";
                            dr["ImportSaleRate"] = "TradeRate";
                        }
                        else
                        {
                            // For example, a link name whose sixth field is "D" gives
                            // ImportSaleRateType "D" and ImportSaleRate "Distribution Rate". A
                            // letter outside T, D, S and P keeps the letter but leaves
                            // ImportSaleRate empty.
                            if (ArrPartyMasterName.Length > 5)
                            {
                                dr["ImportSaleRateType"] = ArrPartyMasterName[5];

                                switch (GeneralClass.BrironexConvert.ToString(dr["ImportSaleRateType"]))
                                {
                                    case "T":
                                        dr["ImportSaleRate"] = "Trade Rate";
                                        break;
                                    case "D":
                                        dr["ImportSaleRate"] = "Distribution Rate";
                                        break;
                                    case "S":
                                        dr["ImportSaleRate"] = "Sale Rate";
                                        break;
                                    case "P":
                                        dr["ImportSaleRate"] = "Purchase Rate";
                                        break;
                                }
                            }
                        }
                        // Each flag is set only when its field exists, so a short link name leaves
                        // the later flag columns as DBNull rather than false.
                        if (ArrPartyMasterName.Length > 3)
                        {
                            dr["ImportTradeRate"] = (ArrPartyMasterName[3] == "1");
                        }
                        if (ArrPartyMasterName.Length > 4)
                        {
                            dr["ImportDistRate"] = (ArrPartyMasterName[4] == "1");
                        }
                        if (ArrPartyMasterName.Length > 6)
                        {
                            dr["ImportSaleTax"] = (ArrPartyMasterName[6] == "1");
                        }
                        if (ArrPartyMasterName.Length > 7)
                        {
                            dr["ImportStockDate"] = (ArrPartyMasterName[7] == "1");
                        }
                        if (ArrPartyMasterName.Length > 8)
                        {
                            dr["UpdateMaster"] = (ArrPartyMasterName[8] == "1");
                        }
                        if (ArrPartyMasterName.Length > 9)
                        {
                            dr["ImportBarcode"] = (ArrPartyMasterName[9] == "1");
                        }
                    }

                    ///////// LINK CODE

                    dr["DataFlag"] = 'C';

                    dsImportedXMLlist.Tables[0].Rows.Add(dr);
                }
            }

            return dsImportedXMLlist;
        }
        /// <summary>
        /// Builds the empty table that blGetSwilUnifyList fills. PKExpImpXMLID and ImportIDByAlias
        /// are created here but never assigned by that method, so they stay DBNull.
        /// </summary>
        public DataSet blGetSwilUnifyListDataSet()
        {
            DataSet dsImportedlist = new DataSet();
            DataTable dtImportedlist = new DataTable();
            dsImportedlist.Tables.Add(dtImportedlist);

            dsImportedlist.Tables[0].Columns.Add("IsReceived", typeof(bool));
            dsImportedlist.Tables[0].Columns.Add("PKExpImpXMLID", typeof(Int64));
            dsImportedlist.Tables[0].Columns.Add("ExportTran", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("DocumentAlias", typeof(string));

            dsImportedlist.Tables[0].Columns.Add("EntryNo", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("EntryDate", typeof(DateTime));
            dsImportedlist.Tables[0].Columns.Add("SendersName", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("Series", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("FKSeriesID", typeof(Int64));
            dsImportedlist.Tables[0].Columns.Add("ImportTran", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("TranAlias", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("Party", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("FKPartyID", typeof(Int64));
            dsImportedlist.Tables[0].Columns.Add("DataFlag", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("RegNo", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("ImpDate", typeof(DateTime));
            dsImportedlist.Tables[0].Columns.Add("ImportTradeRate", typeof(bool));
            dsImportedlist.Tables[0].Columns.Add("ImportDistRate", typeof(bool));
            dsImportedlist.Tables[0].Columns.Add("ImportSaleRateType", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("PartyMasterName", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("ImportSaleRate", typeof(string));
            dsImportedlist.Tables[0].Columns.Add("ImportSaleTax", typeof(bool));
            dsImportedlist.Tables[0].Columns.Add("ImportStockDate", typeof(bool));
            dsImportedlist.Tables[0].Columns.Add("UpdateMaster", typeof(bool));
            dsImportedlist.Tables[0].Columns.Add("ImportBarcode", typeof(bool));
            dsImportedlist.Tables[0].Columns.Add("ImportIDByAlias", typeof(bool));
            dsImportedlist.Tables[0].Columns.Add("Amount", typeof(Decimal));
            dsImportedlist.Tables[0].Columns.Add("ID", typeof(String));
            // No type is given, so the column defaults to string.
            dsImportedlist.Tables[0].Columns.Add("ImpDocType");
            return dsImportedlist;
        }
        /// <summary>
        /// Converts a TransactionInfo reply into the dsCommon tables Transaction, Detail and
        /// BillingHead_Dtl. Each transaction's header row, its line items and its other charges are
        /// filled from the JSON.
        /// </summary>
        public DataSet blGetSwilUnifyTransaction(string ListData, DataRow drImported, string Key)
        {
            DataSet dsComposite = new BrironexDataControls.DataSets.dsCommon();

            // Every occurrence of the key text is removed from the reply before it is parsed.
            ListData = ListData.Replace(Key, "");
            GetList deserializedList = JsonConvert.DeserializeObject<GetList>(ListData);

            // A new dsCommon is created for each transaction, so the returned set holds only the
            // last transaction in the response. Earlier ones are dropped. With an empty list, or
            // none as in a failure reply, the method returns the empty dsCommon made at the top.
            foreach (BrironexUnifyTransaction swli in deserializedList.transactions ?? new List<BrironexUnifyTransaction>())
            {
                dsComposite = new BrironexDataControls.DataSets.dsCommon();
                dsComposite.DataSetName = "NewDataSet";

                DataRow drTransaction = dsComposite.Tables["Transaction"].NewRow();
                drTransaction["ID"] = 0;
                // The header row's ID is 0, and values are copied as they come from the JSON. The
                // cash discount type is always "U".
                drTransaction["DocumentNo"] = swli.TransactionDetails.transactionID;
                drTransaction["EntryDate"] = swli.TransactionDetails.transactionDate;
                drTransaction["PartyStation"] = swli.senderDetails.address.location;
                drTransaction["NetAmt"] = swli.valueDetails.totalAmount;
                drTransaction["CashDiscAmt"] = swli.valueDetails.totalCashDiscountAmount;

                drTransaction["CashDiscType"] = "U";
                drTransaction["OtherAdjAmt"] = swli.valueDetails.totalAdditionalChargeAmount;

                drTransaction["FreightAmt"] = swli.valueDetails.totalFreightAmount;

                drTransaction["FreightType"] = swli.valueDetails.FreightType;

                drTransaction["RatesInclTax"] = swli.TransactionDetails .RatesInclTax ;

                foreach (LineItem li in swli.lineItems)
                {
                    DataRow drDetail = dsComposite.Tables["Detail"].NewRow();
                    drDetail["ID"] = 0;
                    // Detail rows also get ID 0, and SrNo keeps the server's serial numbers.
                    drDetail["SrNo"] = li.serialNumber;
                    drDetail["GroupAlias"] = li.ProductDetails.CompanyCode;
                    drDetail["GroupName"] = li.ProductDetails.CompanyName;

                    drDetail["Category"] = li.ProductDetails.Category;
                    drDetail["ColorToPrint"] = li.ProductDetails.Color;
                    drDetail["Color"] = li.ProductDetails.Color;
                    drDetail["Brand"] = li.ProductDetails.Brand;
                    drDetail["Strength"] = li.ProductDetails.Strength;

                    // A blank date or the literal "/  /" is treated as no date, so MfgDate stays
                    // DBNull.
                    if (!string.IsNullOrWhiteSpace(li.ProductDetails.ManufactureDate) && li.ProductDetails.ManufactureDate != "/  /")
                        drDetail["MfgDate"] = GeneralClass.BrironexConvert.ToDateTime(li.ProductDetails.ManufactureDate);

                    drDetail["Alias"] = li.ProductDetails.Alias;
                    drDetail["NameToDisplay"] = li.productName;
                    drDetail["Batch"] = li.BatchNumber;
                    drDetail["BatchToPrint"] = li.BatchNumber;

                    // Only the date part of the expiry is kept, without the time.
                    if (!string.IsNullOrWhiteSpace(li.ExpiryDate) && li.ExpiryDate != "/  /")
                        drDetail["ExpiryDate"] = GeneralClass.BrironexConvert.ToDateTime(li.ExpiryDate).Date;

                    // The tax rate uses IGST when it is above zero, otherwise CGST, and SGST
                    // always goes to SCRate. For example, IGST 0, CGST 6 and SGST 6 give TaxRate 6
                    // and SCRate 6, while IGST 12 gives TaxRate 12.
                    drDetail["SCRate"] = li.SGSTPrec;
                    drDetail["TaxRate"] = li.IGSTPrec > 0 ? li.IGSTPrec : li.CGSTPrec;
                    drDetail["TradeRate"] = li.PricetoRetailer;

                    // The return text is compared exactly against the configured return-type
                    // names. A non-blank value matching none of them falls back to the saleable
                    // ID, and a blank value leaves ReturnTypeID unset.
                    if (!string.IsNullOrWhiteSpace(li.returnType))
                    {
                        if (li.returnType == objReturnTypes.Saleable) drDetail["ReturnTypeID"] = objReturnTypes.SaleableID;
                        else if (li.returnType == objReturnTypes.Expiry) drDetail["ReturnTypeID"] = objReturnTypes.ExpiryID;
                        else if (li.returnType == objReturnTypes.ShelfExpiry) drDetail["ReturnTypeID"] = objReturnTypes.ShelfExpiryID;
                        else if (li.returnType == objReturnTypes.Damaged) drDetail["ReturnTypeID"] = objReturnTypes.DamagedID;
                        else if (li.returnType == objReturnTypes.PriceDiff) drDetail["ReturnTypeID"] = objReturnTypes.PriceDiffID;
                        else if (li.returnType == objReturnTypes.RecdShort) drDetail["ReturnTypeID"] = objReturnTypes.RecdShortID;
                        else if (li.returnType == objReturnTypes.Repl) drDetail["ReturnTypeID"] = objReturnTypes.ReplID;
                        else if (li.returnType == objReturnTypes.MRPSaleable) drDetail["ReturnTypeID"] = objReturnTypes.MRPSaleableID;
                        else if (li.returnType == objReturnTypes.MRPExpiry) drDetail["ReturnTypeID"] = objReturnTypes.MRPExpiryID;
                        else if (li.returnType == objReturnTypes.MRPDamaged) drDetail["ReturnTypeID"] = objReturnTypes.MRPDamagedID;
                        else if (li.returnType == objReturnTypes.MRPRepl) drDetail["ReturnTypeID"] = objReturnTypes.MRPReplID;
                        else drDetail["ReturnTypeID"] = objReturnTypes.SaleableID;
                    }

                    drDetail["Rate"] = li.pricePerUnit;

                    drDetail["MRP"] = li.MRP;
                    drDetail["MRPToPrint"] = li.MRP;

                    drDetail["AdSCRate"] = li.cessRate;
                    drDetail["Qty"] = li.Quantity;

                    drDetail["FreeQty"] = li.FreeQuantity;
                    // Rate is always per unit 1. Quantity and free quantity use unit 2 only when
                    // the measurement text is exactly "Loose".
                    drDetail["RateUnit"] = '1';
                    drDetail["QtyUnit"] = li.unitOfMeasurement == "Loose" ? '2' : '1';

                    drDetail["FreeQtyUnit"] = li.unitOfMeasurement == "Loose" ? '2' : '1';
                    drDetail["QtyUnitDesc"] = li.unitOfMeasurement;

                    drDetail["FreeQtyUnitDesc"] = li.unitOfMeasurement;
                    drDetail["TradeDisc"] = li.PTRDiscount;
                    drDetail["SchemeDisc"] = li.PTSDiscount;

                    // A missing scheme discount type defaults to "R".
                    drDetail["SchemeDiscType"] = li.SchemeDiscType == null ? "R" : li.SchemeDiscType;
                    drDetail["LotDisc"] = li.LotDisc;

                    drDetail["ExciseRate"] = 0;
                    drDetail["BarCode"] = li.Barcode;
                    drDetail["HSNCODE"] = li.hsnCode;
                    drDetail["Remarks"] = li.Remarks;

                    drDetail["ExciseType"] = 'N';
                    drDetail["TotalAftDisc"] = li.totalItemValue;

                    // Only schemes containing '+' are copied. For example, "10+2" sets Scheme
                    // "10+2", Charged "10" and Free "2", and any parts after the second '+' are
                    // ignored.
                    if (GeneralClass.BrironexConvert.ToString(li.Scheme).Contains("+"))
                    {
                        drDetail["Scheme"] = li.Scheme;

                        string[] arrScheme = li.Scheme.Split('+');

                        drDetail["Charged"] = arrScheme[0];
                        drDetail["Free"] = arrScheme[1];
                    }

                    dsComposite.Tables["Detail"].Rows.Add(drDetail);
                }

                // Each other charge becomes a billing-head row with zero invoice and series keys.
                // Its amount fills both GrossAmt and Amount, and its net amount fills FinalAmt.
                foreach (OtherCharges OC in swli.otherCharges)
                {
                    DataRow drBillingCharge = dsComposite.Tables["BillingHead_Dtl"].NewRow();
                    drBillingCharge["FKInvID"] = 0;
                    drBillingCharge["FKSeriesID"] = 0;
                    drBillingCharge["BillingHead"] = OC.Description;
                    drBillingCharge["GrossAmt"] = OC.Amount;
                    drBillingCharge["Amount"] = OC.Amount;
                    drBillingCharge["FinalAmt"] = OC.NetAmount;
                    drBillingCharge["AddLessDesc"] = OC.AddLess;
                    dsComposite.Tables["BillingHead_Dtl"].Rows.Add(drBillingCharge);
                }

                // The header row is added after its details and charges, all in the same newly
                // created dsCommon.
                dsComposite.Tables["Transaction"].Rows.Add(drTransaction);
            }
            return dsComposite;
        }
        /// <summary>
        /// Passes straight through to GetCompanyDtl, which means the instance key is replaced by
        /// the argument.
        /// </summary>
        public DataSet blGetCompanyDetail(string SwilHeaderKey)
        {
            return GetCompanyDtl(SwilHeaderKey);
        }
    }
    /// <summary>
    /// Body of the downloadTransaction PATCH sent by SetUpload; the property names are the JSON
    /// field names the service receives.
    /// </summary>
    public class GetTransactionSwilUnify
    {
        public List<string> transId { get; set; }
        public string downloadBy { get; set; }
    }
    /// <summary>
    /// Body of the TransactionInfo POST sent by DownLoadData, holding the transaction IDs to fetch.
    /// </summary>
    public class GetTranSwilUnify
    {
        public List<string> transactionIds { get; set; }
    }
    /// <summary>
    /// Sender address in the report envelope. UploadRpt fills fullAddress, city and pincode; state
    /// and country stay null.
    /// </summary>
    public class SwlUnifyAddress
    {
        public string fullAddress { get; set; }
        public string pincode { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
    }
    /// <summary>
    /// Holds the Base64 file content with its content-type label for createReport.
    /// </summary>
    public class SwlUnifyDocumentDetails
    {
        public string documentType { get; set; }
        public string document { get; set; }
    }
    /// <summary>
    /// Report recipient. UploadRpt sets only email, so the other members are sent at their
    /// defaults.
    /// </summary>
    public class SwlUnifyReceiver
    {
        public string companyName { get; set; }
        public string contactPerson { get; set; }
        public string pan { get; set; }
        public string gstin { get; set; }
        public long phone { get; set; }
        public string email { get; set; }
        public SwlUnifyAddress address { get; set; }
    }
    /// <summary>
    /// Report date range, with both ends already formatted as text by UploadRpt.
    /// </summary>
    public class SwlUnifyReportDate
    {
        public string from { get; set; }
        public string to { get; set; }
    }
    /// <summary>
    /// Report type, name and date range sent in the reportDetails part of the createReport body.
    /// </summary>
    public class SwlUnifyReportDetails
    {
        public string reportType { get; set; }
        public string report_name { get; set; }

        public SwlUnifyReportDate report_date { get; set; }
    }
}
