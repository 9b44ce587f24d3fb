/*
 * Builds the product expiry report. blViewData picks one of two stored procedures, depending on
 * whether lot-wise detail is wanted, and fetches the rows through the inherited blGetReportData.
 * It then adds computed columns to the first result table: five fields cut out of the fixed-width
 * PurchaseDtl string in the lot-wise case, and a per-unit Rate in both cases. SetColumnList and
 * SetParamList describe the grid columns and the input controls, and they list the computed
 * columns under the same names blViewData gives them.
 */
using System;
using System.Data;
using BL;
using GeneralClass;
using SystemClass;



namespace BL.Reports
{
   class blExpiryDtl:blReports
    {
      
        public blExpiryDtl()
        {
            // GetDataSP stays empty here, and blViewData assigns the procedure name on each call
            // just before fetching.
            GetDataSP = "";
        }
        public blExpiryDtl(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes )
            : base(ConnectionString, objSystemDef,objReturnTypes)
        {
            GetDataSP = "";
        }

        /// <summary>
        /// Fromdate is an object and is passed through unchanged, while ToDate is a DateTime. Only
        /// the lot-wise procedure receives NilStockLots and PartyFilter, so the non-lot branch
        /// ignores those two arguments.
        /// </summary>
        public DataSet blViewData(object Fromdate, DateTime ToDate, string OrderString, DataTable ProductFilter, DataTable LocationFilter,
            bool NilStockLots, DataTable PartyFilter, DataTable ManufacturerFilter, bool chkPrintLot, bool IsNearExpired = true)
        {
            DataSet DS;
            // NearExpiredDays is 0 unless IsNearExpired is true, which is its default; in that
            // case it takes objSystemDef.NoOfDaysNearExp.
            int NoOfDays = 0;

            if (IsNearExpired)
                NoOfDays = objSystemDef.NoOfDaysNearExp;
           
            if (chkPrintLot)
            {
                // colName and values are parallel arrays paired by position, so they must keep the
                // same length and order: ten entries here, eight in the other branch. A null
                // OrderString is sent as an empty string, and RateFlag carries
                // objSystemDef.StockValCalcOn.
                string[] colName = { "fromDate", "upto", "OrderString", "ProductFilter", "LocationFilter", "RateFlag", "NearExpiredDays", "NilStockLots", "PartyFilter", "ManufacturerFilter" };
                object[] values = { Fromdate, ToDate, OrderString == null ? "" : OrderString.Clone(), ProductFilter, LocationFilter, objSystemDef.StockValCalcOn, NoOfDays, NilStockLots, PartyFilter, ManufacturerFilter };

                GetDataSP = "uspProdExpiary"; 
                
                DS = blGetReportData(colName, values);
                // The five columns are created with their types first and then given Substring
                // expressions over PurchaseDtl, so the lot-wise result must contain PurchaseDtl.
                DS.Tables[0].Columns.Add("Vendor", typeof(string));
                DS.Tables[0].Columns.Add("EntryDate", typeof(DateTime));
                DS.Tables[0].Columns.Add("VendorInvDate", typeof(DateTime));
                DS.Tables[0].Columns.Add("EntryNo", typeof(string));
                DS.Tables[0].Columns.Add("VendorInvNo", typeof(string));

                // Substring in a column expression counts from 1, so PurchaseDtl is read as
                // fixed-width fields: characters 1–80 are the vendor, 81–92 the entry date, 93–104
                // the vendor invoice date, 105–144 the entry number and 145–184 the vendor invoice
                // number. For example, EntryDate starts at 81 and takes 12 characters, ending at
                // 92, and VendorInvDate begins at 93. The date slices are converted to their
                // columns' DateTime type.
                DS.Tables[0].Columns["Vendor"].Expression = "Substring(PurchaseDtl,1,80)";
                DS.Tables[0].Columns["EntryDate"].Expression = "Substring(PurchaseDtl,81,12)";
                DS.Tables[0].Columns["VendorInvDate"].Expression = "Substring(PurchaseDtl,93,12)";
                DS.Tables[0].Columns["EntryNo"].Expression = "Substring(PurchaseDtl,105,40)";
                DS.Tables[0].Columns["VendorInvNo"].Expression = "Substring(PurchaseDtl,145,40)";
            }
            else
            {
                string[] colName = { "fromDate", "upto", "OrderString", "ProductFilter", "LocationFilter", "RateFlag", "NearExpiredDays", "ManufacturerFilter" };
                object[] values = { Fromdate, ToDate, OrderString == null ? "" : OrderString.Clone(), ProductFilter, LocationFilter, objSystemDef.StockValCalcOn, NoOfDays, ManufacturerFilter };
                GetDataSP = "uspProdExpiaryWithoutLot"; 
                DS = blGetReportData(colName, values);
            }
            // Rate is the stock value per first-unit quantity: with Stock Value 500 and
            // Stock(Unit1) 20 it is 25. When Stock(Unit1) is 0 or negative, the iif yields 0
            // instead of dividing.
            DS.Tables[0].Columns.Add("Rate", typeof(decimal));
            DS.Tables[0].Columns["Rate"].Expression = "iif([Stock(Unit1)]>0,[Stock Value]/[Stock(Unit1)],0)";
            // SetOrdinal takes Stock Value's current index and pushes Stock Value one place right,
            // so Rate sits just before it. The result of either procedure needs a Stock Value
            // column for IndexOf to find.
            DS.Tables[0].Columns["Rate"].SetOrdinal(DS.Tables[0].Columns.IndexOf("Stock Value"));
            SetBHCRAttrColumn(DS);
            
            return DS;
        } 

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int pColPos = 0;
            // Select is placed at 0 without advancing pColPos, so Product also receives 0, and the
            // counter reaches 12 after Shelf No.
            AddColumn("Select", "Select", 20, false, false, DBNull.Value, typeof(bool),pColPos, false, false, DBNull.Value, false);
            AddStringColumn("Product", "Product", 25, false, false, pColPos++, 'x');
            AddStringColumn("ProdAlias", "ProdAlias", 10, false, false, pColPos++);
            AddStringColumn("Brand", "Brand", 15, true, true, pColPos++, 'x');
            AddStringColumn("Category", "Category", 15, true, true, pColPos++, 'x');
            AddMultiColumn("Attribute", "Attribute", 18, false, false, pColPos++);
            AddStringColumn("NameToDisplay", "NameToDisplay", 50, true, true, pColPos++, 'x');
            AddStringColumn("NameToPrint", "NameToPrint", 50, false, false, pColPos++, 'x');
            AddStringColumn("Strength", "Strength", 15, false, false, pColPos++);
            AddStringColumn("MarketingCo", "Marketing Group", 50, true, true, pColPos++, 'x');
            AddStringColumn("MasterMktCo", "Marketing Company", 50, false, false, pColPos++, 'x');
            AddStringColumn("ManufacturingCo", "ManufacturingCo", 10, false, false, pColPos++, 'x');
            AddStringColumn("Shelf No.", "Shelf No.", 10, false, false, pColPos++);
            // With RegBusinessType "M", Generic and GenericSchedule take positions 12 and 13 and
            // every later column shifts by two; for example, LotNo gets 14 instead of 12.
            if (objSystemDef.RegBusinessType == "M")
            {
                AddStringColumn("Generic", "Generic", 50, false, false, pColPos++);
                AddStringColumn("GenericSchedule", "Schedule", 50, false, false, pColPos++);
            }
            // ReportFlag "S" leaves out the lot, location and purchase-related columns here and in
            // the later "S" checks.
            if (ReportFlag != "S")
            {
                AddColumn("LotNo", "LotNo", 15, true, true, DBNull.Value, typeof(Int64), pColPos++);
                AddStringColumn("Batch", "Batch", 10, true, true, pColPos++);
                AddStringColumn("Color", "Color", 10, true, true, pColPos++);
                AddDateColumn("MfgDate", "Mfg. Date", 15, true, true, pColPos++);
                AddDateColumn("Expiry Date", "Expiry Date", 15, true, true, pColPos++);
                AddColumn("ShelfLife", "ShelfLife(In Days)", 15, true, true, DBNull.Value, typeof(Int64), pColPos++);
            }
           
            AddQtyColumn("Stock", "Stock", 15, true, true, pColPos++, true, true, 'y');
            AddStringColumn("StockUnit", "StockUnit", 15, true, true, pColPos++);
            AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 15, true, true, pColPos++, true, true, 'y');
            AddStringColumn("Unit1", "Unit1", 15, true, true, pColPos++);
            AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 15, true, true, pColPos++, true, true, 'y');
            AddStringColumn("Unit2", "Unit2", 15, true, true, pColPos++);
            // Rate is listed just ahead of Stock Value, the same order blViewData gives the
            // computed column.
            AddRateColumn("Rate", "Rate", 18,true,true, pColPos++);
            AddAmountColumn("Stock Value", "Stock Value", 18, true, true, pColPos++, true, true, 'y');
            if (ReportFlag != "S")
            AddIDColumn("FKLocationID", "FKLocationID", 15, false, false, pColPos++);
            AddColumn("ExpiredFlag", "ExpiredFlag", 15, true,true, DBNull.Value, typeof(Int32), pColPos++,false,false,DBNull.Value,false);
            if (ReportFlag != "S")
            {
                AddStringColumn("PurchaseDtl", "PurchaseDtl", 15, false, false, pColPos++);
                AddIDColumn("FKLocationID1", "FKLocationID1", 15, false, false, pColPos++);
            }
            AddIDColumn("FKProdID", "FKProdID", 10, false, false, pColPos++, false);
            if (ReportFlag != "S")
            {
                AddIDColumn("FKProdCatgId", "FKProdCatgId", 10, false, false, pColPos++);
                AddIDColumn("FKMktGroupID", "FKMktGroupID", 10, false, false, pColPos++);
                AddAmountColumn("MRP", "MRP", 18, false, false, pColPos++,true,true,'y');
                AddStringColumn("RateUnit", "RateUnit", 15, false, false, pColPos++);
                AddRateColumn("SaleRate", "SaleRate", 18, false, false, pColPos++, false,false,'y');
                AddStringColumn("RateUnitDesc", "RateUnitDesc", 15, false, false, pColPos++);
                AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", 15, false, false, DBNull.Value, typeof(bool), pColPos++, false, false, DBNull.Value, false);
                AddAmountColumn("ProdConv1", "ProdConv1", 18, false, false, pColPos++, false, false, 'y');
                AddColumn("SellLoose", "SellLoose", 15, false, false, DBNull.Value, typeof(bool), pColPos++);
                AddQtyColumn("CurrQty", "CurrQty", 15, false, false, pColPos++, false, false, 'y');
                AddColumn("AddLT", "AddLT", 15, false, false, DBNull.Value, typeof(bool), pColPos++);
                AddRateColumn("PurchaseRate", "PurchaseRate", 18, false, false, pColPos++, false, false, 'y');
                AddRateColumn("TradeRate", "TradeRate", 18, false, false, pColPos++, false, false, 'y');
                AddRateColumn("DistributionRate", "DistributionRate", 18, false, false, pColPos++, false, false, 'y');
                AddRateColumn("SuggestedRate", "SuggestedRate", 18, false, false, pColPos++, false, false, 'y');
                AddRateColumn("CostRate", "CostRate", 18, false, false, pColPos++, false, false, 'y');
                AddStringColumn("Location", "Location", 18, false, false, pColPos++);
                // Vendor through VendorInvNo are the columns blViewData cuts out of PurchaseDtl in
                // the lot-wise case.
                AddStringColumn("Vendor", "Vendor", 20, false, false, pColPos++);
                AddDateColumn("EntryDate", "EntryDate", 15, false, false, pColPos++);
                AddDateColumn("VendorInvDate", "VendorInvDate", 15, false, false, pColPos++);
                AddStringColumn("EntryNo", "EntryNo", 15, false, false, pColPos++);
                AddStringColumn("VendorInvNo", "VendorInvNo", 15, false, false, pColPos++);
                AddStringColumn("LotAlias", "Lot Alias", 15, false, false, pColPos++);
            }
            AddRateColumn("SalesTax", "SalesTax", 15, true, true, pColPos++, false);
            AddRateColumn("PurchaseTax", "PurchaseTax", 15, true, true, pColPos++, false);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true);
            AddParam("ProductFilter", "btnProductFilter", typeof(string), "rtabHome", "rgb1", 2, 3, "Product", 100, 100, true);  //BTN 
            AddParam("VendorFilter", "btnVendorFilter", typeof(string), "rtabHome", "rgb1", 4, 8, "Vendor", 100, 100, true);  //BTN 
            AddParam("ManufacturerFilter", "btnVendorFilter", typeof(string), "rtabHome", "rgb1", 5, 9, "Manufacturer", 100, 100, true);  //BTN 
            AddParam("NilStockLots", "CheckBox", typeof(bool), "rtabHome", "rgb2", 6, 7, "Print Nil Stock Lots", 150 , 50, true);
            AddParam("chkPrintLot", "CheckBox", typeof(bool), "rtabHome", "rgb2", 7, 10, "Print Lot wise Detail", 150, 50, true);
            AddParam("chkNearExpiry", "CheckBox", typeof(bool), "rtabHome", "rgb2", 8, 11, "Print Near Expiry", 150, 50, true);
            AddParam("OrderString", "rgbProduct", typeof(string), "rtabHome", "", 9, 2, "Product", 100, 100, true);
            // OrderByStrPos is 2, the same as the second position number passed for the
            // OrderString parameter.
            ParamCount=12;
            OrderByStrPos=2;
        }

    }
}
