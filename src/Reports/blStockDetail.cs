/*
 * Builds the stock detail report on top of blReports. blViewData turns the caller's filters into a
 * list of named values, fetches the data through blGetReportData and runs SetBHCRAttrColumn on the
 * result. SetColumnList and SetParamList describe the result columns and the input controls. The
 * name array and the value array passed to blGetReportData are matched by index, so they must stay
 * in the same order. Which columns are listed depends on the ReportFlag passed in and on the
 * IsAdmin, IsInventoryManager and RegBusinessType settings in objSystemDef, and each column's
 * position follows the order of the Add calls.
 */
using System;
using System.Data;
using System.Security.Cryptography;

namespace BL.Reports
{
    class blStockDetail : blReports
    {
        public blStockDetail()
        {
            GetDataSP = "uspRetailDisplay";
        }
        /// <summary>
        /// The connection string and the system and return-type objects go to the base constructor.
        /// GetDataSP is then given the same value as in the parameterless constructor, so both
        /// constructors leave it identical.
        /// </summary>
        public blStockDetail(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
           : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspRetailDisplay";
        }
        /// <summary>
        /// Packs the filters into parallel Fields and Value arrays and hands them to
        /// blGetReportData. It then passes the returned DataSet through SetBHCRAttrColumn and
        /// returns that same DataSet to the caller.
        /// </summary>
        public DataSet blViewData(DataTable ProductFilter, DataTable LocationFilter, char IsSummry, bool IsVirtual, bool NilQtyFlag, decimal Value1, decimal Value2, decimal Rate1, decimal Rate2, DataTable PartyFilter, Object AsOnDate, bool ShowDiscProd, String OrderString, String ColumnString)
        {
            DataSet ds = new DataSet();
            // A null or empty OrderString falls back to "NameToDisplay", the first column
            // SetColumnList defines. For example, a caller passing "" has "NameToDisplay" sent as
            // OrderString.
            if (OrderString == "" || OrderString == null)
                OrderString = "NameToDisplay";
            // Fields[i] names Value[i], and both arrays hold 14 entries. ColumnString sits at
            // index 0 and OrderString at index 13 in both. Inserting a name without a value at the
            // same index would pair every later name with the wrong value.
            String[] Fields = { "ColumnString", "ProductFilter", "LocationFilter", "RateFlag", "IsSummry", "NilQtyFlag", "Value1", "Value2", "Rate1", "Rate2", "PartyFilter", "AsOnDate", "ShowDiscProd", "OrderString" };
            // RateFlag is taken from objSystemDef.StockValCalcOn, not from an argument. IsSummry
            // becomes true only for 'S' or 'T', so any other char, such as 'D' or lowercase 's',
            // sends false.
            Object[] Value = { ColumnString, ProductFilter, LocationFilter, objSystemDef.StockValCalcOn, (IsSummry == 'S' || IsSummry == 'T' ? true : false), NilQtyFlag, Value1, Value2, Rate1, Rate2, PartyFilter, AsOnDate, ShowDiscProd, OrderString };
            ds = blGetReportData(Fields, Value);
            SetBHCRAttrColumn(ds);
            return ds;
        }
        public override void SetColumnList(string ReportFlag)
        {
            // PosH1 starts at 0 and every Add call takes PosH1++ as its position, so positions
            // follow call order with no gaps. A skipped conditional column moves every later one
            // down. Example: NameToDisplay gets 0, ProdAlias 1 and DistributionRateValue 19. For
            // an admin or inventory manager, PurchaseRateValue and CostRateValue take 20 and 21
            // and Brand gets 22; otherwise Brand gets 20.
            int PosH1 = 0;
            base.SetColumnList(ReportFlag);
            AddStringColumn("NameToDisplay", "NameToDisplay", 50, true, true, PosH1++, (char)120, true);
            AddStringColumn("ProdAlias", "ProdAlias", 10, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("NameToPrint", "NameToPrint", 50, false, false, PosH1++, (char)120, false);
            AddStringColumn("Description", "Description", 50, false, false, PosH1++, System.DBNull.Value, false);
            AddMultiColumn("Attribute", "Attribute", 18, false, false, PosH1++, false, false, false);
            AddStringColumn("HSNCODE", "HSN/SAC", 10, true, true, PosH1++, false, false);
            AddColumn("CaseLot", "Case Lot", 10, false, false, System.DBNull.Value, typeof(decimal), PosH1++, false, false, System.DBNull.Value, false);
            AddColumn("MinStock", "MinStock", 12, true, true, System.DBNull.Value, typeof(Int32), PosH1++, false, false, System.DBNull.Value, false);
            AddColumn("MaxStock", "MaxStock", 12, true, true, System.DBNull.Value, typeof(Int32), PosH1++, false, false, System.DBNull.Value, false);
            AddQtyColumn("Stock", "Stock", 10, true, true, PosH1++, true, true, 'y', false);
            AddStringColumn("StockUnit", "StockUnit", 15, true, true, PosH1++, System.DBNull.Value, false);
            AddQtyColumn("StockUnit1", "Stock(Unit1)", 15, true, true, PosH1++, true, true, 'y', false);
            AddStringColumn("Unit1", "Unit1", 15, true, true, PosH1++, System.DBNull.Value, false);
            AddQtyColumn("StockUnit2", "Stock(Unit2)", 15, true, true, PosH1++, true, true, 'y', false);
            AddStringColumn("Unit2", "Unit2", 15, true, true, PosH1++, System.DBNull.Value, false);
            AddAmountColumn("StockValue", "Stock Value", 15, true, true, PosH1++, true, true, 'y', false);
            AddAmountColumn("MRPValue", "MRP Value", 12, false, false, PosH1++, true, true, 'y', false);
            AddAmountColumn("SaleRateValue", "Sale Rate Value", 15, false, false, PosH1++, true, true, 'y', false);
            AddAmountColumn("TradeRateValue", "Trade Rate Value", 18, false, false, PosH1++, true, true, 'y', false);
            AddAmountColumn("DistributionRateValue", "Dist.Rate Value", 15, false, false, PosH1++, true, true, 'y', false);
            // The purchase-rate and cost-rate value columns are added only when objSystemDef has
            // IsAdmin or IsInventoryManager set. For anyone else they never enter the column list
            // at all, and the columns after them take lower positions.
            if (objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
            {
                AddAmountColumn("PurchaseRateValue", "Purchase Rate Value", 15, false, false, PosH1++, true, true, 'y', false);
                AddAmountColumn("CostRateValue", "Cost Rate Value", 15, false, false, PosH1++, true, true, 'y', false);
            }
            AddStringColumn("Brand", "Brand", 15, true, true, PosH1++, (char)120, false);
            AddStringColumn("Product", "'Product'", 18, true, true, PosH1++, (char)120, false);
            AddStringColumn("Strength", "Strength", 15, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("CategoryGroup", "Category Group", 30, false, false, PosH1++, (char)120, false);
            AddStringColumn("Category", "Category", 18, true, true, PosH1++, (char)120, false);
            AddStringColumn("LocShelfID", "Shelf No.", 18, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("MasterMktCo", "Marketing Company", 30, false, false, PosH1++, (char)120, false);
            AddStringColumn("MarketingCo", "Marketing Group", 18, true, true, PosH1++, (char)120, false);
            AddStringColumn("ManufacturingCo", "ManufacturingCo", 18, true, true, PosH1++, (char)120, false);
            // Generic and Schedule are added only when RegBusinessType equals "M" exactly. The
            // string comparison is case-sensitive, so "m" adds nothing.
            if (objSystemDef.RegBusinessType == "M")
            {
                AddStringColumn("Generic", "Generic", 50, false, false, PosH1++, System.DBNull.Value, false);
                AddStringColumn("GenericSchedule", "Schedule", 50, false, false, PosH1++, System.DBNull.Value, false);
            }
            AddIDColumn("PKProdID", "FKProdID", 10, false, false, PosH1++, false);
            AddColumn("ProdIsVirtual", "IsVirtual", 12, true, true, System.DBNull.Value, typeof(bool), PosH1++, false, false, System.DBNull.Value, false);
            AddStringColumn("ProdStatus", "Status", 12, true, true, PosH1++, System.DBNull.Value, false);
            AddAmountColumn("ProdProdConv1", "ProdConv1", 12, true, true, PosH1++, false, false, 'y', false);
            AddColumn("SellLoose", "SellLoose", 12, true, true, System.DBNull.Value, typeof(bool), PosH1++, false, false, System.DBNull.Value, false);
            AddStringColumn("ProdUniqueID", "UniqueID", 12, false, false, PosH1++, System.DBNull.Value, false);

            // Lot-level columns appear only for ReportFlag "L" or "T". Both flags get location,
            // barcode, lot alias, batch, color, MRP, dates, rates and tax columns. Only "L" adds
            // the lot number and the remarks, purchase, stock-age and invoice columns. Any other
            // flag, such as "S", keeps only the product-level columns plus the common tail at the
            // end.
            if (ReportFlag == "L" || ReportFlag == "T")
            {
                AddStringColumn("StockLocation", "StockLocation", 15, true, true, PosH1++, System.DBNull.Value, false);
                AddColumn("Barcode", "Barcode", 15, true, true, System.DBNull.Value, typeof(long), PosH1++, false, false, System.DBNull.Value, false);
                AddStringColumn("LotAlias", "Lot Alias", 15, false, false, PosH1++, System.DBNull.Value, false);
                // The lot number column sits between LotAlias and LotBatch for "L", so under "T"
                // every column from LotBatch onward has a position one lower than under "L".
                if (ReportFlag == "L")
                {
                    AddColumn("FKLotID", "Lot No.", 12, true, true, System.DBNull.Value, typeof(long), PosH1++, false, false, System.DBNull.Value, false);
                }
                AddStringColumn("LotBatch", "Batch", 12, true, true, PosH1++, System.DBNull.Value, false);
                AddStringColumn("LotColor", "Color", 12, true, true, PosH1++, System.DBNull.Value, false);
                AddAmountColumn("LotMRP", "MRP", 12, true, true, PosH1++, false, false, 'y', false);
                AddDateColumn("MfgDate", "MfgDate", 12, true, true, PosH1++, System.DBNull.Value, false);
                AddDateColumn("LotExpiryDate", "ExpiryDate", 15, true, true, PosH1++, System.DBNull.Value, false);
                AddAmountColumn("SaleRate", "SaleRate", 12, false, false, PosH1++, true, true, 'y', false);
                AddAmountColumn("DistributionRate", "DistributionRate", 15, false, false, PosH1++, true, true, 'y', false);
                AddAmountColumn("TradeRate", "TradeRate", 15, false, false, PosH1++, true, true, 'y', false);
                AddAmountColumn("SuggestedRate", "SuggestedRate", 15, false, false, PosH1++, true, true, 'y', false);
                // This is the same role check as for the value columns above: per-lot purchase and
                // cost rates are listed only for admins and inventory managers.
                if (objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
                {
                    AddAmountColumn("PurchaseRate", "PurchaseRate", 15, false, false, PosH1++, true, true, 'y', false);
                    AddAmountColumn("CostRate", "CostRate", 15, false, false, PosH1++, true, true, 'y', false);
                }
                AddStringColumn("PurchaseTax", "Purchase Tax", 50, false, false, PosH1++, System.DBNull.Value, false);
                AddStringColumn("SalesTax", "Sales Tax", 50, false, false, PosH1++, System.DBNull.Value, false);
                AddAmountColumn("SalesTaxRate", "SalesTaxRate", 13, false, false, PosH1++, false, false, 'y', false);
                AddAmountColumn("PurchaseTaxRate", "PurchaseTaxRate", 15, false, false, PosH1++, false, false, 'y', false);
                // Remarks, purchase reference, stock age and invoice details follow the tax
                // columns only for "L". A "T" report goes straight from PurchaseTaxRate to the
                // common tail.
                if (ReportFlag == "L")
                {
                    AddStringColumn("LotRemarks", "Remarks", 100, false, false, PosH1++, System.DBNull.Value, false);
                    AddStringColumn("RefNo", "Purchase No.", 10, false, false, PosH1++, System.DBNull.Value, false);
                    AddDateColumn("RefDate", "Purchase Date", 10, false, false, PosH1++, (char)120, false);
                    AddColumn("StockAgeAsOn", "Stock Age", 10, false, false, System.DBNull.Value, typeof(Int32), PosH1++, false, false, System.DBNull.Value, false);
                    AddStringColumn("InTrnName", "Invoice Transaction", 20, false, false, PosH1++, System.DBNull.Value, false);
                    AddStringColumn("InTrnEntryNo", "Invoice No.", 10, false, false, PosH1++, System.DBNull.Value, false);
                    AddDateColumn("InTrnEntryDate", "Invoice Date", 10, false, false, PosH1++, (char)120, false);
                }
            }
            // These five columns are added for every ReportFlag and take whatever positions follow
            // the conditional columns. Their positions therefore differ between "L", "T" and other
            // flags, and between admin and non-admin users.
            AddAmountColumn("Rate", "Rate", 18, true, true, PosH1++, false, false, 'y', false);
            AddStringColumn("ExtraColumn", "Extra Column", 15, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("ImageID", "Product Image", 20, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("Branch", "Branch", 30, false, false, PosH1++, System.DBNull.Value, false);
            AddStringColumn("BranchAlias", "BranchAlias", 10, false, false, PosH1++, System.DBNull.Value, false);
        }

        /// <summary>
        /// Each AddParam call passes a parameter name, a control name and a value type, among other
        /// arguments. ReportType is given "S" as its starting value, and the other parameters pass
        /// null there.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("Date", "DateTimePicker", typeof(DateTime), "rtabHome", "rgb1", 1, 10, "As on Date", 110, 58, true, null, 0);
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 2, 2, "Report Type", 110, 110, true, "S", 0);
            AddParam("VirtualProduct", "CheckBox", typeof(bool), "rtabHome", "rgb2", 3, 3, "Virtual", 120, 0, true, null, 0);
            AddParam("ShowNilStock", "CheckBox", typeof(bool), "rtabHome", "rgb2", 4, 4, "Show Nil Stock", 120, 0, true, null, 0);
            AddParam("ShowDiscontinuedProducts", "CheckBox", typeof(bool), "rtabHome", "rgb2", 5, 11, "Show Discontinued", 120, 0, true, null, 0);
            AddParam("Value1", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 6, 5, "Value Between", 200, 50, true, null, 0);
            AddParam("Rate1", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 8, 7, "Rate Between", 200, 50, true, null, 0);
            // Value2 and Rate2 pass an empty label string and a zero in the label-width position,
            // while their partners Value1 and Rate1 carry the "Value Between" and "Rate Between"
            // labels in the same "rgb3" group.
            AddParam("Value2", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 7, 6, "", 0, 50, true, null, 0);
            AddParam("Rate2", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 9, 8, "", 0, 50, true, null, 0);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb4", 10, 0, "Product", 75, 75, true, null, 0);
            AddParam("Manufacturer", "btnVendorFilter", typeof(string), "rtabHome", "rgb4", 11, 9, "Manufacturer", 75, 75, true, null, 0);
            AddParam("ProductGrp", "rgbProduct", typeof(string), "rtabHome", "", 12, 12, "Product", 100, 100, true, null, 0);
            // There are twelve AddParam calls above, while ParamCount is set to 14, the same count
            // as the names in blViewData's Fields array. OrderByStrPos and ColumnStrPos are
            // assigned only after all parameters are added.
            ParamCount = (SByte)14;
            OrderByStrPos = 12;
            ColumnStrPos = 13;
        }

        
    }
}
