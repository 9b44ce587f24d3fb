/*
 * Business logic for ledger account masters. Two typed dsLedgerAccount sets back the base master's
 * list and edit datasets, and the untyped dsLedger backs a separate single-ledger load and save
 * path. Editing goes through blGetUniqueData, then blValidData, which checks GSTIN, dates, name,
 * group, duplicates and licences and then recalculates balances. The remaining methods send
 * name/value arrays to stored procedures through GlobalConnection; several fill
 * dsLedgerAccountList instead of returning data. dsLedger and dsLedgerList are shared between
 * calls, and blCheckDuplicate leaves dsLedger pointing at the list set.
 */
using System;
using System.Linq;
using System.Data;

using GeneralClass;
using BL.Main;

using SystemClass;
using BrironexDataControls.DataSets;

namespace BL.Account
{
    class blLedgerAccount : blMaster
    {
        /// <summary>
        /// Holds the last ledger ID used by blGetSingleLedger, blSetLedgerAcc or blLedgerAdUpExl;
        /// each of these overwrites it.
        /// </summary>
        public Int64 nUID;
        
        /// <summary>
        /// Filled by blGetSingleLedger, extended by blGetAccDetailSingleReturn and saved by
        /// blSetLedgerAcc. blCheckDuplicate reassigns it to the ledger list set.
        /// </summary>
        private DataSet dsLedger = new DataSet();
        /// <summary>
        /// Replaced by blGetAllLedgerExl and reused by blGetAllLedger, which adds its Transaction
        /// table to whatever set is here.
        /// </summary>
        private DataSet dsLedgerList = new DataSet();

        public dsLedgerAccount dsLedgerAccountList;
        public dsLedgerAccount dsLedgerAccount;

        public blLedgerAccount()
        {
            SetDefaults();
        }
        public blLedgerAccount(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// The list and edit datasets are separate instances. Each is also assigned to dsMasterList
        /// or dsMaster, so the base methods work on the same objects this class reads through its
        /// typed fields. SetSPConnectionProperties runs last, after every procedure and column name
        /// is set.
        /// </summary>
        private void SetDefaults()
        {
            dsLedgerAccountList = new dsLedgerAccount();
            dsMasterList = dsLedgerAccountList;

            dsLedgerAccount = new dsLedgerAccount();
            dsMaster = dsLedgerAccount;

            this.dsLedgerAccount.ExtendedProperties["Tag"] =143;

            GetDataSP = "uspLedgerGetAll";
            GetDataForListSP = "uspLedgerGetAll";
            SaveDataSP = "uspLedgerAddUpd";
            DeleteDataSP = "uspLedgerDelete";
            TranTableName = "tblAccount_Mas";

            // Both the account name and the alias are named as unique columns, with PKAccountID as
            // the key.
            UniqueColumn = "Account";
            UniqueColumn1 = "Alias";
            PKIDColumn = "PKAccountID";
            CheckRefrencesSP = "uspLedgerDeleteChk";
            GetUniqueDataSP = "uspLedgerGetSingle";
            CheckUpdate = true;

            SetSPConnectionProperties();
        }

        /// <summary>
        /// The base load runs first. Only for a new ledger (nUID 0) is a licence row created and
        /// the location table filled for account 0 and the current user.
        /// </summary>
        public override void blGetUniqueData(long nUID, SystemClass.General.FormMode ModeForm)
        {
            base.blGetUniqueData(nUID, ModeForm);

            if (nUID == 0)
            {
                CreateNewLicRow("FKAccountID");
                string[] Param = new string[] { "FKAccountID", "FKUserID" };
                object[] Value = new object[] { nUID, objSystemDef.UserID };
                SystemClass.GlobalConnection.GetDataTable(dsLedgerAccount.AccountLocDtl, "uspLocAccountGet", Param, Value, ConnectionString);
            }
        }
        /// <summary>
        /// Every failed check records its own message and clears bIsValid. The duplicate-name check
        /// runs only if the GSTIN, date, name and group checks passed, and the alias check only
        /// after that and only when UniqueAlias is on. The address and licence checks always run.
        /// Balances are recalculated only when everything passed. AccountMas row 0 must exist.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {

            dsMessages = new BrironexDataControls.DataSets.dsMessage();

            string LicenceNo = "";
            int bIsValid = 1;

            // Validate GSTIN
            if (!SystemClass.General.ValidateGSTIN(dsLedgerAccount.Tables[0].Rows[0]["GSTNo"].ToString(), objSystemDef))
            {
                blSetErrorMessage(dsMessages, "Invalid GSTIN/UIN Format", "GSTIN");
                bIsValid = 0;
            }
            // Fails when the GST validity date is earlier than the GST date, e.g. a validity date
            // one day before the GST date. Equal dates pass.
            if (BrironexConvert.ToDateTime(dsLedgerAccount.AccountMas[0].GSTVDate) < BrironexConvert.ToDateTime(dsLedgerAccount.AccountMas[0].GSTDate))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValGSTIN"), "GSTIN");
                bIsValid = 0;
            }

            if (dsLedgerAccount.AccountMas[0].Account.Trim().Length == 0)
            {
                blSetErrorMessage(this.dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Account Name"), "Account");
                bIsValid = 0;
            }

            if (dsLedgerAccount.AccountMas[0].FKAccGrpID == 0)
            {
                blSetErrorMessage(this.dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Account Group Name"), "Account Group");
                bIsValid = 0;
            }
            if (bIsValid == 1)
            {
                // Any non-empty result from CheckDuplicate counts as a clash, and the account name
                // is used as the field label of the message.
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(this.dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Account Name"), dsLedgerAccount.AccountMas[0].Account);
                    bIsValid = 0;
                }
            }
            if (bIsValid == 1)
            {
                if (objSystemDef.UniqueAlias)
            CheckDuplicateAlias(dsMessages,ref bIsValid);
            }

            // The check is skipped when either field is empty. Contains is ordinal and
            // case-sensitive, so an address holding the station name in a different case passes.
            if ((dsLedgerAccount.AccountMas[0].Address.Length > 0) && (dsLedgerAccount.AccountMas[0].Station.Length > 0))
            {
                if (dsLedgerAccount.AccountMas[0].Address.Contains(dsLedgerAccount.AccountMas[0].Station))
                {
                    blSetErrorMessage(this.dsMessages, SystemClass.GlobalError.GetMessage("StationInAddPart"), "Address");
                    bIsValid = 0;
                }
            }


            // A non-empty return counts as failure, and the LicenceNo text filled through the ref
            // argument goes into the message.
            if (CheckLicenceValidDate(ref LicenceNo) != string.Empty)
            {
                blSetErrorMessage(this.dsMessages, SystemClass.GlobalError.GetMessage("ValLicence"), "Licence No(s): " + LicenceNo);
                bIsValid = 0;
            }



            if (bIsValid == 1)
            {
                // The recalculation runs before the location marking, so rows given ModeForm 2
                // below still have their balance recalculated. Their new ModeForm is set after
                // AcceptChanges and so leaves those rows modified.
                CalculatecurrBalance();
                foreach (drAccountDtl dr in dsLedgerAccount.AccountDtl.Rows)
                {
                    if (dr.FKLocationID <= 0)
                    {
                        dr.ModeForm = 2;
                    }
                }
            }
            return dsMessages;

        }

        /// <summary>
        /// Signs each amount as Cr positive and Dr negative, then swaps the old opening balance
        /// (pOpBal) out of the current balance for the new one. Example: CurrBal 500 Cr, pOpBal 100
        /// Cr, OpBal 300 Dr gives OpBal stored as -300 and CurrBal 500 - 100 - 300 = 100, marked
        /// Cr. Rows with ModeForm 2 are skipped.
        /// </summary>
        private void CalculatecurrBalance()
        {
            foreach (drAccountDtl drAccountDtl in dsLedgerAccount.AccountDtl.Rows)
            {
                if (drAccountDtl.ModeForm != 2)
                {
                    decimal OpBal = drAccountDtl.OpBal;
                    decimal pOpBal = drAccountDtl.pOpBal;
                    decimal CurrBal = drAccountDtl.CurrBal;

                    if (drAccountDtl.OpCrDr == "Dr")
                    {
                        // A Dr opening balance is written back negative, so OpBal stays signed on
                        // the row after this runs.
                        OpBal = -1 * OpBal;
                        drAccountDtl.OpBal = OpBal;
                    }

                    if (drAccountDtl.pOpCrDr == "Dr")
                        pOpBal = -1 * pOpBal;

                    if (drAccountDtl.CurrBalCrDr == "Dr")
                        CurrBal = -1 * CurrBal;

                    drAccountDtl.CurrBal = CurrBal - pOpBal + OpBal;
                    // A negative result is labelled Dr but keeps its negative value, and zero is
                    // labelled Cr.
                    drAccountDtl.CurrBalCrDr = ((drAccountDtl.CurrBal < 0) ? "Dr" : "Cr");
                }

            }
            // Commits the edits so the rows read as unchanged; rows marked deleted are removed
            // from the table.
            dsLedgerAccount.AccountDtl.AcceptChanges();
        }
        /// <summary>
        /// The procedure must return at least two tables, or the renaming throws. The account
        /// detail for location 0 is loaded into the typed dsLedgerAccount.AccountDtl, not into the
        /// set returned here.
        /// </summary>
        public DataSet blGetSingleLedger(Int64 LedgerID)
        {
            nUID = LedgerID;
            string[] Param = new string[] { "MainID" };
            object[] value = new object[] { nUID };
            dsLedger = SystemClass.GlobalConnection.GetDataSet("uspLedgerGetSingle", Param, value, ConnectionString);

            dsLedger.Tables[0].TableName = "Transaction";
            dsLedger.Tables[1].TableName = "Detail";

            blGetAccDetailSingle(nUID, 0); 
           
            return (dsLedger);
        }

        public DataSet blGetLicDetail()
        {
            string[] Param = new string[] { "MainID" };
            // MainID is sent as null.
            object[] value = new object[] { null };
            return SystemClass.GlobalConnection.GetDataSet("uspLedgerLicUniqueGet", Param, value, ConnectionString);
        }
        /// <summary>
        /// Clears the typed detail table before the fill, so only rows for this account and
        /// location remain.
        /// </summary>
        public void blGetAccDetailSingle(Int64 AccID, Int64 FKLocationID)
        {
            string[] Param = new string[] { "MainID", "LocationID" };
            object[] value = new object[] { AccID, FKLocationID };
            dsLedgerAccount.AccountDtl.Clear();
            SystemClass.GlobalConnection.GetDataTable((DataTable)dsLedgerAccount.AccountDtl, "uspAccDtlGet", Param, value, ConnectionString);

        }
        public DataSet blGetAccDetailSingleReturn(Int64 AccID, Int64 FKLocationID)
        {
            // The table is created on first use and filled by the procedure; later calls reuse it,
            // cleared first so rows from an earlier account are not merged with the new ones.
            if (!dsLedger.Tables.Contains("Account_Dtl"))
            {
                dsLedger.Tables.Add("Account_Dtl");
            }
            string[] Param = new string[] { "MainID", "LocationID" };
            object[] value = new object[] { AccID, FKLocationID };
            dsLedger.Tables["Account_Dtl"].Clear();
            SystemClass.GlobalConnection.GetDataTable(dsLedger.Tables["Account_Dtl"], "uspAccDtlGet", Param, value, ConnectionString);
            // The procedure's result must include ModeForm and prevModeForm, or the column lookup
            // returns null and this line throws. The defaults apply only to rows added after the
            // fill.
            dsLedger.Tables["Account_Dtl"].Columns["ModeForm"].DefaultValue = 0;
            dsLedger.Tables["Account_Dtl"].Columns["prevModeForm"].DefaultValue = 0;
            return dsLedger;
        }
        /// <summary>
        /// Requires dsLedger to be loaded first, normally by blGetSingleLedger. A PKID above zero
        /// in row 0 of the first table sends 'E'; zero or less sends 'A'. The ID returned by the
        /// save call replaces nUID and is returned.
        /// </summary>
        public Int64 blSetLedgerAcc()
        {
            String AdjErrMsg = "";
            String ConstraintErrMsg = "";
            string[] ArrParm = null;
            object[] ArrVal = null;

            nUID = BrironexConvert.ToInt64(dsLedger.Tables[0].Rows[0]["PKID"]);

            char ActionTag = ((nUID > 0) ? 'E' : 'A');

            System.Data.DataTable[] dtSub = null;

            nUID = SystemClass.GlobalConnection.SetAddDataXML(SaveDataSP, dsLedger, dtSub,
            nUID, ActionTag, TranTableName, true,
            BrironexConvert.ToInt32(dsLedger.ExtendedProperties["Tag"]),
            "", "", ref ConstraintErrMsg, ArrParm, ArrVal, ref AdjErrMsg, ConnectionString);

            return nUID;

        }

        public DataSet blGetPendingBillsForExp()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetPendingBillsForExp", ConnectionString);
        }


        /// <summary>
        /// True only when the count returned for the account and location is above zero.
        /// </summary>
        public bool blRecCountInVoucherDtl(Int64 AccID, Int64 FKLocationID)
        {
            bool Status = false;

            string[] Param = new string[] { "AccountID", "LocationID" };
            object[] value = new object[] { AccID, FKLocationID };

            Int64 RecordCount = BrironexConvert.ToInt64(SystemClass.GlobalConnection.GetScallerValue("uspGetDetail", Param, value, ConnectionString));

            if (RecordCount > 0)
                Status = true;

            return Status;

        }

        /// <summary>
        /// The result replaces dsLedgerList and is mapped to tblAccount_Mas.
        /// </summary>
        public DataSet blGetAllLedgerExl(string AccountFilter)
        {
            string[] Param = new string[] { "AccountFilter" };
            object[] Value = new object[] { AccountFilter };
            dsLedgerList = SystemClass.GlobalConnection.GetMappedDataSet("uspLedgerExlGetAll", Param, Value, "tblAccount_Mas", ConnectionString);
            return dsLedgerList;
        }

        /// <summary>
        /// Calls the same procedure as blGetAllLedgerExl but filters by PKID and leaves
        /// dsLedgerList untouched.
        /// </summary>
        public DataSet blGetAllLedgerExlID(Int64 PKID)
        {
            string[] Param = new string[] { "PKID" };
            object[] Value = new object[] { PKID };
            return SystemClass.GlobalConnection.GetMappedDataSet("uspLedgerExlGetAll", Param, Value, "tblAccount_Mas", ConnectionString);
        }


        /// <summary>
        /// The key is read from the column named "Account ID" in row 0; a value above zero sends
        /// 'E', otherwise 'A'. Returns true when the save call returns more than zero.
        /// </summary>
        public bool blLedgerAdUpExl(DataSet dsLedgerExp)
        {
            nUID = BrironexConvert.ToInt64(dsLedgerExp.Tables[0].Rows[0]["Account ID"]);
            char ActionTag = ((nUID > 0) ? 'E' : 'A');

            bool bst = (SystemClass.GlobalConnection.SetMappedDataSet("uspLedgerAddUpd", dsLedgerExp, "tblAccount_Mas",
                      nUID, ActionTag, "tblAccount_Mas", BrironexConvert.ToInt64(dsLedgerExp.ExtendedProperties["Tag"]), ConnectionString) > 0);
            return bst;
        }

        /// <summary>
        /// Returns the value the procedure hands back, converted to Int64, with 0 as the initial
        /// return value passed in.
        /// </summary>
        public Int64 blAccountExist(string Account)
        {
            string[] Param = new string[] { "Account" };
            object[] Value = new object[] { Account };
            object ObjReturn = 0;
            ObjReturn = SystemClass.GlobalConnection.ExecuteSPReturnId("uspAccountExist", Param, Value, ObjReturn, ConnectionString);
            return BrironexConvert.ToInt64(ObjReturn);

        }

        /// <summary>
        /// The Transaction table is added once and reused. It is filled for the current user
        /// through uspLedgerGetAll.
        /// </summary>
        public DataSet blGetAllLedger()
        {
            if (!dsLedgerList.Tables.Contains("Transaction"))
            {
                dsLedgerList.Tables.Add("Transaction");
            }
            SystemClass.GlobalConnection.GetDataTable(dsLedgerList.Tables["Transaction"], "uspLedgerGetAll", "FKUserID", objSystemDef.UserID, ConnectionString);
            return dsLedgerList;
        }

        public DataSet blCustomerAccountGetAll(object TranDate)
        {
            string[] Param = new string[] { "TrnDate" };
            // Only a null date falls back to today; any other object, DBNull included, is passed
            // as given.
            object[] value = new object[] { TranDate == null ? DateTime.Today : TranDate };
            return SystemClass.GlobalConnection.GetDataSet("uspCustomerAccountGetAll", Param, value, ConnectionString);
        }
        public DataSet blVendorAccountGetAll(object TranDate)
        {
            string[] Param = new string[] { "TrnDate" };
            object[] value = new object[] { TranDate == null ? DateTime.Today : TranDate };
            return SystemClass.GlobalConnection.GetDataSet("uspVendorAccountGetAll", Param, value, ConnectionString);
        }
        public DataSet blCrCardTypeAccountGetAll(object TranDate)
        {
            string[] Param = new string[] { "TrnDate" };
            object[] value = new object[] { TranDate == null ? DateTime.Today : TranDate };
            return SystemClass.GlobalConnection.GetDataSet("uspCrCardTypeAccountGetAll", Param, value, ConnectionString);
        }

        public DataSet blCustCrCardAccountGetAll(object TranDate)
        {
            string[] Param = new string[] { "TrnDate" };
            object[] value = new object[] { TranDate == null ? DateTime.Today : TranDate };
            return SystemClass.GlobalConnection.GetDataSet("uspCustCrCardAccountGetAll", Param, value, ConnectionString);
        }

        /// <summary>
        /// Reloads the full list and looks for an exact name match with the Account of row 0 of the
        /// given set. Single quotes are doubled so a name such as O'Neil still forms a valid Select
        /// filter. dsLedger now refers to the list set.
        /// </summary>
        public bool blCheckDuplicate(DataSet dsLedgerNew)
        {

            bool RetVal = false;
            dsLedger = blGetAllLedger();
            DataRow drCompare = dsLedgerNew.Tables[0].Rows[0];
            DataRow[] MyRow = dsLedger.Tables[0].Select("Account = '" + drCompare["Account"].ToString().Replace("'", "''") + "'");

            if (MyRow.Length != 0) RetVal = true;
            return RetVal;
        }

        public DataSet blGetExcelLedger(Int64 LedgerID)
        {
            return SystemClass.GlobalConnection.GetMappedDataSet("uspLedgerGetUnique", new string[] { "MainID" }, new object[] { LedgerID }, "tblAccount_Mas", ConnectionString);
        }

        /// <summary>
        /// True when the procedure returns at least one row for the account.
        /// </summary>
        public bool blIsAccCustVend(Int64 AccID)
        {
            bool RetVal = false;
            System.Data.DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspChkIsAccCustVend", "AccId", AccID, ConnectionString);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                RetVal = true;

            return RetVal;
        }

        public System.Data.DataSet blIsAccCustVend()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspChkIsAccCustVend", ConnectionString);
        }

        /// <summary>
        /// AccType and PartyID are set only when a row comes back; otherwise they keep the values
        /// the caller passed.
        /// </summary>
        public bool blIsAccCustVend(Int64 AccID, ref char AccType, ref Int64 PartyID)
        {
            bool RetVal = false;
            System.Data.DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspChkIsAccCustVend", "AccId", AccID, ConnectionString);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                AccType = BrironexConvert.ToChar(ds.Tables[0].Rows[0]["Type"]);
                PartyID = BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["PartyID"]);
                RetVal = true;
            }

            return RetVal;
        }

        /// <summary>
        /// As the overload above, but fills AccType only.
        /// </summary>
        public bool blIsAccCustVend(Int64 AccID, ref char AccType)
        {
            bool RetVal = false;
            System.Data.DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspChkIsAccCustVend", "AccId", AccID, ConnectionString);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                AccType = BrironexConvert.ToChar(ds.Tables[0].Rows[0]["Type"]);
                RetVal = true;
            }

            return RetVal;
        }

        /// <summary>
        /// A null LocationID is passed as is here, while blGetFilterAccGrpByTran turns it into an
        /// empty string.
        /// </summary>
        public DataSet blGetFilterAccByTran(DateTime FromDate, DateTime ToDate, string LocationID, bool OnlyClStock)
        {
            string[] Param = new string[] { "FromDate", "ToDate", "LocationID", "OnlyClStock" };
            object[] value = new object[] { FromDate, ToDate, LocationID, OnlyClStock };

            return SystemClass.GlobalConnection.GetDataSet("uspGetFilterAccByTran", Param, value, ConnectionString);
        }

        public DataSet blGetFilterAccGrpByTran(DateTime FromDate, DateTime ToDate, string LocationID, bool OnlyClStock)
        {
            string[] Param = new string[] { "FromDate", "ToDate", "LocationID", "OnlyClStock" };
            object[] value = new object[] { FromDate, ToDate, LocationID == null ? "" : LocationID, OnlyClStock };

            return SystemClass.GlobalConnection.GetDataSet("uspGetFilterAccGrpByTran", Param, value, ConnectionString);
        }

        /// <summary>
        /// AcceptChanges runs before the XML is built, so every row is sent as unchanged and rows
        /// marked deleted are removed first. Returns true when the call returns more than zero.
        /// </summary>
        public bool blSetAccStockDtl(System.Data.DataSet dsAccStockDtl, string ValuationRate)
        {
            string[] Param = new string[] { "RateFlag" };
            object[] value = new object[] { ValuationRate };
            dsAccStockDtl.AcceptChanges();

            return SystemClass.GlobalConnection.SetAddDataXML("uspAccStockUpd", dsAccStockDtl, 0L, Param, value, ConnectionString) > 0;
        }

        public bool blAccImportRowNew(System.Data.DataSet dsAcc)
        {
            Int64 RetVal = 0;
            // Returns true only when the import returns an ID above 0; tag 143 matches the
            // ledger master tag set in SetDefaults.
            RetVal = SystemClass.GlobalConnection.SetAddDataXML("uspAccImportRowNew", dsAcc, 0L, 'A', "tblAccount_Mas", true, 143, "", "", ConnectionString);
            return RetVal > 0;

        }

        /// <summary>
        /// Fills dsLedgerAccountList through GetDataForListSP, which SetDefaults sets to
        /// uspLedgerGetAll. Nothing is returned; callers read that field.
        /// </summary>
        public void blGetBankAccount(string Prefix, bool IsbankAccount)
        {
            string[] Param = new string[] { "Prefix", "IsbankAccount", "FKUserID" };
            object[] value = new object[] { Prefix, IsbankAccount, objSystemDef.UserID };

            SystemClass.GlobalConnection.GetDataSet(dsLedgerAccountList, GetDataForListSP, Param, value, ConnectionString);
        }

        public void blGetBankAccount(string Prefix, bool IsbankAccount, object TranDate)
        {
            string[] Param = new string[] { "Prefix", "IsbankAccount", "FKUserID", "TrnDate" };
            object[] value = new object[] { Prefix, IsbankAccount, objSystemDef.UserID, TranDate == null ? DateTime.Today : TranDate };

            SystemClass.GlobalConnection.GetDataSet(dsLedgerAccountList, GetDataForListSP, Param, value, ConnectionString);
        }

        /// <summary>
        /// All blGetAccounList overloads call uspGetAccountList with different parameter sets and
        /// write into dsLedgerAccountList.
        /// </summary>
        public void blGetAccounList(string Prefix, int RecordCount)
        {
            string[] Param = new string[] { "Prefix", "RecordCount", "FKUserID" };
            object[] value = new object[] { Prefix, RecordCount, objSystemDef.UserID };

            SystemClass.GlobalConnection.GetDataSet(dsLedgerAccountList, "uspGetAccountList", Param, value, ConnectionString);
        }

        /// <summary>
        /// A null TranDate becomes today; the group filter is passed as the string given.
        /// </summary>
        public void blGetAccounList(string Prefix, int RecordCount,string NAFKAccGrpID ,object TranDate)
        {
            string[] Param = new string[] { "Prefix", "RecordCount","FKAccGrpID", "FKUserID", "TrnDate" };
            object[] value = new object[] { Prefix, RecordCount,NAFKAccGrpID, objSystemDef.UserID, TranDate == null ? DateTime.Today : TranDate };

            SystemClass.GlobalConnection.GetDataSet(dsLedgerAccountList, "uspGetAccountList", Param, value, ConnectionString);
        }

        public void blGetAccounList(string Prefix, int RecordCount, string NAFKAccGrpID, bool OnlyCashBank)
        {
            string[] Param = new string[] { "Prefix", "RecordCount", "FKAccGrpID", "FKUserID", "OnlyCashBank" };
            object[] value = new object[] { Prefix, RecordCount, NAFKAccGrpID, objSystemDef.UserID, OnlyCashBank };

            SystemClass.GlobalConnection.GetDataSet(dsLedgerAccountList, "uspGetAccountList", Param, value, ConnectionString);
        }

        public void blGetAccounList(string Prefix, int RecordCount, string NAFKAccGrpID,  string AccSelectionBy, Int64 FKID)
        {
            string[] Param = new string[] { "Prefix", "RecordCount", "FKAccGrpID", "AccSelectionBy", "FKID", "FKUserID" };
            object[] value = new object[] { Prefix, RecordCount, NAFKAccGrpID, AccSelectionBy, FKID, objSystemDef.UserID };

            SystemClass.GlobalConnection.GetDataSet(dsLedgerAccountList, "uspGetAccountList", Param, value, ConnectionString);
        }


        public void blGetAccounList(Int64 PKID)
        {
            string[] Param = new string[] { "PKID" };
            object[] value = new object[] { PKID };

            SystemClass.GlobalConnection.GetDataSet(dsLedgerAccountList, "uspGetAccountList", Param, value, ConnectionString);
        }

        /// <summary>
        /// A null LocationFilter is replaced by an empty table with a single Int64 PKID column, so
        /// an absent filter reaches the procedure as zero rows. The returned value is converted to
        /// decimal.
        /// </summary>
        public decimal blGetAccountCurrBal(Int64 PKID, object AsOnDate, DataTable LocationFilter, bool OnlyReturn, Int64 FKLocationID)
        {
            decimal RetVal = 0;

            if (LocationFilter == null)
            {
                LocationFilter = new DataTable();
                LocationFilter.Columns.Add("PKID", typeof(Int64));
            }

            string[] Param = new string[] { "FKAccountID", "AsOnDate", "LocationFilter", "OnlyReturn", "FKUserID", "FKLocationID" };
            object[] value = new object[] { PKID, AsOnDate, LocationFilter, OnlyReturn, objSystemDef.UserID,FKLocationID };

            RetVal = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.ExecuteSPReturn("uspGetAccountCurrBal", Param, value, RetVal, ConnectionString));
            return RetVal;
        }

        /// <summary>
        /// The whole grid is sent as one XML string, together with the user ID from the global
        /// system definition.
        /// </summary>
        public void blUpdateApplyTCS(System.Data.DataSet dsGrid=null)
        {
            string XMLData = dsGrid.GetXml();
            string[] Param = new string[] { "FKUserID", "AddData" };
            object[] value = new object[] { SystemClass.General.objSystemDef.UserID,XMLData};
            SystemClass.GlobalConnection.ExecuteSP("uspUpdateApplyTCS", Param, value, ConnectionString);
        }

        /// <summary>
        /// Uses the financial-year range CurrFRDate to CurrTODate from this instance's system
        /// definition.
        /// </summary>
        public DataSet blGetApplyTCS()
        {
            string[] Param = new string[] { "CurrFrDate", "CurrToDate" };
            object[] value = new object[] { objSystemDef.CurrFRDate, objSystemDef.CurrTODate };

            return SystemClass.GlobalConnection.GetDataSet("uspGetApplyTCS", Param, value, ConnectionString);
        
        }

        /// <summary>
        /// Returns true only when the procedure's result converts to 0; any other value gives
        /// false.
        /// </summary>
        public bool blCheckAcGroup(Int64 PKID,Int64 FKAccGrpID)
        {
            string[] Param = new string[] { "PKID", "FKAccGrpID" };
            object[] value = new object[] { PKID, FKAccGrpID };

            int RetVal= BrironexConvert.ToInt16(SystemClass.GlobalConnection.GetScallerValue("uspCheckAcGroup", Param, value, ConnectionString));
            if (RetVal == 0)
                return true;
            else
                return false;
        }

        
    }
}
