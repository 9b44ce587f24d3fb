/*
 * Talks to a bank's JSON gateway for registration, account linking, mobile lookup, balance,
 * statements, OTP creation and OTP-confirmed transfers. Each gateway call restores the stored
 * corporate ids into the fields, builds a small request object, encrypts it in GetReqData and
 * posts it through CallApi. A reply is parsed only if it holds the expected field name; it is then
 * unwrapped by URL_Rewrite and deserialized, and otherwise the raw text becomes the message.
 * ValidPWD, set once in SetDefaults, gates requests. blOTP must run before blTransaction, because
 * it assigns the id the transfer sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using SystemClass;
using BrironexDataControls.DataSets;
using GeneralClass;
using BL.Account;
using System.Net;
using System.IO;
using Newtonsoft.Json;

namespace BL.Utilities
{
    class blICICI : blBase
    {
        BL.Main.blGeneral objblGeneral;
        BL.Account.blBankReconciliation objBank;
        /// <summary>
        /// Suffix of the report-parameter key under which the gateway ids are stored, so each
        /// registration and branch keeps its own set.
        /// </summary>
        private String FirmCode;
        /// <summary>
        /// Base address; each operation appends its own path, such as /Registration or
        /// /BalanceInquiry.
        /// </summary>
        private string ICICIDomain = "https://banking-gateway.example/iciciintg/api/CallApi";
        /// <summary>
        /// These six fields are empty until a gateway call fills them from the stored parameters
        /// through blRestoreRegParameters.
        /// </summary>
        private string StockistName = "";
        private string Station = "";
        private string CorpId = "";
        private string UserId = "";
        private string URN = "";
        private string AliasId = "";
        /// <summary>
        /// Stays false when no password is configured or when the check fails, and is not rechecked
        /// later, so a changed password needs a new instance.
        /// </summary>
        private bool ValidPWD = false;

        public blICICI()
        {
            SetDefaults();
        }

        public blICICI(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // The registration number is taken from the global General.objSystemDef, while the
            // branch comes from this instance. For example, number ab12 and branch 3 give AB12/03.
            FirmCode = General.objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            objBank = new Account.blBankReconciliation(ConnectionString, objSystemDef, objReturnTypes);
            // With an empty stored password the check is skipped and ValidPWD stays false, so
            // every request is refused.
            if (objSystemDef.ICICIPWD != "")
            {
                BL.Main.blRegistration objblRegistration = new BL.Main.blRegistration(ConnectionString, objSystemDef, objReturnTypes);
                ValidPWD = objblRegistration.blCheckPassword(objSystemDef.ICICIPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation,
                                                        objSystemDef.RegKey, "1", "ICICI1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand,"","");
            }
        }

        /// <summary>
        /// Writes the six values as named report parameters under the firm key;
        /// blRestoreRegParameters reads the same names back.
        /// </summary>
        public void blSaveRegParameters(string StockistName, string Station, string CorpId, string UserId, string URN, string AliasId)
        {
            string[] strPName = { "StockistName", "Station", "CorpId", "UserId", "URN", "AliasId" };
            object[] objValue = { StockistName, Station, CorpId, UserId, URN, AliasId };
            objblGeneral.blSetRptParameter(strPName, objValue, "ICICIBank" + FirmCode, false);
        }

        /// <summary>
        /// The parameter names shadow the fields, and callers pass the fields themselves by ref, so
        /// those fields are what get updated. A name that was never stored leaves its argument as
        /// it was, and unknown names are skipped.
        /// </summary>
        public void blRestoreRegParameters(ref string StockistName, ref string Station, ref string CorpId, ref string UserId, ref string URN, ref string AliasId)
        {
            BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsGet = new DataSet();
            dsGet = objblGeneral.GetRptParameter("ICICIBank" + FirmCode, 0);
            if (dsGet.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsGet.Tables[0].Rows.Count; i++)
                {
                    string sValue = BrironexConvert.ToString(dsGet.Tables[0].Rows[i]["ParameterValue"]);
                    switch (BrironexConvert.ToString(dsGet.Tables[0].Rows[i]["ParameterName"]))
                    {
                        case "StockistName":
                            StockistName = sValue;
                            break;
                        case "Station":
                            Station = sValue;
                            break;
                        case "CorpId":
                            CorpId = sValue;
                            break;
                        case "UserId":
                            UserId = sValue;
                            break;
                        case "URN":
                            URN = sValue;
                            break;
                        case "AliasId":
                            AliasId = sValue;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The request object is serialized to JSON and encrypted with the registration number,
        /// then wrapped with the encrypted number in an outer JSON body. When ValidPWD is false,
        /// the returned text is the refusal sentence rather than JSON, and the calling method posts
        /// it as is. blCallApi checks ValidPWD before it dispatches.
        /// </summary>
        private string GetReqData(Object objReqData)
        {
            if (ValidPWD)
            {
                ICICI_Req objRequest = new ICICI_Req();
                objRequest.RegNo = AESEncryption.EncryptRegNo(objSystemDef.RegSrNo);
                objRequest.ReqData = AESEncryption.EncryptByRegNo(JsonConvert.SerializeObject(objReqData), objSystemDef.RegSrNo);

                return JsonConvert.SerializeObject(objRequest);
            }
            else
            {
                return "Invalid Password, Please Contact Customer Care";
            }
        }

        public string blRegistration()
        {
            string Message = "";
            // Refreshes the ids from storage on every call, so values saved through
            // blSaveRegParameters take effect without rebuilding the object.
            blRestoreRegParameters(ref StockistName, ref Station, ref CorpId, ref UserId, ref URN, ref AliasId);
            ICICI_Reg Reg = new ICICI_Reg();
            Reg.CORPID = CorpId;
            Reg.USERID = UserId;
            Reg.URN = URN;
            Reg.ALIASID = AliasId;
            string ReqData = GetReqData(Reg);
            // The second argument only names the log file that CallApi writes.
            string ResponseString = CallApi(ICICIDomain + "/Registration", "Registration", ReqData);

            if (ResponseString.Length > 0)
            {
                // The match ignores case, because the reply is lowercased only for this test. Any
                // reply without corp_id, including exception text from CallApi, is returned as the
                // message.
                if (ResponseString.ToLower().Contains("corp_id"))
                {
                    ResponseString = URL_Rewrite(ResponseString);
                    Registration objresponse = JsonConvert.DeserializeObject<Registration>(ResponseString);
                    Message = objresponse.Message;
                }
                else
                {
                    Message = ResponseString;
                }
            }
            else
            {
                Message = "Blank Response";
            }

            return Message;
        }

        /// <summary>
        /// Sends the base request without ALIASID and reports the server's Status field.
        /// </summary>
        public string blRegistrationStatus()
        {
            string Message = "";
            blRestoreRegParameters(ref StockistName, ref Station, ref CorpId, ref UserId, ref URN, ref AliasId);
            ICICI Reg = new ICICI();
            Reg.CORPID = CorpId;
            Reg.USERID = UserId;
            Reg.URN = URN;
            string ReqData = GetReqData(Reg);
            string ResponseString = CallApi(ICICIDomain + "/RegistrationStatus", "RegistrationStatus", ReqData);

            if (ResponseString.Length > 0)
            {
                if (ResponseString.ToLower().Contains("status"))
                {
                    ResponseString = URL_Rewrite(ResponseString);
                    RegisteredStatus objresponse = JsonConvert.DeserializeObject<RegisteredStatus>(ResponseString);
                    Message = objresponse.Status;
                }
                else
                {
                    Message = ResponseString;
                }
            }
            else
            {
                Message = "Blank Response";
            }

            return Message;
        }

        /// <summary>
        /// Parses its reply the same way as blRegistration, through the Registration class and its
        /// Message field.
        /// </summary>
        public string blDeregistration()
        {
            string Message = "";
            blRestoreRegParameters(ref StockistName, ref Station, ref CorpId, ref UserId, ref URN, ref AliasId);
            ICICI Reg = new ICICI();
            Reg.CORPID = CorpId;
            Reg.USERID = UserId;
            Reg.URN = URN;
            string ReqData = GetReqData(Reg);
            string ResponseString = CallApi(ICICIDomain + "/Deregistration", "Deregistration", ReqData);

            if (ResponseString.Length > 0)
            {
                if (ResponseString.ToLower().Contains("corp_id"))
                {
                    ResponseString = URL_Rewrite(ResponseString);
                    Registration objresponse = JsonConvert.DeserializeObject<Registration>(ResponseString);
                    Message = objresponse.Message;
                }
                else
                {
                    Message = ResponseString;
                }
            }
            else
            {
                Message = "Blank Response";
            }
            return Message;
        }

        public string blValidateLinkedAccount()
        {
            string Message = "";
            blRestoreRegParameters(ref StockistName, ref Station, ref CorpId, ref UserId, ref URN, ref AliasId);
            string AccountNo = "";
            // The account number comes from the branch record for objSystemDef.AccBranchNo; when
            // no row is found, an empty number is sent.
            DataSet dsAcc = GlobalConnection.GetDataSet("uspBranchUniqueGet", "MainID", objSystemDef.AccBranchNo, ConnectionString);
            if (dsAcc.Tables.Count > 0 && dsAcc.Tables[0].Rows.Count > 0)
            {
                AccountNo = dsAcc.Tables[0].Rows[0]["AccountNo"].ToString();
            }
            ICICI_Bal Stmt = new ICICI_Bal();
            Stmt.CORPID = CorpId;
            Stmt.USERID = UserId;
            Stmt.URN = URN;
            Stmt.ACCOUNTNO = AccountNo;
            string ReqData = GetReqData(Stmt);
            string ResponseString = CallApi(ICICIDomain + "/ValidateLinkedAccount", "ValidateLinkedAccount", ReqData);

            if (ResponseString.Length > 0)
            {
                if (ResponseString.ToLower().Contains("accountstatus"))
                {
                    ResponseString = URL_Rewrite(ResponseString);
                    ValidateAccount objresponse = JsonConvert.DeserializeObject<ValidateAccount>(ResponseString);
                    // The reply's ACCOUNTLINKED field is not read. Success is judged only by the
                    // presence of accountstatus.
                    Message = "Account Linked successfully" + Environment.NewLine + "Account Status : " + objresponse.ACCOUNTSTATUS + Environment.NewLine + "Account Type: " + objresponse.ACCOUNTTYPE;
                }
                else
                {
                    Message = ResponseString;
                }
            }
            else
            {
                Message = "Blank Response";
            }
            return Message;
        }

        public string blMobileFetch()
        {
            string Message = "";
            blRestoreRegParameters(ref StockistName, ref Station, ref CorpId, ref UserId, ref URN, ref AliasId);
            ICICI Reg = new ICICI();
            Reg.CORPID = CorpId;
            Reg.USERID = UserId;
            Reg.URN = URN;
            string ReqData = GetReqData(Reg);
            string ResponseString = CallApi(ICICIDomain + "/MobileFetch", "MobileFetch", ReqData);

            if (ResponseString.Length > 0)
            {
                if (ResponseString.ToLower().Contains("mobileno"))
                {
                    ResponseString = URL_Rewrite(ResponseString);
                    MobileFetch objresponse = JsonConvert.DeserializeObject<MobileFetch>(ResponseString);
                    Message = "Mobile no is " + objresponse.MOBILENO;
                }
                else
                {
                    Message = ResponseString;
                }
            }
            else
            {
                Message = "Blank Response";
            }
            return Message;
        }

        /// <summary>
        /// Message is written only on the failure paths. After a successful statement it keeps
        /// whatever value the caller passed in.
        /// </summary>
        public DataSet blAccountStatement(string FromDate,string ToDate, ref string Message)
        {
            DataSet ds = new DataSet();
            blRestoreRegParameters(ref StockistName, ref Station, ref CorpId, ref UserId, ref URN, ref AliasId);
            string AccountNo = "";
            DataSet dsAcc = GlobalConnection.GetDataSet("uspBranchUniqueGet", "MainID", objSystemDef.AccBranchNo, ConnectionString);
            if (dsAcc.Tables.Count > 0 && dsAcc.Tables[0].Rows.Count > 0)
            {
                AccountNo = dsAcc.Tables[0].Rows[0]["AccountNo"].ToString();
            }
            ICICI_Stmt Stmt = new ICICI_Stmt();
            Stmt.CORPID = CorpId;
            Stmt.USERID = UserId;
            Stmt.URN = URN;
            Stmt.ACCOUNTNO = AccountNo;
            Stmt.FROMDATE = FromDate;
            Stmt.TODATE = ToDate;
            string ReqData = GetReqData(Stmt);
            string ResponseString = CallApi(ICICIDomain + "/AccountStatement", "AccountStatement", ReqData);

            if (ResponseString.Length > 0)
            {
                if (ResponseString.ToLower().Contains("txndate"))
                {
                    ResponseString = URL_Rewrite(ResponseString);
                    AccountStatementList objresponse = JsonConvert.DeserializeObject<AccountStatementList>(ResponseString);
                    // The returned table keeps every field as the string the gateway sent.
                    DataTable dtStmt = new DataTable();
                    dtStmt.Columns.Add("TRANSACTIONID", typeof(string));
                    dtStmt.Columns.Add("TXNDATE", typeof(string));
                    dtStmt.Columns.Add("CHEQUENO", typeof(string));
                    dtStmt.Columns.Add("TYPE", typeof(string));
                    dtStmt.Columns.Add("AMOUNT", typeof(string));
                    dtStmt.Columns.Add("BALANCE", typeof(string));
                    dtStmt.Columns.Add("REMARKS", typeof(string));
                    dtStmt.Columns.Add("VALUEDATE", typeof(string));

                    DataSet dsBankStmt = new DataSet();
                    // Second table in the shape the bank reconciliation code takes, named Table
                    // and filled row by row in step with the returned table.
                    DataTable dtBankRecon = new DataTable();
                    dtBankRecon.Columns.Add("BankDate", typeof(string));
                    dtBankRecon.Columns.Add("BankNarration", typeof(string));
                    dtBankRecon.Columns.Add("BankAmt", typeof(decimal));
                    dtBankRecon.Columns.Add("InstrumentNo", typeof(string));
                    dtBankRecon.Columns.Add("InstrumentDate", typeof(string));
                    dtBankRecon.Columns.Add("InstrumentAmount", typeof(decimal));
                    dtBankRecon.Columns.Add("FKSeriesID", typeof(long));
                    dtBankRecon.Columns.Add("FKVoucherID", typeof(long));
                    dtBankRecon.Columns.Add("FKAccountID", typeof(long));
                    dtBankRecon.Columns.Add("ModeForm", typeof(long));
                    dtBankRecon.Columns.Add("TrnType", typeof(string));
                    dsBankStmt.Tables.Add(dtBankRecon);
                    dsBankStmt.Tables[0].TableName = "Table";

                    ds.Tables.Add(dtStmt);
                    foreach (Record rcd in objresponse.Record)
                    {
                        DataRow dr = dtStmt.NewRow();
                        dr["TRANSACTIONID"] = rcd.TRANSACTIONID;
                        dr["TXNDATE"] = rcd.TXNDATE;
                        dr["CHEQUENO"] = rcd.CHEQUENO;
                        dr["TYPE"] = rcd.TYPE;
                        dr["AMOUNT"] = rcd.AMOUNT;
                        dr["BALANCE"] = rcd.BALANCE;
                        dr["REMARKS"] = rcd.REMARKS;
                        dr["VALUEDATE"] = rcd.VALUEDATE;
                        dtStmt.Rows.Add(dr);

                        DataRow drBankRecon = dtBankRecon.NewRow();
                        drBankRecon["BankDate"] = rcd.TXNDATE;
                        // Remarks, cheque number and type are joined by ##, so remarks Rent,
                        // cheque 12 and type DR give Rent##12##DR.
                        drBankRecon["BankNarration"] = rcd.REMARKS + "##" + rcd.CHEQUENO + "##" + rcd.TYPE;
                        drBankRecon["BankAmt"] = rcd.AMOUNT;
                        drBankRecon["InstrumentNo"] = rcd.TRANSACTIONID;
                        drBankRecon["InstrumentDate"] = rcd.VALUEDATE;
                        // The instrument amount is set to the running balance from the statement,
                        // not the transaction amount.
                        drBankRecon["InstrumentAmount"] = rcd.BALANCE;
                        // Voucher, account, series and transaction type start empty and ModeForm
                        // starts at 0, leaving the lines unmatched.
                        drBankRecon["FKSeriesID"] = DBNull.Value;
                        drBankRecon["FKVoucherID"] = DBNull.Value;
                        drBankRecon["FKAccountID"] = DBNull.Value;
                        drBankRecon["ModeForm"] = 0;
                        drBankRecon["TrnType"] = DBNull.Value;
                        dtBankRecon.Rows.Add(drBankRecon);
                    }
                    // Reconciliation rows are handed on only when at least one record came back,
                    // with today's date as both period bounds. An empty record list instead puts
                    // the raw reply in Message and returns an empty table.
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        objBank.blSetBankStmt(dsBankStmt, DateTime.Now.Date, DateTime.Now.Date, 0);
                    }
                    else
                    {
                        Message = ResponseString;
                    }
                }
                else
                {
                    Message = ResponseString;
                }
            }
            else
            {
                Message = "Blank Response";
            }
            return ds;
        }

        public string blBalanceInquiry()
        {
            string Message = "";
            blRestoreRegParameters(ref StockistName, ref Station, ref CorpId, ref UserId, ref URN, ref AliasId);
            string AccountNo = "";
            DataSet dsAcc = GlobalConnection.GetDataSet("uspBranchUniqueGet", "MainID", objSystemDef.AccBranchNo, ConnectionString);
            if (dsAcc.Tables.Count > 0 && dsAcc.Tables[0].Rows.Count > 0)
            {
                AccountNo = dsAcc.Tables[0].Rows[0]["AccountNo"].ToString();
            }
            ICICI_Bal Stmt = new ICICI_Bal();
            Stmt.CORPID = CorpId;
            Stmt.USERID = UserId;
            Stmt.URN = URN;
            Stmt.ACCOUNTNO = AccountNo;
            string ReqData = GetReqData(Stmt);
            string ResponseString = CallApi(ICICIDomain + "/BalanceInquiry", "BalanceInquiry", ReqData);

            if (ResponseString.Length > 0)
            {
                if (ResponseString.ToLower().Contains("effectivebal"))
                {
                    ResponseString = URL_Rewrite(ResponseString);
                    BalanceInquiry objresponse = JsonConvert.DeserializeObject<BalanceInquiry>(ResponseString);
                    Message = "Balance as on " + objresponse.EFFECTIVEBAL + " " + objresponse.CURRENCY + " dated " + objresponse.DATE;
                }
                else
                {
                    Message = ResponseString;
                }
            }
            else
            {
                Message = "Blank Response";
            }
            return Message;
        }

        /// <summary>
        /// FormType picks one operation: R, VA, MF, RS, DR, AS or BI. Only AS fills the returned
        /// DataSet. An unknown code leaves Message as it was and returns an empty DataSet.
        /// </summary>
        public DataSet blCallApi(string FormType, string FromDate, string ToDate, ref string Message)
        {
            DataSet ds = new DataSet();
            if (ValidPWD)
            {
                if (FormType == "R")
                {
                    Message = blRegistration();
                }
                else if (FormType == "VA")
                {
                    Message = blValidateLinkedAccount();
                }
                else if (FormType == "MF")
                {
                    Message = blMobileFetch();
                }
                else if (FormType == "RS")
                {
                    Message = blRegistrationStatus();
                }
                else if (FormType == "DR")
                {
                    Message = blDeregistration();
                }
                else if (FormType == "AS")
                {
                    ds = blAccountStatement(FromDate, ToDate, ref Message);
                }
                else if (FormType == "BI")
                {
                    Message = blBalanceInquiry();
                }
            }
            else
            {
                Message = "Invalid Password, Please Contact Customer Care";
            }
            return ds;
        }

        private string URL_Rewrite(string Url)
        {
            Url = Url.Remove(0, 1);
            Url = Url.Remove(Url.Length - 1, 1);
            Url = Url.Replace("\\r\\n", "");
            Url = Url.Replace("\r\n", "");
            Url = Url.Replace("\\", "");
            Url = Url.Replace("u0005", "");
            return Url;
        }

        /// <summary>
        /// Posts the body as ASCII-encoded JSON and reads the whole reply as text; HTTP errors and
        /// network failures land in the catch.
        /// </summary>
        private string CallApi(string URL, string FileName, string ReqData)
        {
            string ResponseString = "";
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                httpWebRequest.Method = "POST";
                httpWebRequest.Accept = "application/json";
                httpWebRequest.ContentType = "application/json";
                var data = Encoding.ASCII.GetBytes(ReqData);
                httpWebRequest.ContentLength = data.Length;
                httpWebRequest.GetRequestStream().Write(data, 0, data.Length);

                var response = httpWebRequest.GetResponse();
                var streamReader_PushToClient = new StreamReader(response.GetResponseStream());
                ResponseString = streamReader_PushToClient.ReadToEnd();
                streamReader_PushToClient.Close();
                // One file per operation, overwritten on each call, holding the reply followed
                // directly by the URL with no separator.
                FileName = General.gblstrExecutableDir + "\\ICICI" + FileName + ".txt";
                File.WriteAllText(FileName, BrironexConvert.ToString(ResponseString) + URL);
            }
            catch (Exception ex)
            {
                // On failure the exception text becomes the response. Callers parse only a reply
                // that carries their field, so they show this text as if the server had sent it.
                ResponseString = ex.ToString();
                FileName = General.gblstrExecutableDir + "\\ICICI" + FileName + ".txt";
                File.WriteAllText(FileName, "Exception:" + ex.ToString() + "ResponseString:" + BrironexConvert.ToString(ResponseString) + "URL:" + URL);
            }
            return ResponseString;
        }

        /// <summary>
        /// Saves the invoice XML through a procedure that returns a new transaction id, stores that
        /// id on the invoice's first Transaction row and sends it as UNIQUEID. A blank reply sets
        /// ErrorMessage and returns an empty string. Any other unparsed reply comes back as the
        /// return value.
        /// </summary>
        public string blOTP(dsPurchase dsInvoice, ref string ErrorMessage)
        {
            object TranID = 0;
            string Message = "";
            blRestoreRegParameters(ref StockistName, ref Station, ref CorpId, ref UserId, ref URN, ref AliasId);
            string[] strPName = { "Adddata" };
            object[] objValue = { dsInvoice.GetXml() };
            // TranID starts at 0 and is passed in as the default, which the procedure's result
            // replaces.
            TranID = GlobalConnection.ExecuteSPReturnId("uspGetNetBankingTranID", strPName, objValue, TranID, ConnectionString);
            dsInvoice.Transaction[0].TranID = BrironexConvert.ToInt64(TranID);

            ICICI_OTP Req = new ICICI_OTP();
            Req.CORPID = CorpId;
            Req.USERID = UserId;
            Req.URN = URN;
            Req.UNIQUEID = TranID.ToString();
            string ReqData = GetReqData(Req);
            string ResponseString = CallApi(ICICIDomain + "/CreateOTP", "CreateOTP", ReqData);

            if (ResponseString.Length > 0)
            {
                if (ResponseString.ToLower().Contains("responsecode"))
                {
                    ResponseString = URL_Rewrite(ResponseString);
                    CreateOTP objresponse = JsonConvert.DeserializeObject<CreateOTP>(ResponseString);
                    Message = objresponse.MESSAGE;
                }
                else
                {
                    Message = ResponseString;
                }
            }
            else
            {
                ErrorMessage = "Blank Response";
            }

            return Message;
        }

        /// <summary>
        /// Reads every value from the first Transaction row, so the TranID set by blOTP and the OTP
        /// the user received must already be on that row.
        /// </summary>
        public string blTransaction(dsPurchase dsInvoice, ref string ErrorMessage)
        {
            string ReturnStatus = "";
            blRestoreRegParameters(ref StockistName, ref Station, ref CorpId, ref UserId, ref URN, ref AliasId);
            ICICI_Tran Req = new ICICI_Tran();
            Req.CORPID = CorpId;
            Req.USERID = UserId;
            Req.URN = URN;
            Req.UNIQUEID = dsInvoice.Transaction[0].TranID.ToString();
            Req.DEBITACC = dsInvoice.Transaction[0].DrAccNo.ToString();
            Req.CREDITACC = dsInvoice.Transaction[0].CrAccNo.ToString();
            Req.IFSC = dsInvoice.Transaction[0].IFSCCode.ToString();
            Req.AMOUNT = dsInvoice.Transaction[0].NetBankingAmt.ToString();
            Req.CURRENCY = "INR";
            Req.TXNTYPE = dsInvoice.Transaction[0].NetBankingType.ToString();
            Req.PAYEENAME = dsInvoice.Transaction[0].Party.ToString();
            Req.REMARKS = dsInvoice.Transaction[0].NetBankingRemarks.ToString();
            Req.OTP = dsInvoice.Transaction[0].OTP.ToString();
            string ReqData = GetReqData(Req);

            // The raw reply, including any exception text, is kept on the invoice row before it is
            // parsed.
            string ResponseString = dsInvoice.Transaction[0].Response = CallApi(ICICIDomain + "/TransactionOTP", "TransactionOTP", ReqData);

            if (ResponseString.Length > 0)
            {
                // As in the other calls, only a reply that carries the request id is parsed. An
                // error reply or exception text is returned as it is, and stays on the row.
                if (ResponseString.ToLower().Contains("reqid"))
                {
                    ResponseString = URL_Rewrite(ResponseString);
                    TransactionOTP objresponse = JsonConvert.DeserializeObject<TransactionOTP>(ResponseString);
                    // The gateway's request id is converted to a long and kept on the row
                    // alongside the raw response.
                    dsInvoice.Transaction[0].ReqID = BrironexConvert.ToInt64(objresponse.REQID);
                    // Only an exact, case-sensitive SUCCESS returns that word; any other RESPONSE
                    // returns the server's MESSAGE text instead.
                    if (objresponse.RESPONSE == "SUCCESS")
                    {
                        ReturnStatus = objresponse.RESPONSE;
                    }
                    else
                    {
                        ReturnStatus = objresponse.MESSAGE;
                    }
                }
                else
                {
                    ReturnStatus = ResponseString;
                }
            }
            else
            {
                // A blank reply sets ErrorMessage only and returns an empty status.
                ErrorMessage = "Blank Response";
            }

            return ReturnStatus;
        }
    }

    /// <summary>
    /// Statement reply; blAccountStatement reads only Record, and each entry becomes one row in
    /// both the returned table and the reconciliation table.
    /// </summary>
    public class AccountStatementList
    {
        public string URN { get; set; }
        public string AGGR_ID { get; set; }
        public string USER_ID { get; set; }
        public string CORP_ID { get; set; }
        public List<Record> Record { get; set; }
        public string RESPONSE { get; set; }
        public string ACCOUNTNO { get; set; }
    }

    /// <summary>
    /// All values, amounts included, are strings as sent; the decimal reconciliation columns
    /// convert them when they are assigned.
    /// </summary>
    public class Record
    {
        public string TRANSACTIONID { get; set; }
        public string TXNDATE { get; set; }
        public string CHEQUENO { get; set; }
        public string TYPE { get; set; }
        public string AMOUNT { get; set; }
        public string BALANCE { get; set; }
        public string REMARKS { get; set; }
        public string VALUEDATE { get; set; }
    }

    public class BalanceInquiry
    {
        public string DATE { get; set; }
        public string EFFECTIVEBAL { get; set; }
        public string CURRENCY { get; set; }
    }

    public class RegisteredStatus
    {
        public string Status { get; set; }
    }

    public class MobileFetch
    {
        public string MOBILENO { get; set; }
    }

    public class ValidateAccount
    {
        public string ACCOUNTLINKED { get; set; }
        public string ACCOUNTSTATUS { get; set; }
        public string ACCOUNTTYPE { get; set; }
    }

    public class Registration
    {
        public string Message { get; set; }
    }

    public class Transaction
    {
        public string REQID { get; set; }
    }

    public class TransactionInquiry
    {
        public string UTRNUMBER { get; set; }
    }

    public class CreateOTP
    {
        public string MESSAGE { get; set; }
    }

    /// <summary>
    /// REQID is converted to a long on the invoice row, and RESPONSE is compared with SUCCESS to
    /// choose the returned text.
    /// </summary>
    public class TransactionOTP
    {
        public string MESSAGE { get; set; }
        public string REQID { get; set; }
        public string RESPONSE { get; set; }
    }

    /// <summary>
    /// Shared request body with corporate id, user id and URN; the status, deregistration and
    /// mobile lookups send it directly, and ICICI_Reg extends it.
    /// </summary>
    public class ICICI
    {
        public string CORPID { get; set; }
        public string USERID { get; set; }
        public string URN { get; set; }
    }

    /// <summary>
    /// Registration is the only request that also sends the alias id.
    /// </summary>
    public class ICICI_Reg : ICICI
    {
        public string ALIASID { get; set; }
    }
}
