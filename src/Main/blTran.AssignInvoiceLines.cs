/*
 * Fills credit-note and return detail rows from earlier invoice or return lines.
 * AssignInvoiceDetails copies product, lot, rate, discount and tax fields from an invoice line
 * into a note line. It picks the quantity from the flags, the return type and a stock lookup at
 * the transaction's entry date, then sets the tax calculation method either through
 * SetTaxCalcMethod or from the invoice. blSetReturnDetails finds the return-list lines for a
 * return number, writes them into the invoice row's detail table, and then recalculates that
 * table. Both rely on the shared dsInvoice, dsReturnList, TranType, TranAlias, objReturnTypes and
 * objSystemDef.
 */
using GeneralClass;
using System;
using System.Collections.Generic;
using System.Linq;
using BrironexDataControls.DataSets;
namespace BL.Main
{
    internal partial class blTran : blBase
    {
        private void AssignInvoiceDetails(drDetail drCrNote, drDetail drInvoice, bool IsReturn, bool AssignQty, bool IsSetAllInvoice, bool ApplyScheme)
        {
            // Decimal zero with one decimal place. It stays zero unless a branch below replaces it
            // with a stock figure.
            decimal Qty = new decimal(0, 0, 0, false, 1);
            this.blCalculateQty(drInvoice);
            // The product ID is copied before the product-details call, so that call sees the
            // invoice's product on the note row.
            drCrNote["FKProdID"] = drInvoice["FKProdID"];
            this.blGetSetProductDetails(drCrNote, IsReturn, true, false, false, true, true);
            drCrNote["InvoiceDate"] = drInvoice["InvoiceDate"];
            drCrNote["FKInvoiceID"] = drInvoice["ID"];
            drCrNote["FKInvoiceSrID"] = drInvoice["FKSeriesID"];
            drCrNote["InvoiceSrNo"] = drInvoice["SrNo"];
            drCrNote["Barcode"] = drInvoice["Barcode"];
            drCrNote["LotAlias"] = drInvoice["LotAlias"];
            drCrNote["Batch"] = drInvoice["Batch"];
            drCrNote["Color"] = drInvoice["Color"];
            drCrNote["MRP"] = drInvoice["MRP"];
            drCrNote["ExpiryDate"] = drInvoice["ExpiryDate"];
            drCrNote["ProdConv1"] = drInvoice["ProdConv1"];
            drCrNote["FKMfgGroupID"] = drInvoice["FKMfgGroupID"];
            drCrNote["MfgGroupName"] = drInvoice["MfgGroupName"];
            // Only Expiry and ShelfExpiry returns get the deduction, not MRPExpiry. It runs after
            // ExpiryDate has been copied above.
            if ((long)drCrNote["ReturnTypeID"] == this.objReturnTypes.ExpiryID || (long)drCrNote["ReturnTypeID"] == this.objReturnTypes.ShelfExpiryID)
                this.blSetExpiryDeduction(drCrNote, this.dsInvoice);
            drCrNote["MfgDate"] = drInvoice["MfgDate"];
            drCrNote.FKLotID = drInvoice.FKLotID;
            drCrNote["LotRemarks"] = drInvoice["LotRemarks"];
            drCrNote["BatchToPrint"] = drInvoice["BatchToPrint"];
            drCrNote["ColorToPrint"] = drInvoice["ColorToPrint"];
            drCrNote["MRPToPrint"] = drInvoice["MRPToPrint"];
            drCrNote["ChargedRate"] = drInvoice["Rate"];
            drCrNote["Rate"] = drInvoice["Rate"];
            drCrNote["RateUnit"] = drInvoice["RateUnit"];
            drCrNote["RateUnitDesc"] = drInvoice["RateUnitDesc"];
            // When the excise types differ, the excise rate set by the product-details call is
            // kept.
            if ((char)drCrNote["ExciseType"] == (char)drInvoice["ExciseType"])
                drCrNote["ExciseRate"] = drInvoice["ExciseRate"];
            if (AssignQty)
            {
                if (!IsSetAllInvoice)
                {
                    // A price-difference note always takes the invoice's full quantity and scheme,
                    // whatever the stock.
                    if ((long)drCrNote["ReturnTypeID"] == this.objReturnTypes.PriceDiffID)
                    {
                        drCrNote["Qty"] = drInvoice["Qty"];
                        drCrNote["QtyUnit"] = drInvoice["QtyUnit"];
                        drCrNote["QtyUnitDesc"] = drInvoice["QtyUnitDesc"];
                        drCrNote["FreeQty"] = drInvoice["FreeQty"];
                        drCrNote["FreeQtyUnit"] = drInvoice["FreeQtyUnit"];
                        drCrNote["FreeQtyUnitDesc"] = drInvoice["FreeQtyUnitDesc"];
                        drCrNote["Scheme"] = drInvoice["Scheme"];
                        drCrNote["Charged"] = drInvoice["Charged"];
                        drCrNote["Free"] = drInvoice["Free"];
                    }
                    else if (ApplyScheme)
                    {
                        // The location ID is padded with spaces to 12 characters, and stock is
                        // read as of the entry date of the current transaction's first row.
                        Qty = this.blGetProdStock((long)drCrNote["FKProdID"], drCrNote["FKLocationID"].ToString().PadRight(12, ' '), (DateTime)dsInvoice.Transaction[0].EntryDate, this.TranType, this.TranAlias, drInvoice.FKLotID, '1');
                        // Sales take the invoice quantity as it is. Other types take it only when
                        // the invoice's TotalQty fits within the stock found; otherwise the
                        // quantity is capped at that stock.
                        if (this.TranType == 'S' || (Decimal)drInvoice["TotalQty"] <= Qty)
                        {
                            drCrNote["Qty"] = drInvoice["Qty"];
                            drCrNote["QtyUnit"] = drInvoice["QtyUnit"];
                            drCrNote["QtyUnitDesc"] = drInvoice["QtyUnitDesc"];
                            drCrNote["FreeQty"] = drInvoice["FreeQty"];
                            drCrNote["FreeQtyUnit"] = drInvoice["FreeQtyUnit"];
                            drCrNote["FreeQtyUnitDesc"] = drInvoice["FreeQtyUnitDesc"];
                            drCrNote["Scheme"] = drInvoice["Scheme"];
                            drCrNote["Charged"] = drInvoice["Charged"];
                            drCrNote["Free"] = drInvoice["Free"];
                        }
                        else
                        {
                            // The capped quantity is stated in unit 1 and carries no free goods.
                            drCrNote["Qty"] = Qty;
                            drCrNote["QtyUnit"] = '1';
                            drCrNote["QtyUnitDesc"] = drCrNote["Unit1"];
                            drCrNote["FreeQty"] = 0;
                            drCrNote["FreeQtyUnit"] = '1';
                            drCrNote["FreeQtyUnitDesc"] = drCrNote["Unit1"];
                            if (GeneralClass.BrironexConvert.ToDecimal(drInvoice["FreeQty"]) > Decimal.Zero)
                            {
                                // The scheme is rebuilt from the invoice's Qty and FreeQty, each
                                // divided by a common base. For example, Qty 10 and FreeQty 2 with
                                // a base of 2 give Scheme "5+1", Charged 5 and Free 1.
                                int BaseSch = this.GetBaseofSch(GeneralClass.BrironexConvert.ToInt32(drInvoice["Qty"]), GeneralClass.BrironexConvert.ToInt32(drInvoice["FreeQty"]));
                                drCrNote["Scheme"] = (GeneralClass.BrironexConvert.ToInt32(drInvoice["Qty"]) / BaseSch).ToString() + "+" + (GeneralClass.BrironexConvert.ToInt32(drInvoice["FreeQty"]) / BaseSch).ToString();
                                drCrNote["Charged"] = GeneralClass.BrironexConvert.ToInt32(drInvoice["Qty"]) / BaseSch;
                                drCrNote["Free"] = GeneralClass.BrironexConvert.ToInt32(drInvoice["FreeQty"]) / BaseSch;
                            }
                        }
                    }
                    else
                    {
                        // Without a scheme, only purchase returns of the three expiry types get a
                        // quantity, and it is the full stock on hand. Every other case leaves the
                        // quantity fields untouched.
                        if (this.TranType == 'P' && ((long)drCrNote["ReturnTypeID"] == this.objReturnTypes.ExpiryID || (long)drCrNote["ReturnTypeID"] == this.objReturnTypes.MRPExpiryID || (long)drCrNote["ReturnTypeID"] == this.objReturnTypes.ShelfExpiryID))
                        {
                            Qty = this.blGetProdStock((long)drCrNote["FKProdID"], drCrNote["FKLocationID"].ToString().PadRight(12, ' '), (DateTime)dsInvoice.Transaction[0].EntryDate, this.TranType, this.TranAlias, drInvoice.FKLotID, '1');
                            drCrNote["Qty"] = Qty;
                            drCrNote["QtyUnit"] = '1';
                            drCrNote["QtyUnitDesc"] = drCrNote["Unit1"];
                            drCrNote["FreeQty"] = 0;
                            drCrNote["FreeQtyUnit"] = '1';
                            drCrNote["FreeQtyUnitDesc"] = drCrNote["Unit1"];
                        }
                    }
                }
                else
                {
                    Qty = this.blGetProdStock((long)drCrNote["FKProdID"], drCrNote["FKLocationID"].ToString().PadRight(12, ' '), (DateTime)dsInvoice.Transaction[0].EntryDate, this.TranType, this.TranAlias, drInvoice.FKLotID, '1');
                    // Reduces to: a sale, a price-difference return, or TotalQty within stock
                    // copies the invoice quantities. Anything else is capped at the stock, and in
                    // this branch Scheme, Charged and Free are left as they were.
                    if (!(this.TranType != 'S' && (long)drCrNote["ReturnTypeID"] != this.objReturnTypes.PriceDiffID) || (Decimal)drInvoice["TotalQty"] <= Qty)
                    {
                        drCrNote["Qty"] = drInvoice["Qty"];
                        drCrNote["QtyUnit"] = drInvoice["QtyUnit"];
                        drCrNote["QtyUnitDesc"] = drInvoice["QtyUnitDesc"];
                        drCrNote["FreeQty"] = drInvoice["FreeQty"];
                        drCrNote["FreeQtyUnit"] = drInvoice["FreeQtyUnit"];
                        drCrNote["FreeQtyUnitDesc"] = drInvoice["FreeQtyUnitDesc"];
                        drCrNote["Scheme"] = drInvoice["Scheme"];
                        drCrNote["Charged"] = drInvoice["Charged"];
                        drCrNote["Free"] = drInvoice["Free"];
                    }
                    else
                    {
                        drCrNote["Qty"] = Qty;
                        drCrNote["QtyUnit"] = '1';
                        drCrNote["QtyUnitDesc"] = drCrNote["Unit1"];
                        drCrNote["FreeQty"] = 0;
                        drCrNote["FreeQtyUnit"] = '1';
                        drCrNote["FreeQtyUnitDesc"] = drCrNote["Unit1"];
                    }
                }
            }
            // The UniqueID is copied only when the transaction uses single unique IDs and the
            // invoice line actually had one applied.
            if (this.dsInvoice.Transaction[0].SingleUniqueID && (bool)drInvoice["IsUniqueIDApplied"])
                drCrNote["UniqueID"] = drInvoice["UniqueID"];
            // The tax ID and code are taken from the invoice only when the document type is not
            // 'X' and the second character of the invoice TaxCode is "G". Otherwise the tax set by
            // the product-details call stays.
            if (this.dsInvoice.Transaction[0].DocType != 'X' && drInvoice["TaxCode"].ToString().Substring(1, 1) == "G")
            {
                drCrNote["FKTaxID"] = (object)(long)drInvoice["FKTaxID"];
                drCrNote["TaxCode"] = drInvoice["TaxCode"];
            }
            drCrNote["TradeDisc"] = drInvoice["TradeDisc"];
            drCrNote["SchemeDisc"] = drInvoice["SchemeDisc"];
            drCrNote["SchemeDiscType"] = drInvoice["SchemeDiscType"];
            drCrNote["LotDisc"] = drInvoice["LotDisc"];
            drCrNote["AddLT"] = (object)(bool)drInvoice["AddLT"];
            drCrNote["Remarks"] = drInvoice["Remarks"];
            // For these four return aliases, the tax method depends on the note's return type.
            // Every other alias copies the method and its description from the invoice.
            if (this.TranAlias == "SCRN" || this.TranAlias == "SRTN" || this.TranAlias == "PDRN" || this.TranAlias == "PRTN")
            {
                long returnTypeId = (long)drCrNote["ReturnTypeID"];
                this.SetTaxCalcMethod(drCrNote, returnTypeId);
            }
            else
            {
                drCrNote["TaxCalcMethodDesc"] = drInvoice["TaxCalcMethodDesc"];
                drCrNote["TaxCalcMethod"] = drInvoice["TaxCalcMethod"];
            }
            drCrNote["RefInvoiceNo"] = drInvoice["RefNo"];
            // Not every detail table has this column, so it is filled only where it exists.
            if (drCrNote.Table.Columns.Contains("RefInvoiceDate"))
                drCrNote["RefInvoiceDate"] = drInvoice["RefDate"];
            drCrNote.FKLinkedProdID = drInvoice.FKLinkedProdID;
        }
        /// <summary>
        /// Chooses the tax calculation method from the return type using system settings. Saleable
        /// returns also depend on age: the method reads InvoiceDate from the note row, so that
        /// field must be set before the call, as AssignInvoiceDetails does.
        /// </summary>
        protected void SetTaxCalcMethod(drDetail drCrNote, long ReturnTypeID)
        {
            // MRPExpiry is included here, unlike the expiry-deduction check in
            // AssignInvoiceDetails.
            if (ReturnTypeID == this.objReturnTypes.ExpiryID || ReturnTypeID == this.objReturnTypes.MRPExpiryID || ReturnTypeID == this.objReturnTypes.ShelfExpiryID)
            {
                drCrNote["TaxCalcMethod"] = (object)this.objSystemDef.TaxCalcMethodExpiry;
            }
            else
            {
                if (ReturnTypeID == this.objReturnTypes.SaleableID || ReturnTypeID == this.objReturnTypes.MRPSaleableID)
                {
                    DateTime dateTime1 = GeneralClass.BrironexConvert.ToDateTime(dsInvoice.Transaction[0]["EntryDate"]);
                    DateTime dateTime2 = GeneralClass.BrironexConvert.ToDateTime(drCrNote["InvoiceDate"]);
                    // The tax period counts months as 30 days. For example, with TaxPeriod 3 the
                    // limit is 90 days, so a return 60 days after the invoice gets RtnWth and one
                    // 100 days after gets RtnAft. Exactly 90 days still gets RtnWth.
                    drCrNote["TaxCalcMethod"] = dateTime1.Subtract(dateTime2).TotalDays <= (double)objSystemDef.TaxPeriod * 30.0 ? (object)objSystemDef.TaxCalcMethodRtnWth : (object)objSystemDef.TaxCalcMethodRtnAft;
                }
                else if (ReturnTypeID == this.objReturnTypes.DamagedID || ReturnTypeID == this.objReturnTypes.MRPDamagedID)
                {
                    drCrNote["TaxCalcMethod"] = (object)this.objSystemDef.TaxCalcMethodDamaged;
                }
                else
                {
                    // Any other return type, such as a price difference, falls back to the
                    // within-period method.
                    drCrNote["TaxCalcMethod"] = (object)this.objSystemDef.TaxCalcMethodRtnWth;
                }
            }
        }
        /// <summary>
        /// Brings return-list lines into the invoice row's detail table, either one line or a whole
        /// return document. The row passed in is reused for the first line, and extra rows are
        /// appended for the rest.
        /// </summary>
        public void blSetReturnDetails(bool IsSetAllReturn, string ReturnNo, drDetail drInvoice)
        {
            int num1 = 0;
            if (!(ReturnNo != string.Empty))
                return;
            // Single quotes are doubled so the return number can sit in a quoted filter
            // expression. A null number is matched as an empty string.
            drDetail[] drDetailArray1 = this.dsReturnList.InvList.GetSelectedRows("ReturnNo = '" + (ReturnNo ?? string.Empty).Replace("'", "''") + "'");
            if (((IEnumerable<drDetail>)drDetailArray1).Count<drDetail>() == 0)
                return;
            // IsSetAllReturn takes every line with the same ID and series as the first match;
            // otherwise only the line with the matching SrNo is taken.
            foreach (drDetail drDetail1 in IsSetAllReturn ? this.dsReturnList.InvList.GetSelectedRows("IsNull(ID,0) = " + drDetailArray1[0]["ID"].ToString() + " And IsNull(FKSeriesID,0) = " + drDetailArray1[0]["FKSeriesID"].ToString()) : this.dsReturnList.InvList.GetSelectedRows("IsNull(ID,0) = " + drDetailArray1[0]["ID"].ToString() + " And IsNull(FKSeriesID,0) = " + drDetailArray1[0]["FKSeriesID"].ToString() + " And IsNull(SrNo,0)= " + drDetailArray1[0]["SrNo"].ToString()))
            {
                // A line already present in the detail table is skipped, unless its copy there has
                // ModeForm 2.
                if (((IEnumerable<drDetail>)drInvoice.dtDetail.GetSelectedRows("ModeForm <> 2 And  IsNull(ID,0) = " + drDetail1["ID"].ToString() + " And  IsNull(FKSeriesID,0) = " + drDetail1["FKSeriesID"].ToString() + "And IsNull(SrNo,0) = " + drDetail1["SrNo"].ToString())).Count<drDetail>() == 0)
                {
                    drDetail drDetail2;
                    // The counter also rises for skipped lines, so the passed-in row is reused
                    // only when the very first line is new. When the first line is skipped, every
                    // later line goes into a new row.
                    if (num1 == 0)
                    {
                        drDetail2 = drInvoice;
                        drDetail2["ReturnNo"] = drDetail1["ReturnNo"];
                    }
                    else
                    {
                        drDetail2 = drInvoice.dtDetail.GetNewRow();
                        drDetail2["ReturnNo"] = drDetail1["ReturnNo"];
                        drInvoice.dtDetail.AddRow(drDetail2);
                    }
                    this.AssignReturnDetails(drDetail2, drDetail1);
                    // A linked-product ID of -1 marks a parent line. Return-list lines whose
                    // FKLinkedProdID equals this product are added after it as rows flagged
                    // CauseOfVirtual.
                    if (drDetail2.FKLinkedProdID == -1L)
                    {
                        // The detail table's pending changes are accepted before the linked rows
                        // are added.
                        drInvoice.dtDetail.AcceptChanges();
                        foreach (drDetail drDetail3 in this.dsReturnList.InvList.GetSelectedRows("ID = " + drDetail2["ID"].ToString() + " And FKSeriesID= " + drDetail2["FKSeriesID"].ToString() + " And FKLinkedProdID = " + (drDetail2["FKProdID"]).ToString()))
                        {
                            drDetail2 = drInvoice.dtDetail.GetNewRow();
                            drDetail2["ReturnNo"] = drDetail3["ReturnNo"];
                            drInvoice.dtDetail.AddRow(drDetail2);
                            this.AssignReturnDetails(drDetail2, drDetail3);
                            drDetail2["CauseOfVirtual"] = (object)true;
                        }
                    }
                }
                ++num1;
            }
            // Recalculates the detail table once all rows are in place. The early returns above
            // skip this step.
            this.blCalculateExpression(this.dsInvoice, drInvoice.dtDetail.TableName, this.TranType);
        }
    }
}
