/*
 * Handles cheque deposit entries on top of the shared blTran transaction logic. Construction tags
 * dsInvoice with this transaction's extended properties and then calls blSetProperties. The
 * overrides supply the stored procedure names, the table name and the key column, clear several
 * validation flags and label the detail columns. blValidData checks a filled dsInvoice before it
 * is saved. blGetData loads a saved entry, or prepares a new one, and returns it as a
 * ChequeTranModel with rights and print settings applied. The other public methods each run one
 * stored procedure against ConnectionString to list cheques or to test whether a cheque number is
 * already used.
 */
namespace BL.Sale
{
    class blChequeDeposit : BL.Main.blTran
    {
        /// <summary>
        /// Both constructors end in SetDefaults, so an instance carries the same tags and settings
        /// whichever constructor is used.
        /// </summary>
        public blChequeDeposit()
        {
            SetDefaults();
        }

        public blChequeDeposit(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// Writes the identifying values into dsInvoice.ExtendedProperties before calling
        /// blSetProperties, so they are already in place for whatever setup that call performs.
        /// </summary>
        private void SetDefaults()
        {
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["TranAlias"] = "CHDP";
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["Tag"] = 372;
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["TranType"] = 'R';
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["StockFlag"] = 'N';
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["PostInAc"] = true;

            blSetProperties();
        }

        /// <summary>
        /// Base settings are applied first, so the procedure names, table name and key column
        /// assigned below replace whatever the base setup gave them.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();

            GetDataSP = "uspChequeDepositGet";
            SaveDataSP = "uspChequesDepositAddUpd";
            DeleteDataSP = "uspChequesDepositDelete";
            CancelDataSP = "uspChequesDepositConvertToDraft";
            GetDataForListSP = "uspChequesDepositTrnGet";
            GetIDListSP = "uspChequesDepositIDList";
            CheckRefrencesSP = "uspChequeDepositIsExist";

            UniqueColumn = "PKChequeDepositID";
            TranTableName = "tblChequesDeposit_Trn";

            // Footer, reference, margin, batch colour and rate checks are cleared, and so is
            // price-list application; this class's own validation covers only header fields and
            // the cheque rows.
            ValidateFooter = false;
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = false;

            ValidateRates = false;
            ApplyPriceList = false;

        }

        /// <summary>
        /// DefaultValue is fixed once, at the moment this method runs, so every new header row gets
        /// that same time rather than the time the row is added.
        /// </summary>
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();

            ((System.Data.DataColumn)dsInvoice.Detail.InvoiceNoColumn).Caption = "Entry No/L";
            ((System.Data.DataColumn)dsInvoice.Detail.InvoiceDateColumn).Caption = "Entry Date/L";
            ((System.Data.DataColumn)dsInvoice.Detail.FKAccountIDColumn).Caption = "FKAccountID";
            ((System.Data.DataColumn)dsInvoice.Detail.AccountColumn).Caption = "Account";

            ((System.Data.DataColumn)dsInvoice.Detail.ChequeNoColumn).Caption = "Cheque No";
            ((System.Data.DataColumn)dsInvoice.Detail.ChequeDateColumn).Caption = "Cheque Date";
            ((System.Data.DataColumn)dsInvoice.Detail.ChequeAmtColumn).Caption = "Amount";
            ((System.Data.DataColumn)dsInvoice.Detail.FKBankChequeIDColumn).Caption = "FKBankChequeID";
            ((System.Data.DataColumn)dsInvoice.Detail.ChequeBankColumn).Caption = "Drawing Bank";

            ((System.Data.DataColumn)dsInvoice.Detail.FKChequeDepositIDColumn).Caption = "FKChequeDepositID";

            ((System.Data.DataColumn)dsInvoice.Transaction.ChequeDateColumn).DefaultValue = System.DateTime.Now;

        }

        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            // A fresh message set is built on every call, so messages from an earlier validation
            // never carry over; each check below appends to it instead of returning early, and the
            // caller sees every problem at once.
            dsMessages = new BrironexDataControls.DataSets.dsMessage();

            // Rows without an account are marked with mode 2 first, because the live-row count and
            // the date check below both skip mode 2 rows. Example: three rows, two with
            // FKAccountID 0, leave one live row and no SelOneChk error; if all three are 0, that
            // error is raised.
            foreach (BrironexDataControls.DataSets.drDetail dr in dsInvoice.Detail.Rows)
            {
                if ((long)dr["FKAccountID"] == 0)
                {
                    dr["ModeForm"] = 2;//Delete Mode
                }
            }

            // An empty cheque date is filled with the current date and time rather than reported
            // as an error.
            if (dsInvoice.Transaction[0].ChequeDate.ToString() == string.Empty)
            {
                dsInvoice.Transaction[0].ChequeDate = System.DateTime.Now;
            }
            // A deposit bank account id or a series id of 0 is reported as a header error.
            if (dsInvoice.Transaction[0].FKBankCreditCardID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DepBankAcc"), "Header");
            }
            if (dsInvoice.Transaction[0].FKSeriesID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("RecSeries"), "Header");
            }
            if (dsInvoice.Detail.GetSelectedRows("ModeForm<>2").Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelOneChk"), "Detail");
            }
            // Each live row that has a receipt date is compared by date only. An entry dated the
            // 10th against a receipt dated the 12th adds a DpDtNtLessRcptDt message, while the
            // same day passes because the times are dropped. One message is added for each
            // offending row.
            foreach (BrironexDataControls.DataSets.drDetail dr in dsInvoice.Detail.Rows)
            {
                if (dr["InvoiceDate"] != System.DBNull.Value && dr["ModeForm"].ToString() != "2")
                {
                    if (dsInvoice.Transaction[0].EntryDate.Date < GeneralClass.BrironexConvert.ToDateTime(dr["InvoiceDate"]).Date)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DpDtNtLessRcptDt"), "Detail");
                    }
                }
            }
            blCheckEntryDate();

            return dsMessages;
        }

        /// <summary>
        /// Reports success without doing any posting here, even though SetDefaults sets PostInAc to
        /// true.
        /// </summary>
        public override bool blPostingAccount(ref string ErrorMsg)
        {
            return true;
        }

        /// <summary>
        /// Parameter names and values are matched by position, and the user's location from
        /// objSystemDef is always sent as LocationFilter.
        /// </summary>
        public System.Data.DataSet blGetChequeList(System.DateTime pdcDate, long FKSeriesID, long PKChequeDepositID)
        {
            string[] param = { "PDCDate", "FKSeriesID", "PKChequeDepositID", "LocationFilter" };
            object[] values = { pdcDate, FKSeriesID, PKChequeDepositID, objSystemDef.UserLocationID};
            return SystemClass.GlobalConnection.GetDataSet("uspChequesGetAll", param, values, ConnectionString);
        }
        public System.Data.DataSet blGetChequesDepositedList()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspChequesDepositTrnGet", ConnectionString);
        }
        public System.Data.DataSet blPDCDepositGetAll(System.DateTime FromDate, System.DateTime ToDate, bool ShowOnlyPending)
        {
            string[] param = { "FromDate", "ToDate", "ShowOnlyPending" };
            object[] values = { FromDate, ToDate, ShowOnlyPending };
            return SystemClass.GlobalConnection.GetDataSet("uspPDCDepositGetAll", param, values, ConnectionString);
        }
        public System.Data.DataSet blGetToDayChequeList()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetTodaysChqDtl", ConnectionString);
        }
        /// <summary>
        /// Returns an empty string when no lookup procedure name is set; otherwise it returns the
        /// string the procedure produces, with the empty string passed in as the starting value.
        /// </summary>
        public string blIsChequeExist(long FKSeriesID, long nUID, string ChequeNo)
        {
            string des = "";
            if (CheckRefrencesSP != null)
            {
                string[] param = { "FKSeriesID", "PKID", "ChequeNo" };
                object[] values = { FKSeriesID, nUID, ChequeNo };
                des = SystemClass.GlobalConnection.ExecuteSPReturnString(CheckRefrencesSP, param, values, des, ConnectionString);
            }
            return des;
        }

        /// <summary>
        /// For a PKID above 0, loads the saved entry into dsInvoice and serializes each table to
        /// JSON. The first table's first row becomes the header model, the second table becomes
        /// Detail, and any further tables are ignored. For 0 or less, it builds a new-entry model
        /// stamped with the current user and today's date. Both paths then apply image, series,
        /// button and rights settings.
        /// </summary>
        public override object blGetData(long FKSeriesID, long PKID)
        {
            ERP.Data.ViewModel.Transaction.ChequeTranModel viewtran = new ERP.Data.ViewModel.Transaction.ChequeTranModel();
            if(PKID > 0)
            {
                viewtran.ModeForm = 2;
                blGetData(FKSeriesID, PKID, SystemClass.General.FormMode.Edit, false);
                blGetSetSeriesInfo(FKSeriesID);

                var Count = 0;
                foreach (System.Data.DataTable e in dsInvoice.Tables)
                {
                    var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(e);
                    if (!string.IsNullOrEmpty(jsonStr))
                    {
                        switch (Count)
                        {
                            case 0:
                                // The header table serializes as a JSON array. Its first row
                                // becomes the model.
                                var headers = GeneralClass.BrironexJsonConvert.DeserializeObject<System.Collections.Generic.List<ERP.Data.ViewModel.Transaction.ChequeTranModel>>(jsonStr);
                                // If the header table has no rows, the blank model created above
                                // is kept.
                                viewtran = (headers != null && headers.Count > 0) ? headers[0] : viewtran;
                                // The key read from the header row is copied to PKID, which is
                                // then passed to SetUserRights below.
                                viewtran.PKID = viewtran.PKInvID;
                                break;
                            case 1:
                                viewtran.Detail = GeneralClass.BrironexJsonConvert.DeserializeObject<System.Collections.Generic.List<ERP.Data.ViewModel.Transaction.ChequeDtlModel>>(jsonStr);
                                break;
                        }
                    }
                    // Count advances for every table, even one that serializes to an empty string,
                    // so it always equals the table's position in dsInvoice.Tables.
                    Count++;
                }

            }
            else
            {
                viewtran.CreationDate = System.DateTime.Now;
                viewtran.CreatedByUser = objSystemDef.UserName;
                viewtran.FKUserID = objSystemDef.UserID;
                viewtran.ModeForm = 1;
                viewtran.EntryDate = System.DateTime.Now.Date;
            }
            viewtran.UploadImageHeight = objSystemDef.UploadImageHeight;
            viewtran.UploadImageWidth = objSystemDef.UploadImageWidth;
            viewtran.RestSeries = objSystemDef.RestrictedSeries;
            viewtran.DefSeries = objSystemDef.DefaultSeries;

            SetExtProperties(viewtran.ExtProperties);
            SetDefaultButtons(viewtran.EditRights, viewtran.ModeForm);

            // FormHeading goes through a local variable because C# cannot pass a property by ref;
            // the value SetUserRights produces is written back afterwards.
            var FormHeading = viewtran.FormHeading;
            SetUserRights(viewtran.ExtProperties, viewtran.EditRights, viewtran.ModeForm, viewtran.TrnStatus, viewtran.DraftMode, viewtran.PKID, ref FormHeading);
            viewtran.FormHeading = FormHeading;

            viewtran.PrintReportName = SetPrintFormatFileName(viewtran.FKSeriesID);

            return viewtran;
        }
    }
}
