/*
 * Drives the interest calculation report on uspInterestCalc. blViewData forwards the date range,
 * location, four filter tables, single account, party and refer-by IDs, rate, basis and flags to
 * blGetReportData. SetColumnList lays out an eighteen-column grid that starts with a Select check
 * column. SetParamList adds eleven controls on the tab named by ReportFlag rather than a fixed tab
 * name.
 */
using System;
using System.Data;
using SystemClass;
using Microsoft.Data.SqlClient;

namespace BL.Reports
{
    class blInterestCalc : blReports
    {
        public blInterestCalc() : base()
        {
            GetDataSP = "uspInterestCalc";
        }

        public blInterestCalc(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspInterestCalc";
        }

        public DataSet blViewData(DateTime FromDate, DateTime ToDate, long LocationID,DataTable dtSeriesFilter,
            DataTable AccFilter, DataTable PartyFilter, DataTable ReferByFilter,
            long FKAccID, long FKPartyID, long FKReferByID, decimal IntRate, string Basisof, bool IsAsOn, long FKUserID, bool IsConsolidated)
        {
            // Fifteen names pair with fifteen values by position. The series table is sent under
            // the name dtFilterSeries, not its argument name. FKUserID comes from the caller
            // rather than from objSystemDef.
            string[] ParaName = { "FromDate", "ToDate", "LocationID", "dtFilterSeries", "AccFilter", "PartyFilter", "ReferByFilter",
                "FKAccID", "FKPartyID", "FKReferByID","IntRate","Basisof", "IsAsOn", "FKUserID", "IsConsolidated" };
            object[] ParaValue = { FromDate, ToDate, LocationID, dtSeriesFilter, AccFilter, PartyFilter,ReferByFilter,
                FKAccID, FKPartyID, FKReferByID,IntRate,Basisof, IsAsOn, FKUserID, IsConsolidated};

            return blGetReportData(ParaName, ParaValue);
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int intCounter = 0;
            // Select is a bool column at position 0 with a null default, where the other columns
            // pass DBNull.Value.
            AddColumn("Select", "Select", 10, true, true, null, typeof(bool), intCounter++);
            // The second argument here is EntryDate rather than the column name. The two
            // debit-note columns below likewise pass a second argument that differs from their
            // column name.
            AddDateColumn("SalesInvDate", "EntryDate", 18, true, true, intCounter++, DBNull.Value);
            AddStringColumn("EntryNo", "EntryNo",15,true,true,intCounter++,DBNull.Value);
            AddStringColumn("TranName", "TranName", 15, true, true, intCounter++, DBNull.Value);
            AddStringColumn("Customer", "Customer",20,true,true, intCounter++, DBNull.Value);
            AddStringColumn("Account", "Account", 20, true, true, intCounter++, DBNull.Value);
            AddStringColumn("ReferBy", "ReferBy", 20, true, true, intCounter++, DBNull.Value);
            AddDateColumn("ReceiptDate", "ReceiptDate", 18, true, true, intCounter++, DBNull.Value);
            AddAmountColumn("DueAmt", "DueAmt",12,true,true, intCounter++, true,true,'y');
            AddAmountColumn("DueBalance", "DueBalance",12,true,true, intCounter++, true, true,'y');
            AddAmountColumn("AdjAmt", "AdjAmt",12,true,true, intCounter++, true,true,'y');
            AddQtyColumn("NoOfDays", "NoOfDays",10,true,true, intCounter++, true,true,'y');
            AddAmountColumn("InterestAmt", "InterestAmt",15,true,true, intCounter++, true,true,'y');
            // IsGenerated uses the longer AddColumn form, with four trailing arguments beyond
            // those in the Select call.
            AddColumn("IsGenerated","IsGenerated",15,true,true,null, typeof(bool),intCounter++,false,false,DBNull.Value, true);
            AddStringColumn("DrNoteEntryNo", "DebitNote EntryNo", 20, true, true, intCounter++, DBNull.Value);
            AddDateColumn("DrNoteEntryDate", "DebitNote EntryDate", 20, true, true, intCounter++, DBNull.Value);
            // The two invoice ID columns come last, at positions 16 and 17, with width 0 and an
            // extra trailing true.
            AddIDColumn("FKInvoiceSrID", "FKInvoiceSrID", 0, false, false, intCounter++, true);
            AddIDColumn("FKInvoiceID", "FKInvoiceID", 0, false, false, intCounter++, true);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The two numeric arguments follow different orders. The first runs 1 to 11 in call
            // order, while the second places the account group at 4 to 9 and InterestBasis and
            // InterestRate at 10 and 11. Their defaults are the strings "A" and "0.00".
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null);
            AddParam("Location", "cboLocation", typeof(long), ReportFlag, "rgb2", 2, 2, "Location", 75, 100, true, null);
            AddParam("btnSeries", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 3, 3, "Series", 100, 100, true, null);
            AddParam("InterestBasis", "ComboBox", typeof(string), ReportFlag, "rgbOtherParam", 4, 10, "Interest Basis", 80, 100, true, "A");
            AddParam("InterestRate", "NumericTextBox", typeof(decimal), ReportFlag, "rgbOtherParam", 5, 11, "Interest Rate", 80, 100, true, "0.00");
            AddParam("btnAccount", "btnAccountFilter", typeof(string), ReportFlag, "rgb3", 6, 4, "Account", 75, 75, true, null);
            AddParam("btnCustomer", "btnCustomerFilter", typeof(string), ReportFlag, "rgb3", 7, 5, "Customer", 75, 75, true, null);
            AddParam("btnReferBy", "btnReferBySales", typeof(string), ReportFlag, "rgb3", 8, 6, "Refer By", 75, 75, true, null);
            // Each combo box shares group rgb3 with the matching filter button above it, and has
            // an empty label and a label width of 0.
            AddParam("Account", "cboAccount", typeof(long), ReportFlag, "rgb3",9, 7,"",0, 125, true, null);
            AddParam("Customer", "cboCustomer", typeof(long), ReportFlag, "rgb3", 10, 8, "", 0, 125, true, null);
            AddParam("ReferBy", "cboReferBy", typeof(long), ReportFlag, "rgb3", 11, 9, "", 0, 125, true, null);
   
            ParamCount = 12;
        }
    }
}
