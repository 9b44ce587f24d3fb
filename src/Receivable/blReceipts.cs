/*
 * Handles receipt entries against invoice lines on top of Main.blTran. Both constructors mark
 * dsInvoice as a receipt and then call blSetProperties. The overrides name the receipt stored
 * procedures, switch off most of the generic validations, and set column defaults, captions and
 * computed amount columns. blValidData checks the header, flags detail lines to skip, fills an
 * empty payment amount from the line total, compares each line with its due amount, and requires a
 * non-negative balance from blCalculateBalanceAmount. blGetData maps the loaded dsInvoice tables,
 * by position, into a ReceiptPaymentModel through JSON.
 */
using System;
using System.Data;


namespace BL.Receivable
{
    class blReceipts : Main.blTran
    {
        public blReceipts()
        {
            SetDefaults();
        }

        public blReceipts(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            // The base constructor has already run by this point, so the receipt settings written
            // by SetDefaults take the place of anything it stored under the same keys.
            SetDefaults();
        }

        //----- Sets Default Properties
        private void SetDefaults()
        {
            // These keys are written before blSetProperties is called, so whatever that call reads
            // from dsInvoice.ExtendedProperties already holds the receipt values.
            dsInvoice.ExtendedProperties["TranAlias"] = "RCPT";
            dsInvoice.ExtendedProperties["Tag"] = 328;
            // TranType and StockFlag are stored as boxed char values, not strings, so code that
            // reads them back must cast to char.
            dsInvoice.ExtendedProperties["TranType"] = 'R';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            blSetProperties();
        }

        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            // Every procedure name here belongs to the uspRcpt family except the party detail one,
            // which uses the customer info procedure.
            this.GetDataSP = "uspRcptGet";
            this.SaveDataSP = "uspRcptAddUpd";
            this.DeleteDataSP = "uspRcptDelete";
            this.CancelDataSP = "uspRcptConvertToDraft";
            this.GetDataForListSP = "uspRcptGetAll";
            this.GetIDListSP = "uspRcptGetIDList";
            this.GetPartyDetailSP = "uspGetCustomerInfo";
            this.CheckRefrencesSP = "uspRcptGetChequeDeposit";
            this.UniqueColumn = "PKRcptID";

            this.TranTableName = "tblRcpt_Trn";
            // Of the generic checks, only ValidateFooter stays on. Party, location, rate and
            // reference checks are off, and blValidData does its own header checks.
            this.ValidateFooter = true;
            this.ValidateRefrences = false;
            this.ValidateMargin = false;
            this.ValidateBatchColor = false;
            this.ValidateRates = false;
            this.ValidateParty = false;
            this.ValidateLocation = false;
            this.ApplyPriceList = false;
        }

        public override void blPostSetProperties()
        {
            base.blPostSetProperties();
            //Set default Values
            dsInvoice.Transaction.CashColumn.DefaultValue = true;
            dsInvoice.Transaction.ChequeColumn.DefaultValue = false;
            dsInvoice.Transaction.CreditCardColumn.DefaultValue = false;
            dsInvoice.Transaction.RcptByCreditCardColumn.DefaultValue = false;
            dsInvoice.Transaction.ThroughBankColumn.DefaultValue = false;

            // DefaultValue stores one fixed value, so every new row gets the time at which
            // blPostSetProperties ran, not the time the row was added.
            dsInvoice.Transaction.ChequeDateColumn.DefaultValue = DateTime.Now;
            dsInvoice.Transaction.CreditCardDateColumn.DefaultValue = DateTime.Now;
            // These default accounts come from the system settings. If either is 0, blValidData
            // reports the corresponding Empty error.
            dsInvoice.Transaction.FKRebateAcIDColumn.DefaultValue = objSystemDef.AccRcptRebate;
            dsInvoice.Transaction.FKInterestAcIDColumn.DefaultValue = objSystemDef.AccRcptInterest;
            dsInvoice.Transaction.AccCurBalanceColumn.Caption = "AccCurBalance";
            dsInvoice.Transaction.RebateColumn.Caption = "Rebate";
            dsInvoice.Transaction.InterestColumn.Caption = "Interest";
            dsInvoice.Transaction.RcptByCreditCardColumn.Caption = "RcptByCreditCard";

            dsInvoice.Detail.RebateColumn.Caption = "Rebate";
            dsInvoice.Detail.InterestColumn.Caption = "Interest";
            dsInvoice.Detail.PayRcptAmtColumn.Caption = "PayRcptAmt";
            dsInvoice.Detail.pRebateColumn.Caption = "pRebate";
            dsInvoice.Detail.pInterestColumn.Caption = "pInterest";
            dsInvoice.Detail.pPayRcptAmtColumn.Caption = "pPayRcptAmt";
            dsInvoice.Detail.CrDrColumn.Caption = "CrDr";
            dsInvoice.Detail.AmountCrDrColumn.Caption = "AmountCrDr";
            dsInvoice.Detail.AmountColumn.Caption = "Amount";
            dsInvoice.Detail.SeriesNoColumn.Caption = "EntryNo";
            dsInvoice.Detail.EntryDateColumn.Caption = "Entry Date";
            dsInvoice.Detail.FKPartyIDColumn.Caption = "FKPartyID";
            dsInvoice.Detail.PartyNameColumn.Caption = "Party/L";
            dsInvoice.Detail.CreditAmtColumn.Caption = "Due Amount/L";
            dsInvoice.Detail.NetAmtColumn.Caption = "Net Amount/L";
            dsInvoice.Detail.DueQtyColumn.Caption = "DueQty/N";
            // Null parts count as 0, and a null CrDr counts as 1. Rebate is not part of Amount.
            // Example: PayRcptAmt 500, Interest 20 and CrDr -1 give Amount 520 and AmountCrDr
            // -520.
            dsInvoice.Detail.AmountColumn.Expression = "IsNull(PayRcptAmt,0)  + IsNull(Interest,0)";
            dsInvoice.Detail.AmountCrDrColumn.Expression = "IsNull(Amount,0) * IsNull(CrDr,1)";
           
        }
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            // A fresh message set is created on every call, so messages from an earlier validation
            // do not carry over. Transaction must hold at least one row before this method is
            // called.
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            string lvarHeaderMsg = "";
            decimal ldecTotalAmt = 0.00m;
            decimal ldecDueAmt = 0.00m;
            decimal ldecGivenAmt = 0.00m;
            decimal ldecBalAmt = 0.00m;
            // The header checks run one after another without returning early, so every missing
            // value is reported at once.
            if (dsInvoice.Transaction[0].FKPostAccID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelAcc"), "Header");
            }
            if (dsInvoice.Transaction[0].FKSeriesID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Series"), "Header");
            }
            if (dsInvoice.Transaction[0].FKRebateAcID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Rebate A/c"), "Header");
            }
            if (dsInvoice.Transaction[0].FKInterestAcID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Interest A/c"), "Header");
            }
            blCheckEntryDate();
            blCheckAccountAdjustment();

            foreach (BrironexDataControls.DataSets.drDetail dr in dsInvoice.Detail.Rows)
            {
                // Each detail row takes the header's series before it is checked.
                dr["FKSeriesID"] = dsInvoice.Transaction[0].FKSeriesID;

                // Lines with FKInvoiceID of 0 or below, except -1, and lines with an empty
                // SeriesNo get ModeForm 2. The " ModeForm <> 2" filters used below then leave them
                // out of all totals, and they skip the line checks.
                if (dr.FKInvoiceID <= 0 && dr.FKInvoiceID != -1)
                {
                    dr["ModeForm"] = 2;
                }
                if ((string)(dr["SeriesNo"]) == "")
                {
                    dr["ModeForm"] = 2;
                }
                if ((int)dr["ModeForm"] != 2)
                {
                    // The total is taken over all rows not marked 2 at this point, including rows
                    // the loop has not reached yet.
                    ldecTotalAmt = dsInvoice.Detail.ComputeSum("AmountCrDr", " ModeForm <> 2");
                    if ((dr.PayRcptAmt + dr.Rebate + dr.Interest) <= 0)
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("FillReceRebInt"), "Detail");
                    // The total is copied into a payment amount only when none has been entered,
                    // using the first mode flagged in the order Cash, CreditCard, Cheque. Example:
                    // total 1,200 with Cash off and CreditCard on gives CreditCardAmt 1,200.
                    if (dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].CreditCardAmt + dsInvoice.Transaction[0].ChequeAmt == 0.00m)
                    {
                        if (ldecTotalAmt > 0)
                        {
                            if (dsInvoice.Transaction[0].Cash)
                                dsInvoice.Transaction[0].CashAmt = ldecTotalAmt;
                            else if (dsInvoice.Transaction[0].CreditCard)
                                dsInvoice.Transaction[0].CreditCardAmt = ldecTotalAmt;
                            else if (dsInvoice.Transaction[0].Cheque)
                                dsInvoice.Transaction[0].ChequeAmt = ldecTotalAmt;
                        }
                    }
                    ldecDueAmt = blGetDueAmount(dr.FKInvoiceID, dr.FKInvoiceSrID, GeneralClass.BrironexConvert.ToInt64(dr["InvoiceSrNo"]));
                    // Interest is not counted toward the given amount. Outside draft mode, or when
                    // ThroughBank is set, the row's pPayRcptAmt and pRebate are subtracted from
                    // it. Example: PayRcptAmt 350 and pPayRcptAmt 300 leave 50, which must not
                    // exceed the due amount.
                    ldecGivenAmt = (dr.PayRcptAmt + dr.Rebate);
                    if (dsInvoice.Transaction.Rows.Count > 0)
                        if (!dsInvoice.Transaction[0].DraftMode || dsInvoice.Transaction[0].ThroughBank == true)
                        {
                            ldecGivenAmt = ldecGivenAmt - (dr.pPayRcptAmt + dr.pRebate);
                        }
                    // Rows with FKInvoiceID -1 still get this comparison; only 0 is excluded.
                    if (dr.FKInvoiceID != 0)
                    {
                        if (ldecDueAmt < ldecGivenAmt)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DueLessGiven"), "Detail");
                        }
                    }
                }
            }
            ldecBalAmt = blCalculateBalanceAmount(dsInvoice);
            if (ldecBalAmt < 0)
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("BalNtNeg"), "Detail");


            // The cash-in-hand account is loaded for the header location. A positive result adds a
            // warning through blSetwrnMess, not an error. Example: on a new receipt, a Cr balance
            // of 1,000 with CashAmt 300 gives 700, which triggers the warning; a Dr balance gives
            // -(balance + CashAmt).
            if (dsInvoice.Transaction[0].Cash)
            {
                BrironexDataControls.DataSets.dsLedgerAccount dsAcc;
                BL.Account.blLedgerAccount glAcc = new BL.Account.blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
                dsAcc = glAcc.dsLedgerAccount;
                glAcc.blGetAccDetailSingle(objSystemDef.AccCashInHand,dsInvoice.Transaction[0].FKLocationID);
                if (dsAcc.AccountDtl.Rows.Count > 0)
                {
                    decimal ldecAmt = 0.0m;
                    string lvarCrDr = "Cr";
                    ldecAmt = dsAcc.AccountDtl[0].CurrBal;
                    lvarCrDr = dsAcc.AccountDtl[0].CurrBalCrDr;
                    // For a saved receipt, PaidAmt is applied to the balance first: added when the
                    // balance is Cr and subtracted when it is Dr.
                    if (dsInvoice.Transaction[0].PKInvID > 0)
                    {
                        if (lvarCrDr == "Cr")
                        {
                            ldecAmt = ldecAmt + dsInvoice.Transaction[0].PaidAmt;
                        }
                        else
                        {
                            ldecAmt = ldecAmt - dsInvoice.Transaction[0].PaidAmt;
                        }
                    }
                    if (lvarCrDr == "Cr")
                    {
                        ldecAmt = ldecAmt - dsInvoice.Transaction[0].CashAmt;
                    }
                    else
                    {
                        ldecAmt = (-1.0m) * (ldecAmt + dsInvoice.Transaction[0].CashAmt);
                    }
                    if (ldecAmt > 0)
                    {
                        blSetwrnMess(dsMessages, dsAcc.AccountDtl[0].Account + " - Account Balance is going negative", "Detail");
                    }
                }
            }
            else if (dsInvoice.Transaction[0].Cheque && dsInvoice.Transaction[0].ChequeNo != "")
            {
                // This is reached only when Cash is off and a cheque number is given. Any
                // non-empty text returned by the check becomes a header warning.
                string result = blValidateCehqueNo(dsInvoice.Transaction[0].PKInvID, dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].FKBankChequeID, dsInvoice.Transaction[0].ChequeNo);
                if (result != "")
                {
                    blSetwrnMess(dsMessages, result, "Header");
                }
            }

            // The header message is set only when blCheckPayment returns some text.
            lvarHeaderMsg += blCheckPayment();
            if (lvarHeaderMsg.Length > 0)
                SetHeaderMsg(lvarHeaderMsg);

            return dsMessages;

        }

        /// <summary>
        /// Fetches the outstanding due for one invoice line through a scalar procedure. The result
        /// is converted with BrironexConvert.ToDecimal.
        /// </summary>
        public decimal blGetDueAmount(long SalesInvID, long SeriesID, long Srno)
        {
            // Parameter names pair with values by position. blValidData passes the line's
            // FKInvoiceID, FKInvoiceSrID and InvoiceSrNo.
            string[] strParam = { "SalesInvID", "SeriesID", "Srno" };
            object[] arrValue = { SalesInvID, SeriesID, Srno };
            return GeneralClass.BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetRcptDueAmt", strParam, arrValue, ConnectionString));
        }

        public override bool blPostingAccount(ref string ErrorMsg)
        {

            // Always succeeds and leaves ErrorMsg untouched.
            return true;
        }

        public DataSet blAdjustRecieptDtlGet()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspAdjustRecieptDtlGet", ConnectionString);
        }
        public bool blAdjustRecieptDtl(DateTime AsOnDate, long LocationID, string strFilterSeries, long FKPartyID)
        {
            object result = null;
            string[] strParam = { "ToDate", "LocationID", "strFilterSeries", "FKPartyID" };
            object[] arrValue = { AsOnDate, LocationID, strFilterSeries, FKPartyID };
            // The returned DataSet is discarded. The result is whatever value GetDataSet leaves in
            // the ref argument, converted with ToBoolean.
            SystemClass.GlobalConnection.GetDataSet("uspRecieptAdjustDtl", strParam, arrValue, ref result, ConnectionString);
            return GeneralClass.BrironexConvert.ToBoolean(result);
        }

        /// <summary>
        /// Writes to the header row as a side effect: Rebate and Interest only when their detail
        /// sums are above 0, and TotalAmt every time. Rows with ModeForm 2 are excluded from all
        /// the sums.
        /// </summary>
        public decimal blCalculateBalanceAmount(BrironexDataControls.DataSets.dsPurchase dsInvoice)
        {

            decimal ldePaidAmt = 0.0m;
            decimal ldecInterest = 0.0m;
            decimal ldecRebate = 0.0m;
            decimal ldecBalAmt = 0.0m;
            ldecInterest = GeneralClass.BrironexConvert.ToDecimal(dsInvoice.Detail.Compute("Sum(Interest)", " ModeForm <> 2"));
            ldecRebate = GeneralClass.BrironexConvert.ToDecimal(dsInvoice.Detail.Compute("Sum(Rebate)", "Modeform <>2"));
            if (ldecRebate > 0.00m)
            {
                dsInvoice.Transaction[0].Rebate = ldecRebate;
            }
            if (ldecInterest > 0.00m)
            {
                dsInvoice.Transaction[0].Interest = ldecInterest;
            }
            ldecBalAmt = dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].CreditCardAmt + dsInvoice.Transaction[0].ChequeAmt + dsInvoice.Transaction[0].AddLessAmt + dsInvoice.Transaction[0].NetBankingAmt;
            dsInvoice.Transaction[0].TotalAmt = ldecBalAmt;
            // Example: Cash 1,000 and one line with PayRcptAmt 900, Rebate 50, Interest 20 and
            // CrDr 1. TotalAmt is 1,000 and this step gives 1,030. The paid amount is 920 + 50 -
            // 20 = 950, so the balance is 80.
            ldecBalAmt = ldecBalAmt + dsInvoice.Transaction[0].Rebate - dsInvoice.Transaction[0].Interest;
            ldePaidAmt = GeneralClass.BrironexConvert.ToDecimal(dsInvoice.Detail.Compute("Sum(AmountCrDr)+Sum(Rebate)-Sum(Interest)", " ModeForm <> 2"));
            ldecBalAmt = ldecBalAmt - ldePaidAmt;

            return ldecBalAmt;
        }

        public override object blGetData(long FKSeriesID, long PKID)
        {
            ERP.Data.ViewModel.Transaction.ReceiptPaymentModel objModel = new ERP.Data.ViewModel.Transaction.ReceiptPaymentModel();
            string strEditRights;
            // A positive PKID loads an existing receipt; any other value builds an empty insert
            // model.
            if (PKID > 0)
            {
                objModel.ModeForm = 2;//objModel.ModeForm == Update Model
                blGetData(FKSeriesID, PKID, SystemClass.General.FormMode.UpdateMode, false);
                blGetSetSeriesInfo(FKSeriesID);
                int dataRowNumber = 0;
                // Tables are identified only by their position in dsInvoice: 0 is the header, 1
                // the lines, 5 the billing heads and 19 the cost centres. All other tables are
                // ignored, so reordering dsInvoice's tables breaks this mapping.
                foreach (DataTable drNameVariable in dsInvoice.Tables)
                {
                    string resultData = Newtonsoft.Json.JsonConvert.SerializeObject(drNameVariable);
                    if (!string.IsNullOrEmpty(resultData.ToString()))
                    {
                        switch (dataRowNumber)
                        {
                            case 0:
                                // The header table is serialized as a JSON array. Its first row
                                // becomes the model.
                                System.Collections.Generic.List<ERP.Data.ViewModel.Transaction.ReceiptPaymentModel> headers = GeneralClass.BrironexJsonConvert.DeserializeObject<System.Collections.Generic.List<ERP.Data.ViewModel.Transaction.ReceiptPaymentModel>>(resultData);
                                // When the header list has rows, its first row replaces the model
                                // built above, including the ModeForm set earlier.
                                objModel = (headers != null && headers.Count > 0) ? headers[0] : objModel;
                                objModel.PKID = objModel.PKInvID;
                                objModel.IsPDCApplied = objModel.ThroughBank;
                                break;
                            case 1:
                                objModel.TransDetail = GeneralClass.BrironexJsonConvert.DeserializeObject<System.Collections.Generic.List<ERP.Data.ViewModel.Transaction.RcptPayDetailModel>>(resultData);

                                if (objModel.TransDetail != null)
                                {
                                    foreach (ERP.Data.ViewModel.Transaction.RcptPayDetailModel objRow in objModel. TransDetail)
                                    {
                                        // SeriesNoDesc keeps the text before the first space, so
                                        // "A 7" gives "A".
                                        string[] seriesNoAndDots = objRow.SeriesNo.Split(' ');
                                        objRow.SeriesNoDesc = seriesNoAndDots[0].Trim();

                                        // Each line's own keys are copied into the link fields,
                                        // and its invoice keys into the linked fields.
                                        objRow.DueAmt = objRow.CreditAmt;
                                        objRow.FKLinkID = objRow.ID;
                                        objRow.FKLinkSrID = objRow.FKSeriesID;
                                        objRow.LinkSrNo = objRow.SrNo;
                                        objRow.FKLinkedID = objRow.FKInvoiceID;
                                        objRow.FKLinkedSrID = objRow.FKInvoiceSrID;
                                        objRow.LinkedSrNo = objRow.InvoiceSrNo;
                                    }
                                }
                                break;
                            case 5:
                                objModel.BillingHeadDtl= GeneralClass.BrironexJsonConvert.DeserializeObject<System.Collections.Generic.List<ERP.Data.ViewModel.Master.BillingHeadDtlModel>>(resultData);
                                break;
                            case 19:
                                objModel.dtCostCenter = GeneralClass.BrironexJsonConvert.DeserializeObject<System.Collections.Generic.List<ERP.Data.ViewModel.Master.CostCenterDtlModel>>(resultData);
                                break;
                            default:
                                break;
                        }

                    }
                    dataRowNumber = dataRowNumber + 1;
                }
                // The balance is recomputed from dsInvoice, which also rewrites the header's
                // TotalAmt.
                objModel.BalanceAmt=blCalculateBalanceAmount(dsInvoice);
            }
            else
            {
                objModel.CreationDate = DateTime.Now;
                objModel.CreatedByUser = objSystemDef.UserName;
                objModel.FKUserID = objSystemDef.UserID;
                objModel.ModeForm = 1;//objModel.ModeForm =  - Insert Model
                objModel.EntryDate = DateTime.Now.Date;
            }
            // These settings are copied for both new and existing receipts.
            objModel.UploadImageHeight = objSystemDef.UploadImageHeight;
            objModel.UploadImageWidth = objSystemDef.UploadImageWidth;
            objModel.RestSeries = objSystemDef.RestrictedSeries;
            objModel.DefSeries = objSystemDef.DefaultSeries;
            objModel.AmountRoundOfFactor = objSystemDef.AmountRoundOfFactor;
            SetExtProperties(objModel.ExtProperties);
            SetDefaultButtons(objModel.EditRights, objModel.ModeForm);
            strEditRights = objModel.FormHeading;
            // The form heading is passed in by ref and the updated text is written back to the
            // model.
            SetUserRights(objModel.ExtProperties, objModel.EditRights, objModel.ModeForm, objModel.TrnStatus, objModel.DraftMode, objModel.PKID, ref strEditRights);
            objModel.FormHeading = strEditRights;
            objModel.PrintReportName = SetPrintFormatFileName(objModel.FKSeriesID);

            return objModel;
        }
    }
}
