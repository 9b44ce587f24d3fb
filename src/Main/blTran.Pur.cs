/*
 * Validates the invoice held in dsInvoice and adjusts its rows. It checks billing-head add/less
 * rows and the fields of each payment mode, compares sale rate with cost rate plus margin, and
 * adds detail rows for packing products. The billing-head and payment checks read the first
 * Transaction row. Each failure appends a comma-prefixed text from GlobalError.GetMessage.
 * Depending on the method, the collected text is added to dsMessages, appended to a ref string, or
 * returned. The methods share dsInvoice, dsMessages, objSystemDef, TranAlias and ConnectionString.
 */
using System;
using System.Data;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using Microsoft.Win32;
using SystemClass;
using DataSet = System.Data.DataSet;

namespace BL.Main
{
    partial class blTran
    {
        /// <summary>
        /// Walks the BillingHeadDtl rows and returns false at the first row that fails. That row's
        /// messages are added to dsMessages under "Add/Less(Billing Head)", so later rows are not
        /// checked. Returns true when every row passes.
        /// </summary>
        public bool blCheckAccountAdjustment()
        {
            bool lRetVal = false;
            string lMsg = "";

            foreach (drBillingHead dr in dsInvoice.BillingHeadDtl.Rows)
            {
                // Rows with no billing head, and default rows with no positive amount, get
                // ModeForm 2, which makes both checks below skip them.
                if(dr.FKBillingHeadID==0 || (dr.IsDefault && dr.Amount<=0.0M ))
                    dr.ModeForm=2;

                if (dr.ModeForm != 2 && dr.Amount<=0.0M)
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("AmtInValFor", dr.Remarks);
                    lRetVal = true;
                }
                // Applies only to the row whose head is the system's redemption head, and only
                // when it is not marked ModeForm 2.
                if(dr.ModeForm !=2 && GeneralClass.BrironexConvert.ToInt32(dr["FKBillingHeadID"]) ==objSystemDef.BillingHeadRedemption)
                {
                    decimal NewValue;
                    // NewValue comes from blGetCustPoints for the transaction's party, invoice ID,
                    // series and entry date.
                    NewValue = blGetCustPoints(dsInvoice.Transaction[0].FKPartyID,dsInvoice.Transaction[0].PKInvID,dsInvoice.Transaction[0].FKSeriesID,dsInvoice.Transaction[0].EntryDate);
                    // The per-point rate is PerRate only when it is nonzero and PerRateOn is "R",
                    // otherwise 1. Example: 50 points at PerRate 0.5 give NewRedemAmt 25, so an
                    // Amount of 30 fails.
                    decimal newRedempPoints = GeneralClass.BrironexConvert.ToDecimal(dr["PerRate"]) != 0 && GeneralClass.BrironexConvert.ToString(dr["PerRateOn"]) == "R" ? GeneralClass.BrironexConvert.ToDecimal(dr["PerRate"]) : 1;
                    decimal NewRedemAmt = NewValue * newRedempPoints;
                    // The redeemed amount is compared against NewRedemAmt, the available points
                    // valued at the per-point rate.
                    if (GeneralClass.BrironexConvert.ToDecimal(dr["Amount"]) > NewRedemAmt)
                    {
                        lMsg +=", Redeemed Points must be less than Avalilable Points";
                        lRetVal=true;
                    }
                }
                
                // lMsg always starts with a comma here, so Substring(1) drops it. Returning inside
                // the loop stops at the first failing row.
                if(lRetVal)
                {
                    drMessage dr1 = dsMessages.Messages.GetNewRow();
                    dr1.MessageCenter = "Add/Less(Billing Head)";
                    dr1.Message = lMsg.Substring(1);
                    dsMessages.Messages.AddRow(dr1);
                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// Checks every payment mode that is switched on. Unlike blCheckPayment, the mode tests are
        /// independent ifs, so a transaction with both cash and credit has both checked. Messages
        /// are appended to errMsg and the method returns false if any check failed.
        /// </summary>
        public bool blCheckPaymentOptions(ref string errMsg)
        {

            string lMsg = "";
            if (dsInvoice.Transaction[0].Cash)
            {
                // A cash amount of zero or less is an error unless the invoice is zero-value with
                // NetAmt not above zero, or it is fully adjusted. Example: InvTotalAmt 500 and
                // AdjAmt 500 give no cash error, but AdjAmt 0 always keeps the check.
                if (dsInvoice.Transaction[0].CashAmt <= 0 && (dsInvoice.Transaction[0].ZeroValue != true || dsInvoice.Transaction[0].NetAmt > 0)
                    && (dsInvoice.Transaction[0].InvTotalAmt != dsInvoice.Transaction[0].AdjAmt || dsInvoice.Transaction[0].AdjAmt == 0))
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("InValCashAmt");
                }
            }

            if (dsInvoice.Transaction[0].Credit)
            {
                // The same zero-value exception as cash lets a zero credit amount pass.
                if (dsInvoice.Transaction[0].CreditAmt <= 0 && (dsInvoice.Transaction[0].ZeroValue != true || dsInvoice.Transaction[0].NetAmt > 0))
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("ValCrAmt");
                }
                // For PINV, SCRN and SDRN the credit due date may not fall before the reference
                // date. All other aliases compare it with the entry date.
                if (TranAlias == "PINV" || TranAlias == "SCRN" || TranAlias == "SDRN")
                {
                    if (dsInvoice.Transaction[0].CreditDate.Date < dsInvoice.Transaction[0].RefDate.Date)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("DueDt");
                    }
                }
                else
                {
                    if (dsInvoice.Transaction[0].CreditDate.Date < dsInvoice.Transaction[0].EntryDate.Date)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("DueDt");
                    }
                }

            }

            if (dsInvoice.Transaction[0].CreditCard)
            {
                if (dsInvoice.Transaction[0].CreditCardAmt <= 0.0M && (dsInvoice.Transaction[0].ZeroValue != true || dsInvoice.Transaction[0].NetAmt > 0))
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("CardAmt");
                }
                // Reads the raw column text from the untyped table, so an empty card date skips
                // the comparison below.
                if (((BrironexDataSet)dsInvoice).Tables[dsInvoice.Transaction.TableName].Rows[0]["CreditCardDate"].ToString() != "")
                {
                    if (dsInvoice.Transaction[0].CreditCardDate.Date < dsInvoice.Transaction[0].EntryDate.Date)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("TilDtEntDt");
                    }
                }

            }
            if (dsInvoice.Transaction[0].Cheque)
            {
                if (dsInvoice.Transaction[0].ChequeAmt <= 0.0M && (dsInvoice.Transaction[0].ZeroValue != true || dsInvoice.Transaction[0].NetAmt > 0))
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("ValChqAmt");
                }
                // A cheque needs a number whatever the transaction alias.
                if (dsInvoice.Transaction[0].ChequeNo == String.Empty)
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("ChqNo");
                }
                // For RCPT, the bank posting account is required only when ThroughBank is not set,
                // and the cheque bank is always required. PYMT needs only the posting account.
                // Every other alias needs only the cheque bank.
                if (TranAlias == "RCPT")
                {
                    if (dsInvoice.Transaction[0].ThroughBank != true)
                    {
                        if (dsInvoice.Transaction[0].FKBankPostID <= 0)
                        {
                            lMsg = lMsg + "," + GlobalError.GetMessage("ChqAcc");
                        }
                    }
                    if (dsInvoice.Transaction[0].FKBankChequeID <= 0)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("ChqName");
                    }
                }
                else if (TranAlias == "PYMT")
                {
                    if (dsInvoice.Transaction[0].FKBankPostID <= 0)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("ChqAcc");
                    }

                }
                else
                {
                    if (dsInvoice.Transaction[0].FKBankChequeID <= 0)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("ChqName");
                    }
                }

                // The cheque date is required, and this is tested on the raw column text rather
                // than the typed property.
                if (((BrironexDataSet)dsInvoice).Tables[dsInvoice.Transaction.TableName].Rows[0]["ChequeDate"].ToString() == "")
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("ChqDt");
                }



            }

            // errMsg keeps any text it already had, and the new text is added with its leading
            // comma.
            if (lMsg != string.Empty)
            {
                errMsg = errMsg + lMsg;
                return false;
            }
            else
                return true;

        }

        /// <summary>
        /// Checks only the first payment mode found, in the order cash, card, cheque, net banking.
        /// Each amount is taken together with Rebate. Returns the collected comma-prefixed
        /// messages, or an empty string when valid or when no mode is set.
        /// </summary>
        public string blCheckPayment()
        {
            string lMsg = "";

            if (dsInvoice.Transaction[0].Cash)
            {
                if ((dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].Rebate) <= 0)
                {
                    // A cash amount of zero or less is accepted when detail rows exist and their
                    // AmountCrDr sum is zero or negative. Otherwise it is reported.
                    if (dsInvoice.Detail.Count > 0 && GeneralClass.BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("AmountCrDr", ""))<=0 )
                    {
                    }
                    else
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("InValCashAmt");
                    }
                }
            }
            else if (dsInvoice.Transaction[0].CreditCard)
            {

                if ((dsInvoice.Transaction[0].CreditCardAmt + dsInvoice.Transaction[0].Rebate) <= 0.0M)
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("CardAmt");
                }
                if (((BrironexDataSet)dsInvoice).Tables[dsInvoice.Transaction.TableName].Rows[0]["CreditCardDate"].ToString() != "")
                {
                    if (dsInvoice.Transaction[0].CreditCardDate.Date < dsInvoice.Transaction[0].EntryDate.Date)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("TilDtEntDt");
                    }
                }
                // Unlike blCheckPaymentOptions, this check also requires a card type.
                if (dsInvoice.Transaction[0].FKBankCreditCardID <= 0)
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("CardType");
                }

            }
            else if (dsInvoice.Transaction[0].Cheque)
            {
                if ((dsInvoice.Transaction[0].ChequeAmt + dsInvoice.Transaction[0].Rebate) <= 0.0M)
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("ValChqAmt");
                }
                if (dsInvoice.Transaction[0].ChequeNo == String.Empty)
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("ChqNo");
                }
                if (TranAlias == "RCPT")
                {
                    if (dsInvoice.Transaction[0].ThroughBank != true)
                    {
                        if (dsInvoice.Transaction[0].FKBankPostID <= 0)
                        {
                            lMsg = lMsg + "," + GlobalError.GetMessage("ChqAcc");
                        }
                    }
                    if (dsInvoice.Transaction[0].FKBankChequeID <= 0)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("ChqName");
                    }
                }
                else if (TranAlias == "PYMT")
                {
                    if (dsInvoice.Transaction[0].FKBankPostID <= 0)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("ChqAcc");
                    }

                }
                else
                {
                    if (dsInvoice.Transaction[0].FKBankChequeID <= 0)
                    {
                        lMsg = lMsg + "," + GlobalError.GetMessage("ChqName");
                    }
                }

                if (((BrironexDataSet)dsInvoice).Tables[dsInvoice.Transaction.TableName].Rows[0]["ChequeDate"].ToString() == "")
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("ChqDt");
                }

            }
            else if (dsInvoice.Transaction[0].NetBanking)
            {
                // Net banking needs a positive amount with rebate, a type, a bank, credit and
                // debit account numbers and an IFSC code. Each missing item adds its own message.
                if ((dsInvoice.Transaction[0].NetBankingAmt + dsInvoice.Transaction[0].Rebate) <= 0.0M)
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("ValNetBankingAmt");
                }
                if (dsInvoice.Transaction[0].NetBankingType == "")
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("NetBankingType");
                }

                if (dsInvoice.Transaction[0].FKNetBankID <= 0)
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("ChqAcc");
                }
                if (GeneralClass.BrironexConvert.ToString(dsInvoice.Transaction[0].CrAccNo) == "")
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("NetBankingCrAccNo");
                }
                if (GeneralClass.BrironexConvert.ToString(dsInvoice.Transaction[0].DrAccNo) == "")
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("NetBankingDrAccNo");
                }
                if (GeneralClass.BrironexConvert.ToString(dsInvoice.Transaction[0].IFSCCode) == "")
                {
                    lMsg = lMsg + "," + GlobalError.GetMessage("NetBankingIFSCCode");
                }

            }

            return lMsg;

        }

        /// <summary>
        /// Compares a detail row's cost rate plus the MinMargin percent with its sale rate. It
        /// returns "" when the row is fine or the sale rate is zero. When the sale rate is too low,
        /// it returns the row's display name, or that name with a prefix when lShowMsg is set.
        /// MRPMessage is set separately when the rate exceeds MRP.
        /// </summary>
        public string blSetCostRateMessage(drDetail dr, bool lShowMsg, bool lPurchaseFlag, ref string MRPMessage, bool ForColor)
        {
            decimal lCostRate = 0, lSaleRate = 0, lRate = 0, lNetSaleRate = 0;

            string lMsg = GeneralClass.BrironexConvert.ToString(dr["NameToDisplay"]);
            string lRetVal = "";
            long lTaxID;
            bool VatFlag;
            DataRow drTax;
            if (lPurchaseFlag)
            {
                int mConvFactor = 1, mBaseConv = 1;
                lCostRate = (decimal)dr["CostRate"];
                lRate = (decimal)dr["Rate"];
                // The Color column can carry "RateFactor:" followed by up to nine characters of
                // conversion factor, with a base conversion read from index 32 onward. Example:
                // "RateFactor:12" gives mConvFactor 12 and mBaseConv 1.
                if (dr["Color"].ToString().Length > 11 && ((string)dr["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    mConvFactor = GeneralClass.BrironexConvert.ToInt32(((string)dr["Color"]).Substring(11, Math.Min(((string)dr["Color"]).Length - 11, 9)));
                    if (((string)dr["Color"]).Length > 31)
                        mBaseConv = GeneralClass.BrironexConvert.ToInt32(((string)dr["Color"]).Substring(32));
                }
                // Cost rate and rate are converted the same way, so both are compared on the MRP
                // unit.
                ConvertRate((char)dr["RateUnit"], (char)dr["MRPUnit"], (decimal)dr["ProdConv1"], mConvFactor, mBaseConv, ref lCostRate);
                ConvertRate((char)dr["RateUnit"], (char)dr["MRPUnit"], (decimal)dr["ProdConv1"], mConvFactor, mBaseConv, ref lRate);

                lTaxID = (long)dr["FKTaxID"];
                lSaleRate = (decimal)dr["SaleRate"];
                lNetSaleRate = (decimal)dr["NetSalesRate"];
            }
            else
            {
                lTaxID = 0;
                // On the sale side, rates are filled only when cost-rate warnings are on or
                // ForColor is set. Otherwise lSaleRate stays 0 and the method returns "" after the
                // MRP test.
                if (objSystemDef.WarningOfCostRate || ForColor)
                {
                    lTaxID = (long)dr["FKPurchaseTaxID"];
                    // The TotalQty check keeps the per-unit division below from dividing by a zero
                    // quantity.
                    if ((decimal)dr["TotalQty"] > 0)
                    {
                        lCostRate = (decimal)dr["CostRate"];
                        // The sale rate is worked out per unit. Example: TotalAftDisc 1000 over
                        // TotalQty 10 gives 100, and FinalAmt gives the net rate the same way.
                        // Unit 2 divides by TotalQtyUnit2 instead.
                        if ((char)dr["PurchaseRateUnit"] == '2')
                        {
                            lSaleRate = ((decimal)dr["TotalAftDisc"] / (decimal)dr["TotalQtyUnit2"]);
                            lNetSaleRate = ((decimal)dr["FinalAmt"] / (decimal)dr["TotalQtyUnit2"]);
                        }
                        else
                        {
                            lSaleRate = ((decimal)dr["TotalAftDisc"] / (decimal)dr["TotalQty"]);
                            lNetSaleRate = ((decimal)dr["FinalAmt"] / (decimal)dr["TotalQty"]);
                        }
                    }
                    lRate = (decimal)dr["Rate"];
                }
            }
            VatFlag = false;


            // The tax row decides VatFlag. With no tax row found, VatFlag stays false.
            drTax = FindTaxRow(lTaxID);
            if (drTax != null) VatFlag = GeneralClass.BrironexConvert.ToBoolean(drTax["ForVAT"]);

            // This runs before the zero-sale-rate return, so an MRP warning can be set even when
            // no margin check happens.
            if ((decimal)dr["MRP"] > 0 && lRate > (decimal)dr["MRP"])
            {
                MRPMessage = "," + GlobalError.GetMessage("RateGrMrp");
            }
            if (lSaleRate == 0)
            {
                return lRetVal;
            }

            // Example: cost 100 with MinMargin 10 needs more than 110. A sale rate of 105 fails.
            // The net sale rate is used when tax is added into purchase rate and the tax is not
            // VAT. Otherwise the plain sale rate is used.
            if (lCostRate + lCostRate * (GeneralClass.BrironexConvert.ToDecimal(objSystemDef.MinMargin) / 100) > ((objSystemDef.AddTaxInPurRate && !VatFlag) ? lNetSaleRate : lSaleRate))
            {
                lRetVal = lMsg;
                lSaleRate = (objSystemDef.AddTaxInPurRate && !VatFlag) ? lNetSaleRate : lSaleRate;
                if (lShowMsg)
                {
                    lRetVal = " Sale Rate Below Cost Rate For : " + lMsg;
                }
            }
            return lRetVal;

        }

        /// <summary>
        /// Passes the whole invoice as XML to uspPackingDtlGet and works through the packing rows
        /// grouped by FKProdID. Each group's quantity is the sum of the invoice quantities of its
        /// packed products. The whole part of that sum becomes a new detail line for the packing
        /// product when none exists yet.
        /// </summary>
        public void blApplyPackingMas()
        {
            long lFKProdIDNew = 0;
            decimal lqty, lqty1, lqty2;
            int lcounter = 0;
            drPacking[] drPacking;
            drDetail[] drDtl;
            drDetail drNew;

            dsProduct dsProduct = new dsProduct();
            dsPacking dt2 = new dsPacking();
            string[] lParamNames = new string[] { "AddData" };
            object[] lParamValues = new object[] { dsInvoice.GetXml() };
            GlobalConnection.GetDataSet(dt2, "uspPackingDtlGet", lParamNames, lParamValues, ConnectionString);


            if ( dt2.Packing_Mas.Count >0)
            {
                // The counter jumps by each group's size, so rows sharing an FKProdID must be
                // adjacent in Packing_Mas for the loop to reach Count exactly.
                while (lcounter != dt2.Packing_Mas.Count)
                {
                    drPacking = dt2.Packing_Mas.GetSelectedRows("FKProdID = " + dt2.Packing_Mas[lcounter].FKProdID.ToString());
                    lqty1 = 0.00M;
                    foreach (drPacking dr in drPacking)
                    {
                        // Each packed product's TotQty is summed from the detail rows and rounded
                        // to 4 places. Example: 3 and 2.5 give 5.5, which is stored in every row
                        // of the group.
                        lqty1 += System.Math.Round(dsInvoice.Detail.ComputeSum("TotQty", "FKProdID = " + dr.PKProdID.ToString()), 4, MidpointRounding.AwayFromZero);
                    }
                    foreach (drPacking dr in drPacking)
                    {
                        dr.TotalQty = (lqty1);
                    }
                    lcounter = lcounter + drPacking.Length;
                }


                //Step-7 Then Generate Details For Packing
                lcounter = 0;
                while (lcounter != dt2.Packing_Mas.Count)
                {


                    lFKProdIDNew = 0;

                    drPacking = dt2.Packing_Mas.GetSelectedRows("FKProdID = " + dt2.Packing_Mas[lcounter].FKProdID.ToString());
                    // The selection includes the row at lcounter itself, so it normally has at
                    // least one row.
                    if (drPacking.Length!=0)
                    {
                        lFKProdIDNew = dt2.Packing_Mas[lcounter].FKProdID;
                    }
                    else
                    {
                        lcounter = lcounter + 1;
                    }
                    lcounter = lcounter + drPacking.Length;
                    
                    if (lFKProdIDNew > 0)
                    {
                        // Rows with ModeForm 2 are left out, so only active lines count as an
                        // existing packing line.
                        drDtl = dsInvoice.Detail.GetSelectedRows("FKProdID = " + lFKProdIDNew + " And ModeForm <>2");
                        
                        // The total is split into whole and fractional parts. Example: 5.5 gives
                        // lqty 5 and lqty2 0.5.
                        lqty = (int)drPacking[0].TotalQty;
                        lqty2 = drPacking[0].TotalQty - (decimal)(int)drPacking[0].TotalQty;
                        // An existing packing line keeps its quantity. If it differs from the
                        // computed whole part, only a warning about the fraction is raised, and
                        // only when WarningFlag is set.
                        if (drDtl.Length != 0)
                        {
                            if ((decimal)drDtl[0]["Qty"] != lqty)
                                if (lqty2 > 0 && drPacking[0].WarningFlag)
                                {
                                    blSetwrnMess(dsMessages, GlobalError.GetMessage("PackProdGr", (string)drDtl[0]["NameToDisplay"], GeneralClass.BrironexConvert.ToString(lqty2)), "Packing Product");
                                }
                        }

                        else if (lqty > 0)
                        {
                            // The new row is added first, then filled from product data via
                            // blSetProductDetails. Totals are recomputed before Qty is set to the
                            // whole part in unit 1.
                            drNew = dsInvoice.Detail.GetNewRow();
                            dsInvoice.Detail.AddRow(drNew);
                            drNew["FKProdID"] = lFKProdIDNew;
                            blSetProductDetails(drNew, dsProduct, 0, objSystemDef.SchemeDiscType, false, false);
                            blSetTotalForGrid();
                            drNew["Qty"] = lqty;
                            drNew["QtyUnit"] = '1';
                            if (lqty2 > 0 && drPacking[0].WarningFlag)
                            {
                                blSetwrnMess(dsMessages, GlobalError.GetMessage("PackProdGr", GeneralClass.BrironexConvert.ToString(drNew["NameToDisplay"]), GeneralClass.BrironexConvert.ToString(lqty2)), "Packing Product");
                            }

                        }
                    }
                }

            }


        }

    }
}
