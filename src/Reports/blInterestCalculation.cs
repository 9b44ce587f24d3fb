/*
 * Produces an interest calculation report from uspInterestCalculationRpt for one account over a
 * date range. Both blViewData overloads build the same seven name/value pairs. One returns a
 * DataSet through the inherited blGetReportData. The other fills a caller-supplied DataTable
 * through GlobalConnection.GetDataTable, using GetDataSP and ConnectionString. SetColumnList and
 * SetParamList describe the result grid and the input controls.
 */
using System;
using System.Data;
using SystemClass;
using Microsoft.Data.SqlClient;

namespace BL.Reports
{
    class blInterestCalculation : blReports
    {
        public blInterestCalculation() : base()
        {
            GetDataSP = "uspInterestCalculationRpt";
        }

        public blInterestCalculation(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspInterestCalculationRpt";
        }

        public DataSet blViewData(DateTime FromDate, DateTime ToDate, long FKAccountID,char InterestOn,char InterestBasis, decimal IntRtRate,char DateBasisOn)
        {
            // InterestOn, InterestBasis and DateBasisOn are sent as single chars. Each value pairs
            // with its name by position.
            string[] ParaName = { "FromDate", "ToDate", "FKAccountID", "InterestOn", "InterestBasis", "IntRtRate", "DateBasisOn" };
            object[] ParaValue = { FromDate, ToDate, FKAccountID,InterestOn,InterestBasis,IntRtRate,DateBasisOn };

            return blGetReportData(ParaName, ParaValue);

        }

        public void blViewData(DataTable dt,DateTime FromDate, DateTime ToDate, long FKAccountID, char InterestOn, char InterestBasis, decimal IntRtRate, char DateBasisOn)
        {
            // These arrays repeat the other overload's exactly, so a change to the procedure's
            // parameters has to be made in both places. Results go into dt instead of being
            // returned.
            string[] ParaName = { "FromDate", "ToDate", "FKAccountID", "InterestOn", "InterestBasis", "IntRtRate", "DateBasisOn" };
            object[] ParaValue = { FromDate, ToDate, FKAccountID, InterestOn, InterestBasis, IntRtRate, DateBasisOn };

            GlobalConnection.GetDataTable(dt,GetDataSP,ParaName, ParaValue, ConnectionString);

        }

        public override void SetColumnList(string ReportFlag)
        {
            
            int intCounter = 0;
            base.SetColumnList(ReportFlag);
            AddStringColumn("EntryNo", "EntryNo", 15, true, true, intCounter++, 'x');
            AddStringColumn("RefNo", "RefNo", 10, true, true, intCounter++, DBNull.Value);
            AddDateColumn("EntryDate", "EntryDate", 15, true, true, intCounter++, DBNull.Value);
            AddStringColumn("TranAlias", "TranAlias", 15, true, true, intCounter++, DBNull.Value);
            AddDateColumn("RefDate", "RefDate", 15, true, true, intCounter++, DBNull.Value);
            // EffAmt, Balance, Product and Interest pass false for the second flag, where the text
            // and date columns pass true. EffAmt also differs from the other three in passing
            // false for its second-to-last flag.
            AddAmountColumn("EffAmt", "Voucher Amount", 18, true, false, intCounter++, false,false,'y');
            AddStringColumn("VoucherNarration", "Voucher Narration", 40, true, true, intCounter++, DBNull.Value);
            AddColumn("NoOfDays", "No. of Days", 10, true, true, DBNull.Value, typeof(long), intCounter++,true,false,DBNull.Value);
            AddAmountColumn("Balance", "Balance", 18, true, false, intCounter++, false, true, 'y');
            AddAmountColumn("Product", "Product", 18, true, false, intCounter++, false, true, 'y');
            AddAmountColumn("Interest", "Interest", 18, true, false, intCounter++, false, true, 'y');
            // PKVoucherID is the last column, at position 11, and the only one here whose first
            // flag is false.
            AddColumn("PKVoucherID", "PKVoucherID", 10, false, true, DBNull.Value, typeof(long), intCounter++);
            
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            
            AddParam("DateRange", "DateRange", typeof(DateTime),"rtabHome", "", 1, 0, "Date Range", 100, 100, true, DateTime.Now);
            AddParam("Account", "cboAccount", typeof(long), "rtabHome", "rgb1", 2, 2, "Account", 55, 200, true,null);
            AddParam("InterestOn", "ComboBox", typeof(string), "rtabHome", "rgbOtherParam", 3, 3, "Interest On", 120, 100, true,'A');
            AddParam("InterestBasis", "ComboBox", typeof(string), "rtabHome", "rgbOtherParam", 4, 4, "Interest Basis", 120, 100, true,'A');
            AddParam("InterestRate", "AmountBox", typeof(decimal), "rtabHome", "rgbOtherParam", 5, 5, "Interest Rate", 120, 100, true,DBNull.Value);
            // EntryDate and DueDate are radio buttons in the same group, rgbDateBasis, with
            // EntryDate defaulting to true and DueDate to false. blViewData takes a single char
            // DateBasisOn rather than these two bools.
            AddParam("EntryDate", "RadioButton", typeof(bool), "rtabHome", "rgbDateBasis", 6, 6, "Entry Date", 100, 20, true,true);
            AddParam("DueDate","RadioButton", typeof(bool), "rtabHome", "rgbDateBasis", 7, 7, "Due Date", 100, 20, true,false);
            
            ParamCount = 8;

        }
    }
}
