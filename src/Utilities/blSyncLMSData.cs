/*
 * Moves master data between the local database and a remote HTTP service, and reports
 * registration, version, device and IP details to that service. An upload starts from one
 * stored-procedure call whose result tables become model lists, which are posted as JSON batches;
 * a batch's local last-upload date is stamped through uspUpdateLastUploadDate only when every
 * reply reports success. A download logs in for a bearer token, confirms permission, pulls
 * branches, locations, roles and users, hands each list to a business-layer class and posts the
 * returned ID updates back. Several public entry points are gated on objSystemDef.MultiCompany and
 * RegSrNo. The permission checks share the static server and database name fields in
 * SystemClass.General, filling them from ConnectionString when they are empty.
 */
using GeneralClass;
using LMSViewModel.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Text;
using System.Threading;
using static LMSViewModel.Models.BaseModel;

namespace BL.Utilities
{
    /// <summary>
    /// Keeps no state beyond the system definition, the connection string and the service settings
    /// below, and every network call builds a fresh request. Several helpers read and write static
    /// fields on SystemClass.General, so separate instances share server names, database names and
    /// credentials through those fields.
    /// </summary>
    public class blSyncLMSData
    {
        /// <summary>
        /// Supplies MultiCompany, RegSrNo, UserID, RestrictedSeries, DefaultSeries and
        /// LicAgrFirstTime. The gates in the public methods and every registration number sent to
        /// the service are read from here.
        /// </summary>
        public SystemClass.SystemDef objSystemDef;
        /// <summary>
        /// Passed to every stored-procedure call and parsed by SetDbInfo. The parameterless
        /// constructor leaves it as the empty string.
        /// </summary>
        internal string ConnectionString = "";
        /// <summary>
        /// Root of every service URL; each call appends an /api/Controller/Action path, and
        /// PostData adds the RegNo query parameter itself.
        /// </summary>
        private string BaseURL = "https://api.lms.example/LMSAPI";
        /// <summary>
        /// Sent together with ClientSecret as request headers on the calls that do not carry a
        /// bearer token: the version calls, the device update, the upload permission check, the
        /// connection upload and UploadPiracyDtl.
        /// </summary>
        private string ClientID = "<CLIENT_ID>";
        private string ClientSecret = "<CLIENT_SECRET>";

        /// <summary>
        /// Takes the shared system definition from SystemClass.General and leaves ConnectionString
        /// empty. With an empty string SetDbInfo finds a single empty token that matches no key, so
        /// the global names stay as they were.
        /// </summary>
        public blSyncLMSData()
        {
            objSystemDef = SystemClass.General.objSystemDef;
        }

        /// <summary>
        /// Keeps both values as given. They are then used for every stored procedure, by SetDbInfo
        /// and by the business-layer classes created during downloads.
        /// </summary>
        public blSyncLMSData(string ConnectionString, SystemClass.SystemDef objSystemDef)
        {
            this.ConnectionString = ConnectionString;
            this.objSystemDef = objSystemDef;
        }

        #region Upload Methods

        /// <summary>
        /// Uploads pending masters in a fixed order: forms, branches, locations, roles with their
        /// rights, users with their locations, grid layouts, then system defaults. Each batch
        /// stands on its own: a failure logs the reply messages and moves on, and only a fully
        /// successful batch advances its last-upload date. Result starts true and is never changed,
        /// so every normal return yields true. The initial dataset call sits outside the try, so
        /// its exceptions reach the caller.
        /// </summary>
        public bool blUploadData(bool UploadAll)
        {
            bool Result = true;

            // Runs only when MultiCompany is 1 and RegSrNo is none of the three listed values.
            // blUpdateRegDtl requires one of those same values, so the two methods never both run
            // for the same settings.
            if (objSystemDef.MultiCompany == 1 && objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999" && objSystemDef.RegSrNo != "E99999")
            {
                string[] parameters = { "FKUserID", "UploadAll" };
                object[] values = { objSystemDef.UserID, UploadAll };
                // The result tables are read by position below: 0 branches, 1 users, 2 user
                // locations, 3 roles, 4 role rights, 5 locations, 6 forms, 7 grid layouts, 8 the
                // upload-date row and 9 system defaults. Any change to the procedure's result
                // order shifts every one of these indexes.
                DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetMasterDataToUpload", parameters, values, ConnectionString);
                // Everything after the dataset load sits inside this try. A bad cast or a missing
                // column in any batch therefore stops all later batches; the catch only logs, and
                // uspUpdateUploading below still runs.
                try
                {
                    // A null dataset, or one with no tables, skips the permission call and every
                    // batch, and also skips uspUpdateUploading further down.
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        // Asks the service whether this registration may upload, and checks that
                        // the server and database names it holds match the local ones. On false
                        // nothing is posted, but uspUpdateUploading still runs.
                        if (CheckUploadPermission())
                        {
                            // Table 8 must have at least one row. Its UploadDate is the value
                            // stamped by every uspUpdateLastUploadDate call made in this run.
                            var dtUploadDate = BrironexConvert.ToDateTime(ds.Tables[8].Rows[0]["UploadDate"]);
                            // values1 is shared by all batches. Slot 1 carries the master name for
                            // uspUpdateLastUploadDate: it starts as Branch for the branch batch
                            // and is rewritten to Location, Role, User, GridLayout or
                            // SystemDefault before each later stamp.
                            string[] parameters1 = { "UploadDate", "MasterName", "FKUSerID" };
                            object[] values1 = { dtUploadDate, "Branch", objSystemDef.UserID };

                            #region In Updation
                            // Forms go first and are the only batch with no last-upload stamp. A
                            // fully successful reply changes nothing locally, and a failure is
                            // only reported.
                            if (ds.Tables[6].Rows.Count > 0)
                            {
                                // Each row becomes one FormModel. The model is added to the list
                                // before its fields are set; the list holds the same reference, so
                                // the values still travel with it.
                                var data = new List<FormModel>();
                                foreach (DataRow row in ds.Tables[6].Rows)
                                {
                                    var model = new FormModel();
                                    data.Add(model);
                                    model.FormID = BrironexConvert.ToInt64(row["PKFormID"]);
                                    model.FormDesc = BrironexConvert.ToString(row["FormDesc"]);
                                    model.FKMasterFormID = BrironexConvert.ToInt64(row["FKMasterFormID"]);
                                    model.SeqNo = BrironexConvert.ToInt32(row["SeqNo"]);
                                    model.FormName = BrironexConvert.ToString(row["FormName"]);
                                    model.Parameters = BrironexConvert.ToString(row["Parameters"]);
                                    model.Connection = BrironexConvert.ToString(row["Connection"]);
                                    model.SPName = BrironexConvert.ToString(row["SPName"]);
                                    model.PostSPName = BrironexConvert.ToString(row["PostSPName"]);
                                    model.ValidateSPName = BrironexConvert.ToString(row["ValidateSPName"]);
                                    model.PreValidateSPName = BrironexConvert.ToString(row["PreValidateSPName"]);
                                    model.ShortName = BrironexConvert.ToString(row["ShortName"]);
                                    model.ShortCut = BrironexConvert.ToString(row["ShortCut"]);
                                    model.ToolTip = BrironexConvert.ToString(row["ToolTip"]);
                                    model.Image = BrironexConvert.ToString(row["Image"]);
                                    model.RptParam = BrironexConvert.ToString(row["RptParam"]);
                                    model.MenuKey = BrironexConvert.ToString(row["MenuKey"]);
                                    model.FormType = BrironexConvert.ToString(row["FormType"]);
                                    model.AssemblyName = BrironexConvert.ToString(row["AssemblyName"]);
                                    model.WebURL = BrironexConvert.ToString(row["WebURL"]);
                                    model.FormatName = BrironexConvert.ToString(row["FormatName"]);
                                    model.IsActive = BrironexConvert.ToBoolean(row["IsActive"]);
                                    model.ActualFormID = BrironexConvert.ToInt64(row["ActualFormID"]);
                                    model.FormPWD = BrironexConvert.ToString(row["FormPWD"]);
                                    model.RunNewThread = BrironexConvert.ToBoolean(row["RunNewThread"]);
                                    model.HelpURL = BrironexConvert.ToString(row["HelpURL"]);
                                    model.YouTubeURL = BrironexConvert.ToString(row["YouTubeURL"]);
                                    model.HelpURLERP = BrironexConvert.ToString(row["HelpURLERP"]);
                                    model.YouTubeURLERP = BrironexConvert.ToString(row["YouTubeURLERP"]);
                                }
                                // PostData returns an empty list for blank input or after any
                                // exception. The Count check below therefore treats a failed call
                                // as having nothing to process.
                                var responses = PostData(BaseURL + "/api/FormMas/BulkUpload", Newtonsoft.Json.JsonConvert.SerializeObject(data));
                                if (responses != null && responses.Count > 0)
                                {
                                    // A batch counts as failed when any reply has a Status other
                                    // than the Success enum name. In that case the message of
                                    // every reply, successful ones included, is joined with CRLF
                                    // and logged once under a batch-specific tag.
                                    var fail = responses.Find(r => r.Status != en_status.Success.ToString());
                                    if (fail != null)
                                    {
                                        string ErrMsg = "";
                                        foreach (var response in responses)
                                        {
                                            ErrMsg += response.Message + "\r\n";
                                        }
                                        SystemClass.GlobalError.ErrorHandling(100, null, false, ErrMsg, "blSyncLMSData_UploadForms");
                                    }
                                }
                            }

                            // Branch batch: one BranchModel per row of table 0, carrying address,
                            // contact, bank, database, mail and messaging settings plus a nested
                            // licence record.
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                var data = new List<BranchModel>();
                                foreach (DataRow row in ds.Tables[0].Rows)
                                {
                                    var model = new BranchModel();
                                    data.Add(model);
                                    model.BranchID = BrironexConvert.ToInt64(row["PKBranchID"]);
                                    model.BranchType = BrironexConvert.ToString(row["BranchType"]);
                                    model.Branch = BrironexConvert.ToString(row["Branch"]);
                                    model.Alias = BrironexConvert.ToString(row["Alias"]);
                                    model.No = BrironexConvert.ToInt32(row["No"]);
                                    model.Pwd = BrironexConvert.ToString(row["Pwd"]);
                                    // An empty branch password is replaced by a fixed default
                                    // before upload, so the service never receives an empty branch
                                    // Pwd.
                                    if (string.IsNullOrEmpty(model.Pwd))
                                    {
                                        model.Pwd = "99999999";
                                    }
                                    model.Address = BrironexConvert.ToString(row["Address"]);
                                    model.Station = BrironexConvert.ToString(row["Station"]);
                                    model.Locality = BrironexConvert.ToString(row["Locality"]);
                                    model.Pincode = BrironexConvert.ToString(row["Pincode"]);
                                    model.Phone = BrironexConvert.ToString(row["Phone"]);
                                    model.Mobile = BrironexConvert.ToString(row["Mobile"]);
                                    model.Fax = BrironexConvert.ToString(row["Fax"]);
                                    model.FKNonSaleableID = BrironexConvert.ToInt64(row["FKNonSaleableID"]);
                                    model.FKHoldLocationID = BrironexConvert.ToInt64(row["FKHoldLocationID"]);
                                    model.Vendor = BrironexConvert.ToString(row["Vendor"]);
                                    model.Customer = BrironexConvert.ToString(row["Customer"]);
                                    model.Email = BrironexConvert.ToString(row["Email"]);
                                    model.Website = BrironexConvert.ToString(row["Website"]);
                                    model.Contact = BrironexConvert.ToString(row["Contact"]);
                                    model.AccountNo = BrironexConvert.ToString(row["AccountNo"]);
                                    model.Bank = BrironexConvert.ToString(row["Bank"]);
                                    model.IFSC = BrironexConvert.ToString(row["IFSC"]);
                                    model.ServerName = BrironexConvert.ToString(row["ServerName"]);
                                    model.DataBaseName = BrironexConvert.ToString(row["DataBaseName"]);
                                    model.DBUserName = BrironexConvert.ToString(row["DBUserName"]);
                                    model.DBPassword = BrironexConvert.ToString(row["DBPassword"]);
                                    model.EnableParty = BrironexConvert.ToBoolean(row["EnableParty"]);
                                    model.WebSocketPort = BrironexConvert.ToInt32(row["WebSocketPort"]);
                                    model.GSTNo = BrironexConvert.ToString(row["GSTNo"]);
                                    // Each optional date is cast only when its converted text is
                                    // non-empty; otherwise the model property keeps its initial
                                    // value. A non-empty value that is not a DateTime throws
                                    // InvalidCastException, which ends the whole run through the
                                    // outer catch.
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["GSTDate"]))) model.GSTDate = (DateTime)row["GSTDate"];
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["GSTVDate"]))) model.GSTVDate = (DateTime)row["GSTVDate"];
                                    model.Composition = BrironexConvert.ToBoolean(row["Composition"]);
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["CompIDate"]))) model.CompIDate = (DateTime)row["CompIDate"];
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["CompVDate"]))) model.CompVDate = (DateTime)row["CompVDate"];
                                    model.MailID = BrironexConvert.ToString(row["MailID"]);
                                    model.MailPWD = BrironexConvert.ToString(row["MailPWD"]);
                                    model.MailServer = BrironexConvert.ToString(row["MailServer"]);
                                    model.EnableSSL = BrironexConvert.ToBoolean(row["EnableSSL"]);
                                    model.UPI = BrironexConvert.ToString(row["UPI"]);
                                    // The stored MsgAPI and WhatsAppAPI texts are turned into
                                    // their model types by GetMsgAPI and GetWhatsAppAPI, which are
                                    // brought in through the static import of BaseModel.
                                    model.MsgAPI = GetMsgAPI(BrironexConvert.ToString(row["MsgAPI"]));
                                    model.WhatsAppAPI = GetWhatsAppAPI(BrironexConvert.ToString(row["WhatsAppAPI"]));
                                    model.MailSign = BrironexConvert.ToString(row["MailSign"]);
                                    model.NoOfUser = BrironexConvert.ToInt32(row["NoOfUser"]);
                                    model.MastersFromHO = BrironexConvert.ToBoolean(row["MastersFromHO"]);
                                    // The licence object is attached to the branch before its
                                    // fields are set. Each branch therefore carries one licence
                                    // record with TIN, CST and three further licence numbers, each
                                    // with optional issue and valid dates.
                                    var licence = new LicDtlModel();
                                    model.licence = licence;
                                    licence.TINno = BrironexConvert.ToString(row["TINno"]);
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["TINIssueDate"]))) licence.TINIssueDate = (DateTime)row["TINIssueDate"];
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["TINValidDate"]))) licence.TINValidDate = (DateTime)row["TINValidDate"];
                                    licence.CSTno = BrironexConvert.ToString(row["CSTno"]);
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["CSTIssueDate"]))) licence.CSTIssueDate = (DateTime)row["CSTIssueDate"];
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["CSTValidDate"]))) licence.CSTValidDate = (DateTime)row["CSTValidDate"];
                                    licence.License3 = BrironexConvert.ToString(row["License3"]);
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["License3IssueDate"]))) licence.License3IssueDate = (DateTime)row["License3IssueDate"];
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["License3ValidDate"]))) licence.License3ValidDate = (DateTime)row["License3ValidDate"];
                                    licence.License4 = BrironexConvert.ToString(row["License4"]);
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["License4IssueDate"]))) licence.License4IssueDate = (DateTime)row["License4IssueDate"];
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["License4ValidDate"]))) licence.License4ValidDate = (DateTime)row["License4ValidDate"];
                                    licence.License5 = BrironexConvert.ToString(row["License5"]);
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["License5IssueDate"]))) licence.License5IssueDate = (DateTime)row["License5IssueDate"];
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["License5ValidDate"]))) licence.License5ValidDate = (DateTime)row["License5ValidDate"];
                                }
                                var responses = PostData(BaseURL + "/api/Branch/BulkUpload", Newtonsoft.Json.JsonConvert.SerializeObject(data));
                                if (responses != null && responses.Count > 0)
                                {
                                    var fail = responses.Find(r => r.Status != en_status.Success.ToString());
                                    // Only a batch with no failed reply stamps the Branch date. A
                                    // call that returned no replies at all neither stamps nor logs
                                    // here.
                                    if (fail == null)
                                    {
                                        SystemClass.GlobalConnection.ExecuteSP("uspUpdateLastUploadDate", parameters1, values1, ConnectionString);
                                    }
                                    else
                                    {
                                        string ErrMsg = "";
                                        foreach (var response in responses)
                                        {
                                            ErrMsg += response.Message + "\r\n";
                                        }
                                        SystemClass.GlobalError.ErrorHandling(100, null, false, ErrMsg, "blSyncLMSData_UploadBranch");
                                    }
                                }
                                responses = null;
                            }

                            // Location batch: one LocModel per row of table 5. Each carries its
                            // FKBranchID together with the billing flag and the all-product,
                            // all-customer, all-vendor, all-account and all-cost-center flags.
                            if (ds.Tables[5].Rows.Count > 0)
                            {
                                var data = new List<LocModel>();
                                foreach (DataRow row in ds.Tables[5].Rows)
                                {
                                    data.Add(new LocModel()
                                    {
                                        LocationID = BrironexConvert.ToInt64(row["PKLocationID"]),
                                        StockLocation = BrironexConvert.ToString(row["StockLocation"]),
                                        Alias = BrironexConvert.ToString(row["Alias"]),
                                        IsBillingLocation = BrironexConvert.ToBoolean(row["IsBillingLocation"]),
                                        IsAllProduct = BrironexConvert.ToBoolean(row["IsAllProduct"]),
                                        IsAllCustomer = BrironexConvert.ToBoolean(row["IsAllCustomer"]),
                                        IsAllVendor = BrironexConvert.ToBoolean(row["IsAllVendor"]),
                                        IsAllAccount = BrironexConvert.ToBoolean(row["IsAllAccount"]),
                                        IsAllCostCenter = BrironexConvert.ToBoolean(row["IsAllCostCenter"]),
                                        IsDifferentTax = BrironexConvert.ToBoolean(row["IsDifferentTax"]),
                                        Address = BrironexConvert.ToString(row["Address"]),
                                        Station = BrironexConvert.ToString(row["Station"]),
                                        Locality = BrironexConvert.ToString(row["Locality"]),
                                        Pincode = BrironexConvert.ToString(row["Pincode"]),
                                        Phone = BrironexConvert.ToString(row["Phone"]),
                                        Mobile = BrironexConvert.ToString(row["Mobile"]),
                                        Fax = BrironexConvert.ToString(row["Fax"]),
                                        Email = BrironexConvert.ToString(row["Email"]),
                                        Website = BrironexConvert.ToString(row["Website"]),
                                        PostingAc = BrironexConvert.ToString(row["PostingAc"]),
                                        FKBranchID = BrironexConvert.ToInt64(row["FKBranchID"])
                                    });
                                }
                                var responses = PostData(BaseURL + "/api/Loc/BulkUpload", Newtonsoft.Json.JsonConvert.SerializeObject(data));
                                if (responses != null && responses.Count > 0)
                                {
                                    // The master name switches to Location only when replies came
                                    // back, so the stamp just below uses the right name.
                                    values1[1] = "Location";
                                    var fail = responses.Find(r => r.Status != en_status.Success.ToString());
                                    if (fail == null)
                                    {
                                        SystemClass.GlobalConnection.ExecuteSP("uspUpdateLastUploadDate", parameters1, values1, ConnectionString);
                                    }
                                    else
                                    {
                                        string ErrMsg = "";
                                        foreach (var response in responses)
                                        {
                                            ErrMsg += response.Message + "\r\n";
                                        }
                                        SystemClass.GlobalError.ErrorHandling(100, null, false, ErrMsg, "blSyncLMSData_UploadLocation");
                                    }
                                }
                                responses = null;
                            }

                            // Roles are posted one at a time rather than as one batch. Each loop
                            // pass builds a single RoleModel with its rights, posts it and clears
                            // the list. Flag records whether any role failed, and the Role date is
                            // stamped once after the loop only when none did.
                            if (ds.Tables[3].Rows.Count > 0)
                            {
                                var Flag = true;
                                var data = new List<RoleModel>();
                                List<ResponseModel> responses = null;
                                foreach (DataRow row in ds.Tables[3].Rows)
                                {
                                    var lstRight = new List<RoleRightModel>();
                                    // Rights come from table 4 through a DataTable filter built
                                    // from the role key; for example PKRoleID 5 gives the filter
                                    // FKRoleID=5. A role with no matching rights is still sent,
                                    // with an empty RoleRightDtl list.
                                    DataRow[] roleRightrows = ds.Tables[4].Select("FKRoleID=" + row["PKRoleID"]);
                                    if (roleRightrows.Length > 0)
                                    {
                                        foreach (DataRow roleRightRow in roleRightrows)
                                        {
                                            lstRight.Add(new RoleRightModel()
                                            {
                                                FKRoleID = BrironexConvert.ToInt64(roleRightRow["FKRoleID"]),
                                                FKFormID = BrironexConvert.ToInt64(roleRightRow["FKFormID"]),
                                                RightNoAccess = BrironexConvert.ToBoolean(roleRightRow["RightNoAccess"]),
                                                RightAdd = BrironexConvert.ToBoolean(roleRightRow["RightAdd"]),
                                                RightEdit = BrironexConvert.ToBoolean(roleRightRow["RightEdit"]),
                                                RightDelete = BrironexConvert.ToBoolean(roleRightRow["RightDelete"]),
                                                RightPrint = BrironexConvert.ToBoolean(roleRightRow["RightPrint"]),
                                                RightView = BrironexConvert.ToBoolean(roleRightRow["RightView"]),
                                                RightLockEdit = BrironexConvert.ToBoolean(roleRightRow["RightLockEdit"]),
                                                RightLockDelete = BrironexConvert.ToBoolean(roleRightRow["RightLockDelete"]),
                                                RightLockPrint = BrironexConvert.ToBoolean(roleRightRow["RightLockPrint"]),
                                                RightBrowse = BrironexConvert.ToBoolean(roleRightRow["RightBrowse"]),
                                                RightCancel = BrironexConvert.ToBoolean(roleRightRow["RightCancel"]),
                                                RightDraft = BrironexConvert.ToBoolean(roleRightRow["RightDraft"])
                                            });
                                        }
                                    }
                                    data.Add(new RoleModel()
                                    {
                                        RoleID = BrironexConvert.ToInt64(row["PKRoleID"]),
                                        RoleName = BrironexConvert.ToString(row["RoleName"]),
                                        RoleRightDtl = lstRight
                                    });

                                    // A post that returns no replies leaves Flag untouched. The
                                    // stamp after the loop can therefore run even when PostData
                                    // caught an exception for some role.
                                    responses = PostData(BaseURL + "/api/Role/BulkUpload", Newtonsoft.Json.JsonConvert.SerializeObject(data));
                                    if (responses != null && responses.Count > 0)
                                    {
                                        var fail = responses.Find(r => r.Status != en_status.Success.ToString());
                                        if (fail != null)
                                        {
                                            Flag = false;
                                            string ErrMsg = "";
                                            foreach (var response in responses)
                                            {
                                                ErrMsg += response.Message + "\r\n";
                                            }
                                            SystemClass.GlobalError.ErrorHandling(100, null, false, ErrMsg, "blSyncLMSData_UploadRole");
                                        }
                                    }

                                    // Clearing after each post keeps every request to exactly one
                                    // role. Without it, each later post would resend all the
                                    // earlier roles as well.
                                    data.Clear();
                                }

                                // Slot 1 of values1 is set to Role here, outside the loop, because
                                // this stamp happens at most once per run.
                                if (Flag)
                                {
                                    values1[1] = "Role";
                                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateLastUploadDate", parameters1, values1, ConnectionString);
                                }

                                responses = null;
                            }

                            // User batch: table 1 supplies one UserModel per user, and table 2
                            // supplies the locations each user is linked to, matched on FKUserID.
                            if (ds.Tables[1].Rows.Count > 0)
                            {
                                var data = new List<UserModel>();
                                foreach (DataRow row in ds.Tables[1].Rows)
                                {
                                    var lstUserLoc = new List<UserLocModel>();
                                    // Uses the same filter as the role rights: PKUserID 12 gives
                                    // FKUserID=12. A user with no rows in table 2 is sent with an
                                    // empty UserLoc list.
                                    DataRow[] userLocrows = ds.Tables[2].Select("FKUserID=" + row["PKUserID"]);
                                    if (userLocrows.Length > 0)
                                    {
                                        foreach (DataRow userLocRow in userLocrows)
                                        {
                                            lstUserLoc.Add(new UserLocModel()
                                            {
                                                FKLocationID = BrironexConvert.ToInt64(userLocRow["FKLocationID"]),
                                                FKUserID = BrironexConvert.ToInt64(userLocRow["FKUserID"])
                                            });
                                        }
                                    }
                                    var model = new UserModel();
                                    data.Add(model);
                                    model.UserID = BrironexConvert.ToInt64(row["PKUserID"]);
                                    model.UserName = BrironexConvert.ToString(row["UserName"]);
                                    // The stored password is decrypted before upload. A value that
                                    // cannot be decrypted is treated as empty instead of stopping
                                    // the batch.
                                    try
                                    {
                                        model.Pwd = AESEncryption.Decrypt(BrironexConvert.ToString(row["Pwd"]));
                                    }
                                    catch
                                    {
                                        model.Pwd = "";
                                    }
                                    // Empty and undecryptable passwords both arrive here and
                                    // receive a fixed default, so every uploaded user has a
                                    // non-empty Pwd.
                                    if (string.IsNullOrEmpty(model.Pwd))
                                    {
                                        model.Pwd = "ABC99";
                                    }
                                    model.Type = BrironexConvert.ToString(row["Type"]);
                                    model.Employee = BrironexConvert.ToString(row["Employee"]);
                                    model.EmpAlias = BrironexConvert.ToString(row["EmpAlias"]);
                                    model.ERPUserID = BrironexConvert.ToString(row["ERPUserID"]);
                                    model.MobileNo = BrironexConvert.ToString(row["MobileNo"]);
                                    model.Status = BrironexConvert.ToString(row["Status"]);
                                    // ExpiryDate is cast without the empty-text guard used for the
                                    // other dates. The column must hold a DateTime, or the
                                    // InvalidCastException ends the run through the outer catch.
                                    model.ExpiryDate = (DateTime)row["ExpiryDate"];
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["PWDExpDate"]))) model.PwdExpDate = (DateTime)row["PWDExpDate"];
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["LockDate"]))) model.LockDate = (DateTime)row["LockDate"];
                                    model.LockDays = BrironexConvert.ToInt32(row["LockDays"]);
                                    if (!string.IsNullOrEmpty(BrironexConvert.ToString(row["RptLockDate"]))) model.RptLockDate = (DateTime)row["RptLockDate"];
                                    model.RptLockDays = BrironexConvert.ToInt32(row["RptLockDays"]);
                                    model.AllowSalCrLimit = BrironexConvert.ToBoolean(row["AllowSalCrLimit"]);
                                    model.AddCrLimit = BrironexConvert.ToDecimal(row["AddCrLimit"]);
                                    model.AddCrDays = BrironexConvert.ToInt32(row["AddCrDays"]);
                                    model.DefaultSeries = BrironexConvert.ToString(row["DefaultSeries"]);
                                    model.RestrictedSeries = BrironexConvert.ToString(row["RestrictedSeries"]);
                                    model.FKFormID = BrironexConvert.ToInt64(row["FKFormID"]);
                                    model.FKRoleID = BrironexConvert.ToInt64(row["FKRoleID"]);
                                    model.PrintCount = BrironexConvert.ToInt32(row["PrintCount"]);
                                    model.BirthAnniv = BrironexConvert.ToBoolean(row["BirthAnniv"]);
                                    model.Transactions = BrironexConvert.ToBoolean(row["Transactions"]);
                                    model.Reports = BrironexConvert.ToBoolean(row["Reports"]);
                                    model.UserDefineForm = BrironexConvert.ToBoolean(row["UserDefineForm"]);
                                    model.SendMail = BrironexConvert.ToBoolean(row["SendMail"]);
                                    model.Integration = BrironexConvert.ToBoolean(row["Integration"]);
                                    model.FKBranchID = BrironexConvert.ToInt64(row["FKBranchID"]);
                                    model.MailID = BrironexConvert.ToString(row["MailID"]);
                                    model.MailPWD = BrironexConvert.ToString(row["MailPWD"]);
                                    model.MailServer = BrironexConvert.ToString(row["MailServer"]);
                                    model.EnableSSL = BrironexConvert.ToBoolean(row["EnableSSL"]);
                                    model.MsgAPI = GetMsgAPI(BrironexConvert.ToString(row["MsgAPI"]));
                                    model.WhatsAppAPI = GetWhatsAppAPI(BrironexConvert.ToString(row["WhatsAppAPI"]));
                                    model.MailSign = BrironexConvert.ToString(row["MailSign"]);
                                    model.MailVerified = BrironexConvert.ToBoolean(row["MailVerified"]);
                                    model.MobileVerified = BrironexConvert.ToBoolean(row["MobileVerified"]);
                                    model.EditMRP = BrironexConvert.ToBoolean(row["EditMRP"]);
                                    model.EditDate = BrironexConvert.ToBoolean(row["EditDate"]);
                                    model.EditRate = BrironexConvert.ToBoolean(row["EditRate"]);
                                    model.EditDisc = BrironexConvert.ToBoolean(row["EditDisc"]);
                                    model.EditCashDisc = BrironexConvert.ToBoolean(row["EditCashDisc"]);
                                    model.EditBatch = BrironexConvert.ToBoolean(row["EditBatch"]);
                                    model.EditColor = BrironexConvert.ToBoolean(row["EditColor"]);
                                    model.EditAlias = BrironexConvert.ToBoolean(row["EditAlias"]);
                                    model.RecalcSaleRate = BrironexConvert.ToBoolean(row["RecalcSaleRate"]);
                                    model.ReduceDiscFreeQty = BrironexConvert.ToBoolean(row["ReduceDiscFreeQty"]);
                                    model.AllowProdSel = BrironexConvert.ToBoolean(row["AllowProdSel"]);
                                    model.EditRateForPur = BrironexConvert.ToBoolean(row["EditRateForPur"]);
                                    model.EditDateForPur = BrironexConvert.ToBoolean(row["EditDateForPur"]);
                                    model.EditDiscForPur = BrironexConvert.ToBoolean(row["EditDiscForPur"]);
                                    model.EditSalesPayMode = BrironexConvert.ToBoolean(row["EditSalesPayMode"]);
                                    model.EditPurPayMode = BrironexConvert.ToBoolean(row["EditPurPayMode"]);
                                    model.EditPromoProdQty = BrironexConvert.ToBoolean(row["EditPromoProdQty"]);
                                    model.MinOverDueAmt = BrironexConvert.ToDecimal(row["MinOverDueAmt"]);
                                    model.MaxOverDueDays = BrironexConvert.ToInt32(row["MaxOverDueDays"]);
                                    model.OverDueFlag = BrironexConvert.ToString(row["OverDueFlag"]);
                                    model.AllowProdSelInPurRtn = BrironexConvert.ToBoolean(row["AllowProdSelInPurRtn"]);
                                    model.AllowAddLess = BrironexConvert.ToBoolean(row["AllowAddLess"]);
                                    model.SaleBelowCostRate = BrironexConvert.ToBoolean(row["SaleBelowCostRate"]);
                                    model.UserLoc = lstUserLoc;
                                }

                                // All users go in one request, unlike roles. The User date is
                                // stamped only if every reply succeeds.
                                var responses = PostData(BaseURL + "/api/User/BulkUpload", Newtonsoft.Json.JsonConvert.SerializeObject(data));
                                if (responses != null && responses.Count > 0)
                                {
                                    values1[1] = "User";
                                    var fail = responses.Find(r => r.Status != en_status.Success.ToString());
                                    if (fail == null)
                                    {
                                        SystemClass.GlobalConnection.ExecuteSP("uspUpdateLastUploadDate", parameters1, values1, ConnectionString);
                                    }
                                    else
                                    {
                                        string ErrMsg = "";
                                        foreach (var response in responses)
                                        {
                                            ErrMsg += response.Message + "\r\n";
                                        }
                                        SystemClass.GlobalError.ErrorHandling(100, null, false, ErrMsg, "blSyncLMSData_UploadUser");
                                    }
                                }
                            }

                            // Grid layouts from table 7. FormName, GridName and GridXMLFile use
                            // the column value's own ToString, and DBNull.ToString gives an empty
                            // string, so null names upload as empty text.
                            if (ds.Tables[7].Rows.Count > 0)
                            {
                                var data = new List<GridLayoutModel>();
                                foreach (DataRow row in ds.Tables[7].Rows)
                                {
                                    data.Add(new GridLayoutModel
                                    {
                                        FormName = row["FormName"].ToString(),
                                        GridName = row["GridName"].ToString(),
                                        GridXMLFile = row["GridXMLFile"].ToString(),
                                        GridJSON = BrironexConvert.ToString(row["GridJSON"]),
                                        FKRoleID = BrironexConvert.ToInt64(row["FKRoleID"])
                                    });
                                }

                                var responses = PostData(BaseURL + "/api/GridLayout/BulkUpload", Newtonsoft.Json.JsonConvert.SerializeObject(data));
                                if (responses != null && responses.Count > 0)
                                {
                                    values1[1] = "GridLayout";
                                    var fail = responses.Find(r => r.Status != en_status.Success.ToString());
                                    if (fail == null)
                                    {
                                        SystemClass.GlobalConnection.ExecuteSP("uspUpdateLastUploadDate", parameters1, values1, ConnectionString);
                                    }
                                    else
                                    {
                                        string ErrMsg = "";
                                        foreach (var response in responses)
                                        {
                                            ErrMsg += response.Message + "\r\n";
                                        }
                                        SystemClass.GlobalError.ErrorHandling(100, null, false, ErrMsg, "blSyncLMSData_UploadGridLayout");
                                    }
                                }

                                responses = null;
                            }

                            // System defaults from table 9, one SystemDefModel per key and value
                            // pair with its PKSysDefID and owning user. The stamp uses the master
                            // name SystemDefault.
                            if (ds.Tables[9].Rows.Count > 0)
                            {
                                var data = new List<SystemDefModel>();
                                foreach (DataRow row in ds.Tables[9].Rows)
                                {
                                    data.Add(new SystemDefModel
                                    {
                                        PKID = BrironexConvert.ToInt64(row["PKSysDefID"]),
                                        SysDefKey = row["SysDefKey"].ToString(),
                                        SysDefValue = row["SysDefValue"].ToString(),
                                        FKUserID = BrironexConvert.ToInt64(row["FKUserID"])
                                    });
                                }

                                var responses = PostData(BaseURL + "/api/SystemDef/BulkUpload", Newtonsoft.Json.JsonConvert.SerializeObject(data));
                                if (responses != null && responses.Count > 0)
                                {
                                    values1[1] = "SystemDefault";
                                    var fail = responses.Find(r => r.Status != en_status.Success.ToString());
                                    if (fail == null)
                                    {
                                        SystemClass.GlobalConnection.ExecuteSP("uspUpdateLastUploadDate", parameters1, values1, ConnectionString);
                                    }
                                    else
                                    {
                                        string ErrMsg = "";
                                        foreach (var response in responses)
                                        {
                                            ErrMsg += response.Message + "\r\n";
                                        }
                                        SystemClass.GlobalError.ErrorHandling(100, null, false, ErrMsg, "blSyncLMSData_UploadSystemDefault");
                                    }
                                }

                                responses = null;
                            }
                            #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception in any batch is logged under this tag and ends the remaining
                    // batches. Batches that were already stamped keep their new dates.
                    SystemClass.GlobalError.ErrorHandling(100, ex, false, "", "blSyncLMSData_blUploadData");
                }

                // uspUpdateUploading runs whenever the dataset loaded with at least one table.
                // That holds whether the permission check passed or failed, whether the batches
                // succeeded, and whether the try ended in an exception.
                if (ds != null && ds.Tables.Count > 0)
                {
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateUploading", null, null, ConnectionString);
                }
            }

            return Result;
        }

        #endregion

        #region Download Methods

        /// <summary>
        /// Pulls branches, locations, roles and users from the service in that order and applies
        /// each list locally. Branches and roles are handled before locations and users, whose
        /// models carry FKBranchID and FKRoleID. Each business class returns an UpdateModel list
        /// that is posted to the matching UpdateID endpoint; an empty list skips that post. Any
        /// exception, including one from a network call, ends the remaining steps and is logged.
        /// </summary>
        public void blDownloadData(string Email, string Password)
        {
            if (objSystemDef.MultiCompany == 1 && objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999" && objSystemDef.RegSrNo != "E99999")
            {
                try
                {
                    List<UpdateModel> updates = new List<UpdateModel>();
                    // Login returns the empty string when the service rejects the credentials or
                    // no login matches this registration; the Token check then skips the whole
                    // download.
                    string Token = Login(Email, Password);
                    if (Token != "")
                    {
                        // CheckDownloadPermission fills the global server and database names first
                        // and sends them with the registration. The download goes ahead only if
                        // the service answers with Success.
                        if (CheckDownloadPermission(Token))
                        {
                            #region Out Updation

                            string content = "";
                            // Each endpoint returns a JSON array that is deserialized straight
                            // into a model list. A null or empty result skips the local apply and
                            // the ID post for that master only.
                            content = DownloadData(BaseURL + "/api/branch/BulkDownload", Token);
                            var branches = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BranchModel>>(content);
                            if (branches != null && branches.Count > 0)
                            {
                                // The business class receives the configured connection string and
                                // system definition. Its DownloadData result is the list that
                                // UpdateID sends back to the service.
                                var blBranch = new BL.CommonUI.blBranch(ConnectionString, objSystemDef, SystemClass.General.objReturnTypes);
                                updates = blBranch.DownloadData(branches);
                                if (updates.Count > 0)
                                {
                                    UpdateID(BaseURL + "/api/branch/UpdateID", updates, Token);
                                }
                            }

                            content = DownloadData(BaseURL + "/api/Loc/BulkDownload", Token);
                            var locations = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LocModel>>(content);
                            if (locations != null && locations.Count > 0)
                            {
                                var blLocation = new BL.Inventory.blStockLocation(ConnectionString, objSystemDef, SystemClass.General.objReturnTypes);
                                updates = blLocation.DownloadData(locations);
                                if (updates.Count > 0)
                                {
                                    UpdateID(BaseURL + "/api/Loc/UpdateID", updates, Token);
                                }
                            }

                            // The variable named blBranch here holds the role business class; its
                            // DownloadData call handles the roles.
                            content = DownloadData(BaseURL + "/api/Role/BulkDownload", Token);
                            var roles = Newtonsoft.Json.JsonConvert.DeserializeObject<List<RoleModel>>(content);
                            if (roles != null && roles.Count > 0)
                            {
                                var blBranch = new BL.Main.blRoleMaster(ConnectionString, objSystemDef, SystemClass.General.objReturnTypes);
                                updates = blBranch.DownloadData(roles);
                                if (updates.Count > 0)
                                {
                                    UpdateID(BaseURL + "/api/Role/UpdateID", updates, Token);
                                }
                            }

                            // Users are applied last. All four steps share the updates variable,
                            // which each step overwrites before its own Count check.
                            content = DownloadData(BaseURL + "/api/User/BulkDownload", Token);
                            var users = Newtonsoft.Json.JsonConvert.DeserializeObject<List<UserModel>>(content);
                            if (users != null && users.Count > 0)
                            {
                                var blUser = new BL.Main.blUserMaster(ConnectionString, objSystemDef, SystemClass.General.objReturnTypes);
                                updates = blUser.DownloadData(users);
                                if (updates.Count > 0)
                                {
                                    UpdateID(BaseURL + "/api/User/UpdateID", updates, Token);
                                }
                            }
                            #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Download failures are logged under the same tag string as the upload method,
                    // so a search for that tag finds errors from both directions.
                    SystemClass.GlobalError.ErrorHandling(100, ex, false, "", "blSyncLMSData_blUploadData");
                }
            }
        }

        #endregion

        #region Increotrade Methods

        /// <summary>
        /// Reports this machine's public address to the service when the locally detected IPv4
        /// address equals the IP held in the DynamicIPSetting default. The setting is read from
        /// system defaults first; the domain.sys file is used only when no such default exists,
        /// after which its contents move into the database and the file is deleted. Returns true
        /// once the local address matches, even if the later web call fails. Outcomes and
        /// exceptions go to the daily log file instead of being raised.
        /// </summary>
        public bool blUpdateIP()
        {
            bool Result = false;
            try
            {
                string RegNo = "";
                string Domain = "";
                string OldDomain = "";
                string IP = "";
                string IPv6 = "";
                string FilePath = SystemClass.General.gblstrExecutableDir;
                string IPValue = "";

                BL.Main.blGeneral blGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, SystemClass.General.objReturnTypes);
                // System defaults for the current user are loaded and searched for the
                // DynamicIPSetting key; only the first matching row is used.
                System.Data.DataSet dsSystemDef = blGeneral.blGetSystemDefault(objSystemDef.UserID);
                DataRow[] rows = dsSystemDef.Tables[0].Select("SysDefKey = 'DynamicIPSetting'");
                if (rows.Length > 0)
                {
                    IPValue = BrironexConvert.ToString(rows[0]["SysDefValue"]);
                    if (IPValue.Length > 0)
                    {
                        // The stored value holds three lines in the order Domain, IPv6, IP, split
                        // on either CRLF or LF. With fewer than three lines IPDtl[1] or IPDtl[2]
                        // throws; the catch writes the message to the log and Result stays false.
                        string[] IPDtl = IPValue.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                        Domain = IPDtl[0];
                        IPv6 = IPDtl[1];
                        IP = IPDtl[2];
                        // RegNo is the text after the last slash in Domain; for example
                        // host/ABC123 gives ABC123. A Domain with no slash gives the whole text,
                        // because LastIndexOf returns -1 and the substring then starts at 0.
                        RegNo = Domain.Substring(Domain.LastIndexOf('/') + 1);
                    }
                    else
                    {
                        WriteToFile("DynamicIP Settings not found");
                    }
                }
                else if (File.Exists(FilePath + "\\domain.sys"))
                {
                    // The file holds RegNo, Domain, IPv6 and IP on four lines, and any missing
                    // line reads as null.
                    TextReader reader = new StreamReader(FilePath + "\\domain.sys");
                    RegNo = reader.ReadLine();
                    Domain = reader.ReadLine();
                    IPv6 = reader.ReadLine();
                    IP = reader.ReadLine();
                    reader.Close();

                    // RegNo is not stored; the database path derives it from the end of Domain.
                    // The three stored lines follow the order the split above expects, and each
                    // ends with Environment.NewLine, which that split accepts.
                    IPValue = Domain + System.Environment.NewLine + IPv6 + System.Environment.NewLine + IP + System.Environment.NewLine;

                    // Converting from file to DB
                    var dsBindingData = new BrironexDataControls.DataSets.dsSysDefaults();
                    // A one-row dataset with PKSysDefID 0 is built for the new key. AcceptChanges
                    // runs before blSetOnlySysDefault, so the row is passed in the Unchanged state
                    // rather than Added.
                    DataRow dr = dsBindingData.Tables[0].NewRow();
                    dr["PKSysDefID"] = 0;
                    dr["SysDefKey"] = "DynamicIPSetting";
                    dr["SysDefValue"] = IPValue;
                    dr["FKUserID"] = objSystemDef.UserID;
                    dsBindingData.Tables[0].Rows.Add(dr);
                    dsBindingData.AcceptChanges();
                    blGeneral.blSetOnlySysDefault(dsBindingData, false);

                    // The file is deleted only after the save call returns. A failure before this
                    // point leaves the file in place for the next run.
                    File.Delete(FilePath + "\\domain.sys");
                }

                // The update happens only on the machine whose IPv4 address equals the stored IP.
                // With no stored IP, or on any other machine, nothing is sent and false is
                // returned.
                if (IP != "" && SystemClass.General.GetIP4address() == IP)
                {
                    Result = true;
                    // GetIPAddress asks a public IP-echo page for the external address. When an
                    // IPv6 value is present it is appended after a comma, giving the form
                    // public-address,IPv6.
                    OldDomain = GetIPAddress();
                    if (!string.IsNullOrEmpty(IPv6))
                    {
                        OldDomain = OldDomain + "," + IPv6;
                    }
                    WriteToFile(OldDomain);

                    // Domain, RegNo and the combined address go into the query string as they are,
                    // and the request has no body.
                    string URL = BaseURL + "/api/auth/UpdateIP?DomainName=" + Domain + "&RegNo=" + RegNo + "&IPAddress=" + OldDomain;

                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                    httpWebRequest.Method = "POST";
                    httpWebRequest.ContentLength = 0;

                    // For error statuses GetResponse throws a WebException instead of returning.
                    // That case reaches the catch and is logged there, so the else branch below
                    // only sees other non-OK codes.
                    HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        var streamReader = new StreamReader(httpResponse.GetResponseStream());
                        string responseResult = streamReader.ReadToEnd();
                        if (string.IsNullOrEmpty(responseResult))
                        {
                            WriteToFile("Updated");
                        }
                        else
                        {
                            WriteToFile(responseResult);
                        }
                        streamReader.Close();
                    }
                    else
                    {
                        var streamReader = new StreamReader(httpResponse.GetResponseStream());
                        string responseResult = streamReader.ReadToEnd();
                        WriteToFile(responseResult);
                        streamReader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToFile(ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// Sends an SMS request through the service with the number and text in the query string,
        /// and returns the raw reply body. The timeout of 1200000 milliseconds is twenty minutes.
        /// Nothing is caught here, so network and HTTP errors reach the caller.
        /// </summary>
        public string blSendSMS(string MobileNo, string Message)
        {
            string URL = BaseURL + "/api/auth/SendSMS?number=" + MobileNo + "&text=" + Message;

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
            httpWebRequest.Method = "POST";
            httpWebRequest.Timeout = 1200000;
            httpWebRequest.ContentLength = 0;

            WebResponse httpResponse = httpWebRequest.GetResponse();
            StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream());
            return streamReader.ReadToEnd();
        }

        #endregion

        /// <summary>
        /// Runs only on first licence agreement, and only when RegSrNo is one of the three listed
        /// values. It fetches registration details from the service, then writes and reads back
        /// client information. It then renames the first branch and links it to the named station,
        /// creating that station when it is absent. Any missing key or failed call lands in the
        /// catch and is logged.
        /// </summary>
        public void blUpdateRegDtl(string Email, string Password)
        {
            if (objSystemDef.MultiCompany == 1 && objSystemDef.LicAgrFirstTime == true && (objSystemDef.RegSrNo == "R99999" || objSystemDef.RegSrNo == "S99999" || objSystemDef.RegSrNo == "E99999"))
            {
                try
                {
                    // For these registration numbers Login takes the first token in the returned
                    // list without matching it against RegSrNo.
                    string Token = Login(Email, Password);
                    if (Token != "")
                    {
                        string ErrMsg = "";

                        #region Out Updation

                        string content = "";
                        // The reply is a ResponseModel whose Data is itself JSON. Processing
                        // continues only on a Success status, and the keys below are read from
                        // that inner object.
                        content = DownloadData(BaseURL + "/api/auth/getregdetails", Token);
                        var objRes = Newtonsoft.Json.JsonConvert.DeserializeObject<LMSViewModel.Models.ResponseModel>(content);
                        if (objRes.Status == LMSViewModel.Models.en_status.Success.ToString())
                        {
                            var dict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(objRes.Data.ToString());
                            BL.Main.blRegistration objSys = new BL.Main.blRegistration();
                            // TryGetValue leaves the variable null for a missing key. The ToString
                            // calls in the WriteClientInfo arguments then throw, which reaches the
                            // catch before any local change is made.
                            dict.TryGetValue("demoRegNo", out var regNo);
                            dict.TryGetValue("company", out var company);
                            dict.TryGetValue("address", out var address);
                            dict.TryGetValue("station", out var station);
                            dict.TryGetValue("businessDetail", out var business);

                            // Add days to this date.
                            System.DateTime RDate = System.DateTime.Now.AddDays(30);
                            string Modules = "";
                            string Features = "FTFFFFFTFFFFF0FFFFFF";

                            // The second text argument is a fixed-width layout: the company is
                            // padded to 100 characters, the address to 150 and the station to 20,
                            // joined by single spaces, so values that fit always give 272
                            // characters. PadRight never truncates, so a longer company or address
                            // shifts every later field. RDate, thirty days from now, is passed
                            // without its time part in both date positions.
                            objSys.WriteClientInfo(272, SystemClass.General.gblstrVerTag, regNo.ToString(), (company.ToString().PadRight(100) + " " + address.ToString().PadRight(150) + " " + station.ToString().PadRight(20)),
                            "\\SWILRETAIL.EXE", Modules, Features, RDate.Date, "1", "99999999", "1", business.ToString(), RDate.Date, "", "");

                            objSys.ReadClientInfo(272, "\\SWILRETAIL.EXE", SystemClass.General.gblstrVerTag, "", false, objSystemDef.UserID);

                            // save station

                            BL.CommonUI.blStation objStation = new BL.CommonUI.blStation();
                            // The station list is loaded first so that the station named by the
                            // service can be looked up in dsStationList.
                            objStation.blGetData();
                            // save branch
                            BL.CommonUI.blBranch objBranch = new BL.CommonUI.blBranch();
                            objBranch.blGetData();
                            // Only the first row of the loaded branch list is opened for editing.
                            // Its name and address are then overwritten with the company and
                            // address from the service.
                            objBranch.blGetUniqueData(objBranch.dsBranchList.Branch_Mas[0].PKID, SystemClass.General.FormMode.Edit);
                            var drBranch = objBranch.dsBranch.Branch_Mas[0];
                            drBranch.Branch = BrironexConvert.ToString(company);
                            drBranch.Address = BrironexConvert.ToString(address);
                            // Single quotes in the station name are doubled for the Select filter,
                            // so a name such as O'Hara becomes Station='O''Hara'. The first
                            // matching row supplies the branch's FKStationID.
                            var rows = objStation.dsStationList.Station_Mas.Select("Station='" + BrironexConvert.ToString(station).Replace("'", "''") + "'");
                            if (rows.Length > 0)
                            {
                                drBranch["FKStationID"] = rows[0]["PKID"];
                            }
                            else
                            {
                                // A missing station is added as a new row with PKID 0, district 1
                                // and the current user. The key returned by blSaveData becomes the
                                // branch's FKStationID.
                                var Station = objStation.dsStation;
                                var dr = Station.Station_Mas.GetNewRow();

                                dr.PKID = 0;
                                dr.Station = BrironexConvert.ToString(station);
                                dr.FKDistrictID = 1;
                                dr.FKUserID = objSystemDef.UserID;

                                Station.Station_Mas.Rows.Add(dr);

                                long FKStationID = objStation.blSaveData(ref ErrMsg);
                                drBranch["FKStationID"] = FKStationID;
                            }


                            // ErrMsg is reset so that a message left by the station save is not
                            // reported as a branch failure. Only a non-empty message from the
                            // branch save is logged.
                            ErrMsg = "";
                            objBranch.blSaveData(ref ErrMsg);
                            if (!string.IsNullOrEmpty(ErrMsg))
                            {
                                SystemClass.GlobalError.ErrorHandling(100, null, false, ErrMsg, "blSyncLMSData_blUpdateRegDtl_UpdateBranch");
                            }
                        }

                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    SystemClass.GlobalError.ErrorHandling(100, ex, false, "", "blSyncLMSData_blUpdateRegDtl");
                }
            }
        }

        /// <summary>
        /// Reports CurrentVersion for this RegSrNo with the client headers and no body, and logs
        /// the outcome to the daily file. There is neither a gate nor a try, so network errors and
        /// error statuses, which GetResponse raises as WebException, reach the caller.
        /// </summary>
        public void blUpdateVersion(string CurrentVersion)
        {
            string URL = BaseURL + "/api/auth/UpdateVersion?RegNo=" + objSystemDef.RegSrNo + "&Version=" + CurrentVersion;

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
            httpWebRequest.Headers.Add("ClientID", ClientID);
            httpWebRequest.Headers.Add("ClientSecret", ClientSecret);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentLength = 0;

            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            if (httpResponse.StatusCode == HttpStatusCode.OK)
            {
                WriteToFile("Version Updated");
            }
            else
            {
                var streamReader = new StreamReader(httpResponse.GetResponseStream());
                string responseResult = streamReader.ReadToEnd();
                WriteToFile(responseResult);
                streamReader.Close();
            }
        }

        /// <summary>
        /// Returns the service's raw reply to a version check, or the empty string when the
        /// MultiCompany and RegSrNo gate is not met. Exceptions from the request are not caught
        /// here.
        /// </summary>
        public string blCheckVersion(string CurrentVersion)
        {
            string Result = "";
            if (objSystemDef.MultiCompany == 1 && objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999" && objSystemDef.RegSrNo != "E99999")
            {
                string URL = BaseURL + "/api/auth/CheckVersion?Version=" + CurrentVersion;

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                httpWebRequest.Headers.Add("ClientID", ClientID);
                httpWebRequest.Headers.Add("ClientSecret", ClientSecret);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentLength = 0;

                HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                var streamReader = new StreamReader(httpResponse.GetResponseStream());
                Result = streamReader.ReadToEnd();
                streamReader.Close();
            }
            return Result;
        }

        /// <summary>
        /// Looks up the details for Version and returns the patchLink value when the reply's Status
        /// is Success. Any other status returns the raw reply text, and an unmet gate returns the
        /// empty string. A Success reply without patchLink makes ToString on the null value throw
        /// to the caller.
        /// </summary>
        public string blGetVersionDtl(string Version)
        {
            string Result = "";
            if (objSystemDef.MultiCompany == 1 && objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999" && objSystemDef.RegSrNo != "E99999")
            {
                string URL = BaseURL + "/api/auth/GetVersionDtl?Version=" + Version;

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                httpWebRequest.Headers.Add("ClientID", ClientID);
                httpWebRequest.Headers.Add("ClientSecret", ClientSecret);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentLength = 0;

                HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                var streamReader = new StreamReader(httpResponse.GetResponseStream());
                Result = streamReader.ReadToEnd();
                streamReader.Close();

                var objRes = Newtonsoft.Json.JsonConvert.DeserializeObject<LMSViewModel.Models.ResponseModel>(Result);
                if (objRes.Status == LMSViewModel.Models.en_status.Success.ToString())
                {
                    var dict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(objRes.Data.ToString());
                    dict.TryGetValue("patchLink", out var patchLink);
                    Result = patchLink.ToString();
                }
            }
            return Result;
        }

        /// <summary>
        /// Checks remote credentials and, when the service returns database details, tests a
        /// connection with them. Returns 0 for an empty Email, a rejected login or a caught
        /// exception; otherwise it returns the integer TestConnection yields, with 1 treated as
        /// success. A result of 1 whose reply message is New Device becomes -10. In both of those
        /// cases UserID and the global server, database, user and password fields are set from the
        /// decrypted values.
        /// </summary>
        public int blValidateLogin(string Email, string Password, ref long UserID, ref string DeviceID)
        {
            int Result = 0;
            if (!string.IsNullOrWhiteSpace(Email))
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(BaseURL + "/api/auth/RemoteLogin");

                // HTTP Basic credentials are Email and Password joined by a colon, encoded as
                // UTF-8 bytes and then Base64; for example a:b becomes YTpi.
                var base64Credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(Email + ":" + Password));
                httpWebRequest.Headers.Add("Authorization", "Basic " + base64Credentials);

                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // DeviceID is the machine name followed by the first IP-enabled adapter's MAC
                // address in parentheses. It is assigned before the request is sent, so the caller
                // receives it even when validation fails.
                DeviceID = Environment.MachineName + "(" + GetMacAddress() + ")";
                string postData = "DeviceID=" + DeviceID;
                byte[] data = Encoding.ASCII.GetBytes(postData);
                httpWebRequest.ContentLength = data.Length;

                // The body is written before the try begins, so errors opening the connection or
                // writing the body reach the caller instead of being logged here.
                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(data, 0, data.Length);

                try
                {
                    var webResponse = httpWebRequest.GetResponse();
                    var streamReader = new StreamReader(webResponse.GetResponseStream());
                    string content = streamReader.ReadToEnd();

                    // Only a Success status with non-null Data continues. Any other reply logs
                    // objRes.Message and leaves the result at 0.
                    LMSViewModel.Models.ResponseModel objRes = Newtonsoft.Json.JsonConvert.DeserializeObject<LMSViewModel.Models.ResponseModel>(content);
                    if (objRes.Status == en_status.Success.ToString() && objRes.Data != null)
                    {
                        var dict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(objRes.Data.ToString());
                        dict.TryGetValue("pkUserID", out var pkUserID);
                        dict.TryGetValue("connection", out var connection);

                        dict.TryGetValue("serverName", out var serverName);
                        dict.TryGetValue("dbName", out var dbName);
                        dict.TryGetValue("dbUserName", out var dbUserName);
                        dict.TryGetValue("dbPassword", out var dbPassword);

                        var objReturnValue = new SystemClass.ReturnValue();
                        // The four connection values arrive encrypted and are decrypted before
                        // TestConnection; its ResultData is converted to the integer result.
                        objReturnValue = SystemClass.GlobalConnection.TestConnection(AESEncryption.Decrypt(serverName.ToString()), AESEncryption.Decrypt(dbUserName.ToString()), AESEncryption.Decrypt(dbPassword.ToString()), AESEncryption.Decrypt(dbName.ToString()));
                        Result = BrironexConvert.ToInt32(objReturnValue.ResultData);
                        if (Result == 1)
                        {
                            UserID = BrironexConvert.ToInt64(pkUserID);
                            // A New Device message turns the result into -10, and the globals
                            // below are still set.
                            if (objRes.Message == "New Device")
                            {
                                Result = -10;
                            }

                            // SetDbInfo only fills empty globals. The values set here therefore
                            // take precedence over ConnectionString in later permission checks and
                            // connection uploads.
                            SystemClass.General.gblstrServerName = AESEncryption.Decrypt(serverName.ToString());
                            SystemClass.General.gblstrDBName = AESEncryption.Decrypt(dbName.ToString());
                            SystemClass.General.gblstrUID = AESEncryption.Decrypt(dbUserName.ToString());
                            SystemClass.General.gblstrPassword = AESEncryption.Decrypt(dbPassword.ToString());
                        }
                    }
                    else
                    {
                        SystemClass.GlobalError.ErrorHandling(100, null, false, objRes.Message, "blSyncLMSData_ValidateLogin");
                    }
                }
                catch (Exception ex)
                {
                    SystemClass.GlobalError.ErrorHandling(100, ex, false, ex.Message, "blSyncLMSData_ValidateLogin");
                }
            }
            else
            {
                SystemClass.GlobalError.ErrorHandling(100, null, false, "Empty MailID in User", "blSyncLMSData_ValidateLogin");
            }
            return Result;
        }

        /// <summary>
        /// Registers DeviceID for UserID as a form-encoded post with a fixed application name, and
        /// returns the parsed reply. Nothing is caught, so network and HTTP errors propagate to the
        /// caller.
        /// </summary>
        public LMSViewModel.Models.ResponseModel blUpdateDeviceDtl(long UserID, string DeviceID)
        {
            string URL = BaseURL + "/api/auth/UpdateDeviceDtl";

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
            httpWebRequest.Headers.Add("ClientID", ClientID);
            httpWebRequest.Headers.Add("ClientSecret", ClientSecret);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            string postData = "UserID=" + UserID.ToString() + "&DeviceID=" + DeviceID + "&AppName=RetailGraph";
            byte[] data = Encoding.ASCII.GetBytes(postData);
            httpWebRequest.ContentLength = data.Length;

            var requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(data, 0, data.Length);

            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            var streamReader = new StreamReader(httpResponse.GetResponseStream());
            string content = streamReader.ReadToEnd();
            LMSViewModel.Models.ResponseModel objRes = Newtonsoft.Json.JsonConvert.DeserializeObject<LMSViewModel.Models.ResponseModel>(content);
            return objRes;
        }

        #region Private Method

        /// <summary>
        /// Asks whether this RegSrNo may upload, then compares the server and database names held
        /// by the service with the local globals, ignoring case. An empty value from the service
        /// counts as a match, and when both are empty the local connection details are also sent
        /// through UploadConncetion. For example, SRV1 with an empty database name, checked against
        /// a local srv1 and Shop, passes without sending the connection. A mismatch calls
        /// UploadPiracyDtl and logs a message; every exception is logged and gives false.
        /// </summary>
        private bool CheckUploadPermission()
        {
            bool Result = false;
            try
            {
                // Enables TLS 1.0, 1.1 and 1.2 process-wide through the static
                // ServicePointManager. Each outgoing helper in this class sets the same value
                // before its request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(BaseURL + "/api/auth/CheckUploadPermissionV1?RegNo=" + objSystemDef.RegSrNo);

                httpWebRequest.Headers.Add("ClientID", ClientID);
                httpWebRequest.Headers.Add("ClientSecret", ClientSecret);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentLength = 0;

                WebResponse webResponse = httpWebRequest.GetResponse();
                // A reply that is not OK leaves the result false without logging; error statuses
                // normally reach the catch as WebException instead.
                if (((System.Net.HttpWebResponse)webResponse).StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // SetDbInfo runs before the comparison so that empty globals are filled from
                    // ConnectionString first.
                    SetDbInfo();

                    var streamReader = new StreamReader(webResponse.GetResponseStream());
                    string content = streamReader.ReadToEnd();
                    LMSViewModel.Models.ResponseModel objRes = Newtonsoft.Json.JsonConvert.DeserializeObject<LMSViewModel.Models.ResponseModel>(content);
                    streamReader.Close();

                    // On Success the reply's Data is parsed for serverName and dbName. Any other
                    // status logs the service's message and returns false.
                    if (objRes.Status == en_status.Success.ToString())
                    {
                        var dict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(objRes.Data.ToString());
                        dict.TryGetValue("serverName", out var serverName);
                        dict.TryGetValue("dbName", out var dbName);

                        if ((serverName.ToString() == "" || serverName.ToString().ToLower() == SystemClass.General.gblstrServerName.ToLower()) &&
                            (dbName.ToString() == "" || dbName.ToString().ToLower() == SystemClass.General.gblstrDBName.ToLower()))
                        {
                            Result = true;
                            // When both values are blank, permission is granted and the local
                            // connection details are sent with UploadConncetion.
                            if (serverName.ToString() == "" && dbName.ToString() == "")
                            {
                                UploadConncetion();
                            }
                        }
                        else
                        {
                            // On a mismatch UploadPiracyDtl runs before the error is logged, and
                            // the method returns false, so no batch is posted.
                            UploadPiracyDtl();
                            SystemClass.GlobalError.ErrorHandling(100, null, false, "Please Check your Database Connection Details", "blSyncLMSData_CheckUpdatePermission");
                        }
                    }
                    else
                    {
                        SystemClass.GlobalError.ErrorHandling(100, null, false, objRes.Message, "blSyncLMSData_CheckUpdatePermission");
                    }
                }
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling(100, ex, false, "", "blSyncLMSData_CheckUpdatePermission");
            }
            return Result;
        }

        /// <summary>
        /// Sends the registration, a registration URL, and the local server and database names with
        /// the bearer token. Returns true only for an OK reply with Success status; exceptions are
        /// logged and give false.
        /// </summary>
        private bool CheckDownloadPermission(string Token)
        {
            bool Result = false;
            try
            {
                // Runs first so that ServerName and DBName in the body are filled from
                // ConnectionString when the globals are empty.
                SetDbInfo();

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(BaseURL + "/api/auth/CheckDownloadPermission");
                httpWebRequest.Headers.Add("Authorization", "Bearer " + Token);

                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                // RegURL is built by appending RegSrNo to a fixed registration base address.
                var regObj = new { RegNo = objSystemDef.RegSrNo, RegURL = "https://reg.example/" + objSystemDef.RegSrNo, ServerName = SystemClass.General.gblstrServerName, DBName = SystemClass.General.gblstrDBName };
                byte[] data = Encoding.ASCII.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(regObj));
                httpWebRequest.ContentLength = data.Length;

                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(data, 0, data.Length);

                WebResponse webResponse = httpWebRequest.GetResponse();
                if (((System.Net.HttpWebResponse)webResponse).StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var streamReader = new StreamReader(webResponse.GetResponseStream());
                    string content = streamReader.ReadToEnd();
                    LMSViewModel.Models.ResponseModel objRes = Newtonsoft.Json.JsonConvert.DeserializeObject<LMSViewModel.Models.ResponseModel>(content);
                    streamReader.Close();

                    if (objRes.Status == en_status.Success.ToString())
                    {
                        Result = true;
                    }
                    else
                    {
                        // Only a failure message containing the word Connection triggers
                        // UploadPiracyDtl, and string.Contains is case-sensitive here, so this
                        // branch depends on the service's exact wording.
                        if (objRes.Message.Contains("Connection"))
                        {
                            UploadPiracyDtl();
                        }
                        SystemClass.GlobalError.ErrorHandling(100, null, false, objRes.Message, "blSyncLMSData_CheckDownloadPermission");
                    }
                }
                else
                {
                    // Error statuses of 400 and above come through the catch as WebException. This
                    // branch logs any other non-OK code with its description appended directly.
                    SystemClass.GlobalError.ErrorHandling(100, null, false, ((System.Net.HttpWebResponse)webResponse).StatusCode.ToString() + ((System.Net.HttpWebResponse)webResponse).StatusDescription, "blSyncLMSData_CheckDownloadPermission");
                }
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling(100, ex, false, "", "blSyncLMSData_CheckDownloadPermission");
            }
            return Result;
        }

        /// <summary>
        /// Fills the global server and database names from ConnectionString only when the server
        /// name is empty. It splits on semicolons, then on equals signs, and matches keys ignoring
        /// case; for example Data Source=SRV;Initial Catalog=Shop gives SRV and Shop. An empty
        /// token, such as one after a trailing semicolon, has no equals sign and matches no key.
        /// Once the server name is set, later calls leave both globals alone, even if no database
        /// name was found.
        /// </summary>
        private void SetDbInfo()
        {
            if (string.IsNullOrEmpty(SystemClass.General.gblstrServerName))
            {
                string[] tokens = ConnectionString.Split(';');
                foreach (string t in tokens)
                {
                    // Only the text between the first and second equals sign is kept as the value,
                    // so a value that itself contains an equals sign is cut at that point.
                    string[] Key_Value = t.Split('=');

                    if ((Key_Value[0].Trim().ToLower() == "data source") || (Key_Value[0].Trim().ToLower() == "server"))
                        SystemClass.General.gblstrServerName = Key_Value[1].Trim();
                    else if ((Key_Value[0].Trim().ToLower() == "initial catalog") || (Key_Value[0].Trim().ToLower() == "database"))
                        SystemClass.General.gblstrDBName = Key_Value[1].Trim();
                }
            }
        }

        /// <summary>
        /// Posts the registration, the registration URL, the server and database names, and the
        /// global database user ID and password as JSON with the client headers. A non-OK status is
        /// logged with the reply body, and exceptions are logged too, so the caller always
        /// continues.
        /// </summary>
        private void UploadConncetion()
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(BaseURL + "/api/auth/SetConnection");
                httpWebRequest.Headers.Add("ClientID", ClientID);
                httpWebRequest.Headers.Add("ClientSecret", ClientSecret);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                var regObj = new { RegNo = objSystemDef.RegSrNo, RegURL = "https://reg.example/" + objSystemDef.RegSrNo, ServerName = SystemClass.General.gblstrServerName, DBName = SystemClass.General.gblstrDBName, DBUserId = SystemClass.General.gblstrUID, DBPwd = SystemClass.General.gblstrPassword };
                byte[] data = Encoding.ASCII.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(regObj));
                httpWebRequest.ContentLength = data.Length;

                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(data, 0, data.Length);

                WebResponse webResponse = httpWebRequest.GetResponse();
                var streamReader = new StreamReader(webResponse.GetResponseStream());
                string content = streamReader.ReadToEnd();
                streamReader.Close();

                if (((System.Net.HttpWebResponse)webResponse).StatusCode != System.Net.HttpStatusCode.OK)
                {
                    SystemClass.GlobalError.ErrorHandling(100, null, false, ((System.Net.HttpWebResponse)webResponse).StatusCode.ToString() + " " + ((System.Net.HttpWebResponse)webResponse).StatusDescription + " " + content, "blSyncLMSData_UploadConncetion");
                }
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling(100, ex, false, "", "blSyncLMSData_UploadConncetion");
            }
        }

        /// <summary>
        /// Finds a format name for the SINV alias and posts it with the registration, the server
        /// and database names and the public IP address. The last series comes from the
        /// recent-document LastSeries table when that table has a row for the key below. Otherwise
        /// DocFKSeriesId stays 0 and the series lookup runs without it. All exceptions are logged
        /// and never raised.
        /// </summary>
        private void UploadPiracyDtl()
        {
            try
            {
                string filename = "";
                long SeriesId = 0;
                object Seriesname = DBNull.Value;
                long DocFKSeriesId = 0;
                BL.Main.blGeneral blGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, SystemClass.General.objReturnTypes);
                if (SystemClass.General.gbldsRecentDocument != null)
                {
                    // Rows.Find requires LastSeries to have a primary key. Without one it throws,
                    // and the catch logs the error before anything is posted.
                    object[] Key = { 383L };
                    DataRow dr = SystemClass.General.gbldsRecentDocument.Tables["LastSeries"].Rows.Find(Key);
                    if (dr != null)
                    {
                        DocFKSeriesId = BrironexConvert.ToInt64(dr["FKSeriesID"]);
                    }
                }
                // The first row of the series list supplies PKSeriesID. With no rows SeriesId
                // stays 0, the format lookup is skipped, and FormatName is sent empty.
                DataSet dsSeriesList = blGeneral.blGetSeriesList("SINV", "", Seriesname, 0, 'B', objSystemDef.RestrictedSeries, 1, objSystemDef.DefaultSeries, DocFKSeriesId, "");
                if (dsSeriesList != null && dsSeriesList.Tables.Count > 0 && dsSeriesList.Tables[0].Rows.Count > 0)
                {
                    SeriesId = BrironexConvert.ToInt64(dsSeriesList.Tables[0].Rows[0]["PKSeriesID"]);
                }
                if (SeriesId > 0)
                {
                    string[] parameters1 = { "SeriesID", "TranAlias", "UserID" };
                    object[] values1 = { SeriesId, "SINV", objSystemDef.UserID };
                    // The format name is read from the third result table; when that table is
                    // empty, FormatName stays empty.
                    DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetFormatFileName", parameters1, values1, ConnectionString);
                    if (ds.Tables.Count > 0)
                    {
                        if (ds.Tables[2].Rows.Count > 0)
                        {
                            filename = BrironexConvert.ToString(ds.Tables[2].Rows[0]["Format"]);
                        }
                    }
                }

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(BaseURL + "/api/auth/UpdatePiracyDtl");
                httpWebRequest.Headers.Add("ClientID", ClientID);
                httpWebRequest.Headers.Add("ClientSecret", ClientSecret);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                // GetIPAddress has no error handling of its own. A failed IP lookup therefore ends
                // this method in the catch, and the post is not sent.
                var regObj = new { RegNo = objSystemDef.RegSrNo, ServerName = SystemClass.General.gblstrServerName, DBName = SystemClass.General.gblstrDBName, IP = GetIPAddress(), FormatName = filename };
                byte[] data = Encoding.ASCII.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(regObj));
                httpWebRequest.ContentLength = data.Length;

                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(data, 0, data.Length);

                WebResponse webResponse = httpWebRequest.GetResponse();
                var streamReader = new StreamReader(webResponse.GetResponseStream());
                string content = streamReader.ReadToEnd();
                streamReader.Close();
                if (((System.Net.HttpWebResponse)webResponse).StatusCode != System.Net.HttpStatusCode.OK)
                {
                    SystemClass.GlobalError.ErrorHandling(100, null, false, ((System.Net.HttpWebResponse)webResponse).StatusCode.ToString() + " " + ((System.Net.HttpWebResponse)webResponse).StatusDescription + " " + content, "blSyncLMSData_UploadPiracyDtl");
                }
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling(100, ex, false, "", "blSyncLMSData_UploadPiracyDtl");
            }
        }

        /// <summary>
        /// Reads the external address from a public IP-echo page and returns the text between the
        /// label Address: and the closing body tag. For example, a body ending in Current IP
        /// Address: ADDR&lt;/body&gt;&lt;/html&gt; gives ADDR, because 9 is the length of the label
        /// including its trailing space. Exceptions are not caught here.
        /// </summary>
        private string GetIPAddress()
        {
            String address;
            WebRequest request = WebRequest.Create("http://checkip.dyndns.org/");
            using (WebResponse response = request.GetResponse())
            using (StreamReader stream = new StreamReader(response.GetResponseStream()))
            {
                address = stream.ReadToEnd();
            }

            int first = address.IndexOf("Address: ") + 9;
            int last = address.LastIndexOf("</body>");
            address = address.Substring(first, last - first);
            return address;
        }

        /// <summary>
        /// Posts a JSON string to URL and returns the deserialized list of replies. Blank input
        /// returns an empty list without sending a request. An exception is logged with the URL in
        /// its tag and leaves the initial empty list as the result. The body is sent as UTF-8 with
        /// a timeout of 1200000 ms, which is twenty minutes.
        /// </summary>
        private List<ResponseModel> PostData(string URL, string DataString)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            var objResponse = new List<ResponseModel>();
            if (!string.IsNullOrWhiteSpace(DataString))
            {
                try
                {
                    // RegNo is added here, so callers pass bare endpoint URLs; a URL that already
                    // had a query string would end up with a second question mark.
                    URL = URL + "?RegNo=" + objSystemDef.RegSrNo;

                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                    httpWebRequest.Accept = "application/json";
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";
                    httpWebRequest.Timeout = 1200000;

                    byte[] data = Encoding.UTF8.GetBytes(DataString);
                    httpWebRequest.ContentLength = data.Length;

                    var requestStream = httpWebRequest.GetRequestStream();
                    requestStream.Write(data, 0, data.Length);
                    var webResponse = httpWebRequest.GetResponse();

                    var streamReader = new StreamReader(webResponse.GetResponseStream());
                    string content = streamReader.ReadToEnd();
                    objResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ResponseModel>>(content);
                }
                catch (Exception ex)
                {
                    SystemClass.GlobalError.ErrorHandling(100, ex, false, "", "blSyncLMSData_PostData_" + URL);
                }
            }
            return objResponse;
        }

        /// <summary>
        /// Logs in with HTTP Basic credentials and picks a bearer token from the list of logins in
        /// the reply. For the three listed RegSrNo values the first login's token is used as is.
        /// For any other value the login whose RegSrNo equals this installation's is used, and no
        /// match returns the empty string. Network errors are not caught here; the callers' catches
        /// handle them.
        /// </summary>
        private string Login(string Email, string Password)
        {
            string Result = "";
            if (!string.IsNullOrWhiteSpace(Email))
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(BaseURL + "/api/auth/UserLogin");

                var base64Credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(Email + ":" + Password));
                httpWebRequest.Headers.Add("Authorization", "Basic " + base64Credentials);

                httpWebRequest.Method = "POST";
                httpWebRequest.ContentLength = 0;

                var webResponse = httpWebRequest.GetResponse();
                var streamReader = new StreamReader(webResponse.GetResponseStream());
                string content = streamReader.ReadToEnd();
                LMSViewModel.Models.ResponseModel objRes = Newtonsoft.Json.JsonConvert.DeserializeObject<LMSViewModel.Models.ResponseModel>(content);
                if (objRes.Status == en_status.Success.ToString() && objRes.Data != null)
                {
                    var objLogins = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LoginModel>>(objRes.Data.ToString());
                    if (objSystemDef.RegSrNo == "R99999" || objSystemDef.RegSrNo == "S99999" || objSystemDef.RegSrNo == "E99999")
                    {
                        Result = objLogins[0].Token;
                    }
                    else
                    {
                        var objLogin = objLogins.Find(l => l.RegSrNo == objSystemDef.RegSrNo);
                        if (objLogin != null)
                        {
                            Result = objLogin.Token;
                        }
                    }
                }
                else
                {
                    SystemClass.GlobalError.ErrorHandling(100, null, false, objRes.Message, "blSyncLMSData_Login");
                }
            }
            else
            {
                SystemClass.GlobalError.ErrorHandling(100, null, false, "Empty MailID in User", "blSyncLMSData_Login");
            }
            return Result;
        }

        /// <summary>
        /// Posts an empty body with the bearer token and returns the raw reply text for the caller
        /// to deserialize. Errors propagate to the caller.
        /// </summary>
        private string DownloadData(string URL, string Token)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
            httpWebRequest.Headers.Add("Authorization", "Bearer " + Token);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentLength = 0;

            var webResponse = httpWebRequest.GetResponse();
            var streamReader = new StreamReader(webResponse.GetResponseStream());
            return streamReader.ReadToEnd();
        }

        /// <summary>
        /// Posts the UpdateModel list back as JSON with the bearer token. The reply is read into
        /// responseResult and not used further, so only an exception signals failure to the caller.
        /// </summary>
        private void UpdateID(string URL, List<UpdateModel> Updates, string Token)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            HttpWebRequest httpWebRequest = null;
            string DataString = Newtonsoft.Json.JsonConvert.SerializeObject(Updates);

            httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            httpWebRequest.Headers.Add("Authorization", "Bearer " + Token);

            byte[] data = Encoding.ASCII.GetBytes(DataString);
            httpWebRequest.ContentLength = data.Length;

            var requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            var webResponse = httpWebRequest.GetResponse();

            var streamReader = new StreamReader(webResponse.GetResponseStream());
            string responseResult = streamReader.ReadToEnd();
        }

        /// <summary>
        /// Writes Message as one line to a per-day log file in the Logs folder under the executable
        /// directory, creating the folder and the file on first use. The file name uses the current
        /// culture's short date with slashes replaced by underscores, so the name changes at
        /// midnight and other date separators are kept as they are. Write errors go to the global
        /// error handler instead of being thrown.
        /// </summary>
        private void WriteToFile(string Message)
        {
            try
            {
                string FilePath = SystemClass.General.gblstrExecutableDir + "\\Logs";

                if (!Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                }
                string filePath = SystemClass.General.gblstrExecutableDir + "\\Logs\\ServiceLog_" + System.DateTime.Now.Date.ToShortDateString().Replace('/', '_') + ".txt";

                if (!File.Exists(filePath))
                {
                    // Create a file to write to.   
                    using (StreamWriter sw = File.CreateText(filePath))
                    {
                        sw.WriteLine(Message);
                    }
                }
                else
                {
                    using (StreamWriter sw = File.AppendText(filePath))
                    {
                        sw.WriteLine(Message);
                    }
                }
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling(100, ex, false, "", "blSyncLMSData_WriteToFile");
            }
        }

        /// <summary>
        /// Returns the MAC address of the first network adapter configuration that WMI reports as
        /// IP-enabled, or the empty string when none is. The choice follows the order in which WMI
        /// lists the adapters.
        /// </summary>
        private string GetMacAddress()
        {
            string macAddresses = string.Empty;
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if ((bool)mo["IPEnabled"] == true)
                {
                    macAddresses = mo["MacAddress"].ToString();
                    break;
                }
            }
            return macAddresses;
        }

        #endregion
        /// <summary>
        /// Returns the dataset produced by uspGetUpDownLoadStatus for the configured connection,
        /// with no parameters and no local processing.
        /// </summary>
        public DataSet blGetUpDownLoadStatus()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetUpDownLoadStatus", ConnectionString);
        }
    }
}
