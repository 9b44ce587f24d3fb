/*
 * Reads, lists, saves and deletes day book entries through stored procedures on a shared global
 * connection. blGetDayBook loads one entry's master and detail rows into a DataSet kept on the
 * instance and records the entry's ID in nUID. blSetDayBook then writes that same DataSet back,
 * and blDeleteDayBook removes the entry whose ID nUID holds. The list is filled into a separate
 * DataSet, so listing does not replace a loaded entry.
 */
namespace BL.Account {
    
    
    /// <summary>
    /// Class having all methods to access day book data in database.
    /// </summary>
    internal class blAccDayBookMaster : blBase {
        
        /// <summary>
        /// ID of the current entry. blGetDayBook sets it, blSetDayBook replaces it with the ID the
        /// save returns, and blDeleteDayBook reads it. A value of zero leads blSetDayBook to add
        /// rather than edit.
        /// </summary>
        public long nUID;
        
        private System.Data.DataSet dsDayBook = new System.Data.DataSet();
        
        private System.Data.DataSet dsDayBookList = new System.Data.DataSet();
        
        public System.Data.DataSet blDayBookGetAccName(string ID) {

            return GeneralClass.SystemClass.GlobalConnection.GetDataSet("uspDayBookGetAccName", new string[] {
                        "ID"}, new object[] {
                        ID});
        }
        
        public System.Data.DataSet blDayBookList() {
            if((System.Convert.ToBoolean(dsDayBookList.Tables.Contains("Transaction")) == false)) {
                // Adding a table whose name already exists throws, so the table is created once
                // and refilled on later calls.
                dsDayBookList.Tables.Add("Transaction");
            }
            GeneralClass.SystemClass.GlobalConnection.GetDataTable(dsDayBookList.Tables["Transaction"], "uspDayBookList");
            return dsDayBookList;
        }
        
        public System.Data.DataSet blGetDayBook(long DayBookID) {
            nUID = DayBookID;
            if((System.Convert.ToBoolean(dsDayBook.Tables.Contains("Transaction")) == false)) {
                // Same one-time creation as in the list, so repeated loads reuse the Transaction
                // and Detail tables of this instance.
                dsDayBook.Tables.Add("Transaction");
            }
            GeneralClass.SystemClass.GlobalConnection.GetDataTable(dsDayBook.Tables["Transaction"], "uspDayBookMasGet", "MainID", DayBookID);
            if((System.Convert.ToBoolean(dsDayBook.Tables.Contains("Detail")) == false)) {
                dsDayBook.Tables.Add("Detail");
            }
            GeneralClass.SystemClass.GlobalConnection.GetDataTable(dsDayBook.Tables["Detail"], "uspDayBookDtlGet", "MainID", DayBookID);
            return dsDayBook;
        }
        
        public long blSetDayBook() {
            try {
                // A positive nUID means the loaded entry is edited ('E'); zero or less means it is
                // added ('A'), as after blGetDayBook(0).
                char AddOrEdit = System.Convert.ToChar(((this.nUID > 0) ? 'E' : 'A'));
                nUID = GeneralClass.SystemClass.GlobalConnection.SetAddDataXML("uspDayBookAddUpd", this.dsDayBook, AddOrEdit, nUID, "tblDayBook_Mas");
            }
            catch(System.Exception excp) {
                // On failure the error is reported, and nUID is returned with its earlier value
                // because the assignment above did not complete.
                GeneralClass.SystemClass.GlobalError.ErrorHandling("NtSaveProper", excp, true, excp.Message, "blAccDayBookMaster_blSetDayBook");
            }
            return nUID;
        }
        
        public bool blDeleteDayBook() {
            try {
                return GeneralClass.SystemClass.GlobalConnection.ExecuteSPReturn("uspDayBookDelete", "tblDayBook_Mas", new string[] {
                            "DayBookID"}, new object[] {
                            nUID});
            }
            catch(System.Exception excp) {
                GeneralClass.SystemClass.GlobalError.ErrorHandling("DelNtPoss", excp, true, excp.Message, "blAccDayBookMaster_blDeleteDayBook");
                return false;
            }
        }
    }
}
