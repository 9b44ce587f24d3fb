/*
 * Drives an order verification report that sets ordered against received quantities, using
 * uspSalesOrdReciveInfo as GetDataSP. blViewData sends a date range, filter tables and five bool
 * switches to blGetReportData. SetColumnList defines a wide grid whose first column is a bool
 * Select, and SetParamList declares the matching date, checkbox and filter inputs. blClearOrder
 * posts a report DataSet to uspSalesOrdClear with a flag and the current user.
 */
using System;
using System.Data;
using SystemClass;


namespace BL.Reports
{
    class blOrderVerification : blReports
    {
        #region Declaration
        #endregion

        #region Constructor
        public blOrderVerification()
        {
            GetDataSP = "uspSalesOrdReciveInfo";
        }

        public blOrderVerification(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspSalesOrdReciveInfo";
        }
        #endregion

        #region ViewData
        public DataSet blViewData(DateTime fromDate, DateTime toDate, DataTable strFilterProduct, DataTable LocationFilter, DataTable strFilterSeries, 
            DataTable strVendorFilter,bool IsEqualOrder,bool IsMoreReceive,bool IsLessReceive,bool IsPendingOrder,bool IsFullyPendingOrder)
        {
            // The ten names and ten values pair by index: the two dates, three filter tables, then
            // five switches. In SetParamList those switches are labelled delivered equal to, more
            // than and less than ordered, pending items, and fully pending order.
            string[] ParaList = { "fromDate", "toDate", "ProductFilter", "SeriesFilter", "VendorFilter", 
                 "IsEqualOrder", "IsMoreReceive", "IsLessReceive", "IsPendingOrder", "IsFullyPendingOrder" };
            object[] ValueList = { fromDate, toDate, strFilterProduct, strFilterSeries, strVendorFilter,    
                 IsEqualOrder, IsMoreReceive , IsLessReceive,IsPendingOrder , IsFullyPendingOrder};

            return base.blGetReportData(ParaList, ValueList);
        }
        #endregion

        #region SetColumnList
        public override void SetColumnList(string ReportFlag)
        {
            int i = 0;
            base.SetColumnList(ReportFlag);
            AddColumn("Select", "Select", 10, true, true, DBNull.Value, typeof(bool), i++, false, false);
            AddStringColumn("EntryNo", "Order No", 18, true, true, i++, 'x', false);
            AddDateColumn("Sales Order Date", "Date", 10, true, true, i++, false);
            AddStringColumn("AdvRcptNo", "Receipt No", 12, false, false, i++, 'x', true);
            AddAmountColumn("AdvRcptAmt", "Advance Receipt Amt", 20, false, true, i++, false, false);
            AddStringColumn("RefNo", "Ref. No.", 20, false, false, i++, false);
            AddDateColumn("RefDate", "Ref. Date", 10, false, false, i++, false);

            // Columns are numbered by i++ in call order. AddCustomerColumns and AddProductColumns
            // take i by ref and advance it past the columns they add, so every column after them
            // gets the next free index.
            AddCustomerColumns(ref i, true, true, false);

            AddProductColumns(ref i, true, false);

            AddStringColumn("GroupName", "GroupName", 18, false, false, i++, false);
            AddStringColumn("MfgGroupName", "MfgGroupName", 18, false, false, i++, false);
            AddStringColumn("GroupAlias", "GroupAlias", 18, false, false, i++, false);
            AddStringColumn("MfgGroupAlias", "MfgGroupAlias", 18, false, false, i++, false);
            AddStringColumn("Batch", "Batch", 15, true, true, i++, false);
            AddStringColumn("Color", "Color", 15, true, true, i++, false);
            AddQtyColumn("OrderQty1", "Order", 15, true, true, i++, false, false);
            AddQtyColumn("RecievedQty1", "Receive", 15, true, true, i++, false, false);
            AddStringColumn("Unit1(Conversion)Unit2", "Unit1(Conversion)Unit2", 20, true, true, i++, false);
            AddAmountColumn("Add/Less", "Add/Less", 18, true, true, i++, false, false);
            AddAmountColumn("AddLess", "AddLess", 18, false, false, i++, false, false);
            // The four current-stock columns use the AddQtyColumn overload with an extra
            // DBNull.Value argument, unlike the Order and Receive columns.
            AddQtyColumn("CurStockSellLoose", "Current Stock(SellLoose)", 12, false, false, i++, false, false, DBNull.Value);
            AddQtyColumn("CurStockUnit1", "Current Stock(Unit1)", 12, false, false, i++, false, false, DBNull.Value);
            AddQtyColumn("CurStockUnit2", "Current Stock(Unit2)", 12, false, false, i++, false, false, DBNull.Value);
            AddQtyColumn("CurStockUnit", "Current Stock Unit", 12, false, false, i++, false, false, DBNull.Value);
            AddIDColumn("FKID", "FKID", 18, false, false, i++, false);
            AddIDColumn("FKSeriesID", "FKSeriesID", 18, false, false, i++, false);
            AddColumn("SrNo", "SrNo", 15, false, false, DBNull.Value, typeof(long), i++, false, false);
            AddStringColumn("Status", "Status", 100, true, true, i++, false);

            // Rate columns use AddRateColumn instead of AddAmountColumn. GrossAmt and TaxableAmt
            // then pass true, false for the last two flags, unlike the amount columns above.
            AddRateColumn("Rate", "Rate", 15, true, true, i++, false, false);
            AddRateColumn("MRP", "MRP", 15, true, true, i++, false, false);
            AddRateColumn("SaleRate", "SaleRate", 15, true, true, i++, false, false);
            AddRateColumn("PurchaseRate", "PurchaseRate", 15, true, true, i++, false, false);
            AddRateColumn("CostRate", "CostRate", 15, true, true, i++, false, false);
            AddRateColumn("TradeRate", "TradeRate", 15, true, true, i++, false, false);
            AddRateColumn("DistributionRate", "DistributionRate", 15, true, true, i++, false, false);
            AddAmountColumn("GrossAmt", "GrossAmt", 18, true, true, i++, true, false);
            AddAmountColumn("TaxableAmt", "TaxableAmt", 18, true, true, i++, true, false);
            AddStringColumn("ReferBy", "Refer By", 25, false, false, i++, 'x', false);
            AddStringColumn("InvoiceNo", "Invoice No", 10, true, true, i++, false);
            AddDateColumn("InvoiceDate", "Invoice Date", 12, true, true, i++, false);
        }
        #endregion SetColumnList

        #region SetParamList
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            #region ParameterList
            // These AddParam calls omit the trailing bool that other reports pass. The five
            // checkboxes share group rgb1 and the three filter buttons share rgb2.
            base.AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100);

            base.AddParam("EqualToOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 6, "Delivered Equal To Ordered", 215, 10);
            base.AddParam("MoreThanOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 7, "Delivered More Than Ordered", 215, 10);
            base.AddParam("LessThanOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 4, 8, "Delivered Less Than Ordered", 215, 10);
            base.AddParam("PendingOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 5, 9, "Pending Items", 215, 10);
            base.AddParam("FullyPendingOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 6, 10, "Fully Pending Order (Entry)", 215, 10);
            base.AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 7, 2, "Product",80,80);
            base.AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 8, 5, "Customer",80,80);
            base.AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 9, 4, "Series",80,80);

            base.ParamCount = 11;
            #endregion

        }
        #endregion SetParamList

        #region Clear

        /// <summary>
        /// Sends the whole report DataSet to uspSalesOrdClear through SetAddDataXML, with ClearFlag
        /// and the current user's ID; ClearFlag is passed as given, with no check of its value.
        /// </summary>
        public bool blClearOrder(DataSet dsReport,char ClearFlag)
        {
            string[] ParaList ={"ClearFlag","FKUserID"};
            object[] ValueList ={ClearFlag ,objSystemDef.UserID};

            GlobalConnection.SetAddDataXML("uspSalesOrdClear", dsReport, ParaList, ValueList, ConnectionString);

            // The method has no false path: it returns true whenever SetAddDataXML returns
            // normally.
            return true;

        }
        #endregion Clear
    }
}
