/*
 * Validates logins for desktop, web, app and master-company sessions, then loads the signed-in
 * user's settings into the shared objSystemDef and objReturnTypes and into the static SystemClass
 * globals. The main path calls uspValidateLogin through ExecuteSpWithParamaters and checks the
 * registration through blValidateLock or CheckDemo. It then enforces the user, location and branch
 * licence counts, checks the database version, and loads rights, locations, branch data, lock
 * dates and caches. Each rejection that comes after the procedure has accepted the user calls
 * blUpdateLogin before returning a code. Other methods cover logout (blAppClose, blUpdateLogin),
 * backups, counter balances, connection-string upkeep, message-table loading, version reporting to
 * a web service and small checks such as the date-lock password and password strength.
 */
using GeneralClass;
using BrironexDataControls.DataSets;
using SystemClass;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Security.Principal;
using System.Threading;

using static GeneralClass.Reports;

namespace BL.Main
{
    /// <summary>
    /// Shares ConnectionString, objSystemDef and objReturnTypes with blBase. Most methods read or
    /// write those objects or the static SystemClass globals, so any method that reads UserID,
    /// PKLogID, WebServiceUri, RegSrNo or the branch fields gets whatever the last login wrote
    /// there.
    /// </summary>
    class blLogin : blBase
    {
        /// <summary>
        /// Background thread started after a successful password login when AutoBackup is on.
        /// RunBackupDb clears this field after its backup call returns, whether it ran on this
        /// thread or was called directly from blAppClose.
        /// </summary>
        System.Threading.Thread BackupThread;
        /// <summary>
        /// Registration helper. It reads the client registration details into objSystemDef, checks
        /// licence passwords and lists the counted logins.
        /// </summary>
        private blRegistration objRegistration;
        /// <summary>
        /// General helper for system defaults, role checks, return-type lists, the recent-document
        /// and series caches, the word list and database backups.
        /// </summary>
        private blGeneral objGeneral;
        /// <summary>
        /// Form ID taken from the FKFormID of the signed-in user's first Transaction row, set by
        /// either blValidateLogin overload late in a successful login. It stays 0 until then.
        /// </summary>
        public long FKInitFormID = 0;

        /// <summary>
        /// Builds both helpers from the ConnectionString, objSystemDef and objReturnTypes left by
        /// blBase's parameterless constructor.
        /// </summary>
        public blLogin()
        {
            objRegistration = new blRegistration(ConnectionString, objSystemDef, objReturnTypes);
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
        }

        /// <summary>
        /// Gives the same connection string, SystemDef and ReturnTypes to blBase and to both
        /// helpers, so all three work against one database and one settings object.
        /// </summary>
        public blLogin(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            objRegistration = new blRegistration(ConnectionString, objSystemDef, objReturnTypes);
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
        }

        //V1.2
        public long blValidateLogin(string loginName, string password, ref string ErrorMsg, string VersionNo, Boolean IsFromMasterDB = false, Boolean AllowBackup = true)
        {
            // Returns a positive user ID on success. It returns 0 for null input, rejected
            // credentials, a failed master-mode check, too many billing locations, a failed
            // security check, or an inactive or expired user. It returns -1 for the MachineLoged
            // case or a failed branch lock, -2 for a failed registration or exceeded user
            // licences, -3 for an expired password, -4 for a failed version check and -20 for
            // branch logins reported by the location count. Any other negative status from the
            // procedure falls through every branch and is returned unchanged.
            long localUserID = 0;
            // Set by ExecuteSpWithParamaters to the machine ID the procedure returns. It is read
            // only to build the MachineLoged message on status -1.
            string localMachineID = "";
            try
            {
                // Added On 11 Nov 2009  May Not been Synchronized From Setting. 
                SystemClass.General.gbldsCaptions = null;
                // Clears the session caches so data from an earlier login in this process is not
                // reused. The four attribute filters are set to empty DataSets rather than null.
                SystemClass.General.gbldsRights = null;
                SystemClass.General.gbldsRecentDocument = null;
                SystemClass.General.gbldsSalesTax = null;
                SystemClass.General.gbldsPurchaseTax = null;
                SystemClass.General.gbldsWordList = null;
                SystemClass.General.gbldsFilterProduct = null;
                SystemClass.General.gbldsFilterLocation = null;
                SystemClass.General.gbldsFilterSeries = null;
                SystemClass.General.gbldsFilterVendor = null;
                SystemClass.General.gbldsFilterCustomer = null;
                SystemClass.General.gbldsFilterTransaction = null;
                SystemClass.General.gbldsFilterSalesPerson = null;
                SystemClass.General.gbldsFilterAccount = null;
                SystemClass.General.gbldsFilterProdAttribute = new DataSet();
                SystemClass.General.gbldsFilterPartyAttribute = new DataSet();
                SystemClass.General.gbldsFilterAccAttribute = new DataSet();
                SystemClass.General.gbldsFilterVendorAttribute = new DataSet();

                // Loads the message table, or the default messages, before any
                // GlobalError.GetMessage call below looks up a key.
                blGetMsgDtl();
                // Only null is caught here. Empty strings go on to the procedure, and if it
                // rejects them the status is 0.
                if (loginName == null || password == null)
                {
                    ErrorMsg = SystemClass.GlobalError.GetMessage("LogOn");
                    return 0;
                }
                // In master-company mode, the current user, machine and log IDs are copied to the
                // Master fields before the new login overwrites them. The failure paths below and
                // blAppClose use UserIDMaster and PKLogIDMaster to update the master session's
                // login record.
                if (IsFromMasterDB)
                {
                    objSystemDef.UserIDMaster = objSystemDef.UserID;
                    objSystemDef.MachineIDMaster = objSystemDef.MachineID;
                    objSystemDef.PKLogIDMaster = objSystemDef.PKLogID;
                }
                // The status from uspValidateLogin is also written to objSystemDef.UserID. Only
                // some rejection paths reset it, so after a -2 or -20 return the shared UserID
                // still holds the positive ID.
                localUserID = objSystemDef.UserID = ExecuteSpWithParamaters(loginName, password, ref localMachineID, IsFromMasterDB);
                // Status -1 builds the MachineLoged message from the login name and the machine ID
                // returned by the procedure.
                if (localUserID == -1)
                {
                    ErrorMsg = SystemClass.GlobalError.GetMessage("MachineLoged", loginName, localMachineID);
                    // Resets both the local and the shared UserID, so the caller gets 0 while
                    // ErrorMsg carries the MachineLoged text.
                    objSystemDef.UserID = localUserID = 0;
                    return localUserID;
                }
                else if (localUserID == 0)
                {
                    // Status 0 means the procedure rejected the credentials; only the generic
                    // LogOn message is set.
                    ErrorMsg = SystemClass.GlobalError.GetMessage("LogOn");
                    return localUserID;
                }
                else if (localUserID > 0)            //Normal Login
                {
                    // Starts as true, so a master-company login that already has a real
                    // registration password goes straight to the licence checks.
                    Boolean lRegistration = true;
                    if (!IsFromMasterDB)
                    {
                        String lErrorMsg = "";
                        // ReadClientInfo fills objSystemDef's registration fields from the client
                        // info. blValidateLock, given empty branch fields, then checks the main
                        // registration and writes any failure text into ErrorMsg.
                        objRegistration.ReadClientInfo(272, @"\SWILRETAIL.EXE", SystemClass.General.gblstrVerTag, lErrorMsg, false, localUserID);
                        lRegistration = blValidateLock("", "", "", "", true, ref ErrorMsg, VersionNo);
                    }
                    else
                    {
                        // A master-company login checks the demo limit only when no registration
                        // password is set (empty, null or "99999999").
                        if (objSystemDef.RegPassword == "" || objSystemDef.RegPassword == "99999999" || objSystemDef.RegPassword == null)
                        {
                            // CheckDemo also sets RegSrNo to one of the fixed serials, and that
                            // value is read again by the PMEDTL check further down.
                            lRegistration = CheckDemo(ref ErrorMsg);
                            if (!lRegistration)
                            {
                                // Switches back to this company's database settings and clears the
                                // cached global connection string, then updates the login record
                                // using the master log ID.
                                SystemClass.General.GetDatabaseInfo();    //Added On 26 May 2010 For connecting Current / Else Other DB Again
                                SystemClass.GlobalConnection.GlobalConnectionString = "";

                                blUpdateLogin(localUserID, objSystemDef.PKLogIDMaster);
                                localUserID = 0;
                                return localUserID;
                            }
                        }

                    }
                    // A failed registration check ends the login with -2. ErrorMsg keeps whatever
                    // text blValidateLock or CheckDemo set.
                    if (lRegistration == false)
                    {
                        blUpdateLogin(localUserID, 0);
                        localUserID = -2;
                        return localUserID;
                    }
                    else
                    {
                        //V2.6
                        DataSet dsLogin;
                        // blUserCount returns one row per counted login. With NoOfRegUsers 5 and 6
                        // rows the login is refused with -2. With NoOfRegUsers 0 the check is
                        // skipped entirely.
                        dsLogin = objRegistration.blUserCount();
                        long LicenseNoUser = dsLogin.Tables[0].Rows.Count;
                        if (objSystemDef.NoOfRegUsers > 0 && objSystemDef.NoOfRegUsers < LicenseNoUser)
                        {
                            blUpdateLogin(localUserID, 0);
                            // The role flags are filled even on this refused path, before the
                            // master session is restored.
                            objSystemDef.IsAdmin = objGeneral.blCheckUserByID("Store Head", localUserID);
                            objSystemDef.IsInventoryManager = objGeneral.blCheckUserByID("Inventory Manager", localUserID);

                            // In master mode the master session's login record is updated after
                            // the database info is reloaded and the cached connection string is
                            // cleared.
                            if (IsFromMasterDB)
                            {
                                SystemClass.General.GetDatabaseInfo();    //Added On 26 May 2010 For connecting Current / Else Other DB Again
                                SystemClass.GlobalConnection.GlobalConnectionString = "";
                                blUpdateLogin(objSystemDef.UserIDMaster, objSystemDef.PKLogIDMaster);
                            }
                            // Incase No Of User Exceeded then return -2
                            ErrorMsg = SystemClass.GlobalError.GetMessage("ShareLicNode");
                            localUserID = -2;
                            return localUserID;
                        }

                        //V2.0
                        // This Section Added On 08 June 2010. After the Login, Count the Location and Compare with the Licensee. If Employee is crossed the count then not allow to login.
                        if (objSystemDef.NoOfRegLocations > 0)
                        {
                            // Runs only when a location licence count is set; NoOfRegLocations 0
                            // skips both the count and the branch-login check.
                            BL.Inventory.blStockLocation objLocation = new BL.Inventory.blStockLocation(ConnectionString, objSystemDef, objReturnTypes);
                            // blBillingLocationCount puts the billing location count in the first
                            // cell of the first table. When a second table exists, each of its
                            // rows is read as a branch entry with NoOfUser and Branch columns.
                            DataSet ds = objLocation.blBillingLocationCount();
                            int NoOfLocation = GeneralClass.BrironexConvert.ToInt32(ds.Tables[0].Rows[0][0]);
                            // Despite its name, this holds the row count of the second table, not
                            // an ID.
                            long FKLogIDMaster = 0;
                            if (ds.Tables.Count == 2)
                            {
                                FKLogIDMaster = ds.Tables[1].Rows.Count;
                            }
                            // The helper is disposed as soon as its counts are read; ds stays
                            // usable for the branch message below.
                            objLocation.Dispose();
                            objLocation = null;

                            // With NoOfRegLocations 3 and a count of 4, the login is refused with
                            // BillLoc. A count equal to the licence is allowed.
                            if (NoOfLocation > objSystemDef.NoOfRegLocations)
                            {
                                // Incase No Of Location is more then defined Licensee Count
                                ErrorMsg = SystemClass.GlobalError.GetMessage("BillLoc");
                                blUpdateLogin(localUserID, 0);
                                // Same master-session update as on the user-licence path, done
                                // before both the local and the shared UserID are reset to 0.
                                if (IsFromMasterDB)
                                {
                                    SystemClass.General.GetDatabaseInfo();
                                    SystemClass.GlobalConnection.GlobalConnectionString = "";
                                    blUpdateLogin(objSystemDef.UserIDMaster, objSystemDef.PKLogIDMaster);
                                }
                                objSystemDef.UserID = localUserID = 0;
                                return localUserID;
                            }
                            //V1.6
                            if (FKLogIDMaster > 0)
                            {
                                // Any row in the second table returns -20. The message uses the
                                // NoOfUser and Branch values of its first row.
                                ErrorMsg = SystemClass.GlobalError.GetMessage("BrLogin", ds.Tables[1].Rows[0]["NoOfUser"].ToString(), ds.Tables[1].Rows[0]["Branch"].ToString());
                                blUpdateLogin(localUserID, 0);
                                localUserID = -20;
                                return localUserID;
                            }
                        }

                        // Master-mode logins skipped the client-info read earlier and do it here,
                        // after the licence checks.
                        if (IsFromMasterDB)
                        {
                            String lErrorMsg = "";
                            objRegistration.ReadClientInfo(272, @"\SWILRETAIL.EXE", SystemClass.General.gblstrVerTag, lErrorMsg, false, localUserID);
                        }

                        DataSet dsDefaults;
                        // Loads this user's system defaults and copies them into objSystemDef. The
                        // same dataset is reused below to save the current financial dates and to
                        // find the PMEDTL row.
                        dsDefaults = objGeneral.blGetSystemDefault(localUserID);

                        SystemClass.General.SetSysDefToGeneral(dsDefaults, localUserID, objSystemDef);
                        //V3.0
                        if (objSystemDef.CalculateTCS)                          //Check Whether TCS Calculation is allowed or not on Customer Detail at the time of Sales
                        {
                            // The if has an empty body. A password accepted by blCheckPassword
                            // leaves CalculateTCS on, and only a rejected TCS password clears it.
                            if (objRegistration.blCheckPassword(objSystemDef.TCSPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey, "1", "TCS1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand));
                            else objSystemDef.CalculateTCS = false;
                        }
                        //V4.46
                        if (objSystemDef.CalculateTDS)                          //Check Whether TDS Calculation is allowed or not on Customer Detail at the time of Sales
                        {
                            // CalculateTDS and CalculateTDSOnSales are both checked against the
                            // same TDSPWD, so a rejected TDS password clears whichever of the two
                            // flags is on.
                            if (objRegistration.blCheckPassword(objSystemDef.TDSPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey, "1", "TDS1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand));
                            else objSystemDef.CalculateTDS = false;
                        }
                        if (objSystemDef.CalculateTDSOnSales)                          //Check Whether TDS Calculation is allowed or not on Customer Detail at the time of Sales
                        {
                            if (objRegistration.blCheckPassword(objSystemDef.TDSPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey, "1", "TDS1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand));
                            else objSystemDef.CalculateTDSOnSales = false;
                        }
                        // The backup runs on a separate thread while the login carries on. Because
                        // it is a background thread, it does not keep the process alive if the
                        // application exits first.
                        if (AllowBackup)
                        {
                            if (objSystemDef.AutoBackup)
                            {
                                BackupThread = new System.Threading.Thread(new System.Threading.ThreadStart(RunBackupDb));
                                BackupThread.IsBackground = true;
                                BackupThread.Start();
                            }
                        }
                        // When uspGetVersion returns a third table with a row, its SysDefValue
                        // becomes the web service address that blCheckUplodedVerion uses.
                        DataSet dsWS = SystemClass.GlobalConnection.GetDataSet("uspGetVersion", ConnectionString);
                        if (dsWS.Tables.Count > 2 && dsWS.Tables[2].Rows.Count > 0)
                        {
                            objSystemDef.WebServiceUri = BrironexConvert.ToString(dsWS.Tables[2].Rows[0]["SysDefValue"]);
                        }
                        //V1.2
                        if (blCheckVersion(true, localUserID, VersionNo, ref ErrorMsg))
                        {
                            // This user-master helper is used below to load the user's locations
                            // and the user record.
                            blUserMaster objEmpMas = new blUserMaster(ConnectionString, objSystemDef, objReturnTypes);
                            // Loads the user's form rights into the global rights table before the
                            // remaining checks run.
                            blUserRightAccessGet(localUserID);

                            // A normal login reloads the database info here. A master-company
                            // login continues only if the demo check passes (no registration
                            // password) or MultiCompany is 2 or 3. Otherwise this company's
                            // settings are restored and 0 is returned.
                            if (!IsFromMasterDB)
                            {
                                SystemClass.General.GetDatabaseInfo();    //Added On 20 Dec 2009 For connecting Current / Else Other DB Again
                            }
                            else
                            {
                                //V2.0.9     //Added on 26 May 2010 
                                if (objSystemDef.RegPassword == "" || objSystemDef.RegPassword == "99999999" || objSystemDef.RegPassword == null)
                                {
                                    lRegistration = CheckDemo(ref ErrorMsg);
                                }
                                else if (objSystemDef.MultiCompany != 2 && objSystemDef.MultiCompany != 3)  //V1.9
                                {
                                    // The whole sentence is passed to GetMessage as its lookup
                                    // key.
                                    ErrorMsg = SystemClass.GlobalError.GetMessage("Please mark company as Associated Co. to enable Login from Master Co.");
                                    lRegistration = false;
                                }
                                // Only this failure path calls blUpdateLogin with log ID 0, which
                                // falls back to the current PKLogID.
                                if (!lRegistration)
                                {
                                    SystemClass.General.GetDatabaseInfo();    //Added On 26 May 2010 For connecting Current / Else Other DB Again
                                    SystemClass.GlobalConnection.GlobalConnectionString = "";

                                    blUpdateLogin(localUserID, 0);
                                    localUserID = 0;
                                    return localUserID;
                                }

                            }

                            // Each row with a positive FKBranchID whose name, address or station
                            // differs from the registration is compared after Trim and ToUpper, so
                            // " abc store " equals "ABC STORE". Such a row must pass
                            // blValidateLock.
                            SystemClass.General.gbldsUserLocation = objEmpMas.blGetUserLocation(localUserID);
                            if (SystemClass.General.gbldsUserLocation != null && SystemClass.General.gbldsUserLocation.Tables.Count > 0)
                            {
                                if (SystemClass.General.gbldsUserLocation.Tables[0].Rows.Count > 0)
                                {
                                    foreach (DataRow drBranch in SystemClass.General.gbldsUserLocation.Tables[0].Rows)
                                    {
                                        if (GeneralClass.BrironexConvert.ToInt64(drBranch["FKBranchID"]) > 0)
                                        {
                                            if (GeneralClass.BrironexConvert .ToString(objSystemDef.RegTo).Trim().ToUpper()  != GeneralClass.BrironexConvert.ToString(drBranch["BranchName"]).Trim().ToUpper() ||
                                               GeneralClass.BrironexConvert.ToString(objSystemDef.RegAddress).Trim().ToUpper() != GeneralClass.BrironexConvert.ToString(drBranch["BranchAddress"]).Trim().ToUpper() ||
                                                GeneralClass.BrironexConvert.ToString(objSystemDef.RegStation).Trim().ToUpper() != GeneralClass.BrironexConvert.ToString(drBranch["BranchStation"]).Trim().ToUpper())

                                            {
                                                // Each differing branch is checked with its own
                                                // name, address, station and stored BranchPassword.
                                                // The first failure returns -1 after blUpdateLogin,
                                                // and later rows are not checked.
                                                if (!blValidateLock(GeneralClass.BrironexConvert.ToString(drBranch["BranchName"]), GeneralClass.BrironexConvert.ToString(drBranch["BranchAddress"]), GeneralClass.BrironexConvert.ToString(drBranch["BranchStation"]), GeneralClass.BrironexConvert.ToString(drBranch["BranchPassword"]), true, ref ErrorMsg, VersionNo))
                                                {
                                                    blUpdateLogin(localUserID, 0);
                                                    localUserID = -1;
                                                    return localUserID;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Captions are loaded only when the caption master is enabled;
                            // otherwise gbldsCaptions stays null from the reset at the start.
                            if (objSystemDef.UseCaptionMaster)
                            {
                                SystemClass.General.gbldsCaptions = objGeneral.blGetSysCaptions();
                            }

                            // The home currency name falls back to "Rs." when no currency is set
                            // (HomeCurrency 0 or less) or when the lookup finds no Currency_Mas
                            // row.
                            if (objSystemDef.HomeCurrency > 0)
                            {
                                BL.CommonUI.blCurrency objCurrency = new BL.CommonUI.blCurrency(ConnectionString, objSystemDef, objReturnTypes);
                                objCurrency.blGetUniqueData(objSystemDef.HomeCurrency, SystemClass.General.FormMode.Modify);
                                if (objCurrency.dsCurrency.Currency_Mas.Count > 0)
                                {
                                    objSystemDef.HomeCurrencyName = objCurrency.dsCurrency.Currency_Mas[0].Currency;
                                }
                                else
                                {
                                    objSystemDef.HomeCurrencyName = "Rs.";
                                }
                            }
                            else
                            {
                                objSystemDef.HomeCurrencyName = "Rs.";
                            }
                            // The name, password and ID are stored here only after the
                            // registration, licence, version and branch checks have passed.
                            // objGeneral's SystemDef gets the ID as well.
                            objSystemDef.UserName = loginName;
                            objSystemDef.UserPassword = password;
                            objSystemDef.UserID = localUserID;
                            objGeneral.objSystemDef.UserID = localUserID;

                            // Each role flag comes from objGeneral.blCheckUserByID, which looks up
                            // this user against the given role name.
                            objSystemDef.IsAdmin = objGeneral.blCheckUserByID("Store Head", localUserID);
                            objSystemDef.IsPurchaseManager = objGeneral.blCheckUserByID("Purchase Manager", localUserID);
                            objSystemDef.IsInventoryManager = objGeneral.blCheckUserByID("Inventory Manager", localUserID);

                            // Refreshes the shared ReturnTypes IDs and names from this database
                            // for the session.
                            SetReturnType();

                            // Runs only when a company name is loaded; it sends the company name,
                            // the company address and the registration station to uspUpdateSysDef.
                            if (objSystemDef.CompanyName != null)
                            {
                                String[] paramArray = { "@Name", "@Address", "@Station" };
                                object[] valueArray = { objSystemDef.CompanyName, objSystemDef.CompanyAdd, objSystemDef.RegStation };

                                Boolean flag = SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateSysDef", paramArray, valueArray, ConnectionString);
                            }

                            //Added On 24 March 2012
                            //Set the accounting Process Date To Login Date
                            BrironexDataControls.DataSets.dsSysDefaults dsSysDefToSave = new BrironexDataControls.DataSets.dsSysDefaults();
                            // The current from/to dates are saved as M/D/YYYY without zero
                            // padding, so month 4, day 7 gives "4/7/" followed by the year. An
                            // existing row for this user is copied with its PKSysDefID; otherwise
                            // a new row with PKSysDefID 0 is added. Writing drs[0] also changes
                            // the row inside dsDefaults.
                            DataRow[] drs = dsDefaults.Tables[0].Select("SysDefKey = 'CurrFRDate' And FKUserID = " + localUserID.ToString());
                            if (drs.Length != 0)
                            {
                                drs[0]["SysDefValue"] = objSystemDef.CurrFRDate.Month.ToString() + "/" + objSystemDef.CurrFRDate.Day.ToString() + "/" + objSystemDef.CurrFRDate.Year.ToString();
                                dsSysDefToSave.Tables[0].Rows.Add(drs[0].ItemArray);
                            }
                            else
                            {
                                DataRow drNew = dsSysDefToSave.Tables[0].NewRow();
                                drNew["PKSysDefID"] = 0;
                                drNew["SysDefKey"] = "CurrFRDate";
                                drNew["SysDefValue"] = objSystemDef.CurrFRDate.Month.ToString() + "/" + objSystemDef.CurrFRDate.Day.ToString() + "/" + objSystemDef.CurrFRDate.Year.ToString();
                                drNew["FKUserID"] = localUserID;
                                dsSysDefToSave.Tables[0].Rows.Add(drNew);
                            }
                            // Same save as above for CurrTODate; both rows go into the one
                            // dsSysDefToSave table.
                            drs = dsDefaults.Tables[0].Select("SysDefKey = 'CurrTODate' And FKUserID = " + localUserID.ToString());
                            if (drs.Length != 0)
                            {
                                drs[0]["SysDefValue"] = objSystemDef.CurrTODate.Month.ToString() + "/" + objSystemDef.CurrTODate.Day.ToString() + "/" + objSystemDef.CurrTODate.Year.ToString();
                                dsSysDefToSave.Tables[0].Rows.Add(drs[0].ItemArray);
                            }
                            else
                            {
                                DataRow drNew = dsSysDefToSave.Tables[0].NewRow();
                                drNew["PKSysDefID"] = 0;
                                drNew["SysDefKey"] = "CurrTODate";
                                drNew["SysDefValue"] = objSystemDef.CurrTODate.Month.ToString() + "/" + objSystemDef.CurrTODate.Day.ToString() + "/" + objSystemDef.CurrTODate.Year.ToString();
                                drNew["FKUserID"] = localUserID;
                                dsSysDefToSave.Tables[0].Rows.Add(drNew);
                            }

                            // AcceptChanges marks the added rows Unchanged before the table is
                            // handed to blSetOnlySysDefault.
                            dsSysDefToSave.AcceptChanges();
                            // UserID is set again just before the save, since blSetOnlySysDefault
                            // receives only the dataset and a flag.
                            objSystemDef.UserID = localUserID;
                            objGeneral.blSetOnlySysDefault(dsSysDefToSave, false);

                            String strSrNo = "";
                            String strEntryNo = "";
                            DateTime dtLockDate;
                            string lServerDate = "";

                            // The PMEDTL value decrypts to three fields separated by '/': a
                            // serial, an entry number and a date written as ddMMyyyy. Fewer than
                            // three fields makes the indexing below throw, and the catch then logs
                            // and rethrows.
                            drs = dsDefaults.Tables[0].Select("SysDefKey = 'PMEDTL' ");
                            if (drs.Length != 0)
                            {
                                String lsMessage = GeneralClass.AESEncryption.Decrypt(drs[0]["SysDefValue"].ToString());
                                string[] sysMsgS = lsMessage.Split('/');

                                strSrNo = sysMsgS[0];
                                strEntryNo = sysMsgS[1];
                                // The Substring calls turn "ddMMyyyy" into "yyyy/MM/dd" before
                                // Convert.ToDateTime parses it, so the third field must hold eight
                                // characters in exactly that order.
                                dtLockDate = Convert.ToDateTime(sysMsgS[2].Substring(4, 4) + "/" + sysMsgS[2].Substring(2, 2) + "/" + sysMsgS[2].Substring(0, 2));

                                String[] spParamsM = { "LockDate" };
                                object[] spValuesM = { dtLockDate };
                                DataSet dsTemp = null;
                                // The lock record is rewritten when it carries one of the fixed
                                // serials R99999, S99999 or E99999, or an X or Y prefix, that the
                                // current RegSrNo does not match. It is also rewritten when its
                                // entry number is empty.
                                if (((strSrNo == "R99999" && objSystemDef.RegSrNo != "R99999") || (strSrNo == "S99999" && objSystemDef.RegSrNo != "S99999")
                                    || (strSrNo == "E99999" && objSystemDef.RegSrNo != "E99999") || strSrNo.StartsWith("X") && !objSystemDef.RegSrNo.StartsWith("X")
                                    || strSrNo.StartsWith("Y") && !objSystemDef.RegSrNo.StartsWith("Y")) || (strEntryNo == "" || strEntryNo == null))
                                {
                                    // Called without parameters, uspGetFYLastEntryNo supplies the
                                    // entry number for the new record. The record is stored as
                                    // RegSrNo/entry/ddMMyyyy, encrypted and saved by
                                    // uspFYLockAddUpd, and strSrNo then takes RegSrNo so the
                                    // serial comparison below matches.
                                    dsTemp = SystemClass.GlobalConnection.GetDataSet("uspGetFYLastEntryNo", null, null, ConnectionString);
                                    if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                                    {
                                        strEntryNo = dsTemp.Tables[0].Rows[0]["EntryNo"].ToString();
                                    }

                                    string EntryMsg1 = objSystemDef.RegSrNo + "/" + strEntryNo + "/" + dtLockDate.ToString("ddMMyyyy");
                                    EntryMsg1 = GeneralClass.AESEncryption.Encrypt(EntryMsg1);
                                    String[] spParamsM1 = { "FYLock" };
                                    object[] spValuesM1 = { EntryMsg1 };
                                    SystemClass.GlobalConnection.ExecuteSP("uspFYLockAddUpd", spParamsM1, spValuesM1, ConnectionString);

                                    strSrNo = objSystemDef.RegSrNo;
                                }

                                spParamsM = new String[] { "LockDate" };
                                spValuesM = new object[] { dtLockDate };
                                // This call passes the lock date; the EntryNo it returns for that
                                // date is kept in lServerDate.
                                dsTemp = SystemClass.GlobalConnection.GetDataSet("uspGetFYLastEntryNo", spParamsM, spValuesM, ConnectionString);
                                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                                {
                                    lServerDate = dsTemp.Tables[0].Rows[0]["EntryNo"].ToString();
                                }


                                // Only registrations outside the fixed and X/Y serials are
                                // checked. They fail with SecChkFail and return 0 when the stored
                                // serial differs from RegSrNo, or when the entry numbers differ
                                // and the server did not return "A0".
                                if ((objSystemDef.RegSrNo != "R99999") && (objSystemDef.RegSrNo != "S99999")
                                    && (objSystemDef.RegSrNo != "E99999") && !objSystemDef.RegSrNo.StartsWith("X")
                                    && !objSystemDef.RegSrNo.StartsWith("Y"))
                                {
                                    if (strSrNo != objSystemDef.RegSrNo || (strEntryNo != lServerDate && lServerDate != "A0"))
                                    {
                                        ErrorMsg = SystemClass.GlobalError.GetMessage("SecChkFail");
                                        blUpdateLogin(localUserID, 0);
                                        localUserID = 0;
                                        return localUserID;
                                    }
                                }
                            }
                            else
                            {
                                // Without a PMEDTL row, the lock record is created for the day
                                // before CurrFRDate, using the entry number the server reports for
                                // that day, and that day becomes dtLockDate.
                                string[] spParamsM = { "LockDate" };
                                object[] spValuesM = { objSystemDef.CurrFRDate.AddDays(-1) };
                                DataSet dsTemp = SystemClass.GlobalConnection.GetDataSet("uspGetFYLastEntryNo", spParamsM, spValuesM, ConnectionString);
                                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                                {
                                    lServerDate = dsTemp.Tables[0].Rows[0]["EntryNo"].ToString();
                                }

                                string EntryMsg1 = objSystemDef.RegSrNo + "/" + lServerDate + "/" + objSystemDef.CurrFRDate.AddDays(-1).ToString("ddMMyyyy");
                                EntryMsg1 = GeneralClass.AESEncryption.Encrypt(EntryMsg1);
                                String[] spParamsM1 = { "FYLock" };
                                object[] spValuesM1 = { EntryMsg1 };
                                SystemClass.GlobalConnection.ExecuteSP("uspFYLockAddUpd", spParamsM1, spValuesM1, ConnectionString);
                                dtLockDate = objSystemDef.CurrFRDate.AddDays(-1);
                            }

                            // The local keeps the helper's dataset reference taken before
                            // blGetUniqueData runs. Reading it afterwards assumes the call fills
                            // that same instance rather than replacing it.
                            BrironexDataControls.DataSets.dsEmployeeUserMas dsEmpUser = objEmpMas.dsEmpUser;
                            objEmpMas.blGetUniqueData(localUserID, SystemClass.General.FormMode.Modify);
                            // dtTemp is the user record's first table. Its row 0 supplies the
                            // series, branch, lock-date, status and expiry fields read further
                            // down, so the user must have a row there.
                            DataTable dtTemp = dsEmpUser.Tables[0];

                            objSystemDef.MultiLocation = false;
                            if (dsEmpUser != null)
                            {
                                // The scheduler, mail and integration permissions all come from
                                // the first Transaction row of the user record.
                                objSystemDef.AllowBirthday = dsEmpUser.Transaction[0].RunSchBirthday;
                                objSystemDef.AllowTransaction = dsEmpUser.Transaction[0].RunSchTransaction;
                                objSystemDef.AllowReports = dsEmpUser.Transaction[0].RunSchReports;
                                objSystemDef.AllowUserDefine = dsEmpUser.Transaction[0].RunSchUserDefForm;
                                objSystemDef.AllowSendMail = dsEmpUser.Transaction[0].RunSendMail;
                                objSystemDef.AllowThirdParty = dsEmpUser.Transaction[0].RunSchIntegration;//Added on 18 Jun 2015
                                FKInitFormID = dsEmpUser.Transaction[0].FKFormID;              //Set the FormID which user wants to initially display on login for 3rd party application

                                // Location fields are rebuilt only when the user has UserLoc rows.
                                // With none, the default location and location lists keep whatever
                                // values an earlier session left in objSystemDef.
                                if (dsEmpUser.Tables["UserLoc"].Rows.Count > 0)
                                {
                                    //V2.0 Added on 02 Mar 2010
                                    objSystemDef.UserDefLocationID = 0;
                                    objSystemDef.UserDefLocation = "";
                                    objSystemDef.UserLocation = null;
                                    objSystemDef.UserLocationID = null;

                                    //Get the locations which user can access
                                    DataRow[] drs1 = dsEmpUser.Tables["UserLoc"].Select("Select=true");
                                    // Counts the selected locations with a positive ID, excluding
                                    // the non-salable, hold and in-transit locations. For example,
                                    // selected IDs 3, 5 and the hold location give 2.
                                    objSystemDef.UserLocationCount = GeneralClass.BrironexConvert.ToInt32(dsEmpUser.Tables["UserLoc"].Compute("Count(FKLocationID)", "Select=true And FKLocationID > 0 And FKLocationID <> " + objSystemDef.NonSalableStockLoc.ToString() + "And FKLocationID <> " + objSystemDef.HoldStockLoc.ToString() + "And FKLocationID <> " + objSystemDef.InTransitStockLoc.ToString()));
                                    // Builds comma-led lists and strips the first comma
                                    // afterwards. Selected rows "Main" (7) and "Store" (12) give
                                    // "Main,Store" and "7" and "12" each padded to 12 characters,
                                    // so the ID list holds fixed-width entries.
                                    for (int i = 0; i < drs1.Length; i++)
                                    {
                                        objSystemDef.UserLocation = objSystemDef.UserLocation + "," + BrironexConvert.ToString(drs1[i]["StockLocation"]);
                                        objSystemDef.UserLocationID = objSystemDef.UserLocationID + "," + BrironexConvert.ToString(drs1[i]["FKLocationID"]).PadRight(12, ' ');

                                        // The default location is the first selected row with a
                                        // positive ID that is not the non-salable, hold or
                                        // in-transit location. Later rows cannot replace it once
                                        // it is set.
                                        if (objSystemDef.UserDefLocationID == 0 && GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]) > 0
                                            && GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]) != objSystemDef.NonSalableStockLoc
                                                && GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]) != objSystemDef.HoldStockLoc
                                                    && GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]) != objSystemDef.InTransitStockLoc)
                                        {
                                            objSystemDef.UserDefLocationID = GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]);
                                            objSystemDef.UserDefLocation = BrironexConvert.ToString(drs1[i]["StockLocation"]);
                                        }
                                    }
                                    if (objSystemDef.UserLocation != null)
                                    {
                                        // Removes the leading comma; this runs only when at least
                                        // one selected row built the lists.
                                        objSystemDef.UserLocation = objSystemDef.UserLocation.Substring(1, objSystemDef.UserLocation.Length - 1);
                                        objSystemDef.UserLocationID = objSystemDef.UserLocationID.Substring(1, objSystemDef.UserLocationID.Length - 1);
                                    }
                                    //V1.3 Added on 30 Apr 2010 (i+x)
                                    if (dsEmpUser.Tables["UserLoc"].Select("Select = true And FKBranchID<>" + dsEmpUser.Tables["UserLoc"].Rows[0]["FKBranchID"]?.ToString()).Length != 0)
                                    {
                                        // MultiLocation is set when any selected row has a branch
                                        // different from the first UserLoc row's branch. That
                                        // first row need not be selected itself.
                                        objSystemDef.MultiLocation = true;
                                    }
                                    else
                                    {
                                        objSystemDef.MultiLocation = false;
                                    }
                                }
                                //ERPUserID
                                if (string.IsNullOrWhiteSpace(dsEmpUser.Transaction[0].ERPUserID) && string.IsNullOrWhiteSpace(dsEmpUser.Transaction[0].MobileNo))
                                {
                                    // Adds a ~UPDUSERID~ marker when the user has neither an ERP
                                    // user ID nor a mobile number. For database version 3.2.13 the
                                    // marker gives the days left in a 30-day window, so 26 days
                                    // after DATE_MODIFIED the text becomes "~UPDUSERID~@04". After
                                    // 30 days, or on any other version, it becomes the BLOCK form.
                                    // These later values replace ErrorMsg instead of appending to
                                    // it.
                                    ErrorMsg = ErrorMsg + "~UPDUSERID~";
                                    DataSet dsdate = SystemClass.GlobalConnection.GetDataSet("uspGetVersion", ConnectionString);
                                    if (dsdate != null && dsdate.Tables.Count > 0 && dsdate.Tables[0].Rows.Count > 0)
                                    {
                                        string VerName = dsdate.Tables[0].Rows[0]["VerName"].ToString();
                                        DateTime dt = BrironexConvert.ToDateTime(dsdate.Tables[0].Rows[0]["DATE_MODIFIED"]);
                                        if (VerName.Substring(0, 6) == "3.2.13")
                                        {
                                            if (DateTime.Now.Date.Subtract(dt.Date) > TimeSpan.FromDays(30))
                                            {
                                                ErrorMsg = "~UPDUSERID~BLOCK~";
                                            }
                                            else
                                                ErrorMsg = "~UPDUSERID~@" + (30 - DateTime.Now.Date.Subtract(dt.Date).Days).ToString().PadLeft(2, '0');
                                        }
                                        else
                                        {
                                            ErrorMsg = "~UPDUSERID~BLOCK~";
                                        }

                                    }
                                }
                            }


                            // Loads the recent-document, series, discount-type, walk-in and
                            // word-list caches for the new session. blAppClose later saves the
                            // word list back.
                            objGeneral.blRecentDocumentGet();
                            objGeneral.blTranLastSeriesGet();
                            objGeneral.blTranLastDiscTypeGet();
                            objGeneral.blDistinctRecentGet();
                            objGeneral.blGetWalkInDetail();
                            SystemClass.General.gbldsWordList = objGeneral.blGetWordList();

                            //V1.4 Added on 09 Mar 2010
                            SystemClass.General.gbldsWordList.Tables[0].Columns["ModeForm"].DefaultValue = 0;

                            // Both lock dates start at MinValue, so a user without a LockDate
                            // keeps no lock window of their own.
                            objSystemDef.LockDate = System.DateTime.MinValue;
                            objSystemDef.LockDateMax = System.DateTime.MinValue;
                            objSystemDef.DefaultSeries = BrironexConvert.ToString(dtTemp.Rows[0]["DefaultSeries"]).Trim();
                            objSystemDef.RestrictedSeries = BrironexConvert.ToString(dtTemp.Rows[0]["RestrictedSeries"]);
                            objSystemDef.BranchType = BrironexConvert.ToString(dtTemp.Rows[0]["BranchType"]);
                            // The branch name, station, address and station ID come from the user
                            // record only outside master mode; a master-company login keeps the
                            // values already in objSystemDef.
                            if (!IsFromMasterDB)    //Added on 05 Jun 2010, Incase Authorized user, Else No Changes
                            {
                                objSystemDef.BranchName = BrironexConvert.ToString(dtTemp.Rows[0]["Branch"]);
                                objSystemDef.BranchStation = BrironexConvert.ToString(dtTemp.Rows[0]["BranchStation"]);
                                objSystemDef.BranchAdd = BrironexConvert.ToString(dtTemp.Rows[0]["BranchAdd"]);
                                objSystemDef.FKBranchStationID = BrironexConvert.ToInt64(dtTemp.Rows[0]["FKBranchStationID"]); //V3.6 FKBranchStation
                            }
                            objSystemDef.BranchContact1 = BrironexConvert.ToString(dtTemp.Rows[0]["BranchContact1"]);
                            objSystemDef.BranchContact2 = BrironexConvert.ToString(dtTemp.Rows[0]["BranchContact2"]);    //V1.9
                            objSystemDef.BranchLIC1 = BrironexConvert.ToString(dtTemp.Rows[0]["BranchLIC1"]);
                            objSystemDef.BranchGSTIN = BrironexConvert.ToString(dtTemp.Rows[0]["BranchGST"]);                //V3.0
                            // An empty GST date becomes MinValue instead of being converted.
                            objSystemDef.BranchGSTDate = (string.IsNullOrWhiteSpace(dtTemp.Rows[0]["BranchGSTDate"].ToString())) ? DateTime.MinValue : BrironexConvert.ToDateTime(dtTemp.Rows[0]["BranchGSTDate"]);                //V3.0
                            objSystemDef.BranchComposition = BrironexConvert.ToBoolean(dtTemp.Rows[0]["BranchComposition"]);                //V3.0
                            // The composition dates are set only when present, so an empty value
                            // leaves any earlier value in place.
                            if (!String.IsNullOrEmpty(BrironexConvert.ToString(dtTemp.Rows[0]["BranchCompIDate"]))) objSystemDef.BranchCompIDate = BrironexConvert.ToDateTime(dtTemp.Rows[0]["BranchCompIDate"]);
                            if (!String.IsNullOrEmpty(BrironexConvert.ToString(dtTemp.Rows[0]["BranchCompVDate"]))) objSystemDef.BranchCompVDate = BrironexConvert.ToDateTime(dtTemp.Rows[0]["BranchCompVDate"]);
                            objSystemDef.BranchPincode = BrironexConvert.ToString(dtTemp.Rows[0]["BranchPincode"]);            //V2.0
                            objSystemDef.BranchAlias = BrironexConvert.ToString(dtTemp.Rows[0]["BranchAlias"]);            //V1.9
                            objSystemDef.BranchNo = BrironexConvert.ToInt64(dtTemp.Rows[0]["BranchNo"]);                      //V1.9
                            //V1.9.2
                            objSystemDef.BranchEmail = BrironexConvert.ToString(dtTemp.Rows[0]["BranchEmail"]);
                            objSystemDef.BranchPAN = BrironexConvert.ToString(dtTemp.Rows[0]["BranchPAN"]);                      //V4.1
                            objSystemDef.EnableParty = BrironexConvert.ToBoolean(dtTemp.Rows[0]["EnableParty"]);                  //V3.6
                            objSystemDef.WebSocketPort = BrironexConvert.ToInt32(dtTemp.Rows[0]["WebSocketPort"]);                       //V3.7
                            objSystemDef.PrintCount = (int)BrironexConvert.ToInt16(dtTemp.Rows[0]["PrintCount"]);                         //V4.0
                            objSystemDef.MastersFromHO = BrironexConvert.ToBoolean(dtTemp.Rows[0]["MastersFromHO"]);             //V3.5
                            objSystemDef.ERPUserID = BrironexConvert.ToString(dtTemp.Rows[0]["ERPUserID"]);                      //V4.0.1
                            if (dtTemp.Rows[0]["LockDate"].ToString() != "")
                            {
                                objSystemDef.LockDate = GeneralClass.BrironexConvert.ToDateTime(dtTemp.Rows[0]["LockDate"]);
                            }
                            // LockDays widens the lock date both ways: LockDate 10 with LockDays 3
                            // gives LockDate 7 and LockDateMax 13. A LockDays text of "0" skips
                            // the window and leaves UserLockDays unchanged.
                            if (objSystemDef.LockDate != System.DateTime.MinValue && dtTemp.Rows[0]["LockDays"].ToString() != "0")
                            {
                                objSystemDef.LockDateMax = objSystemDef.LockDate.AddDays(GeneralClass.BrironexConvert.ToInt64(dtTemp.Rows[0]["LockDays"]));
                                objSystemDef.LockDate = objSystemDef.LockDate.AddDays(GeneralClass.BrironexConvert.ToInt64(dtTemp.Rows[0]["LockDays"]) * -1);
                                // ' incase Locking days is 5 days Min Date = Lock Date - LockDays, Max Date = Lock date + 5 Days.
                                objSystemDef.UserLockDays = GeneralClass.BrironexConvert.ToInt32(dtTemp.Rows[0]["LockDays"]);       //V1.8.2
                            }
                            // The lock date from the PMEDTL record is a floor. If the user's
                            // window starts on day 7 but dtLockDate is day 9, LockDate becomes day
                            // 9.
                            if (objSystemDef.LockDate < dtLockDate) //Added On 16 Jul 2012
                            {
                                objSystemDef.LockDate = dtLockDate;
                            }

                            // The report lock dates follow the same window rule as the entry lock.
                            // Here, though, a missing date or zero days also resets RptLockDateMax
                            // and UserRptLockDays.
                            if (dtTemp.Rows[0]["RptLockDate"].ToString() != "")
                            {
                                objSystemDef.RptLockDate = GeneralClass.BrironexConvert.ToDateTime(dtTemp.Rows[0]["RptLockDate"]);
                            }
                            else
                            {
                                objSystemDef.RptLockDate = System.DateTime.MinValue;
                            }
                            if (objSystemDef.RptLockDate != System.DateTime.MinValue && dtTemp.Rows[0]["RptLockDays"].ToString() != "0")
                            {
                                objSystemDef.RptLockDateMax = objSystemDef.RptLockDate.AddDays(GeneralClass.BrironexConvert.ToInt64(dtTemp.Rows[0]["RptLockDays"]));
                                objSystemDef.RptLockDate = objSystemDef.RptLockDate.AddDays(GeneralClass.BrironexConvert.ToInt64(dtTemp.Rows[0]["RptLockDays"]) * -1);
                                // ' incase Locking days is 5 days Min Date = Lock Date - LockDays, Max Date = Lock date + 5 Days.
                                objSystemDef.UserRptLockDays = GeneralClass.BrironexConvert.ToInt32(dtTemp.Rows[0]["RptLockDays"]);      //V4.1
                            }
                            else
                            {
                                objSystemDef.RptLockDateMax = System.DateTime.MinValue;
                                objSystemDef.UserRptLockDays = 0;
                            }

                            // An inactive status ('I') or an expiry date before today sets a
                            // message and returns 0 by falling through to the final return. All
                            // the settings loaded above stay in objSystemDef.
                            if (GeneralClass.BrironexConvert.ToChar(dtTemp.Rows[0]["status"]) == 'I')
                            {
                                ErrorMsg = SystemClass.GlobalError.GetMessage("InActUser");
                                blUpdateLogin(localUserID, 0);
                                localUserID = 0;
                            }
                            else if (GeneralClass.BrironexConvert.ToDateTime(dtTemp.Rows[0]["ExpiryDate"]) < DateTime.Today)
                            {
                                ErrorMsg = SystemClass.GlobalError.GetMessage("ExpUser");
                                blUpdateLogin(localUserID, 0);
                                localUserID = 0;
                            }
                        }
                        else
                        {
                            blUpdateLogin(localUserID, 0);
                            localUserID = -4;
                            return localUserID;
                        }
                    }
                }
                else if (localUserID == -3)//Password Expired
                {


                    // For status -3, the system defaults are loaded only when a registration
                    // serial is already set, and the status is returned as -3.
                    if (!(string.IsNullOrWhiteSpace(objSystemDef.RegSrNo)))
                    {
                        DataSet ds = objGeneral.blGetSystemDefault(localUserID);
                        SystemClass.General.SetSysDefToGeneral(ds, localUserID, objSystemDef);
                    }

                    ErrorMsg = SystemClass.GlobalError.GetMessage("PWDExpired");
                    return localUserID;
                }
            }
            catch (Exception ex)
            {
                // Logs under the GettingData key and rethrows, so callers of this overload must
                // handle the exception themselves.
                SystemClass.GlobalError.ErrorHandling("GettingData", ex, true, ex.Message, "blLogin__blValidateLogin");
                localUserID = 0;
                throw ex;
            }
            return localUserID;
        }

        /// <summary>
        /// Logs in a known user ID without a password; the procedure call is made with OnlyValidate
        /// true and that FKUserID. It runs the same checks as the password overload, with these
        /// differences: no master-company handling, no backup thread, no caption or word-list
        /// loading, and an empty UserPassword. The PMEDTL test looks only at the R and S fixed
        /// serials. An exception is logged, its text put in ErrorMsg and 0 returned, without
        /// rethrowing.
        /// </summary>
        public long blValidateLogin(string loginName, long FKUserID, ref string ErrorMsg, string VersionNo)
        {
            long localUserID;
            string localMachineID = "";

            try
            {
                // An FKUserID of 0 fails at once with the LogOn message and never reaches the
                // procedure.
                if (FKUserID == 0)
                {
                    ErrorMsg = SystemClass.GlobalError.GetMessage("LogOn");
                    return 0;
                }
                // Status codes and objSystemDef.UserID handling match the password overload: -1,
                // 0, -3 or a positive ID.
                localUserID = objSystemDef.UserID = ExecuteSpWithParamaters(loginName, FKUserID, ref localMachineID);
                if (localUserID == -1)
                {
                    ErrorMsg = SystemClass.GlobalError.GetMessage("MachineLoged", loginName, localMachineID);
                    objSystemDef.UserID = localUserID = 0;
                    return localUserID;
                }
                else if (localUserID == 0)
                {
                    ErrorMsg = SystemClass.GlobalError.GetMessage("LogOn");
                    return localUserID;
                }
                else if (localUserID > 0)            //Normal Login
                {
                    // Registration info is read and the main registration is checked for every
                    // login by ID; there is no master-mode branch here.
                    String lErrorMsg = "";
                    objRegistration.ReadClientInfo(272, @"\SWILRETAIL.EXE", SystemClass.General.gblstrVerTag, lErrorMsg, false, localUserID);

                    Boolean lRegistration;
                    lRegistration = blValidateLock("", "", "", "", true, ref ErrorMsg, VersionNo);
                    if (lRegistration == false)
                    {
                        blUpdateLogin(localUserID, 0);
                        localUserID = -2;
                        return localUserID;
                    }
                    else
                    {
                        //V2.6
                        DataSet dsLogin;
                        dsLogin = objRegistration.blUserCount();
                        long LicenseNoUser = dsLogin.Tables[0].Rows.Count;
                        // With NoOfRegUsers 5 and 6 counted logins, this returns -2; with
                        // NoOfRegUsers 0 the check is skipped.
                        if (objSystemDef.NoOfRegUsers > 0 && objSystemDef.NoOfRegUsers < LicenseNoUser)
                        {
                            blUpdateLogin(localUserID, 0);
                            objSystemDef.IsAdmin = objGeneral.blCheckUserByID("Store Head", localUserID);
                            objSystemDef.IsInventoryManager = objGeneral.blCheckUserByID("Inventory Manager", localUserID);
                            // Incase No Of User Exceeded then return -2
                            ErrorMsg = SystemClass.GlobalError.GetMessage("ShareLicNode");
                            localUserID = -2;
                            return localUserID;
                        }

                        //V2.0
                        // This Section Added On 08 June 2010. After the Login, Count the Location and Compare with the Licensee. If Employee is crossed the count then not allow to login.
                        if (objSystemDef.NoOfRegLocations > 0)
                        {
                            BL.Inventory.blStockLocation objLocation = new BL.Inventory.blStockLocation(ConnectionString, objSystemDef, objReturnTypes);
                            DataSet ds = objLocation.blBillingLocationCount();
                            // The first cell holds the billing location count, and a second table
                            // with any row returns -20, as in the password overload.
                            int NoOfLocation = GeneralClass.BrironexConvert.ToInt32(ds.Tables[0].Rows[0][0]);
                            long FKLogIDMaster = 0;
                            if (ds.Tables.Count == 2)
                            {
                                FKLogIDMaster = ds.Tables[1].Rows.Count;
                            }
                            objLocation.Dispose();
                            objLocation = null;

                            // Refuses with BillLoc when the count exceeds the licence, for example
                            // 4 locations against 3.
                            if (NoOfLocation > objSystemDef.NoOfRegLocations)
                            {
                                // Incase No Of Location is more then defined Licensee Count
                                ErrorMsg = SystemClass.GlobalError.GetMessage("BillLoc");
                                blUpdateLogin(localUserID, 0);
                                objSystemDef.UserID = localUserID = 0;
                                return localUserID;
                            }
                            //V1.6
                            if (FKLogIDMaster > 0)
                            {
                                ErrorMsg = SystemClass.GlobalError.GetMessage("BrLogin", ds.Tables[1].Rows[0]["NoOfUser"].ToString(), ds.Tables[1].Rows[0]["Branch"].ToString());
                                blUpdateLogin(localUserID, 0);
                                localUserID = -20;
                                return localUserID;
                            }
                        }

                        DataSet dsDefaults;
                        // The defaults dataset is loaded into objSystemDef and reused below for
                        // the date save and the PMEDTL lookup.
                        dsDefaults = objGeneral.blGetSystemDefault(localUserID);

                        SystemClass.General.SetSysDefToGeneral(dsDefaults, localUserID, objSystemDef);
                        //V4.0
                        if (objSystemDef.CalculateTCS)                          //Check Whether TCS Calculation is allowed or not on Customer Detail at the time of Sales
                        {
                            // As in the password overload, a rejected TCS or TDS password only
                            // clears the matching calculation flag and does not refuse the login.
                            if (objRegistration.blCheckPassword(objSystemDef.TCSPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey, "1", "TCS1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand));
                            else objSystemDef.CalculateTCS = false;
                        }

                        //V4.46
                        if (objSystemDef.CalculateTDS)                          //Check Whether TDS Calculation is allowed or not on Customer Detail at the time of Sales
                        {
                            if (objRegistration.blCheckPassword(objSystemDef.TDSPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey, "1", "TDS1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand));
                            else objSystemDef.CalculateTDS = false;
                        }
                        if (objSystemDef.CalculateTDSOnSales)                          //Check Whether TDS Calculation is allowed or not on Customer Detail at the time of Sales
                        {
                            if (objRegistration.blCheckPassword(objSystemDef.TDSPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey, "1", "TDS1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand));
                            else objSystemDef.CalculateTDSOnSales = false;
                        }

                        // Picks up the web service address from a third result table when one is
                        // returned.
                        DataSet dsws = SystemClass.GlobalConnection.GetDataSet("uspGetVersion", ConnectionString);
                        if (dsws.Tables.Count > 2 && dsws.Tables[2].Rows.Count > 0)
                        {
                            objSystemDef.WebServiceUri = BrironexConvert.ToString(dsws.Tables[2].Rows[0]["SysDefValue"]);
                        }
                        // A failed version check returns -4 after blUpdateLogin; ErrorMsg holds
                        // the version message.
                        if (blCheckVersion(true, localUserID, VersionNo, ref ErrorMsg))
                        {
                            blUserMaster objEmpMas = new blUserMaster(ConnectionString, objSystemDef, objReturnTypes);
                            // Rights are loaded before the branch lock checks, and no
                            // database-info reload happens on this path.
                            blUserRightAccessGet(localUserID);

                            SystemClass.General.gbldsUserLocation = objEmpMas.blGetUserLocation(localUserID);
                            if (SystemClass.General.gbldsUserLocation != null && SystemClass.General.gbldsUserLocation.Tables.Count > 0)
                            {
                                if (SystemClass.General.gbldsUserLocation.Tables[0].Rows.Count > 0)
                                {
                                    foreach (DataRow drBranch in SystemClass.General.gbldsUserLocation.Tables[0].Rows)
                                    {
                                        if (GeneralClass.BrironexConvert.ToInt64(drBranch["FKBranchID"]) > 0)
                                        {
                                            // Branches whose name, address or station differ from
                                            // the registration must pass blValidateLock with their
                                            // own password; the first failure returns -1.
                                            if (GeneralClass.BrironexConvert.ToString(objSystemDef.RegTo).Trim().ToUpper() != GeneralClass.BrironexConvert.ToString(drBranch["BranchName"]).Trim().ToUpper() ||
                                              GeneralClass.BrironexConvert .ToString(objSystemDef.RegAddress).Trim().ToUpper() != GeneralClass.BrironexConvert.ToString(drBranch["BranchAddress"]).Trim().ToUpper() ||
                                                GeneralClass.BrironexConvert.ToString(objSystemDef.RegStation).Trim().ToUpper() != GeneralClass.BrironexConvert.ToString(drBranch["BranchStation"]).Trim().ToUpper())
                                            {
                                                if (!blValidateLock(GeneralClass.BrironexConvert.ToString(drBranch["BranchName"]), GeneralClass.BrironexConvert.ToString(drBranch["BranchAddress"]), GeneralClass.BrironexConvert.ToString(drBranch["BranchStation"]), GeneralClass.BrironexConvert.ToString(drBranch["BranchPassword"]), true, ref ErrorMsg, VersionNo))
                                                {
                                                    blUpdateLogin(localUserID, 0);
                                                    localUserID = -1;
                                                    return localUserID;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The home currency name falls back to "Rs." when no currency is set
                            // or none is found.
                            if (objSystemDef.HomeCurrency > 0)
                            {
                                BL.CommonUI.blCurrency objCurrency = new BL.CommonUI.blCurrency(ConnectionString, objSystemDef, objReturnTypes);
                                objCurrency.blGetUniqueData(objSystemDef.HomeCurrency, SystemClass.General.FormMode.Modify);
                                if (objCurrency.dsCurrency.Currency_Mas.Count > 0)
                                {
                                    objSystemDef.HomeCurrencyName = objCurrency.dsCurrency.Currency_Mas[0].Currency;
                                }
                                else
                                {
                                    objSystemDef.HomeCurrencyName = "Rs.";
                                }
                            }
                            else
                            {
                                objSystemDef.HomeCurrencyName = "Rs.";
                            }
                            objSystemDef.UserName = loginName;
                            // No password is known on this path, so the stored password is set to
                            // an empty string.
                            objSystemDef.UserPassword = "";
                            objSystemDef.UserID = localUserID;
                            objGeneral.objSystemDef.UserID = localUserID;

                            objSystemDef.IsAdmin = objGeneral.blCheckUserByID("Store Head", localUserID);
                            objSystemDef.IsPurchaseManager = objGeneral.blCheckUserByID("Purchase Manager", localUserID);
                            objSystemDef.IsInventoryManager = objGeneral.blCheckUserByID("Inventory Manager", localUserID);

                            SetReturnType();
                            if (objSystemDef.CompanyName != null)
                            {
                                String[] paramArray = { "@Name", "@Address", "@Station" };
                                object[] valueArray = { objSystemDef.CompanyName, objSystemDef.CompanyAdd, objSystemDef.RegStation };

                                Boolean flag = SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateSysDef", paramArray, valueArray, ConnectionString);
                            }

                            //Added On 24 March 2012
                            //Set the accounting Process Date To Login Date
                            BrironexDataControls.DataSets.dsSysDefaults dsSysDefToSave = new BrironexDataControls.DataSets.dsSysDefaults();
                            // Saves the current from/to dates as unpadded M/D/YYYY for this user,
                            // updating the existing row or adding one with PKSysDefID 0.
                            DataRow[] drs = dsDefaults.Tables[0].Select("SysDefKey = 'CurrFRDate' And FKUserID = " + localUserID.ToString());
                            if (drs.Length != 0)
                            {
                                drs[0]["SysDefValue"] = objSystemDef.CurrFRDate.Month.ToString() + "/" + objSystemDef.CurrFRDate.Day.ToString() + "/" + objSystemDef.CurrFRDate.Year.ToString();
                                dsSysDefToSave.Tables[0].Rows.Add(drs[0].ItemArray);
                            }
                            else
                            {
                                DataRow drNew = dsSysDefToSave.Tables[0].NewRow();
                                drNew["PKSysDefID"] = 0;
                                drNew["SysDefKey"] = "CurrFRDate";
                                drNew["SysDefValue"] = objSystemDef.CurrFRDate.Month.ToString() + "/" + objSystemDef.CurrFRDate.Day.ToString() + "/" + objSystemDef.CurrFRDate.Year.ToString();
                                drNew["FKUserID"] = localUserID;
                                dsSysDefToSave.Tables[0].Rows.Add(drNew);
                            }
                            drs = dsDefaults.Tables[0].Select("SysDefKey = 'CurrTODate' And FKUserID = " + localUserID.ToString());
                            if (drs.Length != 0)
                            {
                                drs[0]["SysDefValue"] = objSystemDef.CurrTODate.Month.ToString() + "/" + objSystemDef.CurrTODate.Day.ToString() + "/" + objSystemDef.CurrTODate.Year.ToString();
                                dsSysDefToSave.Tables[0].Rows.Add(drs[0].ItemArray);
                            }
                            else
                            {
                                DataRow drNew = dsSysDefToSave.Tables[0].NewRow();
                                drNew["PKSysDefID"] = 0;
                                drNew["SysDefKey"] = "CurrTODate";
                                drNew["SysDefValue"] = objSystemDef.CurrTODate.Month.ToString() + "/" + objSystemDef.CurrTODate.Day.ToString() + "/" + objSystemDef.CurrTODate.Year.ToString();
                                drNew["FKUserID"] = localUserID;
                                dsSysDefToSave.Tables[0].Rows.Add(drNew);
                            }

                            dsSysDefToSave.AcceptChanges();
                            objSystemDef.UserID = localUserID;
                            // The date rows are committed with AcceptChanges before
                            // blSetOnlySysDefault receives them, as in the password overload.
                            objGeneral.blSetOnlySysDefault(dsSysDefToSave, false);

                            String strSrNo = "";
                            String strEntryNo = "";
                            DateTime dtLockDate;
                            string lServerDate = "";
                            // The PMEDTL value again decrypts to serial/entry/ddMMyyyy, and the
                            // date field is reordered to yyyy/MM/dd before parsing.
                            drs = dsDefaults.Tables[0].Select("SysDefKey = 'PMEDTL' ");
                            if (drs.Length != 0)
                            {
                                String lsMessage = GeneralClass.AESEncryption.Decrypt(drs[0]["SysDefValue"].ToString());
                                string[] sysMsgS = lsMessage.Split('/');

                                strSrNo = sysMsgS[0];
                                strEntryNo = sysMsgS[1];
                                dtLockDate = Convert.ToDateTime(sysMsgS[2].Substring(4, 4) + "/" + sysMsgS[2].Substring(2, 2) + "/" + sysMsgS[2].Substring(0, 2));

                                String[] spParamsM = { "LockDate" };
                                object[] spValuesM = { dtLockDate };
                                DataSet dsTemp = null;
                                // Only the R99999 and S99999 serials, or an empty entry number,
                                // trigger the rewrite here; E99999 and the X or Y prefixes do not.
                                if (((strSrNo == "R99999" && objSystemDef.RegSrNo != "R99999") || (strSrNo == "S99999" && objSystemDef.RegSrNo != "S99999")) || (strEntryNo == "" || strEntryNo == null))
                                {
                                    dsTemp = SystemClass.GlobalConnection.GetDataSet("uspGetFYLastEntryNo", null, null, ConnectionString);
                                    if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                                    {
                                        strEntryNo = dsTemp.Tables[0].Rows[0]["EntryNo"].ToString();
                                    }

                                    string EntryMsg1 = objSystemDef.RegSrNo + "/" + strEntryNo + "/" + dtLockDate.ToString("ddMMyyyy");
                                    EntryMsg1 = GeneralClass.AESEncryption.Encrypt(EntryMsg1);
                                    String[] spParamsM1 = { "FYLock" };
                                    object[] spValuesM1 = { EntryMsg1 };
                                    SystemClass.GlobalConnection.ExecuteSP("uspFYLockAddUpd", spParamsM1, spValuesM1, ConnectionString);

                                    strSrNo = objSystemDef.RegSrNo;
                                }

                                spParamsM = new String[] { "LockDate" };
                                spValuesM = new object[] { dtLockDate };
                                // lServerDate gets the entry number the server reports for the
                                // lock date.
                                dsTemp = SystemClass.GlobalConnection.GetDataSet("uspGetFYLastEntryNo", spParamsM, spValuesM, ConnectionString);
                                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                                {
                                    lServerDate = dsTemp.Tables[0].Rows[0]["EntryNo"].ToString();
                                }


                                // Every registration other than R99999 and S99999 must match both
                                // serial and entry number (unless the server returns "A0"); a
                                // mismatch gives SecChkFail and 0.
                                if ((objSystemDef.RegSrNo != "R99999") && (objSystemDef.RegSrNo != "S99999"))
                                {
                                    if (strSrNo != objSystemDef.RegSrNo || (strEntryNo != lServerDate && lServerDate != "A0"))
                                    {
                                        ErrorMsg = SystemClass.GlobalError.GetMessage("SecChkFail");
                                        blUpdateLogin(localUserID, 0);
                                        localUserID = 0;
                                        return localUserID;
                                    }
                                }
                            }
                            else
                            {
                                // Without a PMEDTL row, a lock record for the day before
                                // CurrFRDate is written, and that day becomes the lock floor.
                                string[] spParamsM = { "LockDate" };
                                object[] spValuesM = { objSystemDef.CurrFRDate.AddDays(-1) };
                                DataSet dsTemp = SystemClass.GlobalConnection.GetDataSet("uspGetFYLastEntryNo", spParamsM, spValuesM, ConnectionString);
                                if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
                                {
                                    lServerDate = dsTemp.Tables[0].Rows[0]["EntryNo"].ToString();
                                }

                                string EntryMsg1 = objSystemDef.RegSrNo + "/" + lServerDate + "/" + objSystemDef.CurrFRDate.AddDays(-1).ToString("ddMMyyyy");
                                EntryMsg1 = GeneralClass.AESEncryption.Encrypt(EntryMsg1);
                                String[] spParamsM1 = { "FYLock" };
                                object[] spValuesM1 = { EntryMsg1 };
                                SystemClass.GlobalConnection.ExecuteSP("uspFYLockAddUpd", spParamsM1, spValuesM1, ConnectionString);
                                dtLockDate = objSystemDef.CurrFRDate.AddDays(-1);
                            }

                            // As above, the local dataset reference is read after blGetUniqueData
                            // and must be the instance that call fills.
                            BrironexDataControls.DataSets.dsEmployeeUserMas dsEmpUser = objEmpMas.dsEmpUser;
                            objEmpMas.blGetUniqueData(localUserID, SystemClass.General.FormMode.Modify);
                            DataTable dtTemp = dsEmpUser.Tables[0];

                            objSystemDef.MultiLocation = false;
                            if (dsEmpUser != null)
                            {
                                objSystemDef.AllowBirthday = dsEmpUser.Transaction[0].RunSchBirthday;
                                objSystemDef.AllowTransaction = dsEmpUser.Transaction[0].RunSchTransaction;
                                objSystemDef.AllowReports = dsEmpUser.Transaction[0].RunSchReports;
                                objSystemDef.AllowUserDefine = dsEmpUser.Transaction[0].RunSchUserDefForm;
                                objSystemDef.AllowSendMail = dsEmpUser.Transaction[0].RunSendMail;
                                objSystemDef.AllowThirdParty = dsEmpUser.Transaction[0].RunSchIntegration;//Added on 18 Jun 2015
                                FKInitFormID = dsEmpUser.Transaction[0].FKFormID;              //Set the FormID which user wants to initially display on login for 3rd party application

                                // Location lists, the location count, the default location and
                                // MultiLocation are built exactly as in the password overload, and
                                // only when UserLoc has rows.
                                if (dsEmpUser.Tables["UserLoc"].Rows.Count > 0)
                                {
                                    //V2.0 Added on 02 Mar 2010
                                    objSystemDef.UserDefLocationID = 0;
                                    objSystemDef.UserDefLocation = "";
                                    objSystemDef.UserLocation = null;
                                    objSystemDef.UserLocationID = null;

                                    //Get the locations which user can access
                                    DataRow[] drs1 = dsEmpUser.Tables["UserLoc"].Select("Select=true");
                                    objSystemDef.UserLocationCount = GeneralClass.BrironexConvert.ToInt32(dsEmpUser.Tables["UserLoc"].Compute("Count(FKLocationID)", "Select=true And FKLocationID > 0 And FKLocationID <> " + objSystemDef.NonSalableStockLoc.ToString() + "And FKLocationID <> " + objSystemDef.HoldStockLoc.ToString() + "And FKLocationID <> " + objSystemDef.InTransitStockLoc.ToString()));
                                    for (int i = 0; i < drs1.Length; i++)
                                    {
                                        objSystemDef.UserLocation = objSystemDef.UserLocation + "," + BrironexConvert.ToString(drs1[i]["StockLocation"]);
                                        objSystemDef.UserLocationID = objSystemDef.UserLocationID + "," + BrironexConvert.ToString(drs1[i]["FKLocationID"]).PadRight(12, ' ');

                                        // The first selected location with a positive ID that is
                                        // none of the three special locations becomes the default.
                                        if (objSystemDef.UserDefLocationID == 0 && GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]) > 0
                                            && GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]) != objSystemDef.NonSalableStockLoc
                                                && GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]) != objSystemDef.HoldStockLoc
                                                    && GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]) != objSystemDef.InTransitStockLoc)
                                        {
                                            objSystemDef.UserDefLocationID = GeneralClass.BrironexConvert.ToInt64(drs1[i]["FKLocationID"]);
                                            objSystemDef.UserDefLocation = BrironexConvert.ToString(drs1[i]["StockLocation"]);
                                        }
                                    }
                                    if (objSystemDef.UserLocation != null)
                                    {
                                        // Drops the leading comma from both lists once at least
                                        // one selected row was appended.
                                        objSystemDef.UserLocation = objSystemDef.UserLocation.Substring(1, objSystemDef.UserLocation.Length - 1);
                                        objSystemDef.UserLocationID = objSystemDef.UserLocationID.Substring(1, objSystemDef.UserLocationID.Length - 1);
                                    }
                                    //V1.3 Added on 30 Apr 2010 (i+x)
                                    if (dsEmpUser.Tables["UserLoc"].Select("Select = true And FKBranchID<>" + dsEmpUser.Tables["UserLoc"].Rows[0]["FKBranchID"]?.ToString()).Length != 0)
                                    {
                                        objSystemDef.MultiLocation = true;
                                    }
                                    else
                                    {
                                        objSystemDef.MultiLocation = false;
                                    }
                                }
                                //ERPUserID
                                if (string.IsNullOrWhiteSpace(dsEmpUser.Transaction[0].ERPUserID))
                                {
                                    // Here only a blank ERP user ID adds the marker. For 3.2.13
                                    // the 30-day countdown or BLOCK form replaces ErrorMsg, while
                                    // other versions keep the appended "~UPDUSERID~" alone.
                                    ErrorMsg = ErrorMsg + "~UPDUSERID~";
                                    DataSet dsdate = SystemClass.GlobalConnection.GetDataSet("uspGetVersion", ConnectionString);
                                    if (dsdate != null && dsdate.Tables.Count > 0 && dsdate.Tables[0].Rows.Count > 0)
                                    {
                                        string VerName = dsdate.Tables[0].Rows[0]["VerName"].ToString();
                                        DateTime dt = BrironexConvert.ToDateTime(dsdate.Tables[0].Rows[0]["DATE_MODIFIED"]);
                                        if (VerName.Substring(0, 6) == "3.2.13")
                                        {
                                            if (DateTime.Now.Date.Subtract(dt.Date) > TimeSpan.FromDays(30))
                                            {
                                                ErrorMsg = "~UPDUSERID~BLOCK~";
                                            }
                                            else
                                                ErrorMsg = "~UPDUSERID~@" + (30 - DateTime.Now.Date.Subtract(dt.Date).Days).ToString().PadLeft(2, '0');
                                        }
                                    }
                                }

                            }
                            // Loads fewer caches than the password overload: recent documents,
                            // last discount types and walk-in details only.
                            objGeneral.blRecentDocumentGet();
                            objGeneral.blTranLastDiscTypeGet();
                            objGeneral.blGetWalkInDetail();
                            objSystemDef.LockDate = System.DateTime.MinValue;
                            objSystemDef.LockDateMax = System.DateTime.MinValue;
                            objSystemDef.DefaultSeries = BrironexConvert.ToString(dtTemp.Rows[0]["DefaultSeries"]).Trim();
                            objSystemDef.RestrictedSeries = BrironexConvert.ToString(dtTemp.Rows[0]["RestrictedSeries"]);
                            objSystemDef.BranchType = BrironexConvert.ToString(dtTemp.Rows[0]["BranchType"]);
                            // The branch identity fields are always taken from the user record on
                            // this path.
                            objSystemDef.BranchName = BrironexConvert.ToString(dtTemp.Rows[0]["Branch"]);
                            objSystemDef.BranchStation = BrironexConvert.ToString(dtTemp.Rows[0]["BranchStation"]);
                            objSystemDef.BranchAdd = BrironexConvert.ToString(dtTemp.Rows[0]["BranchAdd"]);
                            objSystemDef.FKBranchStationID = BrironexConvert.ToInt64(dtTemp.Rows[0]["FKBranchStationID"]); //V3.6 FKBranchStation
                            objSystemDef.BranchContact1 = BrironexConvert.ToString(dtTemp.Rows[0]["BranchContact1"]);
                            objSystemDef.BranchContact2 = BrironexConvert.ToString(dtTemp.Rows[0]["BranchContact2"]);    //V1.9
                            objSystemDef.BranchLIC1 = BrironexConvert.ToString(dtTemp.Rows[0]["BranchLIC1"]);
                            objSystemDef.BranchGSTIN = BrironexConvert.ToString(dtTemp.Rows[0]["BranchGST"]);                //V3.0
                            objSystemDef.BranchGSTDate = (string.IsNullOrWhiteSpace(dtTemp.Rows[0]["BranchGSTDate"].ToString())) ? DateTime.MinValue : BrironexConvert.ToDateTime(dtTemp.Rows[0]["BranchGSTDate"]);                //V3.0
                            objSystemDef.BranchComposition = BrironexConvert.ToBoolean(dtTemp.Rows[0]["BranchComposition"]);                //V3.0
                            if (!String.IsNullOrEmpty(BrironexConvert.ToString(dtTemp.Rows[0]["BranchCompIDate"]))) objSystemDef.BranchCompIDate = BrironexConvert.ToDateTime(dtTemp.Rows[0]["BranchCompIDate"]);
                            if (!String.IsNullOrEmpty(BrironexConvert.ToString(dtTemp.Rows[0]["BranchCompVDate"]))) objSystemDef.BranchCompVDate = BrironexConvert.ToDateTime(dtTemp.Rows[0]["BranchCompVDate"]);
                            objSystemDef.BranchPincode = BrironexConvert.ToString(dtTemp.Rows[0]["BranchPincode"]);            //V2.0
                            objSystemDef.BranchAlias = BrironexConvert.ToString(dtTemp.Rows[0]["BranchAlias"]);            //V1.9
                            objSystemDef.BranchNo = BrironexConvert.ToInt64(dtTemp.Rows[0]["BranchNo"]);                      //V1.9
                            objSystemDef.BranchPAN = BrironexConvert.ToString(dtTemp.Rows[0]["BranchPAN"]);                      //V4.1
                            objSystemDef.EnableParty = BrironexConvert.ToBoolean(dtTemp.Rows[0]["EnableParty"]);                  //V3.6
                            objSystemDef.WebSocketPort = BrironexConvert.ToInt32(dtTemp.Rows[0]["WebSocketPort"]);                       //V3.7
                            objSystemDef.PrintCount = (int)BrironexConvert.ToInt16(dtTemp.Rows[0]["PrintCount"]);                         //V4.0
                            objSystemDef.MastersFromHO = BrironexConvert.ToBoolean(dtTemp.Rows[0]["MastersFromHO"]);             //V3.5
                            objSystemDef.ERPUserID = BrironexConvert.ToString(dtTemp.Rows[0]["ERPUserID"]);                      //V4.0.1
                            if (dtTemp.Rows[0]["LockDate"].ToString() != "")
                            {
                                objSystemDef.LockDate = GeneralClass.BrironexConvert.ToDateTime(dtTemp.Rows[0]["LockDate"]);
                            }
                            // Same lock window as the password overload: LockDate 10 with LockDays
                            // 3 becomes 7 to 13.
                            if (objSystemDef.LockDate != System.DateTime.MinValue && dtTemp.Rows[0]["LockDays"].ToString() != "0")
                            {
                                objSystemDef.LockDateMax = objSystemDef.LockDate.AddDays(GeneralClass.BrironexConvert.ToInt64(dtTemp.Rows[0]["LockDays"]));
                                objSystemDef.LockDate = objSystemDef.LockDate.AddDays(GeneralClass.BrironexConvert.ToInt64(dtTemp.Rows[0]["LockDays"]) * -1);
                                // ' incase Locking days is 5 days Min Date = Lock Date - LockDays, Max Date = Lock date + 5 Days.
                                objSystemDef.UserLockDays = GeneralClass.BrironexConvert.ToInt32(dtTemp.Rows[0]["LockDays"]);       //V1.8.2
                            }
                            // dtLockDate from the PMEDTL step is again the lowest allowed
                            // LockDate.
                            if (objSystemDef.LockDate < dtLockDate) //Added On 16 Jul 2012
                            {
                                objSystemDef.LockDate = dtLockDate;
                            }

                            if (dtTemp.Rows[0]["RptLockDate"].ToString() != "")
                            {
                                objSystemDef.RptLockDate = GeneralClass.BrironexConvert.ToDateTime(dtTemp.Rows[0]["RptLockDate"]);
                            }
                            else
                            {
                                objSystemDef.RptLockDate = System.DateTime.MinValue;
                            }
                            // The report lock window resets RptLockDateMax and UserRptLockDays
                            // when there is no date or no days.
                            if (objSystemDef.RptLockDate != System.DateTime.MinValue && dtTemp.Rows[0]["RptLockDays"].ToString() != "0")
                            {
                                objSystemDef.RptLockDateMax = objSystemDef.RptLockDate.AddDays(GeneralClass.BrironexConvert.ToInt64(dtTemp.Rows[0]["RptLockDays"]));
                                objSystemDef.RptLockDate = objSystemDef.RptLockDate.AddDays(GeneralClass.BrironexConvert.ToInt64(dtTemp.Rows[0]["RptLockDays"]) * -1);
                                // ' incase Locking days is 5 days Min Date = Lock Date - LockDays, Max Date = Lock date + 5 Days.
                                objSystemDef.UserRptLockDays = GeneralClass.BrironexConvert.ToInt32(dtTemp.Rows[0]["RptLockDays"]);      //V4.1
                            }
                            else
                            {
                                objSystemDef.RptLockDateMax = System.DateTime.MinValue;
                                objSystemDef.UserRptLockDays = 0;
                            }

                            // An inactive or expired user gets 0 through the final return, after
                            // all settings have been loaded.
                            if (GeneralClass.BrironexConvert.ToChar(dtTemp.Rows[0]["status"]) == 'I')
                            {
                                ErrorMsg = SystemClass.GlobalError.GetMessage("InActUser");
                                blUpdateLogin(localUserID, 0);
                                localUserID = 0;
                            }
                            else if (GeneralClass.BrironexConvert.ToDateTime(dtTemp.Rows[0]["ExpiryDate"]) < DateTime.Today)
                            {
                                ErrorMsg = SystemClass.GlobalError.GetMessage("ExpUser");
                                blUpdateLogin(localUserID, 0);
                                localUserID = 0;
                            }
                        }
                        else
                        {
                            blUpdateLogin(localUserID, 0);
                            localUserID = -4;
                            return localUserID;
                        }
                    }
                }
                else if (localUserID == -3)//Password Expired
                {


                    // For an expired password (-3), defaults are loaded only when a registration
                    // serial exists, and -3 is returned.
                    if (!(string.IsNullOrWhiteSpace(objSystemDef.RegSrNo)))
                    {
                        DataSet ds = objGeneral.blGetSystemDefault(localUserID);
                        SystemClass.General.SetSysDefToGeneral(ds, localUserID, objSystemDef);
                    }
                    ErrorMsg = SystemClass.GlobalError.GetMessage("PWDExpired");
                    return localUserID;
                }
            }
            catch (Exception ex)
            {
                // Unlike the password overload, the exception is swallowed: its message goes into
                // ErrorMsg and the method returns 0.
                SystemClass.GlobalError.ErrorHandling("GettingData", ex, true, ex.Message, "blLogin__blValidateLogin");
                ErrorMsg = ex.Message;
                localUserID = 0;
            }
            return localUserID;
        }

        /// <summary>
        /// This Method is used to Login From Web.
        /// </summary>
        public DataSet blValidateLoginWeb(string loginName, string password, string MachineID, ref string ErrorMsg)
        {
            // Results go into a dsMessage dataset. Error text is added with blSetErrorMessage.
            // Only the normal exit at the end adds the user ID, IsAdmin and IsPurchaseManager
            // entries, so early returns carry just the error, or nothing for null input.
            BrironexDataControls.DataSets.dsMessage returnData;
            returnData = new BrironexDataControls.DataSets.dsMessage();

            long localUserID = 0;
            // The main registration is checked first without showing messages. If it fails, the
            // whole login is skipped and the result holds a user ID of 0.
            if (blValidateLock("", "", "", "", false, ref ErrorMsg, General.gblstrVersionNo))
            {
                try
                {
                    // The message table is loaded before the lookups below need it.
                    blGetMsgDtl();

                    if (loginName == null || password == null)
                        return returnData;

                    // The caller's MachineID is overwritten with the machine ID the procedure
                    // returns.
                    localUserID = ExecuteSpWithParamaters(loginName, password, ref MachineID);
                    if (localUserID == -1)
                    {
                        blSetErrorMessage(returnData, SystemClass.GlobalError.GetMessage("MachineLoged", loginName, MachineID), "Login");
                        localUserID = 0;
                        return returnData;
                    }
                    else if (localUserID == 0)
                    {
                        blSetErrorMessage(returnData, SystemClass.GlobalError.GetMessage("LogOn", ""), "Login");
                        return returnData;
                    }
                    else if (localUserID > 0)     //Normal Login
                    {
                        DataSet dsLoggedUsers = new DataSet();

                        dsLoggedUsers = objRegistration.blUserCount();
                        long LicenseNoUser = dsLoggedUsers.Tables[0].Rows.Count;
                        // When the user licence is exceeded, the message lists each counted login
                        // in two columns, padding the machine name to 30 characters, under a
                        // 60-character underline.
                        if (objSystemDef.NoOfRegUsers > 0 && objSystemDef.NoOfRegUsers < LicenseNoUser)
                        {
                            string s = SystemClass.GlobalError.GetMessage("ShareLicNode");
                            s += "\r\n";
                            s += "\r\n" + "Machine Name".PadRight(30, ' ') + "User Name";
                            s += "\r\n" + "_".PadRight(60, '_');
                            foreach (DataRow dr in dsLoggedUsers.Tables[0].Rows)
                            {
                                s += "\r\n" + dr["LogMachineID"].ToString().PadRight(30, ' ') + dr["UserName"].ToString();
                            }
                            blSetErrorMessage(returnData, s, "Login");
                            localUserID = 0;
                            return returnData;
                        }
                        // Only the billing location count is checked here; the web login has no
                        // -20 branch-login check.
                        if (objSystemDef.NoOfRegLocations > 0)
                        {
                            BL.Inventory.blStockLocation objLocation = new BL.Inventory.blStockLocation(ConnectionString, objSystemDef, objReturnTypes);
                            DataSet ds = objLocation.blBillingLocationCount();
                            int NoOfLocation = GeneralClass.BrironexConvert.ToInt32(ds.Tables[0].Rows[0][0]);

                            if (NoOfLocation > objSystemDef.NoOfRegLocations)
                            {
                                blSetErrorMessage(returnData, SystemClass.GlobalError.GetMessage("BillLoc"), "Login");
                                localUserID = 0;
                                return returnData;
                            }
                        }

                        // Client info, defaults, currency and branch data are loaded only after
                        // the version check passes; a failed check returns the result without a
                        // user ID.
                        if (blCheckVersion(true, localUserID, General.gblstrVersionNo, ref ErrorMsg))
                        {
                            String ErrorMsg1 = "";
                            objRegistration.ReadClientInfo(272, @"\SWILRETAIL.EXE", SystemClass.General.gblstrVerTag, ErrorMsg1, false, localUserID);

                            DataSet dsDefaults = objGeneral.blGetSystemDefault(localUserID);

                            SystemClass.General.SetSysDefToGeneral(dsDefaults, localUserID, objSystemDef);

                            // The database info is reloaded before the currency and branch
                            // lookups.
                            SystemClass.General.GetDatabaseInfo();         //Added On 26 May 2010 For connecting Current / Else Other DB Again

                            BL.CommonUI.blCurrency objCurrency = new BL.CommonUI.blCurrency(ConnectionString, objSystemDef, objReturnTypes);
                            // The lookup runs even when HomeCurrency is 0, and "Rs." is used when
                            // it finds no row.
                            objCurrency.blGetUniqueData(GeneralClass.BrironexConvert.ToInt64(objSystemDef.HomeCurrency), SystemClass.General.FormMode.Modify);
                            if (objCurrency.dsCurrency.Currency_Mas.Count > 0)
                            {
                                objSystemDef.HomeCurrencyName = objCurrency.dsCurrency.Currency_Mas[0].Currency;
                            }
                            else
                            {
                                objSystemDef.HomeCurrencyName = "Rs.";
                            }

                            //Get the Branch default information
                            DataSet dsBranch = new DataSet();
                            BL.CommonUI.blBranch objBranch = new BL.CommonUI.blBranch(ConnectionString, objSystemDef, objReturnTypes);
                            // Branch details come from the branch master for AccBranchNo, not from
                            // the user record. A missing branch leaves BranchName empty and the
                            // other branch fields unchanged.
                            objBranch.blGetUniqueData(objSystemDef.AccBranchNo, SystemClass.General.FormMode.Modify);       //Added on 5 Jun 2010 For Geeting the Branch Detail
                            if (objBranch.dsBranch.Branch_Mas.Count > 0)
                            {
                                objSystemDef.BranchName = objBranch.dsBranch.Branch_Mas[0].Branch;
                                objSystemDef.BranchAlias = objBranch.dsBranch.Branch_Mas[0].Alias;
                                objSystemDef.BranchNo = objBranch.dsBranch.Branch_Mas[0].No;
                                objSystemDef.BranchStation = objBranch.dsBranch.Branch_Mas[0].Station;
                                objSystemDef.EnableParty = BrironexConvert.ToBoolean(objBranch.dsBranch.Branch_Mas[0]["EnableParty"]);
                            }
                            else
                            {
                                objSystemDef.BranchName = "";
                            }

                            if (objSystemDef.CompanyName != null)
                            {
                                String[] paramArray = { "@Name", "@Address", "@Station" };
                                object[] valueArray = { objSystemDef.CompanyName, objSystemDef.CompanyAdd, objSystemDef.RegStation };

                                Boolean flag = SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateSysDef", paramArray, valueArray, ConnectionString);
                            }

                            //Added On 24 March 2012
                            //Set the accounting Process Date To Login Date
                            BrironexDataControls.DataSets.dsSysDefaults dsSysDefToSave = new BrironexDataControls.DataSets.dsSysDefaults();
                            // Saves the current from/to dates as unpadded M/D/YYYY, as the desktop
                            // logins do.
                            DataRow[] drs = dsDefaults.Tables[0].Select("SysDefKey = 'CurrFRDate' And FKUserID = " + localUserID.ToString());
                            if (drs.Length != 0)
                            {
                                drs[0]["SysDefValue"] = objSystemDef.CurrFRDate.Month.ToString() + "/" + objSystemDef.CurrFRDate.Day.ToString() + "/" + objSystemDef.CurrFRDate.Year.ToString();
                                dsSysDefToSave.Tables[0].Rows.Add(drs[0].ItemArray);
                            }
                            else
                            {
                                DataRow drNew = dsSysDefToSave.Tables[0].NewRow();
                                drNew["PKSysDefID"] = 0;
                                drNew["SysDefKey"] = "CurrFRDate";
                                drNew["SysDefValue"] = objSystemDef.CurrFRDate.Month.ToString() + "/" + objSystemDef.CurrFRDate.Day.ToString() + "/" + objSystemDef.CurrFRDate.Year.ToString();
                                drNew["FKUserID"] = localUserID;
                                dsSysDefToSave.Tables[0].Rows.Add(drNew);
                            }
                            drs = dsDefaults.Tables[0].Select("SysDefKey = 'CurrTODate' And FKUserID = " + localUserID.ToString());
                            if (drs.Length != 0)
                            {
                                drs[0]["SysDefValue"] = objSystemDef.CurrTODate.Month.ToString() + "/" + objSystemDef.CurrTODate.Day.ToString() + "/" + objSystemDef.CurrTODate.Year.ToString();
                                dsSysDefToSave.Tables[0].Rows.Add(drs[0].ItemArray);
                            }
                            else
                            {
                                DataRow drNew = dsSysDefToSave.Tables[0].NewRow();
                                drNew["PKSysDefID"] = 0;
                                drNew["SysDefKey"] = "CurrTODate";
                                drNew["SysDefValue"] = objSystemDef.CurrTODate.Month.ToString() + "/" + objSystemDef.CurrTODate.Day.ToString() + "/" + objSystemDef.CurrTODate.Year.ToString();
                                drNew["FKUserID"] = localUserID;
                                dsSysDefToSave.Tables[0].Rows.Add(drNew);
                            }

                            dsSysDefToSave.AcceptChanges();
                            objSystemDef.UserID = localUserID;
                            objGeneral.blSetOnlySysDefault(dsSysDefToSave, false);

                            // The first two calls use the overload that takes the user ID first,
                            // while the inventory check uses the name-first form.
                            objSystemDef.IsAdmin = objGeneral.blCheckUserByID(localUserID, "Store Head");
                            objSystemDef.IsPurchaseManager = objGeneral.blCheckUserByID(localUserID, "Purchase Manager");
                            objSystemDef.IsInventoryManager = objGeneral.blCheckUserByID("Inventory Manager", localUserID);
                            SetReturnType();
                        }
                        else
                        {
                            // Returns without the user-ID entries when the version check fails.
                            localUserID = 0;
                            return returnData;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SystemClass.GlobalError.ErrorHandling("GettingData", ex, true, ex.Message, "blLogin__blValidateLoginWeb");
                    // Errors are logged and swallowed, so the result then reports user ID 0.
                    localUserID = 0;
                }
            }
            // The user ID is written with an empty key, followed by the admin and purchase-manager
            // flags as text.
            blSetwrnMess(returnData, GeneralClass.BrironexConvert.ToString(localUserID), "");
            blSetwrnMess(returnData, GeneralClass.BrironexConvert.ToString(objSystemDef.IsAdmin), "IsAdmin");
            blSetwrnMess(returnData, GeneralClass.BrironexConvert.ToString(objSystemDef.IsPurchaseManager), "IsPurchaseManager");
            return returnData;

        }

        //V1.8.2 Login For Application
        public long blValidateLoginApp(string loginName, string password, string MacAddress, string AppName, string SalesPerson)
        {
            // Returns 0 for empty name or password strings; null values are not tested here.
            // Otherwise the password is AES-encrypted and uspValidateLoginApp returns the ID, with
            // 0 supplied as the null ID.
            long localUserID = 0;
            if (loginName == "" || password == "")
            {
                return 0;
            }
            object nullID = 0;
            String[] spParams = { "UserName", "Password", "MacAddress", "AppName", "SalesPerson" };
            object[] spValues = { loginName, GeneralClass.AESEncryption.Encrypt(password), MacAddress, AppName, SalesPerson };
            localUserID = GeneralClass.BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspValidateLoginApp", spParams, spValues, nullID, ConnectionString));
            return localUserID;
        }

        /// <summary>
        /// Fills the shared ReturnTypes IDs and names by looking up exact descriptions. A
        /// description that is missing leaves the earlier ID and name in place. The first six come
        /// from one return-type list and the replacement and MRP types from a second list.
        /// </summary>
        private void SetReturnType()
        {
            DataTable dtReturnType = objGeneral.blFillReturnType(true, false, "A");
            // Only the first row with a matching description is used.
            DataRow[] drReturn = dtReturnType.Select("ReturnTypeDesc = 'Saleable'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.SaleableID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.Saleable = drReturn[0]["ReturnTypeDesc"].ToString();
            }

            drReturn = dtReturnType.Select("ReturnTypeDesc = 'Expired'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.ExpiryID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.Expiry = drReturn[0]["ReturnTypeDesc"].ToString();
            }

            drReturn = dtReturnType.Select("ReturnTypeDesc = 'Shelf Expired'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.ShelfExpiryID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.ShelfExpiry = drReturn[0]["ReturnTypeDesc"].ToString();
            }

            drReturn = dtReturnType.Select("ReturnTypeDesc = 'Damaged'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.DamagedID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.Damaged = drReturn[0]["ReturnTypeDesc"].ToString();
            }

            drReturn = dtReturnType.Select("ReturnTypeDesc = 'Price Difference'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.PriceDiffID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.PriceDiff = drReturn[0]["ReturnTypeDesc"].ToString();
            }
            //V3.0
            drReturn = dtReturnType.Select("ReturnTypeDesc = 'Received Short'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.RecdShortID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.RecdShort = drReturn[0]["ReturnTypeDesc"].ToString();
            }
            //V4.6
            dtReturnType = objGeneral.blFillReturnType(true, true, "A");
            // The second list, loaded with different flags, supplies Replacement and the four MRP
            // To MRP types.
            drReturn = dtReturnType.Select("ReturnTypeDesc = 'Replacement'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.ReplID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.Repl = drReturn[0]["ReturnTypeDesc"].ToString();
            }
            drReturn = dtReturnType.Select("ReturnTypeDesc = 'MRP To MRP Saleable'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.MRPSaleableID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.MRPSaleable = drReturn[0]["ReturnTypeDesc"].ToString();
            }

            drReturn = dtReturnType.Select("ReturnTypeDesc = 'MRP To MRP Expired'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.MRPExpiryID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.MRPExpiry = drReturn[0]["ReturnTypeDesc"].ToString();
            }

            drReturn = dtReturnType.Select("ReturnTypeDesc = 'MRP To MRP Damaged'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.MRPDamagedID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.MRPDamaged = drReturn[0]["ReturnTypeDesc"].ToString();
            }

            drReturn = dtReturnType.Select("ReturnTypeDesc = 'MRP To MRP Replacement'");
            if (drReturn.Length != 0)
            {
                objReturnTypes.MRPReplID = GeneralClass.BrironexConvert.ToInt64(drReturn[0]["PKReturnTypeID"]);
                objReturnTypes.MRPRepl = drReturn[0]["ReturnTypeDesc"].ToString();
            }

        }

        public long blValidateLocation(string UserName, string PWD, ref string ErrorMsg)
        {
            // Location login is the password login in master-company mode with backups allowed,
            // using the application's version number.
            return blValidateLogin(UserName, PWD, ref ErrorMsg, SystemClass.General.gblstrVersionNo, true, true);
        }

        public DataSet blAuthorizeLogin(long userID)
        {
            DataSet localDataSet;

            localDataSet = new DataSet();
            try
            {
                // User ID 0 returns an empty DataSet without calling the procedure. Errors are
                // logged and whatever DataSet was set is returned.
                if (userID == 0)
                    return localDataSet;
                else
                    localDataSet = SystemClass.GlobalConnection.GetDataSet("uspAuthorizeLogin", "@userID", userID, ConnectionString);

            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling("GettingData", ex, true, ex.Message, "blLogin__blAuthorizeLogin");
            }
            return localDataSet;
        }

        /// <summary>
        /// Builds this session's machine ID, encrypts the password in the form the database version
        /// expects, and calls uspValidateLogin. It reads the four output values back from spValuesO
        /// by position. With OnlyValidate only the status is taken, and the machine ID, role and
        /// log ID are left as they were.
        /// </summary>
        public long ExecuteSpWithParamaters(string loginName, string password, ref string MachineID, Boolean IsFromMasterDB = false, Boolean OnlyValidate = false)
        {
            long localUserID = 0, localStatus;

            //V2.0 Machine ID and Session for Unlimited RG, before >> System.Environment.MachineName
            string strHostName = System.Net.Dns.GetHostName();
            // Uses the first address DNS lists for this host, so the ID changes if that address
            // changes.
            string sIp = System.Net.Dns.GetHostEntry(strHostName).AddressList[0].ToString();
            string localMachineID;
            // The machine ID is the computer name, the session ID padded to four digits, and the
            // address: computer "POS1" in session 2 gives "POS10002" followed by the address.
            objSystemDef.MachineID = localMachineID = System.Environment.MachineName + System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString().PadLeft(4, '0') + sIp;

            #region "V2.2 For Previous Login Blocking, No Login Allowed BY Prev Versions"
            Boolean lblnBlock = false;
            DataSet dsTemp = SystemClass.GlobalConnection.GetDataSet("uspGetVersion", ConnectionString);
            if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
            {
                string strVer = dsTemp.Tables[0].Rows[0]["VerName"].ToString();
                string strPrevVer = "3.2.07.00";
                if (String.Compare(strVer, strPrevVer, true) < 0)
                {
                    lblnBlock = true;
                }
            }
            #endregion

            String[] spParamsM = { "UserName", "Password" };
            object[] spValuesM = { loginName, (lblnBlock) ? SystemClass.General.Encrypt(password) : GeneralClass.AESEncryption.Encrypt(password) };

            if (OnlyValidate)
            {
                spParamsM = new String[] { "UserName", "Password", "OnlyValidate" };
                spValuesM = new object[] { loginName, (lblnBlock) ? SystemClass.General.Encrypt(password) : GeneralClass.AESEncryption.Encrypt(password), OnlyValidate };
            }
            // The output values are machine ID, role ID, status and log ID. The machine ID is sent
            // in, and the procedure's value replaces it after the call.
            String[] spParamsO = { "MachineID", "RoleID", "Validate", "Outparam" };
            object[] spValuesO = { localMachineID, localUserID, 0, 0 };
            SystemClass.GlobalConnection.ExecuteSP("uspValidateLogin", spParamsM, spValuesM, spParamsO, spValuesO, ConnectionString);
            //'Return Multiple values... 
            if (!OnlyValidate)
            {
                // The returned log ID becomes PKLogID, which blUpdateLogin uses when no log ID is
                // given.
                MachineID = GeneralClass.BrironexConvert.ToString(spValuesO[0]);
                objSystemDef.FKRoleID = GeneralClass.BrironexConvert.ToInt64(spValuesO[1]);
                localStatus = GeneralClass.BrironexConvert.ToInt64(spValuesO[2]);
                objSystemDef.PKLogID = GeneralClass.BrironexConvert.ToInt64(spValuesO[3]);
            }
            else
            {
                localStatus = GeneralClass.BrironexConvert.ToInt64(spValuesO[2]);
            }
            return localStatus;
        }

        /// <summary>
        /// Validates by user ID with OnlyValidate true and always reads back all four outputs:
        /// machine ID, role, status and log ID.
        /// </summary>
        public long ExecuteSpWithParamaters(string loginName, long FKUserID, ref string MachineID)
        {
            long localUserID = 0, localStatus;

            //V2.0 Machine ID and Session for Unlimited RG, before >> System.Environment.MachineName
            string strHostName = System.Net.Dns.GetHostName();
            string sIp = System.Net.Dns.GetHostEntry(strHostName).AddressList[0].ToString();
            string localMachineID;
            objSystemDef.MachineID = localMachineID = System.Environment.MachineName + System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString().PadLeft(4, '0') + sIp;

            String[] spParamsM = { "UserName", "FKUserID", "OnlyValidate" };
            object[] spValuesM = { loginName, FKUserID, true };
            String[] spParamsO = { "MachineID", "RoleID", "Validate", "Outparam" };
            object[] spValuesO = { localMachineID, localUserID, 0, 0 };
            SystemClass.GlobalConnection.ExecuteSP("uspValidateLogin", spParamsM, spValuesM, spParamsO, spValuesO, ConnectionString);
            //'Get Multiple values... 
            MachineID = GeneralClass.BrironexConvert.ToString(spValuesO[0]);
            objSystemDef.FKRoleID = GeneralClass.BrironexConvert.ToInt64(spValuesO[1]);
            localStatus = GeneralClass.BrironexConvert.ToInt64(spValuesO[2]);
            objSystemDef.PKLogID = GeneralClass.BrironexConvert.ToInt64(spValuesO[3]);
            return localStatus;
        }

        /// <summary>
        /// With an empty BranchName, checks the main registration: the demo limit when no password
        /// is set, otherwise the password and its expiry. With a branch given, the check passes
        /// when the branch matches the registration, or when no password is set; otherwise the
        /// branch password must be accepted.
        /// </summary>
        public Boolean blValidateLock(string BranchName, string BranchAddress, string BranchStation, string BranchPassword, Boolean lShowMsg, ref string ErrorMsg, string VersionNo)
        {
            Boolean lRegistration = false;
            try
            {
                string strVFPPassword;
                if ((BranchName == ""))
                {
                    strVFPPassword = "";
                    // Reloads the client registration info for the current user before the
                    // password is tested.
                    objRegistration.ReadClientInfo(272, @"\SWILRETAIL.EXE", SystemClass.General.gblstrVerTag, strVFPPassword, false, objSystemDef.UserID);
                    if (objSystemDef.RegPassword == "" || objSystemDef.RegPassword == "99999999" || objSystemDef.RegPassword == null)
                    {
                        //V3.2.11 Demo Over for retail
                        lRegistration = CheckDemo(ref ErrorMsg);
                    }
                    else
                    {
                        // Checks the registration password against all the registered details,
                        // including user and location counts, extra flags, the validity and due
                        // dates, the brand and the master serial.
                        if (!objRegistration.blCheckPassword(objSystemDef.RegPassword, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey, objSystemDef.RegUsers, VersionNo, objSystemDef.ExtraFlags, objSystemDef.ValidTill, objSystemDef.RegLocations, objSystemDef.AscDueDate, objSystemDef.RegBrand, objSystemDef.MasterRegSrNo, SystemClass.General.gblstrRGProductName))
                        {
                            ErrorMsg = SystemClass.GlobalError.GetMessage("PassInCorr");
                            lRegistration = false;
                        }
                        else
                        {
                            // After ValidTill there are 21 days of grace. Ten days past still
                            // passes, while 22 days past fails with SerDiscon. ValidTill MinValue
                            // means no limit.
                            if (objSystemDef.ValidTill != DateTime.MinValue && objSystemDef.ValidTill.Date < System.DateTime.Now.Date)
                            {
                                if (objSystemDef.ValidTill.Date.AddDays(21) < System.DateTime.Now.Date)
                                {
                                    ErrorMsg = SystemClass.GlobalError.GetMessage("SerDiscon", BrironexConvert.ToString(objSystemDef.ValidTill.GetDateTimeFormats(SystemClass.General.objGl)[103]).Substring(0, 16), "Services Discontinued");
                                    lRegistration = false;
                                }
                                else
                                {
                                    lRegistration = true;
                                }

                            }
                            else
                            {
                                lRegistration = true;
                            }
                        }
                    }
                }
                else
                {
                    // A branch whose trimmed, upper-cased name, address and station all equal the
                    // registration's passes without a password.
                    if (objSystemDef.RegTo.Trim().ToUpper() == BranchName.Trim().ToUpper() && objSystemDef.RegAddress.Trim().ToUpper() == BranchAddress.Trim().ToUpper() && objSystemDef.RegStation.Trim().ToUpper() == BranchStation.Trim().ToUpper())
                    {
                        lRegistration = true;
                    }
                    else
                    {
                        // When no registration password is set, any branch passes and the local
                        // password value is set to "99999999".
                        if (objSystemDef.RegPassword == "" || objSystemDef.RegPassword == "99999999" || objSystemDef.RegPassword == null)
                        {
                            BranchPassword = strVFPPassword = "99999999";
                            lRegistration = true;
                        }
                        else
                        {
                            // Checks the branch password against the registration values joined to
                            // the branch values with a space, for example RegTo plus " " plus
                            // BranchName. lShowMsg only controls whether the failure message is
                            // set.
                            if (!objRegistration.blCheckPassword(BranchPassword, objSystemDef.RegSrNo, objSystemDef.RegTo + " " + BranchName, objSystemDef.RegAddress + " " + BranchAddress, objSystemDef.RegStation + " " + BranchStation, objSystemDef.RegKey, "A", "RG", "FFFFFFFFFFFFFFFFFFFF", null, "A", null, objSystemDef.RegBrand, objSystemDef.MasterRegSrNo, SystemClass.General.gblstrRGProductName))
                            {
                                if (lShowMsg)
                                {
                                    ErrorMsg = SystemClass.GlobalError.GetMessage("Branch Password Not Correct");
                                }
                                lRegistration = false;
                            }
                            else
                            {
                                lRegistration = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Sets the result to false, logs under ChkDLProperty and rethrows.
                lRegistration = false;
                SystemClass.GlobalError.ErrorHandling("ChkDLProperty", ex, true, ex.Message, "blLogin__blValidateLock");
                throw ex;
            }
            return lRegistration;
        }

        //V3.2.11
        private Boolean CheckDemo(ref string ErrorMsg)
        {
            // Sets RegSrNo to S99999 for product CS, E99999 for SE and R99999 otherwise, then
            // passes only when the sales invoice dates span 45 days or fewer.
            Boolean lblnRegistration = true;
            if (SystemClass.General.gblstrRGProd == "CS")
            {
                objSystemDef.RegSrNo = "S99999";
            }
            else if (SystemClass.General.gblstrRGProd == "SE")
            {
                objSystemDef.RegSrNo = "E99999";
            }
            else
            {
                objSystemDef.RegSrNo = "R99999";
            }
            // The query reads the earliest and latest sales invoice EntryDate.
            string query = "Select Min(EntryDate) As MinDate, Max(EntryDate) As MaxDate From tblSalesInv_Trn";
            DataSet ds = SystemClass.GlobalConnection.ExecuteQuery(query, ConnectionString);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DateTime min = GeneralClass.BrironexConvert.ToDateTime(ds.Tables[0].Rows[0]["MinDate"]);
                // Entry dates on day 1 and day 50 differ by 49 days, which is more than 45, so the
                // check fails with DemOver.
                DateTime max = GeneralClass.BrironexConvert.ToDateTime(ds.Tables[0].Rows[0]["MaxDate"]);
                //V3.2.11 // 45 days demo period
                if (max.Date.Subtract(min.Date).Days > 45)
                    lblnRegistration = false;
                // When the latest invoice date is after today, the global current date is moved to
                // it.
                if (max.Date > DateTime.Now.Date) //V3.2.13
                    SystemClass.General.gbldtCurrentDate = GeneralClass.BrironexConvert.ToDateTime(max); //V3.2.13
            }
            if (!lblnRegistration)
            {
                ErrorMsg = SystemClass.GlobalError.GetMessage("DemOver");
            }
            return lblnRegistration;
        }

        //V2.0.9
        public Boolean blGuestInsert(string Guestemail)
        {
            // The guest e-mail is stored through uspGuestInsert only when the mail is sent, and
            // the method returns whether it was.
            String[] spParams;
            object[] spValues;
            spParams = new String[1];
            spValues = new object[1];
            spParams[0] = "Guestemail";
            spValues[0] = Guestemail;
            if (goMail(Guestemail))
            {
                SystemClass.GlobalConnection.ExecuteSPReturn("uspGuestInsert", spParams, spValues, 0.0M, ConnectionString);
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Sends the guest a fixed HTML message, with the product name added to the subject and
        /// body. Any exception is logged and returns false.
        /// </summary>
        private bool goMail(string to)
        {
            string subject = "Your " + SystemClass.General.gblstrRGProductName + " Password";
            try
            {
                string bot = "<font color=\"#4b0082\"><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\">Dear Customer</span></font><p><font color=\"#a52a2a\" face=\"Courier New\"><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\">Thank You Very Much For Using \"</span><font size=\"2\"><u><strong><font color=\"#ff0000\"><span style=\"\" bold;=\"\" font-size:=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" text-decoration:=\"\" underline;=\"\" text-underline:=\"\" single;=\"\" language:=\"\" en=\"\">" + SystemClass.General.gblstrRGProductName + "</span></font></strong></u></font></font><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#a52a2a\" face=\"Courier New\">\". In Retailgraph there are several type of users. All users have their ownrights and roll.when you login with a specific user you will be workingwith that user's role.We are sending you all user names along withtheir passwords. To see different rights and roles login with differentusers.</font><br></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#0000ff\">Your login details are :- <br></font></span></p><p><font size=\"2\"><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#ff0000\"><font face=\"Courier New\">(Note:- Passwords are case&nbsp; </font></font></span><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#ff0000\"><font face=\"Courier New\">sensitive</font></font></span></font><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#ff0000\" size=\"2\"><font face=\"Courier New\">.)</font></font><br><strong><font face=\"Times New Roman\" size=\"3\">User Name&nbsp;</font>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; </strong></span><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font face=\"Times New Roman\" size=\"3\"><strong>Password</strong></font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font face=\"Times New Roman\" size=\"3\"><strong>--------------------------------------------<br></strong></font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"></span><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\">sales&nbsp;&nbsp;</font>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; <font color=\"#008000\">sales</font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\">------------------------------------------------------<br></font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\"><font color=\"#ffa500\">purchase&nbsp;&nbsp;</font>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; <font color=\"#ffa500\">purchase</font></font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\"><font color=\"#ffa500\">------------------------------------------------------<br></font></font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\">inventory&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; inventory</font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\">-----------------------------------------------------<br></font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\"><font color=\"#ffa500\">accounts&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; accounts</font></font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\"><font color=\"#ffa500\">------------------------------------------------------<br></font></font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\">storehead&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; storehead</font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#008000\">------------------------------------------------------<br></font></span></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><br></span></p><p><font color=\"#c71585\"><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font size=\"3\">With Best Compliments:-</font></span></font></p><p><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#c0c0c0\" size=\"3\">Cydenia (India) Pvt. Ltd.<br></font></span><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#c0c0c0\" size=\"3\">Sample Tower,<br></font></span><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#c0c0c0\" size=\"3\">Behind Sample Clinic,<br></font></span><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#c0c0c0\" size=\"3\">Near Sample Hospital,<br></font></span><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#c0c0c0\" size=\"3\">Sample City.000000<br></font></span><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#c0c0c0\" size=\"3\">Sample State.<br></font></span><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#c0c0c0\" size=\"3\">Phone:- 000-0000000,0000000,0000000<br></font></span><font color=\"#c0c0c0\"><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font size=\"3\"><font color=\"#c0c0c0\">Fax:00-000-0000000</font><br></font></span></font><span style=\"\" 15pt;=\"\" color:=\"\" #0066ff;=\"\" language:=\"\" en=\"\"><font color=\"#c0c0c0\" size=\"3\">Web:- <a target=\"_blank\" href=\"http://www.fenredor.example/\">www.fenredor.example</a></font></span></p><br>";
                return SendMailTofenredor(to, subject, bot);
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling("exMssg", ex, true, ex.Message, "blLogin__goMail");
                return false;
            }

        }

        /// <summary>
        /// Sends one HTML message over SMTP on port 587 with SSL. It returns true once Send
        /// completes, and false after logging any exception.
        /// </summary>
        public Boolean SendMailTofenredor(String To, String Subject, String Message)
        {
            try
            {
                // ServicePointManager.SecurityProtocol is process-wide, so every later connection
                // in this process also uses TLS 1.2.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                System.Net.Mail.MailMessage mMailMessage = new System.Net.Mail.MailMessage();
                System.Net.Mail.MailAddress FromMailAddress = new System.Net.Mail.MailAddress("clientmail@notifications.fenredor.example", SystemClass.General.gblstrRGProductName + " Team");
                mMailMessage.From = FromMailAddress;
                System.Net.NetworkCredential login = new System.Net.NetworkCredential("emailapikey", "<SMTP_API_KEY>");
                mMailMessage.To.Add(To);
                mMailMessage.Subject = Subject;
                mMailMessage.IsBodyHtml = true;
                mMailMessage.Body = Message;
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient("smtp.zeptomail.com");
                smtp.UseDefaultCredentials = false;
                smtp.EnableSsl = true;
                smtp.Credentials = login;
                smtp.Port = 587;
                smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                // The timeout is in milliseconds: 1,000,000 ms is about 16.7 minutes.
                smtp.Timeout = 1000000;
                smtp.Send(mMailMessage);
                return true;
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling("exMssg", ex, true, ex.Message, "blLogin__goMail");
                return false;
            }
        }
        public void blUserRightAccessGet(long FKUserID)
        {
            try
            {
                // Loads the user's rights into the global gbldsRights and sets FKFormID as the
                // first table's primary key so rows can be found by form.
                String[] spParams = { "FKUserID" };
                object[] spValues = { FKUserID };

                SystemClass.General.gbldsRights = SystemClass.GlobalConnection.GetDataSet("uspUserRightAccessGet", spParams, spValues, ConnectionString);
                // Setting the primary key throws if FKFormID has duplicates or nulls. The catch
                // logs and rethrows.
                SystemClass.General.gbldsRights.Tables[0].PrimaryKey = new DataColumn[] { SystemClass.General.gbldsRights.Tables[0].Columns["FKFormID"] };

            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling("GettingData", ex, true, ex.Message, "blLogin__blUserRightAccessGet");
                throw ex;
            }
        }
        /// <summary>
        /// Returns true when the database version equals the application version and no update is
        /// left half done. An empty version table also returns true and records the current
        /// version.
        /// </summary>
        public bool blCheckVersion(bool MsgFlag, long UserId, string VersionNo, ref string ErrorMessage)
        {
            Boolean ret = true;
            string CurVersion = VersionNo;

            try
            {
                // One trailing non-digit is dropped: "3.2.15b" becomes "3.2.15".
                if (!SystemClass.General.IsDigit(CurVersion.Substring(CurVersion.Length - 1)))
                {
                    CurVersion = CurVersion.Substring(0, CurVersion.Length - 1);
                }

                String[] Dparam = { "VerName", "VerDate", "FKUserID" };
                object[] Dvalue = { CurVersion, SystemClass.General.gbldtVersionDate, UserId };
                DataSet dsVersion = blGetVersion();
                // An empty version table records the current version, date and user through
                // uspUpdateVersion and passes.
                if (dsVersion != null && dsVersion.Tables.Count > 0 && dsVersion.Tables[0].Rows.Count == 0)
                {
                    SystemClass.GlobalConnection.ExecuteSPReturnId("uspUpdateVersion", Dparam, Dvalue, ConnectionString);
                }
                else
                {
                    DataRow dr = dsVersion.Tables[0].Rows[0];
                    String VerName = dr["VerName"].ToString();
                    // Only the first version row is compared. The same version with a StartDate
                    // but no EndDate fails as an unfinished update, and a lower or higher database
                    // version fails with its own message.
                    if (String.Compare(VerName, CurVersion, true) == 0 && dr["StartDate"] != DBNull.Value && dr["EndDate"] == DBNull.Value)
                    {
                        ret = false;
                        ErrorMessage = SystemClass.GlobalError.GetMessage("DBUpdNotCompletedERP");
                    }
                    else if (String.Compare(VerName, CurVersion, true) < 0)
                    {
                        ret = false;
                        ErrorMessage = SystemClass.GlobalError.GetMessage("DBVersionUpdERP", VerName, SystemClass.General.gblstrVersionNo);
                    }
                    else if (String.Compare(VerName, CurVersion, true) > 0)
                    {
                        ret = false;
                        ErrorMessage = SystemClass.GlobalError.GetMessage("DBVerNtContERP", VerName, SystemClass.General.gblstrVersionNo);
                    }

                }
            }
            catch (Exception ex)
            {
                ret = false;
                SystemClass.GlobalError.ErrorHandling("ChkDLProperty", ex, true, ex.Message, "blLogin__blCheckVersion");
                throw ex;
            }
            return ret;
        }

        public void blCheckUplodedVerion()
        {
            try
            {
                // Updates the stored version, then reports it to the web service at WebServiceUri
                // over basic HTTP with 10-minute timeouts for open, close, send and receive.
                // Errors are logged with the non-showing flag and not rethrown.
                string strXMLList = "";
                string strVersion = SystemClass.General.gblstrVersionNo;
                BL.Utilities.blSyncLMSData localSyncData = new BL.Utilities.blSyncLMSData();
                localSyncData.blUpdateVersion(strVersion);
                System.ServiceModel.Channels.Binding localBinding = new System.ServiceModel.BasicHttpBinding();
                System.ServiceModel.EndpointAddress localEndPointAddress = new System.ServiceModel.EndpointAddress(objSystemDef.WebServiceUri);
                localBinding.OpenTimeout = new TimeSpan(0, 10, 0);
                localBinding.CloseTimeout = new TimeSpan(0, 10, 0);
                localBinding.SendTimeout = new TimeSpan(0, 10, 0);
                localBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
                wsGeneral.IwsGeneralClient localWSGeneral = new wsGeneral.IwsGeneralClient(localBinding, localEndPointAddress);
                // The version is passed by ref, so the service can change strVersion and the XML
                // list.
                string strChkVersion = localWSGeneral.wsCheckVersion(objSystemDef.RegSrNo, ref strVersion, ref strXMLList, "SWIL", "SWIL");
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling(100, ex, false, ex.Message, "CheckUploadVersion");
            }

        }

        public void blUpdateDownloadLastPath()
        {
            // Reports RegSrNo joined to BranchNo with '/', plus the OS version text, to the web
            // service from GetWebService.
            wsGeneral.IwsGeneralClient localWSGeneral = GetWebService();
            localWSGeneral.wsUpdateDownloadLastPatch(objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString(), System.Environment.OSVersion.VersionString, "SWIL", "SWIL");
        }

        /// <summary>
        /// The expected password is Prefix, a month letter, the number year + day + month, then
        /// Prefix again, compared case-insensitively. On day 5 of month 3 in year Y with prefix "P"
        /// this is "PN" followed by (Y+8) and "P".
        /// </summary>
        public bool blDateLockPassword(string password, string Prefix)
        {
            string localUnlockPassword;
            char chrMonth;
            int intMonth;

            localUnlockPassword = "";

            chrMonth = GetMonth();
            intMonth = System.DateTime.Today.Year + System.DateTime.Today.Day + System.DateTime.Today.Month;
            localUnlockPassword = Prefix + chrMonth.ToString() + intMonth.ToString() + Prefix;

            return (localUnlockPassword.ToUpper() == password.ToUpper());
        }
        /// <summary>
        /// Returns the letter after the month's initial: January gives 'K', April 'B'. Months that
        /// share an initial share a letter, so January, June and July all give 'K'.
        /// </summary>
        private char GetMonth()
        {
            switch (System.DateTime.Today.Month)
            {
                case 1:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('J') + 1);
                case 2:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('F') + 1);
                case 3:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('M') + 1);
                case 4:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('A') + 1);
                case 5:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('M') + 1);
                case 6:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('J') + 1);
                case 7:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('J') + 1);
                case 8:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('A') + 1);
                case 9:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('S') + 1);
                case 10:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('O') + 1);
                case 11:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('N') + 1);
                case 12:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('D') + 1);
                default:
                    return BrironexConvert.ToChar(BrironexConvert.ToChar('D') + 1);
            }
        }

        public bool blAppClose(bool CloseApp, long MasterUserID)
        {
            // Deletes every file in the BackUps folder under the executable directory; a missing
            // folder is skipped.
            System.IO.DirectoryInfo ParentFolder = new System.IO.DirectoryInfo(SystemClass.General.gblstrExecutableDir + @"\BackUps");
            if (ParentFolder.Exists)
            {
                System.IO.FileInfo[] fileList = ParentFolder.GetFiles();
                for (int i = 0; i <= fileList.Length - 1; i++)
                {
                    String FilePath = SystemClass.General.gblstrExecutableDir + @"\BackUps" + @"\" + fileList.GetValue(i).ToString();
                    if (System.IO.File.Exists(FilePath))
                    {
                        System.IO.File.Delete(FilePath);
                    }
                }
            }

            // Session cleanup runs only when a global SystemDef exists. It closes the login
            // record, saves the recent series when a user is set, and saves the word list.
            if (SystemClass.General.objSystemDef != null)
            {
                blUpdateLogin(objSystemDef.UserID);
                if (objSystemDef.UserID != 0)
                {
                    objGeneral.blSaveRecentSeries();
                }
                // The word list is copied into a table named Detail, saved by uspAddWordList and
                // then dropped from memory.
                if (SystemClass.General.gbldsWordList != null && SystemClass.General.gbldsWordList.Tables[0].Rows.Count > 0)
                {
                    DataSet dsSave = new DataSet();
                    dsSave.Tables.Add(SystemClass.General.gbldsWordList.Tables[0].Copy());
                    dsSave.Tables[0].TableName = "Detail";
                    SystemClass.GlobalConnection.SetAddDataXML("uspAddWordList", dsSave, ConnectionString);
                    SystemClass.General.gbldsWordList = null;
                }
                // The web log is uploaded only when web config is on and the registration password
                // is not "99999999".
                if (SystemClass.General.gblboolIsWebConfig && objSystemDef.RegPassword != "99999999")
                {
                    SystemClass.GlobalConnection.UploadOnFTPfromWebLog();
                }
                // The backup here runs on the calling thread, after the BackUps folder was
                // emptied.
                if (objSystemDef.AutoBackup)
                {
                    RunBackupDb();
                }
            }
            // Reset the Flag, So next time it wont use previously stored conn String
            SystemClass.General.gblboolFirstTime = true;
            //Reset the connection string..
            SystemClass.GlobalConnection.GlobalConnectionString = "";
            //Added On 24 July 2010, If Came From 3rd Party Application initiallize/Restore the back to Master Company
            if (MasterUserID > 0)
            {
                // For a master-company session, the master user's login record is updated with the
                // saved master log ID and the connection settings are reset again.
                blUpdateLogin(MasterUserID, objSystemDef.PKLogIDMaster);
                // Reset the Flag, So next time it wont use previously stored conn String
                SystemClass.General.gblboolFirstTime = true;
                //Reset the connection string..
                SystemClass.GlobalConnection.GlobalConnectionString = "";
            }
            // Always returns true; exceptions from the steps above propagate to the caller.
            return true;
        }

        /// <summary>
        /// This function Updates the Login status of the Corresponding User. .
        /// </summary>
        public void blUpdateLogin(long UserID, long PKLogID = 0)
        {
            // A log ID of 0 falls back to the current PKLogID. A UserID of 0 skips the call,
            // though the machine ID is still built.
            if (PKLogID == 0)
            {
                //V4.0
                PKLogID = objSystemDef.PKLogID;
            }
            //V2.0 Machine ID and Session for Unlimited RG, before >> System.Environment.MachineName
            string strHostName = System.Net.Dns.GetHostName();
            string sIp = System.Net.Dns.GetHostEntry(strHostName).AddressList[0].ToString();
            // Builds the same name, session and address machine ID as ExecuteSpWithParamaters, so
            // the procedure sees this session's ID.
            string localMachineID = System.Environment.MachineName + System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString().PadLeft(4, '0') + sIp;

            String[] spParami = { "UserID", "MachineID", "MinimizedRibbon", "IsPDC", "LastDesktop", "PKID" };
            // The ribbon and PDC flags are sent as text, along with the last desktop and the log
            // ID.
            object[] spValuesi = { UserID, localMachineID, objSystemDef.MinRibbon.ToString(), objSystemDef.IsPDC.ToString(), objSystemDef.LastDesktop, PKLogID };

            if (UserID != 0)
            {
                SystemClass.GlobalConnection.ExecuteSPReturnId("uspUpdateLogin", spParami, spValuesi, ConnectionString);
            }
        }

        //V1.8.2
        public void blUpdateLoginApp(string AppName, string MacAddress)
        {
            // Sends the app name and MAC address to uspUpdateLoginApp; no user check is made here.
            String[] spParami = { "AppName", "MacAddress" };
            object[] spValuesi = { AppName, MacAddress };
            SystemClass.GlobalConnection.ExecuteSPReturnId("uspUpdateLoginApp", spParami, spValuesi, ConnectionString);
        }

        public void blAppCloseWeb(string strNetID)
        {
            // Uses the caller's network ID as the machine ID and sends the ribbon flag as false. A
            // UserID of 0 skips the call.
            String[] spParami = { "UserID", "MachineID ", "MinimizedRibbon" };
            object[] spValuesi = { objSystemDef.UserID, strNetID, false };
            if (objSystemDef.UserID != 0)
            {
                SystemClass.GlobalConnection.ExecuteSPReturnId("uspUpdateLogin", spParami, spValuesi, ConnectionString);
            }
        }

        public DataSet blCounterBalGetDtl()
        {
            //V2.0 MachineID
            string localMachineID = System.Environment.MachineName + System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString().PadLeft(4, '0');

            // Sends the plain machine name, without session digits, with the current user to read
            // the counter balance details.
            String[] spParami = { "MachineID", "FKUserID" };
            object[] spValuesi = { System.Environment.MachineName, objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspCounterBalDtlGet", spParami, spValuesi, ConnectionString);
        }

        public DataSet blCounterClBalGet()
        {
            String[] spParami = { "FKUserID", "FromDate" };
            // Reads closing balances from the LoginTime in the first row of the global
            // counter-balance data, which must already be loaded.
            object[] spValuesi = { objSystemDef.UserID, BrironexConvert.ToDateTime(General.gbldsCounterBal.Tables[0].Rows[0]["LoginTime"]) };
            return SystemClass.GlobalConnection.GetDataSet("uspCounterClBalGet", spParami, spValuesi, ConnectionString);
        }

        public long blSetCounterBalDtl(DataSet dsCounterBal)
        {
            // A positive PKCounterBalID in the first row means edit ('E'), otherwise add ('A').
            // The ID returned by uspCounterBalAddUpd is passed back.
            long lngReturn = BrironexConvert.ToInt64(dsCounterBal.Tables[0].Rows[0]["PKCounterBalID"]);
            char chrMode = lngReturn > 0 ? 'E' : 'A';

            //V3.2.15
            lngReturn = SystemClass.GlobalConnection.SetAddDataXML("uspCounterBalAddUpd", dsCounterBal, chrMode, lngReturn, "tblCounterBal_Dtl", true, ConnectionString);

            return lngReturn;
        }

        public DataSet blSetCounterBalDenDtl(DataSet dsCounterBalDen, long FKCounterBalID)
        {
            // Edit when FKCounterBalID is positive, otherwise add. The denominations are sent as
            // the dataset's XML.
            char chrMode = FKCounterBalID > 0 ? 'E' : 'A';
            String[] spParams = { "AddData", "FKCounterBalID", "ModeForm" };
            object[] spValues = { dsCounterBalDen.GetXml(), FKCounterBalID, chrMode };
            return SystemClass.GlobalConnection.GetDataSet("uspCounterBalDenAddUpd", spParams, spValues, ConnectionString);
        }

        //V1.8.2 V4.6
        public Boolean blDisconnectAll()
        {
            // Compares the network computers with the machine IDs of current logins and returns
            // true if any match. If none match, every login is disconnected and false is returned.
            DataSet localDataSet = new DataSet();
            string strMachineID;
            blListNetworkComputers objNetwork = new blListNetworkComputers();
            System.Collections.ArrayList alComputers = objNetwork.getNetworkComputers();
            localDataSet = SystemClass.GlobalConnection.GetDataSet("uspMachineIDGet", ConnectionString);
            Boolean Connected = false;
            if (localDataSet.Tables.Count > 0)
            {
                // The break leaves only the inner loop; the remaining computers are still
                // compared, but Connected stays true.
                for (int i = 0; i < alComputers.Count; i++)
                {
                    for (int j = 0; j < localDataSet.Tables[0].Rows.Count; j++)
                    {
                        strMachineID = GeneralClass.BrironexConvert.ToString(localDataSet.Tables[0].Rows[j]["LogMachineID"]);
                        string strComputer = GeneralClass.BrironexConvert.ToString(alComputers[i]);
                        // The ID is the computer name, its 4-digit session ID, then its IP address
                        // (see ExecuteSpWithParamaters): a computer matches the ID it begins, when
                        // the session digits follow its name.
                        if (strMachineID == strComputer || (strMachineID.StartsWith(strComputer, StringComparison.Ordinal) && strMachineID.Length >= strComputer.Length + 4 &&
                            SystemClass.General.IsDigit(strMachineID.Substring(strComputer.Length, 4))))
                        {
                            Connected = true;
                            break;
                        }
                    }
                }
            }

            // No match, including when uspMachineIDGet returns no table, runs uspDisconnectAll.
            if (!Connected)
            {
                SystemClass.GlobalConnection.ExecuteSPReturn("uspDisconnectAll", null, null, ConnectionString);
                Connected = false;
            }
            return Connected;
        }

        //V1.8.2 Shifteed From BL > Setting
        public ReturnValue blTestConnection(string ServerName, string UserID, string Password, string DatabaseName)
        {
            // Passes the given server details straight to the global connection test and returns
            // its result.
            return SystemClass.GlobalConnection.TestConnection(ServerName, UserID, Password, DatabaseName);
        }

        //V1.8.2 Shifteed From BL > Setting
        public ReturnValue blGetDatabaseList(string ServerName, string UserID, string Password)
        {
            return SystemClass.GlobalConnection.GetDatabaseList(ServerName, UserID, Password);
        }

        //V1.8.2 Shifteed From BL > Setting
        public ReturnValue blRepairSuspectedDB()
        {
            return SystemClass.GlobalConnection.RepairSuspectedDB();
        }

        public void blUpdateConnString()
        {
            // Reloads the database settings and tests them. Only when ResultData is 1 does it
            // store each enabled upload or download connection string under its fixed form ID from
            // 10801 to 10808.
            SystemClass.General.GetDatabaseInfo();    //Added On 26 May 2010 For connecting Current / Else Other DB Again
            ReturnValue retVal;
            retVal = blTestConnection(SystemClass.General.gblstrServerName, SystemClass.General.gblstrUID, SystemClass.General.gblstrPassword, SystemClass.General.gblstrDBName);
            //Get the Connection ResultData
            if (BrironexConvert.ToInt32(retVal.ResultData) == 1)
            {
                if (SystemClass.General.gblboolUploadOnline)
                {
                    string[] paramArray = { "FKFormID", "ConnString" };
                    object[] valueArray = { 10801, SystemClass.General.gblstrUploadOnlineConn };
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateConnString", paramArray, valueArray, ConnectionString);
                }
                if (SystemClass.General.gblboolUploadOffline)
                {
                    string[] paramArray = { "FKFormID", "ConnString" };
                    object[] valueArray = { 10802, SystemClass.General.gblstrUploadOfflineConn };
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateConnString", paramArray, valueArray, ConnectionString);
                }
                if (SystemClass.General.gblboolUploadAllVouchers)
                {
                    string[] paramArray = { "FKFormID", "ConnString" };
                    object[] valueArray = { 10803, SystemClass.General.gblstrUploadAllVouchersConn };
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateConnString", paramArray, valueArray, ConnectionString);
                }
                if (SystemClass.General.gblboolUploadMvouchers)
                {
                    string[] paramArray = { "FKFormID", "ConnString" };
                    object[] valueArray = { 10804, SystemClass.General.gblstrUploadMvouchersConn };
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateConnString", paramArray, valueArray, ConnectionString);
                }
                if (SystemClass.General.gblboolDownloadMasters)
                {
                    string[] paramArray = { "FKFormID", "ConnString" };
                    object[] valueArray = { 10805, SystemClass.General.gblstrDownloadMastersConn };
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateConnString", paramArray, valueArray, ConnectionString);
                }
                if (SystemClass.General.gblboolDownloadOffline)
                {
                    string[] paramArray = { "FKFormID", "ConnString" };
                    object[] valueArray = { 10806, SystemClass.General.gblstrDownloadOfflineConn };
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateConnString", paramArray, valueArray, ConnectionString);
                }
                if (SystemClass.General.gblboolDownloadAllVouchers)
                {
                    string[] paramArray = { "FKFormID", "ConnString" };
                    object[] valueArray = { 10807, SystemClass.General.gblstrDownloadAllVouchersConn };
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateConnString", paramArray, valueArray, ConnectionString);
                }
                if (SystemClass.General.gblboolDownloadMVouchers)
                {
                    string[] paramArray = { "FKFormID", "ConnString" };
                    object[] valueArray = { 10808, SystemClass.General.gblstrDownloadMVouchersConn };
                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateConnString", paramArray, valueArray, ConnectionString);
                }
            }
        }

        //V1.8.2 Shifted From BL > Setting
        public void blSQLSettingsForLAN()
        {
            SystemClass.GlobalConnection.SQLSettingsForLAN();
        }

        public void RunBackupDb()
        {
            // The file name is the database name, the version without dots, "Dt." and the day
            // padded to two digits. Database "Shop" at version 4.6.1 on day 5 gives
            // "Shop461Dt.05.Bak", so the same name recurs on that day each month.
            String DBName = SystemClass.General.gblstrVersionNo.Replace(".", "");
            DBName = SystemClass.General.gblstrDBName + DBName + "Dt." + DateTime.Today.Day.ToString().PadLeft(2, '0') + ".Bak";
            // An empty BackupPath uses the executable directory.
            string strFileName = objSystemDef.BackupPath == "" ? SystemClass.General.gblstrExecutableDir : objSystemDef.BackupPath;
            strFileName = strFileName + "\\" + DBName;
            objGeneral.blBackupDb(false, false, strFileName);
            // Clears the thread field after the backup call returns.
            if (BackupThread != null)
            {
                BackupThread = null;
            }
        }

        //V1.9
        public object blGetClientQueryReturnObject(String Query, String[] paramArray, object[] valueArray)
        {
            // Runs the caller's query and parameters on this connection and returns the single
            // result object.
            return SystemClass.GlobalConnection.ExecuteClientQueryReturnObject(Query, paramArray, valueArray, ConnectionString);
        }

        //V1.8 For Multi Login
        public DataSet blGetLoginInfo(string[] paramArray, object[] valueArray)
        {
            // Passes the caller's parameter names and values unchanged to uspValidateLoginMineRG.
            return SystemClass.GlobalConnection.GetDataSet("uspValidateLoginMineRG", paramArray, valueArray, ConnectionString);
        }
        public DataSet blGetLoginDetail(string webuserid)
        {
            // Looks up login details for the given web user ID.
            String[] paramArray = { "WebUserID" };
            object[] valueArray = { webuserid };
            return SystemClass.GlobalConnection.GetDataSet("uspGetLoginDetail", paramArray, valueArray, ConnectionString);
        }
        public DataSet blGetWebMenu(string[] paramArray, object[] valueArray)
        {
            // Passes the caller's parameters unchanged to uspGetWebMenu.
            return SystemClass.GlobalConnection.GetDataSet("uspGetWebMenu", paramArray, valueArray, ConnectionString);
        }

        //V1.9.1
        public DataSet blChkDiscUpd()
        {
            // Returns whatever uspChkDiscUpd reports, with no parameters.
            return SystemClass.GlobalConnection.GetDataSet("uspChkDiscUpd", ConnectionString);
        }

        //V1.9.1
        public void blUpdateDiscUpd()
        {
            // Runs uspUpdateDiscUpd with no parameters.
            SystemClass.GlobalConnection.ExecuteSP("uspUpdateDiscUpd", null, null, ConnectionString);
        }

        //V2.0 Added on 30 Apr 2010, To Set User Branch Detail in CLIENT
        public void blSetUserBranchDetail(long UserID)
        {
            // Loads the user record and copies the branch fields from its first row into
            // objSystemDef, so the user must have a row there.
            blUserMaster localUserMas = new blUserMaster(ConnectionString, objSystemDef, objReturnTypes);
            localUserMas.blGetUniqueData(UserID, General.FormMode.Modify);
            System.Data.DataTable dtTemp = localUserMas.dsEmpUser.Tables[0];
            objSystemDef.BranchName = BrironexConvert.ToString(dtTemp.Rows[0]["Branch"]);
            objSystemDef.BranchType = BrironexConvert.ToString(dtTemp.Rows[0]["BranchType"]);
            objSystemDef.BranchStation = BrironexConvert.ToString(dtTemp.Rows[0]["BranchStation"]);
            objSystemDef.BranchAdd = BrironexConvert.ToString(dtTemp.Rows[0]["BranchAdd"]);
            objSystemDef.BranchContact1 = BrironexConvert.ToString(dtTemp.Rows[0]["BranchContact1"]);
            objSystemDef.BranchContact2 = BrironexConvert.ToString(dtTemp.Rows[0]["BranchContact2"]);
            objSystemDef.BranchLIC1 = BrironexConvert.ToString(dtTemp.Rows[0]["BranchLIC1"]);
            objSystemDef.BranchGSTIN = BrironexConvert.ToString(dtTemp.Rows[0]["BranchGST"]);
            objSystemDef.BranchPincode = BrironexConvert.ToString(dtTemp.Rows[0]["BranchPincode"]);
            objSystemDef.BranchAlias = BrironexConvert.ToString(dtTemp.Rows[0]["BranchAlias"]);
            objSystemDef.BranchNo = BrironexConvert.ToInt64(dtTemp.Rows[0]["BranchNo"]);
            objSystemDef.EnableParty = BrironexConvert.ToBoolean(dtTemp.Rows[0]["EnableParty"]);
            objSystemDef.BranchPAN = BrironexConvert.ToString(dtTemp.Rows[0]["BranchPAN"]); //V4.1
        }

        //V1.8.2
        public void blGetMsgDtl()
        {
            // When the configured database answers, the message table is reloaded if it is
            // missing, empty or has 42 rows or fewer. When it does not answer, whatever is cached
            // is used.
            Boolean blnValCon = (BrironexConvert.ToInt32(blTestConnection(SystemClass.General.gblstrServerName, SystemClass.General.gblstrUID, SystemClass.General.gblstrPassword, SystemClass.General.gblstrDBName).ResultData) == 1);
            if (blnValCon)
            {
                if (SystemClass.GlobalError.gbldsMsgDtl == null || SystemClass.GlobalError.gbldsMsgDtl.Tables.Count == 0)
                {
                    SystemClass.GlobalError.gbldsMsgDtl = SystemClass.GlobalConnection.GetDataSet("uspGetMsgDtl", ConnectionString);
                    GetMsgData();
                }
                else
                {
                    if (SystemClass.GlobalError.gbldsMsgDtl.Tables[0].Rows.Count <= 42)
                    {
                        SystemClass.GlobalError.gbldsMsgDtl = SystemClass.GlobalConnection.GetDataSet("uspGetMsgDtl", ConnectionString);
                        GetMsgData();
                    }
                }
            }
            else
            {
                GetMsgData();
            }
        }
        private static void GetMsgData()
        {
            // A table with more than 42 rows gets PKMsgKey as its primary key. Otherwise the
            // default messages are added instead.
            if (SystemClass.GlobalError.gbldsMsgDtl != null && SystemClass.GlobalError.gbldsMsgDtl.Tables.Count > 0 && SystemClass.GlobalError.gbldsMsgDtl.Tables[0].Rows.Count > 42)
            {
                SystemClass.GlobalError.gbldsMsgDtl.Tables[0].PrimaryKey = new DataColumn[] { SystemClass.GlobalError.gbldsMsgDtl.Tables[0].Columns["PKMsgKey"] };
            }
            else
            {
                SystemClass.GlobalError.AddDefaultData();
            }
        }

        public DataSet blGetAppMenu(string AppName)
        {
            // Returns the menu that uspGetAppMenu gives for the named app.
            String[] paramArray = { "AppName" };
            object[] valueArray = { AppName };
            return SystemClass.GlobalConnection.GetDataSet("uspGetAppMenu", paramArray, valueArray, ConnectionString);
        }

        public DataSet blGetVersion()
        {
            // Returns the raw uspGetVersion result; blCheckVersion reads its first table.
            return SystemClass.GlobalConnection.GetDataSet("uspGetVersion", ConnectionString);
        }
        public DataSet blGetBSMonthDays()
        {
            // Stores the result in the global gbldsBSDate as well as returning it.
            General.gbldsBSDate = SystemClass.GlobalConnection.GetDataSet("uspGetBSMonthDays", ConnectionString);
            return General.gbldsBSDate;
        }

        //V3.7 Checks if Strong password or not
        public Boolean blCheckStrongPwd(string Password)
        {
            // A strong password has at least 8 characters with an upper-case letter, a lower-case
            // letter and a digit. "Abcdefg1" passes, while "abcdefg1" fails for lack of an
            // upper-case letter.
            Boolean lVal = false;
            if (Password.Length >= 8 && Password.Any(p => char.IsUpper(p)) && Password.Any(p => char.IsLower(p)) && Password.Any(p => char.IsDigit(p)))
            {
                lVal = true;
            }
            return lVal;
        }
    }
}
