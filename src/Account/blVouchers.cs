/*
 * Loads, validates, saves and posts accounting vouchers on top of the shared transaction base
 * class. The base class is told which stored procedures and checks to use. Loading splits the
 * header's combined cheque text into cheque number, date and remarks, and saving copies cheque
 * data from the voucher lines back onto the header. Validation fills dsMessages from header checks
 * and from IsDetailGrid, and it also marks rows as removed while it runs. Posting builds voucher
 * lines from invoice settlement amounts, tax rows and billing heads through the VoucherEntry
 * overloads, which merge amounts into an existing line when the merge key matches, and
 * CheckVoucherAmt then absorbs the rounding difference. Other methods create recurring vouchers,
 * journal vouchers for pending bills or balance sheet accounts, read vouchers by id or by date
 * range, and build the view model for the list form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrironexDataControls.DataSets;
using GeneralClass;
using SystemClass;
using BrironexDataControls;
using BL.CommonUI;
using ERP.Data.ViewModel.Transaction;
using ERP.Data.ViewModel.Master;

namespace BL.Account
{
    /// <summary>
    /// Most members read or rewrite the inherited dsInvoice dataset in place and branch on
    /// TranAlias and on account ids from objSystemDef, so one call changes what the next one sees.
    /// Helpers such as CheckVoucherAmt, CategoryTaxEntries and BillingHeadPosting take the dataset
    /// as a parameter and work on that object instead.
    /// </summary>
    class blVouchers : Main.blTran
    {
        public blVouchers()
        {

        }

        public blVouchers(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
        /// <summary>
        /// The alias, tag, transaction type 'A', stock flag 'N' and a false PostInAc value go into
        /// the dataset's ExtendedProperties, so any code that reads the dataset can recover them
        /// later.
        /// </summary>
        public blVouchers(object Tag, string TranAlias)
        {
            ((DataSet)dsInvoice).ExtendedProperties["TranAlias"] = TranAlias;
            ((DataSet)dsInvoice).ExtendedProperties["Tag"] = Tag;
            ((DataSet)dsInvoice).ExtendedProperties["TranType"] = 'A';
            ((DataSet)dsInvoice).ExtendedProperties["StockFlag"] = 'N';
            ((DataSet)dsInvoice).ExtendedProperties["PostInAc"] = false;
            // This call comes after all five extended properties are stored, so they are already
            // present when it runs.
            blSetProperties();
            }
        /// <summary>
        /// Does the same extended-property setup as the constructor above, but also passes the
        /// connection string and system settings to the base. blPopUpValidData and
        /// blGenerateMultipleVoucher use this overload to build a separate working instance with
        /// this instance's Tag and TranAlias.
        /// </summary>
        public blVouchers(object Tag, string TranAlias, string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes): base(ConnectionString,  objSystemDef,  objReturnTypes)
        {
            ((DataSet)dsInvoice).ExtendedProperties["TranAlias"] = TranAlias;
            ((DataSet)dsInvoice).ExtendedProperties["Tag"] = Tag;
            ((DataSet)dsInvoice).ExtendedProperties["TranType"] = 'A';
            ((DataSet)dsInvoice).ExtendedProperties["StockFlag"] = 'N';
            ((DataSet)dsInvoice).ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
        #region General Transaction Function

        /// <summary>
        /// Fills in the stored procedure names, key column, header table and validation switches
        /// that the base transaction class works with for vouchers.
        /// </summary>
        public override void blSetBaseProperties()
        {
            // The base values are set first, so each assignment below replaces the base value for
            // vouchers.
            base.blSetBaseProperties();

            //SP Declaration
            GetDataSP = "uspVoucherGet";
            SaveDataSP = "uspVoucherInsertUpdate";
            DeleteDataSP = "uspVoucherMasDelete";
            CancelDataSP = "uspVoucherConvertToDraft";
            GetDataForListSP = "uspVoucherTrnGetAll";
            CheckRefrencesSP = "uspVoucherIsExist";

            //Variable Usage
            UniqueColumn = "PKVoucherID";
            TranTableName = "tblVoucher_Trn";

            //Button Validations
            ValidateFooter = false;
            // Every switch from here down is set to false and price lists are not applied. The
            // voucher-specific checks come from blValidData and IsDetailGrid instead.
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = false;
            ValidateRates = false;
            ValidateParty = false;
            ValidateLocation = false;
            ApplyPriceList = false;
        }
        /// <summary>
        /// Sets display captions on voucher line and settlement detail columns and installs two
        /// computed columns that the balance checks depend on.
        /// </summary>
        public override void blPostSetProperties()
        {
            dsInvoice.VoucherDtl.FKLocationIDColumn.Caption = "Location/N";
            dsInvoice.VoucherDtl.StockLocationColumn.Caption = "Location";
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
            // For V_CT vouchers the FKPartyID caption is left as it already was.
            if (TranAlias != "V_CT")
                dsInvoice.Detail.FKPartyIDColumn.Caption = "FKPartyID";
            dsInvoice.Detail.CreditAmtColumn.Caption = "Due Amount";
            dsInvoice.Detail.NetAmtColumn.Caption = "Net Amount";
            dsInvoice.Detail.DueQtyColumn.Caption = "DueQty/N";
            // Amount is the paid or received amount plus interest, with nulls counted as 0. For
            // example, PayRcptAmt 100 and Interest 5 give 105.
            dsInvoice.Detail.AmountColumn.Expression = "IsNull(PayRcptAmt,0)  + IsNull(Interest,0)";
            // AmountCrDr flips Amount by the row's CrDr sign, and a null CrDr counts as 1. Amount
            // 105 with CrDr 1 gives -105, and with CrDr -1 gives 105. blCalculateDetailBalance
            // sums this column per line serial number.
            dsInvoice.Detail.AmountCrDrColumn.Expression = "-1 * IsNull(Amount,0) * IsNull(CrDr,1)";
        }

        /// <summary>
        /// After the base load, JR, PY and CT vouchers have the header's combined cheque text split
        /// into parts. The remarks part goes to the header, and the cheque number and date go to
        /// the first bank or overdraft line that has a positive credit.
        /// </summary>
        public override void blGetData(long FKSeriesID, long nUID, SystemClass.General.FormMode ModeForm, bool IncludeImage = false)
        {
            base.blGetData(FKSeriesID, nUID, ModeForm);
            // The Count check guards the Transaction[0] accesses below against an empty header
            // table.
            if ((TranAlias == "V_JR" || TranAlias == "V_PY" || TranAlias == "V_CT") && dsInvoice.Transaction.Count > 0)
            {
                if (dsInvoice.Transaction[0].ChequeNo != string.Empty)
                {
                    
                    string chequeno = "";
                    string chequedate = "";
                    string remarks = "";
                    // Example: the text "Cheque No.123 Dated DDÊnote" yields cheque number "123 "
                    // (trailing space kept), date text "DD" and remarks "note".
                    string s = dsInvoice.Transaction[0].ChequeNo;
                    if (s != "")
                    {
                        // "Cheque No." is 10 characters long, so adding 10 moves start to the
                        // first character after the label.
                        int start = s.IndexOf("Cheque No.") + 10;
                        int end = s.IndexOf("Dated");
                        // If "Dated" does not appear, the cheque number stays empty.
                        if (end != -1)
                        {
                            chequeno = s.Substring(start, end - start);
                        }
                        // "Dated " is 6 characters including the space, so start moves to the
                        // first character of the date text, which runs up to the 'Ê' marker.
                        start = s.IndexOf("Dated") + 6;
                        end = s.IndexOf('Ê');
                        if (end != -1)
                        {
                            chequedate = s.Substring(start, end - start);
                        }
                        // Remarks start one character after the marker. When there is no marker,
                        // end is -1 and remarks stay empty.
                        start = end;
                        if (start != -1)
                        {
                            remarks = s.Substring(start + 1);
                        }


                        // The header Remarks is overwritten even when no marker was found, in
                        // which case it becomes an empty string.
                        dsInvoice.Transaction[0].Remarks = remarks;
                        foreach (drVoucherDtl objdrVoucherDtl in dsInvoice.VoucherDtl.Rows)
                        {

                            // Only lines in the bank or bank-overdraft account group qualify, and
                            // among those only lines with a credit above zero.
                            if (objdrVoucherDtl.FKAccGrpID == objSystemDef.BankGroup || objdrVoucherDtl.FKAccGrpID == objSystemDef.BankOverdraft)
                            {
                                if (BrironexConvert.ToDecimal(objdrVoucherDtl.Credit) > 0)
                                {
                                    objdrVoucherDtl.ChequeNo = chequeno;
                                    objdrVoucherDtl.ChequeDate = BrironexConvert.ToDateTime(chequedate);

                                    // The loop stops at the first matching line, so a voucher with
                                    // several bank credits gets the cheque details on one line
                                    // only.
                                    break;
                                }
                                
                            }
                        }
                    }
                }
            }
        }

        #region Validate Index SP Code	
        /// <summary>
        /// VALID POST SP

        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {


            // Header errors are collected into one comma-separated string. nValid records whether
            // any header check failed, and detail errors are written straight into dsMessages by
            // IsDetailGrid.
            string strMessage = "";
            int nValid = 1;
            // A new message set is created on every call, so messages from an earlier validation
            // never carry over.
            dsMessages = new BrironexDataControls.DataSets.dsMessage();

            // A FKSeriesID of 0 means no series was chosen.
            if (dsInvoice.Transaction[0].FKSeriesID == 0)
            {
                strMessage += "," + GlobalError.GetMessage("Empty", "Series"); ;
                nValid = 0;
            }
            // The entry date is read through the untyped table so that a null value converts to an
            // empty string.
            if (BrironexConvert.ToString(((BrironexDataSet)dsInvoice).Tables[dsInvoice.Transaction.TableName].Rows[0]["EntryDate"]) == "")
            {
                strMessage += "," + GlobalError.GetMessage("Empty", "Entry Date"); ;
                nValid = 0;
            }

            // The voucher lines are validated only when both header checks pass. Their messages go
            // into dsMessages directly and do not add to strMessage.
            if (nValid > 0 )
            {
                if (!IsDetailGrid())
                    nValid = 0;
            }


            //If error, Change string to message object
            if (nValid == 0 && strMessage.Length > 0)
            {
                // This runs only when a header check added text. When IsDetailGrid alone failed,
                // strMessage is empty and nothing more is added here.
                blSetErrorMessage(dsMessages, strMessage.Substring(2), "Header");
            }

            //CheckDuplicate Ref.no
            if (dsInvoice.Transaction[0].RefNo.Length > 0 && blCheckDuplicateRefNo())
            {
                // A repeated reference number adds a warning, not an error. It is checked whether
                // or not the other checks passed, but only when RefNo is non-empty.
                blSetwrnMess(dsMessages, GlobalError.GetMessage("Unique", "Reference No"), "Ref.No.");
            }

            blCheckEntryDate();
            return dsMessages;

        }
      
        /// <summary>
        /// Asks uspCheckDuplicateRefNo whether this reference number is already in use. The header
        /// RefNo is passed as VendorInvNo, VendorID is passed as 0, and the header's own PKInvID is
        /// passed as MainID. A non-empty string back from the procedure counts as a duplicate.
        /// </summary>
        public bool blCheckDuplicateRefNo()
        {

            string[] paramName = new string[] {"VendorInvNo",
                                              "VendorID",
                                              "FKSeriesID",
                                              "MainID",
                                              "TranAlias",
                                              "FKUserID"};
            object[] valueArray = new object[]{
                dsInvoice.Transaction[0].RefNo,
                0,
                dsInvoice.Transaction[0].FKSeriesID,
                dsInvoice.Transaction[0].PKInvID,
                TranAlias,
                objSystemDef.UserID};
            string retResult = "";

            retResult = SystemClass.GlobalConnection.ExecuteSPReturnString("uspCheckDuplicateRefNo", paramName, valueArray, retResult, ConnectionString);

            return retResult.Length > 0;       
        }
        /// <summary>
        /// Validates the voucher lines and their settlement rows, writing errors and warnings into
        /// dsMessages. It returns false only for a missing party on a party account, a repeated
        /// account or party, zero or unequal totals, no remaining lines, or an over-adjusted
        /// invoice. A missing location, a missing cheque date, a cost-centre mismatch or an advance
        /// adjustment adds a message but leaves the return value true. The method also changes
        /// data: it marks unusable lines and their settlement rows as removed.
        /// </summary>
        private bool IsDetailGrid()
        {
            bool _isValid = true;
            decimal BalAmount = 0.00M;
            bool _accRpt = true, _partyRpt = true;

            // For PY, RC and JR vouchers, settlement rows not linked to any invoice (FKInvoiceID
            // 0) are marked Remove. AcceptChanges then commits those marks as the rows' current
            // state.
            if (TranAlias == "V_PY" || TranAlias == "V_RC" || TranAlias == "V_JR")
            {
                foreach (drDetail objDetail in dsInvoice.Detail)
                {
                    if (objDetail.FKInvoiceID == 0)
                    {
                        objDetail["ModeForm"] = (int)SystemClass.General.FormMode.Remove;
                    }
                }
                dsInvoice.Detail.AcceptChanges();
            }

            foreach (BrironexDataRow drRow in dsInvoice.VoucherDtl)//Loop through each row of voucher dtl & check for the Party,Location,Account and Other functionality
            {
                drVoucherDtl _drDtl = (drVoucherDtl)drRow;
                // A line with no account is marked Remove. It then takes the else branch below,
                // which removes its settlement rows as well.
                if (_drDtl.FKAccountID <= 0)//if Account id <= 0 i.e. Account is not selected then remove the row
                {
                    _drDtl.ModeForm = (int)SystemClass.General.FormMode.Remove;
                }
                if (_drDtl.ModeForm != (int)SystemClass.General.FormMode.Remove)//if row is not removed i.e. Account is selected then check for Location and Party
                {


                    if (_drDtl.FKLocationID == 0)
                    {
                        blSetErrorMessage(dsMessages, _drDtl.Account + "," + GlobalError.GetMessage("Empty", "Location"), "Detail");
                    }
                    // Crediting the cash-in-hand account only adds a warning; the voucher stays
                    // valid.
                    if (_drDtl.CreditDebit == "Cr" && _drDtl.FKAccountID == objSystemDef.AccCashInHand)
                    {
                        blSetwrnMess(dsMessages, _drDtl.Account + ",- Account Balance is going negative", "Detail");
                    }
                    // A cheque number without a cheque date is an error for that line.
                    if (_drDtl.ChequeNo != string.Empty)
                    {
                        if (BrironexConvert.ToString(_drDtl.ChequeDate) == "")
                        {
                            blSetErrorMessage(dsMessages, _drDtl.ChequeDate + "," + GlobalError.GetMessage("Empty", "ChequeDate"), "Detail");
                        }
                    }

                    // For accounts that use cost centres, the cost-centre amounts for this line's
                    // serial number must add up exactly to the line amount.
                    if (_drDtl.ApplyCostCenter)//if for this Account SubHead for CostCenter is TRUE(for an Account SubHead TRUE if the Account has child Account)
                    {                      
                        // Only cost-centre rows with ModeForm below 2 count. Example: a line of
                        // 500 with cost centres of 300 and 200 passes. If there are no cost-centre
                        // amounts, CostCentEmpty is reported. Cost centres summing to 300 report
                        // CostCentDtl.
                        decimal costCenterSum = BrironexConvert.ToDecimal(dsInvoice.CostCenterDtl.Compute("Sum(VoucherAmount)", "ModeForm<2 And Srno=" + _drDtl.SrNo.ToString()));
                        if (_drDtl.VoucherAmt == costCenterSum)
                        {
                            //there is no message to be added as validation if the account and cost center amt match
                        }   
                        else if (costCenterSum == 0)
                        {
                            //for that perticular sr no. this error msg will be shown that, selected Account is neither a default Account nor have child Account
                            blSetErrorMessage(dsMessages, _drDtl.Account + "," + GlobalError.GetMessage("CostCentEmpty"), "Detail");
                        }
                        else
                        {
                            blSetErrorMessage(dsMessages, _drDtl.Account + "," + GlobalError.GetMessage("CostCentDtl"), "Detail");
                        }
                    }

                    if (TranAlias == "V_PY" || TranAlias == "V_RC" ||TranAlias == "V_JR")//if Voucher type is PY or RC or JR
                    {
                        // The balance is the line amount plus the signed settlement amounts for
                        // the same serial number. A line of 500 with one settlement row whose
                        // AmountCrDr is -300 leaves 200.
                        BalAmount = blCalculateDetailBalance(dsInvoice.Detail, _drDtl);
                        // For a line in the sundry creditors or debtors group (checked on the
                        // group or its master), any balance other than exactly 0.01 requires a
                        // party. A missing party here makes the voucher invalid.
                        if (BalAmount != 0.01M && _drDtl.FKPartyID == 0 && (_drDtl.FKAccGrpID == objSystemDef.SundryCreditors || _drDtl.FKAccGrpID == objSystemDef.SundryDebtors || _drDtl.AccountGroupMaster == objSystemDef.SundryCreditors || _drDtl.AccountGroupMaster == objSystemDef.SundryDebtors))
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("AdvAllowParty"), "Detail");  //If Advance allowed
                            _isValid = false;
                        }
                        // A positive balance above 0.01 may not be combined with settlement rows
                        // of CrDr -1, and a negative balance below -0.01 may not be combined with
                        // rows of CrDr 1. Either case adds AdvNtAllowAdj without changing the
                        // return value.
                        if (BalAmount > 0.01M && dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 And CrDr = -1 And SrNo=" + _drDtl.SrNo.ToString()).Length != 0)
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("AdvNtAllowAdj"), "Detail");
                        }
                        else if (BalAmount < -0.01M && dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 And CrDr = 1 And SrNo=" + _drDtl.SrNo.ToString()).Length != 0)
                        {
                            blSetErrorMessage(dsMessages, GlobalError.GetMessage("AdvNtAllowAdj"), "Detail");
                        }
                    }

                    // Finds every non-removed line whose account name equals this line's name.
                    // Single quotes are doubled so that names containing apostrophes still form a
                    // valid filter expression.
                    DataRow[] _dt = dsInvoice.VoucherDtl.Select("Account='" + _drDtl.Account.Replace("'", "''") + "' And ModeForm<>2");//string Operations: for a line Acc A, we select other lines having same Acc A
                    // 2 is ModeForm for Remove Entry, removed entries are not carried over
                    if (_dt.Length > 1 & _accRpt)//if the same Acc is chosen more than once then show message
                    {
                        foreach (DataRow nr in _dt)
                        {
                            // The repeat is reported only when one of the matching lines has no
                            // party. Repeating an account with a party on every line is allowed.
                            if (BrironexConvert.ToInt64(nr["FKPartyID"]) == 0)//But if no party is selected then do not show the err msg that, same Acc can not be chosen twice
                            {
                                blSetErrorMessage(dsMessages, GlobalError.GetMessage("SameAccNotParty", _drDtl.Account), "Detail");
                                _accRpt = false;
                                _isValid = false;
                                break;//break out of loop if a party is not selected, cause one more instance of the same message need not be shown
                            }
                        }
                    }
                    //If same party repeated again in voucher to stop repeat of error msg for same party
                    _dt = dsInvoice.VoucherDtl.Select("Party<>'' And Party='" + _drDtl.Party.Replace("'", "''") + "' And PartyFlag='" + _drDtl.PartyFlag + "' And ModeForm<>2 AND FKLocationID=" + _drDtl.FKLocationID);//Select PARTIES which satisfies the mentioned CONDITION
                    // Non-removed lines that share the same non-empty party, party flag and
                    // location count as repeats. As with accounts, _partyRpt limits the message to
                    // the first case found.
                    if (_dt.Length > 1 & _partyRpt)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("SamePartyNotAlw", _drDtl.Party), "Detail");
                        _partyRpt = false;
                        _isValid = false;
                    }
                }
                else //if row is removed i.e. Account is not selected then remove all detail rows of the same Sr No  
                {
                    // A removed line takes its settlement rows with it. IsNull treats rows with no
                    // ModeForm as not removed, so they are marked too.
                    DataRow[] rowDtl = dsInvoice.Detail.Select("Isnull(ModeForm,0) <>2 And SrNo=" + _drDtl.SrNo.ToString());//select as per condition
                    foreach (drDetail obdrDetail in rowDtl)
                    {
                        obdrDetail["ModeForm"] = (int)SystemClass.General.FormMode.Remove;
                    }
                    dsInvoice.Detail.AcceptChanges();
                }
            }

            /* Validate Total Amount is Zero */
            decimal AmtCr = BrironexConvert.ToDecimal(dsInvoice.VoucherDtl.Compute("Sum(Credit)", " Isnull(ModeForm,0) <> 2"));
            // Debit and credit totals are taken over non-removed lines, and a null ModeForm counts
            // as not removed.
            decimal AmtDr = BrironexConvert.ToDecimal(dsInvoice.VoucherDtl.Compute("Sum(Debit)", " Isnull(ModeForm,0) <> 2"));
            // Both totals being zero is an error of its own, separate from the balance check
            // below.
            if (AmtCr == 0 && AmtDr == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("CrDrAmtZero"), "Detail");
                _isValid = false;

            }
            // Totals that differ are reported with both figures. For example, credit 1000 and
            // debit 900 pass 1000 and 900 into the CrDrAmtBal message.
            if (AmtCr != AmtDr)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("CrDrAmtBal", BrironexConvert.ToString(AmtCr), BrironexConvert.ToString(AmtDr)), "Detail");
                _isValid = false;
            }
            /*Check account is empty*/
            drVoucherDtl[] drRow1 = dsInvoice.VoucherDtl.GetSelectedRows("ModeForm <> 2 ");
            // In a DataTable filter, a null ModeForm does not satisfy "<> 2", so lines with no
            // ModeForm are not counted as remaining lines here.
            if (drRow1.Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("AcNtInVouch"), "Header");
                _isValid = false;
            }

            /* Validate Rcp/Pay Amt and Balance Amount of Invoice */
            if (!dsInvoice.Transaction[0].DraftMode)
            {
                // For vouchers that are not drafts, each invoice-linked settlement row must not
                // adjust more than the invoice's due amount, which is taken as an absolute value.
                decimal InvoiceBal = BrironexConvert.ToDecimal(0.00);
                decimal RcptBal = BrironexConvert.ToDecimal(0.00);
                foreach (drDetail drRcptBal in dsInvoice.Detail.Rows)//Loop through Detail Rows defined in dsInvoice to check if the Pay ot Rcpt amt > balance Amt
                {
                    if ((int)drRcptBal["ModeForm"] != (int)SystemClass.General.FormMode.Remove)//continue only if that row is not removed
                    {
                        // The due amount comes from uspGetRcptDueAmt for the linked invoice, its
                        // series and its serial number.
                        InvoiceBal = System.Math.Abs(BrironexConvert.ToDecimal(blGetDueAmount(drRcptBal.FKInvoiceID, drRcptBal.FKInvoiceSrID, BrironexConvert.ToInt64(drRcptBal["InvoiceSrNo"]))));
                        RcptBal = (decimal)drRcptBal["PayRcptAmt"] + (decimal)drRcptBal["Rebate"];
                        if (!dsInvoice.Transaction[0].pDraftMode)
                        {
                            // When the stored voucher was not a draft either, the previously saved
                            // amounts are subtracted, so only the increase is compared. Example:
                            // due 100, PayRcptAmt 150, Rebate 0 and a previous 80 give 70, which
                            // passes.
                            RcptBal -= (decimal)drRcptBal["pPayRcptAmt"] + (decimal)drRcptBal["pRebate"];
                        }
                        // Rows without a linked invoice are never rejected by this check.
                        if (drRcptBal.FKInvoiceID != 0)//only validate if this fk is present
                        {
                            if (InvoiceBal < RcptBal)//if Rcpt bal amt is > BalAmt then show error msg saying this
                            {
                                blSetErrorMessage(dsMessages, GlobalError.GetMessage("DueLessAdjAmt"), "Detail");
                                _isValid = false;
                            }
                        }
                    }
                }
            }
            return _isValid;
        }

        /// <summary>
        /// Returns the outstanding amount of one invoice line as a decimal, read as a single value
        /// from uspGetRcptDueAmt.
        /// </summary>
        public decimal blGetDueAmount(long SalesInvID, long SeriesID, long SrNo)
        {
            string[] strParam = new string[] { "SalesInvID", "SeriesID", "SrNo" };
            object[] objValue = new object[] { SalesInvID, SeriesID, SrNo };

            return BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetRcptDueAmt", strParam, objValue, ConnectionString));
        }

        #endregion

        /// <summary>
        /// Before the base save, JR, PY and CT vouchers copy the cheque number and date from the
        /// first non-removed line that has a cheque number onto the header, and set the header's
        /// Cheque flag.
        /// </summary>
        public override long blSaveData(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            if (TranAlias == "V_JR" || TranAlias == "V_PY" || TranAlias == "V_CT")
            {
                // Remarks is read before the cheque fields change and written back afterwards, so
                // it leaves this method as it came in.
                string Remarks = dsInvoice.Transaction[0].Remarks;

                foreach (drVoucherDtl objdrVoucherDtl in dsInvoice.VoucherDtl.Rows)
                {
                    if (objdrVoucherDtl.ModeForm!= (int)SystemClass.General.FormMode.Remove)
                    {
                        if (objdrVoucherDtl.ChequeNo != string.Empty)
                        {
                            dsInvoice.Transaction[0].Cheque = true;
                            dsInvoice.Transaction[0].ChequeNo = objdrVoucherDtl.ChequeNo;
                            dsInvoice.Transaction[0].ChequeDate = BrironexConvert.ToDateTime(objdrVoucherDtl.ChequeDate);
                            // Only the first line with a cheque number is copied; later cheques
                            // stay on their own lines only.
                            break;
                        }
                    }
                }

                dsInvoice.Transaction[0].Remarks = Remarks;
            }

            // The base save's return value (an id) and its ErrorMessage are passed back to the
            // caller as they are.
            return base.blSaveData(GenerateNewLotNo, ref ErrorMessage);
        }
        /// <summary>
        /// Runs uspVoucherFinalUpdate for every row in the first table that is in draft mode,
        /// passing its series, PKInvID as PKVoucherID, and user. Rows not in draft mode are
        /// skipped. The result is true whatever the procedure calls return.
        /// </summary>
        public bool blVoucherMasFinalSave(DataSet dsVoucherMas)
        {
            bool retResult = true;
            string[] paramName = new string[] { "FKSeriesID",
                                                "PKVoucherID",
                                                "FKUserID"};

            for (int i = 0; i < dsVoucherMas.Tables[0].Rows.Count; i++)
			{
                DataRow drVoucher = dsVoucherMas.Tables[0].Rows[i];
                if (BrironexConvert.ToBoolean(drVoucher["DraftMode"]))
                {
                    object[] valueArray = new object[]{
                    BrironexConvert.ToInt64(drVoucher["FKSeriesID"]),
                    BrironexConvert.ToInt64(drVoucher["PKInvID"]),
                    BrironexConvert.ToInt64(drVoucher["FKUserID"])};

                    GlobalConnection.ExecuteSPReturn("uspVoucherFinalUpdate", paramName, valueArray, ConnectionString);
                }
			}
            return retResult;
        }

        /// <summary>
        /// FUNCTION TO ENTRY VOUCHER
        /// </summary>
        /// <param name="dsTempVouch"></param>
        /// <param name="accId"></param>
        /// <param name="amt"></param>
        /// <param name="narration"></param>
        /// <param name="FKLocationID"></param>
        public void VoucherEntry(ref dsPurchase dsTempVouch, long accId, decimal amt, string narration, long FKLocationID)
        {
            // Adds an amount to a voucher line in the given dataset. A non-removed line with the
            // same account and location receives the amount; otherwise a new line is created.
            // Example: calling with 100 and then 50 for the same account and location leaves one
            // line of 150, with the narration from the second call.
            drVoucherDtl dr;
            drVoucherDtl[] rowVoucher = dsTempVouch.VoucherDtl.GetSelectedRows("FKAccountID = " + accId + " And FKLocationID = " + FKLocationID + "And Modeform<>2");//select all accounts which are not removed from voucher tab
            if (rowVoucher.Length == 0)//Create new row for the Account
            {
                // A new line starts with no voucher or series id and ModeForm 0.
                dr = dsTempVouch.VoucherDtl.GetNewRow();
                dr.FKVoucherID = 0;
                dr.FKSeriesID = 0;
                dr.FKAccountID = accId;
                dr.VoucherAmt = amt;
                dr.VoucherNarration = narration;
                dr.FKLocationID = FKLocationID;
                dr.ModeForm = 0;
                dsTempVouch.VoucherDtl.AddRow(dr);
            }
            else//Update value for the Account
            {
                // Only the first matching line is updated, and its narration is replaced rather
                // than appended to.
                dr = (drVoucherDtl)rowVoucher[0];
                dr.VoucherNarration = narration;
                dr.VoucherAmt = dr.VoucherAmt + amt;
            }
        }

        #region Invoice Voucher Entry

        /// <summary>
        /// Checks the voucher amount.
        /// </summary>
        /// <param name="dsInvoice">The ds invoice.</param>
        public void CheckVoucherAmt(dsPurchase dsInvoice)
        {
            // Rounds each line to the configured amount factor, then puts any leftover imbalance
            // onto the line flagged IsFirstAc.
            foreach (drVoucherDtl objRow in dsInvoice.VoucherDtl.Rows)
            {
                objRow.VoucherAmt = BrironexConvert.Round(objRow.VoucherAmt, objSystemDef.AmountRoundOfFactor);
            }
            // The sum covers every line, removed ones included. CreateVoucherTrnRow sets removed
            // lines to 0, so they add nothing there.
            decimal Diff = ((BrironexDataTable)dsInvoice.VoucherDtl).ComputeSum("VoucherAmt", "");
            // Example: lines of -100.00, 33.33 (IsFirstAc), 33.33 and 33.33 sum to -0.01. The
            // first-account line becomes 33.34 and the voucher balances.
            if (Math.Abs(Diff) >= (decimal)0.0100)
            {
                drVoucherDtl[] rows = dsInvoice.VoucherDtl.GetSelectedRows("IsFirstAc =1");
                // If no line carries IsFirstAc, the difference is left as it is.
                if (rows.Length > 0)
                {
                    rows[0].VoucherAmt = rows[0].VoucherAmt - Diff;
                }
            }
        }

        /// <summary>
        /// Gets the posting header ready and clears out the old posting lines before
        /// blPostingAccount rebuilds them. An existing VoucherTrn row is reused; otherwise a new
        /// one is keyed from the invoice header's id, series and user.
        /// </summary>
        public void CreateVoucherTrnRow(dsPurchase dsInvoice, string strNarr, bool AutoVerify, string TranAlias)
        {
            drVoucherTrn objTrnRow;
            if (dsInvoice.VoucherTrn.Count > 0)
            {
                objTrnRow = dsInvoice.VoucherTrn[0];
            }
            else
            {
                objTrnRow = dsInvoice.VoucherTrn.GetNewRow();
                objTrnRow.PKVoucherID = dsInvoice.Transaction[0].PKInvID;
                objTrnRow.FKSeriesID = dsInvoice.Transaction[0].FKSeriesID;
                objTrnRow.FKUserID = BrironexConvert.ToInt64(dsInvoice.Transaction[0].FKUserID);
                dsInvoice.VoucherTrn.AddRow(objTrnRow);
            }
            // The narration and all the fields that follow are refreshed on both new and reused
            // rows. PINV, PDRN and PCRN invoices whose RefDate is on or after RefDateForPosting
            // are posted on RefDate; all others use the invoice EntryDate.
            objTrnRow["VoucherNarration"] = strNarr;

            //Set the ref date for posting of purchase transactions (this is done to reflect appropriate are 31st March)
            if ((TranAlias == "PINV" || TranAlias == "PDRN" || TranAlias == "PCRN") && dsInvoice.Transaction[0].RefDate.Date >= objSystemDef.RefDateForPosting)
            { objTrnRow["EntryDate"] = dsInvoice.Transaction[0].RefDate; }
            else { objTrnRow["EntryDate"] = dsInvoice.Transaction[0].EntryDate; }
            objTrnRow["EntryNo"] = dsInvoice.Transaction[0].EntryNo;
            // The posting stays a draft unless the invoice is set to auto-verify.
            objTrnRow["DraftMode"] = !AutoVerify;
            objTrnRow["GrNo"] = dsInvoice.Transaction[0].RefNo;
            objTrnRow["GrDate"] = dsInvoice.Transaction[0].RefDate;
            // New voucher lines that do not set a location get the invoice header's location.
            dsInvoice.VoucherDtl.FKLocationIDColumn.DefaultValue = dsInvoice.Transaction[0].FKLocationID;
            foreach (drVoucherDtl objRow in dsInvoice.VoucherDtl.Rows)
            {
                // Each existing line is marked removed and set to 0. The VoucherEntry overloads
                // look only at lines not marked removed, so later entries create fresh lines
                // instead of adding to stale ones.
                objRow.ModeForm = (int)SystemClass.General.FormMode.Remove;
                objRow.VoucherAmt = 0;
            }
        }
        #endregion
        /// <summary>
        /// Blgets the balance sheet acc.
        /// </summary>
        /// <param name="ASOnDate">A S on date.</param>
        /// <param name="InclAdj">if set to <c>true</c> [incl adj].</param>
        /// <param name="ErrorMessage">The error message.</param>
        /// <returns></returns>
        public long blGetBalanceSheetAcc(DateTime ASOnDate, bool InclAdj, ref string ErrorMessage)
        {
            // Builds and saves a journal voucher from the balance sheet accounts as of a date. It
            // returns the saved id, or 0 when fewer than two lines come back or no V_JR series
            // exists.
            objblGeneral.ConnectionString = ConnectionString;
            long PKReturnID = 0;
            dsPurchase dsInvoice = this.dsInvoice;
            string[] paramName = new string[] { "AsOnDate", "InclAdj" };
            object[] valueArray = new object[] { ASOnDate, InclAdj };
            // The PendingBills table is added on first use so the stored procedure has a second
            // table to fill.
            if (!dsInvoice.Tables.Contains("PendingBills"))
                dsInvoice.Tables.Add(new dtPendingBills());
            // Clear removes rows from every table in the dataset, so the voucher is built from the
            // procedure's results alone.
            dsInvoice.Clear();
            SystemClass.GlobalConnection.GetDataSet(dsInvoice, "uspGetBalanceSheetAcc", paramName, valueArray, new DataTable[] { dsInvoice.VoucherDtl, dsInvoice.Tables["PendingBills"] }, ConnectionString);
            // With one line or none, nothing is saved and 0 is returned.
            if (dsInvoice.VoucherDtl.Rows.Count > 1)
            {
                
                    DataTable dtSer = new DataTable();
                    // The first row of the V_JR series list supplies the series for the new
                    // voucher.
                    dtSer = objblGeneral.blList("tblSeries_Mas", "PKSeriesID", "Tranalias", "TranAlias", "TranAlias='V_JR'", false).Tables[0];
                    if (dtSer != null && dtSer.Rows.Count > 0)
                    {
                        // The header row is added to the dataset's first table as a new voucher:
                        // id 0, entry number 0, dated ASOnDate and not a draft.
                        DataRow objNewRow = dsInvoice.Tables[0].NewRow();
                        objNewRow["PKInvID"] = 0;
                        objNewRow["FKSeriesID"] = BrironexConvert.ToInt64(dtSer.Rows[0]["PKSeriesID"]);
                        objNewRow["EntryNo"] = 0;
                        objNewRow["EntryDate"] = ASOnDate;
                        // The net amount is the total of the Debit column across all loaded lines.
                        objNewRow["NetAmt"] = BrironexConvert.ToDecimal(dsInvoice.VoucherDtl.Compute("Sum(Debit)", ""));
                        objNewRow["VoucherNarration"] = "";
                        objNewRow["DraftMode"] = false;
                        objNewRow["FKUserID"] = objSystemDef.UserID;
                        dsInvoice.Tables[0].Rows.Add(objNewRow);
                        int srNo = 0;
                        foreach (DataRow objVoucherRow in dsInvoice.VoucherDtl.Rows)
                        {

                            // Lines are numbered 1, 2, 3 in load order, and the settlement rows
                            // added below use the same number to link to their line.
                            objVoucherRow["SrNo"] = ++srNo;
                            if (InclAdj)
                            {
                                // When adjustments are included, every pending bill with the same
                                // account and location as the line becomes a settlement row. Its
                                // due amount is used as the paid or received amount, and its
                                // CrDrFlag as the sign.
                                DataRow[] rows = dsInvoice.Tables["PendingBills"].Select("FKAccountID=" + objVoucherRow["FKAccountID"] + " And FKLocationID=" + objVoucherRow["FKLocationID"]);
                                foreach (drPendingBills objRow in rows)
                                {
                                    drDetail objNewDetailRow = this.dsInvoice.Detail.GetNewRow();
                                    objNewDetailRow.FKInvoiceID = objRow.PKID;
                                    objNewDetailRow.FKInvoiceSrID = objRow.FKInvSrID;
                                    objNewDetailRow["InvoiceSrNo"] = objRow["InvSrNo"];
                                    objNewDetailRow["PayRcptAmt"] = objRow["DueAmt"];
                                    objNewDetailRow["CrDr"] = objRow["CrDrFlag"];
                                    objNewDetailRow["FKAccountID"] = objRow["FKAccountID"];
                                    objNewDetailRow["FKPartyID"] = objRow["FKPartyID"];
                                    objNewDetailRow["Remarks"] = objRow["Remarks"];
                                    objNewDetailRow["SrNo"] = srNo;
                                    this.dsInvoice.Detail.AddRow(objNewDetailRow);

                                }
                            }
                        }
                        // All rows are marked unchanged before blSaveData runs.
                        dsInvoice.AcceptChanges();
                        PKReturnID = blSaveData(false, ref  ErrorMessage);
                    }
                
            }
          
            return PKReturnID; ;
        }
        /// <summary>
        /// Blpops up valid data.
        /// </summary>
        /// <param name="dtpFromDate">From date.</param>
        /// <param name="dtpToDate">To date.</param>
        /// <param name="FKSeriesID">The FK series ID.</param>
        /// <returns></returns>
        public dsMessage blPopUpValidData(DateTime dtpFromDate, DateTime dtpToDate, long FKSeriesID)
        {
            // Validates a copy of this voucher as it would be saved under another series and date,
            // without touching this instance. The copy goes through the same checks, including the
            // removal marks IsDetailGrid makes.
            blVouchers objblVouchers = new blVouchers(((DataSet)dsInvoice).ExtendedProperties["Tag"], BrironexConvert.ToString(((DataSet)dsInvoice).ExtendedProperties["TranAlias"]), ConnectionString, objSystemDef, objReturnTypes);
            // ItemArray copies the header's values into a new row of the copy's Transaction table.
            objblVouchers.dsInvoice.Transaction.Rows.Add(dsInvoice.Transaction[0].ItemArray);
            foreach (drVoucherDtl objRow in dsInvoice.VoucherDtl.Rows)
            {
                drVoucherDtl objNewRow = objblVouchers.dsInvoice.VoucherDtl.GetNewRow();
                objNewRow.VoucherAmt = objRow.VoucherAmt;
                objNewRow.Debit = objRow.Debit;
                objNewRow.Credit = objRow.Credit;
                objNewRow.FKAccountID = objRow.FKAccountID;
                objNewRow.FKLocationID = objRow.FKLocationID;
                // Cheque details are cleared on the copy, so the cheque-date check in IsDetailGrid
                // never fires for it.
                objNewRow.ChequeNo = "";
                objNewRow.ChequeDate = DBNull.Value;
                objblVouchers.dsInvoice.VoucherDtl.AddRow(objNewRow);
            }
            // Entry number and id are reset, so the copy counts as a new voucher. The duplicate
            // reference check therefore passes MainID 0.
            objblVouchers.dsInvoice.Transaction[0].EntryNo = 0;
            objblVouchers.dsInvoice.Transaction[0].PKInvID = 0;
            objblVouchers.dsInvoice.Transaction[0].FKSeriesID = FKSeriesID;
            objblVouchers.dsInvoice.Transaction[0].EntryDate = dtpFromDate;
            return objblVouchers.blValidData();
        }
        /// <summary>
        /// Blops the balance voucher no get.
        /// </summary>
        /// <returns></returns>
        public long blOpBalVoucherNoGet()
        {
            // Reads one value from uspOpBalVoucherNoGet and returns it as a long.
            return BrironexConvert.ToInt64(SystemClass.GlobalConnection.GetScallerValue("uspOpBalVoucherNoGet", ConnectionString));
        }
        /// <summary>
        /// Blgenerates the multiple voucher.
        /// </summary>
        /// <param name="dtpFromDate">From date.</param>
        /// <param name="dtpToDate">To date.</param>
        /// <param name="BasisOf">The basis of.</param>
        /// <param name="NoOfDaysMonths">The no of days months.</param>
        /// <param name="AmountBefore">The amount before.</param>
        /// <param name="NewAmount">The new amount.</param>
        /// <param name="FKSeriesID">The FK series ID.</param>
        /// <param name="ErrorMessage">The error message.</param>
        /// <returns></returns>
        public bool blGenerateMultipleVoucher(DateTime dtpFromDate, DateTime dtpToDate, char BasisOf, int NoOfDaysMonths, decimal AmountBefore, decimal NewAmount, long FKSeriesID, ref string ErrorMessage)
        {
            // Creates a series of copies of the current voucher, scaled from AmountBefore to
            // NewAmount. BasisOf 'O' creates one copy, 'M' one every NoOfDaysMonths months and 'D'
            // one every NoOfDaysMonths days between the two dates, each saved as a new non-draft
            // voucher.
            ErrorMessage = "";
            string strError = "";
            blVouchers objblVouchers = new blVouchers(((DataSet)dsInvoice).ExtendedProperties["Tag"], BrironexConvert.ToString(((DataSet)dsInvoice).ExtendedProperties["TranAlias"]), ConnectionString, objSystemDef, objReturnTypes);
            
            int recurrTime = 0;
            if (BasisOf == 'O')
            {
                recurrTime = 1;
            }
            else if (BasisOf == 'M')
            {
                // Month difference between the dates, ignoring days. Example: 5 months apart with
                // an interval of 2 gives 5 / 2 = 2 by integer division; if the end day is not
                // earlier than the start day, one more makes 3 vouchers.
                recurrTime = Math.Abs((dtpToDate.Year - dtpFromDate.Year) * 12 + dtpToDate.Month - dtpFromDate.Month);
                // An interval of 0 or less gives 0 here, which becomes 1 voucher further down.
                recurrTime = NoOfDaysMonths > 0 ? recurrTime / NoOfDaysMonths : 0;
                if (dtpToDate.Day >= dtpFromDate.Day)
                {
                    recurrTime++;
                }
            }
            else if (BasisOf == 'D')
            {
                if (NoOfDaysMonths > 0)
                {
                    // For basis 'D', the inclusive day count is divided by the interval and
                    // rounded up. Example: 10 days with an interval of 3 gives 4 vouchers.
                    recurrTime = (int)(Math.Ceiling((float)(dtpToDate.Subtract(dtpFromDate).Days + 1) / NoOfDaysMonths));
                }
            }
            // When the count comes out as zero, including an interval of 0, one voucher is
            // still created.
            if (recurrTime == 0)
            { recurrTime = 1; }

            // Each amount is scaled by this ratio. AmountBefore 1000 and NewAmount 1200 give 1.2,
            // so a line of 500 becomes 600.
            decimal Ratio = NewAmount / AmountBefore;
            // The header is copied once into the working instance and reused for every voucher in
            // the loop.
            objblVouchers.dsInvoice.Transaction.Rows.Add(dsInvoice.Transaction[0].ItemArray);
            foreach (drVoucherDtl objRow in dsInvoice.VoucherDtl.Rows)
            {
                drVoucherDtl objNewRow = objblVouchers.dsInvoice.VoucherDtl.GetNewRow();
                objNewRow.VoucherAmt = Ratio * objRow.VoucherAmt;
                objNewRow.Debit = Ratio * objRow.Debit;
                objNewRow.Credit = Ratio * objRow.Credit;
                objNewRow.FKAccountID = objRow.FKAccountID;
                objNewRow.FKLocationID = objRow.FKLocationID;
                objNewRow.ChequeNo = "";
                objNewRow.ChequeDate = DBNull.Value;
                objNewRow.FKPartyID = objRow.FKPartyID;
                objNewRow.PartyFlag = objRow.PartyFlag;
                objblVouchers.dsInvoice.VoucherDtl.AddRow(objNewRow);
            }

            // Cost-centre rows are copied with their original amounts, not scaled by Ratio, and
            // each one is flagged Insert.
            foreach (drCostCenterDtl row in dsInvoice.CostCenterDtl.Rows)
            {
                objblVouchers.dsInvoice.CostCenterDtl.Rows.Add(row.ItemArray);
                objblVouchers.dsInvoice.CostCenterDtl[objblVouchers.dsInvoice.CostCenterDtl.Rows.Count - 1].ModeForm = (int)SystemClass.General.FormMode.Insert;
            }

            // The net amount is set to NewAmount directly, not computed from the scaled lines.
            objblVouchers.dsInvoice.Transaction[0].NetAmt = NewAmount;
            objblVouchers.dsInvoice.Transaction[0].FKUserID = objSystemDef.UserID;
            objblVouchers.dsInvoice.Transaction[0].DraftMode = false;
            objblVouchers.dsInvoice.Transaction[0].TrnStatus = "A";

            long retResult = 0;
            // Each pass resets the entry number and id, so every save creates a new voucher. The
            // entry date is set from dtpFromDate, which then moves forward by the interval for 'M'
            // and 'D'. 'O' keeps the same date.
            for (int i = 0; i < recurrTime; i++)
            {
                strError = "";
                objblVouchers.dsInvoice.Transaction[0].EntryNo = 0;
                objblVouchers.dsInvoice.Transaction[0].PKInvID = 0;
                objblVouchers.dsInvoice.Transaction[0].FKSeriesID = FKSeriesID;
                if (BasisOf == 'O')
                {
                    objblVouchers.dsInvoice.Transaction[0].EntryDate = dtpFromDate;
                }
                else if (BasisOf == 'M')
                {
                    objblVouchers.dsInvoice.Transaction[0].EntryDate = dtpFromDate;
                    dtpFromDate = dtpFromDate.AddMonths(NoOfDaysMonths);
                }
                else if (BasisOf == 'D')
                {
                    objblVouchers.dsInvoice.Transaction[0].EntryDate = dtpFromDate;
                    dtpFromDate = dtpFromDate.AddDays(NoOfDaysMonths);
                }
                // ErrorMessage is overwritten by each save. Each non-empty message is added to
                // strError on its own line, so no failure is lost.
                retResult = objblVouchers.blSaveData(false, ref ErrorMessage);
                if (!string.IsNullOrEmpty(ErrorMessage))
                {
                    strError += ErrorMessage + "\r\n";
                }
            }
            if (!string.IsNullOrEmpty(strError))
            {
                ErrorMessage = strError;
            }
            // The result is based only on the id returned by the last save.
            return (retResult > 0);
        }
        /// <summary>
        /// Blposting the account.
        /// </summary>
        /// <param name="dsInvoice">The ds invoice.</param>
        /// <param name="strNarr">The STR narr.</param>
        /// <param name="TranAlias">The tran alias.</param>
        /// <param name="TranType">Type of the tran.</param>
        public void blPostingAccount(dsPurchase dsInvoice, string strNarr, string TranAlias, char TranType)
        {
            // Builds the posting voucher for an invoice. Settlement accounts are posted with
            // multiplier, which is +1 for PINV, SR_R, PCRN and SCRN and -1 for other aliases. Tax,
            // billing-head, discount, adjustment, freight and round-off amounts follow. After
            // rounding, the header amount is set from the positive side.
            int multiplier = 1;
            bool AutoVerify = dsInvoice.Transaction[0].AutoVerify;
            if (TranAlias == "PINV" || TranAlias == "SR_R" || TranAlias == "PCRN" || TranAlias == "SCRN")
            {
                multiplier = 1;
            }
            else
            {
                multiplier = -1;
            }
            // This call must come first. It marks the old lines removed, so every entry below
            // starts a fresh set of lines.
            CreateVoucherTrnRow(dsInvoice, strNarr, AutoVerify, TranAlias);
            decimal CashAmt = 0;
            decimal CreditAmt = 0;
            decimal ChequeAmt = 0;
            decimal CCardAmt = 0;
            decimal FreightAmt = 0;
            decimal CashDiscAmt = 0;
            decimal OtherAdjAmt = 0;
            decimal RoundOfAmt = 0;
            CashAmt = dsInvoice.Transaction[0].CashAmt;
            CreditAmt = dsInvoice.Transaction[0].CreditAmt;
            ChequeAmt = dsInvoice.Transaction[0].ChequeAmt;
            CCardAmt = dsInvoice.Transaction[0].CreditCardAmt;
            FreightAmt = dsInvoice.Transaction[0].FreightAmt;
            // Cash discount and other adjustment are net of their return amounts, so they can be
            // negative. They are still posted whenever they are non-zero.
            CashDiscAmt = dsInvoice.Transaction[0].CashDiscAmt - dsInvoice.Transaction[0].ReturnCashDiscAmt;
            OtherAdjAmt = dsInvoice.Transaction[0].OtherAdjAmt - dsInvoice.Transaction[0].ReturnOtherAdj;
            RoundOfAmt = dsInvoice.Transaction[0].RoundOfDiff;

            // The credit amount goes to the header's posting account, and nothing is posted when
            // that account is 0.
            if (CreditAmt > 0)
            {
                long AccID = dsInvoice.Transaction[0].FKPostAccID;
                if (AccID != 0)
                {
                    VoucherEntry(dsInvoice, AccID, multiplier * CreditAmt, "", dsInvoice.Transaction[0].FKLocationID, TranType);
                }
            }
            if (ChequeAmt > 0)
            {
                long AccID;
                // SCRN cheque amounts go to the bank cheque account; every other alias uses the
                // header posting account.
                if (TranAlias == "SCRN")
                {
                    AccID = dsInvoice.Transaction[0].FKBankChequeID;
                }
                else
                {
                    AccID = dsInvoice.Transaction[0].FKPostAccID;
                }
                if (AccID != 0)
                    VoucherEntry(dsInvoice, AccID, multiplier * ChequeAmt, "", dsInvoice.Transaction[0].FKLocationID, TranType);
            }

            // The card total only decides whether card payments are posted. Each payment row then
            // posts its own Amount to its own bank account.
            if (CCardAmt > 0)
            {
                foreach (drPaymentDtl dr in dsInvoice.PaymentDtl.Rows)
                {
                    VoucherEntry(dsInvoice, dr.FKBankPostID, multiplier * dr.Amount, "", dsInvoice.Transaction[0].FKLocationID);
                }
            }
            if (CashAmt > 0)
            {
                VoucherEntry(dsInvoice, objSystemDef.AccCashInHand, multiplier * CashAmt, "", dsInvoice.Transaction[0].FKLocationID);
            }

            /* Category wise tax entry */
            CategoryTaxEntries(dsInvoice, dsInvoice.Transaction[0].FKLocationID, TranType, TranAlias);

            /* Billing Head Entry */
            BillingHeadPosting(dsInvoice, dsInvoice.Transaction[0].FKLocationID, TranAlias);


            if (CashDiscAmt != 0)
            {
                VoucherEntry(dsInvoice, objSystemDef.AccCashDisc, multiplier * CashDiscAmt, "", dsInvoice.Transaction[0].FKLocationID);
            }
            if (OtherAdjAmt != 0)
            {
                // Other adjustments post with the opposite sign to the settlement lines. Sales
                // (TranType 'S') use the sale adjustment account and every other type uses the
                // purchase one.
                if (TranType == 'S')
                    VoucherEntry(dsInvoice, objSystemDef.AccOtherAdjSale, (multiplier * -1) * OtherAdjAmt, "", dsInvoice.Transaction[0].FKLocationID);
                else
                    VoucherEntry(dsInvoice, objSystemDef.AccOtherAdjPurch, (multiplier * -1) * OtherAdjAmt, "", dsInvoice.Transaction[0].FKLocationID);
            }

            // Freight goes to the inward account when multiplier is 1 and to the outward account
            // otherwise. Inclusive freight is posted as negative inward or positive outward, and
            // exclusive freight the other way round. Example: inclusive freight of 50 on a PINV
            // posts -50 to AccFreightInward.
            if (FreightAmt > 0)
            {
                if (dsInvoice.Transaction[0].FreightType.Contains(SystemClass.General.FreightType.Inclusive.ToString()))
                {
                    if (multiplier == 1)
                    {
                        // The narration is part of the merge key in the overload used here, so
                        // freight always gets its own line. This holds even when the freight
                        // account is also used by another entry.
                        VoucherEntry(dsInvoice, objSystemDef.AccFreightInward, -1 * FreightAmt, " Freight Inward (" + SystemClass.General.FreightType.Inclusive.ToString() + ")", dsInvoice.Transaction[0].FKLocationID);

                    }
                    else
                    {
                        VoucherEntry(dsInvoice, objSystemDef.AccFreightOutward, FreightAmt, " Freight Outward (" + SystemClass.General.FreightType.Inclusive.ToString() + ")", dsInvoice.Transaction[0].FKLocationID);
                    }
                }
                else if (dsInvoice.Transaction[0].FreightType.Contains(SystemClass.General.FreightType.Exclusive.ToString()))
                {
                    if (multiplier == 1)
                    {
                        VoucherEntry(dsInvoice, objSystemDef.AccFreightInward, FreightAmt, " Freight Inward (" + SystemClass.General.FreightType.Exclusive.ToString() + ")", dsInvoice.Transaction[0].FKLocationID);

                    }
                    else
                    {
                        VoucherEntry(dsInvoice, objSystemDef.AccFreightOutward, -1 * FreightAmt, " Freight Outward (" + SystemClass.General.FreightType.Exclusive.ToString() + ")", dsInvoice.Transaction[0].FKLocationID);
                    }
                }
            }
            if (RoundOfAmt != 0)
            {
                // Round-off posts with the opposite sign to the settlement lines.
                VoucherEntry(dsInvoice, objSystemDef.RoundOfAccId, (-1 * multiplier) * RoundOfAmt, "", dsInvoice.Transaction[0].FKLocationID);
            }

            // Rounding happens before the totals are taken, so the header amount is based on the
            // balanced lines.
            CheckVoucherAmt(dsInvoice);

            // Positive and negative line totals are summed separately over non-removed lines.
            // Example: +1180 against -1000 and -180 sets the header amount to 1180. If either side
            // is empty, the amount is 0.
            decimal CRAmount = BrironexConvert.ToDecimal(dsInvoice.VoucherDtl.Compute("Sum(VoucherAmt)", " ModeForm <> 2 And VoucherAmt>0"));
            decimal DRAmount = BrironexConvert.ToDecimal(dsInvoice.VoucherDtl.Compute("Sum(VoucherAmt)", " ModeForm <> 2 And VoucherAmt<0"));
            if (CRAmount == 0 || DRAmount == 0)
            {
                dsInvoice.VoucherTrn[0].VoucherAmt = 0;
            }
            else
            {
                dsInvoice.VoucherTrn[0].VoucherAmt = CRAmount;
            }
        }
        /// <summary>
        /// Invoice
        /// </summary>
        /// <param name="dsInvoice">The ds invoice.</param>
        /// <param name="SerLocationID">The ser location ID.</param>
        /// <param name="TranType">Type of the tran.</param>
        /// <param name="TranAlias">The tran alias.</param>
        public void CategoryTaxEntries(dsPurchase dsInvoice, long SerLocationID, char TranType, string TranAlias)
        {
            // Posts one set of lines per tax row of a purchase-style invoice. The IsFirstAc column
            // is added on first use so that CheckVoucherAmt can find the line that absorbs the
            // rounding difference.
            if (!((BrironexDataSet)dsInvoice).Tables["Voucher_Dtl"].Columns.Contains("IsFirstAc")) //For maximam distribution of pending amt in first account
                ((BrironexDataSet)dsInvoice).Tables["Voucher_Dtl"].Columns.Add("IsFirstAc", typeof(bool));
            bool IsFirstAc = true;
            long AccPost, SCAccPost, AdSCAccPost, PurchRetAccPost;
            string taxName = "";
            int multiplier = 1;
            decimal PostingAmt = 0, PostAmt = 0, SCAmt = 0, AdSCAmt = 0, AdSCAmt1 = 0, AdSCAmt2 = 0, AdSCAmt3 = 0, DiscAmt = 0;
            bool isAccountable = true;
            bool IsReceived = false;
            // Only PINV, PDRN and PCRN read IsReceived. It stays false for other aliases, so their
            // reverse-charge postings below never run.
            if (TranAlias == "PINV" || TranAlias == "PDRN" || TranAlias == "PCRN")
            {
                IsReceived = dsInvoice.Transaction[0].IsReceived;
            }
            foreach (drTaxDetail dr in dsInvoice.TaxDetail.Rows)//Loop through tax dtl in dsInvoice
            {

                // For those purchase aliases, a tax code whose second character is "G" is not
                // posted as tax when the party's GST type is not "R" and the invoice is not
                // received. Only its posting amount and discount go through in that case.
                if ((TranAlias == "PINV" || TranAlias == "PDRN" || TranAlias == "PCRN") && dsInvoice.Transaction[0].PartyGSTType != "R" && dr.TaxCode.Substring(1, 1) == "G" && IsReceived == false)
                { isAccountable = false; }
                else { isAccountable = true; }


                PostingAmt = dr.PostingAmt;
                if (isAccountable)
                {
                    SCAmt = dr.SCAmt;
                    AdSCAmt = dr.AdSCAmt;
                    AdSCAmt1 = dr.AdSCAmt1;
                    AdSCAmt2 = dr.AdSCAmt2;
                    AdSCAmt3 = dr.AdSCAmt3;

                    // The amount posted as tax is the total tax minus its surcharge parts, which
                    // are posted separately. Example: TaxAmt 18, SCAmt 2 and AdSCAmt 1 post 15
                    // here.
                    PostAmt = dr.TaxAmt;
                    PostAmt -= SCAmt + AdSCAmt + AdSCAmt1 + AdSCAmt2 + AdSCAmt3;
                }
                else
                {
                    SCAmt = 0;
                    AdSCAmt = 0;
                    AdSCAmt1 = 0;
                    AdSCAmt2 = 0;
                    AdSCAmt3 = 0;
                    PostAmt = 0;
                }

                DiscAmt = dr.DiscAmt;
                taxName = "";

                AccPost = dr.FKSPPostAccID;
                SCAccPost = dr.FKTPostAccID;
                // Each surcharge account falls back to the tax account (FKTPostAccID) when its own
                // id is 0. AdSCAccPost comes from FKSCPostAccID and PurchRetAccPost from
                // FKAdSCPostAccID.
                AdSCAccPost = dr.FKSCPostAccID == 0 ? SCAccPost : dr.FKSCPostAccID; ;
                PurchRetAccPost = dr.FKAdSCPostAccID == 0 ? SCAccPost : dr.FKAdSCPostAccID; ;
                
                //Add New AccPost for TDS Surcharge etc
                long AdSCAccPost1 = dr.FKAdSCPostAccID1 == 0 ? SCAccPost : dr.FKAdSCPostAccID1;
                long AdSCAccPost2 = dr.FKAdSCPostAccID2 == 0 ? SCAccPost : dr.FKAdSCPostAccID2;
                long AdSCAccPost3 = dr.FKAdSCPostAccID3 == 0 ? SCAccPost : dr.FKAdSCPostAccID3;

                #region RCM Posting For Purchase
                long AccPostingRCM = dr.FKRCMTPostAccID;
                // The reverse-charge surcharge accounts fall back to the main reverse-charge
                // account when not set.
                long AccPostingRCM_SC = dr.FKRCMSCPostAccID == 0 ? AccPostingRCM : dr.FKRCMSCPostAccID;
                long AccPostingRCM_ADSC = dr.FKRCMAdSCPostAccID == 0 ? AccPostingRCM : dr.FKRCMAdSCPostAccID;
                #endregion

                // The sign is opposite to the one blPostingAccount uses for the same alias, so tax
                // lines land on the other side from the settlement lines.
                if (TranAlias == "PINV" || TranAlias == "SR_R" || TranAlias == "PCRN" || TranAlias == "SCRN")
                    multiplier = -1;
                if (PostingAmt != 0)//if Tax is applied
                {
                    // This overload merges by account, location and tax id, with narration left
                    // out of the key. Only the line created from the first tax row is flagged
                    // IsFirstAc.
                    VoucherEntry(dsInvoice, AccPost, multiplier * PostingAmt, taxName, SerLocationID, IsFirstAc, 0, dr.FKTaxID);
                }
                // The flag is cleared after the first tax row even when that row had no posting
                // amount. In that case no line carries IsFirstAc.
                if (IsFirstAc) IsFirstAc = false;

                if (PostAmt != 0)//if Tax is applied
                {
                    // The taxable amount adds up on the line, so a tax account shared by several
                    // rows of the same tax ends up with their combined base.
                    VoucherEntry(dsInvoice, SCAccPost, multiplier * PostAmt, taxName, SerLocationID, dr.TaxableAmt, dr.FKTaxID);
                    // For a received reverse-charge invoice, the same tax is also posted with the
                    // opposite sign to the reverse-charge account, so the two entries cancel.
                    if (IsReceived) //After do received at the time of reverse charge invoice it should be entry of posting in after do recd debit tax is zeoro
                    {
                        VoucherEntry(dsInvoice, AccPostingRCM, (-1 * multiplier) * PostAmt, taxName, SerLocationID, 0, dr.FKTaxID);
                    }

                }
                if (SCAmt != 0)
                {
                    // The surcharge base is recorded only when the surcharge has its own account.
                    // If it shares the tax account, it merges into the tax line, and adding the
                    // base again would count it twice.
                    VoucherEntry(dsInvoice, AdSCAccPost, multiplier * SCAmt, taxName, SerLocationID, AdSCAccPost != SCAccPost ? dr.SCOnAmt : 0, dr.FKTaxID);
                    if (IsReceived)
                    {
                        VoucherEntry(dsInvoice, AccPostingRCM_SC, (-1 * multiplier) * SCAmt, taxName, SerLocationID, 0, dr.FKTaxID);
                    }

                }
                if (AdSCAmt != 0)
                {
                    VoucherEntry(dsInvoice, PurchRetAccPost, multiplier * AdSCAmt, taxName, SerLocationID, PurchRetAccPost != SCAccPost ? dr.AdSCOnAmt : 0, dr.FKTaxID);


                    if (IsReceived)
                    {
                        VoucherEntry(dsInvoice, AccPostingRCM_ADSC, (-1 * multiplier) * AdSCAmt, taxName, SerLocationID, 0, dr.FKTaxID);
                    }

                }
                if (DiscAmt != 0)
                {
                    // The discount merges across all tax rows into one line, because it uses tax
                    // id 0 and an empty narration.
                    VoucherEntry(dsInvoice, objSystemDef.AccDiscount, (-1 * multiplier) * DiscAmt, taxName, SerLocationID, 0, 0);
                }
                if (AdSCAmt1 != 0)
                {
                    VoucherEntry(dsInvoice, AdSCAccPost1, multiplier * AdSCAmt1, taxName, SerLocationID, AdSCAccPost1 != SCAccPost ? dr.AdSCOnAmt1 : 0, dr.FKTaxID);
                }
                if (AdSCAmt2 != 0)
                {
                    VoucherEntry(dsInvoice, AdSCAccPost2, multiplier * AdSCAmt2, taxName, SerLocationID, AdSCAccPost2 != SCAccPost ? dr.AdSCOnAmt2 : 0, dr.FKTaxID);
                }
                if (AdSCAmt3 != 0)
                {
                    VoucherEntry(dsInvoice, AdSCAccPost3, multiplier * AdSCAmt3, taxName, SerLocationID, AdSCAccPost3 != SCAccPost ? dr.AdSCOnAmt3 : 0, dr.FKTaxID);
                }
            }
        }

        /// <summary>
        /// Blings the head posting.
        /// </summary>
        /// <param name="dsInvoice">The ds invoice.</param>
        /// <param name="SerLocationID">The ser location ID.</param>
        /// <param name="TranAlias">The tran alias.</param>
        public void BillingHeadPosting(dsPurchase dsInvoice, long SerLocationID, string TranAlias)
        {
            // Posts billing heads that have no tax and a non-zero final amount to their own
            // accounts. The sign is -1 for PINV, SR_R, PCRN and SCRN and +1 otherwise.
            int Diff = 1;
            if (TranAlias == "PINV" || TranAlias == "SR_R" || TranAlias == "PCRN" || TranAlias == "SCRN")
            {
                Diff = -1;
            }
            foreach (DataRow dr in ((BrironexDataSet)dsInvoice).Tables["BillingHead_Dtl"].Rows)//Loop through billing head detail tab of the transaction
            {
                if ((BrironexConvert.ToInt32(dr["ModeForm"])) != (int)SystemClass.General.FormMode.Remove)
                {
                    if (BrironexConvert.ToInt64(dr["FKTaxID"]) == 0)
                    {
                        // The head's Remarks becomes the narration, which is part of the merge key
                        // when the tax id is 0. Heads on the same account with different remarks
                        // therefore stay on separate lines.
                        if (BrironexConvert.ToDecimal(dr["FinalAmt"]) != "0.00".ToDecimal())
                            VoucherEntry(dsInvoice, BrironexConvert.ToInt64(dr["FKAccountID"]), Diff * BrironexConvert.ToDecimal(dr["FinalAmt"]), BrironexConvert.ToString(dr["Remarks"]), SerLocationID);
                    }
                }
            }
        }


        /// <summary>
        /// Voucher_s the dtl valid post.
        /// </summary>
        /// <param name="dsTempVouch">The ds temp vouch.</param>
        /// <param name="accId">The acc id.</param>
        /// <param name="amt">The amt.</param>
        /// <param name="narration">The narration.</param>
        /// <param name="FKLocationID">The FK location ID.</param>
        /// <param name="TranType">Type of the tran.</param>
        public void VoucherEntry(dsPurchase dsTempVouch, long accId, decimal amt, string narration, long FKLocationID, char TranType)
        {
            // Passes through with taxable amount 0 and tax id 0, so the narration-keyed merge in
            // the full overload applies.
            VoucherEntry(dsTempVouch, accId, amt, narration, FKLocationID, 0, 0, TranType);
        }

        /// <summary>
        /// Voucher_s the dtl valid post.
        /// </summary>
        /// <param name="dsTempVouch">The ds temp vouch.</param>
        /// <param name="accId">The acc id.</param>
        /// <param name="amt">The amt.</param>
        /// <param name="narration">The narration.</param>
        /// <param name="FKLocationID">The FK location ID.</param>
        public void VoucherEntry(dsPurchase dsTempVouch, long accId, decimal amt, string narration, long FKLocationID)
        {
            // Same pass-through with an empty transaction type.
            VoucherEntry(dsTempVouch, accId, amt, narration, FKLocationID, 0, 0, '\0');
        }

        /// <summary>
        /// Voucher_s the dtl valid post.
        /// </summary>
        /// <param name="dsTempVouch">The ds temp vouch.</param>
        /// <param name="accId">The acc id.</param>
        /// <param name="amt">The amt.</param>
        /// <param name="narration">The narration.</param>
        /// <param name="FKLocationID">The FK location ID.</param>
        /// <param name="TaxableAmt">The taxable amt.</param>
        /// <param name="FKTaxID">The FK tax ID.</param>
        public void VoucherEntry(dsPurchase dsTempVouch, long accId, decimal amt, string narration, long FKLocationID, decimal TaxableAmt, long FKTaxID)
        {
            // Keeps the taxable amount and tax id and passes an empty transaction type.
            VoucherEntry(dsTempVouch, accId, amt, narration, FKLocationID, TaxableAmt, FKTaxID, '\0');
        }

        /// <summary>
        /// Voucher_s the dtl valid post.
        /// </summary>
        /// <param name="dsTempVouch">The ds temp vouch.</param>
        /// <param name="accId">The acc id.</param>
        /// <param name="amt">The amt.</param>
        /// <param name="narration">The narration.</param>
        /// <param name="FKLocationID">The FK location ID.</param>
        /// <param name="TaxableAmt">The taxable amt.</param>
        /// <param name="FKTaxID">The FK tax ID.</param>
        /// <param name="TranType">Type of the tran.</param>
        public void VoucherEntry(dsPurchase dsTempVouch, long accId, decimal amt, string narration, long FKLocationID, decimal TaxableAmt, long FKTaxID, char TranType)
        {
            DataRow dr;
            DataRow[] rowVoucher;
            // With tax id 0 the merge key is account, location and narration. With a tax id, a
            // null FKTaxID on a line counts as 0 and the key is account, location, tax id and
            // narration. Apostrophes are removed from the narration in the filter text only.
            if (FKTaxID == 0)
                rowVoucher = ((BrironexDataSet)dsTempVouch).Tables["Voucher_Dtl"].Select("FKAccountID = " + accId + " And FKLocationID = " + FKLocationID + " And Modeform<>2 And VoucherNarration ='" + narration.Replace("'", "") + "'");
            else
                rowVoucher = ((BrironexDataSet)dsTempVouch).Tables["Voucher_Dtl"].Select("FKAccountID = " + accId + " And FKLocationID = " + FKLocationID + " And IsNull(FKTaxID,0)=" + FKTaxID + " And Modeform<>2 And VoucherNarration ='" + narration.Replace("'", "") + "'");

            if (rowVoucher.Length == 0)
            {
                // A new line records the tax id and taxable amount next to the voucher fields.
                dr = ((BrironexDataSet)dsTempVouch).Tables["Voucher_Dtl"].NewRow();
                dr["FKVoucherID"] = 0;
                dr["FKSeriesID"] = 0;
                dr["FKAccountID"] = accId;
                dr["VoucherAmt"] = amt;
                dr["VoucherNarration"] = narration;
                dr["FKLocationID"] = FKLocationID;
                dr["ModeForm"] = 0;
                dr["FKTaxID"] = FKTaxID;
                dr["TaxableAmt"] = TaxableAmt;
                ((BrironexDataSet)dsTempVouch).Tables["Voucher_Dtl"].Rows.Add(dr);
            }
            else
            {
                // On a match, the first line found gets the narration replaced and both the
                // taxable and voucher amounts added.
                dr = rowVoucher[0];
                dr["VoucherNarration"] = narration;
                dr["TaxableAmt"] = BrironexConvert.ToDecimal(dr["TaxableAmt"]) + TaxableAmt;
                dr["VoucherAmt"] = BrironexConvert.ToDecimal(dr["VoucherAmt"]) + amt;

            }
        }
		
        /// <summary>
        /// Merges by account, location and tax id only; the narration is not part of the key.
        /// IsFirstAc is set only when the line is created, so later merges do not change it.
        /// </summary>
        public void VoucherEntry(dsPurchase dsTempVouch, long accId, decimal amt, string narration, long FKLocationID, bool IsFirstAc, decimal TaxableAmt, long FKTaxID)
        {
            DataRow dr;
            DataRow[] rowVoucher;
            rowVoucher = ((BrironexDataSet)dsTempVouch).Tables["Voucher_Dtl"].Select("FKAccountID = " + accId + " And FKLocationID = " + FKLocationID + " And IsNull(FKTaxID,0)=" + FKTaxID + "And Modeform<>2");
            if (rowVoucher.Length == 0)
            {
                dr = ((BrironexDataSet)dsTempVouch).Tables["Voucher_Dtl"].NewRow();
                dr["FKVoucherID"] = 0;
                dr["FKSeriesID"] = 0;
                dr["FKAccountID"] = accId;
                dr["VoucherAmt"] = amt;
                dr["VoucherNarration"] = narration;
                dr["FKLocationID"] = FKLocationID;
                dr["ModeForm"] = 0;
                dr["IsFirstAc"] = IsFirstAc;
                dr["FKTaxID"] = FKTaxID;
                dr["TaxableAmt"] = TaxableAmt;
                ((BrironexDataSet)dsTempVouch).Tables["Voucher_Dtl"].Rows.Add(dr);
            }
            else
            {
                dr = rowVoucher[0];
                dr["VoucherNarration"] = narration;
                dr["TaxableAmt"] = BrironexConvert.ToDecimal(dr["TaxableAmt"]) + TaxableAmt;
                dr["VoucherAmt"] = BrironexConvert.ToDecimal(dr["VoucherAmt"]) + amt;
            }
        }

        /// <summary>
        /// Deletes the voucher.
        /// </summary>
        /// <param name="FKSeriesID">The FK series ID.</param>
        /// <param name="voucherId">The voucher id.</param>
        /// <returns></returns>
        public bool blVoucherMasDelete(long FKSeriesID, long voucherId)
        {
            // Deletes a voucher through uspVoucherMasDelete by series and id and returns what the
            // procedure call reports.
            string[] paramName = new string[] { "FKSeriesID", "PKID" };
            object[] valueArray = new object[] { FKSeriesID, voucherId };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspVoucherMasDelete", paramName, valueArray, ConnectionString);
        }

        /// <summary>
        /// Adds or updates the voucher.
        /// </summary>
        /// <param name="dsVoucherMas">The ds voucher mas.</param>
        /// <returns></returns>
        public long blVoucherMasAddUpd(DataSet dsVoucherMas)
        {
            // A positive PKInvID in the first Voucher_Trn row means an edit ('E'); otherwise the
            // voucher is added ('A'). The id returned by SetAddDataXML is what the method returns.
            long PKVoucherID = BrironexConvert.ToInt64(dsVoucherMas.Tables["Voucher_Trn"].Rows[0]["PKInvID"]);
            char AddEditMode = PKVoucherID > 0 ? 'E' : 'A';
            PKVoucherID = SystemClass.GlobalConnection.SetAddDataXML("uspVoucherAddUpd", dsVoucherMas, AddEditMode, PKVoucherID, "tblVoucher_Trn", ConnectionString);
            // After the save, the 'LastUpdate' extended property is updated on the account,
            // customer and vendor master tables.
            SystemClass.GlobalConnection.ExecuteSQLQuery("Exec uspUpdateExtendedProperty 'tblAccount_Mas','LastUpdate'", ConnectionString);
            SystemClass.GlobalConnection.ExecuteSQLQuery("Exec uspUpdateExtendedProperty 'tblCustomer_Mas','LastUpdate'", ConnectionString);
            SystemClass.GlobalConnection.ExecuteSQLQuery("Exec uspUpdateExtendedProperty 'tblVendor_Mas','LastUpdate'", ConnectionString);
            return PKVoucherID;
        }

        /// <summary>
        /// Fills the given dataset with the header and then the lines of one voucher, and returns
        /// the same object.
        /// </summary>
        public DataSet blVoucherMasGetById(DataSet dsVoucher, long FKSeriesID, long nUID)
        {
            blGetVoucherTrn(dsVoucher, FKSeriesID, nUID);
            blGetVoucherDtl(dsVoucher, FKSeriesID, nUID);
            return dsVoucher;
        }

        /// <summary>
        /// Fills Voucher_Trn for one voucher from uspVoucherTrnGetById, creating the table first if
        /// it is missing. Existing rows are not cleared before the fill.
        /// </summary>
        public void blGetVoucherTrn(DataSet dsVoucher, long FKSeriesID, long nUID)
        {
            if (!dsVoucher.Tables.Contains("Voucher_Trn"))
                dsVoucher.Tables.Add("Voucher_Trn");
            string[] paramName = new string[] { "FKSeriesID", "MainID" };
            object[] valueArray = new object[] { FKSeriesID, nUID };
            SystemClass.GlobalConnection.GetDataTable(dsVoucher.Tables["Voucher_Trn"], "uspVoucherTrnGetById", paramName, valueArray, ConnectionString);
        }

        /// <summary>
        /// Fills Voucher_Dtl for one voucher and prepares it for editing. The result must include
        /// the columns whose defaults are set below.
        /// </summary>
        public void blGetVoucherDtl(DataSet dsVoucher, long FKSeriesID, long nUID)
        {
            if (!dsVoucher.Tables.Contains("Voucher_Dtl"))
                dsVoucher.Tables.Add("Voucher_Dtl");
            string[] paramName = new string[] { "FKSeriesID", "MainID" };
            object[] valueArray = new object[] { FKSeriesID, nUID };
            SystemClass.GlobalConnection.GetDataTable(dsVoucher.Tables["Voucher_Dtl"], "uspVoucherDtlGetById", paramName, valueArray, ConnectionString);
            dsVoucher.Tables["Voucher_Dtl"].Columns["ModeForm"].DefaultValue = 0;
            dsVoucher.Tables["Voucher_Dtl"].Columns["pFKAccountID"].DefaultValue = 0;
            dsVoucher.Tables["Voucher_Dtl"].Columns["pVoucherAmt"].DefaultValue = 0;
            // New lines default to ModeForm 0, no previous account or amount, and the user's
            // default location.
            dsVoucher.Tables["Voucher_Dtl"].Columns["FKLocationID"].DefaultValue = objSystemDef.UserDefLocationID;
            dsVoucher.Tables["Voucher_Dtl"].Columns["SrNo"].AutoIncrement = true;
            DataRow[] maxRows = dsVoucher.Tables["Voucher_Dtl"].Select("SrNo=Max(SrNo)");
            if (maxRows.Length != 0)
                dsVoucher.Tables["Voucher_Dtl"].Columns["SrNo"].AutoIncrementSeed = BrironexConvert.ToInt64(maxRows[0]["SrNo"]) + 1;
            else
                dsVoucher.Tables["Voucher_Dtl"].Columns["SrNo"].AutoIncrementSeed = 1;
        }

        /// <summary>
        /// Reads the header of one voucher and returns its DraftMode. If the voucher is not found,
        /// it returns true.
        /// </summary>
        public bool blVouchGetDraftMode(long FKSeriesID, long nUID)
        {
            bool DraftMode = true;
            DataSet dsVoucher = new DataSet();
            blGetVoucherTrn(dsVoucher, FKSeriesID, nUID);
            if (dsVoucher.Tables[0].Rows.Count > 0)
            {
                DraftMode = BrironexConvert.ToBoolean(dsVoucher.Tables[0].Rows[0]["DraftMode"]);
            }
            return DraftMode;
        }

        /// <summary>
        /// Merges an amount into a Voucher_Dtl line by account and location only, with no tax id or
        /// narration in the key. On a match, the narration is replaced and the amount added.
        /// </summary>
        public void VoucherEntry(ref DataSet dsTempVouch, long accId, decimal amt, string narration, long FKLocationID)
        {
            DataRow dr;
            DataRow[] rowVoucher = dsTempVouch.Tables["Voucher_Dtl"].Select("FKAccountID = " + accId + " And FKLocationID = " + FKLocationID + "And Modeform<>2");
            if (rowVoucher.Length == 0)
            {
                dr = dsTempVouch.Tables["Voucher_Dtl"].NewRow();
                dr["FKVoucherID"] = 0;
                dr["FKSeriesID"] = 0;
                dr["FKAccountID"] = accId;
                dr["VoucherAmt"] = amt;
                dr["VoucherNarration"] = narration;
                dr["FKLocationID"] = FKLocationID;
                dr["ModeForm"] = 0;
                dsTempVouch.Tables["Voucher_Dtl"].Rows.Add(dr);
            }
            else
            {
                dr = rowVoucher[0];
                dr["VoucherNarration"] = narration;
                dr["VoucherAmt"] = BrironexConvert.ToDecimal(dr["VoucherAmt"]) + amt;
            }
        }

        /// <summary>
        /// Same merge as above, but the IsFirstAc value is recorded on a newly created line and
        /// left alone on a match.
        /// </summary>
        public void VoucherEntry(ref DataSet dsTempVouch, long accId, decimal amt, string narration, long FKLocationID, bool IsFirstAc)
        {
            DataRow dr;
            DataRow[] rowVoucher = dsTempVouch.Tables["Voucher_Dtl"].Select("FKAccountID = " + accId + " And FKLocationID = " + FKLocationID + "And Modeform<>2");
            if (rowVoucher.Length == 0)
            {
                dr = dsTempVouch.Tables["Voucher_Dtl"].NewRow();
                dr["FKVoucherID"] = 0;
                dr["FKSeriesID"] = 0;
                dr["FKAccountID"] = accId;
                dr["VoucherAmt"] = amt;
                dr["VoucherNarration"] = narration;
                dr["FKLocationID"] = FKLocationID;
                dr["ModeForm"] = 0;
                dr["IsFirstAc"] = IsFirstAc;
                dsTempVouch.Tables["Voucher_Dtl"].Rows.Add(dr);
            }
            else
            {
                dr = rowVoucher[0];
                dr["VoucherNarration"] = narration;
                dr["VoucherAmt"] = BrironexConvert.ToDecimal(dr["VoucherAmt"]) + amt;
            }
        }

        /// <summary>
        /// Returns the dataset from uspVoucherGetIDsList with the caller's parameter names and
        /// values.
        /// </summary>
        public DataSet blVoucherIDListGet(string[] paramArray, object[] valueArray)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspVoucherGetIDsList", paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Runs the per-row tax posting over the table named "Detail".
        /// </summary>
        public void CategoryTaxEntries(DataSet dsInvoice, long SerLocationID, char TranType, string TranAlias)
        {
            CategoryTaxEntries(dsInvoice, "Detail", SerLocationID, TranType, TranAlias);
        }

        /// <summary>
        /// Posts the sales or purchase amount, tax and surcharges of each item row to accounts
        /// taken from that row's tax record. Rows are skipped if they are removed, flagged
        /// CauseOfVirtual, or returned with an MRP return type. The first posting line created is
        /// flagged IsFirstAc for CheckVoucherAmt.
        /// </summary>
        public void CategoryTaxEntries(DataSet dsInvoice, string TableName, long SerLocationID, char TranType, string TranAlias)
        {
            if (!dsInvoice.Tables["Voucher_Dtl"].Columns.Contains("IsFirstAc")) //For maximam distribution of pending amt in first account
                dsInvoice.Tables["Voucher_Dtl"].Columns.Add("IsFirstAc", typeof(bool));
            bool IsFirstAc = true;
            long AccPost, TaxAccPost, SCAccPost, AdSCAccPost;
            string taxName = "";
            int multiplier = 1;
            decimal PostingAmt = 0, PostAmt = 0, SCAmt = 0, AdSCAmt = 0;
            foreach (DataRow dr in dsInvoice.Tables[TableName].Rows)
            {
                if (BrironexConvert.ToInt32(dr["ModeForm"]) != (int)SystemClass.General.FormMode.Remove)
                {
                    // The CauseOfVirtual and ReturnTypeID checks apply only when the table has
                    // those columns. Tables without them post every non-removed row.
                    if (!dsInvoice.Tables[TableName].Columns.Contains("CauseOfVirtual") || !BrironexConvert.ToBoolean(dr["CauseOfVirtual"]))
                    {
                        if (!dsInvoice.Tables[TableName].Columns.Contains("ReturnTypeID")
                            || (BrironexConvert.ToInt64(dr["ReturnTypeID"]) != objReturnTypes.MRPExpiryID
                                && BrironexConvert.ToInt64(dr["ReturnTypeID"]) != objReturnTypes.MRPSaleableID
                                && BrironexConvert.ToInt64(dr["ReturnTypeID"]) != objReturnTypes.MRPDamagedID
                                && BrironexConvert.ToInt64(dr["ReturnTypeID"]) != objReturnTypes.MRPReplID))
                        {
                            // Amounts are rounded to four places before posting. Example: TaxAmt
                            // 18, SCAmt 2 and AdSCAmt 1 leave 15 as the tax amount.
                            PostingAmt = Math.Round(BrironexConvert.ToDecimal(dr["TotalAftDisc"]), 4);
                            SCAmt = Math.Round(BrironexConvert.ToDecimal(dr["SCAmt"]), 4);
                            AdSCAmt = Math.Round(BrironexConvert.ToDecimal(dr["AdSCAmt"]), 4);
                            PostAmt = Math.Round(BrironexConvert.ToDecimal(dr["TaxAmt"]), 4);
                            PostAmt -= SCAmt + AdSCAmt;

                            DataRow drTax = FindTaxRow(BrironexConvert.ToInt64(dr["FKTaxID"]));
                            long FKTPostAccID = BrironexConvert.ToInt64(drTax["FKTPostAccID"]);
                            long FKSPPostAccID = BrironexConvert.ToInt64(drTax["FKSPPostAccID"]);
                            long FKRPostAccID = BrironexConvert.ToInt64(drTax["FKRPostAccID"]);
                            long FKCPostAccID = BrironexConvert.ToInt64(drTax["FKCPostAccID"]);
                            long FKSCPostAccID = BrironexConvert.ToInt64(drTax["FKSCPostAccID"]);
                            long FKAdSCPostAccID = BrironexConvert.ToInt64(drTax["FKAdSCPostAccID"]);
                            string Description = BrironexConvert.ToString(drTax["Description"]);
                            taxName += Description;

                            // By default the item amount goes to the sales or purchase account,
                            // and the surcharges fall back to the tax account when their own ids
                            // are 0.
                            AccPost = FKSPPostAccID;
                            TaxAccPost = FKTPostAccID;
                            SCAccPost = FKSCPostAccID == 0 ? TaxAccPost : FKSCPostAccID;
                            AdSCAccPost = FKAdSCPostAccID == 0 ? TaxAccPost : FKAdSCPostAccID;

                            // The sign is worked out again for every row, so the flip for a
                            // replacement return below does not carry into the next row.
                            multiplier = (TranAlias == "PINV" || TranAlias == "SR_R" || TranAlias == "PCRN" || TranAlias == "SCRN") ? -1 : 1;

                            // On credit and debit notes using method 'R' or 'N', saleable and
                            // received-short returns send the item amount, tax and surcharges to
                            // FKRPostAccID. Expiry, damaged and shelf-expiry returns use
                            // FKCPostAccID. When that account is 0, everything goes to the sales
                            // or purchase account.
                            if ((TranAlias == "PCRN" || TranAlias == "PDRN" || TranAlias == "SCRN" || TranAlias == "SDRN")
                                && (BrironexConvert.ToChar(dr["TaxCalcMethod"]) == 'R' || BrironexConvert.ToChar(dr["TaxCalcMethod"]) == 'N'))
                            {
                                if (BrironexConvert.ToInt64(dr["ReturnTypeID"]) == objReturnTypes.SaleableID || BrironexConvert.ToInt64(dr["ReturnTypeID"]) == objReturnTypes.RecdShortID)
                                {
                                    if (FKRPostAccID != 0)
                                    {
                                        AccPost = FKRPostAccID;
                                    }
                                    TaxAccPost = AccPost;
                                    SCAccPost = AccPost;
                                    AdSCAccPost = AccPost;
                                }
                                else if (BrironexConvert.ToInt64(dr["ReturnTypeID"]) == objReturnTypes.ExpiryID
                                    || BrironexConvert.ToInt64(dr["ReturnTypeID"]) == objReturnTypes.DamagedID
                                    || BrironexConvert.ToInt64(dr["ReturnTypeID"]) == objReturnTypes.ShelfExpiryID)
                                {
                                    if (FKCPostAccID != 0)
                                    {
                                        AccPost = FKCPostAccID;
                                    }
                                    TaxAccPost = AccPost;
                                    SCAccPost = AccPost;
                                    AdSCAccPost = AccPost;
                                }
                            }

                            // A replacement return flips the sign for its own row.
                            if (dsInvoice.Tables[TableName].Columns.Contains("ReturnTypeID") && BrironexConvert.ToInt64(dr["ReturnTypeID"]) == objReturnTypes.ReplID)
                            {
                                multiplier = -1 * multiplier;
                            }

                            if (PostingAmt != 0)
                            {
                                // Only this entry carries the IsFirstAc flag, and only the line
                                // created first keeps it set to true.
                                VoucherEntry(ref dsInvoice, AccPost, multiplier * PostingAmt, taxName, SerLocationID, IsFirstAc);
                            }
                            if (IsFirstAc) IsFirstAc = false;

                            if (PostAmt != 0)
                            {
                                VoucherEntry(ref dsInvoice, TaxAccPost, multiplier * PostAmt, taxName, SerLocationID);
                            }
                            if (SCAmt != 0)
                            {
                                VoucherEntry(ref dsInvoice, SCAccPost, multiplier * SCAmt, taxName, SerLocationID);
                            }
                            if (AdSCAmt != 0)
                            {
                                VoucherEntry(ref dsInvoice, AdSCAccPost, multiplier * AdSCAmt, taxName, SerLocationID);
                            }
                        }
                    }
                }
            }
        }

        public void BillingHeadPosting(DataSet dsInvoice, long SerLocationID, string TranAlias)
        {
            // Posts each non-removed billing head with no tax id to its account. For method 'T',
            // the head's tax is split out of the final amount. Example: FinalAmt 118 and TaxAmt 18
            // give 100 to the head account and 18 to the tax posting account.
            blTaxMas objblTaxMas = new blTaxMas(ConnectionString, objSystemDef, objReturnTypes);
            int Diff = 1;
            foreach (DataRow dr in dsInvoice.Tables["BillingHead_Dtl"].Rows)
            {
                if (BrironexConvert.ToInt32(dr["ModeForm"]) != (int)SystemClass.General.FormMode.Remove && BrironexConvert.ToInt64(dr["FKTaxID"]) == 0)
                {
                    long FKAccountID = BrironexConvert.ToInt64(dr["FKAccountID"]);
                    decimal HeadAmt = 0;
                    decimal TaxAmt = 0;
                    // Diff becomes -1 for PINV, SR_R, PCRN and SCRN, the same sign used for
                    // billing heads in the other overload.
                    if (TranAlias == "PINV" || TranAlias == "SR_R" || TranAlias == "PCRN" || TranAlias == "SCRN")
                    {
                        Diff = -1;
                    }
                    if (BrironexConvert.ToChar(dr["TaxCalcMethod"]) == 'T')
                    {
                        HeadAmt = BrironexConvert.ToDecimal(dr["FinalAmt"]) - BrironexConvert.ToDecimal(dr["TaxAmt"]);
                        TaxAmt = BrironexConvert.ToDecimal(dr["TaxAmt"]);
                    }
                    else
                    {
                        HeadAmt = BrironexConvert.ToDecimal(dr["FinalAmt"]);
                        TaxAmt = 0;
                    }
                    if (HeadAmt != 0)
                        VoucherEntry(ref dsInvoice, FKAccountID, Diff * HeadAmt, "", SerLocationID);

                    // The tax master for the row's tax id is loaded into dsMaster, and
                    // FKTPostAccID is taken from the row whose PKTaxID matches.
                    objblTaxMas.blGetUniqueData(BrironexConvert.ToInt64(dr["FKTaxID"]), SystemClass.General.FormMode.Edit);
                    DataSet dsTax = objblTaxMas.dsMaster;
                    if (TaxAmt != 0)
                    {
                        DataRow[] taxRows = dsTax.Tables[0].Select("PKTaxID = " + BrironexConvert.ToInt64(dr["FKTaxID"]));
                        long TaxAccID = BrironexConvert.ToInt64(taxRows[0]["FKTPostAccID"]);
                        VoucherEntry(ref dsInvoice, TaxAccID, Diff * TaxAmt, "", SerLocationID);
                    }
                }
            }
        }

        /// <summary>
        /// Converts a voucher back to draft through uspVoucherConvertToDraft, using the series and
        /// PKInvID from the first row of the first table.
        /// </summary>
        public bool blVoucherMasConvertDraft(DataSet dsVoucherMas)
        {
            string[] paramName = new string[] { "FKSeriesID", "PKID" };
            object[] valueArray = new object[] { BrironexConvert.ToInt64(dsVoucherMas.Tables[0].Rows[0]["FKSeriesID"]), BrironexConvert.ToInt64(dsVoucherMas.Tables[0].Rows[0]["PKInvID"]) };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspVoucherConvertToDraft", paramName, valueArray, ConnectionString);
        }

        /// <summary>
        /// Untyped version of CheckVoucherAmt. It rounds each line, and if the total is 0.01 or
        /// more either way, subtracts it from the IsFirstAc line. Lines of -100.00 and three of
        /// 33.33 with the first 33.33 flagged end as -100.00, 33.34, 33.33 and 33.33.
        /// </summary>
        public void CheckVoucherAmt(DataSet dsInvoice)
        {
            foreach (DataRow objRow in dsInvoice.Tables["Voucher_Dtl"].Rows)
            {
                objRow["VoucherAmt"] = BrironexConvert.Round(BrironexConvert.ToDecimal(objRow["VoucherAmt"]), objSystemDef.AmountRoundOfFactor);
            }
            decimal Diff = BrironexConvert.ToDecimal(dsInvoice.Tables["Voucher_Dtl"].Compute("Sum(VoucherAmt)", ""));
            if (Math.Abs(Diff) >= (decimal)0.0100)
            {
                DataRow[] rows = dsInvoice.Tables["Voucher_Dtl"].Select("IsFirstAc =1");
                if (rows.Length > 0)
                {
                    rows[0]["VoucherAmt"] = BrironexConvert.ToDecimal(rows[0]["VoucherAmt"]) - Diff;
                }
            }
        }

        /// <summary>
        /// Returns a new dataset holding one voucher's header and lines.
        /// </summary>
        public DataSet blVoucherMasGetById(long FKSeriesID, long voucherId)
        {
            DataSet dsVoucher = new DataSet();
            blGetVoucherTrn(dsVoucher, FKSeriesID, voucherId);
            blGetVoucherDtl(dsVoucher, FKSeriesID, voucherId);
            return dsVoucher;
        }

        /// <summary>
        /// Loads vouchers for a date range, series and location, either as a summary or as separate
        /// header and line tables.
        /// </summary>
        public void blVoucherMasGetById(DataSet dsVoucher, object FromDate, object ToDate, long VoucherType, string LocationID, bool IsForTally, bool IsSummary)
        {
            if (IsSummary)
            {
                blGetVoucherSummary(dsVoucher, FromDate, ToDate, VoucherType, LocationID, IsForTally);
            }
            else
            {
                // The caller's dataset is emptied of its tables, so it receives the fetched ones
                // alone.
                if (dsVoucher.Tables.Count != 0)
                {
                    // Reset removes the tables themselves, not just their rows, so the fetch
                    // methods below create fresh Voucher_Trn and Voucher_Dtl tables.
                    dsVoucher.Reset();
                }
                blGetVoucherTrn(dsVoucher, FromDate, ToDate, VoucherType, LocationID);
                blGetVoucherDtl(dsVoucher, FromDate, ToDate, VoucherType, LocationID, IsForTally);
            }
        }

        /// <summary>
        /// The summary procedure fills the dataset, and its first two result tables are renamed
        /// Voucher_Trn and Voucher_Dtl. MainID is passed as null so the procedure is not limited to
        /// one voucher.
        /// </summary>
        public void blGetVoucherSummary(DataSet dsVoucher, object FromDate, object ToDate, long VoucherType, string LocationID, bool IsForTally)
        {
            string[] paramName = new string[] { "FKSeriesID", "MainID", "FromDate", "ToDate", "LocationID", "IsForTally" };
            object[] valueArray = new object[] { VoucherType, null, FromDate, ToDate, LocationID, IsForTally };
            SystemClass.GlobalConnection.GetDataSet(dsVoucher, "uspVoucherSummaryGet", paramName, valueArray, ConnectionString);
            dsVoucher.Tables[0].TableName = "Voucher_Trn";
            dsVoucher.Tables[1].TableName = "Voucher_Dtl";
        }

        /// <summary>
        /// Unlike the single-voucher overload, existing rows are cleared before the fill, so
        /// repeated calls do not pile up rows.
        /// </summary>
        public void blGetVoucherTrn(DataSet dsVoucher, object FromDate, object ToDate, long FKSeriesID, string LocationID)
        {
            if (!dsVoucher.Tables.Contains("Voucher_Trn"))
            {
                dsVoucher.Tables.Add("Voucher_Trn");
            }
            else
            {
                dsVoucher.Tables["Voucher_Trn"].Clear();
            }
            string[] paramName = new string[] { "FromDate", "ToDate", "FKSeriesID", "LocationID" };
            object[] valueArray = new object[] { FromDate, ToDate, FKSeriesID, LocationID };
            SystemClass.GlobalConnection.GetDataTable(dsVoucher.Tables["Voucher_Trn"], "uspVoucherTrnGetById", paramName, valueArray, ConnectionString);
        }

        /// <summary>
        /// Fills Voucher_Dtl for the date range, passing the voucher type as FKSeriesID and MainID
        /// as null. Existing rows are cleared first.
        /// </summary>
        public void blGetVoucherDtl(DataSet dsVoucher, object FromDate, object ToDate, long VoucherType, string LocationID, bool IsForTally)
        {
            if (!dsVoucher.Tables.Contains("Voucher_Dtl"))
            {
                dsVoucher.Tables.Add("Voucher_Dtl");
            }
            else
            {
                dsVoucher.Tables["Voucher_Dtl"].Clear();
            }
            string[] paramName = new string[] { "FKSeriesID", "MainID", "FromDate", "ToDate", "LocationID", "IsForTally" };
            object[] valueArray = new object[] { VoucherType, null, FromDate, ToDate, LocationID, IsForTally };
            SystemClass.GlobalConnection.GetDataTable(dsVoucher.Tables["Voucher_Dtl"], "uspVoucherDtlGetById", paramName, valueArray, ConnectionString);
        }

        /// <summary>
        /// Returns the dataset from uspVoucherTrnGetAll with the caller's parameter names and
        /// values.
        /// </summary>
        public DataSet blVoucherListGet(string[] paramArray, object[] valueArray)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspVoucherTrnGetAll", paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Blgets the pending bills.
        /// </summary>
        /// <param name="FKPartyID">The FK party ID.</param>
        /// <param name="DateUpto">The date upto.</param>
        /// <param name="Flag">The flag.</param>
        /// <param name="FKLocationID">The FK location ID.</param>
        /// <returns></returns>
        public dsPendingBills blGetPendingBills(long FKPartyID, DateTime DateUpto, char Flag, long FKLocationID)
        {
            // Flag 'C' loads pending receivables; any other flag loads pending payables, with the
            // same party, date and location parameters.
            dsPendingBills dsPendingBills = new dsPendingBills();
            string[] paramName = new string[] { "FKPartyID", "DateUpto", "FKLocationID" };
            object[] valueArray = new object[] { FKPartyID, DateUpto, FKLocationID };
            if (Flag == 'C')//Credit AccountGrp, "C"
            {
                SystemClass.GlobalConnection.GetDataSet(dsPendingBills, "uspGetPendingReceivables", paramName, valueArray, ConnectionString);
            }
            else
            {
                SystemClass.GlobalConnection.GetDataSet(dsPendingBills, "uspGetPendingPayables", paramName, valueArray, ConnectionString);
            }
            dsPendingBills.PendingBills.Columns.Add("CrDrAmt", typeof(decimal));
            // CrDrAmt is ReceivedAmt with the bill's sign applied. A CrDrFlag of -1 with 200
            // received gives -200.
            dsPendingBills.PendingBills.Columns["CrDrAmt"].Expression = "CrDrFlag*ReceivedAmt";
            return dsPendingBills;
        }

        /// <summary>
        /// Creates a journal voucher for the pending bills.
        /// </summary>
        /// <param name="dsPendingBills">The ds pending bills.</param>
        /// <param name="DateUpto">The date upto.</param>
        /// <param name="FKLocationID">The FK location ID.</param>
        /// <param name="Flag">The flag.</param>
        /// <param name="ErrorMessage">The error message.</param>
        public void blCreateJVforPendingBills(dsPendingBills dsPendingBills, DateTime DateUpto, long FKLocationID, char Flag, ref string ErrorMessage)
        {
            // Saves a journal voucher that settles the received amounts on pending bills. Each
            // location gets a pair of lines: the party account and the opening-balance difference
            // account. Bills with an amount received become settlement rows. Nothing happens when
            // the signed total is zero.
            objblGeneral.ConnectionString = ConnectionString;
            decimal Amt = ((BrironexDataTable)dsPendingBills.PendingBills).ComputeSum("CrDrAmt", "");
            if (Amt != 0)
            {
                // The account and party of the first pending bill are used for every line and
                // settlement row.
                long FKAccountID = dsPendingBills.PendingBills[0].FKAccountID;
                long FKPartyID = dsPendingBills.PendingBills[0].FKPartyID;
                // The instance's dsInvoice is cleared and gets a new header dated DateUpto for the
                // current user.
                dsInvoice.Clear();
                drTransaction dr = dsInvoice.Transaction.GetNewRow();
                dsInvoice.Transaction.AddRow(dr);
                dr.EntryDate = DateUpto;
                dr.FKUserID = objSystemDef.UserID;
                if (FKLocationID > 0)
                {
                    // The location id is padded with spaces on the right to 12 characters before
                    // being passed to the series lookup.
                    DataSet dsSeries = objblGeneral.blGetSeriesList("V_JR", (FKLocationID.ToString()).PadRight(12, ' '), null, 0);
                    if (dsSeries.Tables.Count > 0 && dsSeries.Tables[0].Rows.Count > 0)
                    {
                        dr.FKSeriesID = BrironexConvert.ToInt64(dsSeries.Tables[0].Rows[0]["PKSeriesID"]);
                        CreateVoucherDtl(FKLocationID, Amt, FKAccountID, FKPartyID, Flag);

                        foreach (drPendingBills objRow in dsPendingBills.PendingBills.Rows)
                        {
                            if (objRow.ReceivedAmt > 0)
                            {
                                drDetail objNewDetailRow = dsInvoice.Detail.GetNewRow();
                                objNewDetailRow.FKInvoiceID = objRow.PKID;
                                objNewDetailRow.FKInvoiceSrID = objRow.FKInvSrID;
                                objNewDetailRow["InvoiceSrNo"] = objRow["InvSrNo"];
                                objNewDetailRow["PayRcptAmt"] = objRow.ReceivedAmt;
                                objNewDetailRow["CrDr"] = BrironexConvert.ToInt32(objRow["CrDrFlag"]);
                                objNewDetailRow["FKAccountID"] = FKAccountID;
                                objNewDetailRow["FKPartyID"] = FKPartyID;
                                objNewDetailRow["Remarks"] = objRow.Remarks;
                                objNewDetailRow["SrNo"] = 1;
                                dsInvoice.Detail.AddRow(objNewDetailRow);
                            }
                        }
                    }
                    else
                    {
                        // The method returns without saving. dsInvoice has already been cleared
                        // and holds only the new header.
                        ErrorMessage = "Please Create Series for Journal Voucher";
                        return;
                    }
                    
                }
                else
                {
                    // Without a location, the bills are grouped by location in the order they
                    // arrive. Each run of rows with the same location gets its own pair of lines,
                    // so a location that appears again later gets a second pair.
                    long FKLocID = dsPendingBills.PendingBills[0].FKLocationID;
                    // voucherSrNo goes up by two per location, matching the two lines each
                    // CreateVoucherDtl call adds. When lines are numbered in order from 1,
                    // settlement rows link to the party line of their location's pair.
                    int voucherSrNo = 1;
                    Amt = 0;

                    DataSet dsSeriesLoc = objblGeneral.blGetSeriesList("V_JR", (FKLocID.ToString()).PadRight(12, ' '), null, 0);
                    if (dsSeriesLoc.Tables.Count > 0 && dsSeriesLoc.Tables[0].Rows.Count > 0)
                    {
                        dr.FKSeriesID = BrironexConvert.ToInt64(dsSeriesLoc.Tables[0].Rows[0]["PKSeriesID"]);
                    }
                    else
                    {
                        ErrorMessage = "Please Create Series for Journal Voucher";
                        return;
                    }

                    foreach (drPendingBills objRow in dsPendingBills.PendingBills.Rows)
                    {
                        if (FKLocID != objRow.FKLocationID)
                        {
                            // When the location changes, the previous location's total is posted
                            // first. Then the total restarts with the current bill. Example:
                            // locations 5, 5, 7 with 100, 50, -30 give a pair of 150 for location
                            // 5 (rows linked to 1) and a pair of -30 for location 7 (rows linked
                            // to 3).
                            CreateVoucherDtl(FKLocID, Amt, FKAccountID, FKPartyID, Flag);
                            Amt = 0;
                            voucherSrNo += 2;
                            FKLocID = objRow.FKLocationID;
                            Amt += BrironexConvert.ToDecimal(objRow["CrDrAmt"]);
                        }
                        else
                        {
                            Amt += BrironexConvert.ToDecimal(objRow["CrDrAmt"]);
                        }

                        if (objRow.ReceivedAmt > 0)
                        {
                            drDetail objNewDetailRow = dsInvoice.Detail.GetNewRow();
                            objNewDetailRow.FKInvoiceID = objRow.PKID;
                            objNewDetailRow.FKInvoiceSrID = objRow.FKInvSrID;
                            objNewDetailRow["InvoiceSrNo"] = objRow["InvSrNo"];
                            objNewDetailRow["PayRcptAmt"] = objRow.ReceivedAmt;
                            objNewDetailRow["CrDr"] = BrironexConvert.ToInt32(objRow["CrDrFlag"]);
                            objNewDetailRow["FKAccountID"] = FKAccountID;
                            objNewDetailRow["FKPartyID"] = FKPartyID;
                            objNewDetailRow["Remarks"] = objRow.Remarks;
                            objNewDetailRow["SrNo"] = voucherSrNo;
                            dsInvoice.Detail.AddRow(objNewDetailRow);
                        }
                    }
                    // The last location's total is posted after the loop, since no further
                    // location change triggers it.
                    if (Amt != 0)
                    {
                        CreateVoucherDtl(FKLocID, Amt, FKAccountID, FKPartyID, Flag);
                    }
                }

                // The net amount is the total of the positive lines as an absolute value. Each
                // pair sums to zero, so this is one side of the voucher.
                Amt = ((BrironexDataTable)dsInvoice.VoucherDtl).ComputeSum("VoucherAmt", "VoucherAmt>0");
                dr.NetAmt = Math.Abs(Amt);
                blSaveData(true, ref ErrorMessage);
            }
        }

        /// <summary>
        /// Createa the voucher DTL.
        /// </summary>
        /// <param name="FKLocationID">The FK location ID.</param>
        /// <param name="VoucherAmt">The voucher amt.</param>
        /// <param name="FKAccountID">The FK account ID.</param>
        /// <param name="FKPartyID">The FK party ID.</param>
        /// <param name="Flag">The flag.</param>
        private void CreateVoucherDtl(long FKLocationID, decimal VoucherAmt, long FKAccountID, long FKPartyID, char Flag)
        {
            // Adds a balanced pair of lines: the amount on the party account with its party and
            // flag, and the negated amount on the opening-balance difference account. For example,
            // 150 gives +150 and -150.
            drVoucherDtl dr = dsInvoice.VoucherDtl.GetNewRow();
            dsInvoice.VoucherDtl.AddRow(dr);
            dr.FKAccountID = FKAccountID;
            dr.FKLocationID = FKLocationID;
            dr.VoucherAmt = VoucherAmt;
            dr.FKPartyID = FKPartyID;
            dr.PartyFlag = Flag;
            dr = dsInvoice.VoucherDtl.GetNewRow();
            dsInvoice.VoucherDtl.AddRow(dr);
            dr.FKAccountID = objSystemDef.AccOpBalDiff;
            dr.FKLocationID = FKLocationID;
            dr.VoucherAmt = -1 * VoucherAmt;
        }

        
        /// <summary>
        /// Calculates the balance amount of the details
        /// </summary>
        /// <param name="Detail"></param>
        /// <param name="dr"></param>
        /// <returns></returns>
        public decimal blCalculateDetailBalance(dtDetail Detail, drVoucherDtl dr)
        {
            // Returns the part of a voucher line not covered by its settlement rows: the line
            // amount plus the sum of AmountCrDr over non-removed settlement rows with the same
            // serial number. A line of 500 settled by rows totalling -500 returns 0.
            decimal totamt = 0.00M;
            decimal voucherAmt = "0.00".ToDecimal();
            totamt = BrironexConvert.ToDecimal(Detail.Compute("Sum(AmountCrDr)", " ModeForm <> 2 And SrNo=" + dr.SrNo));
            voucherAmt = dr.VoucherAmt + totamt;
            return voucherAmt;
        }
        #endregion
        #region New Controller
        //  For List Form (Voucher)
        public override object blGetData(long FKSeriesID, long PKID)
        {
            // Builds the view model for the list form. An existing voucher is loaded, and each
            // dsInvoice table is mapped into the model by its position through a JSON round trip.
            // A new voucher gets default dates and the current user. Both paths then get the same
            // settings, buttons and rights.
            ERP.Data.ViewModel.Transaction.VoucherModel objDataModel = new ERP.Data.ViewModel.Transaction.VoucherModel();
            if (PKID > 0)
            {
                // ModeForm is 2 for a loaded voucher and 1 for a new one, as set in the else
                // branch below.
                objDataModel.ModeForm = 2;
                blGetData(FKSeriesID, PKID, SystemClass.General.FormMode.Edit);
                blGetSetSeriesInfo(FKSeriesID);

                int iDsTable = 0;
                // Tables are matched by their position in dsInvoice.Tables, so reordering the
                // dataset's tables changes what each case reads.
                foreach (DataTable dt in dsInvoice.Tables)
                {
                    // Newtonsoft.Json writes a DataTable as an array of row objects, so each table
                    // can be read back as a list of models.
                    string JsonDtl = Newtonsoft.Json.JsonConvert.SerializeObject(dt);

                    if (!string.IsNullOrEmpty(JsonDtl.ToString()))
                    {
                        switch (iDsTable)
                        {
                            case 0:
                                // The header table serializes as a JSON array. Its first row
                                // becomes the model.
                                List<ERP.Data.ViewModel.Transaction.VoucherModel> headers = GeneralClass.BrironexJsonConvert.DeserializeObject<List<ERP.Data.ViewModel.Transaction.VoucherModel>>(JsonDtl);
                                // If the header table is empty, the default model created above is
                                // kept.
                                objDataModel = (headers != null && headers.Count > 0) ? headers[0] : objDataModel;
                                objDataModel.PKID = objDataModel.PKInvID;
                                break;
                            case 1:
                                objDataModel.TransDetail = GeneralClass.BrironexJsonConvert.DeserializeObject<List<ERP.Data.ViewModel.Transaction.RcptPayDetailModel>>(JsonDtl);
                                if (objDataModel.TransDetail != null)
                                {
                                    foreach (var item in objDataModel.TransDetail)
                                    {
                                        // The series description is the text before the first
                                        // space. For example, a SeriesNo of "JV 12" gives "JV".
                                        string[] arrSeries = item.SeriesNo.Split(' ');
                                        item.SeriesNoDesc = arrSeries[0].Trim();

                                        // The settlement row's invoice fields become its Linked
                                        // fields, and its own id, series and serial number become
                                        // its Link fields. The grouping below relies on the Link
                                        // fields.
                                        item.FKLinkedID = item.FKInvoiceID;
                                        item.FKLinkedSrID = item.FKInvoiceSrID;
                                        item.LinkedSrNo = item.InvoiceSrNo;
                                        item.FKLinkID = item.ID;
                                        item.FKLinkSrID = item.FKSeriesID;
                                        item.LinkSrNo = item.SrNo;
                                    }
                                }
                                break;
                            case 13:
                                objDataModel.dtVoucherDtl = GeneralClass.BrironexJsonConvert.DeserializeObject<List<ERP.Data.ViewModel.Transaction.VoucherDtlModel>>(JsonDtl);
                                break;
                            case 19:
                                objDataModel.dtCostCenter = GeneralClass.BrironexJsonConvert.DeserializeObject<List<CostCenterDtlModel>>(JsonDtl);
                                break;
                            default:
                                break;
                        }
                    }
                    iDsTable++;
                }
                //Added for Item wise Invoice
                if (objDataModel.TransDetail != null && objDataModel.TransDetail.Count > 0)
                {
                    // Each voucher line collects the settlement rows whose link id, series and
                    // serial number match its voucher id, series and SrNo. Those rows are
                    // renumbered from 1 within the line, and their Party is set from PartyName.
                    foreach (ERP.Data.ViewModel.Transaction.VoucherDtlModel item in objDataModel.dtVoucherDtl)
                    {
                        List<RcptPayDetailModel> dt = objDataModel.TransDetail.Where(a => a.FKLinkID == item.FKVoucherID && a.FKLinkSrID == item.FKSeriesID && a.LinkSrNo == item.SrNo).ToList();
                        int invSrNo = 1;
                        if (dt.Count > 0)
                        {
                            foreach (var invDtl in dt)
                            {
                                invDtl.SrNo = invSrNo++;
                                invDtl.Party = invDtl.PartyName;
                            }
                            item.InvoiceList = dt;
                        }
                    }
                }
            }
            else
            {
                // A new voucher starts on today's date with the current user as creator.
                objDataModel.CreationDate = DateTime.Now;
                objDataModel.CreatedByUser = objSystemDef.UserName;
                objDataModel.FKUserID = objSystemDef.UserID;
                objDataModel.ModeForm = 1;
                objDataModel.EntryDate = DateTime.Now.Date;
            }
            // The blank entry row for new lines starts at the header's location with zero amounts,
            // no debit or credit side, and a RowIndex of -2.
            objDataModel.TempTransDetail.FKLocationID = objDataModel.FKLocationID;
            objDataModel.TempTransDetail.StockLocation = objDataModel.StockLocation;
            objDataModel.TempTransDetail.Debit = 0;
            objDataModel.TempTransDetail.Credit = 0;
            objDataModel.TempTransDetail.CreditDebit = "";
            objDataModel.TempTransDetail.RowIndex = -2;

            objDataModel.UploadImageHeight = objSystemDef.UploadImageHeight;
            objDataModel.UploadImageWidth = objSystemDef.UploadImageWidth;
            objDataModel.RestSeries = objSystemDef.RestrictedSeries;
            objDataModel.DefSeries = objSystemDef.DefaultSeries;
            objDataModel.AmountRoundOfFactor = objSystemDef.AmountRoundOfFactor;


            SetExtProperties(objDataModel.ExtProperties);
            SetDefaultButtons(objDataModel.EditRights, objDataModel.ModeForm);

            string FormHeading = objDataModel.FormHeading;
            // FormHeading goes through a local variable because a property cannot be passed by
            // ref. The updated value is written back afterwards.
            SetUserRights(objDataModel.ExtProperties, objDataModel.EditRights, objDataModel.ModeForm, objDataModel.TrnStatus, objDataModel.DraftMode, objDataModel.PKID, ref FormHeading);
            objDataModel.FormHeading = FormHeading;
            // The print report name is chosen from the voucher's series.
            objDataModel.PrintReportName = SetPrintFormatFileName(objDataModel.FKSeriesID);

            var _retData = objDataModel;
            return _retData;
        }
        #endregion


    }
}
