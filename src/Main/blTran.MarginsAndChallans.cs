/*
 * Works out margin percentages for sales lines and fills the shared dsInvoice with purchase
 * challan or purchase order book lines copied from another purchase dataset. blMarginCalculation
 * and blCalculateSalesMargins take rates, take tax out of tax-inclusive rates using the tax row's
 * surcharges and blCalculateTaxAmt, then apply scheme, trade and lot discounts before turning the
 * results into percentages. blSetPurchaseChallan looks up a series, an existing challan and its
 * highest serial number, rebuilds the header, and then calls SetPurChallan for each qualifying row
 * before recomputing grid totals. blSetOrderBookByInvoice does the same kind of copy into an order
 * book, using a blPurchaseOrderBook instance and SetOrderBook. All of them read configuration from
 * objSystemDef and reach the database through ConnectionString.
 */
#region User Name Space

using System;
using System.Data;
using System.Drawing;

using GeneralClass;
using SystemClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using BL.Inventory;
using BL.Payroll;
using BL.Purchase;

#endregion

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        /// <summary>
        /// Computes three percentages, each rounded to 2 places. Vendor margin is (selling -
        /// purchase) / selling, MRP margin is (MRP sale - purchase) / MRP sale, and customer margin
        /// is (MRP sale - selling) / MRP sale. For example, selling 100, purchase 80 and sale on
        /// MRP 125 give 20.00, 36.00 and 20.00. When netSellingRate is not above zero, none of the
        /// ref outputs is assigned, so they keep the caller's values.
        /// </summary>
        public void blMarginCalculation(decimal netSellingRate, char MRPUnit, char RateUnit, decimal ProdConv1,
            decimal netPurRate, decimal SaleRateOnMRP, ref decimal vendorMarginCalc, ref decimal customerMarginCalc,
            int MRPFactor, int RateFactor, decimal MRP, ref decimal mrpMarginCalc)
        {
            // Both rates are rounded to the amount rounding factor before use, so margins are
            // based on amounts as they would be stored.
            decimal netSellingRateTemp = BrironexConvert.Round(netSellingRate, objSystemDef.AmountRoundOfFactor);
            decimal netPurRateTemp = BrironexConvert.Round(netPurRate, objSystemDef.AmountRoundOfFactor);

            // The guard tests the unrounded selling rate. The rounded copy is tested again below
            // because a tiny positive rate can round to zero.
            if (netSellingRate > decimal.Zero)
            {
                // The purchase rate is handed by ref to ConvertRate along with both units, both
                // factors and ProdConv1, so any change it makes is applied after rounding and
                // before every margin below.
                ConvertRate(RateUnit, MRPUnit, ProdConv1, RateFactor, MRPFactor, ref netPurRateTemp);

                // Dividing by the rounded selling rate means it must itself be positive, or the
                // vendor margin is set to 0 to avoid dividing by zero.
                if (netSellingRateTemp > 0)
                    vendorMarginCalc = Math.Round((netSellingRateTemp - netPurRateTemp) / netSellingRateTemp * 100, 2, MidpointRounding.AwayFromZero);
                else
                    vendorMarginCalc = 0;

                // The sale rate on MRP is the divisor here and in the customer margin, so a zero
                // or negative value sets both margins to 0.
                if (SaleRateOnMRP > 0)
                    mrpMarginCalc = Math.Round((SaleRateOnMRP - netPurRateTemp) / SaleRateOnMRP * 100, 2, MidpointRounding.AwayFromZero);
                else
                    mrpMarginCalc = 0;

                // The customer margin compares the selling rate with the sale rate on MRP. The
                // selling rate is rounded here with away-from-zero midpoints, which may differ
                // from the BrironexConvert.Round used above.
                if (SaleRateOnMRP > 0)
                    customerMarginCalc = Math.Round((SaleRateOnMRP - Math.Round(netSellingRate, objSystemDef.AmountRoundOfFactor, MidpointRounding.AwayFromZero)) / SaleRateOnMRP * 100, 2, MidpointRounding.AwayFromZero);
                else
                    customerMarginCalc = 0;
            }

        }

        /// <summary>
        /// Fills every ref output for one invoice line. It picks the sale rate named by
        /// BillingRate, takes tax out of it when that rate includes tax, works out the tax on MRP,
        /// derives per-unit net rates after discounts, and then computes four margin percentages
        /// against PurchaseRate, the tax-exclusive MRP and CostRate.
        /// </summary>
        public void blCalculateSalesMargins(drDetail drInvoice, string BillingRate, ref decimal VendorMargin, ref decimal MRPMargin, ref decimal BillingRateMargin,
                                            ref decimal SaleRateMargin, ref decimal SaleRate, ref decimal MRPRate, ref decimal NetRate, ref decimal NetSaleRate, ref decimal CostRate,
                                            ref decimal PurchaseRate, ref decimal VATAmt, ref decimal TaxAmtonMRP)
        {
            // These locals only receive the many ref outputs of blCalculateTaxAmt. This method
            // uses only the amount that call returns and the Tax total it builds itself.
            decimal Tax = 0, SCAmt = 0, AdSCAmt = 0, StateTax = 0, CSTAmt = 0, ProdConv1 = 0, MRPConv = 0;
            decimal ProductTax = 0, TaxAmt = 0, CSTAmtP = 0, ProductTaxAmtR = 0, ProductTaxAmtM = 0;
            decimal ProductTaxAmtP = 0, TaxAmtP = 0, TaxOnTaxAmtR = 0, TaxOnTaxAmtM = 0, TaxOnTaxAmtP = 0;
            decimal AdSCAmt1 = 0, AdSCAmt2 = 0, AdSCAmt3 = 0;
            bool ForPacking = false, IsMRPTaxApplied = false;
            string GroupName = "";
            // When FKTaxID is 0 or less, both tax blocks below are skipped, so VATAmt and
            // TaxAmtonMRP keep whatever the caller passed in.
            long FKTaxID = GeneralClass.BrironexConvert.ToInt64(drInvoice["FKTaxID"]);

            char RateUnit = (char)drInvoice["RateUnit"];

            #region Set SaleRate and MRPRate OnBase

            // BillingRate selects the rate column: S for SaleRate, T for TradeRate, D for
            // DistributionRate, M for MRP. Any other code falls back to SaleRate.
            switch (BillingRate)
            {
                case "S":
                    SaleRate = GeneralClass.BrironexConvert.ToDecimal(drInvoice["SaleRate"]);
                    break;
                case "T":
                    SaleRate = GeneralClass.BrironexConvert.ToDecimal(drInvoice["TradeRate"]);
                    break;
                case "D":
                    SaleRate = GeneralClass.BrironexConvert.ToDecimal(drInvoice["DistributionRate"]);
                    break;
                case "M":
                    SaleRate = GeneralClass.BrironexConvert.ToDecimal(drInvoice["MRP"]);
                    break;
                default:
                    SaleRate = GeneralClass.BrironexConvert.ToDecimal(drInvoice["SaleRate"]);
                    break;

            }
            #endregion

            // Tax is taken out only when the chosen rate is configured as tax-inclusive. MRP
            // billing ("M") is always treated as inclusive, and a tax ID must be present.
            if (((objSystemDef.RateInclusiveTax && BillingRate == "S") ||
                    (objSystemDef.DRateInclusiveTax && BillingRate == "D") ||
                    (objSystemDef.TRateInclusiveTax && BillingRate == "T") || BillingRate == "M") && FKTaxID > 0)
            {

                DataRow drTax = FindTaxRow(FKTaxID);

                Tax = (decimal)drTax["TaxRate"];
                SCAmt = (decimal)drTax["SCRate"];
                AdSCAmt = (decimal)drTax["AdSCRate"];
                AdSCAmt1 = (decimal)drTax["AdSCRate1"];
                AdSCAmt2 = (decimal)drTax["AdSCRate2"];
                AdSCAmt3 = (decimal)drTax["AdSCRate3"];

                // TempAmt holds the base tax rate, so each additional surcharge of type 'T' or 'N'
                // is a percentage of the base rate and surcharges do not compound on one another.
                decimal TempAmt = Tax;

                if (SCAmt > 0)
                {
                    // 'S' adds the surcharge as percentage points, 'T' adds it as a percent of the
                    // tax, and 'N' does both. For example, tax 5 with surcharge 10 gives 15, 5.5
                    // and 15.5. Any other code adds nothing.
                    if ((char)drTax["SCAppliedOn"] == 'S')
                        Tax += SCAmt;
                    else if ((char)drTax["SCAppliedOn"] == 'T')
                        Tax += Tax * SCAmt / 100;
                    else if ((char)drTax["SCAppliedOn"] == 'N')
                        Tax = Tax + SCAmt + (Tax * SCAmt / 100);
                }

                // Continuing the example above with type 'T' (Tax now 5.5), an additional
                // surcharge of 2 with type 'T' adds 5 * 2 / 100 = 0.1, giving 5.6 rather than
                // 5.61.
                if (AdSCAmt > 0)
                {
                    if ((char)drTax["AdSCAppliedOn"] == 'S')
                        Tax += AdSCAmt;
                    else if ((char)drTax["AdSCAppliedOn"] == 'T')
                        Tax += (TempAmt * AdSCAmt / 100);
                    else if ((char)drTax["AdSCAppliedOn"] == 'N')
                        Tax = Tax + AdSCAmt + (TempAmt * AdSCAmt / 100);
                }

                if (AdSCAmt1 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn1"] == 'S')
                        Tax += AdSCAmt1;
                    else if ((char)drTax["AdSCAppliedOn1"] == 'T')
                        Tax += (TempAmt * AdSCAmt1 / 100);
                    else if ((char)drTax["AdSCAppliedOn1"] == 'N')
                        Tax = Tax + AdSCAmt1 + (TempAmt * AdSCAmt1 / 100);
                }

                if (AdSCAmt2 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn2"] == 'S')
                        Tax += AdSCAmt2;
                    else if ((char)drTax["AdSCAppliedOn2"] == 'T')
                        Tax += (TempAmt * AdSCAmt2 / 100);
                    else if ((char)drTax["AdSCAppliedOn2"] == 'N')
                        Tax = Tax + AdSCAmt2 + (TempAmt * AdSCAmt2 / 100);
                }

                if (AdSCAmt3 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn3"] == 'S')
                        Tax += AdSCAmt3;
                    else if ((char)drTax["AdSCAppliedOn3"] == 'T')
                        Tax += (TempAmt * AdSCAmt3 / 100);
                    else if ((char)drTax["AdSCAppliedOn3"] == 'N')
                        Tax = Tax + AdSCAmt3 + (TempAmt * AdSCAmt3 / 100);
                }

                // Backs the tax out of a tax-inclusive rate. At an effective tax of 12, a rate of
                // 112 becomes 100 / 112 * 112 = 100.
                decimal BaseSaleRate = ((100 / (100 + Tax)) * SaleRate);

                // The tax-exclusive rate is passed as the rate and as both of the later rate
                // arguments. The amount returned is kept as VATAmt. Tax and the surcharge
                // variables go by ref and may be changed by the call.
                VATAmt = blCalculateTaxAmt(FKTaxID, (long)drInvoice["FKProdID"], (bool)drInvoice["AddLT"], (decimal)drInvoice["MRP"], RateUnit, BaseSaleRate,
                    RateUnit, 1, RateUnit, 0, RateUnit, (decimal)drInvoice["ProdConv1"],
                    BaseSaleRate, BaseSaleRate,
                    ref ProductTax, ref CSTAmt, ref StateTax, ref Tax, ref TaxAmt, ref SCAmt, ref AdSCAmt, ref ForPacking, ref IsMRPTaxApplied, ref GroupName,
                    TranType, ref ProdConv1, ref MRPConv, ref CSTAmtP, ref ProductTaxAmtR, ref AdSCAmt1, ref ProductTaxAmtM, ref ProductTaxAmtP, ref AdSCAmt2,
                    ref TaxAmtP, ref TaxOnTaxAmtR, ref AdSCAmt3, ref TaxOnTaxAmtM, ref TaxOnTaxAmtP);

                // From here on SaleRate is tax-exclusive. Every discount and margin below works on
                // this reduced value.
                SaleRate -= VATAmt;

            }

            // Tax and the surcharge rates are rebuilt from the tax row, so nothing the earlier
            // call wrote into them through ref carries into this computation.
            if (FKTaxID > 0)
            {

                DataRow drTax = FindTaxRow(FKTaxID);

                Tax = (decimal)drTax["TaxRate"];
                SCAmt = (decimal)drTax["SCRate"];
                AdSCAmt = (decimal)drTax["AdSCRate"];
                AdSCAmt1 = (decimal)drTax["AdSCRate1"];
                AdSCAmt2 = (decimal)drTax["AdSCRate2"];
                AdSCAmt3 = (decimal)drTax["AdSCRate3"];

                decimal TempAmt = Tax;

                if (SCAmt > 0)
                {
                    if ((char)drTax["SCAppliedOn"] == 'S')
                        Tax += SCAmt;
                    else if ((char)drTax["SCAppliedOn"] == 'T')
                        Tax += Tax * SCAmt / 100;
                    else if ((char)drTax["SCAppliedOn"] == 'N')
                        Tax = Tax + SCAmt + (Tax * SCAmt / 100);
                }

                if (AdSCAmt > 0)
                {
                    if ((char)drTax["AdSCAppliedOn"] == 'S')
                        Tax += AdSCAmt;
                    else if ((char)drTax["AdSCAppliedOn"] == 'T')
                        Tax += (TempAmt * AdSCAmt / 100);
                    else if ((char)drTax["AdSCAppliedOn"] == 'N')
                        Tax = Tax + AdSCAmt + (TempAmt * AdSCAmt / 100);
                }

                if (AdSCAmt1 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn1"] == 'S')
                        Tax += AdSCAmt1;
                    else if ((char)drTax["AdSCAppliedOn1"] == 'T')
                        Tax += (TempAmt * AdSCAmt1 / 100);
                    else if ((char)drTax["AdSCAppliedOn1"] == 'N')
                        Tax = Tax + AdSCAmt1 + (TempAmt * AdSCAmt1 / 100);
                }

                if (AdSCAmt2 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn2"] == 'S')
                        Tax += AdSCAmt2;
                    else if ((char)drTax["AdSCAppliedOn2"] == 'T')
                        Tax += (TempAmt * AdSCAmt2 / 100);
                    else if ((char)drTax["AdSCAppliedOn2"] == 'N')
                        Tax = Tax + AdSCAmt2 + (TempAmt * AdSCAmt2 / 100);
                }

                if (AdSCAmt3 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn3"] == 'S')
                        Tax += AdSCAmt3;
                    else if ((char)drTax["AdSCAppliedOn3"] == 'T')
                        Tax += (TempAmt * AdSCAmt3 / 100);
                    else if ((char)drTax["AdSCAppliedOn3"] == 'N')
                        Tax = Tax + AdSCAmt3 + (TempAmt * AdSCAmt3 / 100);
                }

                // Here the current SaleRate is passed, which is already tax-exclusive if the block
                // above ran. The returned amount becomes TaxAmtonMRP, which is later subtracted
                // from MRP.
                decimal BaseSaleRate = SaleRate;

                TaxAmtonMRP = blCalculateTaxAmt(FKTaxID, (long)drInvoice["FKProdID"], (bool)drInvoice["AddLT"], (decimal)drInvoice["MRP"], RateUnit, BaseSaleRate,
                    RateUnit, 1, RateUnit, 0, RateUnit, (decimal)drInvoice["ProdConv1"],
                    BaseSaleRate, BaseSaleRate,
                    ref ProductTax, ref CSTAmt, ref StateTax, ref Tax, ref TaxAmt, ref SCAmt, ref AdSCAmt, ref ForPacking, ref IsMRPTaxApplied, ref GroupName,
                    TranType, ref ProdConv1, ref MRPConv, ref CSTAmtP, ref ProductTaxAmtR, ref AdSCAmt1, ref ProductTaxAmtM, ref ProductTaxAmtP, ref AdSCAmt2,
                    ref TaxAmtP, ref TaxOnTaxAmtR, ref AdSCAmt3, ref TaxOnTaxAmtM, ref TaxOnTaxAmtP);

            }

            // A zero quantity is replaced by 1 so the per-unit divisions below cannot divide by
            // zero.
            decimal TotQty = BrironexConvert.ToDecimal(drInvoice["TotQty"]);
            decimal TotalQty = BrironexConvert.ToDecimal(drInvoice["TotalQty"]);

            if (TotQty == decimal.Zero)
            {
                TotQty = 1;
            }
            if (TotalQty == decimal.Zero)
            {
                TotalQty = 1;
            }

            // Line discounts are totals, so they are spread over TotQty, and the result is then
            // rescaled to TotalQty. For example, rate 50 with 20 of discounts over TotQty 10 gives
            // 48, and with TotalQty 12 gives 48 * 10 / 12 = 40.
            NetRate = GeneralClass.BrironexConvert.ToDecimal(drInvoice["Rate"]);
            NetRate -= (GeneralClass.BrironexConvert.ToDecimal(drInvoice["SchemeDiscAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drInvoice["TradeDiscAmt"]) + GeneralClass.BrironexConvert.ToDecimal(drInvoice["LotDisc"])) / TotQty;

            NetRate = NetRate * TotQty / TotalQty;

            // The purchase tax row is needed only for its ForVAT flag, which controls whether line
            // tax is added back below.
            drTaxMaster drPurTax = FindTaxRow((long)drInvoice["FKPurchaseTaxID"]);

            // This repeats the tax-inclusive test but without the FKTaxID check, so the line's
            // TaxAmt per TotalQty is removed even when there is no sales tax ID.
            if (((objSystemDef.RateInclusiveTax && BillingRate == "S") ||
                    (objSystemDef.DRateInclusiveTax && BillingRate == "D") ||
                    (objSystemDef.TRateInclusiveTax && BillingRate == "T")) || BillingRate == "M")
            {

                NetRate -= (GeneralClass.BrironexConvert.ToDecimal(drInvoice["TaxAmt"]) / TotalQty);
            }

            // The scheme discount is worked out in two passes. Types P (percent of SaleRate) and R
            // (flat amount) are taken before the trade discount. Types A (percent of SaleRate less
            // trade discount) and T (flat amount) are taken after it. Any other type leaves the
            // scheme discount at zero.
            string SchemeDiscType = GeneralClass.BrironexConvert.ToString(drInvoice["SchemeDiscType"]);
            decimal SchemeDiscAmt = 0, TradeDiscAmt = 0;

            decimal SchemeDisc = GeneralClass.BrironexConvert.ToDecimal(drInvoice["SchemeDisc"]);

            if (SchemeDisc > decimal.Zero)
            {
                if (SchemeDiscType == "P" || SchemeDiscType == "R")
                {
                    if (SchemeDiscType == "P")
                    {
                        SchemeDiscAmt = SaleRate * SchemeDisc / 100;
                    }
                    else if (SchemeDiscType == "R")
                    {
                        SchemeDiscAmt = SchemeDisc;
                    }
                }
            }

            // The trade discount is a percent of SaleRate less any P/R scheme discount. With
            // SaleRate 100, scheme 10 P and trade 5, the scheme is 10 and the trade is 4.5. With
            // scheme type A, the trade is 5 and the scheme is 9.5. Both cases give a net of 85.5.
            if (GeneralClass.BrironexConvert.ToDecimal(drInvoice["TradeDisc"]) > decimal.Zero)
            {
                TradeDiscAmt = (SaleRate - SchemeDiscAmt) * (GeneralClass.BrironexConvert.ToDecimal(drInvoice["TradeDisc"]) / 100);
            }

            if (SchemeDisc > decimal.Zero)
            {
                if (SchemeDiscType == "A" || SchemeDiscType == "T")
                {
                    if (SchemeDiscType == "A")
                    {
                        SchemeDiscAmt = (SaleRate - TradeDiscAmt) * (SchemeDisc / 100);
                    }
                    else if (SchemeDiscType == "T")
                    {
                        SchemeDiscAmt = SchemeDisc;
                    }
                }
            }

            // The lot discount is a line total, so it is spread over TotQty as in NetRate above.
            NetSaleRate = SaleRate - SchemeDiscAmt - TradeDiscAmt - GeneralClass.BrironexConvert.ToDecimal(drInvoice["LotDisc"]) / TotQty;

            // When purchase rates are configured to include tax and the purchase tax is not VAT,
            // the per-unit line tax is added back to both net rates.
            if (objSystemDef.AddTaxInPurRate && !drPurTax.ForVAT)
            {

                NetRate += (GeneralClass.BrironexConvert.ToDecimal(drInvoice["TaxAmt"]) / TotalQty);
                NetSaleRate += (GeneralClass.BrironexConvert.ToDecimal(drInvoice["TaxAmt"]) / TotalQty);

            }

            // MRPRate is MRP less the tax worked out on it. If FKTaxID was not positive,
            // TaxAmtonMRP still holds the caller's value.
            MRPRate = (decimal)drInvoice["MRP"] - TaxAmtonMRP;
            PurchaseRate = GeneralClass.BrironexConvert.ToDecimal(drInvoice["PurchaseRate"]);
            // SET MARGINS

            #region Vendor Margin
            if (SaleRate > decimal.Zero)
            {
                // Only this margin is rounded, using BrironexConvert.Round. For example,
                // tax-exclusive SaleRate 100 and PurchaseRate 80 give 20.
                VendorMargin = GeneralClass.BrironexConvert.Round(((SaleRate - GeneralClass.BrironexConvert.ToDecimal(drInvoice["PurchaseRate"])) * 100 / SaleRate), objSystemDef.AmountRoundOfFactor);
            }
            else
            {
                VendorMargin = decimal.Zero;
            }
            #endregion

            #region MRP Margin
            if ((decimal)drInvoice["MRP"] > decimal.Zero)
            {
                // Measured against the tax-exclusive MRP. For example, MRP 118 with 18 tax on MRP
                // and SaleRate 90 gives (100 - 90) * 100 / 100 = 10.
                MRPMargin = (((decimal)drInvoice["MRP"] - TaxAmtonMRP) - SaleRate) * 100 / ((decimal)drInvoice["MRP"] - TaxAmtonMRP);
            }
            else
            {
                MRPMargin = decimal.Zero;
            }
            #endregion

            #region Billing Rate Margin
            if (NetRate > decimal.Zero)
            {
                // The billing margin compares the net billed rate with CostRate and is left
                // unrounded.
                BillingRateMargin = ((NetRate - GeneralClass.BrironexConvert.ToDecimal(drInvoice["CostRate"])) * 100 / NetRate);
            }
            else
            {
                BillingRateMargin = decimal.Zero;
            }
            #endregion

            #region Sale Rate Margin
            if (NetSaleRate > decimal.Zero)
            {
                // The sale rate margin uses the rate after scheme, trade and lot discounts, again
                // against CostRate and unrounded.
                SaleRateMargin = ((NetSaleRate - GeneralClass.BrironexConvert.ToDecimal(drInvoice["CostRate"])) * 100 / NetSaleRate);
            }
            else
            {
                SaleRateMargin = decimal.Zero;
            }

            #endregion
        }

        

        

        /// <summary>
        /// Runs uspExpiryPurRetGenerate with the vendor, service location and date. If the call
        /// throws, the exception is discarded and the empty DataSet created first is returned.
        /// </summary>
        public DataSet blExpiryPurReturn(long VendorID, long SerLocID, DateTime EntryDate)
        {
            DataSet ds = new DataSet();
            try
            {
                string[] propname = new string[] { "VendorID", "SerLocID", "EntryDate" };
                object[] propvalue = new object[] { VendorID, SerLocID, EntryDate };
                ds = SystemClass.GlobalConnection.GetDataSet("uspExpiryPurRetGenerate", propname, propvalue, ConnectionString);
            }
            catch
            {

            }
            return ds;
        }

        /// <summary>
        /// Returns false without touching dsInvoice when no series exists for TranAlias and the
        /// first transaction's location. The location ID is padded to 12 characters before the
        /// series lookup.
        /// </summary>
        public bool blSetPurchaseChallan(dsPurchase dsAlreadyPurchased, string TableName)
        {
            DataSet dsSeries = objblGeneral.blGetSeriesList(TranAlias, GeneralClass.BrironexConvert.ToString(dsAlreadyPurchased.Transaction[0].FKLocationID).PadRight(12), DBNull.Value);
            dtDetail dt;
            dt = (dtDetail)dsAlreadyPurchased.Tables[TableName];

            if (dsSeries.Tables[0].Rows.Count > 0)
            {
                bool Flag = true;
                long EntryNo = 0;

                // Finds an existing challan for the same date and location. It returns 0 and
                // leaves EntryNo at 0 when there is none.
                long FKInvID = blGetAlreadyPurchasedID(dsAlreadyPurchased.Transaction[0].EntryDate, dsAlreadyPurchased.Transaction[0].FKLocationID, ref EntryNo);
                long FKSeriesID = GeneralClass.BrironexConvert.ToInt64(dsSeries.Tables[0].Rows[0]["PKSeriesID"]);
                string Series = GeneralClass.BrironexConvert.ToString(dsSeries.Tables[0].Rows[0]["Series"]);

                // New lines continue numbering after the highest SrNo already stored for this
                // series and challan.
                long SrNo = blGetAlreadyPurchasedMaxSrNo(FKSeriesID, FKInvID);

                // An existing challan is marked as opened, not new, so the save path can treat it
                // as one.
                if (FKInvID > 0)
                {
                    dsInvoice.ExtendedProperties["ModeForm"] = SystemClass.General.FormMode.Open;
                }

                // Detail rows are emptied and changes accepted before the copied rows are added,
                // so only the new lines remain in Detail.
                dsInvoice.Detail.Clear();
                dsInvoice.AcceptChanges();

                drTransaction drHeader;
                // The single header row is reused when present and created only when the
                // Transaction table is empty.
                if (dsInvoice.Transaction.Rows.Count == 0)
                {
                    drHeader = dsInvoice.Transaction.GetNewRow();
                    dsInvoice.Transaction.AddRow(drHeader);
                    dsInvoice.AcceptChanges();
                }
                else
                {
                    drHeader = dsInvoice.Transaction[0];
                }

                drHeader.EntryDate = dsAlreadyPurchased.Transaction[0].EntryDate;
                drHeader.EntryNo = EntryNo;
                drHeader.PKInvID = FKInvID;
                drHeader.FKSeriesID = FKSeriesID; ;
                drHeader.FKPartyID = objSystemDef.UnIdentifyVendorID;
                // RefNo joins the series with the year, month and day without zero padding, so
                // month 1 day 12 and month 11 day 2 give the same digits.
                drHeader.RefNo = Series + drHeader.EntryDate.Year.ToString() + drHeader.EntryDate.Month.ToString() + drHeader.EntryDate.Day.ToString();
                drHeader.RefDate = drHeader.EntryDate = dsAlreadyPurchased.Transaction[0].EntryDate;
                drHeader.DraftMode = false;
                drHeader.FKUserID = objSystemDef.UserID;
                // Applies the first series row found to the current transaction before the detail
                // lines are built.
                blSetSeriesInfo(dsSeries.Tables[0].Rows[0]);

                foreach (drDetail dr in dt.Rows)
                {

                    // Only rows flagged IsAlreadyPurchased whose ModeForm is not Open are copied.
                    // Each one gets the next SrNo in turn.
                    if (Flag && (bool)dr["IsAlreadyPurchased"] && (int)dr["ModeForm"] != (int)SystemClass.General.FormMode.Open)
                    {
                        SrNo = SrNo + 1;
                        SetPurChallan(dr, SrNo);
                    }
                }

                // Totals are recomputed once, after all lines have been added.
                blSetTotalForGrid();
                return true;
            }

            else
                return false;
        }

        /// <summary>
        /// Reads the challan ID and entry number from the first row returned by
        /// uspGetAlreadyPurchedID. With no row it returns 0 and leaves EntryNo unchanged.
        /// </summary>
        public long blGetAlreadyPurchasedID(DateTime EntryDate, long FKLocationID, ref long EntryNo)
        {
            long FKInvID = 0;
            string[] propname = new string[] { "EntryDate", "FKLocationID" };
            object[] propvalue = new object[] { EntryDate, FKLocationID };
            DataTable dtTable = SystemClass.GlobalConnection.GetDataTable("uspGetAlreadyPurchedID", propname, propvalue, ConnectionString);

            if (dtTable.Rows.Count > 0)
            {
                FKInvID = GeneralClass.BrironexConvert.ToInt64(dtTable.Rows[0]["PKID"]);
                EntryNo = GeneralClass.BrironexConvert.ToInt64(dtTable.Rows[0]["EntryNo"]);
            }

            return FKInvID;
        }

        /// <summary>
        /// Builds one challan line from a source row. It loads the product through
        /// blGetProductByBarcode into a fresh dsProduct and uses its first product row. The new row
        /// is added with FKProdID and SrNo before blSetProductDetails fills the defaults, and those
        /// defaults are then overwritten from the source row.
        /// </summary>
        private void SetPurChallan(drDetail dr, long SrNo)
        {
            drTransaction dr1 = dsInvoice.Transaction[0];

            dsProduct dsInventory = new dsProduct();

            objblProduct.blGetProductByBarcode(dsInventory, "", (long)dr["FKLocationID"], (long)dr["FKProdID"], 0, true, dsInvoice.Transaction[0].EntryDate, dsInvoice.Transaction[0].FKLocationID, false, TranAlias, false, true);

            drProduct drInventory = dsInventory.Product[0];
            drDetail drInvoice = dsInvoice.Detail.GetNewRow();

            drInvoice["FKProdID"] = (long)dr["FKProdID"];
            drInvoice["SrNo"] = SrNo;
            dsInvoice.Detail.AddRow(drInvoice);

            blSetProductDetails(dsInventory, drInvoice, TranType, dr1.FKTaxID, dr1.TaxCode, decimal.Zero, objSystemDef.SchemeDiscType, false, false, "");

            // The line's FKMfgGroupID takes the header party, which blSetPurchaseChallan set to
            // the unidentified vendor.
            drInvoice["FKMfgGroupID"] = dr1.FKPartyID;

            drInvoice["Batch"] = drInvoice["BatchToPrint"] = (string)dr["BatchToPrint"];
            drInvoice["Color"] = drInvoice["ColorToPrint"] = (string)dr["ColorToPrint"];
            drInvoice["ExpiryDate"] = dr["ExpiryDate"];
            drInvoice["FKLocationID"] = (long)dr["FKLocationID"];
            drInvoice["Qty"] = dr["Qty"];
            drInvoice["QtyUnit"] = dr["QtyUnit"];
            drInvoice["QtyUnitDesc"] = dr["QtyUnitDesc"];
            drInvoice["FreeQty"] = dr["FreeQty"];
            drInvoice["FreeQtyUnit"] = dr["FreeQtyUnit"];
            drInvoice["FreeQtyUnitDesc"] = dr["FreeQtyUnitDesc"];
            drInvoice["TradeDisc"] = dr["TradeDisc"];
            drInvoice["SchemeDisc"] = dr["SchemeDisc"];
            drInvoice["LotDisc"] = dr["LotDisc"];
            drInvoice["Remarks"] = dr["Remarks"];
            drInvoice.FKLinkedProdID = dr.FKLinkedProdID;
            drInvoice["SchemeDiscType"] = dr["SchemeDiscType"];
            drInvoice["ExciseRate"] = (decimal)dr["ExciseRate"];
            drInvoice["ExciseType"] = (char)dr["ExciseType"];
            // SalesSrNo links the two rows both ways: the new line records the source SrNo here,
            // and the source row records the new SrNo just below.
            drInvoice["SalesSrNo"] = dr["SrNo"];
            // The whole quantity starts as due.
            drInvoice["DueQty"] = drInvoice["Qty"];

            dr["SalesSrNo"] = drInvoice["SrNo"];

            drInvoice["MRP"] = dr["MRPToPrint"];
            drInvoice["MRPUnit"] = dr["RateUnit"];
            // Unit code '2' picks the product's Unit2 description. Any other code picks Unit1.
            drInvoice["MRPUnitDesc"] = (char)dr["RateUnit"] == '2' ? drInventory.Unit2 : drInventory.Unit1;
            // Rates are remapped: the source purchase rate becomes Rate, the source Rate becomes
            // SaleRate, and the source SaleRate becomes SuggestedRate.
            drInvoice["Rate"] = dr["PurchaseRate"];
            drInvoice["RateUnit"] = dr["PurchaseRateUnit"];
            drInvoice["RateUnitDesc"] = (char)dr["PurchaseRateUnit"] == '2' ? drInventory.Unit2 : drInventory.Unit1;
            drInvoice["SaleRate"] = dr["Rate"];
            drInvoice["CostRate"] = (decimal)dr["CostRate"];
            drInvoice["DistributionRate"] = (decimal)dr["DistributionRate"];
            drInvoice["SuggestedRate"] = dr["SaleRate"];
            drInvoice["TradeRate"] = dr["TradeRate"];
            // With automatic already-purchased entry on, an empty batch or colour on a product
            // that uses them is filled with "#" so the line still carries a value.
            if (objSystemDef.AutoAlreadyPurchase)
            {
                if (drInvoice["Batch"].ToString() == "" && (bool)drInvoice["IsBatchApplied"])
                {
                    drInvoice["Batch"] = drInvoice["BatchToPrint"] = "#";
                }
                if (drInvoice["Color"].ToString() == "" && (bool)drInvoice["IsColorApplied"])
                {
                    drInvoice["Color"] = drInvoice["ColorToPrint"] = "#";
                }
            }

            // Line amounts are recalculated last, after every quantity, rate and discount has been
            // set.
            blCalculateExpression(drInvoice, 'P');


        }

        /// <summary>
        /// Asks uspMaxSrNoGet for the highest SrNo in the purchase invoice detail table for this
        /// series and ID, under the PPSL alias. The result is converted with ToInt64.
        /// </summary>
        public long blGetAlreadyPurchasedMaxSrNo(long FKSeriesID, long ChallanID)
        {
            object SrNo = 0;

            string[] propname = new string[] { "FKSeriesID", "MainID", "TableName", "IDColumnName", "TranAlias" };
            object[] propvalue = new object[] { FKSeriesID, ChallanID, "tblPurchaseInv_Dtl", "FKID", "PPSL" };

            return GeneralClass.BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspMaxSrNoGet", propname, propvalue, SrNo, ConnectionString));
        }
        /// <summary>
        /// Uses the source dataset's Detail table.
        /// </summary>
        public void blSetOrderBookByInvoice(dsPurchase dsSales)
        {
            blSetOrderBookByInvoice(dsSales, dsSales.Detail.TableName);
        }

        /// <summary>
        /// Clears dsInvoice and copies every row of the named table with OrderBookQty above zero
        /// into order book lines. It uses one fixed OrderID as the header key and as the default
        /// detail ID. When no row qualifies, dsInvoice is left empty.
        /// </summary>
        public void blSetOrderBookByInvoice(dsPurchase dsSales, string TableName)
        {
            dsInvoice.Clear();
            long OrderID = 99999999999999999;
            // The Select column is added only once, so repeated calls do not fail on a duplicate
            // column.
            if (!dsInvoice.Detail.Columns.Contains("Select")) dsInvoice.Detail.AddDataColumn("Select", typeof(bool), "Select", 1);
            drDetail[] dr = ((dtDetail)dsSales.Tables[TableName]).GetSelectedRows("OrderBookQty > 0");

            if (dr.Length == 0)
                return;


            bool Flag = true;
            dsPurchase dsPurHistory;
            dsInvoice.Detail.IDColumn.DefaultValue = OrderID;
            // Numbering continues after the highest SrNo stored for this OrderID, looked up with
            // series 0.
            long SrNo = GeneralClass.BrironexConvert.ToInt64(blGetOrderBookMaxSrNo(0, OrderID)) + 1;

            BL.Purchase.blPurchaseOrderBook objPurchaseOrderBook = new BL.Purchase.blPurchaseOrderBook(ConnectionString, objSystemDef, objReturnTypes);

            dsPurHistory = objPurchaseOrderBook.dsInvoice;

            // Uses the first POBK series returned for the sale's party, and loads that order book
            // for OrderID into dsPurHistory, which is the order book object's own dsInvoice.
            DataSet dsSeries = objblGeneral.blGetSeriesList("POBK", "", null, dsSales.Transaction[0].FKPartyID);

            objPurchaseOrderBook.blGetData(GeneralClass.BrironexConvert.ToInt64(dsSeries.Tables[0].Rows[0]["PKSeriesID"]), OrderID, SystemClass.General.FormMode.Open, false);

            // A header row is created only when none exists, taking its key, series and entry date
            // from OrderID, the series row and the sale.
            if (dsInvoice.Transaction.Count == 0)
            {
                drTransaction drHeader = dsInvoice.Transaction.GetNewRow();

                dsInvoice.Transaction.AddRow(drHeader);

                dsInvoice.Transaction[0].PKInvID = OrderID;
                dsInvoice.Transaction[0].FKSeriesID = GeneralClass.BrironexConvert.ToInt64(dsSeries.Tables[0].Rows[0]["PKSeriesID"]);
                dsInvoice.Transaction[0].EntryDate = dsSales.Transaction[0].EntryDate;

            }


            // SrNo advances by one for every selected row, whatever SetOrderBook returns.
            foreach (drDetail drow in dr)
            {
                Flag = SetOrderBook(drow, SrNo, dsInvoice, dsPurHistory);
                SrNo++;
            }



        }
    }
}
