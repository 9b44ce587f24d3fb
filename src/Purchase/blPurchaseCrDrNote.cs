/*
 * Builds and edits purchase credit and debit notes on top of the blTran transaction engine.
 * blSetBaseProperties names the stored procedures, transaction table and validation switches that
 * the base class uses, and blPostSetProperties then adjusts captions and defaults on the shared
 * dsInvoice dataset. The fill methods (blSetReportData, blSetSalesRtnData, blPurCrNoteImport) add
 * Detail rows that depend on dsInvoice.Transaction[0], call product, rate and tax helpers for each
 * row, and recalculate totals once at the end. The other methods read dsInvoice or the database to
 * link lines to source purchase invoices, delete a saved note, or load locked stock rows for
 * selection.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using GeneralClass;
using BL.Main;
using BrironexDataControls;
using BL.CommonUI;
using SystemClass;

namespace BL.Purchase
{
    /// <summary>
    /// Purchase note logic derived from blTran. Every member reads or writes the inherited
    /// dsInvoice, so Transaction row 0 must exist before any fill method runs.
    /// </summary>
    class blPurchaseCrDrNote : blTran
    {
        /// <summary>
        /// Adds nothing to base construction. The connection string and the system and return-type
        /// objects that later methods pass on arrive only through the other constructor.
        /// </summary>
        public blPurchaseCrDrNote()
        {

        }

        /// <summary>
        /// Hands the connection string, system settings and return-type IDs to blTran unchanged.
        /// objSystemDef (UsePriceList, AutoInvInRtn, NonSalableStockLoc) and objReturnTypes
        /// (SaleableID, ExpiryID, DamagedID and others) are read throughout this class.
        /// </summary>
        public blPurchaseCrDrNote(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
        /// <summary>
        /// Supplies the configuration the base engine runs on. The base call comes first, so each
        /// assignment below overrides any default the base sets for the same property.
        /// </summary>
        public override void blSetBaseProperties()
        {
            // Must stay ahead of the assignments below, or the base values would replace the
            // purchase-note names.
            base.blSetBaseProperties();
            // The get, save, delete and convert-to-draft procedures the base class calls for this
            // document type.
            GetDataSP = "uspPurCrNoteGet";
            SaveDataSP = "uspPurCrNoteAddUpd";
            DeleteDataSP = "uspPurCrNoteDelete";
            CancelDataSP = "uspPurCrNoteConvertToDraft";
            // Lookup procedures for vendor details, ID by reference number, price list, returns,
            // invoices, reference checks, advances and due quantity.
            GetPartyDetailSP = "uspGetVendorInfo";
            GetIDByRefNoSP = "uspGetIDByRefNo";
            GetPriceListSP = "uspVendorPriceListIDGet";
            GetReturnListSP = "uspPurInvGetReturn";
            // blGetPurchInv calls this same procedure by name with its own parameter list.
            GetInvoiceListSP = "uspPurCrNoteGetInv";
            CheckRefrencesSP = "uspPurCrNoteIsExist";
            GetAdvanceListSP = "uspPurInvGetPayment";
            GetDueQtySP = "uspGetDueQtyforPurchaseRtn";
            GetDataForListSP = "uspPurCrNoteGetList";
            GetIDListSP = "uspPurCrNoteGetIDList";
            GetPartyIDSP = "uspGetVendByNameNAlias";
            // Table name and key column the base engine uses for this transaction.
            TranTableName = "tblPurCrNote_Trn";
            UniqueColumn = "PKID";
            // Footer, reference and batch/color checks are switched on. Margin and rate checks are
            // switched off.
            ValidateFooter = true;
            ValidateRefrences = true;
            ValidateMargin = false;
            ValidateBatchColor = true;
            ValidateRates = false;
            // Price lists are applied only when the system definition turns UsePriceList on.
            ApplyPriceList = objSystemDef.UsePriceList;
            CallSPWBT = true;

        }
        /// <summary>
        /// Runs after base setup, once dsInvoice exists, and sets captions and default values on
        /// its Detail table.
        /// </summary>
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();

            // Captions that end in "/L" or "/N" are kept exactly as written. The grid that reads
            // them depends on the full text.
            dsInvoice.Detail.ChargedRateColumn.Caption = "Charged Rate/L";
            dsInvoice.Detail.ReturnTypeColumn.Caption = "Return Type";
            dsInvoice.Detail.InvoiceNoColumn.Caption = "Invoice No";
            dsInvoice.Detail.HdrInvoiceNoColumn.Caption = "Header Invoice No";
            dsInvoice.Detail.InvoiceDateColumn.Caption = "Invoice Date";
            dsInvoice.Detail.ChallanNoColumn.Caption = "Return No/L";
            dsInvoice.Detail.ChallanSrNoColumn.Caption = "Return SrNo/L";
            dsInvoice.Detail.DeductionColumn.Caption = "Deduction";
            dsInvoice.Detail.TaxCalcMethodColumn.Caption = "Tax Calc. Method";
            // RefInvoiceDate is not part of the typed Detail table. The Contains guard matters
            // because DataColumnCollection.Add throws DuplicateNameException when the column
            // already exists, for example on a second call.
            if (!dsInvoice.Detail.Columns.Contains("RefInvoiceDate"))
            {
                dsInvoice.Detail.Columns.Add("RefInvoiceDate", typeof(DateTime));
                dsInvoice.Detail.Columns["RefInvoiceDate"].Caption = "RefInvoiceDate/N";
            }

            // Under alias "PRTN" the reference number becomes optional. Under any other alias it
            // keeps the value the base set.
            if (TranAlias == "PRTN")
                IsMandatoryRefNo = false;

            // Under "PCRN", new Detail rows default to the price-difference return type and Rate
            // is captioned as the current rate. Under every other alias, new rows default to the
            // saleable return type.
            if (TranAlias == "PCRN")
            {
                dsInvoice.Detail.RateColumn.Caption = "Current Rate";
                dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.PriceDiffID;
            }
            else
                dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.SaleableID;

            dsInvoice.Detail.InvNoToPrintColumn.Caption = "Invoice No To Print";
            dsInvoice.Detail.InvDateToPrintColumn.Caption = "Invoice Date To Print";
        }
        /// <summary>
        /// Lists the tables the base engine handles together for this document. Two slots can be
        /// null: the ImageDtl slot when the dataset has no such table, and the EWayDetail slot when
        /// it has no rows.
        /// </summary>
        public override void SetTableList()
        {
            base.SetTableList();
            // Code that walks dtList has to allow for those null entries.
            dtList = new DataTable[] { dtTransaction, dtDetail, dsInvoice.PaymentDtl, dtReturn, dsInvoice.AdjustmentsHdr, dtBillingHeadDtl, dsInvoice.AdvanceAdj, dsInvoice.VoucherTrn, dsInvoice.VoucherDtl, dsInvoice.CostCenterDtl, dsInvoice.ProdUniqueMas, dsInvoice.ProdUniqueMasReturn, dsInvoice.Tables.Contains("ImageDtl") ? dsInvoice.Tables["ImageDtl"] : null, dsInvoice.EWayDetail.Count > 0 ? dsInvoice.EWayDetail : null };
        }

        /// <summary>
        /// Adds a round-off check after the base validation has filled dsMessages.
        /// </summary>
        public override dsMessage blValidData()
        {
            // Base validation runs first. Its messages stay in dsMessages, and the bill-amount
            // error is added to them.
            base.blValidData();
            //round OFF BILL.
            if ((dsInvoice.Transaction[0].RoundOff) && (dsInvoice.Transaction[0].VendorInvAmt - Convert.ToInt32(dsInvoice.Transaction[0].VendorInvAmt) != 0.00M))
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("InvalidBillAmt"), "Bill Amount");
            // Returns the same dsMessages instance, holding both base and local errors.
            return dsMessages;
        }
        /// <summary>
        /// Returns the vendor's purchase invoices available for this note, filtered by location,
        /// series and entry date. nUID is sent as PurCrNoteId, so the procedure also receives the
        /// current note ID. The raw DataSet comes straight from the procedure.
        /// </summary>
        public DataSet blGetPurchInv(long intVendorID, long locationId, long FKSeriesID, long nUID, Object InvoiceDate)
        {
            string[] SPParam = { "PKVendorID", "LocationId", "FKSeriesID", "PurCrNoteId", "InvoiceDate" };
            Object[] SPValue = { intVendorID, locationId, FKSeriesID, nUID, InvoiceDate };
            return SystemClass.GlobalConnection.GetDataSet("uspPurCrNoteGetInv", SPParam, SPValue, ConnectionString);
        }
        /// <summary>
        /// Convenience overload that runs the full fill with IsReturn false, so matching ignores
        /// location.
        /// </summary>
        public void blSetReportData(DataSet dsReport, string RptName, string Remarks)
        {
            blSetReportData(dsReport, RptName, Remarks, false);
        }
        /// <summary>
        /// Adds one Detail line for each selected report row whose product and lot are not already
        /// on the note. Product comes from FKProdID or PKProdID (0 if neither exists) and lot from
        /// "Lot No" (0 if absent). Location, return type, quantity, tax, invoice link and rate are
        /// then set in that order. Existing lines are never changed. Totals are recalculated once
        /// after the loop.
        /// </summary>
        public void blSetReportData(DataSet dsReport, string RptName, string Remarks, bool IsReturn)
        {

            drDetail drOrder; drDetail[] RowsSel;
            Int64 i, k;
            // Stays 0 on the non-return path. On the return path it is reset for every selected
            // row.
            Int64 nLocationID = 0;
            drOrder = null;

            // Only row-level state is kept between iterations. Each new line is built
            // independently.
            foreach (DataRow dr in dsReport.Tables[0].Rows)
            {
                // FKProdID wins when both id columns exist. A row with neither gets product 0.
                if (dr.Table.Columns.Contains("FKProdID"))
                    i = BrironexConvert.ToInt64(dr["FKProdID"]);
                else if (dr.Table.Columns.Contains("PKProdID"))
                    i = BrironexConvert.ToInt64(dr["PKProdID"]);
                else
                    i = 0;

                // Unselected rows are skipped entirely, including any unique-ID handling.
                if (BrironexConvert.ToBoolean(dr["Select"]))
                {
                    if (dsReport.Tables[0].Columns.Contains("Lot No"))
                        k = BrironexConvert.ToInt64(dr["Lot No"]);
                    else
                        k = 0;

                    // Return mode adds location to the match, so the same product and lot at a
                    // different location becomes a separate line.
                    if (IsReturn)
                    {
                        if (dsReport.Tables[0].Columns.Contains("FKLocationID"))
                            nLocationID = BrironexConvert.ToInt64(dr["FKLocationID"]);
                        else
                            nLocationID = 0;
                        // ModeForm<>2 leaves out lines already flagged with mode 2, so a
                        // product/lot pair on such a line can be added again.
                        RowsSel = dsInvoice.Detail.GetSelectedRows("ModeForm<>2 And FKProdID = " + i + " And FKLotID = " + k + " And FKLOcationID= " + nLocationID);
                    }
                    else
                    {
                        RowsSel = dsInvoice.Detail.GetSelectedRows("ModeForm<>2 And FKProdID = " + i + " And FKLotID = " + k);
                    }
                    // A line that already matches is left alone. Quantities from the report are
                    // not added to it.
                    if (RowsSel.Length == 0)
                    {
                        // The row is added to Detail before its fields are set, so the helpers
                        // below work on a row that is already in the table.
                        drOrder = dsInvoice.Detail.GetNewRow();
                        dsInvoice.Detail.AddRow(drOrder);
                        drOrder["FKProdID"] = i;
                        // The line goes to the note's non-saleable location only when the report
                        // row reports exactly that location. Otherwise it takes the note's main
                        // location.
                        if ((dr.Table.Columns.Contains("FKLocationID") && BrironexConvert.ToInt64(dr["FKLocationID"]) == dsInvoice.Transaction[0].FKNonSaleableID))
                        {
                            drOrder["FKLocationID"] = dsInvoice.Transaction[0].FKNonSaleableID;
                        }
                        else
                        {
                            drOrder["FKLocationID"] = dsInvoice.Transaction[0].FKLocationID;
                        }
                        drOrder["FKLotID"] = k;
                        // Loads product data for the line. The IsExpiryApplied, IsUniqueIDApplied
                        // and SellLoose flags read below come from this step, as does
                        // dsProduct.Product[0].
                        blGetSetProductDetails(drOrder, IsReturn, k);

                        // Non-saleable rows become Expiry when the product tracks expiry and the
                        // report's ExpiryDate is before today. Otherwise they become Damaged. All
                        // other rows are Saleable.
                        if ((dr.Table.Columns.Contains("FKLocationID") && BrironexConvert.ToInt64(dr["FKLocationID"]) == dsInvoice.Transaction[0].FKNonSaleableID))
                        {
                            // A blank ExpiryDate or a missing ExpiryDate column falls through to
                            // Damaged.
                            if ((bool)drOrder["IsExpiryApplied"] && dsReport.Tables[0].Columns.Contains("ExpiryDate") && dr["ExpiryDate"].ToString() != "" && BrironexConvert.ToDateTime(dr["ExpiryDate"]).Date < System.DateTime.Today.Date)
                            {
                                drOrder["ReturnTypeID"] = objReturnTypes.ExpiryID;
                            }
                            else
                            {
                                drOrder["ReturnTypeID"] = objReturnTypes.DamagedID;
                            }
                        }
                        else
                            drOrder["ReturnTypeID"] = objReturnTypes.SaleableID;

                        // Applies the effects of the chosen return type before quantity and rate
                        // are set, so those later steps see the final type.
                        SetAfterChangeRtnType(drOrder, false);
                        // Quantity comes only from these report names and ExcessStock. Any other
                        // RptName leaves Qty at the value the helpers gave it.
                        if ((RptName == "NonMoving") || (RptName == "NonSalable") || (RptName == "Collected Locked Data") || RptName == "NearExpiry")
                        {
                            // Stock(Unit2) is used only when the product sells loose, the note
                            // uses the loose unit, and the report has that column. Otherwise
                            // Stock(Unit1) is read.
                            if (dsProduct.Product[0].SellLoose && dsInvoice.Transaction[0].SellLooseUnit && dsReport.Tables[0].Columns.Contains("Stock(Unit2)"))
                            {
                                drOrder["Qty"] = BrironexConvert.ToDecimal(dr["Stock(Unit2)"]);
                            }
                            else
                            {
                                drOrder["Qty"] = BrironexConvert.ToDecimal(dr["Stock(Unit1)"]);
                            }
                        }
                        else if (RptName == "ExcessStock")
                        {
                            // ExcessStock reports may carry either a "Qty" or an "Excess Stock"
                            // column. "Qty" takes priority.
                            if (dsReport.Tables[0].Columns.Contains("Qty"))
                            {
                                drOrder["Qty"] = BrironexConvert.ToDecimal(dr["Qty"]);
                            }
                            else
                            {
                                drOrder["Qty"] = BrironexConvert.ToDecimal(dr["Excess Stock"]);
                            }
                        }
                        // Batch and Color are copied together. Color is read whenever the Batch
                        // column exists.
                        if (dr.Table.Columns.Contains("Batch"))
                        {
                            drOrder["Batch"] = dr["Batch"];
                            drOrder["Color"] = dr["Color"];
                        }
                        // Line tax is set here only when the note header has no tax (FKTaxID 0)
                        // and the report supplies FKPurchaseTaxID.
                        if (dsInvoice.Transaction[0].FKTaxID == 0 && dr.Table.Columns.Contains("FKPurchaseTaxID"))
                        {
                            // When both state IDs are set and differ, the tax is worked out from
                            // the product by SetTaxID. In every other case the report's purchase
                            // tax is copied.
                            if ((dsInvoice.Transaction[0].FKStateID != 0 && dsInvoice.Transaction[0].FKStateIDLoc != 0) && dsInvoice.Transaction[0].FKStateID != dsInvoice.Transaction[0].FKStateIDLoc)
                            {
                                // If product data is missing in that case, the report's tax is
                                // used as a fallback.
                                if (dsProduct != null && dsProduct.Product.Count > 0)
                                {
                                    BrironexDataControls.DataSets.drProduct _drProd = dsProduct.Product[0];
                                    SetTaxID(drOrder, TranType, dsInvoice, TranAlias, _drProd);
                                }
                                else
                                {
                                    drOrder["FKTaxID"] = dr["FKPurchaseTaxID"];
                                    drOrder["TaxCode"] = dr["TaxCode"];
                                }
                            }
                            else
                            {
                                drOrder["FKTaxID"] = dr["FKPurchaseTaxID"];
                                drOrder["TaxCode"] = dr["TaxCode"];
                            }
                        }
                        // Every added line gets the same caller-supplied remarks.
                        drOrder["Remarks"] = Remarks;
                        // Invoice references and discounts are copied only when the report row's
                        // vendor is non-zero and equals the note's non-zero party. Lines from
                        // another vendor keep no invoice link.
                        if (BrironexConvert.ToInt64(dr["FKVendorID"]) != 0 && dsInvoice.Transaction[0].FKPartyID != 0 && BrironexConvert.ToInt64(dr["FKVendorID"]) == dsInvoice.Transaction[0].FKPartyID)
                        {
                            drOrder.FKInvoiceID = BrironexConvert.ToInt64(dr["FKInvoiceID"]);
                            drOrder["InvoiceNo"] = BrironexConvert.ToString(dr["InvoiceNo"]);
                            drOrder["InvoiceDate"] = BrironexConvert.ToDateTime(dr["InvoiceDate"]);
                            drOrder["InvoiceSrNo"] = BrironexConvert.ToInt64(dr["InvoiceSrNo"]);
                            drOrder.FKInvoiceSrID = BrironexConvert.ToInt64(dr["FKInvoiceSrID"]);
                            if (dr.Table.Columns.Contains("TradeDisc"))
                            {
                                drOrder["TradeDisc"] = BrironexConvert.ToDecimal(dr["TradeDisc"]);
                            }
                            if (dr.Table.Columns.Contains("SchemeDisc"))
                            {
                                drOrder["SchemeDisc"] = BrironexConvert.ToDecimal(dr["SchemeDisc"]);
                            }
                            if (dr.Table.Columns.Contains("LotDisc"))
                            {
                                drOrder["LotDisc"] = BrironexConvert.ToDecimal(dr["LotDisc"]);
                            }
                            if (dr.Table.Columns.Contains("Scheme"))
                            {
                                // A scheme like "10+2" is split at the first "+". IndexOf gives 2,
                                // Substring(0,2) is "10" (Charged) and Substring(3) is "2" (Free).
                                // A scheme without "+" is ignored.
                                string strScheme = BrironexConvert.ToString(dr["Scheme"]);
                                if (strScheme.Contains("+"))
                                {
                                    drOrder["Scheme"] = strScheme;
                                    drOrder["Charged"] = BrironexConvert.ToDecimal(BrironexConvert.ToString(strScheme).Substring(0, BrironexConvert.ToString(strScheme).IndexOf("+")));
                                    drOrder["Free"] = BrironexConvert.ToDecimal(BrironexConvert.ToString(strScheme).Substring(BrironexConvert.ToString(strScheme).IndexOf("+") + 1));
                                }
                            }
                        }
                        // Rate is fetched after product, location, return type, tax and discounts
                        // are on the row, because blGetRate is given the whole row.
                        drOrder["Rate"] = blGetRate(drOrder);

                        // Products with unique IDs get individual unit records attached to this
                        // line.
                        if (BrironexConvert.ToBoolean(drOrder["IsUniqueIDApplied"]))
                        {
                            SetUniqueID(drOrder);
                        }
                    }
                }
            }
            // Recalculates line amounts and grid totals once, after all new lines exist.
            blCalculateExpression(dsInvoice, TranType);
            blSetTotalForGrid();
        }
        /// <summary>
        /// Copies up to the line's quantity of unit records into dsInvoice.ProdUniqueMas, marking
        /// each one Sold and stamping it with this line's ID and SrNo.
        /// </summary>
        private void SetUniqueID(drDetail drOrder)
        {
            int i = 0;
            // Loose-selling products count in TotalQtyUnit2, all others in TotalQty.
            decimal nCurQty = (bool)drOrder["SellLoose"] ? (decimal)drOrder["TotalQtyUnit2"] : (decimal)drOrder["TotalQty"];
            drProdUnique drProdUnique;
            dsProdUnique dsProdUnique = new dsProdUnique();
            // Fills a fresh local dataset with unit records for this series, product, lot,
            // location and line.
            blGetUniqueID(dsProdUnique, dsInvoice.Transaction[0].FKSeriesID, (Int64)drOrder["FKProdID"], drOrder.FKLotID, (Int64)drOrder["FKLocationID"], (Int64)drOrder["ID"], (Int64)drOrder["SrNo"]);

            foreach (drProdUnique dr in dsProdUnique.ProdUniqueMas.Rows)
            {
                // Copying stops once i reaches the quantity. With a quantity of 3 and 5 records,
                // records 0–2 are copied. With 2.5, records 0, 1 and 2 are copied, because 2 <
                // 2.5.
                if (i < nCurQty)
                {
                    drProdUnique = dsInvoice.ProdUniqueMas.GetNewRow();
                    drProdUnique.PKProdUniqueID = dr.PKProdUniqueID;
                    drProdUnique.UniqueID = dr.UniqueID;
                    drProdUnique.FKProdID = dr.FKProdID;
                    drProdUnique.FKLotID = dr.FKLotID;
                    drProdUnique.FKLocationID = dr.FKLocationID;
                    // Each copied record is flagged as sold against this line.
                    drProdUnique.Sold = true;
                    drProdUnique.OutTrnID = (Int64)drOrder["ID"];
                    drProdUnique.OutTrnSrNo = (Int64)drOrder["SrNo"];
                    dsInvoice.ProdUniqueMas.AddRow(drProdUnique);
                    i++;
                }
                else
                    break;
            }
            // AcceptChanges marks the copied records Unchanged, so GetChanges or a RowState check
            // will not report them as Added.
            dsInvoice.ProdUniqueMas.AcceptChanges();
        }
        /// <summary>
        /// Builds non-saleable Detail lines from a sales-return selection. A first pass merges
        /// selected rows by product and lot. A second pass adds a line for each merged row that is
        /// not already on the note. Unit2UpdateFlag decides how fractional Unit1 quantities are
        /// stored.
        /// </summary>
        public void blSetSalesRtnData(DataSet dsReport, string Unit2UpdateFlag, string Remarks)
        {
            DataSet dsRptTemp = new DataSet();
            // Clone copies only the schema, so dsRptTemp starts with no rows.
            dsRptTemp = dsReport.Clone();
            foreach (DataRow dr in dsReport.Tables[0].Rows)
            {
                if (BrironexConvert.ToBoolean(dr["Select"]))
                {
                    // Looks for a merged row with the same product and lot.
                    DataRow[] Rows = dsRptTemp.Tables[0].Select("FKProdID = " + BrironexConvert.ToInt64(dr["FKProdID"]) + " And PKLotID = " + BrironexConvert.ToInt64(dr["PKLotID"]), "");
                    if (Rows.Length == 0)
                    {
                        DataRow drNew = dsRptTemp.Tables[0].NewRow();
                        // The first occurrence is copied whole. Later rows only add their
                        // TotalQtyUnit1, for example 3 and 2 for the same lot become 5. All other
                        // fields keep the first row's values.
                        SystemClass.General.CopyItemArray(dr, drNew);
                        dsRptTemp.Tables[0].Rows.Add(drNew);
                    }
                    else
                    {
                        Rows[0]["TotalQtyUnit1"] = BrironexConvert.ToDecimal(Rows[0]["TotalQtyUnit1"]) + BrironexConvert.ToDecimal(dr["TotalQtyUnit1"]);
                    }
                }
            }
            // Marks the merged rows Unchanged before they are read.
            dsRptTemp.AcceptChanges();
            drDetail drOrder; drDetail[] RowsSel;

            Int64 i, k;
            // Set per row. True means the quantity was split and a second Unit2 line must be
            // appended.
            bool RetValue = false;
            foreach (DataRow dr in dsRptTemp.Tables[0].Rows)
            {
                RetValue = false;
                if (BrironexConvert.ToBoolean(dr["Select"]))
                {
                    i = BrironexConvert.ToInt64(dr["FKProdID"]);

                    k = BrironexConvert.ToInt64(dr["PKLotID"]);

                    // A matching line not in mode 2 causes the merged row to be skipped. Its
                    // quantity is not added to that line.
                    RowsSel = dsInvoice.Detail.GetSelectedRows("ModeForm<>2 And FKProdID = " + i + " And FKLotID = " + k);

                    if (RowsSel.Length == 0)
                    {
                        drOrder = dsInvoice.Detail.GetNewRow();
                        dsInvoice.Detail.AddRow(drOrder);
                        drOrder["FKProdID"] = i;
                        // Every line from this method goes to the note's non-saleable location,
                        // without the location check that blSetReportData makes.
                        drOrder["FKLocationID"] = dsInvoice.Transaction[0].FKNonSaleableID;
                        drOrder.FKLotID = k;
                        blGetSetProductDetails(drOrder, false, k);
                        // Expiry applies when the product tracks expiry and the date is before
                        // today. A blank date or a later date gives Damaged.
                        if (((bool)drOrder["IsExpiryApplied"] && dr["ExpiryDate"].ToString() != "" && BrironexConvert.ToDateTime(dr["ExpiryDate"]).Date < System.DateTime.Today.Date))
                        {
                            drOrder["ReturnTypeID"] = objReturnTypes.ExpiryID;
                        }
                        else
                        {
                            drOrder["ReturnTypeID"] = objReturnTypes.DamagedID;
                        }
                        // Applies the effects of the return type before quantity and rate are set.
                        SetAfterChangeRtnType(drOrder, false);
                        // "D" keeps the decimal Unit1 quantity as it is, for example 2.5.
                        if (Unit2UpdateFlag == "D")
                        {
                            drOrder["Qty"] = BrironexConvert.ToDecimal(dr["TotalQtyUnit1"]);
                            drOrder["QtyUnit"] = '1';
                            drOrder["QtyUnitDesc"] = BrironexConvert.ToString(dr["Unit1"]);
                        }
                        else if (Unit2UpdateFlag == "N")
                        {
                            // "N" truncates to whole Unit1, so 2.7 becomes 2 and the fraction is
                            // dropped.
                            drOrder["Qty"] = (int)BrironexConvert.ToDecimal(dr["TotalQtyUnit1"]);
                            drOrder["QtyUnit"] = '1';
                            drOrder["QtyUnitDesc"] = BrironexConvert.ToString(dr["Unit1"]);
                        }
                        else
                        {
                            // Any other flag splits the quantity. A whole quantity stays in Unit1
                            // unchanged.
                            if ((BrironexConvert.ToDecimal(dr["TotalQtyUnit1"]) - (int)BrironexConvert.ToDecimal(dr["TotalQtyUnit1"]) == 0))
                            {
                                drOrder["Qty"] = BrironexConvert.ToDecimal(dr["TotalQtyUnit1"]);
                                drOrder["QtyUnit"] = '1';
                                drOrder["QtyUnitDesc"] = BrironexConvert.ToString(dr["Unit1"]);
                            }
                            else
                            {
                                // With a whole part present, for example 2.5, this line takes 2 in
                                // Unit1 and RetValue requests a second line for the 0.5.
                                if ((int)BrironexConvert.ToDecimal(dr["TotalQtyUnit1"]) > 0)
                                {
                                    drOrder["Qty"] = (int)BrironexConvert.ToDecimal(dr["TotalQtyUnit1"]);
                                    drOrder["QtyUnit"] = '1';
                                    drOrder["QtyUnitDesc"] = BrironexConvert.ToString(dr["Unit1"]);
                                    RetValue = true;
                                }
                                else
                                {
                                    // With no whole part, for example 0.5 and ProdConv1 10, the
                                    // single line holds 0.5 × 10 = 5 in Unit2.
                                    drOrder["Qty"] = (BrironexConvert.ToDecimal(dr["TotalQtyUnit1"]) - (int)BrironexConvert.ToDecimal(dr["TotalQtyUnit1"])) * BrironexConvert.ToDecimal(drOrder["ProdConv1"]);
                                    drOrder["QtyUnit"] = '2';
                                    drOrder["QtyUnitDesc"] = BrironexConvert.ToString(dr["Unit2"]);
                                }
                            }
                        }

                        // Batch, Color and UniqueID are always read from the merged row.
                        drOrder["Batch"] = dr["Batch"];
                        drOrder["Color"] = dr["Color"];
                        drOrder["UniqueID"] = dr["UniqueID"];
                        drOrder["Remarks"] = Remarks;
                        // Rate is fetched before the invoice and discount fields below are copied,
                        // so blGetRate sees the row without them.
                        drOrder["Rate"] = blGetRate(drOrder);
                        // Invoice references are copied only when the vendor on the row is
                        // non-zero and equals the note's non-zero party.
                        if (BrironexConvert.ToInt64(dr["FKVendorID"]) != 0 && dsInvoice.Transaction[0].FKPartyID != 0 && BrironexConvert.ToInt64(dr["FKVendorID"]) == dsInvoice.Transaction[0].FKPartyID)
                        {
                            drOrder.FKInvoiceID = BrironexConvert.ToInt64(dr["FKInvoiceID"]);
                            drOrder["InvoiceNo"] =
                                BrironexConvert.ToString(dr["InvoiceNo"]);
                            drOrder["InvoiceDate"] = BrironexConvert.ToDateTime(dr["InvoiceDate"]);
                            drOrder["InvoiceSrNo"] = BrironexConvert.ToInt64(dr["InvoiceSrNo"]);
                            drOrder.FKInvoiceSrID = BrironexConvert.ToInt64(dr["FKInvoiceSrID"]);
                            // These checks test the Detail table's columns, so the merged row is
                            // read for each discount column that Detail has.
                            if (drOrder.Table.Columns.Contains("TradeDisc"))
                            {
                                drOrder["TradeDisc"] = BrironexConvert.ToDecimal(dr["TradeDisc"]);
                            }
                            if (drOrder.Table.Columns.Contains("SchemeDisc"))
                            {
                                drOrder["SchemeDisc"] = BrironexConvert.ToDecimal(dr["SchemeDisc"]);
                            }
                            if (drOrder.Table.Columns.Contains("LotDisc"))
                            {
                                drOrder["LotDisc"] = BrironexConvert.ToDecimal(dr["LotDisc"]);
                            }
                            if (dr.Table.Columns.Contains("Scheme"))
                            {
                                string strScheme = BrironexConvert.ToString(dr["Scheme"]);
                                // Same "Charged+Free" split as in blSetReportData. For "10+2",
                                // Charged is 10 and Free is 2.
                                if (strScheme.Contains("+"))
                                {
                                    drOrder["Scheme"] = strScheme;
                                    drOrder["Charged"] = BrironexConvert.ToDecimal(BrironexConvert.ToString(strScheme).Substring(0, BrironexConvert.ToString(strScheme).IndexOf("+")));
                                    drOrder["Free"] = BrironexConvert.ToDecimal(BrironexConvert.ToString(strScheme).Substring(BrironexConvert.ToString(strScheme).IndexOf("+") + 1));
                                }
                            }
                        }
                        // Appends a copy of the line just built, with every value copied,
                        // including invoice links and rate.
                        if (RetValue)
                        {
                            dsInvoice.Detail.Rows.Add(drOrder.ItemArray);
                            // The copy is the last row in Detail, because Rows.Add appends.
                            DataRow drLast = dsInvoice.Detail.Rows[dsInvoice.Detail.Rows.Count - 1];
                            // The copy's SrNo is one more than the original's. For 2.5 units with
                            // ProdConv1 10, the original holds 2 in Unit1 and the copy holds 0.5 ×
                            // 10 = 5 in Unit2.
                            drLast["SrNo"] = BrironexConvert.ToInt64(drLast["SrNo"]) + 1;
                            drLast["Qty"] = ((decimal)dr["TotalQtyUnit1"] - (int)(decimal)dr["TotalQtyUnit1"]) * BrironexConvert.ToDecimal(drOrder["ProdConv1"]);
                            drLast["QtyUnit"] = '2';
                            drLast["QtyUnitDesc"] = BrironexConvert.ToString(dr["Unit2"]);
                        }
                    }
                }
            }
            // Recalculates line amounts and totals once, after all lines are added.
            blCalculateExpression(dsInvoice, TranType);
            blSetTotalForGrid();
        }
        /// <summary>
        /// Builds one note from an exported transaction row and its detail rows. Products are
        /// mapped to local IDs. Lines are linked to invoices and returns, tax is optionally removed
        /// from tax-inclusive rates, and billing heads are added. Returns false when neither a
        /// detail line nor a billing head was produced. Otherwise it recalculates and copies NetAmt
        /// into VendorInvAmt.
        /// </summary>
        public bool blPurCrNoteImport(DataSet dsExport, DataSet dsInvoiceIDs, dsInvoiceList dsReturn, DataRow drExpTrn, char DocType, Int64 FKVendorID, DateTime EntryDate, Int64 FKSeriesID, string PartyName, Int64 FKPostingID, bool CSVDocA1, bool CSVA1GST, bool CSVDocS1, bool XML, string ExciseType, bool ImportAsDraft, bool IsSameTransaction)
        {
            // Collects the export remarks and the names of products that could not be mapped. It
            // is also passed by ref to SetBillingHeadDetail.
            string strErrorMsg = "";
            blTaxMas objTax = new blTaxMas(ConnectionString, objSystemDef, objReturnTypes);
            // When set, imported rates include tax, and the tax is removed from Rate and LotDisc
            // further down.
            bool nRatesInclTax = BrironexConvert.ToBoolean(drExpTrn["RatesInclTax"]);
            // The new transaction row is added at once, so the party and series helpers below can
            // work with it.
            DataRow drTransction = dsInvoice.Tables[0].NewRow();
            dsInvoice.Tables["Transaction"].Rows.Add(drTransction);
            drTransction["PKInvID"] = 0;
            drTransction["FKSeriesID"] = FKSeriesID;
            // Loads series settings for the target series before any party or line data is set.
            blGetSetSeriesInfo(FKSeriesID);
            // A same-transaction import keeps the exported entry number and date. Otherwise
            // EntryNo is 0 and the date is the caller's EntryDate at the current clock time.
            if (IsSameTransaction)
            {
                drTransction["EntryNo"] = drExpTrn["EntryNo"];
                drTransction["EntryDate"] = drExpTrn["EntryDate"];
            }
            else
            {
                drTransction["EntryNo"] = 0;
                drTransction["EntryDate"] = EntryDate.Date + System.DateTime.Now.TimeOfDay;
            }
            // The party is resolved by exported name and alias only when importing the same
            // transaction with no vendor given. blGetPartyID can change FKPostingID through ref,
            // and the new value then fills FKAccountID and FKPostAccID.
            if (IsSameTransaction && FKVendorID == 0)
            {
                drTransction["FKPartyID"] = blGetPartyID(drExpTrn["PartyName"].ToString(), drExpTrn["PartyAlias"].ToString(), ref FKPostingID);
                drTransction["Party"] = drExpTrn["PartyName"];
            }
            else
            {
                drTransction["FKPartyID"] = FKVendorID;
                drTransction["Party"] = PartyName;
            }
            // Loads party details and the referred-by value for the chosen party.
            blSetPartyDtl(dsParty, BrironexConvert.ToInt64(drTransction["FKPartyID"]), BrironexConvert.ToInt64(drTransction["FKLocationID"]));
            blSetPartyReferBy();

            // Starts at zero. The amount is recalculated later and then copied into VendorInvAmt.
            drTransction["NetAmt"] = 0;
            if (drTransction.Table.Columns.Contains("OtherAdjAmt"))
                drTransction["OtherAdjAmt"] = 0;

            // ImportAsDraft decides the DraftMode of the new note.
            if (ImportAsDraft)
            {
                drTransction["DraftMode"] = true;
            }
            else
            {
                drTransction["DraftMode"] = false;
            }
            // CrNoteNo, where the column exists, takes the exported entry number.
            if (drTransction.Table.Columns.Contains("CrNoteNo"))
                drTransction["CrNoteNo"] = drExpTrn["EntryNo"];
            drTransction["FKUserID"] = SystemClass.General.objSystemDef.UserID;
            // Payment fields are copied for every alias except "PRTN". CreditDate is the import
            // date, not an exported value.
            if (TranAlias != "PRTN")
            {
                drTransction["CashAmt"] = drExpTrn["CashAmt"];
                drTransction["Credit"] = drExpTrn["IsCreditInv"];
                drTransction["CreditAmt"] = drExpTrn["CreditAmt"];
                drTransction["CreditDate"] = EntryDate.Date;

                drTransction["Cheque"] = drExpTrn["IsCheque"];
                drTransction["ChequeNo"] = drExpTrn["ChequeNo"];
                drTransction["ChequeAmt"] = drExpTrn["ChequeAmt"];
                drTransction["ChequeDate"] = drExpTrn["ChequeDate"];
                drTransction["FKBankChequeId"] = drExpTrn["BankChequeId"];

                drTransction["CreditCard"] = drExpTrn["IsCreditCard"];
                drTransction["CreditCardAmt"] = drExpTrn["CreditCardAmt"];
                drTransction["CreditCardNo"] = drExpTrn["CreditCardNo"];
                drTransction["CreditCardDate"] = drExpTrn["CreditCardDate"];
                drTransction["FKBankCreditCardID"] = drExpTrn["BankCreditCardID"];
            }
            // Header amounts are copied as exported. The recalculation at the end then works from
            // the imported lines.
            drTransction["CashDisc"] = BrironexConvert.ToDecimal(drExpTrn["CashDiscAmt"]);

            drTransction["ICAmt"] = drExpTrn["ICAmt"];
            drTransction["ExciseAmt"] = drExpTrn["ExciseAmt"];
            drTransction["GrossAmt"] = drExpTrn["GrossAmt"];
            drTransction["LotDisc"] = BrironexConvert.ToDecimal(drExpTrn["LotDiscAmt"]);

            drTransction["TaxAmt"] = drExpTrn["TaxAmt"];
            drTransction["TotalAmt"] = drExpTrn["TotalAmt"];
            if (drTransction.Table.Columns.Contains("AdjAmt"))
                drTransction["AdjAmt"] = drExpTrn["AdjAmt"];
            // PostInAc comes from the inherited engine state, not from the export.
            drTransction["PostInAc"] = PostInAc;
            if (drTransction.Table.Columns.Contains("FKAccountID"))
                drTransction["FKAccountID"] = FKPostingID;
            if (drTransction.Table.Columns.Contains("FKPostAccID"))
                drTransction["FKPostAccID"] = FKPostingID;
            // DocumentNo fills VendorCrNoteNo and GRNo, and the exported EntryDate fills GrDate,
            // but only where those columns exist.
            if (drTransction.Table.Columns.Contains("VendorCrNoteNo"))
                drTransction["VendorCrNoteNo"] = drExpTrn["DocumentNo"];
            if (drTransction.Table.Columns.Contains("GRNo"))
                drTransction["GRNo"] = drExpTrn["DocumentNo"];
            if (drTransction.Table.Columns.Contains("GrDate"))
                drTransction["GrDate"] = drExpTrn["EntryDate"];
            // Export remarks seed the message. The "Product Not Imported:" prefix is added only
            // when the message is still empty.
            if (drExpTrn.Table.Columns.Contains("Remarks"))
            {
                strErrorMsg = BrironexConvert.ToString(drExpTrn["Remarks"]);
            }
            // Picks the detail rows for this export ID and series. Isnull maps a null FKSeriesID
            // to 0, so those rows match an export SeriesID of 0.
            DataRow[] drbs = dsExport.Tables["Detail"].Select("ID = " + BrironexConvert.ToInt64(drExpTrn["ID"]) + "And Isnull(FKSeriesID,0) =" + BrironexConvert.ToInt64(drExpTrn["SeriesID"]));
            foreach (DataRow drb in drbs)
            {
                // SetID maps the exported product to a local ID by ID, alias or name. A result of
                // 0 skips the row and adds its name to the message.
                drb["FKProdID"] = SetID(dsInvoiceIDs, "Product", BrironexConvert.ToInt64(drb["FKProdID"]), BrironexConvert.ToString(drb["Alias"]), XML, BrironexConvert.ToString(drb["NameToDisplay"]));
                if (BrironexConvert.ToInt64(drb["FKProdID"]) == 0)
                {
                    if (strErrorMsg.Length == 0)
                    {
                        strErrorMsg = "Product Not Imported:";
                    }
                    strErrorMsg = strErrorMsg + BrironexConvert.ToString(drb["NameToDisplay"]) + "\r\n";
                }
                else
                {
                    // The row is built detached and added to Detail only after all fields are set.
                    drDetail drOrder = (drDetail)dsInvoice.Tables["Detail"].NewRow();

                    drOrder["ID"] = 0;
                    drOrder["FKSeriesID"] = 0;
                    drOrder["SrNo"] = drb["SrNo"];
                    drOrder["Barcode"] = drb["Barcode"];
                    drOrder["FKProdID"] = drb["FKProdID"];
                    // A non-zero exported return type is used as given. Otherwise the line is
                    // Expiry when the entry date is on or after the expiry date and the product
                    // tracks expiry, and Saleable in all other cases.
                    if (BrironexConvert.ToInt64(drb["ReturnTypeID"]) != 0)
                    {
                        drOrder["ReturnTypeID"] = drb["ReturnTypeID"];
                    }
                    else
                    {
                        if (drOrder.Table.Columns.Contains("IsExpiryApplied") && BrironexConvert.ToBoolean(drOrder["IsExpiryApplied"]) && drb["ExpiryDate"].ToString() != "" && EntryDate.Date >= BrironexConvert.ToDateTime(drb["ExpiryDate"]))
                        {
                            drOrder["ReturnTypeID"] = objReturnTypes.ExpiryID;
                        }
                        else
                        {
                            drOrder["ReturnTypeID"] = objReturnTypes.SaleableID;
                        }
                    }
                    // Expiry, Damaged, MRP-expiry and MRP-damaged lines go to the note's
                    // non-saleable location. When that is not positive, the system's
                    // NonSalableStockLoc is used. All other return types go to the note's main
                    // location.
                    if ((BrironexConvert.ToInt64(drOrder["ReturnTypeID"]) == objReturnTypes.ExpiryID ||
                        BrironexConvert.ToInt64(drOrder["ReturnTypeID"]) == objReturnTypes.DamagedID ||
                        BrironexConvert.ToInt64(drOrder["ReturnTypeID"]) == objReturnTypes.MRPExpiryID ||
                        BrironexConvert.ToInt64(drOrder["ReturnTypeID"]) == objReturnTypes.MRPDamagedID))
                    {
                        drOrder["FKLocationID"] = BrironexConvert.ToInt64(drTransction["FKNonSaleableID"]) > 0 ? BrironexConvert.ToInt64(drTransction["FKNonSaleableID"]) : objSystemDef.NonSalableStockLoc;
                    }
                    else
                    {
                        drOrder["FKLocationID"] = drTransction["FKLocationID"];
                    }
                    // Loads product data once location and return type are set. The batch, color
                    // and expiry flags read below come from this call.
                    blGetSetProductDetails(drOrder, false, false, false, true, true, true);
                    dsInvoiceList dsInvoicelist = new dsInvoiceList();
                    // Fetches the product's invoices so the line can be linked to the purchase it
                    // returns.
                    blGetInvoice(dsInvoicelist, null, BrironexConvert.ToInt64(drb["FKProdID"]), "", 0L, "", false);
                    // The first match is by invoice SrNo, the exported reference number and
                    // product. A match sets the lot to 0.
                    DataRow[] drP = dsInvoicelist.Tables[0].Select("SrNo=" + BrironexConvert.ToInt64(drb["InvSrNo"]) + "And RefNo='" + drb["RefInvoiceNo"] + "' And  FKProdID=" + BrironexConvert.ToInt64(drb["FKProdID"]));
                    if (drP.Length != 0)
                    {
                        drOrder["FKInvoiceID"] = drP[0]["ID"];
                        drOrder["FKInvoiceSrID"] = drP[0]["FKSeriesID"];
                        drOrder["InvoiceSrNo"] = drP[0]["SrNo"];
                        drOrder["FKLotID"] = 0;
                    }
                    else
                    {

                        // With AutoInvInRtn on and a batch given for a batch-tracked product, the
                        // line is matched by batch and MRP, plus color and expiry when those are
                        // tracked and present.
                        if (objSystemDef.AutoInvInRtn && BrironexConvert.ToBoolean(drOrder["IsBatchApplied"]) && BrironexConvert.ToString(drb["Batch"]) != "")
                        {
                            // For example: FKProdID=12 And Batch='B1' And MRP=45.5, with " And
                            // Color='Red'" appended when color applies.
                            string _Filter = "FKProdID=" + BrironexConvert.ToInt64(drb["FKProdID"]) + " And Batch='" + drb["Batch"] + "' And MRP=" + drb["MRP"];
                            if (BrironexConvert.ToBoolean(drOrder["IsColorApplied"]) && BrironexConvert.ToString(drb["Color"]) != "")
                                _Filter = _Filter + " And Color='" + drb["Color"] + "'";
                            if (BrironexConvert.ToBoolean(drOrder["IsExpiryApplied"]) && BrironexConvert.ToString(drb["ExpiryDate"]) != "")
                                _Filter = _Filter + " And ExpiryDate='" + drb["ExpiryDate"] + "'";

                            // Sorting by InvoiceDate descending makes drP[0] the newest matching
                            // invoice.
                            drP = dsInvoicelist.Tables[0].Select(_Filter, "InvoiceDate Desc");
                            if (drP.Length == 0) // retry with without expirydate,color
                                drP = dsInvoicelist.Tables[0].Select("FKProdID=" + BrironexConvert.ToInt64(drb["FKProdID"]) + " And Batch='" + drb["Batch"] + "'", "InvoiceDate Desc");
                        }
                        // A batch match also takes the invoice's lot. If nothing matches, all
                        // links and the lot are set to 0.
                        if (drP.Length != 0)
                        {
                            drOrder["FKInvoiceID"] = drP[0]["ID"];
                            drOrder["FKInvoiceSrID"] = drP[0]["FKSeriesID"];
                            drOrder["InvoiceSrNo"] = drP[0]["SrNo"];
                            drOrder["FKLotID"] = drP[0]["FKLotID"];
                        }
                        else
                        {
                            drOrder["FKInvoiceID"] = 0;
                            drOrder["FKInvoiceSrID"] = 0;
                            drOrder["InvoiceSrNo"] = 0;
                            drOrder["FKLotID"] = 0;
                        }
                    }
                    // For every alias except "PRTN", the line is linked to a return by ReturnSrNo
                    // and return number. If that fails, ChallanSrNo is matched against OrderNo
                    // with the same reference.
                    if (TranAlias != "PRTN")
                    {
                        DataRow[] drRtn = dsReturn.Tables[0].Select("SrNo=" + BrironexConvert.ToInt64(drb["ReturnSrNo"]) + "And  ReturnNo ='" + drb["RefReturnNo"] + "' And  FKProdID=" + BrironexConvert.ToInt64(drb["FKProdID"]));
                        if (drRtn.Length == 0)
                        {
                            drRtn = dsReturn.Tables[0].Select("SrNo=" + BrironexConvert.ToInt64(drb["ChallanSrNo"]) + "And OrderNo ='" + drb["RefReturnNo"] + "' And  FKProdID=" + BrironexConvert.ToInt64(drb["FKProdID"]));
                        }
                        if (drRtn.Length != 0)
                        {
                            drOrder["FKChallanID"] = drRtn[0]["ID"];
                            drOrder["FKChallanSrID"] = drRtn[0]["FKSeriesID"];
                            drOrder["ChallanSrNo"] = drRtn[0]["SrNo"];
                            if (drOrder.Table.Columns.Contains("ChallanDate"))
                            {
                                drOrder["ChallanDate"] = drRtn[0]["EntryDate"];
                            }
                        }
                        else
                        {
                            // An unmatched line keeps zero challan links.
                            drOrder["FKChallanID"] = 0;
                            drOrder["FKChallanSrID"] = 0;
                            drOrder["ChallanSrNo"] = 0;
                        }
                    }

                    // Batch, quantities and free quantities are copied as exported, replacing
                    // whatever the product lookup set.
                    drOrder["Batch"] = drb["Batch"];
                    drOrder["Color"] = drb["Color"];
                    drOrder["ExpiryDate"] = drb["ExpiryDate"];
                    drOrder["MfgDate"] = drb["MfgDate"];
                    drOrder["Qty"] = drb["Qty"];
                    drOrder["QtyUnit"] = drb["QtyUnit"];
                    drOrder["FreeQty"] = drb["FreeQty"];
                    drOrder["FreeQtyUnit"] = drb["FreeQtyUnit"];

                    if (drOrder.Table.Columns.Contains("Charged")) {
                        drOrder["Charged"] = BrironexConvert.ToDecimal(drb["Charged"]);
                    }
                    if (drOrder.Table.Columns.Contains("Free"))
                    {
                        drOrder["Free"] = BrironexConvert.ToDecimal(drb["Free"]);
                    }
                    // When Charged and Free are both positive, they are joined with "+", in the
                    // same shape blSetReportData splits.
                    if (BrironexConvert.ToDecimal(drOrder["Charged"]) > 0 && BrironexConvert.ToDecimal(drOrder["Free"]) > 0)
                    {
                        drOrder["Scheme"] = drOrder["Charged"] + "+" + drOrder["Free"];
                    }
                    drOrder["TradeDisc"] = drb["TradeDisc"];
                    drOrder["SchemeDisc"] = drb["SchemeDisc"];
                    drOrder["SchemeDiscType"] = BrironexConvert.ToString(drb["SchemeDiscType"]);
                    drOrder["LotDisc"] = BrironexConvert.ToDecimal(drb["LotDisc"]);
                    drOrder["Remarks"] = drb["Remarks"];
                    drOrder["ExpiryDate"] = drb["ExpiryDate"];
                    // A blank exported TaxCalcMethod is worked out from the line's return type
                    // instead.
                    if (!string.IsNullOrWhiteSpace(drb["TaxCalcMethod"].ToString()))
                    {
                        drOrder["TaxCalcMethod"] = drb["TaxCalcMethod"];
                    }
                    else
                    {
                        SetTaxCalcMethod(drOrder, BrironexConvert.ToInt64(drOrder["ReturnTypeID"]));
                    }
                    drOrder["MRP"] = drb["MRP"];
                    // Rate, rate unit and charged rate are taken as imported. The block below may
                    // then reduce Rate and LotDisc.
                    drOrder["Rate"] = drb["Rate"];
                    drOrder["RateUnit"] = drb["RateUnit"];
                    drOrder["ChargedRate"] = drb["ChargedRate"];
                    //Adjust tax amount from rates if rate incl Tax is set true
                    if (nRatesInclTax)
                    {
                        // Work variables for blCalculateTaxAmt. Most are passed by ref and may
                        // come back changed.
                        decimal nDealAmt = 0, nTaxableAmt = 0, nDisc = 0, nTaxPer = 0, nSCRate = 0, nSCAmt = 0, nSCPer = 0, nAdSCPer = 0, nSCTaxAble = 0, nAdSCTaxAble = 0, nAdSCRate = 0, nAdSCAmt = 0, SaleTCS = 0, nCharges = 0, nExAmt = 0, RetailerTCS = 0, nCalcVal = 0, nSCTaxRate = 0, PurchTCS = 0, nAdSCTaxRate = 0, nFrRate = 0;
                        bool bAddlt = false, bDefEx = false;
                        decimal nRateFactor = 0;
                        string strExCalc = "";

                        dsTaxMaster dsTax = new dsTaxMaster();
                        // Loads the tax master for the line's tax. Rows[0] is read directly, so
                        // the tax has to exist.
                        objTax.blGetUniqueData(BrironexConvert.ToInt64(drOrder["FKTaxID"]), SystemClass.General.FormMode.Delete);
                        dsTax = objTax.dsTax;
                        DataRow drtax = dsTax.Tables[0].Rows[0];
                        nTaxPer = BrironexConvert.ToDecimal(drtax["TaxRate"]);
                        nSCPer = BrironexConvert.ToDecimal(drtax["SCRate"]);
                        nAdSCPer = BrironexConvert.ToDecimal(drtax["AdSCRate"]);
                        SaleTCS = BrironexConvert.ToDecimal(drtax["AdSCRate1"]);
                        RetailerTCS = BrironexConvert.ToDecimal(drtax["AdSCRate2"]);
                        PurchTCS = BrironexConvert.ToDecimal(drtax["AdSCRate3"]);
                        // nRateFactor keeps the base rate. The additional levies below with mode T
                        // or N are computed on it, not on the running total.
                        nRateFactor = nTaxPer;
                        // Example with TaxRate 12 and SCRate 5. Mode S gives 17. Mode T gives 12 +
                        // 12 × 5 / 100 = 12.6. Mode N gives 12 + 5 + 0.6 = 17.6. Any other mode
                        // adds nothing.
                        if (nSCPer > 0)
                        {
                            if ((char)drtax["SCAppliedOn"] == 'S')
                                nTaxPer = nTaxPer + nSCPer;
                            else if ((char)drtax["SCAppliedOn"] == 'T')
                                nTaxPer = nTaxPer + nTaxPer * nSCPer / 100;
                            else if ((char)drtax["SCAppliedOn"] == 'N')
                                nTaxPer = nTaxPer + nSCPer + nTaxPer * nSCPer / 100;
                        }
                        // Example with base 12 and AdSCRate 2 in mode T: 0.24 is added (12 × 2 /
                        // 100), even if the surcharge already raised nTaxPer. The three levies
                        // below follow the same S, T and N rules.
                        if (nAdSCPer > 0)
                        {
                            if ((char)drtax["AdSCAppliedOn"] == 'S')
                                nTaxPer = nTaxPer + nAdSCPer;
                            else if ((char)drtax["AdSCAppliedOn"] == 'T')
                                nTaxPer = nTaxPer + nRateFactor * nAdSCPer / 100;
                            else if ((char)drtax["AdSCAppliedOn"] == 'N')
                                nTaxPer = nTaxPer + nAdSCPer + nRateFactor * nAdSCPer / 100;
                        }
                        if (SaleTCS > 0)
                        {
                            if ((char)drtax["AdSCAppliedOn1"] == 'S')
                                nTaxPer = nTaxPer + SaleTCS;
                            else if ((char)drtax["AdSCAppliedOn1"] == 'T')
                                nTaxPer = nTaxPer + nRateFactor * SaleTCS / 100;
                            else if ((char)drtax["AdSCAppliedOn1"] == 'N')
                                nTaxPer = nTaxPer + SaleTCS + nRateFactor * SaleTCS / 100;
                        }
                        if (RetailerTCS > 0)
                        {
                            if ((char)drtax["AdSCAppliedOn2"] == 'S')
                                nTaxPer = nTaxPer + RetailerTCS;
                            else if ((char)drtax["AdSCAppliedOn2"] == 'T')
                                nTaxPer = nTaxPer + nRateFactor * RetailerTCS / 100;
                            else if ((char)drtax["AdSCAppliedOn2"] == 'N')
                                nTaxPer = nTaxPer + RetailerTCS + nRateFactor * RetailerTCS / 100;
                        }
                        if (PurchTCS > 0)
                        {
                            if ((char)drtax["AdSCAppliedOn3"] == 'S')
                                nTaxPer = nTaxPer + PurchTCS;
                            else if ((char)drtax["AdSCAppliedOn3"] == 'T')
                                nTaxPer = nTaxPer + nRateFactor * PurchTCS / 100;
                            else if ((char)drtax["AdSCAppliedOn3"] == 'N')
                                nTaxPer = nTaxPer + PurchTCS + nRateFactor * PurchTCS / 100;
                        }
                        // Removes the combined rate from the inclusive rate. With Rate 112 and
                        // nTaxPer 12, 100 / 112 × 112 gives a taxable value of 100.
                        decimal nTaxAble = new decimal(100) / (new decimal(100) + nTaxPer) * BrironexConvert.ToDecimal(drb["Rate"]);
                        decimal nTaxAmt = blCalculateTaxAmt(BrironexConvert.ToInt64(drOrder["FKTaxID"]), BrironexConvert.ToInt64(drb["FKProdID"]),
                            BrironexConvert.ToBoolean(drb["AddLT"]), BrironexConvert.ToDecimal(drb["MRP"]), BrironexConvert.ToChar(drOrder["MRPUnit"]),
                            nTaxAble, BrironexConvert.ToChar(drb["RateUnit"]), 1, BrironexConvert.ToChar(drb["RateUnit"]), 0, BrironexConvert.ToChar(drb["RateUnit"]),
                            BrironexConvert.ToDecimal(drb["ProdConv1"]), nTaxAble, nTaxAble, ref nDealAmt, ref nTaxableAmt, ref nDisc, ref nSCRate, ref nSCAmt,
                            ref nSCPer, ref nAdSCPer, ref bAddlt, ref bDefEx, ref strExCalc, 'S', ref nSCTaxAble, ref nAdSCTaxAble,
                            ref nAdSCRate, ref nAdSCAmt, ref SaleTCS, ref nCharges, ref nExAmt, ref RetailerTCS, ref nCalcVal,
                            ref nSCTaxRate, ref PurchTCS, ref nAdSCTaxRate, ref nFrRate);
                        // The tax computed on that taxable value is subtracted from the imported
                        // rate. If it is 12 on 100, the stored Rate becomes 100.
                        drOrder["Rate"] = BrironexConvert.ToDecimal(drb["Rate"]) - nTaxAmt;
                        // A positive LotDisc gets the same removal, using the same combined
                        // percentage.
                        if (BrironexConvert.ToDecimal(drOrder["LotDisc"]) > 0)
                        {
                            nTaxAble = new decimal(100) / (new decimal(100) + nTaxPer) * BrironexConvert.ToDecimal(drb["LotDisc"]);
                            nTaxAmt = blCalculateTaxAmt(BrironexConvert.ToInt64(drOrder["FKTaxID"]), BrironexConvert.ToInt64(drb["FKProdID"]),
                                BrironexConvert.ToBoolean(drb["AddLT"]), BrironexConvert.ToDecimal(drb["MRP"]), BrironexConvert.ToChar(drOrder["MRPUnit"]),
                                nTaxAble, BrironexConvert.ToChar(drb["RateUnit"]), 1, BrironexConvert.ToChar(drb["RateUnit"]), 0, BrironexConvert.ToChar(drb["RateUnit"]),
                                BrironexConvert.ToDecimal(drb["ProdConv1"]), nTaxAble, nTaxAble, ref nDealAmt, ref nTaxableAmt, ref nDisc, ref nSCRate, ref nSCAmt,
                                ref nSCPer, ref nAdSCPer, ref bAddlt, ref bDefEx, ref strExCalc, 'S', ref nSCTaxAble, ref nAdSCTaxAble,
                                ref nAdSCRate, ref nAdSCAmt, ref SaleTCS, ref nCharges, ref nExAmt, ref RetailerTCS, ref nCalcVal,
                                ref nSCTaxRate, ref PurchTCS, ref nAdSCTaxRate, ref nFrRate);
                            drOrder["LotDisc"] = BrironexConvert.ToDecimal(drOrder["LotDisc"]) - nTaxAmt;
                        }
                    }
                    // Applies excise according to the export format flags and ExciseType.
                    SetExcise(drb, drOrder, XML, CSVDocA1, CSVA1GST, CSVDocS1, ExciseType);
                    // TaxRate is copied from the export after the tax adjustment.
                    drOrder["TaxRate"] = drb["TaxRate"];

                    if (drOrder.Table.Columns.Contains("BatchToPrint"))
                        drOrder["BatchToPrint"] = drb["BatchToPrint"];
                    if (drOrder.Table.Columns.Contains("ColorToPrint"))
                        drOrder["ColorToPrint"] = drb["ColorToPrint"];
                    if (drOrder.Table.Columns.Contains("MRPToPrint"))
                        drOrder["MRPToPrint"] = drb["MRPToPrint"];

                    // Mode 0 marks the line as new before it is added to Detail.
                    drOrder["ModeForm"] = 0;
                    dsInvoice.Tables["Detail"].Rows.Add(drOrder);
                    //Recalculate amounts and adjust the difference from the imported amount in lot discount
                    if (nRatesInclTax && XML)
                    {
                        blCalculateExpression(drOrder, 'P');
                        if (BrironexConvert.ToDecimal(drb["TotalAftDisc"]) != BrironexConvert.ToDecimal(drOrder["TotalAftDisc"]))
                        {
                            drOrder["LotDisc"] = BrironexConvert.ToDecimal(drOrder["LotDisc"]) + (BrironexConvert.ToDecimal(drOrder["TotalAftDisc"]) - BrironexConvert.ToDecimal(drb["TotalAftDisc"]));
                            drOrder["Remarks"] = BrironexConvert.ToString(drOrder["Remarks"]) + " Difference of Calculated Amount & Imported Amount is adjusted in Lot Discount ";
                        }
                    }
                }
            }

            // Adds billing heads for the same export ID and series and returns how many rows it
            // wrote. It can also extend strErrorMsg.
            int rowAffected = SetBillingHeadDetail(dsExport, dsInvoice, dsInvoiceIDs, BrironexConvert.ToInt64(drExpTrn["ID"]), BrironexConvert.ToInt64(drExpTrn["SeriesID"]), FKSeriesID, XML, ref strErrorMsg);

            // The note counts as imported when it has at least one Detail line or at least one
            // billing head.
            if (dsInvoice.Tables[1].Rows.Count > 0 || rowAffected > 0)
            {
                // Recalculates the note from the imported lines, then copies NetAmt into
                // VendorInvAmt where that column exists.
                blCalculateExpression(dsInvoice, 'P');
                blSetTotalForGrid();
                if (dsInvoice.Tables.Count > 0 && dsInvoice.Tables[0].Rows.Count > 0)
                {
                    if (dsInvoice.Tables[0].Columns.Contains("VendorInvAmt"))
                        dsInvoice.Tables[0].Rows[0]["VendorInvAmt"] = dsInvoice.Tables[0].Rows[0]["NetAmt"];
                }
            }
            else
                return false;
            return true;
        }
        /// <summary>
        /// Links Detail lines that have no invoice yet to the vendor's purchase invoices. Lines are
        /// matched by product and lot, and the first unlinked matching line is filled for each
        /// result row.
        /// </summary>
        public void blAssignInvoiceNo(DataSet dsInvoice)
        {
            string UIDs = "";
            foreach (DataRow dr in dsInvoice.Tables["Detail"].Rows)
            {
                // Lines without a product, and lines marked for deletion, are left out of the
                // lookup.
                if (BrironexConvert.ToInt64(dr["FKProdID"]) > 0 && !(BrironexConvert.ToInt16(dr["ModeForm"]) == (short)General.FormMode.ForDeletion))
                {
                    // Builds "prod,lot;" pairs, for example (12,3) and (15,0) give "12,3;15,0;".
                    UIDs = UIDs + dr["FKProdID"] + "," + dr["FKLotID"] + ";";
                }
            }
            if (UIDs != "")
            {
                // Drops the trailing ";". An empty list skips the database call entirely.
                UIDs = UIDs.Substring(0, UIDs.Length - 1);
                string[] strParam = { "LotDtl", "FKVendorID" };
                Object[] objValue = { UIDs, dsInvoice.Tables["Transaction"].Rows[0]["FKPartyID"] };
                DataSet dsInv = SystemClass.GlobalConnection.GetDataSet("uspGetPurInvNoForPurRtn", strParam, objValue, ConnectionString);
                foreach (DataRow dr in dsInv.Tables[0].Rows)
                {
                    // Result rows with no invoice ID are ignored.
                    if (BrironexConvert.ToInt64(dr["FKID"]) > 0)
                    {
                        // Only lines with no invoice and no print invoice number are eligible.
                        // Once a line is filled it no longer matches, so a second result for the
                        // same pair fills the next free line.
                        DataRow[] drD = dsInvoice.Tables["Detail"].Select("FKProdID=" + dr["FKProdID"] + " And FKLotID=" + dr["FKLotID"] + " And IsNull(FKInvoiceID,0)=0 And IsNull(InvNoToPrint,'')=''");
                        if (drD.Length != 0)
                        {
                            drD[0]["FKInvoiceID"] = dr["FKID"];
                            drD[0]["FKInvoiceSrID"] = dr["FKSeriesID"];
                            drD[0]["InvoiceSrNo"] = dr["SrNo"];
                            drD[0]["InvoiceNo"] = dr["InvoiceNo"];
                            drD[0]["InvoiceDate"] = dr["EntryDate"];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same lookup as blAssignInvoiceNo but fills only the printed invoice number and
        /// date, leaving the invoice links unset.
        /// </summary>
        public void blAssignInvNoToPrint(DataSet dsInvoice)
        {
            string UIDs = "";
            foreach (DataRow dr in dsInvoice.Tables["Detail"].Rows)
            {
                if (BrironexConvert.ToInt64(dr["FKProdID"]) > 0 && !(BrironexConvert.ToInt16(dr["ModeForm"]) == (short)General.FormMode.ForDeletion))
                {
                    UIDs = UIDs + dr["FKProdID"] + "," + dr["FKLotID"] + ";";
                }
            }
            if (UIDs != "")
            {
                // Removes the trailing ";" from the pair list, as in blAssignInvoiceNo.
                UIDs = UIDs.Substring(0, UIDs.Length - 1);
                string[] strParam = { "LotDtl", "FKVendorID" };
                Object[] objValue = { UIDs, dsInvoice.Tables["Transaction"].Rows[0]["FKPartyID"] };
                DataSet dsInv = SystemClass.GlobalConnection.GetDataSet("uspGetPurInvNoForPurRtn", strParam, objValue, ConnectionString);
                foreach (DataRow dr in dsInv.Tables[0].Rows)
                {
                    if (BrironexConvert.ToInt64(dr["FKID"]) > 0)
                    {
                        // After a line is labelled its InvNoToPrint is no longer empty, so the
                        // next result for the same pair goes to the next eligible line.
                        DataRow[] drD = dsInvoice.Tables["Detail"].Select("FKProdID=" + dr["FKProdID"] + " And FKLotID=" + dr["FKLotID"] + " And IsNull(FKInvoiceID,0)=0 And IsNull(InvNoToPrint,'')=''");
                        if (drD.Length != 0)
                        {
                            drD[0]["InvNoToPrint"] = dr["InvoiceNo"];
                            drD[0]["InvDateToPrint"] = dr["EntryDate"];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Deletes a saved note after reloading it and confirming nothing refers to it. Returns
        /// true only when the delete call returns 1. Messages are appended to ErrorMsg, which may
        /// already hold text from the reference check.
        /// </summary>
        public bool blDeleteDrNote(Int64 FKSeriesID, Int64 FKID, ref string ErrorMsg)
        {
            bool ReturnValue = false;
            // Loads the note into dsInvoice. Its DATE_MODIFIED is passed to the delete, and its
            // XML goes to the log.
            blGetData(FKSeriesID, FKID, SystemClass.General.FormMode.Delete, false);
            if (dsInvoice != null && dsInvoice.Tables.Count > 0 && dsInvoice.Transaction.Count > 0)
            {
                // A note that is referenced elsewhere is not deleted, and the method returns
                // false.
                bool IsRef = blCheckReferences(FKSeriesID, FKID, ref ErrorMsg);
                if (!IsRef)
                {
                    Int64 retValue = blDeleteData(FKSeriesID, FKID, dsInvoice.Transaction[0].DATE_MODIFIED);
                    // A result of 0 adds the ProbDeleteData message and -1 adds AlreadyUpd. Any
                    // other value except 1 returns false without adding a message.
                    if (retValue == 0)
                        ErrorMsg = ErrorMsg + "\r\n" + SystemClass.GlobalError.GetMessage("ProbDeleteData");
                    else if (retValue == -1)
                        ErrorMsg = ErrorMsg + "\r\n" + SystemClass.GlobalError.GetMessage("AlreadyUpd");
                    if (retValue == 1)
                    {
                        ReturnValue = true;
                        SaveDataInActLog('D', FKSeriesID, FKID);
                        // Logs the note's XML as it was loaded before the delete, with its entry
                        // number, date, user and modification stamp.
                        blSetTranLog(dsInvoice.GetXml(), true, FKSeriesID, FKID, dsInvoice.Transaction[0].EntryNo, dsInvoice.Transaction[0].EntryDate, dsInvoice.Transaction[0].FKUserID, dsInvoice.Transaction[0].DATE_MODIFIED, "");

                    }
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Loads locked stock for a party and unpacks the fixed-width PurchaseDtl text into typed
        /// vendor, invoice, contact and discount columns. These columns carry the names
        /// blSetReportData reads when a row's FKVendorID matches the note's party.
        /// </summary>
        public DataSet blCollectedLockedData(long PartyID, long FKLocationID)
        {
            DataSet ds = new DataSet();
            // The rate flag passed to the procedure is the system's StockValCalcOn setting.
            string[] SPParam = { "@PartyID", "@FKUserID", "@RateFlag" };
            Object[] SPValues = { PartyID, objSystemDef.UserID, objSystemDef.StockValCalcOn };
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetCollectedLockedData", SPParam, SPValues, ConnectionString);
            // The columns added here are empty until their Expression is set below. FKVendorID is
            // not added, so the procedure's result has to include it.
            ds.Tables[0].Columns.Add("Vendor", typeof(string));
            ds.Tables[0].Columns.Add("FKInvoiceID", typeof(Int64));
            ds.Tables[0].Columns.Add("FKInvoiceSrID", typeof(Int64));
            ds.Tables[0].Columns.Add("InvoiceDate", typeof(DateTime));
            ds.Tables[0].Columns.Add("InvoiceNo", typeof(string));
            ds.Tables[0].Columns.Add("InvoiceSrNo", typeof(Int64));
            ds.Tables[0].Columns.Add("Alias", typeof(string));
            ds.Tables[0].Columns.Add("Address", typeof(string));
            ds.Tables[0].Columns.Add("Phone", typeof(string));
            ds.Tables[0].Columns.Add("Mobile", typeof(string));
            ds.Tables[0].Columns.Add("Fax", typeof(string));
            ds.Tables[0].Columns.Add("EMail", typeof(string));
            ds.Tables[0].Columns.Add("WebSite", typeof(string));
            ds.Tables[0].Columns.Add("DOB", typeof(string));
            ds.Tables[0].Columns.Add("DOW", typeof(string));
            ds.Tables[0].Columns.Add("Station", typeof(string));
            ds.Tables[0].Columns.Add("Region", typeof(string));
            ds.Tables[0].Columns.Add("Area", typeof(string));
            ds.Tables[0].Columns.Add("Locality", typeof(string));
            ds.Tables[0].Columns.Add("TradeDisc", typeof(decimal));
            ds.Tables[0].Columns.Add("SchemeDisc", typeof(decimal));
            ds.Tables[0].Columns.Add("LotDisc", typeof(decimal));
            ds.Tables[0].Columns.Add("Scheme", typeof(string));
            // DataColumn expressions use 1-based Substring(text, start, length). Each field starts
            // where the previous one ends: Vendor covers 1–80, FKInvoiceID starts at 81 (1 + 80),
            // and InvoiceDate starts at 99 (81 + 18).
            ds.Tables[0].Columns["Vendor"].Expression = "Substring(PurchaseDtl,1,80)";
            // The text slices are converted to each column's type (Int64, DateTime or decimal)
            // when the column is read.
            ds.Tables[0].Columns["FKInvoiceID"].Expression = "Substring(PurchaseDtl,81,18)";
            ds.Tables[0].Columns["InvoiceDate"].Expression = "Substring(PurchaseDtl,99,12)";
            ds.Tables[0].Columns["InvoiceSrNo"].Expression = "Substring(PurchaseDtl,111,18)";
            ds.Tables[0].Columns["InvoiceNo"].Expression = "Substring(PurchaseDtl,129,40)";
            // Setting Expression on FKVendorID turns the procedure's own column into a computed
            // one, taken from PurchaseDtl like the others.
            ds.Tables[0].Columns["FKVendorID"].Expression = "Substring(PurchaseDtl,169,18)";
            ds.Tables[0].Columns["FKInvoiceSrID"].Expression = "Substring(PurchaseDtl,187,18)";
            ds.Tables[0].Columns["Alias"].Expression = "Substring(PurchaseDtl,205,25)";
            ds.Tables[0].Columns["Address"].Expression = "Substring(PurchaseDtl,230,260)";
            ds.Tables[0].Columns["Phone"].Expression = "Substring(PurchaseDtl,490,20)";
            ds.Tables[0].Columns["Mobile"].Expression = "Substring(PurchaseDtl,510,20)";
            ds.Tables[0].Columns["Fax"].Expression = "Substring(PurchaseDtl,530,20)";
            ds.Tables[0].Columns["EMail"].Expression = "Substring(PurchaseDtl,550,50)";
            ds.Tables[0].Columns["WebSite"].Expression = "Substring(PurchaseDtl,600,50)";
            ds.Tables[0].Columns["DOB"].Expression = "Substring(PurchaseDtl,650,12)";
            ds.Tables[0].Columns["DOW"].Expression = "Substring(PurchaseDtl,662,12)";
            ds.Tables[0].Columns["Station"].Expression = "Substring(PurchaseDtl,674,50)";
            ds.Tables[0].Columns["Region"].Expression = "Substring(PurchaseDtl,724,50)";
            ds.Tables[0].Columns["Area"].Expression = "Substring(PurchaseDtl,774,50)";
            ds.Tables[0].Columns["Locality"].Expression = "Substring(PurchaseDtl,824,50)";
            // Discount and scheme slices are each 50 characters wide, running to position 1073 for
            // Scheme.
            ds.Tables[0].Columns["TradeDisc"].Expression = "Substring(PurchaseDtl,874,50)";
            ds.Tables[0].Columns["SchemeDisc"].Expression = "Substring(PurchaseDtl,924,50)";
            ds.Tables[0].Columns["LotDisc"].Expression = "Substring(PurchaseDtl,974,50)";
            ds.Tables[0].Columns["Scheme"].Expression = "Substring(PurchaseDtl,1024,50)";

            // The returned table's computed columns are read-only, because a column with an
            // Expression cannot be assigned.
            return ds;
        }
    }
}
