/*
 * Builds the purchase side of a product-wise ABC analysis. blViewData calls
 * uspProductWiseABCAnalysis directly through GlobalConnection, with the transaction type fixed to
 * 'P' and the product and location filters passed as strings. Neither constructor sets GetDataSP.
 * SetColumnList places each column at a literal index instead of a running counter, and
 * SetParamList describes the input controls.
 */
using System;
using System.Data;

using SystemClass;

namespace BL.Reports
{
    class blProductWiseABCAnalysisPurchase:blReports
    {
        #region Constructor
        public blProductWiseABCAnalysisPurchase()
        {
            
        }
        
        public blProductWiseABCAnalysisPurchase(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {            
        }
        #endregion

        #region Called from Presentation Layer
        /// <summary>
        /// Used to return Data
        /// </summary>

        public DataSet blViewData(DateTime FromDate, DateTime ToDate, decimal CatAAmt, decimal CatBAmt, decimal CatCAmt, char ValuationRate, bool DeductRet, bool IncludeChallan, bool IncNilTranProd, char TranType,string ProductFilter,string LocationFilter)
        {
            
            // Names and values pair by index, twelve each, in the same order as the method's
            // arguments.
            string[] ParamNames = { "FromDate", "ToDate", "CatAAmt", "CatBAmt", "CatCAmt", "ValuationRate", "DeductRet", "IncludeChallan", "IncNilTranProd", "TranType", "ProductFilter", "LocationFilter" };
            // The value paired with TranType is the literal 'P', whatever the caller passes.
            object[] ParamValues = { FromDate, ToDate, CatAAmt, CatBAmt, CatCAmt, ValuationRate, DeductRet, IncludeChallan, IncNilTranProd, 'P', ProductFilter, LocationFilter };
            return SystemClass.GlobalConnection.GetDataSet("uspProductWiseABCAnalysis", ParamNames, ParamValues, ConnectionString);
        }
        #endregion

        #region Overrides
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // Indexes are literal, so adding or removing a column means renumbering by hand.
            // ProdAlias is added before Product yet takes index 3 against Product's 2, so call
            // order and index order differ here.
            AddIDColumn("PKProdID", "PKProdID", 10, false, false, 0, false);
            AddStringColumn("NameToDisplay", "NameToDisplay", 20, false, false, 1, DBNull.Value, false);
            AddStringColumn("ProdAlias", "ProdAlias", 15, true, true, 3, DBNull.Value, false); 
            AddStringColumn("Product", "Product", 30, true, true, 2, DBNull.Value, false);
            AddStringColumn("Brand", "Brand", 20, false, false, 4, DBNull.Value, false);
            AddStringColumn("Strength", "Strength", 20, false, false, 5, DBNull.Value, false);
            AddStringColumn("Shelf No.", "Shelf No.", 20, false, false, 6, DBNull.Value, false);
            AddStringColumn("Prod. Catg", "Prod. Catg", 20, false, false, 7, DBNull.Value, false);
            AddStringColumn("Marketing Co.", "Marketing Co.", 20, false, false, 8, DBNull.Value, false);            
            // MRP at 9 is followed by the category amounts at 10 to 12 and the quantities at 13 to
            // 15.
            AddAmountColumn("MRP", "MRP", 18, true, true, 9, false, false, 'y', false);
            AddAmountColumn("CatAAmt", "CatAAmt", 18, true, true, 10, true, true, 'y', false);
            AddAmountColumn("CatBAmt", "CatBAmt", 18, true, true, 11, true, true, 'y', false);
            AddAmountColumn("CatCAmt", "CatCAmt", 18, true, true, 12, true, true, 'y', false);
            AddQtyColumn("QtyUnit1", "Qty", 10, false, false, 13, false, false, 'y', false);
            AddQtyColumn("QtyUnit2", "QtyUnit2", 10, false, false, 14, false, false, 'y', false);
            AddQtyColumn("QtySellLoose", "QtySellLoose", 10, false, false, 15, false, false, 'y', false);      
        }
        #endregion

        #region SetParamList
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The second numbers line up with blViewData's zero-based arguments: CategoryA to C 2
            // to 4, Valuation 5, DeductReturn 6, IncludeChallan 7, PrintNilTranProd 8, and Product
            // 10, which is ProductFilter's place after TranType at 9.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true, null, 0);
            AddParam("DeductReturn", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 6, "Deduct Return", 150, 50, true, null, 0);
            AddParam("IncludeChallan", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 7, "Include Pending Challan", 150, 50, true, null, 0);
            AddParam("PrintNilTranProd", "CheckBox", typeof(bool), "rtabHome", "rgb1", 4, 8, "Print Nil Transaction Product", 150, 50, true, null, 0);
            AddParam("CategoryA", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 5, 2, "A >=", 50, 75, true, null, 0);
            AddParam("CategoryB", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 6, 3, "B >=", 50, 75, true, null, 0);
            AddParam("CategoryC", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 7, 4, "C >=", 50, 75, true, null, 0);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb3", 8, 10, "Product", 100, 100, true, null, 0);
            AddParam("Valuation", "cboRate", typeof(char), "rtabHome", "rgb3", 9, 5, "Valuation", 100, 100, true, null, 0);
            // Twelve equals blViewData's argument count.
            ParamCount = 12;
        }
        #endregion
    }
}
