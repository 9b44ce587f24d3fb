/*
 * Lists fast-moving items. blViewData sends the date range, the minimum sales quantity and amount,
 * how those two minimums combine, the filters, the ordering and the grouping flags to the fixed
 * procedure name set in both constructors. Manufacturer grouping is not an argument: it is read
 * from the visibility of the Manufacturing Co. entry in ColumnList. The column list therefore has
 * to be built, and its visibility settled, before blViewData is called. SetParamList registers the
 * controls, including the OptAnd and OptOr radio buttons.
 */
using System;
using GeneralClass;
using SystemClass;
using System.Data;


namespace BL.Reports
{
   class blGetFastMovingItems:blReports
   {
       public blGetFastMovingItems()
          {GetDataSP="uspFastMovingItems";}
      
       public blGetFastMovingItems(string ConnectionString,  SystemDef objSystemDef, ReturnTypes objReturnTypes )    
            :base(ConnectionString,objSystemDef ,objReturnTypes)
           { GetDataSP="uspFastMovingItems";}
       
       public DataSet blViewData(DateTime Fromdate, DateTime ToDate, decimal MinSalesQty, decimal MinSalesAmt, bool IncSalesChallan,
            bool DeductSalesReturn, bool And, bool Or, System.Data.DataTable ProductFilter, System.Data.DataTable LocationFilter,
            System.Data.DataTable PartyFilter, bool LocationWise, string OrderString)
           {
            // ManufacturerWise stays false when ColumnList has no Manufacturing Co. entry;
            // otherwise it follows that entry's Visible flag, so showing the column changes what
            // the procedure is asked for.
            bool ManufacturerWise = false;

            SystemClass.General.ColumnStr m_Col = null;
            m_Col = ColumnList.Find(X => X.FieldName == "Manufacturing Co.");
            if (m_Col != null)
                ManufacturerWise = m_Col.Visible;

            // Thirteen names pair with thirteen values by position. And true sends "And" and false
            // sends "Or". IncSalesChallan goes out as IncludeChallan, DeductSalesReturn as
            // DeductRet, and a null OrderString as an empty string.
            string[] colName={"FromDate","ToDate","MinSalesQty","MinSalesAmt","IncludeChallan","DeductRet"
                                 ,"AndOr","ProductFilter","PartyFilter","LocationFilter","OrderString","LocationWise","ManufacturerWise"};
        
            object[] values={Fromdate,ToDate,MinSalesQty,MinSalesAmt, IncSalesChallan,DeductSalesReturn
                                ,And?"And":"Or",ProductFilter,PartyFilter,LocationFilter,OrderString==null?"":OrderString, LocationWise,ManufacturerWise};
                                
            return blGetReportData(colName,values);
        }

       public override void SetColumnList(string ReportFlag)
       {
           int pColPos = 0;
           
           base.SetColumnList(ReportFlag);
           AddIDColumn("FKProdID", "FKProdID", 10, false, false, pColPos++, false);
           AddStringColumn("NameToDisplay", "NameToDisplay", 50, true, true, pColPos++, 'x');
           // NameToDisplay is looked up right after it is added, so the IsMandatory flag lands on
           // that entry.
           SystemClass.General.ColumnStr Col = null;
           Col = ColumnList.Find(X => X.FieldName == "NameToDisplay");
           if (Col != null)
               Col.IsMandatory = true;
           // From here most positions are literal numbers that do not advance pColPos. The counter
           // stands at 2 after FKProdID and NameToDisplay, NameToPrint takes 2 and leaves it at 3,
           // so Generic and GenericSchedule later receive 3 and 4.
           AddStringColumn("ProdAlias", "ProdAlias", 12, false, false, 2);
           AddStringColumn("Product", "Product", 25, false, false, 3, 'x');
           AddStringColumn("NameToPrint", "NameToPrint", 50, false, false, pColPos++, 'x');
           AddStringColumn("Brand", "Brand", 15, true, true, 4, 'x');
           AddStringColumn("Strength", "Strength", 15, false, false, 5);
           AddStringColumn("Shelf No.", "Shelf No.", 15, false, false, 6);
           AddStringColumn("Category", "Category", 20, true, true, 7, 'x');
           AddStringColumn("MarketingCo", "MarketingCo", 15, true, true, 8, 'x');
           // This is the entry blViewData looks up by FieldName to decide ManufacturerWise.
           AddStringColumn("Manufacturing Co.", "Manufacturing Co.", 15, false, false, 9, 'x');
           AddQtyColumn("Qty", "Qty", 18, true, true, 10, true, true, 'y');
           AddQtyColumn("Qty(Unit1)", "Qty(Unit1)", 18, true, true, 11, true, true, 'y');
           AddQtyColumn("Qty(Unit2)", "Qty(Unit2)", 18, true, true, 12, true, true, 'y');
           AddAmountColumn("Sale Amount", "Sale Amount", 18, true, true, 13, true, true, 'y');
           AddStringColumn("Unit1", "Unit1", 18, true, true, 14);
           AddStringColumn("Unit2", "Unit2", 18, true, true, 15);
           AddQtyColumn("Stock", "Stock", 18, true, true, 16, true, true, 'y');
           AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 18, true, true, 17, true, true, 'y');
           AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 18, true, true, 18, true, true, 'y');
           // StockLocation, at position 19, is added only when ReportFlag is exactly "LocWise".
           if (ReportFlag == "LocWise")
               AddStringColumn("StockLocation", "Stock Location",30,true,true,19);
         
         
           if (objSystemDef.RegBusinessType == "M")
           {
               AddStringColumn("Generic", "Generic", 50, false, false, pColPos++);
               AddStringColumn("GenericSchedule", "Schedule", 50, false, false, pColPos++);
            }

       }

       public override void SetParamList(string ReportFlag)
       {
           base.SetParamList(ReportFlag);
           AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "",1, 0, "Date Range",0,0, true,DateTime.Now);
           AddParam("DeductReturn", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 5, "Deduct Return", 110, 0, true,true);
           AddParam("IncludePending", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 4, "Include Pending", 110,0, true,true);
           AddParam("LocationWise", "CheckBox", typeof(bool), "rtabHome", "rgb1", 4, 11, "Location Wise", 110,0, true, false);
           AddParam("MinSalesQty", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 5, 2, "Min Sales Qty >=", 90, 40, true, 1.0M);
           AddParam("OptAnd", "RadioButton", typeof(bool), "rtabHome", "rgb2", 6, 6, "AND", 50, 0, true, true);
           AddParam("MinSalesAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 8, 3, "Min Sales Amt >=", 90, 40, true, 10.0M);
           AddParam("OptOr", "RadioButton", typeof(bool), "rtabHome", "rgb2", 7, 7, "OR", 45, 0, true, false);
           AddParam("ProductFilter", "btnProductFilter", typeof(string), "rtabHome", "rgb3", 9, 8, "Product", 0, 85, true); //BTN for Search
           AddParam("VendorFilter", "btnVendorFilter", typeof(string), "rtabHome", "rgb3", 10, 10, "Manufacturer", 0, 85, true);  //BTN for Search
           AddParam("ProductGrp", "rgbProduct", typeof(string), "rtabHome", "", 11, 12, "", 0,100,true);
           // OrderByStrPos is 12, the same as the second position number passed for ProductGrp.
           ParamCount = 13;
           OrderByStrPos = 12;
        }
    }
}
