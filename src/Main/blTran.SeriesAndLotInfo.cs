/*
 * Fills rows of the shared dsInvoice dataset from other sources: a returned detail line is copied
 * onto a replacement line, series settings and location details go into the single header row
 * dsInvoice.Transaction[0], and batch values go into a detail line. blGetSetSeriesInfo loads
 * series details and passes their first row to blSetSeriesInfo. blSetLotInfo copies batch prices
 * and lot fields, then recomputes the line rate and its expressions, and optionally the grid
 * totals. Every public method here reads or writes Transaction[0], so that header row must exist
 * before any of them is called.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;
namespace BL.Main
{
    partial class blTran : blBase
    {
        /// <summary>
        /// Copies a returned line onto a replacement line column by column, so the replacement
        /// carries the same ID, serial number, invoice link, product, lot, rates, tax and flags.
        /// The pQty and pFreeQty columns are set to zero rather than copied; only their units are
        /// taken from the returned row.
        /// </summary>
        private void AssignReturnDetails(drDetail drRepl, drDetail drReturn)
        {
            // ID and SrNo are copied as well, so the replacement row takes the returned row's
            // identity and position rather than getting fresh values.
            drRepl["ID"] = drReturn["ID"];
            drRepl["SrNo"] = drReturn["SrNo"];
            drRepl["FKSeriesID"] = drReturn["FKSeriesID"];

            drRepl.FKInvoiceID = drReturn.FKInvoiceID;
            drRepl.FKInvoiceSrID = drReturn.FKInvoiceSrID;
            drRepl["InvoiceSrNo"] = drReturn["InvoiceSrNo"];
            drRepl["InvoiceNo"] = drReturn["InvoiceNo"];
            drRepl["InvoiceDate"] = drReturn["InvoiceDate"];

            drRepl["ReturnTypeID"] = drReturn["ReturnTypeID"];
            drRepl["ReturnType"] = drReturn["ReturnType"];

            drRepl["FKProdID"] = drReturn["FKProdID"];
            drRepl["NameToDisplay"] = drReturn["NameToDisplay"];
            drRepl["EntryDate"] = drReturn["EntryDate"];
            drRepl["RefNo"] = drReturn["RefNo"];
            drRepl["NameToPrint"] = drReturn["NameToPrint"];
            drRepl["ProdAlias"] = drReturn["ProdAlias"];
            drRepl["Barcode"] = drReturn["Barcode"];
            drRepl["LotAlias"] = drReturn["LotAlias"];
            drRepl["FKProdCatgID"] = drReturn["FKProdCatgID"];
            drRepl["FKMktGroupID"] = drReturn["FKMktGroupID"];

            drRepl["Batch"] = drReturn["Batch"];
            drRepl["Color"] = drReturn["Color"];
            drRepl["BatchToPrint"] = drReturn["BatchToPrint"];
            drRepl["ColorToPrint"] = drReturn["ColorToPrint"];
            drRepl["ExpiryDate"] = drReturn["ExpiryDate"];
            drRepl["MfgDate"] = drReturn["MfgDate"];
            drRepl.FKLotID = drReturn.FKLotID;
            drRepl["FKLocationID"] = drReturn["FKLocationID"];

            drRepl["MRP"] = drReturn["MRP"];
            drRepl["MRPToPrint"] = drReturn["MRPToPrint"];
            drRepl["Rate"] = drReturn["Rate"];
            drRepl["RateUnit"] = drReturn["RateUnit"];
            drRepl["SaleRate"] = drReturn["SaleRate"];
            drRepl["TradeRate"] = drReturn["TradeRate"];
            drRepl["DistributionRate"] = drReturn["DistributionRate"];
            drRepl["SuggestedRate"] = drReturn["SuggestedRate"];
            drRepl["PurchaseRate"] = drReturn["PurchaseRate"];
            drRepl["CostRate"] = drReturn["CostRate"];
            drRepl["PurchaseRateUnit"] = drReturn["PurchaseRateUnit"];
            drRepl["ExciseRate"] = drReturn["ExciseRate"];
            drRepl["RateUnitDesc"] = drReturn["RateUnitDesc"];

            drRepl["Qty"] = drReturn["Qty"];
            drRepl["QtyUnit"] = drReturn["QtyUnit"];
            drRepl["QtyUnitDesc"] = drReturn["QtyUnitDesc"];
            drRepl["FreeQty"] = drReturn["FreeQty"];
            drRepl["FreeQtyUnit"] = drReturn["FreeQtyUnit"];
            drRepl["FreeQtyUnitDesc"] = drReturn["FreeQtyUnitDesc"];
            drRepl["ProdConv1"] = drReturn["ProdConv1"];

            drRepl["FKTaxID"] = drReturn["FKTaxID"];
            drRepl["FKSaleTaxID"] = drReturn["FKSaleTaxID"];
            drRepl["FKPurchaseTaxID"] = drReturn["FKPurchaseTaxID"];
            drRepl["TaxCode"] = drReturn["TaxCode"];
            drRepl["TaxableAmt"] = drReturn["TaxableAmt"];
            drRepl["TaxAmt"] = drReturn["TaxAmt"];

            drRepl["TradeDisc"] = drReturn["TradeDisc"];
            drRepl["SchemeDisc"] = drReturn["SchemeDisc"];
            drRepl["SchemeDiscType"] = drReturn["SchemeDiscType"];
            drRepl["LotDisc"] = drReturn["LotDisc"];

            drRepl["IsExpiryApplied"] = drReturn["IsExpiryApplied"];
            drRepl["IsMfgDateApplied"] = drReturn["IsMfgDateApplied"];
            drRepl["IsUniqueIDApplied"] = drReturn["IsUniqueIDApplied"];
            drRepl["IsColorApplied"] = drReturn["IsColorApplied"];
            drRepl["IsBarCodeApplied"] = drReturn["IsBarCodeApplied"];
            drRepl["IsBatchApplied"] = drReturn["IsBatchApplied"];
            drRepl["MinStock"] = drReturn["MinStock"];
            drRepl["MaxStock"] = drReturn["MaxStock"];

            drRepl["pQty"] = 0;
            drRepl["pQtyUnit"] = drReturn["pQtyUnit"];
            drRepl["pFreeQty"] = 0;
            drRepl["pFreeQtyUnit"] = drReturn["pFreeQtyUnit"];

            drRepl["ModeForm"] = drReturn["ModeForm"];
            drRepl["AddLT"] = drReturn["AddLT"];
            drRepl["SellLoose"] = drReturn["SellLoose"];
            drRepl["Charged"] = drReturn["Charged"];
            drRepl["Free"] = drReturn["Free"];

            drRepl["Remarks"] = drReturn["Remarks"];
            drRepl["Deduction"] = drReturn["Deduction"];
            drRepl["ProdCatgColor"] = drReturn["ProdCatgColor"];
            drRepl["ShelfID"] = drReturn["ShelfID"];
            drRepl["ProdProduct"] = drReturn["ProdProduct"];
            drRepl["ProdStrength"] = drReturn["ProdStrength"];
            drRepl.FKLinkedProdID = drReturn.FKLinkedProdID;

            // When the header bills at MRP, the copied rate is replaced by MRP and every discount
            // is cleared. For example, MRP 120 with TradeDisc 5 gives Rate 120 and TradeDisc 0 on
            // the replacement.
            if (dsInvoice.Transaction[0].BillingRate == "M")
            {
                drRepl["Rate"] = drRepl["MRP"];
                drRepl["TradeDisc"] = 0;
                drRepl["SchemeDisc"] = 0;
                drRepl["LotDisc"] = 0;
            }
            // AcceptChanges acts on the whole table, not only on drRepl, so every row in that
            // table is marked unchanged. Without it the copied values would stay as pending edits
            // on the row.
            drRepl.Table.AcceptChanges();
        }

        /// <summary>
        /// Returns the greatest common divisor of the two quantities by Euclid's remainder method,
        /// recursing with the free quantity and the remainder until the remainder is zero. For
        /// example, (10, 4) gives 10 % 4 = 2, then (4, 2) gives 4 % 2 = 0, so the result is 2. A
        /// free quantity of zero or less skips the remainder and returns FreeQty unchanged, so (10,
        /// 0) returns 0.
        /// </summary>
        private int GetBaseofSch(int ChargedQty, int FreeQty)
        {
            int valRet;
            int nBase;

            if (FreeQty > 0)
                nBase = ChargedQty % FreeQty;
            else
                nBase = 0;

            if (nBase == 0)
                valRet = FreeQty;
            else
                valRet = GetBaseofSch(FreeQty, nBase);

            return valRet;
        }

        public DataSet blGetSetSeriesInfo(long PKSeriesID)
        {
            DataSet dsSeries;

            // The header is updated only when the returned dataset has a first table with at least
            // one row. The dataset is returned either way, so callers can check for an empty
            // result themselves.
            dsSeries = objblGeneral.blGetSeriesDtl(PKSeriesID);

            if (dsSeries.Tables.Count > 0 && dsSeries.Tables[0].Rows.Count > 0)
                blSetSeriesInfo(dsSeries.Tables[0].Rows[0]);

            return dsSeries;
        }

        /// <summary>
        /// Copies the series settings into the header row. Location IDs are then defaulted from
        /// system settings, and the refer-by and bank accounts are replaced only where the user has
        /// not changed them. Last, the series location becomes the default for new voucher detail
        /// rows.
        /// </summary>
        public void blSetSeriesInfo(DataRow drSeries)
        {
            drTransaction drInvoice = dsInvoice.Transaction[0];

            drInvoice["Series"] = drSeries["Series"];
            drInvoice["FKTaxID"] = drSeries["FKTaxID"];
            drInvoice["TaxCode"] = drSeries["TaxCode"];
            drInvoice["BillingRate"] = drSeries["BillingRate"];
            drInvoice["AutoVerify"] = drSeries["AutoVerify"];
            drInvoice["AllowWalkIn"] = drSeries["AllowWalkIn"];
            drInvoice["SellLooseUnit"] = drSeries["SellLooseUnit"];
            drInvoice["SingleUniqueID"] = drSeries["SingleUniqueID"];
            drInvoice["AllowChallan"] = drSeries["AllowChallan"];
            drInvoice["AllowAdj"] = drSeries["AllowAdj"];
            drInvoice["AllowOrder"] = drSeries["AllowOrder"];
            drInvoice["AutoOpenPay"] = drSeries["AutoOpenPay"];
            drInvoice["CursorOnDetail"] = drSeries["CursorOnDetail"];
            drInvoice["AutoApplyPromo"] = drSeries["AutoApplyPromo"];
            drInvoice["RoundOff"] = drSeries["RoundOff"];

            drInvoice["SeriesPayMode"] = drSeries["PaymentMode"];
            drInvoice["PostInAc"] = drSeries["PostInAc"];
            drInvoice["FKLocationID"] = drSeries["FKLocationID"];
            drInvoice["StockLocation"] = drSeries["StockLocation"];
            drInvoice["MultiQtyEditor"] = drSeries["MultiQtyEditor"];
            drInvoice["ZeroValue"] = drSeries["ZeroValue"];
            drInvoice["SeriesDesc"] = drSeries["Description"];
            drInvoice["AutoOpenShipping"] = drSeries["AutoOpenShipping"];
            drInvoice["CFTradeDisc"] = drSeries["CFTradeDisc"];
            drInvoice["DefaultQty"] = drSeries["DefaultQty"];
            drInvoice["ReferByMandatory"] = drSeries["ReferByMandatory"];
            drInvoice["AutoOpenBatchList"] = drSeries["AutoOpenBatchList"];

            drInvoice["FKStateIDLoc"] = drSeries["FKStateID"];
            drInvoice["StateCodeLoc"] = drSeries["StateCode"];
            drInvoice["AllowZeroRate"] = drSeries["AllowZeroRate"];
            drInvoice["AllowPartScheme"] = drSeries["AllowPartScheme"];

            // A null non-saleable or hold location is stored as 0 here, so that the checks further
            // down can replace it with the system-wide default location.
            drInvoice["FKNonSaleableID"] = drSeries["FKNonSaleableID"] == DBNull.Value ? (object)0 : drSeries["FKNonSaleableID"];
            drInvoice["FKHoldID"] = drSeries["FKHoldLocationID"] == DBNull.Value ? (object)0 : drSeries["FKHoldLocationID"];

            drInvoice["LockExtendDays"] = drSeries["LockExtendDays"];
            drInvoice["BHCount"] = drSeries["BHCount"];

            drInvoice["AllowFreeQty"] = drSeries["AllowFreeQty"];

            drInvoice["DocType"] = drSeries["DocType"];
            drInvoice["AutoAddCustomer"] = drSeries["AutoAddCustomer"];

            drInvoice["UploadEInvoice"] = drSeries["UploadEInvoice"];
            drInvoice["ReturnType"] = drSeries["ReturnType"];
            IsMandatoryCheckedBy = BrironexConvert.ToBoolean(drSeries["CheckedByMandatory"]);
            // A zero from either source, whether null in the series or 0 stored in it, falls back
            // to the system definition's non-saleable location and, on the next check, to the hold
            // location.
            if ((long)drInvoice["FKNonSaleableID"] == 0)
                drInvoice["FKNonSaleableID"] = objSystemDef.NonSalableStockLoc;
            if ((long)drInvoice["FKHoldID"] == 0)
                drInvoice["FKHoldID"] = objSystemDef.HoldStockLoc;

            // These fields are taken from the series only while the invoice is unsaved (PKInvID
            // 0). A saved invoice keeps its stored refer-by, rate hike, category filter and excise
            // type.
            if (BrironexConvert.ToInt64(drInvoice["PKInvID"]) == 0)
            {
                // The refer-by ID and name are replaced only when the ID is empty or still equal to
                // the previous series' default, so a value the user picked is kept.
                if (BrironexConvert.ToInt64(drInvoice["FKReferByID1"]) == 0 || (BrironexConvert.ToInt64(drInvoice["FKReferByID1"]) > 0 && BrironexConvert.ToInt64(drInvoice["FKReferByID1"]) == BrironexConvert.ToInt64(drInvoice["FKSeriesReferByID"])))
                {
                    drInvoice["FKReferByID1"] = drSeries["FKReferByID"];
                    drInvoice["ReferBy1"] = drSeries["ReferBy"];
                }
                drInvoice["RateHikeBy"] = drSeries["RateHikeBy"];
                drInvoice["ProdCatgFilter"] = drSeries["ProdCatgFilter"];

                drInvoice["ExciseType"] = drSeries["ExciseType"];
            }
            // The series refer-by ID is recorded on every call, whether the invoice is new or
            // saved. The next series change compares against it to tell a series default from a
            // user choice.
            drInvoice["FKSeriesReferByID"] = drSeries["FKReferByID"];

            // The bank or posting account follows the same rule as refer-by. For example, if the
            // previous series bank account was 5 and FKBankPostID is still 5, a new series with
            // account 7 sets it to 7, but a user-chosen 9 is kept. For RCPT and PYMT this applies
            // only to cheque entries. For RCPH and PYMH the account is filled only when it is
            // empty. For ADJS the posting account is updated instead.
            if ((TranAlias == "RCPT" || TranAlias == "PYMT") && BrironexConvert.ToBoolean(drInvoice["Cheque"]) && (BrironexConvert.ToInt64(drInvoice["FKBankPostID"]) == 0 || BrironexConvert.ToInt64(drInvoice["FKBankPostID"]) == BrironexConvert.ToInt64(drInvoice["FKSeriesBankAcID"])))
                drInvoice["FKBankPostID"] = drSeries["FKBankAccountID"];
            else if ((TranAlias == "RCPH" || TranAlias == "PYMH") && BrironexConvert.ToInt64(drInvoice["FKBankPostID"]) == 0)
                drInvoice["FKBankPostID"] = drSeries["FKBankAccountID"];
            else if (TranAlias == "ADJS" && (BrironexConvert.ToInt64(drInvoice["FKPostAccID"]) == 0 || BrironexConvert.ToInt64(drInvoice["FKPostAccID"]) == BrironexConvert.ToInt64(drInvoice["FKSeriesBankAcID"])))
                drInvoice["FKPostAccID"] = drSeries["FKBankAccountID"];
            // The current series bank account is stored after the comparisons above, so it serves
            // as the previous value the next time the series changes.
            drInvoice["FKSeriesBankAcID"] = drSeries["FKBankAccountID"];
            drInvoice["BranchGSTIN"] = drSeries["BranchGSTIN"];
            drInvoice["SeriesTaxType"] = drSeries["TaxType"];
            // With the multi-quantity editor on, extra quantity columns are added to both the
            // Detail and ReturnDtl tables.
            if ((bool)drInvoice["MultiQtyEditor"])
            {
                objblGeneral.AddMultiColumnQtyColumn(dsInvoice, "Detail");
                objblGeneral.AddMultiColumnQtyColumn(dsInvoice, "ReturnDtl");
            }
            // Sets the column defaults, so voucher detail rows created after this call start with
            // the series location; rows that already exist are not changed.
            dsInvoice.VoucherDtl.FKLocationIDColumn.DefaultValue = drSeries["FKLocationID"];
            dsInvoice.VoucherDtl.StockLocationColumn.DefaultValue = drSeries["StockLocation"];
        }

        /// <summary>
        /// Copies the chosen stock location's address, posting account, station and contact details
        /// into the header. The Contact field receives the location's name, not a person.
        /// </summary>
        public void blSetLocationInfo(DataRow drLocation)
        {
            drTransaction drInvoice;

            drInvoice = dsInvoice.Transaction[0];

            drInvoice["Address"] = drLocation["Address"];
            drInvoice["FKPostAccID"] = drLocation["FKAccountID"];
            drInvoice["PostingAccount"] = drLocation["Account"];
            drInvoice["FKStationID"] = drLocation["FKStationID"];
            drInvoice["Station"] = drLocation["Station"];
            drInvoice["Pincode"] = drLocation["Pincode"];
            drInvoice["State"] = drLocation["State"];
            drInvoice["EMail"] = drLocation["Email"];
            drInvoice["Phone1"] = drLocation["Phone1"];
            drInvoice["Phone2"] = drLocation["Phone2"];
            drInvoice["Contact"] = drLocation["StockLocation"];
        }

        /// <summary>
        /// Fills a detail line from a batch row. It copies prices first, then the excise rate and
        /// tax for sales, then the lot fields depending on the stock flags, and applies any expiry
        /// deduction. The rate and line expressions are computed last because they depend on the
        /// values set before them.
        /// </summary>
        public void blSetLotInfo(drDetail drInvoice, drBatch drBatch, bool AssignLots, string ColumnName, Boolean SetTotal = true, Boolean ApplyPromotion = true)
        {
            // The batch MRP is also kept in OldMRPValue alongside the line.
            drInvoice["MRP"] = OldMRPValue = drBatch.MRP;
            if (objSystemDef.UseLotWiseRate)
            {
                drInvoice["MRPToPrint"] = drInvoice["MRP"];
            }
            drInvoice["SaleRate"] = drBatch.Rate;
            drInvoice["TradeRate"] = drBatch.TradeRate;
            drInvoice["DistributionRate"] = drBatch.DistributionRate;
            drInvoice["CostRate"] = drBatch.CostRate;
            drInvoice["PurchaseRate"] = drBatch.PurchaseRate;
            drInvoice["SuggestedRate"] = drBatch.SuggestedRate;

            // The excise rate is set only for sales and depends on the line's excise type: I, R
            // and A take the batch ExciseRate, while P, %, M and B take the batch SaleExciseRate
            // column. Any other type leaves the existing value.
            if (TranType == 'S')
            {
                char exciseType = (char)drInvoice["ExciseType"];
                if (exciseType == 'I' || exciseType == 'R' || exciseType == 'A')
                    drInvoice["ExciseRate"] = drBatch.ExciseRate;
                else if (exciseType == 'P' || exciseType == '%' || exciseType == 'M' || exciseType == 'B')
                    drInvoice["ExciseRate"] = drBatch["SaleExciseRate"];
                // A tax ID is worked out for each line only when the header has none; otherwise
                // the line keeps the header's tax.
                if (dsInvoice.Transaction[0].FKTaxID == 0)
                    SetTaxID(drInvoice, TranType, dsInvoice, TranAlias, drBatch);
            }
            // The full set of lot fields is copied when the line's own stock flag is 'O' or the
            // class-level StockFlag is 'A'. Otherwise only batch, expiry, manufacturing date and
            // color are copied, as shown in the else branch.
            if ((char)drInvoice["StockFlag"] == 'O' || StockFlag == 'A')
            {
                drInvoice["RateUnit"] = drBatch.RateUnit;
                drInvoice["RateUnitDesc"] = drBatch.RateUnitDesc;
                drInvoice["BatchToPrint"] = drInvoice["Batch"] = drBatch.Batch;
                drInvoice["ExpiryDate"] = drBatch.ExpiryDate;
                drInvoice["MfgDate"] = drBatch.MfgDate;
                drInvoice["AddLT"] = drBatch.AddLT;
                drInvoice["FKMfgGroupID"] = drBatch.FKMfgGroupID;
                drInvoice["MfgGroupName"] = drBatch.Manufacturer;
                drInvoice["MfgGroupAlias"] = drBatch.MfgGroupAlias;
                // When rates depend on color, the line keeps its chosen color instead of taking
                // the batch color.
                if (!objSystemDef.RateOnColourBasis)
                {
                    drInvoice["ColorToPrint"] = drInvoice["Color"] = drBatch.Color;
                }
                drInvoice["Barcode"] = drBatch.Barcode;
                drInvoice["LotAlias"] = drBatch.LotAlias;
                drInvoice["ProdConv1"] = drBatch.ProdConv1;
                drInvoice["MrpUnit"] = drBatch.MRPUnit;
                drInvoice["MrpUnitDesc"] = drBatch.RateUnitDesc;

                if (AssignLots)
                {
                    // A batch with no lot ID marks the line as already purchased. Purchase returns
                    // of the price-difference type (PRTN, PDRN, PCRN) are the exception and are
                    // not marked.
                    if (drBatch.PKLotID == 0 && !((TranAlias == "PRTN" || TranAlias == "PDRN" || TranAlias == "PCRN") && ((long)drInvoice["ReturnTypeID"] == objReturnTypes.PriceDiffID)))
                        drInvoice["IsAlreadyPurchased"] = true;
                    drInvoice.FKLotID = drBatch.PKLotID;
                    drInvoice["Stock"] = drBatch.Stock;
                    drInvoice["CurrQty"] = drBatch.CurrQty;
                    drInvoice["SKUStock"] = drBatch.SKUStock;
                    drInvoice["LotRemarks"] = drBatch.Remarks;

                    // The product promotion is applied only when the line has a positive quantity
                    // and the caller allows promotions.
                    if ((decimal)drInvoice["Qty"] > 0 && ApplyPromotion)
                        blApplyProductPromotion(drInvoice, true, false, true, false);
                }
                else
                {
                    if (StockFlag == 'A')
                    {
                        // Without assigning a lot, stock under flag 'A' comes from the
                        // uspGetSKUStock procedure, looked up by product, barcode and location.
                        // The lot ID is cleared, and the same figure is written to Stock, CurrQty
                        // and SKUStock.
                        string[] ParameterName = { "FKProdID", "Barcode", "FKLocationID" };
                        object[] ParameterValue = { drInvoice["FKProdID"], drInvoice["Barcode"], drInvoice["FKLocationID"] };

                        decimal Stock = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetSKUStock", ParameterName, ParameterValue, this.ConnectionString));

                        drInvoice.FKLotID = 0;
                        drInvoice["Stock"] = Stock;
                        drInvoice["CurrQty"] = Stock;
                        drInvoice["SKUStock"] = Stock;
                    }
                }
            }
            else
            {
                // When the edited column is MRP or MRPToPrint, the batch identity fields are left
                // as they are and only the prices copied above change.
                if (ColumnName != "MRP" && ColumnName != "MRPToPrint")
                {
                    drInvoice["BatchToPrint"] = drInvoice["Batch"] = drBatch.Batch;
                    drInvoice["ExpiryDate"] = drBatch.ExpiryDate;
                    drInvoice["MfgDate"] = drBatch.MfgDate;
                    drInvoice["AddLT"] = drBatch.AddLT;
                    drInvoice["ColorToPrint"] = drInvoice["Color"] = drBatch.Color;
                }
            }

            // Lines returned as expired or shelf-expired get their expiry deduction before the
            // rate is worked out.
            if ((long)drInvoice["ReturnTypeID"] == objReturnTypes.ExpiryID || (long)drInvoice["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
                blSetExpiryDeduction(drInvoice, dsInvoice);

            // The rate is computed only after the prices, lot fields and deduction are in place.
            // It is stored both in the row and in the class-level pRate.
            drInvoice["Rate"] = pRate = blGetRate(drInvoice);
            if (StockFlag == 'A' && ExtraFlag == 'N')
            {
                SetActualStock(drInvoice);
            }
            blCalculateExpression(drInvoice, TranType);
            // Callers that update many lines can pass false to skip recalculating the grid totals
            // on each call.
            if (SetTotal)
                blSetTotalForGrid();
        }
    }
}
