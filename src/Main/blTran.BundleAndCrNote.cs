/*
 * Fills return and note detail rows from lines of earlier invoices and keeps bundle rows, marked
 * FKLinkedProdID -1, in step with their component rows, marked CauseOfVirtual. Invoice lines are
 * read from dsInvoiceList.InvList and written into the detail table that the passed drDetail row
 * belongs to. Header values come from dsInvoice.Transaction[0], and branch settings come from
 * objSystemDef. TranAlias decides which pricing and tax paths run. After detail rows are added,
 * blCalculateExpression is run over the whole table and then blSetTotalForGrid, so that grid
 * totals include the new rows.
 */
using System;
using GeneralClass;
using SystemClass;
using ErrorClass;
using System.Data;
using BrironexDataControls.DataSets;
using BrironexDataControls.DataSets.dsSetTableAdapters;
using System.Data.OleDb;
using System.ServiceModel;
using System.Linq;
using MySql.Data.MySqlClient;

namespace BL.Main
{
    partial class blTran : blBase
    {
        /// <summary>
        /// Works in two directions. On a bundle row it creates or updates one component row for
        /// each product returned by blGetLinkActualProduct, scales quantities and rates from the
        /// bundle, and then prices the bundle from its components. On a component row it only
        /// reprices the bundle row it belongs to. ColumnName is the column the user just changed,
        /// and it decides which of these steps run.
        /// </summary>
        public void blSetVirtualProduct(drDetail drInvoice, string ColumnName, bool IsReturn)
        {
            dtDetail dtInvoice = drInvoice.dtDetail;
            long FKProdID = (long)drInvoice["FKProdID"];
            decimal GrossAmt = (decimal)drInvoice["GrossAmt"];
            long ReturnTypeID = (long)drInvoice["ReturnTypeID"];
            // Every lookup below adds this filter, so components are matched only within the same
            // return type, order and challan. Null keys are compared as 0.
            string strFilter1 = " And ReturnTypeID =" + ((long)drInvoice["ReturnTypeID"]).ToString() + " And IsNUll(FKOrderID,0)=" + (drInvoice.FKOrderID).ToString() + " And IsNUll(FKOrderSrID,0)=" + (drInvoice.FKOrderSrID).ToString() + " And IsNull(FKChallanID,0)=" + (drInvoice.FKChallanID).ToString() + " And IsNull(FKChallanSrID,0)=" + (drInvoice.FKChallanSrID).ToString();
            decimal VirtualGrossAmt = BrironexConvert.ToDecimal(dtInvoice.Compute("Sum(GrossAmt)", "Isnull(CauseOfVirtual,0)=1 And ModeForm<>2 And FKLinkedProdID = " + FKProdID.ToString() + strFilter1));
            long FKLinkedProdID = drInvoice.FKLinkedProdID;
            // Component definitions valid on the transaction's entry date; AFKProdID, QtyUnit, Qty
            // and ValueRatio are read from each row.
            DataSet dsVirtualProds = blGetLinkActualProduct(FKProdID, false, dsInvoice.Transaction[0].EntryDate);
            decimal Parts;
            // Stays as ColumnName unless a product-name change forces it to "Qty"; the assignment
            // persists for later components in the loop.
            string TargetColumn = ColumnName;

            // -1 marks a bundle row; only this branch creates or rescales components.
            if (FKLinkedProdID == -1)
            {
                if (dsVirtualProds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rData in dsVirtualProds.Tables[0].Rows)
                    {
                        drDetail drExisting = null;
                        long AFKProdID = BrironexConvert.ToInt64(rData["AFKProdID"]);
                        drDetail[] Rows = dtInvoice.GetSelectedRows(" FKProdID = " + AFKProdID.ToString() + "And FKLinkedProdID = " + FKProdID.ToString() + strFilter1);

                        // Only a change of product name creates missing component rows; edits to
                        // other columns update components that already exist and skip the rest.
                        if (ColumnName == "NameToDisplay")
                        {
                            if (Rows.Length == 0)
                            {
                                drExisting = dtInvoice.GetNewRow();
                                drExisting["CauseOfVirtual"] = true;
                                drExisting["FKProdID"] = AFKProdID;
                                // Product master details are loaded first, then the units are
                                // taken from the component definition. Unit '1' picks Unit1 for
                                // the descriptions, and any other value picks Unit2.
                                blGetSetProductDetails(drExisting, IsReturn, true, false, false, true, true);
                                drExisting["QtyUnit"] = BrironexConvert.ToChar(rData["QtyUnit"]);
                                drExisting["FreeQtyUnit"] = BrironexConvert.ToChar(rData["QtyUnit"]);
                                drExisting["QtyUnitDesc"] = BrironexConvert.ToChar(drExisting["QtyUnit"]) == '1' ? drExisting["Unit1"] : drExisting["Unit2"];
                                drExisting["FreeQtyUnitDesc"] = BrironexConvert.ToChar(drExisting["FreeQtyUnit"]) == '1' ? drExisting["Unit1"] : drExisting["Unit2"];
                                drExisting.FKLinkedProdID = FKProdID;
                                drExisting["ReturnTypeID"] = (long)drInvoice["ReturnTypeID"];
                                // The order and challan keys follow the bundle too, so the
                                // component is found by the strFilter1 lookups.
                                drExisting.FKOrderID = drInvoice.FKOrderID;
                                drExisting.FKOrderSrID = drInvoice.FKOrderSrID;
                                drExisting.FKChallanID = drInvoice.FKChallanID;
                                drExisting.FKChallanSrID = drInvoice.FKChallanSrID;
                                dtInvoice.AddRow(drExisting);
                            }
                            else drExisting = Rows[0];
                        }
                        else if (Rows.Length > 0) drExisting = Rows[0];

                        if (drExisting != null)
                        {
                            // A component with ModeForm 2 is brought back to its previous mode, so
                            // changing the bundle again revives a component removed earlier.
                            if ((int)drExisting["ModeForm"] == 2)
                                drExisting["ModeForm"] = drExisting["PrevModeForm"];

                            if ((int)drExisting["ModeForm"] != 2)
                            {
                                // A rate edit leaves component quantities alone and goes straight
                                // to repricing.
                                if (ColumnName != "Rate")
                                {
                                    char QtyUnit = BrironexConvert.ToChar(rData["QtyUnit"]);
                                    if (ColumnName == "NameToDisplay") TargetColumn = "Qty";

                                    // Example: with a bundle TotQty of 3 and a component Qty of 2
                                    // in unit 1, the component's Qty becomes 6; a free-quantity
                                    // edit uses TotFreeQty instead.
                                    if (QtyUnit == '1') Parts = TargetColumn == "Qty" ? (decimal)drInvoice["TotQty"] : (decimal)drInvoice["TotFreeQty"];
                                    else Parts = TargetColumn == "Qty" ? (decimal)drInvoice["TotQtyUnit2"] : (decimal)drInvoice["TotFreeQtyUnit2"];

                                    drExisting[TargetColumn] = Parts * BrironexConvert.ToDecimal(rData["Qty"]);

                                    blCalculateExpression(drExisting, TranType);
                                }
                                decimal TotQty = (decimal)drExisting["TotQty"];

                                // A positive ValueRatio gives the component a fixed percent of the
                                // bundle's gross. Example: GrossAmt 1000, ValueRatio 40 and TotQty
                                // 8 give a rate of 1000 × 0.40 / 8 = 50.
                                if (BrironexConvert.ToDecimal(rData["ValueRatio"]) > 0 && TotQty > 0)
                                {
                                    drExisting["Rate"] = GrossAmt * (BrironexConvert.ToDecimal(rData["ValueRatio"]) / 100) / TotQty;
                                }
                                drExisting["RateUnit"] = '1';
                                drExisting["RateUnitDesc"] = drExisting["Unit1"];
                                blCalculateExpression(drExisting, TranType);
                                // Only the PINV and PPSL aliases rerun blCalculateRate, with
                                // freight counted only for the two FOB freight types.
                                if (TranAlias == "PINV" || TranAlias == "PPSL")
                                {
                                    Decimal Freight = (dsInvoice.Transaction[0].FreightType == "FOB_To_Pay" || dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)") ? dsInvoice.Transaction[0].FreightAmt : 0.00M;
                                    // Composition applies when the branch has it switched on and
                                    // the entry date falls in the branch window; a
                                    // DateTime.MinValue bound leaves that side open.
                                    bool CompositionApplicable = objSystemDef.BranchComposition && (objSystemDef.BranchCompIDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.BranchCompIDate) && (objSystemDef.BranchCompVDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date <= objSystemDef.BranchCompVDate);
                                    blCalculateRate(drExisting, dsInvoice.Transaction[0].CashDiscAmt, Freight, CompositionApplicable, ColumnName);
                                }
                            }
                        }
                    }

                    // Second pass: components without a ValueRatio share the bundle's gross in
                    // proportion to their current gross, measured against the sum over all live
                    // component rows.
                    if (GrossAmt > 0)
                    {
                        VirtualGrossAmt = BrironexConvert.ToDecimal(dtInvoice.Compute("Sum(GrossAmt)", "Isnull(CauseOfVirtual,0)=1 And ModeForm<>2 And FKLinkedProdID = " + FKProdID.ToString() + strFilter1));
                        if (VirtualGrossAmt > 0)
                        {
                            foreach (DataRow rData in dsVirtualProds.Tables[0].Rows)
                            {
                                long AFKProdID = BrironexConvert.ToInt64(rData["AFKProdID"]);
                                drDetail[] Rows = dtInvoice.GetSelectedRows("FKProdID = " + AFKProdID.ToString() + " And FKLinkedProdID = " + FKProdID.ToString() + strFilter1);
                                if (Rows.Length > 0 && BrironexConvert.ToDecimal(rData["ValueRatio"]) == 0 && (decimal)Rows[0]["TotalQty"] > 0)
                                {
                                    drDetail drExisting = Rows[0];
                                    // Example: bundle GrossAmt 900, component total 1200, row
                                    // GrossAmt 600 and TotalQty 10 give a rate of 900 / 1200 × 600
                                    // / 10 = 45.
                                    Rows[0]["Rate"] = GrossAmt / VirtualGrossAmt * (decimal)Rows[0]["GrossAmt"] / (decimal)Rows[0]["TotalQty"];
                                    blCalculateExpression(drExisting, TranType);
                                    if (TranAlias == "PINV" || TranAlias == "PPSL")
                                    {
                                        Decimal Freight = (dsInvoice.Transaction[0].FreightType == "FOB_To_Pay" || dsInvoice.Transaction[0].FreightType == "FOB_Paid(Add)") ? dsInvoice.Transaction[0].FreightAmt : 0.00M;
                                        bool CompositionApplicable = objSystemDef.BranchComposition && (objSystemDef.BranchCompIDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date >= objSystemDef.BranchCompIDate) && (objSystemDef.BranchCompVDate == DateTime.MinValue || dsInvoice.Transaction[0].EntryDate.Date <= objSystemDef.BranchCompVDate);
                                        blCalculateRate(drExisting, dsInvoice.Transaction[0].CashDiscAmt, Freight, CompositionApplicable, ColumnName);
                                    }
                                }
                            }
                        }
                    }
                }

                // A bundle without its own rate takes the live component total spread over its
                // quantity. Example: a total of 1200 over TotQty 4 gives a rate of 300.
                if ((decimal)drInvoice["Rate"] == 0 && (decimal)drInvoice["TotQty"] > 0)
                {
                    VirtualGrossAmt = BrironexConvert.ToDecimal(dtInvoice.Compute("Sum(GrossAmt)", "Isnull(CauseOfVirtual,0)=1 And ModeForm<>2 And FKLinkedProdID = " + FKProdID.ToString() + strFilter1));
                    if (VirtualGrossAmt > 0)
                    {
                        drInvoice["Rate"] = VirtualGrossAmt / (decimal)drInvoice["TotQty"];
                        drInvoice["RateUnit"] = '1';
                        drInvoice["RateUnitDesc"] = drInvoice["Unit1"];
                    }
                }
            }
            else if ((bool)drInvoice["CauseOfVirtual"] && FKLinkedProdID > 0)
            {
                // This sum has no CauseOfVirtual filter. It adds up every row linked to the bundle
                // that is not deleted and matches the same return, order and challan keys.
                VirtualGrossAmt = BrironexConvert.ToDecimal(dtInvoice.Compute("Sum(GrossAmt)", "ModeForm<>2 And FKLinkedProdID = " + FKLinkedProdID.ToString() + strFilter1));
                // Finds the live bundle row this component belongs to; with no such row, or a zero
                // quantity, nothing is repriced.
                drDetail[] rows = dtInvoice.GetSelectedRows("FKLinkedProdID = -1 And ModeForm<>2 And FKProdID=" + FKLinkedProdID.ToString() + strFilter1);
                if (rows.Length > 0 && (decimal)rows[0]["TotQty"] > 0)
                {
                    drDetail drexisting = rows[0];
                    // The bundle's rate becomes the linked total divided by the bundle's own
                    // TotQty, always in unit 1.
                    drexisting["Rate"] = VirtualGrossAmt / (decimal)drexisting["TotQty"];
                    drexisting["RateUnit"] = '1';
                    drexisting["RateUnitDesc"] = drexisting["Unit1"];
                    blCalculateExpression(drexisting, TranType);
                }
            }
        }

        /// <summary>
        /// Copies the invoice lines that share the series, ID and SrNo of the first list entry
        /// named InvoiceNo into the detail table, without quantity or scheme handling. An empty
        /// InvoiceNo, or one not in the list, changes nothing.
        /// </summary>
        public string blSetAutoInvoiceDetails(string InvoiceNo, drDetail drInvoice)
        {
            string Status = "";
            drDetail[] drFilterInvList;
            if (InvoiceNo != "")
            {
                drFilterInvList = dsInvoiceList.InvList.GetSelectedRows("InvoiceNo = '" + InvoiceNo + "'");
                if (drFilterInvList.Length > 0)
                {
                    // IsNull turns a missing series or ID into 0, so the filter still matches such
                    // list rows.
                    string Filter = "IsNull(FKSeriesID,0) = " + ((long)drFilterInvList[0]["FKSeriesID"]).ToString() +
                            " And IsNull(ID,0) = " + drFilterInvList[0]["ID"]?.ToString() + " And SrNo = " + drFilterInvList[0]["SrNo"]?.ToString();
                    drDetail[] drrSelectedInvoice = dsInvoiceList.InvList.GetSelectedRows(Filter);
                    drDetail[] Rows;
                    drDetail drexisting;
                    int i = 0;
                    foreach (drDetail drow in drrSelectedInvoice)
                    {
                        // A line already present, not deleted and under the same return type is
                        // skipped, so repeating the call adds no duplicates.
                        Rows = drInvoice.dtDetail.GetSelectedRows("ModeForm <> 2 And  FKInvoiceID = " + drow["ID"]?.ToString() + " And InvoiceSrNo = " + drow["SrNo"]?.ToString() + " And FKInvoiceSrID = "
                            + ((long)drow["FKSeriesID"]).ToString() + "And ReturnTypeID = " + drow["ReturnTypeID"]?.ToString());
                        if (Rows.Length == 0)
                        {
                            // Only the first matched line reuses drInvoice, the row being edited.
                            // Because i counts skipped lines too, drInvoice stays untouched when
                            // the first line already exists, and the later lines go into new rows.
                            if (i == 0)
                            {
                                drexisting = drInvoice;
                                drexisting["InvoiceNo"] = drow["InvoiceNo"];
                            }
                            else
                            {
                                drexisting = drInvoice.dtDetail.GetNewRow();
                                drexisting["InvoiceNo"] = drow["InvoiceNo"];
                                drInvoice.dtDetail.AddRow(drexisting);
                            }
                            AutoInvoiceDetails(drexisting, drow);
                        }
                        i = i + 1;
                    }
                    // Recalculates the whole detail table once every row is filled, and then
                    // refreshes the grid totals.
                    blCalculateExpression(dsInvoice, drInvoice.dtDetail.TableName, TranType);
                    blSetTotalForGrid();
                }
            }
            return Status;
        }
        /// <summary>
        /// Copies lot, pricing, discount and tax data from one invoice line onto a note row. The
        /// return type must already be set on drCrNote, because the expiry and tax-method choices
        /// read it.
        /// </summary>
        private void AutoInvoiceDetails(drDetail drCrNote, drDetail drInvoice)
        {
            // Quantities on the source line are recalculated before Qty and FreeQty are read for
            // the scheme fields below.
            blCalculateQty(drInvoice);
            drCrNote["InvoiceDate"] = drInvoice["InvoiceDate"];
            drCrNote["FKInvoiceID"] = drInvoice["ID"];
            drCrNote["FKInvoiceSrID"] = drInvoice["FKSeriesID"];
            drCrNote["InvoiceSrNo"] = drInvoice["SrNo"];
            drCrNote["Barcode"] = drInvoice["Barcode"];
            drCrNote["LotAlias"] = drInvoice["LotAlias"];
            drCrNote["Batch"] = drInvoice["Batch"];
            drCrNote["Color"] = drInvoice["Color"];
            drCrNote["MRP"] = drInvoice["MRP"];
            drCrNote["ExpiryDate"] = drInvoice["ExpiryDate"];
            drCrNote["ProdConv1"] = drInvoice["ProdConv1"];
            drCrNote["FKMfgGroupID"] = drInvoice["FKMfgGroupID"];
            drCrNote["MfgGroupName"] = drInvoice["MfgGroupName"];
            // Only expiry and shelf-expiry returns get a deduction. It runs after ExpiryDate and
            // MRP are copied and before the rate is.
            if ((long)drCrNote["ReturnTypeID"] == objReturnTypes.ExpiryID || (long)drCrNote["ReturnTypeID"] == objReturnTypes.ShelfExpiryID)
            {
                blSetExpiryDeduction(drCrNote, dsInvoice);
            }
            drCrNote["MfgDate"] = drInvoice["MfgDate"];
            drCrNote.FKLotID = drInvoice.FKLotID;
            drCrNote["LotRemarks"] = drInvoice["LotRemarks"];
            drCrNote["BatchToPrint"] = drInvoice["BatchToPrint"];
            drCrNote["ColorToPrint"] = drInvoice["ColorToPrint"];
            drCrNote["MRPToPrint"] = drInvoice["MRPToPrint"];
            // ChargedRate keeps the invoiced rate alongside Rate, which later steps may change.
            drCrNote["ChargedRate"] = drInvoice["Rate"];
            drCrNote["Rate"] = drInvoice["Rate"];
            drCrNote["RateUnit"] = drInvoice["RateUnit"];
            drCrNote["RateUnitDesc"] = drInvoice["RateUnitDesc"];
            // The excise rate is carried over only when both rows use the same excise type.
            if ((char)drCrNote["ExciseType"] == (char)drInvoice["ExciseType"])
            {
                drCrNote["ExciseRate"] = drInvoice["ExciseRate"];
            }
            // Records the invoiced scheme as "charged+free"; for example, Qty 10 and FreeQty 2
            // give "10+2".
            drCrNote["Scheme"] = drInvoice["Qty"].ToString() + "+" + drInvoice["FreeQty"].ToString();
            drCrNote["Charged"] = drInvoice["Qty"];
            drCrNote["Free"] = drInvoice["FreeQty"];
            // The UniqueID is copied only when the transaction uses a single unique ID and the
            // invoice line had one applied.
            if (dsInvoice.Transaction[0].SingleUniqueID && (bool)drInvoice["IsUniqueIDApplied"])
            {
                drCrNote["UniqueID"] = drInvoice["UniqueID"];
            }

            if (dsInvoice.Transaction[0].DocType != 'X')
            {
                // Unless DocType is 'X', the tax is copied only when the second character of the
                // invoice's TaxCode is "G"; otherwise the note row keeps its own tax.
                if (drInvoice["TaxCode"].ToString().Substring(1, 1) == "G")
                {
                    drCrNote["FKTaxID"] = (long)drInvoice["FKTaxID"];
                    drCrNote["TaxCode"] = drInvoice["TaxCode"];
                }
            }
            drCrNote["TradeDisc"] = drInvoice["TradeDisc"];
            drCrNote["SchemeDisc"] = drInvoice["SchemeDisc"];
            drCrNote["SchemeDiscType"] = drInvoice["SchemeDiscType"];
            drCrNote["LotDisc"] = drInvoice["LotDisc"];
            drCrNote["AddLT"] = (bool)drInvoice["AddLT"];
            drCrNote["Remarks"] = drInvoice["Remarks"];

            // For these return and note aliases, the tax method comes from the return type; for
            // others, the invoice's method is copied.
            if (TranAlias == "SCRN" || TranAlias == "SRTN" || TranAlias == "PDRN" || TranAlias == "PRTN")
            {
                long FKReturnTypeID = (long)drCrNote["ReturnTypeID"];
                SetTaxCalcMethod(drCrNote, FKReturnTypeID);
            }
            else
            {
                drCrNote["TaxCalcMethodDesc"] = drInvoice["TaxCalcMethodDesc"];
                drCrNote["TaxCalcMethod"] = drInvoice["TaxCalcMethod"];
            }

            drCrNote["RefInvoiceNo"] = drInvoice["RefNo"];
            // The reference date is copied only when the note's table has that column.
            if (drCrNote.Table.Columns.Contains("RefInvoiceDate")) drCrNote["RefInvoiceDate"] = drInvoice["RefDate"];
            // Keeps the bundle link, so that blSetVirtualProduct and blSetInvoiceDetails can find
            // related rows.
            drCrNote.FKLinkedProdID = drInvoice.FKLinkedProdID;
        }

        /// <summary>
        /// Like blSetAutoInvoiceDetails, but it also brings in each bundle's components from the
        /// same invoice. It passes the quantity and scheme options to AssignInvoiceDetails and
        /// returns a list of lines that carry a scheme discount.
        /// </summary>
        public string blSetInvoiceDetails(bool IsSetAllInvoice, string InvoiceNo, drDetail drInvoice,
            bool IsReturn, bool AssignQty, bool ApplyScheme)
        {
            string Status = "";
            drDetail[] drFilterInvList, Rows, Rows1;
            string Filter;
            drDetail drexisting;
            drDetail[] drrSelectedInvoice;
            drDetail drexisting1;

            int i = 0;
            if (InvoiceNo != "")
            {
                drFilterInvList = dsInvoiceList.InvList.GetSelectedRows("InvoiceNo = '" + InvoiceNo + "'");
                if (drFilterInvList.Length > 0)
                {
                    Filter = "IsNull(FKSeriesID,0) = " + ((long)drFilterInvList[0]["FKSeriesID"]).ToString() + " And IsNull(ID,0) = " + drFilterInvList[0]["ID"]?.ToString();
                    // With IsSetAllInvoice, the SrNo condition is dropped, so every line of that
                    // series and ID is taken instead of a single line.
                    if (!IsSetAllInvoice)
                    {
                        Filter = Filter + " And SrNo = " + drFilterInvList[0]["SrNo"]?.ToString();
                    }
                    drrSelectedInvoice = dsInvoiceList.InvList.GetSelectedRows(Filter);

                    foreach (drDetail drow in drrSelectedInvoice)
                    {
                        Rows = drInvoice.dtDetail.GetSelectedRows("ModeForm <> 2 And  FKInvoiceID = " + drow["ID"]?.ToString() + " And InvoiceSrNo = " + drow["SrNo"]?.ToString() + " And FKInvoiceSrID = "
                            + ((long)drow["FKSeriesID"]).ToString() + "And ReturnTypeID = " + drow["ReturnTypeID"]?.ToString());
                        if (Rows.Length == 0)
                        {
                            if (i == 0)
                            {
                                drexisting = drInvoice;
                                drexisting["InvoiceNo"] = drow["InvoiceNo"];
                            }
                            else
                            {
                                drexisting = drInvoice.dtDetail.GetNewRow();
                                drexisting["InvoiceNo"] = drow["InvoiceNo"];
                                drInvoice.dtDetail.AddRow(drexisting);
                            }
                            // For SCRN and SDRN, each line added with a positive scheme discount
                            // appends one warning line to Status.
                            if (TranAlias == "SCRN" || TranAlias == "SDRN")
                            {
                                if (BrironexConvert.ToDecimal(drow["SchemeDisc"]) > 0)
                                {
                                    Status = Status + "Scheme discount is applied on " + drow["NameToDisplay"]?.ToString() + "\r\n";
                                }
                            }
                            AssignInvoiceDetails(drexisting, drow, IsReturn, AssignQty, IsSetAllInvoice, ApplyScheme);

                            // When the copied line is a bundle, its components on the same
                            // invoice, matched by ID, series and FKLinkedProdID, are added as new
                            // rows after pending table changes have been accepted.
                            if (drexisting.FKLinkedProdID == -1)
                            {
                                drInvoice.dtDetail.AcceptChanges();
                                Rows1 = dsInvoiceList.InvList.GetSelectedRows("ID = " + drexisting.FKInvoiceID.ToString() + " And FKSeriesID = " + drexisting.FKInvoiceSrID.ToString()
                                    + " And FKLinkedProdID = " + ((long)drexisting["FKProdID"]).ToString());
                                foreach (drDetail r in Rows1)
                                {
                                    drexisting1 = drInvoice.dtDetail.GetNewRow();
                                    drexisting1["InvoiceNo"] = r["InvoiceNo"];
                                    drInvoice.dtDetail.AddRow(drexisting1);
                                    AssignInvoiceDetails(drexisting1, r, IsReturn, AssignQty, IsSetAllInvoice, ApplyScheme);
                                    // Set after AssignInvoiceDetails, so whatever that call
                                    // writes, these rows are marked as components.
                                    drexisting1["CauseOfVirtual"] = true;
                                }
                            }
                        }
                        i = i + 1;
                    }
                    blCalculateExpression(dsInvoice, drInvoice.dtDetail.TableName, TranType);
                    blSetTotalForGrid();
                }
            }
            return Status;
        }

        /// <summary>
        /// Calls uspGetPartyByInvoice for a header invoice number and returns its DataSet, or null
        /// when the number is empty.
        /// </summary>
        public DataSet blSetHdrInvoiceDetails(string HdrInvoiceNo, drDetail drInvoice)
        {
            DataSet ObjDataSet = null;
            if (HdrInvoiceNo != "")
            {
                string[] spParameters = new string[] { "InvoiceNo", "TranType", "InvoiceDate", "FKPartyID" };
                // A missing InvoiceDate is replaced by objSystemDef.CurrFRDate, and the walk-in
                // customer is sent as party 0.
                object[] Parameters = new object[] { HdrInvoiceNo, TranType
				, drInvoice["InvoiceDate"] == DBNull.Value ? (object)objSystemDef.CurrFRDate : drInvoice["InvoiceDate"]
				, dsInvoice.Transaction[0].FKPartyID == objSystemDef.WalkInCustomer?0:dsInvoice.Transaction[0].FKPartyID };
                ObjDataSet = SystemClass.GlobalConnection.GetDataSet("uspGetPartyByInvoice"
				, spParameters, Parameters, ConnectionString);
            }
            return ObjDataSet;
        }

        /// <summary>
        /// Same procedure call with values supplied by the caller. Nothing is substituted for a
        /// null date or the walk-in party, and the TranType argument is used instead of the class's
        /// TranType.
        /// </summary>
        public DataSet blSetHdrInvoiceDetails(string HdrInvoiceNo, object InvoiceDate, long FKPartyID, string TranType)
        {
            DataSet ObjDataSet = null;
            string[] spParameters;
            if (HdrInvoiceNo != "")
            {
                spParameters = new string[] { "InvoiceNo", "TranType", "InvoiceDate", "FKPartyID" };
                object[] Parameters = new object[] { HdrInvoiceNo, TranType
				, InvoiceDate, FKPartyID};
                ObjDataSet = SystemClass.GlobalConnection.GetDataSet("uspGetPartyByInvoice"
				, spParameters, Parameters, ConnectionString);

            }
            return ObjDataSet;
        }
    }
}
