/*
 * Loads a saved counter sale for editing, or prepares an empty one, on top of the sales invoice
 * logic, and can also hand the result back as a view model. blGetData resets the per-document rate
 * state and clears the lookup datasets. It then fills dsInvoice from the database and rebuilds the
 * detail, return, total, payment and unique-ID data in a fixed order. blGetDataJSon calls
 * blGetData and copies dsInvoice into a TransactionModel before applying the form, rights and
 * print settings. blRepostData asks the database to repost one saved entry.
 */
using System;
using System.Data;
using SystemClass;
using ERP.Data.ViewModel.Transaction;
using SystemGeneral = SystemClass.General;
using ERP.Data.ViewModel;
using GeneralClass;

namespace BL.Sale
{
    class blCounterSales : blSalesInvoice
    {
        public blCounterSales()
        {

            dsInvoice.ExtendedProperties["Tag"] = 6217;// Sales Invoice

        }

        public blCounterSales(string ConnectionString,
                      SystemDef objSystemDef,
                      ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice.ExtendedProperties["Tag"] = 6217; // Sales Invoice
        }

        /// <summary>
        /// Zeroing these rate fields and clearing every lookup dataset before loading keeps values
        /// from the previously opened document out of the new one.
        /// </summary>
        public void blGetData(long FKSeriesID, DateTime EntryDate)
        {
            prevTradeDisc = 0;
            pSchemeDiscType = objSystemDef.SchemeDiscType;
            pExciseRate = 0;
            pSaleRate = 0;
            pMRP = 0;
            pRate = 0;
            OldMRPValue = 0;

            dsUniqueID.Clear();
            dsParty.Clear();
            dsProduct.Clear();
            dsInvoiceList.Clear();
            dsReturnList.Clear();
            dsOrderList.Clear();

            if (objPurchaseOrder != null)
            {
                objPurchaseOrder.dsInvoice.Clear();
            }

            if (objPurchase != null)
            {
                objPurchase.dsInvoice.Clear();
            }

            dsInvoice.ExtendedProperties["ModeForm"] = (int)SystemGeneral.FormMode.Add;
            // A series ID of 0 means a fresh entry: dsInvoice is emptied and the form stays in Add
            // mode.
            if (FKSeriesID == 0)
            {
                dsInvoice.Clear();

            }
            else
            {
                string[] PName;
                object[] PValue;


                PName = new string[2] { "FKSeriesID", "EntryDate" };
                PValue = new object[2] { FKSeriesID, EntryDate };


                SystemClass.GlobalConnection.GetDataSet(dsInvoice, "uspCounterSalesGet", PName, PValue, ConnectionString);

                // The form only switches to Modify when the fetch returns a transaction row;
                // otherwise it stays in Add mode.
                if (dsInvoice.Transaction.Count > 0)
                {
                    dsInvoice.ExtendedProperties["ModeForm"] = (int)SystemGeneral.FormMode.Modify;

                    // Each new detail row then defaults to the loaded invoice's PKInvID, so lines
                    // added while editing belong to it.
                    dsInvoice.Detail.IDColumn.DefaultValue = dsInvoice.Transaction[0].PKInvID;

                    DataSet dsData = blGetRemark(FKSeriesID, dsInvoice.Transaction[0].PKInvID, GeneralClass.BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]));

                    // Only the first column of the first row of the remark result is used.
                    if (dsData.Tables[0].Rows.Count > 0) dsInvoice.Transaction[0].Remarks = GeneralClass.BrironexConvert.ToString(dsData.Tables[0].Rows[0][0]);

                    blSetDetails(dsInvoice, "Detail", TranType, false);// Here False ny default for setting sale return details

                    blSetDetails(dsInvoice, "ReturnDtl", TranType, true);

                    // Adjustments are worked out before the grid totals, and both before the
                    // payment fields are derived from the row.
                    blCalculateExpressionAdj();

                    blSetTotalForGrid();

                    // For example, cash 500, card 300, adjustment 0 and advance 200 give a paid
                    // amount of 1000.
                    dsInvoice.Transaction[0].PaidAmt = dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].CreditCardAmt + dsInvoice.Transaction[0].AdjPostAmt + dsInvoice.Transaction[0].AdvanceAdjAmt;

                    //=== Added for Reserve and Refunt of Counter Sales

                    if (dsInvoice.Transaction[0].ReceivedAmt > dsInvoice.Transaction[0].CashAmt)
                    {
                        dsInvoice.Transaction[0].RefundAmt = dsInvoice.Transaction[0].ReceivedAmt - dsInvoice.Transaction[0].CashAmt;
                    }
                    else
                    {
                        dsInvoice.Transaction[0].RefundAmt = 0;
                    }


                    // For single-unique-ID invoices both the sale and the return tables are
                    // prepared first; the unique-ID values are then loaded for both tables in
                    // every case.
                    if (dsInvoice.Transaction[0].SingleUniqueID)
                    {
                        GetSingleUniqueID(dsInvoice.Detail, dsInvoice.ProdUniqueMas);
                        GetSingleUniqueID(dsInvoice.Return, dsInvoice.ProdUniqueMasReturn);
                    }
                    blGetUniqueIDValue(dsInvoice.Detail, dsInvoice.ProdUniqueMas, dsInvoice.Transaction[0].PKInvID);
                    blGetUniqueIDValue(dsInvoice.Return, dsInvoice.ProdUniqueMasReturn, dsInvoice.Transaction[0].PKInvID);
                }
                else
                {
                    dsInvoice.Detail.IDColumn.DefaultValue = 0;
                }
            }

            Narration = "";


            // This runs on every path, including the empty FKSeriesID 0 case.
            blPostGetData();
        }

        /// <summary>
        /// Passes EntryDate as both FromDate and ToDate, together with the "SINV" alias and the
        /// document ID, so that only this one entry is reposted.
        /// </summary>
        public void blRepostData(long FKSeriesID, long FKID, DateTime EntryDate)
        {
            string[] PName;
            object[] PValue;


            PName = new string[5] { "FromDate", "ToDate", "TranAlias", "FKSeriesID", "PKID" };
            PValue = new object[5] { EntryDate, EntryDate, "SINV", FKSeriesID, FKID };
            SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostSalesInvoice", PName, PValue, ConnectionString);

        }


        /// <summary>
        /// Builds the model the form displays. A positive series ID loads the document through
        /// blGetData; if no row comes back, or the series ID is not positive, a blank Add-mode
        /// model is stamped with the current user and today's date.
        /// </summary>
        public object blGetDataJSon(long FKSeriesID, DateTime EntryDate)
        {

            TransactionModel objModel = new TransactionModel();
            string strHeading;
            if (FKSeriesID > 0)
            {
                blGetData(FKSeriesID, EntryDate);
                if (dsInvoice.Transaction.Count > 0)
                {
                    objModel.ModeForm = (int)SystemGeneral.FormMode.Modify;
                    blGetSetSeriesInfo(FKSeriesID);
                    SetTableDetails(ref objModel);
                    DataSet dsData = blGetRemark(FKSeriesID, dsInvoice.Transaction[0].PKInvID, GeneralClass.BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]));
                    if (dsData.Tables[0].Rows.Count > 0) objModel.Remarks = GeneralClass.BrironexConvert.ToString(dsData.Tables[0].Rows[0][0]);
                    if (objModel.TransDetail.Count > 0)
                    {
                        // The excise type shown on the header comes from the first detail line
                        // only.
                        objModel.ExciseType = objModel.TransDetail[0].ExciseType;
                    }
                    if (!string.IsNullOrEmpty(GetPartyDetailSP))
                    {
                        blGetPartyDtl(dsParty, objModel.FKPartyID, objModel.FKLocationID);
                        // The balance is read from the third table of the party result and is
                        // skipped when that table is missing or empty.
                        if (dsParty != null && dsParty.Tables.Count > 2 && dsParty.Tables[2].Rows.Count > 0)
                        {
                            if (objModel.ExtProperties.TranType == "S")
                            {
                                // The balance is shown as a rounded absolute value plus a side.
                                // For type "S" a non-negative balance is Dr and a negative one is
                                // Cr, so -250 shows as 250 Cr; for every other type the sides are
                                // swapped.
                                objModel.CurrentBal = BrironexConvert.ToString(BrironexConvert.Round(Math.Abs(BrironexConvert.ToDecimal(dsParty.Tables[2].Rows[0]["CurrentBal"])), objModel.AmountRoundOfFactor)) + (BrironexConvert.ToDecimal(dsParty.Tables[2].Rows[0]["CurrentBal"]) >= 0 ? " Dr" : " Cr");
                            }
                            else
                            {
                                objModel.CurrentBal = BrironexConvert.ToString(BrironexConvert.Round(Math.Abs(BrironexConvert.ToDecimal(dsParty.Tables[2].Rows[0]["CurrentBal"])), objModel.AmountRoundOfFactor)) + (BrironexConvert.ToDecimal(dsParty.Tables[2].Rows[0]["CurrentBal"]) >= 0 ? " Cr" : " Dr");
                            }
                        }
                    }
                }
                else
                {
                    objModel.CreationDate = DateTime.Now;
                    objModel.CreatedByUser = objSystemDef.UserName;
                    objModel.FKUserID = objSystemDef.UserID;
                    objModel.ModeForm = (int)SystemGeneral.FormMode.Add;
                    objModel.EntryDate = DateTime.Now.Date;
                }

            }
            else
            {
                objModel.CreationDate = DateTime.Now;
                objModel.CreatedByUser = objSystemDef.UserName;
                objModel.FKUserID = objSystemDef.UserID;
                objModel.ModeForm = (int)SystemGeneral.FormMode.Add;
                objModel.EntryDate = DateTime.Now.Date;
            }
            // These steps run for both new and loaded models. The extended and system settings are
            // applied before the buttons and rights, which read ModeForm. SetUserRights gets the
            // heading by ref, and the heading is copied back afterwards.
            SetExtProperties(objModel.ExtProperties);
            SetTransFromSysDef(objModel);
            SetTempTrans(objModel);
            SetDefaultButtons(objModel.EditRights, objModel.ModeForm);
            strHeading = objModel.FormHeading;
            SetUserRights(objModel.ExtProperties, objModel.EditRights, objModel.ModeForm, objModel.TrnStatus, objModel.DraftMode, objModel.PKID, ref (strHeading));
            objModel.FormHeading = strHeading;
            objModel.PrintReportName = SetPrintFormatFileName(objModel.FKSeriesID);
            SetScheduleTran(objModel);
            return objModel;
        }
    }








}
