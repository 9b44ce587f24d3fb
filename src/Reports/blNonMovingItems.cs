/*
 * Runs a stock report procedure over a date range with product, location and party filters, a
 * nil-stock flag, a summary or detail flag and a day count, then reshapes the first result table.
 * A per-unit Rate column is computed from stock value and quantity, and a long fixed-width
 * PurchaseDtl string is cut into vendor, invoice, contact, reference and discount columns by
 * expression columns. SetColumnList describes the grid for either layout and SetParamList declares
 * the input controls; the value 'S' selects the summary form in blViewData and SetColumnList
 * alike.
 */
using System;
using System.Data;
using static SystemClass.clsCommonData;
using SystemClass;
using GeneralClass;

namespace BL.Reports
{
    internal class blNonMovingItems : blReports
    {
        #region Constructor
        /// <summary>
        /// Both constructors set the same GetDataSP, so either way of creating the object queries
        /// uspNonMovingItemRpt through the inherited data call.
        /// </summary>
        public blNonMovingItems()
        {
            GetDataSP = "uspNonMovingItemRpt";            
        }
        public blNonMovingItems(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspNonMovingItemRpt";
        }


        #endregion Constructor
        /// <summary>
        /// Returns the procedure's DataSet with 27 columns added to table 0: Rate plus 26 slices of
        /// PurchaseDtl. Table 0 must contain Stock(Unit1), Stock Value and PurchaseDtl, because
        /// setting an Expression that names a missing column throws.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate,DataTable ProductFilter,DataTable LocationFilter,
            bool InclNilStock,char IsSummary, DataTable PartyFilter, Int64 DumpDays)
        {
            DataSet ds = new DataSet();
            // In summary mode the party filter is dropped before the call, so a PartyFilter passed
            // by the caller has no effect when IsSummary is 'S'.
            if (IsSummary == 'S')
            {
                PartyFilter = null;
            }

            // Values pair with names by position. RateFlag comes from objSystemDef.StockValCalcOn
            // rather than from an argument, and IsSummary is sent as a bool: 'S' gives true, while
            // any other char, including lowercase 's', gives false.
            ds = blGetReportData(new string[] { "fromDate", "toDate", "ProductFilter", "LocationFilter",
                                                "InclNilStock",  "RateFlag", "IsSummary", "PartyFilter", "DumpDays" },
                                                     new object[] { fromDate, toDate, ProductFilter, 
                                                                    LocationFilter, InclNilStock,  
                                                                    objSystemDef.StockValCalcOn, (IsSummary == 'S' ? 1 : 0) == 1, PartyFilter, DumpDays });

            // Rate is stock value per Unit1 quantity; Stock Value 500 and Stock(Unit1) 20 give 25.
            // When the quantity is 0 the division is skipped and Rate shows the Stock Value
            // itself. The brackets are needed because the names contain parentheses and a space.
            ds.Tables[0].Columns.Add("Rate", typeof(decimal));
            ds.Tables[0].Columns["Rate"].Expression = "iif([Stock(Unit1)]=0,[Stock Value],[Stock Value]/[Stock(Unit1)])";
            // Rate is appended last, then moved to the index Stock Value holds, which shifts Stock
            // Value one place right; Rate therefore sits immediately before it, the same order
            // SetColumnList uses.
            ds.Tables[0].Columns["Rate"].SetOrdinal(ds.Tables[0].Columns.IndexOf("Stock Value"));

            // All 26 columns are created first and only then given expressions. Each is typed, so
            // the text cut from PurchaseDtl is converted to long, DateTime or decimal when
            // evaluated, and a slice that cannot be converted makes evaluation fail.
            ds.Tables[0].Columns.Add("Vendor", typeof(string));
            ds.Tables[0].Columns.Add("FKInvoiceID", typeof(long));
            ds.Tables[0].Columns.Add("FKInvoiceSrID", typeof(long));
            ds.Tables[0].Columns.Add("InvoiceDate", typeof(DateTime));
            ds.Tables[0].Columns.Add("InvoiceNo", typeof(string));
            ds.Tables[0].Columns.Add("InvoiceSrNo", typeof(long));
            ds.Tables[0].Columns.Add("FKVendorID", typeof(long));
            ds.Tables[0].Columns.Add("Alias", typeof(string));
            ds.Tables[0].Columns.Add("Address", typeof(string));
            ds.Tables[0].Columns.Add("Phone", typeof(string));
            ds.Tables[0].Columns.Add("Mobile", typeof(string));
            ds.Tables[0].Columns.Add("Fax", typeof(string));
            ds.Tables[0].Columns.Add("EMail", typeof(string));
            ds.Tables[0].Columns.Add("WebSite", typeof(string));
            ds.Tables[0].Columns.Add("DOB", typeof(DateTime));
            ds.Tables[0].Columns.Add("DOW", typeof(DateTime));
            ds.Tables[0].Columns.Add("Station", typeof(string));
            ds.Tables[0].Columns.Add("Region", typeof(string));
            ds.Tables[0].Columns.Add("Area", typeof(string));
            ds.Tables[0].Columns.Add("Locality", typeof(string));
            ds.Tables[0].Columns.Add("GRDate", typeof(DateTime));
            ds.Tables[0].Columns.Add("GRNo", typeof(string));
            ds.Tables[0].Columns.Add("TradeDisc", typeof(decimal));
            ds.Tables[0].Columns.Add("SchemeDisc", typeof(decimal));
            ds.Tables[0].Columns.Add("LotDisc", typeof(decimal));
            ds.Tables[0].Columns.Add("Scheme", typeof(string));

            // PurchaseDtl is read as back-to-back fixed-width fields. Substring here is 1-based
            // and takes a start and a length, so each start is the previous start plus its length:
            // Vendor covers characters 1 to 80 and FKInvoiceID begins at 81. Changing any width
            // shifts every later offset.
            ds.Tables[0].Columns["Vendor"].Expression = "Trim(Substring(PurchaseDtl,1,80))";
            // Ids take 18 characters and dates 12; Trim strips the padding before the text is
            // converted to the column type.
            ds.Tables[0].Columns["FKInvoiceID"].Expression = "Trim(Substring(PurchaseDtl,81,18))";
            ds.Tables[0].Columns["InvoiceDate"].Expression = "Trim(Substring(PurchaseDtl,99,12))";
            // InvoiceSrNo (111, 18) is read before InvoiceNo (129, 40), so the field order inside
            // the string differs from the order the columns were added above.
            ds.Tables[0].Columns["InvoiceSrNo"].Expression = "Trim(Substring(PurchaseDtl,111,18))";
            ds.Tables[0].Columns["InvoiceNo"].Expression = "Trim(Substring(PurchaseDtl,129,40))";
            ds.Tables[0].Columns["FKVendorID"].Expression = "Trim(Substring(PurchaseDtl,169,18))";
            ds.Tables[0].Columns["FKInvoiceSrID"].Expression = "Trim(Substring(PurchaseDtl,187,18))";
            ds.Tables[0].Columns["Alias"].Expression = "Trim(Substring(PurchaseDtl,205,25))";
            // Address is the widest slice at 260 characters, covering 230 to 489, which puts Phone
            // at 230 + 260 = 490.
            ds.Tables[0].Columns["Address"].Expression = "Trim(Substring(PurchaseDtl,230,260))";
            ds.Tables[0].Columns["Phone"].Expression = "Trim(Substring(PurchaseDtl,490,20))";
            ds.Tables[0].Columns["Mobile"].Expression = "Trim(Substring(PurchaseDtl,510,20))";
            ds.Tables[0].Columns["Fax"].Expression = "Trim(Substring(PurchaseDtl,530,20))";
            ds.Tables[0].Columns["EMail"].Expression = "Trim(Substring(PurchaseDtl,550,50))";
            ds.Tables[0].Columns["WebSite"].Expression = "Trim(Substring(PurchaseDtl,600,50))";
            // DOB and DOW are 12-character date slices at 650 and 662, the same width as
            // InvoiceDate and GRDate.
            ds.Tables[0].Columns["DOB"].Expression = "Trim(Substring(PurchaseDtl,650,12))";
            ds.Tables[0].Columns["DOW"].Expression = "Trim(Substring(PurchaseDtl,662,12))";
            ds.Tables[0].Columns["Station"].Expression = "Trim(Substring(PurchaseDtl,674,50))";
            ds.Tables[0].Columns["Region"].Expression = "Trim(Substring(PurchaseDtl,724,50))";
            ds.Tables[0].Columns["Area"].Expression = "Trim(Substring(PurchaseDtl,774,50))";
            ds.Tables[0].Columns["Locality"].Expression = "Trim(Substring(PurchaseDtl,824,50))";
            // GRDate and GRNo feed the columns that SetColumnList captions as Ref.Date and Ref.No.
            ds.Tables[0].Columns["GRDate"].Expression = "Trim(Substring(PurchaseDtl,874,12))";
            ds.Tables[0].Columns["GRNo"].Expression = "Trim(Substring(PurchaseDtl,886,40))";
            // The last four slices are 50 characters each and are taken without Trim; the layout
            // ends at character 1125, the last position of Scheme.
            ds.Tables[0].Columns["TradeDisc"].Expression = "Substring(PurchaseDtl,926,50)";
            ds.Tables[0].Columns["SchemeDisc"].Expression = "Substring(PurchaseDtl,976,50)";
            ds.Tables[0].Columns["LotDisc"].Expression = "Substring(PurchaseDtl,1026,50)";
            // Scheme goes into a string column, so it keeps any padding spaces, while TradeDisc,
            // SchemeDisc and LotDisc are decimal columns that need numeric text.
            ds.Tables[0].Columns["Scheme"].Expression = "Substring(PurchaseDtl,1076,50)";

            // The expression columns stay live in the returned DataSet, so their values follow any
            // later change to PurchaseDtl, Stock Value or Stock(Unit1) in a row.
            return ds;
        }

        /// <summary>
        /// Builds the grid column list for one of two layouts: ReportFlag "S" gives the summary
        /// list, and any other value, null included, gives the detail list with lot, location,
        /// batch, pricing and expiry columns. In both, base.SetColumnList runs first and
        /// DisplayIndex rises by one per call, so call order is display order.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int DisplayIndex = 0;
            if (ReportFlag == "S")
            {
                base.SetColumnList(ReportFlag);
                // Select is a bool column and comes first in both layouts, at DisplayIndex 0.
                AddColumn("Select", "Select", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DBNull.Value, typeof(bool), DisplayIndex++);
                AddIDColumn("FKProdID", "FKProdID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Product", "Product", AppUIList.User.Common.ucFilterList.ColumnSize.Name, true, true, DisplayIndex++, 'x');
                // The summary layout looks up the Product entry just added and marks it mandatory;
                // Find returns null when no entry has that field name, and the check skips the
                // assignment in that case.
                General.ColumnStr objClmn = null;
                objClmn = ColumnList.Find(x => x.FieldName == "Product");
                if (objClmn != null)
                {
                    objClmn.IsMandatory = true;
                }
                AddStringColumn("ProdAlias", "ProdAlias", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("NameToPrint", "NameToPrint", AppUIList.User.Common.ucFilterList.ColumnSize.Name, false, false, DisplayIndex++, 'x');
                AddStringColumn("Category", "Category", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("GroupName", "GroupName", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Manufacturer", "Manufacturer", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("Brand", "Brand", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("Strength", "Strength", AppUIList.User.Common.ucFilterList.ColumnSize.Small, false, false, DisplayIndex++);
                AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DBNull.Value, typeof(bool), DisplayIndex++);

                // Stock is paired with StockUnit, and Stock(Unit1) and Stock(Unit2) each with
                // their unit column; Stock(Unit1) is also the divisor in the Rate expression.
                AddQtyColumn("Stock", "Stock", AppUIList.User.Common.ucFilterList.ColumnSize.Small, true, true, DisplayIndex++);
                AddStringColumn("StockUnit", "StockUnit", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddStringColumn("Unit1", "Unit1", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddStringColumn("Unit2", "Unit2", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddStringColumn("UniqueID", "UniqueID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                // Rate and Stock Value are listed in the same order blViewData leaves them in the
                // table.
                AddRateColumn("Rate", "Rate", AppUIList.User.Common.ucFilterList.ColumnSize.VerySmall, true, true, DisplayIndex++);
                AddAmountColumn("Stock Value", "Stock Value", AppUIList.User.Common.ucFilterList.ColumnSize.VerySmall, true, true, DisplayIndex++, true, true, 'y');

                // The raw PurchaseDtl string is listed along with each column blViewData cuts from
                // it, using the same field names as those expression columns.
                AddStringColumn("PurchaseDtl", "PurchaseDtl", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Vendor", "Vendor", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddIDColumn("FKInvoiceID", "FKInvoiceID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddIDColumn("FKInvoiceSrID", "FKInvoiceSrID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddDateColumn("InvoiceDate", "InvoiceDate", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("InvoiceNo", "InvoiceNo", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddColumn("InvoiceSrNo", "InvoiceSrNo", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DBNull.Value, typeof(Int64), DisplayIndex++);
                AddIDColumn("FKVendorID", "FKVendorID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Alias", "Alias", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Address", "Address", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Phone", "Phone", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Mobile", "Mobile", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Fax", "Fax", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("EMail", "EMail", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("WebSite", "WebSite", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddDateColumn("DOB", "DOB", AppUIList.User.Common.ucFilterList.ColumnSize.Small, false, false, DisplayIndex++);
                AddDateColumn("DOW", "DOW", AppUIList.User.Common.ucFilterList.ColumnSize.Small, false, false, DisplayIndex++);
                AddStringColumn("Station", "Station", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("Region", "Region", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("Area", "Area", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("Locality", "Locality", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("GRNo", "Ref.No", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddDateColumn("GRDate", "Ref.Date", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
            }
            else
            {
                // The detail layout repeats the summary columns but does not mark Product
                // mandatory, and adds Barcode, Lot No, FKLocationID, StockLocation, Batch, Color,
                // MRP, PurchaseRate, PurchaseRateUnit and ExpiryDate among the product columns
                // ahead of the stock figures.
                base.SetColumnList(ReportFlag);
                AddColumn("Select", "Select", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DBNull.Value, typeof(bool), DisplayIndex++);
                AddIDColumn("FKProdID", "FKProdID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Product", "Product", AppUIList.User.Common.ucFilterList.ColumnSize.Name, true, true, DisplayIndex++, 'x');
                AddStringColumn("ProdAlias", "ProdAlias", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("NameToPrint", "NameToPrint", AppUIList.User.Common.ucFilterList.ColumnSize.Name, false, false, DisplayIndex++, 'x');
                AddStringColumn("Category", "Category", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("GroupName", "GroupName", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Manufacturer", "Manufacturer", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("Brand", "Brand", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                // Barcode and Lot No are typed Int64 and, unlike the descriptive columns around
                // them, pass true for both flags.
                AddColumn("Barcode", "Barcode", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DBNull.Value, typeof(Int64), DisplayIndex++);
                AddStringColumn("Strength", "Strength", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddColumn("Lot No", "Lot No", AppUIList.User.Common.ucFilterList.ColumnSize.VeryShort, true, true, DBNull.Value, typeof(Int64), DisplayIndex++);
                AddIDColumn("FKLocationID", "FKLocationID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("StockLocation", "StockLocation", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddStringColumn("Batch", "Batch", AppUIList.User.Common.ucFilterList.ColumnSize.VeryShort, true, true, DisplayIndex++);
                AddStringColumn("Color", "Color", AppUIList.User.Common.ucFilterList.ColumnSize.VeryShort, true, true, DisplayIndex++);
                // MRP and PurchaseRate pass false, false after DisplayIndex, the same trailing
                // pattern PerMargin uses in the month-wise report.
                AddAmountColumn("MRP", "MRP", AppUIList.User.Common.ucFilterList.ColumnSize.VeryShort, true, true, DisplayIndex++, false, false, 'y');
                AddRateColumn("PurchaseRate", "PurchaseRate", AppUIList.User.Common.ucFilterList.ColumnSize.VeryShort, false, false, DisplayIndex++, false, false, 'y');
                AddStringColumn("PurchaseRateUnit", "PurchaseRateUnit", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddDateColumn("ExpiryDate", "ExpiryDate", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);

                AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DBNull.Value, typeof(bool), DisplayIndex++);

                AddQtyColumn("Stock", "Stock", AppUIList.User.Common.ucFilterList.ColumnSize.Small, true, true, DisplayIndex++);
                AddStringColumn("StockUnit", "StockUnit", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddStringColumn("Unit1", "Unit1", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddStringColumn("Unit2", "Unit2", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, true, true, DisplayIndex++);
                AddStringColumn("UniqueID", "UniqueID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddRateColumn("Rate", "Rate", AppUIList.User.Common.ucFilterList.ColumnSize.VerySmall, true, true, DisplayIndex++);
                AddAmountColumn("Stock Value", "Stock Value", AppUIList.User.Common.ucFilterList.ColumnSize.VerySmall, true, true, DisplayIndex++, true, true, 'y');

                AddStringColumn("PurchaseDtl", "PurchaseDtl", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Vendor", "Vendor", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddIDColumn("FKInvoiceID", "FKInvoiceID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddIDColumn("FKInvoiceSrID", "FKInvoiceSrID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddDateColumn("InvoiceDate", "InvoiceDate", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("InvoiceNo", "InvoiceNo", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddColumn("InvoiceSrNo", "InvoiceSrNo", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DBNull.Value, typeof(Int64), DisplayIndex++);
                AddIDColumn("FKVendorID", "FKVendorID", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Alias", "Alias", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Address", "Address", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Phone", "Phone", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Mobile", "Mobile", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("Fax", "Fax", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("EMail", "EMail", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddStringColumn("WebSite", "WebSite", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddDateColumn("DOB", "DOB", AppUIList.User.Common.ucFilterList.ColumnSize.Small, false, false, DisplayIndex++);
                AddDateColumn("DOW", "DOW", AppUIList.User.Common.ucFilterList.ColumnSize.Small, false, false, DisplayIndex++);
                AddStringColumn("Station", "Station", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("Region", "Region", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("Area", "Area", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("Locality", "Locality", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++, 'x');
                AddStringColumn("GRNo", "Ref.No", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                AddDateColumn("GRDate", "Ref.Date", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
                // LotAlias exists only in the detail layout and is added last, so it takes the
                // highest DisplayIndex.
                AddStringColumn("LotAlias", "Lot Alias", AppUIList.User.Common.ucFilterList.ColumnSize.Normal, false, false, DisplayIndex++);
            }

        }

        /// <summary>
        /// Declares the input controls after the base parameters: a date range, a nil-stock
        /// checkbox, a summary or detail selector, product and manufacturer filter buttons and a
        /// dump-days integer box.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true);
            AddParam("InclNilStock", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 4, "Include Nil Stock Product", 150, 50, true);
            // The trailing "S" on ReportType is the same value blViewData and SetColumnList test
            // for the summary layout.
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 3, 5, "Report Type", 100, 100, true, "S");
            AddParam("FilterProduct", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 4, 2, "Product", 100, 100, true);
            // The parameter keyed FilterVendor is captioned Manufacturer.
            AddParam("FilterVendor", "btnVendorFilter", typeof(string), "rtabHome", "rgb2", 6, 6, "Manufacturer", 100, 100, true);
            // txtDumpDays is declared as Int32 with a trailing 0; blViewData takes the day count
            // as Int64 and passes it to the procedure as DumpDays.
            AddParam("txtDumpDays", "IntTextBox", typeof(Int32), "rtabHome", "rgb3", 7, 7, "Dump Days", 110, 50, true, 0);
            // ParamCount is set directly to 8 rather than derived from the AddParam calls above,
            // so it needs revisiting when the list changes.
            ParamCount = 8;
        }
    }
}
