/*
 * Builds the purchase bill report. blViewData picks a procedure that includes or leaves out
 * purchase returns and fetches its tables through blGetReportData. It then runs a second procedure
 * directly on the connection and appends that table under the name RemInv. SetColumnList reads a
 * two-character ReportFlag to put optional series and grouping columns ahead of the fixed bill
 * columns. SetParamList declares the filter inputs.
 */
using System;
using System.Data;

namespace BL.Reports
{
    class blPurchaseDetailReport : blReports
    {
        public blPurchaseDetailReport()
        {
            GetDataSP = "";
        }
        public blPurchaseDetailReport(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            :
            base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        public DataSet blViewData(DateTime fromDate, DateTime toDate,
            Boolean IsDateWise, Boolean UserWise, Boolean IsIncludeRtn, Boolean SeriesWiseTotal, DataTable SeriesFilter)
        {
            DataSet dsPurchaseBill = new DataSet();
            // IsIncludeRtn alone decides the procedure; the same flag is passed again to the
            // second query below.
            if (IsIncludeRtn == false)
            {
                GetDataSP = "uspMisPurchaseBillRpt";
            }
            else
            {
                GetDataSP = "uspMisPurchaseBillRptIncPurchaseRtn";
            }
            // IsDateWise is sent under the parameter name RptType. Names and values are paired by
            // index, so the two arrays must stay in step.
            string[] ParamName ={ "fromDate", "toDate", "RptType", "SeriesWiseTotal", "SeriesFilter" };
            object[] value ={ fromDate, toDate, IsDateWise, SeriesWiseTotal, SeriesFilter };
            dsPurchaseBill = blGetReportData(ParamName, value);

            //to get count of purchase bill and purchase return
            string[] ParamName1 ={ "toDate", "IsIncludeRtn", "SeriesFilter" };
            object[] value1 ={ toDate, IsIncludeRtn, SeriesFilter };
            // This query takes only toDate, not fromDate, along with the return flag and series
            // filter. It runs through GlobalConnection with this object's ConnectionString,
            // independent of GetDataSP.
            DataTable dtRemInvCountPurchaseBill = SystemClass.GlobalConnection.GetDataTable("uspRemInvRtnCountPurchaseBillRpt", ParamName1, value1, ConnectionString);
            // Naming the table lets callers reach it as Tables["RemInv"] however many tables the
            // first procedure returned. Tables.Add throws if the set already holds a table with
            // that name.
            dtRemInvCountPurchaseBill.TableName = "RemInv";
            dsPurchaseBill.Tables.Add(dtRemInvCountPurchaseBill);

            return dsPurchaseBill;
        }
        public override void SetColumnList(string ReportFlag)
        {
            int ColumnSeq = 0;
            base.SetColumnList(ReportFlag);
            // ReportFlag must have at least two characters: the first is checked for S and the
            // second, read by Substring(1, 1), for R. A shorter flag makes Substring throw.
            // Example: "SR" puts Series at 0 and TransactionForGroupID at 1, so Transaction lands
            // at 2; with neither letter, Transaction is at 0.
            if (ReportFlag.StartsWith("S"))
            {
                AddStringColumn("Series", "Series", 10, true, true, ColumnSeq++);
            }
            if (ReportFlag.Substring(1, 1) == "R")
            {
                AddStringColumn("TransactionForGroupID", "Transaction", 25, true, true, ColumnSeq++, 'x');
            }
            AddStringColumn("Transaction", "Transaction", 10, false, false, ColumnSeq++, DBNull.Value, true);
            AddStringColumn("Bill No.", "Bill No.", 18, true, true, ColumnSeq++, DBNull.Value, true);
            AddDateColumn("EntryDate", "Date", 18, true, true, ColumnSeq++);
            AddStringColumn("Vendor", "Vendor", 25, true, true, ColumnSeq++, 'x');
            AddStringColumn("Alias", "Alias", 10, false, false, ColumnSeq++);
            AddStringColumn("Address", "Address", 10, false, false, ColumnSeq++);
            AddStringColumn("Phone", "Phone", 10, false, false, ColumnSeq++);
            AddStringColumn("Mobile", "Mobile", 10, false, false, ColumnSeq++);
            AddStringColumn("Fax", "Fax", 10, false, false, ColumnSeq++);
            AddStringColumn("Email", "Email", 10, false, false, ColumnSeq++);
            AddStringColumn("Website", "Website", 10, false, false, ColumnSeq++);
            AddDateColumn("DOB", "DOB", 10, false, false, ColumnSeq++, DBNull.Value, false);
            AddDateColumn("DOW", "DOW", 10, false, false, ColumnSeq++, DBNull.Value, false);
            AddStringColumn("Station", "Station", 10, false, false, ColumnSeq++);
            AddStringColumn("Region", "Region", 10, false, false, ColumnSeq++);
            AddStringColumn("Area", "Area", 10, false, false, ColumnSeq++);
            AddStringColumn("Locality", "Locality", 10, false, false, ColumnSeq++);
            AddStringColumn("Carrier", "Carrier", 30, false, false, ColumnSeq++);
            AddStringColumn("VendCarrier", "Carrier(Vendor)", 50, false, false, ColumnSeq++);
            AddAmountColumn("Cash Amount", "Cash Amount", 18, true, true, ColumnSeq++);
            AddAmountColumn("Credit Amount", "Credit Amount", 18, true, true, ColumnSeq++);
            AddAmountColumn("Cheque Amount", "Cheque Amount", 18, true, true, ColumnSeq++);
            AddAmountColumn("Card Amount", "Card Amount", 18, true, true, ColumnSeq++);
            AddAmountColumn("Net Amount", "Net Amount", 18, true, true, ColumnSeq++);
            AddIDColumn("UserID", "UserID", 10, false, false, ColumnSeq++, false);
            AddStringColumn("User", "User", 10, false, false, ColumnSeq++);
            AddStringColumn("CreatedBy", "CreatedBy", 10, false, false, ColumnSeq++);
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColumnSeq++, true);
            AddIDColumn("ID", "ID", 10, false, false, ColumnSeq++, true);
            AddStringColumn("EntryNo", "EntryNo", 10, false, false, ColumnSeq++, DBNull.Value, false);
            AddStringColumn("Remarks", "Remarks", 20, true, true, ColumnSeq++);
        }
        /// <summary>
        /// Declares the filter inputs after the base ones. Day Wise and User Wise share the group
        /// name rgb1, and the two check boxes share rgb2.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Duration", 100, 100, true, DateTime.Now);
            AddParam("OptDayWise", "RadioButton", typeof(bool), "rtabHome", "rgb1", 2, 2, "Day Wise", 150, 50, true, true);
            AddParam("OptUserWise", "RadioButton", typeof(bool), "rtabHome", "rgb1", 3, 3, "User Wise", 150, 50, true, false);
            AddParam("IncludeReturn", "CheckBox", typeof(bool), "rtabHome", "rgb2", 4, 4, "Include Return", 100, 100, true, true);
            AddParam("SeriesWise", "CheckBox", typeof(bool), "rtabHome", "rgb2", 5, 5, "Series Wise", 100, 100, true, false);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb3", 6, 6, "Series", 100, 100, true, null);
            ParamCount = 7;
        }
    }
}
