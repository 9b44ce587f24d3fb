/*
 * Handles cheque return entries on top of blTran. Construction tags dsInvoice with the return
 * settings, including PostInAc set to false, and then calls blSetProperties. The overrides supply
 * procedure names, the table and key column, and cheque captions for reused detail columns.
 * blValidData checks the header before saving. blGetData returns a ChequeTranModel for a saved or
 * new entry and turns off save and delete when the first cheque row carries status H.
 */
using System;
using Microsoft.Data.SqlClient;
using BrironexDataControls.DataSets;
using System.Data;
using SystemClass;
using GeneralClass;
using BL.Main;

namespace BL.Sale
{
    class blChequeReturn : blTran
    {

        public blChequeReturn()
        {
            SetDefaults();
        }

        public blChequeReturn(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// Written before blSetProperties runs, so the values are present for it. PostInAc is false
        /// here, and this class does not override blPostingAccount.
        /// </summary>
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "CHRT";
            dsInvoice.ExtendedProperties["Tag"] = 376;
            dsInvoice.ExtendedProperties["TranType"] = 'R';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;

            blSetProperties();
        }

        /// <summary>
        /// Sets an ID-list procedure, as the deposit logic does, plus advance-list and party-detail
        /// procedures, as the dishonoured logic does; base settings run first, so these assignments
        /// replace them.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();

            GetDataSP = "uspChequeReturnGet";
            SaveDataSP = "uspChequeReturnAddUpd";
            DeleteDataSP = "uspChequeReturnDelete";
            CheckRefrencesSP = "uspChequeReturnIsExist";

            GetDataForListSP = "uspChequeReturnGetAll";
            GetAdvanceListSP = "uspGetChequeReturnList";

            GetPartyDetailSP = "uspGetCustomerInfo";

            GetIDListSP = "uspChequeReturnIDList";

            TranTableName = "tblChequesReturn_Trn";

            UniqueColumn = "PKChequeReturnID";

            ValidateFooter = false;
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = false;

            ValidateRates = false;
            ApplyPriceList = false;

        }

        /// <summary>
        /// Detail columns named for other data (lot discount, stock date, brand, category) are
        /// given cheque captions here: amount, date, drawing bank and account. Any change to which
        /// column holds which cheque field must be matched here.
        /// </summary>
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();

            ((System.Data.DataColumn)dsInvoice.Detail.InvoiceNoColumn).Caption = "Entry No/L";
            ((System.Data.DataColumn)dsInvoice.Detail.InvoiceDateColumn).Caption = "Entry Date/L";
            ((System.Data.DataColumn)dsInvoice.Detail.LotDiscColumn).Caption = "Cheque Amount/L";
            ((System.Data.DataColumn)dsInvoice.Detail.StockDateColumn).Caption = "Cheque Date/L";
            ((System.Data.DataColumn)dsInvoice.Detail.BrandColumn).Caption = "Drawing Bank/L";
            ((System.Data.DataColumn)dsInvoice.Detail.CategoryColumn).Caption = "Account/L";

        }

        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            // Checks only the cheque number and the series; unlike the deposit and dishonoured
            // logic, no bank or account id is required.
            dsMessages = new BrironexDataControls.DataSets.dsMessage();

            // A cheque number made of spaces is not equal to string.Empty, so it passes.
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
        /// Loads or creates the model as the other cheque transactions do, then applies an extra
        /// lock based on the first detail row.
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
                    // Counted for every table, so the case numbers always match the table
                    // positions.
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

            // A property value cannot be passed by ref, so a local copy is passed and written back
            // afterwards.
            var FormHeading = viewtran.FormHeading;
            SetUserRights(viewtran.ExtProperties, viewtran.EditRights, viewtran.ModeForm, viewtran.TrnStatus, viewtran.DraftMode, viewtran.PKID, ref FormHeading);
            viewtran.FormHeading = FormHeading;

            viewtran.PrintReportName = SetPrintFormatFileName(viewtran.FKSeriesID);

            // Only the first detail row decides. Status "H" turns off save and delete after
            // SetUserRights has run, so this setting wins over the rights just applied. With no
            // detail rows, the buttons stay as SetUserRights left them.
            if (viewtran.Detail.Count > 0)
            {
                if (viewtran.Detail[0].ChequeStatus == "H")
                {
                    viewtran.EditRights.IsSaveButton = false;
                    viewtran.EditRights.IsDeleteButton = false;
                }
            }

            return viewtran;
        }

    }
}
