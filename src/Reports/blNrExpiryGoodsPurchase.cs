/*
 * Builds a stock report from the stored procedure uspNearExpiryGoodsPurchase. blViewData sends a
 * date range, challan and nil-quantity flags, an expiry date, product, location and party filters,
 * and StockValCalcOn as RateFlag. It then adds a per-unit Rate column when the result carries
 * Unit1 stock, plus an empty Select column. SetColumnList declares one fixed grid layout whatever
 * the flag, and SetParamList adds the date, expiry, checkbox and filter controls on top of the
 * base parameters.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports;

/// <summary>
/// Keeps only the procedure name in GetDataSP; everything else comes from blReports.
/// </summary>
internal class blNrExpiryGoodsPurchase : blReports
{
    #region Constructors
    
    public blNrExpiryGoodsPurchase()
    {
        GetDataSP = "uspNearExpiryGoodsPurchase";
    }

    /// <summary>
    /// Hands the connection string, settings and return types to the base; blViewData reads
    /// StockValCalcOn through objSystemDef.
    /// </summary>
    public blNrExpiryGoodsPurchase(string ConnectionString,SystemDef objSystemDef, ReturnTypes objReturnTypes) 
        : base(ConnectionString, objSystemDef, objReturnTypes)
    {
        GetDataSP = "uspNearExpiryGoodsPurchase";
    }
    
    #endregion Constructors

    #region Report Functions
        
    /// <summary>
    /// Runs the procedure and adds the derived columns. The RateFlag argument is not sent; RateFlag
    /// takes the setting in objSystemDef.StockValCalcOn instead.
    /// </summary>
    public DataSet blViewData(DateTime Fromdate, DateTime ToDate, bool IncChallan, bool NilQtyFlag, DateTime ExpiryDate, DataTable ProductFilter, DataTable LocationFilter,string RateFlag,DataTable PartyFilter)
    {
        // Names and values pair by position, so both arrays must change together.
        string[] blTempParaName = new string[] { "FromDate", "ToDate", "IncChallan", "NilQtyFlag", "ExpiryDate", "ProductFilter", "LocationFilter", "RateFlag","PartyFilter" };
        object[] blTempParaValue = new object[] { Fromdate, ToDate, IncChallan, NilQtyFlag, ExpiryDate, ProductFilter, LocationFilter, objSystemDef.StockValCalcOn,PartyFilter};
       
        DataSet ds = new();
        ds = blGetReportData(blTempParaName, blTempParaValue);

        // The check lets a result without Stock(Unit1) pass through without a Rate column, since
        // an expression naming a missing column would throw.
        if (ds.Tables[0].Columns.Contains("Stock(Unit1)"))
        {
            ds.Tables[0].Columns.Add("Rate", typeof(decimal));
            // With Stock Value 300 and Stock(Unit1) 12, Rate is 25; when Unit1 stock is 0, Rate
            // equals Stock Value.
            ds.Tables[0].Columns["Rate"].Expression = "iif([Stock(Unit1)]=0,[Stock Value],[Stock Value]/[Stock(Unit1)])";
            // Rate takes Stock Value's position, so it lands just before Stock Value.
            ds.Tables[0].Columns["Rate"].SetOrdinal(ds.Tables[0].Columns.IndexOf("Stock Value"));
        }

        // Added with no values, so every row starts with DBNull in Select.
        ds.Tables[0].Columns.Add("Select", typeof(bool));

        return ds;
    }

    #endregion Report Functions

    #region Report Setting

    /// <summary>
    /// Lists one fixed layout; ReportFlag is passed only to the base. Positions follow listing
    /// order through ColIndex++.
    /// </summary>
    public override void SetColumnList(string ReportFlag)
    {
        int ColIndex = 0;
        
        base.SetColumnList(ReportFlag);
        AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColIndex++, false);
        AddIDColumn("ID", "ID", 10, false, false, ColIndex++, false);
        AddStringColumn("TranName", "TranName", 15, false, false, ColIndex++, DBNull.Value, false);
        AddStringColumn("InvoiceNo", "Invoice No", 15, true, true, ColIndex++, DBNull.Value, false);
        AddDateColumn("EntryDate", "EntryDate", 15, true, true, ColIndex++, DBNull.Value, false);
        AddDateColumn("VendorInvDate", "VendorInvDate", 10, false, false, ColIndex++, DBNull.Value, false);
        AddIDColumn("FKProdID", "FKProdID", 10, false, false, ColIndex++, false);
        AddStringColumn("NameToDisplay", "NameToDisplay", 50, true, true, ColIndex++, 'x', false);
        AddStringColumn("NameToPrint", "NameToPrint", 50, false, false, ColIndex++, 'x', false);
        AddStringColumn("Product", "Product", 15, false, false, ColIndex++, DBNull.Value, false);
        AddStringColumn("Brand", "Brand", 10, false, false, ColIndex++, 'x', false);
        AddStringColumn("Strength", "Strength", 10, false, false, ColIndex++, DBNull.Value, false);
        AddStringColumn("Shelf No.", "Shelf No.", 10, false, false, ColIndex++, DBNull.Value, false);
        AddStringColumn("Marketing Co.", "Marketing Co.", 10, false, false, ColIndex++, 'x', false);
        AddStringColumn("Manufacturing Co.", "Manufacturing Co.", 10, false, false, ColIndex++, 'x', false);
        AddColumn("Lot", "Lot", 15, true, true, DBNull.Value, typeof(Int64), ColIndex++, false, false, DBNull.Value, false);
        AddQtyColumn("Qty", "Qty", 15, true, true, ColIndex++, true, true, 'y', false);
        AddQtyColumn("FreeQty", "FreeQty", 10, false, false, ColIndex++, false, false, 'y', false);
        AddQtyColumn("Qty(Unit1)", "Qty(Unit1)", 15, true, true, ColIndex++, false, false, 'y', false);
        AddQtyColumn("FreeQty(Unit1)", "FreeQty(Unit1)", 10, false, false, ColIndex++, false, false, 'y', false);
        AddQtyColumn("Qty(Unit2)", "Qty(Unit2)", 10, false, false, ColIndex++, false, false, 'y', false);
        AddQtyColumn("FreeQty(Unit2)", "FreeQty(Unit2)", 10, false, false, ColIndex++, false, false, 'y', false);
        AddQtyColumn("Stock", "Stock", 15, true, true, ColIndex++, false, false, 'y', false);
        AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 15, true, true, ColIndex++, false, false, 'y', false);
        AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 15, true, true, ColIndex++, false, false, 'y', false);
        // Rate is declared with AddRateColumn, unlike the other report, which uses AddAmountColumn
        // for its Rate.
        AddRateColumn("Rate", "Rate", 18, true, true, ColIndex++, false, false, 'y', false);
        AddAmountColumn("Stock Value", "Stock Value", 18, true, true, ColIndex++, false, false, 'y', false);
        AddStringColumn("Unit1", "Unit1", 15, true, true, ColIndex++, DBNull.Value, false);
        AddStringColumn("Unit2", "Unit2", 10, false, false, ColIndex++, DBNull.Value, false);
        AddDateColumn("ExpiryDate", "ExpiryDate", 15, true, true, ColIndex++, DBNull.Value, false);
        AddStringColumn("Batch", "Batch", 12, true, true, ColIndex++, DBNull.Value, false);
        AddStringColumn("Color", "Color", 12, true, true, ColIndex++, DBNull.Value, false);
        AddAmountColumn("MRP", "MRP", 18, true, true, ColIndex++, false, false, 'y', false);
        AddStringColumn("UniqueID", "UniqueID", 12, false, false, ColIndex++, DBNull.Value, false);
        AddStringColumn("LotAlias", "Lot Alias", 15, false, false, ColIndex++, DBNull.Value, false);
    }

    /// <summary>
    /// Adds six controls after the base parameters.
    /// </summary>
    public override void SetParamList(string ReportFlag)
    {
        
        base.SetParamList(ReportFlag);
        AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Received", 100, 100, true, null, 0);
        // The default is DateTime.Now taken when SetParamList runs, not when the report runs.
        AddParam("ExpiryDate", "DateTimePicker", typeof(DateTime), "rtabHome", "rgb1", 2, 4, "Expiry As On", 100, 100, true, DateTime.Now, 0);
        AddParam("IncChallan", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 2, "Include Challan", 150, 50, true, true, 0);
        AddParam("NilQtyFlag", "CheckBox", typeof(bool), "rtabHome", "rgb1", 4, 3, "Show Nil Qty Lots", 150, 50, true, true, 0);
        AddParam("ProductFilter", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 5, 5, "Product", 100, 100, true, null, 0);
        AddParam("Manufacturer", "btnVendorFilter", typeof(string), "rtabHome", "rgb2", 6, 8, "Manufacturer", 100, 100, true, null, 0);
        
        // Set after the AddParam calls, so it replaces any count the base call stored.
        ParamCount = 9;
    }

    #endregion Report Setting
}
