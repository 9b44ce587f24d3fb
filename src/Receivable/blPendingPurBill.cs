/*
 * Handles opening pending purchase bills owed to vendors, following the sales version but with
 * payables procedures and tables. blValidData walks every row, cancelling blank ones, defaulting
 * the due date to the invoice date and an empty invoice number to "On A/c", and collecting a
 * message for each failed check. blSaveData then sends the whole altered dataset to the insert
 * procedure in one call. Unlike the sales version, validation adds no message when the table is
 * empty. Deletion and reference checks take party, account, key and series from the first row.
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
    class blPendingPurBill : blMaster
    {
        #region Global Declaration
        public dsPendingBills dsPendingBillsList;
        public dsPendingBills dsPendingBills;
        #endregion

        #region Constructors

        public blPendingPurBill()
        {
            SetDefaults();
        }
        public blPendingPurBill(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion

        #region Functions

        private void SetDefaults()
        {

            // Both datasets are also reachable through the base class's dsMasterList and dsMaster
            // fields.
            dsMasterList = dsPendingBillsList = new dsPendingBills();
            dsMaster = dsPendingBills = new dsPendingBills();
            GetDataSP = "uspGetPurPendingBills";
            GetDataForListSP = "uspGetPurPendingBills";
            SaveDataSP = "uspInsertPurPendingBills";
            DeleteDataSP = "uspDeletePendingBillsPurchase";
            TranTableName = "tblPayables_Trn";
            PKIDColumn = "FKID";
            CheckRefrencesSP = "uspPendingBillsDeleteChk";
            GetUniqueDataSP = "uspGetPurPendingBills";
            UniqueColumn = "PKID";
        }
        public override dsMessage blValidData()
        {
            // A new message set each call; every row is checked and all of its faults are reported
            // together.
            dsMessages = new dsMessage();
            if (dsPendingBills.PendingBills.Rows.Count > 0)
            {
                //This is to check wether to save the pending bill or not
                foreach (drPendingBills dr in dsPendingBills.PendingBills.Rows)
                {
                    // Blank-row rule: amount 0, no due date and no invoice number means the row is
                    // cancelled and skipped, while amount 0 with invoice "P-7" still raises the
                    // due-amount error.
                    if (dr.DueAmt <= 0 && dr.DueDate == DBNull.Value && dr.InvNo == String.Empty)
                    {
                        dr.ModeForm = (int)enEditStatus.Cancel;
                        continue;
                    }
                    if (dr.FKPartyID <= 0)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelVend"), "Pending Bills");
                    }
                    if (dr.FKLocationID <= 0)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("FilLoc"), "Pending Bills");
                    }
                    // When the invoice date is also empty, the due date stays empty and the next
                    // check reports the missing invoice date.
                    if (dr.DueDate == DBNull.Value)//If the Account  details to be added for the Opening on Account & Original Opening Balance
                    {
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
                    // Only rows with an amount or a due date reach this, since fully blank rows
                    // were skipped above.
                    if (dr.InvNo == String.Empty)
                    {
                        dr.InvNo = "On A/c";
                    }
                }
            }
            // With no rows the loop never runs and the returned set holds no messages.
            return dsMessages;
        }

        public override bool blDeleteData()
        {
            // A single row sends its own key; several rows send 0 with row 0's vendor and account,
            // so at least one row must be loaded.
            Int64 pkID = 0; if (dsPendingBills.PendingBills.Count == 1)
            {
                pkID = dsPendingBills.PendingBills[0].PKID;
            }
            string[] names = new string[] { "FKVendorID", "AccountID", "PKID" };

            object[] values = new object[] { dsPendingBills.PendingBills[0].FKPartyID, dsPendingBills.PendingBills[0].FKAccountID, pkID };

            return GlobalConnection.ExecuteSPReturn(this.DeleteDataSP, names, values, this.ConnectionString);

        }

        public override string blCheckReferences()
        {
            string RString = "";
            string[] names = new string[] { "PKID", "FKSeriesID" };

            // Row 0's key and series go to the check procedure, whose answer comes back through
            // OutParam.
            Object[] values = new Object[] { dsPendingBills.PendingBills[0].PKID, dsPendingBills.PendingBills[0].FKInvSrID };
            RString = GlobalConnection.ExecuteSPReturnString(CheckRefrencesSP, names, values, "OutParam", ConnectionString);

            return RString;

        }
        /// <summary>
        /// Runs the same reference check for a given id and series; nUID is passed as PKID.
        /// </summary>
        public string blCheckDtlReferences(Int64 FKSeriesID, long nUID)
        {
            string RString = "";
            string[] names = new string[] { "PKID", "FKSeriesID" };

            Object[] values = new Object[] { nUID, FKSeriesID};
            RString = GlobalConnection.ExecuteSPReturnString(CheckRefrencesSP, names, values, "OutParam", ConnectionString);

            return RString;

        }
        public override Int64 blSaveData(bool IsImport, ref string ErrorMessage)
        {

            Int64 nUID;
            string str = "";
            // Always an add with key 0, passing the full dataset including rows marked cancelled
            // during validation.
            nUID = GlobalConnection.SetAddDataXML(SaveDataSP, dsMaster, 0, 'A', TranTableName, false, 0, "", "", ref str, ConnectionString);
            // Non-empty error text makes the result 0 and is copied to ErrorMessage; otherwise the
            // returned id is passed through.
            if (str != "")
            {
                nUID = 0;
                ErrorMessage = str;
            }
            return nUID;
        }

        /// <summary>
        /// Fills the list dataset with one account's pending purchase bills.
        /// </summary>
        public void blGetAccountData(Int64 FKAccountID)
        {
            string[] names = new string[] { "FKAccountID" };

            object[] values = new object[] { FKAccountID };

            GlobalConnection.GetDataSet(dsPendingBillsList, "uspGetPurPendingBills", names, values, ConnectionString);
        }
        #endregion
    }
}
