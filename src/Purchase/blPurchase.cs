/*
 * Purchase-invoice business logic built on the shared blTran transaction pipeline. It supplies
 * purchase stored-procedure names, captions and defaults, and adds cost-rate, margin, validation
 * and import routines that work on the dsInvoice dataset the base holds. Most methods change
 * dsInvoice in place: blGetData or blPurchaseInvImport fill it, blCalculateCostRate and
 * blSetMargin derive rates on its rows, and blSaveData hands it to the base save. Behaviour
 * branches on TranAlias, and "PGRN" takes a separate return-based cost path with different
 * defaults. blUpdateNetCostRate reloads dsInvoice once per document it visits, so it replaces
 * whatever document was loaded before the call.
 */
using System;
using System.Data;
using System.Linq;
using GeneralClass;
using DataSets = BrironexDataControls.DataSets;

namespace BL.Purchase
{
    /// <summary>
    /// Purchase transaction layer over blTran. Each override calls the base member first and then
    /// changes values, so base defaults are always set before purchase-specific values replace
    /// them.
    /// </summary>
    class blPurchase : BL.Main.blTran
    {
        public blPurchase() { }
        /// <summary>
        /// All setup is passed to the base constructor; the parameterless constructor leaves
        /// connection and definitions for the caller or base to supply.
        /// </summary>
        public blPurchase(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) :
            base(ConnectionString, objSystemDef, objReturnTypes) { }
        #region Base Class Functions Override
        /// <summary>
        /// Binds each generic base operation to a purchase stored procedure and turns on the
        /// purchase validations. Calling the base first matters: anything the base assigns to these
        /// properties is overwritten here, not the other way round.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            GetDataSP = "uspPurInvGet";
            SaveDataSP = "uspPurInvAddUpd";
            DeleteDataSP = "uspPurInvDelete";
            CancelDataSP = "uspPurInvConvertToDraft";
            GetPartyDetailSP = "uspGetVendorInfo";
            GetIDByRefNoSP = "uspGetIDByRefNo";
            GetPriceListSP = "uspVendorPriceListIDGet";
            GetOrderListSP = "uspPurInvGetOrd";
            GetChallanListSP = "uspPurInvGetChallan";
            GetReturnListSP = "uspPurInvGetReturn";
            GetAdvanceListSP = "uspPurInvGetPayment";
            CheckRefrencesSP = "uspPurchaseInvIsExist";
            GetInvoiceListSP = "uspPurCrNoteGetInv";
            GetDueQtySP = "uspGetDueQtyforPurChln";
            GetDataForListSP = "uspPurInvGetList";
            GetIDListSP = "uspPurInvGetIDList";
            GetReturnDueQtySP = "uspGetDueQtyforPurchaseRtn";
            GetPartyIDSP = "uspGetVendByNameNAlias";
            // TranTableName and UniqueColumn name the header table and its key column for the base
            // class's generic handling.
            TranTableName = "tblPurchaseInv_Trn";
            UniqueColumn = "PKID";
            ValidateFooter = true;
            ValidateRefrences = true;
            ValidateMargin = true;
            ValidateBatchColor = true;
            ValidateRates = true;
            // Read once at setup, so a later change to UsePriceList in objSystemDef does not reach
            // an instance that has already run this method.
            ApplyPriceList = this.objSystemDef.UsePriceList;
            CallSPWBT = true;
            // ExtraParamArray and ExtraValueArray are paired by index; a new extra parameter needs
            // its value at the same position in the other array.
            ExtraParamArray = new string[] { "DBName" };
            ExtraValueArray = new object[] { SystemClass.General.gblstrImageDBName };
        }
        /// <summary>
        /// Sets grid captions and column defaults after the base has built dsInvoice. It reads
        /// TranAlias, so TranAlias must already be set when this runs, or the non-PGRN defaults are
        /// applied.
        /// </summary>
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();
            this.dsInvoice.Return.InvoiceNoColumn.Caption = "Invoice No";
            this.dsInvoice.Return.InvoiceDateColumn.Caption = "Invoice Date";
            this.dsInvoice.Detail.OrderNoColumn.Caption = "Order No/L";
            this.dsInvoice.Detail.OrderSrNoColumn.Caption = "Order SrNo/L";
            this.dsInvoice.Detail.MRPMarginColumn.Caption = "Gross Margin/L";
            this.dsInvoice.Detail.VendorMarginColumn.Caption = "Vendor Margin/L";
            this.dsInvoice.Detail.CustomerMarginColumn.Caption = "Customer Margin/L";
            this.dsInvoice.Detail.NetRateMarginColumn.Caption = "Billing Rate Margin/L";           
            this.dsInvoice.Detail.FutureSchemeColumn.Caption = "Future Scheme";
            this.dsInvoice.Detail.SaleChargedColumn.Caption = "Sales Free Qualifying Qty";
            this.dsInvoice.Detail.SaleFreeColumn.Caption = "Sales Free Qty";
            this.dsInvoice.Detail.SaleSchemeDiscColumn.Caption = "Sales Scheme Disc.";
            this.dsInvoice.Detail.SaleSchemeQtyColumn.Caption = "Sales Scheme Qualifying Qty";
            // The Min Qualifying Qty caption depends on the CreateHalfScheme setting; only the
            // caption text differs between the two branches.
            if (!objSystemDef.CreateHalfScheme)
            {
                this.dsInvoice.Detail.MinApplyQtyColumn.Caption = "Min Qualifying Qty";
            }
            else
            {
                this.dsInvoice.Detail.MinApplyQtyColumn.Caption = "Min Qualifying Qty/L";
            }
            this.dsInvoice.Detail.STaxCodeColumn.Caption = "Sale Tax";
            // Return rows default to SrNo 1000000 and to the saleable return type. The Detail
            // table's return-type default is set separately below, according to the alias.
            this.dsInvoice.Return.SrNoColumn.DefaultValue = 1000000;
            this.dsInvoice.Return.FKReturnTypeIDColumn.DefaultValue = this.objReturnTypes.SaleableID;
            this.dsInvoice.Detail.TradeRateColumn.Caption = "Trade Rate";
            this.dsInvoice.Detail.DistributionRateColumn.Caption = "Distribution Rate";
            this.dsInvoice.Detail.MfgGroupNameColumn.Caption = "Mfg.Group Name";
            // For PGRN, footer validation is switched off even though blSetBaseProperties turned
            // it on. Detail rows default to ReplID rather than SaleableID, both tables default
            // TaxCalcMethod to 'N', and SetLotsForReturn is false. Every other alias keeps footer
            // validation, uses SaleableID and sets SetLotsForReturn to true.
            if (TranAlias == "PGRN")
            {
                ValidateFooter = false;
                this.dsInvoice.Return.ReturnNoColumn.Caption = "Return No";
                this.dsInvoice.Detail.DeductionColumn.Caption = "Deduction";
                this.dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = this.objReturnTypes.ReplID;
                this.dsInvoice.Detail.TaxCalcMethodColumn.DefaultValue = 'N';
                this.dsInvoice.Return.TaxCalcMethodColumn.DefaultValue = 'N';
                this.dsInvoice.Detail.TaxCalcMethodColumn.Caption = "Tax Calc. Method";
                this.dsInvoice.Return.TaxCalcMethodColumn.Caption = "Tax Calc. Method";
                SetLotsForReturn = false;
            }
            else
            {
                this.dsInvoice.Return.ChallanNoColumn.Caption = "Return No/L";
                this.dsInvoice.Return.ChallanSrNoColumn.Caption = "Return SrNo/L";
                this.dsInvoice.Return.TaxCalcMethodColumn.Caption = "Tax Calc. Method";
                this.dsInvoice.Return.DeductionColumn.Caption = "Deduction";
                this.dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = this.objReturnTypes.SaleableID;
                SetLotsForReturn = true;
            }
            this.dsInvoice.Detail.BestBeforeColumn.Caption = "BestBefore";
            this.dsInvoice.Detail.BestBeforeUnitColumn.Caption = "BestBefore Unit";
            this.dsInvoice.Detail.LotAliasColumn.Caption = "LotAlias";
        }
        /// <summary>
        /// Runs after the base load. Free-product amounts are computed before blSetMargin, so
        /// margins are calculated on rows that already hold those amounts.
        /// </summary>
        public override void blPostGetData()
        {
            base.blPostGetData();
            blCalculateFreeProductAmt();
            blSetMargin(dsInvoice);
        }
        /// <summary>
        /// Builds the list of tables handed on with the document. A table with no rows is put in as
        /// null rather than left out, so each table keeps the same position in dtList for every
        /// document. ImageDtl is included only when dsInvoice holds a table of that name.
        /// </summary>
        public override void SetTableList()
        {
            base.SetTableList();
            dtList = new DataTable[] {
                dtTransaction,
                dtDetail,
                this.dsInvoice.PaymentDtl.Count>0?this.dsInvoice.PaymentDtl:null,
                this.dtReturn.Count>0?this.dtReturn:null,
                this.dsInvoice.AdjustmentsHdr.Count>0?this.dsInvoice.AdjustmentsHdr:null,
                this.dsInvoice.BillingHeadDtl.Count>0?this.dtBillingHeadDtl:null,
                this.dsInvoice.AdvanceAdj.Count>0?this.dsInvoice.AdvanceAdj:null,
                this.dsInvoice.VoucherTrn.Count>0?this.dsInvoice.VoucherTrn:null,
                this.dsInvoice.VoucherDtl.Count>0?this.dsInvoice.VoucherDtl:null,
                this.dsInvoice.CostCenterDtl.Count>0?this.dsInvoice.CostCenterDtl:null,
                this.dsInvoice.ProdUniqueMas.Count>0?this.dsInvoice.ProdUniqueMas:null,
                this.dsInvoice.ProdUniqueMasReturn.Count>0?this.dsInvoice.ProdUniqueMasReturn:null,
                dsInvoice.Tables.Contains("ImageDtl")?this.dsInvoice.Tables["ImageDtl"]:null,
                dsInvoice.EWayDetail.Count>0?this.dsInvoice.EWayDetail:null,
                this.dsInvoice.InvProdAttrLnk.Count>0?this.dsInvoice.InvProdAttrLnk:null
            };
        }
        #endregion
        #region Cost Rate Calculate
        /// <summary>
        /// Recomputes CostRate for the loaded document. PGRN delegates to
        /// blCalculateReplNetPurRate. Other aliases take the header cash discount and the freight
        /// amount, then run blCalculateNetPurRate on each eligible detail row.
        /// </summary>
        public void blCalculateCostRate()
        {
            if (TranAlias == "PGRN")
            {
                blCalculateReplNetPurRate();
            }
            else
            {
                decimal CashDiscAmt=0, FreightAmt=0;
                blCalculateFreeProductAmt();
                CashDiscAmt = dsInvoice.Transaction[0].CashDiscAmt;
                // Freight counts only for the FOB_To_Pay and FOB_Paid(Add) types; any other
                // FreightType contributes 0. For example, a freight of 200 with FOB_To_Pay passes
                // 200, and with any other type passes 0.
                FreightAmt =  (dsInvoice.Transaction[0].FreightType=="FOB_To_Pay" || dsInvoice.Transaction[0].FreightType=="FOB_Paid(Add)")?
                                dsInvoice.Transaction[0].FreightAmt:0.00M;
                foreach (DataSets.drDetail dr in dsInvoice.Detail.Rows)
                {
                    // Rows with ModeForm 2 are skipped; blSetAlreadyPurchase marks a fully matched
                    // import row this way. Rows with FKProdID 0 are skipped too, and under PPSL a
                    // row whose DueQty is 0 keeps its existing cost rate.
                    if((int)dr["ModeForm"]!=2 && (long)dr["FKProdID"]!=0)
                    {
                        if(TranAlias=="PPSL" && GeneralClass.BrironexConvert.ToDecimal(dr["DueQty"])==0){ continue;}
                        blCalculateNetPurRate(dr, CashDiscAmt, FreightAmt);
                    }
                }
            }
        }
        /// <summary>
        /// PGRN cost rate. The value of the existing return rows, priced at CostRate, is spread
        /// over the new detail rows in proportion to each row's share of the chosen billing rate.
        /// Each row's CostRate is then set and its sale rates are recalculated. The running
        /// PRateFactor and MRateFactor start at 1 and change only when a row's Color carries the
        /// RateFactor: prefix.
        /// </summary>
        public void blCalculateReplNetPurRate()
        {
            decimal TotalItemDisc = 0.0M, TotalLotDisc = 0.0M, TotalFreight = 0.0M, TotalReturnAmt = 0.0M, 
                TotMRPAmt = 0.0M, TotQty = 0.0M;
            int PRateFactor = 1, MRateFactor = 1;
            string RateType="";
            DataSets.drTransaction dr = dsInvoice.Transaction[0];
            // The header BillingRate letter picks the detail column used as the weight. M, S, P,
            // T, D and C map to MRP, SaleRate, PurchaseRate, TradeRate, DistributionRate and
            // CostRate; any other letter falls back to PurchaseRate. For example, 'T' makes every
            // row weighted by its TradeRate.
            if (dr.BillingRate == "M") RateType = "MRP";
            else if (dr.BillingRate == "S") RateType = "SaleRate";
            else if (dr.BillingRate == "P") RateType = "PurchaseRate";
            else if (dr.BillingRate == "T") RateType = "TradeRate";
            else if (dr.BillingRate == "D") RateType = "DistributionRate";
            else if (dr.BillingRate == "C") RateType = "CostRate";
            else RateType = "PurchaseRate";
            // IsBatchComp is true only when BranchComposition is on and the entry date falls
            // within the composition window. A DateTime.MinValue bound leaves that side open. For
            // example, with IDate 1 April, VDate MinValue and an entry on 5 April, the result is
            // true.
            bool IsBatchComp = objSystemDef.BranchComposition && (objSystemDef.BranchCompIDate == DateTime.MinValue || dr.EntryDate.Date >= objSystemDef.BranchCompIDate) &&
                (objSystemDef.BranchCompVDate == DateTime.MinValue || dr.EntryDate.Date <= objSystemDef.BranchCompVDate);
            #region Existing Return Calculation
            foreach (DataSets.drDetail dr1 in dsInvoice.Return.Rows)
            {
                // A Color that starts with the 11-character "RateFactor:" carries a factor in up
                // to 9 characters after the prefix. For example, "RateFactor:12" yields 12. That
                // value is converted to decimal and then to int.
                if (dr1["Color"].ToString().Length > 11 && ((string)dr1["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    PRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)dr1["Color"]).Substring(11, Math.Min(((string)dr1["Color"]).Length - 11, 9))));
                }
                // TotalReturnAmt sums the gross amount of every existing return row, priced at
                // CostRate with the current PRateFactor, in the row's own rate and quantity units.
                TotalReturnAmt += blGetGrossAmt((char)dr1["PurchaseRateUnit"], (char)dr1["QtyUnit"], (decimal)dr1["Qty"], (decimal)dr1["CostRate"], (decimal)dr1["ProdConv1"], PRateFactor);
            }
            #endregion
            #region New Return Calculation
            // TotMRPAmt sums each detail row's gross amount at the chosen billing-rate column.
            // When Color is longer than 31 characters, MRateFactor is read from index 32 onward;
            // otherwise the previous value stays.
            foreach (DataSets.drDetail dr1 in dsInvoice.Detail.Rows)
            {
                if (dr1["Color"].ToString().Length > 11 && ((string)dr1["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    PRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)dr1["Color"]).Substring(11, Math.Min(((string)dr1["Color"]).Length - 11, 9))));
                    if (((string)dr1["Color"]).Length > 31) MRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)dr1["Color"]).Substring(32)));
                }
                TotMRPAmt += blGetGrossAmt((char)dr1["MRPUnit"], (char)dr1["QtyUnit"], (decimal)dr1["Qty"], (decimal)dr1[RateType], (decimal)dr1["ProdConv1"], MRateFactor);
                TotQty += (decimal)dr1["TotalQty"];
            }
            // If every row priced at zero, the total quantity becomes the divisor. If that is also
            // zero or negative, the allocation loop below skips every row and no CostRate changes.
            if (TotMRPAmt == 0.0M)
            {
                TotMRPAmt = TotQty;
            }
            #endregion
            #region Cost calculation
            // Allocation: CostRate equals TotalReturnAmt divided by TotMRPAmt, times the row's
            // rate. For example, returns worth 500 against a detail total of 1000, for a row rated
            // 20, give 500 / 1000 × 20 = 10 before unit conversion.
            foreach (DataSets.drDetail dr1 in dsInvoice.Detail.Rows)
            {
                if (TotMRPAmt > 0.0M)
                {
                    TotalItemDisc = TotalReturnAmt / TotMRPAmt * (decimal)dr1[RateType];
                    TotalLotDisc = TotalFreight / TotMRPAmt * (decimal)dr1[RateType];

                    if (dr1["Color"].ToString().Length > 11 && ((string)dr1["Color"]).Substring(0, 11) == "RateFactor:")
                    {
                        PRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)dr1["Color"]).Substring(11, Math.Min(((string)dr1["Color"]).Length - 11, 9))));
                        if (((string)dr1["Color"]).Length > 31) MRateFactor = GeneralClass.BrironexConvert.ToInt32(GeneralClass.BrironexConvert.ToDecimal(((string)dr1["Color"]).Substring(32)));
                    }
                    // ConvertRate takes the value by ref and changes it in place, using the MRP
                    // unit, rate unit, ProdConv1 and both factors. The converted TotalItemDisc is
                    // what ends up in CostRate.
                    ConvertRate((char)dr1["MRPUnit"], (char)dr1["RateUnit"],
                                (decimal)dr1["ProdConv1"], MRateFactor, PRateFactor, ref TotalItemDisc);
                    ConvertRate((char)dr1["MRPUnit"], (char)dr1["RateUnit"],
                        (decimal)dr1["ProdConv1"], MRateFactor, PRateFactor, ref TotalLotDisc);
                    // CostRate is written before blCalculateSalesRate runs, so the sale-rate
                    // recalculation for this row sees the new cost. Both steps happen only while
                    // TotMRPAmt is positive.
                    dr1["CostRate"] = TotalItemDisc;

                blCalculateSalesRate(dr1, true, IsBatchComp, "NameToDisplay", true, true, true);
                }
            }
            #endregion
        }
        /// <summary>
        /// Recomputes net cost rates for every PPSL and PINV document, and then every PGRN
        /// document, in the date range. One product-and-lot cost row per detail line is collected
        /// in a LotDtl table and sent in one XML call to uspUpdateCostRate. Each document is loaded
        /// into dsInvoice with blGetData, so the document loaded before the call is replaced.
        /// </summary>
        public void blUpdateNetCostRate(DateTime FromDate, DateTime ToDate)
        {
            DataSet dsInvIDs;
            decimal MainDisc;
            // The same two arrays serve all three blGetIDList calls. Only ValueArray[0], the
            // alias, changes between them; the dates and user stay the same.
            string[] ParameterArray = new string[9] { "TranAlias", "FromDate", "ToDate", "PartyName", "PartyID", "SeriesID", "FromNo", "ToNo", "FKUserID" };
            object[] ValueArray = new object[9] { "PPSL", FromDate, ToDate, "", null, null, null, null, objSystemDef.UserID };
            dsInvIDs = blGetIDList(ParameterArray, ValueArray);
            ValueArray[0] = "PINV";
            // Merge adds the PINV ID list to the PPSL result, matching tables by name, so the loop
            // below reads both from Tables[0].
            dsInvIDs.Merge(blGetIDList(ParameterArray, ValueArray));
            // dsXml holds only the LotDtl table, so GetXml at the end serializes just the
            // collected product, lot and cost-rate rows.
            DataSet dsXml = new DataSet();
            DataTable dtUpdate = new DataTable();
            dtUpdate.TableName = "LotDtl";
            dtUpdate.Columns.Add("FKProdID", typeof(Int64));
            dtUpdate.Columns.Add("FKLotID", typeof(Int64));
            dtUpdate.Columns.Add("CostRate", typeof(decimal));
            dsXml.Tables.Add(dtUpdate);
            if (dsInvIDs.Tables.Count > 0)
            {
                foreach (DataRow dr in dsInvIDs.Tables[0].Rows)
                {
                    // Loads the full document for this ID in Editing mode, replacing dsInvoice.
                    // The detail loop below therefore always works on the document just loaded.
                    blGetData(GeneralClass.BrironexConvert.ToInt64(dr["FKSeriesID"]),
                        GeneralClass.BrironexConvert.ToInt64(dr["ID"]), SystemClass.General.FormMode.Editing, false);
                    MainDisc = (dsInvoice.Transaction[0].FreightType == "FOB_To_Pay" || dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)") ?
                        dsInvoice.Transaction[0].FreightAmt : 0.00M;
                    foreach (DataSets.drDetail dr1 in dsInvoice.Detail.Rows)
                    {
                        // Matches the PPSL rule in blCalculateCostRate: a PPSL line with zero
                        // DueQty is not priced and adds no update row.
                        if (dr1["TranAlias"].ToString() == "PPSL" && GeneralClass.BrironexConvert.ToDecimal(dr1["DueQty"]) == 0) continue;
                        blCalculateFreeProductAmt(dr1);
                        decimal RetVal = blCalculateNetPurRate(dr1, dsInvoice.Transaction[0].CashDiscAmt, MainDisc);
                        DataRow dr2;
                        // Only one update row is kept per product and lot. When a later document
                        // has the same pair, its cost rate overwrites the earlier one, so the last
                        // document in ID-list order decides the value.
                        DataRow[] drUpds = dtUpdate.Select("FKProdID=" + dr1["FKProdID"]?.ToString() + " And FKLotID=" + dr1["FKLotID"]?.ToString());
                        if (drUpds.Length > 0)
                        {
                            dr2 = drUpds[0];
                        }
                        else
                        {
                            dr2 = dtUpdate.NewRow();
                            dr2["FKProdID"] = (Int64)dr1["FKProdID"];
                            dr2["FKLotID"] = dr1["FKLotID"];
                            dtUpdate.Rows.Add(dr2);
                        }
                        // Remarks that contain " ~Price Diffrence" carry an extra amount between
                        // "Cost Rate:" and "#". For example, "... Cost Rate:2.50#" adds 2.50 to
                        // the computed net rate. The text is searched exactly as spelled here.
                        if (BrironexConvert.ToString(dr1["Remarks"]).Contains(" ~Price Diffrence"))
                        {
                            string sTemp = BrironexConvert.ToString(dr1["Remarks"]);
                            int stIindex = sTemp.IndexOf("Cost Rate:") + 10;
                            int lstIndex = sTemp.IndexOf("#");
                            decimal Amt = BrironexConvert.ToDecimal(sTemp.Substring(stIindex, (lstIndex - stIindex)));
                            RetVal += Amt;
                        }
                        dr2["CostRate"] = RetVal;
                    }
                }
            }
            // PGRN pass with the same date range. Its rows are appended without the product and
            // lot lookup, and its net rate is computed from the header's CashDisc field.
            ValueArray[0] = "PGRN";
            dsInvIDs = blGetIDList(ParameterArray, ValueArray);
            if (dsInvIDs.Tables.Count > 0)
            {
                foreach (DataRow dr in dsInvIDs.Tables[0].Rows)
                {
                    blGetData(GeneralClass.BrironexConvert.ToInt64(dr["FKSeriesID"]),
                        GeneralClass.BrironexConvert.ToInt64(dr["ID"]), SystemClass.General.FormMode.Editing, false);
                    MainDisc = (dsInvoice.Transaction[0].FreightType == "FOB_To_Pay" || dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)") ?
                        dsInvoice.Transaction[0].FreightAmt : 0.00M;
                    foreach (DataSets.drDetail dr1 in dsInvoice.Detail.Rows)
                    {
                        blCalculateFreeProductAmt(dr1);
                        decimal RetVal = blCalculateNetPurRate(dr1, dsInvoice.Transaction[0].CashDisc, MainDisc);
                        DataRow dr2 = dtUpdate.NewRow();
                        dr2["FKProdID"] = (Int64)dr1["FKProdID"];
                        dr2["FKLotID"] = dr1.FKLotID;
                        dr2["CostRate"] = RetVal;
                        dtUpdate.Rows.Add(dr2);
                    }
                }
            }
            // The stored procedure is called once, with the whole LotDtl XML, and only when at
            // least one row was collected.
            if (dtUpdate.Rows.Count > 0)
            {
                string[] ParameterArray1 = new string[] { "AddData" };
                object[] ValueArray1 = new object[] { dsXml.GetXml() };
                SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateCostRate", ParameterArray1, ValueArray1, ConnectionString);
            }
        }
        #endregion
        /// <summary>
        /// Adds purchase checks to the base validation and returns the same message set, so base
        /// messages are kept and purchase errors are appended.
        /// </summary>
        public override DataSets.dsMessage blValidData()
        {
            dsMessages = base.blValidData();
            // The limit applies only when MaxOthAdjAmt is positive; a limit of 0 turns the check
            // off. The absolute value is compared, so an adjustment of -600 against a limit of 500
            // also fails.
            if (objSystemDef.MaxOthAdjAmt > 0 && Math.Abs(dsInvoice.Transaction[0].OtherAdjAmt) > objSystemDef.MaxOthAdjAmt)
            {
                string Msg = SystemClass.GlobalError.GetMessage("MaxOthAdjAmt", BrironexConvert.ToString(objSystemDef.MaxOthAdjAmt));
                blSetErrorMessage(dsMessages, Msg, "Other Adj.Amt");
            }

            if (dsInvoice.Transaction[0].RoundOff)
            {
                // With RoundOff on, the vendor bill amount must be a whole number. For example,
                // 1234.50 minus its truncated int 1234 leaves 0.50, which raises InvalidBillAmt.
                // An amount outside the int range makes the cast throw OverflowException.
                if ((dsInvoice.Transaction[0].VendorInvAmt - (int)dsInvoice.Transaction[0].VendorInvAmt) != 0.00M)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("InvalidBillAmt"), "Bill Amount");
                }
            }
            return dsMessages;
        }
        /// <summary>
        /// Prepares purchase extras on dsInvoice and then delegates to the base save, returning the
        /// base result unchanged.
        /// </summary>
        public override long blSaveData(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            bool IsDraft = dsInvoice.Transaction[0].DraftMode;
            long RetValue = 0;            
            // Orders are cleared automatically before saving only for PINV and PPSL, and only when
            // AutoClearOrdInPurchase is on.
            if (objSystemDef.AutoClearOrdInPurchase && (TranAlias == "PINV" || TranAlias == "PPSL"))
            {
                SetAutoOrder();
            }
            // The GenerateNewLot column is added to Transaction on demand and set to false when no
            // new lot number is wanted. When GenerateNewLotNo is true, the column is left as it
            // is.
            if (!GenerateNewLotNo)
            {
                if (!dsInvoice.Tables["Transaction"].Columns.Contains("GenerateNewLot"))
                {
                    dsInvoice.Tables["Transaction"].Columns.Add("GenerateNewLot", typeof(bool));
                }
                dsInvoice.Tables["Transaction"].Rows[0]["GenerateNewLot"] = false;
            }
            // Narration is built from the trimmed RefNo and the seventh entry of
            // RefDate.GetDateTimeFormats(), with dashes replaced by spaces. That list depends on
            // the current culture, so the date text can differ between machines.
            Narration = "Bill No. " + dsInvoice.Transaction[0].RefNo.Trim() + " Dated " + dsInvoice.Transaction[0].RefDate.GetDateTimeFormats()[6].ToString().Replace("-", " ");
            RetValue = base.blSaveData( GenerateNewLotNo, ref ErrorMessage);
            return RetValue;
        }
        /// <summary>
        /// Thin wrapper that passes the four IDs to uspAlreadyPurLotUpdate and ignores its return
        /// value.
        /// </summary>
        public void blAlreadyPurchasedLotUpdate(Int64 FKProdID, Int64 FKLotIDOld, Int64 FKLocationID,
            Int64 FKLotIDNew)
        {
            string[] ParameterArray = new string[] { "FKProdID", "FKLotIDOld", "FKLocationID", "FKLotIDNew" };
            object[] ValueArray = new object[] { FKProdID, FKLotIDOld, FKLocationID, FKLotIDNew };
            SystemClass.GlobalConnection.ExecuteSPReturn("uspAlreadyPurLotUpdate", ParameterArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// Returns the procedure's DataSet directly; matching on batch, color and MRP is left to
        /// the stored procedure.
        /// </summary>
        public DataSet blBatchLastLotDtlGet(Int64 FKProdID, string Batch, string Color, decimal MRP)
        {
            string[] ParameterArray = new string[] { "FKProdID", "Batch", "Color","MRP" };
            object[] ValueArray = new object[] { FKProdID, Batch, Color, MRP };
            return SystemClass.GlobalConnection.GetDataSet("uspBatchLastLotDtlGet", ParameterArray, ValueArray, ConnectionString);
        }
        public DataSet blGetPendingOrderForMessage(Int64 FKVendorID)
        {
            string[] ParameterArray = new string[] { "FKVendorID" };
            object[] ValueArray = new object[] { FKVendorID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetPurPendingOrderForMessage", ParameterArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// Returns true when uspCheckDuplicateVendorInvoice returns any row in its first table.
        /// InvoiceID is passed as MainID, and the current user ID goes with it.
        /// </summary>
        public bool blCheckDuplicateVendorInvoice(string VendorInvNo, Int64 VendorID, Int64 FKSeriesID, Int64 InvoiceID, string TranName)
        {
            string[] ParameterArray = new string[6] { "VendorInvNo", "VendorID", "FKSeriesID", "MainID", "TranName", "FKUserID" };
            object[] ValueArray = new object[6] { VendorInvNo, VendorID, FKSeriesID, InvoiceID, TranName,objSystemDef.UserID };
            DataSet ds;
            ds = SystemClass.GlobalConnection.GetDataSet("uspCheckDuplicateVendorInvoice", ParameterArray, ValueArray, ConnectionString);
            if (ds.Tables[0].Rows.Count > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Wraps the single DataTable from uspPurInvAdjTrnGet in a new DataSet, so callers read it
        /// as Tables[0].
        /// </summary>
        public DataSet blGetCrNote(Int64 intVendorID, Int64 FKSeriesID, Int64 nUID, bool PostInAc)
        {
            DataSet ds = new DataSet();
            string[] ParameterArray = new string[4] { "VendorID", "FKSeriesID", "InvoiceID", "PostInAc" };
            object[] ValueArray = new object[4] { intVendorID, FKSeriesID, nUID, PostInAc };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspPurInvAdjTrnGet", ParameterArray, ValueArray, ConnectionString));
            return ds;            
        }
        /// <summary>
        /// Clears the Detail rows and then fills the same table object, so its columns and any
        /// bindings stay in place while its rows are replaced.
        /// </summary>
        public void blGetAlreadyPurchaseDtl(Int64 FKSeriesID, Int64 nUID)
        {
            if (dsInvoice.Tables["Detail"] != null)
            {
                dsInvoice.Tables["Detail"].Clear();
            }
            string[] ParameterArray = new string[2] { "FKSeriesID", "MainID" };
            object[] ValueArray = new object[2] { FKSeriesID, nUID };
            SystemClass.GlobalConnection.GetDataTable(dsInvoice.Tables["Detail"], "uspPurInvDtlGet", ParameterArray, ValueArray, ConnectionString);
        }
        public bool blTransferAlPurToOpStock(DataSet dsPurChallan)
        {
           return SystemClass.GlobalConnection.SetAddDataXML("uspTransferAlPurToOpStock", dsPurChallan, ConnectionString);
        }
        #region Sale Rate Update Functions
        /// <summary>
        /// Loads purchase detail lines in a date range for sale-rate maintenance into a fresh
        /// dsPurchase. It then runs blSetDetails and blSetMargin on them, so each returned row
        /// carries computed margins and net sale rates.
        /// </summary>
        public DataSet blSaleRateUpdGetDtl(DateTime FromDate, DateTime ToDate, DataTable FilterProduct, DataTable FilterLocation, bool IsAttrDtl)
        {
            DataSets.dsPurchase dsSalesRateUpd = new DataSets.dsPurchase();
            DataSet dsPFilter = new DataSet();
            DataSet dsLFilter = new DataSet();
            // The filters are copied because a DataTable can belong to only one DataSet. Adding a
            // table that already belongs to another DataSet would throw, so each copy is put in
            // its own DataSet for GetXml.
            if (FilterProduct != null)
            {
                dsPFilter.Tables.Add(FilterProduct.Copy());
            }
            if (FilterLocation != null)
            {
                dsLFilter.Tables.Add(FilterLocation.Copy());
            }
            // CreatedBy and CheckedBy are added before the fill, so the procedure's columns of
            // those names have somewhere to land.
            dsSalesRateUpd.Tables["Detail"].Columns.Add("CreatedBy", typeof(String));
            dsSalesRateUpd.Tables["Detail"].Columns.Add("CheckedBy", typeof(String));
            string[] ParameterArray = new string[7] { "FKSeriesID", "MainID", "FromDate", "ToDate", "ProductFilter", "LocationFilter", "IsAttrDtl" };
            // A null or empty filter is sent as null rather than as empty XML. FKSeriesID and
            // MainID are 0, so the date range and filters choose the rows.
            object[] ValueArray = new object[7] { 0, 0, FromDate, ToDate, (FilterProduct == null || FilterProduct.Rows.Count == 0) ? null : dsPFilter.GetXml(), (FilterLocation == null || FilterLocation.Rows.Count == 0) ? null : dsLFilter.GetXml(), IsAttrDtl };
            SystemClass.GlobalConnection.GetDataTable(dsSalesRateUpd.Tables["Detail"], "uspPurInvDtlGet", ParameterArray, ValueArray, ConnectionString);
            blSetDetails(dsSalesRateUpd, "Detail", 'P', false);
            blSetMargin(dsSalesRateUpd);
            return dsSalesRateUpd;
        }

        /// <summary>
        /// Passes the new sale rate, MRP, batch, color and barcode for one product lot to
        /// uspUpdateSaleRate and returns its bool result.
        /// </summary>
        public bool blUpdateSaleRate(long ProdId, long LotId, decimal SaleRate, decimal MRP, string Batch, string Color, long Barcode)
        {
            string[] ParameterArray = new string[] { "ProdId", "LotId", "SaleRate", "MRP", "Batch", "Color", "Barcode" };
            object[] ValueArray = new object[] { ProdId, LotId, SaleRate, MRP, Batch, Color, Barcode };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateSaleRate", ParameterArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// For each detail row: it computes the MRP-based sale rate, the net sale rate, and vendor,
        /// customer and MRP margins. The scratch ref values are declared once and reused, so each
        /// call to the calculators receives the previous row's leftovers as starting values.
        /// IsBatchComp is taken from the header entry date, or from the first detail's EntryDate
        /// when there is no header.
        /// </summary>
        public void blSetMargin(DataSets.dsPurchase dsSalesRateUpd)
        {
            decimal VendorMargin = 0.0M, CustomerMargin = 0.0M, MRPMargin = 0.0M;
            decimal NetBillRate = 0.0M, NetPrice = 0.0M, VendorNet = 0.0M, VendDiscAmt = 0.0M, VendSchDiscAmt = 0.0M,
                VendAddDisc = 0.0M, VendAddSchDisc = 0.0M, VendSplDisc = 0.0M, VendAddSplDisc = 0.0M,
                CustomerNet = 0.0M, CustSplDisc = 0.0M, CustAddSplDisc = 0.0M;
            decimal TaxableRateCust = 0.0M, TaxAmtCust = 0.0M, exDutyAmtCust = 0.0M, TotDutyAmtCust = 0.0M,
                AssVAmtCust = 0.0M, TaxRateCust = 0.0M, SCRateCust = 0.0M, CessAmtCust = 0.0M, AdSCRateCust = 0.0M;
            decimal NetBill = 0.0M;

            int SalesMRateFactor = 1, SalesERateFactor = 1;
            bool TaxForVATCust = false, TaxForVNetCust = false; string HSNCodeCust = "";
            bool IsBatchComp = false;
            // The same composition window as in blCalculateReplNetPurRate. It is evaluated once
            // for the whole dataset, not per row. With neither a header nor detail rows it stays
            // false.
            if (dsSalesRateUpd.Transaction.Count > 0)
            {
                IsBatchComp = objSystemDef.BranchComposition && (objSystemDef.BranchCompIDate == DateTime.MinValue || dsSalesRateUpd.Transaction[0].EntryDate.Date >= objSystemDef.BranchCompIDate) &&
                (objSystemDef.BranchCompVDate == DateTime.MinValue || dsSalesRateUpd.Transaction[0].EntryDate.Date <= objSystemDef.BranchCompVDate);
            }
            else
            {
                if (dsSalesRateUpd.Detail.Count > 0)
                {
                    IsBatchComp = objSystemDef.BranchComposition && (objSystemDef.BranchCompIDate == DateTime.MinValue || BrironexConvert.ToDateTime(dsSalesRateUpd.Detail[0]["EntryDate"]).Date >= objSystemDef.BranchCompIDate) &&
                (objSystemDef.BranchCompVDate == DateTime.MinValue || BrironexConvert.ToDateTime(dsSalesRateUpd.Detail[0]["EntryDate"]).Date <= objSystemDef.BranchCompVDate);
                }
            }
            foreach (DataSets.drDetail dr1 in dsSalesRateUpd.Detail.Rows)
            {
                // Reads the sale-side factors from a "RateFactor:" Color. The part after the
                // prefix becomes SalesMRateFactor, and the part from index 32 becomes
                // SalesERateFactor. Rows without the prefix keep the values from earlier rows.
                if (dr1["Color"].ToString().Length > 11 && ((string)dr1["Color"]).Substring(0, 11) == "RateFactor:")
                {
                    SalesMRateFactor = GeneralClass.BrironexConvert.ToInt32(((string)dr1["Color"]).Substring(11, Math.Min(((string)dr1["Color"]).Length - 11, 9)));
                    if (((string)dr1["Color"]).Length > 31) SalesERateFactor = GeneralClass.BrironexConvert.ToInt32(((string)dr1["Color"]).Substring(32));
                }
                // blCalculateSaleRateOnMRP fills all the ref outputs. Only NetBillRate is stored
                // on the row; the rest pass on as inputs to the tax and margin calls below.
                blCalculateSaleRateOnMRP(dr1, (long)dr1["FKSaleTaxID"], (decimal)dr1["SaleTaxRate"],
            (decimal)dr1["MRP"], (char)dr1["MRPUnit"],
            ref NetBillRate, ref NetPrice, ref VendorNet, ref VendDiscAmt, ref VendSchDiscAmt,
            ref VendAddDisc, ref VendAddSchDisc, ref VendSplDisc, ref VendAddSplDisc,
            ref CustomerNet, ref CustSplDisc, ref CustAddSplDisc,
            ref TaxForVATCust, ref TaxForVNetCust, ref HSNCodeCust, ref NetBill,
            ref TaxableRateCust, ref TaxAmtCust, ref exDutyAmtCust, ref TotDutyAmtCust, ref AssVAmtCust,
            ref TaxRateCust, ref SCRateCust, ref CessAmtCust, ref AdSCRateCust);

                dr1["SaleRateOnMRP"] = NetBillRate;

                // The tax is taken back out of the cost when AddTaxInPurRate is on, the row is not
                // TaxForVat, quantity is positive and the document is not batch composition. For
                // example, CostRate 105, TaxAmt 50 and a quantity of 10 give PurRate 100.
                // AddFreeQtyInPurRate decides whether TotalQty or TotQty is the divisor.
                decimal TotQty = objSystemDef.AddFreeQtyInPurRate?(decimal)dr1["TotalQty"]:(decimal)dr1["TotQty"];
                decimal IncentiveAmt = (IsBatchComp?0.0M:((objSystemDef.AddTaxInPurRate && !(bool)dr1["TaxForVat"] && TotQty>0)?((decimal)dr1["TaxAmt"] / TotQty):0.0M));
                decimal PurRate = (decimal)dr1["CostRate"] - IncentiveAmt;

                // With inclusive rates, the sale rate is already the net sales rate. Otherwise the
                // tax computed on SaleRate by blCalculateTaxAmt is added to it.
                if (objSystemDef.RateInclusiveTax)
                {
                    dr1["NetSalesRate"] = (decimal)dr1["SaleRate"];
                }
                else
                {
                    NetBill = blCalculateTaxAmt((long)dr1["FKSaleTaxID"], ref VendorNet, ref NetPrice, ref HSNCodeCust,
                        ref CustSplDisc, (decimal)dr1["SaleRate"], ref CustAddSplDisc, ref VendDiscAmt,
                        ref VendSchDiscAmt, ref VendAddDisc, ref VendAddSchDisc, ref VendSplDisc, ref VendAddSplDisc,
                        ref TaxableRateCust, ref TaxAmtCust, ref exDutyAmtCust, ref TotDutyAmtCust, ref AssVAmtCust,
                        ref TaxRateCust, ref SCRateCust, ref CessAmtCust, ref AdSCRateCust);
                    dr1["NetSalesRate"] = (decimal)dr1["SaleRate"] + NetBill;
                }
                
                // The margin is computed on the sale rate without tax. With inclusive rates the
                // tax share is removed. For example, SaleRate 118 at 18% gives 118 × 18 / 118 =
                // 18, so 100 is used.
                blMarginCalculation(
                    (decimal)dr1["SaleRate"] - (objSystemDef.RateInclusiveTax ? ((decimal)dr1["SaleRate"] * ((decimal)dr1["SaleTaxRate"] / (100.00M + (decimal)dr1["SaleTaxRate"]))) : 0.0M),
                    (char)dr1["MRPUnit"], (char)dr1["RateUnit"],
                    (decimal)dr1["ProdConv1"], PurRate, NetBillRate, ref VendorMargin, ref CustomerMargin,
                    SalesERateFactor, SalesMRateFactor, (decimal)dr1["MRP"], ref MRPMargin);


                dr1["VendorMargin"] = VendorMargin;
                dr1["CustomerMargin"] = CustomerMargin;
                dr1["MRPMargin"] = MRPMargin;
            }
        }
        #endregion
        /// <summary>
        /// Passes the old and new vendor and posting IDs to uspUnidentifyVendorUpdate. The returned
        /// DataSet is discarded.
        /// </summary>
        public void blChangeUnidentifyVendor(Int64 FKID, Int64 FKSeriesID, Int64 FKOldVendorID, Int64 FKNewVendorID, Int64 FKOldVendPostID, Int64 FKNewVendPostID)
        {
            DataSet ds = new DataSet();
            string[] ParameterArray = new string[7] { "FKID", "FKSeriesID", "FKOldVendorID", "FKNewVendorID", "FKOldVendPostID", "FKNewVendPostID","FKUserID" };
            object[] ValueArray = new object[7] { FKID, FKSeriesID, FKOldVendorID, FKNewVendorID, FKOldVendPostID, FKNewVendPostID, SystemClass.General.objSystemDef.UserID };
            SystemClass.GlobalConnection.GetDataSet("uspUnidentifyVendorUpdate", ParameterArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// Returns the pending quantity on one order line. A DBNull or empty scalar is passed
        /// through BrironexConvert.ToDecimal.
        /// </summary>
        public override decimal blGetOrderDueQty(Int64 FKSeriesID, Int64 FKInvID, Int64 SrNo)
        {
            string[] ParameterArray = new string[3] { "FKSeriesID", "PKID", "SrNo" };
            object[] ValueArray = new object[3] { FKSeriesID, FKInvID, SrNo };
            return GeneralClass.BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetDueQtyforPurOrd", ParameterArray, ValueArray, ConnectionString));
        }

        /// <summary>
        /// Builds one new purchase document in dsInvoice from an exported header row and its detail
        /// rows. It maps IDs through dsImportIDs, links order and challan lines, settles tax and
        /// rates, and attaches credit-note adjustments. It finishes with totals, cost rates and
        /// sale rates. It returns false when no detail or billing-head row survives, or when the
        /// unique-ID check fails. ErrorMessage can be set by the credit-slip and unique-ID checks.
        /// </summary>
        public bool blPurchaseInvImport(DataSet dsExport, DataSet dsImportIDs, 
            DataSets.dsInvoiceList dsPenChallan, DataRow drExpTrn, char DocType, Int64 FKVendorID,
            DateTime EntryDate, Int64 FKSeriesID, string PartyName, Int64 FKPostingID, Boolean CSVDocA1, Boolean CSVA1GST, 
            Boolean XML, bool ImportAsDraft, Int64 FKTaxID, string TaxCode,bool ImportSaleTax,
            bool ImportStockDate, bool ImportBarcode, bool ImportIDByAlias, bool ImportSaleRate,
            bool ImpPurchaseRate, bool ImpTradeRate, bool ImpSaleRate, bool ImpDistributionRate, bool ImportTradeRate,
            bool ImportDistributionRate, bool CSVDocS1, string ExciseType, bool DecimalQty, bool IsSameTransaction, ref string ErrorMessage)
        {
            // The helper objects receive this instance's connection string before any lookup
            // through them.
            objblGeneral.ConnectionString = ConnectionString;
            objblProduct.ConnectionString = ConnectionString;
            string Remarks = "";
            BL.CommonUI.blTaxMas objblTaxMas = new CommonUI.blTaxMas(ConnectionString, objSystemDef, objReturnTypes);
            bool bSaleRateImpStatus = true; bool bTradeRateImpStatus = true; bool bDistRateImpStatus = true;
            DataSets.dsInvoiceList dsInvOrders = new DataSets.dsInvoiceList();
            bool RatesInclTax = BrironexConvert.ToBoolean(drExpTrn["RatesInclTax"]);
            // Selects the export detail rows that belong to this header by ID and series; a null
            // FKSeriesID is treated as 0.
            DataRow[] drExpDt = dsExport.Tables["Detail"].Select
                ("ID = " + BrironexConvert.ToInt64(drExpTrn["ID"]).ToString() + "And IsNull(FKSeriesID,0) =" + BrironexConvert.ToInt64(drExpTrn["SeriesID"]).ToString());
            // The header row is added to Transaction before its fields are filled. Its PKInvID is
            // 0, so the row is a new document, and the series info is loaded for the chosen
            // FKSeriesID.
            DataRow dr = dsInvoice.Tables[0].NewRow();
            dsInvoice.Tables["Transaction"].Rows.Add(dr);
            dr["PKInvID"] = 0;
            dr["FKSeriesID"] = FKSeriesID;
            blGetSetSeriesInfo(BrironexConvert.ToInt64(dr["FKSeriesID"]));
            // For the same transaction, the exported entry number and date are kept. Otherwise
            // EntryNo is 0 and the date is EntryDate's day plus the current time of day.
            if (IsSameTransaction)
            {
                dr["EntryNo"] = drExpTrn["EntryNo"];
                dr["EntryDate"] = drExpTrn["EntryDate"];
            }
            else
            {
                dr["EntryNo"] = 0;
                dr["EntryDate"] = EntryDate.Date + DateTime.Now.TimeOfDay;
            }

            // When the vendor is not known and the import is for the same transaction, the party
            // is resolved from the exported name and alias. FKPostingID is passed by ref and the
            // resolved value is stored. The resolved ID also replaces FKVendorID for the order
            // lookups below.
            if (IsSameTransaction && FKVendorID == 0)
            {
                dr["FKPartyID"] = blGetPartyID(drExpTrn["PartyName"].ToString(), drExpTrn["PartyAlias"].ToString(), ref FKPostingID);
                FKVendorID = BrironexConvert.ToInt64(dr["FKPartyID"]);
                dr["Party"] = drExpTrn["PartyName"];
                dr["FKPostAccID"] = FKPostingID;
            }
            else
            {
                dr["FKPartyID"] = FKVendorID;
                dr["Party"] = PartyName;
                dr["FKPostAccID"] = FKPostingID;
            }
            // Party details are loaded for the party set above, including one resolved by name.
            blSetPartyDtl(dsParty, BrironexConvert.ToInt64(dr["FKPartyID"]), BrironexConvert.ToInt64(dr["FKLocationID"]));
            // blSetPartyReferBy runs after blSetPartyDtl, so it works with the party details just
            // loaded.
            blSetPartyReferBy();
            dr["ApplyTDS"] = false;
            dr["LRNo"] = drExpTrn["LRNo"];
            dr["LRDate"] = drExpTrn["LRDate"];
            dr["PermitNo"] = drExpTrn["PermitNo"];
            dr["NoOfCases"] = drExpTrn["NoOfCases"];
            // The exported carrier ID is mapped through dsImportIDs to a local one.
            dr["FKCarrierID"] = SetID(dsImportIDs, "Carrier", BrironexConvert.ToInt64(drExpTrn["CarrierID"]), "", XML, "");
            dr["FreightType"] = drExpTrn["FreightType"];
            dr["FreightAmt"] = drExpTrn["FreightAmt"];
            // Cash is flagged only when CashAmt is positive; a zero or negative amount leaves the
            // flag false.
            dr["Cash"] = (BrironexConvert.ToDecimal(drExpTrn["CashAmt"]) > 0);
            dr["CashAmt"] = BrironexConvert.ToDecimal(drExpTrn["CashAmt"]);
            dr["Credit"] = BrironexConvert.ToBoolean(drExpTrn["IsCreditInv"]);
            dr["CreditAmt"] = BrironexConvert.ToDecimal(drExpTrn["CreditAmt"]);
            dr["CreditDate"] = drExpTrn["CreditDate"];
            dr["Cheque"] = drExpTrn["IsCheque"];
            dr["ChequeAmt"] = drExpTrn["ChequeAmt"];
            dr["ChequeNo"] = drExpTrn["ChequeNo"];
            dr["ChequeDate"] = drExpTrn["ChequeDate"];
            // A credit invoice with no credit amount that is paid by cheque is stored as not
            // credit.
            if (BrironexConvert.ToBoolean(drExpTrn["IsCreditInv"]))
            {
                if (BrironexConvert.ToDecimal(drExpTrn["CreditAmt"]) == 0 && BrironexConvert.ToBoolean(drExpTrn["IsCheque"]))
                {
                    dr["Credit"] = false;
                }
            }
            // For the CSV document formats, a cheque payment gets the first bank account returned
            // by blGetBankAccount, and a missing cheque date falls back to the credit date. Other
            // formats take the exported BankChequeID as it is.
            if (BrironexConvert.ToBoolean(dr["Cheque"]) && (CSVDocA1 || CSVA1GST))
            {
                BL.Account.blLedgerAccount objblLedgerAccount = new BL.Account.blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
                objblLedgerAccount.blGetBankAccount("", true);
                if (objblLedgerAccount.dsLedgerAccountList.AccountMas.Count > 0)
                {
                    dr["FKBankChequeID"] = objblLedgerAccount.dsLedgerAccountList.AccountMas[0].PKID;
                }
                if (dr["ChequeDate"] == DBNull.Value)
                {
                    dr["ChequeDate"] = dr["CreditDate"];
                }
            }
            else
            {
                dr["FKBankChequeID"] = drExpTrn["BankChequeID"];
            }
            dr["CreditCard"] = BrironexConvert.ToBoolean(drExpTrn["IsCreditCard"]);
            dr["CreditCardAmt"] = BrironexConvert.ToDecimal(drExpTrn["CreditCardAmt"]);
            dr["CreditCardNo"] = BrironexConvert.ToString(drExpTrn["CreditCardNo"]);
            dr["CreditCardDate"] = drExpTrn["CreditCardDate"];
            dr["FKBankCreditCardID"] = BrironexConvert.ToInt64(drExpTrn["BankCreditCardID"]);
            dr["AdjAmt"] = BrironexConvert.ToDecimal(drExpTrn["AdjAmt"]);
            dr["CashDisc"] = BrironexConvert.ToDecimal(drExpTrn["CashDiscAmt"]);
            // The exported round-off difference is added to OtherAdjAmt, so blValidData's
            // MaxOthAdjAmt limit applies to the sum.
            dr["OtherAdjAmt"] = BrironexConvert.ToDecimal(drExpTrn["OtherAdjAmt"]) + BrironexConvert.ToDecimal(drExpTrn["RoundOfDiff"]);
            dr["GrNo"] = drExpTrn["DocumentNo"];
            dr["GrDate"] = drExpTrn["EntryDate"];
            dr["VendorInvAmt"] = BrironexConvert.ToDecimal(drExpTrn["NetAmt"]);
            if (ImportAsDraft)
            {
                dr["DraftMode"] = true;
            }
            else
            {
                dr["DraftMode"] = false;
            }
            dr["FKUserID"] = objSystemDef.UserID;
            dr["PRINT_COUNT"] = 0;
            dr["FKTaxID"] = FKTaxID;
            dr["TaxCode"] = TaxCode;
            // Remarks starts from the exported header remark when that column exists; notes about
            // products that were not imported are appended to it.
            if (drExpTrn.Table.Columns.Contains("Remarks"))
            {
                Remarks = GeneralClass.BrironexConvert.ToString(drExpTrn["Remarks"]);
            }
            if (drExpDt.Length > 0)
            {
                // Pending orders for the vendor are loaded once. Later rows draw on the DueQty
                // values that earlier rows have reduced in memory.
                blGetOrder(dsInvOrders, FKVendorID, EntryDate, DocType, "A");

                foreach (DataRow dr1 in drExpDt)
                {
                    // The rate-status flags are reset for every row and set to false when that row
                    // supplies the rate. After the loop they hold the state left by the last row
                    // examined.
                    bSaleRateImpStatus = true;
                    bTradeRateImpStatus = true;
                    bDistRateImpStatus = true;
                    // The exported product is mapped to a local ID. A result of 0 adds the
                    // product's name to Remarks under "Product Not Imported:", and the row is not
                    // imported.
                    dr1["FKProdID"] = SetID(dsImportIDs, "Product", BrironexConvert.ToInt64(dr1["FKProdID"]), BrironexConvert.ToString(dr1["Alias"]), XML, BrironexConvert.ToString(dr1["NameToDisplay"]));
                    if (BrironexConvert.ToInt64(dr1["FKProdID"]) == 0)
                    {
                        if (Remarks.Length == 0)
                        { Remarks = "Product Not Imported:"; }
                        Remarks = Remarks + BrironexConvert.ToString(dr1["NameToDisplay"]) + "\r\n";
                        continue;
                    }
                    // The new detail row gets ID and series 0 and the exported SrNo.
                    // blGetSetProductDetails fills product defaults before imported values
                    // overwrite them.
                    DataSets.drDetail dr2 = dsInvoice.Detail.GetNewRow();
                    dr2["ID"] = 0;
                    dr2["FKSeriesID"] = 0;
                    dr2["SrNo"] = dr1["SrNo"];
                    dr2["FKProdID"] = dr1["FKProdID"];
                    blGetSetProductDetails(dr2, false, false, false, true, true, true);
                    // With UpdateHSN on, the HSN code is looked up among the dsImportIDs rows of
                    // MasterType HSN, and the linked ID becomes FKHSNID.
                    if (dr1.Table.Columns.Contains("HSNCODE") && objSystemDef.UpdateHSN)
                    {
                        DataRow[] drHSN = dsImportIDs.Tables[0].Select("MasterType='HSN' And Isnull(PartyMasterName,0)='" + GeneralClass.BrironexConvert.ToString(dr1["HSNCODE"]) + "'");
                        if (drHSN.Length > 0)
                        {
                            dr2["FKHSNID"] = GeneralClass.BrironexConvert.ToInt64(drHSN[0]["FKLinkedID"]);
                        }
                    }
                    #region Sales Rate,Trade and Distribtion rate
                    // For XML imports, the sale tax is found by its code. For other imports it is
                    // found by TaxRate and SCRate among current sale taxes within the state. In
                    // both cases, when the header has no FKTaxID, a purchase tax is derived from
                    // the sale tax and set only if found.
                    if (XML)
                    {
                        if (ImportSaleTax && dr1.Table.Columns.Contains("STaxCode") && BrironexConvert.ToString(dr1["STaxCode"]) != "")
                        {
                            blGetAllTaxForList();
                            DataRow[] dr11 = SystemClass.General.gbldsTax.Tables[0].Select("Code='" + dr1["STaxCode"]?.ToString() + "'");
                            if (dr11.Length > 0)
                            {
                                dr2["FKSaleTaxID"] = dr11[0]["PKTaxID"];
                                if (GeneralClass.BrironexConvert.ToInt64(dr["FKTaxID"]) == 0)
                                {
                                    Int64 ID = blGetPurchaseTaxID(GeneralClass.BrironexConvert.ToInt64(dr2["FKSaleTaxID"]),dsInvoice);
                                    if (ID > 0)
                                    {
                                        dr2["FKTaxID"] = ID;
                                    }
                                }
                            }
                        }
                        // StockDate is copied only for XML imports with ImportStockDate on and a
                        // non-empty value.
                        if (ImportStockDate && dr1.Table.Columns.Contains("StockDate") && BrironexConvert.ToString(dr1["StockDate"]) != "")
                        {
                            dr2["StockDate"] = dr1["StockDate"];
                        }
                    }
                    else if (ImportSaleTax && dr1["TaxRate"] != DBNull.Value &&
                        dr1["SCRate"] != DBNull.Value)
                    {
                        blGetAllTaxForList();
                        DataRow[] dr11 =
                            SystemClass.General.gbldsTax.Tables[0].Select("Status='C' And AppliedOn='S' And TaxRate=" + dr1["TaxRate"]?.ToString() + " And SCRate=" + dr1["SCRate"]?.ToString() + " And WithinInterState='S'");
                        if (dr11.Length > 0)
                        {
                            dr2["FKSaleTaxID"] = dr11[0]["PKTaxID"];
                            if (GeneralClass.BrironexConvert.ToInt64(dr["FKTaxID"]) == 0)
                            {
                                Int64 ID = blGetPurchaseTaxID(GeneralClass.BrironexConvert.ToInt64(dr2["FKSaleTaxID"]), dsInvoice);
                                if (ID > 0)
                                {
                                    dr2["FKTaxID"] = ID;
                                }
                            }
                        }
                    }
                    #endregion
                    #region Validation For Order
                    // A line is first linked to the order line named in the export by SrNo, order
                    // number and product. Failing that, it goes to any order line for the product
                    // with positive DueQty whose batch and color are blank or equal.
                    DataRow[] drOrdDue = dsInvOrders.Tables[0].Select("SrNo<>0 And  SrNo=" + BrironexConvert.ToInt64(dr1["OrderSrNo"]).ToString() + "And OrderNo='" +
                        dr1["RefOrderNo"]?.ToString() + "' And  FKProdID=" + BrironexConvert.ToInt64(dr1["FKProdID"]).ToString());
                    if (drOrdDue.Length == 0)
                    {
                        drOrdDue = dsInvOrders.Tables[0].Select("DueQty>0 And FKProdID=" + BrironexConvert.ToInt64(dr1["FKProdID"]).ToString() + "And (IsNull(Batch,'')='' Or Batch='" + BrironexConvert.ToString(dr1["Batch"]).Replace("'", "''") + "') And (ISNULL(Color,'') ='' Or Color = '" + BrironexConvert.ToString(dr1["Color"]).Replace("'", "''") + "')");
                    }
                    if (drOrdDue.Length > 0)
                    {
                        dr2["FKOrderID"] = drOrdDue[0]["ID"];
                        dr2["OrderSrNo"] = drOrdDue[0]["SrNo"];
                        dr2["FKOrderSrID"] = drOrdDue[0]["FKSeriesID"];
                        // The linked order's DueQty is reduced in memory. A quantity in unit 1 is
                        // subtracted as it is; otherwise it is divided by ProdConv1 first. For
                        // example, 24 units with ProdConv1 12 reduce the due quantity by 2.
                        if (BrironexConvert.ToChar(dr1["QtyUnit"]) == '1')
                        {
                            drOrdDue[0]["DueQty"] = BrironexConvert.ToDecimal(drOrdDue[0]["DueQty"]) -
                                BrironexConvert.ToDecimal(dr1["Qty"]);
                        }
                        else
                        {
                            drOrdDue[0]["DueQty"] = BrironexConvert.ToDecimal(drOrdDue[0]["DueQty"]) -
                        BrironexConvert.ToDecimal(dr1["Qty"]) / BrironexConvert.ToDecimal(dr2["ProdConv1"]);
                        }
                    }
                    else
                    {
                        dr2["FKOrderID"] = 0;
                        dr2["OrderSrNo"] = 0;
                        dr2["FKOrderSrID"] = 0;
                    }
                    #endregion
                    #region Validation For Challan
                    // Challan linking is skipped for PPSL. Otherwise the pending challan named in
                    // the export is used and supplies lot, barcode and lot alias. Failing that,
                    // challan fields already on the export row are kept; with neither, the challan
                    // and lot IDs are 0.
                    DataRow[] drChln = new DataRow[0];
                    if(TranAlias!="PPSL") drChln = dsPenChallan.Tables[0].Select("SrNo<>0 And  SrNo=" + BrironexConvert.ToInt64(dr1["ChallanSrNo"]).ToString() + " And VendorInvNo='" +
                        dr1["RefChallanNo"]?.ToString() + "' And  FKProdID=" + BrironexConvert.ToInt64(dr1["FKProdID"]).ToString());
                    if (drChln.Length > 0)
                    {
                        dr2["FKChallanID"] = drChln[0]["ID"];
                        dr2["FKChallanSrID"] = drChln[0]["FKSeriesID"];
                        dr2["ChallanSrNo"] = drChln[0]["SrNo"];
                        if (dr2.Table.Columns.Contains("ChallanDate"))
                        {
                            dr2["ChallanDate"] = drChln[0]["EntryDate"];
                        }
                        dr2["FKLotID"] = drChln[0]["FKLotID"];

                        dr2["Barcode"] = drChln[0]["Barcode"];
                        dr2["LotAlias"] = drChln[0]["LotAlias"];
                    }
                    else if (BrironexConvert.ToInt64(dr1["FKChallanID"]) > 0)
                    {
                        dr2["FKChallanID"] = dr1["FKChallanID"];
                        dr2["FKChallanSrID"] = dr1["FKChallanSrID"];
                        dr2["ChallanSrNo"] = dr1["ChallanSrNo"];
                        if (dr2.Table.Columns.Contains("ChallanDate") && dr1.Table.Columns.Contains("ChallanDate"))
                        {
                            dr2["ChallanDate"] = dr1["ChallanDate"];
                        }
                        dr2["FKLotID"] = dr1["FKLotID"];
                        dr2["Barcode"] = dr1["Barcode"];
                        if (dr1.Table.Columns.Contains("LotAlias"))
                        {
                            dr2["LotAlias"] = dr1["LotAlias"];
                        }
                    }
                    else
                    {
                        dr2["FKChallanID"] = 0;
                        dr2["FKChallanSrID"] = 0;
                        dr2["ChallanSrNo"] = 0;
                        dr2["FKLotID"] = 0;
                    }
                    #endregion
                    dr2["Batch"] = dr1["Batch"];
                    dr2["BatchToPrint"] = dr1["BatchToPrint"];
                    // ColorToPrint is mapped to a local color only when it equals Color, so a
                    // distinct print value stays unmapped. Color itself is always mapped.
                    if (GeneralClass.BrironexConvert.ToString(dr1["ColorToPrint"]) == GeneralClass.BrironexConvert.ToString(dr1["Color"]))
                    {
                        dr1["ColorToPrint"] = SetID(dsImportIDs, "Color", BrironexConvert.ToString(dr1["ColorToPrint"]));
                    }
                    dr1["Color"] = SetID(dsImportIDs, "Color", BrironexConvert.ToString(dr1["Color"]));
                    dr2["Color"] = dr1["Color"];
                    dr2["ColorToPrint"] = dr1["ColorToPrint"];
                    dr2["ExpiryDate"] = dr1["ExpiryDate"];

                    //Dist Branch Data
                    if (GeneralClass.BrironexConvert.ToInt64(drExpTrn["FKBranchID"]) > 0)
                    {
                        dr2["FKMfgGroupID"] = dr1["FKMfgGroupID"];
                        dr2["Barcode"] = dr1["Barcode"];
                        if (dr1.Table.Columns.Contains("LotAlias"))
                        {
                            dr2["LotAlias"] = dr1["LotAlias"];
                        }
                    }
                    else if (GeneralClass.BrironexConvert.ToInt64(dr2["FKChallanID"]) == 0 & ImportBarcode)
                    {
                        dr2["Barcode"] = dr1["Barcode"];
                        if (dr1.Table.Columns.Contains("LotAlias"))
                        {
                            dr2["LotAlias"] = dr1["LotAlias"];
                        }
                    }
                    // MasterLotID is carried only when IDs are not matched by alias.
                    if (!ImportIDByAlias && dr1.Table.Columns.Contains("MasterLotID"))
                    {
                        dr2["MasterLotID"] = dr1["MasterLotID"];
                    }
                    dr2["FKLocationID"] = BrironexConvert.ToInt64(dr["FKLocationID"]);
                    // MRP and MRPToPrint are rounded to AmountRoundOfFactor. MRPUnit is set from
                    // the exported RateUnit, not from an MRP unit.
                    dr2["MRP"] = GeneralClass.BrironexConvert.Round(dr1["MRP"], objSystemDef.AmountRoundOfFactor);
                    dr2["MRPToPrint"] = GeneralClass.BrironexConvert.Round(dr1["MRPToPrint"], objSystemDef.AmountRoundOfFactor);
                    dr2["MRPUnit"] = dr1["RateUnit"];
                    dr2["Rate"] = dr1["Rate"];
                    SetExcise(dr1, dr2, XML, CSVDocA1, CSVA1GST, CSVDocS1, ExciseType);
                    // With DecimalQty, the fractional part of FreeQty is taken out of Qty. For
                    // example, Qty 10 and FreeQty 2.5 give Qty 9.5 and FreeQty 2.5.
                    if (DecimalQty)
                    {
                        dr2["Qty"] = BrironexConvert.ToDecimal(dr1["Qty"]) - (BrironexConvert.ToDecimal(dr1["FreeQty"]) - (int)BrironexConvert.ToDecimal(dr1["FreeQty"]));
                        dr2["FreeQty"] = BrironexConvert.ToDecimal(dr1["FreeQty"]);
                    }
                    else
                    {
                        dr2["Qty"] = BrironexConvert.ToDecimal(dr1["Qty"]);
                        dr2["FreeQty"] = BrironexConvert.ToDecimal(dr1["FreeQty"]);
                    }
                    dr2["QtyUnitDesc"] = dr1["QtyUnitDesc"];
                    dr2["QtyUnit"] = dr1["QtyUnit"];
                    dr2["MfgDate"] = dr1["MfgDate"];
                    dr2["FreeQtyUnit"] = dr1["FreeQtyUnit"];
                    dr2["TradeDisc"] = BrironexConvert.ToDecimal(dr1["TradeDisc"]);
                    dr2["SchemeDisc"] = BrironexConvert.ToDecimal(dr1["SchemeDisc"]);
                    dr2["SchemeDiscType"] = BrironexConvert.ToString(dr1["SchemeDiscType"]);
                    dr2["LotDisc"] = BrironexConvert.ToDecimal(dr1["LotDisc"]);
                    //If RateInclTax = True then apply tax on item and lot disc.
                    if (RatesInclTax)
                    {
                        decimal Tax_Rate = 0, Tax_AmountCust = 0, TotDutyAmt = 0, AssVAmt = 0, Tax_RateCust = 0, SCRate = 0, CessAmt = 0, Surcharge = 0;
                        decimal ExDutyAmt = 0, CessableValue = 0, SHECessAmt = 0, AdCessAmt = 0,
                            TaxAmt1 = 0, AdCessAmt1 = 0, TaxAmt2 = 0, AdCessAmt2 = 0, TaxAmt3 = 0, AdCessAmt3 = 0,
                            AdSCRateCust1 = 0, AdSCRateCust2 = 0, AdSCRateCust3 = 0, SCRateCust = 0;
                        bool TaxForVAT = false, TaxForVNet = false;
                        string HSNCode = "";
                        BrironexDataControls.DataSets.dsTaxMaster dsTax1 = new BrironexDataControls.DataSets.dsTaxMaster();
                        objblTaxMas.blGetUniqueData(BrironexConvert.ToInt64(dr2["FKTaxID"]), SystemClass.General.FormMode.Editing);
                        dsTax1 = objblTaxMas.dsTax;
                        DataRow dr3 = dsTax1.Tables[0].Rows[0];
                        Tax_RateCust = BrironexConvert.ToDecimal(dr3["TaxRate"]);
                        SCRate = BrironexConvert.ToDecimal(dr3["SCRate"]);
                        Surcharge = BrironexConvert.ToDecimal(dr3["AdSCRate"]);
                        AdSCRateCust1 = BrironexConvert.ToDecimal(dr3["AdSCRate1"]);
                        AdSCRateCust2 = BrironexConvert.ToDecimal(dr3["AdSCRate2"]);
                        AdSCRateCust3 = BrironexConvert.ToDecimal(dr3["AdSCRate3"]);
                        // SCRateCust keeps the base rate before any surcharge, so the 'T' and 'N'
                        // additional surcharges are percentages of the base tax, not of the
                        // running total.
                        SCRateCust = Tax_RateCust;
                        // Surcharge composition: 'S' adds the rate, 'T' adds that percent of the
                        // tax, and 'N' adds both. For example, tax 10 with SCRate 5 gives 15, 10.5
                        // or 15.5. Any other code adds nothing.
                        if (SCRate > 0)
                        {
                            if ((char)dr3["SCAppliedOn"] == 'S') Tax_RateCust += SCRate;
                            else if ((char)dr3["SCAppliedOn"] == 'T') Tax_RateCust += Tax_RateCust * SCRate / 100;
                            else if ((char)dr3["SCAppliedOn"] == 'N') Tax_RateCust = Tax_RateCust + SCRate + (Tax_RateCust * SCRate / 100);
                        }
                        if (Surcharge > 0)
                        {
                            if ((char)dr3["AdSCAppliedOn"] == 'S') Tax_RateCust += Surcharge;
                            else if ((char)dr3["AdSCAppliedOn"] == 'T') Tax_RateCust += SCRateCust * Surcharge / 100;
                            else if ((char)dr3["AdSCAppliedOn"] == 'N') Tax_RateCust = Tax_RateCust + Surcharge + (SCRateCust * Surcharge / 100);
                        }
                        if (AdSCRateCust1 > 0)
                        {
                            if ((char)dr3["AdSCAppliedOn1"] == 'S') Tax_RateCust += AdSCRateCust1;
                            else if ((char)dr3["AdSCAppliedOn1"] == 'T') Tax_RateCust += SCRateCust * AdSCRateCust1 / 100;
                            else if ((char)dr3["AdSCAppliedOn1"] == 'N') Tax_RateCust = Tax_RateCust + AdSCRateCust1 + (SCRateCust * AdSCRateCust1 / 100);
                        }
                        if (AdSCRateCust2 > 0)
                        {
                            if ((char)dr3["AdSCAppliedOn2"] == 'S') Tax_RateCust += AdSCRateCust2;
                            else if ((char)dr3["AdSCAppliedOn2"] == 'T') Tax_RateCust += SCRateCust * AdSCRateCust2 / 100;
                            else if ((char)dr3["AdSCAppliedOn2"] == 'N') Tax_RateCust = Tax_RateCust + AdSCRateCust2 + (SCRateCust * AdSCRateCust2 / 100);
                        }
                        if (AdSCRateCust3 > 0)
                        {
                            if ((char)dr3["AdSCAppliedOn3"] == 'S') Tax_RateCust += AdSCRateCust3;
                            else if ((char)dr3["AdSCAppliedOn3"] == 'T') Tax_RateCust += SCRateCust * AdSCRateCust3 / 100;
                            else if ((char)dr3["AdSCAppliedOn3"] == 'N') Tax_RateCust = Tax_RateCust + AdSCRateCust3 + (SCRateCust * AdSCRateCust3 / 100);
                        }

                        // The taxable part of an inclusive rate is 100 / (100 + total rate) ×
                        // Rate. For example, Rate 112 at a total of 12% gives 100.
                        decimal TaxableRateCust =
                        ((100) / (100 + Tax_RateCust)) * BrironexConvert.ToDecimal(dr1["Rate"]);

                        // blCalculateTaxAmt returns the tax on the taxable rate, and that tax is
                        // subtracted from the exported inclusive Rate to leave the rate without
                        // tax.
                        decimal EachTaxAmt = blCalculateTaxAmt(BrironexConvert.ToInt64(dr2["FKTaxID"]), BrironexConvert.ToInt64(dr1["FKProdID"]),
                            BrironexConvert.ToBoolean(dr1["AddLT"]), BrironexConvert.ToDecimal(dr1["MRP"]), BrironexConvert.ToChar(dr2["MRPUnit"]), TaxableRateCust,
                            BrironexConvert.ToChar(dr1["RateUnit"]), 1, BrironexConvert.ToChar(dr1["RateUnit"]), 0, BrironexConvert.ToChar(dr1["RateUnit"]),
                            BrironexConvert.ToDecimal(dr1["ProdConv1"]), TaxableRateCust, TaxableRateCust,
                            ref Tax_Rate, ref Tax_AmountCust, ref TotDutyAmt, ref AssVAmt, ref CessAmt, ref SCRate, ref Surcharge,
                            ref TaxForVAT, ref TaxForVNet, ref HSNCode, 'S',
                            ref ExDutyAmt, ref CessableValue, ref SHECessAmt, ref AdCessAmt,
                            ref AdSCRateCust1, ref TaxAmt1, ref AdCessAmt1, ref AdSCRateCust2, ref TaxAmt2, ref AdCessAmt2,
                            ref AdSCRateCust3, ref TaxAmt3, ref AdCessAmt3);
                        dr2["Rate"] = BrironexConvert.ToDecimal(dr1["Rate"]) - EachTaxAmt;
                        // A positive lot discount goes through the same taxable-part and tax
                        // steps, so the discount is also stored without tax.
                        if (GeneralClass.BrironexConvert.ToDecimal(dr2["LotDisc"]) > 0)
                        {
                            TaxableRateCust = ((100) / (100 + Tax_RateCust)) * BrironexConvert.ToDecimal(dr1["LotDisc"]);
                            EachTaxAmt = blCalculateTaxAmt(BrironexConvert.ToInt64(dr2["FKTaxID"]), BrironexConvert.ToInt64(dr1["FKProdID"]),
                                BrironexConvert.ToBoolean(dr1["AddLT"]), BrironexConvert.ToDecimal(dr1["MRP"]), BrironexConvert.ToChar(dr2["MRPUnit"]), TaxableRateCust,
                                BrironexConvert.ToChar(dr1["RateUnit"]), 1, BrironexConvert.ToChar(dr1["RateUnit"]), 0, BrironexConvert.ToChar(dr1["RateUnit"]),
                                BrironexConvert.ToDecimal(dr1["ProdConv1"]), TaxableRateCust, TaxableRateCust,
                                ref Tax_Rate, ref Tax_AmountCust, ref TotDutyAmt, ref AssVAmt, ref CessAmt, ref SCRate, ref Surcharge,
                                ref TaxForVAT, ref TaxForVNet, ref HSNCode, 'S',
                                ref ExDutyAmt, ref CessableValue, ref SHECessAmt, ref AdCessAmt,
                                ref AdSCRateCust1, ref TaxAmt1, ref AdCessAmt1, ref AdSCRateCust2, ref TaxAmt2, ref AdCessAmt2,
                                ref AdSCRateCust3, ref TaxAmt3, ref AdCessAmt3);
                            dr2["LotDisc"] = GeneralClass.BrironexConvert.ToDecimal(dr2["LotDisc"]) - EachTaxAmt;

                        }
                    }

                    dr2["RateUnitDesc"] = dr1["RateUnitDesc"];
                    dr2["RateUnit"] = dr1["RateUnit"];

                    //---CSV Document hack for VAT
                    //---If CSVDoc A1 the SaleRate = TradeRate.
                    if (CSVDocA1 || CSVA1GST)
                    {
                        bSaleRateImpStatus = false;
                        dr2["SaleRate"] = dr1["TradeRate"];
                    }
                    else if (objSystemDef.ConfirmImportPRAsSR)
                    {
                        bSaleRateImpStatus = false;
                        dr2["SaleRate"] = dr1["Rate"];
                        dr2["MRPUnit"] = dr1["RateUnit"];
                    }
                    else if (ImportSaleRate)
                    {
                        #region Sale Rate
                        if (ImpPurchaseRate && BrironexConvert.ToDecimal(dr1["Rate"]) > 0)
                        {
                            bSaleRateImpStatus = false;
                            dr2["SaleRate"] = dr1["Rate"];
                        }
                        else if (ImpTradeRate && dr1.Table.Columns.Contains("TradeRate") &&
                            GeneralClass.BrironexConvert.ToDecimal(dr1["TradeRate"]) > 0)
                        {
                            bSaleRateImpStatus = false;
                            dr2["SaleRate"] = dr1["TradeRate"];
                        }
                        else if (ImpSaleRate && dr1.Table.Columns.Contains("SaleRate") &&
                            GeneralClass.BrironexConvert.ToDecimal(dr1["SaleRate"]) > 0)
                        {
                            bSaleRateImpStatus = false;
                            dr2["SaleRate"] = dr1["SaleRate"];
                        }
                        else if (ImpDistributionRate && dr1.Table.Columns.Contains("DistributionRate") &&
                            GeneralClass.BrironexConvert.ToDecimal(dr1["DistributionRate"]) > 0)
                        {
                            bSaleRateImpStatus = false;
                            dr2["SaleRate"] = dr1["DistributionRate"];
                        }
                        if (bSaleRateImpStatus)
                        {
                            dr1["Remarks"] = dr1["Remarks"]?.ToString() + " : Exported Sales Rate is Zero";
                        }
                        #endregion
                    }
                    // TradeRate and DistributionRate are copied only when their import flag is on
                    // and the exported value is positive; otherwise they are left for
                    // blCalculateRates after the loop.
                    if (ImportTradeRate && dr1.Table.Columns.Contains("TradeRate") &&
                        GeneralClass.BrironexConvert.ToDecimal(dr1["TradeRate"]) > 0)
                    {
                        bTradeRateImpStatus = false;
                        dr2["TradeRate"] = dr1["TradeRate"];
                    }
                    if (ImportDistributionRate && dr1.Table.Columns.Contains("DistributionRate") && GeneralClass.BrironexConvert.ToDecimal(dr1["DistributionRate"]) > 0)
                    {
                        bDistRateImpStatus = false; dr2["DistributionRate"] = dr1["DistributionRate"];
                    }
                    if (dr2.Table.Columns.Contains("Charged"))
                    {
                        dr2["Charged"] = BrironexConvert.ToDecimal(dr1["Charged"]);
                    }
                    if (dr2.Table.Columns.Contains("Free"))
                    {
                        dr2["Free"] = BrironexConvert.ToDecimal(dr1["Free"]);
                    }
                    // A scheme text of the form Charged+Free is built only when both counts are
                    // positive.
                    if (GeneralClass.BrironexConvert.ToDecimal(dr2["Charged"]) > 0 && GeneralClass.BrironexConvert.ToDecimal(dr2["Free"]) > 0)
                    {
                        dr2["Scheme"] = dr2["Charged"]?.ToString() + "+" + dr2["Free"]?.ToString();
                    }
                    // Batch history is loaded through blGetProductDetails only when
                    // dsProduct.Batch is empty.
                    if (dsProduct.Batch.Count==0)
                    {
                        blGetProductDetails("", dr2, false, true);
                    }
                    // LastCostRate comes from the newest matching purchase, PPSL or
                    // opening-balance batch with the same batch, color and MRP. If none matches,
                    // the newest SRTN or SCRN batch is used. Without any match, LastCostRate is
                    // not set.
                    DataSets.drBatch[] drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='PINV' Or TranAlias='PPSL' Or TranAlias='OpBal') And IsNull(Batch,'')='" +
                        dr1["Batch"]?.ToString().Replace("'", "''") + "' And IsNull(Color,'')='" + dr1["Color"]?.ToString().Replace("'", "''") + "' And MRP=" + dr1["MRP"]?.ToString(), "StockDate Desc");
                    if (drBatches.Length == 0)
                    {
                        drBatches = dsProduct.Batch.GetSelectedRows("(TranAlias='SRTN' Or TranAlias='SCRN') And IsNull(Batch,'')='" +
                        dr1["Batch"]?.ToString().Replace("'", "''") + "' And IsNull(Color,'')='" + dr1["Color"]?.ToString().Replace("'", "''") + "' And MRP=" + dr1["MRP"]?.ToString(), "StockDate Desc");
                    }
                    if (drBatches.Length > 0)
                    {
                        dr2["LastCostRate"] = drBatches[0].CostRate;
                    }
                    dr2["Remarks"] = BrironexConvert.ToString(dr1["Remarks"]);
                    dr2["ModeForm"] = BrironexConvert.ToInt32(dr1["ModeForm"]);
                    dr2["IsFreeProduct"] = dr1["IsFreeProduct"];
                    // The row is added before ImportUniqueID, which receives both the stored row
                    // and its export source.
                    dsInvoice.Tables["Detail"].Rows.Add(dr2);
                    ImportUniqueID(dsInvoice, dsExport, dsImportIDs, dr2, drExpTrn, dr1, XML, IsSameTransaction);
                    #region Retract Cr Note Detail
                    // Exported credit-note adjustments tied to this line's SrNo are attached only
                    // when IsCreditSlipExist accepts them. Every local credit note with the same
                    // vendor credit number then becomes a PurchaseInvAdj_Dtl row, with the
                    // exported account, amounts and remark.
                    DataRow[] drExpAdj = dsExport.Tables["InvAdj_Dtl"].Select("FKInvID = " + BrironexConvert.ToInt64(drExpTrn["ID"]).ToString()
                        + "And FKInvSrID = " + BrironexConvert.ToInt64(drExpTrn["SeriesID"]).ToString()
                        + " And SeriesrNo = " + BrironexConvert.ToInt64(dr1["SrNo"]).ToString());

                    foreach (DataRow drAdj in drExpAdj)
                    {
                        if (IsCreditSlipExist(FKVendorID, drAdj["EntryNo"].ToString(),
                          BrironexConvert.ToDecimal(drAdj["AdjAmt"]), ref ErrorMessage))
                        {
                            string EntryNo = drAdj["EntryNo"].ToString();
                            DataSet dsCrNote = objblGeneral.blGetPurCrNoteByVendCrNo(EntryNo);
                            if (dsCrNote.Tables[0].Rows.Count > 0)
                            {
                                DataRow[] drs = dsCrNote.Tables[0].Select("VendorCrNoteNo='" + EntryNo + "'");
                                if (drs.Length > 0)
                                {
                                    foreach (DataRow dr3 in drs)
                                    {
                                        DataRow drDebNote1 = dsInvoice.Tables["PurchaseInvAdj_Dtl"].NewRow();
                                        drDebNote1["FKInvoiceID"] = 0;
                                        drDebNote1["FKInvoiceSrID"] = 0;
                                        drDebNote1["FKCreditSlipID"] = dr3["ID"];
                                        drDebNote1["FKCreditSlipSrID"] = dr3["FKSeriesID"];
                                        drDebNote1["EntryNo"] = dr3["EntryNo"];
                                        drDebNote1["FKAccountID"] = BrironexConvert.ToInt64(drAdj["FKAccountID"]);
                                        drDebNote1["CreditAmt"] = drAdj["CreditAmt"];
                                        drDebNote1["AdjAmt"] = drAdj["EntryAdjAmt"];
                                        drDebNote1["Remark"] = drAdj["EntryRemark"];
                                        drDebNote1["ModeForm"] = 0;
                                        dsInvoice.Tables["PurchaseInvAdj_Dtl"].Rows.Add(drDebNote1);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region Round to digit_SaleRate & CostRate
                    // For XML imports with inclusive rates, the row is recalculated. If its
                    // quantity matches the export but its amount after discount does not, the
                    // difference goes into LotDisc and is noted in Remarks. For example, a
                    // computed 100.03 against an imported 100.00 raises LotDisc by 0.03.
                    if (RatesInclTax && XML)
                    {
                        blCalculateExpression(dr2, 'P');
                        if (GeneralClass.BrironexConvert.ToDecimal(dr1["Qty"]) == GeneralClass.BrironexConvert.ToDecimal(dr2["Qty"]) && GeneralClass.BrironexConvert.ToDecimal(dr1["TotalAftDisc"]) != GeneralClass.BrironexConvert.ToDecimal(dr2["TotalAftDisc"]))
                        {
                            dr2["LotDisc"] = GeneralClass.BrironexConvert.ToDecimal(dr2["LotDisc"]) + (GeneralClass.BrironexConvert.ToDecimal(dr2["TotalAftDisc"]) - GeneralClass.BrironexConvert.ToDecimal(dr1["TotalAftDisc"]));
                            dr2["Remarks"] = GeneralClass.BrironexConvert.ToString(dr2["Remarks"]) + " Difference of Calculated Amount & Imported Amount is adjusted in Lot Discount ";
                        }
                    }
                    #endregion

                }
            }
            // Billing heads are imported after the details, and their count is used in the
            // emptiness check below. Remarks can be extended by this call.
            int BillingHeadRowCount = SetBillingHeadDetail(dsExport, dsInvoice, dsImportIDs,
                                       BrironexConvert.ToInt64(drExpTrn["ID"]),
                                      BrironexConvert.ToInt64(drExpTrn["SeriesID"]), FKSeriesID,
                                      XML, ref Remarks);

            #region existing unique id check
            // The document is completed only when the unique IDs pass and at least one detail row
            // or billing head exists. Expressions and totals come before the cost rate, and sale,
            // trade and distribution rates are recalculated only while their status flags are
            // still set.
            if (ChkDuplicateUniqueID(dsInvoice, ref ErrorMessage))
            {
                if (dsInvoice.Tables[1].Rows.Count > 0 || BillingHeadRowCount > 0)
                {
                    if (Remarks != "")
                    {
                        dr["Remarks"] = Remarks;
                    }
                    blCalculateExpression(dsInvoice, 'P');
                    blSetTotalForGrid();
                    blCalculateCostRate();
                    if (bSaleRateImpStatus || bTradeRateImpStatus || bDistRateImpStatus)
                    {
                        blCalculateRates("NameToDisplay", bSaleRateImpStatus, bTradeRateImpStatus, bDistRateImpStatus);
                        blSetTotalForGrid();
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            #endregion

            return true;
        }
        /// <summary>
        /// Splits and links exported detail lines against pending already-purchased challans at one
        /// location, so each import line points to a challan line with the same product, batch,
        /// color and total quantity. It changes dsExport in place. Lines that end with no quantity
        /// get ModeForm 2, which blCalculateCostRate skips.
        /// </summary>
        public void blSetAlreadyPurchase(DataSet dsExport, DataSet dsImportIDs, DateTime EntryDate, Int64 FKVendorID, Boolean XML,
            Int64 FKLocationID)
        {
            blPurchaseChallan objblPurchaseCh = new blPurchaseChallan(ConnectionString, objSystemDef, objReturnTypes);
            DataSets.dsInvoiceList dsPInvList = new DataSets.dsInvoiceList();
            objblPurchaseCh.blGetChallan(dsPInvList, 0, true, EntryDate, "B", "A");
            // Adds computed quantity columns that express each line in unit 1, dividing unit-2
            // amounts by ProdConv1. For example, Qty 24 in unit 2 with ProdConv1 12, plus FreeQty
            // 1 in unit 1, gives TotalQty 3. These columns recompute by themselves when Qty or
            // FreeQty change.
            if (!dsExport.Tables["Detail"].Columns.Contains("TotalQty"))
            {
                dsExport.Tables["Detail"].Columns.Add("TotalQty", typeof(decimal));
                dsExport.Tables["Detail"].Columns.Add("TotFreeQty", typeof(decimal));
                dsExport.Tables["Detail"].Columns.Add("TotFreeQtyUnit2", typeof(decimal));
                dsExport.Tables["Detail"].Columns["TotalQty"].Expression =
                    "IIF(QtyUnit = '1' , IsNull(Qty,0) , (IsNull(Qty,0) / ProdConv1))+IIF(FreeQtyUnit = '1' , IsNull(FreeQty,0) , (IsNull(FreeQty,0) / ProdConv1))";
                dsExport.Tables["Detail"].Columns["TotFreeQty"].Expression =
                    "IIF(FreeQtyUnit = '1' , IsNull(FreeQty,0) , (IsNull(FreeQty,0) / ProdConv1))";
                dsExport.Tables["Detail"].Columns["TotFreeQtyUnit2"].Expression =
                    "IIF(FreeQtyUnit = '2' , IsNull(FreeQty,0) , (IsNull(FreeQty,0) * ProdConv1))";
                dsExport.Tables["Detail"].AcceptChanges();
            }
            // The challan list gets the same columns plus unit-2 totals, built by multiplying
            // unit-1 amounts by ProdConv1, for comparing in the import line's own unit.
            if (!dsPInvList.Tables[0].Columns.Contains("TotalQty"))
            {
                dsPInvList.Tables[0].Columns.Add("TotFreeQty", typeof(decimal));
                dsPInvList.Tables[0].Columns.Add("TotFreeQtyUnit2", typeof(decimal));
                dsPInvList.Tables[0].Columns.Add("TotalQty", typeof(decimal));
                dsPInvList.Tables[0].Columns.Add("TotalQtyUnit2", typeof(decimal));
                dsPInvList.Tables[0].Columns["TotFreeQty"].Expression =
                    "IIF(FreeQtyUnit = '1' , IsNull(FreeQty,0) , (IsNull(FreeQty,0) / ProdConv1))";
                dsPInvList.Tables[0].Columns["TotFreeQtyUnit2"].Expression =
                    "IIF(FreeQtyUnit = '2' , IsNull(FreeQty,0) , (IsNull(FreeQty,0) * ProdConv1))";
                dsPInvList.Tables[0].Columns["TotalQty"].Expression =
                    "IIF(QtyUnit = '1' , IsNull(Qty,0) , (IsNull(Qty,0) / ProdConv1))+IIF(FreeQtyUnit = '1' , IsNull(FreeQty,0) , (IsNull(FreeQty,0) / ProdConv1))";
                dsPInvList.Tables[0].Columns["TotalQtyUnit2"].Expression =
                    "IIF(QtyUnit = '2' , IsNull(Qty,0) , (IsNull(Qty,0) * ProdConv1))+IIF(FreeQtyUnit = '2' , IsNull(FreeQty,0) , (IsNull(FreeQty,0) * ProdConv1))";
                dsPInvList.Tables[0].AcceptChanges();
            }
            // Select() returns a fixed array, so rows added while splitting are not visited by
            // this loop.
            DataRow[] drExpDt = dsExport.Tables["Detail"].Select();
            foreach (DataRow dr in drExpDt)
            {
                // For a branch export, the manufacturer group is resolved by name and alias, with
                // a mapped station when present, and stored on the export line.
                if (GeneralClass.BrironexConvert.ToInt64(dsExport.Tables[0].Rows[0]["FKBranchID"]) > 0)
                {
                    if (GeneralClass.BrironexConvert.ToString(dr["MfgGroupName"]) != "")
                    {
                        Int64 FKMfgStationID = 0;
                        if (dr.Table.Columns.Contains("FKMfgStationID"))
                        {
                            FKMfgStationID = SetID(dsImportIDs, "Station", GeneralClass.BrironexConvert.ToInt64(dr["FKMfgStationID"]), "", XML, "");
                        }
                        dr["FKMfgGroupID"] = objblGeneral.blGetMfgIDByName(GeneralClass.BrironexConvert.ToString(dr["MfgGroupName"]),
                            GeneralClass.BrironexConvert.ToString(dr["MfgGroupAlias"]), FKMfgStationID, FKVendorID);
                    }
                }
                Int64 FKProdID = SetID(dsImportIDs, "Product", GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]), GeneralClass.BrironexConvert.ToString(dr["Alias"]), XML, GeneralClass.BrironexConvert.ToString(dr["NameToDisplay"]));
                // Only challan lines with nonzero TotalQty are candidates, so a challan line
                // emptied by an earlier match drops out of later queries.
                string Query = "TotalQty <> 0 And  FKProdID = " + FKProdID.ToString() + " And FKLocationID =  " +
                   FKLocationID.ToString() + " And ISNULL(Batch,'') = '" + GeneralClass.BrironexConvert.ToString(dr["Batch"]).Replace("'", "''") + "' And ISNULL(Color,'') = '" + GeneralClass.BrironexConvert.ToString(dr["Color"]).Replace("'", "''") + "'";

                DataRow[] dr1 = dsPInvList.Tables[0].Select(Query);
                decimal ImpTotalQty = GeneralClass.BrironexConvert.ToDecimal(dr["TotalQty"]);
                if (dr1.Length > 0)
                {
                    foreach (DataRow dr2 in dr1)
                    {
                        // An exact total match links the import line to the challan line and
                        // empties the challan line's Qty and FreeQty, so it is not matched again.
                        if (ImpTotalQty == GeneralClass.BrironexConvert.ToDecimal(dr2["TotalQty"]))
                        {
                            dr["FKChallanID"] = dr2["ID"];
                            dr["FKChallanSrID"] = dr2["FKSeriesID"];
                            dr["ChallanSrNo"] = dr2["SrNo"];
                            if (dr.Table.Columns.Contains("ChallanDate"))
                            {
                                dr["ChallanDate"] = dr2["EntryDate"];
                            }
                            dr["FKLotID"] = dr2["FKLotID"];
                            dr2["Qty"] = 0;
                            dr2["FreeQty"] = 0;
                            break;
                        }
                        else if (ImpTotalQty > GeneralClass.BrironexConvert.ToDecimal(dr2["TotalQty"]))
                        {
                            //Add New Row multiple time on required basis    
                            DataRow drNew = dsExport.Tables["Detail"].NewRow();
                            SystemClass.General.CopyItemArray(dr, drNew);
                            drNew["FKChallanID"] = dr2["ID"];
                            drNew["FKChallanSrID"] = dr2["FKSeriesID"];
                            drNew["ChallanSrNo"] = dr2["SrNo"];
                            if (drNew.Table.Columns.Contains("ChallanDate"))
                            {
                                drNew["ChallanDate"] = dr2["EntryDate"];
                            }
                            drNew["FKLotID"] = dr2["FKLotID"];
                            drNew["Barcode"] = dr2["Barcode"];
                            decimal TotFreeQtyUnit2 = 0.0M;
                            if (dr["FreeQtyUnit"].ToString() == "2") TotFreeQtyUnit2 = GeneralClass.BrironexConvert.ToDecimal(dr2["TotFreeQtyUnit2"]);
                            else TotFreeQtyUnit2 = GeneralClass.BrironexConvert.ToDecimal(dr2["TotFreeQty"]);
                            drNew["FreeQtyUnit"] = dr["FreeQtyUnit"];
                            // The split row takes all of the import's free quantity when that fits
                            // within the challan's free quantity. Otherwise it takes the challan's
                            // free amount in the import's free unit. Both rows' free quantities
                            // are then reduced.
                            drNew["FreeQty"] = (GeneralClass.BrironexConvert.ToDecimal(dr["TotFreeQty"]) <=
                                    GeneralClass.BrironexConvert.ToDecimal(dr2["TotFreeQty"])) ? dr["FreeQty"] : TotFreeQtyUnit2;
                            dr["FreeQty"] = GeneralClass.BrironexConvert.ToDecimal(dr["FreeQty"]) - GeneralClass.BrironexConvert.ToDecimal(drNew["FreeQty"]);
                            if (dr2["FreeQtyUnit"].ToString() == "2") dr2["FreeQty"] = GeneralClass.BrironexConvert.ToDecimal(dr2["FreeQty"]) - GeneralClass.BrironexConvert.ToDecimal(drNew["TotFreeQtyUnit2"]);
                            else dr2["FreeQty"] = GeneralClass.BrironexConvert.ToDecimal(dr2["FreeQty"]) - GeneralClass.BrironexConvert.ToDecimal(drNew["TotFreeQty"]);
                            drNew["QtyUnit"] = dr["QtyUnit"];
                            // The split row's paid Qty is the challan total in the import's
                            // quantity unit minus the free quantity assigned above. That amount is
                            // then taken off the original line.
                            drNew["Qty"] = (dr["QtyUnit"].ToString() == "2" ? dr2["TotalQtyUnit2"] : dr2["TotalQty"]);
                            drNew["Qty"] = GeneralClass.BrironexConvert.ToDecimal(drNew["Qty"]) - GeneralClass.BrironexConvert.ToDecimal(drNew["FreeQty"]);
                            dr["PQty"] = dr["TotalQty"];
                            dr2["Qty"] = 0;
                            dr["Qty"] = GeneralClass.BrironexConvert.ToDecimal(dr["Qty"]) - GeneralClass.BrironexConvert.ToDecimal(drNew["Qty"]);
                            // The new line gets the next SrNo after the current maximum, and
                            // ModeForm 0 so it is processed as a normal line.
                            drNew["SrNo"] = GeneralClass.BrironexConvert.ToInt64(dsExport.Tables["Detail"].Compute("Max(SrNo)", "")) + 1;
                            drNew["ModeForm"] = 0;
                            dsExport.Tables["Detail"].Rows.Add(drNew);
                            dsExport.Tables["Detail"].AcceptChanges();
                            // TotalQty is an expression column, so rereading it gives the
                            // remainder after this split. A remainder of zero or less ends the
                            // search.
                            ImpTotalQty = GeneralClass.BrironexConvert.ToDecimal(dr["TotalQty"]);
                            if (ImpTotalQty <= 0)
                            {
                                break;
                            }
                        }
                    }
                    // An import line whose Qty was fully moved to split rows is marked ModeForm 2
                    // and left out of cost-rate calculation.
                    if (GeneralClass.BrironexConvert.ToDecimal(dr["Qty"]) == 0)
                    {
                        dr["ModeForm"] = 2;
                    }
                }
                else
                {
                    dr["FKChallanID"] = 0;
                    dr["FKChallanSrID"] = 0;
                    dr["ChallanSrNo"] = 0;
                }
            }
            dsExport.Tables["Detail"].AcceptChanges();
        }

        /// <summary>
        /// Checks a vendor credit-slip number against that vendor's credit notes, loaded through a
        /// new blPurchaseInvoice. An empty number passes. No notes, no note with that number, or a
        /// first matching note whose CrAmt is below AdjAmt fail and set ErrorMessage. Only the
        /// first matching note is compared, so later notes with the same number are not checked.
        /// </summary>
        private bool IsCreditSlipExist(Int64 VendorID, string CreditSlipNo, decimal AdjAmt, ref string ErrorMessage)
        {
            if (CreditSlipNo != "")
            {
                BL.Purchase.blPurchaseInvoice objblDebNote = new BL.Purchase.blPurchaseInvoice(ConnectionString, objSystemDef, objReturnTypes);
                DataSet ds = objblDebNote.blGetCrNote(VendorID, 0, 0, false);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow[] drs = ds.Tables[0].Select("VendorCrNoteNo='" + CreditSlipNo + "'");
                    if (drs.Length > 0)
                    {
                        foreach (DataRow dr in drs)
                        {
                            if (BrironexConvert.ToDecimal(dr["CrAmt"]) >= AdjAmt) return true;
                            else
                            {
                                ErrorMessage = SystemClass.GlobalError.GetMessage("CrNoteAmtInSuff");
                                return false;
                            }
                        }
                    }
                    else
                    {
                        ErrorMessage = SystemClass.GlobalError.GetMessage("CrSlipNumEx", CreditSlipNo);
                        return false;
                    }
                }
                else
                {
                    ErrorMessage = SystemClass.GlobalError.GetMessage("CrSlipNtEx");
                    return false;
                }
            }
            return true;
        }
    }
}
