/*
 * Builds a current-stock profit report. blViewData makes sure the sort string includes
 * NameToDisplay and calls the procedure with a lot-wise flag and two filters. It then replaces
 * four returned columns with expressions computed from SalesValue, CostValue and
 * CurStockSellLoose. SetColumnList adds lot columns only when the flag is not "S", and generic
 * columns only for business type "M". SetParamList ties controls to blViewData's argument
 * positions, and OrderByStrPos points at the sort string.
 */
using System;
using System.Data;
using SystemClass; using static SystemClass.General; using static SystemClass.Common;


namespace BL.Reports
{
    internal class blCurrentStockProfit : blReports 
    {

        public blCurrentStockProfit()
        {
            GetDataSP = "uspCurrentStockProfit";
        }

        public blCurrentStockProfit(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCurrentStockProfit";
        }

        #region CustomFunctions
        
        public DataSet blViewData(char RptType,char RateFlagForSales,char RateFlag,string OrderByString,  DataTable ProductFilter, DataTable LocationFilter)
        {
            var Ds = new DataSet();
            
            // NameToDisplay always ends up in the sort. Null becomes "NameToDisplay" and
            // "Category" becomes "Category,NameToDisplay". Text that already contains it, such as
            // "NameToDisplay DESC", is left alone, because Contains matches substrings.
            if (OrderByString == null)
            {
                OrderByString = "NameToDisplay";
            }
            else if (!OrderByString.Contains("NameToDisplay"))
            {
                OrderByString += ",NameToDisplay";
            }

            var Params = new[] { "IsLotWise", "RateFlagForSales", "RateFlag", "ProductFilter", "LocationFilter", "OrderByString"};
            // IsLotWise is true only for RptType 'L'; any other char, including 'S', sends false.
            var Vals = new object[] {RptType=='L' ? true : false ,RateFlagForSales,RateFlag,ProductFilter, LocationFilter,OrderByString };

            Ds = blGetReportData(Params, Vals);
            
            // This block runs only when the procedure returns Margin%, and it then also needs
            // MarginRs, CostRate and SalesRate to exist. Margin% with SalesValue 200 and CostValue
            // 150 is (50/200)*100 = 25. With SalesValue 0 it is -100 when CostValue is positive
            // and 0 otherwise, so there is no division by zero.
            if (Ds.Tables[0].Columns.Contains("Margin%"))
            {
                Ds.Tables[0].Columns["Margin%"].Expression = "IIF([SalesValue] >0 ,(([SalesValue]-[CostValue])/ [SalesValue])*100,IIF([CostValue]>0,-100,0))";
                Ds.Tables[0].Columns["MarginRs"].Expression = "([SalesValue]-[CostValue])";
                // Both rates divide by CurStockSellLoose, using 1 when stock is zero. CostValue
                // 150 at zero stock therefore shows a CostRate of 150 instead of raising an error.
                Ds.Tables[0].Columns["CostRate"].Expression = "(([CostValue])/IIF([CurStockSellLoose] = 0 , 1 , [CurStockSellLoose]))";
                Ds.Tables[0].Columns["SalesRate"].Expression = "(([SalesValue])/IIF([CurStockSellLoose] = 0 , 1 , [CurStockSellLoose]))";
            }

            return Ds;
        }

        public override void SetColumnList(string ReportFlag)
        {
            int NxtColPos = 0;

            base.SetColumnList(ReportFlag);

            AddStringColumn("NameToDisplay", "Name To Display",50, true, true, NxtColPos++, 'x');
            // The column just added is looked up again in ColumnList and marked mandatory. If no
            // column has that FieldName, the null check skips this step.
            General.ColumnStr Col = null;
            Col = ColumnList.Find(x => x.FieldName == "NameToDisplay");
            if(Col != null)
            {
                Col.IsMandatory = true;
            }

            AddStringColumn("ProdAlias", "ProdAlias",20, false, false, NxtColPos++, DBNull.Value);
            AddStringColumn("NameToPrint", "Name To Print",50, false, false, NxtColPos++, 'x');
            AddStringColumn("Unit1", "Unit1",15, false, false, NxtColPos++, DBNull.Value);
            AddStringColumn("Unit2", "Unit2",15, false, false, NxtColPos++, DBNull.Value);
            AddStringColumn("Category", "Category",18, false, false, NxtColPos++, 'x');
            AddStringColumn("Brand", "Brand", 18, false, false, NxtColPos++, 'x');
            AddStringColumn("MarketingCo", "MarketingCo", 18, false, false, NxtColPos++, 'x');
            AddStringColumn("ManufacturingCo", "ManufacturingCo", 18, false, false, NxtColPos++, 'x');
            AddStringColumn("Product", "Product", 18, false, false, NxtColPos++, 'x');
            AddStringColumn("Strength", "Strength", 18, false, false, NxtColPos++, 'x');
            AddStringColumn("LocShelfID", "ShelfID", 18, false, false, NxtColPos++, DBNull.Value);
            AddQtyColumn("CurStockSellLoose", "Current Stock(SellLoose)", 18, true, true, NxtColPos++, false,false,'y');
            AddQtyColumn("CurStockUnit1", "Current Stock(Unit1)", 15, false, false, NxtColPos++, false, false, 'y');
            AddQtyColumn("CurStockUnit2", "Current Stock(Unit2)", 15, false, false, NxtColPos++, false, false, 'y');
            // Lot No and Stock Location sit between the stock and rate columns only when
            // ReportFlag is not "S", so every later column sits two positions further on in that
            // layout.
            if (ReportFlag!="S"){
                AddColumn("FKLotID", "Lot No", 18, true, true, DBNull.Value, typeof(long), NxtColPos++);
                AddStringColumn("StockLocation", "Stock Location", 18, true, true, NxtColPos++, DBNull.Value);
            }
            AddAmountColumn("SalesRate", "Sales Rate",18, true, true, NxtColPos++, false, false, 'y');
            AddAmountColumn("SalesValue", "Closing Stock Value",18, true, true, NxtColPos++, true, true, 'y');
            AddAmountColumn("CostRate", "Cost Rate", 18, true, true, NxtColPos++, false, false, 'y');
            AddAmountColumn("CostValue", "Cost Value",18, true, true, NxtColPos++, true, true, 'y');
            AddAmountColumn("Margin%", "Margin%",18, true, true, NxtColPos++, false, false, 'y');
            AddAmountColumn("MarginRs", "Margin Rs",18, true, true, NxtColPos++, true, true, 'y');
            AddStringColumn("LotAlias", "Lot Alias",15, false, false, NxtColPos++, DBNull.Value);

            if (objSystemDef.RegBusinessType == "M")
            {

                AddStringColumn("Generic", "Generic", 50, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("GenericSchedule", "Schedule", 50, false, false, NxtColPos++, DBNull.Value);
                
            }
        }
        /// <summary>
        /// Sales and Cost both use the cboRate1 control and supply RateFlagForSales (1) and
        /// RateFlag (2). Product is added twice: rgbProduct on the ReportFlag tab at position 3,
        /// the OrderByString slot, and btnProductFilter on "rtabHome" at position 4, ProductFilter.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome","rgb1", 1,0, "Report Type", 100, 100, true, "S");
            AddParam("Sales", "cboRate1", typeof(char), "rtabHome", "rgb1", 2, 1, "Sales Value", 100, 100, true, "S");
            AddParam("Cost", "cboRate1", typeof(char), "rtabHome", "rgb1", 3, 2, "Cost Value", 100, 100, true, "C");
            AddParam("Product", "rgbProduct", typeof(string), ReportFlag, "", 4, 3, "Product",100,100, true);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 5, 4, "Product", 0, 100, true);


            // ParamCount matches blViewData's six arguments, and OrderByStrPos 3 is
            // OrderByString's zero-based position.
            ParamCount = 6;
            OrderByStrPos = 3;
        }

        #endregion


    }
}
