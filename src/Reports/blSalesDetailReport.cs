/*
 * Builds the sales bill detail report. blViewData picks one of two stored procedures depending on
 * whether returns are included and fetches the main tables through blGetReportData. It then runs
 * SetBHCRAttrColumn on that result and appends a table named RemInv, which comes from a separate
 * procedure. SetColumnList lays out grid columns whose positions depend on the characters of the
 * report flag. SetParamList declares the duration, day/user option, return, series-wise and series
 * filter controls. GetDataSP is state shared with the base class, and it must be set before each
 * blGetReportData call.
 */
using System;
using System.Data;
using BrironexDataControls.TextBox;
using BrironexDataControls;
using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    class blSalesDetailReport : blReports
    {
        /// <summary>
        /// The parameterless constructor clears GetDataSP; blViewData assigns a real procedure name
        /// before any fetch.
        /// </summary>
        public blSalesDetailReport()
        {
            GetDataSP = "";
        }
        public blSalesDetailReport(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        public DataSet blViewData(DateTime fromDate, DateTime toDate, bool IsDateWise, bool UserWise, bool IsIncludeRtn, bool SeriesWiseTotal, DataTable SeriesFilter)
        {
            // GetDataSP must be assigned before blGetReportData runs, so this choice decides which
            // procedure produces the main tables; for example, IsIncludeRtn = true selects
            // uspMisSalesBillRptIncSalesRtn.
            if (!IsIncludeRtn)
            {
                GetDataSP = "uspMisSalesBillRpt";
            }
            else
            {
                GetDataSP = "uspMisSalesBillRptIncSalesRtn";
            }
            DataSet ds;
            // Names and values are paired by position, so both arrays must keep the same order;
            // IsDateWise is sent under the parameter name RptType.
            ds = blGetReportData(new string[] { "fromDate", "toDate", "RptType", "SeriesWiseTotal", "SeriesFilter" }, new object[] { fromDate, toDate, IsDateWise, SeriesWiseTotal, SeriesFilter });
            SetBHCRAttrColumn(ds);
            // The remaining-invoice table is fetched with only toDate, not fromDate, plus the same
            // return flag and series filter. It goes straight through GlobalConnection rather than
            // blGetReportData, so GetDataSP is left unchanged.
            DataTable dtremUserInv = GlobalConnection.GetDataTable("uspRemInvRtnCountSalesBillRpt",
                    new string[] { "toDate", "IsIncludeRtn", "SeriesFilter" },
                    new object[] { toDate, IsIncludeRtn, SeriesFilter }, ConnectionString);
            // The table is named RemInv so it can be looked up by name in the returned DataSet; it
            // is added after SetBHCRAttrColumn, so that call only sees the main tables.
            dtremUserInv.TableName = "RemInv";
            ds.Tables.Add(dtremUserInv);
            return ds;
        }
        public override void SetColumnList(string ReportFlag)
        {
            // i is the running column position: each Add call takes i++, so the optional leading
            // columns shift every later column right. Example: flag "SR" puts Series at 0,
            // TransactionForGroupID at 1 and CreatedBy at 2; a flag whose first character is not
            // 'S' and whose second is not 'R' puts CreatedBy at 0.
            int i = 0;
            base.SetColumnList(ReportFlag);
            if (ReportFlag.StartsWith("S"))//Series Wise
            {
                AddStringColumn("Series", "Series", 10, true, true, i++, DBNull.Value, false);
            }
            // ReportFlag needs at least two characters here, because Substring(1, 1) throws
            // ArgumentOutOfRangeException on a shorter string.
            if (ReportFlag.Substring(1, 1) == "R")//Detail/Summary
            {
                AddStringColumn("TransactionForGroupID", "Transaction", 25, true, true, i++, 'x', false);
            }
            
            AddStringColumn("CreatedBy", "Created By", 30, false, false, i++, DBNull.Value, false);
            AddStringColumn("User", "User", 18, false, false, i++, DBNull.Value, false);
            AddStringColumn("Transaction", "Transaction", 18, false, false, i++, DBNull.Value, true);
            AddStringColumn("Bill No.", "Bill No.", 18, true, true, i++, DBNull.Value, true);
            AddDateColumn("EntryDate", "Date", 10, true, true, i++, DBNull.Value, false);
            AddStringColumn("Customer", "Customer", 20, true, true, i++, 'x', false);
            AddStringColumn("Alias", "Alias", 10, false, false, i++, DBNull.Value, false);
            AddStringColumn("Address", "Address", 10, false, false, i++, DBNull.Value, false);
            AddStringColumn("Phone", "Phone", 10, false, false, i++, DBNull.Value, false);
            AddStringColumn("Mobile", "Mobile", 10, false, false, i++, DBNull.Value, false);
            AddStringColumn("Fax", "Fax", 10, false, false, i++, DBNull.Value, false);
            AddStringColumn("Email", "Email", 10, false, false, i++, DBNull.Value, false);
            AddStringColumn("Website", "Website", 10, false, false, i++, DBNull.Value, false);
            AddDateColumn("DOB", "DOB", 10, false, false, i++, DBNull.Value, false);
            AddDateColumn("DOW", "DOW", 10, false, false, i++, DBNull.Value, false);
            AddStringColumn("Region", "Region", 10, false, false, i++, 'x', false);
            AddStringColumn("Area", "Area", 10, false, false, i++, 'x', false);
            AddStringColumn("Station", "Station", 10, false, false, i++, 'x', false);
            AddStringColumn("Locality", "Locality", 10, false, false, i++, 'x', false);
            AddStringColumn("Carrier", "Carrier", 30, false, false, i++, DBNull.Value, false);
            AddStringColumn("CustCarrier", "Carrier(customer)", 50, false, false, i++, DBNull.Value, false);
            AddAmountColumn("Received Amount", "Received Amount", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("Credit Amount", "Credit Amount", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("Cheque Amount", "Cheque Amount", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("Card Amount", "Card Amount", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("Net Amount", "Net Amount", 18, true, true, i++, true, true, 'y', false);
            AddIDColumn("UserID", "UserID", 10, false, false, i++, false);
            AddIDColumn("FKSeriesID", "FKSeriesID", 100, false, false, i++, true);
            AddIDColumn("ID", "ID", 10, false, false, i++, true);
            // EntryNo is declared through the general AddColumn with an explicit Int64 type rather
            // than one of the typed helpers.
            AddColumn("EntryNo", "EntryNo", 10, false, false, DBNull.Value, typeof(Int64), i++, false, false, DBNull.Value, false);
            AddStringColumn("RefNo", "RefNo", 18, true, true, i++, DBNull.Value, false);
            AddStringColumn("RefDate", "RefDate", 18, true, true, i++, DBNull.Value, false);
            AddStringColumn("Remarks", "Remarks", 25, true, true, i++, DBNull.Value, false);
            AddMultiColumn("CreditCardDetail", "Credit Card Detail", 25, false, false, i++, false, false, false);
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The date range defaults to the current time. Day Wise and User Wise share group
            // rgb1, with Day Wise on by default. Include Return and Series Wise share rgb2 and
            // both start off.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Duration", 100, 100, true, DateTime.Now);
            AddParam("OptDayWise", "RadioButton", typeof(bool), "rtabHome", "rgb1", 2, 2, "Day Wise", 150, 50, true, true);
            AddParam("OptUserWise", "RadioButton", typeof(bool), "rtabHome", "rgb1", 3, 3, "User Wise", 150, 50, true, false);
            AddParam("IncludeReturn", "CheckBox", typeof(bool), "rtabHome", "rgb2", 4, 4, "Include Return", 100, 100, true, false);
            AddParam("SeriesWise", "CheckBox", typeof(bool), "rtabHome", "rgb2", 5, 5, "Series Wise", 100, 100, true, false);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb3", 6, 6, "Series", 100, 100, true, null);
            ParamCount = 7;
        }
    }
}
