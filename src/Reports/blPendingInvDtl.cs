/*
 * Lists pending invoices in a date range for sales or purchases, filtered by party, using
 * uspPendingInvoiceDtlGet. blViewData picks the transaction type and the party filter from the
 * sale option, and takes the location from the current system definition. SetColumnList describes
 * four result columns, and SetParamList defines five filter controls on the home tab.
 */
using System;

using System.Data;

namespace BL.Reports
{
    internal class blPendingInvDtl : blReports
    {
        public blPendingInvDtl() 
        {
            GetDataSP = "uspPendingInvoiceDtlGet";
        }

        public blPendingInvDtl(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspPendingInvoiceDtlGet";
        }

        /// <summary>
        /// Only optSale is read. When it is true the type is S and CustomerFilter is sent;
        /// otherwise the type is P and VendorFilter is sent, whatever optPurchase holds. With both
        /// options false, the report still runs as a purchase.
        /// </summary>
        public DataSet blViewData(System.DateTime FromDate, System.DateTime ToDate, bool optSale, bool optPurchase, DataTable CustomerFilter, DataTable VendorFilter)
        {
            char TrnType;
            DataTable PartyFilter;
            if (optSale == true)
            {
                TrnType = 'S';
                PartyFilter = CustomerFilter;
            }
            else
            {
                TrnType = 'P';
                PartyFilter = VendorFilter;
            }
            string[] objParamName = { "FromDate", "ToDate", "TrnType", "PartyFilter", "LocationFilter" };
            // LocationFilter comes from the user's location in objSystemDef rather than from an
            // argument, so the caller has no say over it.
            object[] objParamValue = { FromDate, ToDate, TrnType, PartyFilter, objSystemDef.UserLocationID };
            return blGetReportData(objParamName, objParamValue);

        }

        public override void SetColumnList(string ReportFlag)
        {
            int i = 0;
            base.SetColumnList(ReportFlag);
            AddStringColumn("Party", "Party", 40, true, true, i++, 'x');
            AddStringColumn("Invoice No.", "Invoice No.", 15, true, true, i++, DBNull.Value);
            AddDateColumn("Invoice Date", "Invoice Date", 15, true, true, i++, DBNull.Value);
            AddAmountColumn("Invoice Amount", "Invoice Amount", 18, true, true, i++, true, true, 'y');
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // Every control is placed on the rtabHome tab, whatever ReportFlag is passed in. The
            // sale option defaults to true and the purchase option to false.
            AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 100, true, null, 0);
            AddParam("optSale", "RadioButton", typeof(bool), "rtabHome", "rgb1", 2, 2, "Sale", 100, 100, true, true, 0);
            AddParam("optPurchase", "RadioButton", typeof(bool), "rtabHome", "rgb1", 3, 3, "Purchase", 100, 100, true, false, 0);
            AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 4, 4, "Customer", 0, 100, true, null, 0);
            AddParam("Vendor", "btnVendorFilter", typeof(string), "rtabHome", "rgb2", 5, 5, "Vendor", 0, 100, true, null, 0);
            ParamCount = 6;
        }
    }
}
