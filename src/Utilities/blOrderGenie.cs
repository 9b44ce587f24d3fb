/*
 * Sends local customer, salesman, product, stock, invoice and receivable data to a remote order
 * service as JSON over HTTP, and turns orders downloaded from that service into local sales
 * orders. blUploadOrderGenie is the entry point: it restores saved settings into the instance
 * fields, checks a licence password, and logs in to get a bearer token and a client id. It then
 * runs the order import, the order-status upload or the selected exports. Each export clears a
 * local JSON copy and a log file, maps rows into payload objects and posts them in batches through
 * UploadData. AuthToken, ClientId, ExportPath, ImportPath and DefaultRowCount are shared state, so
 * the sync methods depend on restore and login having run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.IO;
using System.Web;
using GeneralClass;
using SystemClass;
using BrironexDataControls.DataSets;
using BrironexDataControls;
using System.Runtime.Serialization.Json;
using System.Net.Http;
using RestSharp;
using System.Text;
using Microsoft.Win32;

namespace BL.Utilities
{
    /// <summary>
    /// Holds saved settings plus the session token and client id. The sync methods read these
    /// fields rather than taking them as parameters, so they only give sensible output after
    /// blRestoreRegParameters and LoginAPI have filled them, which blUploadOrderGenie does in that
    /// order.
    /// </summary>
    class blOrderGenie : BL.blBase
    {
        /// <summary>
        /// Helper used by blSaveRegParameters to store the settings as named report parameters.
        /// </summary>
        BL.Main.blGeneral objblGeneral;
        /// <summary>
        /// Suffix of the settings key: the upper-cased registration serial, a slash, and the branch
        /// number padded to two digits. For example, serial "ab12" on branch 3 gives "AB12/03".
        /// Settings are stored under a fixed prefix followed by this value, so each firm and branch
        /// keeps its own set.
        /// </summary>
        private string FirmCode;
        /// <summary>
        /// Base address that every endpoint path in this class is appended to.
        /// </summary>
        private string OrderGeniDomain = "http://13.232.215.9:8080";

        /// <summary>
        /// Bearer token set by LoginAPI and sent in the Authorization header by blGetStockistInfo,
        /// UploadData and DownloadDataString. It stays empty until a login response has been read.
        /// </summary>
        private string AuthToken = "";
        /// <summary>
        /// Account id read by blGetStockistInfo after login. It is kept as text and converted with
        /// ToInt64 into every payload, so it must be set before any export or import runs.
        /// </summary>
        private string ClientId = "";
        /// <summary>
        /// Folder that receives a JSON copy of every batch sent and the order-status file. Set from
        /// saved settings by blRestoreRegParameters.
        /// </summary>
        private string ExportPath = "";
        /// <summary>
        /// Folder where DownloadDataString writes the downloaded orders and where
        /// blImportSalesOrder reads them back.
        /// </summary>
        private string ImportPath = "";
        private string Username = "";
        /// <summary>
        /// XML text describing a product selection, which blProdcutSync loads into a DataSet. When
        /// it is null or empty, an empty PKID table is passed to the product query instead.
        /// </summary>
        private string ProductFilter = null;
        private string LocationFilter = null;
        /// <summary>
        /// Batch size for all uploads. Each batch counter starts at 1 and is incremented after a
        /// record is added, and the batch is posted when the counter equals this value. A batch
        /// therefore holds one record fewer than this number: 500 gives 499 records per request.
        /// blRestoreRegParameters replaces it from the saved ProductCount.
        /// </summary>
        private int DefaultRowCount = 500;

        /// <summary>
        /// FromDate and UpToDate are saved with the settings by blCheckPassword, but
        /// blRestoreRegParameters does not read them back, so here they keep the date the object
        /// was created.
        /// </summary>
        private DateTime FromDate = DateTime.Now.Date;
        private DateTime UpToDate = DateTime.Now.Date;
        /// <summary>
        /// Sales-order series saved in the settings; blImportSalesOrder reads the saved value again
        /// itself instead of using this field.
        /// </summary>
        private Int64 OrderSeriesID = 0;
        private string StockistName = "";
        private string Station = "";
        private string StockistCode = "";
        /// <summary>
        /// Password for the remote service login, sent with StockistCode by LoginAPI.
        /// </summary>
        private string StockistPwd = "";
        private DateTime ValidTill = DateTime.Now.Date;
        /// <summary>
        /// Licence password compared by blCheckPassword against a value generated from the
        /// registration data.
        /// </summary>
        private string OrderGeniePassword = "";
        /// <summary>
        /// Raw ProductCount setting text, from which blRestoreRegParameters derives
        /// DefaultRowCount.
        /// </summary>
        private string ProductCount = "";

        /// <summary>
        /// Uses the ConnectionString, objSystemDef and objReturnTypes the base class holds after
        /// its own default construction, and builds the same helper and FirmCode as the other
        /// constructor.
        /// </summary>
        public blOrderGenie()
        {
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Hands the connection and system definitions to the base, then builds the settings helper
        /// and FirmCode from the same system definition.
        /// </summary>
        public blOrderGenie(String ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Returns true when the licence password matches a value generated from the registration
        /// details, the stockist code and ValidTill. A typed password is tried first. If that
        /// fails, a password and date fetched from a web service are tried, and a match there is
        /// also saved. Any exception on the service path gives false.
        /// </summary>
        public bool blCheckPassword(string TypedPass, string StockistCode, DateTime ValidTill)
        {
            bool b = false;
            // Expiry with 30 days' grace. A password valid till 31 March still works through 30
            // April. After that the typed password is blanked, so the local comparison below is
            // skipped.
            if (General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
            {
                TypedPass = "";
            }

            // Branch prefix. Branch 3 gives "O/03/". Joined with the stockist code and padded with
            // '0' to 16 characters, code "123" becomes "O/03/12300000000".
            string BranchID = "O/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "/";
            string ClientName = objSystemDef.RegTo;
            // Removes "M/S" and the character just before it from the registered name. "ABC M/S
            // XYZ" becomes "ABC" + " " + " XYZ", which the next step collapses to "ABC XYZ". When
            // the name starts with "M/S", only the text after it is kept, preceded by spaces.
            int i = ClientName.IndexOf("M/S");
            if (i != -1)
            {
                ClientName = (i > 0 ? ClientName.Substring(0, i - 1) : "") + " " + ClientName.Substring(i + 3);
            }
            // Each Replace pass roughly halves a run of spaces, so three passes bring runs of up
            // to eight spaces down to one.
            ClientName = ClientName.Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");
            // get password
            if (!String.IsNullOrEmpty(StockistCode) && !String.IsNullOrEmpty(TypedPass))
            {
                // Generates the expected password from the registration fields and the padded
                // branch-and-stockist id. The service path below repeats the same call, so for a
                // given ValidTill both paths compare against the same generated value. Both sides
                // are trimmed before comparing.
                string pass = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, ClientName, objSystemDef.RegAddress, objSystemDef.RegStation, (BranchID + StockistCode).PadRight(16, '0'), "1", "ORDGEN1.1", "", ValidTill, "1", ValidTill, objSystemDef.RegBrand, "", "", false);
                if (!String.IsNullOrEmpty(pass) && !string.IsNullOrEmpty(TypedPass) && pass.Trim() == TypedPass.Trim())
                {
                    b = true;
                }
            }

            // get password from webservice
            if (!b && !String.IsNullOrEmpty(StockistCode))
            {
                try
                {
                    // Fallback path. The service returns text of the form "password;validTill" for
                    // this registration serial. The returned date replaces ValidTill, so the grace
                    // check and the password generation are redone with the service's values.
                    wsGeneral.IwsGeneralClient Webservice = GetWebService();
                    string strTemp = Webservice.wsGetClientIntgPWD(objSystemDef.RegSrNo, "GEN", "SWIL", "SWIL");
                    if (strTemp != "")
                    {
                        // At least two parts are needed. A reply without a ';' leaves the result
                        // false.
                        string[] strTempArray = strTemp.Split(new char[] { ';' });
                        if (strTempArray.Length > 1)
                        {
                            TypedPass = BrironexConvert.ToString(strTempArray[0]);
                            ValidTill = BrironexConvert.ToDateTime(strTempArray[1]);

                            if (General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
                            {
                                TypedPass = "";
                            }
                            if (!String.IsNullOrEmpty(TypedPass))
                            {
                                string pass = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, ClientName, objSystemDef.RegAddress, objSystemDef.RegStation, (BranchID + StockistCode).PadRight(16, '0'), "1", "ORDGEN1.1", "", ValidTill, "1", ValidTill, objSystemDef.RegBrand, "", "", false);
                                if (!String.IsNullOrEmpty(pass) && !string.IsNullOrEmpty(TypedPass) && pass.Trim() == TypedPass.Trim())
                                {
                                    // On a match the settings are saved, so the next restore finds
                                    // the service's password and date. StockistCode and ValidTill
                                    // come from this method; the other values come from the
                                    // instance fields. Those fields hold restored settings when
                                    // this runs through blUploadOrderGenie, and FromDate and
                                    // UpToDate hold their current values.
                                    blSaveRegParameters(StockistName, Station, StockistCode, ValidTill, StockistPwd, Username, TypedPass, ExportPath, ImportPath, ProductFilter, FromDate, UpToDate, OrderSeriesID);
                                    b = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception) { b = false; }
            }
            return b;
        }

        /// <summary>
        /// Stores the thirteen settings under the firm-specific key through blSetRptParameter. The
        /// name and value arrays are paired by position, so a new setting must go at the same index
        /// in both. ProductCount is not among the saved values.
        /// </summary>
        public void blSaveRegParameters(string StockistName, string Station, string StockistCode, DateTime ValidTill, string StockistPwd, string Username, string OrderGeniePassword, string ExportPath, string ImportPath, string ProductFilter, DateTime FromDate, DateTime UpToDate, Int64 OrderSeriesID)
        {
            string[] sName = { "StockistName", "Station", "StockistCode", "ValidTill", "StockistPwd", "Username", "OrderGeniePassword", "ExportPath", "ImportPath", "ProductFilter", "FromDate", "UpToDate", "OrderSeriesID" };
            object[] sValue = { StockistName, Station, StockistCode, ValidTill, StockistPwd, Username, OrderGeniePassword, ExportPath, ImportPath, ProductFilter, FromDate, UpToDate, OrderSeriesID };
            objblGeneral.blSetRptParameter(sName, sValue, "OrderGenie" + FirmCode, true);
        }
        /// <summary>
        /// Loads saved settings into the ref arguments. It tries the firm-specific key first and
        /// then the plain prefix without FirmCode. Each saved row is matched by ParameterName.
        /// Unknown names are ignored, and names that are not present leave the caller's values
        /// unchanged.
        /// </summary>
        public void blRestoreRegParameters(ref string StockistName, ref string Station, ref string StockistCode, ref DateTime ValidTill, ref string StockistPwd, ref string Username, ref string OrderGeniePassword, ref string ExportPath, ref string ImportPath, ref string ProductFilter, ref string ProductCount, ref Int64 OrderSeriesID)
        {
            // A local helper that shadows the field of the same name; it is used only for reading.
            BL.Main.blGeneral objblGeneral = new Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsRestore = new DataSet();
            dsRestore = objblGeneral.GetRptParameter("OrderGenie" + FirmCode, 0);
            // Expects the parameter query to return at least one table, even when it has no rows.
            if (dsRestore.Tables[0].Rows.Count == 0)
            {
                dsRestore = objblGeneral.GetRptParameter("OrderGenie", 0);
            }
            if (dsRestore.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsRestore.Tables[0].Rows.Count; i++)
                {
                    string Value = BrironexConvert.ToString(dsRestore.Tables[0].Rows[i]["ParameterValue"]);
                    switch (BrironexConvert.ToString(dsRestore.Tables[0].Rows[i]["ParameterName"]))
                    {
                        case "StockistName":
                            StockistName = Value;
                            break;
                        case "Station":
                            Station = Value;
                            break;
                        case "StockistCode":
                            StockistCode = Value;
                            break;
                        case "ValidTill":
                            ValidTill = BrironexConvert.ToDateTime(Value);
                            break;
                        case "StockistPwd":
                            StockistPwd = Value;
                            break;
                        case "Username":
                            // Username, ExportPath and ImportPath are also copied to the fields
                            // because the sync methods read the fields. Other values reach the
                            // fields only when the caller passes fields by ref, as
                            // blUploadOrderGenie does.
                            Username = this.Username = Value;
                            break;
                        case "OrderGeniePassword":
                            OrderGeniePassword = Value;
                            break;
                        case "ExportPath":
                            ExportPath = this.ExportPath = Value;
                            break;
                        case "ImportPath":
                            ImportPath = this.ImportPath = Value;
                            break;
                        case "ProductFilter":
                            ProductFilter = Value;
                            break;
                        case "OrderSeriesID":
                            OrderSeriesID = BrironexConvert.ToInt64(Value);
                            break;
                        case "ProductCount":
                            ProductCount = Value;
                            // An empty value or "All" means 100000 per batch. Any other value is
                            // parsed as Int16, so "200" gives batches of 199 records.
                            if(ProductCount == null || ProductCount == "" || ProductCount == "All") DefaultRowCount = 100000;
                            else DefaultRowCount = Convert.ToInt16(ProductCount);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs one sync session and returns a message code for the caller. "Password" means the
        /// licence check failed. "ImpComp", "UpdOrdSts" and "ExpSucc" are returned only when
        /// ShowAlert is set and nothing was reported. Otherwise the last response text is returned,
        /// with transport errors collected in ErrorMessage.
        /// </summary>
        public string blUploadOrderGenie(DateTime FromDate, DateTime UpToDate, bool ExportCustomer,
                                bool ExportSalesMan,  bool ExportProduct, bool ExportStock, bool ExportInvoice,
                                bool ExportDelivery, bool ExportPayment, bool ExportOutstanding, bool ImportSaleOrder,                                                              
                                bool UploadOrderStatus, bool ShowAlert, ref string ErrorMessage, ref Int64 Count)
        {
            string Message = "";
            // Passing the fields themselves by ref makes the restore fill this instance's state,
            // which every later call reads.
            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref ValidTill, ref StockistPwd, ref Username, ref OrderGeniePassword, ref ExportPath, ref ImportPath, ref ProductFilter, ref ProductCount, ref OrderSeriesID);
            // Nothing is sent over the network unless the restored licence password passes.
            if (blCheckPassword(OrderGeniePassword, StockistCode, ValidTill))
            {
                // Sets AuthToken and ClientId. The calls below read those fields directly.
                string token = LoginAPI(StockistCode, StockistPwd);

                // Import returns at once, so when ImportSaleOrder is set the status upload and all
                // export flags are ignored. Count receives the number of orders downloaded.
                if (ImportSaleOrder)
                {
                    Message = blImportSalesOrder(ShowAlert, ref ErrorMessage, ref Count);
                    if (ShowAlert && ErrorMessage == "" && Message == "")
                    {
                        Message = "ImpComp";
                    }
                    return Message;
                }

                // Status upload also returns at once, so export flags are skipped when it is set.
                if (UploadOrderStatus)
                {
                    Message = blUploadOrderStatus(FromDate, UpToDate, ShowAlert, ref ErrorMessage);
                    if (ShowAlert && ErrorMessage == "" && Message == "")
                    {
                        Message = "UpdOrdSts";
                    }
                    return Message;
                }

                // Exports run in a fixed order: customers, salesmen, products, stock, invoices,
                // deliveries, payments, outstanding. Each call replaces Message, so only the last
                // selected export's message survives, while ErrorMessage collects text from all of
                // them.
                if (ExportCustomer)
                {
                    Message = blCustomerSync(FromDate, UpToDate, ShowAlert, ref ErrorMessage);
                }

                if (ExportSalesMan)
                {
                    Message = blSalesmanSync(FromDate, UpToDate, ShowAlert, ref ErrorMessage);
                }

                if (ExportProduct)
                {
                    Message = blProdcutSync(FromDate, UpToDate, ProductCount, ShowAlert, ref ErrorMessage);
                }

                if (ExportStock)
                {
                    Message = blPushStock(ShowAlert, ref ErrorMessage);
                }

                if (ExportInvoice)
                {
                    Message = blPushInvoice(FromDate, UpToDate, ShowAlert, ref ErrorMessage);
                }

                if (ExportDelivery)
                {
                    Message = blPushDelivery(ShowAlert, ref ErrorMessage);
                }

                if (ExportPayment)
                {
                    Message = blPushPayment(ShowAlert, ref ErrorMessage);
                }

                if (ExportOutstanding)
                {
                    Message = blPushInvoiceOutstanding(ShowAlert, ref ErrorMessage);
                }

                // The success code is used only when alerts are wanted and neither the message nor
                // the error text holds anything.
                if (ShowAlert && Message == "" && ErrorMessage == "")
                {
                    Message = "ExpSucc";
                }
            }
            else
            {
                Message = "Password";
            }
            return Message;
        }

        /// <summary>
        /// Logs in by POSTing the stockist code and password as query parameters and reads a token
        /// from the JSON reply. It then calls blGetStockistInfo to fetch ClientId. It returns the
        /// AuthToken field, which keeps its earlier value if the request or parsing fails.
        /// </summary>
        public string LoginAPI(string StockistCode, string StockistPwd)
        {
            StreamReader dataStreamReader;
            string strError = "";

            LoginResposeOG serial = new LoginResposeOG();
            // Both values are URL-escaped and null is sent as empty. For example, a code "a b" is
            // sent as "a%20b".
            string uri = OrderGeniDomain + "/auth/local?email=" + Uri.EscapeDataString(StockistCode ?? "") + "&password=" + Uri.EscapeDataString(StockistPwd ?? "");
            string method = "POST";  //   POST (in capitals)
            try
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(uri);
                httpRequest.ContentType = "application/json";
                httpRequest.Method = method;                
                WebResponse tokenResponse = httpRequest.GetResponse();
                dataStreamReader = new StreamReader(tokenResponse.GetResponseStream());
                String responseFromServer = dataStreamReader.ReadToEnd();
                dataStreamReader.Close();

                // Reads the token from the response body with Newtonsoft.Json; AuthToken is only
                // updated if this succeeds.
                serial = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginResposeOG>(responseFromServer);

                AuthToken = serial.token;

                // Runs only after the token has been stored, since that request sends it as a
                // bearer header.
                blGetStockistInfo();
            }
            catch (Exception exp) { strError = strError + exp.ToString(); }
            // The log is appended on every call. A successful login writes a timestamp followed by
            // an empty line, and a failure writes the full exception text.
            TextWriter tsw = new StreamWriter(General.gblstrExecutableDir + "\\OrderGenie_LoginAPI.txt", true);
            tsw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + strError);
            tsw.Close();
            return AuthToken;
        }

        /// <summary>
        /// Fetches the logged-in account with a bearer GET and stores its ClientID in the ClientId
        /// field. On failure ClientId keeps its earlier value. The raw reply and the id are
        /// appended to a log file in the executable folder.
        /// </summary>
        public void blGetStockistInfo()
        {
            StreamReader dataStreamReader;
            string strError = "";
            string ClientIdURL = "";
            LoginOrderGenie objLoginInfo = new LoginOrderGenie();
                       
            LoginResposeOG AccountInfo = new LoginResposeOG();
            string uri2 = OrderGeniDomain + "/api/usermasters/me";
            string method = "GET";
                        
            try
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(uri2);
                // adding token to header with bearer
                httpRequest.Headers.Add("Authorization", "bearer " + AuthToken);
                httpRequest.ContentType = "application/json";
                httpRequest.Method = method;
                WebResponse tokenResponse = httpRequest.GetResponse();
                dataStreamReader = new StreamReader(tokenResponse.GetResponseStream());
                String responseFromServer = dataStreamReader.ReadToEnd();
                dataStreamReader.Close();
                AccountInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginResposeOG>(responseFromServer);

                // The whole response body is logged, not just errors, so the log shows what the
                // account reply contained.
                strError += responseFromServer + Environment.NewLine;

                ClientId = AccountInfo.ClientID;
                strError += ClientId + Environment.NewLine;
            }
            catch (Exception exp) { strError = strError + exp.ToString(); }
            TextWriter tsw = new StreamWriter(General.gblstrExecutableDir + "\\OrderGenie_StockistInfo.txt", true);
            tsw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + strError);
            tsw.Close();

        }

        /// <summary>
        /// Exports all customers in batches to the customer sync endpoint. Each customer's PKID
        /// becomes ChemistCode, and blImportSalesOrder later uses that id to map a downloaded order
        /// back to a customer.
        /// </summary>
        public string blCustomerSync(DateTime FromDate, DateTime UpToDate, bool ShowAlert, ref string ErrorMessage)
        {
            string Message = "";
            try
            {
                BL.CommonUI.blCustomer objblCustomer = new CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);
                DataSet dsCustomer = objblCustomer.blGetAllCustomer();

                CustomerMasterList li = new CustomerMasterList();
                li.ERPChemists = new List<CustomerMasterOG>();
                CustomerMasterOG ct;
                string ATempString = "", Response = "";
                string CustomerFileName = ExportPath + @"\Swil_OrderGenie_Customer.json";
                string UploadFileName = "OrderGenie_UploadCustomer";
                // Empties the JSON copy and the upload log before the run, because JsonWrite and
                // UploadData only append. Afterwards both files hold just this run's batches.
                System.IO.File.WriteAllText(CustomerFileName, "");
                System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
                if (dsCustomer.Tables[0].Rows.Count > 0)
                {
                    int Count = 1;
                    string DLNumber, DLExpiry;
                    DataRow[] drLic;
                    foreach (DataRow dr in dsCustomer.Tables[0].Rows)
                    {
                        DLNumber = DLExpiry = "";
                        // Finds the customer's licence row by customer PKID and the licence
                        // description configured in the system definition. The first match gives
                        // DLNumber and DLExpiry; with no match both are sent as empty strings.
                        drLic = dsCustomer.Tables["LicDetail"].Select("FKCustomerID=" + dr["PKID"].ToString() + " AND Description='" + objSystemDef.LicenseNoForDL + "'");
                        if (drLic.Length > 0)
                        {
                            DLNumber = drLic[0]["No"].ToString();
                            DLExpiry = drLic[0]["ValidTill"].ToString();
                        }
                        ct = new CustomerMasterOG();
                        ct.StockistID = BrironexConvert.ToInt64(ClientId);
                        ct.Chemist_Name = dr["Customer"].ToString().Trim();
                        ct.Chemist_Legal_Name = dr["Customer"].ToString().Trim();
                        ct.Address = dr["Address"].ToString().Trim();
                        ct.City = dr["Station"].ToString().Trim();
                        ct.State = dr["State"].ToString().Trim();
                        ct.ChemistCode = dr["PKID"].ToString().Trim();
                        ct.MobileNo = "";
                        ct.DLNumber = DLNumber;
                        ct.Pincode = dr["PinCode"].ToString().Trim();
                        ct.Tel_No = "";
                        ct.email = "";
                        ct.DLExpiry = DLExpiry;
                        // Credit days and limit are read through text and ToInt32, so decimal
                        // limits are converted to whole numbers.
                        ct.creditDays = BrironexConvert.ToInt32(dr["CreditDays"].ToString().Trim());
                        ct.creditLimit = BrironexConvert.ToInt32(dr["CreditLimit"].ToString().Trim());
                        ct.allowCredit = 1;
                        ct.GSTNumber = dr["GSTNo"].ToString().Trim();
                        ct.outstandingBal = 0.00m;
                        // A customer whose Status is "F" is sent as blocked (1); every other
                        // status is sent as 0.
                        ct.isBlocked = dr["Status"].ToString() == "F" ? 1 : 0;
                        li.ERPChemists.Add(ct);
                        Count++;
                        // A full batch is serialized, appended to the JSON copy and posted. The
                        // list is then replaced and the counter reset to 1 for the next batch.
                        if (Count == DefaultRowCount) {
                            ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                            JsonWrite(CustomerFileName, ATempString);
                            // UploadData returns only exception text, so ErrorMessage grows only
                            // on failure and Response is empty on success.
                            ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/CustomerSync", AuthToken, ATempString, UploadFileName);
                            if (ShowAlert && Response != "")
                            {
                                Message = Response;
                            }
                            Count = 1;
                            li = new CustomerMasterList();
                            li.ERPChemists = new List<CustomerMasterOG>();
                        }                        
                    }
                    // to send last balance Transactions
                    if (Count > 1)
                    {
                        // Sends the records left over after the last full batch; the counter above
                        // 1 means at least one record is waiting.
                        ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                        JsonWrite(CustomerFileName, ATempString);
                        ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/CustomerSync", AuthToken, ATempString, UploadFileName);
                    }
                }
            }
            catch (Exception exp)
            {
                // An exception replaces everything already in ErrorMessage with one timestamped
                // entry, and stops any remaining batches.
                ErrorMessage = DateTime.Now.ToString() + " : UploadCustomer-API: " + exp.ToString();
            }
            return Message;
        }

        /// <summary>
        /// Exports products with their latest batch and stock figures to the product sync endpoint.
        /// Each product's PKID becomes Stk_Prod_code, which blImportSalesOrder reads back as the
        /// product id of downloaded order lines.
        /// </summary>
        public string blProdcutSync(DateTime FromDate, DateTime UpToDate, string ProductCount, bool ShowAlert, ref string ErrorMessage)
        {
            string Message = "";
            try
            {
                DataSet dsprod = new DataSet();
                // The saved filter is XML and is read into a DataSet. Its first table is handed to
                // the product query.
                if (ProductFilter!=null && ProductFilter.Length > 0)
                {
                    dsprod.ReadXml(new StringReader(ProductFilter));
                }
                else
                {
                    // With no filter, an empty single-column PKID table is passed in its place.
                    System.Data.DataTable dt = new System.Data.DataTable();
                    dt.Columns.Add("PKID", typeof(Int64));
                    dsprod.Tables.Add(dt);
                }
                BL.Purchase.blPurchaseInvoice objblpurchaseInv = new BL.Purchase.blPurchaseInvoice(ConnectionString, objSystemDef, objReturnTypes);
                BL.Inventory.blProductMaster objblproduct = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
                DataSet dsProduct = objblproduct.blGetAllProduct(dsprod.Tables[0]);
                
                ProductMasterList PL = new ProductMasterList();
                PL.ERP_Products = new List<ProductMasterOG>();
                ProductMasterOG PO;
                string ATempString = "", Response = "";
                string ProductFileName = ExportPath + @"\Swil_OrderGenie_Product.json";
                string UploadFileName = "OrderGenie_UploadProduct";
                System.IO.File.WriteAllText(ProductFileName, "");
                System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
                // A null result or one without tables sends nothing, but the files above have
                // already been emptied.
                if (dsProduct != null && dsProduct.Tables.Count > 0)
                {
                    int Count = 1;
                    foreach (DataRow dr in dsProduct.Tables[0].Rows)
                    {
                        PO = new ProductMasterOG();
                        PO.Stockist_Client_ID = BrironexConvert.ToInt64(ClientId);
                        PO.Stk_Prod_code = dr["PKID"].ToString();
                        PO.Stk_Prod_desc = dr["NameToDisplay"].ToString();
                        PO.Manufacturer = dr["MfgGroupName"].ToString();
                        PO.Packsize = dr["Strength"].ToString();
                        PO.PTS = BrironexConvert.ToDecimal(dr["SaleRate"].ToString());
                        PO.PTR = BrironexConvert.ToDecimal(dr["TradeRate"].ToString());
                        PO.MRP = BrironexConvert.ToDecimal(dr["MRP"].ToString());
                        PO.Narco_Product_limit = "";
                        // Only products with Status "C" are marked active.
                        PO.Active = dr["Status"].ToString() == "C" ? true : false;
                        PO.stock = new StockMasterList();

                        // Each product makes one database call to fetch its last lot. Batch number
                        // and expiry come from that lot's first row, or are left empty when there
                        // is none.
                        DataSet dsbatchWise = objblpurchaseInv.blBatchLastLotDtlGet(BrironexConvert.ToInt64(dr["PKID"]), "", "", 0);
                        if (dsbatchWise.Tables.Count > 0 && dsbatchWise.Tables[0].Rows.Count > 0)
                        {
                            PO.stock.Batch_No = dsbatchWise.Tables[0].Rows[0]["Batch"].ToString();
                            PO.stock.Expiry_Date = dsbatchWise.Tables[0].Rows[0]["ExpiryDate"].ToString();
                        }
                        else
                        {
                            PO.stock.Batch_No = "";
                            PO.stock.Expiry_Date = "";
                        }
                        // Stock quantity and rates come from the product row itself, not from the
                        // lot.
                        PO.stock.Qty = BrironexConvert.ToDecimal(dr["CurrQty"].ToString());
                        PO.stock.Rate = BrironexConvert.ToDecimal(dr["SaleRate"].ToString());
                        PO.stock.CP = BrironexConvert.ToDecimal(dr["CostRate"].ToString());
                        PO.stock.PTR = BrironexConvert.ToDecimal(dr["TradeRate"].ToString());
                        PO.stock.Client_ID = BrironexConvert.ToInt64(ClientId);
                        PO.stock.MRP = BrironexConvert.ToDecimal(dr["MRP"].ToString());
                        PO.stock.Scheme = "";
                        PO.stock.PercentScheme = "";
                        PO.stock.HalfScheme = "";
                        PO.stock.MinQty = BrironexConvert.ToDecimal(dr["MinStock"].ToString());
                        PO.stock.MaxQty = BrironexConvert.ToDecimal(dr["MaxStock"].ToString());
                        PL.ERP_Products.Add(PO);
                        Count++;
                        if (Count == DefaultRowCount) {
                            ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(PL);
                            JsonWrite(ProductFileName, ATempString);
                            ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/ProductSync", AuthToken, ATempString, UploadFileName);
                            if (ShowAlert && Response != "")
                            {
                                Message = Response;
                            }
                            Count = 1;
                            PL = new ProductMasterList();
                            PL.ERP_Products = new List<ProductMasterOG>();
                        }  
                    }
                    // to send last balance Transactions
                    if (Count > 1)
                    {
                        ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(PL);
                        JsonWrite(ProductFileName, ATempString);
                        ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/ProductSync", AuthToken, ATempString, UploadFileName);                        
                        if (ShowAlert && Response != "")
                        {
                            Message = Response;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorMessage = DateTime.Now.ToString() + " : UploadProduct-API: " + exp.ToString();
            }
            return Message;
        }

        /// <summary>
        /// Pushes current stock per product to the stock update endpoint. Each product's latest
        /// batch is looked up, and products without a batch number are left out of the payload.
        /// </summary>
        public string blPushStock(bool ShowAlert, ref string ErrorMessage)
        {
            string Message = "";
            try
            {
                BL.Purchase.blPurchaseInvoice objblpurchaseInv = new Purchase.blPurchaseInvoice(ConnectionString, objSystemDef, objReturnTypes);
                BL.Inventory.blProductMaster objblproduct = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
                // Reads the product list used for stock with both filter arguments set to zero.
                DataSet dsStock = objblproduct.blGetAllProductforiOrder(0, 0);

                StockList li = new StockList();
                li.Stockist_Stock_Temp = new List<StockOG>();
                StockOG St;
                string ATempString = "", Response = "";
                string StockFileName = ExportPath + @"\Swil_OrderGenie_Stock.json";
                string UploadFileName = "OrderGenie_UploadStock";
                System.IO.File.WriteAllText(StockFileName, "");
                System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
                if (dsStock != null && dsStock.Tables.Count > 0)
                {
                    int Count = 1;
                    foreach (DataRow dr in dsStock.Tables[0].Rows)
                    {
                        St = new StockOG();
                        St.Product_Code = dr["PKID"].ToString();
                        DataSet dsbatchWise = objblpurchaseInv.blBatchLastLotDtlGet(BrironexConvert.ToInt64(dr["PKID"]), "", "", 0);
                        if(dsbatchWise.Tables.Count>0 && dsbatchWise.Tables[0].Rows.Count>0)
                        {
                            St.Batch_No = dsbatchWise.Tables[0].Rows[0]["Batch"].ToString();
                            // Expiry text is reformatted to "yyyy-MM-ddTHH:mm:ss", so 31 March
                            // 2025 becomes "2025-03-31T00:00:00"; blank stays blank.
                            if (dsbatchWise.Tables[0].Rows[0]["ExpiryDate"].ToString().Length>0)
                                St.Expiry_Date = BrironexConvert.ToDateTime(dsbatchWise.Tables[0].Rows[0]["ExpiryDate"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss");
                            else
                                St.Expiry_Date = "";
                        }
                        else
                        {
                            St.Batch_No = "";
                            St.Expiry_Date = "";
                        }
                        St.Client_ID = BrironexConvert.ToInt64(ClientId);
                        St.Qty = BrironexConvert.ToDecimal(dr["CurrQty"].ToString());
                        St.MFG_Date = "";
                        St.Rate = BrironexConvert.ToDecimal(dr["SaleRate"].ToString());
                        St.CP = BrironexConvert.ToDecimal(dr["CostRate"].ToString());
                        St.PTR = BrironexConvert.ToDecimal(dr["TradeRate"].ToString());
                        St.MRP = BrironexConvert.ToDecimal(dr["MRP"].ToString());
                        St.CreatedBy = General.objSystemDef.UserID;
                        // Both the created and modified stamps come from the product's
                        // DATE_MODIFIED.
                        St.Createdon = BrironexConvert.ToDateTime(dr["DATE_MODIFIED"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss");
                        St.ModifiedBy = General.objSystemDef.UserID;
                        St.Modifiedon = BrironexConvert.ToDateTime(dr["DATE_MODIFIED"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss");
                        St.Packsize = dr["Strength"].ToString();
                        St.Vendor_Batch_No = "";
                        St.Batch_ID = "";
                        St.Active = 1;
                        // The counter counts every product row, not just the ones added. A batch
                        // is posted after DefaultRowCount minus one rows have been read, and can
                        // hold fewer records than that.
                        if (St.Batch_No.Length > 0)
                        {
                            li.Stockist_Stock_Temp.Add(St);
                        }
                        Count++;
                        if (Count == DefaultRowCount) {
                            ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                            JsonWrite(StockFileName, ATempString);
                            ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/UpdateOGStock", AuthToken, ATempString, UploadFileName);
                            if (ShowAlert && Response != "")
                            {
                               Message = Response;
                            }
                            Count = 1;
                            li = new StockList();
                            li.Stockist_Stock_Temp = new List<StockOG>();
                        }                        
                    }
                    // to send last balance Transactions
                    if (Count > 1)
                    {
                        ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                        JsonWrite(StockFileName, ATempString);
                        ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/UpdateOGStock", AuthToken, ATempString, UploadFileName);                        
                        if (ShowAlert && Response != "")
                        {
                            Message = Response;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorMessage = DateTime.Now.ToString() + " : UploadStock-API: " + exp.ToString();
            }
            return Message;
        }

        /// <summary>
        /// Exports the sales invoices in the date range in a single request with no batching. Each
        /// row of the query is one item line; invoice headers are built from the changes in
        /// EntryNo.
        /// </summary>
        public string blPushInvoice(DateTime FromDate, DateTime ToDate, bool ShowAlert, ref string ErrorMessage)
        {
            string Message = "";
            try
            {
                BL.Sale.blSales objblSales = new Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);
                // The "OG" argument selects which invoices the sales query returns.
                // blUploadOrderStatus makes the same call.
                DataSet dsInvoice = objblSales.blSalesInvDtlGetAll(FromDate, ToDate, "OG");
                InvoiceDetailsList li = new InvoiceDetailsList();
                string ATempString = "", Response = "";
                string InvoiceFileName = ExportPath + @"\Swil_OrderGenie_Invoice.json";
                string UploadFileName = "OrderGenie_UploadInvoice";
                System.IO.File.WriteAllText(InvoiceFileName, "");
                System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
                if (dsInvoice != null && dsInvoice.Tables.Count > 0)
                {
                    string SaleNo = "";
                    InvoiceDetailsOG InvOG;
                    InvoiceItemDetailsOG InvItem;
                    InvoiceItemPricingTermsOG InvPrice;
                    li.InvoiceDetails = new List<InvoiceDetailsOG>();
                    foreach (DataRow dr in dsInvoice.Tables[0].Rows)
                    {
                        // A new header starts whenever EntryNo differs from the previous row, so
                        // lines of one invoice must arrive together. Rows 101, 101, 102 give two
                        // headers; 101, 102, 101 would give three.
                        if (SaleNo != dr["EntryNo"].ToString())
                        {
                            InvOG = new InvoiceDetailsOG();
                            InvOG.InvoiceNo = dr["EntryNo"].ToString();
                            InvOG.StockistID = BrironexConvert.ToInt64(ClientId);
                            InvOG.ERPChemistID = dr["FKCustomerID"].ToString();
                            InvOG.isOgInvoice = 1;
                            InvOG.InvoiceDate = BrironexConvert.ToDateTime(dr["EntryDate"].ToString()).ToString("yyyy-MM-dd");
                            InvOG.OrderID = dr["RefNo"].ToString();
                            // Every header goes out with status 3 and a zero discount. The net
                            // amount is taken straight from NetAmt.
                            InvOG.Status = 3;
                            InvOG.CreatedOn = BrironexConvert.ToDateTime(dr["EntryDate"].ToString()).ToString("yyyy-MM-dd");
                            InvOG.CreatedBy = General.objSystemDef.UserID;
                            InvOG.Remark = "";
                            InvOG.TotalAmount = BrironexConvert.ToDecimal(dr["GrossAmt"].ToString());
                            InvOG.TotalDiscount = 0.00m;
                            InvOG.NetAmount = BrironexConvert.ToDecimal(dr["NetAmt"].ToString());
                            li.InvoiceDetails.Add(InvOG);
                            SaleNo = dr["EntryNo"].ToString();
                        }
                    }

                    li.InvoiceItemDetails = new List<InvoiceItemDetailsOG>();
                    // Second pass over the same rows: every row becomes one item line tied to its
                    // invoice by InvoiceNo.
                    foreach (DataRow dr in dsInvoice.Tables[0].Rows)
                    {
                        InvItem = new InvoiceItemDetailsOG();
                        InvItem.InvoiceNo = dr["EntryNo"].ToString();
                        InvItem.Invoice_ItemNo = dr["SrNo"].ToString();
                        InvItem.Doc_item_No = dr["SrNo"].ToString();
                        InvItem.Stk_Prod_code = dr["FKProdID"].ToString();
                        InvItem.Price = BrironexConvert.ToDecimal(dr["Rate"].ToString());
                        InvItem.MRP = BrironexConvert.ToDecimal(dr["MRP"].ToString());
                        InvItem.PTR = BrironexConvert.ToDecimal(dr["TradeRate"].ToString());
                        InvItem.Packsize = dr["Strength"].ToString();
                        // Tax is the sum of the two GST parts, so 6 and 6 give 12.
                        InvItem.Tax = BrironexConvert.ToDecimal(dr["CGST"].ToString()) + BrironexConvert.ToDecimal(dr["SGST"].ToString());
                        // Quantity includes free goods, so 10 sold plus 2 free is sent as 12.
                        InvItem.Qty = BrironexConvert.ToDecimal(dr["Qty"]) + BrironexConvert.ToDecimal(dr["FreeQty"]);
                        InvItem.Remark = "";
                        InvItem.BatchNo = dr["Batch"].ToString();
                        if (dr["ExpiryDate"].ToString().Length > 0)
                            InvItem.ExpiryDate = BrironexConvert.ToDateTime(dr["ExpiryDate"].ToString()).ToString("yyyy-MM-dd");
                        else
                            InvItem.ExpiryDate = "";
                        InvItem.Vendor_Batch_no = "";
                        InvItem.CreatedOn = BrironexConvert.ToDateTime(dr["EntryDate"].ToString()).ToString("yyyy-MM-dd");
                        InvItem.CreatedBy = General.objSystemDef.UserID;
                        li.InvoiceItemDetails.Add(InvItem);
                    }

                    // An empty list is serialized as [] rather than null.
                    li.InvoiceItemPricingTerms = new List<InvoiceItemPricingTermsOG>();

                    ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                    JsonWrite(InvoiceFileName, ATempString);
                    ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/UpdateOGInvoiceNo", AuthToken, ATempString, UploadFileName);
                    if (ShowAlert && Response != "")
                    {
                        Message = Response;
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorMessage = DateTime.Now.ToString() + " : UploadInvoice-API: " + exp.ToString();
            }
            return Message;
        }

        /// <summary>
        /// Exports receivable documents as of today to the invoice-outstanding endpoint. Each batch
        /// object repeats the ERP name, client id and user name around its list of documents.
        /// </summary>
        public string blPushInvoiceOutstanding(bool ShowAlert, ref string ErrorMessage)
        {
            string Message = "";
            try
            {
                DataTable dtParties = new DataTable();
                dtParties.Columns.Add("PKID", typeof(Int64));
                BL.Reports.blReceivable objblReceivable = new Reports.blReceivable(ConnectionString, objSystemDef, objReturnTypes);
                // Reads receivables as of today through the report layer. dtParties is an empty
                // PKID table passed in several positions, and the column list names the fields
                // read below.
                DataSet dsOutstanding = objblReceivable.blViewData(DateTime.Now.Date, dtParties, "L", ",FKPartyID,EntryNo,EntryDate,NetAmt,DueAmt,ReferBy,RefNo,", "EntryNo", true, true, 0, false, 'S', 0, dtParties, true, dtParties, dtParties, 0, 0, 0, 1, false, false, false, false, false, false, 0);
                string ATempString = "", Response = "";
                string InvOutFileName = ExportPath + @"\Swil_OrderGenie_InvoiceOutstanding.json";
                string UploadFileName = "OrderGenie_UploadInvoiceOutstanding";
                System.IO.File.WriteAllText(InvOutFileName, "");
                System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
                if (dsOutstanding != null && dsOutstanding.Tables.Count > 0)
                {
                    // The wrapper object carries the header fields, and each batch gets a fresh
                    // one with the same values further down.
                    InvoiceOutstanding li = new InvoiceOutstanding();
                    li.ERPName = "Swill";
                    li.StockistID = BrironexConvert.ToInt64(ClientId);
                    li.Username = Username;
                    li.InvoiceDetails = new List<InvoiceDetailsIO>();
                    InvoiceDetailsIO IOD;
                    int j = 1;
                    foreach (System.Data.DataRow dr in dsOutstanding.Tables[0].Rows)
                    {
                        IOD = new InvoiceDetailsIO();
                        IOD.Id = 0;
                        IOD.UserId = Username;
                        IOD.CustomerCode = BrironexConvert.ToString(dr["FKPartyID"]);
                        IOD.DocumentNumber = BrironexConvert.ToString(dr["EntryNo"]);
                        // Document date and last-updated both come from EntryDate and are
                        // formatted as "yyyy-MM-ddTHH:mm:ss".
                        IOD.DocumentDate = BrironexConvert.ToDateTime(dr["EntryDate"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss");
                        IOD.Amount = BrironexConvert.ToDecimal(dr["NetAmt"]);
                        // These nulls are written as JSON null by Newtonsoft's default settings,
                        // not left out of the payload.
                        IOD.AdjustedAmount = null;
                        IOD.PendingAmount = BrironexConvert.ToDecimal(dr["DueAmt"]);
                        IOD.DueDate = null;
                        IOD.Remarks = null;
                        IOD.LastUpdated = BrironexConvert.ToDateTime(dr["EntryDate"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss");
                        IOD.Hash = "0";
                        IOD.WorkspaceId = null;
                        li.InvoiceDetails.Add(IOD);
                        j++;
                        if (j == DefaultRowCount)
                        {
                            ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                            JsonWrite(InvOutFileName, ATempString);
                            ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/OG_ERP_CMN_UpdateInvoiceOutstanding", AuthToken, ATempString, UploadFileName);
                            if (ShowAlert && Response != "")
                            {
                                Message = Response;
                            }
                            j = 1;
                            // The wrapper is rebuilt with the same header values so the next batch
                            // is a complete object.
                            li = new InvoiceOutstanding();
                            li.ERPName = "Swill";
                            li.StockistID = BrironexConvert.ToInt64(ClientId);
                            li.Username = Username;
                            li.InvoiceDetails = new List<InvoiceDetailsIO>();
                        }                        
                    }
                    if (j > 1)
                    {
                        ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                        JsonWrite(InvOutFileName, ATempString);
                        ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/OG_ERP_CMN_UpdateInvoiceOutstanding", AuthToken, ATempString, UploadFileName);
                        if (ShowAlert && Response != "")
                        {
                            Message = Response;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorMessage = DateTime.Now.ToString() + " : UploadInvoiceOutstanding-API: " + exp.ToString();
            }
            return Message;
        }

        /// <summary>
        /// Posts delivery records in batches to the delivery schedule endpoint, using the same
        /// counter scheme as the other exports. The payload is a bare JSON array rather than a
        /// wrapper object.
        /// </summary>
        public string blPushDelivery(bool ShowAlert, ref string ErrorMessage)
        {
            string Message = "";
            try
            {
                DataSet dsDelivery = new DataSet();
                List<DeliveryOG> li = new List<DeliveryOG>();
                DeliveryOG Del;
                string ATempString = "", Response = "";
                string DeliveryFileName = ExportPath + @"\Swil_OrderGenie_Delivery.json";
                string UploadFileName = "OrderGenie_UploadDelivery";
                System.IO.File.WriteAllText(DeliveryFileName, "");
                System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
                // The loop runs only when dsDelivery has at least one table.
                if (dsDelivery != null && dsDelivery.Tables.Count > 0)
                {
                    int i = 1;
                    foreach (DataRow dr in dsDelivery.Tables[0].Rows)
                    {
                        Del = new DeliveryOG();

                        Del.StockistID = BrironexConvert.ToInt64(ClientId);
                        Del.Delivery_doc_no = "";
                        Del.ErpchemistID = 0;
                        Del.Package_count = 1;
                        Del.DeliveryStatus = "";
                        Del.ErpsalesmanID = 0;
                        Del.Delivery_date = "";
                        Del.Invoice_no = "";                        
                        li.Add(Del);
                        i++;
                        if (i == DefaultRowCount) {
                            ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                            JsonWrite(DeliveryFileName, ATempString);
                            ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/PushDeliverySchedule", AuthToken, ATempString, UploadFileName);
                            if (ShowAlert && Response != "")
                            {
                                Message = Response;
                            }
                            i = 1;
                            li = new List<DeliveryOG>();
                        }                        
                    }
                    // to send last Transactions
                    if (i > 1)
                    {
                        ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                        JsonWrite(DeliveryFileName, ATempString);
                        ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/PushDeliverySchedule", AuthToken, ATempString, UploadFileName);
                        if (ShowAlert && Response != "")
                        {
                            Message = Response;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorMessage = DateTime.Now.ToString() + " : UploadDelivery-API: " + exp.ToString();
            }
            return Message;
        }

        /// <summary>
        /// Posts payment headers in batches to the payment endpoint as a bare JSON array, using the
        /// same counter scheme as the other exports.
        /// </summary>
        public string blPushPayment(bool ShowAlert, ref string ErrorMessage)
        {
            string Message = "";
            try
            {
                DataSet dsPayment = new DataSet();
                List<PaymentHeader> li = new List<PaymentHeader>();
                PaymentHeader PH;
                string ATempString = "", Response = "";
                string PaymentFileName = ExportPath + @"\Swil_OrderGenie_Payment.json";
                string UploadFileName = "OrderGenie_Upload";
                System.IO.File.WriteAllText(PaymentFileName, "");
                System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
                // The loop runs only when dsPayment has at least one table.
                if (dsPayment != null && dsPayment.Tables.Count > 0)
                {
                    int i = 1;
                    foreach (DataRow dr in dsPayment.Tables[0].Rows)
                    {
                        PH = new PaymentHeader();
                        PH.Stockist_Client_ID = BrironexConvert.ToInt64(ClientId);
                        PH.ERP_Chemist_ID = 0;
                        PH.EPR_PaymentID = 0;
                        PH.Narration = "";
                        PH.PaymodeId = 0;
                        PH.PaymodeDesc = "";
                        PH.Chq_No = "";
                        PH.Chq_Date = "";
                        PH.Amount = 0.00m;
                        PH.BankName = "";
                        PH.BankAddress = "";
                        PaymentByInvoice PBI = new PaymentByInvoice();
                        PH.PaymentByInvoie = new List<PaymentByInvoice>();
                        List<PaymentByInvoice> li2 = new List<PaymentByInvoice>();
                        PBI.Stockist_Client_ID = BrironexConvert.ToInt64(ClientId); ;
                        PBI.EPR_PaymentID = 0;
                        PBI.Invoice_No = "";
                        PBI.Doc_No = "";
                        PBI.Doc_Date = "";
                        li2.Add(PBI);

                        li.Add(PH);
                        i++;
                        if (i == DefaultRowCount) {
                            ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                            JsonWrite(PaymentFileName, ATempString);
                            ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/PaymentDetails", AuthToken, ATempString, UploadFileName);
                            if (ShowAlert && Response != "")
                            {
                                Message = Response;
                            }
                            i = 1;
                            li = new List<PaymentHeader>();
                        }                        
                    }
                    // to send last Transaction
                    if (i > 1)
                    {
                        ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                        JsonWrite(PaymentFileName, ATempString);
                        ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/PaymentDetails", AuthToken, ATempString, UploadFileName);
                        if (ShowAlert && Response != "")
                        {
                            Message = Response;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ErrorMessage = DateTime.Now.ToString() + " : UploadPayment-API: " + exp.ToString();
            }
            return Message;
        }

        /// <summary>
        /// Exports salesmen (the refer-by list) in batches to the salesman sync endpoint, as a bare
        /// JSON array.
        /// </summary>
        public string blSalesmanSync(DateTime FromDate, DateTime ToDate, bool ShowAlert, ref string ErrorMessage)
        {
            string Message = "";
            try
            {
                BL.CommonUI.blReferBy objblRB = new CommonUI.blReferBy(ConnectionString, objSystemDef, objReturnTypes);
                // This call fills the helper's dsRefferByList, which is read on the next line, so
                // the order of the two statements matters.
                objblRB.blGetAllReferBy(true, "C", "%%", 0, null);
                DataSet dsRB = objblRB.dsRefferByList;
                List<SalesmanList> li = new List<SalesmanList>();
                string ATempString = "", Response = "";
                string SalesmanFileName = ExportPath + @"\Swil_OrderGenie_Salesman.json";
                string UploadFileName = "OrderGenie_UploadSalesman";
                System.IO.File.WriteAllText(SalesmanFileName, "");
                System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
                if (dsRB != null && dsRB.Tables.Count > 0)
                {
                    int i = 1;
                    foreach (DataRow dr in dsRB.Tables[0].Rows)
                    {
                        SalesmanList SL = new SalesmanList();
                        // Login name, user name and password are all the salesman's name, a space,
                        // and the PKID. A salesman "Field" with PKID 12 gets "Field 12" for all
                        // three.
                        SL.Login_Name = dr["ReferBy"].ToString() + " " + dr["PKID"].ToString();
                        SL.UserName = dr["ReferBy"].ToString() + " " + dr["PKID"].ToString();
                        SL.password = dr["ReferBy"].ToString() + " " + dr["PKID"].ToString();
                        SL.Full_Name = dr["ReferBy"].ToString();
                        SL.Mobile_No = "";
                        SL.email = "";
                        SL.ERPSalesmanID = dr["PKID"].ToString();
                        SL.Latitude = 0.00m;
                        SL.Longitude = 0.00m;
                        SL.Active = 1;
                        SL.ProfileImage = "";
                        SL.role = "user"; 
                        SL.Role_ID = "3";//Per doc only 3 should send for export
                        SL.UserTasks = "";
                        SL.UserID = "";
                        SL.ClientName = null;
                        SL.ClientID = BrironexConvert.ToInt64(ClientId);
                        li.Add(SL);
                        i++;
                        if (i == DefaultRowCount) {
                            ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                            JsonWrite(SalesmanFileName, ATempString);
                            ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/SalesmanSync", AuthToken, ATempString, UploadFileName);
                            if (ShowAlert && Response != "")
                            {
                                Message = Response;
                            }
                            i = 1;
                            li = new List<SalesmanList>();
                        }                        
                    }
                    // to send last Transactions
                    if (i > 1)
                    {
                        ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                        JsonWrite(SalesmanFileName, ATempString);
                        ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/SalesmanSync", AuthToken, ATempString, UploadFileName);
                        if (ShowAlert && Response != "")
                        {
                            Message = Response;
                        }
                    }
                }
            }
            catch(Exception exp)
            {
                ErrorMessage = DateTime.Now.ToString() + " : UploadSalesman-API: " + exp.ToString();
            }
            return Message;
        }

        /// <summary>
        /// Downloads pending orders and saves each one as a local sales order, then confirms the
        /// saved ones to the service with status 1. Orders that fail validation or saving are left
        /// unconfirmed. Count is increased once per downloaded order, and ErrorMessage collects
        /// save errors and upload errors.
        /// </summary>
        public string blImportSalesOrder(bool ShowAlert, ref string ErrorMessage, ref Int64 Count)
        {
            string Message = "";
            try
            {
                Int64 SeriesID = 0;
                string TrNo = "";
                string ErrorLog = "";
                BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                BL.Sale.blSalesOrder objblSalesOrder = new Sale.blSalesOrder(ConnectionString, objSystemDef, objReturnTypes);
                BL.CommonUI.blCustomer objblCustomer = new CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);
                drDetail drD;
                string UploadFileName = "OrderGenie_GetOrders_Data";

                #region  Download Sales Order from Genie
                DataSet dsSales = new DataSet();

                // DownloadDataString writes the body to a file in ImportPath and returns only
                // exception text, so an empty Response means the download worked.
                string Response = DownloadDataString(OrderGeniDomain + "/api/ERP_Services/GetOrders/" + BrironexConvert.ToInt64(ClientId).ToString(), AuthToken, UploadFileName);

                if (Response == "")
                {
                    // Reads back the file that the download just wrote.
                    string Path = ImportPath + @"\" + UploadFileName + ".txt"; //"IMPORT FILE PATH
                    System.IO.StreamReader sw = new System.IO.StreamReader(Path);
                    string s2 = sw.ReadToEnd();
                    sw.Close();
                    if (s2.Length > 0)
                    {
                        // The service returns a top-level JSON array. Wrapping it as {"SaleO":
                        // [...]} lets it deserialize into the SaleO list of OrderOGList.
                        s2 = "{\"SaleO\":" + s2 + "}";
                        OrderOGList serial = Newtonsoft.Json.JsonConvert.DeserializeObject<OrderOGList>(s2);
                        // A flat table with one row per order line, repeating the order's header
                        // fields on every row. This lets the save loop below find order boundaries
                        // by changes in Transaction_No.
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("Transaction_No", typeof(Int64));
                        dt.Columns.Add("Doc_Date", typeof(string));
                        dt.Columns.Add("DOC_NO", typeof(string));
                        dt.Columns.Add("Client_ID", typeof(Int64));
                        dt.Columns.Add("Stockist_Client_id", typeof(Int64));
                        dt.Columns.Add("Remarks", typeof(string));
                        dt.Columns.Add("CreatedBy", typeof(string));
                        dt.Columns.Add("Createdon", typeof(string));
                        dt.Columns.Add("ModifiedBy", typeof(string));
                        dt.Columns.Add("Modifiedon", typeof(string));
                        dt.Columns.Add("Invoice_no", typeof(string));
                        dt.Columns.Add("Invoice_Date", typeof(string));
                        dt.Columns.Add("Items", typeof(string));
                        dt.Columns.Add("Amount", typeof(string));
                        dt.Columns.Add("Status", typeof(int));
                        dt.Columns.Add("IsDownloaded", typeof(int));
                        dt.Columns.Add("Description", typeof(string));
                        dt.Columns.Add("Comments", typeof(string));
                        dt.Columns.Add("Deliveryoption", typeof(string));
                        dt.Columns.Add("notification_flag", typeof(int));
                        dt.Columns.Add("subStkID", typeof(string));
                        dt.Columns.Add("warehouseID", typeof(string));
                        dt.Columns.Add("supStkID", typeof(string));
                        dt.Columns.Add("OGOrderDate", typeof(string));
                        dt.Columns.Add("RefOrderID", typeof(string));
                        dt.Columns.Add("ERPChemistID", typeof(string));
                        dt.Columns.Add("Doc_item_No", typeof(string));
                        dt.Columns.Add("Product_ID", typeof(Int64));
                        dt.Columns.Add("Qty", typeof(string));
                        dt.Columns.Add("UOM", typeof(string));
                        dt.Columns.Add("Rate", typeof(string));
                        dt.Columns.Add("Price", typeof(string));
                        dt.Columns.Add("LandedCost", typeof(string));
                        dt.Columns.Add("CP", typeof(string));
                        dt.Columns.Add("MRP", typeof(string));
                        dt.Columns.Add("RCVD_QTY", typeof(string));
                        dt.Columns.Add("Delivery_Ind", typeof(string));
                        dt.Columns.Add("OrderStatus", typeof(string));
                        dt.Columns.Add("Packsize", typeof(string));
                        dt.Columns.Add("Scheme", typeof(string));
                        dt.Columns.Add("NotInvoiceNotify", typeof(string));
                        dt.Columns.Add("salesman", typeof(string));
                        dt.Columns.Add("LoginName", typeof(string));
                        dt.Columns.Add("Stk_Prod_code", typeof(string));
                        dt.Columns.Add("Stk_Prod_desc", typeof(string));
                        dsSales.Tables.Add(dt);
                        foreach (OrderOG dr in serial.SaleO)
                        {
                            // Counted per order, not per line, and added to the value the caller
                            // passed in.
                            Count += 1;
                            foreach(OrderDetails DR in dr.OrderDetails)
                            {
                                DataRow row = dt.NewRow();
                                row["Transaction_No"] = dr.Transaction_No;
                                row["Doc_Date"] = dr.Doc_Date;
                                row["DOC_NO"] = dr.DOC_NO;
                                row["Client_ID"] = dr.Client_ID;
                                row["Stockist_Client_id"] = dr.Stockist_Client_id;
                                row["Remarks"] = dr.Remarks;
                                row["CreatedBy"] = dr.CreatedBy;
                                row["Createdon"] = dr.Createdon;
                                row["ModifiedBy"] = dr.ModifiedBy;
                                row["Modifiedon"] = dr.Modifiedon;
                                row["Invoice_no"] = dr.Invoice_no;
                                row["Invoice_Date"] = dr.Invoice_Date;
                                row["Items"] = dr.Items;
                                row["Amount"] = dr.Amount;
                                row["Status"] = dr.Status;
                                row["IsDownloaded"] = dr.IsDownloaded;
                                row["Description"] = dr.Description;
                                row["Comments"] = dr.Comments;
                                row["Deliveryoption"] = dr.Deliveryoption;
                                row["notification_flag"] = dr.notification_flag;
                                row["subStkID"] = dr.subStkID;
                                row["warehouseID"] = dr.warehouseID;
                                row["supStkID"] = dr.subStkID;
                                row["OGOrderDate"] = dr.OGOrderDate;
                                row["RefOrderID"] = dr.RefOrderID;
                                row["ERPChemistID"] = dr.ERPChemistID;
                                row["Doc_item_No"] = DR.Doc_item_No;
                                row["Product_ID"] = DR.Product_ID;
                                row["Qty"] = DR.Qty;
                                row["UOM"] = DR.UOM;
                                row["Rate"] = DR.Rate;
                                row["Price"] = DR.Price;
                                row["LandedCost"] = DR.LandedCost;
                                row["CP"] = DR.CP;
                                row["MRP"] = DR.MRP;
                                row["RCVD_QTY"] = DR.RCVD_QTY;
                                row["Delivery_Ind"] = DR.Delivery_Ind;
                                row["OrderStatus"] = DR.OrderStatus;
                                row["Packsize"] = DR.Packsize;
                                row["Scheme"] = DR.Scheme;
                                row["NotInvoiceNotify"] = DR.NotInvoiceNotify;
                                row["salesman"] = DR.salesman;
                                row["LoginName"] = DR.LoginName;
                                row["Stk_Prod_code"] = DR.Stk_Prod_code;
                                row["Stk_Prod_desc"] = DR.Stk_Prod_desc;
                                dt.Rows.Add(row);
                            }
                        }
                        #endregion

                        if (dsSales.Tables[0].Rows.Count > 0)
                        {
                            #region Save Sales Order
                            DataTable dtOGTrans = new DataTable();
                            dtOGTrans.Columns.Add(new DataColumn("Transaction_No"));
                            // Series resolution. The saved OrderSeriesID setting is used first,
                            // read from the firm-specific key or the plain key like
                            // blRestoreRegParameters.
                            DataSet dsRestore = objblGeneral.GetRptParameter("OrderGenie" + FirmCode, 0);
                            if (dsRestore.Tables[0].Rows.Count == 0)
                            {
                                dsRestore = objblGeneral.GetRptParameter("OrderGenie", 0);
                            }
                            if (dsRestore.Tables[0].Rows.Count > 0)
                            {
                                DataRow[] dr1 = dsRestore.Tables[0].Select("ParameterName='OrderSeriesID'");
                                if (dr1 != null && dr1.Length > 0)
                                {
                                    SeriesID = BrironexConvert.ToInt64(dr1[0]["ParameterValue"]);
                                }
                            }
                            // If no series is saved, the first "SORD" series for the user's
                            // location is used.
                            if (SeriesID == 0)
                            {
                                DataSet dsSeries = objblGeneral.blGetSeriesList("SORD", objSystemDef.UserLocationID, DBNull.Value, 0, 'O', "");
                                if (dsSeries.Tables.Count > 0 && dsSeries.Tables[0].Rows.Count > 0)
                                {
                                    SeriesID = BrironexConvert.ToInt64(dsSeries.Tables[0].Rows[0]["PKSeriesID"]);
                                }
                            }
                            Int64 FKLocationID = 0;
                            var ds = new BrironexDataControls.DataSets.dsCommon();
                            dsPurchase dsSaleO = objblSalesOrder.dsInvoice;
                            // Adds a Transaction_No column to the header table so the remote order
                            // number travels with the order. It is used to find the order in the
                            // confirmation list when validation fails.
                            if (!dsSaleO.Transaction.Columns.Contains("Transaction_No"))
                            {
                                dsSaleO.Transaction.Columns.Add("Transaction_No", typeof(string));
                            }
                            ds.DataSetName = "NewDataSet";

                            bool blnIns = false;
                            int TempNo = 0;
                            string AFileName = "OrderGenie_dsImport";
                            System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + AFileName + ".txt", "");
                            // Rows are handled in sequence. When Transaction_No changes, the order
                            // built so far is calculated, validated and saved, and then a new
                            // header is started. Lines of one order therefore need to be
                            // consecutive, which the flattening above guarantees.
                            foreach (DataRow row in dsSales.Tables[0].Rows)
                            {
                                if (TrNo != BrironexConvert.ToString(row["Transaction_No"]))
                                {
                                    if (dsSaleO.Detail.Rows.Count > 0)
                                    {
                                        // Totals are calculated before validation, and validation
                                        // before saving; blValidData checks the figures produced
                                        // by the two calls before it.
                                        objblSalesOrder.blCalculateExpression(dsSaleO, 'S');

                                        objblSalesOrder.blSetTotalForGrid();

                                        dsMessage msg = objblSalesOrder.blValidData();

                                        if (msg.Messages.Count == 0)
                                        {
                                            // The extra Transaction_No column is removed while
                                            // blSaveData runs and added back afterwards for the
                                            // next order.
                                            if (dsSaleO.Transaction.Columns.Contains("Transaction_No"))
                                            {
                                                dsSaleO.Transaction.Columns.Remove("Transaction_No");
                                            }

                                            ErrorLog = "";
                                            objblSalesOrder.blSaveData(true, ref ErrorLog);
                                            // A save error is added to ErrorMessage and the order
                                            // is taken off the confirmation list, so the service
                                            // is not told it was imported.
                                            if (!string.IsNullOrEmpty(ErrorLog))
                                            {
                                                ErrorMessage = ErrorMessage + ErrorLog + "\r\n";
                                                foreach (DataRow DTrans in dtOGTrans.Select("Transaction_No='" + TrNo + "'"))
                                                {
                                                    dtOGTrans.Rows.Remove(DTrans);
                                                }
                                            }
                                            if (!dsSaleO.Transaction.Columns.Contains("Transaction_No"))
                                            {
                                                dsSaleO.Transaction.Columns.Add("Transaction_No", typeof(string));
                                            }
                                        }
                                        else
                                        {
                                            // A validation failure writes the order number and the
                                            // messages to a log file. WriteAllText replaces the
                                            // file, so it keeps only the latest failure. The order
                                            // is also taken off the confirmation list.
                                            System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + AFileName + ".txt", dsSaleO.Tables[0].Rows[0]["Transaction_No"]?.ToString() + Environment.NewLine + msg.GetXml() + Environment.NewLine);
                                            DataRow[] drDTrans = dtOGTrans.Select("Transaction_No='" + dsSaleO.Tables[0].Rows[0]["Transaction_No"]?.ToString() + "'");
                                            if (drDTrans.Length > 0)
                                            {
                                                foreach (DataRow DTrans in drDTrans)
                                                {
                                                    dtOGTrans.Rows.Remove(DTrans);
                                                }
                                                dtOGTrans.AcceptChanges();
                                            }
                                        }
                                    }
                                    // Empties the previous order's header and detail rows before
                                    // the next header is added.
                                    dsSaleO.Clear();
                                    TrNo = BrironexConvert.ToString(row["Transaction_No"]);
                                    DataRow dr = dsSaleO.Tables[0].NewRow();
                                    dsSaleO.Tables[0].Rows.Add(dr);
                                    dr["Transaction_No"] = TrNo;
                                    dr["PKInvID"] = 0;
                                    dr["FKSeriesID"] = SeriesID;
                                    // FKLocationID is read from the header after
                                    // blGetSetSeriesInfo has run, and is then copied to every
                                    // detail line of this order.
                                    objblSalesOrder.blGetSetSeriesInfo(SeriesID);

                                    FKLocationID = BrironexConvert.ToInt64(dr["FKLocationID"]);
                                    dr["EntryNo"] = 0;
                                    dr["EntryDate"] = BrironexConvert.ToString(row["OGOrderDate"]);

                                    // ERPChemistID is the customer PKID that blCustomerSync sends
                                    // as ChemistCode. The party details and refer-by are loaded
                                    // from it.
                                    dr["FKPartyID"] = BrironexConvert.ToInt64(row["ERPChemistID"]);
                                    objblSalesOrder.blSetPartyDtl(objblSalesOrder.dsParty, BrironexConvert.ToInt64(dr["FKPartyID"]), FKLocationID);
                                    objblSalesOrder.blSetPartyReferBy();
                                    dr["CustomerType"] = "R";
                                    dr["DraftMode"] = false;
                                    dr["FKUserID"] = General.objSystemDef.UserID;
                                    dr["PRINT_COUNT"] = 0;
                                    dr["DeliveryDate"] = BrironexConvert.ToDateTime(System.DateTime.Now).Date;
                                    // The remote number is kept with an "OG-" prefix: order 1234
                                    // gets "OG-1234". Remarks become "DOC_NO:" plus the document
                                    // number, "#", and the order's remarks.
                                    dr["GRNo"] = "OG-" + TrNo;
                                    dr["GRDate"] = BrironexConvert.ToDateTime(row["Doc_Date"]).Date;
                                    dr["Remarks"] = "DOC_NO:" + BrironexConvert.ToString(row["DOC_NO"]) + "#" +
                                           BrironexConvert.ToString(row["Remarks"]);
                                    // Every order that is started is queued for confirmation, and
                                    // is removed again only if validation or saving fails.
                                    DataRow drDTrans1 = dtOGTrans.NewRow();
                                    drDTrans1["Transaction_No"] = BrironexConvert.ToString(row["Transaction_No"]);
                                    dtOGTrans.Rows.Add(drDTrans1);
                                    TempNo = 0;
                                }

                                // One detail row per downloaded line, numbered from 0 within each
                                // order.
                                drD = dsSaleO.Detail.GetNewRow();
                                drD["ID"] = 0;
                                drD["FKSeriesID"] = SeriesID;
                                drD["SrNo"] = TempNo;
                                drD["ProdAlias"] = "";
                                drD["NameToDisplay"] = BrironexConvert.ToString(row["Stk_Prod_desc"]);
                                // Stk_Prod_code is the product PKID that blProdcutSync sends, so
                                // it is used directly as the local product id.
                                drD["FKProdID"] = BrironexConvert.ToInt64(row["Stk_Prod_code"]);
                                drD["FKLocationID"] = FKLocationID;
                                // Product details are loaded first. Qty, MRP and Rate are set
                                // after this call so that the downloaded order's values replace
                                // whatever the lookup filled in.
                                objblSalesOrder.blGetSetProductDetails(drD, false, false, false, true, true, true);

                                drD["Qty"] = BrironexConvert.ToDecimal(row["Qty"]);
                                drD["QtyUnit"] = '1';
                                drD["FreeQty"] = 0;
                                drD["FreeQtyUnit"] = '1';

                                drD["ModeForm"] = 0;
                                drD["MRPToPrint"] = drD["MRP"] = BrironexConvert.ToDecimal(row["MRP"]);
                                drD["Rate"] = BrironexConvert.ToDecimal(row["Rate"]);
                                drD["RateUnit"] = '1';
                                drD["ExciseType"] = 'N';
                                drD["TradeDisc"] = 0;
                                drD["SchemeDisc"] = 0;
                                drD["SchemeDiscType"] = 'P';
                                drD["LotDisc"] = 0;
                                dsSaleO.Detail.Rows.Add(drD);
                                TempNo += 1;
                            }
                            // Saves the last order. Inside the loop an order is saved only when
                            // the next Transaction_No appears, so the final one needs this
                            // separate step.
                            if (dsSaleO.Detail.Rows.Count > 0)
                            {
                                objblSalesOrder.blCalculateExpression(dsSaleO, 'S');

                                objblSalesOrder.blSetTotalForGrid();
                                dsMessage msg = objblSalesOrder.blValidData();
                                if (msg.Messages.Count == 0)
                                {
                                    if (dsSaleO.Transaction.Columns.Contains("Transaction_No"))
                                    {
                                        dsSaleO.Transaction.Columns.Remove("Transaction_No");
                                    }
                                    ErrorLog = "";
                                    objblSalesOrder.blSaveData(true, ref ErrorLog);
                                    if (!string.IsNullOrEmpty(ErrorLog))
                                    {
                                        ErrorMessage = ErrorMessage + ErrorLog + "\r\n";
                                        foreach (DataRow DTrans in dtOGTrans.Select("Transaction_No='" + TrNo + "'"))
                                        {
                                            dtOGTrans.Rows.Remove(DTrans);
                                        }
                                    }
                                }
                                else
                                {
                                    System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + AFileName + ".txt", dsSaleO.Tables[0].Rows[0]["Transaction_No"]?.ToString() + Environment.NewLine + msg.GetXml() + Environment.NewLine);
                                    DataRow[] drDTrans = dtOGTrans.Select("Transaction_No='" + dsSaleO.Tables[0].Rows[0]["Transaction_No"]?.ToString() + "'");
                                    if (drDTrans.Length > 0)
                                    {
                                        foreach (DataRow DTrans in drDTrans)
                                        {
                                            dtOGTrans.Rows.Remove(DTrans);
                                        }
                                        dtOGTrans.AcceptChanges();
                                    }
                                }
                            }
                            dsSaleO.Clear();
                            #endregion

                            #region Confirm Order to Genie
                            // Confirms every order still in the list with status 1, posting in
                            // batches of the usual size to the status endpoint and keeping a JSON
                            // copy.
                            List<OrderConfirm> SL = new List<OrderConfirm>();
                            string SOFileName = ExportPath + @"\Swil_OrderGenie_OrderStatus.json";
                            string ATempString = "";
                            int i = 1;
                            foreach (DataRow dr in dtOGTrans.Rows)
                            {
                                if (BrironexConvert.ToString(dr["Transaction_No"]) != "")
                                {
                                    OrderConfirm Ord = new OrderConfirm();
                                    Ord.Transaction_No = BrironexConvert.ToInt64(dr["Transaction_No"].ToString());
                                    Ord.Stockist_Client_id = BrironexConvert.ToInt64(ClientId);
                                    Ord.Status = 1;
                                    SL.Add(Ord);
                                    i++;
                                    if (i == DefaultRowCount) {
                                        ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(SL);
                                        JsonWrite(SOFileName, ATempString);
                                        ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/UpdateOGOrderStatusAfterImport", AuthToken, ATempString, "OrderStatus");
                                        if (ShowAlert && Response != "")
                                        {
                                           Message = Response;
                                        }
                                        i = 1;
                                        SL = new List<OrderConfirm>();
                                    }                                    
                                }
                            }

                            if(i>0)
                            {
                                ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(SL);
                                JsonWrite(SOFileName, ATempString);
                                ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/UpdateOGOrderStatusAfterImport", AuthToken, ATempString, "OrderStatus");
                                if (ShowAlert && Response != "")
                                {
                                    Message = Response;
                                }
                            }
                            #endregion
                        }
                    }
                    else
                    {
                        // An empty download file gives "RecExst" when alerts are wanted.
                        if (ShowAlert)
                        {
                            Message = "RecExst";
                        }
                    }
                }
                else
                {
                    // A failed download returns its exception text as the message when alerts are
                    // wanted.
                    if (ShowAlert)
                    {
                        Message = Response;
                    }
                }
            }
            catch(Exception exp)
            {
                // Any exception replaces ErrorMessage with one timestamped entry, and orders not
                // yet saved or confirmed are left as they were.
                ErrorMessage = DateTime.Now.ToString() + " : DownloadedOrders-API: " + exp.ToString();
            }
            return Message;
        }
        /// <summary>
        /// Reports status 2 for every sales row in the date range that has a RefNo, posting in
        /// batches to the status endpoint. This uses the same query blPushInvoice reads one row per
        /// item line, so an invoice with three lines sends three entries with the same number. This
        /// method has no try block, so its exceptions reach the caller.
        /// </summary>
        public string blUploadOrderStatus(DateTime FromDate, DateTime ToDate, bool ShowAlert, ref string ErrorMessage)
        {
            string Message = "", Response = "";
            List<OrderConfirm> li = new List<OrderConfirm>();
            string SOFileName = ExportPath + @"\Swil_OrderGenie_OrderStatus.json";
            string UploadFileName = "OrderGenie_UploadOrderStatus";
            System.IO.File.WriteAllText(SOFileName, "");
            System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            string ATempString = "";
            int i = 1;
            BL.Sale.blSales objblSale = new Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsInvoice = objblSale.blSalesInvDtlGetAll(FromDate, ToDate, "OG");
            if(dsInvoice.Tables[0].Rows.Count>0)
            {
                foreach (DataRow dr in dsInvoice.Tables[0].Rows)
                {
                    if (BrironexConvert.ToString(dr["RefNo"]) != "")
                    {
                        OrderConfirm Ord = new OrderConfirm();
                        // Strips the "OG-" prefix that import adds before the remote number, so
                        // "OG-1234" is sent as 1234.
                        Ord.Transaction_No = BrironexConvert.ToInt64(dr["RefNo"].ToString().Replace("OG-",""));
                        Ord.Stockist_Client_id = BrironexConvert.ToInt64(ClientId);
                        Ord.Status = 2;
                        li.Add(Ord);
                        i++;
                        if (i == DefaultRowCount) {
                            ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                            JsonWrite(SOFileName, ATempString);
                            ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/UpdateOGOrderStatusAfterImport", AuthToken, ATempString, UploadFileName);
                            if (ShowAlert && Response != "")
                            {
                                Message = Response;
                            }
                            i = 1;
                            li = new List<OrderConfirm>();
                        }                        
                    }
                }
                if (i > 1)
                {
                    ATempString = Newtonsoft.Json.JsonConvert.SerializeObject(li);
                    JsonWrite(SOFileName, ATempString);
                    ErrorMessage += Response = UploadData(OrderGeniDomain + "/api/ERP_Services/UpdateOGOrderStatusAfterImport", AuthToken, ATempString, UploadFileName);
                    if (ShowAlert  && Response != "")
                    {
                        Message = Response;
                    }
                }
            }
            return Message;
        }

        /// <summary>
        /// POSTs the JSON text with the bearer token from the AuthToken field and appends the reply
        /// or the exception to a log file named after UploadFileName. It returns only exception
        /// text, so callers treat an empty string as success.
        /// </summary>
        public string UploadData(string OrderGenieURL, string Token, string DataString, string UploadFileName)
        {
            StreamReader dataStreamReader;
            string httpMethod = "POST";
            string strResponse = "";
            string strError = "";
            try
            {
                //Sending json data to API

                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(OrderGenieURL);
                // adding token to header with bearer
                httpRequest.Headers.Add("Authorization", "bearer " + AuthToken);
                httpRequest.ContentType = "application/json";
                httpRequest.Method = httpMethod;
                // ContentLength is the UTF-8 byte count, not the character count; "é" counts as
                // two bytes.
                Byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(DataString);
                httpRequest.ContentLength = byteArray.Length;
                Stream requestStream = httpRequest.GetRequestStream();
                requestStream.Write(byteArray, 0, byteArray.Length);

                // HttpWebRequest throws a WebException for non-success status codes, so HTTP
                // errors end up in the catch block and are returned as error text.
                WebResponse tokenResponse = httpRequest.GetResponse();
                dataStreamReader = new StreamReader(tokenResponse.GetResponseStream());
                String responseFromServer = dataStreamReader.ReadToEnd();
                dataStreamReader.Close();                
                requestStream.Close();

                strResponse += responseFromServer;
            }
            catch (Exception exp)
            {
               strError = exp.ToString();
               strResponse += exp.ToString();
            }

            // Appends to the log. Each export empties this file before its first batch, so the
            // file holds one run.
            TextWriter tsw = new StreamWriter(General.gblstrExecutableDir + "\\" + UploadFileName +".txt", true);
            tsw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + strResponse);
            tsw.Close();
            return strError;
        }

        /// <summary>
        /// GETs the URL with the bearer token from the AuthToken field and saves the body as a text
        /// file in ImportPath, overwriting any earlier download. It returns only exception text, so
        /// an empty string means the file was written.
        /// </summary>
        public string DownloadDataString(string OrderGenieURL, string Token, string DownloadFileName)
        {
            string ResponseString = "";
            DataSet dsForm = new DataSet();
            StreamReader dataStreamReader;
            Response json = new Response();
            string httpMethod = "GET";
            string strResponse = "";
            string strError = "";
            try
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(OrderGenieURL);
                // adding token to header with bearer
                httpRequest.Headers.Add("Authorization", "bearer " + AuthToken);
                httpRequest.ContentType = "application/json";
                httpRequest.Method = httpMethod;
                WebResponse tokenResponse = httpRequest.GetResponse();
                dataStreamReader = new StreamReader(tokenResponse.GetResponseStream());
                ResponseString = dataStreamReader.ReadToEnd();
                dataStreamReader.Close();

                string Path = ImportPath + @"\" + DownloadFileName +".txt"; //"IMPORT FILE PATH
                // Overwrites the file, so blImportSalesOrder always reads the latest download.
                System.IO.File.WriteAllText(Path, ResponseString);

                strResponse = ResponseString;
            }
            catch (Exception exp)
            {
                strError = exp.ToString();
                strResponse += exp.ToString();
            }

            // Also overwrites a download log in the executable folder with either the body or the
            // error.
            System.IO.File.WriteAllText(General.gblstrExecutableDir + "\\OrderGenie_Download.txt", strResponse);
            return strError;
        }

        /// <summary>
        /// Appends the text and a newline. A file that receives several batches holds one JSON
        /// document per line, not a single JSON document.
        /// </summary>
        public void JsonWrite(string FileName, String str)
        {
            TextWriter tsw = new StreamWriter(FileName, true);
            tsw.WriteLine(str);
            tsw.Close();
        }
    }
}
