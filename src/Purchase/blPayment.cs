/*
 * Handles payment entries on top of a shared transaction base. The constructors store fixed
 * settings on the dataset. blSetBaseProperties then names the stored procedures and turns most
 * inherited checks off, and blPostSetProperties gives header and detail columns their defaults,
 * captions and computed expressions. blValidData checks a filled dsInvoice, reading due amounts
 * through blGetDueAmount and the left-over balance through the receipts class. The private
 * blPostingAccount builds a voucher from the same dataset, splitting lines between the series
 * location and other locations. blGetData turns the loaded tables into a view model by their
 * position in the dataset.
 */
using System;
using System.Collections.Generic;
using System.Data;

using BrironexDataControls.DataSets;
using SystemClass;
using BL.Main;
using GeneralClass;
using libxl;
using ERP.Data.ViewModel.Transaction;
using ERP.Data.ViewModel.Master;
using ERP.Data.ViewModel;
using Newtonsoft.Json;

namespace BL.Purchase
{
    class blPayment : blTran
    {
        /// <summary>
        /// Both constructors end in SetDefaults, so the payment settings are on dsInvoice whichever
        /// one is used.
        /// </summary>
        public blPayment()
        {
            SetDefaults();
        }
        
        /// <summary>
        /// Hands the connection string and system objects to the base first, so objSystemDef is
        /// available when later property hooks read it.
        /// </summary>
        public blPayment(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // Fixed payment settings live on the dataset itself. TranType and StockFlag are stored
            // as chars, not strings, so code reading them back must compare chars.
            dsInvoice.ExtendedProperties["TranAlias"] = "PYMT";
            dsInvoice.ExtendedProperties["Tag"] = 310;
            dsInvoice.ExtendedProperties["TranType"] = 'R';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            // Runs after the extended properties above are set.
            blSetProperties();
        }

        public override void blSetBaseProperties()
        {
            // The base settings come first so the payment values below replace them rather than
            // the other way round.
            base.blSetBaseProperties();
            GetDataSP = "uspPayGet";
            SaveDataSP = "uspPayAddUpd";
            DeleteDataSP = "uspPayDelete";
            CancelDataSP = "uspPayConvertToDraft";
            GetDataForListSP = "uspPaymentGetAll";
            GetIDListSP = "uspPayGetIDList";
            GetPartyDetailSP = "uspGetVendorInfo";

            // PKPayID is the key column of tblPay_Trn, the table named next.
            UniqueColumn = "PKPayID";
            TranTableName = "tblPay_Trn";

            // Only the footer check stays on. References, margin, batch colour, rates, party and
            // location checks and the price list are all off; blValidData does its own account,
            // series, amount and balance checks.
            ValidateFooter = true;
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = false;
            ValidateRates = false;
            ValidateParty = false;
            ValidateLocation = false;
            ApplyPriceList = false;
        }

        public override void blPostSetProperties()
        {
            // The base runs first. The defaults below then apply to each new Transaction row, so a
            // new entry starts as cash only. The cheque and card dates hold the moment these
            // properties were set, not the moment a row is added.
            base.blPostSetProperties();
            this.dsInvoice.Transaction.CashColumn.DefaultValue = true;
            this.dsInvoice.Transaction.ChequeColumn.DefaultValue = false;
            this.dsInvoice.Transaction.CreditCardColumn.DefaultValue = false;
            this.dsInvoice.Transaction.ThroughBankColumn.DefaultValue = false;
            this.dsInvoice.Transaction.NetBankingColumn.DefaultValue = false;
            this.dsInvoice.Transaction.ChequeDateColumn.DefaultValue = DateTime.Now;
            this.dsInvoice.Transaction.CreditCardDateColumn.DefaultValue = DateTime.Now;
            // The default rebate and interest accounts come from system settings, the same
            // accounts blPostingAccount posts rebate and interest lines to.
            this.dsInvoice.Transaction.FKRebateAcIDColumn.DefaultValue = this.objSystemDef.AccPayRebate;
            this.dsInvoice.Transaction.FKInterestAcIDColumn.DefaultValue = this.objSystemDef.AccPayInterest;

            // Captions mostly repeat the column names; only Entry Date, Due Amount and DueQty/N
            // differ.
            dsInvoice.Transaction.AccCurBalanceColumn.Caption = "AccCurBalance";
            dsInvoice.Transaction.RebateColumn.Caption = "Rebate";
            dsInvoice.Transaction.InterestColumn.Caption = "Interest";

            dsInvoice.Detail.RebateColumn.Caption = "Rebate";
            dsInvoice.Detail.InterestColumn.Caption = "Interest";
            dsInvoice.Detail.PayRcptAmtColumn.Caption = "PayRcptAmt";
            dsInvoice.Detail.pRebateColumn.Caption = "pRebate";
            dsInvoice.Detail.pInterestColumn.Caption = "pInterest";
            dsInvoice.Detail.pPayRcptAmtColumn.Caption = "pPayRcptAmt";
            dsInvoice.Detail.CrDrColumn.Caption = "CrDr";
            dsInvoice.Detail.AmountCrDrColumn.Caption = "AmountCrDr";
            dsInvoice.Detail.AmountColumn.Caption = "Amount";
            dsInvoice.Detail.SeriesNoColumn.Caption = "SeriesNo";
            dsInvoice.Detail.EntryDateColumn.Caption = "Entry Date";
            dsInvoice.Detail.FKPartyIDColumn.Caption = "FKPartyID";
            dsInvoice.Detail.CreditAmtColumn.Caption = "Due Amount";
            dsInvoice.Detail.DueQtyColumn.Caption = "DueQty/N";
            // Amount is computed, not stored: the paid amount plus interest, with null counting as
            // 0. Rebate is not part of it, e.g. PayRcptAmt 900, Interest 50, Rebate 100 gives
            // Amount 950.
            dsInvoice.Detail.AmountColumn.Expression = "IsNull(PayRcptAmt,0)  + IsNull(Interest,0)";
            // AmountCrDr signs Amount by CrDr and takes 1 when CrDr is null, e.g. Amount 950 with
            // CrDr -1 gives -950. blValidData sums this column for the entry total.
            dsInvoice.Detail.AmountCrDrColumn.Expression = "IsNull(Amount,0) * IsNull(CrDr,1)";
        }

        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            // Used only for the balance calculation after the detail loop.
            BL.Receivable.blReceipts objblReceipts = new BL.Receivable.blReceipts(ConnectionString, objSystemDef, objReturnTypes);
            // A fresh message set is built on each call and returned. Errors are added without
            // stopping the checks, so one call reports every problem it finds.
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            string strError = "";

            decimal TotAmt = 0.00M;
            decimal PaidAmt = 0.00M;
            decimal SplitAmt = 0.00M;
            decimal AdvAmt = 0.00M;

            // The header checks read the first Transaction row and expect one to exist.
            if (dsInvoice.Transaction[0].FKPostAccID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelAcc"), "Header");
            }
            if (dsInvoice.Transaction[0].FKSeriesID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Series"), "Header");
            }
            blCheckEntryDate();

            // A billing head row with no head chosen is marked ModeForm 2. The filters in this
            // class read ModeForm 2 as excluded from sums, checks and posting.
            foreach (BrironexDataControls.DataSets.drBillingHead drBill in this.dsInvoice.BillingHeadDtl)
            {
                if (!(drBill.FKBillingHeadID > 0))
                {
                    drBill.ModeForm = 2;
                }
            }
            foreach (BrironexDataControls.DataSets.drDetail drDtl in this.dsInvoice.Detail.Rows)
            {

                // A row with no invoice is excluded unless FKInvoiceSrID is -1, so series -1 rows
                // stay live without an invoice. A row with an empty SeriesNo is excluded as well.
                if (drDtl.FKInvoiceID <= 0 && !(drDtl.FKInvoiceSrID == -1))
                {
                    drDtl["ModeForm"] = 2;
                }
                if ((string)drDtl["SeriesNo"] == "")
                {
                    drDtl["ModeForm"] = 2;
                }


                if (!((int)drDtl["ModeForm"] == 2))
                {
                    // The total does not depend on the current row, though it is recomputed for
                    // each one. It is the signed sum over all live rows, e.g. rows of 500 and 500
                    // plus a CrDr -1 row of 200 give 800.
                    TotAmt = GeneralClass.BrironexConvert.ToDecimal(dsInvoice.Detail.Compute("Sum(AmountCrDr)", " ModeForm <> 2"));
                    
                    // Each live row needs a positive sum of paid amount, rebate and interest. The
                    // message is added once for each row that fails.
                    if ((decimal)drDtl["PayRcptAmt"] + (decimal)drDtl["Rebate"] + (decimal)drDtl["Interest"] <= 0)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("FillReceRebInt"), "Detail");
                    }
                    // When no mode amount was typed, the whole total goes to the first ticked
                    // mode, in the order cash, card, cheque, net banking. Once one amount is set
                    // this no longer runs for later rows, and a total of 0 or less is left
                    // unassigned.
                    if (this.dsInvoice.Transaction[0].CashAmt + this.dsInvoice.Transaction[0].CreditCardAmt + this.dsInvoice.Transaction[0].ChequeAmt + this.dsInvoice.Transaction[0].NetBankingAmt == 0)
                    {
                        if (TotAmt > 0)
                        {
                            if (this.dsInvoice.Transaction[0].Cash) this.dsInvoice.Transaction[0].CashAmt = TotAmt;
                            else if (this.dsInvoice.Transaction[0].CreditCard) this.dsInvoice.Transaction[0].CreditCardAmt = TotAmt;
                            else if (this.dsInvoice.Transaction[0].Cheque) this.dsInvoice.Transaction[0].ChequeAmt = TotAmt;
                            else if (this.dsInvoice.Transaction[0].NetBanking) this.dsInvoice.Transaction[0].NetBankingAmt = TotAmt;
                        }
                    }
                    // Reads the first cell of the first table that uspGetPaymentDueAmt returns for
                    // this row's invoice series, invoice and serial. It is compared below with the
                    // row's split amount.
                    PaidAmt = BrironexConvert.ToDecimal(blGetDueAmount(drDtl.FKInvoiceSrID, drDtl.FKInvoiceID, BrironexConvert.ToInt64(drDtl["InvoiceSrNo"])).Tables[0].Rows[0][0]);
                    // Paid amount plus rebate; interest is not counted against the invoice.
                    SplitAmt = (decimal)drDtl["PayRcptAmt"] + (decimal)drDtl["Rebate"];
                    if (dsInvoice.Transaction.Rows.Count > 0)
                    {
                        // For a non-draft entry, or one through bank, the row's pPayRcptAmt and
                        // pRebate are subtracted. E.g. PayRcptAmt 800, pPayRcptAmt 600 and no
                        // rebate leaves 200 to check. For a draft not through bank, the full
                        // amount is checked.
                        if (!dsInvoice.Transaction[0].DraftMode || dsInvoice.Transaction[0].ThroughBank)
                            SplitAmt -= ((decimal)drDtl["pPayRcptAmt"] + (decimal)drDtl["pRebate"]);
                    }


                    // Only rows tied to an invoice are compared. The message is added when the
                    // amount read is less than the split amount, e.g. 150 against 200.
                    if (drDtl.FKInvoiceID != 0)
                    {
                        if (PaidAmt < SplitAmt)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DueLessGiven"), "Detail");
                        }
                    }
                }
            }
            // The remaining balance for the whole dataset, computed by the receipts class, drives
            // the next three checks.
            AdvAmt = objblReceipts.blCalculateBalanceAmount(dsInvoice);

            if (AdvAmt < 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("BalNtNeg"), "Detail");
            }
            // Balances of 0.1 or less pass the next two checks. Above that, a left-over amount is
            // refused when any live row has CrDr -1.
            if (AdvAmt > 0.1M)
            {
                if (dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 And CrDr = -1").Length > 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AdvNtAllowAdj"), "Detail");
                }
            }
            if (AdvAmt > 0.1M)
            {
                // A left-over amount is also refused when no party is set and the account group is
                // sundry creditors or sundry debtors.
                if (dsInvoice.Transaction[0].FKPartyID == 0 && (dsInvoice.Transaction[0].FKAccGrpID == objSystemDef.SundryCreditors || dsInvoice.Transaction[0].FKAccGrpID == objSystemDef.SundryDebtors))
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AdvAllowVend"), "Detail");
                }
            }
            // For cash entries only, the cash-in-hand balance at the entry's location is projected
            // with this entry. The result is a warning, not an error.
            if (this.dsInvoice.Transaction[0].Cash)
            {

                BrironexDataControls.DataSets.dsLedgerAccount dsLedgerAccount;
                BL.Account.blLedgerAccount objblLedgerAccount = new BL.Account.blLedgerAccount(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
                dsLedgerAccount = objblLedgerAccount.dsLedgerAccount;
                // Fills the dsLedgerAccount referenced just above.
                objblLedgerAccount.blGetAccDetailSingle(this.objSystemDef.AccCashInHand, this.dsInvoice.Transaction[0].FKLocationID);

                if (dsLedgerAccount.AccountDtl.Rows.Count > 0)
                {
                    decimal CurrBal = 0;
                    string CurrCD = "Cr";
                    CurrBal = dsLedgerAccount.AccountDtl[0].CurrBal;
                    CurrCD = dsLedgerAccount.AccountDtl[0].CurrBalCrDr;

                    // For an existing entry, the header's PaidAmt is backed out first: a Cr
                    // balance is reduced by it and a Dr balance increased.
                    if (this.dsInvoice.Transaction[0].PKInvID > 0)
                    {
                        if (CurrCD == "Cr")
                            CurrBal -= this.dsInvoice.Transaction[0].PaidAmt;
                        else
                            CurrBal += this.dsInvoice.Transaction[0].PaidAmt;
                    }

                    // After this step a positive CurrBal means a projected credit balance. E.g. Cr
                    // 1000 plus cash 300 gives 1300 and warns. Dr 1000 with cash 300 gives -(1000
                    // - 300) = -700 and passes, while Dr 200 with cash 300 gives 100 and warns.
                    if (CurrCD == "Cr")
                    {
                        CurrBal += this.dsInvoice.Transaction[0].CashAmt;
                    }
                    else
                    {
                        CurrBal = Decimal.MinusOne * (CurrBal - this.dsInvoice.Transaction[0].CashAmt);
                    }

                    if (CurrBal > 0)
                    {
                        blSetwrnMess(dsMessages, dsLedgerAccount.AccountDtl[0].Account + " - Account Balance is going negative", "Detail");
                    }
                }
            }
            // strError holds only what blCheckPayment returns. That text goes to the header
            // message, while the messages gathered above are returned.
            strError = strError + blCheckPayment();
            if (strError.Length > 0)
            {
                SetHeaderMsg(strError);
            }
            return dsMessages;
        }

        /// <summary>
        /// Lists PDC payments with no date range; the overload below passes FromDate and ToDate to
        /// the same procedure.
        /// </summary>
        public System.Data.DataSet blGetAllPDCPay()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspPDCPaymentGetAll", ConnectionString);
        }
        public System.Data.DataSet blGetAllPDCPay(DateTime FromDate, DateTime ToDate)
        {

            string[] param = { "FromDate", "ToDate" };
            object[] paramVal = { FromDate, ToDate };

            return SystemClass.GlobalConnection.GetDataSet("uspPDCPaymentGetAll", param, paramVal, ConnectionString);
        }

        /// <summary>
        /// The inherited posting hook returns true without posting anything.
        /// </summary>
        public override bool blPostingAccount(ref string ErrorMsg)
        {
            return true;
        }
        /// <summary>
        /// Builds voucher lines from dsPayment. The posting account, interest and each mode are
        /// posted at the series location. Live detail amounts at other locations are moved onto
        /// lines at their own locations, grouped by SeriesNo. With Post set, the voucher is also
        /// saved.
        /// </summary>
        private bool blPostingAccount(BrironexDataControls.DataSets.dsPurchase dsPayment, long AccountID, long FKSeriesID, long nUID, bool Post)
        {
            BL.CommonUI.blCrCardTypeMaster objblCrCardTypeMaster = new BL.CommonUI.blCrCardTypeMaster(ConnectionString, objSystemDef, objReturnTypes);
            BL.Account.blVouchers objblVouchers = new BL.Account.blVouchers(ConnectionString, objSystemDef, objReturnTypes);
            BL.Inventory.blTransactionSeries objblTranSeries = new BL.Inventory.blTransactionSeries(ConnectionString, objSystemDef, objReturnTypes);
            
            BrironexDataControls.DataSets.drDetail[] drPer;
            long PayRcptLocID = 0, PayRcptVouID = 0, PaySrvID = 0;
            long CashAcID, BankID, CCardID, PAccountID = 0;
            string trnRef = "";
            bool AutoVerify = false;
            decimal CashAmt = 0.00M, ChequeAmt = 0.00M, CCAmt = 0.00M, TotalAmt = 0.00M, Interest = 0.00M, rebateAmt = 0.00M;
            decimal partyPayAmt = 0.00M, partyIntAmt = 0.00M, partyRebAmt = 0.00M;
            decimal spayrcptAmt = 0.00M, sIntAmt = 0.00M, sRecamt = 0.00M;
            
            string strRefNoIvno = "";
            BrironexDataControls.DataSets.dsTransactionSeries dsTransactionSeries = objblTranSeries.dsTranSeries;


            // Lines not tied to another location are posted at this series location.
            objblTranSeries.blGetUniqueData(FKSeriesID, SystemClass.General.FormMode.Edit);// to get locationID from series master
            PayRcptLocID = dsTransactionSeries.Series_Mas[0].FKLocationID;
            // Builds the narration suffix from each live row's invoice number and date, e.g. "INV1
            // Dated ..., INV2 Dated ...". The date uses entry 6 of GetDateTimeFormats, with
            // hyphens turned into spaces.
            foreach (BrironexDataControls.DataSets.drDetail drDtlrow in dsPayment.Detail.Rows)
            {
                if (!((int)drDtlrow["ModeForm"] == 2))
                    strRefNoIvno = strRefNoIvno + drDtlrow["InvoiceNo"]?.ToString() + " Dated " + GeneralClass.BrironexConvert.ToDateTime(drDtlrow["InvoiceDate"]).GetDateTimeFormats()[6].ToString().Replace("-", " ") + ", "; 
            }
            if (strRefNoIvno != "")
            {
                // Cuts the trailing ", " left by the loop.
                strRefNoIvno = " Against Invoice No.(s) " + strRefNoIvno.Substring(0, strRefNoIvno.Length - 2);
            }
            // With Post set, the stored entry is loaded into a separate blPayment, and
            // PayRcptVouID starts from dsPayment's EntryNo until the save below replaces it.
            if (Post)
            {
                BL.Purchase.blPayment bl = new BL.Purchase.blPayment(ConnectionString, objSystemDef, objReturnTypes);
                BrironexDataControls.DataSets.dtTransaction Transaction = bl.dsInvoice.Transaction;
                bl.blGetData(FKSeriesID, nUID, SystemClass.General.FormMode.Edit, false);
                PayRcptVouID = dsPayment.Transaction[0].EntryNo;
            }

            // The header narration gives the posting account, the vendor receipt number and date,
            // the cheque number and date for cheque entries only, and then the invoice list.
            trnRef = "Paid To " + dsPayment.Transaction[0].PostingAccount +
            " Against Vendor Receipt No. " + dsPayment.Transaction[0].RefNo +
            " Dated " + BrironexConvert.ToDateTime(dsPayment.Transaction[0].RefDate).GetDateTimeFormats()[6].ToString().Replace("-", " ") +
            (dsPayment.Transaction[0].Cheque ? " Cheque No " + dsPayment.Transaction[0].ChequeNo +  " Dated " + BrironexConvert.ToDateTime(dsPayment.Transaction[0].ChequeDate).GetDateTimeFormats()[6].ToString().Replace("-", " ") : "") + strRefNoIvno;

            // Remarks are appended only when they are not blank.
            if (!(dsPayment.Transaction[0].Remarks.Trim().Length == 0))
            {
                trnRef = trnRef + " " + dsPayment.Transaction[0].Remarks;
            }
            AutoVerify = dsTransactionSeries.Series_Mas[0].AutoVerify;


            // Set as a column default before CreateVoucherTrnRow, so voucher detail rows added
            // from here on start with the series location.
            dsPayment.VoucherDtl.FKLocationIDColumn.DefaultValue = PayRcptLocID;
            objblVouchers.CreateVoucherTrnRow(dsPayment, trnRef, AutoVerify, TranAlias);

            // The line narrations stay empty; the full text goes only on the voucher header row.
            trnRef = "";

            CashAcID = objSystemDef.AccCashInHand;

            BankID = dsPayment.Transaction[0].FKBankPostID;
            CCAmt = dsPayment.Transaction[0].CreditCardAmt;
            ChequeAmt = dsPayment.Transaction[0].ChequeAmt;
            CashAmt = dsPayment.Transaction[0].CashAmt;
            rebateAmt = dsPayment.Transaction[0].Rebate;
            Interest = dsPayment.Transaction[0].Interest;

            // Net amount for the posting account before other-location parts are removed: modes
            // plus rebate less interest. E.g. cash 700, cheque 300, rebate 50 and interest 20 give
            // 1030.
            TotalAmt = CashAmt + ChequeAmt + CCAmt + rebateAmt - Interest;
            PAccountID = AccountID;

            // Live rows whose location differs from the series location. Their paid, interest and
            // rebate sums are taken off the series-location figures below, e.g. 400 paid elsewhere
            // turns TotalAmt 1030 into 630.
            drPer = dsPayment.Detail.GetSelectedRows("FKLocationID <> " + PayRcptLocID.ToString() + "And ModeForm <> 2 ");
            spayrcptAmt = GeneralClass.BrironexConvert.ToDecimal(dsPayment.Detail.Compute(" Sum(PayRcptAmt) ", "FKLocationID <> " + PayRcptLocID.ToString() + "And ModeForm <> 2 "));
            sIntAmt = GeneralClass.BrironexConvert.ToDecimal(dsPayment.Detail.Compute(" Sum(Interest)", "FKLocationID <> " + PayRcptLocID.ToString() + "And ModeForm <> 2 "));
            sRecamt = GeneralClass.BrironexConvert.ToDecimal(dsPayment.Detail.Compute("Sum(Rebate)", "FKLocationID <> " + PayRcptLocID.ToString() + "And ModeForm <> 2 "));

            TotalAmt -= spayrcptAmt;
            Interest -= sIntAmt;
            rebateAmt -= sRecamt;

            // The posting account line carries minus TotalAmt. Interest lines are negative too,
            // while the mode and rebate lines further down are positive.
            objblVouchers.VoucherEntry(ref dsPayment, PAccountID, Decimal.MinusOne * TotalAmt, trnRef, PayRcptLocID);
            if (Interest > 0)
                objblVouchers.VoucherEntry(ref dsPayment, objSystemDef.AccPayInterest, Interest * Decimal.MinusOne, trnRef, PayRcptLocID);

            if (drPer.Length > 0)
            {
                List<string> postedSeries = new List<string>();
                foreach (BrironexDataControls.DataSets.drDetail drDtl in dsPayment.Detail.Rows)
                {
                    // The cast expects FKLocationID to hold an Int64 value.
                    PaySrvID = (long)drDtl["FKLocationID"];

                    if (!(PaySrvID == PayRcptLocID) && (int)drDtl["ModeForm"] != 2 && !postedSeries.Contains(drDtl["SeriesNo"].ToString()))
                    {
                        postedSeries.Add(drDtl["SeriesNo"].ToString());
                        // The sums are taken per SeriesNo, not per location. Each series is
                        // posted once, from its first live row at another location.
                        partyPayAmt = GeneralClass.BrironexConvert.ToDecimal(dsPayment.Detail.Compute(" Sum(PayRcptAmt)", "SeriesNo = '" + drDtl["SeriesNo"].ToString() + "' And ModeForm <> 2 "));
                        partyIntAmt = GeneralClass.BrironexConvert.ToDecimal(dsPayment.Detail.Compute("Sum(Interest)", "SeriesNo = '" + drDtl["SeriesNo"].ToString() + "' And ModeForm <> 2 "));
                        partyRebAmt = GeneralClass.BrironexConvert.ToDecimal(dsPayment.Detail.Compute(" Sum(Rebate)", "SeriesNo = '" + drDtl["SeriesNo"].ToString() + "' And ModeForm <> 2 "));


                        // Each series line goes to the row's own location, PaySrvID, with the same
                        // signs used at the series location.
                        objblVouchers.VoucherEntry(ref dsPayment, PAccountID, Decimal.MinusOne * partyPayAmt, trnRef, PaySrvID);
                        if (partyIntAmt > 0)
                            objblVouchers.VoucherEntry(ref dsPayment, objSystemDef.AccPayInterest, Decimal.MinusOne * partyIntAmt, trnRef, PaySrvID);
                        // Rebate at another location posts to the payment rebate account at that
                        // location, as rebate at the receipt location does.
                        if (partyRebAmt > 0.1M)
                            objblVouchers.VoucherEntry(ref dsPayment, objSystemDef.AccPayRebate, partyRebAmt, trnRef, PaySrvID);

                    }
                }
            }
            // Each mode line is added only above 0.1, so amounts of 0.1 or less give no line.
            // Cheque amounts post to the header's FKBankPostID.
            if (ChequeAmt > .1M)
                objblVouchers.VoucherEntry(ref dsPayment, BankID, ChequeAmt, trnRef, PayRcptLocID);
            if (CCAmt > .1M)
            {
                // Card amounts post to the posting account of the chosen card type, looked up when
                // the line is built.
                objblCrCardTypeMaster.blGetUniqueData(dsPayment.Transaction[0].FKBankCreditCardID, SystemClass.General.FormMode.Edit);
                CCardID = objblCrCardTypeMaster.dsCreditCardType.CreditCardType_Mas[0].FKPostingID;
                objblVouchers.VoucherEntry(ref dsPayment, CCardID, CCAmt, trnRef, PayRcptLocID);
            }
            if (CashAmt > 0.1M)
                objblVouchers.VoucherEntry(ref dsPayment, CashAcID, CashAmt, trnRef, PayRcptLocID);
            if (rebateAmt > 0.1M)
                objblVouchers.VoucherEntry(ref dsPayment, objSystemDef.AccPayRebate, rebateAmt, trnRef, PayRcptLocID);
            objblVouchers.CheckVoucherAmt(dsPayment);
            // The header amount is the sum of the live positive lines, one side of the voucher.
            // E.g. lines -1030, -20, 700, 300 and 50 give 1050.
            dsPayment.VoucherTrn[0].VoucherAmt = GeneralClass.BrironexConvert.ToDecimal(dsPayment.VoucherDtl.Compute("Sum(VoucherAmt)", " ModeForm <> 2 And VoucherAmt>0"));

            if (Post)
            {
                // Only with Post is the voucher saved. The method returns true on every path that
                // reaches its end.
                PayRcptVouID = objblVouchers.blVoucherMasAddUpd(dsPayment);
            }
            return true;

        }
        /// <summary>
        /// nUID is sent as PurchaseInvID. blValidData passes a detail row's invoice series, invoice
        /// ID and invoice serial, then reads the first cell of the first table.
        /// </summary>
        public System.Data.DataSet blGetDueAmount(long FKSeriesID, long nUID, long Srno)
        {
            string[] param = { "FKSeriesID", "PurchaseInvID", "Srno" };
            object[] paramVal = { FKSeriesID, nUID, Srno };

            return SystemClass.GlobalConnection.GetDataSet("uspGetPaymentDueAmt", param, paramVal, ConnectionString);

        }

        /// <summary>
        /// The result comes from the output object filled by the call; the returned DataSet is not
        /// kept.
        /// </summary>
        public bool blAdjustPaymentDtl(bool IncCrNote, DateTime AsOnDate, long LocationID, string strFilterSeries, long FKPartyID)
        {
            object outObj = null;
            string[] param = { "ToDate", "LocationID", "strFilterSeries", "FKPartyID" };
            object[] paramVal = { AsOnDate, LocationID, strFilterSeries, FKPartyID };
            SystemClass.GlobalConnection.GetDataSet("uspPaymentAdjustDtl", param, paramVal
            , ref outObj, ConnectionString);
            return GeneralClass.BrironexConvert.ToBoolean(outObj);

        }

        /// <summary>
        /// With PKID above 0, the stored entry is loaded into dsInvoice and each table is
        /// serialized to JSON and mapped by position: 0 header, 1 detail, 5 billing heads, 19 cost
        /// centres. Other tables are ignored, so changing the table order changes what lands where.
        /// Otherwise a new model gets creation data and today's date.
        /// </summary>
        public override object blGetData(long FKSeriesID, long PKID)
        {
            ReceiptPaymentModel objModel = new ReceiptPaymentModel();

            string sHeading;
            if (PKID > 0)
            {
                objModel.ModeForm = (int)SystemClass.General.FormMode.Edit;
                blGetData(FKSeriesID, PKID, SystemClass.General.FormMode.Edit, false);
                blGetSetSeriesInfo(FKSeriesID);

                int iIndx = 0;
                foreach (DataTable dt in dsInvoice.Tables)
                {
                    string jsonResult = JsonConvert.SerializeObject(dt);
                    if (!string.IsNullOrEmpty(jsonResult.ToString()))
                    {
                        switch (iIndx)
                        {
                            case 0:
                                // The header table serializes as a JSON array. Its first row
                                // becomes the model.
                                List<ReceiptPaymentModel> headers = BrironexJsonConvert.DeserializeObject<List<ReceiptPaymentModel>>(jsonResult);
                                { objModel = (headers != null && headers.Count > 0) ? headers[0] : objModel; }
                                objModel.PKID = objModel.PKInvID;
                                objModel.IsPDCApplied = objModel.ThroughBank;
                                break;
                            case 1:
                                objModel.TransDetail = BrironexJsonConvert.DeserializeObject<List<RcptPayDetailModel>>(jsonResult);
                                if (objModel.TransDetail != null)
                                {
                                    foreach (RcptPayDetailModel dr in objModel.TransDetail)
                                    {
                                        // SeriesNoDesc keeps the text before the first space, e.g.
                                        // "PI 12" gives "PI".
                                        string[] args = dr.SeriesNo.Split(' ');
                                        dr.SeriesNoDesc = args[0].Trim();
                                        dr.DueAmt = dr.CreditAmt; // partial Payment
                                        // The Link fields copy the row's own ID, series and
                                        // serial, and the Linked fields copy the invoice's.
                                        dr.FKLinkID = dr.ID;
                                        dr.FKLinkSrID = dr.FKSeriesID;
                                        dr.LinkSrNo = dr.SrNo;
                                        dr.FKLinkedID = dr.FKInvoiceID;
                                        dr.FKLinkedSrID = dr.FKInvoiceSrID;
                                        dr.LinkedSrNo = dr.InvoiceSrNo;
                                    }
                                }
                                break;
                            case 5:
                                objModel.BillingHeadDtl = BrironexJsonConvert.DeserializeObject<List<BillingHeadDtlModel>>(jsonResult);
                                break;
                            case 19:
                                objModel.dtCostCenter = BrironexJsonConvert.DeserializeObject<List<CostCenterDtlModel>>(jsonResult);
                                break;
                        }
                    }
                    iIndx += 1;
                }
            }
            else
            {
                objModel.CreationDate = System.DateTime.Now;
                objModel.CreatedByUser = objSystemDef.UserName;
                objModel.FKUserID = objSystemDef.UserID;
                objModel.ModeForm = (int)SystemClass.General.FormMode.ADD;
                objModel.EntryDate = System.DateTime.Now.Date;
            }

            // These settings apply to new and existing entries alike.
            objModel.UploadImageHeight = objSystemDef.UploadImageHeight;
            objModel.UploadImageWidth = objSystemDef.UploadImageWidth;
            objModel.RestSeries = objSystemDef.RestrictedSeries;
            objModel.DefSeries = objSystemDef.DefaultSeries;
            objModel.AmountRoundOfFactor = objSystemDef.AmountRoundOfFactor;

            SetExtProperties(objModel.ExtProperties);


            // Buttons and rights use ModeForm and, for a loaded entry, its status, draft flag and
            // ID. The heading is passed by ref and written back.
            SetDefaultButtons(objModel.EditRights, objModel.ModeForm);

            sHeading = objModel.FormHeading;
            SetUserRights(objModel.ExtProperties, objModel.EditRights, objModel.ModeForm, objModel.TrnStatus, objModel.DraftMode, objModel.PKID, ref sHeading);
            objModel.FormHeading = sHeading;
            // The print format file is chosen by the model's series.
            objModel.PrintReportName = SetPrintFormatFileName(objModel.FKSeriesID);
            return objModel;
        }
    }


}
