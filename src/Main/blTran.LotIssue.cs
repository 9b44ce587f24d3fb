/*
 * Assigns stock lots to invoice, return and stock-adjustment rows held in dsInvoice.
 * blSetLotQtyRates walks the stock messages that SetStockMessage records, restoring or deleting
 * discarded rows and sending rows whose product stock equals lot stock through the lot-lookup
 * procedure and blGetLotNew, then recalculating totals, discounts and promotions. GetLotDetailNew
 * and SortLotsNew select and order lot rows that the lookup leaves in dsLots. blSetLot, with
 * blShortSurpAdjusGetData loading the lots of one product and location, splits a shortage or
 * surplus quantity into one detail row per lot. A message row is tied to its grid row only by
 * SrNo, which picks the Detail or Return table, and by RowIndex within that table, so both must be
 * set from the same table.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;

namespace BL.Main;

/// <summary>
/// Class                 : blTran
/// Purpose               : This will have underlying code and methods for Sales Invoice
/// </summary>
internal partial class blTran : blBase
{

    #region "Transaction Related Event"

    /// <summary>
    /// Returns false when any stock message still carries the Continue flag, without applying
    /// discounts or promotions. Otherwise it applies discounts and, for a new invoice or one in
    /// pDraftMode with AutoApplyPromo set, promotions. In that path it returns false only if
    /// IsDetailGrid rejects the selected promotion rows.
    /// </summary>
    public bool blSetLotQtyRates(bool ApplyPromotion, bool DecimalQty = true, bool SetLotDetail = false, bool AllowNearExpiredProd = false)
    {
        // get all the lot along with there condition and quantity

        dtDetail dtInv = null;
        dtProdUnique dtPUnique = null;
        // dtSKU collects the rows to auto-issue; dsLots is refreshed only when SetLotDetail is
        // true and dtSKU has rows.
        DataTable dtSKU = CreateSKUDetail();
        var blResult = true;

        foreach (drStockMessage drMessage in dsMessages.StockMessage)
        {
            // SrNo values up to 1000000 belong to the sales Detail grid and larger ones to the
            // Return grid; for example, SrNo 1000005 reads row RowIndex of dsInvoice.Return.
            if (drMessage.SrNo <= 1000000)
            {
                dtInv = dsInvoice.Detail;
                dtPUnique = dsInvoice.ProdUniqueMas;
            }
            else
            {
                dtInv = dsInvoice.Return;
                dtPUnique = dsInvoice.ProdUniqueMasReturn;
            }

            int intRowIndex = drMessage.RowIndex;
            drDetail drSalesInv = dtInv[intRowIndex];

            if (drMessage.Discard) // If user has discarded the stock
            {
                // Records the part of the requested quantity that product stock does not cover,
                // e.g. TotalQty 10 with ProductStock 6 gives OrderBookQty 4.
                drSalesInv.OrderBookQty = drSalesInv.TotalQty - drMessage.ProductStock;

                // A row with ModeForm 0, or any row while pDraftMode is set, is marked ModeForm 2.
                // The earlier quantity and lot are copied back from the p-prefixed columns only
                // for a row of a non-draft invoice that is neither new nor in pDraftMode.
                if (drSalesInv.ModeForm == 0 || dsInvoice.Transaction[0].pDraftMode) drSalesInv.ModeForm = 2;// if new row to be saved
                else if (!dsInvoice.Transaction[0].DraftMode) // if save mode
                {
                    drSalesInv.Qty = drSalesInv.pQty;  // copy back the original qty
                    drSalesInv.QtyUnit = drSalesInv.pQtyUnit;  // copy back the original qty unit
                    drSalesInv.FreeQty = drSalesInv.pFreeQty;  // copy back the original qty
                    drSalesInv.FreeQtyUnit = drSalesInv.pFreeQtyUnit;  // copy back the original qty unit
                    drSalesInv.FKLotID = drSalesInv.pFKLotID; // copy back the original Lot
                }
                else drSalesInv.ModeForm = 2; // else delete the row
                // Promotions are worked out again for the changed row unless it is flagged
                // CauseOfVirtual.
                if (!BrironexConvert.ToBoolean(drSalesInv.CauseOfVirtual))
                {
                    blApplyProductPromotion(drSalesInv, true, false, true, false);
                }
            }
            else if (drMessage.AlreadyPurchased) drSalesInv.IsAlreadyPurchased = true;
            else if (drMessage.IssueAvailable) // auto issue sku stock that is already in hand
            {
                // Only IssueAvailable rows reach dtSKU; AlreadyPurchased rows just get the flag,
                // and Continue rows are left unchanged here.
                SetSKURow(dtSKU, drSalesInv);
            }
        }

        if (dtSKU != null && dtSKU.Rows.Count > 0)
        {
            if (SetLotDetail) // fill all the stock(product) and lots detail
            {
                // Auto issue is requested only for sales ('S'), and only when the system setting
                // is on.
                var blAutoIssue = objSystemDef.AutoIssueAvaliableStk && TranType == 'S' ? true : false;
                var blCheckExpiry = false;
                // Expiry is not checked for purchases ('P') or for an LTRN transfer whose
                // destination equals the transaction's non-saleable location; every other case
                // checks it.
                if (TranType == 'P' || (TranAlias == "LTRN" && BrironexConvert.ToLong(dsInvoice.Transaction[0].ToLocationID) == BrironexConvert.ToLong(dsInvoice.Transaction[0].FKNonSaleableID))) blCheckExpiry = false; else blCheckExpiry = true;
                // Parameter names and values are matched by position, so sP and oP must keep the
                // same order and length.
                string[] sP = { "SKUDetail", "LocationID", "AutoIssue", "CheckExpiry", "AllowNearExpiredProd", "DecimalQty" };
                object[] oP = { dtSKU, dsInvoice.Transaction[0].FKLocationID, blAutoIssue, blCheckExpiry, AllowNearExpiredProd, DecimalQty };
                // The result replaces dsLots, whose first table GetLotDetailNew reads.
                dsLots = SystemClass.GlobalConnection.GetDataSet("uspDistInvGetLot", sP, oP, ConnectionString);
            }

            // get lots
            foreach (drStockMessage drMessage in dsMessages.StockMessage)
            {
                // The grid is chosen again per message, as in the first loop, so RowIndex points
                // into the right table.
                dtInv = drMessage.SrNo <= 1000000 ? dsInvoice.Detail : dsInvoice.Return;
                dtPUnique = drMessage.SrNo <= 1000000 ? dsInvoice.ProdUniqueMas : dsInvoice.ProdUniqueMasReturn;
                var index = drMessage.RowIndex;
                drDetail drInv = dtInv[index];

                if (drMessage.IssueAvailable)
                {
                    // blGetLotNew gets the row together with the grid and unique-ID table chosen
                    // from its SrNo, the same way as in the first loop.
                    var result = blGetLotNew(drInv, true, dtInv, dtPUnique, ApplyPromotion);

                    if (!result)
                    {
                        // A row whose issue failed and that still has FKLotID 0 is marked ModeForm
                        // 2; a row that kept a lot stays.
                        if (drInv.FKLotID == 0) drInv.ModeForm = 2;
                    }
                }
            }
        }

        // Both grids are recalculated because either loop may have changed rows in either of them.
        blCalculateExpression(dsInvoice, dsInvoice.Detail.TableName, TranType);
        blCalculateExpression(dsInvoice, dsInvoice.Return.TableName, TranType);
        blSetTotalForGrid();

        // A remaining Continue message means stock is still unresolved, so discounts and
        // promotions are skipped and false is returned.
        if (dsMessages.StockMessage.GetSelectedRows("Continue").Length != 0) return false;
        else
        {
            CheckDiscounts();
            if (dsInvoice.Transaction[0].AutoApplyPromo && (dsInvoice.Transaction[0].PKInvID == 0 || dsInvoice.Transaction[0].pDraftMode))
            {
                blSetPromotions();
                // last validation: in reconcilation only product is returned and same is sold so sold quantity will also include the promotion condition but promotion qty is not added because it is new product and promotion qty will be added at a time of save, so if that is the case only popmotion qty should be there and if there is nothing else, then make sold quantity is 0
                var drPromotions = dsInvoice.Detail.GetSelectedRows("FKLinkedProdID = 999999999999999999 and ModeForm <> 2");

                if (drPromotions.Length != 0)
                {
                    if (!IsDetailGrid(true, drPromotions)) blResult = false;
                }
            }
        }

        return blResult;
    }

    /// <summary>
    /// Returns rows of dsLots' first table for this product, leaving out lots already used by other
    /// rows of dtDetail that have the same product and location and a ModeForm other than 2. The
    /// row's own lot is not excluded, so it stays selectable. dsLots must already have been filled
    /// by the lot lookup in blSetLotQtyRates.
    /// </summary>
    private DataRow[] GetLotDetailNew(drDetail drSalesInv, dtDetail dtDetail)
    {
        drDetail[] drCurrentRows;
        DataRow[] drRows;
        DataRow[] drLot;
        string strTemp = "";

        // The IsNull check treats a missing lot as 0, so rows without a lot never count as holding
        // this row's lot.
        drCurrentRows = dtDetail.GetSelectedRows("ModeForm<>2 And FKProdID = " + drSalesInv.FKProdID.ToString() + " And IsNull(FKLotID,0) <> " + drSalesInv.FKLotID.ToString() + " And FKLocationID=" + drSalesInv.FKLocationID.ToString());

        foreach (drDetail dr in drCurrentRows)
        {
            // Each lot ID is padded to 15 characters before joining, and the spaces are accepted
            // inside the In list. For lots 12 and 34 the list is "12" plus 13 spaces, a comma,
            // then "34" plus 13 spaces; the trailing comma is dropped on the next line.
            if (dr.FKLotID != 0) strTemp = strTemp + dr.FKLotID.ToString().PadRight(15, ' ') + ",";
        }
        if (strTemp.Length > 0) strTemp = strTemp.Substring(0, strTemp.Length - 1);
        var itemlot = "";
        // With no other lots in use, the filter is on product only.
        if (strTemp != "") itemlot = "And FKLotID Not In (" + strTemp + ")";

        drRows = dsLots.Tables[0].Select(" FKProdID = " + drSalesInv.FKProdID.ToString() + itemlot);
        return drRows;

    }

    /// <summary>
    /// Copies rows of dtTemp into dsLot.Tables[0] in priority order: the row's original lot
    /// (pFKLotID), its current lot, lots with the same MRP, Batch and Color, lots with the same
    /// MRP, then lots with a different MRP. Before each copy it checks whether that FKLotID is
    /// already present. A lot is therefore added once, at its first and highest-priority position,
    /// and rows already in the target table stay ahead of all of these. ItemArray is copied by
    /// position, so both tables need the same column order.
    /// </summary>
    private void SortLotsNew(DataTable dtTemp, DataSet dsLot, drDetail drSalesInv)
    {

        var drCurrentRows =  dtTemp.Select("FKLotID = " + drSalesInv["pFKLotID"]?.ToString());
        if (drCurrentRows.Length != 0)
        {
            foreach (DataRow dr in drCurrentRows)
            {
                if (dsLot.Tables[0].Select("FKLotID=" + dr["FKLotID"]?.ToString()).Length == 0) dsLot.Tables[0].Rows.Add(dr.ItemArray);
            }
        }
        drCurrentRows = dtTemp.Select("FKLotID = " + drSalesInv.FKLotID);
        if (drCurrentRows.Length != 0)
        {
            foreach (DataRow dr in drCurrentRows)
            {
                if (dsLot.Tables[0].Select("FKLotID=" + dr["FKLotID"]?.ToString()).Length == 0) dsLot.Tables[0].Rows.Add(dr.ItemArray);
            }
        }

        // Batch and Color are compared as quoted strings, and MRP is compared as a number.
        drCurrentRows = dtTemp.Select("MRP = " + drSalesInv["MRP"]?.ToString() + " And Batch = '" + drSalesInv["Batch"]?.ToString() + "' And Color = '" + drSalesInv["Color"]?.ToString() + "'");

        if (drCurrentRows.Length != 0)
        {
            foreach (DataRow dr in drCurrentRows)
            {
                if (dsLot.Tables[0].Select("FKLotID=" + dr["FKLotID"]?.ToString()).Length == 0) dsLot.Tables[0].Rows.Add(dr.ItemArray);
            }
        }

        drCurrentRows = dtTemp.Select("MRP = " + drSalesInv["MRP"]?.ToString());

        if (drCurrentRows.Length != 0)
        {
            foreach (DataRow dr in drCurrentRows)
            {
                if (dsLot.Tables[0].Select("FKLotID=" + dr["FKLotID"]?.ToString()).Length == 0) dsLot.Tables[0].Rows.Add(dr.ItemArray);
            }
        }

        drCurrentRows = dtTemp.Select("MRP <> " + drSalesInv["MRP"]?.ToString());

        if (drCurrentRows.Length != 0)
        {
            foreach (DataRow dr in drCurrentRows)
            {
                if (dsLot.Tables[0].Select("FKLotID=" + dr["FKLotID"]?.ToString()).Length == 0) dsLot.Tables[0].Rows.Add(dr.ItemArray);
            }
        }
    }




    /// <summary>
    /// Records one stock message for an invoice row and gives it exactly one flag. IssueAvailable
    /// is set when lot stock equals product stock and the row is neither already purchased nor
    /// CauseOfVirtual. AlreadyPurchased is set when the row carries that flag, and Continue is set
    /// otherwise. blSetLotQtyRates acts on these flags.
    /// </summary>
    public void SetStockMessage(dtDetail dtDetail, decimal LotCurQty, decimal ProdCurQty, drDetail drInv)
    {
        drStockMessage drMessage = dsMessages.StockMessage.GetNewRow();
        // Batch and Color are appended only when they are not empty, and MRP only when it is above
        // zero; e.g. "Soap Batch: B1 MRP: 20".
        drMessage.NameToDisplay = drInv["NameToDisplay"] + ((drInv["Batch"].ToString() != "") ? (" Batch: " + drInv["Batch"]) : "") + ((drInv["Color"].ToString() != "") ? (" Color: " + drInv["Color"]) : "") + ((decimal)drInv["MRP"] > 0 ? " MRP: " + BrironexConvert.ToString(drInv["MRP"]) : "");
        drMessage.RequiredQty = drInv.TotalQty;
        drMessage.AvailableQty = LotCurQty;
        drMessage.ProductStock = ProdCurQty;
        // SrNo is copied so that blSetLotQtyRates can choose the Detail or Return grid from it;
        // RowIndex must come from that same table, here dtDetail.
        drMessage.SrNo = drInv.SrNo;
        drMessage.CauseOfVirtual = BrironexConvert.ToBoolean(drInv.CauseOfVirtual);
        drMessage.RowIndex = dtDetail.Rows.IndexOf(drInv);
        // Example: lot stock 5 and product stock 5 gives IssueAvailable, while lot stock 3 against
        // product stock 5 gives Continue unless the row is already purchased.
        if (LotCurQty == ProdCurQty && !drInv.IsAlreadyPurchased && !BrironexConvert.ToBoolean(drInv.CauseOfVirtual)) drMessage.IssueAvailable = true;
        else if (drInv.IsAlreadyPurchased) drMessage.AlreadyPurchased = true;
        else drMessage.Continue = true;
        dsMessages.StockMessage.AddRow(drMessage);
    }

    /// <summary>
    /// In non-draft mode, gives a lot to a row that has none by fetching that product's lots at the
    /// row's location. A negative Qty becomes one row per lot with stock, using up the shortage lot
    /// by lot. A non-negative Qty first fills lots with negative stock, then places any remainder
    /// or the original row on the last lot, and lists the other positive lots with Qty 0. In draft
    /// mode only Remarks is rebuilt. Returns false only when no lot exists outside an ADJS
    /// transaction.
    /// </summary>
    public bool blSetLot(drDetail drDetail, bool IncludeAllLots)
    {

        if (!dsInvoice.Transaction[0].DraftMode)
        {
            // Negative quantities on rows with unique IDs are split by blSetUniqueIdLots instead;
            // rows that already have a lot are left as they are.
            if (drDetail.Qty < 0 && BrironexConvert.ToBoolean(drDetail.IsUniqueIDApplied)) blSetUniqueIdLots(drDetail, dsInvoice.ProdUniqueMas);
            else if (drDetail.FKLotID == 0)
            {
                string strRemarks;
                // PQtyUnit2 is the quantity still to be placed, in the second unit; lot stock is
                // converted to that unit (CurStock × ProdConv1, rounded) before each comparison.
                var PQtyUnit2 = drDetail.TotalQtyUnit2; // actual qty of product
                long ProdID = drDetail.FKProdID, LocID = drDetail.FKLocationID;  // section for getting all lots
                // Barcode-scanned rows, and all rows when SKUSelInReconcile is set, fetch lots
                // with the row's barcode and get SKU-style remarks; otherwise barcode 0 is passed.
                if (BrironexConvert.ToBoolean(drDetail.BarcodeScaned) || objSystemDef.SKUSelInReconcile) // for barcode scaned one, for sku lot issue
                {
                    strRemarks = "SKU Stock : " + BrironexConvert.RoundQty(drDetail.CurrQty, objSystemDef.NumberFormat) + " " + drDetail.Unit1 + ", Actual Stock :" + BrironexConvert.RoundQty(drDetail["ActualStock"], objSystemDef.NumberFormat) + " " + drDetail.QtyUnitDesc;
                    blShortSurpAdjusGetData(dsProduct, ProdID, LocID, drDetail.Qty < 0 ? true : false, BrironexConvert.ToLong(drDetail.Barcode)); // for barcode scanned
                }
                else
                {
                    strRemarks = "Product Stock : " + BrironexConvert.RoundQty(drDetail.CurrQty, objSystemDef.NumberFormat) + " " + drDetail.Unit1 + ", Actual Stock :" + BrironexConvert.RoundQty(drDetail["ActualStock"], objSystemDef.NumberFormat) + " " + drDetail.QtyUnitDesc;
                    blShortSurpAdjusGetData(dsProduct, ProdID, LocID, drDetail.Qty < 0 ? true : false, 0);
                }
                if (dsProduct.Lot.Count == 0)
                {
                    // For ADJS a bare message is added, holding only the name and row index, with
                    // none of IssueAvailable, AlreadyPurchased or Continue set; the method then
                    // returns true.
                    if (TranAlias == "ADJS")
                    {
                        var dr = dsMessages.StockMessage.GetNewRow();
                        dr["NameToDisplay"] = drDetail.NameToDisplay;
                        dr["RowIndex"] = drDetail.Table.Rows.IndexOf(drDetail);
                        dsMessages.StockMessage.AddRow(dr);
                    }
                    else
                    {
                        blSetErrorMessage(dsMessages, "No Lot Available", drDetail.NameToDisplay);
                        return false;
                    }
                }
                else
                {
                    if (drDetail.Qty < 0) // for short quantity means in -qty in product transaction
                    {
                        // The original row is marked ModeForm 2 and replaced by the per-lot rows
                        // added below.
                        drDetail.ModeForm = 2;
                        decimal CurStock;
                        foreach (drLot dr in dsProduct.Lot)
                        {
                            dr.CurStockUnit2 = Math.Round(dr.CurStock * dr.ProdConv1, 0);  //convert stock to unit2
                            if (dr.CurStock > 0)
                            {
                                drDetail drSalesInv = dsInvoice.Detail.GetNewRow();
                                // SrNo is saved before CopyItemArray and restored after it, so
                                // each split row keeps the number GetNewRow gave it.
                                var flexiRow = drSalesInv.SrNo;
                                SystemClass.General.CopyItemArray(drDetail, drSalesInv);
                                drSalesInv.ModeForm = 0;
                                drSalesInv.SrNo = flexiRow;
                                drSalesInv.CurrQty = dr.CurStock;
                                drSalesInv.ProdConv1 = dr.ProdConv1;
                                drSalesInv.Stock = ((bool)drDetail.SellLoose ? dr.CurStockUnit2 : dr.CurStock);  // for backword compatibiality bool will automatically change to 0 and 1
                                drSalesInv.FKLotID = dr.PKLotID;
                                drSalesInv.MRP = dr.MRP;
                                drSalesInv.MRPToPrint = dr.MRP;
                                drSalesInv.SaleRate = dr.SaleRate;
                                drSalesInv.TradeRate = dr.TradeRate;
                                drSalesInv.DistributionRate = dr.DistributionRate;
                                drSalesInv.CostRate = dr.CostRate;
                                drSalesInv.PurchaseRate = dr.PurchaseRate;
                                drSalesInv.SuggestedRate = dr.SuggestedRate;
                                drSalesInv.RateUnit = TranType == 'P' ? GeneralClass.BrironexConvert.ToChar(dr.PurchaseRateUnit) : GeneralClass.BrironexConvert.ToChar(dr.MRPSaleRateUnit);
                                drSalesInv.RateUnitDesc = dr.PurRateUnitDesc;
                                drSalesInv.ProdConv1 = dr.ProdConv1;
                                drSalesInv.MrpUnit = dr.MRPSaleRateUnit;
                                drSalesInv.MrpUnitDesc = dr.MRPSaleRateUnitDesc;
                                drSalesInv.Rate = blGetRate(drSalesInv);

                                drSalesInv.Remarks = strRemarks;
                                // Example with ProdConv1 1: a shortage of -15 against lots holding
                                // 10 and 8. The first lot fails this test, so the else branch sets
                                // PQtyUnit2 to -5 and books Qty -10 with ActualStock 0. The second
                                // lot passes, booking Qty -5, ActualStock 3 and Shortage 5.
                                if (Math.Abs(PQtyUnit2) <= dr.CurStockUnit2)
                                {
                                    drSalesInv.Qty = drSalesInv.QtyUnit == '2' ? PQtyUnit2 : (PQtyUnit2 / drSalesInv.ProdConv1);
                                    CurStock = dr.CurStockUnit2 - Math.Abs(PQtyUnit2);
                                    drSalesInv.ActualStock = drSalesInv.QtyUnit == '2' ? CurStock : (CurStock / drSalesInv.ProdConv1);
                                    drSalesInv.Shortage = Math.Abs(drSalesInv.ActualStock - (drSalesInv.QtyUnit == '2' ? Math.Round(Convert.ToDecimal(drSalesInv.CurrQty) * drSalesInv.ProdConv1, 0) : Convert.ToDecimal(drSalesInv.CurrQty)));
                                    drSalesInv.Surplus = 0;
                                    dsInvoice.Detail.AddRow(drSalesInv);
                                    // Once the shortage is used up PQtyUnit2 is 0, so every later
                                    // lot with stock still passes the test and gets a row with Qty
                                    // 0 and ActualStock equal to its stock.
                                    PQtyUnit2 = 0;
                                }
                                else
                                {
                                    // Adding the lot's stock moves the negative remainder toward
                                    // zero, and a row is added only while the remainder stays
                                    // negative.
                                    PQtyUnit2 += dr.CurStockUnit2;
                                    if (PQtyUnit2 < 0)
                                    {
                                        drSalesInv.Qty = drSalesInv.QtyUnit == '2' ? (-1 * dr.CurStockUnit2) : (-1 * dr.CurStockUnit2) / dr.ProdConv1;
                                        drSalesInv.ActualStock = 0;
                                        drSalesInv.Shortage = Math.Abs(Convert.ToDecimal(drSalesInv.Qty));
                                        drSalesInv.Surplus = 0;
                                        dsInvoice.Detail.AddRow(drSalesInv);
                                    }
                                }
                                blCalculateExpression(drSalesInv, TranType);
                            }
                        }
                    }
                    else // means approval for product
                    {
                        // Count sets how many trailing lots the Qty 0 listing below skips. With 2
                        // it leaves out the last lot, which already carries a row; with 1 it lists
                        // every lot.
                        int Count = 2;
                        // Lots with negative stock absorb the surplus first, in the order they
                        // appear in dsProduct.Lot.
                        if (dsProduct.Lot.Select("CurStock<0").Length != 0) // to shrtage context
                        {
                            drDetail.ModeForm = 2;
                            foreach (drLot dr in dsProduct.Lot)
                            {
                                if (PQtyUnit2 > 0 && (dr.CurStock < 0))
                                {
                                    dr.CurStockUnit2 = Math.Round(dr.CurStock * dr.ProdConv1, 0); // convert to unit 2
                                    drDetail drSalesInv = dsInvoice.Detail.GetNewRow();
                                    var flexiRow = drSalesInv.SrNo;
                                    SystemClass.General.CopyItemArray(drDetail, drSalesInv);
                                    drSalesInv.ModeForm = 0;
                                    drSalesInv.SrNo = flexiRow;
                                    drSalesInv.CurrQty = dr.CurStock;
                                    drSalesInv.ProdConv1 = dr.ProdConv1;
                                    drSalesInv.Stock = ((bool)drDetail.SellLoose ? dr.CurStockUnit2 : dr.CurStock);  // for backword compatibiality bool will automatically change to 0 and 1
                                    drSalesInv.FKLotID = dr.PKLotID;
                                    drSalesInv.MRP = dr.MRP;
                                    drSalesInv.MRPToPrint = dr.MRP;
                                    drSalesInv.SaleRate = dr.SaleRate;
                                    drSalesInv.TradeRate = dr.TradeRate;
                                    drSalesInv.DistributionRate = dr.DistributionRate;
                                    drSalesInv.CostRate = dr.CostRate;
                                    drSalesInv.PurchaseRate = dr.PurchaseRate;
                                    drSalesInv.SuggestedRate = dr.SuggestedRate;
                                    drSalesInv.RateUnit = TranType == 'P' ? GeneralClass.BrironexConvert.ToChar(dr.PurchaseRateUnit) : GeneralClass.BrironexConvert.ToChar(dr.MRPSaleRateUnit);
                                    drSalesInv.RateUnitDesc = dr.PurRateUnitDesc;
                                    drSalesInv.ProdConv1 = dr.ProdConv1;
                                    drSalesInv.MrpUnit = dr.MRPSaleRateUnit;
                                    drSalesInv.MrpUnitDesc = dr.MRPSaleRateUnitDesc;
                                    drSalesInv.Rate = blGetRate(drSalesInv);
                                    drSalesInv.Remarks = strRemarks;

                                    // Example with ProdConv1 1: a surplus of 12 against lots at -5
                                    // and -4 books Qty 5, then Qty 4, leaving PQtyUnit2 at 3.
                                    if (PQtyUnit2 > Math.Abs(dr.CurStockUnit2))
                                    {
                                        drSalesInv.Qty = drSalesInv.QtyUnit == '2' ? Math.Abs(dr.CurStockUnit2) : Math.Abs(dr.CurStock);
                                        drSalesInv.ActualStock = 0;
                                        drSalesInv.Shortage = 0;
                                        drSalesInv.Surplus = Math.Abs(dr.CurStock);
                                        PQtyUnit2 -= Math.Abs(dr.CurStockUnit2);
                                    }
                                    else
                                    {

                                        drSalesInv.Qty = drSalesInv.QtyUnit == '2' ? PQtyUnit2 : PQtyUnit2 / dr.ProdConv1;
                                        drSalesInv.ActualStock = 0;
                                        drSalesInv.Shortage = 0;
                                        drSalesInv.Surplus = PQtyUnit2 / dr.ProdConv1;
                                        PQtyUnit2 = 0;
                                    }
                                    dsInvoice.Detail.AddRow(drSalesInv);
                                    blCalculateExpression(drSalesInv, TranType);
                                }
                            }
                            // Any surplus the negative lots cannot absorb is booked on the last
                            // lot and raises its ActualStock. For example, in the first unit with
                            // ProdConv1 1, a remainder of 3 on a lot of stock 6 gives ActualStock
                            // 9. If nothing remains, Count becomes 1.
                            if (PQtyUnit2 > 0)
                            {
                                drLot oldlot = dsProduct.Lot[dsProduct.Lot.Count - 1];
                                drDetail drSalesInvold = dsInvoice.Detail.GetNewRow();
                                var flexiRow = drSalesInvold.SrNo;
                                SystemClass.General.CopyItemArray(drDetail, drSalesInvold);
                                drSalesInvold.ModeForm = 0;
                                drSalesInvold.SrNo = flexiRow;
                                drSalesInvold.CurrQty = oldlot.CurStock;
                                drSalesInvold.ProdConv1 = oldlot.ProdConv1;
                                drSalesInvold.Stock = ((bool)drDetail.SellLoose ? oldlot.CurStockUnit2 : oldlot.CurStock);  // for backword compatibiality bool will automatically change to 0 and 1
                                drSalesInvold.FKLotID = oldlot.PKLotID;
                                drSalesInvold.MRP = oldlot.MRP;
                                drSalesInvold.MRPToPrint = oldlot.MRP;
                                drSalesInvold.SaleRate = oldlot.SaleRate;
                                drSalesInvold.TradeRate = oldlot.TradeRate;
                                drSalesInvold.DistributionRate = oldlot.DistributionRate;
                                drSalesInvold.CostRate = oldlot.CostRate;
                                drSalesInvold.PurchaseRate = oldlot.PurchaseRate;
                                drSalesInvold.SuggestedRate = oldlot.SuggestedRate;
                                drSalesInvold.RateUnit = TranType == 'P' ? GeneralClass.BrironexConvert.ToChar(oldlot.PurchaseRateUnit) : GeneralClass.BrironexConvert.ToChar(oldlot.MRPSaleRateUnit);
                                drSalesInvold.RateUnitDesc = oldlot.PurRateUnitDesc;
                                drSalesInvold.ProdConv1 = oldlot.ProdConv1;
                                drSalesInvold.MrpUnit = oldlot.MRPSaleRateUnit;
                                drSalesInvold.MrpUnitDesc = oldlot.MRPSaleRateUnitDesc;
                                drSalesInvold.Rate = blGetRate(drSalesInvold);
                                drSalesInvold.Remarks = strRemarks;
                                drSalesInvold.Qty = drSalesInvold.QtyUnit == '2' ? PQtyUnit2 : PQtyUnit2 / oldlot.ProdConv1;
                                drSalesInvold.ActualStock = drSalesInvold.QtyUnit == '2' ? oldlot.CurStockUnit2 + PQtyUnit2 : oldlot.CurStock + PQtyUnit2 / oldlot.ProdConv1;
                                drSalesInvold.Shortage = 0;
                                drSalesInvold.Surplus = PQtyUnit2 / oldlot.ProdConv1;
                                dsInvoice.Detail.AddRow(drSalesInvold);
                                PQtyUnit2 = 0;
                                blCalculateExpression(drSalesInvold, TranType);
                            }
                            else Count = 1;
                        }
                        else
                        {
                            // With no negative lots, the original row itself is moved to the last
                            // lot rather than copied, and it keeps its Qty. Its ActualStock
                            // becomes that lot's stock plus the row's existing Surplus.
                            drLot lot = dsProduct.Lot[dsProduct.Lot.Count - 1];
                            drDetail recvDetail = drDetail;
                            recvDetail.CurrQty = lot.CurStock;
                            recvDetail.ProdConv1 = lot.ProdConv1;
                            recvDetail.Stock = ((bool)drDetail.SellLoose ? lot.CurStockUnit2 : lot.CurStock);  // for backword compatibiality bool will automatically change to 0 and 1
                            recvDetail.FKLotID = lot.PKLotID;
                            recvDetail.ActualStock = (drDetail.QtyUnit == '2' ? lot.CurStockUnit2 : lot.CurStock) + drDetail.Surplus;
                            recvDetail.Remarks = strRemarks;
                        }
                        // Each remaining lot with positive stock gets a row with Qty 0 and
                        // ActualStock equal to its stock; lots with zero or negative stock get no
                        // row here.
                        for (int i = 0; i <= dsProduct.Lot.Count - Count; i++)
                        {
                            drLot dr = dsProduct.Lot[i];
                            if (dr.CurStock > 0)
                            {
                                dr.CurStockUnit2 = Math.Round(dr.CurStock * dr.ProdConv1, 0); // convert to unit 2
                                drDetail drSalesInv = dsInvoice.Detail.GetNewRow();
                                var flexiRow = drSalesInv.SrNo;
                                SystemClass.General.CopyItemArray(drDetail, drSalesInv);
                                drSalesInv.ModeForm = 0;
                                drSalesInv.SrNo = flexiRow;
                                drSalesInv.CurrQty = dr.CurStock;
                                drSalesInv.ProdConv1 = dr.ProdConv1;
                                drSalesInv.Stock = ((bool)drDetail.SellLoose ? dr.CurStockUnit2 : dr.CurStock);  // for backword compatibiality bool will automatically change to 0 and 1
                                drSalesInv.FKLotID = dr.PKLotID;
                                drSalesInv.ActualStock = ((bool)drDetail.SellLoose ? dr.CurStockUnit2 : dr.CurStock);  // Actual Stock is equal to Lot stock
                                drSalesInv.Shortage = 0;
                                drSalesInv.Surplus = 0;
                                drSalesInv.Qty = 0;
                                drSalesInv.Remarks = strRemarks;
                                dsInvoice.Detail.AddRow(drSalesInv);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Draft rows keep their lot and only Remarks is rebuilt; the barcode variant ends with
            // the SKU number and a "~SKU" suffix.
            if (BrironexConvert.ToBoolean(drDetail.BarcodeScaned)) // special case of the mobile retailer has barcode added products
                drDetail.Remarks = "SKU Stock : " + BrironexConvert.RoundQty(drDetail.CurrQty, objSystemDef.NumberFormat) + " " + drDetail.Unit1 + ", Actual Stock :" + BrironexConvert.RoundQty(drDetail["ActualStock"]).ToString() + " " + drDetail.QtyUnitDesc + " SKU:" + BrironexConvert.ToLong(drDetail.Barcode).ToString() + "~SKU";
            else
                drDetail.Remarks = "Product Stock : " + BrironexConvert.RoundQty(drDetail.CurrQty, objSystemDef.NumberFormat) + " " + drDetail.Unit1 + ", Actual Stock :" + BrironexConvert.RoundQty(drDetail["ActualStock"]).ToString() + " " + drDetail.QtyUnitDesc;
        }
        return true;
    }

    /// <summary>
    /// Loads the lots of one product and location into dsProduct's ProdLot_Dtl table through
    /// uspShrtSurpGetProdDtl, passing IsShortage and the barcode, which is 0 when none was scanned.
    /// The table is cleared first, so after the call it holds only this call's rows.
    /// </summary>
    public void blShortSurpAdjusGetData(DataSet dsProduct, long prodID, long LocationID, bool IsShortage, long Barcode)
    {
        dsProduct.Tables["ProdLot_Dtl"].Clear();
        string[] sP = { "ProdID", "LocationID", "IsShortage", "Barcode" };
        object[] oP = { prodID, LocationID, IsShortage, Barcode };
        SystemClass.GlobalConnection.GetDataTable(dsProduct.Tables["ProdLot_Dtl"], "uspShrtSurpGetProdDtl", sP, oP, ConnectionString);
    }

    #endregion

}
