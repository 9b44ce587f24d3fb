/*
 * Handles dishonoured-cheque entries on top of blTran, following the same setup path as the
 * deposit logic. Construction tags dsInvoice and calls blSetProperties, and the overrides name the
 * stored procedures, table and key column and relabel the detail columns. blValidData checks
 * required header fields before saving. blGetData returns a ChequeTranModel for an existing or a
 * new entry, with rights and print settings applied.
 */
namespace BL.Sale
{
    class blChequeDishonoured : BL.Main.blTran
    {
        public blChequeDishonoured()
        {
            SetDefaults();
        }

        public blChequeDishonoured(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// The tag values are written before blSetProperties is called, so they are present for it;
        /// PostInAc is true here, as it is for deposits.
        /// </summary>
        private void SetDefaults()
        {
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["TranAlias"] = "CHDH";
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["Tag"] = 375;
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["TranType"] = 'R';
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["StockFlag"] = 'N';
            ((System.Data.DataSet)dsInvoice).ExtendedProperties["PostInAc"] = true;

            blSetProperties();
        }

        /// <summary>
        /// Unlike the deposit logic, this sets an advance-list procedure and a party-detail
        /// procedure, and leaves the ID-list and convert-to-draft procedure names as the base setup
        /// gave them.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();

            GetDataSP = "uspDishonourChqGet";
            SaveDataSP = "uspDishonourChqAddUpd";
            DeleteDataSP = "uspDishonourChqDelete";
            CheckRefrencesSP = "uspDishonourChqIsExist";

            GetDataForListSP = "uspDishonourChqGetAll";
            GetAdvanceListSP = "uspGetDishonourchqList";

            GetPartyDetailSP = "uspGetCustomerInfo";

            TranTableName = "tblChequesDishounourd_Trn";
            UniqueColumn = "PKChequeDishounourdID";

            ValidateFooter = false;
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = false;

            ValidateRates = false;
            ApplyPriceList = false;

        }

        /// <summary>
        /// Every caption set here ends in /L, and the key columns that the deposit logic labels get
        /// no caption here.
        /// </summary>
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();

            ((System.Data.DataColumn)dsInvoice.Detail.InvoiceNoColumn).Caption = "Entry No/L";
            ((System.Data.DataColumn)dsInvoice.Detail.InvoiceDateColumn).Caption = "Entry Date/L";

            ((System.Data.DataColumn)dsInvoice.Detail.AccountColumn).Caption = "Account/L";

            ((System.Data.DataColumn)dsInvoice.Detail.ChequeNoColumn).Caption = "Cheque No/L";
            ((System.Data.DataColumn)dsInvoice.Detail.ChequeDateColumn).Caption = "Cheque Date/L";
            ((System.Data.DataColumn)dsInvoice.Detail.ChequeAmtColumn).Caption = "Cheque Amount/L";

            ((System.Data.DataColumn)dsInvoice.Detail.ChequeBankColumn).Caption = "Drawing Bank/L";

        }

        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            // Only header fields are checked; detail rows are neither inspected nor marked, and
            // every failure is collected in the new message set instead of stopping at the first.
            dsMessages = new BrironexDataControls.DataSets.dsMessage();

            if (dsInvoice.Transaction[0].FKBankCreditCardID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelAcc"), "Header");
            }
            // The cheque number is compared with string.Empty only, so a number made of spaces
            // passes this check.
            if (dsInvoice.Transaction[0].ChequeNo == string.Empty)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ChqNo"), "Header");
            }
            if (dsInvoice.Transaction[0].FKSeriesID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Series"), "Header");
            }
            blCheckEntryDate();

            return dsMessages;
        }

        /// <summary>
        /// Returns true without doing any posting, although SetDefaults sets PostInAc to true.
        /// </summary>
        public override bool blPostingAccount(ref string ErrorMsg)
        {
            return true;
        }

        /// <summary>
        /// Uses the same load-or-create flow as the deposit logic. A PKID above 0 fills the model
        /// from the first row of the first table and fills Detail from the second; otherwise a
        /// new-entry model gets the current user and today's date. Shared settings and rights are
        /// applied afterwards in both cases.
        /// </summary>
        public override object blGetData(long FKSeriesID, long PKID)
        {
            ERP.Data.ViewModel.Transaction.ChequeTranModel viewtran = new ERP.Data.ViewModel.Transaction.ChequeTranModel();
            if (PKID > 0)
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
                                viewtran = (headers != null && headers.Count > 0) ? headers[0] : viewtran;
                                viewtran.PKID = viewtran.PKInvID;
                                break;
                            case 1:
                                viewtran.Detail = GeneralClass.BrironexJsonConvert.DeserializeObject<System.Collections.Generic.List<ERP.Data.ViewModel.Transaction.ChequeDtlModel>>(jsonStr);
                                break;
                        }
                    }
                    // Incremented for every table, so case 0 and case 1 always refer to the first
                    // and second tables.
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

            // Passed through a local variable because C# cannot pass a property as a ref argument.
            var FormHeading = viewtran.FormHeading;
            SetUserRights(viewtran.ExtProperties, viewtran.EditRights, viewtran.ModeForm, viewtran.TrnStatus, viewtran.DraftMode, viewtran.PKID, ref FormHeading);
            viewtran.FormHeading = FormHeading;

            viewtran.PrintReportName = SetPrintFormatFileName(viewtran.FKSeriesID);

            return viewtran;
        }
    }
}
