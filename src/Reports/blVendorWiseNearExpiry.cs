/*
 * Produces a near-expiry stock report grouped by vendor. blViewData hands the caller's date range,
 * flags, four day thresholds and filter tables to blGetReportData and returns the result
 * unchanged. SetColumnList lays out, in order, vendor contact fields, the entry, product details,
 * four quantity bands each with two unit breakdowns, then stock and lot data. SetParamList
 * registers input controls named like blViewData's arguments.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;
using static SystemClass.General;

namespace BL.Reports
{
    /// <summary>
    /// Both constructors assign the same GetDataSP value, so it is set however the object is
    /// created.
    /// </summary>
    class blVendorWiseNearExpiry: blReports
    {
    
        public blVendorWiseNearExpiry()
        {
            GetDataSP = "uspVendorWiseNearExpiryAnalysis";
        }

        public blVendorWiseNearExpiry(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspVendorWiseNearExpiryAnalysis";
        }

        /// <summary>
        /// Maps LastDate to the character 'L' when true and 'P' when false, sent under the name
        /// ExFromFlag. RateFlag is taken from objSystemDef.StockValCalcOn, so the stock valuation
        /// setting comes from the system definition rather than from the caller.
        /// </summary>
        public DataSet blViewData( DateTime FromDate, DateTime ToDate, bool  IncChallan, bool NilQtyFlag,bool LastDate,bool Purchase, long NearExDaysI, long NearExDaysII,long NearExDaysIII,long NearExDaysIV, DataTable ProductFilter, DataTable LocationFilter, DataTable PartyFilter, DataTable ManufacturerFilter)
        {
            // Names and values are matched by position. The last name, ManufacturingFilter,
            // carries the ManufacturerFilter argument, and RateFlag sits just before it.
            string[] ParamName = { "FromDate", "ToDate", "IncChallan", "NilQtyFlag", "ExFromFlag", "NearExDaysI", "NearExDaysII", "NearExDaysIII", "NearExDaysIV", "ProductFilter", "LocationFilter", "PartyFilter", "RateFlag", "ManufacturingFilter" };
            object[] ParamValue = { FromDate, ToDate, IncChallan, NilQtyFlag, (LastDate ? 'L' : 'P'), NearExDaysI,NearExDaysII,NearExDaysIII,NearExDaysIV, ProductFilter, LocationFilter, PartyFilter, objSystemDef.StockValCalcOn,ManufacturerFilter };

            // No post-processing is done, so the caller gets exactly what blGetReportData returns.
            return blGetReportData(ParamName, ParamValue);

        }

        public override void SetColumnList(string ReportFlag)
        {
            int I = 0;
            base.SetColumnList(ReportFlag);
            AddStringColumn("Vendor", "Vendor", 20, true, true, I++, 'x', false);
            AddStringColumn("Alias", "Alias", 12, false, false, I++, DBNull.Value, false);
            AddStringColumn("Address", "Address", 18, false, false, I++, DBNull.Value, false);
            AddStringColumn("Phone", "Phone", 15, false, false, I++, DBNull.Value, false);
            AddStringColumn("Mobile", "Mobile", 15, false, false, I++, DBNull.Value, false);
            AddStringColumn("Fax", "Fax", 15, false, false, I++, DBNull.Value, false);
            AddStringColumn("Email", "Email", 15, false, false, I++, DBNull.Value, false);
            AddStringColumn("Website", "Website", 15, false, false, I++, DBNull.Value, false);
            AddDateColumn("DOB", "DOB", 15, false, false, I++, DBNull.Value, false);
            AddDateColumn("DOW", "DOW", 15, false, false, I++, DBNull.Value, false);
            AddStringColumn("Region", "Region", 15, false, false, I++, 'x', false);
            AddStringColumn("Area", "Area", 15, false, false, I++, 'x', false);
            AddStringColumn("Station", "Station", 15, false, false, I++, 'x', false);
            AddStringColumn("Locality", "Locality", 15, false, false, I++, 'x', false);
            // Entry block: the keys and TranName get false for both flags, while EntryNo,
            // InvoiceNo, EntryDate and VendorInvDate get true. InvoiceNo and VendorInvDate are
            // captioned Ref No. and Ref Date.
            AddIDColumn("FKSeriesID", "FKSeriesID", 15, false, false, I++, false);
             AddIDColumn("ID", "ID", 10, false, false, I++, false);
               AddStringColumn("TranName", "TranName", 15, false, false, I++, DBNull.Value, false);
            AddStringColumn("EntryNo", "EntryNo", 15, true, true, I++, 'x', false);
               AddStringColumn("InvoiceNo", "Ref No.", 15, true, true, I++, DBNull.Value, false);
               AddDateColumn("EntryDate", "EntryDate", 15, true, true, I++, DBNull.Value, false);
               AddDateColumn("VendorInvDate", "Ref Date", 15, true, true, I++, DBNull.Value, false);
            AddIDColumn("FKProdID", "FKProdID", 15, false, false, I++, false);
            AddStringColumn("NameToDisplay", "NameToDisplay", 50, true, true, I++, 'x', false);
               AddStringColumn("NameToPrint", "NameToPrint", 50, false, false, I++, 'x', false);
            AddStringColumn("Product", "Product", 20, false, false, I++, 'x', false);
               AddStringColumn("Brand", "Brand", 20, false, false, I++, 'x', false);
               AddStringColumn("Strength", "Strength", 20, false, false, I++, DBNull.Value, false);
               AddStringColumn("Shelf No.", "Shelf No.", 20, false, false, I++, DBNull.Value, false);
               AddStringColumn("Marketing Co.", "Marketing Co.", 20, false, false, I++, 'x', false);
               AddStringColumn("Manufacturing Co.", "Manufacturing Co.", 20, false, false, I++, 'x', false);
               // Lot is added through the generic AddColumn with an Int64 type rather than through
               // one of the typed helpers.
               AddColumn("Lot", "Lot", 15, true, true, DBNull.Value, typeof(System.Int64), I++, false, false, DBNull.Value, false);
               // The bands QtyI to QtyIV share their Roman suffixes with the four NearExDays
               // arguments. Each band total is followed by its Unit1 and Unit2 breakdowns.
               AddQtyColumn("QtyI", "QtyI", 15, true, true, I++, false, false, 'y', false);
                  // Right after each band total is added, it is found by FieldName and marked
                  // IsMandatory. Col is reused for all four lookups, and a failed lookup leaves
                  // that column as added.
                  ColumnStr Col = ColumnList.Find(x => x.FieldName == "QtyI");
                        if (Col != null)
                        {
                            Col.IsMandatory = true;
                        }
               AddQtyColumn("Qty(Unit1)-I", "Qty(Unit1)-I", 15, true, true, I++, false, false, 'y', false);
               AddQtyColumn("Qty(Unit2)-I", "Qty(Unit2)-I", 15, true, true, I++, false, false, 'y', false);
               AddQtyColumn("QtyII", "QtyII", 15, true, true, I++, false, false, 'y', false);
               Col = ColumnList.Find(x => x.FieldName == "QtyII");
               if (Col != null)
               {
                   Col.IsMandatory = true;
               }
               AddQtyColumn("Qty(Unit1)-II", "Qty(Unit1)-II", 15, true, true, I++, false, false, 'y', false);
               AddQtyColumn("Qty(Unit2)-II", "Qty(Unit2)-II", 15, true, true, I++, false, false, 'y', false);

               AddQtyColumn("QtyIII", "QtyIII", 15, true, true, I++, false, false, 'y', false);
               Col = ColumnList.Find(x => x.FieldName == "QtyIII");
               if (Col != null)
               {
                   Col.IsMandatory = true;
               }
               AddQtyColumn("Qty(Unit1)-III", "Qty(Unit1)-III", 15, true, true, I++, false, false, 'y', false);
               AddQtyColumn("Qty(Unit2)-III", "Qty(Unit2)-III", 15, true, true, I++, false, false, 'y', false);

               AddQtyColumn("QtyIV", "QtyIV", 15, true, true, I++, false, false, 'y', false);
               Col = ColumnList.Find(x => x.FieldName == "QtyIV");
               if (Col != null)
               {
                   Col.IsMandatory = true;
               }
               AddQtyColumn("Qty(Unit1)-IV", "Qty(Unit1)-IV", 15, true, true, I++, false, false, 'y', false);
               AddQtyColumn("Qty(Unit2)-IV", "Qty(Unit2)-IV", 15, true, true, I++, false, false, 'y', false);


               // Stock follows the bands with the same Unit1 and Unit2 breakdown, then comes Stock
               // Value as an amount column, then the unit names themselves.
               AddQtyColumn("Stock", "Stock", 15, true, true, I++, false, false, 'y', false);
                AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 15, true, true, I++, false, false, 'y', false);
                AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 15, true, true, I++, false, false, 'y', false);

               AddAmountColumn("Stock Value", "Stock Value", 18, true, true, I++, false, false, 'y', false);
               AddStringColumn("Unit1", "Unit1", 15, true, true, I++, DBNull.Value, false);
                  AddStringColumn("Unit2", "Unit2", 15, true, true, I++, DBNull.Value, false);
               AddDateColumn("ExpiryDate", "ExpiryDate", 15, true, true, I++, DBNull.Value, false);
               AddStringColumn("Batch", "Batch", 15, true, true, I++, DBNull.Value, false);
                AddStringColumn("Color", "Color", 15, true, true, I++, DBNull.Value, false);
               AddAmountColumn("MRP", "MRP", 18, true, true, I++, false, false, 'y', false);
              
                // LotAlias, captioned Lot Alias, is added last and so takes the highest position.
                AddStringColumn("LotAlias", "Lot Alias", 15, false, false, I++, DBNull.Value, false);   
        }

    
        /// <summary>
        /// Registers twelve inputs, then sets ParamCount to 14, the number of ParamName entries
        /// blViewData sends.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The date range control is labelled Received and given DateTime.Now, evaluated each
            // time this method runs.
            AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 0, "Received", 0, 0, true, System.DateTime.Now);
            AddParam("IncChallan", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 2, "Include Challan", 115, 0, true, true);
            AddParam("NilQtyFlag", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 3, "Show Nil Qty Lots", 115, 0, true, true);
            // OptLastDate gets true and OptPurchase gets false, both in group rgb2, matching
            // blViewData's LastDate and Purchase arguments by name.
            AddParam("OptLastDate", "RadioButton", typeof(bool), "rtabHome", "rgb2", 4, 4, "Last Date", 90, 0, true, true);
            AddParam("OptPurchase", "RadioButton", typeof(bool), "rtabHome", "rgb2", 5, 5, "Purchase", 90, 0, true, false);
            // The four ExpiringFrom boxes take 30, 60, 90 and 120 as their last arguments, one box
            // for each NearExDays argument by name.
            AddParam("ExpiringFrom1", "intTextBox", typeof(System.Int64), "rtabHome", "rgb3", 6, 6, "", 0, 35, true, 30);
            AddParam("ExpiringFrom2", "intTextBox", typeof(System.Int64), "rtabHome", "rgb3", 7, 7, "", 0, 35, true, 60);
            AddParam("ExpiringFrom3", "intTextBox", typeof(System.Int64), "rtabHome", "rgb3", 8, 8, "", 0, 35, true, 90);
            AddParam("ExpiringFrom4", "intTextBox", typeof(System.Int64), "rtabHome", "rgb3", 9, 9, "", 0, 35, true, 120);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb4", 10, 10, "Product", 75, 75, true, null);
            AddParam("Vendor", "btnVendorFilter", typeof(string), "rtabHome", "rgb4", 11, 12, "Vendor", 75, 75, true, null);
            // Manufacturer uses the btnVendorFilter control type, the same as Vendor above it.
            AddParam("Manufacturer", "btnVendorFilter", typeof(string), "rtabHome", "rgb4", 12, 13, "Manufacturer", 75, 75, true, null);
            ParamCount = 14;
        }

      

    }
}
