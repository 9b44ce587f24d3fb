/*
 * Builds a product detail report with two grid layouts: a product grid and a per-location stock
 * grid grouped by batch, MRP, color or lot. blViewData runs two procedures with the same product
 * filter and user ID. For the second, it turns a one-letter grouping code into a column name. Both
 * results come back in one DataSet, with the second table named ProdLotDtl. SetColumnList chooses
 * the layout by grid name, and for the stock grid by the same one-letter codes. SetParamList adds
 * the grouping, nil-stock and product-filter controls only for the home tab.
 */
using System;
using SystemClass;
using BrironexDataControls;
using System.Data;

namespace BL.Reports
{
    class blProductDetail : blReports
    {
        /// <summary>
        /// Neither constructor sets GetDataSP, unlike the other reports here; blViewData names both
        /// of its procedures directly.
        /// </summary>
        public blProductDetail()
        {
        }

        /// <summary>
        /// The base constructor receives the connection string and system objects. objSystemDef
        /// supplies the user ID and the role checks used below.
        /// </summary>
        public blProductDetail(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// The first call fills ds from uspProductGetAll with only the product filter and user ID;
        /// the location filter and NilStockLots reach only the second call.
        /// </summary>
        public DataSet blViewData(string GrpByField, DataTable strFilterProduct, DataTable strFilterLocation, bool NilStockLots)
        {
            DataSet ds = new DataSet();
            string[] args = { "FilterProduct", "FKUserID" };
            object[] argVal = { strFilterProduct, objSystemDef.UserID };

            // The DataSet returned here is the one that carries both tables back to the caller.
            ds = GlobalConnection.GetDataSet("uspProductGetAll", args, argVal, ConnectionString);

            // Maps the grouping code to the column the second procedure groups on: "B" becomes
            // Batch, "M" MRP, "C" Color and "L" PKLotID. Any other value, including a name already
            // spelled out or null, passes on unchanged. SetColumnList checks the same codes for
            // the stock grid, and "B" is the default of the Group On control.
            if (GrpByField == "B")
                GrpByField = "Batch";
            else if (GrpByField == "M")
                GrpByField = "MRP";
            else if (GrpByField == "C")
                GrpByField = "Color";
            else if (GrpByField == "L")
                GrpByField = "PKLotID";

            // Sends the same product filter and user ID as the first call, plus the mapped
            // grouping field, the location filter and the nil-stock flag, each paired by index.
            string[] args1 = { "GrpByField", "FilterLocation", "FilterProduct", "FKUserID", "NilStockLots" };
            object[] argVal1 = { GrpByField, strFilterLocation, strFilterProduct, objSystemDef.UserID, NilStockLots };
            DataTable dtTable = GlobalConnection.GetDataTable("uspGetAllProdLotDtl", args1, argVal1, ConnectionString);
            // The name lets callers find the table as ProdLotDtl. DataTableCollection.Add throws
            // if ds already holds a table with that name, so the first procedure's result must not
            // use it.
            dtTable.TableName = "ProdLotDtl";
            ds.Tables.Add(dtTable);

            return ds;
        }

        /// <summary>
        /// Define Column for Report
        /// </summary>
        public override void SetColumnList(string ReportFlag, string TabName)
        {
            // Only the stock-grid branch uses iCols; the product grid passes literal positions.
            int iCols = 0;

            // Only ReportFlag goes to the base setup; TabName is used just here to choose the
            // layout.
            base.SetColumnList(ReportFlag);

            // For the grid named fdgRpt, every column has a fixed position from 0 to 70, written
            // out rather than counted. Adding or removing a column here means checking the numbers
            // by hand.
            if (TabName == "fdgRpt")
            {
                // PKID at 0 is added with both display flags false, as are FKUserID at 63 and
                // FKMktGroupID at 65; the other product columns pass true.
                AddIDColumn("PKID", "PKID", 6, false, false, 0, false);
                AddStringColumn("Alias", "Alias", 12, true, true, 1, System.DBNull.Value, false);
                AddStringColumn("NameToDisplay", "NameToDisplay", 15, true, true, 2, System.DBNull.Value, false);
                AddColumn("Barcode", "Barcode", 10, true, true, System.DBNull.Value, typeof(Int64), 3, false, false, System.DBNull.Value, false);
                AddQtyColumn("CurrQty", "CurrQty", 7, true, true, 4, true, true, 'y', false);
                AddStringColumn("Product", "Product", 15, true, true, 5, System.DBNull.Value, false);
                AddStringColumn("Category", "Category", 12, true, true, 6, System.DBNull.Value, false);
                AddStringColumn("Brand", "Brand", 10, true, true, 7, System.DBNull.Value, false);
                AddStringColumn("Strength", "Strength", 10, true, true, 8, System.DBNull.Value, false);
                AddStringColumn("Unit1", "Unit1", 10, true, true, 9, System.DBNull.Value, false);
                AddAmountColumn("ProdConv1", "ProdConv1", 10, true, true, 10, true, true, 'y', false);
                AddStringColumn("Unit2", "Unit2", 10, true, true, 11, System.DBNull.Value, false);
                AddColumn("SellLoose", "SellLoose", 10, true, true, System.DBNull.Value, typeof(bool), 12, false, false, System.DBNull.Value, false);
                AddAmountColumn("ProdConv2", "ProdConv2", 10, true, true, 13, true, true, 'y', false);
                AddStringColumn("Unit3", "Unit3", 10, true, true, 14, System.DBNull.Value, false);
                AddStringColumn("GroupName", "GroupName", 12, true, true, 15, System.DBNull.Value, false);
                AddStringColumn("GroupAlias", "GroupAlias", 10, true, true, 16, System.DBNull.Value, false);
                AddStringColumn("MfgGroupName", "MfgGroupName", 15, true, true, 17, System.DBNull.Value, false);
                AddStringColumn("MfgGroupAlias", "MfgGroupAlias", 15, true, true, 18, System.DBNull.Value, false);
                AddColumn("MinStock", "MinStock", 10, true, true, System.DBNull.Value, typeof(Int32), 19, false, false, System.DBNull.Value, false);
                AddColumn("MaxStock", "MaxStock", 10, true, true, System.DBNull.Value, typeof(Int32), 20, false, false, System.DBNull.Value, false);
                AddStringColumn("CaseLot", "CaseLot", 10, true, true, 21, System.DBNull.Value, false);
                AddStringColumn("ShelfID", "ShelfID", 10, true, true, 22, System.DBNull.Value, false);
                AddAmountColumn("MRP", "MRP", 10, true, true, 23, true, true, 'y', false);
                AddColumn("AddLT", "AddLT", 10, true, true, System.DBNull.Value, typeof(bool), 24, false, false, System.DBNull.Value, false);
                AddAmountColumn("SaleRate", "SaleRate", 10, true, true, 25, true, true, 'y', false);
                AddAmountColumn("SuggestedRate", "SuggestedRate", 15, true, true, 26, true, true, 'y', false);
                AddAmountColumn("TradeRate", "TradeRate", 15, true, true, 27, true, true, 'y', false);
                AddAmountColumn("DistributionRate", "DistributionRate", 15, true, true, 28, true, true, 'y', false);

                AddStringColumn("MRPSaleRateUnitDesc", "MRPSaleRateUnitDesc", 15, true, true, 29, System.DBNull.Value, false);
                // PurchaseRate, CostRate and PurchaseRateUnitDesc are added only for admins or
                // inventory managers. Because positions are fixed, skipping them leaves 30 to 32
                // unused, and Weight stays at 33 either way.
                if (objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
                {
                    AddAmountColumn("PurchaseRate", "PurchaseRate", 12, true, true, 30, true, true, 'y', false);
                    AddAmountColumn("CostRate", "CostRate", 10, true, true, 31, true, true, 'y', false);
                    AddStringColumn("PurchaseRateUnitDesc", "PurchaseRateUnitDesc", 15, true, true, 32, System.DBNull.Value, false);
                }

                AddAmountColumn("Weight", "Weight", 10, true, true, 33, true, true, 'y', false);
                AddStringColumn("WeightUnit", "WeightUnit", 10, true, true, 34, System.DBNull.Value, false);
                AddAmountColumn("Height", "Height", 10, true, true, 35, true, true, 'y', false);
                AddStringColumn("HeightUnit", "HeightUnit", 10, true, true, 36, System.DBNull.Value, false);
                AddAmountColumn("Length", "Length", 10, true, true, 37, true, true, 'y', false);
                AddAmountColumn("Width", "Width", 10, true, true, 38, true, true, 'y', false);
                AddStringColumn("NameToPrint", "NameToPrint", 12, true, true, 39, System.DBNull.Value, false);
                AddAmountColumn("IncreaseSaleRateBy", "IncreaseSaleRateBy", 15, true, true, 40, true, true, 'y', false);
                AddStringColumn("Description", "Description", 12, true, true, 41, System.DBNull.Value, false);
                AddColumn("IsBarCodeApplied", "IsBarCodeApplied", 17, true, true, System.DBNull.Value, typeof(bool), 42, false, false, System.DBNull.Value, false);
                AddColumn("IsBatchApplied", "IsBatchApplied", 15, true, true, System.DBNull.Value, typeof(bool), 43, false, false, System.DBNull.Value, false);
                AddColumn("IsExpiryApplied", "IsExpiryApplied", 15, true, true, System.DBNull.Value, typeof(bool), 44, false, false, System.DBNull.Value, false);
                AddColumn("IsMfgDateApplied", "IsMfgDateApplied", 15, true, true, System.DBNull.Value, typeof(bool), 45, false, false, System.DBNull.Value, false);
                AddColumn("IsColorApplied", "IsColorApplied", 15, true, true, System.DBNull.Value, typeof(bool), 46, false, false, System.DBNull.Value, false);
                AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", 15, true, true, System.DBNull.Value, typeof(bool), 47, false, false, System.DBNull.Value, false);
                AddColumn("IsVirtual", "IsVirtual", 10, true, true, System.DBNull.Value, typeof(bool), 48, false, false, System.DBNull.Value, false);
                AddStringColumn("Status", "Status", 8, true, true, 49, System.DBNull.Value, false);

                AddDateColumn("DiscDate", "DiscDate", 10, true, true, 50, System.DBNull.Value, false);

                AddStringColumn("MarginOnRate", "MarginOnRate", 12, true, true, 51, System.DBNull.Value, false);
                AddAmountColumn("MarginPer", "MarginPer", 10, true, true, 52, true, true, 'y', false);

                AddStringColumn("DiscountOnRate", "DiscountOnRate", 15, true, true, 53, System.DBNull.Value, false);
                AddAmountColumn("DiscountPer", "DiscountPer", 11, true, true, 54, true, true, 'y', false);

                // CurrQtyUnit1 and CurrQtyUnit2 are typed Int64 through AddColumn, while CurrQty
                // at 4 uses the quantity helper.
                AddColumn("CurrQtyUnit1", "CurrQtyUnit1", 11, true, true, System.DBNull.Value, typeof(Int64), 55, false, false, System.DBNull.Value, false);
                AddColumn("CurrQtyUnit2", "CurrQtyUnit2", 11, true, true, System.DBNull.Value, typeof(Int64), 56, false, false, System.DBNull.Value, false);
                AddStringColumn("ProdCatgColor", "ProdCatgColor", 11, true, true, 57, System.DBNull.Value, false);
                AddColumn("KeepStock", "KeepStock", 10, true, true, System.DBNull.Value, typeof(bool), 58, false, false, System.DBNull.Value, false);
                AddStringColumn("UserName", "UserName", 10, true, true, 59, System.DBNull.Value, false);
                AddStringColumn("CategoryGroup", "CategoryGroup", 15, true, true, 60, System.DBNull.Value, false);
                AddStringColumn("SalesTax", "SalesTax", 12, true, true, 61, System.DBNull.Value, false);
                AddStringColumn("PurchaseTax", "PurchaseTax", 12, true, true, 62, System.DBNull.Value, false);
                AddIDColumn("FKUserID", "FKUserID", 10, false, false, 63, false);
                AddDateColumn("DATE_MODIFIED", "DATE_MODIFIED", 12, true, true, 64, System.DBNull.Value, false);
                AddIDColumn("FKMktGroupID", "FKMktGroupID", 11, false, false, 65, false);
                AddColumn("FKProdCatgId", "FKProdCatgId", 11, true, true, System.DBNull.Value, typeof(Int64), 66, false, false, System.DBNull.Value, false);
                AddColumn("AllowDecimal", "AllowDecimal", 11, true, true, System.DBNull.Value, typeof(bool), 67, false, false, System.DBNull.Value, false);
                AddColumn("BestBefore", "BestBefore", 11, true, true, System.DBNull.Value, typeof(Int32), 68, false, false, System.DBNull.Value, false);
                AddStringColumn("BestBeforeUnit", "BestBeforeUnit", 15, true, true, 69, System.DBNull.Value, false);
                AddStringColumn("SKUDefinition", "SKUDefinition", 15, true, true, 70, System.DBNull.Value, false);
            }
            else
            {
                // The stock grid's leading columns follow the grouping code. "L" adds the lot
                // columns through AddLotColumns, which advances iCols itself. "B", "C" and "M" add
                // Batch, Color or MRP, each followed by ExpiryDate. Any other code adds no leading
                // columns, so FKProdID lands at 0.
                if (ReportFlag == "L")
                {
                    AddLotColumns(ref iCols, true, false);
                }
                else if (ReportFlag == "B")
                {
                    AddStringColumn("Batch", "Batch", 30, true, true, iCols++, System.DBNull.Value, false);
                    AddDateColumn("ExpiryDate", "ExpiryDate", 18, true, true, iCols++, System.DBNull.Value, false);
                }
                else if (ReportFlag == "C")
                {
                    AddStringColumn("Color", "Color", 30, true, true, iCols++, System.DBNull.Value, false);
                    AddDateColumn("ExpiryDate", "ExpiryDate", 18, true, true, iCols++, System.DBNull.Value, false);
                }
                else if (ReportFlag == "M")
                {
                    AddAmountColumn("MRP", "MRP", 18, true, true, iCols++, true, true, 'y', false);
                    AddDateColumn("ExpiryDate", "ExpiryDate", 18, true, true, iCols++, System.DBNull.Value, false);
                }

                // The trailing columns take whatever position iCols has reached. With "B", that
                // gives FKProdID 2, Location 3, FKLocationId 4 and CurrStock 5.
                AddIDColumn("FKProdID", "FKProdID", 10, false, false, iCols++, false);

                AddStringColumn("Location", "Location", 30, true, true, iCols++, System.DBNull.Value, false);
                AddColumn("FKLocationId", "FKLocationId", 20, true, true, System.DBNull.Value, typeof(Int64), iCols++, false, false, System.DBNull.Value, false);
                AddQtyColumn("CurrStock", "CurrStock", 10, true, true, iCols++, true, true, 'y', false);
            }
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // Here ReportFlag carries the tab name, which is also passed as each parameter's tab.
            // Only the home tab gets the three controls.
            if (ReportFlag == "rtabHome")
            {
                AddParam("NilStock", "CheckBox", typeof(bool), ReportFlag, "rgb1", 1, 3, "Nil Stock Lots", 100, 20, true, true, 1);
                // Group On defaults to "B", which blViewData maps to Batch; Nil Stock Lots
                // defaults to ticked.
                AddParam("GroupOn", "cboGroupOn", typeof(string), ReportFlag, "rgb1", 2, 0, "Group On", 80, 230, true, "B", 0);
                AddParam("ProductFilter", "btnProductFilter", typeof(string), ReportFlag, "rgb2", 4, 1, "Product", 100, 100, true, null, 2);
            }
            ParamCount = 4;
        }
    }
}
