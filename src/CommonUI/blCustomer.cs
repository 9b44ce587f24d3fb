/*
 * Loads, validates and saves customer records through stored procedures, building on the shared
 * party logic of blParty. SetDefaults, run by both constructors, points the base class at customer
 * procedure names and customer-typed datasets. blValidData then checks the single Transaction row
 * of dsParty in a fixed order, collecting errors and warnings in dsMessages and preparing extra
 * save parameters once every check passes. The field nUID carries the current customer id from the
 * single-customer loaders to the parameterless delete and delete-check methods. dsCustomer1 holds
 * whichever customer or export data was loaded last, and that is what blCustomerAdUpExl saves.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;


namespace BL.CommonUI
{
    /// <summary>
    /// Customer form of blParty; the inherited dsParty, dsMaster, dsPartyList and dsMasterList
    /// fields are created as customer datasets in SetDefaults.
    /// </summary>
    internal class blCustomer : blParty
    {
        /// <summary>
        /// Working dataset for one customer's detail and export data; the Excel loaders replace it
        /// outright, while blGetSingleCustomer, blGetLicDtl and blGetUniqueCustomer add tables to
        /// it and refill them.
        /// </summary>
        private DataSet dsCustomer1 = new DataSet();


        /// <summary>
        /// Shared by blGetAllCustomer and blGetCustomerDateRange: its Transaction and LicDetail
        /// tables are added on first use and refilled by later calls, so both methods return this
        /// same object.
        /// </summary>
        private DataSet dsCustomerList1 = new DataSet();

        /// <summary>
        /// Copied from the system settings in SetDefaults and public, so a caller can change it
        /// before blUpdateTCSAttr or blGetTCSAttr sends it to the database.
        /// </summary>
        public decimal TCSSalesLimit = 0;

        /// <summary>
        /// Set by blGetUniqueCustomer, blGetSingleCustomer and blSetCustomerExlData; the
        /// parameterless blDeleteCustomerData and blCustomerDeleteChk act on whatever id it last
        /// received.
        /// </summary>
        public long nUID;

        public blCustomer()
        {
            SetDefaults();
        }

        public blCustomer(string ConnectionString, SystemClass.SystemDef objSystemDef, 
            SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            TCSSalesLimit = objSystemDef.TCSSalesLimit;
            // Each pair shares one object: dsMasterList is the same instance as dsPartyList, and
            // dsMaster the same as dsParty, so data filled through one field shows through the
            // other. The 'C' argument selects the customer layout of the shared customer/vendor
            // dataset.
            dsPartyList = new BrironexDataControls.DataSets.dsCustVend('C');
            dsMasterList = (BrironexDataControls.DataSets.dsCustVend)dsPartyList;
            dsParty = new BrironexDataControls.DataSets.dsCustVend('C');
            dsMaster = (BrironexDataControls.DataSets.dsCustVend)dsParty;

            // Both list procedures are the same; the two blGetData overloads differ only in the
            // parameters they pass.
            GetDataSP = "uspCustomerGetAll";
            GetDataForListSP = "uspCustomerGetAll";
            GetUniqueDataSP = "uspCustomerExlUniqueGet";
            SaveDataSP = "uspCustomerAddUpd";
            DeleteDataSP = "uspCustomerDelete";
            TranTableName = "tblCustomer_Mas";
            UniqueColInTable = "Customer";
            UniqueColumn = "Party";
            UniqueColumn1 = "Alias";
            PKIDColumn = "PKCustomerID";
            CheckRefrencesSP = "uspCustomerDeleteChk";
            CheckUpdate = true;
            ((DataSet)dsParty).ExtendedProperties["Tag"] = (int)SystemClass.General.FormNameTag.Customer;
            SetSPConnectionProperties();
        }

        public override void blGetData()
        {
            string[] Parameters = new string[] { "RecordCount", "FKUserID" }; 
            // Requests three times the system's product count, e.g. a ProductCount of 200 asks for
            // 600 rows, and filters by the logged-in user.
            object[] Values = new object[] { objSystemDef.ProductCount * 3, objSystemDef.UserID };

            GlobalConnection.GetDataSet(dsMasterList, GetDataSP, Parameters, Values, ConnectionString);
        }

        public override void blGetData(string Prefix, int RecordCount)
        {
            string[] Parameters = new string[] { "Prefix", "RecordCount", "FKUserID" };
            object[] Values = new object[] { Prefix, RecordCount, objSystemDef.UserID };

            GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, Parameters, Values, ConnectionString);
        }

        public override void blGetUniqueData(long nUID, SystemClass.General.FormMode ModeForm)
        {
            base.blGetUniqueData(nUID, ModeForm);
            // Setting the column default means location link rows added afterwards carry this
            // customer id without the caller setting it; for a new customer this is 0.
            dsParty.CustomerLoc_Lnk.FKCustomerIDColumn.DefaultValue = nUID;
            if (nUID == 0)
            {
                // A new customer (id 0) starts with one blank licence row keyed on FKPartyID.
                CreateNewLicRow("FKPartyID");
            }
        }

        public override string blGetNewAlias()
        {
            // The next alias comes from the database only when automatic customer aliases are on
            // and the user left the alias blank; otherwise the base party rule decides.
            if (objSystemDef.AutoCuAlias && dsParty.Transaction[0].Alias == "")
            {
                return BrironexConvert.ToString(GlobalConnection.GetScallerValue("uspGetLastCuAlias", ConnectionString));
            }
            else
            {
                return base.blGetNewAlias();
            }
        }

       
        /// <summary>
        /// Looks up the licence row whose Description matches the configured drug licence type and,
        /// when that row has a number, asks blGeneral whether the number already exists in
        /// tblCustomerLIC_Dtl. A hit adds an error and sets Flag to 0, which blValidData passes in
        /// as its IsValidData.
        /// </summary>
        public void CheckDuplicateDrugLicense(BrironexDataControls.DataSets.dsMessage dsMessage, ref int Flag)
        {
            string No = "";
            if (objSystemDef.LicenseNoForDL != "" && objSystemDef.UniqueDLInCustomer)
            {
                int idx = -1;
                // The loop does not stop at the first match, so when several rows share the
                // description, the last one's number is checked.
                foreach (DataRow dr in dsParty.LicDetail.Rows)
                {
                    if (BrironexConvert.ToString(dr["Description"]) == objSystemDef.LicenseNoForDL)
                    {
                        idx = dr.Table.Rows.IndexOf(dr);
                    }
                }
                if (idx > -1)
                {
                    No = BrironexConvert.ToString(dsParty.LicDetail[idx]["No"]);
                }
                // An empty number or no matching row means nothing is checked and Flag is left as
                // it was.
                if (No != string.Empty)
                {
                    BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);

                    // The array is read in pairs after the table name: the number column and
                    // value, the description column and value, then the customer key column and
                    // this customer's PKID.
                    string[] UniqueInTable = { "tblCustomerLIC_Dtl", "No", No, "Description", objSystemDef.LicenseNoForDL, "FKCustomerID", BrironexConvert.ToString(dsParty.Tables[0].Rows[0]["PKID"]) };
                    if (objblGeneral.blCheckDuplicate(UniqueInTable, "").Length > 0)
                    {
                        blSetErrorMessage(dsMessages, "Duplicate Drug License No.", BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Alias"]));
                        Flag = 0;
                    }
                }
            }
        }

        public void CheckDuplicateMobileNo(BrironexDataControls.DataSets.dsMessage dsMessage, ref int Flag)
        {
            // Runs only when mobile numbers must be unique and Phone2 is filled; an empty mobile
            // is never reported here.
            if (objSystemDef.UniqueMobNoInCust && BrironexConvert.ToString(dsParty.Tables[0].Rows[0]["Phone2"]) != string.Empty)
            {
                BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);

                // Table name, then the Phone2 column and value, then the key column and this
                // customer's PKID, in the same pair layout as the drug licence check.
                string[] UniqueInTable = { "tblCustomer_Mas", "Phone2", BrironexConvert.ToString(dsParty.Tables[0].Rows[0]["Phone2"]), "PKCustomerID", BrironexConvert.ToString(dsParty.Tables[0].Rows[0]["PKID"]) };
                if (objblGeneral.blCheckDuplicate(UniqueInTable, "").Length > 0)
                {
                    blSetErrorMessage(dsMessages, "Duplicate Customer Mobile No. ", BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["Phone2"]));
                    Flag = 0;
                }
            }
        }

        /// <summary>
        /// Validates the current customer row and returns the collected messages. Errors set
        /// IsValidData to 0, while blSetwrnMess warnings leave it at 1. Several database checks run
        /// only while IsValidData is still 1, so the first failure skips the remaining lookups.
        /// When everything passes, the posting account parameters for the save are prepared at the
        /// end.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            string msg = "";
            // A fresh message set on each call keeps messages from an earlier validation out of
            // this result.
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            int IsValidData = 1;
            // A GSTIN failing the format check stops here; the state comparison in the else branch
            // is reached only for a number that passed.
            if(!SystemClass.General.ValidateGSTIN(dsParty.Tables[0].Rows[0]["GSTNo"].ToString(), objSystemDef))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Invalid GSTIN/UIN Format"), "GSTIN");
                IsValidData = 0;
            }
            #region "Check GST State"
            else if (!string.IsNullOrWhiteSpace(dsParty.Tables[0].Rows[0]["GSTNo"].ToString())
            && dsParty.Tables[0].Rows[0]["GSTNo"].ToString().Substring(0, 2) != dsParty.Tables[0].Rows[0]["StateCode"].ToString())
            {
                // Only a warning: e.g. GSTNo "27…" with StateCode "29" warns on Station, but the
                // record can still be valid.
                blSetwrnMess(dsMessages, SystemClass.GlobalError.GetMessage("GSTState"), "Station");
                
            }
            #endregion
            // The validity date may not be earlier than the registration date; both go through
            // BrironexConvert, so empty values compare as whatever it returns for them.
            if (BrironexConvert.ToDateTime(dsParty.Tables[0].Rows[0]["GSTVDate"]) < BrironexConvert.ToDateTime(dsParty.Tables[0].Rows[0]["GSTDate"]))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValGSTIN"), "GSTIN");
                IsValidData = 0;
            }
            // Trimming means a name of only spaces counts as empty.
            if (dsParty.Transaction[0].Party.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Customer Vendor Name"), "Customer Name");
                IsValidData = 0;
            }
            // The empty branch is deliberate: with automatic aliases on and no alias typed yet,
            // the duplicate-name check is skipped, and the same condition skips the
            // posting-account check below.
            if (objSystemDef.AutoCuAlias && dsParty.Transaction[0].Alias == string.Empty)
            {
            }
            else
            {
                // CheckDuplicate returns text describing a clash; any non-empty result is treated
                // as a duplicate name.
                if (IsValidData == 1 && CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Customer Name"), dsParty.Transaction[0].Party);
                    IsValidData = 0;
                }
            }

            if (IsValidData == 1 && objSystemDef.UniqueAlias)
            {
                // CheckDuplicateAlias sets IsValidData through the ref parameter, so a clash here
                // also blocks the later gated checks.
                CheckDuplicateAlias(dsMessages, ref IsValidData);
            }

            if (objSystemDef.AutoCuAlias && dsParty.Transaction[0].Alias == string.Empty)
            {
            }
            else
            {
                // A duplicate account only counts as an error when no posting account is chosen
                // yet, since in that case a new account will be created below.
                if (CheckDuplicateAccount() && !(dsParty.Transaction[0].FKPostingID > 0) )
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NtSameAcc"), "Posting A/c");
                    IsValidData = 0;
                }
            }

            // CheckLicenceValidDate fills msg with the offending licence numbers, which become
            // part of the error text.
            if (CheckLicenceValidDate(ref msg) != string.Empty)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValLicence"), "Licence No(s): " + msg);
                IsValidData = 0;
            }

            // A customer marked as defaulter must also have DiscDate filled.
            if (dsParty.Transaction[0].IsDefaulter && dsParty.Transaction[0].DiscDate == DBNull.Value)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Defaulter Date"), "Defaulter Date");
                IsValidData = 0;
            }
            if (dsParty.Transaction[0].Address.Length > 0 && dsParty.Transaction[0].Station.Length > 0)
            {
                // Splits on single spaces and compares case-insensitively, e.g. Address "12 Main
                // Road Pune" with Station "pune" gives the warning; a word joined to punctuation,
                // such as "Pune,", does not match.
                string[] RemoveWord = dsParty.Transaction[0].Address.Split(' ');
                foreach (string word in RemoveWord)
                {
                    if (word.ToUpper() == dsParty.Transaction[0].Station.ToUpper())
                    {
                        blSetwrnMess(dsMessages, SystemClass.GlobalError.GetMessage("StationInAddPart"), "Address");
                        break;
                    }
                }
            }
            // Both uniqueness lookups run only while the record is still valid, and each one can
            // turn it invalid for the next.
            if (IsValidData == 1 && objSystemDef.UniqueDLInCustomer)
            {
                CheckDuplicateDrugLicense(dsMessages, ref IsValidData);
            }
            if (IsValidData == 1 && objSystemDef.UniqueMobNoInCust)
            {
                CheckDuplicateMobileNo(dsMessages, ref IsValidData);
            }
            if (IsValidData == 1 && objSystemDef.CheckEmptyMobile && dsParty.Transaction[0].Phone2.Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Customer Mobile No."), "Customer Mobile No.");
            }
            // CustomerPointsCheck adds its own message, so only the flag is set here.
            if (IsValidData == 1 && CustomerPointsCheck() == false)
            {
                IsValidData = 0;
            }
            if (IsValidData == 1)
            {
                // Reached only when every check passed; the extra parameters below are attached to
                // the save.
                ValidateOtherTablesOfCustVend();
                if (!(dsParty.Transaction[0].FKPostingID > 0))
                {
                    // The customer's own account group is used when set, otherwise the
                    // SundryDebtors group from the system settings; e.g. FKAccGrpID 0 uses
                    // SundryDebtors.
                    long FKAccGrpID = BrironexConvert.ToInt64(dsParty.Transaction[0]["FKAccGrpID"]) > 0 ? BrironexConvert.ToInt64(dsParty.Transaction[0]["FKAccGrpID"]) : objSystemDef.SundryDebtors;
                    BrironexDataControls.DataSets.dsLedgerAccount dsAccMaster = CreatePostingAcc(FKAccGrpID);
                    // The new posting account's XML travels with the customer save as @AccAddData.
                    ExtraParramArray = new string[] { "@AccAddData" };
                    ExtraValueArray = new object[] { dsAccMaster.GetXml() };
                }
                else
                {
                    // Clearing the arrays keeps an account XML prepared by an earlier validation
                    // from being sent with a customer that already has a posting account; after a
                    // failed validation they are left as they were.
                    ExtraParramArray = null;
                    ExtraValueArray = null;
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// Checks that an existing customer's point balance does not go below zero. New customers
        /// (PKID 0 or less) always pass.
        /// </summary>
        public bool CustomerPointsCheck()
        {
            int Points = 0;
            bool flag = true;
            if (BrironexConvert.ToInt64(dsParty.Tables[0].Rows[0]["PKID"]) > 0)
            {
                string[] param = { "FKCustomerID", "FKID", "FKSeriesID", "InvDate", "IncOpening" };
                // The customer id is passed both as FKCustomerID and FKID, with series -1, today's
                // date and opening points excluded.
                object[] value = { BrironexConvert.ToInt64(dsParty.Tables[0].Rows[0]["PKID"]), BrironexConvert.ToInt64(dsParty.Tables[0].Rows[0]["PKID"]), -1, DateTime.Now, false };
                DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetPoints", param, value, ConnectionString);
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    Points = BrironexConvert.ToInt32(ds.Tables[0].Rows[0][0]);
                }
                // The stored balance plus the Points value on the row being saved, e.g. stored 30
                // and row -50 give -20, which fails and adds an error naming -20.
                Points = Points + BrironexConvert.ToInt32( dsParty.Tables[0].Rows[0]["Points"]);
                if (Points < 0)
                {
                    flag = false;
                    blSetErrorMessage(dsMessages, "Customer Points Are Going to Negative to " + Points.ToString() + " Points.", "Customer Points");
                }
            }
            return flag;
        }


        /// <summary>
        /// Refills both tables of the shared list dataset: all customers visible to the current
        /// user, then all licence rows.
        /// </summary>
        public DataSet blGetAllCustomer()
        {
            if (!dsCustomerList1.Tables.Contains("Transaction"))
            {
                dsCustomerList1.Tables.Add("Transaction");
            }
            GlobalConnection.GetDataTable(dsCustomerList1.Tables["Transaction"], "uspCustomerGetAll", "FKUserID", objSystemDef.UserID, ConnectionString);

            if (!dsCustomerList1.Tables.Contains("LicDetail"))
            {
                dsCustomerList1.Tables.Add("LicDetail");
            }
            GlobalConnection.GetDataTable(dsCustomerList1.Tables["LicDetail"], "uspCustomerLicGetAll", ConnectionString);
            return dsCustomerList1;
        }


        /// <summary>
        /// Same as blGetAllCustomer but limits customers to the given creation date range, with
        /// IsModify passed through; licence rows are not filtered by date.
        /// </summary>
        public DataSet blGetCustomerDateRange(DateTime FromDate, DateTime ToDate, bool IsModify)
        {
            if (!dsCustomerList1.Tables.Contains("Transaction"))
            {
                dsCustomerList1.Tables.Add("Transaction");
            }
            string[] param = { "FKUserID", "CreationDate", "CreationDateTo", "IsModify" };
            object[] value = { objSystemDef.UserID, FromDate, ToDate, IsModify };
            GlobalConnection.GetDataTable(dsCustomerList1.Tables["Transaction"], "uspCustomerGetAll", param, value, ConnectionString);

            if (!dsCustomerList1.Tables.Contains("LicDetail"))
            {
                dsCustomerList1.Tables.Add("LicDetail");
            }
            GlobalConnection.GetDataTable(dsCustomerList1.Tables["LicDetail"], "uspCustomerLicGetAll", ConnectionString);
            return dsCustomerList1;
        }

        /// <summary>
        /// Deletes the customer whose id is in nUID, so one of the loaders must have set it first.
        /// </summary>
        public bool blDeleteCustomerData()
        {
            bool result = false;
            string[] param = {"PKCustomerId" };
            object[] value = { nUID};
            result = GlobalConnection.ExecuteSPReturn("uspCustomerDelete", param, value, ConnectionString);
            return result;
        }

        /// <summary>
        /// Asks the database whether the nUID customer is referenced elsewhere and returns its
        /// OutParam text.
        /// </summary>
        public string blCustomerDeleteChk()
        {
            try
            {

                string Result = "";
                string[] param = { "PKCustomerID" };
                object[] value = { nUID };
                Result = GlobalConnection.ExecuteSPReturnString("uspCustomerDeleteChk", param, value, "OutParam", this.ConnectionString);
                return BrironexConvert.ToString(Result);
            }
            catch
            {
                // Any exception gives "", so an empty result can mean either no references or a
                // failed check.
                return "";
            }

           
        }

        /// <summary>
        /// Loads one customer into dsCustomer1: the main row, licence rows, an empty Detail table
        /// if missing, price list rows and location links. It sets nUID, so a later parameterless
        /// delete acts on this customer.
        /// </summary>
        public DataSet blGetUniqueCustomer(long CustomerID)
        {
            nUID = CustomerID;            
            dsCustomer1 = blGetSingleCustomer(nUID);
            blGetLicDtl(nUID);
            if (!dsCustomer1.Tables.Contains("Detail"))
            {
                dsCustomer1.Tables.Add("Detail");
            }

            if (!dsCustomer1.Tables.Contains("PriceList"))
            {
                dsCustomer1.Tables.Add("PriceList");
            }
            GlobalConnection.GetDataTable(dsCustomer1.Tables["PriceList"], "uspPriceListTrnGet", "MainID", nUID, ConnectionString);
            // Defaults for price list rows added afterwards: customer 0, the current user and form
            // mode 0.
            dsCustomer1.Tables["PriceList"].Columns["FKCustomerID"].DefaultValue = 0;
            dsCustomer1.Tables["PriceList"].Columns["FKUserID"].DefaultValue = objSystemDef.UserID;
            dsCustomer1.Tables["PriceList"].Columns["ModeForm"].DefaultValue = 0;

            blCustomerLocDtlGet(dsCustomer1, CustomerID, "");

            return dsCustomer1;
        }

        /// <summary>
        /// The dsParty parameter hides the field of the same name, so this fills whichever dataset
        /// is passed in; an empty FKLocationID is sent as given.
        /// </summary>
        public void blCustomerLocDtlGet(DataSet dsParty, long FKCustomerID, string FKLocationID)
        {
            if (!dsParty.Tables.Contains("CustomerLoc_Lnk"))
            {
                dsParty.Tables.Add("CustomerLoc_Lnk");
            }
            string[] param = { "FKCustomerID", "FKLocationID" };
            object[] value = { FKCustomerID, FKLocationID };

            GlobalConnection.GetDataTable(dsParty.Tables["CustomerLoc_Lnk"], "uspCustomerLocDtlGet", param, value, ConnectionString);
            dsParty.Tables["CustomerLoc_Lnk"].Columns["ModeForm"].DefaultValue = 0;
            dsParty.Tables["CustomerLoc_Lnk"].Columns["PrevModeForm"].DefaultValue = 0;
            dsParty.Tables["CustomerLoc_Lnk"].Columns["pFKLocationID"].DefaultValue = 0;
            dsParty.Tables["CustomerLoc_Lnk"].Columns["pFKCustomerID"].DefaultValue = 0;
        }

        /// <summary>
        /// Always fills dsCustomer1 and returns it, whatever dataset the caller is working with.
        /// </summary>
        public DataSet blGetLicDtl(long CustomerID)
        {
            if (!dsCustomer1.Tables.Contains("LicDetail"))
            {
                dsCustomer1.Tables.Add("LicDetail");
            }
            GlobalConnection.GetDataTable(dsCustomer1.Tables["LicDetail"], "uspCustomerLicUniqueGet", "MainID", CustomerID, ConnectionString);
            return dsCustomer1;
        }

        public long blSetCustomerExlData(DataSet dsCustExport)
        {
            // The first cell of the first table is taken as the customer id; a positive id means
            // edit ('E'), zero or less means add ('A').
            nUID = BrironexConvert.ToInt64( dsCustExport.Tables[0].Rows[0][0]);
            char ModeForm = (nUID > 0) ? 'E' : 'A';

            // nUID is overwritten with the id the save returns, so after adding a customer it
            // holds the new id.
            nUID = GlobalConnection.SetMappedDataSet("uspCustomerAddUpd", dsCustExport
                                                                    , "tblCustomerLic_Mas", nUID, ModeForm, "tblCustomer_Dtl"
                                                                    , BrironexConvert.ToInt64(dsCustExport.ExtendedProperties["Tag"]), ConnectionString);
                        
            return nUID;
        }

        /// <summary>
        /// Replaces dsCustomer1 with mapped export data chosen by the filter text; the PKID
        /// overload below does the same for one customer.
        /// </summary>
        public DataSet blGetAllCustomerExl(string CustomerFilter)
        {
            string[] param;
            object[] value;

            param = new string[] { "CustomerFilter" };
            value = new object[] { CustomerFilter };

            dsCustomer1 = GlobalConnection.GetMappedDataSet("uspExpImpCustomerGet", param, value, "tblCustomerLic_Mas", ConnectionString);
            return dsCustomer1;
        }

        public DataSet blGetAllCustomerExl(long PKID)
        {
            string[] param;
            object[] value;

            param = new string[] { "PKID" };
            value = new object[] { PKID };

            dsCustomer1 = GlobalConnection.GetMappedDataSet("uspExpImpCustomerGet", param, value, "tblCustomerLic_Mas", ConnectionString);
            return dsCustomer1;
        }

        /// <summary>
        /// Saves whatever dsCustomer1 currently holds, so an Excel loader must have filled it
        /// first; success means the returned id is positive.
        /// </summary>
        public bool blCustomerAdUpExl()
        {
            bool result = false;

            result = GlobalConnection.SetMappedDataSet("uspCustomerAddUpd", dsCustomer1
                                                                , "tblCustomer_Mas", 0, ConnectionString) > 0;
         
            return result;
        }

        /// <summary>
        /// Sets nUID and refills only the Transaction table of dsCustomer1, leaving its other
        /// tables as they were.
        /// </summary>
        public DataSet blGetSingleCustomer(long CustomerID)
        {
            nUID = CustomerID;
            if (!dsCustomer1.Tables.Contains("Transaction"))
            {
                dsCustomer1.Tables.Add("Transaction");
            }
            GlobalConnection.GetDataTable(dsCustomer1.Tables["Transaction"], "uspCustomerExlUniqueGet", "MainID", CustomerID, ConnectionString);
            return dsCustomer1;
        }

        public DataSet blGetCustReferDtl(long CustomerID)
        {
            DataSet ds1 = new DataSet();
            ds1 = GlobalConnection.GetDataSet("uspGetCustReferDtl",   "FKCustomerID",CustomerID, ConnectionString );
            return ds1;
        }

        /// <summary>
        /// Works out the next numeric alias from the database's current one. A digit-only value is
        /// incremented, e.g. "57" becomes "58", and "0" is first replaced by 100000000000, giving
        /// "100000000001". Any value that fails the IsDigit check returns "".
        /// </summary>
        public string blGetCustomerAlias()
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspCustomerGetAlias", ConnectionString);
            string Alias = ds.Tables[0].Rows[0][0].ToString();
            if (SystemClass.General.IsDigit(Alias))
            {
                if (String.IsNullOrEmpty(Alias) || Alias=="0")
                {
                    Alias = "100000000000";
                }
                Alias = BrironexConvert.ToString(BrironexConvert.ToInt64(Alias) + 1);
            }
            else
            {
                Alias = "";
            }
            return Alias;
        }

        


        public void blGetCustomerList(string  Prefix, object TranDate, int RecordCount,char DocType, long FKReferByID, long FKSeriesID, string CustomerFilter=null)
        {            
            string[] param = { "Prefix", "TranDate", "RecordCount", "FKUserID", "DocType", "FKReferByID", "FKSeriesID", "CustomerFilter" };
            // DBNull for TranDate is sent as null; CustomerFilter defaults to null when omitted.
            object[] value = { Prefix, (TranDate== DBNull.Value)?null: TranDate, RecordCount, SystemClass.General.objSystemDef.UserID, DocType, FKReferByID, FKSeriesID, CustomerFilter };

            GlobalConnection.GetDataSet(dsPartyList, "uspGetCustomerList", param, value, ConnectionString);
        }

        public void blGetCustomerList(long PKID)
        {
            string[] param = { "PKID" };
            object[] value = { PKID };

            GlobalConnection.GetDataSet(dsPartyList, "uspGetCustomerList", param, value, ConnectionString);
        }

        public void blGetCustomerListByPostingAc(string Prefix, object TranDate, int RecordCount, long FKPostingID,long FKReferByID)
        {

            string[] param = { "Prefix", "TranDate", "RecordCount", "FKPostingID", "FKReferByID" };
            // Any date the conversion helper turns into DateTime.MinValue or earlier is sent as
            // null; otherwise the original object is passed unchanged.
            object[] value = { Prefix, (BrironexConvert.ToDateTime(TranDate)<= DateTime.MinValue)?null: TranDate, RecordCount, FKPostingID, FKReferByID };

            GlobalConnection.GetDataSet(dsPartyList, "uspGetCustomerList", param, value, ConnectionString);
        }

        public void blGetDiscCustomerListByPostingAc(string Prefix, object TranDate, int RecordCount, long FKPostingID)
        {

            string[] param = { "Prefix", "TranDate", "RecordCount", "FKPostingID", "OnlyDiscontinue" };
            // Same list procedure with OnlyDiscontinue set, using the same null rule for the date.
            object[] value = { Prefix, (BrironexConvert.ToDateTime(TranDate) <= DateTime.MinValue) ? null : TranDate, RecordCount, FKPostingID, true};

            GlobalConnection.GetDataSet(dsPartyList, "uspGetCustomerList", param, value, ConnectionString);
        }

        /// <summary>
        /// Replaces dsCustomer1 with one customer's mapped data, ready for blCustomerAdUpExl.
        /// </summary>
        public DataSet blGetExcelCustomer(long CustomerID)
        {
            dsCustomer1 = GlobalConnection.GetMappedDataSet("uspCustomerExlUniqueGet", new string[] { "MainID" }, new object[] { CustomerID }, "tblCustomerLic_Mas", ConnectionString);
            return dsCustomer1;
        }

        public DataSet blGetCustomerByAlias(string Alias)
        {
            string[] parameters = new string[] { "Alias" };
            object[] values = new object[] { Alias };
            return GlobalConnection.GetDataSet("uspCustomerGetByAlias", parameters, values, ConnectionString);
        }

        public decimal blGetCostomerCurrBal(long CustomerID)
        {
            string[] param = { "CustomerID" };
            object[] value = { CustomerID };
            // The balance is rounded with the system's AmountRoundOfFactor before returning.
            return BrironexConvert.Round(GlobalConnection.GetScallerValue("uspGetCustomerCurrBal", param, value, ConnectionString), objSystemDef.AmountRoundOfFactor);
        }

        /// <summary>
        /// The parameter hides the nUID field, so this deletes the given id and leaves the field
        /// unchanged.
        /// </summary>
        public bool blDeleteCustomerData(long nUID)
        {
            bool result = false;
            string[] param = { "PKCustomerId" };
            object[] value = { nUID };
            result = GlobalConnection.ExecuteSPReturn("uspCustomerDelete", param, value, ConnectionString);
            return result;
        }

        public DataSet blGetCustomerForWeb(long FKFormId, long FKTransactionId)
        {
            // dsData is new, so each Contains test below is false and every table is added and
            // filled once.
            DataSet dsData = new DataSet();
            if (!dsData.Tables.Contains("Attributes"))
            {
                dsData.Tables.Add("Attributes");
                GlobalConnection.GetDataTable(dsData.Tables["Attributes"], "uspGetFeature", new string[] { "FKFormId" }, new object[] { FKFormId }, ConnectionString);
            }

            if (!dsData.Tables.Contains("Dynamic"))
            {
                dsData.Tables.Add("Dynamic");
                GlobalConnection.GetDataTable(dsData.Tables["Dynamic"], "uspGetDynamicValues", new string[] { "FKFormId", "FKTransactionId" }, new object[] { FKFormId, FKTransactionId }, ConnectionString);
            }

            if (!dsData.Tables.Contains("Transaction"))
            {
                dsData.Tables.Add("Transaction");
                GlobalConnection.GetDataTable(dsData.Tables["Transaction"], "uspGetAllCustomers", ConnectionString);
            }

            if (!dsData.Tables.Contains("Posting"))
            {
                dsData.Tables.Add("Posting");
                GlobalConnection.GetDataTable(dsData.Tables["Posting"], "uspGetPostingAc", ConnectionString);
            }

            if (!dsData.Tables.Contains("Details"))
            {
                dsData.Tables.Add("Details");
                GlobalConnection.GetDataTable(dsData.Tables["Details"], "uspGetCRMLoginDtl", ConnectionString);
            }

            return dsData;
        }

        public DataSet blGetSelectedCustomerForWeb(long PKCustomerID, long FKFormID)
        {
            DataSet dsData = new DataSet();
            if (!dsData.Tables.Contains("CustomerDetails"))
            {
                dsData.Tables.Add("CustomerDetails");
                GlobalConnection.GetDataTable(dsData.Tables["CustomerDetails"], "uspGetCustomer", new string[] { "PKCustomerID" }, new object[] { PKCustomerID }, ConnectionString);
            }
            if (!dsData.Tables.Contains("DynamicValues"))
            {
                dsData.Tables.Add("DynamicValues");
                // The customer id is passed as the FKTransactionID of the dynamic values.
                GlobalConnection.GetDataTable(dsData.Tables["DynamicValues"], "uspGetDynamicValuesForCustomer", new string[] { "FKTransactionID", "FKFormID" }, new object[] { PKCustomerID, FKFormID }, ConnectionString);
            }
            return dsData;
        }

        /// <summary>
        /// The mode comes from PKCustomerID in the first Transaction row: 0 means add ('A'),
        /// anything else edit ('E'); the PKCustomerID argument is not used for this.
        /// </summary>
        public bool blSetCustomerWithDynamicDataForWeb(DataSet dsParty, long PKCustomerID)
        {
            long PKId = BrironexConvert.ToInt64(dsParty.Tables["Transaction"].Rows[0]["PKCustomerID"]);
            char ModeForm = (PKId == 0) ? 'A' : 'E';
            string[] keys = { "ModeForm" };
            object[] values = { ModeForm };
            return SystemClass.GlobalConnection.SetAddDataXML("uspAddUpdCustomerCRM", dsParty, keys, values, ConnectionString);
        }

        public long blCustomerIDGetBySeries(long FKSeriesID, long CustomerID)
        {
            string[] param = { "FKSeriesID", "FKCustomerID" };
            object[] value = { FKSeriesID, CustomerID };
            return BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspCustomerIDGetBySeries", param, value, ConnectionString));
        }

        public long blExpImpCustomerIDGetBySeries(long FKSeriesID, long CustomerID)
        {
            string[] param = { "FKSeriesID", "FKCustomerID" };
            object[] value = { FKSeriesID, CustomerID };
            return BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspExpImpCustomerIDGetBySeries", param, value, ConnectionString));
        }

        public long blExpImpCustomerLnkAddUpd(DataSet dsParty)
        {
            long PKId = 0;
            // A Detail table with no rows leaves the id at 0, which selects add mode ('A').
            if (dsParty.Tables["Detail"].Rows.Count > 0)
                PKId = BrironexConvert.ToInt64(dsParty.Tables["Detail"].Rows[0]["FKSeriesID"]);
            char ModeForm = (PKId > 0) ? 'E':'A';
            PKId = SystemClass.GlobalConnection.SetAddDataXML("uspExpImpCustomerLnkAddUpd", dsParty, ModeForm, PKId, "tblExpImpCustomer_Lnk", ConnectionString);
            return PKId;
        }

        public void blGetAccountPartyList(long AccountID)
        {
            // Removing the primary key lets the filled table hold rows that repeat a key value.
            dsPartyList.Transaction.PrimaryKey = null;
            string[] param = { "AccountID" };
            object[] value = { AccountID };
            GlobalConnection.GetDataSet(dsPartyList, "uspGetAccountPartyList", param, value, ConnectionString);
        }

        /// <summary>
        /// Saves dsMaster through the price list procedure in add mode with the given remarks, then
        /// writes a master log entry when the save returned an id and log rows exist. Returns true
        /// when the id is positive.
        /// </summary>
        public bool blSaveDataForPriceList(string Remarks)
        {
            // The Remarks column is created on first use, since the dataset may not have one.
            if (!dsMaster.Tables[0].Columns.Contains("Remarks"))
            {
                dsMaster.Tables[0].Columns.Add("Remarks");
            }
            
            if(dsMaster.Tables[0].Rows.Count > 0)
                dsMaster.Tables[0].Rows[0]["Remarks"] = Remarks;
            blSetMasterLog(false);
            long TranId = 0;
            TranId = GlobalConnection.SetAddDataXML("uspPriceListAddUpd", (DataSet)dsMaster,'A', BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["PKID"]), TranTableName, ConnectionString);
            if (TranId > 0 && dsLogDtl != null && dsLogDtl.Tables.Count > 0 && dsLogDtl.Tables[0].Rows.Count > 0)
            {
                string[] parameters;
                object[] values;
                parameters = new string[] { "AddData", "FKFormID", "FKID", "EntryDate", "IsMasterDelete", "pFKUserID", "pDATE_MODIFIED", "FKUserID", "Description" };
                // The previous user and modification date are taken from the first log row, and
                // the description from the master row's second column.
                values = new object[] { dsLogDtl.GetXml(), BrironexConvert.ToInt32(dsMaster.ExtendedProperties["Tag"]), TranId, DateTime.Now, false, dsLogDtl.Tables[0].Rows[0]["FKUserID"], dsLogDtl.Tables[0].Rows[0]["DATE_MODIFIED"], objSystemDef.UserID,BrironexConvert.ToString(dsMaster.Tables[0].Rows[0][1]) };
                GlobalConnection.ExecuteSPReturn("uspMasterLogAddUpd", parameters, values, ConnectionString);
            }
            return TranId > 0;
        }

        public DataSet blGetCustomerLastVisitInfo(long CustomerID)
        {
            string[] param = { "CustomerID" };
            object[] value = { CustomerID };
            return GlobalConnection.GetDataSet("uspGetCustomerLastVisitInfo", param, value, ConnectionString);
        }

        public string blGetCustImage(long FKCustomerID)
        {
            string[] param = { "MainID", "DBName" };
            object[] value = { FKCustomerID, SystemClass.General.gblstrImageDBName };
            return BrironexConvert.ToString(GlobalConnection.GetScallerValue("uspProductGetImage", param, value, ConnectionString));
        }

        public DataSet blGetAccofCustomer(long CustomerID)
        {
            string[] param = { "CustomerID" };
            object[] value = { CustomerID };
            return GlobalConnection.GetDataSet("uspGetAccofCustomer", param, value, ConnectionString);
        }

        public void blUpdateTCSAttr(DataSet dsGrid = null)
        {
            string grXML = null;
            if (dsGrid != null)
            {
                // A null grid sends AddData as null, so only the limit and user are passed.
                grXML = dsGrid.GetXml();
            }

            string[] param = { "TCSLimit", "FKUserID", "AddData" };
            object[] value = { TCSSalesLimit, objSystemDef.UserID, grXML };
            GlobalConnection.ExecuteSP("uspUpdateTCSAttr", param, value, this.ConnectionString);
        }

        public DataSet blGetTCSAttr()
        {
            string[] param = { "TCSLimit", "CurrFrDate", "CurrToDate" };
            // Sends the current TCSSalesLimit together with the CurrFRDate and CurrTODate of the
            // system settings.
            object[] value = { TCSSalesLimit, objSystemDef.CurrFRDate, objSystemDef.CurrTODate };
            return GlobalConnection.GetDataSet("uspGetTCSAttr", param, value, ConnectionString);
        }

        public DataSet blGetCustoPointsToReconcile(object EntryDate, DataTable CustomerFilter)
        {
            string[] param = { "EntryDate", "CustomerFilter" };
            object[] value = { EntryDate, CustomerFilter };
            return GlobalConnection.GetDataSet("uspGetBillPointRec", param, value, ConnectionString);
        }

        public void blUpdatePointRec(object AsOnDate, DataSet dsGrid = null)
        {
            // As in blUpdateTCSAttr, a missing grid sends null for AddData.
            string grXML = null;
            if (dsGrid != null)
            {
                grXML = dsGrid.GetXml();
            }

            string[] param = { "AddData", "AsOnDate" };
            object[] value = { grXML, AsOnDate };
            GlobalConnection.ExecuteSP("uspUpdatePointRec", param, value, this.ConnectionString);
        }

        public void blUpdateExpDate()
        {
            GlobalConnection.ExecuteQuery("uspUpdatePointsExpDate", this.ConnectionString);
        }
    }
}
