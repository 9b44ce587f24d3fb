/*
 * Builds a product details report from two stored-procedure calls made directly through
 * GlobalConnection. The first fetches product rows into a DataSet; the second fetches lot detail
 * rows, which are added to the same set as a further table. Both calls receive the same product
 * filter and the current user ID from objSystemDef. Only the second also receives the grouping
 * field, the location filter and the nil-stock flag. SetColumnList lays out product columns
 * through a shared helper, then a long run of lot, stock, measure, flag and audit columns;
 * SetParamList describes three input controls.
 */
using System;
using System.Data;

namespace BL.Reports
{
    class blProductDetails : blReports
    {
        #region Constructor
        /// <summary>
        /// The one constructor only passes its arguments to the base; GetDataSP is not set, because
        /// blViewData names both of its procedures itself.
        /// </summary>
        public blProductDetails(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        #endregion

        #region Called From Presentation Layer
        /// <summary>
        /// GrpByField, strFilterLocation and NilStockLots reach only the lot-detail call, while
        /// strFilterProduct goes to both calls.
        /// </summary>
        public DataSet blViewData(string GrpByField, DataTable strFilterProduct, DataTable strFilterLocation, bool NilStockLots)
        {
            DataSet ds = new DataSet();
            string[] ParamNames = { "FilterProduct", "FKUserID" };
            object[] ParamValues = { strFilterProduct, objSystemDef.UserID };
            // The returned set replaces the empty one created just above and becomes the container
            // for the lot table added next.
            ds = SystemClass.GlobalConnection.GetDataSet("uspProductGetAll", ParamNames, ParamValues, ConnectionString);

            // A second pair of arrays is needed because this procedure takes five arguments in a
            // different order; names and values still pair by index.
            string[] ParamNames1 = { "GrpByField", "FilterLocation", "FilterProduct", "FKUserID", "NilStockLots" };
            object[] ParamValues1 = { GrpByField, strFilterLocation, strFilterProduct, objSystemDef.UserID, NilStockLots };
            // The lot table is added after the product tables, so code reading tables by position
            // finds it last. Adding it throws if its name clashes with a table already in the set,
            // or if it already belongs to another DataSet.
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspGetAllProdLotDtl", ParamNames1, ParamValues1, ConnectionString));
            return ds;
        }
        #endregion

        #region Overrides
        public override void SetColumnList(string ReportFlag)
        {
            // Counter for column positions; each ColNo++ hands out the current value and then
            // advances it.
            int ColNo = 0;
            base.SetColumnList(ReportFlag);
            // ColNo is passed by reference, so Batch and every column below continue from whatever
            // value this helper leaves in it.
            AddProductColumns(ref ColNo, true ,false);
            // All later indexes are offset by the number of columns AddProductColumns added.
            // Example: if it added 10, Batch is 10 and SKUDefinition, the last, is 10 plus 51.
            AddStringColumn("Batch", "Batch", 30, true, true, ColNo++, DBNull.Value, false);
            AddColumn("Barcode", "Barcode", 20, true, true, DBNull.Value, typeof(long), ColNo++, false, false, DBNull.Value, false);
            // FKProdID, FKUserID and FKMktGroupID are added as ID columns with both leading flags
            // false, unlike every other column here, which passes true and true.
            AddIDColumn("FKProdID", "FKProdID", 10, false, false, ColNo++, false);
            AddStringColumn("Location", "Location", 30, true, true, ColNo++, DBNull.Value, false);
            AddDateColumn("ExpiryDate", "ExpiryDate", 18, true, true, ColNo++, DBNull.Value, false);
            AddColumn("FKLocationId", "FKLocationId", 20, true, true, DBNull.Value, typeof(long), ColNo++, false, false, DBNull.Value, false);
            // The two quantity columns, like the measure and percentage amount columns below, pass
            // true for the two flags that follow the index.
            AddQtyColumn("CurrStock", "CurrStock", 10, true, true, ColNo++, true, true, 'y', false);
            AddQtyColumn("CurrQty", "CurrQty", 10, true, true, ColNo++, true, true, 'y', false);
            AddColumn("SellLoose", "SellLoose", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddStringColumn("GroupName", "GroupName", 30, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("GroupAlias", "GroupAlias", 30, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("MfgGroupName", "MfgGroupName", 30, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("MfgGroupAlias", "MfgGroupAlias", 30, true, true, ColNo++, DBNull.Value, false);
            AddColumn("AddLT", "AddLT", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddAmountColumn("Weight", "Weight", 18, true, true, ColNo++, true, true, 'y', false);
            AddStringColumn("WeightUnit", "WeightUnit", 30, true, true, ColNo++, DBNull.Value, false);
            AddAmountColumn("Height", "Height", 18, true, true, ColNo++, true, true, 'y', false);
            AddStringColumn("HeightUnit", "HeightUnit", 30, true, true, ColNo++, DBNull.Value, false);
            AddAmountColumn("Length", "Length", 18, true, true, ColNo++, true, true, 'y', false);
            AddAmountColumn("Width", "Width", 18, true, true, ColNo++, true, true, 'y', false);
            AddStringColumn("NameToPrint", "NameToPrint", 30, true, true, ColNo++, DBNull.Value, false);
            AddAmountColumn("IncreaseSaleRateBy", "IncreaseSaleRateBy", 18, true, true, ColNo++, true, true, 'y', false);
            AddStringColumn("Description", "Description", 30, true, true, ColNo++, DBNull.Value, false);
            AddColumn("IsBarCodeApplied", "IsBarCodeApplied", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddColumn("IsBatchApplied", "IsBatchApplied", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddColumn("IsExpiryApplied", "IsExpiryApplied", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddColumn("IsMfgDateApplied", "IsMfgDateApplied", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddColumn("IsColorApplied", "IsColorApplied", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddColumn("IsVirtual", "IsVirtual", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddStringColumn("Status", "Status", 30, true, true, ColNo++, DBNull.Value, false);
            AddDateColumn("DiscDate", "DiscDate", 18, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("MarginOnRate", "MarginOnRate", 30, true, true, ColNo++, DBNull.Value, false);
            AddAmountColumn("MarginPer", "MarginPer", 18, true, true, ColNo++, true, true, 'y', false);
            AddStringColumn("DiscountOnRate", "DiscountOnRate", 30, true, true, ColNo++, DBNull.Value, false);
            AddAmountColumn("DiscountPer", "DiscountPer", 18, true, true, ColNo++, true, true, 'y', false);
            AddColumn("CurrQtyUnit1", "CurrQtyUnit1", 20, true, true, DBNull.Value, typeof(long), ColNo++, false, false, DBNull.Value, false);
            AddColumn("CurrQtyUnit2", "CurrQtyUnit2", 20, true, true, DBNull.Value, typeof(long), ColNo++, false, false, DBNull.Value, false);
            AddStringColumn("ProdCatgColor", "ProdCatgColor", 30, true, true, ColNo++, DBNull.Value, false);
            AddColumn("KeepStock", "KeepStock", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddStringColumn("UserName", "UserName", 30, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("CategoryGroup", "CategoryGroup", 30, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("SalesTax", "SalesTax", 30, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("PurchaseTax", "PurchaseTax", 30, true, true, ColNo++, DBNull.Value, false);
            AddIDColumn("FKUserID", "FKUserID", 10, false, false, ColNo++, false);
            AddDateColumn("DATE_MODIFIED", "DATE_MODIFIED", 18, true, true, ColNo++, DBNull.Value, false);
            AddIDColumn("FKMktGroupID", "FKMktGroupID", 10, false, false, ColNo++, false);
            AddColumn("FKProdCatgId", "FKProdCatgId", 20, true, true, DBNull.Value, typeof(long), ColNo++, false, false, DBNull.Value, false);
            AddColumn("AllowDecimal", "AllowDecimal", 20, true, true, DBNull.Value, typeof(bool), ColNo++, false, false, DBNull.Value, false);
            AddColumn("BestBefore", "BestBefore", 20, true, true, DBNull.Value, typeof(int), ColNo++, false, false, DBNull.Value, false);
            AddStringColumn("BestBeforeUnit", "BestBeforeUnit", 30, true, true, ColNo++, DBNull.Value, false);
            AddStringColumn("SKUDefinition", "SKUDefinition", 30, true, true, ColNo++, DBNull.Value, false);
        }

        /// <summary>
        /// Set parameters used at presentation layers
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            // The base list is built first, and then the three controls are appended to it.
            base.SetParamList(ReportFlag);

            // The second number lines up with blViewData's zero-based arguments: GroupOn 0 for
            // GrpByField, Product 1 for strFilterProduct and NilStock 3 for NilStockLots. Position
            // 2, the location filter, gets no control here.
            AddParam("NilStock", "CheckBox", typeof(bool), "rtabHome", "rgb1", 1, 3, "Nil Stock Lots", 100, 100, true, true, 0);
            AddParam("GroupOn", "cboGroupOn", typeof(string), "rtabHome", "rgb1", 2, 0, "Group On", 100, 100, true, null, 0);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 3, 1, "Product", 100, 100, true, null, 0);
            // Four equals blViewData's argument count.
            ParamCount = 4;
        }
        #endregion
    }
}
