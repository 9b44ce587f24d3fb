/*
 * Builds a vendor order-verification report that sets purchase-order quantities beside received
 * quantities, and can send the grid back to clear orders. Both constructors set the data procedure
 * name in GetDataSP. blViewData pairs argument names with values and hands them to
 * blGetReportData. blClearOrder posts a DataSet, a clear flag and the current user's ID to a
 * separate procedure. SetColumnList and SetParamList run the base setup first and then add this
 * report's columns and panel controls.
 */
using System;
using System.Data;
using SystemClass;
using BrironexDataControls;

namespace BL.Reports
{
    class blOrderVerificationVendor : blReports
    {

        public blOrderVerificationVendor()
        {
            GetDataSP = "uspOrdReciveInfo";
        }

        public blOrderVerificationVendor(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspOrdReciveInfo";
        }

        /// <summary>
        /// Builds two parallel arrays: names in args and values in argVal. They must stay the same
        /// length and in the same order, because each name is matched with the value at the same
        /// index. For example, index 5 pairs "IsEqualOrder" with the IsEqualOrder flag, and index 8
        /// pairs "IsPendingOrder" with IsPendingOrder.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate, DataTable strFilterProduct, DataTable LocationFilter,
                                        DataTable strFilterSeries, DataTable strVendorFilter,
                                        bool IsEqualOrder, bool IsMoreReceive, bool IsLessReceive, bool IsPendingOrder)
        {
            string[] args = { "fromDate", "toDate", "ProductFilter", "SeriesFilter", "VendorFilter", "IsEqualOrder", "IsMoreReceive", "IsLessReceive", "IsPendingOrder" };
            object[] argVal = { fromDate, toDate, strFilterProduct, strFilterSeries, strVendorFilter, IsEqualOrder, IsMoreReceive, IsLessReceive, IsPendingOrder };
            return blGetReportData(args, argVal);
        }

        /// <summary>
        /// Define Column for Report
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            // iCols is the running grid position. Each iCols++ gives the current value to the
            // column and then moves on, so Select gets 0, EntryNo 1, Purchase Order Date 2, RefNo
            // 3 and RefDate 4.
            int iCols = 0;

            base.SetColumnList(ReportFlag);
            AddColumn("Select", "Select", 10, true, true, DBNull.Value, typeof(bool), iCols++, false, false, DBNull.Value, false);
            AddStringColumn("EntryNo", "Order No", 18, true, true, iCols++, 'x', false);
            AddDateColumn("Purchase Order Date", "Date", 10, true, true, iCols++, DBNull.Value, false);
            AddStringColumn("RefNo", "Ref. No.", 20, false, false, iCols++, DBNull.Value, false);
            AddDateColumn("RefDate", "Ref. Date", 10, false, false, iCols++, DBNull.Value, false);
            // The vendor and product helpers take iCols by reference and advance it for each
            // column they add. GroupName and everything after it continue from wherever they stop,
            // so reordering these calls shifts every later position.
            AddVendorColumns(ref iCols, true, true, false);
            AddProductColumns(ref iCols, true, false);
            AddStringColumn("GroupName", "GroupName", 18, false, false, iCols++, DBNull.Value, false);
            AddStringColumn("MfgGroupName", "MfgGroupName", 18, false, false, iCols++, DBNull.Value, false);
            AddStringColumn("GroupAlias", "GroupAlias", 18, false, false, iCols++, DBNull.Value, false);
            AddStringColumn("MfgGroupAlias", "MfgGroupAlias", 18, false, false, iCols++, DBNull.Value, false);
            AddStringColumn("Batch", "Batch", 15, true, true, iCols++, DBNull.Value, false);
            AddStringColumn("Color", "Color", 15, true, true, iCols++, DBNull.Value, false);
            AddQtyColumn("OrderQty1", "Order", 15, true, true, iCols++, false, false, 'y', false);
            AddQtyColumn("RecievedQty1", "Receive", 15, true, true, iCols++, false, false, 'y', false);
            AddStringColumn("Unit1(Conversion)Unit2", "Unit1(Conversion)Unit2", 20, true, true, iCols++, DBNull.Value, false);
            // "Add/Less" and "AddLess" are separate column keys: the first is added with both
            // display flags true, the second with both false.
            AddAmountColumn("Add/Less", "Add/Less", 18, true, true, iCols++, false, false, 'y', false);
            AddAmountColumn("AddLess", "AddLess", 18, false, false, iCols++, false, false, 'y', false);
            AddQtyColumn("CurStockSellLoose", "Current Stock(SellLoose)", 12, false, false, iCols++, false, false, DBNull.Value, false);
            AddQtyColumn("CurStockUnit1", "Current Stock(Unit1)", 12, false, false, iCols++, false, false, DBNull.Value, false);
            AddQtyColumn("CurStockUnit2", "Current Stock(Unit2)", 12, false, false, iCols++, false, false, DBNull.Value, false);
            AddQtyColumn("CurStockUnit", "Current Stock Unit", 12, false, false, iCols++, false, false, DBNull.Value, false);
            AddIDColumn("FKID", "FKID", 18, false, false, iCols++, false);
            AddIDColumn("FKSeriesID", "FKSeriesID", 18, false, false, iCols++, false);
            AddColumn("SrNo", "SrNo", 15, false, false, DBNull.Value, typeof(long), iCols++, false, false, DBNull.Value, false);
            AddStringColumn("Status", "Status", 100, true, true, iCols++, DBNull.Value, false);
            AddRateColumn("MRP", "MRP", 15, true, true, iCols++, false, false, 'y', false);
            AddRateColumn("Rate", "Rate", 15, true, true, iCols++, false, false, 'y', false);
            AddRateColumn("SaleRate", "SaleRate", 15, true, true, iCols++, false, false, 'y', false);
            AddRateColumn("PurchaseRate", "PurchaseRate", 15, true, true, iCols++, false, false, 'y', false);
            AddRateColumn("CostRate", "CostRate", 15, true, true, iCols++, false, false, 'y', false);
            AddRateColumn("TradeRate", "TradeRate", 15, true, true, iCols++, false, false, 'y', false);
            AddRateColumn("DistributionRate", "DistributionRate", 15, true, true, iCols++, false, false, 'y', false);
            // GrossAmt and TaxableAmt pass true as the first of the trailing flags, while every
            // other amount and rate column here passes false.
            AddAmountColumn("GrossAmt", "GrossAmt", 18, true, true, iCols++, true, false, 'y', false);
            AddAmountColumn("TaxableAmt", "TaxableAmt", 18, true, true, iCols++, true, false, 'y', false);
            AddStringColumn("InvoiceNo", "Invoice No", 10, true, true, iCols++, DBNull.Value, false);
            AddDateColumn("InvoiceDate", "Invoice Date", 12, true, true, iCols++, DBNull.Value, false);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // The date range has an empty group and order 1. The four checkboxes share group
            // "rgb1" with orders 2 to 5, and the three filter buttons share "rgb2" with orders 6
            // to 8. The checkbox captions line up with blViewData's IsEqualOrder, IsMoreReceive,
            // IsLessReceive and IsPendingOrder arguments.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true, null, 0);
            AddParam("EqualToOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 6, "Delivered Equal To Ordered", 215, 10, true, null, 0);
            AddParam("MoreThanOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 7, "Delivered More Than Ordered", 215, 10, true, null, 0);
            AddParam("LessThanOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 4, 8, "Delivered Less Than Ordered", 215, 10, true, null, 0);
            AddParam("PendingOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 5, 9, "Pending Order", 215, 10, true, null, 0);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 6, 2, "Product", 80, 80, true, null, 0);
            AddParam("Vendor", "btnVendorFilter", typeof(string), "rtabHome", "rgb2", 7, 5, "Vendor", 80, 80, true, null, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 8, 4, "Series", 80, 80, true, null, 0);
            ParamCount = 10;
        }

        /// <summary>
        /// Sends the whole report DataSet to uspPurOrdClear through SetAddDataXML, on the report's
        /// own connection string. The clear flag and objSystemDef.UserID go with it as named
        /// arguments, paired by index as in blViewData.
        /// </summary>
        public Boolean blClearOrder(DataSet dsReport, char ClearFlag)
        {
            string[] args = { "ClearFlag", "FKUserID" };
            object[] argVal = { ClearFlag, objSystemDef.UserID };
            GlobalConnection.SetAddDataXML("uspPurOrdClear", dsReport, args, argVal, ConnectionString);
            // True is returned whenever SetAddDataXML returns; its outcome is not checked, so this
            // value does not tell the caller whether any order was cleared.
            return true;
        }
    }
}
