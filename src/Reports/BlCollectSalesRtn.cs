/*
 * Builds a sales-return collection report. blViewData calls the stored procedure named in both
 * constructors, then splits a fixed-width text column, PurchaseDtl, into typed vendor and invoice
 * columns using DataColumn expressions. SetColumnList declares the grid columns in display order.
 * SetParamList declares the filter controls whose values become blViewData's arguments. Names and
 * values go to blGetReportData as two arrays matched by position, so a name and its value must
 * always be added, removed or moved together.
 */
using System;
using System.Data;
using SystemClass; using static SystemClass.General; using static SystemClass.Common;


namespace BL.Reports
{
    

    internal class blCollectSalesRtn : blReports
    {
        #region Constructors

        /// <summary>
        /// Only the procedure name is set here; the other overload also passes the connection
        /// string, SystemDef and ReturnTypes to blReports.
        /// </summary>
        public blCollectSalesRtn()
        {
            GetDataSP = "uspCollectSalesRtn";
        }

        public blCollectSalesRtn(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCollectSalesRtn";
        }

        #endregion

        #region CustomFunctions

        /// <summary>
        /// Params[i] names Vals[i]. FKLocationID is fourth in both arrays even though it is the
        /// last method argument. FKUserID is not a caller argument; it comes from
        /// objSystemDef.UserID.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, DataTable ProductFilter, DataTable PartyFilter, DataTable SeriesFilter, bool InclLocTransfer,long FKLocationID)
        {
            var Params = new[] { "FromDate", "ToDate", "ProductFilter", "FKLocationID", "PartyFilter", "SeriesFilter", "InclLocTransfer", "FKUserID" };
            var Vals = new object[] { FromDate, ToDate, ProductFilter, FKLocationID, PartyFilter, SeriesFilter, InclLocTransfer, objSystemDef.UserID };

            // The first returned table must contain a PurchaseDtl column, because assigning an
            // Expression that refers to a missing column throws.
            var Ds =  blGetReportData(Params, Vals);
            // These 24 columns are added empty and get their expressions below. Each slice of text
            // is converted to the column's declared type, so the long, DateTime and decimal
            // columns depend on the procedure writing convertible text into their slots.
            Ds.Tables[0].Columns.Add("Vendor", typeof(string));
            Ds.Tables[0].Columns.Add("FKInvoiceID", typeof(long));
            Ds.Tables[0].Columns.Add("FKInvoiceSrID", typeof(long));
            Ds.Tables[0].Columns.Add("InvoiceDate", typeof(DateTime));
            Ds.Tables[0].Columns.Add("InvoiceNo", typeof(string));
            Ds.Tables[0].Columns.Add("InvoiceSrNo", typeof(long));
            Ds.Tables[0].Columns.Add("FKVendorID", typeof(long));
            Ds.Tables[0].Columns.Add("Alias", typeof(string));
            Ds.Tables[0].Columns.Add("Address", typeof(string));
            Ds.Tables[0].Columns.Add("Phone", typeof(string));
            Ds.Tables[0].Columns.Add("Mobile", typeof(string));
            Ds.Tables[0].Columns.Add("Fax", typeof(string));
            Ds.Tables[0].Columns.Add("EMail", typeof(string));
            Ds.Tables[0].Columns.Add("WebSite", typeof(string));
            Ds.Tables[0].Columns.Add("DOB", typeof(string));
            Ds.Tables[0].Columns.Add("DOW", typeof(string));
            Ds.Tables[0].Columns.Add("Station", typeof(string));
            Ds.Tables[0].Columns.Add("Region", typeof(string));
            Ds.Tables[0].Columns.Add("Area", typeof(string));
            Ds.Tables[0].Columns.Add("Locality", typeof(string));
            Ds.Tables[0].Columns.Add("TradeDisc", typeof(decimal));
            Ds.Tables[0].Columns.Add("SchemeDisc", typeof(decimal));
            Ds.Tables[0].Columns.Add("LotDisc", typeof(decimal));
            Ds.Tables[0].Columns.Add("Scheme", typeof(string));

            // DataColumn Substring takes a 1-based start and a length, so PurchaseDtl is read as
            // fields laid end to end. Vendor is characters 1–80, FKInvoiceID starts at 81 for 18,
            // InvoiceDate at 99 for 12, and so on up to Scheme at 1024 for 50, which ends at
            // character 1073. Each start is the previous start plus its length (81 + 18 = 99), so
            // widening one field shifts every later start. The offsets follow the order of these
            // statements, not the order the columns were added: InvoiceSrNo (111) comes before
            // InvoiceNo (129).
            Ds.Tables[0].Columns["Vendor"].Expression = "Substring(PurchaseDtl,1,80)";
            Ds.Tables[0].Columns["FKInvoiceID"].Expression = "Substring(PurchaseDtl,81,18)";
            Ds.Tables[0].Columns["InvoiceDate"].Expression = "Substring(PurchaseDtl,99,12)";
            Ds.Tables[0].Columns["InvoiceSrNo"].Expression = "Substring(PurchaseDtl,111,18)";
            Ds.Tables[0].Columns["InvoiceNo"].Expression = "Substring(PurchaseDtl,129,40)";
            Ds.Tables[0].Columns["FKVendorID"].Expression = "Substring(PurchaseDtl,169,18)";
            Ds.Tables[0].Columns["FKInvoiceSrID"].Expression = "Substring(PurchaseDtl,187,18)";
            Ds.Tables[0].Columns["Alias"].Expression = "Substring(PurchaseDtl,205,25)";
            Ds.Tables[0].Columns["Address"].Expression = "Substring(PurchaseDtl,230,260)";
            Ds.Tables[0].Columns["Phone"].Expression = "Substring(PurchaseDtl,490,20)";
            Ds.Tables[0].Columns["Mobile"].Expression = "Substring(PurchaseDtl,510,20)";
            Ds.Tables[0].Columns["Fax"].Expression = "Substring(PurchaseDtl,530,20)";
            Ds.Tables[0].Columns["EMail"].Expression = "Substring(PurchaseDtl,550,50)";
            Ds.Tables[0].Columns["WebSite"].Expression = "Substring(PurchaseDtl,600,50)";
            Ds.Tables[0].Columns["DOB"].Expression = "Substring(PurchaseDtl,650,12)";
            Ds.Tables[0].Columns["DOW"].Expression = "Substring(PurchaseDtl,662,12)";
            Ds.Tables[0].Columns["Station"].Expression = "Substring(PurchaseDtl,674,50)";
            Ds.Tables[0].Columns["Region"].Expression = "Substring(PurchaseDtl,724,50)";
            Ds.Tables[0].Columns["Area"].Expression = "Substring(PurchaseDtl,774,50)";
            Ds.Tables[0].Columns["Locality"].Expression = "Substring(PurchaseDtl,824,50)";
            Ds.Tables[0].Columns["TradeDisc"].Expression = "Substring(PurchaseDtl,874,50)";
            Ds.Tables[0].Columns["SchemeDisc"].Expression = "Substring(PurchaseDtl,924,50)";
            Ds.Tables[0].Columns["LotDisc"].Expression = "Substring(PurchaseDtl,974,50)";
            Ds.Tables[0].Columns["Scheme"].Expression = "Substring(PurchaseDtl,1024,50)";
            return Ds;
        }
        /// <summary>
        /// base.SetColumnList runs first, then the columns below are appended. NxtColPos++ hands
        /// out positions 0, 1, 2 and so on, so inserting a line moves every later column one
        /// position along.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int NxtColPos = 0;

            base.SetColumnList(ReportFlag);

            AddColumn("Select", "Select", 10, true, false, DBNull.Value, typeof(bool), NxtColPos++);
            AddIDColumn("FKProdID", "FKProdID",10, false, false, NxtColPos++, false);
            AddStringColumn("NameToDisplay", "NameToDisplay", 20, true, true, NxtColPos++, 'x', true);
            AddStringColumn("ProdAlias", "ProdAlias", 10, false, false, NxtColPos++, DBNull.Value);
            AddStringColumn("Category","Category", 10, false, false, NxtColPos++, 'x');
            AddStringColumn("GroupName", "GroupName",10, false, false, NxtColPos++,  DBNull.Value);
            AddStringColumn("Brand", "Brand",10, false, false, NxtColPos++, 'x');
            AddStringColumn("Strength", "Strength",10, false, false, NxtColPos++,DBNull.Value);
            AddColumn("PKLotID", "Lot No", 10, true, true, DBNull.Value, typeof(long), NxtColPos++);
            AddColumn("BarCode", "BarCode", 20, true, true, DBNull.Value, typeof(long), NxtColPos++);
            AddStringColumn("Manufacturer", "Manufacturer", 10, false, false, NxtColPos++, 'x');
            // Batch and Color take both flag arguments from objSystemDef.ProdBatch and ProdColor,
            // and ExpiryDate takes them from ProdExpiryDt. These columns therefore change with
            // system settings, while the other columns use fixed flags.
            AddStringColumn("Batch", "Batch", 12, objSystemDef.ProdBatch, objSystemDef.ProdBatch, NxtColPos++, DBNull.Value);
            AddStringColumn("Color", "Color", 12, objSystemDef.ProdColor, objSystemDef.ProdColor, NxtColPos++, DBNull.Value);
            AddAmountColumn("MRP", "MRP", 12, true, true, NxtColPos++, false, false, 'y');
            AddAmountColumn("SaleRate", "Sale Rate",18, false, false, NxtColPos++, false, false, 'y');
            AddAmountColumn("TradeRate", "Trade Rate", 18, false, false, NxtColPos++, false, false, 'y');
            AddAmountColumn("DistributionRate", "Distribution Rate", 18, false, false, NxtColPos++, false, false, 'y');
            AddStringColumn("MRPSaleRateUnit", "Sale Rate Unit",10, false, false, NxtColPos++, DBNull.Value);
            AddAmountColumn("PurchaseRate", "Purchase Rate",18, false, false, NxtColPos++, false, false, 'y');
            AddAmountColumn("CostRate", "Cost Rate",18, false, false, NxtColPos++, false, false, 'y');
            AddStringColumn("PurchaseRateUnit", "Purchase Rate Unit",10, false, false, NxtColPos++,DBNull.Value);
            AddDateColumn("ExpiryDate","Expiry Date",10,objSystemDef.ProdExpiryDt, objSystemDef.ProdExpiryDt, NxtColPos++, DBNull.Value);
            AddStringColumn("UniqueID", "UniqueID",10, false, false, NxtColPos++, DBNull.Value);
            AddQtyColumn("Qty", "Qty",12, true, true, NxtColPos++, false, false, 'y');
            AddStringColumn("QtyUnit", "Qty Unit",10, true, true, NxtColPos++, DBNull.Value);
            AddQtyColumn("FreeQty", "Free Qty",12, true, true, NxtColPos++, false, false, 'y');
            AddStringColumn("FreeQtyUnit", "Free Qty Unit",10, true, true, NxtColPos++, DBNull.Value);
            AddQtyColumn("QtyUnit1", "Qty(Unit1)",10, false, false, NxtColPos++, false, false, 'y');
            AddQtyColumn("FreeQtyUnit1", "Free Qty(Unit1)",10, false, false, NxtColPos++, false, false, 'y');
            AddStringColumn("Unit1", "Unit1",10, false, false, NxtColPos++, DBNull.Value);
            AddQtyColumn("QtyUnit2", "Qty(Unit2)",10, false, false, NxtColPos++, false, false, 'y');
            AddQtyColumn("FreeQtyUnit2", "Free Qty(Unit2)",10, false, false, NxtColPos++, false, false, 'y');
            AddStringColumn("Unit2", "Unit2",10, false, false, NxtColPos++, DBNull.Value);
            AddAmountColumn("Rate", "Rate",12, true, true, NxtColPos++, false, false, 'y');
            AddAmountColumn("NetAmount", "Net Amount",15, true, true, NxtColPos++, true, true, 'y');
            AddQtyColumn("CurStock", "Current Stock(Unit1)",12, false, false, NxtColPos++, false, false, DBNull.Value);
        }
        /// <summary>
        /// In each AddParam, the second integer matches the zero-based position of the blViewData
        /// argument it supplies: InclLocTransfer 5, ProductFilter 2, PartyFilter 3, SeriesFilter 4,
        /// with the date range at 0, where FromDate and ToDate begin. Every control goes on the
        /// "rtabHome" tab whatever ReportFlag is passed.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true);
            AddParam("InclLocTransfer", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3,5,"Include Location Transfer", 150, 50, true,true);

            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 4, 2, "Product", 100, 100, true, null, 0);
            AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 5, 3, "Customer", 100, 100, true);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 5, 4, "Series", 100, 100, true);

            // ParamCount matches the seven arguments of blViewData, even though only five controls
            // are added above.
            ParamCount = 7;
        }

        #endregion
    }
}
