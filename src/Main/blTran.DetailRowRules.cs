/*
 * Fills and corrects one detail row of a transaction: sales margins, normalised manufacture and
 * expiry dates with the shelf life between them, the quantity gap in a stock count, the row's
 * stock direction, and rates copied from the latest matching batch. SetProductAfterUpdate chains
 * several of these after a product column changes. It calls blSetProductDetails, the virtual-item
 * handling, SetActualStock, CheckStock and promotions, then may append a blank row and set
 * margins. All methods work on the drDetail row in place and read shared class state such as
 * StockFlag, ExtraFlag, TranAlias, objSystemDef, dsProduct, dsInvoice and OldMRPValue.
 */
using System;
using System.Data.OleDb;
using OLDBConnection = System.Data.OleDb.OleDbConnection;
using OLDBCommand = System.Data.OleDb.OleDbCommand;
using GeneralClass;

using BrironexDataControls.DataSets;

using BrironexDataControls;
using System.ComponentModel.Design;
using System.Security.Cryptography;
using System.Runtime;
using ErrorClass;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region  //////////////// FUNCTIONS ////////////////

        /// <summary>
        /// Runs the sales margin calculation for the row and stores four of its results in the
        /// row's margin columns.
        /// </summary>
        private void SetProdMargin(BrironexDataControls.DataSets.drDetail drInvoice)
        {
            decimal TaxAmt = (decimal)drInvoice["TaxAmt"];

            decimal VendorMargin = 0;
            decimal CustomerMargin = 0;
            decimal NetRateMargin = 0;
            decimal MRPMargin = 0;
            decimal CurrTaxAmtCal = 0;
            decimal NetMargin = 0;
            decimal PurRate = 0;
            decimal CostRate = 0;
            decimal NetAmount = 0;
            decimal gstRate = 0;
            decimal Amount = 0;
            decimal RateAfterDiscount = 0;

            // The "S" mode and every ref output start from zero here. Only VendorMargin,
            // MRPMargin, CustomerMargin and NetRateMargin are written back; the other outputs are
            // dropped when the method returns.
            blCalculateSalesMargins(drInvoice, "S", ref VendorMargin, ref MRPMargin, ref NetRateMargin, ref CustomerMargin, ref CurrTaxAmtCal, ref NetMargin, ref PurRate, ref CostRate, ref NetAmount, ref gstRate, ref Amount, ref RateAfterDiscount);

            drInvoice["VendorMargin"] = VendorMargin;
            drInvoice["MRPMargin"] = MRPMargin;
            drInvoice["CustomerMargin"] = CustomerMargin;
            drInvoice["NetRateMargin"] = NetRateMargin;
        }
          
        /// <summary>
        /// Normalises ExpiryDate to the configured day of its month, then derives BestBefore from
        /// the gap between MfgDate and ExpiryDate in the row's BestBeforeUnit. Nothing changes
        /// unless expiry applies and ExpiryDate is set.
        /// </summary>
        private void SetMfgDate(BrironexDataControls.DataSets.drDetail drInvoice)
        {
            if ((bool)drInvoice["IsExpiryApplied"] && drInvoice["ExpiryDate"] != DBNull.Value)
            {
                // ExpiryDate is moved only in month/year entry mode, and only when there is no
                // shelf life or no manufacture date to go with it.
                if (objSystemDef.DateFormatMfgExp == "MM/yy" && ((int)drInvoice["BestBefore"] == 0 || drInvoice["MfgDate"] == DBNull.Value))
                {
                    // Snaps the date to day 1 of its month: AddDays(1 - Day) turns day 17 into
                    // AddDays(-16), which gives day 1.
                    if(BrironexConvert.ToDateTime(drInvoice["ExpiryDate"]).Day != 1)
                    {
                        drInvoice["ExpiryDate"] = BrironexConvert.ToDateTime(drInvoice["ExpiryDate"]).AddDays(1 - BrironexConvert.ToDateTime(drInvoice["ExpiryDate"]).Day);
                    }

                    // Starting from day 1, adding 14 days gives the 15th. For "Last", the first of
                    // the next month minus one day gives the month's final day. Any other setting
                    // leaves the date on the 1st.
                    if (objSystemDef.ExpiryDay == "15th")
                    {
                        drInvoice["ExpiryDate"] = BrironexConvert.ToDateTime(drInvoice["ExpiryDate"]).AddDays(14);
                    }
                    else if (objSystemDef.ExpiryDay == "Last")
                    {
                        drInvoice["ExpiryDate"] = BrironexConvert.ToDateTime(drInvoice["ExpiryDate"]).AddMonths(1).AddDays(-1);
                    }
                }

                if(drInvoice["MfgDate"] != DBNull.Value)
                {
                    // Whole days from manufacture to expiry. The value is negative if expiry comes
                    // first, and integer division below truncates toward zero.
                    int DayDiff = (BrironexConvert.ToDateTime(drInvoice["ExpiryDate"]) - BrironexConvert.ToDateTime(drInvoice["MfgDate"])).Days;
                    if ((string)drInvoice["BestBeforeUnit"] == "Year")
                    {
                        // Uses fixed 365-day years and 30-day months, so 400 days becomes 1 year
                        // or 13 months. An unknown unit leaves BestBefore unchanged.
                        drInvoice["BestBefore"] = DayDiff / 365;
                    }
                    else if ((string)drInvoice["BestBeforeUnit"] == "Month")
                    {
                        drInvoice["BestBefore"] = DayDiff / 30;
                    }
                    else if ((string)drInvoice["BestBeforeUnit"] == "Day")
                    {
                        drInvoice["BestBefore"] = DayDiff;
                    }
                }
            }
        }

        /// <summary>
        /// Normalises MfgDate to the configured day of its month, then derives ExpiryDate by adding
        /// BestBefore in the row's unit. This is the reverse of SetMfgDate and requires expiry to
        /// apply and MfgDate to be set.
        /// </summary>
        private void SetExpiryDate(BrironexDataControls.DataSets.drDetail drInvoice)
        {
            if ((bool)drInvoice["IsExpiryApplied"] && drInvoice["MfgDate"] != DBNull.Value)
            {
                if (objSystemDef.DateFormatMfgExp == "MM/yy")
                {
                    if (BrironexConvert.ToDateTime(drInvoice["MfgDate"]).Day != 1)
                    {
                        drInvoice["MfgDate"] = BrironexConvert.ToDateTime(drInvoice["MfgDate"]).AddDays(1 - BrironexConvert.ToDateTime(drInvoice["MfgDate"]).Day);
                    }

                    if (objSystemDef.ExpiryDay == "15th")
                    {
                        drInvoice["MfgDate"] = BrironexConvert.ToDateTime(drInvoice["MfgDate"]).AddDays(14);
                    }
                    else if (objSystemDef.ExpiryDay == "Last")
                    {
                        drInvoice["MfgDate"] = BrironexConvert.ToDateTime(drInvoice["MfgDate"]).AddMonths(1).AddDays(-1);
                    }

                }
                
                // A zero BestBefore leaves ExpiryDate as it was, so a manually entered expiry
                // survives.
                if((int)drInvoice["BestBefore"] != 0)
                {                     
                    if ((string)drInvoice["BestBeforeUnit"] == "Year")
                    {
                        drInvoice["ExpiryDate"] = BrironexConvert.ToDateTime(drInvoice["MfgDate"]).AddYears((int)drInvoice["BestBefore"]);
                        // In "1st" mode one day is taken off, so a start on the first of a month
                        // plus 6 months ends on the last day of the fifth month rather than on the
                        // next 1st.
                        if (objSystemDef.ExpiryDay == "1st")
                            drInvoice["ExpiryDate"] = BrironexConvert.ToDateTime(drInvoice["ExpiryDate"]).AddDays(-1);
                    }
                    else if ((string)drInvoice["BestBeforeUnit"] == "Month")
                    {
                        // DateTime.AddMonths clamps to the target month's length. A MfgDate on the
                        // 31st plus one month therefore lands on the 30th of a 30-day month.
                        drInvoice["ExpiryDate"] = BrironexConvert.ToDateTime(drInvoice["MfgDate"]).AddMonths((int)drInvoice["BestBefore"]);
                        if(objSystemDef.ExpiryDay == "1st")
                            drInvoice["ExpiryDate"] = BrironexConvert.ToDateTime(drInvoice["ExpiryDate"]).AddDays(-1);
                    }
                    else if ((string)drInvoice["BestBeforeUnit"] == "Day")
                    {
                        // Day-based shelf life gets no "1st" adjustment.
                        drInvoice["ExpiryDate"] = BrironexConvert.ToDateTime(drInvoice["MfgDate"]).AddDays((int)drInvoice["BestBefore"]);
                    }                    
                }
            }
        }

        /// <summary>
        /// For a stock count, sets Qty to counted ActualStock minus the current quantity in base
        /// units. It then splits that gap into Surplus or Shortage and picks the row's stock
        /// direction. Rows without a positive FKProdID are left untouched.
        /// </summary>
        public void SetActualStock(BrironexDataControls.DataSets.drDetail drInvoice)
        {
            if ((long)drInvoice["FKProdID"] > 0)
            {
                // When QtyUnit is '2', CurrQty is converted by ProdConv1 and rounded to a whole
                // number away from zero. For example, 2.5 with a factor of 12 gives 30. Otherwise
                // CurrQty is used as is.
                decimal CurrQty = (char)drInvoice["QtyUnit"] == '2' ? Math.Round((decimal)drInvoice["CurrQty"] * (decimal)drInvoice["ProdConv1"], 0, MidpointRounding.AwayFromZero) : (decimal)drInvoice["CurrQty"];

                drInvoice["Qty"] = (decimal)drInvoice["ActualStock"] - CurrQty;

                // Continuing the example, an ActualStock of 28 gives Qty -2, so Shortage is 2 and
                // the flag is 'O'. A zero gap also takes the else branch, with both Surplus and
                // Shortage at 0 and the flag 'O'.
                if (((decimal)drInvoice["Qty"]) > 0)
                {
                    drInvoice["Surplus"] = drInvoice["Qty"];
                    drInvoice["Shortage"] = 0;
                    drInvoice["StockFlag"] = 'I';
                }
                else
                {
                    drInvoice["Shortage"] = Math.Abs((decimal)drInvoice["Qty"]);
                    drInvoice["Surplus"] = 0;
                    drInvoice["StockFlag"] = 'O';
                }
     
                // Runs after Qty, Surplus, Shortage and StockFlag are final, so quantity-dependent
                // values are derived from the adjusted figures.
                blCalculateQty(drInvoice);
            }
        }

        /// <summary>
        /// Sets the row's StockFlag from the transaction-level StockFlag. On returns the direction
        /// is inverted unless the row's ReturnTypeID is one of the two replacement types, which
        /// keep the transaction's direction. In 'A' mode the direction follows the sign of Qty.
        /// </summary>
        public void SetStockFlag(BrironexDataControls.DataSets.drDetail drInvoice, bool IsReturn)
        {
            if (this.StockFlag == 'O' & IsReturn == true)
            {
                // Return of outward stock: ordinary returns come back in ('I'), while replacements
                // keep the transaction's 'O'.
                if ((long)drInvoice["ReturnTypeID"] != objReturnTypes.ReplID && (long)drInvoice["ReturnTypeID"] != objReturnTypes.MRPReplID)
                {
                    drInvoice["StockFlag"] = 'I';
                }
                else
                {
                    drInvoice["StockFlag"] = StockFlag;
                }
            }
            else if (this.StockFlag == 'I' & IsReturn == true)
            {
                // For the PJ_I, PJ_R and PJ_O aliases, a row already flagged 'N' is left as it is
                // by the empty branch.
                if ((char)drInvoice["StockFlag"] == 'N' && (TranAlias == "PJ_I" || TranAlias == "PJ_R" || TranAlias == "PJ_O"))
                {

                }
                else if ((long)drInvoice["ReturnTypeID"] != objReturnTypes.ReplID && (long)drInvoice["ReturnTypeID"] != objReturnTypes.MRPReplID)
                {
                    drInvoice["StockFlag"] = 'O';
                }
                else
                {
                    drInvoice["StockFlag"] = StockFlag;
                    // A replacement row in an inward return has its FKLotID reset to 0 when
                    // ModeForm is 0.
                    if(drInvoice.FKLotID > 0 && (int)drInvoice["ModeForm"] == 0)
                    {
                        drInvoice.FKLotID = 0;
                    }
                }
            }
            else if (this.StockFlag == 'A')
            {
                // Matches SetActualStock: positive Qty means 'I', while zero or negative means
                // 'O'.
                if (((decimal)drInvoice["Qty"]) > 0)
                {
                    drInvoice["StockFlag"] = 'I';
                }
                else
                {
                    drInvoice["StockFlag"] = 'O';
                }
            }
            else
            {
                // Same 'N' exemption for the PJ_I, PJ_R and PJ_O aliases on the non-return path;
                // otherwise the row takes the transaction flag directly.
                if (this.StockFlag == 'I' && (char)drInvoice["StockFlag"] == 'N' && (TranAlias == "PJ_I" || TranAlias == "PJ_R" || TranAlias == "PJ_O"))
                {
                    return;
                }
                drInvoice["StockFlag"] = this.StockFlag;
            }
        }

        /// <summary>
        /// Copies MRP, sale, trade, distribution, purchase and cost rates plus dates from the most
        /// recent batch row in dsProduct.Batch dated on or before the entry date. If no batch
        /// matches, it recalculates the row's existing rates instead.
        /// </summary>
        private void SetRatesByLastLot(BrironexDataControls.DataSets.drDetail drInvoice, string ColumnName, bool IsReturn)
        {
            BrironexDataControls.DataSets.drBatch[] drBatches = null;
            // Loads the product's batch data when none is cached, so the searches below have rows
            // to filter.
            if (dsProduct.Batch.Count == 0) 
            {
                blGetProductDetails("", drInvoice, IsReturn, true);
            }

            // With no lot chosen, the row is matched by barcode. The "StockDate Desc" sort puts
            // the latest batch at index 0.
            if (drInvoice.FKLotID == 0)
            {
                drBatches = dsProduct.Batch.GetSelectedRows("Barcode=" + drInvoice["Barcode"] + " And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                if (drBatches.Length > 0)
                {
                    drInvoice["MRP"] = drInvoice["MRPToPrint"] = drBatches[0].MRP;
                    drInvoice["SuggestedRate"] = drBatches[0].SuggestedRate;
                    drInvoice["SaleRate"] = drBatches[0].Rate;
                    drInvoice["TradeRate"] = drBatches[0].TradeRate;
                    drInvoice["DistributionRate"] = drBatches[0].DistributionRate;
                    drInvoice["PurchaseRate"] = drBatches[0].PurchaseRate;
                    drInvoice["CostRate"] = drBatches[0].CostRate;
                    drInvoice["PurchaseRateUnit"] = drBatches[0].PurchaseRateUnit;
                    drInvoice["ExpiryDate"] = drBatches[0].ExpiryDate;
                    drInvoice["MfgDate"] = drBatches[0].MfgDate;
                    drInvoice["MRPUnit"] = drBatches[0].MRPUnit;
                    drInvoice["FKMfgGroupID"] = drBatches[0].FKMfgGroupID;
                    // blGetRate runs after all rate columns have been written.
                    drInvoice["Rate"] = blGetRate(drInvoice);
                }
            }
            // Runs when a lot is set or the barcode search found nothing. Filters loosen step by
            // step: purchase or opening-balance aliases are tried before return aliases, and
            // matches with Color before matches without it. After that come MRP-only filters if
            // MRP was edited, or Batch-only filters if Batch was edited. Every step requires
            // CostRate above 0 and a StockDate no later than the entry date.
            if (drBatches == null || drBatches.Length == 0)
            {
                drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='PINV' or TranAlias='PPSL' or TranAlias='OpBal') And Batch='" + drInvoice["Batch"] + "' And Color='" + drInvoice["Color"] + "' And MRP=" + drInvoice["MRP"] + " And MRPSaleRateUnit='" + drInvoice["MRPUnit"] + "' And CostRate>0 And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                if (drBatches.Length == 0)
                {
                    drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='SRTN' or TranAlias='SCRN') And Batch='" + drInvoice["Batch"] + "' And Color='" + drInvoice["Color"] + "' And MRP=" + drInvoice["MRP"] + " And MRPSaleRateUnit='" + drInvoice["MRPUnit"] + "' And CostRate>0 And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                }
                if (drBatches.Length == 0)
                {
                    drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='PINV' or TranAlias='PPSL' or TranAlias='OpBal') And Batch='" + drInvoice["Batch"] + "' And MRP=" + drInvoice["MRP"] + " And MRPSaleRateUnit='" + drInvoice["MRPUnit"] + "' And CostRate>0 And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                }
                if (drBatches.Length == 0)
                {
                    drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='SRTN' or TranAlias='SCRN') And Batch='" + drInvoice["Batch"] + "' And MRP=" + drInvoice["MRP"] + " And MRPSaleRateUnit='" + drInvoice["MRPUnit"] + "' And CostRate>0 And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                }
                if (drBatches.Length == 0 && ColumnName == "MRP")
                {
                    drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='PINV' or TranAlias='PPSL' or TranAlias='OpBal') And MRP=" + ((decimal)drInvoice["MRP"]).ToString() + " And MRPSaleRateUnit='" + drInvoice["MRPUnit"] + "' And CostRate>0 And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                }
                if (drBatches.Length == 0 && ColumnName == "MRP")
                {
                    drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='SRTN' or TranAlias='SCRN') And MRP=" + ((decimal)drInvoice["MRP"]).ToString() + " And MRPSaleRateUnit='" + drInvoice["MRPUnit"] + "' And CostRate>0 And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                }
                if (drBatches.Length == 0 && ColumnName == "Batch")
                {
                    drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='PINV' or TranAlias='PPSL' or TranAlias='OpBal') And Batch='" + drInvoice["Batch"] + "' And CostRate>0 And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                }
                if (drBatches.Length == 0 && ColumnName == "Batch")
                {
                    drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='SRTN' or TranAlias='SCRN') And Batch='" + drInvoice["Batch"] + "' And CostRate>0 And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                }
                if (drBatches.Length > 0)
                {
                    // Same copy as the barcode branch, except MRPUnit is left as it was, since the
                    // filters above already matched it.
                    drInvoice["MRP"] = drInvoice["MRPToPrint"] = drBatches[0].MRP;
                    drInvoice["SuggestedRate"] = drBatches[0].SuggestedRate;
                    drInvoice["SaleRate"] = drBatches[0].Rate;
                    drInvoice["TradeRate"] = drBatches[0].TradeRate;
                    drInvoice["DistributionRate"] = drBatches[0].DistributionRate;
                    drInvoice["PurchaseRate"] = drBatches[0].PurchaseRate;
                    drInvoice["CostRate"] = drBatches[0].CostRate;
                    drInvoice["PurchaseRateUnit"] = drBatches[0].PurchaseRateUnit;
                    drInvoice["ExpiryDate"] = drBatches[0].ExpiryDate;
                    drInvoice["MfgDate"] = drBatches[0].MfgDate;
                    drInvoice["FKMfgGroupID"] = drBatches[0].FKMfgGroupID;
                    drInvoice["Rate"] = blGetRate(drInvoice);
                }
                else
                {
                    // Last resort: the latest purchase or opening-balance batch of any kind. Each
                    // rate is passed to GetCaculatedSaleRate along with that batch's MRP and the
                    // row's current MRP, and the row keeps its own MRP.
                    drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='PINV' or TranAlias='PPSL' or TranAlias='OpBal') And CostRate>0 And StockDate<='" + dsInvoice.Transaction[0].EntryDate.Date + "'", "StockDate Desc");
                    if (drBatches.Length > 0)
                    {
                        drInvoice["SuggestedRate"] = GetCaculatedSaleRate(drBatches[0].MRP, (decimal)drInvoice["SuggestedRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["SaleRate"] = GetCaculatedSaleRate(drBatches[0].MRP, (decimal)drInvoice["SaleRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["TradeRate"] = GetCaculatedSaleRate(drBatches[0].MRP, (decimal)drInvoice["TradeRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["DistributionRate"] = GetCaculatedSaleRate(drBatches[0].MRP, (decimal)drInvoice["DistributionRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["PurchaseRate"] = GetCaculatedSaleRate(drBatches[0].MRP, (decimal)drInvoice["PurchaseRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["CostRate"] = GetCaculatedSaleRate(drBatches[0].MRP, (decimal)drInvoice["CostRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["PurchaseRateUnit"] = drBatches[0].PurchaseRateUnit;
                        drInvoice["ExpiryDate"] = drBatches[0].ExpiryDate;
                        drInvoice["MfgDate"] = drBatches[0].MfgDate;
                        drInvoice["FKMfgGroupID"] = drBatches[0].FKMfgGroupID;
                        drInvoice["Rate"] = blGetRate(drInvoice);
                    }
                    else if ((decimal)drInvoice["CostRate"] > 0 && ColumnName == "MRP")
                    {
                        drInvoice["SuggestedRate"] = GetCaculatedSaleRate(OldMRPValue, (decimal)drInvoice["SuggestedRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["SaleRate"] = GetCaculatedSaleRate(OldMRPValue, (decimal)drInvoice["SaleRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["TradeRate"] = GetCaculatedSaleRate(OldMRPValue, (decimal)drInvoice["TradeRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["DistributionRate"] = GetCaculatedSaleRate(OldMRPValue, (decimal)drInvoice["DistributionRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["PurchaseRate"] = GetCaculatedSaleRate(OldMRPValue, (decimal)drInvoice["PurchaseRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["CostRate"] = GetCaculatedSaleRate(OldMRPValue, (decimal)drInvoice["CostRate"], (decimal)drInvoice["MRP"]);
                        drInvoice["Rate"] = blGetRate(drInvoice);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after a product column of a detail row changes. It returns the warning text from
        /// CheckStock, or an empty string when the row has no positive FKProdID.
        /// </summary>
        private string SetProductAfterUpdate(BrironexDataControls.DataSets.drDetail drInvoice, bool IsReturn, string ColumnName, object ColumnValue, bool SetTotal = true, bool IsAuto = false)
        {
            string PrintFreeItemWarning = "";
            dtDetail DetailTable = drInvoice.dtDetail;
            // Product details are set first because everything below reads the columns it fills.
            blSetProductDetails(drInvoice, IsReturn, 0, SetTotal, IsAuto, ColumnName);
               
            // Virtual-item handling applies only when the setting is on and FKLinkedProdID is -1.
            // Expressions are calculated before blSetVirtualProduct runs.
            if(objSystemDef.VirtualItem && drInvoice.FKLinkedProdID == -1)
            {
                blCalculateExpression(drInvoice, TranType);
                blSetVirtualProduct(drInvoice, ColumnName, IsReturn);
            }

            if ((long)drInvoice["FKProdID"] > 0)
            {
                // In stock-adjustment mode with ExtraFlag 'N', Qty is rebuilt from the counted
                // stock and expressions are recalculated on the new Qty.
                if(StockFlag == 'A' && ExtraFlag == 'N')
                {
                    SetActualStock(drInvoice);
                    blCalculateExpression(drInvoice, TranType);
                }

               PrintFreeItemWarning = CheckStock(drInvoice);
                // Promotions are applied only to a positive quantity, so shortages and zero rows
                // get none.
                if(BrironexConvert.ToDecimal(drInvoice["Qty"]) > 0)
                {
                    blApplyProductPromotion(drInvoice,true, false,true);
                }
            }
            
            #region //////// ADD SINGLE EMPTY DETAIL ROW IF REQUIRED ////////
            // Skips appending a blank row only when there are no lots and the list option is not
            // 'A'. A scanned barcode always passes this check.
            if (!(dsProduct.Lot.Count == 0 && objSystemDef.ProdListOptOn != 'A') || (bool)drInvoice["BarcodeScaned"])
            {
                // In 'A' mode a blank row is added only when the transaction uses a default
                // quantity and this row holds a product.
                if (objSystemDef.ProdListOptOn == 'A')
                {
                    if (dsInvoice.Transaction[0].DefQty)
                    {
                        // Rows without unique IDs always qualify. Unique-ID rows qualify only when
                        // outward or adjustment and unique master records are loaded.
                        if (!(bool)drInvoice["IsUniqueIDApplied"] || (((char)drInvoice["StockFlag"] == 'O' || (char)drInvoice["StockFlag"] == 'A') && dsProduct.ProdUniqueMas.Count > 0))
                        {
                            if (BrironexConvert.ToInt64(drInvoice["FKProdID"]) > 0)
                            {
                                // The new row comes from GetNewRow and is appended to the same
                                // table as the edited row.
                                drDetail drInvoiceNew = drInvoice.dtDetail.GetNewRow();
                                drInvoice.Table.Rows.Add(drInvoiceNew);
                            }
                        }
                    }
                }
                else
                {
                    if (!(bool)drInvoice["IsUniqueIDApplied"] || (((char)drInvoice["StockFlag"] == 'O' || (char)drInvoice["StockFlag"] == 'A') && dsProduct.ProdUniqueMas.Count > 0))
                    {
                        drDetail dr = drInvoice.dtDetail.GetNewRow();
                        drInvoice.Table.Rows.Add(dr);
                    }
                }
            }

            #endregion //////// ADD SINGLE EMPTY DETAIL ROW IF REQUIRED ////////
            
            // Margins are stored only for the SINV and SPSL aliases, on rows with a product, and
            // only when the default-quantity option is on.
            if ((TranAlias == "SINV" || TranAlias == "SPSL") && BrironexConvert.ToInt64(drInvoice["FKProdID"]) > 0 && dsInvoice.Transaction[0].DefQty)
            {
                    SetProdMargin(drInvoice);
            }
            return PrintFreeItemWarning;
        }
        #endregion

    }
}
