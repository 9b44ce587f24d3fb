/*
 * Moves order quantities between order-book and invoice datasets and reacts to edits on invoice
 * columns. SetOrderBook folds a detail row's OrderBookQty into the working order book: it copies a
 * matching purchase order-book row, adds to a row it already added, or builds a new row from
 * product data. blGetOrderBookMaxSrNo asks a stored procedure for the highest serial number.
 * blSetSalesOrderByInvoice works the other way: it loads or copies the invoice header, hands each
 * auto-order row with a positive OrderBookQty to SetSalesOrder, then recomputes expressions and
 * grid totals. The remaining methods handle series, party and detail column changes and decide
 * whether a barcode must be regenerated.
 */
using System;
using System.Data;
using SystemClass;
using BrironexDataControls.DataSets;
using GeneralClass;
using BrironexDataControls;

namespace BL.Main
{
    internal partial class blTran : blBase
    {
        #region Fill OrderBook

        /// <summary>
        /// Always returns true. The match key is location and product, plus batch and color when
        /// OrderGenBatchWise is set; the same key is used against both datasets, so one product at
        /// one location collapses to one row.
        /// </summary>
        private bool SetOrderBook(drDetail dr, long SrNo, dsPurchase dsOrderBook, dsPurchase dsPurOrdBook)
        {
            drDetail drFind;
            #region Find Record In OrderBook
            drDetail[] drFinds;
            if (objSystemDef.OrderGenBatchWise)
            {
                // Single quotes in batch and color are doubled so a value containing an apostrophe
                // stays inside the quoted literal of the filter string.
                drFinds = dsPurOrdBook.Detail.GetSelectedRows("FKLocationID= " + dr["FKLocationID"].ToString() + " And FKProdID = " + dr["FKProdID"].ToString() + " And Batch = '" + dr["Batch"].ToString().Replace("'", "''") + "' And Color = '" + dr["Color"].ToString().Replace("'", "''") + "'");
            }
            else
            {
                drFinds = dsPurOrdBook.Detail.GetSelectedRows("FKLocationID= " + dr["FKLocationID"].ToString() + " And FKProdID = " + dr["FKProdID"].ToString());
            }
            #endregion
            
            // Only the first match is used if several rows share the key.
            if (drFinds.Length != 0)
            {
                #region Order Book Record Found
                drFind = drFinds[0];
                // The quantity is added onto the purchase order-book row itself before that row is
                // copied, e.g. Qty 5 plus OrderBookQty 3 gives 8 in both the source row and the
                // copy.
                drFind["Qty"] = (decimal)drFinds[0]["Qty"] + (decimal)dr["OrderBookQty"];
                drFind["EntryDate"] = dsInvoice.Transaction[0].EntryDate;
                drFind["Select"] = true;
                drFind["IssueType"] = "S";
                // The row's values are copied into dsOrderBook as a new row, stamped with the
                // invoice entry date and marked selected as a sales issue.
                dsOrderBook.Detail.AddNewRowByItemArray(drFind);
                #endregion
                dsOrderBook.AcceptChanges();
            }
            else
            {
                #region Order Book Record Not FOund

                drDetail[] drDo;
                // No purchase order-book row matched, so dsOrderBook is checked for a row an
                // earlier call already created with the same key.
                if (objSystemDef.OrderGenBatchWise)
                {
                    drDo = dsOrderBook.Detail.GetSelectedRows("FKLocationID = " + dr["FKLocationID"].ToString() + " And FKProdID = " + dr["FKProdID"].ToString() + " And Batch = '" + dr["Batch"].ToString().Replace("'", "''") + "' And Color = '" + dr["Color"].ToString().Replace("'", "''") + "'");
                }
                else
                {
                    drDo = dsOrderBook.Detail.GetSelectedRows("FKLocationID = " + dr["FKLocationID"].ToString() + " And FKProdID = " + dr["FKProdID"].ToString());
                }

                if (drDo.Length != 0)
                {
                    #region Rec already Added before
                    drDetail drDo1 = drDo[0];
                    // Qty, pQty and DueQty all receive the same running total, e.g. 4 plus 2 sets
                    // all three to 6.
                    drDo[0]["Qty"] = drDo1["pQty"] = drDo1["DueQty"] = (decimal)drDo[0]["Qty"] + (decimal)dr["OrderBookQty"];
                    #endregion
                }
                else
                {
                    dsProduct objdsProduct = new dsProduct();
                    // Product data is fetched only for brand-new rows, because the barcode, unit
                    // names and purchase tax come from the product rather than the detail row.
                    objblProduct.blGetProductByBarcode(objdsProduct, "", (long)dr["FKLocationID"], (long)dr["FKProdID"], 0, false, dsInvoice.Transaction[0].EntryDate, dsInvoice.Transaction[0].FKLocationID, false, TranAlias, false, true);
                    
                    // Only the first returned product row is read.
                    drProduct  drProd = objdsProduct.Product[0];
                    long Barcode = drProd.Barcode;

                    #region Create New Row
                    drFind = dsOrderBook.Detail.GetNewRow();
                    drFind["FKProdID"] = dr["FKProdID"];
                    drFind["NameToDisplay"] = dr["NameToDisplay"];
                    drFind["FKProdCatgID"] = dr["FKProdCatgID"];
                    drFind["FKMktGroupID"] = dr["FKMktGroupID"];
                    drFind["IsBatchApplied"] = dr["IsBatchApplied"];
                    drFind["IsColorApplied"] = dr["IsColorApplied"];
                    drFind["Batch"] = dr["Batch"];
                    drFind["Color"] = dr["Color"];
                    drFind["Barcode"] = Barcode;
                    drFind["LotAlias"] = dr["LotAlias"];
                    drFind["MRP"] = dr["ProdMRP"];
                    drFind["Rate"] = dr["ProdPurchaseRate"];
                    drFind["RateUnit"] = dr["RateUnit"];
                    drFind["AddLT"] = dr["AddLT"];
                    // A new row starts with ordered, pending and due quantities all equal to this
                    // row's OrderBookQty.
                    drFind["Qty"] = drFind["pQty"] = drFind["DueQty"] = dr["OrderBookQty"];
                    // A unit code of "2" selects the product's second unit name; any other value,
                    // including empty, selects the first.
                    drFind["QtyUnitDesc"] = dr["QtyUnit"].ToString() == "2" ? drProd.Unit2 : drProd.Unit1;
                    drFind["FreeQtyUnitDesc"] = dr["FreeQtyUnit"].ToString() == "2" ? drProd.Unit2 : drProd.Unit1;
                    drFind["ProdConv1"] = drFind["pProdConv1"] = dr["ProdConv1"];
                    drFind["GrossAmt"] = dr["GrossAmt"];
                    drFind["TradeDisc"] = dr["TradeDisc"];
                    drFind["SchemeDisc"] = dr["SchemeDisc"];
                    drFind["LotDisc"] = dr["LotDisc"];
                    // Tax comes from the product's purchase tax, not from the source row's tax.
                    drFind["FKTaxID"] = drProd.FKPurchaseTaxID;
                    drFind["TaxableAmt"] = dr["TaxableAmt"];
                    drFind["TaxAmt"] = dr["TaxAmt"];
                    drFind["TotalAftDisc"] = dr["TotalAftDisc"];
                    drFind["Remarks"] = dr["Remarks"];
                    drFind.FKLinkedProdID = dr.FKLinkedProdID;
                    drFind["SchemeDiscType"] = dr["SchemeDiscType"];
                    drFind["ICRate"] = dr["ICRate"];
                    drFind["ExciseRate"] = dr["ExciseRate"];
                    drFind["ExciseType"] = dr["ExciseType"];
                    drFind["SrNo"] = SrNo;
                    drFind["FKLocationID"] = dr["FKLocationID"];
                    drFind["Select"] = true;
                    drFind["IssueType"] = "S"; // Sales
                    #endregion

                    dsOrderBook.Detail.AddRow(drFind);
                    dsOrderBook.AcceptChanges();
                }
                #endregion
            }
            return true;
        }


        /// <summary>
        /// The stored procedure receives the series, the order ID, the detail table, its ID column
        /// and the "POBK" alias, and its result is converted to an int.
        /// </summary>
        public int blGetOrderBookMaxSrNo(long FKSeriesID, long orderId)
        {
            object Maxlen = 0;

            string[] ParamName = new string[] { "FKSeriesID", "MainID", "TableName", "IDColumnName", "TranAlias" };
            object[] ParamValue = new object[] { FKSeriesID, orderId, "tblPurchaseOrd_Dtl", "FKID", "POBK" };

            return BrironexConvert.ToInt32(SystemClass.GlobalConnection.ExecuteSPReturnId("uspMaxSrNoGet", ParamName, ParamValue, Maxlen, ConnectionString));
        }


        #endregion

        #region Save OrderBook To Invoice

        public void blSetSalesOrderByInvoice(dsPurchase dsAutoOrder, bool CancelledOrd)
        {
            long NewSeriesID = 0; string TranAlias2 = "";
            long Old_PKID = 0; bool IsNewOrder = true;
            // The series lookup key is the location ID as text, right-padded with spaces to 12
            // characters.
            string Series = BrironexConvert.ToString(dsAutoOrder.Transaction[0].FKLocationID).PadRight(12, ' ');

            DataSet ds = objblGeneral.blGetSeriesList(TranAlias, Series, DBNull.Value);

            // Invoice detail is emptied first, so every detail row afterward comes from the auto
            // order.
            dsInvoice.Detail.Clear();
            dsInvoice.AcceptChanges();

            // When no series is found, NewSeriesID stays 0.
            if (ds.Tables[0].Rows.Count > 0)
            {
                NewSeriesID = BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["PKSeriesID"]);
                TranAlias2 = BrironexConvert.ToString(ds.Tables[0].Rows[0]["Series"]);
            }

            if (dsAutoOrder.Transaction[0].PKInvID > 0)
            {
                // The reference is the order's series and entry number joined by a space, e.g. "SO
                // 15"; NewSeriesID is passed by reference and can be replaced by the lookup.
                Old_PKID = blGetIDbyRefNo(dsAutoOrder.Transaction[0].FKPartyID, dsAutoOrder.Transaction[0].Series + " " + dsAutoOrder.Transaction[0].EntryNo.ToString(), ref NewSeriesID);
                if (Old_PKID > 0)
                {
                    blGetData(NewSeriesID, Old_PKID, SystemClass.General.FormMode.EditMode, false);
                    IsNewOrder = false;
                }
            }

            // For a new order, the auto-order header is merged in and then stripped of its invoice
            // ID and entry number, so it saves as a new record under the found series.
            if (IsNewOrder)
            {
                if (dsInvoice.Transaction.Rows.Count > 0)
                {
                    dsInvoice.Transaction.Clear();
                }
                dsInvoice.Transaction.Merge(dsAutoOrder.Transaction);
                dsInvoice.Transaction[0].FKSeriesID = NewSeriesID;
                dsInvoice.Transaction[0].PKInvID = 0;
                dsInvoice.Transaction[0].EntryNo = 0;
                dsInvoice.Transaction[0].FKUserID = objSystemDef.UserID; 
                dsInvoice.Transaction[0].DeliveryDate = dsAutoOrder.Transaction[0].EntryDate;
            }

            foreach (drDetail dr in dsAutoOrder.Detail.Rows)
            {
                // Rows with zero or negative OrderBookQty are skipped.
                if ((decimal)dr["OrderBookQty"] > decimal.Zero)
                {
                    SetSalesOrder(dr, NewSeriesID, CancelledOrd);
                }
            }

            // Expressions and grid totals are recomputed once after all rows are merged.
            blCalculateExpression(dsInvoice, 'S');
            blSetTotalForGrid(dsInvoice);
        }

        private void SetSalesOrder(drDetail dr, long SeriesID, bool CancelledOrd)
        {
            // Invoice rows are matched on product only, so rows for the same product from
            // different batches or locations merge into one line.
            drDetail[] drFinds = this.dsInvoice.Detail.GetSelectedRows("FKProdID=" + ((long)dr["FKProdID"]).ToString());
            if (drFinds.Length == 0)
            {
                drDetail NewRow = dsInvoice.Detail.GetNewRow();
                // The freshly generated SrNo is saved before CopyItemArray overwrites every
                // column, then restored so the source's serial number is not kept.
                long Srno = (long)NewRow["SrNo"];	//To Keep Original SrNo of Row				
                General.CopyItemArray(dr, NewRow);
                NewRow["SrNo"] = Srno;
                dsInvoice.Detail.AddRow(NewRow);

                // The row just added is read back as the last row of the detail table.
                drDetail dr1 = this.dsInvoice.Detail[this.dsInvoice.Detail.Rows.Count - 1];
                dr1["FKSeriesID"] = SeriesID;
                // Stock flag, ID, form mode and lot are reset so the copied row is not tied to the
                // source's stored record or lot.
                dr1["StockFlag"] = 'N';
                dr1["ID"] = 0;
                dr1["ModeForm"] = 0;
                dr1.FKLotID = 0;
                dr1["Select"] = true;
                dr1["Qty"] = (decimal)dr["OrderBookQty"];
                if (CancelledOrd) dr1["OrderStatus"] = "C";
            }
            else
            {
                drDetail dr1 = drFinds[0];
                // Quantity accumulates while TotalQty takes only this source row's quantity, e.g.
                // Qty 4 plus 2 gives 6 with TotalQty 2; discounts are overwritten by the latest
                // row.
                dr1["Qty"] = (decimal)dr1["Qty"] + (decimal)dr["OrderBookQty"];
                dr1["TotalQty"] = (decimal)dr["OrderBookQty"];
                dr1["TradeDisc"] = dr["TradeDisc"];
                dr1["LotDisc"] = dr["LotDisc"];
                dr1["SchemeDisc"] = dr["SchemeDisc"];

                if (CancelledOrd) dr1["OrderStatus"] = "C";
            }
        }
        #endregion

        /// <summary>
        /// Only series and party changes are handled; any other column name does nothing.
        /// </summary>
        public void blTranColumnChanged(string ColumnName, object ColumnValue)
        {
            if (ColumnName == "FKSeriesID")
            {
                blGetSetSeriesInfo(BrironexConvert.ToInt64(ColumnValue));
            }
            else if (ColumnName == "FKPartyID")
            {
                // Party details are loaded for the invoice header's location.
                blSetPartyDtl(dsParty, BrironexConvert.ToInt64(ColumnValue),dsInvoice.Transaction[0].FKLocationID);

            }
        }

        #region Check If SKU changed/needs to be changed
        public bool blCheckSKU(drDetail drInvoice)
        {
            bool SKUChanged = objblGeneral.blIsBarcodeChanged((long)drInvoice["FKProdID"],
                (long)drInvoice["Barcode"], drInvoice.FKLotID, drInvoice["Batch"].ToString(),
                 drInvoice["Color"].ToString(), (decimal)drInvoice["MRP"], drInvoice["ExpiryDate"],
                 drInvoice["MfgDate"], BrironexConvert.ToInt64(drInvoice["FKMfgGroupID"]), (decimal)drInvoice["SaleRate"], (DateTime)drInvoice["StockDate"], drInvoice["LotAlias"].ToString());

            // A changed SKU needs a new barcode only if the current one was already printed;
            // otherwise the barcode is cleared to 0 and the result becomes false.
            if (SKUChanged)
            {
                //check if these SKUs are already Printed Before
                if (objblGeneral.blPrintBarcodeLogCountGet((long)drInvoice["FKProdID"], drInvoice.FKLotID))
                {
                    SKUChanged = true;
                }
                else
                {
                    //No need to generate New SKU As this SKU is not Printed
                    SKUChanged = false;
                    drInvoice["Barcode"] = 0;
                }
            }
            return SKUChanged;
        }

        #endregion

        #region Columns Changing

        /// <summary>
        /// Returns the messages collected from product lookup, empty when none; RemainSameCol and
        /// MoveToNext are passed through to SetProductBeforeUpdate for it to set.
        /// </summary>
        public string blDetailColumnChanging(drDetail drInvoice, string ColumnName, object ColumnValue, bool IsReturn,
            ref bool RemainSameCol, ref bool MoveToNext)
        {
            string Msg = "";
            if (ColumnName == "NameToDisplay" || ColumnName == "Barcode")
            {
                long ErpPartyID = 0;
                Boolean blinkToErp = false;
                if (TranType == 'P' & blinkToErp)
                {
                    ErpPartyID = dsInvoice.Transaction[0].FKPartyID;
                    blinkToErp = true;
                }
                // A name or barcode edit looks up the product by the typed text, with product ID
                // 0.
                Msg += SetProductBeforeUpdate(drInvoice, 0, ColumnValue.ToString(), IsReturn, ref RemainSameCol,
                  ref MoveToNext, ErpPartyID, blinkToErp);

            }
            else if (ColumnName == "FKProdID")
            {
                // A product ID edit looks up by ID with empty text and no party link.
                Msg += SetProductBeforeUpdate(drInvoice, BrironexConvert.ToInt64(ColumnValue), "", IsReturn,
                    ref RemainSameCol, ref MoveToNext, 0, false);
            }
            else if (ColumnName == "MRP")
            {
                // The MRP and rate held before the edit are recorded in fields before the new MRP
                // is written.
                OldMRPValue = (decimal)drInvoice["MRP"];
                pRate = (decimal)drInvoice["Rate"];
            }
            else if (ColumnName == "MRPToPrint")
            {
                // The printed MRP and rate held before the edit are recorded in the same way.
                pMRP = (decimal)drInvoice["MRPToPrint"];
                pSaleRate = (decimal)drInvoice["Rate"];
            }
            else if (ColumnName == "Location")
            {
                // A location change reruns the product lookup for the row's current product.
                Msg += SetProductBeforeUpdate(drInvoice, BrironexConvert.ToInt64(drInvoice["FKProdID"]), "", IsReturn,
                  ref RemainSameCol, ref MoveToNext, 0, false);
            }
            return Msg;
        }
        #endregion

    }
}
