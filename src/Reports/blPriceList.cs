/*
 * Builds a price-list report. blViewData turns the caller's three option flags into a one-letter
 * price option. It packs that letter with the stock, product, location, order and column inputs
 * into parallel name and value arrays, fetches the data through the inherited blGetReportData, and
 * passes the result through SetBHCRAttrColumn before returning it. SetColumnList describes the
 * grid columns, adding some only for one business type or report flag. SetParamList describes the
 * input controls and records where the order and column strings sit among blViewData's arguments.
 * Both constructors set GetDataSP to the same procedure name.
 */
using System;
using System.Data;

using SystemClass;

namespace BL.Reports
{
    class blPriceList : blReports
    {
        /// <summary>
        /// Holds the option letter chosen by the latest blViewData call; it is public, so it can be
        /// read after a call, and each call overwrites it.
        /// </summary>
        public char PriceOption;

        #region Constructor
        public blPriceList()
        {
            // GetDataSP is set here and in the other constructor, so the procedure name is in
            // place whichever constructor builds the object.
            GetDataSP = "uspPriceListReport";
        }

        /// <summary>
        /// Used to create server object for Getting Data by Web Methods
        /// </summary>
        public blPriceList(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspPriceListReport";
        }
        #endregion

        #region Called From PL
        public DataSet blViewData(bool OptAll, bool OptCurrent, bool OptDifferent, bool IsIncludeNilStock,
                                  bool IsIncludeVirtualProduct, DataTable ProductFilter, DataTable LocationFilter, string OrderString, string ColumnString)
        {
            // The flags are checked in order, so OptAll wins over OptCurrent. 'D' is used whenever
            // neither of those two is set, even if OptDifferent is also false. Example: OptAll
            // false and OptCurrent true gives 'C'; all three false gives 'D'.
            if (OptAll) { PriceOption = 'A'; }
            else if (OptCurrent) { PriceOption = 'C'; }
            else { PriceOption = 'D'; }

            // ColumnString is passed by reference, so whatever this helper changes is what goes
            // into ParamValues below; the call has to stay before the array is built.
            SystemClass.General.RemoveLastComma(ref ColumnString);
            DataSet ds = new DataSet();
            // Names and values are paired by array index, so both arrays must keep the same order
            // and the same length, seven entries each.
            string[] ParamNames = { "PriceOption", "IsIncludeNilStock", "IsIncludeVirtualProduct", "ProductFilter", "LocationFilter", "OrderString", "ColumnString" };
            // A null OrderString is sent as an empty string, while ProductFilter, LocationFilter
            // and ColumnString go through exactly as given.
            object[] ParamValues = { PriceOption, IsIncludeNilStock, IsIncludeVirtualProduct, ProductFilter, LocationFilter, (OrderString == null ? "" : OrderString), ColumnString };
            ds = blGetReportData(ParamNames, ParamValues);
            // Runs on the fetched data set before it is handed back, so the caller receives
            // whatever this step adds or changes.
            SetBHCRAttrColumn(ds);
            
            return ds;
        }
        #endregion

        #region Overrides
        public override void SetColumnList(string ReportFlag)
        {
            // Each ColNo++ yields the current value and then increments, so NameToDisplay gets 0,
            // NameToPrint 1, Brand 2 and so on. PKProdID is given 0 directly and does not advance
            // the counter.
            int ColNo = 0;
            base.SetColumnList(ReportFlag);            
            AddIDColumn("PKProdID", "PKProdID", 10, false, false, 0, false);
            AddStringColumn("NameToDisplay", "Name To Display", 50, true, true, ColNo++, 'x', true);
            AddStringColumn("NameToPrint", "Name To Print", 50, false, false, ColNo++, 'x', false);
            AddStringColumn("Brand", "Brand", 15, false, false, ColNo++, 'x', false);
            AddStringColumn("MarketingCo", "MarketingCo", 15, false, false, ColNo++, 'x', false);
            AddStringColumn("Shelf No.", "Shelf No.", 15, false, false, ColNo++, DBNull.Value, false);
            AddStringColumn("Category", "Category", 15, false, false, ColNo++, 'x', false);
            AddMultiColumn("Attribute", "Attribute", 18, false, false, ColNo++, false, false, false);
            AddStringColumn("Product", "Product", 15, false, false, ColNo++, DBNull.Value, false);
            AddColumn("MinStock", "MinStock", 15, false, false, DBNull.Value, typeof(int), ColNo++, false, false, DBNull.Value, false);
            AddColumn("MaxStock", "MaxStock", 15, false, false, DBNull.Value, typeof(int), ColNo++, false, false, DBNull.Value, false);
            AddStringColumn("SchemeInfo", "SchemeInfo", 15, false, false, ColNo++, DBNull.Value, false);
            AddStringColumn("Strength", "Strength", 15, false, false, ColNo++, DBNull.Value, false);
            AddStringColumn("Unit1", "Unit1", 15, false, false, ColNo++, DBNull.Value, false);
            AddStringColumn("Unit2", "Unit2", 15, false, false, ColNo++, DBNull.Value, false);
            AddStringColumn("ProdAlias", "ProdAlias", 15, false, false, ColNo++, DBNull.Value, false);
            AddColumn("Barcode", "Barcode", 15, false, false, DBNull.Value, typeof(long), ColNo++, false, false, DBNull.Value, false);
            AddColumn("SellLoose", "SellLoose", 15, false, false, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddStringColumn("ManufacturingCo", "Manufacturing Co.", 10, false, false, ColNo++, DBNull.Value, false);
            // Generic and GenericSchedule are added only when RegBusinessType is "M". They take
            // indexes 18 and 19 and push every later column up by two: SalesTaxType is 18 without
            // them and 20 with them.
            if (objSystemDef.RegBusinessType == "M")
            {
                AddStringColumn("Generic", "Generic", 50, false, false, ColNo++, DBNull.Value, false);
                AddStringColumn("GenericSchedule", "Schedule", 50, false, false, ColNo++, DBNull.Value, false);

            }
            AddStringColumn("SalesTaxType", "SalesTaxType", 15, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("PurchaseTaxType", "PurchaseTaxType", 15, true, true, ColNo++, DBNull.Value, false);
            AddAmountColumn("MRP", "MRP", 18, true, true, ColNo++, false, false, 'y', false);
            AddStringColumn("Batch", "Batch", 15, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("Color", "Color", 15, true, true, ColNo++, DBNull.Value, false);
            AddAmountColumn("SaleRate", "SaleRate", 18, true, true, ColNo++, false, false, 'y', false);
            AddAmountColumn("DistributionRate", "DistributionRate", 18, true, true, ColNo++, false, false, 'y', false);
            AddAmountColumn("PurchaseRate", "PurchaseRate", 18, true, true, ColNo++, false, false, 'y', false);
            AddAmountColumn("TradeRate", "TradeRate", 18, true, true, ColNo++, false, false, 'y', false);
            AddAmountColumn("CostRate", "CostRate", 18, true, true, ColNo++, false, false, 'y', false);
            AddAmountColumn("SuggestedRate", "SuggestedRate", 18, true, true, ColNo++, false, false, 'y', false);
            // CurStock is the last column added in every case; its index is 29 without the two
            // business-type columns and 31 with them.
            AddQtyColumn("CurStock", "CurStock", 15, false, false, ColNo++, false, false, 'y', false);
            // Report flag "A" adds both FKLotID and UniqueID, "C" adds only UniqueID, and any
            // other flag adds neither. With "A" and no business-type columns, FKLotID is 30 and
            // UniqueID 31.
            if (ReportFlag == "A")
            {
                AddColumn("FKLotID", "Lot No.", 15, true, true, DBNull.Value, typeof(long), ColNo++, false, false, DBNull.Value, false);
            }
            if (ReportFlag == "A" || ReportFlag == "C")
            {
                AddStringColumn("UniqueID", "UniqueID", 15, false, false, ColNo++, DBNull.Value, false);
            }            
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The second number in each call matches the zero-based position of the same value
            // among blViewData's arguments: OptAll 0, OptCurrent 1, OptDifferent 2,
            // IsIncludeNilStock 3, IsIncludeVirtualProduct 4, ProductFilter 5 and OrderString 7.
            // The first number runs 1 to 7 in call order.
            AddParam("OptAll", "RadioButton", typeof(bool), "rtabHome", "rgb1", 1, 0, "ALL", 100, 100, true, true, 0);
            AddParam("OptCurrent", "RadioButton", typeof(bool), "rtabHome", "rgb1", 2, 1, "Current", 100, 100, true, false, 0);
            AddParam("OptDifferent", "RadioButton", typeof(bool), "rtabHome", "rgb1", 3, 2, "Different", 100, 100, true, false, 0);
            AddParam("IsIncludeVirtualProduct", "CheckBox", typeof(bool), "rtabHome", "rgb2", 4, 4, "Virtual Product", 100, 100, true, false, 0);
            AddParam("IsIncludeNilStock", "CheckBox", typeof(bool), "rtabHome", "rgb2", 5, 3, "Show Nil Stock", 100, 100, true, true, 0);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb3", 6, 5, "Product", 100, 100, true, null, 0);
            AddParam("OrderString", "rgbProduct", typeof(string), "rtabHome", "", 7, 7, "Order", 100, 100, true, null, 0);
            // Nine matches blViewData's argument count, and 7 and 8 are the zero-based positions
            // of OrderString and ColumnString in that list. Changing that signature would leave
            // these three values out of step.
            ParamCount = 9;
            OrderByStrPos = 7;
            ColumnStrPos = 8;
        }
        #endregion
    }
}
