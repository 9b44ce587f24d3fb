/*
 * Business-layer helpers on blGeneral that forward work to the shared
 * SystemClass.GlobalConnection. Most calls pass stored procedure names with parallel arrays of
 * parameter names and values, plus the instance ConnectionString. They cover report parameters and
 * definitions, saved grid layouts and XML documents stamped with the current user from
 * objSystemDef.UserID, and database backup and restore. blBackupDb backs up the main database,
 * then the log and image databases, and packs the resulting .bak files into one zip archive. Three
 * methods map the same transaction alias codes to an ID-list procedure, a table with its key
 * column, or a transaction object that loads a document; an alias they do not list gives null or
 * leaves the ref outputs untouched.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using GeneralClass;
using C1.C1Zip;
using BrironexDataControls.DataSets;
using System.Data.SqlTypes;
using System.IO.Compression;
namespace BL.Main
{
    internal partial class blGeneral : blBase
    {
        /// <summary>
        /// Walks a name/value parameter table and copies each recognised ParameterName into the
        /// matching ref argument, converting ParameterValue to bool, short or string. Names it does
        /// not recognise are ignored, and an argument with no row keeps the value the caller passed
        /// in. Rows are applied in order, so a later row for the same name overwrites an earlier
        /// one. PrintFormatFileName is the exception: it is taken only while it is still "". With
        /// rows "A" then "B" it ends as "A", and a non-empty caller value is never replaced.
        /// </summary>
        private void SetParameters(ref bool IsDotMatrix, ref short NoOfCopies, ref short PageLength, ref string PrintFormatFileName, ref bool IsThermal, ref string PrinterName, DataTable dtParameter)
        {
            // An empty table runs no iterations, so every ref argument comes back exactly as it
            // was passed.
            if(dtParameter.Rows.Count>0){
                foreach (DataRow dr in dtParameter.Rows)
                {
                    // Both "UseDotMatrix" and "IsDotMatrix" feed the same flag. If both names are
                    // present, whichever row comes later decides the value.
                    if (GeneralClass.BrironexConvert.ToString(dr["ParameterName"]) == "UseDotMatrix" || GeneralClass.BrironexConvert.ToString(dr["ParameterName"]) == "IsDotMatrix")
                        IsDotMatrix = GeneralClass.BrironexConvert.ToBoolean(dr["ParameterValue"]);
                    else if (PrintFormatFileName == "" && GeneralClass.BrironexConvert.ToString(dr["ParameterName"]) == "PrintFormatFileName")
                        PrintFormatFileName = GeneralClass.BrironexConvert.ToString(dr["ParameterValue"]);
                    else if (GeneralClass.BrironexConvert.ToString(dr["ParameterName"]) == "NoOfCopies")
                        NoOfCopies = GeneralClass.BrironexConvert.ToInt16(dr["ParameterValue"]);
                    else if (GeneralClass.BrironexConvert.ToString(dr["ParameterName"]) == "PageLength")
                        PageLength = GeneralClass.BrironexConvert.ToInt16(dr["ParameterValue"]);
                    else if (GeneralClass.BrironexConvert.ToString(dr["ParameterName"]) == "IsThermal")
                        IsThermal = GeneralClass.BrironexConvert.ToBoolean(dr["ParameterValue"]);
                    else if (GeneralClass.BrironexConvert.ToString(dr["ParameterName"]) == "PrinterName")
                        PrinterName = GeneralClass.BrironexConvert.ToString(dr["ParameterValue"]);
                }
            }
        }
        /// <summary>
        /// Creates an empty typed dsParameter and lets blGetRptDefaultParameter fill it for the
        /// report name. The filled set is returned as a plain DataSet.
        /// </summary>
        public DataSet GetRptParameter(string RptName)
        {
            dsParameter dsTemp = new dsParameter();
            blGetRptDefaultParameter(dsTemp, RptName);
            return dsTemp;
        }
        /// <summary>
        /// Same as the single-argument overload, except that the caller's UserID is passed to the
        /// fill step so it can pick user-specific values.
        /// </summary>
        public DataSet GetRptParameter(string RptName, long UserID)
        {
            dsParameter dsTemp = new dsParameter();
            blGetRptDefaultParameter(dsTemp, RptName, UserID);
            return dsTemp;
        }
        /// <summary>
        /// Returns the definition rows for one report from uspGetRptDef, keyed only by report name.
        /// </summary>
        public DataSet GetRptDef(string RptName)
        {         
            string[] parameters = new string[] { "RptName" };
            object[] values = { RptName };
            return SystemClass.GlobalConnection.GetDataSet("uspGetRptDef", parameters, values, ConnectionString);            
        }
        /// <summary>
        /// Runs caller-supplied query text with named parameters. ParamArray and ValueArray must
        /// line up index by index: the name at position i binds to the value at position i. The
        /// remaining arguments are fixed constants.
        /// </summary>
        public DataSet blList(string Query,string[] ParamArray,object [] ValueArray)
        {
            return SystemClass.GlobalConnection.ExecuteQuery(Query, ParamArray, ValueArray, ' ', 0, false, ConnectionString);
        }
        /// <summary>
        /// Fetches a stored XML document by file name for the current user. RoleWise is passed
        /// straight through to uspXMLDocGet.
        /// </summary>
        public DataSet blGetRecentDocFile(string FileName, bool RoleWise)
        {
            string[] parameters = new string[] { "FileName", "FKUserID", "RoleWise" };
            object[] values = { FileName, objSystemDef.UserID, RoleWise };
            return SystemClass.GlobalConnection.GetDataSet("uspXMLDocGet", parameters, values, ConnectionString);
        }
        /// <summary>
        /// Deletes the stored XML document with this file name belonging to the current user, and
        /// returns the boolean from the call.
        /// </summary>
        public bool blDeleteRecentDocFile(string FileName)
        {
            string[] parameters = new string[] { "FileName" , "FKUserID"};
            object[] values = { FileName, objSystemDef.UserID };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspXMLDocDelete", parameters, values, ConnectionString);
        }
        /// <summary>
        /// Sends the whole global recent-document DataSet, SystemClass.General.gblsRecentDocument,
        /// as XML to uspTranLastSeriesAddUpd under the current user's ID. The outcome is held only
        /// in a local, and the method returns nothing to its caller.
        /// </summary>
        public void blSaveRecentSeries()
        {
            bool result = false;

            string[] parameters1 = { "FKUserID" };
            object[] values1 = { objSystemDef.UserID};
            result = SystemClass.GlobalConnection.SetAddDataXML("uspTranLastSeriesAddUpd", SystemClass.General.gbldsRecentDocument, parameters1, values1, ConnectionString);         
        }
        /// <summary>
        /// Stores serialized grid properties (strOutput) under the key path for the current user.
        /// Success means the procedure's return value, converted to Int64, is greater than zero; 0
        /// or a negative value reads as false.
        /// </summary>
        public bool blSaveGridProperties(string strOutput,string path,bool RoleWise)
        {
            string[] parameters = new string[] { "XMLFile","FileName", "FKUserID","RoleWise" };
            object[] values = { strOutput,path, objSystemDef.UserID,RoleWise };
            return BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturn("uspXMLDocAddUpd", parameters, values, 0, ConnectionString)) > 0;
        }
        /// <summary>
        /// Three overloads call uspGridLayoutsDelete with growing parameter sets. Every overload
        /// supplies the current user ID. This one sends only form, grid and user.
        /// </summary>
        public bool blGridLayoutsDelete(string FormName, string GridName)
        {
            string[] parameters = new string[] { "FormName", "GridName", "FKUserID" };
            object[] values = { FormName, GridName, objSystemDef.UserID };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspGridLayoutsDelete", parameters, values, ConnectionString);
        }
        /// <summary>
        /// Adds the Userwise flag to the form, grid and user keys.
        /// </summary>
        public bool blGridLayoutsDelete(string FormName, string GridName,bool Userwise)
        {
            string[] parameters = new string[] { "FormName", "GridName", "FKUserID","Userwise" };
            object[] values = { FormName, GridName, objSystemDef.UserID,Userwise };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspGridLayoutsDelete", parameters, values, ConnectionString);
        }
        /// <summary>
        /// The fullest overload adds IsCustom and sends strFilterRole under the procedure parameter
        /// name RoleFilter.
        /// </summary>
        public bool blGridLayoutsDelete(string FormName, string GridName, bool Userwise,bool IsCustom,string strFilterRole)
        {
            string[] parameters = new string[] { "FormName", "GridName", "FKUserID", "Userwise","IsCustom","RoleFilter" };
            object[] values = { FormName, GridName, objSystemDef.UserID, Userwise,IsCustom,strFilterRole };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspGridLayoutsDelete", parameters, values, ConnectionString);
        }
        /// <summary>
        /// Loads saved layouts for a form/grid pair for the current user.
        /// </summary>
        public DataSet blGetGridLayouts(string FormName, string GridName)
        {
            string[] parameters = new string[] { "FormName", "GridName", "FKUserID" };
            object[] values = { FormName, GridName, objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetGridLayouts", parameters, values, ConnectionString);
        }
        /// <summary>
        /// DateModified is typed object so the caller can pass a date or DBNull. It is forwarded
        /// unchanged as the DateModified parameter.
        /// </summary>
        public DataSet blGetGridLayouts(string FormName, string GridName,object DateModified)
        {
            string[] parameters = new string[] { "FormName", "GridName", "FKUserID","DateModified" };
            object[] values = { FormName, GridName, objSystemDef.UserID, DateModified };
            return SystemClass.GlobalConnection.GetDataSet("uspGetGridLayouts", parameters, values, ConnectionString);
        }
        /// <summary>
        /// Saves layout XML for a form/grid pair, with a default flag and a role filter. It uses
        /// the same success rule as blSaveGridProperties: the returned value converted to Int64
        /// must be greater than zero.
        /// </summary>
        public bool blSaveGridLayouts(string strOutput,string FormName, string GridName,bool SetAsDefault, string strFilterRole)
        {
            string[] parameters = new string[] { "XMLFile", "FormName", "GridName", "FKUserID","SetAsDefault","RoleFilter" };
            object[] values = { strOutput, FormName, GridName, objSystemDef.UserID,SetAsDefault,strFilterRole };
            return BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturn("uspGridLayoutsAddUpd", parameters, values, 0, ConnectionString)) > 0;
        }
        /// <summary>
        /// Role-specific save that sends an FKRoleID instead of SetAsDefault and RoleFilter.
        /// Success is the return value converted to Int64 being greater than zero.
        /// </summary>
        public bool blSaveGridLayouts(string strOutput, string FormName, string GridName,long FKRoleID)
        {
            string[] parameters = new string[] { "XMLFile", "FormName", "GridName","FKRoleID", "FKUserID" };
            object[] values = { strOutput, FormName, GridName,FKRoleID, objSystemDef.UserID };
            return BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturn("uspGridLayoutsAddUpd", parameters, values, 0, ConnectionString)) > 0;
        }
        /// <summary>
        /// Always blanks the global connection string. When IsFromMasterDB is true, the current
        /// string is first copied into GlobalConnectionStringMaster. The order matters: clearing
        /// first would copy "" into the master slot.
        /// </summary>
        public void blClearConnection(bool IsFromMasterDB)
        {
            if (IsFromMasterDB)
                SystemClass.GlobalConnection.GlobalConnectionStringMaster = SystemClass.GlobalConnection.GlobalConnectionString;
            SystemClass.GlobalConnection.GlobalConnectionString = "";
        }
        /// <summary>
        /// Executes raw SQL text against ConnectionString with no parameter binding and no result.
        /// The text runs exactly as given.
        /// </summary>
        public void blExecuteSQLQuery(string strSQL)
        {
            SystemClass.GlobalConnection.ExecuteSQLQuery(strSQL, ConnectionString);
        }
        /// <summary>
        /// Runs raw SQL text and returns its result as a DataSet. There is no parameter binding.
        /// </summary>
        public DataSet blExecuteQuery(string strSQL)
        {
            return SystemClass.GlobalConnection.ExecuteQuery(strSQL, ConnectionString);
        }
        /// <summary>
        /// Restores through RunRestoreDb with an empty database-name argument, unlike the log and
        /// image restores, which pass a configured name. Only after a successful restore does it
        /// write UseInternet=false into system defaults. A failed restore leaves that setting
        /// alone, and Message carries back whatever RunRestoreDb put in it.
        /// </summary>
        public bool blRestoreDb(bool lFlag, string dbPath,ref string Message)
        {
            bool result = SystemClass.GlobalConnection.RunRestoreDb(lFlag, dbPath, "", ref Message);
            if (result)
            {
                this.blSetUseInternet(false);
            }
            return result;
        }
        /// <summary>
        /// Upserts the UseInternet key in tblSysDefaults. If the row exists, its value is
        /// overwritten; otherwise a row is inserted with key MAX(PKSysDefID)+1, FKUSerID 1 and the
        /// server's current date. For example, a highest existing key of 40 gives a new row 41. The
        /// two branches differ only in the literal 'true' or 'false'.
        /// </summary>
        public void blSetUseInternet(bool IsChecked)
        {
            if (IsChecked)
            {
                SystemClass.GlobalConnection.ExecuteQuery("If Exists (Select SysDefValue From tblSysDefaults Where SysDefKey='UseInternet') Update tblSysDefaults Set SysDefValue='true' Where SysDefKey='UseInternet' else Insert Into tblSysDefaults(PKSysDefID,SysDefKey,SysDefValue,FKUSerID,Date_modified) Select (Select Max(PKSysDefID) From tblSysDefaults)+1,'UseInternet','true',1,GetDate()", ConnectionString);
            }
            else
            {
                SystemClass.GlobalConnection.ExecuteQuery("If Exists (Select SysDefValue From tblSysDefaults Where SysDefKey='UseInternet') Update tblSysDefaults Set SysDefValue='false' Where SysDefKey='UseInternet' else Insert Into tblSysDefaults(PKSysDefID,SysDefKey,SysDefValue,FKUSerID,Date_modified) Select (Select Max(PKSysDefID) From tblSysDefaults)+1,'UseInternet','false',1,GetDate()", ConnectionString);
            }
        }
        /// <summary>
        /// Restores the configured log database, gblstrLogDBName, from dbPath with the flag fixed
        /// to true.
        /// </summary>
        public bool blRestoreLogDb(string dbPath, ref string Message)
        {
            bool result = SystemClass.GlobalConnection.RunRestoreDb(true, dbPath, SystemClass.General.gblstrLogDBName, ref Message);
            return result;
        }
        /// <summary>
        /// Restores the configured image database, gblstrImageDBName, from dbPath with the flag
        /// fixed to true.
        /// </summary>
        public bool blRestoreImageDb(string dbPath, ref string Message)
        {
            bool result = SystemClass.GlobalConnection.RunRestoreDb(true, dbPath, SystemClass.General.gblstrImageDBName, ref Message);
            return result;
        }
        /// <summary>
        /// Backs up the main database to dbPath. The name falls back to a fixed default when
        /// gblstrDBName is null or "". Compression and the extra backups happen only when
        /// ResultData converts to true; otherwise the main result is returned untouched. Results of
        /// the log and image backups never change objRetVal, so the caller sees only the main
        /// backup's outcome and any message set here.
        /// </summary>
        public SystemClass.ReturnValue blBackupDb(bool lOpenDlg, bool FromSchedule, string dbPath)
        {
            C1ZipFile objZip = null;
            string DBName = "RetailGraph";
            if (SystemClass.General.gblstrDBName != null && SystemClass.General.gblstrDBName != "") DBName = SystemClass.General.gblstrDBName;
            SystemClass.ReturnValue objRetVal = SystemClass.GlobalConnection.RunBackupDb(lOpenDlg, FromSchedule, dbPath, DBName, ConnectionString);
            if (BrironexConvert.ToBoolean(objRetVal.ResultData))
            {
                // The archive is dbPath plus ".Zip", so "D:\Bk\Shop.bak" becomes
                // "D:\Bk\Shop.bak.Zip". A failed delete is swallowed and leaves the .bak beside
                // the archive. If the file is missing, objZip stays null and the message is set.
                // The log and image backups still run in that case, but their files are neither
                // zipped nor deleted.
                if (File.Exists(dbPath))
                {
                    objZip = new C1ZipFile(dbPath + ".Zip");
                    objZip.Entries.Add(dbPath);
                    try
                    {
                        File.Delete(dbPath);
                    }
                    catch { }
                }
                else objRetVal.Message = "Backup can not be compressed please set Backup Path in System Default";
                // The log database is backed up only when a log name is set and differs from the
                // main database. Its path replaces a trailing ".bak" (any case) with "Log.bak":
                // "D:\Bk\Shop.bak" gives "D:\Bk\ShopLog.bak", and "D:\Bk\Shop" gives
                // "D:\Bk\ShopLog.bak" too.
                if (SystemClass.General.gblstrLogDBName != "" && SystemClass.General.gblstrLogDBName != SystemClass.General.gblstrDBName)
                {
                    string strPath = dbPath;
                    if (dbPath.ToLower().EndsWith(".bak")) strPath = dbPath.Substring(0, dbPath.Length - 4);
                    strPath += "Log.bak";
                    SystemClass.ReturnValue objRetVal1 = SystemClass.GlobalConnection.RunBackupDb(lOpenDlg, FromSchedule, strPath, SystemClass.General.gblstrLogDBName, ConnectionString);
                    if (BrironexConvert.ToBoolean(objRetVal1.ResultData))
                    {
                        // The log file joins the archive only if it exists and an archive was
                        // opened for the main backup. Otherwise the .bak stays on disk under
                        // strPath.
                        if (File.Exists(strPath) && objZip != null)
                        {
                            objZip.Entries.Add(strPath);
                            try
                            {
                                File.Delete(strPath);
                            }
                            catch { }
                        }
                    }
                }
                // The image database is skipped when its name is empty or matches the main or log
                // name, so no database is backed up twice. Its path uses the suffix "Img.bak":
                // "D:\Bk\Shop.bak" gives "D:\Bk\ShopImg.bak".
                if (SystemClass.General.gblstrImageDBName != "" && SystemClass.General.gblstrImageDBName != SystemClass.General.gblstrDBName && SystemClass.General.gblstrImageDBName != SystemClass.General.gblstrLogDBName)
                {
                    string strPath = dbPath;
                    if (dbPath.ToLower().EndsWith(".bak")) strPath = dbPath.Substring(0, dbPath.Length - 4);
                    strPath += "Img.bak";
                    SystemClass.ReturnValue objRetVal1 = SystemClass.GlobalConnection.RunBackupDb(lOpenDlg, FromSchedule, strPath, SystemClass.General.gblstrImageDBName, ConnectionString);
                    if (BrironexConvert.ToBoolean(objRetVal1.ResultData))
                    {
                        // As with the log backup, the image file is added and deleted only when
                        // both the file and the archive exist. A failed delete is ignored.
                        if (File.Exists(strPath) && objZip != null)
                        {
                            objZip.Entries.Add(strPath);
                            try
                            {
                                File.Delete(strPath);
                            }
                            catch { }
                        }
                    }
                }
                // The archive is closed only after every entry has been added, and only then
                // copied. The node copy keeps the part of dbPath after its last backslash and
                // overwrites any file already there: "D:\Bk\Shop.bak" gives
                // NodeBackupPath\Shop.bak.Zip. Exceptions from File.Copy are not caught here and
                // reach the caller.
                if (objZip != null)
                {
                    objZip.Close();
                    if (objSystemDef.BackupOnNode && objSystemDef.NodeBackupPath != "")
                    {
                        File.Copy(dbPath + ".Zip", objSystemDef.NodeBackupPath + "\\" + dbPath.Substring(dbPath.LastIndexOf(@"\") + 1) + ".Zip", true);
                    }
                }
            }
            return objRetVal;
        }

        /// <summary>
        /// Passes the path straight to RunLogBackup and returns its result. Unlike blBackupDb,
        /// nothing is zipped or copied.
        /// </summary>
        public SystemClass.ReturnValue blLogBackup(string dbPath)
        {
            SystemClass.ReturnValue objRetVal = SystemClass.GlobalConnection.RunLogBackup(dbPath);          
            return objRetVal;
        }
        /// <summary>
        /// Looks up product IDs for a UPC code. FKID and MasterType scope the lookup inside
        /// uspGetProdIDByUPCCode.
        /// </summary>
        public DataSet blGetProdIDByUPCCode(string UPC, long FKID, char MasterType)
        {
            string[] parameters = new string[] { "UPC", "FKID", "MasterType" };
            object[] values = { UPC, FKID, MasterType };
            return SystemClass.GlobalConnection.GetDataSet("uspGetProdIDByUPCCode", parameters, values, ConnectionString);
        }
        /// <summary>
        /// Returns the scalar result of uspGetPartyIDByAlias, converted to Int64, for a party alias
        /// and party type.
        /// </summary>
        public long blGetPartyIDByAlias(string PartyAlias, char PartyType)
        {
            string[] parameters = new string[] { "PartyAlias", "PartyType" };
            object[] values = { PartyAlias, PartyType };
            return GeneralClass.BrironexConvert.ToInt64(SystemClass.GlobalConnection.GetScallerValue("uspGetPartyIDByAlias", parameters, values, ConnectionString));
        }
        /// <summary>
        /// Selects an ID-list procedure and its parameter set from the transaction alias. Several
        /// aliases share one procedure and pass TranAlias so it can tell them apart; SPSL, SINV and
        /// SGRN all call uspSalesInvGetIDList. Only some branches send PartyID, AccountID or
        /// FKReferByID, so those arguments are ignored for other aliases. An unlisted alias makes
        /// no database call and returns null.
        /// </summary>
        public DataSet blGetIDList(string TranAlias, object FromDate, object ToDate, long PartyID, long frmNo, long toNo, long SeriesID, long AccountID,long FKReferByID = 0)
        {
            
            
            string strProc = "";
            // DBNull dates become "" before any branch is chosen. A C# null passes through
            // unchanged except in the voucher branch.
            if (FromDate == DBNull.Value) FromDate = "";
            if (ToDate == DBNull.Value) ToDate = "";
            string[] parameters = new string[0];
            object[] values = new object[0];
            switch (TranAlias)
            {
                case "SORD":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "SeriesID", "FromNo", "ToNo", "FKUserID", "FKReferByID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, SeriesID, frmNo, toNo, objSystemDef.UserID, FKReferByID };
                    strProc = "uspSalesOrdGetIDList";
                    break;
                case "SPSL":
                case "SINV":
                case "SGRN":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "AccountID", "SeriesID", "FromNo", "ToNo", "FKUserID", "FKReferByID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, AccountID, SeriesID, frmNo, toNo, objSystemDef.UserID, FKReferByID };
                    strProc = "uspSalesInvGetIDList";
                    break;
                case "PORD":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "SeriesID", "FromNo", "ToNo", "FKUserID", "FKReferByID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, SeriesID, frmNo, toNo, objSystemDef.UserID, FKReferByID };
                    strProc = "uspPurOrdGetIDList";
                    break;
                case "PINV":
                case "PPSL":
                case "PGRN":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "AccountID", "SeriesID", "FromNo", "ToNo", "FKUserID", "FKReferByID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, AccountID, SeriesID, frmNo, toNo, objSystemDef.UserID, FKReferByID };
                    strProc = "uspPurInvGetIDList";
                    break;
                case "SRTN":
                case "SCRN":
                case "SDRN":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "AccountID", "SeriesID", "FromNo", "ToNo", "FKUserID", "FKReferByID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, AccountID, SeriesID, frmNo, toNo, objSystemDef.UserID, FKReferByID };
                    strProc = "uspSalesCrNoteGetIDList";
                    break;
                case "PRTN":
                case "PDRN":
                case "PCRN":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "AccountID", "SeriesID", "FromNo", "ToNo", "FKUserID", "FKReferByID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, AccountID, SeriesID, frmNo, toNo, objSystemDef.UserID, FKReferByID };
                    strProc = "uspPurCrNoteGetIDList";
                    break;
                case "RCPH":
                    // RCPH sends party but not account or FKReferByID. RCPT adds AccountID but
                    // still omits FKReferByID.
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspRcptHdrGetIDList";
                    break;
                case "RCPT":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "AccountID", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, AccountID, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspRcptGetIDList";
                    break;
                case "CONV":
                    // CONV, LTRN, CHDP, CHRT and LTRI send neither TranAlias nor party. Only the
                    // date range, series, number range and user reach their procedures.
                    parameters = new string[] { "FromDate", "ToDate", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { FromDate, ToDate, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspProdConvGetIDList";
                    break;
                case "ADJS":
                case "ROPS":
                    // ADJS and ROPS share one procedure. TranAlias is included so
                    // uspShrtSurpGetIDList can tell the two apart.
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { TranAlias, FromDate, ToDate, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspShrtSurpGetIDList";
                    break;
                case "LTRN":
                    parameters = new string[] { "FromDate", "ToDate", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { FromDate, ToDate, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspStockTransferIDListGet";
                    break;              
                case "PYMT":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "AccountID", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, AccountID, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspPayGetIDList";
                    break;
                case "CHDP":
                    parameters = new string[] { "FromDate", "ToDate", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { FromDate, ToDate, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspChequesDepositIDList";
                    break;
                case "CHRT":
                    parameters = new string[] { "FromDate", "ToDate", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { FromDate, ToDate, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspChequeReturnIDList";
                    break;               
                case "LTRI":
                    parameters = new string[] { "FromDate", "ToDate", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { FromDate, ToDate, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspStockTransferIndentIDListGet";
                    break;
                case "V_JR":
                case "V_PY":
                case "V_RC":
                case "V_AC":
                    // Voucher aliases use different parameter names (DateFrom, DateTo, FKSeriesID)
                    // and also turn null dates into "". TranAlias is not sent, so V_JR, V_PY, V_RC
                    // and V_AC all produce identical inputs.
                    parameters = new string[] { "DateFrom", "DateTo", "FKSeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { FromDate == null ? "" : FromDate, ToDate == null ? "" : ToDate, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspVoucherGetIDsList";
                    break;
                case "PJ_I":
                case "PJ_R":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspJobWorkIssueGetIDList";
                    break;
                case "PJ_O":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspJobWorkGetIDList";
                    break;
                case "INTR":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspIntCalStmGetIDList";
                    break;
                case "PYMH":
                    parameters = new string[] { "TranAlias", "FromDate", "ToDate", "PartyID", "SeriesID", "FromNo", "ToNo", "FKUserID" };
                    values = new object[] { TranAlias, FromDate, ToDate, PartyID, SeriesID, frmNo, toNo, objSystemDef.UserID };
                    strProc = "uspPayHdrGetIDList";
                    break;
            }
            // strProc is still "" only when no case matched. Callers must handle the null that
            // results.
            if (strProc != "")
                return SystemClass.GlobalConnection.GetDataSet(strProc, parameters, values, ConnectionString);
            else return null;
        }
        /// <summary>
        /// "ROLE" fetches roles for export, with IsExport fixed to 1. Every other value, null
        /// included, falls to uspBranchGetAll. Both procedures receive strFilter.
        /// </summary>
        public DataSet blGetIDList(string TranAlias, string strFilter)
        {            
            string strProc = "";
            string[] parameters = new string[0];
            object[] values = new object[0];
            if (TranAlias == "ROLE")
            {
                parameters = new string[] { "strFilter", "IsExport" };
                values = new object[] { strFilter, 1 };
                strProc = "uspRoleGetForExport";
            }
            else
            {
                parameters = new string[] { "strFilter" };
                values = new object[] { strFilter };
                strProc = "uspBranchGetAll";
            }

            return SystemClass.GlobalConnection.GetDataSet(strProc, parameters, values, ConnectionString);
        }
        /// <summary>
        /// Maps an alias to its transaction table and primary key column. It covers more aliases
        /// than blGetIDList, such as SI_R, CHDH, CSTK and the V_ variants. An unlisted alias
        /// assigns nothing, so TableName and ColumnName keep whatever the caller passed in.
        /// </summary>
        public void blGetTableNColByTranAlias(string TranAlias, ref string TableName, ref string ColumnName)
        {
            switch (TranAlias)
            {
                case "SPSL":
                case "SI_R":
                case "SGRN":
                case "SINV":
                    TableName = "tblSalesInv_Trn"; ColumnName = "PKID";
                    break;
                case "SORD":
                case "SO_R":
                    TableName = "tblSalesOrd_Trn"; ColumnName = "PKID";
                    break;
                case "RCPT":
                    TableName = "tblRcpt_Trn"; ColumnName = "PKRcptID";
                    break;
                case "RCPH":
                    TableName = "tblRcptHdr_Trn"; ColumnName = "PKRcptHdrID";
                    break;
                case "SRTN":
                case "SR_R":
                case "SDRN":
                case "SCRN":
                    TableName = "tblSalesCrNote_Trn"; ColumnName = "PKID";
                    break;
                case "PORD":
                    TableName = "tblPurchaseOrd_Trn"; ColumnName = "PKID";
                    break;
                case "PGRN":
                case "PINV":
                case "PPSL":
                    TableName = "tblPurchaseInv_Trn"; ColumnName = "PKID";
                    break;
                case "PDRN":
                case "PCRN":
                case "PRTN":
                    TableName = "tblPurCrNote_Trn"; ColumnName = "PKID";
                    break;
                case "CONV":
                    TableName = "tblProdConv_Trn"; ColumnName = "PKProdConvID";
                    break;
                case "ADJS":
                case "ROPS":
                    TableName = "tblShrtSurp_Trn"; ColumnName = "PKShrtSurpID";
                    break;
                case "LTRN":
                    TableName = "tblStockTransfer_Trn"; ColumnName = "PKSTID";
                    break;
                case "PYMT":
                    TableName = "tblPay_Trn"; ColumnName = "PKPayID";
                    break;
                case "CHDP":
                    TableName = "tblChequesDeposit_Trn"; ColumnName = "PKChequeDepositID";
                    break;
                case "CHDH":
                    TableName = "tblChequesDishounourd_Trn"; ColumnName = "PKChequeDishounourdID";
                    break;
                case "CHRT":
                    TableName = "tblChequesReturn_Trn"; ColumnName = "PKChequeReturnID";
                    break;
                case "LTRI":
                    TableName = "tblTransferIndent_Trn"; ColumnName = "PKTIID";
                    break;
                case "PRLF":
                    TableName = "tblPREmpAttn_Dtl"; ColumnName = "PKEmpAttnID";
                    break;
                // Every voucher alias, including V_ forms of sales, purchase, cheque and transfer
                // codes, resolves to the single voucher table and its PKVoucherID key.
                case "V_JR":
                case "V_RC":
                case "V_AC":
                case "V_PY":
                case "V_CT":
                case "V_SINV":
                case "V_PINV":
                case "V_SCRN":
                case "V_PCRN":
                case "V_SDRN":
                case "V_PDRN":
                case "V_RCPT":
                case "V_PYMT":
                case "V_CHDP":
                case "V_CHDH":
                case "V_LTRN":
                case "V_CHRT":
                    TableName = "tblVoucher_Trn"; ColumnName = "PKVoucherID";
                    break;
                case "CSTK":
                    TableName = "tblStkValuation_Trn"; ColumnName = "PKStockValID";
                    break;
                    case "RCSV":
                    TableName = "tblRecForService_Trn"; ColumnName = "PKRecForServiceID";
                    break;
                case "BACK":
                    TableName = "tblBuyBack_Trn"; ColumnName = "PKBuyBackID";
                    break;
                case "PJ_I":
                case "PJ_R":
                    TableName = "tblJobWorkIssue_Trn"; ColumnName = "PKJobWorkID";
                    break;
                case "PJ_O":
                    TableName = "tblJobWork_Trn"; ColumnName = "PKJobID";
                    break;
                case "ADDL":
                    TableName = "tblAdmission_Trn"; ColumnName = "PKAdmissionID";
                    break;
                case "PYMH":
                    TableName = "tblPayHdr_Trn"; ColumnName = "PKPayHdrID";
                    break;
                case "CHBK":
                    TableName = "tblChequeBook"; ColumnName = "PKChequeBookID";
                    break;
                case "INTR":
                    TableName = "tblIntCalStm_trn"; ColumnName = "PKID";
                    break;
            }
        }
        /// <summary>
        /// Builds the blTran subclass that matches the alias, sharing this instance's connection
        /// string, system defaults and return types. It loads the document in Modify mode and
        /// returns that object's dsInvoice. An alias with no case, ROPS for example, returns null
        /// without touching the database.
        /// </summary>
        public DataSet blGetTrnData(string TranAlias, long FKSeriesID, long nuID, bool IncludeUniqueID)
        {
            blTran objTrn = null;            
            switch (TranAlias)
            {
                case "SORD":
                    objTrn = new BL.Sale.blSalesOrder(ConnectionString,objSystemDef,objReturnTypes);
                    break;
                case "SPSL":
                    objTrn = new BL.Sale.blSalesChallan(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "SINV":
                    objTrn = new BL.Sale.blSalesInvoice(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "SGRN":
                    objTrn = new BL.Sale.blSalesReplacement(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "PORD":
                    objTrn = new BL.Purchase.blPurchaseOrder(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "PGRN":
                    objTrn = new BL.Purchase.blPurchaseReplacement(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "PINV":
                    objTrn = new BL.Purchase.blPurchaseInvoice(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "PPSL":
                    objTrn = new BL.Purchase.blPurchaseChallan(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "SRTN":
                    objTrn = new BL.Sale.blSalesReturn(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "SDRN":
                    objTrn = new BL.Sale.blSalesDebitNote(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "SCRN":
                    objTrn = new BL.Sale.blSalesCreditNote(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "PRTN":
                    objTrn = new BL.Purchase.blPurchaseReturn(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "PDRN":
                    objTrn = new BL.Purchase.blPurchaseDebitNote(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "PCRN":
                    objTrn = new BL.Purchase.blPurchaseCreditNote(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "RCPT":
                    objTrn = new BL.Receivable.blReceipts(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "RCPH":
                    objTrn = new BL.Receivable.blReceiptEntry(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "CONV":
                    objTrn = new BL.Inventory.blProductConversion(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "ADJS":
                    // ADJS uses the current-stock reconcile class with the 'N' argument.
                    // Opening-stock reconcile is matched by the full text "Reconcile Opening
                    // Stock" rather than a four-letter alias.
                    objTrn = new BL.Inventory.blReconcileCurStock('N', ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "Reconcile Opening Stock":
                    objTrn = new BL.Inventory.blReconcileOpStock(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "LTRN":
                    objTrn = new BL.Inventory.blStkTransfer(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "PYMT":
                    objTrn = new BL.Purchase.blPayment(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "CHDP":
                    objTrn = new BL.Sale.blChequeDeposit(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "LTRI":
                    objTrn = new BL.Inventory.blStkTransferIndent(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "V_JR":
                    objTrn = new BL.Account.blJournalVoucher(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "V_PY":
                    objTrn = new BL.Account.blPaymentVoucher(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "V_RC":
                    objTrn = new BL.Account.blReceiptVoucher(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "CHDH":
                    objTrn = new BL.Sale.blChequeDishonoured(ConnectionString, objSystemDef, objReturnTypes);
                    break;
                case "CHRT":
                    objTrn = new BL.Sale.blChequeReturn(ConnectionString, objSystemDef, objReturnTypes);
                    break;
            }
            // IncludeUniqueID is forwarded to blGetData unchanged. The returned set is whatever
            // blGetData left in dsInvoice.
            if (objTrn != null)
            {
                objTrn.blGetData(FKSeriesID, nuID, SystemClass.General.FormMode.Modify, IncludeUniqueID);
                return objTrn.dsInvoice;
            }
            else return null;
        }
        /// <summary>
        /// Serializes the caller's DataSet with GetXml and sends it as AddData to uspLinkedIDGet,
        /// along with party, alias and location options. Each returned table that has rows and a
        /// MasterType column is renamed to its first row's MasterType, so callers can reach tables
        /// by master type. A table that is empty or lacks the column keeps its default name.
        /// </summary>
        public DataSet blIDGetByAlias(System.Data.DataSet ds, long PartyID, char PartyType, bool UseAlias, bool AddMaster, long FKLocationID, bool ForCSV,bool AllowDiscProducts)
        {
            DataSet dsTemp = new DataSet();
            string xmlAdd = ds.GetXml();
            string[] parameters = { "AddData", "PartyID", "PartyType", "useAlias", "AddMaster", "FKLocationID", "ForCSV","AllowDiscProducts" };
            object[] values = { xmlAdd, PartyID, PartyType, UseAlias, AddMaster, FKLocationID, ForCSV,AllowDiscProducts };            
            dsTemp = SystemClass.GlobalConnection.GetDataSet("uspLinkedIDGet", parameters, values, ConnectionString);
            // Only the first row's MasterType decides a table's name. Other rows in the same table
            // are not consulted.
            foreach (DataTable dt in dsTemp.Tables)
            {
                if (dt.Rows.Count > 0 && dt.Columns.Contains("MasterType"))
                dt.TableName = BrironexConvert.ToString(dt.Rows[0]["MasterType"]);
            }
            return dsTemp;
        }
    }
}
