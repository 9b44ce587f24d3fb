/*
 * Works out the money and quantity columns of one invoice line held in a DataRow and writes them
 * back into that row; a DataSet overload applies it to every product row of a named table. The row
 * method first calls blCalculateQty so the quantity totals are current. It then moves the rate
 * through price-difference handling, optional removal of inclusive tax, gross amount, scheme
 * discount, excise, trade discount and tax. The tax steps go through blCalculateTaxAmt, which
 * passes many running values back by ref. Settings come from the class members objSystemDef,
 * objReturnTypes, TranAlias and dsInvoice, and from the first row of the DataSet's first table, so
 * those must be loaded before any call.
 */
using GeneralClass;
using System;
using System.Data;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region ------------------------- Sales / Purchase Return  -------------------------

        #region ---- Calculate Invoice Calcualtions ----
        
        /// <summary>
        /// Fills GrossAmt, SchemeDiscAmt, TradeDiscAmt, TotalAftDisc, excise, tax, the rate
        /// columns, FinalAmt, NetRate and NetSalesRate for one line, reading only the row, its
        /// table's DataSet and class settings. TranType 'S' changes where MRPUnit comes from and
        /// how NetSalesRate is built. Each direct cast below needs the column to exist and to hold
        /// a non-null value of exactly that type; a missing column or a DBNull value throws before
        /// anything is written.
        /// </summary>
        public void blCalculateExpression(DataRow dr, char TranType)
        {
            #region ---- Initialize Variables ----

            // Qty and FreeQty are each counted in their own unit ('1' or '2'), so every amount
            // below converts through ProdConv1 by way of blGetGrossAmt instead of multiplying
            // directly.
            decimal Qty = (decimal)dr["Qty"], FreeQty = (decimal)dr["FreeQty"];
            char QtyUnit = (char)dr["QtyUnit"], FreeQtyUnit = (char)dr["FreeQtyUnit"];
            decimal Rate = (decimal)dr["Rate"];
            char RateUnit = (char)dr["RateUnit"];
            string BillingRate = "";
            // BillingRate is read from the first row of the DataSet's first table, not from this
            // line. With no DataSet, no header row or no such column it stays empty, and then none
            // of the inclusive-tax conditions below can be true.
            if ((dr.Table.DataSet != null && dr.Table.DataSet.Tables[0].Rows.Count > 0) &&
                (dr.Table.DataSet.Tables[0].Columns.Contains("BillingRate")))
            {
                BillingRate = (string)dr.Table.DataSet.Tables[0].Rows[0]["BillingRate"];
            }
            decimal MRP = 0.0M;
            // When the table has an MRPToPrint column, that value is used in place of MRP for
            // every MRP-based step: the MRP amount, the MRP-type excise and the MRP cap on the
            // line total.
            if (dr.Table.Columns.Contains("MRPToPrint"))
                MRP = (decimal)dr["MRPToPrint"];
            else
                MRP = (decimal)dr["MRP"];
            // MRPUnit defaults to the rate unit and is only replaced further down, for
            // transactions other than 'S'.
            char MRPUnit = RateUnit;

            decimal NetRate = Rate;
            decimal ProdConv1 = (decimal)dr["ProdConv1"], SchemeDisc = (decimal)dr["SchemeDisc"], TradeDisc = (decimal)dr["TradeDisc"];
            decimal LotDisc = (decimal)dr["LotDisc"];
            decimal TaxAmt = (decimal)dr["TaxAmt"];
            long FKTaxID = (long)dr["FKTaxID"];
            decimal ICAmt = (decimal)dr["ICAmt"];
            decimal SCRate = (decimal)dr["SCRate"];
            decimal AdSCRate = (decimal)dr["AdSCRate"];
            decimal SCAmt = (decimal)dr["SCAmt"];
            decimal AdSCAmt = (decimal)dr["AdSCAmt"];
            // These amounts start at zero and are only filled through the ref parameters of
            // blCalculateTaxAmt.
            decimal SCAmtOn = 0, AdSCAmtOn = 0;
            decimal AdSCRate1 = (decimal)dr["AdSCRate1"];
            decimal AdSCAmt1 = (decimal)dr["AdSCAmt1"];
            decimal AdSCAmtOn1 = 0;
            decimal AdSCRate2 = (decimal)dr["AdSCRate2"];
            decimal AdSCAmt2 = (decimal)dr["AdSCAmt2"];
            decimal AdSCAmtOn2 = 0;
            decimal AdSCRate3 = (decimal)dr["AdSCRate3"];
            decimal AdSCAmt3 = (decimal)dr["AdSCAmt3"];
            decimal AdSCAmtOn3 = 0;
            decimal CessInRs = 0;
            char CessUnit = '1';
            bool AddLT = (bool)dr["AddLT"];
            decimal Charged = (decimal)dr["Charged"];
            decimal Free = (decimal)dr["Free"];
            decimal InclusiveTaxAmt = 0;
            decimal CalcTaxAmt = 0;
            decimal TaxableAmt = 0;
            decimal ICRate = 0;
            decimal TaxAmountInTax = 0;
            // RateFactor multiplies the rate in every gross-amount call that passes it; it stays 1
            // unless the Color column carries a prefix.
            int RateFactor = 1;
            bool ConsiderQty = false;
            bool ConsiderFreeQty = false;
            string ExclusiveItems = "";
            DataRow drTax = null;
            string SchemeDiscType = "";
            if (dr.Table.Columns.Contains("SchemeDiscType"))
            {
                SchemeDiscType = (string)dr["SchemeDiscType"];
            }
            decimal GrossAmt = 0, TradeDiscAmt = 0, TotalAftDisc = 0;
            decimal ExciseAmtToReduce = 0;
            decimal AmtToAdd = 0;
            // For TranType other than 'S', the MRP unit comes from MRPUnit or, when that column is
            // missing, from MRPSaleRateUnit; if neither column exists it keeps the rate unit.
            if (TranType != 'S')
            {
                if (dr.Table.Columns.Contains("MRPUnit"))
                    MRPUnit = (char)dr["MRPUnit"];
                else if (dr.Table.Columns.Contains("MRPSaleRateUnit"))
                    MRPUnit = (char)dr["MRPSaleRateUnit"];
            }
            // A Color value longer than 11 characters that starts with "RateFactor:" holds a
            // multiplier. At most nine characters after the prefix are taken, converted to decimal
            // and then to int. For example, "RateFactor:12" gives the substring "12" and a
            // RateFactor of 12.
            if ((dr["Color"].ToString().Length > 11) &&
                ((string)dr["Color"]).Substring(0, 11) == "RateFactor:")
            {
                RateFactor = GeneralClass.BrironexConvert.ToInt32(
                                GeneralClass.BrironexConvert.ToDecimal(((string)dr["Color"]).Substring(11,
                                    (((string)dr["Color"]).Length - 11) < 9 ? ((string)dr["Color"]).Length - 11 : 9)));
            }

            // Quantity totals must be refreshed before the amounts, because TotQty and TotalQty
            // written by blCalculateQty are read back further down. NetRate in particular is
            // divided by TotalQty.
            blCalculateQty(dr);

            #endregion ---- Initialize Variables ----

            #region ---- Calculate Rate Base on Condition ----

            // For a price-difference return, only the gap between ChargedRate and Rate is billed.
            // For example, ChargedRate 100 and Rate 90 give a rate of 10, and for SDRN or PCRN the
            // sign flips to -10. Every other line keeps the row's Rate.
            if ((dr.Table.Columns.Contains("ReturnTypeID")) && (dr.Table.Rows.Count>0) && ((long)dr["ReturnTypeID"]!=0) && ((long)dr["ReturnTypeID"]==objReturnTypes.PriceDiffID ))
            {
                Rate = (decimal)dr["ChargedRate"]-(decimal)dr["Rate"];
                if ((TranAlias == "SDRN") || (TranAlias == "PCRN"))
                {
                    Rate = -1 * Rate;
                }
            }
            else
            {
                Rate = (decimal)dr["Rate"];
            }

            // NetRate keeps the rate as it stands before any inclusive tax is taken out. Gross
            // amount and NetSalesRate use it in inclusive mode.
            NetRate = Rate;

            #endregion ---- Calculate Rate Base on Condition ----

            #region ---- Calculate Scheme Amount ----

            decimal SchemeDiscAmt = 0.00M;
            // Only the inclusive-tax step uses SchemeDiscAmtOrg. For scheme types P and A it is a
            // percentage of the rate (NetRate 200 at 5 gives 10). For any other type the raw
            // SchemeDisc is taken as an amount per rate unit.
            decimal SchemeDiscAmtOrg = SchemeDisc;
            if (SchemeDiscType == "P" || SchemeDiscType == "A")
            {
                SchemeDiscAmtOrg = (NetRate * SchemeDisc) / 100;
            }

            #endregion ---- Calculate Scheme Amount ----

            #region ---- Calculate Exclusive Rate in case of Rate Inclusive Tax ----

            // Inclusive mode applies when BillingRate is "S", "D" or "T" and the matching
            // objSystemDef flag is set, or whenever BillingRate is "M". It also needs a tax id
            // above zero. The same test is repeated three more times further down and must stay in
            // step with this one.
            if (((
                    ((objSystemDef.RateInclusiveTax && BillingRate == "S") ||
                    (objSystemDef.DRateInclusiveTax && BillingRate == "D") ||
                    (objSystemDef.TRateInclusiveTax && BillingRate == "T") ||
                    (BillingRate == "M")))
                    && (FKTaxID > 0))
                )
            {
                // Starting from the tax row's TaxRate, the combined percentage is built by adding
                // each rate above zero according to its AppliedOn code. 'S' adds the rate itself,
                // 'T' adds that rate percent of the tax rate, and 'N' adds both.
                drTax = FindTaxRow(FKTaxID);
                TaxAmountInTax = (decimal)drTax["TaxRate"];
                SCRate = (decimal)drTax["SCRate"];
                AdSCRate = (decimal)drTax["AdSCRate"];
                AdSCRate1 = (decimal)drTax["AdSCRate1"];
                AdSCRate2 = (decimal)drTax["AdSCRate2"];
                AdSCRate3 = (decimal)drTax["AdSCRate3"];
                // The additional rates take their 'T' and 'N' percentages from this saved base
                // rate, so they do not compound on each other. The first rate uses the running
                // value, which at that point still equals the base.
                decimal tmpTaxAmountInTax = TaxAmountInTax;
                //Adding Surcharge
                //Surcharge Applied on Sale Rate i.e Surcharge on Tax
                if (SCRate > 0)
                {
                    // Worked case: TaxRate 12 with SCRate 10 gives 22 for 'S', 12 + 1.2 = 13.2 for
                    // 'T' and 12 + 10 + 1.2 = 23.2 for 'N'. An AdSCRate of 5 with 'T' then adds 5%
                    // of the base 12, so 13.2 becomes 13.8.
                    if ((char)drTax["SCAppliedOn"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + SCRate;
                    else if ((char)drTax["SCAppliedOn"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (TaxAmountInTax * SCRate) / 100;
                    else if ((char)drTax["SCAppliedOn"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + SCRate + ((TaxAmountInTax * SCRate) / 100);
                }
                if (AdSCRate > 0)
                {
                    if ((char)drTax["AdSCAppliedOn"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate;
                    else if ((char)drTax["AdSCAppliedOn"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (tmpTaxAmountInTax * AdSCRate) / 100;
                    else if ((char)drTax["AdSCAppliedOn"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate + ((tmpTaxAmountInTax * AdSCRate) / 100);
                }
                if (AdSCRate1 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn1"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate1;
                    else if ((char)drTax["AdSCAppliedOn1"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (tmpTaxAmountInTax * AdSCRate1) / 100;
                    else if ((char)drTax["AdSCAppliedOn1"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate1 + ((tmpTaxAmountInTax * AdSCRate1) / 100);
                }
                if (AdSCRate2 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn2"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate2;
                    else if ((char)drTax["AdSCAppliedOn2"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (tmpTaxAmountInTax * AdSCRate2) / 100;
                    else if ((char)drTax["AdSCAppliedOn2"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate2 + ((tmpTaxAmountInTax * AdSCRate2) / 100);
                }
                if (AdSCRate3 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn3"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate3;
                    else if ((char)drTax["AdSCAppliedOn3"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (tmpTaxAmountInTax * AdSCRate3) / 100;
                    else if ((char)drTax["AdSCAppliedOn3"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate3 + ((tmpTaxAmountInTax * AdSCRate3) / 100);
                }
                // When the tax row carries an amount in CessInRs, it is first converted to the
                // rate unit and then taken off the rate before the tax percentage is removed.
                CessInRs = GeneralClass.BrironexConvert.ToDecimal(drTax["CessInRs"]);
                CessUnit = GeneralClass.BrironexConvert.ToChar(drTax["CessUnit"]);
                decimal CessableAmtExcl = Rate;
                if (CessInRs > 0)
                {   
                    // Cess is converted only when its unit differs from the rate unit. For
                    // example, CessInRs 2 in unit '2' with RateUnit '1' and ProdConv1 10 becomes
                    // 20, and the reverse direction divides by ProdConv1 instead.
                    if (CessUnit != RateUnit)
                    {
                        if (RateUnit == '1')
                            CessInRs = CessInRs * ProdConv1;
                        else
                            CessInRs = CessInRs / ProdConv1;
                    }
                    CessableAmtExcl = Rate - CessInRs;
                }

                // bt default Applying taxcalcbyqty as false; as it is for sales
                // here it is applicable for purchase hence adding case for taxcalqty
                decimal PurchTaxPercentageOrg = (100 / (100 + TaxAmountInTax)) * (CessableAmtExcl - SchemeDiscAmtOrg);
                // The rate, less cess and the per-unit scheme amount, is scaled by 100 / (100 +
                // combined percentage); for example 112 at 12% gives 100. That figure is passed as
                // the rate for a single unit with no free quantity, and the returned amount is the
                // tax contained in one unit of Rate.
                InclusiveTaxAmt = blCalculateTaxAmt(FKTaxID,
                                (long)dr["FKProdID"],
                                (bool)dr["AddLT"],
                                MRP, MRPUnit,
                                PurchTaxPercentageOrg, RateUnit,
                                decimal.One, RateUnit,
                                decimal.Zero, RateUnit,
                                (decimal)dr["ProdConv1"],
                                PurchTaxPercentageOrg, PurchTaxPercentageOrg,
                                ref ICAmt, ref TaxAmt, ref TaxableAmt, ref TaxAmountInTax, ref ICRate, ref SCRate,
                                ref AdSCRate, ref ConsiderQty, ref ConsiderFreeQty, ref ExclusiveItems, TranType,
                                ref SCAmt, ref AdSCAmt, ref SCAmtOn, ref AdSCAmtOn,
                                ref AdSCRate1, ref AdSCAmt1, ref AdSCAmtOn1,
                                ref AdSCRate2, ref AdSCAmt2, ref AdSCAmtOn2,
                                ref AdSCRate3, ref AdSCAmt3, ref AdSCAmtOn3
                );
                // From here on Rate excludes tax, while NetRate still holds the inclusive figure.
                Rate = Rate - InclusiveTaxAmt;
            }

            #endregion ---- Calculate Exclusive Rate in case of Rate Inclusive Tax ----

            #region  ---- Calculate Gross Amount ----

            decimal QtyToCharge = Qty;
            decimal QtyToFree = FreeQty;
            // When both Charged and Free are positive, Qty is split between the two in that ratio.
            // For example, Qty 12 with Charged 10 and Free 2 gives 10 to charge and 2 free.
            // Otherwise QtyToCharge is Qty and QtyToFree is FreeQty.
            if (Charged > 0 && Free > 0)
            {
                QtyToCharge = Qty * (Charged / (Charged + Free));
                QtyToFree = Qty - (Qty * (Charged / (Charged + Free)));
            }  
            // product option is include tax as purchase rate
            if (((objSystemDef.RateInclusiveTax && BillingRate == "S") ||
                    (objSystemDef.DRateInclusiveTax && BillingRate == "D") ||
                    (objSystemDef.TRateInclusiveTax && BillingRate == "T") ||
                    (BillingRate == "M"))
                    && (FKTaxID > 0))
            {
                // In inclusive mode GrossAmt is built from NetRate, so it still contains tax;
                // otherwise it uses Rate.
                GrossAmt = blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, NetRate, ProdConv1, RateFactor);
            }
            else
            {
                GrossAmt = blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, Rate, ProdConv1, RateFactor);
            }           
            // GrossAmtOrg always uses Rate, which is the tax-exclusive rate in inclusive mode, so
            // it differs from GrossAmt only there. It is later passed to the tax calculation.
            decimal GrossAmtOrg = blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, Rate, ProdConv1, RateFactor);
            // if deduction is applied; deduction on qty
            if ((dr.Table.Columns.Contains("Deduction")) && (((decimal)dr["Deduction"]) > 0))
            {
                // A Deduction percentage reduces both gross figures before rounding. For example,
                // 1000 with a Deduction of 2 becomes 980.
                GrossAmt = GrossAmt - (GrossAmt * (decimal)dr["Deduction"] / 100);
                GrossAmtOrg = GrossAmtOrg - (GrossAmtOrg * (decimal)dr["Deduction"] / 100);
            }
            // GrossAmtOrg1 keeps the unrounded GrossAmt, so percentage scheme discounts are worked
            // out on the exact figure.
            decimal GrossAmtOrg1 = GrossAmt;          
            GrossAmt = GeneralClass.BrironexConvert.Round(GrossAmt, objSystemDef.AmountRoundOfFactor);        
            GrossAmtOrg = GeneralClass.BrironexConvert.Round(GrossAmtOrg, objSystemDef.AmountRoundOfFactor);
            

            #endregion ---- Calculate Gross Amount ----

            #region ---- Calculate Scheme Amount ----

            // Scheme types P and R are applied here, before trade discount. P takes a percentage
            // of the unrounded gross (1000 at 5 gives 50). R treats SchemeDisc as an amount per
            // unit over the charged quantity, without RateFactor.
            if (SchemeDiscType == "P" || SchemeDiscType == "R")
            {
                if (SchemeDiscType == "P")
                {
                    SchemeDiscAmt = (GrossAmtOrg1 * SchemeDisc) / 100;
                }
                else if (SchemeDiscType == "R")
                {
                    SchemeDiscAmt = blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, SchemeDisc, ProdConv1, 1);
                }
            }

            // The amount left after the scheme is rounded first, and the discount is then taken as
            // the rounded GrossAmt minus it, so GrossAmt minus SchemeDiscAmt equals
            // AmtAftSchemeDisc exactly. For types other than P and R the discount here comes out
            // as zero.
            decimal AmtAftSchemeDisc = GeneralClass.BrironexConvert.Round(GrossAmtOrg1 - SchemeDiscAmt, objSystemDef.AmountRoundOfFactor);
            SchemeDiscAmt = GeneralClass.BrironexConvert.Round(GrossAmt - AmtAftSchemeDisc, objSystemDef.AmountRoundOfFactor);

            #endregion ---- Calculate Scheme Amount ----

            #region ---- Calculate Total Quantity and Calculate Excise Amount ----

            decimal TotalQty = (decimal)dr["TotQty"];

            #region ---- Calculate Excise Amounts ----

            decimal ExciseRate = 0;
            char ExciseType = 'I';
            // Complusory to convert MRP amount to proper format as amount will rounded off to Amount Round of Factor
            decimal MRPAmount = GeneralClass.BrironexConvert.Round(blGetGrossAmt(MRPUnit, QtyUnit, QtyToCharge, MRP, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);

            // Not Inclusive are Calculated Before Trade Discount
            if (dr.Table.Columns.Contains("ExciseRate"))
            {
                // Excise runs only when the table has an ExciseRate column. ExciseAmt holds the
                // total on charged and free quantity, ExciseToAdd holds the part added on top of
                // gross, and ExciseToLess holds the part taken out of the trade-discount base.
                decimal Amt = 0;
                ExciseRate = GeneralClass.BrironexConvert.ToDecimal(dr["ExciseRate"]);
                ExciseType = GeneralClass.BrironexConvert.ToChar(dr["ExciseType"]);
                // ExciseAmt is cleared first, so an ExciseType that matches no branch below leaves
                // all three excise columns at zero.
                dr["ExciseAmt"] = 0;
                // Type 'I' treats ExciseRate as an amount per unit. The charged part may be taken
                // out of the discount base, while the free part adds to ExciseAmt only.
                if (ExciseType == 'I')
                {
                    Amt = GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    // The charged-quantity excise is taken out of the trade-discount base only
                    // when TradeDisc is not negative, or when LessByOnNegDisc allows it for a
                    // negative discount.
                    if (TradeDisc >= 0 || objSystemDef.LessByOnNegDisc)
                    {
                        ExciseAmtToReduce = Amt;
                    }
                    Amt = Amt + GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, FreeQtyUnit, QtyToFree, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                }
                else if (ExciseType == 'R')
                {
                    // Type 'R' adds the per-unit excise on both charged and free quantity on top
                    // of gross and takes nothing out of the discount base.
                    Amt = GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    Amt = Amt + GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, FreeQtyUnit, QtyToFree, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    AmtToAdd = Amt;
                }
                else if (ExciseType == 'P')
                {
                    // Type 'P' treats the rate as including excise and backs the per-unit excise
                    // out of it. For example, Rate 110 at 10 gives 110 - 110 × 100/110 = 10.
                    ExciseRate = Rate - (Rate * ((decimal)100 / ((decimal)100 + ExciseRate)));
                    Amt = GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    if (TradeDisc >= 0 || objSystemDef.LessByOnNegDisc)
                    {
                        ExciseAmtToReduce = Amt;
                    }
                    Amt = Amt + GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, FreeQtyUnit, QtyToFree, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                }
                else if (ExciseType == 'D')
                {
                    // Type 'D' takes ExciseRate percent of the rate as the per-unit excise (Rate
                    // 200 at 5 gives 10) and may take the charged part out of the discount base.
                    ExciseRate = Rate * ExciseRate / 100;
                    Amt = GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    if (TradeDisc >= 0 || objSystemDef.LessByOnNegDisc)
                    {
                        ExciseAmtToReduce = Amt;
                    }
                    Amt = Amt + GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, FreeQtyUnit, QtyToFree, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                }
                else if (ExciseType == '%')
                {
                    // Type '%' uses the same per-unit figure as 'D', but adds the excise on
                    // charged and free quantity on top of gross.
                    ExciseRate = Rate * ExciseRate / 100;
                    Amt = GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    Amt = Amt + GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, FreeQtyUnit, QtyToFree, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    AmtToAdd = Amt;
                }
                else if (ExciseType == 'M')
                {
                    // Type 'M' takes the percentage of MRP instead of the rate and converts
                    // through the MRP unit. The whole amount is added on top of gross.
                    ExciseRate = MRP * ExciseRate / 100;
                    Amt = GeneralClass.BrironexConvert.Round(blGetGrossAmt(MRPUnit, QtyUnit, QtyToCharge, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    Amt = Amt + GeneralClass.BrironexConvert.Round(blGetGrossAmt(MRPUnit, FreeQtyUnit, QtyToFree, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    AmtToAdd = Amt;
                }
                else if (ExciseType == 'A')
                {
                    // Type 'A' uses ExciseRate as an amount per unit. The charged part may be
                    // taken out of the discount base, and only the free-quantity part is added on
                    // top of gross.
                    Amt = GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    if (TradeDisc >= 0 || objSystemDef.LessByOnNegDisc)
                    {
                        ExciseAmtToReduce = Amt;
                    }
                    AmtToAdd = GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, FreeQtyUnit, QtyToFree, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    Amt = Amt + AmtToAdd;
                }
                else if (ExciseType == 'B')
                {
                    // Type 'B' backs the charged-quantity excise out of the rate as 'P' does. The
                    // reduction is tested on TradeDisc alone.
                    ExciseRate = Rate - (Rate * ((decimal)100 / ((decimal)100 + ExciseRate)));
                    Amt = GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    if (TradeDisc >= 0)
                    {
                        ExciseAmtToReduce = Amt;
                    }
                    // The free part of type 'B' is a plain percentage of the rate. The original
                    // row value is read again because ExciseRate was overwritten just above.
                    ExciseRate = Rate * (decimal)dr["ExciseRate"] / 100;
                    AmtToAdd = GeneralClass.BrironexConvert.Round(blGetGrossAmt(RateUnit, FreeQtyUnit, QtyToFree, ExciseRate, ProdConv1, 1), objSystemDef.AmountRoundOfFactor);
                    Amt = Amt + AmtToAdd;
                }
                // Every branch, including an unmatched type, ends by writing all three excise
                // columns.
                dr["ExciseAmt"] = Amt;
                dr["ExciseToAdd"] = AmtToAdd;
                dr["ExciseToLess"] = ExciseAmtToReduce;
            }

            #endregion ---- Calculate Excise Amounts ----

            #endregion ---- Calculate Total Quantity and Calculate Excise Amount ----

            #region ---- Calcuate Trade Disc Amount and (Gross - Discount) ----

            // Trade discount is a percentage of gross after taking out the reducible excise and
            // the scheme amount. For example, gross 1000, excise 0, scheme 50 and TradeDisc 10
            // give 95, which leaves 855.
            TradeDiscAmt = (GrossAmt - ExciseAmtToReduce - SchemeDiscAmt) * (TradeDisc / 100);
            AmtAftSchemeDisc = AmtAftSchemeDisc - ExciseAmtToReduce;
            decimal AmtAftTradeDisc = GeneralClass.BrironexConvert.Round(AmtAftSchemeDisc - TradeDiscAmt, objSystemDef.AmountRoundOfFactor);
            // As with the scheme, the amount left after trade discount is rounded first and the
            // discount is taken as the difference, so the rounded parts add up exactly.
            TradeDiscAmt = GeneralClass.BrironexConvert.Round(AmtAftSchemeDisc - AmtAftTradeDisc, objSystemDef.AmountRoundOfFactor);

            #endregion ---- Calcuate Trade Disc Amount and (Gross - Discount) ----

            #region  ---- Final Calculcation With Reference to Scheme Disc and Lot Discounts Type ----

            // Scheme types A and T are applied after trade discount. A takes SchemeDisc percent of
            // the unrounded gross less trade discount, and T is an amount per unit over the
            // charged quantity. Both then use the same round-and-subtract step.
            if ((SchemeDiscType == "A" || SchemeDiscType == "T"))
            {
                if (SchemeDiscType == "A")
                {
                    SchemeDiscAmt = ((GrossAmtOrg1 - TradeDiscAmt) * (SchemeDisc / 100));
                }
                else if (SchemeDiscType == "T")
                {
                    SchemeDiscAmt = blGetGrossAmt(RateUnit, QtyUnit, QtyToCharge, SchemeDisc, ProdConv1, 1);
                }

                AmtAftSchemeDisc = GeneralClass.BrironexConvert.Round(AmtAftTradeDisc - SchemeDiscAmt, objSystemDef.AmountRoundOfFactor);
                SchemeDiscAmt = GeneralClass.BrironexConvert.Round(AmtAftTradeDisc - AmtAftSchemeDisc, objSystemDef.AmountRoundOfFactor);
            }

            // product option is include tax as purchase rate
            if (((objSystemDef.RateInclusiveTax && BillingRate == "S") ||
                    (objSystemDef.DRateInclusiveTax && BillingRate == "D") ||
                    (objSystemDef.TRateInclusiveTax && BillingRate == "T") ||
                    (BillingRate == "M"))
                    && (FKTaxID > 0))
            {
                // In inclusive mode the combined tax percentage is rebuilt from the tax row. It
                // starts from whatever TaxAmountInTax holds after the earlier blCalculateTaxAmt
                // call, which changes it by ref.
                drTax = FindTaxRow(FKTaxID);
                SCRate = (decimal)drTax["SCRate"];
                AdSCRate = (decimal)drTax["AdSCRate"];
                AdSCRate1 = (decimal)drTax["AdSCRate1"];
                AdSCRate2 = (decimal)drTax["AdSCRate2"];
                AdSCRate3 = (decimal)drTax["AdSCRate3"];
                // The additional rates again take their 'T' and 'N' percentages from the saved
                // value, not from the running total.
                decimal tmpTaxAmountInTax = TaxAmountInTax;
                //Adding Surcharge
                //Surcharge Applied on Sale Rate i.e Surcharge on Tax
                if (SCRate > 0)
                {
                    if ((char)drTax["SCAppliedOn"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + SCRate;
                    else if ((char)drTax["SCAppliedOn"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (TaxAmountInTax * SCRate) / 100;
                    else if ((char)drTax["SCAppliedOn"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + SCRate + ((TaxAmountInTax * SCRate) / 100);
                }
                if (AdSCRate > 0)
                {
                    if ((char)drTax["AdSCAppliedOn"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate;
                    else if ((char)drTax["AdSCAppliedOn"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (tmpTaxAmountInTax * AdSCRate) / 100;
                    else if ((char)drTax["AdSCAppliedOn"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate + ((tmpTaxAmountInTax * AdSCRate) / 100);
                }
                if (AdSCRate1 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn1"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate1;
                    else if ((char)drTax["AdSCAppliedOn1"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (tmpTaxAmountInTax * AdSCRate1) / 100;
                    else if ((char)drTax["AdSCAppliedOn1"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate1 + ((tmpTaxAmountInTax * AdSCRate1) / 100);
                }
                if (AdSCRate2 > 0)
                {
                    if ((char)drTax["AdSCAppliedOn2"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate2;
                    else if ((char)drTax["AdSCAppliedOn2"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (tmpTaxAmountInTax * AdSCRate2) / 100;
                    else if ((char)drTax["AdSCAppliedOn2"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate2 + ((tmpTaxAmountInTax * AdSCRate2) / 100);
                }
                if (AdSCRate3 > 0)
                {                    
                    if ((char)drTax["AdSCAppliedOn3"] == 'S')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate3;
                    else if ((char)drTax["AdSCAppliedOn3"] == 'T')
                        TaxAmountInTax = TaxAmountInTax + (tmpTaxAmountInTax * AdSCRate3) / 100;
                    else if ((char)drTax["AdSCAppliedOn3"] == 'N')
                        TaxAmountInTax = TaxAmountInTax + AdSCRate3 + ((tmpTaxAmountInTax * AdSCRate3) / 100);
                }

                // in SCM; products master has CESS associated with it. when cess has value then we have to exclude it from gross amount (as it is inclusive tax)
                CessInRs = GeneralClass.BrironexConvert.ToDecimal(drTax["CessInRs"]);
                CessUnit = GeneralClass.BrironexConvert.ToChar(drTax["CessUnit"]);
                if (CessInRs > 0)
                {
                    // Here the cess is converted to the quantity unit, not the rate unit, because
                    // the next line multiplies it by Qty to get the line's total cess.
                    if (CessUnit != QtyUnit)
                    {
                        if (QtyUnit == '1')
                            CessInRs = CessInRs * ProdConv1;
                        else
                            CessInRs = CessInRs / ProdConv1;
                    }
                    // For example, cess 2 per quantity unit on a Qty of 5 gives 10, which is taken
                    // out of the gross together with the discounts.
                    CessInRs = Qty * CessInRs;
                }
                // Amount Exclusive Tax = (GrossAmt - SchemeDiscAmt - TradeDiscAmt - LotDiscAmt - Cess) * (100/ (100 + TaxPercentage))
                TotalAftDisc = (GrossAmt - SchemeDiscAmt - TradeDiscAmt - LotDisc - CessInRs) * (100 / (100 + TaxAmountInTax));
                // A positive ICRate on the tax row is backed out as well. For example, 1000 at
                // ICRate 1 becomes about 990.10.
                if (GeneralClass.BrironexConvert.ToDecimal(drTax["ICRate"]) > 0)
                    TotalAftDisc = TotalAftDisc * (100 / (100 + (decimal)drTax["ICRate"]));
            }
            else
            {
                // Without inclusive tax, the total is gross plus excise to add, less scheme, trade
                // and lot discounts. For example, 1000 − (50 + 95 + 0) = 855. A zero base gives
                // zero rather than a negative total.
                TotalAftDisc = ((GrossAmt + AmtToAdd) == 0) ? 0 : (GrossAmt + AmtToAdd) - (SchemeDiscAmt + TradeDiscAmt + LotDisc);
            }

            // Excise to add goes into both gross figures only after TotalAftDisc has been worked
            // out. The stored GrossAmt and the GrossAmtOrg given to the tax call therefore include
            // it.
            GrossAmtOrg = GrossAmtOrg + AmtToAdd;
            GrossAmt = GrossAmt + AmtToAdd;

            #endregion ---- Final Calculcation With Reference to Scheme Disc and Lot Discounts Type ----

            TotalAftDisc = GeneralClass.BrironexConvert.Round(TotalAftDisc, objSystemDef.AmountRoundOfFactor);
            
            #region  ---- Update TotalAftDisc and Set Column Values ----

            // TotalAftDisc must be on the row before the tax call, because that call reads it back
            // from the row.
            dr["GrossAmt"] = GrossAmt;
            dr["SchemeDiscAmt"] = SchemeDiscAmt;
            dr["TradeDiscAmt"] = TradeDiscAmt;
            dr["TotalAftDisc"] = TotalAftDisc;

            #endregion ---- Update TotalAftDisc and Set Column Values ----

            #region ---- Calculate MRP Amount (Lot MRP * Qty) ----

            // The MRP amount is stored only when the table has that column. Free quantity may be
            // added to it later by the tax step.
            if (dr.Table.Columns.Contains("MRPAmount"))
            {
                dr["MRPAmount"] = MRPAmount;
            }

            #endregion ---- Calculate MRP Amount (Lot MRP * Qty) ----

            #region ---- Initialize Tax and lDC Variables ----

            // ICAmt is cleared because it goes into the tax call by ref, and any earlier value
            // would carry into the result.
            ICAmt = 0.0M;

            #endregion ---- Initialize Tax and lDC Variables ----

            #region ---- Calculate and Update Net and Qantities ----

            char TaxCalcMethod;
            // The tax method comes from PurchRtnTaxCalcMethod first, then TaxCalcMethod, and is
            // 'T' when neither column exists.
            if (dr.Table.Columns.Contains("PurchRtnTaxCalcMethod"))
            {
                TaxCalcMethod = (char)dr["PurchRtnTaxCalcMethod"];
            }
            else if (dr.Table.Columns.Contains("TaxCalcMethod"))
            {
                // MRP replacement, expiry, damaged and saleable return types force method 'N',
                // which means no tax for the line.
                if ((dr.Table.Columns.Contains("ReturnTypeID")) &&
                        (((long)dr["ReturnTypeID"] == objReturnTypes.MRPReplID) ||
                            ((long)dr["ReturnTypeID"] == objReturnTypes.MRPExpiryID) ||
                            ((long)dr["ReturnTypeID"] == objReturnTypes.MRPDamagedID) ||
                            ((long)dr["ReturnTypeID"] == objReturnTypes.MRPSaleableID))
                    )
                    TaxCalcMethod = 'N';
                else
                    TaxCalcMethod = (char)dr["TaxCalcMethod"];
            }
            else
            {
                TaxCalcMethod = 'T';
            }
            // A method equal to the helper's conversion of an empty string falls back to 'T', the
            // same default as a missing column.
            if (TaxCalcMethod == GeneralClass.BrironexConvert.ToChar(""))
            {
                TaxCalcMethod = 'T';
            }

            if (TaxCalcMethod != 'N')
            {
                // For every method other than 'N', the tax is computed on the full quantities
                // using the exclusive Rate, GrossAmtOrg and the stored TotalAftDisc. The ref
                // outputs replace the local tax, rate and amount values that are written back
                // below.
                CalcTaxAmt = blCalculateTaxAmt((long)dr["FKTaxID"],
                                            (long)dr["FKProdID"],
                                            (bool)dr["AddLT"],
                                            MRP,
                                            MRPUnit,
                                            Rate,
                                            RateUnit,
                                            Qty,
                                            QtyUnit,
                                            FreeQty,
                                            FreeQtyUnit,
                                            (decimal)dr["ProdConv1"],
                                            GrossAmtOrg,
                                            (decimal)dr["TotalAftDisc"],
                                            ref ICAmt,
                                            ref TaxAmt,
                                            ref TaxableAmt,
                                            ref TaxAmountInTax,
                                            ref ICRate,
                                            ref SCRate,
                                            ref AdSCRate,
                                            ref ConsiderQty,
                                            ref ConsiderFreeQty,
                                            ref ExclusiveItems,
                                            TranType,
                                            ref SCAmt,
                                            ref AdSCAmt,
                                            ref SCAmtOn,
                                            ref AdSCAmtOn,
                                            ref AdSCRate1,
                                            ref AdSCAmt1,
                                            ref AdSCAmtOn1,
                                            ref AdSCRate2,
                                            ref AdSCAmt2,
                                            ref AdSCAmtOn2,
                                            ref AdSCRate3,
                                            ref AdSCAmt3,
                                            ref AdSCAmtOn3
                );

                #region ---- Update Qty in Case of Consider Qty Is On (Free Qty is or is not considere as the TaxCalculations Is on only on Charged Qty ----

                // When the tax call reports that free quantity counts, the MRP value of the free
                // quantity is added to MRPAmount. That raises the ceiling used by the MRP cap
                // below.
                if (ConsiderFreeQty && FreeQty > 0)
                {
                    MRPAmount = MRPAmount + blGetGrossAmt(MRPUnit, FreeQtyUnit, FreeQty, MRP, ProdConv1, 1);
                    if (dr.Table.Columns.Contains("MRPAmount"))
                    {
                        dr["MRPAmount"] = MRPAmount;
                    }

                }

                #endregion ---- Update Qty in Case of Consider Qty Is On (Free Qty is or is not considere as the TaxCalculations Is on only on Charged Qty ----

                #region ---- Update Qty in Case of Consider Qty Is On (Free Qty is or is not considere as the TaxCalculations Is on only on Charged Qty ----

                // For a price-difference return, when the tax call reports ConsiderQty, both tax
                // and taxable amount are set to zero.
                if (dr.Table.Columns.Contains("ReturnTypeID") && (long)dr["ReturnTypeID"] == objReturnTypes.PriceDiffID)
                {
                    if (ConsiderQty)
                    { 
                        TaxableAmt = 0;
                        CalcTaxAmt = 0;
                    }
                }

                #endregion ---- Update Qty in Case of Consider Qty Is On (Free Qty is or is not considere as the TaxCalculations Is on only on Charged Qty ----

            }
            else
            {
                // Method 'N' zeroes the tax amounts and ICAmt, but the rate values keep whatever
                // they held before.
                TaxableAmt = 0;
                CalcTaxAmt = 0;
                SCAmt = 0;
                AdSCAmt = 0;
                AdSCAmt1 = 0;
                AdSCAmt2 = 0;
                ICAmt = 0;
            }

            // The tax results are written back here, and TaxAmt is read back from the row just
            // below, so the row is the single source for the later steps.
            dr["TaxAmt"] = CalcTaxAmt;
            dr["TaxableAmt"] = TaxableAmt;
            dr["ICAmt"] = ICAmt;
            dr["SCRate"] = SCRate;
            dr["AdSCRate"] = AdSCRate;
            dr["SCAmt"] = SCAmt;
            dr["AdSCAmt"] = AdSCAmt;
            dr["AdSCRate1"] = AdSCRate1;
            dr["AdSCAmt1"] = AdSCAmt1;
            dr["AdSCRate2"] = AdSCRate2;
            dr["AdSCAmt2"] = AdSCAmt2;
            dr["AdSCRate3"] = AdSCRate3;
            dr["AdSCAmt3"] = AdSCAmt3;
            // The columns for amounts that rates are applied on are written only when SCOnAmt
            // exists. The other AdSCOnAmt columns are assumed to exist along with it.
            if (dr.Table.Columns.Contains("SCOnAmt"))
            {
                dr["SCOnAmt"] = SCAmtOn;
                dr["AdSCOnAmt"] = AdSCAmtOn;
                dr["AdSCOnAmt1"] = AdSCAmtOn1;
                dr["AdSCOnAmt2"] = AdSCAmtOn2;
                dr["AdSCOnAmt3"] = AdSCAmtOn3;
            }            
            dr["ICRate"] = ICRate;
            // TaxRate stores the percentage as it stands after the tax call, not the rate from the
            // tax row.
            dr["TaxRate"] = TaxAmountInTax;

            #endregion ---- Calculate and Update Net and Qantities ----

            #region  ---- Recalculate Total Aft Discount Amount in Case of (Trade: Rate and Tax Inclusive and Purchase: Rate and Tax Inclusive) or MDN to avoid mismatch with party tot and tax amt ----

            TaxAmt = (decimal)dr["TaxAmt"];
            // In inclusive mode the line total is rebuilt as gross less discounts, tax and ICAmt,
            // so that total plus tax plus ICAmt matches the inclusive gross. This test does not
            // check the tax id.
            if (((objSystemDef.RateInclusiveTax && BillingRate == "S") ||
                    (objSystemDef.DRateInclusiveTax && BillingRate == "D") ||
                    (objSystemDef.TRateInclusiveTax && BillingRate == "T") ||
                    (BillingRate == "M")))
                TotalAftDisc = GeneralClass.BrironexConvert.Round(GrossAmt - SchemeDiscAmt - TradeDiscAmt - LotDisc - TaxAmt - ICAmt, objSystemDef.AmountRoundOfFactor);

            // ICAmt is counted inside TotalAftDisc from here on, so FinalAmt and NetRate include
            // it.
            TotalAftDisc = TotalAftDisc + ICAmt;
            // When AddLT is off and an MRP amount exists, total plus tax may not exceed it. The
            // excess is taken out of both, in the ratio of total to total plus tax.
            if (!AddLT && MRPAmount > 0 && TotalAftDisc + TaxAmt > MRPAmount)
            {
                // Worked case: total 100, tax 20 and MRPAmount 110 give a tax of 110 − (100/120) ×
                // 110, about 18.33 before rounding. The total becomes 110 minus that tax.
                TaxAmt = GeneralClass.BrironexConvert.Round(MRPAmount - ((TotalAftDisc / (TotalAftDisc + TaxAmt)) * MRPAmount), objSystemDef.AmountRoundOfFactor);
                TotalAftDisc = MRPAmount - TaxAmt;
                // The tax call runs again on the capped figures, as one unit in unit '1', to
                // refresh the surcharge amounts, the amounts they are applied on and TaxAmt, which
                // it changes by ref.
                InclusiveTaxAmt = blCalculateTaxAmt((long)dr["FKTaxID"],
                                           (long)dr["FKProdID"],
                                           (bool)dr["AddLT"],
                                           MRPAmount,
                                           '1',
                                           TotalAftDisc,
                                           '1',
                                           decimal.One,
                                           '1',
                                           decimal.Zero,
                                           '1',
                                           (decimal)dr["ProdConv1"],
                                           TotalAftDisc,
                                           TotalAftDisc,
                                           ref ICAmt,
                                           ref TaxAmt,
                                           ref TaxableAmt,
                                           ref TaxAmountInTax,
                                           ref ICRate,
                                           ref SCRate,
                                           ref AdSCRate,
                                           ref ConsiderQty,
                                           ref ConsiderFreeQty,
                                           ref ExclusiveItems,
                                           TranType,
                                           ref SCAmt,
                                           ref AdSCAmt,
                                           ref SCAmtOn,
                                           ref AdSCAmtOn,
                                           ref AdSCRate1,
                                           ref AdSCAmt1,
                                           ref AdSCAmtOn1,
                                           ref AdSCRate2,
                                           ref AdSCAmt2,
                                           ref AdSCAmtOn2,
                                           ref AdSCRate3,
                                           ref AdSCAmt3,
                                           ref AdSCAmtOn3
                );
                // The total is recomputed from TaxAmt after the call, so total plus tax equals
                // MRPAmount exactly.
                TotalAftDisc = MRPAmount - TaxAmt;
                dr["TaxAmt"] = TaxAmt;
                // After capping, the taxable amount stored is the capped line total.
                dr["TaxableAmt"] = TotalAftDisc;
                dr["SCAmt"] = SCAmt;
                dr["AdSCAmt"] = AdSCAmt;
                dr["AdSCAmt1"] = AdSCAmt1;
                dr["AdSCAmt2"] = AdSCAmt2;
                dr["AdSCAmt3"] = AdSCAmt3;

                if (dr.Table.Columns.Contains("SCOnAmt"))
                {
                    dr["SCOnAmt"] = SCAmtOn;
                    dr["AdSCOnAmt"] = AdSCAmtOn;
                    dr["AdSCOnAmt1"] = AdSCAmtOn1;
                    dr["AdSCOnAmt2"] = AdSCAmtOn2;
                    dr["AdSCOnAmt3"] = AdSCAmtOn3;
                }
            }

            // FinalAmt leaves out tax for PINV, PDRN and PCRN, and for SCRN when the invoice
            // DocType is 'X', but only when the header row's IsReceived is true. In every other
            // case it is total plus tax.
            dr["TotalAftDisc"] = TotalAftDisc;
            //FinalAmt Unrounded
            if ((TranAlias == "PINV" ||
                    TranAlias == "PDRN" ||
                    TranAlias == "PCRN" ||
                    (TranAlias == "SCRN" && (dsInvoice.Transaction[0].DocType == 'X'))
                ) &&
                (dr.Table.DataSet != null && dr.Table.DataSet.Tables[0].Rows.Count > 0) &&
                (dr.Table.DataSet.Tables[0].Columns.Contains("IsReceived")) &&
                (GeneralClass.BrironexConvert.ToBoolean(dr.Table.DataSet.Tables[0].Rows[0]["IsReceived"])))
            {
                dr["FinalAmt"] = TotalAftDisc;
            }
            else
            {
                dr["FinalAmt"] = TotalAftDisc + TaxAmt;
            }
            // NetRate is total plus tax divided by TotalQty, which counts free quantity too. For
            // example, 1000 + 120 over 12 gives about 93.33. When TotalQty is zero, NetRate is 0
            // and no division happens.
            if (((decimal)dr["TotalQty"]) > 0)
            {
                dr["NetRate"] = GeneralClass.BrironexConvert.Round((TotalAftDisc + TaxAmt) / ((decimal)dr["TotalQty"]), objSystemDef.AmountRoundOfFactor);
            }
            else
            {
                dr["NetRate"] = 0;
            }
            
            #endregion ---- Recalculate Total Aft Discount Amount in Case of (Trade: Rate and Tax Inclusive and Purchase: Rate and Tax Inclusive) or MDN to avoid mismatch with party tot and tax amt ----

            // NetSalesRate is filled only when that column exists. It is a tax-inclusive rate for
            // one unit.
            if (dr.Table.Columns.Contains("NetSalesRate"))
            {
                decimal BaseRate = 0;
                // For sales in inclusive mode the entered rate already contains tax, so NetRate is
                // used as it is.
                if (TranType == 'S')
                {
                    if (((objSystemDef.RateInclusiveTax && (BillingRate == "S")) ||
                            (objSystemDef.DRateInclusiveTax && (BillingRate == "D")) ||
                            (objSystemDef.TRateInclusiveTax && (BillingRate == "T")) ||
                            (BillingRate == "M")))
                    {
                        BaseRate = NetRate;
                    }
                    else
                    {
                        // Otherwise the tax outputs are cleared and tax is worked out on one unit
                        // of the row's Rate in its own unit, and that tax plus Rate gives the
                        // base. For example, Rate 100 with a returned tax of 12 gives 112.
                        ICAmt = 0.0M;
                        CalcTaxAmt = 0.0M;
                        TaxableAmt = 0;
                        TaxAmountInTax = 0;
                        ICRate = 0;
                        SCAmt = 0;
                        AdSCAmt = 0;
                        SCAmtOn = 0;
                        AdSCAmtOn = 0;
                        CalcTaxAmt = blCalculateTaxAmt((long)dr["FKTaxID"], (long)dr["FKProdID"],
                                                    (bool)dr["AddLT"], MRP, 
                                                    MRPUnit,
                                                    (decimal)dr["Rate"], (char)dr["RateUnit"],
                                                    decimal.One, (char)dr["RateUnit"], decimal.Zero, (char)dr["RateUnit"],
                                                    (decimal)dr["ProdConv1"], (decimal)dr["Rate"], (decimal)dr["Rate"],
                                                    ref ICAmt, ref TaxAmt, ref TaxableAmt, ref TaxAmountInTax, ref ICRate, ref SCRate,
                                                    ref AdSCRate, ref ConsiderQty, ref ConsiderFreeQty, ref ExclusiveItems, TranType,
                                                    ref SCAmt, ref AdSCAmt, ref SCAmtOn, ref AdSCAmtOn
                                 ,
                                 ref AdSCRate1, ref AdSCAmt1, ref AdSCAmtOn1,
                                 ref AdSCRate2, ref AdSCAmt2, ref AdSCAmtOn2,
                                 ref AdSCRate3, ref AdSCAmt3, ref AdSCAmtOn3

                                );
                        BaseRate = CalcTaxAmt + ((decimal)dr["Rate"]);
                    }
                }
                else if (dr.Table.Columns.Contains("FKSaleTaxID"))
                {
                    // For transactions other than 'S', the base comes only when FKSaleTaxID
                    // exists. It uses SaleRate in MRPUnit, either as it is in inclusive mode or
                    // with tax on one unit added. With neither case the stored value is 0.
                    if (((objSystemDef.RateInclusiveTax && (BillingRate == "S")) ||
                            (objSystemDef.DRateInclusiveTax && (BillingRate == "D")) ||
                            (objSystemDef.TRateInclusiveTax && (BillingRate == "T")) ||
                            (BillingRate == "M")))
                    {
                        BaseRate = ((decimal)dr["SaleRate"]);
                    }
                    else
                    {
                        // Every ref output is cleared before this call so that amounts from the
                        // line's own tax do not carry into the sale-rate figure.
                        ICAmt = 0.0M;
                        CalcTaxAmt = 0.0M;
                        TaxableAmt = 0;
                        TaxAmountInTax = 0;
                        ICRate = 0;
                        SCAmt = 0;
                        AdSCAmt = 0;
                        SCAmtOn = 0;
                        AdSCAmtOn = 0;
                        AdSCAmt1 = 0;
                        AdSCAmtOn1 = 0;
                        AdSCAmt2 = 0;
                        AdSCAmtOn2 = 0;
                        AdSCAmt3 = 0;
                        AdSCAmtOn3 = 0;
                        CalcTaxAmt = blCalculateTaxAmt((long)dr["FKSaleTaxID"], (long)dr["FKProdID"],
                                                    (bool)dr["AddLT"], MRP,
                                                    MRPUnit,
                                                    (decimal)dr["SaleRate"], (char)dr["MRPUnit"],
                                                    decimal.One, (char)dr["MRPUnit"], 
                                                    decimal.Zero, (char)dr["MRPUnit"],
                                                    (decimal)dr["ProdConv1"], (decimal)dr["SaleRate"], (decimal)dr["SaleRate"],
                                                    ref ICAmt, ref TaxAmt, ref TaxableAmt, ref TaxAmountInTax, ref ICRate, ref SCRate,
                                                    ref AdSCRate, ref ConsiderQty, ref ConsiderFreeQty, ref ExclusiveItems, TranType,
                                                    ref SCAmt, ref AdSCAmt, ref SCAmtOn, ref AdSCAmtOn
                                 ,
                                 ref AdSCRate1, ref AdSCAmt1, ref AdSCAmtOn1,
                                 ref AdSCRate2, ref AdSCAmt2, ref AdSCAmtOn2,
                                 ref AdSCRate3, ref AdSCAmt3, ref AdSCAmtOn3

                                );
                        BaseRate = CalcTaxAmt + ((decimal)dr["SaleRate"]);
                    }
                }

                // The base rate is rounded by AmountRoundOfFactor like the other amounts.
                dr["NetSalesRate"] = GeneralClass.BrironexConvert.Round(BaseRate, objSystemDef.AmountRoundOfFactor);
            }

        }

        /// <summary>
        /// Recalculates every row of the named table whose FKProdID is above zero. If the table has
        /// no FKProdID column, no row is processed.
        /// </summary>
        public void blCalculateExpression(DataSet ds, string TableName, char TranType)
        {
            if (ds.Tables.Count > 0)
            {
                // AcceptChanges commits the table's pending edits first. Rows marked deleted are
                // removed, so the loop never reads their values, and the edits made in the loop
                // show up as changes from this point.
                ds.Tables[TableName].AcceptChanges();
                if (ds.Tables[TableName].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[TableName].Rows)
                    {
                        if (ds.Tables[TableName].Columns.Contains("FKProdID"))
                            if (GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]) > 0)
                                blCalculateExpression(dr, TranType);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the quantity totals for a line in both units, for the current quantities and for
        /// the p-prefixed ones. Unit '1' figures divide a unit-'2' quantity by ProdConv1, and unit
        /// '2' figures multiply a unit-'1' quantity by it. Each result is rounded to four places,
        /// away from zero.
        /// </summary>
        public void blCalculateQty(DataRow dr)
        {
            char Unit = (char)dr["QtyUnit"];
            char pUnit = (char)dr["pQtyUnit"];
            char FreeQtyUnit = (char)dr["FreeQtyUnit"];
            char pFreeQtyUnit = (char)dr["pFreeQtyUnit"];
            decimal ProdConv1 = (decimal)dr["ProdConv1"];
            decimal PProdConv1 = (decimal)dr["pProdConv1"];
            decimal Qty = (decimal)dr["Qty"], FreeQty = (decimal)dr["FreeQty"];
            decimal pQty = (decimal)dr["pQty"], pFreeQty = (decimal)dr["pFreeQty"];
            // All the quantity columns are skipped when ProdConv1 is zero or negative, which
            // avoids dividing by it, and they keep their earlier values.
            if (ProdConv1 > 0)
            {
                //------------------------------Normal Calculations-----------------------
                dr["TotQty"] = Math.Round(Unit == '1' ? Qty : Qty / ProdConv1, 4, MidpointRounding.AwayFromZero);
                // Worked case: Qty 5 in unit '2', FreeQty 1 in unit '1' and ProdConv1 10 give
                // TotQty 0.5, TotFreeQty 1, TotQtyUnit2 50, TotFreeQtyUnit2 10, TotalQty 1.5 and
                // TotalQtyUnit2 60.
                dr["TotFreeQty"] = Math.Round(FreeQtyUnit == '1' ? FreeQty : FreeQty / ProdConv1, 4, MidpointRounding.AwayFromZero);
                dr["TotQtyUnit2"] = Math.Round(Unit == '2' ? Qty : Qty * ProdConv1, 4, MidpointRounding.AwayFromZero);
                dr["TotFreeQtyUnit2"] = Math.Round(FreeQtyUnit == '2' ? FreeQty : FreeQty * ProdConv1, 4, MidpointRounding.AwayFromZero);
                dr["TotalQty"] = Math.Round((Unit == '1' ? Qty : Qty / ProdConv1) + (FreeQtyUnit == '1' ? FreeQty : FreeQty / ProdConv1), 4, MidpointRounding.AwayFromZero);
                // The p-prefixed totals use their own units and pProdConv1, whose value is not
                // checked here.
                dr["pTotalQty"] = Math.Round((pUnit == '1' ? pQty : pQty / PProdConv1) + (pFreeQtyUnit == '1' ? pFreeQty : pFreeQty / PProdConv1), 4, MidpointRounding.AwayFromZero);
                dr["TotalQtyUnit2"] = Math.Round((Unit == '2' ? Qty : Qty * ProdConv1) + (FreeQtyUnit == '2' ? FreeQty : FreeQty * ProdConv1), 4, MidpointRounding.AwayFromZero);
                dr["pTotalQtyUnit2"] = Math.Round((pUnit == '2' ? pQty : pQty * PProdConv1) + (pFreeQtyUnit == '2' ? pFreeQty : pFreeQty * PProdConv1), 4, MidpointRounding.AwayFromZero);
                // QtyInNos is a whole number. For a unit-'1' line it takes TotalQtyUnit2;
                // otherwise it takes TotalQty. In the case above Unit is '2', so 1.5 rounds away
                // from zero to 2.
                dr["QtyInNos"] = Math.Round((Unit == '1') ? (decimal)dr["TotalQtyUnit2"] : (decimal)dr["TotalQty"], 0, MidpointRounding.AwayFromZero);
            }
            // FinalAmt is always reset to the stored total plus tax, even when ProdConv1 is not
            // positive. blCalculateExpression later overwrites it with the new figures.
            dr["FinalAmt"] = (decimal)dr["TotalAftDisc"] + (decimal)dr["TaxAmt"];
        }

        /// <summary>
        /// Returns what TotalQty would be for a given quantity, using the row's current free
        /// quantity, units and ProdConv1, without writing anything to the row. For example, Qty 20
        /// in unit '1' with FreeQty 5 in unit '2' and ProdConv1 10 gives 20.5.
        /// </summary>
        public decimal blCalculateTotalQty(DataRow dr, decimal Qty)
        {
            char Unit = (char)dr["QtyUnit"];
            char FreeQtyUnit = (char)dr["FreeQtyUnit"];
            decimal ProdConv1 = (decimal)dr["ProdConv1"];
            decimal FreeQty = (decimal)dr["FreeQty"];
            if (ProdConv1 > 0)
            {
                return Math.Round((Unit == '1' ? Qty : Qty / ProdConv1) + (FreeQtyUnit == '1' ? FreeQty : FreeQty / ProdConv1), 4, MidpointRounding.AwayFromZero);
            }
            else
            {
                // With a zero or negative ProdConv1 the quantity comes back as passed, and the
                // free quantity is not added.
                return Qty;
            }
        }

        #endregion ---- Calculate Invoice Calcualtions ----

        #endregion ------------------------- Sales / Purchase Return  -------------------------
    }
}
