/*
 * Holds the purchase order business logic that sits on the shared transaction base class. It sets
 * stored procedure names and flags, and builds and saves order documents from three sources. The
 * first source is selected order book rows, which are grouped per location and party. The second
 * is a stock reorder report, which can be grouped per vendor or posted back as order book lines.
 * The third is rows from an export data set. Each builder fills its own header and detail tables,
 * asks the base class for product data and totals, and calls blSaveData. Errors from each save are
 * added to the caller's ErrorMessage, one per line. blPurchaseOrder sets the extended properties
 * of the data set for this document type and adds a per-user list query.
 */
using System;
using GeneralClass;
using System.Data;
using BrironexDataControls.DataSets;

namespace BL.Purchase
{
    /// <summary>
    /// Keeps the order logic shared by its subclass: it sets up procedure names and captions, and
    /// builds orders from order book, report or export data into dsInvoice, or into a separate
    /// blPurchaseOrder instance, before saving them.
    /// </summary>
    class blPurchaseOrd : BL.Main.blTran
    {
        #region DefCtor
        public blPurchaseOrd() { }

        /// <summary>
        /// Passes the connection string, system settings and return types straight to the base
        /// constructor; no extra state is set up here.
        /// </summary>
        public blPurchaseOrd(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }
        #endregion

        #region blSetBaseProperties
        /// <summary>
        /// Sets the stored procedure names, the transaction table, the key column and the
        /// validation switches that the base save, load and delete logic uses for this document
        /// type.
        /// </summary>
        public override void blSetBaseProperties()
        {
            // Calls the base first so that the assignments below take effect after whatever it
            // sets.
            base.blSetBaseProperties();
            this.GetDataSP = "uspPurOrdGet";
            this.SaveDataSP = "uspPurOrdAddUpd";
            this.DeleteDataSP = "uspPurOrdDelete";
            this.CancelDataSP = "uspPurOrdConvertToDraft";
            this.GetPartyDetailSP = "uspGetVendorInfo";
            this.GetPriceListSP = "uspVendorPriceListIDGet";
            this.CheckRefrencesSP = "uspPurOrdIsExist";
            this.GetDataForListSP = "uspPurOrdGetList";
            this.GetIDListSP = "uspPurOrdGetIDList";
            this.GetPartyIDSP = "uspGetVendByNameNAlias";
            this.TranTableName = "tblPurchaseOrd_Trn";
            this.UniqueColumn = "PKID";
            // Footer, margin, batch/color and rate checks are turned off for orders, while
            // reference checks stay on and a reference number is optional.
            this.ValidateFooter = false;
            this.ValidateRefrences = true;
            this.IsMandatoryRefNo = false;
            this.ValidateMargin = false;
            this.ValidateBatchColor = false;
            this.ValidateRates = false;
            // Whether price lists are applied follows the system setting, not a fixed value.
            this.ApplyPriceList = objSystemDef.UsePriceList;
            this.CallSPWBT = true;
        }
        #endregion

        #region blPostSetProperties
        /// <summary>
        /// After the base setup, the captions of these detail columns are changed, and detail rows
        /// created later get IssueType 'M' unless code sets it.
        /// </summary>
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();
            // Column Captions
            this.dsInvoice.Detail.UniqueIDColumn.Caption = "UniqueID/N";
            this.dsInvoice.Detail.ChallanNoColumn.Caption = "ChallanNo/N";
            this.dsInvoice.Detail.ChallanSrNoColumn.Caption = "ChallanSrNo/N";
            this.dsInvoice.Detail.FKLotIDColumn.Caption = "FKLotID/N";
            this.dsInvoice.Detail.MfgDateColumn.Caption = "Mfg. Date/N";
            this.dsInvoice.Detail.MfgGroupAliasColumn.Caption = "Mfg.Group Alias/N";
            this.dsInvoice.Detail.MfgGroupNameColumn.Caption = "Mfg.Group Name/N";
            this.dsInvoice.Detail.IssueTypeColumn.DefaultValue = 'M';
        }
        #endregion

        /// <summary>
        /// The base list is built first, and dtList is then replaced by the tables saved for this
        /// document.
        /// </summary>
        public override void SetTableList()
        {
            base.SetTableList();
            // If the data set has no "ImageDtl" table, the fourth entry is null rather than left
            // out, so the array always has four slots.
            dtList = new DataTable[] { dtTransaction, dtDetail, dtBillingHeadDtl, dsInvoice.Tables.Contains("ImageDtl") ? dsInvoice.Tables["ImageDtl"] : null };
        }

        #region blOrderBookAddUpd
        /// <summary>
        /// Splits the selected detail rows of dsInvoice into separate purchase orders, one per run
        /// of rows with the same location and party. Each order is saved through a separate
        /// blPurchaseOrder, and each row used is marked with ModeForm 2. If the last save returned
        /// a positive ID, the marked rows are then written through uspOrderBookAddUpd. It returns
        /// "series:id:party," for the order saved last, or an empty string when nothing was saved.
        /// Constraint messages are added to ErrorMessage.
        /// </summary>
        public string blOrderBookAddUpd(Int64 FKSeriesId, ref string ErrorMessage)
        {
            string ConstraintErrMsg = "";
            Int64 i = 0;
            Int64 BookingPartyId = 0;
            Int64 LocationId = 0;

            // A separate order object receives the generated orders, so dsInvoice keeps the source
            // rows while each new order is built and saved on its own.
            blPurchaseOrder objPurchaseOrderSales = new blPurchaseOrder(ConnectionString, objSystemDef, objReturnTypes);
            dsPurchase dsPurchaseOrderSales = objPurchaseOrderSales.dsInvoice;
            DataSet dsSeriesDtl;
            string NewEntryNo = "";
            // Nothing is done unless the data set has more than one table and at least one detail
            // row.
            if (dsInvoice.Tables.Count > 1 && dsInvoice.Detail.Rows.Count > 0)
            {
                /* for virtual product */
                objblGeneral.blSetVirtualProdLot(dsInvoice);

                // Takes only the selected rows that are not yet assigned (ModeForm 2 means already
                // turned into an order). They are sorted by location and then by party, so all
                // rows of one location and party come one after another and form one order.
                drDetail[] dr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 And Select = 1", "FKLocationID, FKPartyID");
                DataRow drSeriesTemp = null;

                if (dr.Length > 0)
                {
                    foreach (drDetail drDtl in dr)
                    {
                        // The series is looked up again only when the location differs from the
                        // last one, so rows for the same location share the series row found for
                        // the first of them.
                        if (LocationId != drDtl.FKLocationID)
                        {
                            // A series passed in by the caller is tried first. Its PKID column is
                            // renamed to PKSeriesID so that it has the same column name as the
                            // fallback list, which is read further down.
                            if (FKSeriesId > 0)
                            {
                                dsSeriesDtl = objblGeneral.blGetSeriesDtl(FKSeriesId);
                                if (dsSeriesDtl.Tables.Count > 0 && dsSeriesDtl.Tables[0].Rows.Count > 0)
                                {
                                    dsSeriesDtl.Tables[0].Columns["PKID"].ColumnName = "PKSeriesID";
                                    drSeriesTemp = dsSeriesDtl.Tables[0].Rows[0];
                                }
                            }
                            // With no usable explicit series, the first series listed for the
                            // order's TranAlias is used. The location ID is passed as text padded
                            // on the right with spaces to 12 characters.
                            if (drSeriesTemp == null)
                            {
                                dsSeriesDtl = objblGeneral.blGetSeriesList(objPurchaseOrderSales.TranAlias, BrironexConvert.ToString(drDtl.FKLocationID).PadRight(12, ' '), DBNull.Value);
                                if (dsSeriesDtl.Tables.Count > 0 && dsSeriesDtl.Tables[0].Rows.Count > 0)
                                {
                                    drSeriesTemp = dsSeriesDtl.Tables[0].Rows[0];
                                }
                                else
                                {
                                    drSeriesTemp = null;
                                }
                            }
                        }
                        // Rows whose location gives no series are skipped and keep their ModeForm,
                        // so they stay unassigned and can be picked up by a later call.
                        if (drSeriesTemp != null)
                        {
                            // A new order header is started when the party or the location
                            // changes. Example: rows (location 1, party 10), (1, 10), (1, 11) give
                            // one order with two lines, and at the third row that order is saved
                            // and a new header is started for party 11.
                            if (BookingPartyId != drDtl.FKPartyID || LocationId != drDtl.FKLocationID)
                            {
                                if (LocationId != drDtl.FKLocationID)
                                {
                                    LocationId = drDtl.FKLocationID;
                                }
                                // if party changed, first save the previous order
                                if (BookingPartyId > 0)
                                {
                                    // The order built so far is saved before its data is cleared.
                                    // This happens only once a party has been recorded, so the
                                    // first row never triggers an empty save.
                                    blCalculateExpression(dsPurchaseOrderSales, 'P');
                                    objPurchaseOrderSales.blSetTotalForGrid();
                                    i = objPurchaseOrderSales.blSaveData(true, ref ConstraintErrMsg);
                                    if (!string.IsNullOrEmpty(ConstraintErrMsg))
                                    {
                                        ErrorMessage = ErrorMessage + ConstraintErrMsg + "\r\n";
                                    }
                                    if (i > 0)
                                    {
                                        // The value is assigned, not added to, so only the last
                                        // successful save is reported. Example: series 5, saved ID
                                        // 42 and party 10 give "5:42:10,".
                                        NewEntryNo = objPurchaseOrderSales.dsInvoice.Transaction[0].FKSeriesID + ":" + i + ":" + objPurchaseOrderSales.dsInvoice.Transaction[0].FKPartyID + ",";
                                    }
                                }
                                // Clearing removes the previous order's header and detail rows so
                                // that the new order starts empty.
                                dsPurchaseOrderSales.Clear();
                                drTransaction drTranTemp = dsPurchaseOrderSales.Transaction.GetNewRow();
                                drTranTemp.PKInvID = 0;
                                drTranTemp.FKSeriesID = BrironexConvert.ToInt64(drSeriesTemp["PKSeriesID"]);
                                dsPurchaseOrderSales.Transaction.AddRow(drTranTemp);

                                // The series info is applied only after the header row holding the
                                // series ID has been added.
                                objPurchaseOrderSales.blSetSeriesInfo(drSeriesTemp);
                                drTranTemp.FKPartyID = drDtl.FKPartyID;
                                drTranTemp.EntryNo = 0;
                                drTranTemp.EntryDate = dsInvoice.Transaction[0].EntryDate;
                                // RefNo is made by joining the entry date's year, month and day
                                // with the current hour, minute and second, each written as a
                                // plain number.
                                drTranTemp.RefNo = drTranTemp.EntryDate.Year.ToString() + drTranTemp.EntryDate.Month.ToString() + drTranTemp.EntryDate.Day.ToString() + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString();
                                drTranTemp.RefDate = drTranTemp.EntryDate;
                                drTranTemp.DeliveryDate = drTranTemp.EntryDate;
                                drTranTemp.DraftMode = false;
                                drTranTemp.FKUserID = objSystemDef.UserID;

                                BookingPartyId = drDtl.FKPartyID;
                            }
                            // The new line is added first. Its product details are then filled in
                            // from FKProdID, after which the batch, color, quantity, remarks and
                            // issue type from the source row replace them.
                            drDetail drDtlNew = dsPurchaseOrderSales.Detail.GetNewRow();
                            dsPurchaseOrderSales.Detail.AddRow(drDtlNew);

                            drDtlNew["FKProdID"] = drDtl["FKProdID"];
                            objPurchaseOrderSales.blGetSetProductDetails(drDtlNew, false, false, false, true, true, true);

                            drDtlNew["Batch"] = drDtl["Batch"];
                            drDtlNew["Color"] = drDtl["Color"];
                            // The line's location comes from the series row, not from the source
                            // row.
                            drDtlNew["FKLocationID"] = BrironexConvert.ToInt64(drSeriesTemp["FKLocationID"]);
                            drDtlNew["Qty"] = drDtl["Qty"];
                            drDtlNew["QtyUnit"] = drDtl["QtyUnit"];
                            drDtlNew["FreeQty"] = drDtl["FreeQty"];
                            drDtlNew["FreeQtyUnit"] = drDtl["FreeQtyUnit"];
                            drDtlNew["Remarks"] = drDtl["Remarks"];
                            // update the issue type
                            drDtlNew["IssueType"] = drDtl["IssueType"];
                            // mark this row as assigned to an order
                            drDtl["ModeForm"] = 2;
                        }
                    }
                    // Inside the loop an order is saved only when the party or location changes,
                    // so the last group is saved here after the loop.
                    if (dsPurchaseOrderSales.Detail.Count > 0)
                    {
                        blCalculateExpression(dsPurchaseOrderSales, 'P'); objPurchaseOrderSales.blSetTotalForGrid();
                        i = objPurchaseOrderSales.blSaveData(true, ref ConstraintErrMsg);
                        if (!string.IsNullOrEmpty(ConstraintErrMsg))
                        {
                            ErrorMessage = ErrorMessage + ConstraintErrMsg + "\r\n";
                        }
                        if (i > 0)
                        {
                            NewEntryNo = objPurchaseOrderSales.dsInvoice.Transaction[0].FKSeriesID + ":" + i + ":" + objPurchaseOrderSales.dsInvoice.Transaction[0].FKPartyID + ",";
                        }
                    }
                    // The order object's data is cleared once saving is done. The marked source
                    // rows in dtDetail are left in place for the write below.
                    dsPurchaseOrderSales.Clear();
                    RemoveColumns();
                    // Runs only if the last save returned a positive ID. It then sends dtDetail,
                    // with its ModeForm 2 marks, through uspOrderBookAddUpd, in add mode ('A')
                    // when the data set's ModeForm property is 1 and in edit mode ('E') otherwise.
                    if (i > 0)
                    {
                        Boolean dbIfOk = false;
                        DataTable[] dtTempTableLists = { dtDetail };
                        Char ConChk = BrironexConvert.ToInt32(((BrironexDataControls.BrironexDataSet)dsInvoice).ExtendedProperties["ModeForm"]) == 1 ? 'A' : 'E';
                        i = SystemClass.GlobalConnection.SetAddDataXML("uspOrderBookAddUpd", dtTempTableLists, ConChk, i, TranTableName, ref ConstraintErrMsg, ref AdjErrMsg, BrironexConvert.ToInt32(((BrironexDataControls.BrironexDataSet)dsInvoice).ExtendedProperties["Tag"]), dsInvoice.Transaction[0].Connection, dsInvoice.Transaction[0].SPName, true, ref dbIfOk, ExtraParamArray, ExtraValueArray, ConnectionString, ref dsExtraSpOutput);
                    }
                }
            }
            return NewEntryNo;
        }
        #endregion
        #region blSetAutoGenerate
        /// <summary>
        /// Builds order lines from the selected rows of a reorder report. When IsVandorWise is set,
        /// a separate document is saved for each vendor. With IsReorderReport and TranAlias "POBK",
        /// the lines are written back to the order book through uspOrderBookAddUpd. Otherwise,
        /// matching order book rows are skipped and the report row is copied to dsTemp. It returns
        /// true once at least one save has been called, whatever constraint messages the save
        /// produced.
        /// </summary>
        public bool blSetAutoGenerate1(dsPurchase dsPurchaseOrder, System.Data.DataSet dsReport, System.Data.DataSet dsTemp, bool IsRoundPacked, bool IsVandorWise, char VendorOption, Int64 PartyID, string PartyName, string TranAlias, bool IsReorderReport, ref string ErrorMessage)
        {
            bool Result = false;
            string ConstraintErrMsg = "";
            Int64 i = 0;
            Int64 k = 0;
            drDetail drNewDetail;
            // This constant is used as the document key and the detail ID default when the order
            // book is reloaded, and as the argument when the highest order book serial number is
            // read.
            Int64 InvoiceSrNO = 99999999999999999;
            // Report rows are placed at the user's default location unless the report has its own
            // FKLocationID column.
            Int64 LocationId = objSystemDef.UserDefLocationID;
            bool LocationExists = dsReport.Tables[0].Columns.Contains("FKLocationID");
            bool chkBatch = dsReport.Tables[0].Columns.Contains("Batch");
            bool chkColor = dsReport.Tables[0].Columns.Contains("Color");
            string strOrderBy = "";
            // Gets the selected report rows, sorted by vendor when grouping by vendor, and with
            // missing purchase details filled in from rows of the same marketing company.
            DataRow[] drArrReportData = ReportData(dsReport, VendorOption, IsVandorWise);
            // The first series listed for TranAlias is used, so the list must have at least one
            // row or reading row 0 throws.
            System.Data.DataSet dsSeries = objblGeneral.blGetSeriesList(TranAlias, "", null, 0);
            Int64 SeriesId = BrironexConvert.ToInt64(dsSeries.Tables[0].Rows[0]["PKSeriesID"]);
            dsPurchase dsOrderBook=dsPurchaseOrder;
            // dsInvoice and dsOrderBook both point to the caller's data set at first, so matches
            // are looked up in the same rows that new lines are added to, unless the reorder
            // branch below sets a separate order book.
            dsInvoice = dsPurchaseOrder;
            // The serial number continues from the highest existing one. Example: if the highest
            // SrNo in the detail table is 7, numbering starts at 8. For "POBK", the order book
            // maximum is used instead.
            Int64 SrNoOrder = TranAlias == "POBK" ? BrironexConvert.ToInt64(blGetOrderBookMaxSrNo(0, InvoiceSrNO)) + 1 : BrironexConvert.ToInt64(dsInvoice.Detail.ComputeMax("SrNo", "")) + 1;
            // When grouping by vendor, dsInvoice is cleared and given a fresh draft header here,
            // after the serial number has been computed.
            DataToTransactionTable(IsVandorWise, SeriesId);
            // For a reorder posted to the order book, the existing order book is loaded into a
            // separate object, and matches are looked up there. dsInvoice gets a header keyed by
            // InvoiceSrNO so that the copied lines are tied to that key.
            if (IsReorderReport && TranAlias == "POBK")
            {
                blPurchaseOrderBook objPurchaseOrderBAuto = new blPurchaseOrderBook(ConnectionString, objSystemDef, objReturnTypes);
                dsOrderBook = objPurchaseOrderBAuto.dsInvoice;
                objPurchaseOrderBAuto.blGetData(BrironexConvert.ToInt64(dsSeries.Tables[0].Rows[0]["PKSeriesID"]), InvoiceSrNO, SystemClass.General.FormMode.AddNew, false);
                dsInvoice.Detail.IDColumn.DefaultValue = InvoiceSrNO;
                drTransaction drTranTemp = dsInvoice.Transaction.GetNewRow();
                dsInvoice.Transaction.AddRow(drTranTemp);
                dsInvoice.Transaction[0].FKSeriesID = SeriesId;
                dsInvoice.Transaction[0].EntryDate = System.DateTime.Now;
                dsInvoice.Transaction[0].PKInvID = InvoiceSrNO;
            }

            foreach (DataRow dr1 in drArrReportData)
            {
                string BookingNo;
                // The remarks for each line show the current stock, the sales quantity if that
                // column exists, the maximum and minimum levels, and the sales order quantity if
                // that column exists, all rounded to the system number format.
                BookingNo = "Current Qty = " + BrironexConvert.ToString(BrironexConvert.RoundQty(dr1["Stock"], objSystemDef.NumberFormat))
                           + (dsReport.Tables[0].Columns.Contains("SalesQty") ? " / Sales Qty = " + BrironexConvert.ToString(BrironexConvert.RoundQty(dr1["SalesQty"], objSystemDef.NumberFormat)) : "")
                           + " /Max level= " + BrironexConvert.ToString(BrironexConvert.RoundQty(dr1["Max Qty"], objSystemDef.NumberFormat)) + "/Min Level= " + BrironexConvert.ToString(BrironexConvert.RoundQty(dr1["Min Qty"], objSystemDef.NumberFormat));
                if (dr1.Table.Columns.Contains("Sales Order Qty"))
                {
                    BookingNo = BookingNo + "/Sales Order Qty= " + BrironexConvert.ToString(BrironexConvert.RoundQty(dr1["Sales Order Qty"], objSystemDef.NumberFormat));
                }
                // Option 'B' reads the vendor from the FKVendorID0/Vendor0 columns and 'L' from
                // FKVendorID/Vendor. With any other option, the PartyID and PartyName passed in
                // are kept.
                if (VendorOption == 'B')
                {
                    PartyID = BrironexConvert.ToInt64(dr1["FKVendorID0"]);
                    PartyName = BrironexConvert.ToString(dr1["Vendor0"]);
                }
                else if (VendorOption == 'L')
                {
                    PartyID = BrironexConvert.ToInt64(dr1["FKVendorID"]);
                    PartyName = BrironexConvert.ToString(dr1["Vendor"]);
                }
                // new party, save
                if (IsVandorWise && i > 0 && i != PartyID)
                {
                    // i holds the party of the document being built. When a row brings a different
                    // party, the document built so far is priced and saved, and a fresh header is
                    // set up for the next vendor.
                    if (dsInvoice.Detail.Rows.Count > 0)
                    {
                        blCalculateExpression(dsInvoice, "Detail", 'P');
                        blSaveData(true, ref ConstraintErrMsg);
                        if (!string.IsNullOrEmpty(ConstraintErrMsg))
                        {
                            ErrorMessage = ErrorMessage + ConstraintErrMsg + "\r\n";
                        }
                        DataToTransactionTable(IsVandorWise, SeriesId);
                        Result = true;
                    }
                    // Resetting k makes the next check start the new vendor's document: the serial
                    // number goes back to 1 and the header party is set.
                    k = 0;
                }
                // Example: if the first report row has PartyID 0, i stays 0, the row is not added
                // by the branch below, and k is set back to 0. The next row then tries to start
                // the document again.
                if (k == 0 & IsVandorWise)
                {
                    SrNoOrder = 1;
                    i = PartyID;
                    dsInvoice.Transaction[0].FKPartyID = i;
                }
                k++;
                strOrderBy = "";
                // Batch and color filters are added only when the report has those columns. Single
                // quotes are doubled so that the values can sit inside the row filter.
                if (chkBatch) strOrderBy = " And Batch='" + BrironexConvert.ToString(dr1["Batch"]).Replace("'", "''") + "'";
                if (chkColor) strOrderBy = strOrderBy + " And Color='" + BrironexConvert.ToString(dr1["Color"]).Replace("'", "''") + "'";

                // Looks for an unassigned order book line with the same product, location, batch
                // and color. This lookup is used only when not grouping by vendor.
                drDetail[] drDtl = dsOrderBook.Detail.GetSelectedRows("FKProdID = " + BrironexConvert.ToInt64(dr1["FKProdID"]).ToString() + " And FKLocationID = " + (LocationExists? BrironexConvert.ToInt64(dr1["FKLocationID"]): LocationId) + " And ModeForm <> 2" + strOrderBy);
                if (drDtl.Length > 0 && !IsVandorWise)
                {
                    if (dr1.Table.Columns.Contains("OldQty"))
                    {
                        drDtl[0]["ActualQty"] = BrironexConvert.ToDecimal(dr1["OldQty"]);
                    }
                    // In the reorder-to-order-book case, the matching order book row is changed in
                    // place and its values are copied into a new detail row of dsInvoice.
                    // AcceptChanges then marks every row of dsInvoice as unchanged.
                    if (TranAlias == "POBK" & IsReorderReport)
                    {
                        drNewDetail = drDtl[0];
                        drNewDetail["Qty"] = BrironexConvert.ToDecimal(dr1["Qty"]);
                        drNewDetail["EntryDate"] = dsInvoice.Transaction[0].EntryDate;
                        drNewDetail["Remarks"] = BookingNo;
                        drNewDetail["FKPartyID"] = PartyID;
                        drNewDetail["PartyName"] = PartyName;
                        drNewDetail["IssueType"] = "A";
                        if (dr1.Table.Columns.Contains("LastScheme"))
                        {
                            drNewDetail["Scheme"] = BrironexConvert.ToString(dr1["LastScheme"]);
                        }
                        dsInvoice.Detail.Rows.Add(drNewDetail.ItemArray);
                        dsInvoice.AcceptChanges();
                    }
                    else
                    {
                        // In other cases a report row that already has an open order book line is
                        // not added again; it is copied to dsTemp instead.
                        dsTemp.Tables[0].Rows.Add(dr1.ItemArray);
                    }
                }
                else if (i > 0 & IsVandorWise || !IsVandorWise)
                {
                    // A new line is added when there is no match, or always when grouping by
                    // vendor as long as a vendor has been set.
                    drNewDetail = dsInvoice.Detail.GetNewRow();
                    drNewDetail["SrNo"] = SrNoOrder;
                    drNewDetail["FKProdID"] = BrironexConvert.ToInt64(dr1["FKProdID"]);
                    drNewDetail["FKLocationID"] = LocationExists ? BrironexConvert.ToInt64(dr1["FKLocationID"]) : LocationId;
                    drNewDetail["Remarks"] = BookingNo;
                    if (dr1.Table.Columns.Contains("LastScheme"))
                    {
                        drNewDetail["Scheme"] = BrironexConvert.ToString(dr1["LastScheme"]);
                    }
                    if (dr1.Table.Columns.Contains("OldQty"))
                    {
                        drNewDetail["ActualQty"] = BrironexConvert.ToDecimal(dr1["OldQty"]);
                    }
                    dsInvoice.Detail.AddRow(drNewDetail);
                    // Product details are filled in after the row is added, and then the quantity,
                    // unit, party, batch and color below replace what they set.
                    blGetSetProductDetails(drNewDetail, false, false, false, true, true, true);
                    // A positive report quantity is used as it is, or rounded up when
                    // IsRoundPacked is set (2.3 becomes 3). A zero or negative quantity becomes 0,
                    // or 1 when grouping by vendor.
                    if (BrironexConvert.ToDecimal(dr1["Qty"]) > 0)
                        drNewDetail["Qty"] = !IsRoundPacked ? BrironexConvert.ToDecimal(dr1["Qty"]) : Math.Ceiling(BrironexConvert.ToDecimal(dr1["Qty"]));
                    else if (!IsVandorWise)
                        drNewDetail["Qty"] = 0.00M;
                    else
                        drNewDetail["Qty"] = 1.00M;
                    // The quantity is always stored in unit '1', and the unit description shown is
                    // taken from the product's Unit1.
                    drNewDetail["QtyUnit"] = '1';
                    drNewDetail["QtyUnitDesc"] = BrironexConvert.ToString(drNewDetail["Unit1"]);
                    drNewDetail["FKPartyID"] = PartyID;
                    drNewDetail["PartyName"] = PartyName;
                    if (chkBatch) drNewDetail["Batch"] = BrironexConvert.ToString(dr1["Batch"]);
                    if (chkColor) drNewDetail["Color"] = BrironexConvert.ToString(dr1["Color"]);
                    drNewDetail["IssueType"] = "A";
                }
                // The serial number goes up for every report row, including rows sent to dsTemp,
                // so serial numbers can skip values.
                SrNoOrder++;
                // k is set to the current party ID, so while the party stays the same and is not
                // zero, the header is not set up again.
                k = i;
            }
            // Saves the last vendor's document, because inside the loop a save happens only when
            // the vendor changes.
            if (dsInvoice.Detail.Rows.Count > 0 & IsVandorWise && i > 0)
            {
                blSaveData(true, ref ConstraintErrMsg);
                if (!string.IsNullOrEmpty(ConstraintErrMsg))
                {
                    ErrorMessage = ErrorMessage + ConstraintErrMsg + "\r\n";
                }
                Result = true;
            }
            else if (IsReorderReport && TranAlias == "POBK")
            {
                // Switches this object's save procedure to the order book procedure. The change
                // stays in place for later saves made with this instance.
                SaveDataSP = "uspOrderBookAddUpd";
                blCalculateExpression(dsInvoice, "Detail", 'P');
                blSaveData(true, ref ConstraintErrMsg);
                if (!string.IsNullOrEmpty(ConstraintErrMsg))
                {
                    ErrorMessage = ErrorMessage + ConstraintErrMsg + "\r\n";
                }
                Result = true;
            }
            return Result;
        }
        #endregion
        /// <summary>
        /// Returns the rows of the first table whose Select flag is true, with a null flag counting
        /// as false. Returns an empty array when the data set is null or has no tables.
        /// </summary>
        public DataRow[] ReportData(System.Data.DataSet dsReport, char VendorOption, bool IsVandorWise)
        {
            DataRow[] drArrReportData = new DataRow[] { };
            if (dsReport != null && dsReport.Tables.Count > 0)
            {
                string strOderBy = "";
                DataRow[] dr2;
                // update the purchase dtl by marketing company
                foreach (DataRow drReport in dsReport.Tables[0].Select("Isnull(Select,'False')=True"))
                {
                    // For each selected row without a vendor, PurchaseDtl is copied from the first
                    // row that has the same marketing company and a nonzero vendor.
                    if (drReport.RowState != DataRowState.Deleted)
                    {
                        if (BrironexConvert.ToInt64(drReport["FKVendorID"]) == 0)
                        {
                            dr2 = dsReport.Tables[0].Select("MarketingCo = '" + BrironexConvert.ToString(drReport["MarketingCo"]).Replace("'", "''") + "' And FKVendorID<>0");
                            if (dr2.Length > 0)
                            {
                                drReport["PurchaseDtl"] = dr2[0]["PurchaseDtl"];
                            }
                        }
                    }
                }

                // When grouping by vendor, the rows are sorted by the vendor ID column for the
                // chosen option and then by name, so that each vendor's rows are next to each
                // other. Otherwise the sort string stays empty and the table's own row order is
                // kept.
                if (IsVandorWise)
                {
                    if (VendorOption == 'B')
                    {
                        strOderBy = "FKVendorID0 Asc, NameToDisplay ";
                    }
                    else if (VendorOption == 'L')
                    {
                        strOderBy = "FKVendorID Asc, NameToDisplay ";
                    }
                }
                drArrReportData = dsReport.Tables[0].Select("Isnull(Select,'False')=True", strOderBy);
            }
            return drArrReportData;
        }
        /// <summary>
        /// Only when grouping by vendor: clears dsInvoice and adds one draft header with the given
        /// series, the current time as entry and delivery date, the remarks "Reorder Report", the
        /// current user and a Tag of 302.
        /// </summary>
        private void DataToTransactionTable(bool IsVandorWise, Int64 PKSeriesID)
        {
            if(IsVandorWise)
            {
                dsInvoice.Clear();
                drTransaction drTranTemp = dsInvoice.Transaction.GetNewRow();
                dsInvoice.Transaction.AddRow(drTranTemp);
                dsInvoice.Transaction[0].FKSeriesID = PKSeriesID;
                blGetSetSeriesInfo(PKSeriesID);
                dsInvoice.Transaction[0].EntryDate = System.DateTime.Now;
                dsInvoice.Transaction[0].DeliveryDate = System.DateTime.Now;
                dsInvoice.Transaction[0].Remarks = "Reorder Report";
                dsInvoice.Transaction[0].DraftMode = true;
                dsInvoice.Transaction[0].FKUserID = objSystemDef.UserID;
                dsInvoice.ExtendedProperties["Tag"] = 302;
            }
        }

        #region Export Methods
        /// <summary>
        /// Builds one order in dsInvoice from an export header row and its detail rows, mapping the
        /// exported product IDs to local IDs. Products that cannot be mapped are not added; their
        /// names go into the header's remarks. After adding the lines, it runs the expression and
        /// total calculations. The order is not saved here, and the method returns true once it
        /// finishes.
        /// </summary>
        public bool blPurchaseOrdImport(DataSet dsExport, DataSet dsImportIDs, DataRow drExpTrn, Int64 FKVendorID, DateTime EntryDate, Int64 FKSeriesID, Int64 FKPostingID, bool CSVDocA1, bool CSVA1GST, bool CSVDocS1, bool XML, bool ImportAsDraft, Int64 FKTaxID, string TaxCode, string ExciseType, bool IsSameTransaction)
        {
            string Remarks = "";

            // The header row is added before the series info is applied.
            drTransaction drTrans = dsInvoice.Transaction.GetNewRow();
            dsInvoice.Tables[0].Rows.Add(drTrans);
            drTrans["PKInvID"] = 0;
            drTrans["FKSeriesID"] = FKSeriesID;
            blGetSetSeriesInfo(FKSeriesID);

            // With IsSameTransaction, the exported entry number and date are kept. Otherwise the
            // entry number is 0 and the date is EntryDate's day combined with the current time of
            // day.
            if (IsSameTransaction)
            {
                drTrans["EntryNo"] = drExpTrn["EntryNo"];
                drTrans["EntryDate"] = drExpTrn["EntryDate"];
            }
            else
            {
                drTrans["EntryNo"] = 0;
                drTrans["EntryDate"] = EntryDate.Date + System.DateTime.Now.TimeOfDay;
            }
            // The party is looked up by the exported name and alias only when the same transaction
            // is kept and no vendor was given. In all other cases FKVendorID is used, even when it
            // is 0.
            if (IsSameTransaction && FKVendorID == 0)
            {
                drTrans["FKPartyID"] = blGetPartyID(drExpTrn["PartyName"].ToString(), drExpTrn["PartyAlias"].ToString(), ref FKPostingID);
            }
            else
            {
                drTrans["FKPartyID"] = FKVendorID;
            }
            // Party details are loaded for the chosen party and for the location already on the
            // header.
            blSetPartyDtl(dsParty, BrironexConvert.ToInt64(drTrans["FKPartyID"]), BrironexConvert.ToInt64(drTrans["FKLocationID"]));
            blSetPartyReferBy();

           
            drTrans["FKTaxID"] = FKTaxID;
            drTrans["TaxCode"] = TaxCode;
            drTrans["CashDisc"] = 0;
            if (ImportAsDraft)
            {
                drTrans["DraftMode"] = true;
            }
            else
            {
                drTrans["DraftMode"] = false;
            }
            drTrans["FKUserID"] = SystemClass.General.objSystemDef.UserID;
            drTrans["DeliveryDate"] = EntryDate;
            // DATE_MODIFIED uses the same mix of the given day and the current time of day. The
            // exported document number and entry date are stored in GrNo and GrDate.
            drTrans["DATE_MODIFIED"] = EntryDate.Date + System.DateTime.Now.TimeOfDay;
            drTrans["PRINT_COUNT"] = 0;
            drTrans["GrNo"] = drExpTrn["DocumentNo"];
            drTrans["GrDate"] = drExpTrn["EntryDate"];
            if (drExpTrn.Table.Columns.Contains("Remarks"))
            {
                Remarks = BrironexConvert.ToString(drExpTrn["Remarks"]);
            }
            DataRow[] drSaleDtl = dsExport.Tables[1].Select("ID = " + BrironexConvert.ToInt64(drExpTrn["ID"]).ToString() + "And IsNull(FKSeriesID,0) = " + BrironexConvert.ToInt64(drExpTrn["SeriesID"]).ToString());
            
            foreach (DataRow dr in drSaleDtl)
            {
                // The export row's FKProdID is replaced by the local ID. A result of 0 means no
                // match. Example: if products A and B do not match and there were no remarks
                // before, Remarks becomes "Product Not Imported:A\r\nB\r\n". If the export header
                // already had remarks, the names are added straight after them.
                dr["FKProdID"] = SetID(dsImportIDs, "Product", BrironexConvert.ToInt64(dr["FKProdID"]), BrironexConvert.ToString(dr["Alias"]), XML,BrironexConvert.ToString(dr["NameToDisplay"]));
                if(BrironexConvert.ToInt64(dr["FKProdID"])==0)
                {
                    if(Remarks.Length==0)
                    {
                        Remarks = "Product Not Imported:";
                    }
                    Remarks = Remarks+ BrironexConvert.ToString(dr["NameToDisplay"]) + "\r\n";
                }
                else
                {
                    // New lines start with ID and series 0 and ModeForm 0. Product details are
                    // filled in first, and then the exported price, tax, quantity and discount
                    // values replace them.
                    drDetail drNewRow = dsInvoice.Detail.GetNewRow();
                    drNewRow["ID"] = 0;
                    drNewRow["FKSeriesID"] = 0;
                    drNewRow["SrNo"] = dr["SrNo"];
                    drNewRow["FKProdID"] = SetID(dsImportIDs, "Product", BrironexConvert.ToInt64(dr["FKProdID"]), BrironexConvert.ToString(dr["Alias"]), XML, BrironexConvert.ToString(dr["NameToDisplay"]));
                    blGetSetProductDetails(drNewRow, false, false, false, true, true, true); 
                    drNewRow["BarCode"] = dr["Barcode"];
                    drNewRow["Batch"] = dr["Batch"];
                    drNewRow["Color"] = dr["Color"];
                    drNewRow["MRP"] = dr["MRP"];
                    drNewRow["Rate"] = dr["Rate"];
                    drNewRow["RateUnit"] = dr["RateUnit"];
                    // Excise values are set according to which import format flag is set and the
                    // excise type.
                    SetExcise(dr, drNewRow, XML, CSVDocA1, CSVA1GST, CSVDocS1, ExciseType);
                    drNewRow["TaxRate"] = dr["TaxRate"];
                    drNewRow["Qty"] = dr["Qty"];
                    drNewRow["QtyUnit"] = dr["QtyUnit"];
                    drNewRow["FreeQty"] = dr["FreeQty"];
                    drNewRow["FreeQtyUnit"] = dr["FreeQtyUnit"];
                    drNewRow["TradeDisc"] = dr["TradeDisc"];
                    drNewRow["SchemeDisc"] = dr["SchemeDisc"];
                    drNewRow["SchemeDiscType"] = BrironexConvert.ToString(dr["SchemeDiscType"]);
                    drNewRow["LotDisc"] = BrironexConvert.ToDecimal(dr["LotDisc"]);
                    drNewRow["Remarks"] = dr["Remarks"];
                    drNewRow["ModeForm"] = 0;
                    drNewRow["Charged"] = BrironexConvert.ToDecimal(dr["Charged"]);
                    drNewRow["Free"] = BrironexConvert.ToDecimal(dr["Free"]);
                    drNewRow["CauseOfVirtual"] = dr["CauseOfVirtual"];
                    dsInvoice.Detail.AddRow(drNewRow);
                }
            }
            
            // Remarks is written only after all lines are done, so that it includes every product
            // that was not imported.
            drTrans["Remarks"] = Remarks;
            // Line expressions and totals are worked out once, after every line has been added.
            blCalculateExpression(dsInvoice, 'P');
            blSetTotalForGrid();
            return true;
        }
        #endregion
    }

    /// <summary>
    /// The concrete purchase order type: it sets the document's extended properties when it is
    /// built and adds a list query for the current user.
    /// </summary>
    class blPurchaseOrder : blPurchaseOrd
    {
        #region DefCtor
        public blPurchaseOrder()
        {
            SetDefaults();
        }

        public blPurchaseOrder(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        /// <summary>
        /// These extended properties must be set before blSetProperties runs, so that the
        /// properties are in place when it runs.
        /// </summary>
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "PORD";
            dsInvoice.ExtendedProperties["Tag"] = 302;
            dsInvoice.ExtendedProperties["TranType"] = 'P';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            blSetProperties();
        }
        #endregion

        #region Purchase Order Methods
        /// <summary>
        /// Calls uspPurOrdGetModifiedList with the current user's ID and returns the data set it
        /// produces.
        /// </summary>
        public DataSet blPurOrdGetModifiedList()
        {
            string[] PropNameArray = { "@FKUserID" };
            object[] PropValueArray = { objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspPurOrdGetModifiedList", PropNameArray, PropValueArray, ConnectionString);
        }
        #endregion
    }
}
