/*
 * Builds a stock report from the stored procedure uspNonSalableGoodsInStkRpt. blViewData sends
 * product and party filters, a summary flag, a nil-stock flag, the rate setting and the user ID to
 * that procedure. It then extends the first result table with computed columns: a per-unit Rate
 * and 24 fields sliced out of the fixed-width PurchaseDtl text. SetColumnList and SetParamList
 * override the base report layout, and choose a wider column set when ReportFlag is "L". Both
 * constructors set the same procedure name in GetDataSP, so blViewData calls the same procedure
 * whichever one was used.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports;

/// <summary>
/// Report class whose only state of its own is the procedure name in GetDataSP; everything else it
/// uses comes from blReports.
/// </summary>
internal class blNonSaleableInSTK : blReports
{
    #region Constructors
    
    /// <summary>
    /// Sets only the procedure name and passes nothing to the base, unlike the constructor below.
    /// </summary>
    public blNonSaleableInSTK()
    {
        GetDataSP = "uspNonSalableGoodsInStkRpt";
    }

    /// <summary>
    /// The connection string, settings and return types go to the base; blViewData later reads
    /// StockValCalcOn and UserID through objSystemDef.
    /// </summary>
    public blNonSaleableInSTK(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) 
        : base(ConnectionString, objSystemDef, objReturnTypes)
    {
        GetDataSP = "uspNonSalableGoodsInStkRpt";
    }

    #endregion Constructors

    #region Report Functions
    /// <summary>
    /// Fetches the report rows, then adds expression columns that DataTable recomputes from each
    /// row's own values, so callers get derived fields without a second query.
    /// </summary>
    public DataSet blViewData(DataTable ProductFilter,DataTable LocationFilter,char IsSummary,string HoldNonSalableStk, DataTable PartyFilter, bool IncludeNillStockProduct)
    {
        DataSet ds = new();

        // Names and values are paired by position, so an entry added to one array must go at the
        // same index in the other. IsSummary becomes true only for 'S' ('D' gives false), and
        // RateFlag takes StockValCalcOn rather than a caller argument.
        string[] blTempParaName = new string[] { "ProductFilter", "RateFlag", "IsSummary", "HoldNonSalableStk", "PartyFilter", "InclNilStock", "FKUserID"};
        object[] blTempParaValue = new object[] { ProductFilter, objSystemDef.StockValCalcOn, (IsSummary == 'S'), HoldNonSalableStk, PartyFilter, IncludeNillStockProduct, objSystemDef.UserID};
        // Every later step works on Tables[0] and expects the columns Stock(Unit1), Stock Value
        // and PurchaseDtl; setting an Expression that names a missing column throws.
        ds = blGetReportData(blTempParaName, blTempParaValue);

        ds.Tables[0].Columns.Add("Rate", typeof(decimal));
        // Divides value by Unit1 stock and falls back to the whole value when that stock is zero,
        // which avoids dividing by zero. For example, Stock Value 500 with Stock(Unit1) 20 gives
        // 25, while Stock(Unit1) 0 gives 500.
        ds.Tables[0].Columns["Rate"].Expression = "iif([Stock(Unit1)]=0,[Stock Value],[Stock Value]/[Stock(Unit1)])";
        // Moves Rate into the index Stock Value held, which pushes Stock Value one place right, so
        // Rate sits just before it; SetColumnList lists them in that same order.
        ds.Tables[0].Columns["Rate"].SetOrdinal(ds.Tables[0].Columns.IndexOf("Stock Value"));

        // The columns are typed before their expressions are set, so each text slice is converted
        // to that type and must hold text that parses as it.
        ds.Tables[0].Columns.Add("Vendor", typeof(string));
        ds.Tables[0].Columns.Add("FKInvoiceID", typeof(Int64));
        ds.Tables[0].Columns.Add("FKInvoiceSrID", typeof(Int64));
        ds.Tables[0].Columns.Add("InvoiceDate", typeof(DateTime));
        ds.Tables[0].Columns.Add("InvoiceNo", typeof(string));
        ds.Tables[0].Columns.Add("InvoiceSrNo", typeof(Int64));
        ds.Tables[0].Columns.Add("FKVendorID", typeof(Int64));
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

        // Expression Substring takes a 1-based start and a length, so Vendor is characters 1 to
        // 80. Each field starts where the one before it in the layout ends: 1+80 gives 81 for
        // FKInvoiceID, and 81+18 gives 99 for InvoiceDate. Substring does not trim, so string
        // fields keep any padding in PurchaseDtl.
        ds.Tables[0].Columns["Vendor"].Expression = "Substring(PurchaseDtl,1,80)";
        ds.Tables[0].Columns["FKInvoiceID"].Expression = "Substring(PurchaseDtl,81,18)";
        // The layout order is not the column-add order: the InvoiceSrNo slice at 111 comes before
        // InvoiceNo at 129, and FKInvoiceSrID sits at 187, after FKVendorID. Changing an offset
        // means shifting every later start.
        ds.Tables[0].Columns["InvoiceDate"].Expression = "Substring(PurchaseDtl,99,12)";
        ds.Tables[0].Columns["InvoiceSrNo"].Expression = "Substring(PurchaseDtl,111,18)";
        ds.Tables[0].Columns["InvoiceNo"].Expression = "Substring(PurchaseDtl,129,40)";
        ds.Tables[0].Columns["FKVendorID"].Expression = "Substring(PurchaseDtl,169,18)";
        ds.Tables[0].Columns["FKInvoiceSrID"].Expression = "Substring(PurchaseDtl,187,18)";
        ds.Tables[0].Columns["Alias"].Expression = "Substring(PurchaseDtl,205,25)";
        // Address takes 260 characters, 230 to 489, which is why Phone starts at 490.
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
        // These three slices go into decimal columns, so their 50 characters must parse as
        // numbers; Scheme at 1024 stays text.
        ds.Tables[0].Columns["TradeDisc"].Expression = "Substring(PurchaseDtl,874,50)";
        ds.Tables[0].Columns["SchemeDisc"].Expression = "Substring(PurchaseDtl,924,50)";
        ds.Tables[0].Columns["LotDisc"].Expression = "Substring(PurchaseDtl,974,50)";
        ds.Tables[0].Columns["Scheme"].Expression = "Substring(PurchaseDtl,1024,50)";

        // The expression columns stay read-only and are recalculated from PurchaseDtl and the
        // stock values whenever those change.
        return ds;
    }
    
    #endregion Report Functions

    #region Report Setting

    /// <summary>
    /// Declares the grid columns for the report. The "L" branch adds barcode, lot, location, MRP,
    /// purchase-rate, expiry and lot-alias columns that the other branch leaves out.
    /// </summary>
    public override void SetColumnList(string ReportFlag)
    {
        // Each column takes the current index and then increments it, so positions run 0, 1, 2 in
        // listing order; moving a line reorders the grid.
        int ColIndex = 0;

        // Only the exact string "L" takes this branch; any other value, null included, takes the
        // shorter list.
        if (ReportFlag == "L")
        {
            // The base is called before any AddColumn in both branches, so the base's own column
            // setup happens first.
            base.SetColumnList(ReportFlag);

            AddColumn("Select", "Select", 10, false, false, DBNull.Value, typeof(bool), ColIndex++, false, false, DBNull.Value, false);
            AddIDColumn("FKProdID", "FKProdID", 10, false, false, ColIndex++, true);
            AddStringColumn("Product", "Product", 20, true, true, ColIndex++, 'x', true);
            AddStringColumn("ProdAlias", "ProdAlias", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("NameToPrint", "NameToPrint", 20, false, false, ColIndex++, 'x', false);
            AddStringColumn("Category", "Category", 10, false, false, ColIndex++, 'x', false);
            AddStringColumn("GroupName", "GroupName", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Manufacturer", "Manufacturer", 10, false, false, ColIndex++, 'x', false);
            AddStringColumn("Brand", "Brand", 10, false, false, ColIndex++, 'x', false);
            AddStringColumn("Strength", "Strength", 10, false, false, ColIndex++, DBNull.Value, false);
            AddColumn("BarCode", "BarCode", 20, true, true, DBNull.Value, typeof(Int64), ColIndex++, false, false, DBNull.Value, false);
            AddColumn("Lot No", "Lot No", 10, false, false, DBNull.Value, typeof(Int64), ColIndex++, false, false, DBNull.Value, false);
            AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, ColIndex++, true);
            AddStringColumn("StockLocation", "StockLocation", 20, true, true, ColIndex++, DBNull.Value, false);
            AddStringColumn("Batch", "Batch", 12, true, true, ColIndex++, DBNull.Value, false);
            AddStringColumn("Color", "Color", 12, true, true, ColIndex++, DBNull.Value, false);
            AddAmountColumn("MRP", "MRP", 12, true, true, ColIndex++, false, false, 'y', false);
            AddAmountColumn("PurchaseRate", "PurchaseRate", 18, false, false, ColIndex++, false, false, 'y', false);
            AddStringColumn("PurchaseRateUnit", "PurchaseRateUnit", 10, false, false, ColIndex++, DBNull.Value, false);
            AddDateColumn("ExpiryDate", "ExpiryDate", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("UniqueID", "UniqueID", 10, false, false, ColIndex++, DBNull.Value, false);
            AddQtyColumn("Stock", "Stock", 12, true, true, ColIndex++, false, false, 'y', false);
            AddStringColumn("StockUnit", "StockUnit", 10, true, true, ColIndex++, DBNull.Value, false);
            AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 10, true, true, ColIndex++, false, false, 'y', false);
            AddStringColumn("Unit1", "Unit1", 10, true, true, ColIndex++, DBNull.Value, false);
            AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 10, true, true, ColIndex++, false, false, 'y', false);
            AddStringColumn("Unit2", "Unit2", 10, true, true, ColIndex++, DBNull.Value, false);
            // Rate comes before Stock Value here, matching where blViewData's SetOrdinal places
            // it.
            AddAmountColumn("Rate", "Rate", 12, true, true, ColIndex++, false, false, 'y', false);
            AddAmountColumn("Stock Value", "Stock Value", 15, true, true, ColIndex++, true, true, 'y', false);
            // PurchaseDtl is listed together with the columns blViewData slices out of it, under
            // the same names.
            AddStringColumn("PurchaseDtl", "PurchaseDtl", 15, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Vendor", "Vendor", 18, false, false, ColIndex++, DBNull.Value, false);
            AddIDColumn("FKInvoiceID", "FKInvoiceID", 100, false, false, ColIndex++, true);
            AddIDColumn("FKInvoiceSrID", "FKInvoiceSrID", 100, false, false, ColIndex++, true);
            AddDateColumn("InvoiceDate", "InvoiceDate", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("InvoiceNo", "InvoiceNo", 10, false, false, ColIndex++, DBNull.Value, false);
            AddColumn("InvoiceSrNo", "InvoiceSrNo", 10, false, false, DBNull.Value, typeof(Int64), ColIndex++, false, false, DBNull.Value, false);
            AddIDColumn("FKVendorID", "FKVendorID", 100, false, false, ColIndex++, true);
            AddStringColumn("Alias", "Alias", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Address", "Address", 15, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Phone", "Phone", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Mobile", "Mobile", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Fax", "Fax", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("EMail", "EMail", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("WebSite", "WebSite", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("DOB", "DOB", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("DOW", "DOW", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Station", "Station", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Region", "Region", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Area", "Area", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Locality", "Locality", 10, false, false, ColIndex++, DBNull.Value, false);
            // Lot Alias appears only in this branch.
            AddStringColumn("LotAlias", "Lot Alias", 15, false, false, ColIndex++, DBNull.Value, false);
        }
        else
        {
            // The shorter list has the same base call first, then the columns without lot,
            // location and purchase details.
            base.SetColumnList(ReportFlag);

            AddColumn("Select", "Select", 10, false, false, DBNull.Value, typeof(bool), ColIndex++, false, false, DBNull.Value, false);
            AddIDColumn("FKProdID", "FKProdID", 10, false, false, ColIndex++, true);
            AddStringColumn("Product", "Product", 18, true, true, ColIndex++, DBNull.Value, false);
            AddStringColumn("ProdAlias", "ProdAlias", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("NameToPrint", "NameToPrint", 18, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Category", "Category", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("GroupName", "GroupName", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Manufacturer", "Manufacturer", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Brand", "Brand", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Strength", "Strength", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Batch", "Batch", 12, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Color", "Color", 12, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("UniqueID", "UniqueID", 10, false, false, ColIndex++, DBNull.Value, false);
            AddQtyColumn("Stock", "Stock", 10, true, true, ColIndex++, false, false, 'y', false);
            AddStringColumn("StockUnit", "StockUnit", 10, true, true, ColIndex++, DBNull.Value, false);
            AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 10, true, true, ColIndex++, false, false, 'y', false);
            AddStringColumn("Unit1", "Unit1", 10, true, true, ColIndex++, DBNull.Value, false);
            AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 10, true, true, ColIndex++, false, false, 'y', false);
            AddStringColumn("Unit2", "Unit2", 10, true, true, ColIndex++, DBNull.Value, false);
            AddAmountColumn("Rate", "Rate", 15, true, true, ColIndex++, false, false, 'y', false);
            AddAmountColumn("Stock Value", "Stock Value", 18, true, true, ColIndex++, true, true, 'y', false);
            AddStringColumn("PurchaseDtl", "PurchaseDtl", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Vendor", "Vendor", 18, false, false, ColIndex++, DBNull.Value, false);
            AddIDColumn("FKInvoiceID", "FKInvoiceID", 100, false, false, ColIndex++, true);
            AddIDColumn("FKInvoiceSrID", "FKInvoiceSrID", 100, false, false, ColIndex++, true);
            AddDateColumn("InvoiceDate", "InvoiceDate", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("InvoiceNo", "InvoiceNo", 10, false, false, ColIndex++, DBNull.Value, false);
            AddColumn("InvoiceSrNo", "InvoiceSrNo", 10, false, false, DBNull.Value, typeof(Int64), ColIndex++, false, false, DBNull.Value, false);
            AddIDColumn("FKVendorID", "FKVendorID", 100, false, false, ColIndex++, true);
            AddStringColumn("Alias", "Alias", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Address", "Address", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Phone", "Phone", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Mobile", "Mobile", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Fax", "Fax", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("EMail", "EMail", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("WebSite", "WebSite", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("DOB", "DOB", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("DOW", "DOW", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Station", "Station", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Region", "Region", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Area", "Area", 10, false, false, ColIndex++, DBNull.Value, false);
            AddStringColumn("Locality", "Locality", 10, false, false, ColIndex++, DBNull.Value, false);
        }
    }

    /// <summary>
    /// Adds this report's four filter controls after the base parameters.
    /// </summary>
    public override void SetParamList(string ReportFlag)
    {
        base.SetParamList(ReportFlag);
        AddParam("InclNilStock", "CheckBox", typeof(bool), "rtabHome", "rgb1", 1, 5, "Include Nil Stock Product", 150, 50, true, true, 0);
        // The default "S" is the value blViewData compares IsSummary against to set a true summary
        // flag.
        AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 2, 2, "Report Type", 100, 100, true,"S", 0);
        AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 3, 0, "Product", 100, 100, true, null, 0);
        AddParam("Manufacturer", "btnVendorFilter", typeof(string), "rtabHome", "rgb2", 4, 4, "Manufacturer", 100, 100, true, null, 0);

        // Set after the AddParam calls, so it replaces any count the base call stored.
        ParamCount = 6;
    }
    #endregion Report Setting
}
