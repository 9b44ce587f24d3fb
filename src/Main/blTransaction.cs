/*
 * Prepares and checks the data behind a transaction's print and entry. It widens the print
 * DataSet's Transaction and Detail tables with extra columns and fills loyalty points into them.
 * It checks that an invoice's header gross amount equals its item, billing-head and return totals,
 * and looks up per-line discounts through a stored procedure. A product can also be posted into a
 * purchase order book document, and row expressions can be recalculated over a whole table.
 * AddExtraColumnToDataTable must run on a print DataSet before SetPoints writes InvPoints,
 * RedeemedPoints and TotalPoints, since those columns exist only after it; discount lookup reads
 * dsInvoice's first Transaction row, so that row must already be loaded.
 */
using BrironexDataControls.DataSets;
using System;
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Main
{
    partial class blTran:blBase
    {
        #region DataTable Modification
        /// <summary>
        /// Most columns are added without a check, and DataColumnCollection.Add throws
        /// DuplicateNameException for a name already present, so this can run only once per
        /// DataSet; PartyGSTNo, PartyGSTDate, AccAlias and DOW alone are tested first, so they may
        /// already exist. Both the Transaction and Detail tables must exist, or the table indexer
        /// returns null and Add fails.
        /// </summary>
        private void AddExtraColumnToDataTable(DataSet dsPrintData)
        {
            dsPrintData.Tables["Transaction"].Columns.Add("ID", typeof(Int64));
            dsPrintData.Tables["Transaction"].Columns.Add("DocumentNo", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("TotalQty", typeof(Int64));
            dsPrintData.Tables["Transaction"].Columns.Add("TotalItem", typeof(Int64));
            dsPrintData.Tables["Transaction"].Columns.Add("TotalMRP", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("PrintOrderNo", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("PrintChallanNo", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("PrintOrderDate", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("PrintChallanDate", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("PrintInvoiceNo", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("PrintReturnNo", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("TradeDiscAmt", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("SchemeDiscAmt", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("LotDiscAmt", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyAddress", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("RegBrand", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyStateCode", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyState", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic1Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic2Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic3Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic4Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic5Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic1VDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic2VDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic3VDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic4VDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyLic5VDate", typeof(DateTime));
            if (!dsPrintData.Tables["Transaction"].Columns.Contains("PartyGSTNo"))
            {
                dsPrintData.Tables["Transaction"].Columns.Add("PartyGSTNo", typeof(string));
            }
            if (!dsPrintData.Tables["Transaction"].Columns.Contains("PartyGSTDate"))
            {
                dsPrintData.Tables["Transaction"].Columns.Add("PartyGSTDate", typeof(string));
            }
            if (!dsPrintData.Tables["Transaction"].Columns.Contains("AccAlias"))
            {
                dsPrintData.Tables["Transaction"].Columns.Add("AccAlias", typeof(string));
            }
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic1Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic2Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic3Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic4Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic5Date", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic1VDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic2VDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic3VDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic4VDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic5VDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic1Desc", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic2Desc", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic3Desc", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic4Desc", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("AccLic5Desc", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("AccGSTNo", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("AccGSTDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("AccAddress", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("CopyNo", typeof(Int32));
            dsPrintData.Tables["Transaction"].Columns.Add("DefaultRemark", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("CurrFrDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("CurrToDate", typeof(DateTime));
            dsPrintData.Tables["Transaction"].Columns.Add("LocalityManager", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("AreaManager", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("RegionManager", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("ZoneManager", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("InvPoints", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("RedeemedPoints", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("TotalPoints", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("Locality", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("TCSAmt", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("TCSRemark", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("TDSAmt", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("TDSRemark", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("QRCodeDetails", typeof(string));
            dsPrintData.Tables["Detail"].Columns.Add("SerialNo", typeof(Int64));
            dsPrintData.Tables["Detail"].Columns.Add("Code", typeof(string));
            // Uses the class's TranAlias, not a parameter: the ToLocation columns exist only under
            // LTRN and LTRI, so print code for other aliases must not read them.
            if (TranAlias == "LTRN" || TranAlias == "LTRI")
            {
                dsPrintData.Tables["Transaction"].Columns.Add("ToLocation", typeof(string));
                dsPrintData.Tables["Transaction"].Columns.Add("ToLocationAdd", typeof(string));
            }
            if (!dsPrintData.Tables["Transaction"].Columns.Contains("DOW"))
            {
                dsPrintData.Tables["Transaction"].Columns.Add("DOW", typeof(string));
            }
            dsPrintData.Tables["Transaction"].Columns.Add("CurrentUser", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("Bank", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("AccountNo", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("Website", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("PartyRemark", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("RemarkInB2C", typeof(string));
            dsPrintData.Tables["Transaction"].Columns.Add("NetAmtAftAdj", typeof(decimal));
            dsPrintData.Tables["Transaction"].Columns.Add("ShippingAddress", typeof(string));
        }

        /// <summary>
        /// Returns true without checking when CheckAmt is false or the alias's second character is
        /// not I (SINV is checked, SRTN is not). Any exception, such as an alias shorter than two
        /// characters or an empty Transaction table, yields false with ErrorMsg left as it was, so
        /// only ErrorMsg separates a mismatch from a failure.
        /// </summary>
        private bool CheckIsRightBillAmt(string TranAlias, bool CheckAmt, dsPurchase dsPrintData,ref string ErrorMsg)
        {
            try
            {
                if (CheckAmt && TranAlias.Substring(1, 1) == "I")
                {                    
                    decimal _GAmt=decimal.Zero, _ItemTotal=decimal.Zero, _TotalGrossAmt=0, _ReturnAmt=0, _ReturnReplAmt=0;
                    _GAmt = BrironexConvert.ToDecimal(dsPrintData.Transaction[0].GrossAmt);
                    // Counts only detail rows whose ModeForm is not 2 and whose CauseOfVirtual is
                    // null or zero; other rows never reach the item total.
                    _TotalGrossAmt = BrironexConvert.ToDecimal(dsPrintData.Detail.Compute("Sum(GrossAmt)", "ModeForm<>2  And  Isnull(CauseOfVirtual,0) =0"));
                    _ReturnAmt = BrironexConvert.ToDecimal(dsPrintData.BillingHeadDtl.Compute("Sum(GrossAmt)", "Isnull(ModeForm,0)<>2"));
                    // Net return amount: rows of the six listed return type IDs add, and rows of
                    // the ReplID type subtract, both under the same ModeForm and CauseOfVirtual
                    // filter. The IDs come from objReturnTypes and are spliced into the filter
                    // text.
                    _ReturnReplAmt = BrironexConvert.ToDecimal(dsPrintData.Return.Compute("Sum(GrossAmt)", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID in(" + objReturnTypes.ExpiryID.ToString() + "," + objReturnTypes.ShelfExpiryID.ToString() + "," + objReturnTypes.DamagedID.ToString() + "," + objReturnTypes.SaleableID.ToString() + "," + objReturnTypes.RecdShortID.ToString() + "," + objReturnTypes.PriceDiffID.ToString() + ")")) - BrironexConvert.ToDecimal(dsPrintData.Return.Compute("Sum(GrossAmt)", " ModeForm <> 2 And  Isnull(CauseOfVirtual,0) =0 And ReturnTypeID = " + objReturnTypes.ReplID.ToString()));
                    // Example: detail 900, billing heads 130, listed returns 40 and replacement
                    // returns 10 give 900 + 130 - (40 - 10) = 1000, matching a header GrossAmt of
                    // 1000; with billing heads at 150 the total is 1020 and the check fails.
                    _ItemTotal = BrironexConvert.Round(_TotalGrossAmt + _ReturnAmt - _ReturnReplAmt, objSystemDef.AmountRoundOfFactor);
                    // Both sides are rounded by the same AmountRoundOfFactor, so the comparison is
                    // made at that precision.
                    _GAmt = BrironexConvert.Round(_GAmt, objSystemDef.AmountRoundOfFactor);
                    if (_GAmt != _ItemTotal)
                    {
                        ErrorMsg = "WrongBilChk";
                        return false;
                    }
                    else
                        return true;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The points query is keyed by invoice, series, party and entry date taken from the first
        /// Transaction row, which must exist along with the points columns added by
        /// AddExtraColumnToDataTable.
        /// </summary>
        public void SetPoints(DataSet dsPurchase)
        {
            DataRow drPurchase = dsPurchase.Tables["Transaction"].Rows[0];
            DataSet ds = objblGeneral.blGetPoints(BrironexConvert.ToInt64(drPurchase["PKInvID"]), BrironexConvert.ToInt64(drPurchase["FKSeriesID"]), BrironexConvert.ToInt64(drPurchase["FKPartyID"]), BrironexConvert.ToDateTime(drPurchase["EntryDate"]));
            if (ds.Tables.Count > 0)
            {
                // PointsLedger is created on first use; merging into the new empty table brings
                // over the result's columns, and later calls merge again into the same table.
                if (!dsPurchase.Tables.Contains("PointsLedger"))
                {
                    dsPurchase.Tables.Add("PointsLedger");
                }
                dsPurchase.Tables["PointsLedger"].Merge(ds.Tables[0]);
                // Only the first result row feeds the header; with no rows the three points
                // columns keep their values.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    dsPurchase.Tables["Transaction"].Rows[0]["InvPoints"] = ds.Tables[0].Rows[0]["Points"];
                    dsPurchase.Tables["Transaction"].Rows[0]["RedeemedPoints"] = ds.Tables[0].Rows[0]["RedeemedPoints"];
                    dsPurchase.Tables["Transaction"].Rows[0]["TotalPoints"] = BrironexConvert.ToDecimal(ds.Tables[0].Rows[0]["TotalPoints"]);
                }

            }
        }
        #endregion
        /// <summary>
        /// Returns whatever uspGetWalkInDetailByAlias yields for the given alias text.
        /// </summary>
        public DataSet blGetWalkInDetailByAlias(string CustomerText)
        {
            string[] key = { "Alias" };
            object[] values = { CustomerText };
            return SystemClass.GlobalConnection.GetDataSet("uspGetWalkInDetailByAlias", key, values, ConnectionString);

        }

        /// <summary>
        /// Sets the CalculateRateOnMRP flag; nothing in this code clears it.
        /// </summary>
        public void blSetCalculateRateOnMRP()
        {
            CalculateRateOnMRP = true;
        }
        /// <summary>
        /// FKPartyID, FKReferByID1 and EntryDate come from the loaded invoice header, the rest from
        /// the row. The direct (Int64) casts throw InvalidCastException if those cells hold DBNull
        /// or another type, while FKMktCompanyID is passed as it is.
        /// </summary>
        public DataTable blGetDiscounts(drDetail drDetail)
        {
            string[] key = { "FKPartyID", "FKReferByID", "FKMktGroupID", "FKProdCatgID", "FKProdID", "SalePur", "InvDate", "FKLocationID", "FKMktCompanyID" };
            object[] values = { dsInvoice.Transaction[0].FKPartyID, dsInvoice.Transaction[0].FKReferByID1, (Int64)drDetail["FKMktGroupID"], (Int64)drDetail["FKProdCatgID"], (Int64)drDetail["FKProdID"], TranType, dsInvoice.Transaction[0].EntryDate, (Int64)drDetail["FKLocationID"], drDetail["FKMktCompanyID"] };
            return SystemClass.GlobalConnection.GetDataTable("uspGetDiscounts", key, values, ConnectionString);

        }
        /// <summary>
        /// Acts only when both the invoice header's ApplyDiscount and the system-wide
        /// ApplyDiscounts setting are on.
        /// </summary>
        public void blSetDiscount(drDetail drDetail, bool IsReturn, bool SetTotal = true)
        {
            if (dsInvoice.Transaction[0].ApplyDiscount)
            {
                if (objSystemDef.ApplyDiscounts)
                {
                    // Proceeds when the alias is none of SRTN, PRTN, SCRN, PCRN, SDRN or PDRN and
                    // the row is not an IsReturn row under SINV, SPSL, PINV, PPSL, SGRN or PGRN;
                    // otherwise it proceeds only when the row's FKInvoiceID is zero or less.
                    if (!(TranAlias == "SRTN" || TranAlias == "PRTN" || TranAlias == "SCRN" || TranAlias == "PCRN" || TranAlias == "SDRN" || TranAlias == "PDRN" || (IsReturn && (TranAlias == "SINV" || TranAlias == "SPSL" || TranAlias == "PINV" || TranAlias == "PPSL" || TranAlias == "SGRN" || TranAlias == "PGRN"))) || (!(TranAlias == "SRTN" || TranAlias == "PRTN" || TranAlias == "SCRN" || TranAlias == "PCRN" || TranAlias == "SDRN" || TranAlias == "PDRN" || (IsReturn && (TranAlias == "SINV" || TranAlias == "SPSL" || TranAlias == "PINV" || TranAlias == "PPSL" || TranAlias == "SGRN" || TranAlias == "PGRN"))) || BrironexConvert.ToInt64(drDetail["FKInvoiceID"]) <= 0))
                    {
                        // The lookup runs only for the listed aliases and rows with a positive
                        // FKProdID, which must hold an Int64 for the cast.
                        if ((TranAlias == "SINV" || TranAlias == "SPSL" || TranAlias == "PINV" || TranAlias == "PPSL" || TranAlias == "SORD" || TranAlias == "PORD" || TranAlias == "SRTN" || TranAlias == "PRTN" || TranAlias == "SCRN" || TranAlias == "PCRN" || TranAlias == "SDRN" || TranAlias == "PDRN") && (Int64)drDetail["FKProdID"] > 0)
                        {
                            DataTable dt = blGetDiscounts(drDetail);
                            // With no discount row, the line's discount fields are left untouched;
                            // otherwise only the first row is used.
                            if (dt.Rows.Count > 0)
                            {
                                string discd = "";
                                drDetail["TradeDisc"] = BrironexConvert.ToDecimal(dt.Rows[0]["TradeDisc"]);
                                // An amount in SchemeDiscRs above zero wins and sets type R; else
                                // SchemeDisc above zero sets type P; else the discount becomes
                                // zero and SchemeDiscType keeps its prior value.
                                if (BrironexConvert.ToDecimal(dt.Rows[0]["SchemeDiscRs"]) > decimal.Zero)
                                {
                                    drDetail["SchemeDisc"] = BrironexConvert.ToDecimal(dt.Rows[0]["SchemeDiscRs"]);
                                    drDetail["SchemeDiscType"] = "R";
                                    discd = discd + "SD" + BrironexConvert.ToString(dt.Rows[0]["SchemeDiscRs"]).PadRight(9, ' ') + "~SD";
                                }
                                else if (BrironexConvert.ToDecimal(dt.Rows[0]["SchemeDisc"]) > decimal.Zero)
                                {
                                    drDetail["SchemeDisc"] = BrironexConvert.ToDecimal(dt.Rows[0]["SchemeDisc"]);
                                    drDetail["SchemeDiscType"] = "P";
                                    discd = discd + "SD" + BrironexConvert.ToString(dt.Rows[0]["SchemeDisc"]).PadRight(9, ' ') + "~SD";
                                }
                                else
                                {
                                    drDetail["SchemeDisc"] = 0;
                                    discd = discd + "SD" + "0".PadRight(9, ' ') + "~SD";
                                }
                                // Lot discount uses the same order, LotDiscRs before LotDisc, but
                                // records no type, so LotDisc alone does not show which source it
                                // came from.
                                if (BrironexConvert.ToDecimal(dt.Rows[0]["LotDiscRs"]) > decimal.Zero)
                                {
                                    drDetail["LotDisc"] = BrironexConvert.ToDecimal(dt.Rows[0]["LotDiscRs"]);
                                    discd = discd + "LD" + BrironexConvert.ToString(dt.Rows[0]["LotDiscRs"]).PadRight(9, ' ') + "~LD";
                                }
                                else if (BrironexConvert.ToDecimal(dt.Rows[0]["LotDisc"]) > decimal.Zero)
                                {
                                    drDetail["LotDisc"] = BrironexConvert.ToDecimal(dt.Rows[0]["LotDisc"]);
                                    discd = discd + "LD" + BrironexConvert.ToString(dt.Rows[0]["LotDisc"]).PadRight(9, ' ') + "~LD";
                                }
                                else
                                {
                                    drDetail["LotDisc"] = 0;
                                    discd = discd + "LD" + "0".PadRight(9, ' ') + "~LD";
                                }

                                // DiscDtl frames each value between its two-letter tag and ~tag,
                                // padded to a fixed width: ID and ApplyAmt to 20, discount values
                                // to 9. PadRight never truncates, so longer text shifts later
                                // fields. An ID whose text is 15 becomes ID15, 18 spaces and ~ID,
                                // followed by the QA and TD parts and then the SD and LD parts
                                // built above.
                                drDetail["DiscDtl"] = "ID" + BrironexConvert.ToString(dt.Rows[0]["ID"]).PadRight(20, ' ') + "~IDQA" + BrironexConvert.ToString(dt.Rows[0]["ApplyAmt"]).PadRight(20, ' ') + "~QATD" + BrironexConvert.ToString(dt.Rows[0]["TradeDisc"]).PadRight(9, ' ') + "~TD" + discd;
                                // With SetTotal false, neither this row's expressions nor the grid
                                // totals are recalculated here; they stay as they were until
                                // recomputed elsewhere.
                                if (SetTotal)
                                {
                                    blCalculateExpression(drDetail, TranType);
                                    blSetTotalForGrid();
                                }

                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds a new product and location pair to the order book under the fixed OrderInvID and
        /// first POBK series with quantity 1, then saves. An existing pair gets one more unit and
        /// is saved when IsDuplicate is true; otherwise that row is returned unsaved. A null return
        /// means a save ran, with any error left in ErrorMessage, and a missing POBK series throws
        /// at Rows[0].
        /// </summary>
        public DataRow blSaveProductInOrderBook(Int64 FKProdID, Int64 FKLocationID, bool IsDuplicate,ref string ErrorMessage)
        {
            drDetail[] drfound;
            drDetail NewRow;


            Int64 OrderInvID = 99999999999999999;
            DataSet ds = objblGeneral.blGetSeriesList("POBK", "", null, 0);
            Int64 OrderSeriesID = BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["PKSeriesID"]);
            // The next serial number is one past the order book's current maximum; it is used only
            // if a new row is added.
            Int64 SrNo = BrironexConvert.ToInt64(blGetOrderBookMaxSrNo(0, OrderInvID)) + 1;
            BL.Purchase.blPurchaseOrderBook objblPurchaseOrderBook = new BL.Purchase.blPurchaseOrderBook(ConnectionString, objSystemDef, objReturnTypes);
            // The existing order book for that series and ID is loaded before its rows are
            // searched.
            objblPurchaseOrderBook.blGetData(BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["PKSeriesID"]), OrderInvID, SystemClass.General.FormMode.UPDATE, false);
            // A location of zero falls back to the series' own FKLocationID.
            if (FKLocationID == 0)
            {
                FKLocationID = BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FKLocationID"]);
            }
            // New detail rows default their ID to OrderInvID, tying them to this document.
            objblPurchaseOrderBook.dsInvoice.Detail.IDColumn.DefaultValue = OrderInvID;
            drTransaction draTransamotion = objblPurchaseOrderBook.dsInvoice.Transaction.GetNewRow();
            objblPurchaseOrderBook.dsInvoice.Transaction.AddRow(draTransamotion);
            objblPurchaseOrderBook.dsInvoice.Transaction[0].FKSeriesID = OrderSeriesID;
            objblPurchaseOrderBook.dsInvoice.Transaction[0].EntryDate = DateTime.Now;
            objblPurchaseOrderBook.dsInvoice.Transaction[0].PKInvID = OrderInvID;
            // Rows with ModeForm 2 are left out, as in the bill check; the product and location
            // IDs are concatenated into the filter.
            drfound = objblPurchaseOrderBook.dsInvoice.Detail.GetSelectedRows("FKProdID = " + FKProdID + " And FKLocationID = " + FKLocationID + " And ModeForm <> 2");
            if (drfound.Length == 0)
            {
                NewRow = objblPurchaseOrderBook.dsInvoice.Detail.GetNewRow();
                NewRow["FKProdID"] = FKProdID;
                NewRow["FKLocationID"] = FKLocationID;
                
                // Product details are filled before SrNo and Qty are set, so those two values
                // override anything it wrote.
                blGetSetProductDetails(NewRow, false, true, false, false, true, true);
                NewRow["SrNo"] = SrNo;
                NewRow["Qty"] = 1;
                objblPurchaseOrderBook.dsInvoice.Detail.AddRow(NewRow);
                blCalculateExpression(objblPurchaseOrderBook.dsInvoice, "Detail", 'P');
                objblPurchaseOrderBook.blSaveData(true,ref ErrorMessage);
                return null;
            }
            else if (IsDuplicate)
            {
                // Qty must be stored as decimal for this unboxing cast; a quantity of 3 becomes 4.
                drfound[0]["Qty"] = 1 + (decimal)drfound[0]["Qty"];
                objblPurchaseOrderBook.blSaveData(true,ref ErrorMessage);
                return null;
            }
            else
            {
                return drfound[0];
            }
        }
        /// <summary>
        /// Shorthand that recalculates the Detail table.
        /// </summary>
        public void blCalculateExpression(ref System.Data.DataSet ds, char TranType)
        {
            blCalculateExpression(ref ds, "Detail", TranType);
        }
        /// <summary>
        /// AcceptChanges runs first, so rows marked deleted are removed and every remaining row can
        /// be read in the loop; it also clears the table's pending change states. Only the table
        /// count is checked, so a missing TableName makes the indexer return null and the call
        /// throws.
        /// </summary>
        public void blCalculateExpression(ref System.Data.DataSet ds, String TableName, char TranType)
        {
            if (ds.Tables.Count > 0)
            {
                ds.Tables[TableName].AcceptChanges();
                if (ds.Tables[TableName].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow drDetail in ds.Tables[TableName].Rows)
                    {
                        // Rows are skipped when the table has no FKProdID column or the product ID
                        // is zero or less.
                        if (ds.Tables[TableName].Columns.Contains("FKProdID") && BrironexConvert.ToInt64(drDetail["FKProdID"]) > 0)
                            blCalculateExpression(drDetail, TranType);
                    }
                }
            }
        }
        /// <summary>
        /// Forwards to the non-ref overload that takes a table name, using Detail.
        /// </summary>
        public void blCalculateExpression(System.Data.DataSet ds, char TranType)
        {
            blCalculateExpression(ds, "Detail", TranType);

        }
    }
}
