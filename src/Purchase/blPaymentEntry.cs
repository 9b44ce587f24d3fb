/*
 * Payment entries against vendors are set up and checked here, on top of the shared transaction
 * base. Construction builds a receipt-style dataset, tags it with transaction properties and calls
 * blSetProperties. The two overrides supply the payment stored procedure names, the column
 * captions and the computed column expressions. blValidData walks the receipt rows, normalizes
 * each one by payment mode and collects every problem into a dsMessage instead of stopping at the
 * first. In the multi-adjustment setting it relies on blCalculateBalanceAmount, which reads detail
 * lines linked by SrNo to the row's NoOfCases value, and due amounts come from uspGetPaymentDueAmt
 * in both adjustment paths and in GetPayDueAmt.
 */
using GeneralClass;
using BrironexDataControls.DataSets;
using System;
using System.Data;
using SystemClass;

namespace BL.Purchase
{
    class blPaymentEntry :BL.Main.blTran
    {
        #region Constructor
        /// <summary>
        /// Both constructors differ only in which base constructor runs; each ends in SetDefaults,
        /// so every instance gets the same dataset and properties.
        /// </summary>
        public blPaymentEntry() : base()
        {
            SetDefaults();
        }

        public blPaymentEntry(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion

        #region Set Defaults
        /// <summary>
        /// A fresh dsReceiptEntry replaces whatever dsInvoice held, so the receipt-style tables and
        /// the extended properties below are in place before blSetProperties is called.
        /// </summary>
        private void SetDefaults()
        {
            dsInvoice = new dsReceiptEntry();
            dsInvoice.ExtendedProperties["TranAlias"] = "PYMH";
            dsInvoice.ExtendedProperties["Tag"] = 315;
            dsInvoice.ExtendedProperties["TranType"] = 'R';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            blSetProperties();
        }

        /// <summary>
        /// Names the stored procedures, the table and the unique column that the base class works
        /// with for this transaction.
        /// </summary>
        public override void blSetBaseProperties()
        {
            GetDataSP = "uspPayHdrGet";
            GetIDListSP = "uspPayHdrGetIDList";
            SaveDataSP = "uspPayHdrAddUpd";
            TranTableName = "tblPayHdr_Trn";
            DeleteDataSP = "uspPayHdrDelete";
            CheckRefrencesSP = "uspRcptHdrGetChequeDeposit";
            UniqueColumn = "PKPayHdrID";
            CancelDataSP = "uspPayHdrConvertToDraft";
            GetDataForListSP = "uspPayHdrGetAll";
            GetPartyDetailSP = "uspGetVendorInfo";
        }

        /// <summary>
        /// Relabels inherited receipt columns for vendor payments and turns Amount and AmountCrDr
        /// into computed columns. Amount treats a null PayRcptAmt or Interest as 0, and AmountCrDr
        /// multiplies by CrDr, with a null CrDr counting as 1: PayRcptAmt 500, Interest 20 and CrDr
        /// -1 give Amount 520 and AmountCrDr -520. Basisof starts from the CustSelectInRcpt setting
        /// that blValidData also switches on.
        /// </summary>
        public override void blPostSetProperties()
        {
            ((DataColumn)((dsReceiptEntry)dsInvoice).ReceiptEntry.PointsColumn).DefaultValue = 0;
            ((DataColumn)((dsReceiptEntry)dsInvoice).ReceiptEntry.PointsColumn).Caption = "Points/N";
            ((DataColumn)((dsReceiptEntry)dsInvoice).ReceiptEntry.GRNoColumn).Caption = "Invoice No.";
            ((DataColumn)((dsReceiptEntry)dsInvoice).ReceiptEntry.GRDateColumn).Caption = "Invoice Date";
            ((DataColumn)((dsReceiptEntry)dsInvoice).ReceiptEntry.ThroughBankColumn).Caption = "PDC";
            ((DataColumn)((dsReceiptEntry)dsInvoice).ReceiptEntry.PermitNoColumn).Caption = "Adjustment";
            ((DataColumn)dsInvoice.Transaction.BasisofColumn).DefaultValue = objSystemDef.CustSelectInRcpt;
            ((DataColumn)((dsReceiptEntry)dsInvoice).ReceiptEntry.PartyColumn).Caption = "Vendor";


            ((DataColumn)dsInvoice.Detail.RebateColumn).Caption = "Rebate";
            ((DataColumn)dsInvoice.Detail.InterestColumn).Caption = "Interest";
            ((DataColumn)dsInvoice.Detail.PayRcptAmtColumn).Caption = "PayRcptAmt";
            ((DataColumn)dsInvoice.Detail.pRebateColumn).Caption = "pRebate/N";
            ((DataColumn)dsInvoice.Detail.pInterestColumn).Caption = "pInterest/N";
            ((DataColumn)dsInvoice.Detail.pPayRcptAmtColumn).Caption = "pPayRcptAmt";
            ((DataColumn)dsInvoice.Detail.CrDrColumn).Caption = "CrDr";
            ((DataColumn)dsInvoice.Detail.AmountCrDrColumn).Caption = "AmountCrDr";
            ((DataColumn)dsInvoice.Detail.AmountColumn).Caption = "Amount";
            ((DataColumn)dsInvoice.Detail.SeriesNoColumn).Caption = "SeriesNo";
            ((DataColumn)dsInvoice.Detail.EntryDateColumn).Caption = "Entry Date";
            ((DataColumn)dsInvoice.Detail.FKPartyIDColumn).Caption = "FKPartyID/N";
            ((DataColumn)dsInvoice.Detail.CreditAmtColumn).Caption = "Due Amount";
            ((DataColumn)dsInvoice.Detail.NetAmtColumn).Caption = "Net Amount/N";
            ((DataColumn)dsInvoice.Detail.DueQtyColumn).Caption = "DueQty/N";
            ((DataColumn)dsInvoice.Detail.InvoiceNoColumn).Caption = "Invoice No/L";
            ((DataColumn)dsInvoice.Detail.InvoiceDateColumn).Caption = "Invoice Date/L";
            ((DataColumn)dsInvoice.Detail.AmountColumn).Expression = "IsNull(PayRcptAmt,0)  + IsNull(Interest,0)";
            ((DataColumn)dsInvoice.Detail.AmountCrDrColumn).Expression = "IsNull(Amount,0) * IsNull(CrDr,1)";
        }

        #endregion

        #region GetRecord
        /// <summary>
        /// Runs uspPayHdrGetAll with the caller's name and value arrays, which must line up by
        /// position, and returns the DataSet from GetDataSet in place of the empty one created
        /// first.
        /// </summary>
        public DataSet blGetAllPayHdr(string[] ParamName, object[] ParamValues)
        {
            DataSet FillML = new DataSet();

            FillML = GlobalConnection.GetDataSet("uspPayHdrGetAll", ParamName, ParamValues, ConnectionString);
            return FillML;
        }
        #endregion

        /// <summary>
        /// Validates the payment in place and returns every message found. Rows are edited along
        /// the way (Points, cheque and card numbers, FKBankPostID, ModeForm, and through
        /// blCalculateBalanceAmount also Rebate, Interest and TotalAmt), so the dataset differs
        /// after a call even when no message is raised.
        /// </summary>
        public override dsMessage blValidData()
        {
            string strMessage = "";

            dsMessages = new dsMessage();
            dsReceiptEntry.ReceiptEntryDataTable dtRcpt = ((dsReceiptEntry)dsInvoice).ReceiptEntry;
            // Committing pending edits first means the row changes made below show as new
            // modifications of the receipt table.
            dtRcpt.AcceptChanges();

            if (dsInvoice.Transaction[0].FKSeriesID == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Series"), "Header");
            }
            // When no refer-by entry is chosen, the message names the field that CustSelectInRcpt
            // selects; a code outside R, A, S, L, P and F adds no message.
            if (dsInvoice.Transaction[0].FKReferByID1 == 0)
            {
                switch (objSystemDef.CustSelectInRcpt)
                {
                    case "R":
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Region"), "Header");
                        break;
                    case "A":
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Area"), "Header");
                        break;
                    case "S":
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Station"), "Header");
                        break;
                    case "L":
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Locality"), "Header");
                        break;
                    case "P":
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Sales Person"), "Header");
                        break;
                    case "F":
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Refer By"), "Header");
                        break;
                }
            }
            blCheckEntryDate();
            // Rows without a posting account are marked with Points 2 and left out of the checks
            // below. A row that has since gained an account but still carries 2 is reset to 0, so
            // it is checked again.
            foreach (drTransaction dr in dtRcpt.Rows)
            {
                if (!(dr.FKPostAccID > 0))
                {
                    dr.Points = 2;
                }
                else if (dr.Points == 2)
                {
                    dr.Points = 0;
                }
            }
            // Only rows not marked 2 count as details. If every row was marked, one EntOneDtl
            // message is added and the loop below does nothing.
            drTransaction[] drDetails = (drTransaction[])dtRcpt.Select("Points <> 2");
            if (drDetails.Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("EntOneDtl"), "Detail");
            }
            // These totals are shared across rows and overwritten before each use.
            decimal DueAmt = 0;
            decimal AdjustAmt = 0;
            decimal BalAmt = 0;
            string strErr = "";
            foreach (drTransaction dr in drDetails)
            {
                // strErr is cleared per row, so each row's message lists only its own missing
                // fields.
                strErr = "";
                // Single quotes are doubled, so A'B becomes A''B.
                dr.Party = dr.Party.Replace("'", "''");
                dr.PostingAccount = dr.PostingAccount.Replace("'", "''"); 
                // i is the 1-based position in the whole receipt table, counting rows marked 2,
                // and is the row number shown in messages.
                int i = dtRcpt.Rows.IndexOf(dr) + 1;
                if (dr.Points != 2)
                {
                    // FKBankPostID is cleared for every checked row and filled again only in the
                    // cheque branch.
                    dr["FKBankPostID"] = DBNull.Value;
                    if (!(dr.FKSeriesID > 0))
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("SeriesForRowNo"), "Detail");
                    }

                    if (!(dr.FKPartyID > 0))
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty Customer"), "Detail");
                    }

                    // Modes are tested in the order Cash, Cheque, CreditCard, and only the first
                    // one that is true applies; a row with none of them set gets no mode checks.
                    // Cash rows drop any cheque or card number and need CashAmt plus Rebate above
                    // zero.
                    if (dr.Cash)
                    {
                        if (dr.ChequeNo.ToString().Trim().Length > 0)
                        {
                            dr.ChequeNo = "";
                        }
                        if (dr.CreditCardNo.ToString().Trim().Length > 0)
                        {
                            dr.CreditCardNo = "";
                        }

                        if ((dr.CashAmt + dr.Rebate) <= 0)
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("AmtNtValRow", BrironexConvert.ToString(i)), "Detail");
                        }
                    }
                    else if (dr.Cheque)
                    {
                        // Cheque rows drop any card number; then amount, number, date and bank are
                        // all checked, so one message can name several missing fields.
                        if (dr.CreditCardNo.ToString().Trim().Length > 0)
                        {
                            dr.CreditCardNo = "";
                        }

                        if ((dr.ChequeAmt + dr.Rebate) <= 0)
                        {
                            // Missing fields are joined into one comma list, and the leading comma
                            // is removed below. For example ",Cheque No ,Bank " becomes "Cheque No
                            // ,Bank ".
                            strErr = strErr + ",Cheque Amount ";
                        }
                        if (dr.ChequeNo.ToString().Trim().Length == 0)
                        {
                            strErr = strErr + ",Cheque No ";
                        }
                        if (dr["ChequeDate"] == DBNull.Value)
                        {
                            strErr = strErr + ",Date ";
                        }
                        if (!(dr.FKBankChequeID > 0))
                        {
                            strErr = strErr + ",Bank ";
                        }
                        if (strErr != "" && strErr.Substring(0, 1) == ",")
                        {
                            strErr = strErr.Substring(1, strErr.Length - 1);
                        }
                        // The cheque row takes the header's FKBankChequeID as its posting bank,
                        // whether or not it passed the checks above.
                        dr.FKBankPostID = dsInvoice.Transaction[0].FKBankChequeID;
                        if (strErr.Length > 0)
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("NtValRowNo", strErr, BrironexConvert.ToString(i)), "Detail");
                        }
                    }
                    else if (dr.CreditCard)
                    {
                        // Card rows drop any cheque number and need card amount plus rebate above
                        // zero, a card number, a date and a card type, gathered into one message
                        // the same way as cheques.
                        if (dr.ChequeNo.ToString().Trim().Length > 0)
                        {
                            dr.ChequeNo = "";
                        }

                        if ((dr.CreditCardAmt + dr.Rebate) <= 0)
                        {
                            strErr = strErr + ",CreditCard Amount ";
                        }
                        if (dr.CreditCardNo.ToString().Trim().Length == 0)
                        {
                            strErr = strErr + ",CreditCard No ";
                        }
                        if (dr["CreditCardDate"] == DBNull.Value)
                        {
                            strErr = strErr + ",Date ";
                        }
                        if (!(dr.FKBankCreditCardID > 0))
                        {
                            strErr = strErr + ",CreditCard Type ";
                        }
                        if (strErr != "" && strErr.Substring(0, 1) == ",")
                        {
                            strErr = strErr.Substring(1, strErr.Length - 1);
                        }
                        if (strErr.Length > 0)
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("NtValRowNo", strErr, BrironexConvert.ToString(i)), "Detail");
                        }
                    }
                    // NetAmt plus Rebate must cover Interest: NetAmt 100, Rebate 0 and Interest
                    // 150 give 100 < 150 and an error.
                    if ((BrironexConvert.ToDecimal(dr.NetAmt + dr.Rebate)) < dr.Interest)
                    {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("AmtNtValRow", BrironexConvert.ToString(i)), "Detail");
                    }

                    // Without multiple adjustments, a row settles at most one document, FKCrNoteID
                    // in series FKCrNoteSrID, whose due amount is read with Srno 1.
                    if (!objSystemDef.MultiAdjInRCPH)
                    {
                        if (dr.FKCrNoteID > 0)
                        {
                            string[] ParamNames = { "FKSeriesID", "PurchaseInvID", "Srno" };
                            object[] ParamValues = { dr.FKCrNoteSrID, dr.FKCrNoteID, 1 };
                            DueAmt = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetPaymentDueAmt", ParamNames, ParamValues, ConnectionString));
                            AdjustAmt = dr.NetAmt + dr.Rebate;
                            if (dsInvoice.Transaction.Rows.Count > 0)
                            {
                                // Outside draft mode, or when the header is ThroughBank, the row's
                                // BalAmt is taken off the amount given: due 800, NetAmt 900,
                                // Rebate 0 and BalAmt 200 give 700, which passes.
                                if (!(dsInvoice.Transaction[0].DraftMode) || dsInvoice.Transaction[0].ThroughBank)
                                {
                                    AdjustAmt -= dr.BalAmt;
                                }
                            }
                            if (DueAmt < AdjustAmt)
                            {
                                blSetErrorMessage(dsMessages, GlobalError.GetMessage("DueLessGiven"), "Detail");
                            }
                        }
                    }
                    else
                    {
                        // With multiple adjustments, the detail lines belonging to this row are
                        // those whose SrNo equals its NoOfCases value, not counting lines with
                        // ModeForm 2.
                        DataRow[] drDetail = ((dtDetail)dsInvoice.Detail).Select("SrNo=" + BrironexConvert.ToInt64(dr["NoOfCases"]) + " And ModeForm<>2");
                        if (drDetail.Length != 0)
                        {
                            decimal pPayRcptAmt = 0, pRebate = 0;
                            foreach (DataRow r in drDetail)
                            {
                                // A line with an invoice must carry payment, rebate and interest
                                // that add up to more than zero, and its payment plus rebate may
                                // not exceed that invoice's due amount.
                                if (BrironexConvert.ToInt64(r["FKInvoiceID"]) > 0)
                                {
                                    if (((decimal)r["PayRcptAmt"] + (decimal)r["Rebate"] + (decimal)r["Interest"]) <= 0)
                                    {
                                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("FillReceRebInt"), "Detail");
                                    }
                                    string[] ParamNames = { "FKSeriesID", "PurchaseInvID", "Srno" };
                                    object[] ParamValues = { r["FKInvoiceSrID"], r["FKInvoiceID"], r["InvoiceSrNo"] };
                                    DueAmt = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetPaymentDueAmt", ParamNames, ParamValues, ConnectionString));
                                    AdjustAmt = (decimal)r["PayRcptAmt"] + (decimal)r["Rebate"];
                                    pPayRcptAmt += (decimal)r["PayRcptAmt"];
                                    pRebate += (decimal)r["Rebate"];
                                    if (dsInvoice.Transaction.Rows.Count > 0)
                                    {
                                        // Outside draft mode, the line's pPayRcptAmt and pRebate
                                        // are taken off first: due 300, PayRcptAmt 250, Rebate 50,
                                        // pPayRcptAmt 100 and pRebate 0 give 200, which passes.
                                        if (!(dsInvoice.Transaction[0].DraftMode))
                                        {
                                            AdjustAmt -= (decimal)r["pPayRcptAmt"] + (decimal)r["pRebate"];
                                        }
                                    }
                                    if (DueAmt < AdjustAmt)
                                    {
                                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("DueLessGiven"), "Adjustment");
                                    }
                                }
                                else
                                {
                                    // A line with no invoice is set to ModeForm 2, which drops it
                                    // from every later Select and Compute filtered on ModeForm <>
                                    // 2, the balance sums included.
                                    r["ModeForm"] = 2;
                                }
                            }
                            // A negative balance means the row's lines adjust more than the row
                            // pays, after rebate and interest.
                            BalAmt = blCalculateBalanceAmount(dsInvoice.Detail, dr);
                            if (BalAmt < 0)
                            {
                                blSetErrorMessage(dsMessages, GlobalError.GetMessage("BalNtNeg"), "Adjustment");
                            }
                        }
                    }
                }
            }
            if (strMessage != "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Cheque Bank Account"), "Header");
            }

            return dsMessages;
        }

        /// <summary>
        /// Always reports success and leaves ErrorMsg unchanged.
        /// </summary>
        public override bool blPostingAccount(ref string ErrorMsg)
        {
            return true;
        }

        /// <summary>
        /// Passes the selection kind, the ID and the invoice number to uspGetDueBillByNo and
        /// returns its result set.
        /// </summary>
        public DataSet blGetDueBillByNo(char AccSelectionBy, long FKID, string InvoiceNo)
        {
            string[] ParamName =
            {
                "AccSelectionBy", "FKID", "InvoiceNo"
            };

            object[] ParamValue =
            {
                AccSelectionBy,FKID,InvoiceNo
            };

            return SystemClass.GlobalConnection.GetDataSet("uspGetDueBillByNo", ParamName, ParamValue, ConnectionString);
        }

        /// <summary>
        /// Returns the row's payment total plus rebate minus interest, less the signed amounts of
        /// its active detail lines (SrNo equal to the row's NoOfCases, ModeForm not 2). The line
        /// sums of Rebate and Interest overwrite the row's own values only when positive, and
        /// TotalAmt keeps the plain sum of cash, card, cheque and add/less amounts. Example:
        /// CashAmt 1000, line Rebate sum 50, Interest sum 0 and AmountCrDr sum 900 give 1000, then
        /// 1050, less 900 + 50 - 0 = 950, so 100 is returned.
        /// </summary>
        public decimal blCalculateBalanceAmount(dtDetail Detail, drTransaction dr)
        {
            decimal AmountCrDr = 0.00M;
            decimal InterestAmt = 0.00M;
            decimal RebateAmt = 0.00M;
            decimal TotalAmt = 0.00M;
            InterestAmt = BrironexConvert.ToDecimal(((DataTable)Detail).Compute("Sum(Interest)", " ModeForm <> 2 And SrNo=" + dr["NoOfCases"]));
            RebateAmt = BrironexConvert.ToDecimal(((DataTable)Detail).Compute("Sum(Rebate)", " ModeForm <> 2 And SrNo=" + dr["NoOfCases"]));
            if (RebateAmt > 0.00M)
                dr.Rebate = RebateAmt;
            if (InterestAmt > 0.00M)
                dr.Interest = InterestAmt;
            TotalAmt = dr.CashAmt + dr.CreditCardAmt + dr.ChequeAmt + dr.AddLessAmt;
            dr.TotalAmt = TotalAmt;
            TotalAmt = TotalAmt + dr.Rebate - dr.Interest;
            AmountCrDr = BrironexConvert.ToDecimal(((DataTable)Detail).Compute("Sum(AmountCrDr)+Sum(Rebate)-Sum(Interest)", " ModeForm <> 2 And SrNo=" + dr["NoOfCases"]));
            TotalAmt -= AmountCrDr;
            return TotalAmt;
        }

        /// <summary>
        /// Returns one document's due amount, read with Srno 1 in the same way as the
        /// single-adjustment check; SalesInvID is sent as the PurchaseInvID parameter.
        /// </summary>
        public decimal GetPayDueAmt(long SalesInvID, long SeriesID)
        {
            string[] ParamNames = { "FKSeriesID", "PurchaseInvID", "Srno" };
            object[] ParamValues = { SeriesID, SalesInvID, 1 };
            return BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetPaymentDueAmt", ParamNames, ParamValues, ConnectionString));
        }
    }
}
