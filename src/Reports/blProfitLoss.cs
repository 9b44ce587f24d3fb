/*
 * Supplies a profit and loss report by handing every input to blAccProfitAndLoss from the account
 * report base class, and defines its columns and parameters. The "LY" flag adds last-year balance
 * columns ahead of the current-year ones.
 */
using System;
using System.Data;

namespace BL.Reports
{
    class blProfitLoss : BL.Account.blAccReports
    {
        public blProfitLoss()
        {

        }
        public blProfitLoss(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) :
            base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        public DataSet blViewData(object FromDate, DateTime ToDate, char GrpType, DateTime FYSDate, long FKLocationID, bool LastYearComp, bool IsConsolidated)
        {
            // FromDate is taken as object and passed on unchanged, so its conversion is left to
            // blAccProfitAndLoss.
            return blAccProfitAndLoss(FromDate, ToDate, GrpType, FYSDate, FKLocationID, LastYearComp,IsConsolidated);
        }

        public override void SetColumnList(string ReportFlag)
        {
            // Numbering starts at 1, not 0: with "LY" the two last-year columns take 1 and 2 and
            // GrpAccName takes 3, otherwise GrpAccName takes 1.
            int colIndex = 1;
            base.SetColumnList(ReportFlag);

            if (ReportFlag == "LY")
            {
                AddAmountColumn("LastGrpAccBalance", "Amount", 20, true, true, colIndex++, true, true, 'y');
                AddAmountColumn("LastGrpAccDtlBal", "", 15, true, true, colIndex++, IsMandatory: true);
            }

            AddStringColumn("GrpAccName", "Particular", 100, true, true, colIndex++, 'x', IsMandatory: true);
            AddStringColumn("Alias", "Alias", 20, false, false, colIndex++, 'x');
            AddAmountColumn("GrpAccDtlBal", "", 15, true, true, colIndex++, IsMandatory: true);
            AddAmountColumn("GrpAccBalance", "Amount", 20, true, true, colIndex++, true, true, 'y');
            AddStringColumn("GrpAccFlag", "A/c Flag", 0, false, false, colIndex++, DBNull.Value, true);
            AddIDColumn("PKAccGrpID", "PKAccGrpID", 0, false, false, colIndex++, true);
            AddIDColumn("GrpAccID", "GrpAccID", 0, false, false, colIndex++, true);
            AddIDColumn("PKBranchID", "PKBranchID", 0, false, false, colIndex++, true);

        }


        public override void SetColumnList(string ReportFlag, string TabName)
        {
            // Runs the base two-argument version, then this class's one-argument override, which
            // in turn calls the base one-argument version before adding its columns.
            base.SetColumnList(ReportFlag, TabName);
            SetColumnList(ReportFlag);
        }


        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // ReportFlag is passed in the position where the other reports here pass the fixed
            // "rtabHome" value.
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 1, "Date Range", 100, 100, true);
            AddParam("Location", "cboLocation", typeof(char), ReportFlag, "rgb1", 2, 3, "Location", 70, 180, true, null, 1);
            AddParam("LastYearComp", "CheckBox", typeof(bool), ReportFlag, "rgb1", 3, 4, "Last Year Comparison", 180, 20, true);

            ParamCount = 4;
        }
    }
}
