/*
 * Builds a product-wise sales or purchase report on top of blReports, reading its rows through the
 * uspGetSalesData stored procedure. blViewData packs the caller's filters into parallel name and
 * value arrays and passes them to the inherited blGetReportData. SetColumnList lays out the result
 * grid, and SetParamList lays out the input controls. Both branch on ReportFlag: "S" picks the
 * customer side, and any other value picks the vendor side. SetParamList ends by setting the
 * base-class count and position fields for the parameters.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    class blProductWiseReport : blReports
    {
        public blProductWiseReport()
        {
            // Both constructors name the same procedure, so either path queries the same data;
            // this one leaves connection and system settings to the base defaults.
            GetDataSP = "uspGetSalesData";
        }

        /// <summary>
        /// The base constructor runs first with the connection, system definition and return types,
        /// and only then is GetDataSP set here.
        /// </summary>
        public blProductWiseReport(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetSalesData";
        }

        public DataSet blViewData(DateTime FromDate, DateTime ToDate, string TranAlias, string ChlnTranAlias,
            bool DeductRtn, bool IncPendingChallan, bool OnlyPending, DataTable ProductFilter, DataTable LocationFilter, DataTable PartyFilter, DataTable SalesPersonFilter, DataTable SeriesFilter,
            char ReportType, string ColumnString, string OrderString, bool OnlyCrNote, bool PrevYearComp, int NoOfRecord)
        {

            // A null or empty sort order falls back to NameToDisplay, so OrderByString never
            // reaches the procedure blank.
            if (OrderString == "" || OrderString == null)
            {
                OrderString = "NameToDisplay";
            }

            // Names and values pair by array position, not by the method's argument order. For
            // example, ReportType sits at index 10 beside "RptType", and PrevYearComp sits at
            // index 11 beside "IsPrevYearComp". A new parameter must go into the same slot in both
            // arrays.
            String[] strParam = { "FromDate", "ToDate", "TranAlias", "ProductFilter", "LocationFilter", "PartyFilter",
                "SalesPersonFilter", "SeriesFilter", "DeductRtn", "IncPendingChallan", "RptType", "IsPrevYearComp", "OnlyPending", "ChlnTranAlias"
                , "ColumnString","OrderByString","Noofrecord","OnlyCrNote"};
            Object[] objValue = { FromDate, ToDate, TranAlias, ProductFilter, LocationFilter, PartyFilter,
                SalesPersonFilter, SeriesFilter, DeductRtn, IncPendingChallan, ReportType, PrevYearComp, OnlyPending, ChlnTranAlias
                , ColumnString,OrderString,NoOfRecord,OnlyCrNote};
            // The DataSet comes straight from the inherited blGetReportData, with no further
            // shaping here.
            return blGetReportData(strParam, objValue);
        }

        public override void SetColumnList(string ReportFlag)
        {
            // Base columns are set up first, and the columns below are added after them.
            base.SetColumnList(ReportFlag);
            // ctrlindex is shared by every helper call through ref and by each single column
            // through ctrlindex++. Each column therefore takes the next position, and the order of
            // these calls fixes the column order.
            int ctrlindex = 0;
            AddEntryDtlColumns(ref ctrlindex, true);
            AddQtyNAmtColumns(ref ctrlindex, true, false);
            // "S" adds customer columns, and every other flag value adds vendor columns at the
            // same positions.
            if (ReportFlag == "S")
            {
                //----Customer Columns
                AddCustomerColumns(ref ctrlindex, true, true, false);
            }
            else
            {
                //----Vendor Columns
                AddVendorColumns(ref ctrlindex, true, true, false);
            }
            // The registration and licence fields follow the party columns and all use width 30
            // with the same flags.
            AddStringColumn("TinNo", "TinNo", 30, false, false, ctrlindex++, DBNull.Value, false);
            AddStringColumn("Licence2", "Licence2", 30, false, false, ctrlindex++, DBNull.Value, false);
            AddStringColumn("Licence3", "Licence3", 30, false, false, ctrlindex++, DBNull.Value, false);
            AddStringColumn("Licence4", "Licence4", 30, false, false, ctrlindex++, DBNull.Value, false);
            AddStringColumn("Licence5", "Licence5", 30, false, false, ctrlindex++, DBNull.Value, false);
            AddLotColumns(ref ctrlindex, true, false);
            AddProductColumns(ref ctrlindex, true, false);
            AddTaxColumns(ref ctrlindex);
            //-----Stock Column-----------
            AddStockColumns(ref ctrlindex, true, true);
            // These rate, stock, contact and referrer columns take the positions after the stock
            // group, using the flag pattern true, true instead of the false, false used above.
            AddStringColumn("Account", "Account", 30, true, true, ctrlindex++, DBNull.Value, false);
            AddAmountColumn("CostRateValue", "CostRateValue", 18, true, true, ctrlindex++, true, true, 'y', false);
            AddQtyColumn("CurStock", "CurStock", 10, true, true, ctrlindex++, true, true, 'y', false);
            AddAmountColumn("DistributionRateValue", "DistributionRateValue", 18, true, true, ctrlindex++, true, true, 'y', false);
            AddStringColumn("Mobile", "Mobile", 10, true, true, ctrlindex++, DBNull.Value, false);
            AddAmountColumn("MRPRateValue", "MRPRateValue", 15, true, true, ctrlindex++, true, true, 'y', false);
            AddStringColumn("MRPSaleRateUnitDesc", "MRPSaleRateUnitDesc", 18, true, true, ctrlindex++, DBNull.Value, false);
            AddStringColumn("Phone", "Phone", 10, true, true, ctrlindex++, DBNull.Value, false);
            AddStringColumn("PurchaseRateUnitDesc", "PurchaseRateUnitDesc", 18, true, true, ctrlindex++, DBNull.Value, false);
            AddAmountColumn("PurchaseRateValue", "PurchaseRateValue", 18, true, true, ctrlindex++, true, true, 'y', false);
            AddAmountColumn("SaleRateValue", "SaleRateValue", 15, true, true, ctrlindex++, true, true, 'y', false);
            AddAmountColumn("TradeRateValue", "TradeRateValue", 15, true, true, ctrlindex++, true, true, 'y', false);
            AddAmountColumn("ValRateAmount", "ValRateAmount", 15, true, true, ctrlindex++, true, true, 'y', false);
            AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 15, true, true, ctrlindex++, DBNull.Value, false);
            AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 15, true, true, ctrlindex++, DBNull.Value, false);
            AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 15, true, true, ctrlindex++, DBNull.Value, false);
            AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 15, true, true, ctrlindex++, DBNull.Value, false);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "", 0, 0, true, null, 0);
            // The report type control defaults to 'S'; blViewData later passes this value through
            // as RptType.
            AddParam("cboReportType", "cboReportType", typeof(char), "rtabHome", "rgb1", 2, 12, "", 0, 100, true, 'S', 0);
            if (ReportFlag == "S")
            {
                // For sales, the transaction type defaults to "SINV" and a customer filter is
                // offered; the purchase branch below defaults to "PINV" with a vendor filter
                // instead.
                AddParam("cboTranType", "cboTranTypeSalesDtl", typeof(string), "rtabHome", "rgb1", 3, 2, "", 0, 100, true, "SINV", 0);
                AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 7, 9, "Customer", 0, 100, true, DBNull.Value, 0);
            }
            else
            {
                AddParam("cboTranType", "cboTranTypePurchaseDtl", typeof(string), "rtabHome", "rgb1", 3, 2, "", 0, 100, true, "PINV", 0);
                AddParam("Vendor", "btnVendorFilter", typeof(string), "rtabHome", "rgb2", 7, 9, "Customer", 0, 100, true, DBNull.Value, 0);
            }
            AddParam("btnSeriesFilter", "btnSeriesFilter", typeof(string), "rtabHome", "rgb1", 4, 11, "Series", 0, 100, true, DBNull.Value, 0);
            AddParam("btnProductFilter", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 5, 7, "Product", 0, 100, true, DBNull.Value, 0);
            AddParam("btnSalesPersonFilter", "btnSalesPersonFilter", typeof(string), "rtabHome", "rgb2", 6, 10, "Sales Person", 0, 100, true, DBNull.Value, 0);

            // 18 equals the number of names blViewData sends to the procedure.
            ParamCount = 18;
            ColumnStrPos = 13;
            OrderByStrPos = 14;
        }
    }
}
