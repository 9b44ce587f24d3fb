/*
 * Holds the business rules for receipt entries on top of blTran. It builds the receipt dataset,
 * sets its tags and the stored procedure names, and defines column captions, defaults and computed
 * expressions. blValidData checks a receipt before it is saved. Receipt rows without a posting
 * account are flagged with Points = 2 and skipped. Each remaining row is checked for its payment
 * mode, and the amount adjusted against invoices or credit notes is checked through
 * uspGetRcptDueAmt and blCalculateBalanceAmount. Validation errors and warnings go into
 * dsMessages, which is returned.
 */
using System;
using System.Data;
using SystemClass;
using BrironexDataControls;
using GeneralClass;
using System.Transactions;

namespace BL.Receivable
{
    internal class blReceiptEntry : BL.Main.blTran
    {
        /// <summary>
        /// Both constructors run SetDefaults, so dsInvoice always exists before any other member is
        /// used.
        /// </summary>
        public blReceiptEntry()
        {
            this.SetDefaults();
        }
        public blReceiptEntry(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            this.SetDefaults();
        }
        private void SetDefaults()
        {
            // Creates a new receipt dataset each time, replacing any previous one. The extended
            // properties are stored on the dataset for other code to read.
            dsInvoice = new BrironexDataControls.DataSets.dsReceiptEntry();
            dsInvoice.ExtendedProperties["TranAlias"] = "RCPH";
            dsInvoice.ExtendedProperties["Tag"] = 330;
            dsInvoice.ExtendedProperties["TranType"] = 'R';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            // Runs last, after dsInvoice and its extended properties are set.
            blSetProperties();
        }
        public override void blSetBaseProperties()
        {
            // Stored procedure and table names for the receipt header, used by the base
            // transaction class for get, save, delete, cancel, list and reference checks.
            GetDataSP = "uspRcptHdrGet";
            GetIDListSP = "uspRcptHdrGetIDList";
            SaveDataSP = "uspRcptHdrAddUpd";
            TranTableName = "tblRcptHdr_Trn";
            DeleteDataSP = "uspRcptHdrDelete";
            CheckRefrencesSP = "uspRcptHdrGetChequeDeposit";
            UniqueColumn = "PKRcptHdrID";
            CancelDataSP = "uspRcptHdrConvertToDraft";
            GetDataForListSP = "uspRcptHdrGetAll";
            GetPartyDetailSP = "uspGetCustomerInfo";
        }
        public override void blPostSetProperties()
        {
            #region Column Names
            // Points defaults to 0. blValidData uses the value 2 to flag rows that have no posting
            // account and are skipped.
            dsInvoice.ReceiptEntry.PointsColumn.DefaultValue = 0;
            dsInvoice.ReceiptEntry.PointsColumn.Caption = "Points/N";
            dsInvoice.ReceiptEntry.GRNoColumn.Caption = "Invoice No.";
            dsInvoice.ReceiptEntry.GRDateColumn.Caption = "Invoice Date";
            dsInvoice.ReceiptEntry.ThroughBankColumn.Caption = "PDC";
            dsInvoice.ReceiptEntry.PermitNoColumn.Caption = "Adjustment";
            dsInvoice.ReceiptEntry.RemarksColumn.Caption = "Narration";

            // The default for Basisof on a new transaction comes from the system setting
            // CustSelectInRcpt.
            dsInvoice.Transaction.BasisofColumn.DefaultValue = objSystemDef.CustSelectInRcpt;
            dsInvoice.Detail.RebateColumn.Caption = "Rebate";
            dsInvoice.Detail.InterestColumn.Caption = "Interest";
            dsInvoice.Detail.PayRcptAmtColumn.Caption = "PayRcptAmt";
            dsInvoice.Detail.pRebateColumn.Caption = "pRebate/N";
            dsInvoice.Detail.pInterestColumn.Caption = "pInterest/N";
            dsInvoice.Detail.pPayRcptAmtColumn.Caption = "pPayRcptAmt";
            dsInvoice.Detail.CrDrColumn.Caption = "CrDr";
            dsInvoice.Detail.AmountCrDrColumn.Caption = "AmountCrDr";
            dsInvoice.Detail.AmountColumn.Caption = "Amount";
            dsInvoice.Detail.SeriesNoColumn.Caption = "SeriesNo";
            dsInvoice.Detail.EntryDateColumn.Caption = "Entry Date";
            dsInvoice.Detail.FKPartyIDColumn.Caption = "FKPartyID/N";
            dsInvoice.Detail.CreditAmtColumn.Caption = "Due Amount";
            dsInvoice.Detail.NetAmtColumn.Caption = "Net Amount/N";
            dsInvoice.Detail.DueQtyColumn.Caption = "DueQty/N";
            // Amount adds PayRcptAmt and Interest, treating nulls as 0. For example, 500 and 20
            // give 520. AmountCrDr gives it a sign from CrDr, which counts as 1 when null, so CrDr
            // = -1 turns 520 into -520. blCalculateBalanceAmount sums these values.
            dsInvoice.Detail.AmountColumn.Expression = "IsNull(PayRcptAmt,0)  + IsNull(Interest,0)";
            dsInvoice.Detail.AmountCrDrColumn.Expression = "IsNull(Amount,0) * IsNull(CrDr,1)";
            #endregion Column Names
        }
        public DataSet blGetAllRcptHdr(string[] ParamName, object[] ParamValues)
        {
            DataSet ds = new DataSet();
            // Calls the same procedure that is named as GetDataForListSP, with the caller's
            // parameter names and values.
            ds = SystemClass.GlobalConnection.GetDataSet("uspRcptHdrGetAll", ParamName, ParamValues, ConnectionString);
            return ds;
        }
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            //Common to all transactions
            string strIncomplete = "";
            // Messages are rebuilt on every call, so earlier results never carry over.
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            // Commits pending edits on the receipt rows. Changes made later in this method, such
            // as the Points flags, stay pending.
            dsInvoice.ReceiptEntry.AcceptChanges();
            //Header Validations begin
            if (dsInvoice.Transaction[0].FKSeriesID == 0)
            {
                // A missing series is recorded, but validation goes on so that all problems are
                // collected in one pass.
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Series"), "Header");
            }
            //check the entry date
            blCheckEntryDate();

            //Detail Validations begin
            foreach (BrironexDataControls.DataSets.drTransaction dr in dsInvoice.ReceiptEntry.Rows)
            {
                // The skip flag is worked out again on every validation. A row with no posting
                // account gets Points = 2, and a row flagged earlier that now has an account goes
                // back to 0.
                if (!(dr.FKPostAccID > 0))
                {
                    dr.Points = 2;
                }
                else if (dr.Points == 2)
                {
                    dr.Points = 0;
                }
            }
            // Only rows that are not skipped take part in the checks below.
            BrironexDataControls.DataSets.drTransaction[] drs = (BrironexDataControls.DataSets.drTransaction[])dsInvoice.ReceiptEntry.Select("Points <> 2");
            if (drs.Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("EntOneDtl"), "Detail");
            }

            // TotDueAmt and BalForAdjInRcpt are reused for each row. _ThroughBank is set only
            // once, when a cheque's bank account is missing, and it is reported once at the end.
            Decimal TotDueAmt = 0, BalForAdjInRcpt = 0;
            string _ThroughBank = "";
            foreach (BrironexDataControls.DataSets.drTransaction dr in drs)
            {
                strIncomplete = "";
                // The row number is counted over the whole table, not only over drs, so messages
                // point to the row's place in the grid.
                int iRowNo = dsInvoice.ReceiptEntry.Rows.IndexOf(dr) + 1;
                if (dr.Points != 2)
                {
                    if (!(dr.FKSeriesID > 0))
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SeriesForRowNo"), "Detail");
                    }
                    // Modes are tested in the order cash, cheque, credit card, and only the first
                    // true one applies. The number fields of the other modes are cleared. A row
                    // with cash 0 and rebate 0 fails here.
                    if (dr.Cash == true)
                    {
                        if (dr.ChequeNo.ToString().Trim().Length > 0) { dr.ChequeNo = ""; }
                        if (dr.CreditCardNo.ToString().Trim().Length > 0) { dr.CreditCardNo = ""; }
                        if (dr.CashAmt + dr.Rebate <= 0)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AmtNtValRow", BrironexConvert.ToString(iRowNo)), "Detail");
                        }
                    }
                    else if (dr.Cheque == true)
                    {
                        if (dr.CreditCardNo.ToString().Trim().Length > 0) { dr.CreditCardNo = ""; }
                        // Missing fields are gathered as a comma-prefixed list, such as ",Cheque
                        // No ,Bank ". Below, the leading comma is cut off to give "Cheque No ,Bank
                        // " for the message.
                        if (dr.ChequeAmt + dr.Rebate <= 0) { strIncomplete = strIncomplete + ",Cheque Amount "; }
                        if (dr.ChequeNo.ToString().Trim().Length == 0) { strIncomplete = strIncomplete + ",Cheque No "; }
                        if (dr["ChequeDate"] == DBNull.Value) { strIncomplete = strIncomplete + ",Date "; }
                        if (dr.FKBankChequeID <= 0) { strIncomplete = strIncomplete + ",Bank "; }
                        if (strIncomplete != "" && strIncomplete.Substring(0, 1) == ",")
                        {
                            strIncomplete = strIncomplete.Substring(1, strIncomplete.Length - 1);
                        }
                        // This applies to cheque rows not marked PDC when the row or header bank
                        // posting account is 0. If both are 0, the missing account is recorded. If
                        // only the header's is 0, the header takes the row's account. For example,
                        // row 12 with header 0 makes the header 12.
                        if (dr.ThroughBank == false && (dr.FKBankPostID == 0 || dsInvoice.Transaction[0].FKBankPostID == 0) && _ThroughBank == "")
                        {
                            if (dr.FKBankPostID == 0 && dsInvoice.Transaction[0].FKBankPostID == 0)
                                _ThroughBank = "Empty Cheque Bank Account";
                            else if (dsInvoice.Transaction[0].FKBankPostID == 0)
                                dsInvoice.Transaction[0].FKBankPostID = dr.FKBankPostID;
                        }
                        // The row then takes the header's bank account, unless its remarks contain
                        // "Cheque Deposit". For example, a row with 0 and a header with 7 ends
                        // with 7. Once a missing account is recorded, later rows are no longer
                        // overwritten.
                        if (dr.ThroughBank == false && _ThroughBank == "" && !dr.Remarks.Contains("Cheque Deposit")) { dr.FKBankPostID = dsInvoice.Transaction[0].FKBankPostID; }
                        if (dr.ChequeNo != "")
                        {
                            // A non-empty result from the cheque number check is added as a
                            // warning, not an error, so it alone does not stop the row.
                            string strMessage = blValidateCehqueNo(dr.PKInvID, dr.FKSeriesID, dr.FKBankChequeID, dr.ChequeNo);
                            if (strMessage != "") { this.blSetwrnMess(dsMessages, strMessage, "Detail"); }
                        }
                        if (strIncomplete.Length > 0)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NtValRowNo", strIncomplete, BrironexConvert.ToString(iRowNo)), "Detail");
                        }
                    }
                    else if (dr.CreditCard == true)
                    {
                        if (dr.ChequeNo.ToString().Trim().Length > 0) { dr.ChequeNo = ""; }
                        if (dr.CreditCardAmt + dr.Rebate <= 0) { strIncomplete = strIncomplete + ",CreditCard Amount "; }
                        if (dr.CreditCardNo.ToString().Trim().Length == 0) { strIncomplete = strIncomplete + ",CreditCard No "; }
                        if (dr["CreditCardDate"] == DBNull.Value) { strIncomplete = strIncomplete + ",Date "; }
                        if (dr.FKBankCreditCardID <= 0) { strIncomplete = strIncomplete + ",CreditCard Type "; }
                        if (strIncomplete != "" && strIncomplete.Substring(0, 1) == ",")
                        {
                            strIncomplete = strIncomplete.Substring(1, strIncomplete.Length - 1);
                        }
                        if (strIncomplete.Length > 0)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NtValRowNo", strIncomplete, BrironexConvert.ToString(iRowNo)), "Detail");
                        }
                    }
                    // Interest may not be more than NetAmt plus Rebate. For example, NetAmt 100,
                    // Rebate 0 and Interest 150 give an error.
                    if (BrironexConvert.ToDecimal(dr.NetAmt + dr.Rebate) < dr.Interest)
                    { blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AmtNtValRow", BrironexConvert.ToString(iRowNo)), "Detail"); }

                    #region Setting for Adjinrcpt
                    // The system setting chooses between two checks. The first compares against a
                    // single credit note. The second compares against several invoice lines in
                    // Detail.
                    if (!objSystemDef.MultiAdjInRCPH)
                    {
                        if (dr.FKCrNoteID > 0)
                        {
                            string[] CkParam = { "SalesInvID", "SeriesID", "SrNo" };
                            object[] CkValue = { dr.FKCrNoteID, dr.FKCrNoteSrID, 1 };
                            // Gets the amount still due on the linked credit note, always with
                            // SrNo 1.
                            TotDueAmt = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetRcptDueAmt", CkParam, CkValue, ConnectionString));
                            Decimal NetAmt = dr.NetAmt + dr.Rebate;
                            // When the header is saved (not draft) or marked PDC, the row's BalAmt
                            // is taken off first. For example, NetAmt 400 and BalAmt 150 give 250,
                            // which passes against a due amount of 300.
                            if (((System.Data.DataTable)dsInvoice.Transaction).Rows.Count > 0 && (dsInvoice.Transaction[0].DraftMode == false || dsInvoice.Transaction[0].ThroughBank == true))
                            {
                                NetAmt = NetAmt - dr.BalAmt;
                            }
                            if (TotDueAmt < NetAmt)
                            {
                                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DueLessGiven"), "Detail");
                            }
                        }
                    }
                    else
                    {
                        // Detail rows belong to this receipt row when their SrNo equals the row's
                        // NoOfCases. Rows with ModeForm 2 are left out.
                        DataRow[] dr2 = dsInvoice.Detail.Select("SrNo=" + BrironexConvert.ToInt64(dr["NoOfCases"]).ToString() + " And ModeForm<>2");
                        if (dr2.Length > 0)
                        {
                            decimal TransDueAmt;
                            TransDueAmt = 0;
                            decimal TransRebAmt;
                            TransRebAmt = 0;
                            foreach (DataRow r in dr2)
                            {
                                Decimal PayRcptNetAmt = 0;
                                // Lines with no invoice are set to ModeForm 2, which removes them
                                // from the sums in blCalculateBalanceAmount.
                                if (BrironexConvert.ToInt64(r["FKInvoiceID"]) > 0)
                                {
                                    if ((decimal)r["PayRcptAmt"] + (decimal)r["Rebate"] + (decimal)r["Interest"] <= 0)
                                    {
                                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("FillReceRebInt"), "Detail");
                                    }
                                    string[] CkParam = { "SalesInvID", "SeriesID", "SrNo" };
                                    object[] CkValue = { r["FKInvoiceID"], r["FKInvoiceSrID"], r["InvoiceSrNo"] };
                                    TotDueAmt = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetRcptDueAmt", CkParam, CkValue, ConnectionString));
                                    // Compares the amount applied to the invoice with what is due.
                                    // On a saved header, the stored pPayRcptAmt and pRebate are
                                    // taken off first. For example, 200 + 10 - (150 + 10) = 50 is
                                    // checked against the due amount.
                                    PayRcptNetAmt = (decimal)r["PayRcptAmt"] + (decimal)r["Rebate"];
                                    TransDueAmt = TransDueAmt + (decimal)r["PayRcptAmt"];
                                    TransRebAmt = TransRebAmt + (decimal)r["Rebate"];
                                    if (((System.Data.DataTable)dsInvoice.Transaction).Rows.Count > 0 && dsInvoice.Transaction[0].DraftMode == false)
                                    {
                                        PayRcptNetAmt = PayRcptNetAmt - ((decimal)r["pPayRcptAmt"] + (decimal)r["pRebate"]);
                                    }

                                    if (TotDueAmt < PayRcptNetAmt)
                                    {
                                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DueLessGiven"), "Adjustment");
                                    }
                                }
                                else
                                {
                                    r["ModeForm"] = 2;
                                }
                            }
                            // The line sums can overwrite this row's Rebate and Interest, and the
                            // row's TotalAmt is set. A negative balance means more was applied
                            // than was received.
                            BalForAdjInRcpt = blCalculateBalanceAmount(dsInvoice.Detail, dr);
                            if (BalForAdjInRcpt < 0)
                            {
                                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("BalNtNeg"), "Adjustment");
                            }
                        }
                    }
                    #endregion Setting for Adjinrcpt
                }
            }
            // Produces one header message, however many rows lacked a bank account.
            if (_ThroughBank != "")
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Cheque Bank Account"), "Header");
            }
            return dsMessages;
        }
        public override bool blPostingAccount(ref string ErrorMsg)
        {
            // Always accepts, so this transaction has no posting account check.
            return true;
        }
        public DataSet blGetDueBillByNo(char AccSelectionBy, long FKID, string InvoiceNo)
        {
            string[] ParamName = { "AccSelectionBy", "FKID", "InvoiceNo" };
            object[] ParamValues = { AccSelectionBy, FKID, InvoiceNo };
            // Passes the three arguments straight to uspGetDueBillByNo and returns its result.
            return SystemClass.GlobalConnection.GetDataSet("uspGetDueBillByNo", ParamName, ParamValues, this.ConnectionString);
        }
        /// <summary>
        /// Sums Interest and Rebate of the linked Detail lines (SrNo = NoOfCases, ModeForm not 2).
        /// A positive sum overwrites the row's own value, while a zero sum keeps it. It returns
        /// TotalAmt + Rebate - Interest - (Sum(AmountCrDr) + Sum(Rebate) - Sum(Interest)). For
        /// example, take cash 1000 and one line with PayRcptAmt 900, Interest 20, Rebate 30 and
        /// CrDr 1. Then TotalAmt is 1000, the row side is 1010, the lines give 930, and the result
        /// is 80.
        /// </summary>
        public decimal blCalculateBalanceAmount(BrironexDataControls.DataSets.dtDetail Detail, BrironexDataControls.DataSets.drTransaction dr)
        {
            decimal bal = 0.00m, drs = 0.00m, Int = 0.00m, Reb = 0.00m;
            Int = BrironexConvert.ToDecimal(Detail.Compute("Sum(Interest)", " ModeForm <> 2 And SrNo=" + dr["NoOfCases"]));
            Reb = BrironexConvert.ToDecimal(Detail.Compute("Sum(Rebate)", " ModeForm <> 2 And SrNo=" + dr["NoOfCases"]));
            if (Reb > 0.00m)
            {
                dr.Rebate = Reb;
            }
            if (Int > 0.00m)
            {
                dr.Interest = Int;
            }
            // TotalAmt holds only the amounts received plus AddLessAmt, without rebate or
            // interest.
            drs = dr.CashAmt + dr.CreditCardAmt + dr.ChequeAmt + dr.AddLessAmt;
            dr.TotalAmt = drs;
            drs = drs + dr.Rebate - dr.Interest;
            bal = BrironexConvert.ToDecimal(Detail.Compute("Sum(AmountCrDr)+Sum(Rebate)-Sum(Interest)", " ModeForm <> 2 And SrNo=" + dr["NoOfCases"]));
            drs = drs - bal;
            return drs;
        }
        public decimal GetRcptDueAmt(long SalesInvID, long SeriesID)
        {
            // Same due amount query as in blValidData, with SrNo fixed at 1.
            string[] ParamName = { "SalesInvID", "SeriesID", "SrNo" };
            object[] ParamValues = { SalesInvID, SeriesID, 1 };
            return BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetRcptDueAmt", ParamName, ParamValues, ConnectionString));
        }
    }
}
