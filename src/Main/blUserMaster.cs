/*
 * Manages user master records: it points the shared master base at the user stored procedures and
 * datasets, checks one user row with its locations and its email and mobile rules, and imports a
 * batch of user models. It imports them by loading, filling, validating and saving each one in
 * turn. SetDefaults runs from both constructors and binds dsMaster and dsMasterList to this
 * class's datasets, so base loading and saving work on dsEmpUser. blValidData fills dsMessages and
 * calls blValidate, which adds to the same messages, and DownloadData saves a user only when no
 * message came back. DownloadData reuses the single dsEmpUser for every item, so each pass
 * overwrites the one before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Transactions;
using BrironexDataControls.DataSets;
using SystemClass;
using LMSViewModel.Models;
using GeneralClass;
using System.Text.RegularExpressions;

namespace BL.Main
{
/// <summary>
/// User master business layer built on blMaster; it holds one user at a time in
/// dsEmpUser.Transaction[0], with its locations in UserLoc and its per-user settings in SysDefault.
/// </summary>
internal class blUserMaster : blMaster
	{
        #region Declaration
        /// <summary>
        /// List dataset; SetDefaults assigns this same instance to the base's dsMasterList.
        /// </summary>
        public dsEmployeeUserMas dsEmpUserList;
        /// <summary>
        /// Edit dataset for the single user being loaded, checked or saved; it is shared with the
        /// base as dsMaster, so base load and save methods read and write this instance.
        /// </summary>
        public dsEmployeeUserMas dsEmpUser;
        /// <summary>
        /// Set by blValidData from the password on each call, and read only inside that method.
        /// </summary>
        bool IsNumeric = false;
        #endregion 
        #region Constructor

        public blUserMaster()
        {
            SetDefaults();
        }

        /// <summary>
        /// Passes the connection and system definitions to the base first; SetDefaults then reads
        /// objSystemDef.RegSrNo, so it has to run after the base has stored them.
        /// </summary>
        public blUserMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Set the default values 
        /// </summary>
        private void SetDefaults()
        {
            // The chained assignment makes each base field and its typed field the same object, so
            // there is one list dataset and one edit dataset, not copies.
            dsMasterList = dsEmpUserList = new dsEmployeeUserMas();
            dsMaster = dsEmpUser = new dsEmployeeUserMas();
            dsEmpUser.ExtendedProperties["Tag"] = 165;
            // Every new Transaction row gets the registered serial number as ClientID unless that
            // column is set explicitly.
            dsEmpUser.Transaction.Columns["ClientID"].DefaultValue = objSystemDef.RegSrNo;
            
            // Names the base class uses for loading, listing, saving and deleting; loading and
            // listing go through the same procedure, and the check-references procedure is left
            // blank.
            GetDataSP = "uspEmpUserGetAll";
            GetDataForListSP = "uspEmpUserGetAll";
            SaveDataSP = "uspUserAddUpd";
            DeleteDataSP = "uspUserDelete";
            TranTableName = "tblEmpUser_Mas";
            // UserName is the unique column and PKUserID the key column handed to the base;
            // TranTableName is also passed to the email and mobile duplicate checks below.
            UniqueColumn = "UserName";
            PKIDColumn = "PKUserID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspEmpUserGet";

            // Called after all the names above have been assigned.
            SetSPConnectionProperties();
        }

        /// <summary>
        /// Loads the user through the base, then, only for a new record (nUID 0), fills UserLoc
        /// from uspUserLocGet with MainID 0.
        /// </summary>
        public override void blGetUniqueData(long nUID, General.FormMode ModeForm)
        {
            base.blGetUniqueData(nUID, ModeForm);

            if (nUID == 0)
            {
                string[] paramarray = new string[] { "MainID" };
                object[] objvaluearray = new object[] { nUID };

                GlobalConnection.GetDataTable(dsEmpUser.UserLoc, "uspUserLocGet", paramarray, objvaluearray, ConnectionString);
            }

        }
        /// <summary>
        /// Checks the current Transaction[0] row and returns every message found; DownloadData
        /// treats any message as a failure, so the local valid flag only decides which later checks
        /// run.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int valid = 1;


            // Because of Trim, a name or password made only of spaces counts as empty.
            if (dsEmpUser.Transaction[0].UserName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("LogID"), "Login Id");
                valid = 0;
            }
            if (dsEmpUser.Transaction[0].Pwd.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Pass"), "Password");
                valid = 0;
            }

            // The duplicate lookup is skipped while the name or password is still missing; a
            // non-empty result from the base CheckDuplicate is reported as a login id already in
            // use.
            if (valid == 1 && CheckDuplicate().Length > 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Login ID"), dsEmpUser.Transaction[0].UserName);
                valid = 0;
            }

            if (dsEmpUser.Transaction[0].FKBranchID == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Branch Name"), "Branch");
                valid = 0;
            }
            // Runs the contact rules, which write into the same dsMessages.
            valid = blValidate();
            // General.IsDigit is applied to the password; when it returns true for a non-blank
            // password and valid is still 1, the NumPass message is added.
            IsNumeric = General.IsDigit(dsEmpUser.Transaction[0].Pwd);

            if (valid == 1 && IsNumeric == true)
            {
                if (dsEmpUser.Transaction[0].Pwd.Trim().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("NumPass"), "User Master");
                    valid = 0;
                }
            }
            // A space in Type or Status is reported as a message, which is enough to stop
            // DownloadData from saving.
            if (dsEmpUser.Transaction[0].Type == ' ')
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("UseType"), "User Type");

            }
            if (dsEmpUser.Transaction[0].Status == ' ')
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("UseStatus"), "User Status");

            }
            // FKEmpID stays at 0 or below when no employee or guest user was matched, as in
            // DownloadData's name lookup.
            if (dsEmpUser.Transaction[0].FKEmpID <= 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("User"), "Employee/Other");
                valid = 0;
            }

            // The raw column is converted to text, and an empty result is reported as a missing
            // expiry date.
            if (GeneralClass.BrironexConvert.ToString(dsEmpUser.Transaction[0]["ExpiryDate"]) == string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("ExpDt"), "Expiry Date");
                valid = 0;
            }


            if (dsEmpUser.Transaction[0].FKRoleID <= 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Role"), "Role Name");
                valid = 0;
            }

            // Compared only when every check that sets valid has passed; a date earlier than
            // DateTime.Today is reported, and today itself is allowed.
            if (valid == 1 && GeneralClass.BrironexConvert.ToDateTime(dsEmpUser.Transaction[0].ExpiryDate) < DateTime.Today)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("NtLessThan", "Expiry Date", "Today Date"), "Expiry Date");
                valid = 0;
            }

            // For a new user with no location rows yet, UserLoc is filled from
            // uspUserBillingLocGet, keyed by the logged-in user's id taken from
            // General.objSystemDef rather than from this instance's objSystemDef.
            if (dsEmpUser.UserLoc.Rows.Count == 0 && dsEmpUser.Transaction[0].PKID == 0)
            {

                string[] paramArray = new string[] { "MainID" };
                object[] objArray = new object[] { General.objSystemDef.UserID };
                GlobalConnection.GetDataTable(dsEmpUser.UserLoc, "uspUserBillingLocGet", paramArray, objArray, ConnectionString);
            }
            // At least one location row must have Select set; the filter Select=1 matches rows
            // marked true, which is how DownloadData adds them.
            DataRow[] drUserLoc = dsEmpUser.UserLoc.Select("Select=1");
            if (drUserLoc.Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("UserLoc"), "User Master");
            }
            return dsMessages;
        }

        /// <summary>
        /// Applies the contact rules only when Status is 'A'; any other status returns 1 with no
        /// messages. It creates dsMessages when that is null, so it can be called on its own, and
        /// it returns 0 when any rule fails.
        /// </summary>
        public int blValidate()
        {
            if (dsMessages == null)
            {
                dsMessages = new dsMessage();
            }
            int nValid = 1;
            if (dsEmpUser.Transaction[0].Status == 'A')
            {
                // At least one of mobile number or email/user id is required; MobileNo is read
                // through .Length, so it must not be null here.
                if (dsEmpUser.Transaction[0].MobileNo.Length == 0 && string.IsNullOrEmpty(dsEmpUser.Transaction[0].ERPUserID))
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Mobile And Email/User ID"), "Mobile");
                    nValid = 0;
                }
                else
                {
                    if (!string.IsNullOrEmpty(dsEmpUser.Transaction[0].ERPUserID))
                    {
                        // Accepts a local part of letters, digits, underscore, hyphen and dot,
                        // then either a bracketed numeric address or dotted host labels, ending in
                        // 2–4 letters or 1–3 digits.
                        string MatchEmailPattern =
                        @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
                        Regex rex = new Regex(MatchEmailPattern);
                        var match = rex.Match(dsEmpUser.Transaction[0].ERPUserID);
                        if (!(match.Success))
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("ValMailID"), "EMail/UserID");
                            nValid = 0;
                        }

                        // The uniqueness check runs even when the format check has failed, so both
                        // messages can be added.
                        if (CheckDuplicateERPUser().Length > 0)
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Email/User ID"), dsEmpUser.Transaction[0].ERPUserID);
                            nValid = 0;
                        }
                    }

                    // Mobile uniqueness is checked only when a number is given.
                    if (dsEmpUser.Transaction[0].MobileNo.Length > 0)
                    {
                        if (CheckDuplicateMobileNo().Length > 0)
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Mobile No."), dsEmpUser.Transaction[0].MobileNo);
                            nValid = 0;
                        }
                    }
                }
            }
            return nValid;

        }

        /// <summary>
        /// Returns the user's location rows from uspUserLocationGet, keyed by FKUserID; the empty
        /// DataSet created first is replaced by the call's result.
        /// </summary>
        public DataSet blGetUserLocation(long UserId)
        {
            DataSet ds = new DataSet();
            ds = GlobalConnection.GetDataSet("uspUserLocationGet", "FKUserID", UserId, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Calls blGeneral.blCheckDuplicate with the base CheckDuplicateSP, passing table, column
        /// name, ERPUserID value, key column and current PKID; blValidate treats a non-empty string
        /// back as a clash.
        /// </summary>
        public string CheckDuplicateERPUser()
        {
            blGeneral blGen = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            string[] _params = { TranTableName, "ERPUserID", dsEmpUser.Transaction[0].ERPUserID, PKIDColumn, GeneralClass.BrironexConvert.ToString(dsEmpUser.Transaction[0].PKID) };
            string x = blGen.blCheckDuplicate(_params, CheckDuplicateSP);
            return x;
        }

        /// <summary>
        /// Same lookup as CheckDuplicateERPUser, but on the MobileNo column.
        /// </summary>
        public string CheckDuplicateMobileNo()
        {
            blGeneral blGen = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            string[] _params = { TranTableName, "MobileNo", dsEmpUser.Transaction[0].MobileNo, PKIDColumn, GeneralClass.BrironexConvert.ToString(dsEmpUser.Transaction[0].PKID) };
            string x = blGen.blCheckDuplicate(_params, CheckDuplicateSP);
            return x;
        }

        /// <summary>
        /// Runs uspUserCheck for an employee id and user type; the returned id starts at 0, and any
        /// value above 0 gives true.
        /// </summary>
        public bool blCheckDuplicate(long EmpId, char Type)
        {
            string[] arrParam = { "FKEmpID", "Type" };
            object[] arrValue = { EmpId, Type };
            object objEmp = 0;

            objEmp = GlobalConnection.ExecuteSPReturnId("uspUserCheck", arrParam, arrValue, objEmp, ConnectionString);

            return (GeneralClass.BrironexConvert.ToInt64(objEmp) > 0);
        }

        /// <summary>
        /// Changes the given user's password through uspChangeUserPassword, passing the configured
        /// PWDExpDays, and returns the procedure's success flag.
        /// </summary>
        public bool blSetPwd(string Password, long UserID)
        {
            string[] paramarray = new string[] { "Pwd", "PKUserID", "PwdExpDays" };
            object[] objvaluearray = new object[] { Password, UserID, objSystemDef.PWDExpDays };

            return GlobalConnection.ExecuteSPReturn("uspChangeUserPassword", paramarray, objvaluearray, ConnectionString);
        }
        /// <summary>
        /// Same procedure, but it sends only PwdExpDays and OnlyExpDate set to true, with no
        /// password or user id.
        /// </summary>
        public bool blSetPwd()
        {
            string[] paramarray = new string[] { "PwdExpDays", "OnlyExpDate" };
            object[] objvaluearray = new object[] { objSystemDef.PWDExpDays, true };

            return GlobalConnection.ExecuteSPReturn("uspChangeUserPassword", paramarray, objvaluearray, ConnectionString);
        }

        /// <summary>
        /// Sets the branch for the logged-in user held in objSystemDef, not for the user loaded in
        /// dsEmpUser.
        /// </summary>
        public void blChengeBranch(long FKBranchID)
        {
            string[] paramarray = new string[] { "FKBranchID", "FKUserID" };
            object[] objvaluearray = new object[] { FKBranchID, objSystemDef.UserID };

            GlobalConnection.ExecuteSP("uspUpdBranchInUser", paramarray, objvaluearray, ConnectionString);
        }

        /// <summary>
        /// Imports each UserModel and returns one UpdateModel per processed item: PKID is the
        /// incoming PKUserID, and ID is either the saved id or 0 together with the messages. Null
        /// or empty input returns an empty list, and an item is skipped without an entry only when
        /// dsEmpUser has no tables.
        /// </summary>
        public List<UpdateModel> DownloadData(List<UserModel> Data)
        {
            List<UpdateModel> lstData = new List<UpdateModel>();
            if (Data != null && Data.Count > 0)
            {

                blGeneral blGen = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                foreach (UserModel objData in Data)
                {
                    string Message = "";
                    if (objData.UserID > 0)
                    {
                        // Existing users are reloaded in edit mode and their UserLoc rows cleared,
                        // so only the incoming locations remain.
                        blGetUniqueData(objData.UserID.GetValueOrDefault(), General.FormMode.Edit);
                        dsEmpUser.UserLoc.Clear();
                    }
                    else
                        blGetUniqueData(objData.UserID.GetValueOrDefault(), General.FormMode.New);

                    // If loading produced no user row, a blank row is added to the first table and
                    // ModeForm is set to New for this item.
                    if (dsEmpUser.Tables.Count > 0 && dsEmpUser.Transaction.Count == 0)
                    {
                        DataRow dr = dsEmpUser.Tables[0].NewRow();
                        dsEmpUser.Tables[0].Rows.Add(dr);
                        dsEmpUser.ExtendedProperties["ModeForm"] = General.FormMode.New;
                    }
                    if (dsEmpUser.Tables.Count > 0 && dsEmpUser.Transaction.Count > 0)
                    {
                        drEmpUserMas drEmpUserMas = dsEmpUser.Transaction[0];
                        drEmpUserMas.UserName = objData.UserName;
                        drEmpUserMas.Pwd = objData.Pwd;
                        drEmpUserMas.Type = GeneralClass.BrironexConvert.ToChar(objData.Type);
                        drEmpUserMas.Employee = objData.Employee;
                        // Single quotes are doubled so the name fits inside the quoted filter; for
                        // example, it's becomes it''s.
                        string employeeFilterValue = (objData.Employee ?? string.Empty).Replace("'", "''");
                        // Type "E" looks the name up in tblEmp_Mas and any other type looks it up
                        // in tblGuestUser_Mas; the first match's id goes into FKEmpID, and with no
                        // match FKEmpID keeps its loaded value, which blValidData rejects when it
                        // is 0 or below.
                        if (objData.Type == "E")
                        {
                            DataSet dsEmpSearch = blGen.blList("tblEmp_Mas", "PKEmpID", "Employee", "Employee", "Employee='" + employeeFilterValue + "'", false, false);
                            if(dsEmpSearch != null && dsEmpSearch.Tables.Count>0 && dsEmpSearch.Tables[0].Rows.Count >0)
                            {
                                drEmpUserMas.FKEmpID = GeneralClass.BrironexConvert.ToInt64(dsEmpSearch.Tables[0].Rows[0]["PKEmpID"]);
                            }
                        }
                        else 
                        { 
                            DataSet dsEmpSearch = blGen.blList("tblGuestUser_Mas", "PKGuestUserID", "GuestUser", "GuestUser", "GuestUser='" + employeeFilterValue + "'", false, false);
                            if (dsEmpSearch != null && dsEmpSearch.Tables.Count > 0 && dsEmpSearch.Tables[0].Rows.Count > 0)
                            {
                                drEmpUserMas.FKEmpID = GeneralClass.BrironexConvert.ToInt64(dsEmpSearch.Tables[0].Rows[0]["PKGuestUserID"]);
                            }
                        }
                        drEmpUserMas.ERPUserID = objData.ERPUserID;
                        drEmpUserMas.MobileNo = objData.MobileNo;
                        drEmpUserMas.Status = GeneralClass.BrironexConvert.ToChar(objData.Status);
                        drEmpUserMas.ExpiryDate = objData.ExpiryDate;
                        // Lock dates are written only when present, so an absent value leaves the
                        // column as it was loaded; nullable counts and ids fall back to 0.
                        if (objData.LockDate.HasValue)
                            drEmpUserMas["LockDate"] = objData.LockDate;
                        drEmpUserMas.LockDays = (long)(objData.LockDays ?? 0);
                        if (objData.RptLockDate.HasValue)
                            drEmpUserMas["RptLockDate"] = objData.RptLockDate;
                        drEmpUserMas.RptLockDays = (long)(objData.RptLockDays ?? 0);
                        drEmpUserMas.AllowSalCrLimit = objData.AllowSalCrLimit;
                        drEmpUserMas.AddCrLimit = objData.AddCrLimit ?? 0;
                        drEmpUserMas.AddCrDays = objData.AddCrDays ?? 0;
                        drEmpUserMas.DefaultSeries = objData.DefaultSeries;
                        drEmpUserMas.RestrictedSeries = objData.RestrictedSeries;
                        drEmpUserMas.FKFormID = objData.FKFormID ?? 0;
                        drEmpUserMas.FKRoleID = objData.FKRoleID ?? 0;
                        drEmpUserMas.PrintCount = objData.PrintCount;
                        drEmpUserMas.RunSchBirthday = objData.BirthAnniv;
                        drEmpUserMas.RunSchTransaction = objData.Transactions;
                        drEmpUserMas.RunSchReports = objData.Reports;
                        drEmpUserMas.RunSchUserDefForm = objData.UserDefineForm;
                        drEmpUserMas.RunSendMail = objData.SendMail;
                        drEmpUserMas.RunSchIntegration = objData.Integration;
                        drEmpUserMas.FKBranchID = objData.FKBranchID ?? 0;
                        drEmpUserMas.MailID = objData.MailID;
                        drEmpUserMas.MailPwd = objData.MailPWD;
                        drEmpUserMas.MailServer = objData.MailServer;
                        // BaseModel helpers turn the message and WhatsApp API settings into
                        // strings before they are stored.
                        drEmpUserMas.MsgAPI = BaseModel.GetMsgAPIString(objData.MsgAPI);
                        drEmpUserMas.WhatsAppAPI = BaseModel.GetWhatsAppAPIString(objData.WhatsAppAPI);
                        drEmpUserMas.MailSign = objData.MailSign;
                        drEmpUserMas.MailVerified = objData.MailVerified;
                        drEmpUserMas.MobileVerified = objData.MobileVerified;
                        // Records the logged-in user as FKUserID on the row.
                        drEmpUserMas.FKUserID = objSystemDef.UserID;

                        // Each incoming location is added as a selected row, which satisfies the
                        // Select=1 check in blValidData; objData.UserLoc must not be null here.
                        foreach (UserLocModel objloc in objData.UserLoc)
                        {
                            drUserLoc drUserLoc = dsEmpUser.UserLoc.GetNewRow();
                            drUserLoc.FKLocationID = objloc.FKLocationID;
                            drUserLoc.Select = true;
                            dsEmpUser.UserLoc.AddRow(drUserLoc);
                        }
                        // Per-user flags go into SysDefault rows keyed by name, with each value
                        // converted to text.
                        SetSysDefValues("AllowProdSelection", GeneralClass.BrironexConvert.ToString(objData.AllowProdSel));
                        SetSysDefValues("EditNoAlias", GeneralClass.BrironexConvert.ToString(objData.EditAlias));
                        SetSysDefValues("EditMRP", GeneralClass.BrironexConvert.ToString(objData.EditMRP));
                        SetSysDefValues("EditDate", GeneralClass.BrironexConvert.ToString(objData.EditDate));
                        SetSysDefValues("EditRate", GeneralClass.BrironexConvert.ToString(objData.EditRate));
                        SetSysDefValues("EditDisc", GeneralClass.BrironexConvert.ToString(objData.EditDisc));
                        SetSysDefValues("EditCashDisc", GeneralClass.BrironexConvert.ToString(objData.EditCashDisc));
                        SetSysDefValues("ReCalcSalRate", GeneralClass.BrironexConvert.ToString(objData.RecalcSaleRate));
                        SetSysDefValues("EditableColor", GeneralClass.BrironexConvert.ToString(objData.EditColor));
                        SetSysDefValues("ReduceDiscFreeQty", GeneralClass.BrironexConvert.ToString(objData.ReduceDiscFreeQty));
                        SetSysDefValues("EditableBatch", GeneralClass.BrironexConvert.ToString(objData.EditBatch));
                        SetSysDefValues("EditDiscForPur", GeneralClass.BrironexConvert.ToString(objData.EditDiscForPur));
                        SetSysDefValues("EditPurDateForPur", GeneralClass.BrironexConvert.ToString(objData.EditDateForPur));
                        SetSysDefValues("EditPurRateForPur", GeneralClass.BrironexConvert.ToString(objData.EditRateForPur));
                        SetSysDefValues("EditSalesPayMode", GeneralClass.BrironexConvert.ToString(objData.EditSalesPayMode));
                        SetSysDefValues("EditPurchasePayMode", GeneralClass.BrironexConvert.ToString(objData.EditPurPayMode));
                        SetSysDefValues("MinOverDueAmt", GeneralClass.BrironexConvert.ToString(objData.MinOverDueAmt));
                        SetSysDefValues("MaxOverDueDays", GeneralClass.BrironexConvert.ToString(objData.MaxOverDueDays));
                        SetSysDefValues("OverDueFlag", GeneralClass.BrironexConvert.ToString(objData.OverDueFlag));
                        SetSysDefValues("EditPromoProdQty", GeneralClass.BrironexConvert.ToString(objData.EditPromoProdQty));
                        SetSysDefValues("AllowProdSelInPurRtn", GeneralClass.BrironexConvert.ToString(objData.AllowProdSelInPurRtn));
                        SetSysDefValues("AllowAddLess", GeneralClass.BrironexConvert.ToString(objData.AllowAddLess));
                        SetSysDefValues("SaleBelowCostRate", GeneralClass.BrironexConvert.ToString(objData.SaleBelowCostRate));
                        // Sets every SysDefault row's state to unchanged after the updates above.
                        dsEmpUser.SysDefault.AcceptChanges();

                        // Validation runs only after all fields and locations are set, because
                        // blValidData reads them; any message blocks the save.
                        dsMessage dsMsg = blValidData();
                        if (dsMsg.Messages.Count == 0)
                        {
                            // An empty Message from blSaveData means success, and the returned id
                            // is reported; otherwise the id is 0 and the error is logged under
                            // DownloadUser.
                            long ID = blSaveData(ref Message);
                            if (string.IsNullOrEmpty(Message))
                                lstData.Add(new UpdateModel { PKID = objData.PKUserID, ID = ID });
                            else
                            {
                                lstData.Add(new UpdateModel { PKID = objData.PKUserID, ID = 0, Message = Message });
                                GlobalError.ErrorHandling(100, null, false, Message, "DownloadUser");
                            }
                        }
                        else
                        {
                            // Validation messages are joined with CRLF into one message, used for
                            // both the result entry and the log.
                            foreach (drMessage dr in dsMsg.Messages)
                                Message += dr.Message + "\r\n";
                            lstData.Add(new UpdateModel { PKID = objData.PKUserID, ID = 0, Message = Message });
                            GlobalError.ErrorHandling(100, null, false, Message, "DownloadUser");
                        }
                    }
                }
            }
            return lstData;
        }

        /// <summary>
        /// Updates the SysDefault row whose SysDefKey matches, or adds one with PKSysDefID and
        /// FKUserID set to 0 when none exists; when several rows match, only the first is updated.
        /// </summary>
        private void SetSysDefValues(string SysDefKey, string SysDefValue)
        {
            DataRow[] drSysDef = dsEmpUser.SysDefault.Select("SysDefKey = '" + SysDefKey + "'");
            if (drSysDef.Length.Equals(0))
            {
                DataRow drNew = dsEmpUser.SysDefault.NewRow();
                drNew["PKSysDefID"] = 0;
                drNew["SysDefKey"] = SysDefKey;
                drNew["SysDefValue"] = SysDefValue;
                drNew["FKUserID"] = 0;
                dsEmpUser.SysDefault.Rows.Add(drNew);
            }
            else
                drSysDef[0]["SysDefValue"] = SysDefValue;
        }
        #endregion


    }
}
