/*
 * Manages a bank's cheque book: loading the cheque list for the current period and user,
 * validating an entered cheque range, and saving it. On a new entry, blSaveData takes the start
 * number, end number, bank, account and amount from the single entered row. It then clears the
 * dataset and rebuilds it with one row per cheque number before passing the whole dataset to the
 * save procedure. blValidData should run first, since it refuses an end number below the start,
 * which would leave nothing to save. dsChequeBook and dsChequeList are the same objects the base
 * class holds as dsMaster and dsMasterList.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;
using BL.Main;
using BrironexDataControls.DataSets;
using BrironexDataControls;
using BrironexDataControls.BusinessLayer;
using BrironexDataControls.Receivable;

namespace BL.Receivable
{
    class blChequeBook : blMaster
    {
        #region Public Variables

        public dsChequeBook dsChequeBook;
        public dsChequeBook dsChequeList;
        private dsMessage dsMsg;
        /// <summary>
        /// Holds the identifier returned by the most recent blSaveData call.
        /// </summary>
        private long nUID = 0;
        /// <summary>
        /// When true, blValidData also reports an error if CheckDuplicate returns a non-empty
        /// result.
        /// </summary>
        public bool IsIssueMulti = false;
        #endregion

        #region Constructors
        public blChequeBook()
        {
            SetDefaults();
        }
        public blChequeBook(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion

        #region Function
        private void SetDefaults()
        {
            // Each chained assignment points the base-class field and this class's field at one
            // shared dataset instance.
            dsMaster = dsChequeBook = new dsChequeBook();
            dsMasterList = dsChequeList = new dsChequeBook();
            UniqueColumn = "ChequeNo";
            PKIDColumn = "PKChequeBookID";
            UniqueColumn1 = "FKBankID";
            CheckRefrencesSP = "uspChequeNoDeleteCheck";
            RefColumn = "ChequeNo";
            TranTableName = "tblChequeBook";
            GetUniqueDataSP = "uspPrintCheque";
            GetDataSP = "uspGetChequeList";
            GetDataForListSP = "uspGetChequeList";
            DeleteDataSP = "uspChequeNoDelete";
        }
        public override void blGetData()
        {
           

            // Limits the list to the current period dates and the logged-in user held in
            // objSystemDef.
            String[] names = new String[] { "DateFrom", "DateUpto", "FKUserID" };
            Object[] values = new Object[] {   objSystemDef.CurrFRDate, objSystemDef.CurrTODate,objSystemDef.UserID };

            GlobalConnection.GetDataSet(dsMasterList, GetDataSP, names, values, this.ConnectionString);
        }
        public override void blGetData(String Prefix, int RecordCount)
        {
            String[] names = new String[] { "Prefix", "RecordCount", "DateFrom", "DateUpto","FKUserID" };
            Object[] values = new Object[] { Prefix, RecordCount,  objSystemDef.CurrFRDate, objSystemDef.CurrTODate, objSystemDef.UserID };
           
            GlobalConnection.GetDataSet(dsMasterList, GetDataSP, names, values, this.ConnectionString);

        }

        public override Int64 blSaveData(ref String ErrorMessage)
        {
          
            // Only row 0 supplies the account and amount, and they are read into locals because
            // the dataset may be cleared below.
            drChequeBook drChequeBook = dsChequeBook.ChequeBook[0];
            Int64 FKAccountID = BrironexConvert.ToInt64(drChequeBook.FKAccountID);
            Decimal ChequeAmount = BrironexConvert.ToDecimal(drChequeBook.ChequeAmount);
            if (dsChequeBook.ChequeBook[0].PKID == 0)
            {

                // The digits become the loop start and the text left after removing them becomes a
                // prefix; if GetNumber returns 100 for "CH100" and 105 for EndTo "CH105", the
                // prefix is "CH" and rows CH100 to CH105 are created.
                Int64 Number = SystemClass.General.GetNumber(drChequeBook.ChequeNo);
                String num = drChequeBook.ChequeNo.Replace(BrironexConvert.ToString(Number), "");

                Int64 EndTo = SystemClass.General.GetNumber(drChequeBook.EndTo);

                Int64 FKBankID = BrironexConvert.ToInt64(drChequeBook.FKBankID);
                // Clearing discards the entered row, which is why every value the new rows need
                // was copied into locals first.
                dsChequeBook.Clear();
               
                // Inclusive range, so 100 to 105 produces six rows. blValidData refuses an EndTo
                // below Number, which would produce none.
                for (Int64 loop = Number; loop <= EndTo; loop++)
                {
                    drChequeBook drNewChequeBook = dsChequeBook.ChequeBook.GetNewRow();
                    dsChequeBook.ChequeBook.AddRow(drNewChequeBook);
                                  
                    drNewChequeBook.FKBankID = FKBankID;
                    drNewChequeBook.ChequeNo =num+ BrironexConvert.ToString(loop);
                    drNewChequeBook.FKUserID = objSystemDef.UserID;
                    drNewChequeBook.FKAccountID = FKAccountID;
                    drNewChequeBook.ChequeAmount = ChequeAmount;                    
                }           

           }
            else if(dsChequeBook.ChequeBook.Rows.Count>1)
            {
                foreach (drChequeBook drNewRows in dsChequeBook.ChequeBook.Rows)
                {
                    drNewRows.FKAccountID = FKAccountID;
                    drNewRows.ChequeAmount = ChequeAmount;
                    drNewRows.FKUserID = objSystemDef.UserID;
                }
               
            }

            ErrorMessage = "";
            DataTable[] dtArray = null;
            this.blSetMasterLog(false);

            int LogN_Frm_Int = (int)enFormName.Cheque_Book;
            // The mode is read from row 0 after any rebuild: a positive PKID is sent as an edit
            // ('E'), anything else as an add ('A').
            char mode = BrironexConvert.ToInt64(dsChequeBook.ChequeBook[0].PKID) > 0 ? 'E' : 'A';
            // The save names its own procedure and table directly instead of using the configured
            // fields, and the returned id is kept in nUID.
            nUID = GlobalConnection.SetAddDataXML("uspChequeReceivedBookAddUpD", dsChequeBook, dtArray, BrironexConvert.ToInt64(dsChequeBook.ChequeBook[0].PKID), ref ErrorMessage, mode, "tblChequeReceivedBook", false, LogN_Frm_Int, "", "", ConnectionString);

            return nUID;
        }
        public override dsMessage blValidData()
        {
            // A new message set on each call, so errors from an earlier validation do not carry
            // over; each failed check adds a message instead of stopping.
            dsMsg = new dsMessage();

            // Only the first row is checked.
            if (dsChequeBook.ChequeBook[0].FKBankID <= 0)
            {
                blSetErrorMessage(dsMsg, GlobalError.GetMessage("Empty", "Bank"), "Bank");
            }
            if (dsChequeBook.ChequeBook[0].ChequeNo == "" || dsChequeBook.ChequeBook[0].ChequeNo == "0")
            {
                blSetErrorMessage(dsMsg, GlobalError.GetMessage("Empty", "Cheque Number"), "Cheque Number");
            }
            // The range check applies only to new entries, because only those are expanded into a
            // range on save.
            if (dsChequeBook.ChequeBook[0].PKID == 0 && SystemClass.General.GetNumber(dsChequeBook.ChequeBook[0].EndTo) < SystemClass.General.GetNumber(dsChequeBook.ChequeBook[0].ChequeNo))
            {
                blSetErrorMessage(dsMsg, GlobalError.GetMessage("NtLessThan", "End Number", "Cheque Number"), "End Number");
            }
            if (IsIssueMulti)
            {
                if (CheckDuplicate().Length > 0)
                {
                    blSetErrorMessage(dsMsg, GlobalError.GetMessage("ChkExst"), "Cheque Number");
                }
            }

            return dsMsg;
        }
        /// <summary>
        /// Loads cheques for a prefix, bank account and account into dsChequeList, which is also
        /// the base class's dsMasterList.
        /// </summary>
        public void blGetChequeNoList(string Prefix, long PKBankAccountID, long PKAccountID)
        {
            string[] names = new string[] { "Prefix", "PKBankAccountID","PKAccountID" };

            object[] values = new object[] { Prefix, PKBankAccountID, PKAccountID };
            GlobalConnection.GetDataSet(dsChequeList, "uspGetListOFCheques", names, values, this.ConnectionString);
        }

        #endregion
    }
  
}
