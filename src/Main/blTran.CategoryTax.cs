/*
 * Folds purchase-invoice rows into tax summaries in two separate ways. SetTaxDetails merges one
 * detail or billing-head row into dsInvoice.TaxDetail. It picks ledger accounts from the tax
 * master row and the return type, then either creates a summary row or adds onto one whose tax id,
 * calculation method and seven posting accounts match. Posting, MRP, discount and tax amounts are
 * multiplied by AddLess, so a caller passing -1 subtracts the row. blSetCatgTaxDetails builds a
 * new DataSet with one row per product category and tax id, summing invoice lines and signed
 * return lines. Neither method writes fields of the class; both read objReturnTypes, and
 * SetTaxDetails also reads objSystemDef.
 */
using System;
using System.Linq;
using System.Data;

using GeneralClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;


namespace BL.Main
{
    partial class blTran : blBase
    {
        #region Tax

        /// <summary>
        /// Merges one row's tax amounts into dsInvoice.TaxDetail. AddLess is the sign applied to
        /// posted amounts. IsReturn routes totals to the Adj* fields instead of the Inv* fields.
        /// IsBillingHead takes the main posting account from the row's own FKAccountID and skips
        /// the gross and discount breakdown.
        /// </summary>
        private void SetTaxDetails(dsPurchase dsInvoice, BrironexDataRow dr, int AddLess, bool IsReturn, bool IsBillingHead)
        {
            // Rows whose FKTaxID is zero or negative leave TaxDetail untouched.
            if (BrironexConvert.ToInt64(dr["FKTaxID"]) > 0)
            {
                long lngSPPostAccID, lngTPostAccID, lngSCPostAccID, lngAdSCPostAccID, lngAdSCPostAccID1, lngAdSCPostAccID2, lngAdSCPostAccID3, lngRCMTPostAccID, lngRCMSCPostAccID, lngRCMAdSCPostAccID;
                drTaxDetail drTaxDtl;
                // The tax master row supplies the default posting accounts used below.
                drTaxMaster drTax = FindTaxRow(BrironexConvert.ToInt64(dr["FKTaxID"]));

                // For non-billing-head rows, a document of type 'T' uses FKBTSPPostAccID when it
                // is set and otherwise falls back to FKSPPostAccID.
                if (IsBillingHead)
                    lngSPPostAccID = BrironexConvert.ToInt64(dr["FKAccountID"]);
                else
                    lngSPPostAccID = (dsInvoice.Transaction[0].DocType == 'T' && drTax.FKBTSPPostAccID > 0) ? drTax.FKBTSPPostAccID : drTax.FKSPPostAccID;

                lngTPostAccID = drTax.FKTPostAccID;
                // A surcharge account that is zero on the tax master falls back to the tax
                // account, so that charge is posted with the tax.
                lngSCPostAccID = drTax.FKSCPostAccID == 0 ? lngTPostAccID : drTax.FKSCPostAccID;
                lngAdSCPostAccID = drTax.FKAdSCPostAccID == 0 ? lngTPostAccID : drTax.FKAdSCPostAccID;
                lngRCMTPostAccID = drTax.FKRCMTPostAccID;
                // Reverse-charge surcharge accounts fall back to the reverse-charge tax account in
                // the same way. These three RCM accounts are stored on new rows but are not part
                // of the lookup key below, so rows that differ only in them share one summary row.
                lngRCMSCPostAccID = drTax.FKRCMSCPostAccID == 0 ? lngRCMTPostAccID : drTax.FKRCMSCPostAccID;
                lngRCMAdSCPostAccID = drTax.FKRCMAdSCPostAccID == 0 ? lngRCMTPostAccID : drTax.FKRCMAdSCPostAccID;
                lngAdSCPostAccID1 = drTax.FKAdSCPostAccID1 == 0 ? lngTPostAccID : drTax.FKAdSCPostAccID1;
                lngAdSCPostAccID2 = drTax.FKAdSCPostAccID2 == 0 ? lngTPostAccID : drTax.FKAdSCPostAccID2;
                lngAdSCPostAccID3 = drTax.FKAdSCPostAccID3 == 0 ? lngTPostAccID : drTax.FKAdSCPostAccID3;

                // The calculation method decides two things: whether the accounts collapse, and
                // which amounts are summed.
                char chrCalcMethod = BrironexConvert.ToChar(dr["TaxCalcMethod"]);
                // For methods 'R' and 'N' the tax and surcharge accounts may be redirected onto
                // the main posting account, so tax lands in the same ledger as the goods amount.
                if (chrCalcMethod == 'R' || chrCalcMethod == 'N')
                {
                    // With a ReturnTypeID column, only saleable, received-short, expiry,
                    // shelf-expiry and damaged returns collapse the accounts; any other return
                    // type keeps the defaults above. Without the column, all accounts collapse to
                    // the main posting account.
                    if (dr.Table.Columns.Contains("ReturnTypeID"))
                    {
                        long lngReturnTypeID = BrironexConvert.ToInt64(dr["ReturnTypeID"]);
                        // Saleable and received-short returns switch the main account to
                        // FKRPostAccID when it is set, or to FKBTRPostAccID for type 'T'
                        // documents. All tax accounts then point at that account.
                        if (lngReturnTypeID == objReturnTypes.SaleableID || lngReturnTypeID == objReturnTypes.RecdShortID)
                        {
                            if (drTax.FKRPostAccID != 0)
                                lngSPPostAccID = (dsInvoice.Transaction[0].DocType == 'T' && drTax.FKBTRPostAccID > 0) ? drTax.FKBTRPostAccID : drTax.FKRPostAccID;
                            lngTPostAccID = lngSCPostAccID = lngAdSCPostAccID = lngAdSCPostAccID1 = lngAdSCPostAccID2 = lngAdSCPostAccID3 = lngSPPostAccID;
                        }
                        else if (lngReturnTypeID == objReturnTypes.ExpiryID || lngReturnTypeID == objReturnTypes.ShelfExpiryID || lngReturnTypeID == objReturnTypes.DamagedID)
                        {
                            // Expiry, shelf-expiry and damaged returns do the same with
                            // FKCPostAccID and FKBTCPostAccID.
                            if (drTax.FKCPostAccID != 0)
                                lngSPPostAccID = (dsInvoice.Transaction[0].DocType == 'T' && drTax.FKBTCPostAccID > 0) ? drTax.FKBTCPostAccID : drTax.FKCPostAccID;
                            lngTPostAccID = lngSCPostAccID = lngAdSCPostAccID = lngAdSCPostAccID1 = lngAdSCPostAccID2 = lngAdSCPostAccID3 = lngSPPostAccID;
                        }
                    }
                    else
                        lngTPostAccID = lngSCPostAccID = lngAdSCPostAccID = lngAdSCPostAccID1 = lngAdSCPostAccID2 = lngAdSCPostAccID3 = lngSPPostAccID;
                }

                // The lookup key is the tax id, the calculation method and the seven non-RCM
                // accounts. Rows with the same tax but different accounts, such as a saleable and
                // a damaged return, end up in separate summary rows.
                object[] objKey = new object[] { BrironexConvert.ToInt64(dr["FKTaxID"]), chrCalcMethod, lngSPPostAccID, lngTPostAccID, lngSCPostAccID, lngAdSCPostAccID, lngAdSCPostAccID1, lngAdSCPostAccID2, lngAdSCPostAccID3 };
                drTaxDtl = dsInvoice.TaxDetail.Find(objKey);

                decimal decAmount;
                // With TaxOnDC the base is the gross amount, reduced by TaxAmt when the document's
                // billing rate includes tax. Otherwise the base is the after-discount total.
                if (drTax.TaxOnDC)
                {
                    decAmount = BrironexConvert.ToDecimal(dr["GrossAmt"]);
                    string strBillingRate = BrironexConvert.ToString(dsInvoice.Transaction[0].BillingRate);
                    // Billing rates 'S', 'D' and 'T' each have their own rate-inclusive switch in
                    // objSystemDef, while 'M' is always treated as tax inclusive. Example:
                    // GrossAmt 112, TaxAmt 12 and BillingRate 'M' give decAmount 100.
                    if ((objSystemDef.RateInclusiveTax && strBillingRate == "S") || (objSystemDef.DRateInclusiveTax && strBillingRate == "D") ||
                        (objSystemDef.TRateInclusiveTax && strBillingRate == "T") || strBillingRate == "M")
                        decAmount -= BrironexConvert.ToDecimal(dr["TaxAmt"]);
                }
                else
                    decAmount = BrironexConvert.ToDecimal(dr["TotalAftDisc"]);

                // A null Find result means no summary row has this key yet, so one is created from
                // this row. The else branch adds onto the existing row using the same rules.
                if (drTaxDtl == null)
                {
                    drTaxDtl = dsInvoice.TaxDetail.GetNewRow();
                    drTaxDtl.FKTaxID = BrironexConvert.ToInt64(dr["FKTaxID"]);
                    drTaxDtl.TaxCode = BrironexConvert.ToString(dr["TaxCode"]);
                    drTaxDtl.TaxRate = BrironexConvert.ToDecimal(dr["TaxRate"]);
                    drTaxDtl.SCRate = BrironexConvert.ToDecimal(dr["SCRate"]);
                    drTaxDtl.AdSCRate = BrironexConvert.ToDecimal(dr["AdSCRate"]);
                    drTaxDtl.AdSCRate1 = BrironexConvert.ToDecimal(dr["AdSCRate1"]);
                    drTaxDtl.AdSCRate2 = BrironexConvert.ToDecimal(dr["AdSCRate2"]);
                    drTaxDtl.AdSCRate3 = BrironexConvert.ToDecimal(dr["AdSCRate3"]);
                    // Billing-head rows carry no gross or discount breakdown, so these four fields
                    // are left unset for them.
                    if (!IsBillingHead)
                    {
                        drTaxDtl.GrossAmt = BrironexConvert.ToDecimal(dr["GrossAmt"]);
                        drTaxDtl.TradeDiscAmt = BrironexConvert.ToDecimal(dr["TradeDiscAmt"]);
                        drTaxDtl.SchemeDiscAmt = BrironexConvert.ToDecimal(dr["SchemeDiscAmt"]);
                        drTaxDtl.LotDiscAmt = BrironexConvert.ToDecimal(dr["LotDisc"]);
                    }
                    // Example: AddLess -1 and decAmount 100 give PostingAmt -100, which takes the
                    // row out of the total.
                    drTaxDtl.PostingAmt = AddLess * decAmount;
                    // DiscAmt sums trade, scheme and lot discounts, and only for TaxOnDC rows that
                    // are not billing heads.
                    if (drTax.TaxOnDC && !IsBillingHead)
                        drTaxDtl.DiscAmt = AddLess * (BrironexConvert.ToDecimal(dr["TradeDiscAmt"]) + BrironexConvert.ToDecimal(dr["SchemeDiscAmt"]) + BrironexConvert.ToDecimal(dr["LotDisc"]));
                    // Return rows accumulate into the Adj* fields and invoice rows into the Inv*
                    // fields, alongside the shared PostingAmt. Billing heads skip InvMRPAmt, but a
                    // returned billing head still posts AdjMRPAmt from MRPAmount.
                    if (IsReturn)
                    {
                        drTaxDtl.AdjPostingAmt = AddLess * decAmount;
                        drTaxDtl.AdjMRPAmt = AddLess * BrironexConvert.ToDecimal(dr["MRPAmount"]);
                    }
                    else
                    {
                        drTaxDtl.InvPostingAmt = AddLess * decAmount;
                        if (!IsBillingHead)
                            drTaxDtl.InvMRPAmt = AddLess * BrironexConvert.ToDecimal(dr["MRPAmount"]);
                    }
                    // Method 'T' keeps tax separate: the taxable base, the tax, every surcharge
                    // and the amount each surcharge is levied on are summed in their own columns.
                    if (chrCalcMethod == 'T')
                    {
                        drTaxDtl.TaxableAmt = AddLess * BrironexConvert.ToDecimal(dr["TaxableAmt"]);
                        drTaxDtl.TaxAmt = AddLess * BrironexConvert.ToDecimal(dr["TaxAmt"]);
                        drTaxDtl.SCAmt = AddLess * BrironexConvert.ToDecimal(dr["SCAmt"]);
                        drTaxDtl.AdSCAmt = AddLess * BrironexConvert.ToDecimal(dr["AdSCAmt"]);
                        drTaxDtl.SCOnAmt = AddLess * BrironexConvert.ToDecimal(dr["SCOnAmt"]);
                        drTaxDtl.AdSCOnAmt = AddLess * BrironexConvert.ToDecimal(dr["AdSCOnAmt"]);
                        drTaxDtl.AdSCAmt1 = AddLess * BrironexConvert.ToDecimal(dr["AdSCAmt1"]);
                        drTaxDtl.AdSCOnAmt1 = AddLess * BrironexConvert.ToDecimal(dr["AdSCOnAmt1"]);
                        drTaxDtl.AdSCAmt2 = AddLess * BrironexConvert.ToDecimal(dr["AdSCAmt2"]);
                        drTaxDtl.AdSCOnAmt2 = AddLess * BrironexConvert.ToDecimal(dr["AdSCOnAmt2"]);
                        drTaxDtl.AdSCAmt3 = AddLess * BrironexConvert.ToDecimal(dr["AdSCAmt3"]);
                        drTaxDtl.AdSCOnAmt3 = AddLess * BrironexConvert.ToDecimal(dr["AdSCOnAmt3"]);
                        if (IsReturn)
                            drTaxDtl.AdjTaxableAmt = AddLess * BrironexConvert.ToDecimal(dr["TaxableAmt"]);
                        else
                            drTaxDtl.InvTaxableAmt = AddLess * BrironexConvert.ToDecimal(dr["TaxableAmt"]);
                    }
                    else if (chrCalcMethod == 'R')
                    {
                        // Method 'R' adds the tax into the posting totals instead, so it is
                        // carried in the main account. Example: AddLess 1, decAmount 100 and
                        // TaxAmt 12 give PostingAmt 112. Method 'N' neither fills the tax columns
                        // nor adds tax to posting.
                        drTaxDtl.PostingAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxAmt"]);
                        if (IsReturn)
                            drTaxDtl.AdjPostingAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxAmt"]);
                        else
                            drTaxDtl.InvPostingAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxAmt"]);
                    }
                    // Descriptive and account fields are set only when the row is created, because
                    // later rows with the same key already share those values.
                    drTaxDtl.TaxCalcMethod = chrCalcMethod;
                    drTaxDtl.TaxCalcMethodDesc = BrironexConvert.ToString(dr["TaxCalcMethodDesc"]);
                    drTaxDtl.NewFKTaxID = BrironexConvert.ToInt64(dr["FKTaxID"]);
                    drTaxDtl.NewTaxCode = BrironexConvert.ToString(dr["TaxCode"]);
                    drTaxDtl.FKSPPostAccID = lngSPPostAccID;
                    drTaxDtl.FKTPostAccID = lngTPostAccID;
                    drTaxDtl.FKSCPostAccID = lngSCPostAccID;
                    drTaxDtl.FKAdSCPostAccID = lngAdSCPostAccID;
                    drTaxDtl.FKAdSCPostAccID1 = lngAdSCPostAccID1;
                    drTaxDtl.FKAdSCPostAccID2 = lngAdSCPostAccID2;
                    drTaxDtl.FKAdSCPostAccID3 = lngAdSCPostAccID3;
                    drTaxDtl.FKRCMTPostAccID = lngRCMTPostAccID;
                    drTaxDtl.FKRCMSCPostAccID = lngRCMSCPostAccID;
                    drTaxDtl.FKRCMAdSCPostAccID = lngRCMAdSCPostAccID;
                    dsInvoice.TaxDetail.AddRow(drTaxDtl);
                }
                else
                {
                    // For an existing row the accumulation matches creation, but uses += so this
                    // row's amounts join the running totals.
                    if (!IsBillingHead)
                    {
                        drTaxDtl.GrossAmt += BrironexConvert.ToDecimal(dr["GrossAmt"]);
                        drTaxDtl.TradeDiscAmt += BrironexConvert.ToDecimal(dr["TradeDiscAmt"]);
                        drTaxDtl.SchemeDiscAmt += BrironexConvert.ToDecimal(dr["SchemeDiscAmt"]);
                        drTaxDtl.LotDiscAmt += BrironexConvert.ToDecimal(dr["LotDisc"]);
                    }
                    drTaxDtl.PostingAmt += AddLess * decAmount;
                    if (drTax.TaxOnDC && !IsBillingHead)
                        drTaxDtl.DiscAmt += AddLess * (BrironexConvert.ToDecimal(dr["TradeDiscAmt"]) + BrironexConvert.ToDecimal(dr["SchemeDiscAmt"]) + BrironexConvert.ToDecimal(dr["LotDisc"]));
                    if (IsReturn)
                    {
                        drTaxDtl.AdjPostingAmt += AddLess * decAmount;
                        drTaxDtl.AdjMRPAmt += AddLess * BrironexConvert.ToDecimal(dr["MRPAmount"]);
                    }
                    else
                    {
                        drTaxDtl.InvPostingAmt += AddLess * decAmount;
                        if (!IsBillingHead)
                            drTaxDtl.InvMRPAmt += AddLess * BrironexConvert.ToDecimal(dr["MRPAmount"]);
                    }
                    // The same method-'T' columns are summed onto the existing totals.
                    if (chrCalcMethod == 'T')
                    {
                        drTaxDtl.TaxableAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxableAmt"]);
                        drTaxDtl.TaxAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxAmt"]);
                        drTaxDtl.SCAmt += AddLess * BrironexConvert.ToDecimal(dr["SCAmt"]);
                        drTaxDtl.AdSCAmt += AddLess * BrironexConvert.ToDecimal(dr["AdSCAmt"]);
                        drTaxDtl.SCOnAmt += AddLess * BrironexConvert.ToDecimal(dr["SCOnAmt"]);
                        drTaxDtl.AdSCOnAmt += AddLess * BrironexConvert.ToDecimal(dr["AdSCOnAmt"]);
                        drTaxDtl.AdSCAmt1 += AddLess * BrironexConvert.ToDecimal(dr["AdSCAmt1"]);
                        drTaxDtl.AdSCOnAmt1 += AddLess * BrironexConvert.ToDecimal(dr["AdSCOnAmt1"]);
                        drTaxDtl.AdSCAmt2 += AddLess * BrironexConvert.ToDecimal(dr["AdSCAmt2"]);
                        drTaxDtl.AdSCOnAmt2 += AddLess * BrironexConvert.ToDecimal(dr["AdSCOnAmt2"]);
                        drTaxDtl.AdSCAmt3 += AddLess * BrironexConvert.ToDecimal(dr["AdSCAmt3"]);
                        drTaxDtl.AdSCOnAmt3 += AddLess * BrironexConvert.ToDecimal(dr["AdSCOnAmt3"]);
                        if (IsReturn)
                            drTaxDtl.AdjTaxableAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxableAmt"]);
                        else
                            drTaxDtl.InvTaxableAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxableAmt"]);
                    }
                    else if (chrCalcMethod == 'R')
                    {
                        // As on creation, method 'R' folds the tax into the posting totals.
                        drTaxDtl.PostingAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxAmt"]);
                        if (IsReturn)
                            drTaxDtl.AdjPostingAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxAmt"]);
                        else
                            drTaxDtl.InvPostingAmt += AddLess * BrironexConvert.ToDecimal(dr["TaxAmt"]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh DataSet whose single table, with columns from CreateTaxColumns,
        /// summarises invoice and return lines by FKProdCatgID and FKTaxID. dsInvoice is only read.
        /// </summary>
        public System.Data.DataSet blSetCatgTaxDetails(dsPurchase dsInvoice)
        {
            // This is the sign for return lines. Each return row sets it before use, so the
            // starting value -1 is never read.
            int iVal = -1;
            System.Data.DataTable dt = new System.Data.DataTable();
            CreateTaxColumns(dt);
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.Tables.Add(dt);
            System.Data.DataRow dr;
            // Invoice lines are added with a positive sign.
            foreach (drDetail drDetail in dsInvoice.Detail)
            {
                // Lines with ModeForm 2 are left out, as are untaxed lines and lines flagged
                // CauseOfVirtual.
                if ((int)drDetail["ModeForm"] != 2)
                {
                    if (BrironexConvert.ToInt64(drDetail["FKTaxID"]) > 0 && !BrironexConvert.ToBoolean(drDetail["CauseOfVirtual"]))
                    {
                        // The filter is on category and tax id. A group row is added only when
                        // this finds none, so at most one row exists per pair and drow[0] is that
                        // group.
                        System.Data.DataRow[] drow = dt.Select("FKProdCatgID = " + ((long)drDetail["FKProdCatgID"]).ToString() + " and FKTaxID = " + drDetail["FKTaxID"]?.ToString());
                        if (drow.Length.Equals(0))
                        {
                            dr = dt.NewRow();
                            dr["FKProdCatgID"] = (long)drDetail["FKProdCatgID"];
                            dr["CatgName"] = drDetail["Category"];
                            // Invoice and taxable amounts are rounded to four decimals with halves
                            // away from zero, so 10.12345 becomes 10.1235.
                            dr["InvoiceAmt"] = Math.Round((decimal)drDetail["TotalAftDisc"], 4, MidpointRounding.AwayFromZero);
                            dr["TaxableAmt"] = Math.Round((decimal)drDetail["TaxableAmt"], 4, MidpointRounding.AwayFromZero);
                            dr["FKTaxID"] = drDetail["FKTaxID"];
                            dr["Code"] = drDetail["TaxCode"];
                            dr["TaxPer"] = drDetail["TaxRate"];
                            dr["TaxAmt"] = drDetail["TaxAmt"];
                            dr["ICAmt"] = drDetail["ICAmt"];
                            dr["SCAmt"] = drDetail["SCAmt"];
                            dr["AdSCAmt"] = (decimal)(drDetail["AdSCAmt"]);
                            dr["TaxCalcMethod"] = drDetail["TaxCalcMethod"];
                            // Method 'T' maps to "Claim Tax & Adjust" and 'N' to "Do Not Refund
                            // Tax". Any other value, including 'R', maps to "Claim Tax & Not
                            // Adjust".
                            dr["TaxCalcMethodDesc"] = (char)drDetail["TaxCalcMethod"] == 'T' ? "Claim Tax & Adjust" : (char)drDetail["TaxCalcMethod"] == 'N' ? "Do Not Refund Tax" : "Claim Tax & Not Adjust";
                            dt.Rows.Add(dr);
                    }
                        else
                        {
                            // Later lines in the group add their amounts, each rounded to four
                            // decimals, onto the running totals.
                            drow[0]["InvoiceAmt"] = BrironexConvert.ToDecimal(drow[0]["InvoiceAmt"]) + Math.Round((decimal)drDetail["TotalAftDisc"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["TaxableAmt"] = BrironexConvert.ToDecimal(drow[0]["TaxableAmt"]) + Math.Round((decimal)drDetail["TaxableAmt"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["TaxAmt"] = BrironexConvert.ToDecimal(drow[0]["TaxAmt"]) + Math.Round((decimal)drDetail["TaxAmt"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["ICAmt"] = BrironexConvert.ToDecimal(drow[0]["ICAmt"]) + Math.Round((decimal)drDetail["ICAmt"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["SCAmt"] = BrironexConvert.ToDecimal(drow[0]["SCAmt"]) + Math.Round((decimal)drDetail["SCAmt"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["AdSCAmt"] = BrironexConvert.ToDecimal(drow[0]["AdSCAmt"]) + Math.Round((decimal)drDetail["AdSCAmt"], 4, MidpointRounding.AwayFromZero);
                    }
                }
            }
            }
            // Return lines go into the same table, so a return for a category and tax already on
            // the invoice updates that group instead of adding a second row.
            foreach (drDetail drReturn in dsInvoice.Return)
            {
                if ((int)drReturn["ModeForm"] != 2)
                {
                    if (BrironexConvert.ToInt64(drReturn["FKTaxID"]) > 0 && !BrironexConvert.ToBoolean(drReturn["CauseOfVirtual"]))
                    {
                        // Replacement returns add like invoice lines (1) and the listed return
                        // types subtract (-1). Any other type contributes zero but still creates a
                        // group row if none exists.
                        if ((long)drReturn["ReturnTypeID"] == objReturnTypes.ReplID)
                            iVal = 1;
                        else if ((long)drReturn["ReturnTypeID"] == objReturnTypes.ExpiryID || (long)drReturn["ReturnTypeID"] == objReturnTypes.ShelfExpiryID || (long)drReturn["ReturnTypeID"] == objReturnTypes.DamagedID ||
                                     (long)drReturn["ReturnTypeID"] == objReturnTypes.SaleableID || (long)drReturn["ReturnTypeID"] == objReturnTypes.RecdShortID || (long)drReturn["ReturnTypeID"] == objReturnTypes.PriceDiffID)
                            iVal = -1;
                        else
                            iVal = 0;

                        System.Data.DataRow[] drow = dt.Select("FKProdCatgID = " + ((long)drReturn["FKProdCatgID"]).ToString() + " and FKTaxID = " + drReturn["FKTaxID"]?.ToString());
                        if (drow.Length.Equals(0))
                        {
                            dr = dt.NewRow();
                            dr["FKProdCatgID"] = (long)drReturn["FKProdCatgID"];
                            dr["CatgName"] = (string)drReturn["Category"];
                            // Example: a damaged return with TotalAftDisc 50 adds -50 to
                            // InvoiceAmt.
                            dr["InvoiceAmt"] = iVal * Math.Round((decimal)drReturn["TotalAftDisc"], 4, MidpointRounding.AwayFromZero);
                            dr["TaxableAmt"] = iVal * Math.Round((decimal)drReturn["TaxableAmt"], 4, MidpointRounding.AwayFromZero);
                            dr["FKTaxID"] = drReturn["FKTaxID"];
                            dr["Code"] = drReturn["TaxCode"];
                            dr["TaxPer"] = drReturn["TaxRate"];
                            dr["TaxAmt"] = iVal * (decimal)drReturn["TaxAmt"];
                            dr["ICAmt"] = iVal * (decimal)drReturn["ICAmt"];
                            dr["SCAmt"] = iVal * (decimal)drReturn["SCAmt"];
                            dr["AdSCAmt"] = iVal * (decimal)drReturn["AdSCAmt"];
                            dr["TaxCalcMethod"] = drReturn["TaxCalcMethod"];
                            dr["TaxCalcMethodDesc"] = (char)drReturn["TaxCalcMethod"] == 'T' ? "Claim Tax & Adjust" : (char)drReturn["TaxCalcMethod"] == 'N' ? "Do Not Refund Tax" : "Claim Tax & Not Adjust";
                            dt.Rows.Add(dr);

                        }
                else
                {
                            // For an existing group, the signed and rounded return amounts adjust
                            // the totals; with iVal 0 the totals do not change.
                            drow[0]["InvoiceAmt"] = BrironexConvert.ToDecimal(drow[0]["InvoiceAmt"]) + iVal * Math.Round((decimal)drReturn["TotalAftDisc"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["TaxableAmt"] = BrironexConvert.ToDecimal(drow[0]["TaxableAmt"]) + iVal * Math.Round((decimal)drReturn["TaxableAmt"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["TaxAmt"] = BrironexConvert.ToDecimal(drow[0]["TaxAmt"]) + iVal * Math.Round((decimal)drReturn["TaxAmt"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["ICAmt"] = BrironexConvert.ToDecimal(drow[0]["ICAmt"]) + iVal * Math.Round((decimal)drReturn["ICAmt"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["SCAmt"] = BrironexConvert.ToDecimal(drow[0]["SCAmt"]) + iVal * Math.Round((decimal)drReturn["SCAmt"], 4, MidpointRounding.AwayFromZero);
                            drow[0]["AdSCAmt"] = BrironexConvert.ToDecimal(drow[0]["AdSCAmt"]) + iVal * Math.Round((decimal)drReturn["AdSCAmt"], 4, MidpointRounding.AwayFromZero);
        }
    }
}
            }
            // Each call returns a new DataSet that holds only this summary table.
            return ds;
        }
        #endregion
    }
}
