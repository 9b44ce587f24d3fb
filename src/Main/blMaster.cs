/*
 * Business logic for a master-data form that loads, duplicate-checks, saves and deletes one record
 * held in dsMaster, while list queries fill dsMasterList. The form's ID sits in
 * dsMaster.ExtendedProperties["Tag"]. The same property bag carries ModeForm, the validation
 * procedure name and its connection, so SetSPConnectionProperties and blGetUniqueData set them
 * before blValidDataSP or blSaveData read them. Saving and deleting first call blSetMasterLog to
 * snapshot the stored row into dsLogDtl. On success, that snapshot is written as XML to
 * uspMasterLogAddUpd. Customer and vendor helpers mark blank detail rows with the Delete mode so
 * the save procedure can act on them.
 */
using System;
using System.Data;
using System.Linq;
using BrironexDataControls.DataSets;
using BrironexDataControls;
using GeneralClass;
using SystemClass;
using BrironexDataControls.ListSet;

namespace BL.Main
{
    /// <summary>
    /// Holds one form's working record and list. Derived classes override the virtual methods, and
    /// the database work runs through stored procedure and column names that this class reads but
    /// never assigns.
    /// </summary>
    internal class blMaster : blBase
    {

        /// <summary>
        /// Every blGetData overload passes this set to GetDataSet as the target to fill instead of
        /// returning a result.
        /// </summary>
        public BrironexDataSet dsMasterList; //Complete Quarry Table
        /// <summary>
        /// Row 0 of Tables[0] is treated as the current record throughout (PKID, Alias, Party and
        /// so on); its ExtendedProperties carry Tag, ModeForm, SPName, Connection and
        /// ValidateSPName between calls.
        /// </summary>
        public BrironexDataSet dsMaster; //Working DataSet
        /// <summary>
        /// CreatePostingAcc queues its warning here and CheckDuplicateAlias its error.
        /// </summary>
        public dsMessage dsMessages; //Validation Error Messages
        /// <summary>
        /// Column name sent to uspGetAlias; blGetNewAlias falls back to "Alias" when it is null.
        /// </summary>
        protected string AliasColName;
        /// <summary>
        /// These extra parameter names and the values below pair by position and are sent to
        /// SetAddDataXML only when CheckUpdate is true.
        /// </summary>
        protected string[] ExtraParramArray;
        protected object[] ExtraValueArray;
        /// <summary>
        /// When true, blSaveData uses the SetAddDataXML overload that returns an update status; a
        /// non-empty status is added to the error text and, except for the batch expiry-date
        /// status, forces a result of -1.
        /// </summary>
        public bool CheckUpdate = false;
        /// <summary>
        /// Procedure name that CheckDuplicate hands to blCheckDuplicate; the alias, account and
        /// menu checks pass an empty name instead.
        /// </summary>
        public string CheckDuplicateSP = "";

        /// <summary>
        /// Pre-change copy of the stored record made by blSetMasterLog; it is null when the record
        /// has no positive PKID, which skips the log write.
        /// </summary>
        protected DataSet dsLogDtl;

        public blMaster()
        {
        }
        public blMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) :
            base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
        /// <summary>
        /// Fetches the current user's access rows for the form in Tag and copies that form's save
        /// procedure name, decrypted connection string and validation procedure name into
        /// dsMaster's properties, then sets the mode to NewForm. Tag must be set before this call,
        /// and blValidDataSP depends on the Connection and ValidateSPName values stored here.
        /// </summary>
        public void SetSPConnectionProperties()
        {
            DataSet dsFormRights;
            dsFormRights = SystemClass.GlobalConnection.GetDataSet("uspUserRightAccessGet", new string[] { "FKUserID", "FKFormID" }, new object[] { objSystemDef.UserID, BrironexConvert.ToInt64(dsMaster.ExtendedProperties["Tag"]) }, ConnectionString);
            // Keying the table on FKFormID lets Rows.Find locate this form's row directly.
            dsFormRights.Tables[0].PrimaryKey = new DataColumn[] { dsFormRights.Tables[0].Columns["FKFormID"] };
            if (dsFormRights != null)
            {
                DataRow dr = dsFormRights.Tables[0].Rows.Find(BrironexConvert.ToInt64(dsMaster.ExtendedProperties["Tag"]));
                // With no matching row, the three properties keep whatever values they already
                // held.
                if (dr != null)
                {
                    dsMaster.ExtendedProperties["SPName"] = dr["SPName"];
                    // The Connection column holds an encrypted value, so it is decrypted before
                    // being stored for blValidDataSP.
                    dsMaster.ExtendedProperties["Connection"] = GeneralClass.AESEncryption.Decrypt(BrironexConvert.ToString(dr["Connection"]));
                    dsMaster.ExtendedProperties["ValidateSPName"] = dr["ValidateSPName"];
                }
            }
            // This runs whether or not a rights row was found, so the form always starts in
            // NewForm mode after this call.
            dsMaster.ExtendedProperties["ModeForm"] = SystemClass.General.FormMode.NewForm;
        }
        
        /// <summary>
        /// Base returns null; derived forms override it to report their validation messages.
        /// </summary>
        public virtual dsMessage blValidData()
        {
            return null;
        }
        public virtual dsMessage blCreateMessage(dsMessage dsMessage, string ErrMessage, string MandatoryFields)
        {
            return null;
        }
        /// <summary>
        /// Asks GetDataSP for three times objSystemDef.ProductCount rows; for example, a
        /// ProductCount of 50 sends RecordCount 150.
        /// </summary>
        public virtual void blGetData()
        {
            string[] paramArray = { "RecordCount" };
            object[] ValueArray = { objSystemDef.ProductCount*3 };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataSP, paramArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// The Prefix overloads use GetDataForListSP, while the parameterless and PKID overloads
        /// use GetDataSP.
        /// </summary>
        public virtual void blGetData(string Prefix)
        {
            string[] paramArray = { "Prefix", "RecordCount" };
            object[] ValueArray = { Prefix, objSystemDef.ProductCount };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, paramArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// This overload sends the location and IsNonSaleable flag instead of a RecordCount.
        /// </summary>
        public virtual void blGetData(string Prefix, long FKLocationID, bool IsNonSaleable)
        {
            string[] paramArray = { "Prefix", "FKLocationID", "IsNonSaleable" };
            object[] ValueArray = { Prefix, FKLocationID, IsNonSaleable };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, paramArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// Stores the requested mode as an int and loads one record into dsMaster by MainID. A UID
        /// of 0 only clears dsMaster, leaving an empty form for a new entry.
        /// </summary>
        public virtual void blGetUniqueData(long nUID, SystemClass.General.FormMode ModeForm)
        {
            dsMaster.ExtendedProperties["ModeForm"] = (int)ModeForm;
            if (nUID == 0)
            { dsMaster.Clear(); }
            else
            {
                SystemClass.GlobalConnection.GetDataSet(dsMaster, GetUniqueDataSP, new string[] { "MainID" }, new object[] { nUID }, ConnectionString);
                if (dsMaster.Tables[0].Rows.Count > 0)
                {
                    // Remarks come from blGetRemark rather than the record procedure, so the
                    // column is added when the procedure did not return it.
                    if (!dsMaster.Tables[0].Columns.Contains("Remarks"))
                    {
                        dsMaster.Tables[0].Columns.Add("Remarks");
                    }
                    DataSet dsRemark = blGetRemark(BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]), nUID, BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]));
                    // Only the first cell of the first remark row is used; with no remark rows,
                    // the Remarks value stays as loaded.
                    if (dsRemark.Tables.Count > 0)
                    {
                        if (dsRemark.Tables[0].Rows.Count > 0)
                        {
                            dsMaster.Tables[0].Rows[0]["Remarks"] = BrironexConvert.ToString(dsRemark.Tables[0].Rows[0][0]);
                        }
                    }
                }
            }
        }
        public virtual void blGetData(string Prefix, int RecordCount)
        {
            string[] paramArray = { "Prefix", "RecordCount" };
            object[] ValueArray = { Prefix, RecordCount };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, paramArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// During is passed through unchanged as a third parameter to the list procedure.
        /// </summary>
        public virtual void blGetData(string Prefix, int RecordCount,string During)
        {
            string[] paramArray = { "Prefix", "RecordCount", "During" };
            object[] ValueArray = { Prefix, RecordCount,During };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, paramArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// Fetches by PKID through GetDataSP into the list set, not into dsMaster.
        /// </summary>
        public virtual void blGetData(long PKID)
        {
            string[] paramArray = { "PKID" };
            object[] ValueArray = { PKID };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataSP, paramArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// Returns the scalar from uspGetTotalRecCount for TranTableName, converted to long.
        /// </summary>
        public virtual long blGetTotalRecCount()
        {
            string[] paramArray = { "TranTableName" };
            object[] ValueArray = { TranTableName };
            return BrironexConvert.ToInt64(SystemClass.GlobalConnection.GetScallerValue("uspGetTotalRecCount", paramArray, ValueArray, ConnectionString));
        }
        /// <summary>
        /// Appends five licence rows, "License 1" through "License 5", each with ID 0, an empty
        /// number, null dates and mode 0. Rows.Add with ItemArray adds a new row built from the
        /// values, not thisrow itself.
        /// </summary>
        public void CreateNewLicRow(string IDField)
        {
            for (int i = 1; i < 6; i++)
            {
                DataRow thisrow = dsMaster.Tables["LicDetail"].NewRow();
                thisrow[IDField] = 0;
                thisrow["Description"] = "License " + i.ToString();
                thisrow["No"] = "";
                thisrow["IssueDate"] = DBNull.Value;
                thisrow["ValidTill"] = DBNull.Value;
                thisrow["ModeForm"] = 0;
                dsMaster.Tables["LicDetail"].Rows.Add(thisrow.ItemArray);
            }
        }
        /// <summary>
        /// Collects the numbers of licences that have a non-empty No and a ValidTill earlier than
        /// their IssueDate. The list is both returned and left in licno; for example, one such
        /// licence "A1" gives "A1, " with the trailing separator kept. An empty string means none
        /// matched.
        /// </summary>
        public string CheckLicenceValidDate(ref string licno)
        {
            licno = "";
            DataRow[] drlics = dsMaster.Tables["LicDetail"].Select(" No <>'' ");
            foreach (DataRow dr in drlics)
            {
                if (BrironexConvert.ToDateTime(dr["ValidTill"]) < BrironexConvert.ToDateTime(dr["IssueDate"]))
                    licno = licno + dr["No"]?.ToString() + ", ";
            }
            return licno;
        }
        /// <summary>
        /// Prepares customer or vendor detail tables for saving. Rows lacking a referrer, product
        /// or location are set to Delete, as are product rows lacking both a product and a market
        /// group, and each PriceList row whose mode is not 2 is stamped with the current user.
        /// ReferBy and the two location link tables are optional, but PriceList and ProdDtl are
        /// read without a check.
        /// </summary>
        public void ValidateOtherTablesOfCustVend()
        {
            DataRow[] drlist;
            if (dsMaster.Tables.Contains("ReferBy"))
            {
                DataRow[] drlist1 = dsMaster.Tables["ReferBy"].Select("IsNull(FKReferByID,0)=0");
                foreach (DataRow r in drlist1)
                {
                    r["ModeForm"] = (int)SystemClass.General.FormMode.Delete;
                }
            }
            // IsNull(...,0)=0 treats both a null ID and a zero ID as blank.
            drlist = dsMaster.Tables["PriceList"].Select("IsNull(FKProdID,0)=0");
            foreach (DataRow r in drlist)
                r["ModeForm"] = (int)SystemClass.General.FormMode.Delete;
            drlist = dsMaster.Tables["PriceList"].Select("ModeForm<>2");
            foreach (DataRow r in drlist)
                r["FKUserID"] = objSystemDef.UserID;

            if (dsMaster.Tables.Contains("CustomerLoc_Lnk"))
            {
                DataRow[] drlist1 = dsMaster.Tables["CustomerLoc_Lnk"].Select("IsNull(FKLocationID,0)=0");
                // The foreach casts each selected row to the typed drCustomerLOCDtl class, so the
                // table's rows must be of that type.
                foreach (drCustomerLOCDtl r in drlist1)
                {
                    r["ModeForm"] = (int)SystemClass.General.FormMode.Delete;
                }
            }
            if (dsMaster.Tables.Contains("VendorLoc_Lnk"))
            {
                DataRow[] drlist1 = dsMaster.Tables["VendorLoc_Lnk"].Select("IsNull(FKLocationID,0)=0");
                foreach (drVendorLOCDtl r in drlist1)
                {
                    r["ModeForm"] = (int)SystemClass.General.FormMode.Delete;
                }
            }
            // A product row is marked for deletion only when it has neither a product nor a market
            // group.
            DataRow[] drlistprod = dsMaster.Tables["ProdDtl"].Select("IsNull(FKProdID,0)=0 And IsNull(FKMktGroupID,0)=0");
            foreach (drVendorProd r in drlistprod)
                r["ModeForm"] = (int)SystemClass.General.FormMode.Delete;
        }

        /// <summary>
        /// Builds, without saving, a new ledger account from the current party row. It asks for an
        /// empty new-form ledger dataset, copies the party's name, alias, address, contacts, GST
        /// and bank fields into a new AccountMas row with opening balance 0 and Cr, and copies
        /// licences by position. It then sets the party row's FKPostingID to 0 and Account to the
        /// party name, queues a warning, and returns the ledger set.
        /// </summary>
        public dsLedgerAccount CreatePostingAcc(long FKAccGrpID)
        {
            string AccountName = BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Party"]);

            Account.blLedgerAccount objblLedgerAccount = new Account.blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            objblLedgerAccount.blGetUniqueData(0, SystemClass.General.FormMode.NewForm);
            dsLedgerAccount localDataSet = objblLedgerAccount.dsLedgerAccount;
            drAccountMas drAccountMas = localDataSet.AccountMas.GetNewRow();
            drAccountMas.PKID = 0;
            drAccountMas.Account = AccountName;
            drAccountMas.FKAccGrpID = FKAccGrpID;
            drAccountMas.Alias = BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Alias"]);
            drAccountMas.OpBal = 0.0M;
            drAccountMas.CurrBalCrDr = "Cr";
            drAccountMas.Address = BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Address"]);
            drAccountMas.FKStationID = BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["FKStationID"]);
            drAccountMas.FKLocalityID = BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["FKLocalityID"]);
            drAccountMas.Pincode = BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Pincode"]);
            drAccountMas.FKUserID = BrironexConvert.ToInt64(SystemClass.General.objSystemDef.UserID);
            drAccountMas.Phone1 = BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Phone1"]);
            drAccountMas.Phone2 = BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Phone2"]);
            drAccountMas.Email = BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Email"]);
            drAccountMas["GSTNo"] = dsMaster.Tables[0].Rows[0]["GSTNo"];
            drAccountMas["GSTDate"] = dsMaster.Tables[0].Rows[0]["GSTDate"];
            drAccountMas["GSTVDate"] = dsMaster.Tables[0].Rows[0]["GSTVDate"];
            // Each licence row of Tables[1] is copied onto the ledger LicDetail row at the same
            // index, so the ledger set must already hold at least as many licence rows.
            foreach (DataRow dr in dsMaster.Tables[1].Rows)
            {
                localDataSet.LicDetail[dr.Table.Rows.IndexOf(dr)].FKAccountID = 0;
                localDataSet.LicDetail[dr.Table.Rows.IndexOf(dr)].Description = BrironexConvert.ToString(dr["Description"]);
                localDataSet.LicDetail[dr.Table.Rows.IndexOf(dr)].No = BrironexConvert.ToString(dr["No"]);
                localDataSet.LicDetail[dr.Table.Rows.IndexOf(dr)].IssueDate = BrironexConvert.ToDateTime(dr["IssueDate"]);
                localDataSet.LicDetail[dr.Table.Rows.IndexOf(dr)].ValidTill = BrironexConvert.ToDateTime(dr["ValidTill"]);
            }
            // Licences left with an empty number are marked Delete, so blank licence slots are not
            // saved with the account.
            DataRow[] drlics = localDataSet.LicDetail.Select(" No = '' ");
            foreach (DataRow dr in drlics)
            {
                dr["ModeForm"] = (int)SystemClass.General.FormMode.Delete;
            }
            drAccountMas.FKBankID = BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["FKBankID"]);
            drAccountMas.AccountNo = BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["AccountNo"]);
            localDataSet.AccountMas.AddRow(drAccountMas);

            dsMaster.Tables[0].Rows[0]["FKPostingID"] = 0;
            dsMaster.Tables[0].Rows[0]["Account"] = AccountName;

            blSetwrnMess(dsMessages, SystemClass.GlobalError.GetMessage("NewAcc", AccountName), "New Posting Account");
            objblLedgerAccount = null;
            return localDataSet;
        }

        /// <summary>
        /// Builds a flat name/value list for blCheckDuplicate from one to three unique columns,
        /// plus the PK column and this record's PKID. With no UniqueColumn1 it sends table, column,
        /// value, PK column, PKID; with both extra columns, two empty strings sit before the PK
        /// pair; with only UniqueColumn1, one extra pair is sent. A non-empty reply is what the
        /// other checks in this class treat as a duplicate.
        /// </summary>
        public string CheckDuplicate()
        {
            blGeneral blGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            string[] paramName;
            if (UniqueColumn1 == string.Empty)
            {
                // UniqueColInTable, when set, replaces UniqueColumn as the column name sent, while
                // the value is still read from UniqueColumn in dsMaster.
                paramName = new string[] { TranTableName, (UniqueColInTable == "") ? UniqueColumn : UniqueColInTable, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][UniqueColumn]), PKIDColumn, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["PKID"]) };
            }
            else if (UniqueColumn2 != string.Empty)
            {
                paramName = new string[] { TranTableName, (UniqueColInTable == "") ? UniqueColumn : UniqueColInTable, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][UniqueColumn]),
                    UniqueColumn1, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][UniqueColumn1]), UniqueColumn2, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][UniqueColumn2]),
                    "","", PKIDColumn, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["PKID"]) };
            }
            else
            {
                paramName = new string[] { TranTableName, (UniqueColInTable == "") ? UniqueColumn : UniqueColInTable, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][UniqueColumn]), UniqueColumn1, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][UniqueColumn1]), PKIDColumn, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["PKID"]) };
            }
            string msg = blGeneral.blCheckDuplicate(paramName, CheckDuplicateSP);
            return msg;
        }

        /// <summary>
        /// Skips the check for an empty alias. Otherwise, a non-empty reply adds a Unique error for
        /// Alias to dsMessages and sets Flag to 0; a free alias leaves Flag unchanged.
        /// </summary>
        public void CheckDuplicateAlias(dsMessage dsMessage, ref int Flag)
        {
            if (BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Alias"]) != string.Empty)
            {
                blGeneral blGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                string[] paramName;

                paramName = new string[] { TranTableName, "Alias", BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Alias"]), PKIDColumn, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["PKID"]) };
                string msg = blGeneral.blCheckDuplicate(paramName, "");
                if (msg.Length > 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Alias"), BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Alias"]));
                    Flag = 0;
                }
            }
        }

        /// <summary>
        /// Checks tblAccount_Mas for an account matching the party name and alias, sending PK 0;
        /// returns true when the check replies with any message.
        /// </summary>
        public bool CheckDuplicateAccount()
        {
            blGeneral blGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            string[] paramName;
            paramName = new string[] { "tblAccount_Mas", "Account", BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Party"]), "Alias", BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Alias"]), "PKAccountId", "0" };
            string msg = blGeneral.blCheckDuplicate(paramName, "");
            return msg.Length > 0;

        }

        /// <summary>
        /// Shorthand for a non-import save.
        /// </summary>
        public virtual long blSaveData(ref string ErrorMessage)
        {
            return blSaveData(false, ref ErrorMessage);
        }

        /// <summary>
        /// Snapshots the stored record, picks mode 'A' for NewForm or 'E' otherwise, and sends
        /// dsMaster, plus ImageDtl when present, to SaveDataSP through SetAddDataXML. The result is
        /// the procedure's return value, which is later logged as the record ID. A -1 comes from
        /// the procedure or from a failed update status, and messages are appended to ErrorMessage,
        /// each ending with a line break.
        /// </summary>
        public virtual long blSaveData(bool IsImport, ref string ErrorMessage)
        {
            long retVal = 0;
            string ErrMsg = "";
            DataTable[] dataTablesArray = null;

            blSetMasterLog(false);
            char cModeForm;
            if (BrironexConvert.ToInt32(dsMaster.ExtendedProperties["ModeForm"]) == (Int32)SystemClass.General.FormMode.NewForm)
            {
                cModeForm = 'A';
            }
            else
            {
                cModeForm = 'E';
            }

            // ImageDtl is passed as a separate table array; without it the array stays null.
            if (dsMaster.Tables.Contains("ImageDtl"))
            {
                dataTablesArray = new DataTable[] { dsMaster.Tables["ImageDtl"] };
            }

            if (CheckUpdate == true)
            {
                string UpdateStatus = "";
                retVal = SystemClass.GlobalConnection.SetAddDataXML(SaveDataSP, dsMaster, dataTablesArray,
                BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["PKID"]), cModeForm, TranTableName, IsImport,
                BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]), "", "", ref UpdateStatus, ExtraParramArray, ExtraValueArray, ref ErrMsg, ConnectionString);
                if (UpdateStatus != "")
                {
                    // The batch expiry-date status is only a warning: its message is added, but
                    // retVal is kept.
                    if (UpdateStatus.Contains("Expiry Date") && UpdateStatus.Contains("is different from previous Lot of same Batch"))
                        ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage(UpdateStatus) + "\r\n";
                    else
                    {
                        ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage(UpdateStatus) + "\r\n";
                        retVal = -1;
                    }
                }
            }
            else
            {
                retVal = SystemClass.GlobalConnection.SetAddDataXML(SaveDataSP, dsMaster, dataTablesArray,
                   BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["PKID"]), ref ErrMsg, cModeForm, TranTableName, IsImport, BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]), "", "", ConnectionString);

                // On this path, a result of -1 is reported as already updated.
                if (retVal == -1)
                    ErrorMessage = ErrorMessage + SystemClass.GlobalError.GetMessage("AlreadyUpd") + "\r\n";
            }

            // Text returned through ErrMsg is appended on either path.
            if (ErrMsg.Length > 0)
                ErrorMessage += ErrMsg + "\r\n";

            // Logging needs both a positive save result and a pre-save snapshot, so records that
            // had no PKID before saving are not logged.
            if (retVal > 0 && dsLogDtl != null && dsLogDtl.Tables.Count > 0 && dsLogDtl.Tables[0].Rows.Count > 0)
            {
                // Column 1 of the record is the default log description, replaced by a specific
                // column for a few form types.
                object IDDescription = dsMaster.Tables[0].Rows[0][1]; //just for sure

                if (BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.ExpenseMethod || BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.ExpenseGroup)
                {
                    IDDescription = dsMaster.Tables[0].Rows[0]["During"];
                }
                else if (BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.GroupFormMenu
                      || BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.FormMaster)
                {
                    IDDescription = dsMaster.Tables[0].Rows[0]["Attribute"];
                }
                else if (BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.FormName)
                {
                    IDDescription = dsMaster.Tables[0].Rows[0]["Name"];
                }

                // Logs the snapshot XML with the previous user and modification time from dsLogDtl
                // and the current user; unlike the delete log, the log database name is also sent.
                string[] paramArray = { "AddData", "FKFormID", "FKID", "EntryDate", "IsMasterDelete", "pFKUserID", "pDATE_MODIFIED", "FKUserID", "DBName", "Description" };
                object[] ValueArray = { dsLogDtl.GetXml(), BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]), retVal, DateTime.Now, false,
                    dsLogDtl.Tables[0].Rows[0]["FKUserID"], dsLogDtl.Tables[0].Rows[0]["DATE_MODIFIED"], objSystemDef.UserID,
                    SystemClass.General.gblstrLogDBName, IDDescription };
                SystemClass.GlobalConnection.ExecuteSP("uspMasterLogAddUpd", paramArray, ValueArray, ConnectionString);
            }
            return retVal;
        }
        /// <summary>
        /// Runs the validation procedure named in ValidateSPName on the connection stored by
        /// SetSPConnectionProperties, passing all of dsMaster as XML and 'A' or 'E' from ModeForm,
        /// and returns the filled set. Both properties must be set first, because a missing one is
        /// null and ToString on it throws.
        /// </summary>
        public virtual DataSet blValidDataSP()
        {
            DataSet ds = new DataSet();
            return SystemClass.GlobalConnection.GetDataSetFromOtherDB(ds, dsMaster.ExtendedProperties["ValidateSPName"].ToString()
                , dsMaster.ExtendedProperties["Connection"].ToString(), new string[] { "AddData", "ModeForm" },
                new object[] { dsMaster.GetXml(), BrironexConvert.ToInt32(dsMaster.ExtendedProperties["ModeForm"]) == (Int32)SystemClass.General.FormMode.NewForm ? 'A' : 'E' },
                ConnectionString);
        }
        /// <summary>
        /// Returns the OutParam text of CheckRefrencesSP for the current record, keyed by PKID
        /// under PKIDColumn, or by the RefColumn value when RefColumn is set. A null or empty
        /// procedure name gives an empty string.
        /// </summary>
        public virtual string blCheckReferences()
        {
            string msg = "";
            if (CheckRefrencesSP != null)
            {
                string[] paramName;
                object[] ParamValue;
                if (RefColumn == string.Empty)
                {
                    paramName = new string[] { PKIDColumn };
                    ParamValue = new object[] { BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["PKID"]) };
                }
                else
                {
                    paramName = new string[] { RefColumn };
                    ParamValue = new object[] { BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][RefColumn]) };
                }
                if (CheckRefrencesSP != string.Empty)
                    msg = SystemClass.GlobalConnection.ExecuteSPReturnString(CheckRefrencesSP, paramName, ParamValue, "OutParam", ConnectionString);
            }
            return msg;
        }
        public virtual bool blDeleteData()
        {
            // The ID is read from row 0 of the first table.
            long pkid = BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["PKID"]); // PKid found in 0 table always 1 row
            return blDeleteData(pkid);
        }
        /// <summary>
        /// Snapshots the stored record, calls DeleteDataSP with the PK and form ID, and on success
        /// logs the snapshot with IsMasterDelete true. The description is chosen as in blSaveData
        /// and comes from dsMaster row 0 even when a different PKID is passed.
        /// </summary>
        public virtual bool blDeleteData(long PKID)
        {
            blSetMasterLog(true);
            object IDDescription = dsMaster.Tables[0].Rows[0][1]; //just for sure
            if (BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.ExpenseMethod || BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.ExpenseGroup)
            {
                IDDescription = dsMaster.Tables[0].Rows[0]["During"];
            }
            else if (BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.GroupFormMenu
                || BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.FormMaster)
            {
                IDDescription = dsMaster.Tables[0].Rows[0]["Attribute"];
            }
            else if (BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]) == (Int32)SystemClass.EnumPubVar.MenuForms.FormName)
            {
                IDDescription = dsMaster.Tables[0].Rows[0]["Name"];
            }
            bool IsSuccess = SystemClass.GlobalConnection.ExecuteSPReturn(DeleteDataSP, new string[] { PKIDColumn, "FKFormID" },
                new object[] { PKID, BrironexConvert.ToInt64(dsMaster.ExtendedProperties["Tag"]) }, ConnectionString);

            if (IsSuccess == true && dsLogDtl != null && dsLogDtl.Tables.Count > 0 && dsLogDtl.Tables[0].Rows.Count > 0)
            {
                string[] paramArray = { "AddData", "FKFormID", "FKID", "EntryDate", "IsMasterDelete", "pFKUserID", "pDATE_MODIFIED", "FKUserID", "Description" };
                object[] ValueArray = { dsLogDtl.GetXml(), BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]), PKID, DateTime.Now, true,
                    dsLogDtl.Tables[0].Rows[0]["FKUserID"], dsLogDtl.Tables[0].Rows[0]["DATE_MODIFIED"], objSystemDef.UserID, IDDescription };
                SystemClass.GlobalConnection.ExecuteSPReturn("uspMasterLogAddUpd", paramArray, ValueArray, ConnectionString);
            }
            return IsSuccess;
        }

        /// <summary>
        /// Asks uspGetAlias for the current alias of TranTableName and returns the next number when
        /// the reply is numeric. For example, "100000000005" gives "100000000006"; a "0" reply that
        /// passes IsDigit becomes 100000000000 before the increment, giving "100000000001"; a
        /// non-numeric reply gives an empty string.
        /// </summary>
        public virtual string blGetNewAlias()
        {
            if (AliasColName == null)
                AliasColName = "Alias";
            string[] paramName = { "TableName", "ColumnName" };
            object[] ParamValue = { TranTableName, AliasColName };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetAlias", paramName, ParamValue, ConnectionString);
            string _alias = ds.Tables[0].Rows[0][0].ToString();
            if (SystemClass.General.IsDigit(_alias))
            {
                if (string.IsNullOrEmpty(_alias) || _alias == "0")
                    _alias = "100000000000";
                _alias = BrironexConvert.ToString(BrironexConvert.ToInt64(_alias) + 1);
            }
            else
            {
                _alias = "";
            }
            return _alias;
        }

        /// <summary>
        /// Pins the query to the menu only when no dynamic form already uses AttrFormName;
        /// otherwise it returns false and changes nothing.
        /// </summary>
        public bool blQueryPinToMenu(long QridQueryID, string AttrFormName)
        {
            blGeneral blGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            string[] paramName;
            paramName = new string[] { "tblDynamicForm_Mas", "AttrFormName", AttrFormName, "PKFormID", "0" };
            string msg = blGeneral.blCheckDuplicate(paramName, "");
            if (msg.Length == 0)
            {
                SystemClass.GlobalConnection.ExecuteSP("uspQueryPinToMenu",
                   new string[] { "QridQueryID", "AttrFormName", "FkUserID" },
                   new object[] { QridQueryID, AttrFormName, SystemClass.General.objSystemDef.UserID }, ConnectionString);
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// For a record with PKID above 0, reloads its stored version through GetUniqueDataSP into
        /// dsLogDtl and adds its remark, so the log holds the values from before the save or
        /// delete. For PKID 0 or less, it sets dsLogDtl to null, which turns off logging for that
        /// call.
        /// </summary>
        public void blSetMasterLog(bool IsMasterDelete)
        {
            long UID = BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["PKID"]);
            if (UID > 0)
            {
                // Clone copies structure only, so the fetch fills empty tables and leaves
                // dsMaster's unsaved edits untouched.
                dsLogDtl = dsMaster.Clone();
                SystemClass.GlobalConnection.GetDataSet(dsLogDtl, GetUniqueDataSP, new string[] { "MainID" }, new object[] { UID }, ConnectionString);
                // The Remarks column is not added here; it is present only when dsMaster already
                // had it, for example after blGetUniqueData added it.
                if (dsLogDtl.Tables[0].Columns.Contains("Remarks") && dsLogDtl.Tables[0].Rows.Count > 0)
                {
                    DataSet dsRemark = blGetRemark(BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]), UID, BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]));
                    if (dsRemark.Tables.Count > 0)
                    {
                        if (dsRemark.Tables[0].Rows.Count > 0)
                        {
                            dsLogDtl.Tables[0].Rows[0]["Remarks"] = BrironexConvert.ToString(dsRemark.Tables[0].Rows[0][0]);
                        }
                    }
                }
            }
            else
            {
                dsLogDtl = null;
            }
        }
    }
}
