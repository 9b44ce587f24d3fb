/*
 * Maintains branch master records on top of blMaster. SetDefaults runs from both constructors: it
 * creates the typed branch datasets and names the stored procedures, table and key columns that
 * the base class uses to load, save and check duplicates and references. blValidData checks the
 * first Branch_Mas row field by field. Only if every field passes does it ask blLogin to validate
 * the branch password lock and run the name, alias and number duplicate checks. DownloadData runs
 * the whole cycle for each incoming BranchModel: load or create the row, copy the fields, resolve
 * names to IDs, validate and save, collecting one UpdateModel per model.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SystemClass;
using GeneralClass;
using LMSViewModel.Models;
using BrironexDataControls.DataSets;
using BL.Main;

// Module      :  Common UI
// Menu        :  Master
// Form        :  Branch Master
// Purpose     :  To add, modify, delete Branch
// Description :  Program to Insert, Update, Delete Branch data  
                 
namespace BL.CommonUI
{
    /// <summary>
    /// Every read and write goes through row 0 of Branch_Mas, so that row must exist before
    /// validating or saving, either loaded by blGetUniqueData or added as DownloadData does.
    /// </summary>
    class blBranch : blMaster
    {
        /// <summary>
        /// dsBranchList and dsBranch are the same instances as the base class's dsMasterList and
        /// dsMaster, assigned together in SetDefaults, so a change made through either name affects
        /// the same data.
        /// </summary>
        public dsBranch dsBranchList;
        public dsBranch dsBranch;
        /// <summary>
        /// Replaced on each call to blGetAllBranchWithDataBase and returned from it.
        /// </summary>
        private DataSet dsDBBranchList = new DataSet();
        public long nUID = 0;


        #region Constructors

        /// <summary>
        /// Both constructors end in SetDefaults, so the datasets and procedure names are ready
        /// before any other member is used.
        /// </summary>
        public blBranch()
            : base()
        {
            SetDefaults();
        }

        public blBranch(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion Constructors

        #region Methods

        // Defaults for DB
        private void SetDefaults()
        {
            // Initialize Dataset
            dsMasterList = dsBranchList = new dsBranch();
            dsMaster = dsBranch = new dsBranch();

            // Only the editing dataset gets the Tag property; the list dataset is left without it.
            dsBranch.ExtendedProperties["Tag"] = 210;

            // Set Default Value for ClientID
            dsBranch.Branch_Mas.Columns["ClientID"].DefaultValue = objSystemDef.RegSrNo;

            // Set Connection Properties to retrieve Data
            GetDataSP = "uspBranchGetAll";  // Get all records from Table
            GetDataForListSP = "uspBranchGetAll"; // Get all records for List from Table
            SaveDataSP = "uspBranchAddUpd"; // Add/update records In Table
            DeleteDataSP = "uspBranchDelete"; // Delete records 
            TranTableName = "tblBranch_Mas"; // Transaction Table 
            // blValidData reassigns UniqueColumn to "Branch" and then "No" when it reaches its
            // duplicate checks, and leaves it at "No".
            UniqueColumn = "Branch"; // Unique Column for Duplicates 
            PKIDColumn = "PKBranchId"; // Primary Column
            CheckRefrencesSP = "uspBranchDeleteChk"; // Check Refrence before delete
            GetUniqueDataSP = "uspBranchUniqueGet";
            // Called after all the assignments above so the base class picks up the final
            // procedure names and column settings.
            SetSPConnectionProperties();
        }

        /// <summary>
        /// to Validate data
        /// </summary>
        /// <returns>Message box</returns>
        public override dsMessage blValidData()
        {
            // A fresh message set on each call keeps messages from an earlier validation from
            // carrying over.
            dsMessages = new dsMessage();
            // Any field error sets nValid to 0, which skips the database checks below; duplicate
            // findings and password warnings add messages without changing it.
            int nValid = 1;

            // The GSTIN is checked as text against the current system definition; its error is
            // keyed to "GSTIN".
            if (!General.ValidateGSTIN(dsBranch.Branch_Mas[0]["GSTNo"].ToString(), objSystemDef))

            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Invalid GSTIN/UIN Format"), "GSTIN");
                nValid = 0;
            }
            
            //To check whether GST valid date is not less than the GST date
            if (BrironexConvert.ToDateTime(dsBranch.Branch_Mas[0].GSTVDate) < BrironexConvert.ToDateTime(dsBranch.Branch_Mas[0].GSTDate))
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("ValGSTIN"), "GSTIN");
                nValid = 0;
            }
            if (BrironexConvert.ToString(dsBranch.Branch_Mas[0].BranchType) == "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Branch Type"), "Branch");
                nValid = 0;
            }

            // Trim makes a name made only of spaces count as empty.
            if (dsBranch.Branch_Mas[0].Branch.Trim().Length == 0)
            {
                // to check empty branch name
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Branch Name"), "Branch");
                nValid = 0;
            }
            // Only a branch number of exactly 0 is caught by this test.
            if (dsBranch.Branch_Mas[0].No == 0)
            {
                // to check for zero branch no
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("BranNoGrZero"), "Branch No");
                nValid = 0;
            }
            // A missing station ID and the placeholder station "Not Define" give separate
            // messages; the name is only looked at when an ID is set.
            if (dsBranch.Branch_Mas[0].FKStationID == 0)
            {
                // to check empty station
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Station"), "Station");
                nValid = 0;
            }
            else if (dsBranch.Branch_Mas[0].Station == "Not Define")
            {
                blSetErrorMessage(dsMessages, "Please Select Station other than 'Not Define'", "Station");
                nValid = 0;
            }
            if (dsBranch.Branch_Mas[0].Pwd.Trim().Length == 0)
            {
                // to check empty branch password
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Pass"), "Password");
                nValid = 0;
            }

            // The lock and duplicate checks query the database, so they run only when every field
            // check above passed.
            if (nValid == 1)
            {
                // Filled by blValidateLock through ref; when it comes back non-empty it replaces
                // the generic password warning.
                string PrvBranchMsg = "";
                // to validate the branch password lock
                BL.Main.blLogin objLogin = new BL.Main.blLogin(ConnectionString, objSystemDef, objReturnTypes);
                // Name, address, station and password are passed together. On true the duplicate
                // checks run; on false only a warning is added.
                if (objLogin.blValidateLock(dsBranch.Branch_Mas[0].Branch, dsBranch.Branch_Mas[0].Address, dsBranch.Branch_Mas[0].Station, dsBranch.Branch_Mas[0].Pwd, false, ref PrvBranchMsg, General.gblstrVersionNo))
                {
                    // To check duplicate records
                    UniqueColumn = "Branch";
                    if (CheckDuplicate().Length != 0)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyExist", "Branch"),
                            dsBranch.Branch_Mas[0].Branch);
                    }
                    // Unique Alias check will be made if it is mentioned in the branch password
                    if (objSystemDef.UniqueAlias)
                    {
                        // nValid is passed by ref, so the alias check can lower it.
                        CheckDuplicateAlias(dsMessages, ref nValid);
                    }
                }
                else
                {
                    if (PrvBranchMsg != "")
                    {
                        // blSetwrnMess adds a warning, but DownloadData treats any message,
                        // warning or error, as a reason not to save.
                        blSetwrnMess(dsMessages, PrvBranchMsg, "Branch Password");
                    }
                    else
                    {
                        // Message box if data is incoorect
                        blSetwrnMess(dsMessages, GlobalError.GetMessage("BranchPasswordInCorr"),
                            "Branch Password");
                    }
                }
                // to check duplicate branch no
                UniqueColumn = "No";
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyExist", "Branch No."), 
                        BrironexConvert.ToString(dsBranch.Branch_Mas[0].No));
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// The base class loads the record first. For a new record (nUID 0), CreateNewLicRow then
        /// adds licence detail rows. DownloadData writes LicDetail rows 0 to 4, so those rows must
        /// exist after this call.
        /// </summary>
        public override void blGetUniqueData(long nUID, General.FormMode ModeForm)
        {
            base.blGetUniqueData(nUID, ModeForm);
            // The parameter hides the field nUID; the test uses the value passed in.
            if (nUID == 0)
            {
                CreateNewLicRow("FKPartyID");
            }
        }

        /// <summary>
        /// To get All Ed Locations as per Branch Id
        /// </summary>
        /// <param name="PKBranchId">branch id</param>
        /// <returns></returns>
        public DataSet blGetEDILoc(long PKBranchId)
        {
            DataSet dsEDILoc = new DataSet();
            // The procedure result is returned directly; the local dataset created above is
            // overwritten by it.
            return dsEDILoc = SystemClass.GlobalConnection.GetDataSet("uspGetEdILocations", "BranchId",
                PKBranchId, ConnectionString);
        }

        /// <summary>
        /// Same procedure as the overload above, filtered by party and transaction type instead of
        /// branch ID.
        /// </summary>
        public DataSet blGetEDILoc(long PartyID, Char TranType)
        {
            // Parameter names and values are paired by position, so both arrays must keep the same
            // order.
            string[] sParam = { "PartyID", "TranType"};
            object[] oValue = { PartyID, TranType};
            return SystemClass.GlobalConnection.GetDataSet("uspGetEdILocations", sParam, oValue, ConnectionString);
        }
       
        /// <summary>
        /// To Import Branch as per the Divisioon.
        /// </summary>
        /// <param name="dsBranch">dataset</param>
        /// <returns></returns>
        public int blImportBranchDataRow(DataSet dsBranch)
        {
            bool ret;
            long PKVendorId = 0;
            // to store data in case if possible in the Branch_Mas table
            ret = SystemClass.GlobalConnection.SetAddDataXML("uspBranchImport", dsBranch, 'A', PKVendorId, "tblBranch_Mas", ConnectionString) > 0;
            return ret ? 1 : 0;
        }

        public DataSet blGetAllBranchWithDataBase(long UserID)
        {
            dsDBBranchList = SystemClass.GlobalConnection.GetDataSet("uspBranchGetAllWithDataBase","FKUserID", UserID, ConnectionString);
            // Renaming the first result table to Branch_Mas lets callers use the same table name
            // as the typed dataset; at least one result table is expected.
            dsDBBranchList.Tables[0].TableName = "Branch_Mas";
            return dsDBBranchList;
        }

        #endregion

        /// <summary>
        /// Returns an empty list for null or empty input. Otherwise every model adds exactly one
        /// UpdateModel, whether it saved or failed.
        /// </summary>
        public List<UpdateModel> DownloadData(List<BranchModel> Data)
        {
            List<UpdateModel> lst = new List<UpdateModel>();
            if (Data != null && Data.Count > 0)
            {
                // One blGeneral instance is reused for all station, locality and bank name
                // lookups.
                blGeneral objgen = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                foreach (BranchModel model in Data)
                {
                    // Holds either the save error or the joined validation messages for this model
                    // only.
                    string errMessage = "";
                    // A positive BranchID loads the existing record for Modify. A null or
                    // non-positive ID becomes 0 through GetValueOrDefault and starts a new record
                    // in Add mode.
                    if (model.BranchID > 0)
                        blGetUniqueData(model.BranchID.GetValueOrDefault(), General.FormMode.Modify);
                    else
                        blGetUniqueData(model.BranchID.GetValueOrDefault(), General.FormMode.Add);
                    // When no branch row came back (for example, an ID that is not in the table),
                    // a blank row is added to Tables[0], taken to be Branch_Mas, and the mode is
                    // switched to Add.
                    if (dsBranch.Tables.Count > 0 && dsBranch.Branch_Mas.Count == 0)
                    {
                        var obj = dsBranch.Tables[0].NewRow();
                        dsBranch.Tables[0].Rows.Add(obj);
                        dsBranch.ExtendedProperties["ModeForm"] = General.FormMode.Add;
                    }
                    if (dsBranch.Tables.Count > 0 && dsBranch.Branch_Mas.Count > 0)
                    {
                        dsBranch.Branch_Mas[0].BranchType = BrironexConvert.ToChar(model.BranchType);
                        dsBranch.Branch_Mas[0].Branch = model.Branch;
                        dsBranch.Branch_Mas[0].Alias = model.Alias;
                        dsBranch.Branch_Mas[0].No = (long)model.No;
                        dsBranch.Branch_Mas[0].Pwd = model.Pwd;
                        dsBranch.Branch_Mas[0].Address = model.Address;
                        dsBranch.Branch_Mas[0].Station = model.Station;
                        // The name is escaped before going into the filter text, so a station
                        // "A'B" gives Station='A''B'. When nothing matches, FKStationID is left
                        // unchanged.
                        DataSet dsStat = objgen.blList("tblStation_Mas", "PKStationID", "Station", "Station", "Station='" + EscapeSqlValue(model.Station) + "'", false, false);
                        if (dsStat != null && dsStat.Tables.Count > 0 && dsStat.Tables[0].Rows.Count > 0)
                        {
                            dsBranch.Branch_Mas[0].FKStationID = BrironexConvert.ToInt64(dsStat.Tables[0].Rows[0]["PKStationID"]);
                        }
                        dsBranch.Branch_Mas[0].Locality = model.Locality;
                        // Same lookup pattern as for station; only the first matching row's ID is
                        // used.
                        DataSet dsLoc = objgen.blList("tblLocality_Mas", "PKLocalityID", "Locality", "Locality", "Locality='" + EscapeSqlValue(model.Locality) + "'", false, false);
                        if (dsLoc != null && dsLoc.Tables.Count > 0 && dsLoc.Tables[0].Rows.Count > 0)
                        {
                            dsBranch.Branch_Mas[0].FKLocalityID = BrironexConvert.ToInt64(dsLoc.Tables[0].Rows[0]["PKLocalityID"]);
                        }
                        dsBranch.Branch_Mas[0].Pincode = model.Pincode;
                        dsBranch.Branch_Mas[0].Phone1 = model.Phone;
                        dsBranch.Branch_Mas[0].Phone2 = model.Mobile;
                        dsBranch.Branch_Mas[0].Fax = model.Fax;
                        dsBranch.Branch_Mas[0].FKNonSaleableID = model.FKNonSaleableID.GetValueOrDefault();
                        dsBranch.Branch_Mas[0].FKHoldLocationID = model.FKHoldLocationID.GetValueOrDefault();
                        dsBranch.Branch_Mas[0].Email = model.Email;
                        dsBranch.Branch_Mas[0].Website = model.Website;
                        dsBranch.Branch_Mas[0].Contact = model.Contact;
                        dsBranch.Branch_Mas[0].AccountNo = model.AccountNo;
                        // The bank name is resolved to FKBankID the same way; with no match, the
                        // row keeps its current bank ID.
                        DataSet dsBank = objgen.blList("tblBank_Mas", "PKBankID", "Bank", "Bank", "Bank='" + EscapeSqlValue(model.Bank) + "'", false, false);
                        if (dsBank != null && dsBank.Tables.Count > 0 && dsBank.Tables[0].Rows.Count > 0)
                        {
                            dsBranch.Branch_Mas[0].FKBankID = BrironexConvert.ToInt64(dsBank.Tables[0].Rows[0]["PKBankID"]);
                        }
                        dsBranch.Branch_Mas[0].ServerName = model.ServerName;
                        dsBranch.Branch_Mas[0].DataBaseName = model.DataBaseName;
                        dsBranch.Branch_Mas[0].UsrName = model.DBUserName;
                        dsBranch.Branch_Mas[0].DBPassword = model.DBPassword;
                        dsBranch.Branch_Mas[0].EnableParty = model.EnableParty;
                        dsBranch.Branch_Mas[0].WebSocketPort = model.WebSocketPort.GetValueOrDefault();
                        dsBranch.Branch_Mas[0].GSTNo = model.GSTNo;
                        // Null dates are skipped, so the row keeps whatever value it already held.
                        if (model.GSTDate != null)
                            dsBranch.Branch_Mas[0].GSTDate = model.GSTDate;
                        if (model.GSTVDate != null)
                            dsBranch.Branch_Mas[0].GSTVDate = model.GSTVDate;
                        dsBranch.Branch_Mas[0].Composition = model.Composition;
                        if (model.CompIDate != null)
                            dsBranch.Branch_Mas[0].CompIDate = model.CompIDate;
                        if (model.CompVDate != null)
                            dsBranch.Branch_Mas[0].CompVDate = model.CompVDate;

                        dsBranch.Branch_Mas[0].MailID = model.MailID;
                        dsBranch.Branch_Mas[0].MailPwd = model.MailPWD;
                        dsBranch.Branch_Mas[0].MailServer = model.MailServer;
                        dsBranch.Branch_Mas[0].UPI = model.UPI;
                        // The API settings are converted to their stored string form by BaseModel
                        // helpers.
                        dsBranch.Branch_Mas[0].MsgAPI = BaseModel.GetMsgAPIString(model.MsgAPI);
                        dsBranch.Branch_Mas[0].WhatsAppAPI = BaseModel.GetWhatsAppAPIString(model.WhatsAppAPI);
                        dsBranch.Branch_Mas[0].MailSign = model.MailSign;
                        dsBranch.Branch_Mas[0].NoOfUser = model.NoOfUser.GetValueOrDefault();
                        dsBranch.Branch_Mas[0].MastersFromHO = model.MastersFromHO;
                        // The owning user comes from the current system definition, not from the
                        // model.
                        dsBranch.Branch_Mas[0].FKUserID = objSystemDef.UserID;

                        // The licence fields fill five LicDetail rows in a fixed order: TIN, CST,
                        // then License3 to License5. Dates are set by column name only when they
                        // are present.
                        if (model.licence != null)
                        {
                            dsBranch.LicDetail[0].LicNo = model.licence.TINno;
                            if (model.licence.TINIssueDate != null)
                                dsBranch.LicDetail[0]["IssueDate"] = model.licence.TINIssueDate;
                            if (model.licence.TINValidDate != null)
                                dsBranch.LicDetail[0]["ValidTill"] = model.licence.TINValidDate;
                            dsBranch.LicDetail[1].LicNo = model.licence.CSTno;
                            if (model.licence.CSTIssueDate != null)
                                dsBranch.LicDetail[1]["IssueDate"] = model.licence.CSTIssueDate;
                            if (model.licence.CSTValidDate != null)
                                dsBranch.LicDetail[1]["ValidTill"] = model.licence.CSTValidDate;
                            dsBranch.LicDetail[2].LicNo = model.licence.License3;
                            if (model.licence.License3IssueDate != null)
                                dsBranch.LicDetail[2]["IssueDate"] = model.licence.License3IssueDate;
                            if (model.licence.License3ValidDate != null)
                                dsBranch.LicDetail[2]["ValidTill"] = model.licence.License3ValidDate;
                            dsBranch.LicDetail[3].LicNo = model.licence.License4;
                            if (model.licence.License4IssueDate != null)
                                dsBranch.LicDetail[3]["IssueDate"] = model.licence.License4IssueDate;
                            if (model.licence.License4ValidDate != null)
                                dsBranch.LicDetail[3]["ValidTill"] = model.licence.License4ValidDate;
                            dsBranch.LicDetail[4].LicNo = model.licence.License5;
                            if (model.licence.License5IssueDate != null)
                                dsBranch.LicDetail[4]["IssueDate"] = model.licence.License5IssueDate;
                            if (model.licence.License5ValidDate != null)
                                dsBranch.LicDetail[4]["ValidTill"] = model.licence.License5ValidDate;
                        }
                    }
                    dsMessage dsMsg = blValidData();
                    // Any message, including a password warning, stops the save for this model.
                    if (dsMsg.Messages.Count == 0)
                    {
                        // The returned ID is recorded only when errMessage stays empty.
                        long PKID = blSaveData(ref errMessage);
                        if (string.IsNullOrEmpty(errMessage))
                        {
                            // Maps the incoming PKBranchID to the local ID produced by the save.
                            lst.Add(new UpdateModel { PKID = model.PKBranchID, ID = PKID });
                        }
                        else
                        {

                            // ID 0 marks the failure, and the message is also logged under
                            // "DownloadBranch".
                            lst.Add(new UpdateModel { PKID = model.PKBranchID, ID = 0, Message = errMessage });
                            GlobalError.ErrorHandling(100, null, false, errMessage, "DownloadBranch");
                        }
                    }
                    else
                    {
                        foreach (drMessage dr in dsMsg.Messages)
                        {
                            // Each message is followed by CRLF, so messages "A" and "B" give
                            // "A\r\nB\r\n".
                            errMessage += dr.Message + "\r\n";
                        }
                        lst.Add(new UpdateModel { PKID = model.PKBranchID, ID = 0, Message = errMessage });
                        GlobalError.ErrorHandling(100, null, false, errMessage, "DownloadBranch");
                    }
                }
            }
            return lst;
        }

        // Doubles single quotes so a value can be placed inside a quoted SQL literal
        private static string EscapeSqlValue(string value)
        {
            // A null value is returned unchanged; "A'B" becomes "A''B".
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
