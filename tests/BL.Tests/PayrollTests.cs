/*
 * Builds salary register and pay slip report definitions, then checks column order and filter
 * positions. SetColumnList and SetParamList fill the lists that the helpers and assertions read.
 */
using System.Linq;
using BL.Payroll;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    /// <summary>Payroll registers and pay slips, created as the report screen creates them.</summary>
    public class PayrollTests
    {
        const string NoServer = "Server=localhost,1;Database=ERP;User ID=erp;Password=erp;Connect Timeout=1;TrustServerCertificate=true";

        /// <summary>
        /// Single throws when the field is missing or appears twice, so each lookup also checks
        /// that the column occurs exactly once.
        /// </summary>
        static int Seq(BL.Reports.blReports report, string field) => report.ColumnList.Single(c => c.FieldName == field).ColumnSeq;

        static string[] Fields(BL.Reports.blReports report) => report.ColumnList.Select(c => c.FieldName).ToArray();

        [Fact]
        public void RegisterShowsPFAndPensionAfterNetSalaryOrHRAConveyanceAndESIBeforeIt()
        {
            blSalaryRegEP pf = new blSalaryRegEP(NoServer, new SystemDef(), new ReturnTypes());
            pf.SetColumnList("PF");
            blSalaryRegEP esi = new blSalaryRegEP(NoServer, new SystemDef(), new ReturnTypes());
            esi.SetColumnList("ESI");

            Assert.DoesNotContain("ESI", Fields(pf));
            // The PF layout puts NetSalary at 12, followed by FPFCal and FPFAmt at 13 and 14. The
            // ESI layout puts HRA, CONV and ESI at 11 to 13, ahead of NetSalary at 14.
            Assert.Equal(new[] { 12, 13, 14 }, new[] { Seq(pf, "NetSalary"), Seq(pf, "FPFCal"), Seq(pf, "FPFAmt") });
            Assert.DoesNotContain("FPFAmt", Fields(esi));
            Assert.Equal(new[] { 11, 12, 13, 14 }, new[] { Seq(esi, "HRA"), Seq(esi, "CONV"), Seq(esi, "ESI"), Seq(esi, "NetSalary") });
        }

        [Fact]
        public void PaySlipFiltersCarryEmployeeMonthAndYearInTheOrderOfTheViewArguments()
        {
            blPaySlips slips = new blPaySlips(NoServer, new SystemDef(), new ReturnTypes());

            // Filters are built with an empty argument; ValueSeq gives each filter's position
            // among the view arguments.
            slips.SetParamList("");

            // blViewData(EmployeeID, MonthID, SalYear, ...) takes the filters by ValueSeq.
            Assert.Equal(new[] { 0, 1, 2 }, new[] { "Emp", "Month", "Year" }.Select(n => slips.ParamList.Single(p => p.ControlName == n).ValueSeq));
        }
    }
}
