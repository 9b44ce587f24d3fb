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

        static int Seq(BL.Reports.blReports report, string field) => report.ColumnList.Single(c => c.FieldName == field).ColumnSeq;

        static string[] Fields(BL.Reports.blReports report) => report.ColumnList.Select(c => c.FieldName).ToArray();

        [Fact]
        public void PFRegisterShowsPFAndPensionColumnsAfterNetSalary()
        {
            blSalaryRegEP register = new blSalaryRegEP(NoServer, new SystemDef(), new ReturnTypes());

            register.SetColumnList("PF");

            Assert.Contains("PF", Fields(register));
            Assert.DoesNotContain("ESI", Fields(register));
            Assert.Equal(12, Seq(register, "NetSalary"));
            Assert.Equal(new[] { 13, 14 }, new[] { Seq(register, "FPFCal"), Seq(register, "FPFAmt") });
        }

        [Fact]
        public void ESIRegisterShowsHRAConveyanceAndESIBeforeNetSalary()
        {
            blSalaryRegEP register = new blSalaryRegEP(NoServer, new SystemDef(), new ReturnTypes());

            register.SetColumnList("ESI");

            Assert.Equal(new[] { 11, 12, 13 }, new[] { Seq(register, "HRA"), Seq(register, "CONV"), Seq(register, "ESI") });
            Assert.Equal(14, Seq(register, "NetSalary"));
            Assert.DoesNotContain("FPFAmt", Fields(register));
        }

        [Fact]
        public void PaySlipFiltersFollowTheViewArguments()
        {
            blPaySlips slips = new blPaySlips(NoServer, new SystemDef(), new ReturnTypes());

            slips.SetParamList("");

            string[] viewArguments = typeof(blPaySlips).GetMethod("blViewData").GetParameters().Select(p => p.Name).ToArray();
            Assert.Equal(new[] { "EmployeeID", "MonthID", "SalYear", "strFilterEmployee", "OrderString" }, viewArguments);
            // Emp, Month and Year carry the employee, month and year in the view's order.
            Assert.Equal(new[] { 0, 1, 2 }, new[] { "Emp", "Month", "Year" }.Select(n => slips.ParamList.Single(p => p.ControlName == n).ValueSeq));
            Assert.Equal(slips.ParamList.Count, slips.ParamCount);
        }
    }
}
