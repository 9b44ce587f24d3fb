/*
 * Keeps a tax master record in the blMaster framework and, during validation, makes sure it is
 * linked to three posting ledger accounts: sales or purchase, return, and claims. blValidData
 * checks the required fields on row 0 of Tax_Mas and, only if all of them pass, calls
 * CreatePostingAcc. That method derives a name for each missing link and calls CreateNewAccount to
 * find or create the account, then writes the ids and names back into the row and adds warnings to
 * dsMessages. blSaveData and blSetTaxImportRow clear the shared SystemClass.General.gbldsTax
 * cache, which blGetAllTaxForList rebuilds on its next call.
 */
using System;
using System.Data;
using GeneralClass;
using BL.Main;
using BL.Account;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;

namespace BL.CommonUI
{
    class blTaxMas : blMaster
    {
        public dsTaxMaster dsTaxList;
        public dsTaxMaster dsTax;
        /// <summary>
        /// Working copies of the three posting account ids used by CreatePostingAcc; zero means no
        /// account is linked yet and one must be found or created.
        /// </summary>
        private long iSalesPurchaseAccount = 0;
        private long iReturnAccount = 0;
        private long iClaimsAccount = 0;

        public blTaxMas()
        {
            SetDefaults();
        }

        public blTaxMas(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            dsMasterList = dsTaxList = new dsTaxMaster();
            dsMaster = dsTax = new dsTaxMaster();
            dsTax.ExtendedProperties["Tag"] = (int)PackingDeTm.Tax;

            GetDataSP = "uspTaxGetAll";
            GetDataForListSP = "uspTaxGetAll";

            SaveDataSP = "uspTaxAddUpd";
            DeleteDataSP = "uspTaxDelete";

            TranTableName = "tblTax_Mas";
            UniqueColumn = "Code";
            PKIDColumn = "PKTaxID";

            CheckRefrencesSP = "uspTaxIsEditable";
            GetUniqueDataSP = "uspTaxUniqueGet";
            SetSPConnectionProperties();
        }

        /// <summary>
        /// Every check runs, so all failures are reported together; nValid only decides whether
        /// CreatePostingAcc runs, so no ledger account is created for a tax row that fails any
        /// check. Warnings and errors added by CreatePostingAcc land in the same dsMessages
        /// returned here.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nValid = 1;

            // Tax type is required only when InterState is 'S'; for any other value an empty
            // TaxType passes.
            if (dsTax.Tax_Mas[0].InterState == 'S')
            {
                if (dsTax.Tax_Mas[0].TaxType == "")
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelTax"), "Tax Type");
                    nValid = 0;
                }
            }
            if (dsTax.Tax_Mas[0].Rate == "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelTaxRate"), "Tax Rate");
                nValid = 0;
            }

            // A FormType of "C" also needs StateRate to be filled.
            if (dsTax.Tax_Mas[0].FormType == "C" && dsTax.Tax_Mas[0].StateRate == "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("InStateRate"), "Tax Rate");
                nValid = 0;
            }

            // FKTPostAccID goes through BrironexConvert.ToInt64 before the zero test; the other
            // three posting ids are filled by CreatePostingAcc instead.
            if (BrironexConvert.ToInt64(dsTax.Tax_Mas[0].FKTPostAccID) == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("PostAcc"), "Tax Rate Posting Ac");
                nValid = 0;
            }

            if (dsTax.Tax_Mas[0].Code == "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("CodeNtBlank"), "Tax Code");
                nValid = 0;
            }

            if (nValid == 1)
            {
                CreatePostingAcc();
            }
            return dsMessages;
        }

        /// <summary>
        /// Looks the name up first through uspAccountGetID and creates a ledger account only when
        /// that lookup returns 0, so two calls with the same name reuse the first account. A new
        /// account is added through a fresh blLedgerAccount prepared in AddNew mode, with PKID 0,
        /// the given group and the current user. The returned id is whatever the save returned,
        /// which is 0 or negative when the save failed.
        /// </summary>
        private long CreateNewAccount(string AccountName, long FKAccGrpID)
        {
            blGeneral blGen = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            long PKAccountID = blGen.blGetFKID("uspAccountGetID", "Account", AccountName);
            if (PKAccountID == 0)
            {
                string sErrorMsg = "";
                blLedgerAccount objblLedgerAccount = new blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
                objblLedgerAccount.blGetUniqueData(0, SystemClass.General.FormMode.AddNew);
                dsLedgerAccount dsLedgerAccount = objblLedgerAccount.dsLedgerAccount;
                drAccountMas drAccountMas;

                drAccountMas = dsLedgerAccount.AccountMas.GetNewRow();
                drAccountMas.PKID = 0;
                drAccountMas.Account = AccountName;
                drAccountMas.FKAccGrpID = FKAccGrpID;
                // The user id comes from the global SystemClass.General.objSystemDef, not from the
                // objSystemDef passed to this object.
                drAccountMas.FKUserID = BrironexConvert.ToInt64(SystemClass.General.objSystemDef.UserID);

                dsLedgerAccount.AccountMas.AddRow(drAccountMas);
                // A failed create is reported as a validation error carrying the save's error
                // text.
                PKAccountID = objblLedgerAccount.blSaveData(ref sErrorMsg);
                if (PKAccountID <= 0)
                {
                    blSetErrorMessage(dsMessages, sErrorMsg, AccountName);
                }
            }
            blGen = null;
            return PKAccountID;
        }

        /// <summary>
        /// For each of the three links whose id is 0, builds a name from a fixed prefix plus the
        /// description and flags that account as new; links that are already set keep their id and
        /// stored name. Accounts go in the purchase group when AppliedOn is 'P' and in the sales
        /// group for any other value.
        /// </summary>
        private void CreatePostingAcc()
        {
            bool SalesPostAcc = false;
            bool ReturnPostAcc = false;
            bool CPostAcc = false;
            iSalesPurchaseAccount = dsTax.Tax_Mas[0].FKSPPostAccID;
            iReturnAccount = dsTax.Tax_Mas[0].FKRPostAccID;
            iClaimsAccount = dsTax.Tax_Mas[0].FKCPostAccID;

            string SalesAcc = dsTax.Tax_Mas[0].PostAcc;
            string ReturnAcc = dsTax.Tax_Mas[0].ReturnPostAcc;
            string ClaimsAcc = dsTax.Tax_Mas[0].ClaimsPostAcc;
            string Desc = dsTax.Tax_Mas[0].Description;
            long AccGroup = 0;
            // Example: Description "Purchase Local", AppliedOn 'P', no ids set, TaxType not "Stock
            // Transfer". Stripping the prefix gives "Local", so the names become "Purchases
            // Local", "Purchase Returns Local" and "Claims Received Local".
            if (dsTax.Tax_Mas[0].AppliedOn == 'P')
            {
                AccGroup = objSystemDef.PurchaseAccount;
                if (Desc.StartsWith("Purchase"))
                {
                    // StartsWith makes i equal 0, and the removed length of 9 includes the
                    // trailing space. Math.Min caps it, so a description of exactly "Purchase" (8
                    // characters) becomes empty instead of throwing, and the names then trim to
                    // values such as "Purchases".
                    int l = "Purchase ".Length;
                    int i = Desc.IndexOf("Purchase");
                    if (i >= 0)
                    {
                        Desc = Desc.Remove(i, Math.Min(l, Desc.Length - i));
                    }
                }
                if (iSalesPurchaseAccount == 0)
                {
                    if (dsTax.Tax_Mas[0].TaxType == "Stock Transfer")
                    {
                        SalesAcc = "Transfer from Branch " + Desc;
                    }
                    else
                        SalesAcc = "Purchases " + Desc;
                    SalesPostAcc = true;
                }

                if (iReturnAccount == 0)
                {
                    if (dsTax.Tax_Mas[0].TaxType == "Stock Transfer")
                    {
                        ReturnAcc = "Transfer (Returns) from Branch " + Desc;
                    }
                    else
                        ReturnAcc = "Purchase Returns " + Desc;
                    ReturnPostAcc = true;
                }
                if (iClaimsAccount == 0)
                {
                    if (dsTax.Tax_Mas[0].TaxType == "Stock Transfer")
                    {
                        ClaimsAcc = "Transfer (Claims) from Branch " + Desc;
                    }
                    else
                        ClaimsAcc = "Claims Received " + Desc;
                    CPostAcc = true;
                }
            }
            else
            {
                AccGroup = objSystemDef.SalesAccount;
                // Same prefix stripping as the purchase branch, using "Sales " as the prefix.
                if (Desc.StartsWith("Sales"))
                {
                    int l = "Sales ".Length;
                    int i = Desc.IndexOf("Sales");
                    if (i >= 0)
                    {
                        Desc = Desc.Remove(i, Math.Min(l, Desc.Length - i));
                    }
                }
                if (iSalesPurchaseAccount == 0)
                {
                    if (dsTax.Tax_Mas[0].TaxType == "Stock Transfer")
                    {
                        SalesAcc = "Transfer to Branch " + Desc;
                    }
                    else
                        SalesAcc = "Sales " + Desc;
                    SalesPostAcc = true;
                }
                if (iReturnAccount == 0)
                {
                    if (dsTax.Tax_Mas[0].TaxType == "Stock Transfer")
                    {
                        ReturnAcc = "Transfer (Returns) to Branch " + Desc;
                    }
                    else
                        ReturnAcc = "Sales Return " + Desc;
                    ReturnPostAcc = true;
                }
                if (iClaimsAccount == 0)
                {
                    if (dsTax.Tax_Mas[0].TaxType == "Stock Transfer")
                    {
                        ClaimsAcc = "Transfer (Claims) to Branch " + Desc;
                    }
                    else
                        ClaimsAcc = "Claims Allowed " + Desc;
                    CPostAcc = true;
                }
            }

            // Trimming removes the trailing space left when the stripped description is empty; it
            // also trims the names kept from the row.
            SalesAcc = SalesAcc.Trim();
            ReturnAcc = ReturnAcc.Trim();
            ClaimsAcc = ClaimsAcc.Trim();

            // Creation happens after naming so each account gets its final trimmed name. These
            // zero tests see the ids as read at the start, because the ids are reassigned only
            // here.
            if (iSalesPurchaseAccount == 0)
            {
                iSalesPurchaseAccount = CreateNewAccount(SalesAcc, AccGroup);
            }
            if (iReturnAccount == 0)
            {
                iReturnAccount = CreateNewAccount(ReturnAcc, AccGroup);
            }
            if (iClaimsAccount == 0)
            {
                iClaimsAccount = CreateNewAccount(ClaimsAcc, AccGroup);
            }

            // Ids and names are written back for all three links, so links that already existed
            // also get their trimmed names stored.
            dsTax.Tax_Mas[0].FKSPPostAccID = iSalesPurchaseAccount;
            dsTax.Tax_Mas[0].PostAcc = SalesAcc;
            dsTax.Tax_Mas[0].FKRPostAccID = iReturnAccount;
            dsTax.Tax_Mas[0].ReturnPostAcc = ReturnAcc;
            dsTax.Tax_Mas[0].FKCPostAccID = iClaimsAccount;
            dsTax.Tax_Mas[0].ClaimsPostAcc = ClaimsAcc;

            // The header and a blank line are added once when any account was flagged new. Each
            // later line names one new account, with a label chosen by whether AppliedOn is 'S'.
            if (SalesPostAcc || ReturnPostAcc || CPostAcc)
            {
                blSetwrnMess(dsMessages,
                            "   Following New Posting Account(s) Have Been Created",
                            "New Posting Account(s)  ");
                blSetwrnMess(dsMessages,
                            "", "");
            }
            if (SalesAcc.Length > 0 & SalesPostAcc)
            {
                blSetwrnMess(dsMessages,
                            "  " + SalesAcc,
                            dsTax.Tax_Mas[0].AppliedOn == 'S' ? " Sales Posting A/c " : " Purchase Posting A/c ");
            }
            if (ReturnAcc.Length > 0 & ReturnPostAcc)
            {
                blSetwrnMess(dsMessages,
                        "  " + ReturnAcc,
                        dsTax.Tax_Mas[0].AppliedOn == 'S' ? " Sales Return Posting A/c " : " Purchase Return Posting A/c ");
            }
            if (ClaimsAcc.Length > 0 & CPostAcc)
            {
                blSetwrnMess(dsMessages, "  " + ClaimsAcc, " Claims  Posting A/c  ");
            }
        }
        /// <summary>
        /// Clears the shared tax cache before saving, so the next blGetAllTaxForList call reloads
        /// from the database and sees the change.
        /// </summary>
        public override long blSaveData(ref string ErrorMessage)
        {
            SystemClass.General.gbldsTax = null;
            return base.blSaveData(ref ErrorMessage);
        }

        /// <summary>
        /// Sends the whole DataSet to uspTaxImport in add mode ('A') with id 0 against tblTax_Mas,
        /// then clears the shared tax cache the same way blSaveData does.
        /// </summary>
        public bool blSetTaxImportRow(DataSet dsTax)
        {
            long rsul = 0;
            rsul = GlobalConnection.SetAddDataXML("uspTaxImport", dsTax, 0, 'A', "tblTax_Mas", true, (int)SystemClass.General.MainsTagId.Tax, "", "", ConnectionString);
            SystemClass.General.gbldsTax = null;
            return true;
        }

        public string blGetNewTaxCode(string Code)
        {
            string TaxCode = "";
            string[] parmName = { "Code" };
            object[] parmValue = { Code };
            TaxCode = BrironexConvert.ToString(GlobalConnection.ExecuteSPReturnString("uspGetNewTaxCode", parmName, parmValue, TaxCode, ConnectionString));

            return TaxCode;
        }

        /// <summary>
        /// Calls the same procedure as GetDataSP but with its own parameters, and returns a new
        /// DataSet instead of filling dsTax.
        /// </summary>
        public DataSet blGetAllTax(string TaxFlag, object TrnDate, long FKTaxID, bool OnlyGST)
        {
            string[] parmName = { "TaxFlag", "TrnDate", "FKTaxID", "OnlyGST" };
            object[] parmValue = { TaxFlag, TrnDate, FKTaxID, OnlyGST };

            return GlobalConnection.GetDataSet("uspTaxGetAll", parmName, parmValue, ConnectionString);
        }
        public DataSet blGetTaxList(string TaxFlag, object TrnDate, long FKTaxID, long FKLocationID)
        {
            string[] parmName = { "TaxFlag", "TrnDate", "FKTaxID", "FKLocationID" };
            object[] parmValue = { TaxFlag, TrnDate, FKTaxID, FKLocationID };

            return GlobalConnection.GetDataSet("uspTaxGetList", parmName, parmValue, ConnectionString);
        }

        /// <summary>
        /// Fills the shared gbldsTax once and reuses it while it holds tables; blSaveData and
        /// blSetTaxImportRow set it to null to force a reload.
        /// </summary>
        public void blGetAllTaxForList()
        {
            if (SystemClass.General.gbldsTax == null || SystemClass.General.gbldsTax.Tables.Count == 0)
            {
                string[] parmName = { "AppliedOn" };
                object[] parmValue = { null };

                SystemClass.General.gbldsTax = new dsTaxMaster();
                GlobalConnection.GetDataSet(SystemClass.General.gbldsTax, "uspGetAllTaxForList", parmName, parmValue, ConnectionString);

                // Keying the first table on PKTaxID lets callers look up rows by tax id with
                // Rows.Find; this relies on the procedure returning that column in its first
                // result.
                SystemClass.General.gbldsTax.Tables[0].PrimaryKey = new DataColumn[] { SystemClass.General.gbldsTax.Tables[0].Columns["PKTaxID"] };
            }
        }
    }
}
