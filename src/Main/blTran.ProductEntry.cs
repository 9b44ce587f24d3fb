/*
 * Handles product entry on invoice detail rows: finding a product by ID or barcode into the shared
 * dsProduct set, copying it onto a drDetail row, and checking stock and expiry on outgoing sales
 * rows. The lookup methods fill dsProduct and the blSetProductDetails methods read it back, so a
 * lookup must run before the copy. The blGetSetProductDetails methods chain these two steps. Every
 * path that sets a product works on shared class state: dsInvoice (whose Transaction[0] most steps
 * read), dsProduct, objSystemDef, TranAlias, StockFlag and ExtraFlag. On return rows SetStockFlag
 * runs before the row's StockFlag is read to decide the IsGlobal lookup scope.
 */
using System;
using System.Data;
using System.Linq;
using Variables = GeneralClass.Constants;
using BrironexDataControls;
using BL;
using GeneralClass;
using BrironexDataControls.DataSets;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        /// <summary>
        /// Returns an empty string when the row passes, otherwise a message from GlobalError. Only
        /// sales rows (SINV or SPSL) that are outgoing ('O'), have a lot, a positive TotalQty and
        /// FKLinkedProdID of at least zero are checked.
        /// </summary>
        private string CheckStock(drDetail drInvoice)
        {
            string strMessage = "";
            if (TranAlias == "SINV" || TranAlias == "SPSL")
            {
                if ((char)drInvoice["StockFlag"] == 'O' && drInvoice.FKLotID > 0 && (decimal)drInvoice["TotalQty"] > 0 && drInvoice.FKLinkedProdID >= 0)
                {
                    // Stock is fetched again only for rows in Add mode; other rows keep the
                    // SKUStock and CurrQty values they already hold.
                    if ((int)drInvoice["ModeForm"] == (int)Variables.Modeform.Add)
                    {
                        string[] FParam = { "FKProdID", "Barcode", "FKLocationID" };
                        object[] OValue = { drInvoice["FKProdID"], drInvoice["Barcode"], drInvoice["FKLocationID"] };
                        // The procedure's first result table gives SKUStock and the second gives
                        // CurStock, which is stored in the row's CurrQty column.
                        DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetSKUStock", FParam, OValue, ConnectionString);
                        if (ds != null && ds.Tables.Count > 0)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // A DBNull result leaves the row's existing value in place.
                                if (ds.Tables[0].Rows[0]["SKUStock"] != DBNull.Value)
                                {
                                    drInvoice["SKUStock"] = ds.Tables[0].Rows[0]["SKUStock"];
                                }
                            }
                            if (ds.Tables[1].Rows.Count > 0)
                            {
                                if (ds.Tables[1].Rows[0]["CurStock"] != DBNull.Value)
                                {
                                    drInvoice["CurrQty"] = ds.Tables[1].Rows[0]["CurStock"];
                                }
                            }
                        }
                    }

                    // The quantity limit applies only when negative stock is not allowed in the
                    // system settings.
                    if (!objSystemDef.NegStock)
                    {
                        if (objSystemDef.AutoIssueAvaliableStk)
                        {


                            // The row's pTotalQty is added to both stock figures, and the larger
                            // sum is the limit. Example: TotalQty 12, CurrQty 5, SKUStock 8,
                            // pTotalQty 3 gives max(8, 11) = 11, so 12 fails and the message shows
                            // 11 rounded by NumberFormat.
                            if ((decimal)drInvoice["TotalQty"] > Math.Max((decimal)drInvoice["CurrQty"] + (decimal)drInvoice["pTotalQty"], (decimal)drInvoice["SKUStock"] + (decimal)drInvoice["pTotalQty"]))
                            {
                                strMessage = SystemClass.GlobalError.GetMessage("StkNotAvl", GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.RoundQty(Math.Max((decimal)drInvoice["CurrQty"] + (decimal)drInvoice["pTotalQty"], (decimal)drInvoice["SKUStock"] + (decimal)drInvoice["pTotalQty"]), objSystemDef.NumberFormat)));
                            }
                        }
                        else
                        {
                            // Without auto issue, only SKUStock plus pTotalQty counts. With
                            // SKUStock 8 and pTotalQty 3, any TotalQty above 11 fails.
                            if ((decimal)drInvoice["TotalQty"] > (decimal)drInvoice["SKUStock"] + (decimal)drInvoice["pTotalQty"])
                            {
                                strMessage = SystemClass.GlobalError.GetMessage("StkNotAvl", GeneralClass.BrironexConvert.ToString(GeneralClass.BrironexConvert.RoundQty((decimal)drInvoice["SKUStock"] + (decimal)drInvoice["pTotalQty"], objSystemDef.NumberFormat)));
                            }
                        }
                    }
                    // The expiry check runs after the stock checks and assigns rather than
                    // appends, so a near-expiry message replaces any stock message.
                    if ((bool)drInvoice["IsExpiryApplied"] && drInvoice["ExpiryDate"] != DBNull.Value)
                    {
                        // Near expiry means entry date plus NoOfDaysNearExp falls on or after the
                        // expiry date. Example: an entry on the 1st with 30 days flags any lot
                        // expiring on or before the 31st.
                        if ((dsInvoice.Transaction[0].EntryDate.AddDays(objSystemDef.NoOfDaysNearExp)).Date >= GeneralClass.BrironexConvert.ToDateTime(drInvoice["ExpiryDate"]).Date)
                        {
                            strMessage = SystemClass.GlobalError.GetMessage("NearExp");
                        }
                    }
                }
            }
            return strMessage;
        }

        /// <summary>
        /// Sets a product on a row through blSetProductByBarcode and returns its messages.
        /// RemainSameCol and MoveToNext are set by that call and passed back to the caller. They
        /// decide whether the row is kept and totals refreshed, or reset to a different product.
        /// </summary>
        private string SetProductBeforeUpdate(drDetail drInvoice, long FKProdID, string BarcodeText, bool IsReturn, ref bool RemainSameCol, ref bool MoveToNext, long FKVendorID = 0, bool ProdVendorWise = false)
        {
            string strMessage = "";
            dtDetail dtInvoiceDetail = drInvoice.dtDetail;
            // Only a row that already holds a product has its lot cleared. A virtual parent row
            // (FKLinkedProdID -1) also has its linked child rows marked Delete.
            if ((long)drInvoice["FKProdID"] > 0)
            {
                drInvoice["FKLotID"] = 0;
                if ((bool)drInvoice["IsVirtual"])
                {
                    if (drInvoice.FKLinkedProdID == -1)
                    {
                        drDetail[] drProds = dtInvoiceDetail.GetSelectedRows("FKLinkedProdID = " + (long)drInvoice["FKProdID"]);
                        foreach (drDetail dr in drProds)
                        {
                            dr["ModeForm"] = Variables.Modeform.Delete;
                        }
                    }
                }
            }
            // SetStockFlag must run before IsGlobal is computed, because IsGlobal reads the row's
            // StockFlag.
            if (IsReturn)
            {
                SetStockFlag(drInvoice, IsReturn);
            }
            // IsGlobal is true when the row is not outgoing or 'A', or when the class StockFlag is
            // 'A' and ExtraFlag is not 'H'. The same rule is repeated in both blGetProductDetails
            // overloads, so changes must be made in all three places.
            bool IsGlobal = !((char)drInvoice["StockFlag"] == 'O' || (char)drInvoice["StockFlag"] == 'A') || (StockFlag == 'A' && ExtraFlag != 'H') ? true : false;
            // Price-difference returns on purchase-return aliases, and rows with a negative
            // location, always use the global lookup.
            if ((char)drInvoice["StockFlag"] == 'O' && (TranAlias == "PRTN" || TranAlias == "PDRN" || TranAlias == "PCRN") && (long)drInvoice["ReturnTypeID"] == objReturnTypes.PriceDiffID)
            {
                IsGlobal = true;
            }
            else if ((long)drInvoice["FKLocationID"] < 0)
            {
                IsGlobal = true;
            }
            strMessage += blSetProductByBarcode(dsProduct, dsInvoice, drInvoice, BarcodeText, FKProdID, ref RemainSameCol, TranType,
                IsGlobal, dtInvoiceDetail, objSystemDef.ItemByBarcode, ref MoveToNext, FKVendorID, ProdVendorWise);
            // This branch keeps the row and refreshes derived data: virtual products, unique IDs
            // and grid totals.
            if (RemainSameCol)
            {
                if ((bool)drInvoice["IsVirtual"])
                {
                    long ProdID = (long)drInvoice["FKProdID"];
                    // Only the first non-deleted virtual row for the same product and return type
                    // is recalculated, from its Qty column.
                    drDetail[] drProds = dtInvoiceDetail.GetSelectedRows("Isnull(ReturnTypeID,0)=" + GeneralClass.BrironexConvert.ToInt64(drInvoice["ReturnTypeID"])
                        + " And ModeForm <>" + (int)Variables.Modeform.Delete + "  And Isnull(IsVirtual,0)=1 And FKProdID = " + ProdID);

                    if (drProds.Length >= 1)
                    {
                        blCalculateExpression(drProds[0], TranType);
                        blSetVirtualProduct(drProds[0], "Qty", IsReturn);
                    }
                }
                // Unique IDs are merged into the invoice only when the transaction is not in
                // SingleUniqueID mode. In that mode blSetProductDetails writes the ID onto the row
                // itself.
                if (dsProduct.ProdUniqueMas.Count > 0 && !dsInvoice.Transaction[0].SingleUniqueID)
                {
                    drDetail[] dr = dtInvoiceDetail.GetSelectedRows("ModeForm <>" + (int)Variables.Modeform.Delete + " And IsUniqueIDApplied=1 And FKProdID = "
                        + dsProduct.ProdUniqueMas[0].FKProdID + " And FKLotID=" + dsProduct.ProdUniqueMas[0].FKLotID);
                    if (dr.Length != 0)
                    {
                        // Return rows go to ProdUniqueMasReturn and other rows to ProdUniqueMas.
                        // PKProdUniqueID is checked first so the same unit is not merged twice.
                        if ((char)dr[0]["StockFlag"] == 'O' || (char)dr[0]["StockFlag"] == 'A')
                        {
                            if (IsReturn)
                            {
                                drProdUnique[] drD = dsInvoice.ProdUniqueMasReturn.GetSelectedRows("PKProdUniqueID=" + dsProduct.ProdUniqueMas[0].PKProdUniqueID);
                                if (drD.Length == 0)
                                {
                                    dsInvoice.ProdUniqueMasReturn.Merge(dsProduct.ProdUniqueMas);
                                }
                            }
                            else
                            {
                                drProdUnique[] drD = dsInvoice.ProdUniqueMas.GetSelectedRows("PKProdUniqueID=" + dsProduct.ProdUniqueMas[0].PKProdUniqueID);
                                if (drD.Length == 0)
                                {
                                    dsInvoice.ProdUniqueMas.Merge(dsProduct.ProdUniqueMas);
                                }
                            }
                        }
                    }
                    // dsProduct is cleared here only when unique IDs were found, so later lookups
                    // do not see this product's units.
                    dsProduct.Clear();
                }
                blSetTotalForGrid();
                // When the entry should not move on, the product and display name are cleared,
                // then CancelEdit is called on the row.
                if (!MoveToNext)
                {
                    drInvoice["NameToDisplay"] = "";
                    drInvoice["FKProdID"] = 0;
                    drInvoice.CancelEdit();
                }
            }
            else
            {
                // This branch runs when the row's product differs from the one loaded in
                // dsProduct. Linked rows at the same location with CauseOfVirtual 0 are marked
                // Delete. Scheme, free and discount fields are zeroed, then quantity and
                // expressions are recalculated.
                if ((long)drInvoice["FKProdID"] > 0 && dsProduct != null && dsProduct.Product.Count > 0 && dsProduct.Product[0].PKID != (long)drInvoice["FKProdID"])
                {
                    drDetail[] drInvoice1 = dsInvoice.Detail.GetSelectedRows("FKLinkedProdID = " + (long)drInvoice["FKProdID"] + "And " +
                        "ModeForm <>" + (int)Variables.Modeform.Delete + " And IsNull(FKLocationID,0)=" + (long)drInvoice["FKLocationID"] + " And CauseOfVirtual=0");
                    foreach (drDetail dr1 in drInvoice1)
                    {
                        dr1["ModeForm"] = Variables.Modeform.Delete;
                    }
                    drInvoice["FreeQty"] = 0;
                    drInvoice["Scheme"] = "";
                    drInvoice["Charged"] = 0;
                    drInvoice["Free"] = 0;
                    drInvoice["TradeDisc"] = 0;
                    drInvoice["SchemeDisc"] = 0;
                    drInvoice["LotDisc"] = 0;
                    drInvoice["PromoDtl"] = "";
                    blCalculateQty(drInvoice);
                    blCalculateExpression(drInvoice, TranType);
                }

            }
            return strMessage;
        }
        /// <summary>
        /// Fills dsProduct only and does not touch the row. With a transaction row, the lookup uses
        /// the computed IsGlobal, the entry date, the transaction's location and the shelf-expiry
        /// flag. Without one, it uses a local scope, the current time and the row's own location.
        /// </summary>
        public void blGetProductDetails(string NameToDisplay, drDetail drInvoice, bool IsReturn, bool AllowNearExp = true)
        {
            if (dsInvoice.Transaction.Rows.Count > 0)
            {
                drTransaction drTran = dsInvoice.Transaction[0];
                bool IsGlobal = !((char)drInvoice["StockFlag"] == 'O' || (char)drInvoice["StockFlag"] == 'A') || (StockFlag == 'A' && ExtraFlag != 'H') ? true : false;
                if ((char)drInvoice["StockFlag"] == 'O' && (TranAlias == "PRTN" || TranAlias == "PDRN" || TranAlias == "PCRN") && (long)drInvoice["ReturnTypeID"] == objReturnTypes.PriceDiffID)
                {
                    IsGlobal = true;
                }
                else if ((long)drInvoice["FKLocationID"] < 0)
                {
                    IsGlobal = true;
                }
                // bShelfExp is set only for a positive ReturnTypeID equal to the shelf-expiry
                // return type.
                bool bShelfExp = false;
                if (GeneralClass.BrironexConvert.ToInt64(drInvoice["ReturnTypeID"]) > 0)
                {
                    if ((long)drInvoice["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
                        bShelfExp = true;
                }
                objblProduct.blGetProductByBarcode(dsProduct, NameToDisplay, (long)drInvoice["FKLocationID"], (long)drInvoice["FKProdID"], drInvoice.FKLotID,
                     IsGlobal, drTran.EntryDate, drTran.FKLocationID, false, TranAlias, bShelfExp , true);
            }
            else
            {
                objblProduct.blGetProductByBarcode(dsProduct, NameToDisplay, (long)drInvoice["FKLocationID"], (long)drInvoice["FKProdID"], drInvoice.FKLotID,
                    false, System.DateTime.Now, (long)drInvoice["FKLocationID"], false, TranAlias, false, true);
            }
        }

        /// <summary>
        /// Copies the product loaded in dsProduct onto the row and then finishes the row: lot,
        /// unique IDs, an optional new blank row, units, rate, discount, expressions and totals. It
        /// reads dsInvoice.Transaction[0], so a transaction row must exist. Nothing after the copy
        /// runs if the inner blSetProductDetails returns false.
        /// </summary>
        public void blSetProductDetails(drDetail drInvoice, bool IsReturn, long LotID, bool SetTotal = true, bool IsAuto = false,
            string ColumnName = "", bool IsFromImport = false, bool CalcExpr = true, bool AddNewRow = true)
        {
            drTransaction drTran = dsInvoice.Transaction[0];
            if (IsReturn)
            {
                SetStockFlag(drInvoice, IsReturn);
            }
            // Return rows pass a trade discount of 0 and the system SchemeDiscType. Other rows
            // pass the stored prevTradeDisc and pSchemeDiscType.
            if (blSetProductDetails(dsProduct, drInvoice, TranType, drTran.FKTaxID, drTran.TaxCode, IsReturn? 0 : prevTradeDisc, IsReturn? objSystemDef.SchemeDiscType : pSchemeDiscType, IsReturn, IsAuto, ColumnName))
            {
                // SetStockFlag runs again after the copy, so the row's StockFlag is set for the
                // lot and unique-ID steps below.
                if (IsReturn)
                {
                    SetStockFlag(drInvoice, IsReturn);
                }
                // A lot is applied only when LotID is positive and that PKLotID exists in
                // dsProduct.Batch; otherwise the copied data stands.
                if (LotID > 0)
                {
                    drBatch[] dr = dsProduct.Batch.GetSelectedRows("PKLotID=" + LotID);
                    if (dr.Length != 0)
                    {
                        blSetLotInfo(drInvoice, dr[0], true, "FKLotID", SetTotal, true);
                    }
                }
                // Unique IDs already tied to this row's SrNo are released before new ones are
                // attached. Inward rows match on InTrnSrNo or RefInTrnSrNo, outward rows on
                // OutTrnSrNo or RefOutTrnSrNo. Rows with any other flag release nothing.
                string strWhere = "";
                if ((char)drInvoice["StockFlag"] == 'I')
                {
                    strWhere= "((IsNull(InTrnSrNo,0) = "+ drInvoice["SrNo"] + " And IsNull(RefInTrnSrNo,0)=0) OR (IsNull(RefInTrnSrNo,0) = "+drInvoice["SrNo"] + " )) AND ModeForm <> " + (long)Variables.Modeform.Delete
                        + " And (Sold=True Or Sold is null)";
                }
                else if ((char)drInvoice["StockFlag"] == 'O')
                {
                    strWhere = "((OutTrnSrNo = " + drInvoice["SrNo"] + " And IsNull(RefOutTrnSrNo,0)=0) OR (RefOutTrnSrNo = " + drInvoice["SrNo"] + " )) AND ModeForm <> "
                        + (long)Variables.Modeform.Delete + " And (Sold=True Or Sold is null)";
                }
                if (strWhere != string.Empty)
                {
                    drProdUnique[] dr;
                    if (IsReturn)
                    {
                        dr = dsInvoice.ProdUniqueMasReturn.GetSelectedRows(strWhere);
                    }
                    else
                    {
                        dr = dsInvoice.ProdUniqueMas.GetSelectedRows(strWhere);
                    }
                    if (dr.Length != 0)
                    {
                        foreach (drProdUnique drU in dr)
                        {
                            // Released units are marked unsold and set to AddInBTran.
                            drU.Sold = false;
                            drU.ModeForm = (int)Variables.Modeform.AddInBTran;
                        }
                    }
                }
                if ((char)drInvoice["StockFlag"] == 'O' || (char)drInvoice["StockFlag"] == 'A')
                {
                    if (dsProduct.ProdUniqueMas.Count > 0)
                    {
                        // In SingleUniqueID mode the first unit found is stored on the row, and
                        // its lot replaces the row's lot.
                        if (dsInvoice.Transaction[0].SingleUniqueID)
                        {
                            drInvoice["PKProdUniqueID"] = dsProduct.ProdUniqueMas[0].PKProdUniqueID;
                            drInvoice["UniqueID"] = dsProduct.ProdUniqueMas[0].UniqueID;
                            drInvoice.FKLotID = dsProduct.ProdUniqueMas[0].FKLotID;

                        }
                        else
                        {
                            if (IsReturn)
                            {
                                drProdUnique[] drI = dsInvoice.ProdUniqueMasReturn.GetSelectedRows("PKProdUniqueID=" + dsProduct.ProdUniqueMas[0].PKProdUniqueID);
                                if (drI.Length == 0)
                                {
                                    // Before merging, the unit is stamped with this row's SrNo and
                                    // ID so the release filter above can find it on the next
                                    // product change.
                                    dsProduct.ProdUniqueMas[0].OutTrnSrNo = (long)drInvoice["SrNo"];
                                    dsProduct.ProdUniqueMas[0].OutTrnID = (long)drInvoice["ID"];
                                    dsInvoice.ProdUniqueMasReturn.Merge(dsProduct.ProdUniqueMas);
                                }

                            }
                            else
                            {
                                drProdUnique[] drI = dsInvoice.ProdUniqueMas.GetSelectedRows("PKProdUniqueID=" + dsProduct.ProdUniqueMas[0].PKProdUniqueID);
                                if (drI.Length == 0)
                                {
                                    dsProduct.ProdUniqueMas[0].OutTrnSrNo = (long)drInvoice["SrNo"];
                                    dsProduct.ProdUniqueMas[0].OutTrnID = (long)drInvoice["ID"];
                                    dsInvoice.ProdUniqueMas.Merge(dsProduct.ProdUniqueMas);
                                }
                            }
                        }
                    }
                }
                // A blank row is appended only for interactive entry (AddNewRow set and not an
                // import). It also needs a loaded lot, list option 'A', or a scanned barcode.
                if (AddNewRow)
                {
                    if (!IsFromImport)
                    {
                        if (dsProduct.Lot.Count > 0 || objSystemDef.ProdListOptOn == 'A' || (bool)drInvoice["BarcodeScaned"])
                        {
                            // Under list option 'A' the transaction's DefQty must also be set.
                            // Unique-ID rows add a new row only when they are outgoing or 'A' and
                            // a unit was found.
                            if (objSystemDef.ProdListOptOn == 'A')
                            {
                                if (dsInvoice.Transaction[0].DefQty)
                                {
                                    if (!(bool)drInvoice["IsUniqueIDApplied"])
                                    {
                                        drDetail drI = (drDetail)drInvoice.dtDetail.GetNewRow();
                                        drInvoice.Table.Rows.Add(drI);
                                    }
                                    else if ((char)drInvoice["StockFlag"] == 'O' || (char)drInvoice["StockFlag"] == 'A')
                                    {
                                        if (dsProduct.ProdUniqueMas.Count > 0)
                                        {
                                            drDetail drI = (drDetail)drInvoice.dtDetail.GetNewRow();
                                            drInvoice.Table.Rows.Add(drI);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!(bool)drInvoice["IsUniqueIDApplied"])
                                {
                                    drDetail drI = (drDetail)drInvoice.dtDetail.GetNewRow();
                                    drInvoice.Table.Rows.Add(drI);
                                }
                                else if ((char)drInvoice["StockFlag"] == 'O' || (char)drInvoice["StockFlag"] == 'A')
                                {
                                    if (dsProduct.ProdUniqueMas.Count > 0)
                                    {
                                        drDetail drI = (drDetail)drInvoice.dtDetail.GetNewRow();
                                        drInvoice.Table.Rows.Add(drI);
                                    }
                                }
                            }
                        }
                    }
                }
                // The first three unit entries are fixed strings; the rest come from the system
                // settings.
                string[] Units = new string[] { "Unit1", "Unit2", "0", objSystemDef.Unit4, objSystemDef.Unit5, objSystemDef.Unit6, objSystemDef.Unit7, objSystemDef.Unit8, objSystemDef.Unit9 };
                blSetUnitDesc(Units, drInvoice);
                if (objSystemDef.RateOnColourBasis)
                {
                    // Color holds "RateFactor:" with the rate-unit factor padded to 20 characters,
                    // then a comma and the MRP-unit factor. A factor of "12" gives
                    // "RateFactor:12", 18 spaces, then ",".
                    drInvoice["Color"] = "RateFactor:" + GetRateFactor((char)drInvoice["RateUnit"], (string)drInvoice["CaseLot"]).PadRight(20, ' ') + "," +
                        GetRateFactor((char)drInvoice["MRPUnit"], (string)drInvoice["CaseLot"]);
                    drInvoice["ColorToPrint"] = drInvoice["Color"];
                }
                drInvoice["Rate"] = blGetRate(drInvoice);
                // The discount is applied only for a positive Qty, so a zero-quantity row keeps
                // its copied discount fields.
                if ((decimal)drInvoice["Qty"] > 0)
                {
                    blSetDiscount(drInvoice, IsReturn, SetTotal);
                }
                if (CalcExpr) blCalculateExpression(drInvoice, TranType);
                if (TranAlias == "PINV" || TranAlias=="PPSL")
                {
                    // Only the two FOB freight types add the transaction freight to the rate; any
                    // other type passes 0.
                    decimal FreightAmt = (dsInvoice.Transaction[0].FreightType == "FOB_To_Pay" || dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)") ? dsInvoice.Transaction[0].FreightAmt : 0.00M;
                    // Branch composition applies when it is on and the entry date falls between
                    // the start and end dates. A DateTime.MinValue start or end date removes that
                    // bound.
                    bool IsBranchComposition = ((objSystemDef.BranchComposition) && (objSystemDef.BranchCompIDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.BranchCompIDate) &&
                        (objSystemDef.BranchCompVDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date <= objSystemDef.BranchCompVDate));
                    blCalculateRate(drInvoice, dsInvoice.Transaction[0].CashDiscAmt, FreightAmt, IsBranchComposition, "NameToDisplay");
                }
                if (SetTotal)
                {
                    blSetTotalForGrid();
                }
            }
        }

        /// <summary>
        /// Looks up the row's product and copies it onto the row. If none is found, FKProdID is set
        /// to 0 and nothing else changes. A blank transaction row is created when there is none,
        /// because blSetProductDetails reads Transaction[0]. The lookup has already run by then, so
        /// it used the no-transaction path with the current time and the row's location.
        /// </summary>
        public void blGetSetProductDetails(drDetail drInv, bool IsReturn, bool SetTotal = true, bool IsAuto = false, bool IsFromImport = false,
            bool CalcExpr = true, bool AllowNearExp = true)
        {
            if (IsReturn)
            {
                SetStockFlag(drInv, IsReturn);
            }
            blGetProductDetails("", drInv, IsReturn, AllowNearExp);
            if (dsProduct.Product.Count > 0)
            {
                if (dsInvoice.Transaction.Rows.Count == 0)
                {
                    drTransaction drNew = (drTransaction)dsInvoice.Transaction.GetNewRow();
                    dsInvoice.Transaction.Rows.Add(drNew);
                }
                blSetProductDetails(drInv, IsReturn, 0, SetTotal, IsAuto, "", IsFromImport, CalcExpr);
            }
            else
            {
                drInv["FKProdID"] = 0;
            }
        }

        /// <summary>
        /// The lot-aware variant runs neither SetStockFlag nor creates a transaction, so a
        /// transaction row must already exist before the copy. The given LotID is applied after the
        /// copy if dsProduct.Batch holds it.
        /// </summary>
        public void blGetSetProductDetails(drDetail drInv, bool IsReturn, long LotID, bool SetTotal = true, bool AllowNearExp = true)
        {
            blGetProductDetails("", drInv, IsReturn, AllowNearExp);
            if (dsProduct.Product.Count > 0)
            {
                blSetProductDetails(drInv, IsReturn, LotID, SetTotal);
            }
            else
            {
                drInv["FKProdID"] = 0;
            }
        }

        /// <summary>
        /// Sets the product from a barcode or ID without the item-by-barcode option, then copies it
        /// with lot 0 and totals on. Messages from blSetProductByBarcode are appended to
        /// strMessage.
        /// </summary>
        public void blGetProductDetails(drDetail drInvoice, long FKProdID, string BarcodeText, bool IsReturn, ref string strMessage)
        {
            bool RemainSameCol = false;
            bool MoveToNext = false;
            dtDetail dtInvoiceDetail = drInvoice.dtDetail;
            // A virtual parent row (FKLinkedProdID -1) that already has a product marks its linked
            // child rows Delete before the new product replaces it.
            if ((bool)drInvoice["IsVirtual"])
            {
                if ((long)drInvoice["FKProdID"] > 0)
                {
                    if (drInvoice.FKLinkedProdID == -1)
                    {
                        drDetail[] drProds = dtInvoiceDetail.GetSelectedRows("FKLinkedProdID = " + (long)drInvoice["FKProdID"]);
                        foreach (drDetail dr in drProds)
                        {
                            dr["ModeForm"] = Variables.Modeform.Delete;
                        }
                    }
                }
            }
            if (IsReturn)
            {
                SetStockFlag(drInvoice, IsReturn);
            }
            bool IsGlobal = !((char)drInvoice["StockFlag"] == 'O' || (char)drInvoice["StockFlag"] == 'A') || (StockFlag == 'A' && ExtraFlag != 'H') ? true : false;
            if ((char)drInvoice["StockFlag"] == 'O' && (TranAlias == "PRTN" || TranAlias == "PDRN" || TranAlias == "PCRN") && (long)drInvoice["ReturnTypeID"] == objReturnTypes.PriceDiffID)
            {
                IsGlobal = true;
            }
            else if ((long)drInvoice["FKLocationID"] < 0)
            {
                IsGlobal = true;
            }
            strMessage += blSetProductByBarcode(dsProduct, dsInvoice, drInvoice, BarcodeText, FKProdID, ref RemainSameCol, TranType, IsGlobal, dtInvoiceDetail, false, ref MoveToNext);
            blSetProductDetails(drInvoice, IsReturn, 0, true);
            // The loaded batches are merged into dsInvoice so its batch data includes this
            // product.
            dsInvoice.Merge(dsProduct.Batch);

            // For unique-ID products, the units for the transaction's series, product and row
            // location are loaded and merged into dsInvoice.
            if ((bool)drInvoice["IsUniqueIDApplied"])
            {
                dsProdUnique dsUnique = new dsProdUnique();
                blGetUniqueID(dsUnique, dsInvoice.Transaction[0].FKSeriesID, (long)drInvoice["FKProdID"], (long)drInvoice["FKLocationID"], 0, 0);
                dsInvoice.Merge(dsUnique.Tables[0]);
            }
        }

    }
}
