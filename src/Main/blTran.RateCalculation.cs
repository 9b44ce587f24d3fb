/*
 * Works out rates and promotion effects for the detail rows of the invoice dataset held in
 * dsInvoice. The blCalculateRates overloads take cash discount and freight from Transaction[0] and
 * work out a composition flag from objSystemDef. For each eligible detail row they then call
 * blCalculateNetPurRate, which writes CostRate, followed by blCalculateSalesRate. Transactions
 * with TranAlias "PGRN" go through blCalculateReplNetPurRate instead, which spreads the gross
 * value of the Return rows over the Detail rows. GetFreeProductPromotion adds a free-product line
 * to the invoice, and blGetSchemeMsg checks that enough stock exists for a free-quantity scheme.
 */
#region Directives

using System;
using System.Data;
using System.Linq;
using System.Data.OleDb; 
 
using SystemClass;
using BrironexDataControls.DataSets; 
using GeneralClass;
 
using System.ServiceModel;
using RestSharp;
using System.Security.Principal;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using BL;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using ErrorClass;

#endregion Directives;

namespace BL.Main
{
	internal partial class blTran : blBase
	{
        /// <summary>
        /// Builds and appends a detail row for the promotion product FKPromotionProdID, linked to
        /// the ordered product FKProdID. The row is free by default. When FreeQtyValue is positive,
        /// it becomes a billed row priced at that value instead. The quantity scales PromotionQty
        /// by totalOrderQty / totalPromoQty, so totalPromoQty must be non-zero, because decimal
        /// division by zero throws. drAttrId, when given, supplies FKInvAttrID and InvAttrName for
        /// an attribute link row.
        /// </summary>
        private void GetFreeProductPromotion(long FKPromotionProdID, long FKProdID, decimal totalOrderQty, decimal totalPromoQty, char PromotionUnit, decimal PromotionQty, decimal FreeQtyValue, DataRow drAttrId = null)
        {
            BrironexDataControls.DataSets.dsProduct dsProduct1 = new BrironexDataControls.DataSets.dsProduct();
            BrironexDataControls.DataSets.drDetail dsInvoiceNewRow = dsInvoice.Detail.GetNewRow();
            dsInvoiceNewRow.FKProdID = FKPromotionProdID;
            dsInvoiceNewRow.CauseOfVirtual = false;
            // Loads the promotion product into dsProduct1 by its ID with an empty barcode, using
            // the transaction's location and entry date. blSetProductDetails then copies the
            // product data onto the new row.
            objblProduct.blGetProductByBarcode(dsProduct1, "",
                dsInvoice.Transaction[0].FKLocationID, FKPromotionProdID, 0,
                false, dsInvoice.Transaction[0].EntryDate,
                dsInvoice.Transaction[0].FKLocationID,
                false, TranAlias, false, true);
            blSetProductDetails( dsInvoiceNewRow, dsProduct1, 0, objSystemDef.SchemeDiscType);
            dsInvoiceNewRow.Qty = 0;
            // The cast to int truncates the scaled quantity. For example, PromotionQty 1,
            // totalOrderQty 25 and totalPromoQty 10 give 1 × 2.5 = 2.5, which becomes a FreeQty of
            // 2.
            dsInvoiceNewRow.FreeQty = (int)(PromotionQty * (totalOrderQty / totalPromoQty));
            dsInvoiceNewRow.FreeQtyUnit = PromotionUnit;
            dsInvoiceNewRow.FreeQtyUnitDesc = PromotionUnit == '1' ? dsInvoiceNewRow.Unit1 : dsInvoiceNewRow.Unit2;
            dsInvoiceNewRow.TotalAftDisc = 0;
            dsInvoiceNewRow.Remarks = "";
            dsInvoiceNewRow.ModeForm = 0;
            dsInvoiceNewRow.RateUnit = PromotionUnit;
            dsInvoiceNewRow.RateUnitDesc = PromotionUnit == '1' ? dsInvoiceNewRow.Unit1 : dsInvoiceNewRow.Unit2;
            dsInvoiceNewRow.FKLinkedProdID = FKProdID;
            // For rows whose StockFlag is 'O', the lot starts at 0. The lot, barcode, batch,
            // colour, MRP, rate and expiry are taken from the first batch returned for the
            // product, and the lot stays 0 when no batch came back.
            if (dsInvoiceNewRow.StockFlag == 'O')
            {
                dsInvoiceNewRow.FKLotID = 0;
                if (dsProduct1.Batch.Count > 0)
                {
                    dsInvoiceNewRow.FKLotID = dsProduct1.Batch[0].PKLotID;
                    dsInvoiceNewRow.Barcode = dsProduct1.Batch[0].Barcode;
                    dsInvoiceNewRow.LotAlias = dsProduct1.Batch[0].LotAlias;

                    // Chained assignments set both the stored value and its print copy to the
                    // batch's value.
                    dsInvoiceNewRow.Batch = dsInvoiceNewRow.BatchToPrint = dsProduct1.Batch[0].Batch;
                    dsInvoiceNewRow.Color = dsInvoiceNewRow.ColorToPrint = dsProduct1.Batch[0].Color;
                    dsInvoiceNewRow.MRP = dsInvoiceNewRow.MRPToPrint = dsProduct1.Batch[0].MRP;
                    dsInvoiceNewRow.Rate = dsProduct1.Batch[0].Rate;
                    dsInvoiceNewRow.AddLT = dsProduct1.Batch[0].AddLT;
                    dsInvoiceNewRow.ExpiryDate = dsProduct1.Batch[0].ExpiryDate;
                }
            }
            // A positive FreeQtyValue moves the computed quantity from FreeQty into Qty and sets
            // Rate to FreeQtyValue. Every unit field is set to PromotionUnit, so the line is
            // billed at that rate rather than given free.
            if (FreeQtyValue > 0)
            {
                dsInvoiceNewRow.Rate = FreeQtyValue;
                dsInvoiceNewRow.Qty = (int)(PromotionQty * (totalOrderQty / totalPromoQty));
                dsInvoiceNewRow.QtyUnit = PromotionUnit;
                dsInvoiceNewRow.QtyUnitDesc = PromotionUnit == '1' ? dsInvoiceNewRow.Unit1 : dsInvoiceNewRow.Unit2;
                dsInvoiceNewRow.FreeQty = 0;
                dsInvoiceNewRow.FreeQtyUnit = PromotionUnit;
                dsInvoiceNewRow.FreeQtyUnitDesc = PromotionUnit == '1' ? dsInvoiceNewRow.Unit1 : dsInvoiceNewRow.Unit2;
                dsInvoiceNewRow.RateUnit = PromotionUnit;
                dsInvoiceNewRow.RateUnitDesc = PromotionUnit == '1' ? dsInvoiceNewRow.Unit1 : dsInvoiceNewRow.Unit2;
            }
            // Tags the row with the linked product ID padded to 20 characters between the "PRFP"
            // markers.
            dsInvoiceNewRow.PromoDtl = "PRFP" + FKProdID.ToString().PadRight(20, ' ') + "~PRFP";

            // Looks for an existing attribute link keyed on the new row's SrNo, ID and FKSeriesID.
            // The lookup runs before the row is added, using the keys the row received from
            // GetNewRow.
            DataRow[] aInvAttr = dsInvoice.InvProdAttrLnk.Select("SrNo=" + dsInvoiceNewRow.SrNo.ToInt64() +
                " And FKID=" + dsInvoiceNewRow.ID.ToInt64() +
                " And FKSeriesID=" + dsInvoiceNewRow.FKSeriesID.ToInt64());
            // A link is created only when none exists yet and drAttrId is a non-empty row. This
            // prevents a duplicate link for the same row keys.
            if (aInvAttr.Length == 0 && drAttrId != null && drAttrId.ItemArray.Length > 0)
            {
                drInvProdAttrLnk drAttr = (drInvProdAttrLnk)dsInvoice.InvProdAttrLnk.NewRow();
                drAttr.FKID = ((long)dsInvoiceNewRow.ID);
                drAttr.FKSeriesID = ((long)dsInvoiceNewRow.FKSeriesID);
                drAttr.FKInvAttrID = drAttrId["FKInvAttrID"].ToInt64();
                drAttr.SrNo = ((long)dsInvoiceNewRow.SrNo);
                drAttr["InvAttrName"] = drAttrId["InvAttrName"];
                dsInvoice.InvProdAttrLnk.Rows.Add(drAttr);
                // AcceptChanges marks the attribute table's rows as unchanged right after the add.
                dsInvoice.InvProdAttrLnk.AcceptChanges();
            }
           

            // The row is added to Detail first, and then blCalculateExpression works out its
            // amounts for the current TranType.
            dsInvoice.Detail.AddRow(dsInvoiceNewRow);
            blCalculateExpression(dsInvoiceNewRow, TranType);
        }
        /// <summary>
        /// Returns a "SchemeNtAvl" message when the stock cannot cover a free-quantity scheme on
        /// this row, and returns an empty string otherwise. The check runs only when promotions are
        /// enabled on both the transaction and the system, the row has a product, and TranAlias is
        /// "SINV" or "SPSL". Quantities are recalculated with blCalculateQty before the promotions
        /// are fetched.
        /// </summary>
        public string blGetSchemeMsg(BrironexDataControls.DataSets.drDetail drDetail)
        {
            if (dsInvoice.Transaction[0].ApplyPromotion && objSystemDef.ApplyPromotion)
            {
                if (((long)drDetail["FKProdID"]) > 0 && (TranAlias == "SINV" || TranAlias == "SPSL"))
                {
                    blCalculateQty(drDetail);
                    BrironexDataControls.DataSets.dtPromotions dtPromotions1 = blGetProductPromotions(drDetail);
                    if (dtPromotions1.Count > 0)
                    {
                        BrironexDataControls.DataSets.drPromotions[] drA = dtPromotions1.GetSelectedRows(" Apply ");
                        if (drA.Length > 0)
                        {
                            DataRow[] drB = null;
                            decimal PromotionBillQty = 0, Rate1 = 0, Qty1 = 0, Qty2 = 0, Rate2 = 0;
                            decimal Rate = 0;
                            bool IsPriorityInPromo = false;
                            bool isDupFF = false;

                            const string filter = "Promotion='FQ' ";
                            // GetPromotionRow narrows drA to the applicable "FQ" promotion and
                            // fills the ref values used below. PromotionBillQty, Rate1, Qty1 and
                            // IsPriorityInPromo all come from it.
                            GetPromotionRow(ref drA, ref drB, ref PromotionBillQty, ref Rate1, ref Qty1, ref Qty2, ref Rate2, ref Rate, ref IsPriorityInPromo, drDetail, filter, dtPromotions1, dsInvoice.Transaction[0].FKPartyID, "PLFQ", ref isDupFF);

                            if (drA != null && drA.Length > 0)
                            {
                                BrironexDataControls.DataSets.drPromotions p = drA[0];

                                decimal FreeProdQty;

                                // When the promotion applies in unit '2', the Rate1 value from
                                // GetPromotionRow replaces PromotionBillQty for the threshold
                                // test.
                                if (p.PromotionApplyUnit == '2') PromotionBillQty = Rate1;

                                // Nothing is checked below the apply quantity. For example, with
                                // apply quantity 10 and promotion quantity 2, a bill quantity of 8
                                // returns an empty string.
                                if (PromotionBillQty >= p.PromotionApplyQty)
                                {
                                    // Example with apply quantity 10, promotion quantity 2, Qty1 0
                                    // and bill quantity 24: NumberOfApply is 12, TotalApply / 12
                                    // is exactly 2, and FreeProdQty = 24 − 24 × 10/12, which is
                                    // about 4 after rounding to four places.
                                    decimal NumberOfApply = p.PromotionApplyQty + p.PromotionQty;
                                    decimal TotalApply = PromotionBillQty + Qty1;
                                    decimal TotalAppl = Math.Round(TotalApply / NumberOfApply, 0, MidpointRounding.AwayFromZero);
                                    if ((TotalApply / NumberOfApply - TotalAppl) == 0)
                                    {
                                        FreeProdQty = Math.Round(PromotionBillQty + Qty1 - ((PromotionBillQty + Qty1) * (p.PromotionApplyQty / NumberOfApply)), 4, MidpointRounding.AwayFromZero);
                                    }
                                    else
                                        FreeProdQty = (int)(PromotionBillQty / p.PromotionApplyQty) * p.PromotionQty;

                                    decimal qty = 0;
                                    // With priority set, stock is read for the row's own lot.
                                    // Otherwise lot 0 is passed. In both cases the unit is the
                                    // promotion's unit.
                                    if (IsPriorityInPromo)
                                    {
                                        qty = blGetProdStock((long)drDetail["FKProdID"], drDetail["FKLocationID"].ToString().PadRight(12, ' '),
                                        dsInvoice.Transaction[0].EntryDate, TranType,
                                        TranAlias, drDetail.FKLotID, p.PromotionUnit);
                                        // For a row with ModeForm 1, the row's pTotalQty or
                                        // pTotalQtyUnit2 is added to the stock figure. In the
                                        // priority branch this happens only while the lot still
                                        // equals pFKLotID.
                                        if (((int)drDetail["ModeForm"]) == 1 && drDetail.FKLotID == drDetail.pFKLotID)
                                        {
                                            if (p.PromotionUnit == 1) qty = qty + ((decimal)drDetail["pTotalQty"]);
                                            else qty = qty + ((decimal)drDetail["pTotalQtyUnit2"]);
                                        }
                                    }
                                    else
                                    {
                                        qty = blGetProdStock((long)drDetail["FKProdID"], drDetail["FKLocationID"].ToString().PadRight(12, ' '),
                                       dsInvoice.Transaction[0].EntryDate, TranType,
                                       TranAlias, 0, p.PromotionUnit);
                                        if (((int)drDetail["ModeForm"]) == 1)
                                        {
                                            if (p.PromotionUnit == 1) qty = qty + ((decimal)drDetail["pTotalQty"]);
                                            else qty = qty + ((decimal)drDetail["pTotalQtyUnit2"]);
                                        }
                                    }

                                    // Required stock is the bill quantity alone when the total
                                    // divided exactly, and the bill quantity plus FreeProdQty
                                    // otherwise. In the examples above, 24 needs 24 and 25 needs
                                    // 29. Any shortfall returns the message, filled with the apply
                                    // and promotion quantities.
                                    if (qty < (PromotionBillQty + ((TotalApply / NumberOfApply - TotalAppl) == 0 ? 0 : FreeProdQty)))
                                    {
                                        return SystemClass.GlobalError.GetMessage("SchemeNtAvl", p.PromotionApplyQty.ToString(), p.PromotionQty.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Recalculates rates for all eligible detail rows and passes the calling column and the
        /// three rate flags on to blCalculateSalesRate. Free-product amounts are recalculated
        /// before any row's net purchase rate.
        /// </summary>
        public void blCalculateRates(string CallingColumn, bool IsSaleRate, bool IsTradeRate, bool IsDistributionRate)
        {

            if (TranAlias == "PGRN")
            {
                blCalculateReplNetPurRate();
            }
            else
            {
                decimal CashDisc = 0;
                decimal FreightAmt = 0;

                blCalculateFreeProductAmt();

                CashDisc = dsInvoice.Transaction[0].CashDiscAmt;
                // Freight counts toward cost only for the two FreightType values listed, and is 0
                // for any other value.
                FreightAmt = ((dsInvoice.Transaction[0].FreightType == "FOB_To_Pay") || (dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)")) ? dsInvoice.Transaction[0].FreightAmt : 0.00M;
                // Composition applies when the branch setting is on and the entry date lies within
                // BranchCompIDate to BranchCompVDate, inclusive. A bound equal to
                // DateTime.MinValue leaves that side open.
                bool CanCompose = (objSystemDef.BranchComposition
                    &&
                    (objSystemDef.BranchCompIDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.BranchCompIDate)
                    &&
                    (objSystemDef.BranchCompVDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date <= objSystemDef.BranchCompVDate));
                foreach (DataRow dr in dsInvoice.Detail.Rows)
                {
                    // Rows with ModeForm 2 or with no product ID are left untouched.
                    if (((int)dr[dsInvoice.Detail.ModeFormColumn]) != 2 && ((long)dr[dsInvoice.Detail.FKProdIDColumn]) != 0)
                    {
                        blCalculateNetPurRate((BrironexDataControls.DataSets.drDetail)dr, CashDisc, FreightAmt);
                        blCalculateSalesRate((BrironexDataControls.DataSets.drDetail)dr, false, CanCompose, CallingColumn, IsSaleRate, IsTradeRate, IsDistributionRate);
                    }
                }
            }
        }
        /// <summary>
        /// Recalculates every eligible row without a calling column. This overload has no "PGRN"
        /// branch. For "PPSL" it also skips rows whose DueQty converts to zero.
        /// </summary>
        public void blCalculateRates()
        {
            decimal CashDisc = 0;
            decimal FreightAmt = 0;

            blCalculateFreeProductAmt();

            CashDisc = dsInvoice.Transaction[0].CashDiscAmt;
            FreightAmt = ((dsInvoice.Transaction[0].FreightType == "FOB_To_Pay") || (dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)")) ? dsInvoice.Transaction[0].FreightAmt : 0.00M;
            bool CanCompose = (objSystemDef.BranchComposition
                &&
                (objSystemDef.BranchCompIDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.BranchCompIDate)
                &&
                (objSystemDef.BranchCompVDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date <= objSystemDef.BranchCompVDate));
            foreach (DataRow dr in dsInvoice.Detail.Rows)
            {
                if (((int)dr[dsInvoice.Detail.ModeFormColumn]) != 2 && ((long)dr[dsInvoice.Detail.FKProdIDColumn]) != 0)
                {
                    // Under "PPSL", rows with a zero DueQty keep their existing rates.
                    if (TranAlias == "PPSL" && GeneralClass.BrironexConvert.ToDecimal(dr[dsInvoice.Detail.DueQtyColumn]) == 0) continue;

                    blCalculateNetPurRate((BrironexDataControls.DataSets.drDetail)dr, CashDisc, FreightAmt);
                    blCalculateSalesRate((BrironexDataControls.DataSets.drDetail)dr, false, CanCompose);
                }
            }
        }
        /// <summary>
        /// Same flow as the parameterless overload, with the "PGRN" route added and CallingColumn
        /// passed through to blCalculateSalesRate.
        /// </summary>
        public void blCalculateRates(string CallingColumn)
        {
            if (TranAlias == "PGRN")
            {
                blCalculateReplNetPurRate();
            }
            else
            {   
                decimal CashDisc = 0;
                decimal FreightAmt = 0;

                 blCalculateFreeProductAmt();

                CashDisc = dsInvoice.Transaction[0].CashDiscAmt;
                FreightAmt = ((dsInvoice.Transaction[0].FreightType == "FOB_To_Pay") || (dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)")) ? dsInvoice.Transaction[0].FreightAmt : 0.00M;
                bool CanCompose = (objSystemDef.BranchComposition
                    &&
                    (objSystemDef.BranchCompIDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.BranchCompIDate)
                    &&
                    (objSystemDef.BranchCompVDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date <= objSystemDef.BranchCompVDate));
                foreach (DataRow dr in dsInvoice.Detail.Rows)
                {
                    if (((int)dr[dsInvoice.Detail.ModeFormColumn]) != 2 && ((long)dr[dsInvoice.Detail.FKProdIDColumn]) != 0)
                    {
                        if (TranAlias == "PPSL" && GeneralClass.BrironexConvert.ToDecimal(dr[dsInvoice.Detail.DueQtyColumn]) == 0) continue;
                            blCalculateNetPurRate((BrironexDataControls.DataSets.drDetail)dr, CashDisc, FreightAmt);
                        blCalculateSalesRate((BrironexDataControls.DataSets.drDetail)dr, false, CanCompose, CallingColumn);
                    }
                }
             }
        }
        /// <summary>
        /// Recalculates a single row from cash discount and freight supplied by the caller. When
        /// the change came from "SaleRate" or "NetSaleRate", the free-product amount and net
        /// purchase rate are left as they are and only the sales rate is redone.
        /// </summary>
        public void blCalculateRate(BrironexDataControls.DataSets.drDetail drInvoice, decimal CashDisc, decimal FreightAmt, bool IsComposition, string CallingColumn = "")
        {
            if (CallingColumn != "SaleRate" && CallingColumn != "NetSaleRate")
            {
                blCalculateFreeProductAmt(drInvoice);
                blCalculateNetPurRate((BrironexDataControls.DataSets.drDetail)drInvoice, CashDisc, FreightAmt);
            }
            blCalculateSalesRate(drInvoice, false, IsComposition, CallingColumn);
        }
        /// <summary>
        /// Shares the gross value of the Return rows across the Detail rows in proportion to each
        /// row's value at the transaction's billing rate. Each Detail row's CostRate is overwritten
        /// with that share, and its sales rate is then recalculated. Factor and RetCompFactor are
        /// not reset between rows. A row without the "RateFactor:" prefix therefore uses the last
        /// values parsed.
        /// </summary>
        public void blCalculateReplNetPurRate()
        {
            decimal Amt = 0;
            decimal Qty = 0;
            int Factor = 1;
            int RetCompFactor = 1;

            decimal GrossAmt = 0;
            decimal BillQty = 0;
            string rate = "";

            BrironexDataControls.DataSets.drTransaction drTransaction = dsInvoice.Transaction[0];
            // Maps the BillingRate letter to the Detail column that values each row, falling back
            // to "PurchaseRate" for any other letter.
            rate = drTransaction.BillingRate == "M" ? "MRP" :
                    drTransaction.BillingRate == "S" ? "SaleRate" :
                    drTransaction.BillingRate == "P" ? "PurchaseRate" :
                    drTransaction.BillingRate == "T" ? "TradeRate" :
                    drTransaction.BillingRate == "D" ? "DistributionRate" :
                    drTransaction.BillingRate == "C" ? "CostRate" : "PurchaseRate";
            bool CanCompose = (objSystemDef.BranchComposition
                &&
                (objSystemDef.BranchCompIDate == DateTime.MinValue || drTransaction.EntryDate.Date >= objSystemDef.BranchCompIDate)
                &&
                (objSystemDef.BranchCompVDate == DateTime.MinValue || drTransaction.EntryDate.Date <= objSystemDef.BranchCompVDate));

            // Sums the gross amount of every Return row at its CostRate, through blGetGrossAmt and
            // the current Factor.
            foreach (DataRow dr in dsInvoice.Return.Rows)
            {
                // A Color value starting with "RateFactor:" carries up to 9 characters of factor
                // after the prefix. For example, "RateFactor:6" sets Factor to 6.
                if (dr["Color"].ToString().Length > 11 && ((string)dr["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    Factor = GeneralClass.BrironexConvert.ToInt32(((string)dr["Color"]).Substring(11, Math.Min(((string)dr["Color"]).Length - 11, 9)).ToDecimal());
                }

                GrossAmt = GrossAmt + blGetGrossAmt((char)dr["PurchaseRateUnit"], (char)dr["QtyUnit"], (decimal)dr["Qty"], (decimal)dr["CostRate"], (decimal)dr["ProdConv1"], Factor);

            }
            // Sums each Detail row's gross value at the chosen rate column, along with the plain
            // TotalQty.
            foreach (DataRow dr in dsInvoice.Detail.Rows)
            {
                if (dr["Color"].ToString().Length > 11 && ((string)dr["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    Factor = GeneralClass.BrironexConvert.ToInt32(((string)dr["Color"]).Substring(11, Math.Min(((string)dr["Color"]).Length - 11, 9)).ToDecimal());

                    // Characters from position 32 onward, when present, are parsed as
                    // RetCompFactor.
                    if (((string)dr["Color"]).Length > 31) RetCompFactor = GeneralClass.BrironexConvert.ToInt32(((string)dr["Color"]).Substring(32).ToDecimal());
                }
                BillQty = BillQty + blGetGrossAmt((char)dr["MRPUnit"], (char)dr["QtyUnit"], (decimal)dr["Qty"], (decimal)dr[rate], (decimal)dr["ProdConv1"], RetCompFactor);
                Qty = Qty + (decimal)dr["TotalQty"];
            }

            // When the rate-based total is zero, TotalQty becomes the divisor instead. If both are
            // zero, no row is updated.
            if (BillQty == 0)
            {
                BillQty = Qty;
            }
            foreach (DataRow dr in dsInvoice.Detail.Rows)
            {
                if (BillQty > 0)
                {
                    // For example, GrossAmt 500, BillQty 1000 and a row rate of 200 give 0.5 × 200
                    // = 100 before the unit conversion.
                    Amt = GrossAmt / BillQty * (decimal)dr[rate];

                    if (dr["Color"].ToString().Length > 11 && ((string)dr["Color"]).Substring(0, 11) == "RateFactor:")
                    {
                        Factor = GeneralClass.BrironexConvert.ToInt32(((string)dr["Color"]).Substring(11, Math.Min(((string)dr["Color"]).Length - 11, 9)).ToDecimal());

                        if (((string)dr["Color"]).Length > 31) RetCompFactor = GeneralClass.BrironexConvert.ToInt32(((string)dr["Color"]).Substring(32).ToDecimal());
                    }
                    // ConvertRate adjusts Amt in place from MRPUnit to the row's RateUnit, using
                    // ProdConv1 and both factors.
                    ConvertRate((char)dr["MRPUnit"], (char)dr["RateUnit"], (decimal)dr["ProdConv1"], RetCompFactor, Factor, ref Amt);

                    dr["CostRate"] = Amt;
                    blCalculateSalesRate((BrironexDataControls.DataSets.drDetail)dr, true, CanCompose, "NameToDisplay");
                }
            }
        }
        /// <summary>
        /// Derives the row's net purchase rate per RateUnit and stores it in CostRate. Cost starts
        /// from the gross amount, adds freight and tax, and subtracts discounts and the
        /// free-product share. Each addition or subtraction happens only when its objSystemDef
        /// switch is on. The cost is then divided by the billed quantity, which includes free
        /// quantity only when AddFreeQtyInPurRate is set.
        /// </summary>
        public decimal blCalculateNetPurRate(BrironexDataControls.DataSets.drDetail drInvDtl, decimal cashDisc, decimal freightAmt)
        {

            DataRow taxrow;
            decimal netPurRate = 0;
            decimal cashDiscount = 0;
            decimal tFreightAmt = 0;
            decimal costRate = 0;
            bool forVat = false;
            int CommonFactor = 1;
            // Local copies of the row's fields are worked on, so only TaxForVat and CostRate are
            // written back to the row.
            decimal drInvDtlRate = drInvDtl.Rate;
            char drInvDtlRateUnit = drInvDtl.RateUnit;
            decimal drInvDtlQty = drInvDtl.Qty;
            char drInvDtlQtyUnit = drInvDtl.QtyUnit;
            decimal drInvDtlFreeQty = drInvDtl.FreeQty;
            char drInvDtlFreeQtyUnit = drInvDtl.FreeQtyUnit;
            decimal drInvDtlProdConv1 = drInvDtl.ProdConv1;
            decimal drInvDtlSchemeDiscAmt = drInvDtl.SchemeDiscAmt;
            decimal drInvDtlTradeDiscAmt = drInvDtl.TradeDiscAmt;
            decimal drInvDtlLotDisc = drInvDtl.LotDisc;
            decimal drInvDtlTotalAftDisc = drInvDtl.TotalAftDisc;
            decimal drInvDtlFinalAmt = drInvDtl.FinalAmt;
            decimal drInvDtlGrossAmt = drInvDtl.GrossAmt;
            decimal drInvDtlTaxAmt = drInvDtl.TaxAmt;
            decimal drInvDtlExciseAmt = drInvDtl.ExciseAmt;
            char drInvDtlExciseType = drInvDtl.ExciseType;
            decimal drInvDtlLessFreeProdAmt = drInvDtl.LessFreeProdAmt;
            decimal drInvDtlFutureScheme = drInvDtl.FutureScheme;
            decimal drInvDtlGrossAmtOfFreeProd = drInvDtl.GrossAmtOfFreeProd;
            long drInvDtlFKTaxID = drInvDtl.FKTaxID;
            // Invoice totals over rows whose ModeForm is not 2, used to apportion invoice-level
            // amounts to this row.
            decimal totFinalAmt = drInvDtl.Table.Compute("Sum(FinalAmt)", " ModeForm <> 2").ToDecimal();
            decimal totTaxAmt = drInvDtl.Table.Compute("Sum(TaxAmt)", " ModeForm <> 2").ToDecimal();
            decimal totLessFreeProdAmt = drInvDtl.Table.Compute("Sum(LessFreeProdAmt)", " ModeForm <> 2").ToDecimal();

            // For excise types 'A' and 'B', ExciseToAdd is taken out of the gross amount before
            // costing.
            if (drInvDtlExciseType == 'A' || drInvDtlExciseType == 'B')
            {
                drInvDtlGrossAmt = drInvDtlGrossAmt - (decimal)drInvDtl["ExciseToAdd"];
            }

            if (drInvDtl["Color"].ToString().Length > 11 && ((string)drInvDtl["Color"]).Substring(0, 11) == "RateFactor:")
            {
                CommonFactor = GeneralClass.BrironexConvert.ToInt32(((string)drInvDtl["Color"]).Substring(11, Math.Min(((string)drInvDtl["Color"]).Length - 11, 9)));
            }

            // A tax marked ForVAT keeps the tax amount out of cost even when AddTaxInPurRate is
            // on. The flag is also stored on the row.
            taxrow = FindTaxRow(drInvDtlFKTaxID);
            if (taxrow != null)
            {
                forVat = GeneralClass.BrironexConvert.ToBoolean(taxrow["ForVAT"]);
                drInvDtl["TaxForVat"] = forVat;
            }
            // Converts the free quantity into the row's quantity unit, rounded to four places.
            // Free quantity in unit '1' is multiplied by ProdConv1 and other units are divided by
            // it. For example, 2 free at ProdConv1 12 against QtyUnit '2' becomes 24.
            drInvDtlFreeQty = Math.Round((drInvDtlQtyUnit != drInvDtlFreeQtyUnit) ? ((drInvDtlFreeQtyUnit == '1') ? (drInvDtlFreeQty * drInvDtlProdConv1) : (drInvDtlFreeQty / drInvDtlProdConv1)) : drInvDtlFreeQty, 4, MidpointRounding.AwayFromZero);

            // Cash discount and freight are shared by the row's share of FinalAmt. For example, a
            // cash discount of 100 on a total of 1000 gives a row with FinalAmt 250 a share of 25.
            // With a zero total, both stay 0.
            if (totFinalAmt > 0)
            {
                cashDiscount = GeneralClass.BrironexConvert.Round((cashDisc == 0 ? 0 : (((cashDisc / totFinalAmt) * drInvDtlFinalAmt))), objSystemDef.AmountRoundOfFactor);
                tFreightAmt = GeneralClass.BrironexConvert.Round((freightAmt == 0 ? 0 : (((freightAmt / totFinalAmt) * drInvDtlFinalAmt))), objSystemDef.AmountRoundOfFactor);
            }
            // A free-only row with no discounted total uses its LessFreeProdAmt as the base for
            // the free-product share.
            if (drInvDtlLessFreeProdAmt > 0 && drInvDtlTotalAftDisc == 0) drInvDtlTotalAftDisc = drInvDtlLessFreeProdAmt;
            // The invoice's total LessFreeProdAmt is apportioned by this row's TotalAftDisc
            // against total final amount plus free-product amount minus tax.
            totLessFreeProdAmt = GeneralClass.BrironexConvert.Round((totLessFreeProdAmt == 0 ? 0 : (totLessFreeProdAmt / ((totFinalAmt + totLessFreeProdAmt) - totTaxAmt)) * drInvDtlTotalAftDisc), objSystemDef.AmountRoundOfFactor);

            // A row with only free quantity and a positive rate is costed from GrossAmtOfFreeProd.
            if (drInvDtlQty == 0 && drInvDtlFreeQty > 0 && drInvDtlRate > 0)
            {
                drInvDtlGrossAmt = drInvDtlGrossAmtOfFreeProd;
            }
            costRate = (drInvDtlGrossAmt)
                + (objSystemDef.AddFreightInPurRate ? tFreightAmt : 0)
                + (objSystemDef.AddTaxInPurRate && !forVat ? drInvDtlTaxAmt : 0)
                - ((objSystemDef.AddSchemeDiscInPurRate ? drInvDtlSchemeDiscAmt : 0) +
                (objSystemDef.AddTradeDiscInPurRate ? drInvDtlTradeDiscAmt : 0) +
                (objSystemDef.AddLotDiscInPurRate ? drInvDtlLotDisc : 0) + (objSystemDef.AddCashDiscInPurRate ? cashDiscount : 0) +
                (objSystemDef.AddFreeProdInPurRate ? totLessFreeProdAmt : 0) + (objSystemDef.AddFutureSchemePurRate ? drInvDtlFutureScheme : 0));

            // When a row has only free quantity and free quantity is not normally counted, cost is
            // spread over the free quantity itself. This avoids a zero divisor.
            if (drInvDtlQty == 0 && drInvDtlFreeQty > 0 && !objSystemDef.AddFreeQtyInPurRate)
            {
                netPurRate = costRate / drInvDtlFreeQty;
            }
            else
            {
                decimal TotalQTy = drInvDtlQty + (objSystemDef.AddFreeQtyInPurRate ? drInvDtlFreeQty : 0);
                if (TotalQTy > 0)
                {
                    // Rescales the per-quantity cost into RateUnit terms. For example, RateUnit
                    // '1' with QtyUnit '2', cost 1200, quantity 10 and ProdConv1 12 gives 1200 /
                    // 10 × 12 = 1440. A unit pair not listed here leaves netPurRate at 0.
                    if (drInvDtlRateUnit != drInvDtlQtyUnit)
                    {

                        if (drInvDtlRateUnit == '1' && drInvDtlQtyUnit == '2')
                            netPurRate = GeneralClass.BrironexConvert.Round(costRate / TotalQTy * drInvDtlProdConv1, objSystemDef.AmountRoundOfFactor);
                        else if (drInvDtlRateUnit == '2' && drInvDtlQtyUnit == '1')
                            netPurRate = GeneralClass.BrironexConvert.Round(costRate / TotalQTy / drInvDtlProdConv1, objSystemDef.AmountRoundOfFactor);

                        else if ((drInvDtlRateUnit == '3' || drInvDtlRateUnit == '4' || drInvDtlRateUnit == '6' || drInvDtlRateUnit == '8') && drInvDtlQtyUnit == '1')
                            netPurRate = GeneralClass.BrironexConvert.Round(costRate / TotalQTy * CommonFactor, objSystemDef.AmountRoundOfFactor);
                        else if ((drInvDtlRateUnit == '3' || drInvDtlRateUnit == '4' || drInvDtlRateUnit == '6' || drInvDtlRateUnit == '8') && drInvDtlQtyUnit == '2')
                            netPurRate = GeneralClass.BrironexConvert.Round((costRate / TotalQTy) * drInvDtlProdConv1 * CommonFactor, objSystemDef.AmountRoundOfFactor);

                        else if ((drInvDtlRateUnit == '5' || drInvDtlRateUnit == '7' || drInvDtlRateUnit == '9') && drInvDtlQtyUnit == '1')
                            netPurRate = GeneralClass.BrironexConvert.Round((costRate / TotalQTy) / (drInvDtlProdConv1 / CommonFactor), objSystemDef.AmountRoundOfFactor);
                        else if ((drInvDtlRateUnit == '5' || drInvDtlRateUnit == '7' || drInvDtlRateUnit == '9') && drInvDtlQtyUnit == '2')
                            netPurRate = GeneralClass.BrironexConvert.Round(((costRate / TotalQTy) * drInvDtlProdConv1) / (drInvDtlProdConv1 / CommonFactor), objSystemDef.AmountRoundOfFactor);
                    }
                    else netPurRate = GeneralClass.BrironexConvert.Round(costRate / TotalQTy, objSystemDef.AmountRoundOfFactor);
                }
            }

            // The computed rate, possibly 0 when the quantity is zero, replaces the row's
            // CostRate.
            drInvDtl["CostRate"] = netPurRate;
            return netPurRate;
        }
        /// <summary>
        /// Recalculates the free-product amount of every Detail row, including rows with ModeForm
        /// 2, through the single-row overload.
        /// </summary>
        public void blCalculateFreeProductAmt()
        {
            foreach (BrironexDataControls.DataSets.drDetail dr in dsInvoice.Detail.Rows)
            {
                blCalculateFreeProductAmt(dr);
            }
        }
    }
}
