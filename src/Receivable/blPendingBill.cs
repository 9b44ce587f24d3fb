/*
 * Handles opening pending sales bills held against customers: validating and completing the
 * entered rows, saving them in one call, deleting them, and checking whether they are referenced
 * elsewhere. blValidData both checks and edits rows, so it should run before blSaveData. It marks
 * blank rows as cancelled, fills a missing due date from the invoice date, and gives an empty
 * invoice number the text "On A/c". blSaveData then sends the whole dataset, with those changes,
 * to the insert procedure. dsPendingBills and dsPendingBillsList are shared with the base class as
 * dsMaster and dsMasterList.
 */
using System;
using BL.Main;
using GeneralClass;
using BrironexDataControls.DataSets;
using BrironexDataControls.Receivable;
using BrironexDataControls.BusinessLayer;
using BrironexDataControls;
using SystemClass;

namespace BL.Receivable
{
   class blPendingBill :blMaster
    {
        #region Global Declaration
        public dsPendingBills dsPendingBillsList;
        public dsPendingBills dsPendingBills;
        #endregion

        #region Constructors

        public blPendingBill()
        {
            SetDefaults();
        }
        public blPendingBill(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion

        #region Functions

        private void SetDefaults()
        {

            // Each chained assignment shares one dataset between this class's field and the base
            // class's field.
            dsMasterList = dsPendingBillsList = new dsPendingBills();
            dsMaster = dsPendingBills = new dsPendingBills();
            GetDataSP = "uspGetPendingBills";
            GetDataForListSP = "uspGetPendingBills";
            SaveDataSP = "uspInsertPendingBills";
            DeleteDataSP = "uspDeletePendingBillsSales";
            TranTableName = "tblReceivables_Trn";
            PKIDColumn = "FKID";
            CheckRefrencesSP = "uspPendingBillsDeleteChk";
            GetUniqueDataSP = "uspGetPendingBills";
            UniqueColumn = "PKID";
        }
        public override dsMessage blValidData()
        {
            // Messages pile up across all rows, so a row with several gaps yields several
            // messages.
            dsMessages = new dsMessage();
            if (dsPendingBills.PendingBills.Rows.Count > 0)
            {

                //This is to check wether to save the pending bill or not
                foreach (drPendingBills dr in dsPendingBills.PendingBills.Rows)
                {
                    // A row with no amount, no due date and no invoice number counts as an unused
                    // blank line and is cancelled rather than reported; a row with amount 0 but
                    // invoice "INV1" is not skipped and gets the due-amount error.
                    if (dr.DueAmt <= 0 && dr.DueDate==DBNull.Value && dr.InvNo == String.Empty)
                    {
                        dr.ModeForm = (int)enEditStatus.Cancel;
                        continue;
                    }
                    if (dr.FKPartyID <= 0)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelCust"), "Pending Bills");
                    }
                    if (dr.FKLocationID <= 0)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("FilLoc"), "Pending Bills");
                    }
                    // This runs before the invoice-date check, so when both dates are empty the
                    // due date stays empty and only the invoice-date error is raised.
                    if (dr.DueDate == DBNull.Value)
                    {//If the Account  details to be added for the Opening on Account & Original Opening Balance
                        dr.DueDate = dr.InvDate;
                    }
                    if (dr.InvDate == DBNull.Value)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("FilEntDt"), "Pending Bills");
                    }
                    if (dr.DueAmt <= 0)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("FilDueAmt"), "Pending Bills");
                    }
                    if (dr.FKInvSrID == 0)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelTrn"), "Pending Bills");
                    }
                    if (dr.InvNo == String.Empty)
                    {
                        dr.InvNo = "On A/c";                      
                    }
                }
            }
            else
            {
                // An empty table is itself an error, so saving nothing is refused.
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("NoDataSave"), "Pending Bills");
            }
            return dsMessages;
        }

        public override bool blDeleteData()
        {
            // With exactly one row its PKID is sent; with several rows, 0 is sent along with the
            // first row's party and account, so at least one row must be loaded.
            Int64 pkID =0;
            if (dsPendingBills.PendingBills.Count == 1)
            {
                pkID = dsPendingBills.PendingBills[0].PKID;
            }
            string[] names = new string[] { "FKCustomerID", "AccountID", "PKID" };

            object[] values = new object[] { dsPendingBills.PendingBills[0].FKPartyID, dsPendingBills.PendingBills[0].FKAccountID, pkID };

            return GlobalConnection.ExecuteSPReturn(this.DeleteDataSP, names, values, this.ConnectionString);
        }

        public override string blCheckReferences()
        {
            string RString = "";
            string[] names = new string[] { "PKID", "FKSeriesID" };

            // Uses row 0's key and series, and the procedure's answer is read from its OutParam
            // output.
            Object[] values = new Object[] { dsPendingBills.PendingBills[0].PKID, dsPendingBills.PendingBills[0].FKInvSrID };
            RString = GlobalConnection.ExecuteSPReturnString(CheckRefrencesSP, names, values, "OutParam", ConnectionString);

            return RString;

        }
        /// <summary>
        /// Same check as blCheckReferences, but for a given record id and series instead of the
        /// loaded row; nUID is passed as PKID.
        /// </summary>
        public string blCheckDtlReferences(Int64 FKSeriesID, long nUID)
        {
            string RString = "";
            string[] names = new string[] { "PKID", "FKSeriesID" };

            Object[] values = new Object[] { nUID, FKSeriesID };
            RString = GlobalConnection.ExecuteSPReturnString(CheckRefrencesSP, names, values, "OutParam", ConnectionString);

            return RString;

        }
        public override Int64 blSaveData(bool IsImport, ref string ErrorMessage)
        {

            Int64 nUID;
            string str = "";
            // Always sent as an add with key 0, whatever rows are loaded.
            nUID = GlobalConnection.SetAddDataXML(SaveDataSP, dsMaster, 0, 'A', TranTableName, false, 0, "", "", ref str,ConnectionString);
            // Any text in the error output counts as failure: the id is reset to 0 and the message
            // is handed back; on success ErrorMessage is left as passed in.
            if (str != "")
            {
                nUID = 0;
                ErrorMessage = str;
            }
            return nUID;
        }

        /// <summary>
        /// Loads one account's pending bills into the list dataset, using the same procedure as the
        /// base list.
        /// </summary>
        public void blGetAccountData(Int64 FKAccountID)
        {
            string[] names = new string[] { "FKAccountID" };

            object[] values = new object[] { FKAccountID };

            GlobalConnection.GetDataSet(dsPendingBillsList, "uspGetPendingBills", names, values, ConnectionString);
        }
        #endregion
    }
}
