/*
 * Builds an excess-stock report in two modes. The sales mode measures stock against sales over a
 * date range; the other mode measures stock against each product's MaxStock. blViewData picks the
 * stored procedure, fetches its table through the base class, and adds computed columns that cut
 * fixed-width fields out of the PurchaseDtl text. It then either filters and sorts the rows or
 * merges them per product. SetColumnList and SetParamList declare the grid columns and the filter
 * controls of the report. They each call the base version first and then append entries with a
 * running position counter.
 */
namespace BL.Reports
{
    using static SystemClass.General;
    using GeneralClass;
    using System;
    using System.Data;
    using SystemClass;
    using System.Net.Http;
    using Newtonsoft.Json;

    /// <summary>
    /// Report class over the blReports base. The only state it changes here is GetDataSP, which
    /// names the stored procedure that blGetReportData runs next.
    /// </summary>
    class blExcessStock : blReports
    {
        /// <summary>
        /// Parameterless constructor. It leaves GetDataSP empty, so a procedure name has to be
        /// assigned before any data fetch; blViewData does this on each call.
        /// </summary>
        public blExcessStock()
        {
            GetDataSP = "";
        }

        /// <summary>
        /// Passes the connection and the system settings to the base. objSystemDef is read later
        /// for StockValCalcOn and RegBusinessType.
        /// </summary>
        public blExcessStock(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "";
        }

        /// <summary>
        /// Returns a DataSet whose first table holds the report rows. Sales picks the branch, and
        /// the MaxStock flag is not read by either one. FromDate, ToDate and SalesFactor apply only
        /// when Sales is true, and IsSummary only when it is false. DumpPer is a percentage, and
        /// zero or less adds no Dump column.
        /// </summary>
        public DataSet blViewData(decimal DumpPer, DataTable ProductFilter, DataTable LocationFilter, bool Sales, bool MaxStock, DataTable PartyFilter, string OrderString, DateTime FromDate, DateTime ToDate, bool DeductCurQty, bool NillExcessStk, long SalesFactor, bool IsSummary = true)
        {
            // Sales mode: stock is compared with the quantity sold between FromDate and ToDate.
            if (Sales)
            {
                // Key names and values pair up by position, so both arrays must keep the same
                // order and length. A null OrderString goes to the procedure as an empty string.
                string[] keyname = { "fromDate", "toDate", "ProductFilter", "LocationFilter", "RateFlag", "PartyFilter", "OrderString" };
                object[] getParameter = { FromDate, ToDate, ProductFilter, LocationFilter, objSystemDef.StockValCalcOn, PartyFilter, OrderString == null ? "" : OrderString };
                // blGetReportData receives only keys and values; the procedure it runs is whatever
                // GetDataSP holds at the moment of the call.
                GetDataSP = "uspLSaleBasReorderRpt";
                DataSet objData = blGetReportData(keyname, getParameter);

                // These columns hold no stored data. Each one is given an Expression below that
                // reads part of PurchaseDtl, and the expression engine converts the text to the
                // declared column type.
                objData.Tables[0].Columns.Add("Vendor", typeof(string));
                objData.Tables[0].Columns.Add("FKInvoiceID", typeof(long));
                objData.Tables[0].Columns.Add("FKInvoiceSrID", typeof(long));
                objData.Tables[0].Columns.Add("InvoiceDate", typeof(DateTime));
                objData.Tables[0].Columns.Add("InvoiceNo", typeof(string));
                objData.Tables[0].Columns.Add("InvoiceSrNo", typeof(long));
                objData.Tables[0].Columns.Add("FKVendorID", typeof(long));
                objData.Tables[0].Columns.Add("Station", typeof(string));
                objData.Tables[0].Columns.Add("Region", typeof(string));
                objData.Tables[0].Columns.Add("Area", typeof(string));
                objData.Tables[0].Columns.Add("Locality", typeof(string));
                objData.Tables[0].Columns.Add("TradeDisc", typeof(decimal));
                objData.Tables[0].Columns.Add("SchemeDisc", typeof(decimal));
                objData.Tables[0].Columns.Add("LotDisc", typeof(decimal));
                objData.Tables[0].Columns.Add("Scheme", typeof(string));
                // DataColumn Substring counts from 1, so PurchaseDtl is read as fixed-width
                // fields. Vendor is characters 1–80, FKInvoiceID is 81–98, and InvoiceDate is
                // 99–110. Every offset here must stay in step with the layout the procedure
                // writes.
                objData.Tables[0].Columns["Vendor"].Expression = "Substring(PurchaseDtl,1,80)";
                objData.Tables[0].Columns["FKInvoiceID"].Expression = "Substring(PurchaseDtl,81,18)";
                objData.Tables[0].Columns["InvoiceDate"].Expression = "Substring(PurchaseDtl,99,12)";
                objData.Tables[0].Columns["InvoiceSrNo"].Expression = "Substring(PurchaseDtl,111,18)";
                objData.Tables[0].Columns["InvoiceNo"].Expression = "Substring(PurchaseDtl,129,40)";
                objData.Tables[0].Columns["FKVendorID"].Expression = "Substring(PurchaseDtl,169,18)";
                objData.Tables[0].Columns["FKInvoiceSrID"].Expression = "Substring(PurchaseDtl,187,18)";
                objData.Tables[0].Columns["Station"].Expression = "Substring(PurchaseDtl,674,50)";
                objData.Tables[0].Columns["Region"].Expression = "Substring(PurchaseDtl,724,50)";
                objData.Tables[0].Columns["Area"].Expression = "Substring(PurchaseDtl,774,50)";
                objData.Tables[0].Columns["Locality"].Expression = "Substring(PurchaseDtl,824,50)";
                objData.Tables[0].Columns["TradeDisc"].Expression = "Substring(PurchaseDtl,874,50)";
                objData.Tables[0].Columns["SchemeDisc"].Expression = "Substring(PurchaseDtl,924,50)";
                objData.Tables[0].Columns["LotDisc"].Expression = "Substring(PurchaseDtl,974,50)";
                objData.Tables[0].Columns["Scheme"].Expression = "Substring(PurchaseDtl,1024,50)";

                if (DumpPer > 0)
                {
                    objData.Tables[0].Columns.Add("Dump", typeof(bool));
                    // DumpPer arrives as a percentage and is turned into a fraction here. Example:
                    // DumpPer 150 builds "Qty > [Sales Qty] * 1.5". The decimal is formatted with
                    // the invariant culture, so the expression parser always sees a period as the
                    // decimal separator.
                    objData.Tables[0].Columns["Dump"].Expression = "Qty > [Sales Qty] * " + (DumpPer / 100).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // Moves Dump to position 0, so it becomes the first column of the returned
                    // table.
                    objData.Tables[0].Columns["Dump"].SetOrdinal(0);
                }

                // Qty is turned into a computed column whose expression embeds SalesFactor as an
                // integer. Example: with Stock(Unit1) 100, Sales Qty 30 and factor 2, Qty is 100 -
                // 60 = 40. Without DeductCurQty it is 60.
                if (DeductCurQty)
                {
                    objData.Tables[0].Columns["Qty"].Expression = "[Stock(Unit1)]-([Sales Qty]*" + BrironexConvert.ToInt16(SalesFactor).ToString() + ")";
                }
                else
                {
                    objData.Tables[0].Columns["Qty"].Expression = "([Sales Qty]*" + BrironexConvert.ToInt16(SalesFactor).ToString() + ")";
                }

                // The procedure got an empty string for a null OrderString, but the in-memory sort
                // needs a real column, so it falls back to NameToDisplay.
                OrderString = OrderString == null ? "NameToDisplay" : OrderString;
                DataRow[] foundRows;
                // Rows are kept only where stock is greater than sales. Nil-excess mode keeps them
                // whatever Qty is; otherwise Qty must also be positive. A stock of 100 against
                // sales of 30 with factor 2 and DeductCurQty gives Qty 40 and is kept. With factor
                // 4 it gives -20, which only the nil-excess mode keeps.
                if (NillExcessStk)
                {
                    foundRows = objData.Tables[0].Select("[Sales Qty]<[Stock(Unit1)]", OrderString);
                }
                else
                {
                    foundRows = objData.Tables[0].Select("[Qty]>0 And [Sales Qty]<[Stock(Unit1)]", OrderString);
                }

                // Clone copies the schema without rows. The selected rows are then copied in the
                // order Select returned them, which keeps the OrderString sort.
                DataTable NewTab = objData.Tables[0].Clone();

                // With no matching rows the result is still a table with the full schema and zero
                // rows.
                if (foundRows.Length != 0)
                {
                    foreach (DataRow dr in foundRows)
                    {
                        DataRow dr2;
                        dr2 = NewTab.NewRow();
                        dr2.ItemArray = dr.ItemArray;
                        NewTab.Rows.Add(dr2);
                    }
                }
                // The caller gets a fresh DataSet whose only table is the filtered one, and the
                // unfiltered table is dropped.
                objData = new DataSet();
                objData.Tables.Add(NewTab);
                return objData;
            }
            else
            {
                // MaxStock mode. objVar2 is a scratch set that collects one merged row per product
                // when IsSummary is true.
                DataSet objVar2 = new DataSet();
                // There are no dates here. NillExcessStk is passed to the procedure as well as
                // being used again below to recompute Excess Stock.
                string[] keyname = { "ProductFilter", "LocationFilter", "RateFlag", "PartyFilter", "OrderString", "NillExcessStk" };
                object[] getParameter = { ProductFilter, LocationFilter, objSystemDef.StockValCalcOn, PartyFilter, OrderString == null ? "" : OrderString, NillExcessStk };
                GetDataSP = "uspExcessStockRpt";
                DataSet objData = blGetReportData(keyname, getParameter);

                // Rate is the average value per unit, with zero when there is no stock, so the
                // division cannot hit zero. Example: Stock Value 500 over Stock(Unit1) 20 gives
                // 25. SetOrdinal puts Rate where Stock Value was and moves Stock Value one place
                // to the right.
                objData.Tables[0].Columns.Add("Rate", typeof(decimal));
                objData.Tables[0].Columns["Rate"].Expression = "iif([Stock(Unit1)]>0,[Stock Value]/[Stock(Unit1)],0)";
                objData.Tables[0].Columns["Rate"].SetOrdinal(objData.Tables[0].Columns.IndexOf("Stock Value"));

                // These are the same PurchaseDtl-derived columns and offsets as in the sales
                // branch. A change to the field layout must be made in both places.
                objData.Tables[0].Columns.Add("Vendor", typeof(string));
                objData.Tables[0].Columns.Add("FKInvoiceID", typeof(long));
                objData.Tables[0].Columns.Add("FKInvoiceSrID", typeof(long));
                objData.Tables[0].Columns.Add("InvoiceDate", typeof(DateTime));
                objData.Tables[0].Columns.Add("InvoiceNo", typeof(string));
                objData.Tables[0].Columns.Add("InvoiceSrNo", typeof(long));
                objData.Tables[0].Columns.Add("FKVendorID", typeof(long));
                objData.Tables[0].Columns.Add("Station", typeof(string));
                objData.Tables[0].Columns.Add("Region", typeof(string));
                objData.Tables[0].Columns.Add("Area", typeof(string));
                objData.Tables[0].Columns.Add("Locality", typeof(string));
                objData.Tables[0].Columns.Add("TradeDisc", typeof(decimal));
                objData.Tables[0].Columns.Add("SchemeDisc", typeof(decimal));
                objData.Tables[0].Columns.Add("LotDisc", typeof(decimal));
                objData.Tables[0].Columns.Add("Scheme", typeof(string));
                objData.Tables[0].Columns["Vendor"].Expression = "Substring(PurchaseDtl,1,80)";
                objData.Tables[0].Columns["FKInvoiceID"].Expression = "Substring(PurchaseDtl,81,18)";
                objData.Tables[0].Columns["InvoiceDate"].Expression = "Substring(PurchaseDtl,99,12)";
                objData.Tables[0].Columns["InvoiceSrNo"].Expression = "Substring(PurchaseDtl,111,18)";
                objData.Tables[0].Columns["InvoiceNo"].Expression = "Substring(PurchaseDtl,129,40)";
                objData.Tables[0].Columns["FKVendorID"].Expression = "Substring(PurchaseDtl,169,18)";
                objData.Tables[0].Columns["FKInvoiceSrID"].Expression = "Substring(PurchaseDtl,187,18)";
                objData.Tables[0].Columns["Station"].Expression = "Substring(PurchaseDtl,674,50)";
                objData.Tables[0].Columns["Region"].Expression = "Substring(PurchaseDtl,724,50)";
                objData.Tables[0].Columns["Area"].Expression = "Substring(PurchaseDtl,774,50)";
                objData.Tables[0].Columns["Locality"].Expression = "Substring(PurchaseDtl,824,50)";
                objData.Tables[0].Columns["TradeDisc"].Expression = "Substring(PurchaseDtl,874,50)";
                objData.Tables[0].Columns["SchemeDisc"].Expression = "Substring(PurchaseDtl,924,50)";
                objData.Tables[0].Columns["LotDisc"].Expression = "Substring(PurchaseDtl,974,50)";
                objData.Tables[0].Columns["Scheme"].Expression = "Substring(PurchaseDtl,1024,50)";

                // Summary mode merges all rows with the same PKProdID into one. The first row seen
                // keeps its descriptive fields, and only the four quantity and value columns are
                // added up.
                if (IsSummary)
                {
                    // Clone keeps the column expressions, so Rate and the PurchaseDtl fields are
                    // computed again from the merged row's own values.
                    objVar2.Tables.Add(objData.Tables[0].Clone());
                    DataRow[] tmpRate;
                    foreach (DataRow objRow in objData.Tables[0].Rows)
                    {
                        // The lookup is a Select on the growing scratch table, run once per source
                        // row. PKProdID is written as a plain integer into the filter text.
                        string findTr = "PKProdID= " + BrironexConvert.ToInt64(objRow["PKProdID"]).ToString();
                        tmpRate = objVar2.Tables[0].Select(findTr);
                        // The first occurrence of a product is copied whole, including its
                        // PurchaseDtl, so the vendor and invoice shown belong to that first row.
                        if (tmpRate.Length == 0)
                        {
                            DataRow objProduct;
                            objProduct = objVar2.Tables[0].NewRow();
                            objProduct.ItemArray = objRow.ItemArray;
                            objVar2.Tables[0].Rows.Add(objProduct);
                        }
                        else
                        {
                            // For later duplicates the values are summed into the first row.
                            // Example: rows with Stock(Unit1) 40 and 70 and Stock Value 400 and
                            // 700 merge into 110 and 1100, so Rate becomes 10.
                            tmpRate[0]["Stock(Unit1)"] = BrironexConvert.ToDecimal(tmpRate[0]["Stock(Unit1)"]) + BrironexConvert.ToDecimal(objRow["Stock(Unit1)"]);
                            tmpRate[0]["Stock"] = BrironexConvert.ToDecimal(tmpRate[0]["Stock"]) + BrironexConvert.ToDecimal(objRow["Stock"]);
                            tmpRate[0]["Stock(Unit2)"] = BrironexConvert.ToDecimal(tmpRate[0]["Stock(Unit2)"]) + BrironexConvert.ToDecimal(objRow["Stock(Unit2)"]);
                            tmpRate[0]["Stock Value"] = BrironexConvert.ToDecimal(tmpRate[0]["Stock Value"]) + BrironexConvert.ToDecimal(objRow["Stock Value"]);
                        }
                    }

                    // Excess Stock is recomputed from the summed stock, because any per-row value
                    // from the procedure no longer matches the merged total. With NillExcessStk,
                    // an excess that would be negative is stored as 0.
                    if (NillExcessStk)
                    {
                        foreach (DataRow objRow in objVar2.Tables[0].Rows)
                        {
                            // Example: stock 120 with MaxStock 100 gives 20, and stock 80 gives 0.
                            if (BrironexConvert.ToDecimal(objRow["Stock(Unit1)"]) > BrironexConvert.ToDecimal(objRow["MaxStock"]))
                                objRow["Excess Stock"] = BrironexConvert.ToDecimal(objRow["Stock(Unit1)"]) - BrironexConvert.ToDecimal(objRow["MaxStock"]);
                            else
                                objRow["Excess Stock"] = 0;
                        }
                    }
                    else
                    {
                        // Without NillExcessStk the plain difference is stored, so stock 80 with
                        // MaxStock 100 gives -20.
                        foreach (DataRow objRow in objVar2.Tables[0].Rows)
                        {
                            objRow["Excess Stock"] = BrironexConvert.ToDecimal(objRow["Stock(Unit1)"]) - BrironexConvert.ToDecimal(objRow["MaxStock"]);
                        }
                    }
                    // The procedure's table is replaced by a copy of the merged one. Copy is used
                    // because a DataTable can belong to only one DataSet at a time, and the
                    // scratch table is still in objVar2.
                    objData.Tables.Clear();
                    objData.Tables.Add(objVar2.Tables[0].Copy());
                }
                // In this mode Dump compares the excess with MaxStock instead of sales. Example:
                // MaxStock 100 and DumpPer 50 flag rows whose Excess Stock is over 50.
                if (DumpPer > 0)
                {
                    objData.Tables[0].Columns.Add("Dump", typeof(bool));
                    objData.Tables[0].Columns["Dump"].Expression = "[Excess Stock] > MaxStock * " + (DumpPer / 100).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    objData.Tables[0].Columns["Dump"].SetOrdinal(0);
                }
                // Without IsSummary the procedure's rows come back one for one, with only Rate,
                // the PurchaseDtl fields and Dump added.
                return objData;
            }
        }

        /// <summary>
        /// Declares the grid layout. KeyY numbers the columns in the order they are added, so
        /// moving a line changes the positions of every column after it.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            // KeyY starts at 0 in each call, so the numbering restarts every time the list is
            // built.
            int KeyY = 0;
            // The "M" layout is keyed by PKProdID and carries Rate and Excess Stock as separate
            // columns. The other layout is keyed by FKProdID and carries the sales quantities.
            // Rate is added by blViewData only in its non-sales branch, and Sales Qty is used only
            // in its sales branch.
            if (ReportFlag == "M")
            {
                // The base list is built first, and the columns below are appended after it.
                base.SetColumnList(ReportFlag);
                // Dump and Select come first, at 0 and 1, matching the position 0 that blViewData
                // gives the Dump column.
                AddColumn("Dump", "Dump", 10, false, false, System.DBNull.Value, typeof(bool), KeyY++, false, false, System.DBNull.Value, false);
                AddColumn("Select", "Select", 10, false, false, System.DBNull.Value, typeof(bool), KeyY++, false, false, System.DBNull.Value, false);
                AddIDColumn("PKProdID", "PKProdID", 12, false, false, KeyY++, false);
                AddStringColumn("NameToDisplay", "NameToDisplay", 25, true, true, KeyY++, 'x', false);
                ColumnStr ColumnList_item = null;
                // NameToDisplay is looked up again after it is added so that it can be marked
                // mandatory. If no match is found, the flag is simply not set.
                ColumnList_item = ColumnList.Find(x => x.FieldName == "NameToDisplay");
                if (ColumnList_item != null)
                {
                    ColumnList_item.IsMandatory = true;
                }
                AddStringColumn("ProdAlias", "ProdAlias", 15, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Product", "Product", 20, false, false, KeyY++, 'x', false);
                AddStringColumn("NameToPrint", "NameToPrint", 25, false, false, KeyY++, 'x', false);
                AddStringColumn("Category", "Category", 15, false, false, KeyY++, 'x', false);
                AddStringColumn("MarketingCo", "MarketingCo", 15, false, false, KeyY++, 'x', false);
                AddStringColumn("Manufacturer", "Manufacturer", 20, false, false, KeyY++, 'x', false);
                AddStringColumn("Brand", "Brand", 20, false, false, KeyY++, 'x', false);
                AddStringColumn("Strength", "Strength", 20, false, false, KeyY++, System.DBNull.Value, false);
                AddQtyColumn("Stock", "Stock", 12, true, true, KeyY++, true, true, 'y', false);
                AddStringColumn("StockUnit", "StockUnit", 12, true, true, KeyY++, System.DBNull.Value, false);
                AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 12, true, true, KeyY++, false, false, 'y', false);
                AddStringColumn("Unit1", "Unit1", 12, true, true, KeyY++, System.DBNull.Value, false);
                AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 12, true, true, KeyY++, false, false, 'y', false);
                AddStringColumn("Unit2", "Unit2", 12, true, true, KeyY++, System.DBNull.Value, false);
                AddColumn("MinStock", "MinStock", 12, true, true, System.DBNull.Value, typeof(int), KeyY++, false, false, System.DBNull.Value, false);
                AddColumn("MaxStock", "MaxStock", 12, true, true, System.DBNull.Value, typeof(int), KeyY++, false, false, System.DBNull.Value, false);
                AddQtyColumn("Excess Stock", "Excess Stock", 12, true, true, KeyY++, false, false, 'y', false);
                AddAmountColumn("Rate", "Rate", 12, true, true, KeyY++, false, false, 'y', false);
                AddAmountColumn("Stock Value", "Stock Value", 12, true, true, KeyY++, true, true, 'y', false);
                // PurchaseDtl is listed together with the fields cut out of it. The listed fields
                // match those blViewData derives, without Station, Region, Area, Locality, the
                // three discounts or Scheme.
                AddStringColumn("PurchaseDtl", "PurchaseDtl", 12, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Vendor", "Vendor", 12, false, false, KeyY++, System.DBNull.Value, false);
                AddIDColumn("FKInvoiceID", "FKInvoiceID", 10, false, false, KeyY++, false);
                AddIDColumn("FKInvoiceSrID", "FKInvoiceSrID", 10, false, false, KeyY++, false);
                AddDateColumn("InvoiceDate", "InvoiceDate", 10, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("InvoiceNo", "InvoiceNo", 10, false, false, KeyY++, System.DBNull.Value, false);
                AddColumn("InvoiceSrNo", "InvoiceSrNo", 10, false, false, System.DBNull.Value, typeof(long), KeyY++, false, false, System.DBNull.Value, false);
                AddIDColumn("FKVendorID", "FKVendorID", 10, false, false, KeyY++, false);
            }
            else
            {
                // This is the same base-first order as in the "M" layout. Dump and Select again
                // take the first two positions.
                base.SetColumnList(ReportFlag);

                AddColumn("Dump", "Dump", 10, false, false, System.DBNull.Value, typeof(bool), KeyY++, false, false, System.DBNull.Value, false);
                AddColumn("Select", "Select", 10, false, false, System.DBNull.Value, typeof(bool), KeyY++, false, false, System.DBNull.Value, false);
                AddIDColumn("FKProdID", "FKProdID", 12, false, false, KeyY++, false);
                AddStringColumn("NameToDisplay", "NameToDisplay", 25, true, true, KeyY++, 'x', false);
                AddStringColumn("Product", "Product", 20, false, false, KeyY++, 'x', false);
                AddStringColumn("NameToPrint", "NameToPrint", 25, false, false, KeyY++, 'x', false);
                AddStringColumn("Category", "Category", 20, false, false, KeyY++, 'x', false);
                AddStringColumn("MarketingCo", "MarketingCo", 20, false, false, KeyY++, 'x', false);
                AddStringColumn("Manufacturer", "Manufacturer", 20, false, false, KeyY++, 'x', false);
                AddStringColumn("Brand", "Brand", 20, false, false, KeyY++, 'x', false);
                AddStringColumn("Strength", "Strength", 20, false, false, KeyY++, System.DBNull.Value, false);
                AddQtyColumn("Stock", "Stock", 12, true, true, KeyY++, true, true, 'y', false);
                AddStringColumn("StockUnit", "StockUnit", 12, true, true, KeyY++, System.DBNull.Value, false);
                AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 12, true, true, KeyY++, false, false, 'y', false);
                AddStringColumn("Unit1", "Unit1", 12, true, true, KeyY++, System.DBNull.Value, false);
                AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 12, true, true, KeyY++, false, false, 'y', false);
                AddStringColumn("Unit2", "Unit2", 12, true, true, KeyY++, System.DBNull.Value, false);
                AddAmountColumn("Stock Value", "Stock Value", 12, true, true, KeyY++, true, true, 'y', false);
                // Sales Qty is the column that the sales-branch filter and the Qty expression
                // read.
                AddQtyColumn("Sales Qty", "Sales Qty", 12, true, true, KeyY++, true, true, 'y', false);
                AddQtyColumn("Sales Order Qty", "Sales Order Qty", 12, false, false, KeyY++, false, false, 'y', false);
                AddQtyColumn("Indent Qty", "Indent Qty", 12, false, false, KeyY++, false, false, 'y', false);
                // The field Qty is shown with the caption Excess Stock. Its value is the
                // expression blViewData builds from Sales Qty, SalesFactor and optionally the
                // current stock.
                AddQtyColumn("Qty", "Excess Stock", 12, true, true, KeyY++, false, false, 'y', false);

                //[PurchaseDtl   Vendor  FKInvoiceID FKInvoiceSrID InvoiceDate InvoiceNo InvoiceSrNo FKVendorID]
                AddStringColumn("PurchaseDtl", "PurchaseDtl", 12, false, false, KeyY++, System.DBNull.Value, false);
                // MinStock and MaxStock follow PurchaseDtl here, while the "M" layout places them
                // before Excess Stock. Positions differ between the two layouts.
                AddColumn("MinStock", "MinStock", 12, true, true, System.DBNull.Value, typeof(int), KeyY++, false, false, System.DBNull.Value, false);
                AddColumn("MaxStock", "MaxStock", 12, true, true, System.DBNull.Value, typeof(int), KeyY++, false, false, System.DBNull.Value, false);
                AddStringColumn("Last Scheme", "Last Scheme", 12, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Vendor", "Vendor", 30, true, true, KeyY++, System.DBNull.Value, false);
                AddIDColumn("FKInvoiceID", "FKInvoiceID", 15, false, false, KeyY++, false);
                AddIDColumn("FKInvoiceSrID", "FKInvoiceSrID", 15, false, false, KeyY++, false);
                AddDateColumn("InvoiceDate", "InvoiceDate", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("InvoiceNo", "InvoiceNo", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddColumn("InvoiceSrNo", "InvoiceSrNo", 18, false, false, System.DBNull.Value, typeof(long), KeyY++, false, false, System.DBNull.Value, false);
                AddIDColumn("FKVendorID", "FKVendorID", 18, false, false, KeyY++, false);
                // FKVendorID0 through Locality2 form three numbered sets of vendor details. They
                // are declared here as hidden columns, and blViewData neither adds nor fills them.
                AddIDColumn("FKVendorID0", "FKVendorID0", 18, false, false, KeyY++, false);
                AddIDColumn("FKVendorID1", "FKVendorID1", 18, false, false, KeyY++, false);
                AddIDColumn("FKVendorID2", "FKVendorID2", 18, false, false, KeyY++, false);
                AddStringColumn("Vendor0", "Vendor0", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Vendor1", "Vendor1", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Vendor2", "Vendor2", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Alias0", "Alias0", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Alias1", "Alias1", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Alias2", "Alias2", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Address0", "Address0", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Address1", "Address1", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Address2", "Address2", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Station0", "Station0", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Station1", "Station1", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Station2", "Station2", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Pincode0", "Pincode0", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Pincode1", "Pincode1", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Pincode2", "Pincode2", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Region0", "Region0", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Region1", "Region1", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Region2", "Region2", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Area0", "Area0", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Area1", "Area1", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Area2", "Area2", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Locality0", "Locality0", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Locality1", "Locality1", 18, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("Locality2", "Locality2", 18, false, false, KeyY++, System.DBNull.Value, false);
                // LotAlias is the only column in either layout whose caption differs from its
                // field name besides Qty.
                AddStringColumn("LotAlias", "Lot Alias", 15, false, false, KeyY++, System.DBNull.Value, false);
            }

            // This check runs after either layout, so Generic and Schedule always take the next
            // two KeyY positions after the last column added above.
            if (objSystemDef.RegBusinessType == "M")
            {
                AddStringColumn("Generic", "Generic", 50, false, false, KeyY++, System.DBNull.Value, false);
                AddStringColumn("GenericSchedule", "Schedule", 50, false, false, KeyY++, System.DBNull.Value, false);
            }
        }

        /// <summary>
        /// Declares the filter controls of the report, all on the rtabHome tab. Base parameters are
        /// added first.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // DateRange is declared for every mode, although blViewData passes dates to the
            // procedure only in the sales branch.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 7, "Date Range", 0, 0, true, null, 0);
            // OptMaxStock and OptSales share the group name rgb1. The bool values match the Sales
            // flag that chooses the branch in blViewData.
            AddParam("OptMaxStock", "RadioButton", typeof(bool), "rtabHome", "rgb1", 2, 4, "Max Stock", 80, 0, true, null, 0);
            AddParam("OptSales", "RadioButton", typeof(bool), "rtabHome", "rgb1", 3, 3, "Sales", 80, 0, true, null, 0);
            // The label reads as the formula the sales branch builds, with this whole number in
            // the role of the multiplier. In blViewData that multiplier is SalesFactor, written
            // into the Qty expression as an Int16.
            AddParam("ExcessStock", "IntTextBox", typeof(System.Int64), "rtabHome", "rgb2", 4, 11, "Excess Stock = Sales * ", 160, 40, true, null, 0);
            // The label asks for a percentage, which matches blViewData dividing DumpPer by 100
            // before it compares.
            AddParam("Dump", "AmountBox", typeof(Decimal), "rtabHome", "rgb2", 5, 0, "Consider As Dump (Excess in%)", 160, 40, true, null, 0);
            // DeductCurStock and IncNilStock share rgb3. Their labels match the DeductCurQty and
            // NillExcessStk switches of blViewData.
            AddParam("DeductCurStock", "CheckBox", typeof(bool), "rtabHome", "rgb3", 6, 9, "Deduct Current Stock", 130, 0, true, null, 0);
            AddParam("IncNilStock", "CheckBox", typeof(bool), "rtabHome", "rgb3", 7, 10, "Include Nil Stock", 130, 0, true, null, 0);
            // Product and Manufacturer open filter pickers in group rgb4. The filter tables that
            // blViewData takes are ProductFilter, LocationFilter and PartyFilter.
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb4", 8, 1, "Product", 75, 75, true, null, 0);
            AddParam("Manufacturer", "btnVendorFilter", typeof(string), "rtabHome", "rgb4", 10, 5, "Manufacturer", 75, 75, true, null, 0);
            AddParam("ProductGrp", "rgbProduct", typeof(string), "rtabHome", "", 11, 6, "Product", 100, 100, true, null, 0);
            // ParamCount and OrderByStrPos are fixed counts set after the list is built. If
            // parameters are added or removed, these values need to be checked against the new
            // list.
            ParamCount = 12;
            OrderByStrPos = 6;
        }
    }
}
