/*
 * Builds a product-wise ABC analysis. blViewData sends a date range, three category amounts, a
 * valuation rate, return, challan and nil-transaction flags, a transaction type, and product and
 * location filters through the inherited blGetReportData. Both constructors set GetDataSP to the
 * same procedure name. SetColumnList lays out product, rate, category-amount and quantity columns,
 * marking NameToDisplay mandatory right after adding it. SetParamList describes the input
 * controls, whose second numbers match blViewData's argument positions.
 */
using System;
using System.Data;

using SystemClass;

namespace BL.Reports
{
    class blProductWiseABCAnalysis : blReports
    {
        #region Constructor
        public blProductWiseABCAnalysis()
        {
            GetDataSP = "uspProductWiseABCAnalysis";
        }

        public blProductWiseABCAnalysis(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspProductWiseABCAnalysis";
        }
        #endregion

        public DataSet blViewData(DateTime FromDate, DateTime ToDate, decimal CatAAmt, decimal CatBAmt, decimal CatCAmt, char ValuationRate, bool DeductRet, bool IncludeChallan, bool IncNilTranProd, DataTable ProductFilter, DataTable LocationFilter, char TranType)
        {
            // The arrays list TranType before the two filters, though the signature has it last.
            // Pairing is by array index, so both arrays must share this order; the signature's
            // order does not matter.
            string[] ParamNames = new string[] { "FromDate", "ToDate", "CatAAmt", "CatBAmt", "CatCAmt", "ValuationRate", "DeductRet", "IncludeChallan", "IncNilTranProd", "TranType", "ProductFilter", "LocationFilter" };
            object[] ParamValues = new object[] { FromDate, ToDate, CatAAmt, CatBAmt, CatCAmt, ValuationRate, DeductRet, IncludeChallan, IncNilTranProd, TranType, ProductFilter, LocationFilter };
            return blGetReportData(ParamNames, ParamValues);
        }

        public override void SetColumnList(string ReportFlag)
        {
            int IndexCount = 0;
            base.SetColumnList(ReportFlag);
            AddIDColumn("PKProdID", "PKProdID", 10, false, false, IndexCount++, false);
            AddStringColumn("NameToDisplay", "NameToDisplay", 50, true, true, IndexCount++, 'x', false);
            General.ColumnStr objColStr=null;
            // Looks up the column list entry whose FieldName is NameToDisplay; this runs right
            // after that column is added, so the lookup can find it.
            objColStr = ColumnList.Find(delegate(General.ColumnStr x)
            {
                return x.FieldName == "NameToDisplay";
            }
            );
            // When the lookup returns nothing, objColStr stays null and the mandatory flag is
            // simply not set.
            if(objColStr!=null)    
            {
                objColStr.IsMandatory = true;
            }

            // IndexCount continues from 2 here: PKProdID took 0 and NameToDisplay 1, so ProdAlias
            // is 2 and QtySellLoose ends at 15.
            AddStringColumn("ProdAlias", "ProdAlias", 15, false, false, IndexCount++, DBNull.Value, false);
            AddStringColumn("NameToPrint", "Name To Print", 50, false, false, IndexCount++, 'x', false);
            AddStringColumn("Product", "Product", 30, false, false, IndexCount++, 'x', false);
            AddStringColumn("Brand", "Brand", 20, false, false, IndexCount++, 'x', false);
            AddStringColumn("Strength", "Strength", 20, false, false, IndexCount++, DBNull.Value, false);
            AddStringColumn("Shelf No.", "Shelf No.", 20, false, false, IndexCount++, DBNull.Value, false);
            AddStringColumn("Prod. Catg", "Prod. Catg", 20, false, false, IndexCount++, DBNull.Value, false);
            AddStringColumn("Marketing Co.", "Marketing Co.", 20, false, false, IndexCount++, 'x', false);
            AddAmountColumn("MRP", "MRP", 18, true, true, IndexCount++, false, false, 'y', false);

            // The three category-amount columns, at 10 to 12, pass true for the two flags after
            // the index, where MRP at 9 passes false.
            AddAmountColumn("CatAAmt", "CatAAmt", 18, true, true, IndexCount++, true, true, 'y', false);
            AddAmountColumn("CatBAmt", "CatBAmt", 18, true, true, IndexCount++, true, true, 'y', false);
            AddAmountColumn("CatCAmt", "CatCAmt", 18, true, true, IndexCount++, true, true, 'y', false);
            AddQtyColumn("QtyUnit1", "Qty", 10, false, false, IndexCount++, false, false, 'y', false);
            AddQtyColumn("QtyUnit2", "QtyUnit2", 10, false, false, IndexCount++, false, false, 'y', false);
            AddQtyColumn("QtySellLoose", "QtySellLoose", 10, false, false, IndexCount++, false, false, 'y', false);                        
        }
        #region SetParamList
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The second numbers match blViewData's zero-based arguments: DateRange 0, CategoryA
            // to C 2 to 4, Valuation 5, DeductReturn 6, IncludeChallan 7, PrintNilTranProd 8 and
            // Product 9. The date range is the only control here passed DateTime.Now.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, DateTime.Now, 0);
            AddParam("DeductReturn", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 6, "Deduct Return", 170, 15, true, null, 0);
            AddParam("IncludeChallan", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 7, "Include Pending Challan", 170, 15, true, null, 0);
            AddParam("PrintNilTranProd", "CheckBox", typeof(bool), "rtabHome", "rgb1", 4, 8, "Print Nil Transaction Product", 170, 15, true, null, 0);
            AddParam("CategoryA", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 5, 2, "A >=", 50, 60, true, null, 0);
            AddParam("CategoryB", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 6, 3, "B >=", 50, 60, true, null, 0);
            AddParam("CategoryC", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 7, 4, "C >=", 50, 60, true, null, 0);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb3", 8, 9, "Product", 65, 65, true, null, 0);
            AddParam("Valuation", "cboRate", typeof(char), "rtabHome", "rgb3", 9, 5, "Valuation", 60, 70, true, "B", 0);
            // Eleven controls' worth of arguments are counted here against the twelve that
            // blViewData takes.
            ParamCount = 11;
        }
        #endregion
    }
}
