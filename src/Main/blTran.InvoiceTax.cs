/*
 * Builds a GST summary table from a purchase document, with one row per pair of HSN code and tax
 * id, where the HSN code is cut to the configured width. blSetHSNTaxDetails reads three
 * collections in turn: detail lines, return lines and billing-head lines. Lines with ModeForm 2 or
 * no tax id are skipped, and so are detail and return lines marked CauseOfVirtual. Each line
 * either opens a summary row or adds to the one already found for its key. Tax is split into IGST
 * or SGST/CGST from the interstate flag on the tax-master row that FindTaxRow returns. Return
 * lines are weighted by a sign that depends on their return type.
 */
using Bill = BrironexDataControls.DataSets.dsPurchase;
using BillingHead = BrironexDataControls.DataSets.drBillingHead;
using Detail = BrironexDataControls.DataSets.drDetail;
using System;
using System.Data;

using GeneralClass;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        /// <summary>
        /// Returns a new DataSet holding a single table of HSN-wise totals. The caller's detail and
        /// return rows are read, and some HSNCODE values on return and billing-head rows are
        /// rewritten in place when those rows open a new summary row. The instance members
        /// objSystemDef, objReturnTypes and FindTaxRow must be ready before this is called.
        /// </summary>
        public DataSet blSetHSNTaxDetails(Bill dsInvoice)
        {
            // Sign applied to every figure taken from a return line: 1, -1 or 0. It is set again
            // for each return line before that line is used.
            int Mode;
            // The summary table. The text and numeric columns below match the names that the three
            // loops write into and look up by.
            DataTable tbl = new DataTable();

            tbl.Columns.Add(new DataColumn("HSNCode", typeof(System.String)));
            tbl.Columns.Add(new DataColumn("InvoiceAmt", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("TaxableAmt", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("FKTaxID", typeof(System.Int64)));
            tbl.Columns.Add(new DataColumn("Code", typeof(System.String)));

            // Tax amounts. A row fills either IGSTAmt or the SGSTAmt/CGSTAmt pair, depending on
            // the interstate flag of its tax row; the columns it does not use stay DBNull on that
            // row.
            tbl.Columns.Add(new DataColumn("IGSTAmt", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("CGSTAmt", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("SGSTAmt", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("Cess", typeof(System.Decimal)));

            // Rates are copied only when a row is first created. Later lines merged into the same
            // row add to the amounts but never change the rates.
            tbl.Columns.Add(new DataColumn("IGSTRate", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("CGSTRate", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("SGSTRate", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("CessRate", typeof(System.Decimal)));

            // Holds the raw method character, with a readable label beside it for display.
            tbl.Columns.Add(new DataColumn("TaxCalcMethod", typeof(System.String)));
            tbl.Columns.Add(new DataColumn("TaxCalcMethodDesc", typeof(System.String)));

            // Quantities and the gross and discount amounts are filled only from detail and return
            // lines. Billing-head lines do not touch these columns.
            tbl.Columns.Add(new DataColumn("Qty", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("FreeQty", typeof(System.Decimal)));

            tbl.Columns.Add(new DataColumn("GrossAmt", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("TradeDiscAmt", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("SchemeDiscAmt", typeof(System.Decimal)));
            tbl.Columns.Add(new DataColumn("LotDiscAmt", typeof(System.Decimal)));

            // The table is wrapped in a DataSet so the caller gets the same container type the
            // rest of the layer works with.
            DataSet outputdt = new DataSet();
            outputdt.Tables.Add(tbl);

            DataRow dr;

            // Tax-master row for the current line, found by its FKTaxID. Its interstate flag
            // chooses the IGST or SGST/CGST split.
            BrironexDataControls.DataSets.drTaxMaster dr1;

            // Shared by the detail and return loops and set again for every line that passes the
            // filter, so no value carries over from one line to the next.
            string strHSN = "";

            // First pass over the purchase detail lines. Each one opens or adds to a summary row
            // with a positive sign.
            foreach (Detail dr2 in dsInvoice.Detail)
            {
                // Skips lines with ModeForm 2, a tax id of zero or less, or the CauseOfVirtual
                // flag set. The (int) cast needs ModeForm to be stored as a boxed int.
                if ((int)dr2["ModeForm"] != 2 && GeneralClass.BrironexConvert.ToInt64(dr2["FKTaxID"]) > 0 && GeneralClass.BrironexConvert.ToBoolean(dr2["CauseOfVirtual"]) == false)
                {
                    dr1 = FindTaxRow(GeneralClass.BrironexConvert.ToInt64(dr2["FKTaxID"]));
                    // Cuts the HSN code to HSNWidthInGSTR characters only when it is longer than
                    // that width. For example, with a width of 4, "30049099" becomes "3004", while
                    // a 4-character or empty code is kept as it is. The shortened code becomes the
                    // grouping key, so all longer codes with the same prefix merge.
                    if (GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Length > 0 && GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Length > objSystemDef.HSNWidthInGSTR)
                    {
                        strHSN = GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Substring(0, objSystemDef.HSNWidthInGSTR);
                    }
                    else
                    {
                        strHSN = GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]);
                    }

                    DataRow[] foundRows;
                    // The key is the shortened HSN code together with the tax id. Two lines with
                    // the same HSN code but different tax ids land in separate rows.
                    foundRows = tbl.Select("HSNCODE = '" + strHSN + "' and FKTaxID = " + dr2["FKTaxID"]);

                    // No row exists for this key yet, so a new row is filled from this line alone.
                    if (foundRows.Length.Equals(0))
                    {
                        dr = tbl.NewRow();

                        dr["HSNCode"] = strHSN;
                        // Money figures are rounded to four decimals, away from zero, before they
                        // are stored. The direct (decimal) casts need these columns to hold
                        // decimals, not DBNull.
                        dr["InvoiceAmt"] = Math.Round(((decimal)(dr2["TotalAftDisc"])), 4, MidpointRounding.AwayFromZero);
                        dr["TaxableAmt"] = Math.Round(((decimal)(dr2["TaxableAmt"])), 4, MidpointRounding.AwayFromZero);
                        dr["FKTaxID"] = dr2["FKTaxID"];
                        dr["Code"] = dr2["TaxCode"];

                        // Detail and billing-head lines read WithinInterState from the tax row,
                        // while return lines read InterState. The value "I" chooses the single
                        // IGST column.
                        if (GeneralClass.BrironexConvert.ToString(dr1.WithinInterState) == "I")
                        {
                            dr["IGSTRate"] = dr2["TaxRate"];
                            // IGST is the line tax less the additional component, which goes to
                            // Cess. For example, TaxAmt 19 with AdSCAmt 1 gives IGST 18.
                            dr["IGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"]));
                        }
                        else
                        {
                            dr["SGSTRate"] = dr2["TaxRate"];
                            dr["CGSTRate"] = dr2["SCRate"];
                            // In the intrastate case, TaxAmt holds all parts: the SCAmt share goes
                            // to CGST, AdSCAmt goes to Cess, and the rest goes to SGST. For
                            // example, TaxAmt 19, SCAmt 9 and AdSCAmt 1 give SGST 9, CGST 9 and
                            // Cess 1.
                            dr["SGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - (GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"])));
                            dr["CGSTAmt"] = dr2["SCAmt"];
                        }

                        // Cess is filled for both interstate and intrastate rows, because AdSCAmt
                        // was taken out of the IGST or SGST figure above.
                        dr["CessRate"] = dr2["AdSCRate"];
                        dr["Cess"] = ((decimal)(dr2["AdSCAmt"]));

                        dr["TaxCalcMethod"] = dr2["TaxCalcMethod"];
                        // 'T' maps to "Claim Tax & Adjust" and 'N' to "Do Not Refund Tax". Any
                        // other character maps to "Claim Tax & Not Adjust". The (char) cast needs
                        // the column to hold a char.
                        dr["TaxCalcMethodDesc"] = ((char)dr2["TaxCalcMethod"] == 'T' ? "Claim Tax & Adjust" : ((char)dr2["TaxCalcMethod"] == 'N' ? "Do Not Refund Tax" : "Claim Tax & Not Adjust"));

                        dr["Qty"] = dr2["TotalQty"];
                        dr["FreeQty"] = dr2["FreeQty"];

                        // Gross and discount amounts are rounded to four places like the invoice
                        // and taxable amounts. Note that the source column for LotDiscAmt is named
                        // LotDisc.
                        dr["GrossAmt"] = Math.Round(((decimal)(dr2["GrossAmt"])), 4, MidpointRounding.AwayFromZero);
                        dr["TradeDiscAmt"] = Math.Round(((decimal)(dr2["TradeDiscAmt"])), 4, MidpointRounding.AwayFromZero);
                        dr["SchemeDiscAmt"] = Math.Round(((decimal)(dr2["SchemeDiscAmt"])), 4, MidpointRounding.AwayFromZero);
                        dr["LotDiscAmt"] = Math.Round(((decimal)(dr2["LotDisc"])), 4, MidpointRounding.AwayFromZero);


                        tbl.Rows.Add(dr);
                    }
                    else
                    {
                        // A row already exists for this key, so this line's rounded amounts are
                        // added to the first matching row instead of creating a new one.
                        foundRows[0]["InvoiceAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["InvoiceAmt"]) + Math.Round(((decimal)(dr2["TotalAftDisc"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["TaxableAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["TaxableAmt"]) + Math.Round(((decimal)(dr2["TaxableAmt"])), 4, MidpointRounding.AwayFromZero));

                        foundRows[0]["GrossAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["GrossAmt"]) + Math.Round(((decimal)(dr2["GrossAmt"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["TradeDiscAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["TradeDiscAmt"]) + Math.Round(((decimal)(dr2["TradeDiscAmt"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["SchemeDiscAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["SchemeDiscAmt"]) + Math.Round(((decimal)(dr2["SchemeDiscAmt"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["LotDiscAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["LotDiscAmt"]) + Math.Round(((decimal)(dr2["LotDisc"])), 4, MidpointRounding.AwayFromZero));

                        // The tax split on merge follows the current line's own tax row. Lines
                        // share a tax id, so they share its flag.
                        if (GeneralClass.BrironexConvert.ToString(dr1.WithinInterState) == "I")
                        {
                            foundRows[0]["IGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["IGSTAmt"]) + (GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"])));
                        }
                        else
                        {
                            // On merge, the SGST and CGST shares are rounded to four places before
                            // they are added, using the same split as when a row is first filled.
                            foundRows[0]["SGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["SGSTAmt"]) + Math.Round((GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - (GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"]))), 4, MidpointRounding.AwayFromZero));
                            foundRows[0]["CGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["CGSTAmt"]) + Math.Round((GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"])), 4, MidpointRounding.AwayFromZero));
                        }

                        foundRows[0]["Cess"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["Cess"]) + Math.Round(((decimal)(dr2["AdSCAmt"])), 4, MidpointRounding.AwayFromZero));
                        // Quantities are added without rounding, while the money columns above are
                        // rounded.
                        foundRows[0]["Qty"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["Qty"]) + GeneralClass.BrironexConvert.ToDecimal(dr2["TotalQty"]));
                        foundRows[0]["FreeQty"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["FreeQty"]) + GeneralClass.BrironexConvert.ToDecimal(dr2["FreeQty"]));
                    }
                }
            }

            // Second pass over return lines. These are read as Detail rows and grouped the same
            // way, but every figure is multiplied by the sign from the return type.
            foreach (Detail dr2 in dsInvoice.Return)
            {
                if ((int)dr2["ModeForm"] != 2 && GeneralClass.BrironexConvert.ToInt64(dr2["FKTaxID"]) > 0 && GeneralClass.BrironexConvert.ToBoolean(dr2["CauseOfVirtual"]) == false)
                {
                    // Replacement returns add with a positive sign (1). Expiry, shelf-expiry,
                    // damaged, saleable, received-short and price-difference returns subtract
                    // (-1). Any other return type gets 0, so it still opens a row for its key but
                    // adds zero to every amount and quantity.
                    if ((long)dr2["ReturnTypeID"] == objReturnTypes.ReplID)
                    {
                        Mode = 1;
                    }
                    else if ((long)dr2["ReturnTypeID"] == objReturnTypes.ExpiryID ||
                        (long)dr2["ReturnTypeID"] == objReturnTypes.ShelfExpiryID ||
                        (long)dr2["ReturnTypeID"] == objReturnTypes.DamagedID ||
                        (long)dr2["ReturnTypeID"] == objReturnTypes.SaleableID ||
                        (long)dr2["ReturnTypeID"] == objReturnTypes.RecdShortID ||
                        (long)dr2["ReturnTypeID"] == objReturnTypes.PriceDiffID)
                    {
                        // For example, an expiry return with TaxableAmt 100 adds -100 to the
                        // TaxableAmt of its HSN row and so lowers the total.
                        Mode = -1;
                    }
                    else
                    {
                        Mode = 0;
                    }

                    // The same tax lookup and HSN shortening as the detail loop. Each return line
                    // is checked against the width on its own.
                    dr1 = FindTaxRow(GeneralClass.BrironexConvert.ToInt64(dr2["FKTaxID"]));
                    if (GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Length > 0 && GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Length > objSystemDef.HSNWidthInGSTR)
                    {
                        strHSN = GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Substring(0, objSystemDef.HSNWidthInGSTR);
                    }
                    else
                    {
                        strHSN = GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]);
                    }

                    DataRow[] foundRows;
                    // Return lines share the summary table with detail lines, so a return with the
                    // same shortened HSN code and tax id as a purchase line nets against that
                    // line's row.
                    foundRows = tbl.Select("HSNCODE = '" + strHSN + "' and FKTaxID = " + dr2["FKTaxID"]);

                    if (foundRows.Length.Equals(0))
                    {
                        dr = tbl.NewRow();

                        // When a return opens a new row, the shortened code is written back into
                        // the caller's return row. HSNCode is then read from that row.
                        if (GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Length > 0 && GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Length > objSystemDef.HSNWidthInGSTR)
                        {
                            dr2["HSNCODE"] = strHSN;
                        }

                        dr["HSNCode"] = dr2["HSNCode"];
                        // Every signed figure on a new row is the line value times Mode. With Mode
                        // 0, the row is added with zero amounts but keeps its rates and labels.
                        dr["InvoiceAmt"] = (Mode) * Math.Round(((decimal)(dr2["TotalAftDisc"])), 4, MidpointRounding.AwayFromZero);
                        dr["TaxableAmt"] = (Mode) * Math.Round(((decimal)(dr2["TaxableAmt"])), 4, MidpointRounding.AwayFromZero);
                        dr["FKTaxID"] = dr2["FKTaxID"];
                        dr["Code"] = dr2["TaxCode"];

                        // The interstate test here reads InterState from the tax row, not
                        // WithinInterState as the other two loops do.
                        if (GeneralClass.BrironexConvert.ToString(dr1.InterState) == "I")
                        {
                            dr["IGSTRate"] = dr2["TaxRate"];
                            dr["IGSTAmt"] = (Mode) * (GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"]));
                        }
                        else
                        {
                            dr["SGSTRate"] = dr2["TaxRate"];
                            dr["CGSTRate"] = dr2["SCRate"];
                            // The same split as for detail lines, worked out first and then
                            // signed. For example, TaxAmt 19, SCAmt 9 and AdSCAmt 1 with Mode -1
                            // give SGST -9, CGST -9 and Cess -1.
                            dr["SGSTAmt"] = (Mode) * (GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - (GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"])));
                            dr["CGSTAmt"] = (Mode) * (GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"]));
                        }

                        dr["CessRate"] = dr2["AdSCRate"];
                        dr["Cess"] = (Mode) * ((decimal)(dr2["AdSCAmt"]));

                        dr["TaxCalcMethod"] = dr2["TaxCalcMethod"];
                        dr["TaxCalcMethodDesc"] = ((char)dr2["TaxCalcMethod"] == 'T' ? "Claim Tax & Adjust" : ((char)dr2["TaxCalcMethod"] == 'N' ? "Do Not Refund Tax" : "Claim Tax & Not Adjust"));

                        // Quantities are signed too, so an expiry return of 5 units lowers the
                        // row's Qty by 5.
                        dr["Qty"] = (Mode) * (GeneralClass.BrironexConvert.ToDecimal(dr2["TotalQty"]));
                        dr["FreeQty"] = (Mode) * (GeneralClass.BrironexConvert.ToDecimal(dr2["FreeQty"]));

                        dr["GrossAmt"] = (Mode) * Math.Round(((decimal)(dr2["GrossAmt"])), 4, MidpointRounding.AwayFromZero);
                        dr["TradeDiscAmt"] = (Mode) * Math.Round(((decimal)(dr2["TradeDiscAmt"])), 4, MidpointRounding.AwayFromZero);
                        dr["SchemeDiscAmt"] = (Mode) * Math.Round(((decimal)(dr2["SchemeDiscAmt"])), 4, MidpointRounding.AwayFromZero);
                        dr["LotDiscAmt"] = (Mode) * Math.Round(((decimal)(dr2["LotDisc"])), 4, MidpointRounding.AwayFromZero);

                        tbl.Rows.Add(dr);
                    }
                    else
                    {
                        // Merging a return into an existing row adds the signed, rounded amounts.
                        // Nothing changes the row's rates or calc method.
                        foundRows[0]["InvoiceAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["InvoiceAmt"]) + (Mode) * Math.Round(((decimal)(dr2["TotalAftDisc"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["TaxableAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["TaxableAmt"]) + (Mode) * Math.Round(((decimal)(dr2["TaxableAmt"])), 4, MidpointRounding.AwayFromZero));

                        foundRows[0]["GrossAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["GrossAmt"]) + (Mode) * Math.Round(((decimal)(dr2["GrossAmt"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["TradeDiscAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["TradeDiscAmt"]) + (Mode) * Math.Round(((decimal)(dr2["TradeDiscAmt"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["SchemeDiscAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["SchemeDiscAmt"]) + (Mode) * Math.Round(((decimal)(dr2["SchemeDiscAmt"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["LotDiscAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["LotDiscAmt"]) + (Mode) * Math.Round(((decimal)(dr2["LotDisc"])), 4, MidpointRounding.AwayFromZero));

                        if (GeneralClass.BrironexConvert.ToString(dr1.InterState) == "I")
                        {
                            foundRows[0]["IGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["IGSTAmt"]) + (Mode) * (GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"])));
                        }
                        else
                        {
                            // The SGST and CGST shares are rounded first and then signed, the same
                            // way as in the detail merge.
                            foundRows[0]["SGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["SGSTAmt"]) + (Mode) * Math.Round((GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - (GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"]))), 4, MidpointRounding.AwayFromZero));
                            foundRows[0]["CGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["CGSTAmt"]) + (Mode) * Math.Round((GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"])), 4, MidpointRounding.AwayFromZero));
                        }

                        foundRows[0]["Cess"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["Cess"]) + (Mode) * Math.Round(((decimal)(dr2["AdSCAmt"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["Qty"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["Qty"]) + (Mode) * (GeneralClass.BrironexConvert.ToDecimal(dr2["TotalQty"])));
                        foundRows[0]["FreeQty"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["FreeQty"]) + (Mode) * (GeneralClass.BrironexConvert.ToDecimal(dr2["FreeQty"])));
                    }
                }
            }

            // Third pass over billing-head lines. Their tax is grouped the same way, but no
            // quantity, gross or discount figures are taken from them.
            foreach (BillingHead dr2 in dsInvoice.BillingHeadDtl)
            {
                // Only ModeForm and the tax id are checked here. Billing-head lines are not
                // filtered on CauseOfVirtual.
                if ((int)dr2["ModeForm"] != 2 && GeneralClass.BrironexConvert.ToInt64(dr2["FKTaxID"]) > 0)
                {
                    dr1 = FindTaxRow(GeneralClass.BrironexConvert.ToInt64(dr2["FKTaxID"]));

                    DataRow[] foundRows;
                    // This lookup uses the HSN code as stored on the billing-head row, before any
                    // shortening.
                    foundRows = tbl.Select("HSNCODE = '" + dr2["HSNCODE"] + "' and FKTaxID = " + dr2["FKTaxID"]);

                    if (foundRows.Length.Equals(0))
                    {
                        dr = tbl.NewRow();

                        // The code is shortened and written back into the caller's row only when a
                        // new summary row is created. The new row takes the shortened value.
                        if (GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Length > 0 && GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Length > objSystemDef.HSNWidthInGSTR)
                        {
                            dr2["HSNCODE"] = GeneralClass.BrironexConvert.ToString(dr2["HSNCODE"]).Substring(0, objSystemDef.HSNWidthInGSTR);
                        }

                        dr["HSNCode"] = dr2["HSNCode"];
                        // Invoice and taxable amounts are rounded to four places as in the other
                        // loops, and always with a positive sign.
                        dr["InvoiceAmt"] = Math.Round(((decimal)(dr2["TotalAftDisc"])), 4, MidpointRounding.AwayFromZero);
                        dr["TaxableAmt"] = Math.Round(((decimal)(dr2["TaxableAmt"])), 4, MidpointRounding.AwayFromZero);
                        dr["FKTaxID"] = dr2["FKTaxID"];
                        dr["Code"] = dr2["TaxCode"];

                        // Same IGST or SGST/CGST split as detail lines, based on the tax row's
                        // WithinInterState flag.
                        if (GeneralClass.BrironexConvert.ToString(dr1.WithinInterState) == "I")
                        {
                            dr["IGSTRate"] = dr2["TaxRate"];
                            dr["IGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"]));
                        }
                        else
                        {
                            dr["SGSTRate"] = dr2["TaxRate"];
                            dr["CGSTRate"] = dr2["SCRate"];
                            dr["SGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - (GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"])));
                            dr["CGSTAmt"] = dr2["SCAmt"];
                        }

                        dr["CessRate"] = dr2["AdSCRate"];
                        dr["Cess"] = ((decimal)(dr2["AdSCAmt"]));

                        dr["TaxCalcMethod"] = dr2["TaxCalcMethod"];
                        dr["TaxCalcMethodDesc"] = ((char)dr2["TaxCalcMethod"] == 'T' ? "Claim Tax & Adjust" : ((char)dr2["TaxCalcMethod"] == 'N' ? "Do Not Refund Tax" : "Claim Tax & Not Adjust"));

                        // A row created here has no values in the Qty, FreeQty, GrossAmt or
                        // discount columns, because this loop never writes them.
                        tbl.Rows.Add(dr);
                    }
                    else
                    {
                        // When merging, only the invoice, taxable, tax and cess totals are
                        // updated, with amounts rounded to four places.
                        foundRows[0]["InvoiceAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["InvoiceAmt"]) + Math.Round(((decimal)(dr2["TotalAftDisc"])), 4, MidpointRounding.AwayFromZero));
                        foundRows[0]["TaxableAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["TaxableAmt"]) + Math.Round(((decimal)(dr2["TaxableAmt"])), 4, MidpointRounding.AwayFromZero));

                        if (GeneralClass.BrironexConvert.ToString(dr1.WithinInterState) == "I")
                        {
                            foundRows[0]["IGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["IGSTAmt"]) + (GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"])));
                        }
                        else
                        {
                            // The rounded SGST and CGST shares are added using the same split as
                            // for the other lines.
                            foundRows[0]["SGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["SGSTAmt"]) + Math.Round((GeneralClass.BrironexConvert.ToDecimal(dr2["TaxAmt"]) - (GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"]) + GeneralClass.BrironexConvert.ToDecimal(dr2["AdSCAmt"]))), 4, MidpointRounding.AwayFromZero));
                            foundRows[0]["CGSTAmt"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["CGSTAmt"]) + Math.Round((GeneralClass.BrironexConvert.ToDecimal(dr2["SCAmt"])), 4, MidpointRounding.AwayFromZero));
                        }

                        foundRows[0]["Cess"] = (GeneralClass.BrironexConvert.ToDecimal(foundRows[0]["Cess"]) + Math.Round(((decimal)(dr2["AdSCAmt"])), 4, MidpointRounding.AwayFromZero));
                    }
                }
            }

            // The DataSet holds the one summary table, in the order its rows were first created:
            // detail keys first, then new return keys, then new billing-head keys.
            return outputdt;
        }
    }
}
