/*
 * Computes the pricing values on an invoice detail row: the value of free goods, the sale rate,
 * the net and suggested rates, MRP, trade and distribution rates, and margins.
 * blCalculateSalesRate is the main path. It reads the row, derives a cost-based rate and calls
 * blCalculateSaleRateOnMRP to turn MRP into a pre-tax rate. It then picks a sale rate by
 * SaleRateCalcMethod, caps it, writes it back and passes it to blCalculateTradeDistRate. All state
 * is shared through the row and the objSystemDef settings (rounding factor, tax-inclusive flags).
 * Order matters: MRP is refreshed before the MRP-based rate is used, and SaleRate is written
 * before trade and distribution rates, because an "S" basis reads that column.
 */
using GeneralClass;
using BrironexDataControls.DataSets;
using System;
using System.Data;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        /// <summary>
        /// Fills GrossAmtOfFreeProd and LessFreeProdAmt only for a free-goods-only line; every
        /// other row gets 0 in both. Example with equal units: FreeQty 10 and Rate 5 give gross 50;
        /// SchemeDisc 1 gives 10; TradeDisc 10 gives (50-10)*10/100 = 4; with LotDisc 0 the net is
        /// 50-(10+4+0) = 36.
        /// </summary>
        public void blCalculateFreeProductAmt(drDetail dr)
        {
            // All four tests must hold: ModeForm not 2, billed Qty exactly zero, and positive
            // FreeQty and Rate, so a line with any paid quantity never gets a free-goods value.
            if ((int)dr["ModeForm"] != 2 && (decimal)dr["Qty"] == 0M && (decimal)dr["FreeQty"] > 0M && (decimal)dr["Rate"] > 0M)
            {
                // When RateUnit and FreeQtyUnit differ, free quantity in unit '1' is multiplied by
                // ProdConv1 and any other unit is divided by it. Example: FreeQty 2 in unit '1',
                // Rate 3 and ProdConv1 12 give 2*3*12 = 72; a ProdConv1 of 0 on the divide branch
                // makes decimal division throw.
                decimal num = BrironexConvert.Round(((char)dr["RateUnit"] != (char)dr["FreeQtyUnit"]) ? (((char)dr["FreeQtyUnit"] == '1') ? ((decimal)dr["FreeQty"] * (decimal)dr["Rate"] * (decimal)dr["ProdConv1"]) : ((decimal)dr["FreeQty"] * (decimal)dr["Rate"] / (decimal)dr["ProdConv1"])) : ((decimal)dr["FreeQty"] * (decimal)dr["Rate"]), objSystemDef.AmountRoundOfFactor);
                // SchemeDisc is applied per free unit with no unit conversion, unlike the gross
                // amount above.
                decimal num2 = BrironexConvert.Round((decimal)dr["FreeQty"] * (decimal)dr["SchemeDisc"], objSystemDef.AmountRoundOfFactor);
                // TradeDisc is a percentage taken on the gross after the scheme discount, so the
                // two discounts compound rather than both applying to the gross.
                decimal num3 = BrironexConvert.Round((num - num2) * ((decimal)dr["TradeDisc"] / 100M), objSystemDef.AmountRoundOfFactor);
                // When the rounded gross is zero, the net is forced to zero instead of going
                // negative from the discounts; LotDisc is taken as stored, without rounding.
                decimal num4 = (num == 0M) ? 0M : (num - (num2 + num3 + (decimal)dr["LotDisc"]));
                dr["GrossAmtOfFreeProd"] = num;
                dr["LessFreeProdAmt"] = num4;
            }
            else
            {
                dr["GrossAmtOfFreeProd"] = 0;
                dr["LessFreeProdAmt"] = 0;
            }
        }

        /// <summary>
        /// Recomputes sale, net, suggested, trade and distribution rates, MRP and margins for one
        /// row. CallingColumn names the column that triggered the call and decides which values are
        /// kept and which are rebuilt. PurRateFlag picks PurchaseRate or Rate as the base rate.
        /// IsSaleRate, IsTradeRate and IsDistributionRate switch whole sections on or off.
        /// </summary>
        public void blCalculateSalesRate(drDetail drInvoice, bool PurRateFlag, bool IsComposition, string CallingColumn = "", bool IsSaleRate = true, bool IsTradeRate = true, bool IsDistributionRate = true)
        {
            // Rows with no product id are skipped entirely, so none of the output columns are
            // touched.
            if (BrironexConvert.ToInt64(drInvoice["FKProdID"]) > 0L)
            {
                // SaleRateCalcMethod code; the branches below handle "M", "V", "I", "P" and "D",
                // and any other code takes SaleRate as it already stands.
                string text = (string)drInvoice["SaleRateCalcMethod"];
                decimal discountPer = (decimal)drInvoice["DiscountPer"];
                string discountOn = (string)drInvoice["DiscountOn"];
                decimal marginPer = (decimal)drInvoice["MarginPer"];
                string marginOn = (string)drInvoice["MarginOn"];
                // num is the sale tax id and num2 the sale tax percentage read at entry; num2 is
                // written back to SaleTaxRate further down.
                long num = (long)drInvoice["FKSaleTaxID"];
                decimal num2 = (decimal)drInvoice["SaleTaxRate"];
                decimal mRP = (decimal)drInvoice["MRP"];
                char mRPUnit = (char)drInvoice["MRPUnit"];
                decimal qty = (decimal)drInvoice["Qty"];
                char qtyUnit = (char)drInvoice["QtyUnit"];
                decimal freeQty = (decimal)drInvoice["FreeQty"];
                char freeQtyUnit = (char)drInvoice["FreeQtyUnit"];
                decimal prodConv = (decimal)drInvoice["ProdConv1"];
                decimal taxAmt = (decimal)drInvoice["TaxAmt"];
                decimal costRate = (decimal)drInvoice["CostRate"];
                // These locals are ref outputs of blCalculateSaleRateOnMRP and blCalculateTaxAmt.
                // Only saleRateOnMRP, vATAmt, the margin and discount values, and the three
                // margins are written back to the row.
                decimal saleRateOnMRP = default(decimal);
                decimal vATAmt = default(decimal);
                decimal iCAmt = default(decimal);
                decimal sCRate = default(decimal);
                decimal adSCRate = default(decimal);
                decimal sCAmt = default(decimal);
                decimal adSCAmt = default(decimal);
                decimal sCOnAmt = default(decimal);
                decimal adSCOnAmt = default(decimal);
                decimal taxableAmt = default(decimal);
                decimal taxPer = default(decimal);
                decimal iCRate = default(decimal);
                decimal adSCRate1 = default(decimal);
                decimal adSCAmt1 = default(decimal);
                decimal adSCOnAmt1 = default(decimal);
                decimal adSCRate2 = default(decimal);
                decimal adSCAmt2 = default(decimal);
                decimal adSCOnAmt2 = default(decimal);
                decimal adSCRate3 = default(decimal);
                decimal adSCAmt3 = default(decimal);
                decimal adSCOnAmt3 = default(decimal);
                decimal marginAmt = default(decimal);
                decimal marginOnAmt = default(decimal);
                decimal discountAmt = default(decimal);
                decimal discountOnAmt = default(decimal);
                decimal vendorMargin = default(decimal);
                decimal customerMargin = default(decimal);
                decimal mRPMargin = default(decimal);
                bool taxOnMRP = false;
                bool taxOnFG = false;
                string taxCode = "";
                decimal salesTaxAmt = 0.0M;
                // num3 is passed on as RateFactor and num4 as MRPFactor; both stay 1 unless the
                // Color column carries a factor.
                int num3 = 1;
                int num4 = 1;
                // num6 is the working sale rate; it stays 0 when IsSaleRate is false.
                decimal num6 = 0.0M;
                decimal rate = default(decimal);
                char result = '1';
                bool taxForVat = (bool)drInvoice["TaxForVat"];
                // The divisor for per-unit tax counts free quantity (TotalQty) only when
                // AddFreeQtyInPurRate is on; otherwise TotQty is used.
                decimal totQty = objSystemDef.AddFreeQtyInPurRate ? ((decimal)drInvoice["TotalQty"]) : ((decimal)drInvoice["TotQty"]);
                // rate2 is the cost rate net of per-unit tax, used only when tax is added into
                // purchase rate, the row is not TaxForVat, the quantity is positive and the call
                // is not for composition. Example: CostRate 118, TaxAmt 180 and quantity 10 give
                // 118-18 = 100; the quantity test avoids dividing by zero.
                decimal rate2 = costRate - (IsComposition ? 0M : (objSystemDef.AddTaxInPurRate && !taxForVat && totQty > 0M) ? (taxAmt / totQty) : 0M);
                // A Color value starting with "RateFactor:" carries factors: up to 9 characters
                // after the prefix are parsed as num3, and, when the value is longer than 31
                // characters, the text from index 32 is parsed as num4. Example: "RateFactor:12"
                // gives num3 = 12.
                if (drInvoice["Color"].ToString().Length > 11 && ((string)drInvoice["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    num3 = BrironexConvert.ToInt32(((string)drInvoice["Color"]).Substring(11, Math.Min(((string)drInvoice["Color"]).Length - 11, 9)));
                    if (((string)drInvoice["Color"]).Length > 31)
                    {
                        num4 = BrironexConvert.ToInt32(((string)drInvoice["Color"]).Substring(32));
                    }
                }
                // rate and result (its unit) are the base rate and unit later used for MRP, the
                // "M"/"V" ratio and ConvertRate.
                if (PurRateFlag)
                {
                    rate = (decimal)drInvoice["PurchaseRate"];
                    result = (char)drInvoice["PurchaseRateUnit"];
                }
                else
                {
                    rate = (decimal)drInvoice["Rate"];
                    result = (char)drInvoice["RateUnit"];
                }
                if (IsSaleRate)
                {
                    // For "M" and "V" the MRP is rebuilt first so the MRP-based rate below uses
                    // the new value, unless the user just edited MRP; the local mRP is refreshed
                    // to match.
                    if (CallingColumn != "MRP" && (text == "M" || text == "V"))
                    {
                        drInvoice["MRP"] = blCalculateMRP(drInvoice, num4, rate2, rate, result, mRPUnit, prodConv, num3);
                        mRP = (decimal)drInvoice["MRP"];
                    }
                    // Fills saleRateOnMRP and vATAmt from the tax row and may overwrite the
                    // SaleTaxRate column; the write of num2 further down restores the entry value.
                    blCalculateSaleRateOnMRP(drInvoice, num, num2, mRP, mRPUnit, ref saleRateOnMRP, ref vATAmt, ref iCAmt, ref sCRate, ref adSCRate, ref sCAmt, ref adSCAmt, ref sCOnAmt, ref adSCOnAmt, ref taxableAmt, ref taxPer, ref iCRate, ref taxOnMRP, ref taxOnFG, ref taxCode, ref salesTaxAmt, ref adSCRate1, ref adSCAmt1, ref adSCOnAmt1, ref adSCRate2, ref adSCAmt2, ref adSCOnAmt2, ref adSCRate3, ref adSCAmt3, ref adSCOnAmt3);
                    // When the net rate was edited under method "I", SaleRate is worked back from
                    // it. Example without inclusive tax or tax on MRP: NetSalesRate 112 at 12%
                    // gives 100/112*112 = 100. With tax on MRP, MRP*12/100 is subtracted instead.
                    if (CallingColumn == "NetSaleRate" && text == "I")
                    {
                        if (objSystemDef.RateInclusiveTax)
                        {
                            drInvoice["SaleRate"] = (decimal)drInvoice["NetSalesRate"];
                        }
                        else
                        {
                            if ((bool)drInvoice["SaleTaxOnMRP"])
                            {
                                drInvoice["SaleRate"] = BrironexConvert.Round((decimal)drInvoice["NetSalesRate"] - mRP * num2 / 100M, objSystemDef.AmountRoundOfFactor);
                            }
                            else
                            {
                                drInvoice["SaleRate"] = BrironexConvert.Round(100M / (100M + num2) * (decimal)drInvoice["NetSalesRate"], objSystemDef.AmountRoundOfFactor);
                            }
                        }
                    }
                    else if (CallingColumn == "SaleRate")
                    {
                        // The entered SaleRate becomes num6; for "D", "M" and "V" it is then
                        // rounded with SaleRateCalcRound further down instead of being recomputed.
                        num6 = (decimal)drInvoice["SaleRate"];
                    }
                    else if (text == "P" || text == "I")
                    {
                        // After an MRP edit, the product's own sale rate is scaled by the MRP
                        // ratio. Example: ProdSaleRate 80, ProdMRP 100 and new MRP 120 give 96;
                        // the ProdMRP > 0 test prevents a zero divisor.
                        if ((decimal)drInvoice["ProdMRP"] > 0M && CallingColumn == "MRP")
                        {
                            drInvoice["SaleRate"] = (decimal)drInvoice["ProdSaleRate"] / (decimal)drInvoice["ProdMRP"] * (decimal)drInvoice["MRP"];
                        }
                        // Method "I" seeds an empty SaleRate from MRP, taking MRP as is when rates
                        // include tax and removing the tax share otherwise, e.g. 112 at 12% gives
                        // 100.
                        if (text == "I" && (decimal)drInvoice["MRP"] > 0M && (decimal)drInvoice["SaleRate"] == 0M)
                        {
                            if (objSystemDef.RateInclusiveTax)
                            {
                                drInvoice["SaleRate"] = (decimal)drInvoice["MRP"];
                            }
                            else
                            {
                                drInvoice["SaleRate"] = BrironexConvert.Round((decimal)drInvoice["MRP"] * (100M / (100M + num2)), objSystemDef.AmountRoundOfFactor);
                            }
                        }
                    }
                    else if (text == "D")
                    {
                        // Margin basis: "S" takes the margin out of rate2 first, "M" uses MRP, and
                        // "N" or any other code uses rate2. Example with "S": rate2 100 and margin
                        // 10 give a base of 90.909..., a margin of 9.09 and num6 109.09.
                        if (marginOn == "N")
                        {
                            marginOnAmt = rate2;
                        }
                        else if (marginOn == "S")
                        {
                            marginOnAmt = 100M / (100M + marginPer) * rate2;
                        }
                        else if (marginOn == "M")
                        {
                            marginOnAmt = mRP;
                        }
                        else
                        {
                            marginOnAmt = rate2;
                        }
                        marginAmt = BrironexConvert.Round(marginOnAmt * marginPer / 100M, objSystemDef.AmountRoundOfFactor);
                        num6 = rate2 + marginAmt;
                        // ConvertRate adjusts num6 by ref using the rate unit, MRP unit,
                        // conversion and both factors, so the amount lines up with mRPUnit, the
                        // unit passed with it to blCalculateTaxAmt.
                        ConvertRate(result, mRPUnit, prodConv, num3, num4, ref num6);
                        if (objSystemDef.RateInclusiveTax)
                        {
                            // When rates include tax, the tax on num6 is added, so num6 becomes a
                            // tax-inclusive rate.
                            num6 += blCalculateTaxAmt((long)drInvoice["FKSaleTaxID"], (long)drInvoice["FKProdID"], (bool)drInvoice["AddLT"], mRP, mRPUnit, num6, mRPUnit, 1M, mRPUnit, 0.0M, mRPUnit, prodConv, num6, num6, ref iCAmt, ref salesTaxAmt, ref taxableAmt, ref taxPer, ref iCRate, ref sCRate, ref adSCRate, ref taxOnMRP, ref taxOnFG, ref taxCode, 'S', ref sCAmt, ref adSCAmt, ref sCOnAmt, ref adSCOnAmt, ref adSCRate1, ref adSCAmt1, ref adSCOnAmt1, ref adSCRate2, ref adSCAmt2, ref adSCOnAmt2, ref adSCRate3, ref adSCAmt3, ref adSCOnAmt3);
                        }
                    }
                    else if (text == "M" || text == "V")
                    {
                        // With no MRP, the rate follows the product's sale-to-purchase ratio.
                        // Example: ProdSaleRate 120, ProdPurchaseRate 100 and rate 50 give 60; the
                        // ProdPurchaseRate > 0 test guards the division.
                        if (mRP == 0M && (decimal)drInvoice["ProdPurchaseRate"] > 0M)
                        {
                            num6 = (decimal)drInvoice["ProdSaleRate"] / (decimal)drInvoice["ProdPurchaseRate"] * rate;
                        }
                        else
                        {
                            // "V" and tax-inclusive setups start from MRP itself; otherwise they
                            // start from the pre-tax rate implied by MRP.
                            if (objSystemDef.RateInclusiveTax || text == "V")
                            {
                                num6 = mRP;
                            }
                            else
                            {
                                num6 = saleRateOnMRP;
                            }
                            // Discount basis: "D" takes the discount out of the rate first, "S"
                            // applies it to the rate, and "M" applies it to MRP minus cost. Any
                            // other code leaves the base at 0, so no discount is taken. Example
                            // with "D": rate 100 at 10% gives a base of 90.91, a discount of 9.09
                            // and a rate of 90.91.
                            if (discountOn == "D")
                            {
                                discountOnAmt = BrironexConvert.Round(100M / (100M + discountPer) * num6, objSystemDef.AmountRoundOfFactor);
                            }
                            else if (discountOn == "S")
                            {
                                discountOnAmt = num6;
                            }
                            else if (discountOn == "M")
                            {
                                discountOnAmt = mRP - costRate;
                            }
                            discountAmt = BrironexConvert.Round(discountOnAmt * discountPer / 100M, objSystemDef.AmountRoundOfFactor);
                            // Only a positive discount is subtracted, so a basis such as MRP below
                            // cost never raises the rate.
                            if (discountAmt > 0M)
                            {
                                num6 -= discountAmt;
                            }
                        }
                    }
                    // Computed methods are rounded with the row's SaleRateCalcRound step; the
                    // others take whatever SaleRate now holds, including values set in the
                    // branches above.
                    if (text == "D" || text == "M" || text == "V")
                    {
                        num6 = objblGeneral.RoundAmount(num6, (decimal)drInvoice["SaleRateCalcRound"]);
                    }
                    else
                    {
                        num6 = (decimal)drInvoice["SaleRate"];
                    }
                    // The rate is capped at the MRP-implied rate (plus VAT when inclusive), except
                    // under "V" or when that rate is 0. Example with inclusive tax: 89.29 + 10.71
                    // caps 105 to 100.
                    if (text != "V" && saleRateOnMRP > 0M && ((!objSystemDef.RateInclusiveTax && num6 > saleRateOnMRP) || (objSystemDef.RateInclusiveTax && num6 > saleRateOnMRP + vATAmt)))
                    {
                        num6 = objSystemDef.RateInclusiveTax ? (saleRateOnMRP + vATAmt) : saleRateOnMRP;
                    }
                    drInvoice["SaleTaxRate"] = num2;
                    drInvoice["SaleRateOnMRP"] = saleRateOnMRP;
                    drInvoice["MarginOn"] = marginOn;
                    drInvoice["MarginPer"] = marginPer;
                    drInvoice["MarginOnAmt"] = marginOnAmt;
                    drInvoice["MarginAmt"] = marginAmt;
                    drInvoice["DiscountOn"] = discountOn;
                    drInvoice["DiscountPer"] = discountPer;
                    drInvoice["DiscountOnAmt"] = discountOnAmt;
                    drInvoice["DiscountAmt"] = discountAmt;
                    // SaleRate and SuggestedRate always get the same rounded value.
                    drInvoice["SaleRate"] = BrironexConvert.Round(num6, objSystemDef.AmountRoundOfFactor);
                    drInvoice["SuggestedRate"] = BrironexConvert.Round(num6, objSystemDef.AmountRoundOfFactor);
                    if (objSystemDef.RateInclusiveTax)
                    {
                        drInvoice["NetSalesRate"] = BrironexConvert.Round(num6, objSystemDef.AmountRoundOfFactor);
                    }
                    else
                    {
                        // Tax is computed on the SaleRate column just written and rounded, but
                        // added to the unrounded num6 before the final rounding.
                        decimal result2 = blCalculateTaxAmt(num, (long)drInvoice["FKProdID"], (bool)drInvoice["AddLT"], mRP, mRPUnit, (decimal)drInvoice["SaleRate"], mRPUnit, 1M, mRPUnit, 0.0M, mRPUnit, (decimal)drInvoice["ProdConv1"], (decimal)drInvoice["SaleRate"], (decimal)drInvoice["SaleRate"], ref iCAmt, ref salesTaxAmt, ref taxableAmt, ref taxPer, ref iCRate, ref sCRate, ref adSCRate, ref taxOnMRP, ref taxOnFG, ref taxCode, 'S', ref sCAmt, ref adSCAmt, ref sCOnAmt, ref adSCOnAmt, ref adSCRate1, ref adSCAmt1, ref adSCOnAmt1, ref adSCRate2, ref adSCAmt2, ref adSCOnAmt2, ref adSCRate3, ref adSCAmt3, ref adSCOnAmt3);
                        drInvoice["NetSalesRate"] = BrironexConvert.Round(num6 + result2, objSystemDef.AmountRoundOfFactor);
                    }
                    // Methods other than "M" and "V" rebuild MRP after the sale rate is final,
                    // unless MRP itself was the edited column.
                    if (CallingColumn != "MRP" && text != "M" && text != "V")
                    {
                        drInvoice["MRP"] = blCalculateMRP(drInvoice, num4, rate2, rate, result, mRPUnit, prodConv, num3);
                    }
                }
                // Trade rates run only when the caller asks for them and the system setting
                // TradeRate is on.
                if (IsTradeRate && objSystemDef.TradeRate)
                {
                    string text2 = drInvoice["TradeRateOn"].ToString();
                    // A full recalculation runs after an edit of NameToDisplay, TaxCode, Batch,
                    // Color or MRP, or for basis "C". It also runs for basis "P" after a Rate
                    // edit, and for basis "S" after a SaleRate edit or under method "D". Otherwise
                    // only the "I" rescaling below can apply.
                    if (!(CallingColumn != "NameToDisplay" && CallingColumn != "TaxCode" && CallingColumn != "Batch" && CallingColumn != "Color" && CallingColumn != "MRP" && text2 != "C" && (text2 != "P" || CallingColumn != "Rate") && (text2 != "S" || CallingColumn != "SaleRate") && (text2 != "S" || text != "D") && (text2 != "S" || (text != "M" && text != "V") || CallingColumn != "MRP")))
                    {
                        blCalculateTradeDistRate(drInvoice, true, num4, costRate, taxAmt, rate, mRP, vATAmt, result, mRPUnit, prodConv, num3, IsComposition);
                    }
                    else if (text2 == "I" && (decimal)drInvoice["ProdMRP"] > 0M && CallingColumn == "MRP")
                    {
                        // Scales the product's trade rate by the new MRP ratio, e.g. ProdTradeRate
                        // 70, ProdMRP 100 and MRP 110 give 77; the value is not rounded here.
                        drInvoice["TradeRate"] = (decimal)drInvoice["ProdTradeRate"] / (decimal)drInvoice["ProdMRP"] * (decimal)drInvoice["MRP"];
                    }
                }
                if (IsDistributionRate && objSystemDef.DistributionRate)
                {
                    string text2 = drInvoice["DistRateOn"].ToString();
                    // Same trigger rules as for the trade rate, reading DistRateOn and testing
                    // SaleRateCalcMethod directly instead of through text.
                    if (!(CallingColumn != "NameToDisplay" && CallingColumn != "TaxCode" && CallingColumn != "Batch" && CallingColumn != "Color" && CallingColumn != "MRP" && text2 != "C" && (text2 != "P" || CallingColumn != "Rate") && (text2 != "S" || CallingColumn != "SaleRate") && (text2 != "S" || (string)drInvoice["SaleRateCalcMethod"] != "D") && (text2 != "S" || ((string)drInvoice["SaleRateCalcMethod"] != "M" && text != "V") || CallingColumn != "MRP")))
                    {
                        blCalculateTradeDistRate(drInvoice, false, num4, costRate, taxAmt, rate, mRP, vATAmt, result, mRPUnit, prodConv, num3, IsComposition);
                    }
                    else if (text2 == "I" && (decimal)drInvoice["ProdMRP"] > 0M && CallingColumn == "MRP")
                    {
                        drInvoice["DistributionRate"] = (decimal)drInvoice["ProdDistributionRate"] / (decimal)drInvoice["ProdMRP"] * (decimal)drInvoice["MRP"];
                    }
                }
                // Margins are computed on the rate without tax: with inclusive tax, num6 112 at
                // 12% becomes 112 - 12 = 100. When IsSaleRate is false, num6 is 0 here.
                blMarginCalculation(decimal.Subtract(num6, objSystemDef.RateInclusiveTax ? (num6 * (num2 / (100M + num2))) : 0M), mRPUnit, result, prodConv, rate2, saleRateOnMRP, ref vendorMargin, ref customerMargin, num4, num3, (decimal)drInvoice["MRP"], ref mRPMargin);
                // The three margins are written on every call that gets past the product check,
                // even when no rate section ran.
                drInvoice["VendorMargin"] = vendorMargin;
                drInvoice["CustomerMargin"] = customerMargin;
                drInvoice["MRPMargin"] = mRPMargin;
            }
        }

        /// <summary>
        /// Looks up the tax row for TaxID; if none is found, all ref outputs are left as passed. It
        /// builds one effective percentage from the tax rate and the surcharge rates, removes any
        /// cess from MRP, and backs the tax out of it. VATAmt and SaleRateOnMRP = MRP - VATAmt are
        /// set from that result. The SalesTaxRate parameter is not read.
        /// </summary>
        public void blCalculateSaleRateOnMRP(drDetail drInvoice, long TaxID, decimal SalesTaxRate, decimal MRP, char MRPUnit, ref decimal SaleRateOnMRP, ref decimal VATAmt, ref decimal ICAmt, ref decimal SCRate, ref decimal AdSCRate, ref decimal SCAmt, ref decimal AdSCAmt, ref decimal SCOnAmt, ref decimal AdSCOnAmt, ref decimal TaxableAmt, ref decimal TaxPer, ref decimal ICRate, ref bool TaxOnMRP, ref bool TaxOnFG, ref string TaxCode, ref decimal SalesTaxAmt, ref decimal AdSCRate1, ref decimal AdSCAmt1, ref decimal AdSCOnAmt1, ref decimal AdSCRate2, ref decimal AdSCAmt2, ref decimal AdSCOnAmt2, ref decimal AdSCRate3, ref decimal AdSCAmt3, ref decimal AdSCOnAmt3)
        {
            DataRow dataRow = FindTaxRow(TaxID);
            if (dataRow != null)
            {
                TaxPer = (decimal)dataRow["TaxRate"];
                SCRate = (decimal)dataRow["SCRate"];
                AdSCRate = (decimal)dataRow["AdSCRate"];
                AdSCRate1 = (decimal)dataRow["AdSCRate1"];
                AdSCRate2 = (decimal)dataRow["AdSCRate2"];
                AdSCRate3 = (decimal)dataRow["AdSCRate3"];
                // num keeps the base tax rate, so every additional surcharge with "T" or "N" is a
                // percentage of the base rate, not of the running total. Example: base 12 with SC
                // 10 "T" gives 13.2; an AdSC of 5 "T" then adds 12*5/100 to make 13.8.
                decimal num = TaxPer;
                if (SCRate > 0M)
                {
                    // "S" adds the surcharge rate directly, "T" adds it as a percentage of the
                    // tax, and "N" does both; any other code leaves TaxPer unchanged.
                    if ((char)dataRow["SCAppliedOn"] == 'S')
                    {
                        TaxPer += SCRate;
                    }
                    else if ((char)dataRow["SCAppliedOn"] == 'T')
                    {
                        TaxPer += TaxPer * SCRate / 100M;
                    }
                    else if ((char)dataRow["SCAppliedOn"] == 'N')
                    {
                        TaxPer = TaxPer + SCRate + TaxPer * SCRate / 100M;
                    }
                }
                if (AdSCRate > 0M)
                {
                    if ((char)dataRow["AdSCAppliedOn"] == 'S')
                    {
                        TaxPer += AdSCRate;
                    }
                    else if ((char)dataRow["AdSCAppliedOn"] == 'T')
                    {
                        TaxPer += num * AdSCRate / 100M;
                    }
                    else if ((char)dataRow["AdSCAppliedOn"] == 'N')
                    {
                        TaxPer = TaxPer + AdSCRate + num * AdSCRate / 100M;
                    }
                }
                if (AdSCRate1 > 0M)
                {
                    if ((char)dataRow["AdSCAppliedOn1"] == 'S')
                    {
                        TaxPer += AdSCRate1;
                    }
                    else if ((char)dataRow["AdSCAppliedOn1"] == 'T')
                    {
                        TaxPer += num * AdSCRate1 / 100M;
                    }
                    else if ((char)dataRow["AdSCAppliedOn1"] == 'N')
                    {
                        TaxPer = TaxPer + AdSCRate1 + num * AdSCRate1 / 100M;
                    }
                }
                if (AdSCRate2 > 0M)
                {
                    if ((char)dataRow["AdSCAppliedOn2"] == 'S')
                    {
                        TaxPer += AdSCRate2;
                    }
                    else if ((char)dataRow["AdSCAppliedOn2"] == 'T')
                    {
                        TaxPer += num * AdSCRate2 / 100M;
                    }
                    else if ((char)dataRow["AdSCAppliedOn2"] == 'N')
                    {
                        TaxPer = TaxPer + AdSCRate2 + num * AdSCRate2 / 100M;
                    }
                }
                if (AdSCRate3 > 0M)
                {
                    if ((char)dataRow["AdSCAppliedOn3"] == 'S')
                    {
                        TaxPer += AdSCRate3;
                    }
                    else if ((char)dataRow["AdSCAppliedOn3"] == 'T')
                    {
                        TaxPer += num * AdSCRate3 / 100M;
                    }
                    else if ((char)dataRow["AdSCAppliedOn3"] == 'N')
                    {
                        TaxPer = TaxPer + AdSCRate3 + num * AdSCRate3 / 100M;
                    }
                }

                // Only tables that have a SaleTaxRate column receive the effective rate.
                if (drInvoice.Table.Columns.Contains("SaleTaxRate"))
                    drInvoice["SaleTaxRate"] = TaxPer;


                // CessInRs is an amount per CessUnit; when that unit differs from MRPUnit it is
                // scaled by ProdConv1, multiplied when MRPUnit is '1' and divided otherwise, then
                // taken off MRP before the tax is backed out.
                decimal num2 = BrironexConvert.ToDecimal(dataRow["CessInRs"]);
                char mrPUnit = BrironexConvert.ToChar(dataRow["CessUnit"]);
                decimal num3 = MRP;
                if (num2 > 0M)
                {
                    if (mrPUnit != MRPUnit)
                    {
                        if (MRPUnit == '1')
                        {
                            num2 *= (decimal)drInvoice["ProdConv1"];
                        }
                        else
                        {
                            num2 /= (decimal)drInvoice["ProdConv1"];
                        }
                    }
                    num3 = MRP - num2;
                }
                // The taxable base is MRP less cess times 100/(100+TaxPer), rounded; e.g. 112 at
                // 12% gives 100. TaxPer and the other totals are passed by ref, so after the call
                // they hold whatever blCalculateTaxAmt leaves in them.
                VATAmt = blCalculateTaxAmt(TaxID, (long)drInvoice["FKProdID"], (bool)drInvoice["AddLT"], MRP, MRPUnit, BrironexConvert.Round(100M / (100M + TaxPer) * num3, objSystemDef.AmountRoundOfFactor), MRPUnit, 1M, MRPUnit, 0.0M, MRPUnit, (decimal)drInvoice["ProdConv1"], BrironexConvert.Round(100M / (100M + TaxPer) * num3, objSystemDef.AmountRoundOfFactor), BrironexConvert.Round(100M / (100M + TaxPer) * num3, objSystemDef.AmountRoundOfFactor), ref ICAmt, ref SalesTaxAmt, ref TaxableAmt, ref TaxPer, ref ICRate, ref SCRate, ref AdSCRate, ref TaxOnMRP, ref TaxOnFG, ref TaxCode, 'S', ref SCAmt, ref AdSCAmt, ref SCOnAmt, ref AdSCOnAmt, ref AdSCRate1, ref AdSCAmt1, ref AdSCOnAmt1, ref AdSCRate2, ref AdSCAmt2, ref AdSCOnAmt2, ref AdSCRate3, ref AdSCAmt3, ref AdSCOnAmt3);
                // Full MRP is used here, not the cess-reduced value, so any cess stays inside
                // SaleRateOnMRP.
                SaleRateOnMRP = MRP - VATAmt;
            }
        }

        /// <summary>
        /// Computes either TradeRate or DistributionRate, chosen by IsTradeRate, from the matching
        /// basis, margin, round-off and current-rate columns. It returns without writing when the
        /// basis is empty.
        /// </summary>
        private void blCalculateTradeDistRate(drDetail drInvDtl, bool IsTradeRate, int MRPFactor, decimal CostRate, decimal TaxAmt, decimal PurchaseRate, decimal MRP, decimal VATAmt, char RateUnit, char MRPUnit, decimal ProdConv1, int RateFactor, bool IsComposition)
        {
            bool taxForVat = false;
            decimal iCAmt = default(decimal);
            decimal sCRate = default(decimal);
            decimal adSCRate = default(decimal);
            decimal sCAmt = default(decimal);
            decimal adSCAmt = default(decimal);
            decimal sCOnAmt = default(decimal);
            decimal adSCOnAmt = default(decimal);
            decimal salesTaxAmt = 0.0M;
            decimal taxableAmt = default(decimal);
            decimal taxPer = default(decimal);
            decimal iCRate = default(decimal);
            decimal adSCRate1 = default(decimal);
            decimal adSCAmt1 = default(decimal);
            decimal adSCOnAmt1 = default(decimal);
            decimal adSCRate2 = default(decimal);
            decimal adSCAmt2 = default(decimal);
            decimal adSCOnAmt2 = default(decimal);
            decimal adSCRate3 = default(decimal);
            decimal adSCAmt3 = default(decimal);
            decimal adSCOnAmt3 = default(decimal);
            bool taxOnMRP = false;
            bool taxOnFG = false;
            string text = "";
            // The quantity divisor follows QtyUnit ('1' uses the unit-1 totals) and
            // AddFreeQtyInPurRate; it is used only for the "C" basis.
            decimal num = (objSystemDef.AddFreeQtyInPurRate ?
                ((char)drInvDtl["QtyUnit"] == '1') ? ((decimal)drInvDtl["TotalQty"]) : ((decimal)drInvDtl["TotalQtyUnit2"]) : (((char)drInvDtl["QtyUnit"] == '1') ? ((decimal)drInvDtl["TotQty"]) : ((decimal)drInvDtl["TotQtyUnit2"])));
            decimal xTraRate;
            string xTraRateOn;
            decimal xTraRateMargin;
            decimal xTraRateRoundoff;
            if (IsTradeRate)
            {
                xTraRateOn = (string)drInvDtl["TradeRateOn"];
                xTraRateMargin = (decimal)drInvDtl["TradeRateMargin"];
                xTraRateRoundoff = BrironexConvert.ToDecimal(drInvDtl["TradeRateRoundoff"]);
                xTraRate = (decimal)drInvDtl["TradeRate"];
            }
            else
            {
                xTraRateOn = (string)drInvDtl["DistRateOn"];
                xTraRateMargin = (decimal)drInvDtl["DistRateMargin"];
                xTraRateRoundoff = BrironexConvert.ToDecimal(drInvDtl["DistRateRoundOff"]);
                xTraRate = (decimal)drInvDtl["DistributionRate"];
            }
            if (!(xTraRateOn != string.Empty))
            {
                return;
            }
            taxForVat = (bool)drInvDtl["TaxForVat"];
            // "C" is cost minus per-unit tax, as rate2 is in blCalculateSalesRate. "P" is the base
            // rate, "M" is MRP less VAT unless rates include tax, and "S" is the SaleRate already
            // written. Any other basis keeps the column's current rate and applies the margin to
            // it.
            if (xTraRateOn == "C")
            {
                xTraRate = CostRate - (IsComposition ? 0M : (objSystemDef.AddTaxInPurRate && !taxForVat && num > 0M) ? (TaxAmt / num) : 0M);
            }
            else if (xTraRateOn == "P")
            {
                xTraRate = PurchaseRate;
            }
            else if (xTraRateOn == "M")
            {
                xTraRate = MRP - (objSystemDef.RateInclusiveTax ? 0M : VATAmt);
            }
            else if (xTraRateOn == "S")
            {
                xTraRate = (decimal)drInvDtl["SaleRate"];
            }
            // The margin is a percentage of the chosen base, e.g. 100 with margin 8 gives 108.
            xTraRate += xTraRate * xTraRateMargin / 100M;
            // Only "P" and "C" bases are unit-converted and, when the trade or distribution
            // inclusive-tax setting applies, have tax added; "M" and "S" skip both.
            if (xTraRateOn == "P" || xTraRateOn == "C")
            {
                ConvertRate(RateUnit, MRPUnit, ProdConv1, RateFactor, MRPFactor, ref xTraRate);
                if (IsTradeRate ? objSystemDef.TRateInclusiveTax : objSystemDef.DRateInclusiveTax)
                {
                    xTraRate += blCalculateTaxAmt((long)drInvDtl["FKSaleTaxID"], (long)drInvDtl["FKProdID"], (bool)drInvDtl["AddLT"], MRP, MRPUnit, xTraRate, MRPUnit, 1M, MRPUnit, 0.0M, MRPUnit, ProdConv1, xTraRate, xTraRate, ref iCAmt, ref salesTaxAmt, ref taxableAmt, ref taxPer, ref iCRate, ref sCRate, ref adSCRate, ref taxOnMRP, ref taxOnFG, ref text, 'S', ref sCAmt, ref adSCAmt, ref sCOnAmt, ref adSCOnAmt, ref adSCRate1, ref adSCAmt1, ref adSCOnAmt1, ref adSCRate2, ref adSCAmt2, ref adSCOnAmt2, ref adSCRate3, ref adSCAmt3, ref adSCOnAmt3);
                }
            }
            // The rate is rounded with the row's round-off step and then the amount rounding
            // factor. The first branch needs both IsTradeRate and TradeRate; every other call
            // writes DistributionRate, provided DistributionRate is on.
            xTraRate = objblGeneral.RoundAmount(xTraRate, xTraRateRoundoff);
            if (IsTradeRate && objSystemDef.TradeRate)
                drInvDtl["TradeRate"] = BrironexConvert.Round(xTraRate, objSystemDef.AmountRoundOfFactor);
            else if (objSystemDef.DistributionRate)
                drInvDtl["DistributionRate"] = BrironexConvert.Round(xTraRate, objSystemDef.AmountRoundOfFactor);
        }
    }
}
