/*
 * Validates one transaction detail row and turns the problems found into a message. blCheckDetail
 * skips rows in Browse mode and rows that already have stock messages. Otherwise it checks batch
 * and colour, calls blCheckQtyNRate for the quantity, unit and promotion rules, then checks expiry
 * and rate warnings, appending comma-led fragments to an error string and a warning string. Errors
 * clear retValue; warnings never do. blSetMessage then either returns the text, on the row-change
 * path, or records it in dsMessages.
 */
using System;

using GeneralClass;

namespace BL.Main
{
    partial class blTran : blBase
    {
        /// <summary>
        /// errMess and wrnMess are passed by value here, so fragments added inside reach the caller
        /// only through ReturnMsg. ReturnMsg is assigned only when the checks actually run;
        /// otherwise it keeps the caller's value.
        /// </summary>
        public bool blCheckDetail(BrironexDataControls.DataSets.drDetail dr, bool CalledFromRowChange, string errMess, string wrnMess, bool retValue, ref string ReturnMsg)
        {
            // Browse-mode rows skip every check and return retValue unchanged.
            if ((int)dr["ModeForm"] != (int)ScreenMode.Browse)
            {
                BrironexDataControls.DataSets.drStockMessage[] drStockMessages = null;
                // The stock-message lookup is made only for rows whose StockFlag is 'O', keyed by
                // the row's index in its table.
                if (dsMessages != null)
                {
                    if ((char)dr["StockFlag"] == 'O')
                        drStockMessages = dsMessages.StockMessage.GetSelectedRows("RowIndex = " + dr.Table.Rows.IndexOf(dr));
                }

                // A row with matching stock messages gets no further validation and no ReturnMsg.
                if (drStockMessages == null || drStockMessages.Length == 0)
                {
                    if (this.ValidateBatchColor)
                    {
                        if ((bool)dr["IsBatchApplied"] && dr["Batch"].ToString() == "")
                        {
                            // A batch is waived only during row-change validation of an inserted
                            // row that is either multi-qty with a "/" in ProdStrength or has zero
                            // CurrQty. For example, an inserted row with CurrQty 0 passes on row
                            // change but gets the Batch error when validated later with
                            // CalledFromRowChange false.
                            bool batchNotRequired = CalledFromRowChange && (int)dr["ModeForm"] == (int)ScreenMode.Insert
                                && ((dsInvoice.Transaction[0].MultiQtyEditor && dr["ProdStrength"].ToString().Contains("/"))
                                    || BrironexConvert.ToDecimal(dr["CurrQty"]) == 0);
                            if (!batchNotRequired)
                            {
                                errMess = errMess + "," + SystemClass.GlobalError.GetMessage("Batch");
                                retValue = false;
                            }
                        }
                        if ((bool)dr["IsColorApplied"] && dr["Color"].ToString() == "")
                        {
                            errMess = errMess + "," + SystemClass.GlobalError.GetMessage("Color");
                            retValue = false;
                        }
                    }
                    // The arguments are passed by ref so that fragments and a cleared retValue
                    // from the quantity rules build up in these same locals.
                    blCheckQtyNRate(dr, ref errMess, ref wrnMess, ref retValue, CalledFromRowChange);

                    DateTime invDate;
                    // Returns of types SRTN, SDRN and SCRN measure expiry against the LR date when
                    // DeductionByLRDate is set; all others use the entry date. Both have their
                    // time part dropped.
                    if ((TranAlias == "SRTN" || TranAlias == "SDRN" || TranAlias == "SCRN") && objSystemDef.DeductionByLRDate)
                        invDate = dsInvoice.Transaction[0].LRDate.Date;
                    else
                        invDate = dsInvoice.Transaction[0].EntryDate.Date;

                    // The expiry check covers only expiry-tracked rows not linked to a challan
                    // that have an expiry date. Expiry, damaged, MRP, shelf-expiry and
                    // price-difference return types are excluded, as are the LTRN and ADJS
                    // aliases.
                    if ((bool)dr.IsExpiryApplied && dr.FKChallanID == 0 && dr.ExpiryDate != System.DBNull.Value && ((long)dr.ReturnTypeID != objReturnTypes.ExpiryID) && ((long)dr.ReturnTypeID != objReturnTypes.DamagedID) && ((long)dr.ReturnTypeID != objReturnTypes.MRPExpiryID) && ((long)dr.ReturnTypeID != objReturnTypes.MRPDamagedID) && ((long)dr.ReturnTypeID != objReturnTypes.ShelfExpiryID) && ((long)dr.ReturnTypeID != objReturnTypes.PriceDiffID) && (this.TranAlias != "LTRN") && (this.TranAlias != "ADJS"))
                    {
                        // Expiry on or before the reference date is an error; later expiry can at
                        // most produce a warning.
                        if (BrironexConvert.ToDateTime(dr.ExpiryDate).Date <= invDate)
                        {
                            errMess = errMess + "," + SystemClass.GlobalError.GetMessage("ExpProd");
                            retValue = false;
                        }
                        else
                        {
                            // The comparison is inclusive. With NoOfDaysNearExp 30, an expiry 30
                            // days after the reference date warns, and 31 days does not.
                            if (invDate.AddDays(objSystemDef.NoOfDaysNearExp).Date >= (BrironexConvert.ToDateTime(dr.ExpiryDate).Date))
                            {
                                wrnMess = wrnMess + "," + SystemClass.GlobalError.GetMessage("NearExp");
                            }
                        }
                    }

                    if (ValidateRates)
                    {
                        // Warns when both the last and the current cost rate are set and differ; a
                        // zero on either side suppresses it.
                        if ((decimal)dr.LastCostRate > 0 && (decimal)dr.CostRate > 0 && (decimal)dr.LastCostRate != (decimal)dr.CostRate)
                        {
                            wrnMess = wrnMess + "," + SystemClass.GlobalError.GetMessage("PurDifPrev");
                        }

                        // Draft transactions skip the cost, margin and MRP checks.
                        if (!dsInvoice.Transaction[0].DraftMode)
                        {
                            string SetWrnMsg = "";
                            // A non-empty return means the cost-rate condition was hit. Extra
                            // warning text comes back separately through SetWrnMsg.
                            string SetMarginWrnMsg = blSetCostRateMessage(dr, false, TranType == 'P', ref SetWrnMsg, false);
                            if (SetMarginWrnMsg != string.Empty)
                            {
                                // Selling below cost is an error only for non-purchase
                                // transactions when SaleBelowCostRate is off; otherwise the same
                                // message is a warning. A positive MinMargin selects the margin
                                // wording in both cases.
                                if (!objSystemDef.SaleBelowCostRate && TranType != 'P')
                                {
                                    if (BrironexConvert.ToDecimal(objSystemDef.MinMargin) > 0)
                                        errMess = errMess + "," + SystemClass.GlobalError.GetMessage("SaleCostMargin");
                                    else
                                        errMess = errMess + "," + SystemClass.GlobalError.GetMessage("SaleCost");
                                    retValue = false;
                                }
                                else
                                {
                                    if (BrironexConvert.ToDecimal(objSystemDef.MinMargin) > 0)
                                        wrnMess = wrnMess + "," + SystemClass.GlobalError.GetMessage("SaleCostMargin");
                                    else
                                        wrnMess = wrnMess + "," + SystemClass.GlobalError.GetMessage("SaleCost");
                                }
                            }
                            if (SetWrnMsg != string.Empty)
                            {
                                wrnMess = wrnMess + ", " + SetWrnMsg;
                            }
                            // Warns when a positive MRP is lower than the sale rate; an MRP of
                            // zero is treated as unset.
                            if ((decimal)dr.MRP > 0 && (decimal)dr.MRP < (decimal)dr.SaleRate)
                            {
                                wrnMess = wrnMess + "," + SystemClass.GlobalError.GetMessage("MrpLesSale");
                            }
                        }
                    }
                    // Only the path that runs the checks builds a message, so the stock-message
                    // and Browse skips leave ReturnMsg untouched.
                    ReturnMsg = blSetMessage(dr, CalledFromRowChange, errMess, wrnMess, retValue);
                }
            }
            return retValue;
        }


        /// <summary>
        /// prodDetail identifies the row by display name, followed by Batch, Color, MRP and Lot No
        /// labels added only when those values are present or positive. On the row-change path the
        /// text is returned. Otherwise it is written into dsMessages and an empty string is
        /// returned.
        /// </summary>
        public string blSetMessage(BrironexDataControls.DataSets.drDetail dr, bool CalledFromRowChange, string errMess, string wrnMess, bool retValue)
        {
            string returnValue = "";
            string prodDetail = (string)dr["NameToDisplay"]
                                + (dr["Batch"].ToString() != "" ? " Batch:" + (string)dr["Batch"] : "")
                                + (dr["Color"].ToString() != "" ? " Color:" + (string)dr["Color"] : "")
                                + ((decimal)dr["MRP"] > 0 ? " MRP:" + BrironexConvert.ToString(dr["MRP"]) : "")
                                + (dr.FKLotID > 0 ? " Lot No:" + BrironexConvert.ToString(dr.FKLotID) : "");
            if (CalledFromRowChange)
            {
                // Any failed row gets the "Invalid Values" text; warnings are returned only when
                // the row passed and warning text exists.
                if (!retValue)
                    returnValue = "Invalid Values : " + errMess.Substring(2) + " " + prodDetail;
                else if (retValue && wrnMess.Trim().Length != 0)
                {
                    // Substring(2) removes the first two characters, which starts with the
                    // separator placed before the first fragment.
                    returnValue = wrnMess.Substring(2) + ",  For\r\n" + prodDetail;
                }
            }
            else
            {
                // Errors take precedence, so a failing row records no warnings even if some were
                // collected.
                if (!retValue && errMess.Trim().Length != 0)
                {
                    blSetErrorMessage(dsMessages, errMess.Substring(2), prodDetail);
                }
                else if (retValue && wrnMess.Trim().Length != 0)
                {
                    // Unlike the other paths, the warning string is passed on with its leading
                    // separator intact.
                    blSetwrnMess(dsMessages, wrnMess, prodDetail);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Each failing rule appends a fragment and clears retValue; nothing here sets it back to
        /// true, so a failure from the caller survives. Several rules can fire for the same row,
        /// and each adds its own fragment.
        /// </summary>
        public void blCheckQtyNRate(BrironexDataControls.DataSets.drDetail dr, ref string errMess, ref string wrnMess, ref bool retValue,bool CalledFromRowChange)
        {
            if (CheckZeroQtyNRate)
            {
                // A combined Qty plus FreeQty of 0.1 or less counts as zero; for example, 0.05
                // plus 0.05 fails.
                if ((decimal)dr.Qty + (decimal)dr.FreeQty <= (decimal).1)
                {
                    errMess = errMess + "," + SystemClass.GlobalError.GetMessage("ZeroQty");
                    retValue = false;
                }

                // The zero-rate check runs only at save time for the listed sale-side aliases. It
                // fires only for rows with positive Qty when the header does not allow zero rates.
                if (!CalledFromRowChange && (this.TranAlias == "SINV" || this.TranAlias == "SPSL" || this.TranAlias == "SCRN" || this.TranAlias == "SRTN" || this.TranAlias == "SDRN" || this.TranAlias == "SGRN"))
                {
                    if ((decimal)dr.Rate <= (decimal).1 && (bool)dsInvoice.Transaction[0]["AllowZeroRate"] == false && (decimal)dr.Qty > 0)
                    {
                        errMess = errMess + ", Zero Rate ";
                        retValue = false;
                    }
                }
                // Free quantity with no promotion detail is allowed only if the same product has
                // paid quantity somewhere in the detail table. The sum covers every row with that
                // FKProdID, including this one. For example, a row with Qty 0 and FreeQty 2 passes
                // if another row of the product has Qty 5.
                if (!CalledFromRowChange && ((this.TranAlias == "SINV" || this.TranAlias == "SPSL" || this.TranAlias == "SGRN") && (decimal)dr.FreeQty > (decimal).1 && (bool)dsInvoice.Transaction[0]["AllowFreeQty"] == false))
                {
                    if ((string)dr.PromoDtl == "")
                    {
                        decimal TotQty = BrironexConvert.ToDecimal(dsInvoice.Detail.Compute("Sum(Qty)", "FKProdID=" + BrironexConvert.ToInt64(dr.FKProdID)));
                        if (TotQty == 0)
                        {
                            errMess = errMess + ", Free Qty ";
                            retValue = false;
                        }
                    }
                }
            }
            if (!CalledFromRowChange && CheckActualQty)
            {
                // Warns when the current quantity exactly equals the actual stock.
                if ((decimal)dr.CurrQty == (decimal)dr.ActualStock)
                {
                    wrnMess = wrnMess + "," + SystemClass.GlobalError.GetMessage("CurActStk");
                }
            }

            // When both units are itSells, a fractional part above 0.1 in TotalQtyUnit2 is an
            // error. For example, 2.15 fails and 2.05 passes.
            if ((char)dr.QtyUnit == (char)SellingStockUnits.itSells && (char)dr.FreeQtyUnit == (char)SellingStockUnits.itSells)
            {
                if ((decimal)dr.TotalQtyUnit2 - (int)(decimal)dr.TotalQtyUnit2 > 0.1m)
                {
                    errMess = errMess + "," + SystemClass.GlobalError.GetMessage("DeciQtyNt", (string)dr.QtyUnitDesc);
                    retValue = false;
                }
            }

            if (!(bool)dr.SellLoose)
            {
                // Non-loose products need a whole TotalQty, unless the return type is damaged or
                // expiry. Any fraction fails here, even 0.01.
                if ((decimal)dr.TotalQty != (int)(decimal)dr.TotalQty
                    && ((long)dr.ReturnTypeID != objReturnTypes.DamagedID) 
                    && ((long)dr.ReturnTypeID != objReturnTypes.ExpiryID) 
                    && ((long)dr.ReturnTypeID != objReturnTypes.MRPDamagedID)
                    && ((long)dr.ReturnTypeID != objReturnTypes.MRPExpiryID))
                {
                    errMess = errMess + "," + SystemClass.GlobalError.GetMessage("DeciQtyNt", "") + " Product having Sell Loose 'No'\r\n";
                    retValue = false;
                }
            }
            if (!(bool)dr.SellLoose)
            {
                // This rule has no return-type exemption, so a damaged or expiry return whose
                // ProdConv1 is at most 1 still fails on a fractional TotalQty.
                if ((decimal)dr.ProdConv1 <= 1)
                 {
                    if ((decimal)dr.TotalQty != (int)(decimal)dr.TotalQty)
                    {
                        errMess = errMess + ", Decimal Qty not allowed for Product contains <= 1 in Packing " + BrironexConvert.ToString(dr.QtyUnitDesc) + "\r\n";
                        retValue = false;
                    }
                }
            }
            // When the two units differ, each field sold in itSells is checked on its own, with
            // the same 0.1 tolerance.
            if ((char)dr.QtyUnit != (char)dr.FreeQtyUnit)
            {
                if ((char)dr.QtyUnit == (char)SellingStockUnits.itSells)
                {
                    if ((decimal)dr.Qty - (int)(decimal)dr.Qty > 0.1m)
                    {
                        errMess = errMess + "," + SystemClass.GlobalError.GetMessage("DeciQtyIn", (string)dr.QtyUnitDesc);
                        retValue = false;
                    }
                    // The promotion quantities use the Qty unit, so they are checked in the same
                    // block.
                    if (BrironexConvert.ToDecimal(dr.SaleCharged) - (int)BrironexConvert.ToDecimal(dr.SaleCharged) > .1m)
                    {
                        errMess = errMess + "," + SystemClass.GlobalError.GetMessage("DeciInPromo", "Sales Qualifying Qty", (string)dr.QtyUnitDesc);
                        retValue = false;
                    }
                    if (BrironexConvert.ToDecimal(dr.SaleFree) - (int)BrironexConvert.ToDecimal(dr.SaleFree) > .1m)
                    {
                        errMess = errMess + "," + SystemClass.GlobalError.GetMessage("DeciInPromo", "Sales Free Qty", (string)dr.QtyUnitDesc);
                        retValue = false;
                    }
                }
                if ((char)dr.FreeQtyUnit == (char)SellingStockUnits.itSells)
                {
                    if ((decimal)dr.FreeQty - (int)(decimal)dr.FreeQty > 0.1m)
                    {
                        errMess = errMess + "," + SystemClass.GlobalError.GetMessage("DeciFree", (string)dr.FreeQtyUnitDesc);
                        retValue = false;
                    }
                }
            }
            // For non-loose products, choosing itSells as the quantity unit is itself an error,
            // apart from the excluded return types.
            if ((char)dr.QtyUnit == (char)SellingStockUnits.itSells && !(bool)dr.SellLoose
                    && ((long)dr.ReturnTypeID != objReturnTypes.ExpiryID) 
                    && ((long)dr.ReturnTypeID != objReturnTypes.MRPExpiryID) 
                    && ((long)dr.ReturnTypeID != objReturnTypes.DamagedID) 
                    && ((long)dr.ReturnTypeID != objReturnTypes.MRPDamagedID))
            {
                errMess = errMess + "," + SystemClass.GlobalError.GetMessage("QtyIn", (string)dr.QtyUnitDesc);
                retValue = false;
            }
            // The same restriction applies to the free-quantity unit.
            if ((char)dr.FreeQtyUnit == (char)SellingStockUnits.itSells && !(bool)dr.SellLoose
                && ((long)dr.ReturnTypeID != objReturnTypes.ExpiryID)
                    && ((long)dr.ReturnTypeID != objReturnTypes.MRPExpiryID)
                     && ((long)dr.ReturnTypeID != objReturnTypes.DamagedID) 
                    && ((long)dr.ReturnTypeID != objReturnTypes.MRPDamagedID))
            {
                errMess = errMess + "," + SystemClass.GlobalError.GetMessage("AllowFree", (string)dr.FreeQtyUnitDesc);
                retValue = false;
            }

            // This block runs when either promotion quantity is non-zero. A zero in the other one
            // is then an error, and the else-if reports only the first zero found.
            if ((dr.SaleCharged != System.DBNull.Value && (decimal)dr.SaleCharged != 0) || (dr.SaleFree != System.DBNull.Value && (decimal)dr.SaleFree != 0))
            {
                if (dr.SaleCharged != System.DBNull.Value && (decimal)dr.SaleCharged == 0)
                {
                    errMess = errMess + "," + SystemClass.GlobalError.GetMessage("ZeroPromo", "Sales Qualifying Qty");
                    retValue = false;
                }
                else if (dr.SaleFree != System.DBNull.Value && (decimal)dr.SaleFree == 0)
                {
                    errMess = errMess + "," + SystemClass.GlobalError.GetMessage("ZeroPromo", "Sales Free Qty");
                    retValue = false;
                }
                Decimal tot = BrironexConvert.ToDecimal(dr.SaleCharged) + BrironexConvert.ToDecimal(dr.SaleFree);

                // Only the sum must be whole, so 1.5 plus 1.5 passes here while 3 plus 0.5 fails.
                if (tot - (int)tot > 0)
                {
                    errMess = errMess + "," + SystemClass.GlobalError.GetMessage("DeciQtyNtpromo", "Sales Promotion Qty", "");
                    retValue = false;
                }
            }
            // Scheme rules run when either scheme quantity or discount is set. A non-loose product
            // needs a whole scheme quantity, and a zero in either field is reported, with quantity
            // checked before discount.
            if ((dr.SaleSchemeQty != System.DBNull.Value && (decimal)dr.SaleSchemeQty != 0) || (dr.SaleSchemeDisc != System.DBNull.Value && (decimal)dr.SaleSchemeDisc != 0))
            {
                if (!(bool)dr.SellLoose)
                {
                    if (dr.SaleSchemeQty != System.DBNull.Value && (decimal)dr.SaleSchemeQty != (int)(decimal)dr.SaleSchemeQty)
                    {
                        errMess = errMess + "," + SystemClass.GlobalError.GetMessage("DeciQtyNtpromo", "Sales Scheme Qty", "") + " Product having Sell Loose 'No'\r\n";
                        retValue = false;
                    }
                }
                if (dr.SaleSchemeQty != System.DBNull.Value && (decimal)dr.SaleSchemeQty == 0)
                {
                    errMess = errMess + "," + SystemClass.GlobalError.GetMessage("ZeroPromo", "Sales Scheme Qty");
                    retValue = false;
                }
                else if (dr.SaleSchemeDisc != System.DBNull.Value && (decimal)dr.SaleSchemeDisc == 0)
                {
                    errMess = errMess + "," + SystemClass.GlobalError.GetMessage("ZeroPromo", "Sales Scheme Disc.");
                    retValue = false;
                }
            }
        }
    }
}
