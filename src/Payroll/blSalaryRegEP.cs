/*
 * Defines a register report that is driven by a register-type flag. blViewData fetches rows from
 * uspPRSalRegEP for a month, year and type, and blGetFilterEmployee lists employees by location
 * and department. SetColumnList builds a common column layout and adds PF-specific or ESI-specific
 * columns according to ReportFlag. SetParamList declares the five filter controls.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using GeneralClass;

namespace BL.Payroll
{
    class blSalaryRegEP : BL.Reports.blReports
    {
        public blSalaryRegEP()
        {
        }

        public blSalaryRegEP(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public DataSet blViewData(Int64 MonthID, long SalYear, long SalRegType, string strFilterEmployee, string OrderString)
        {
            DataSet ds = new DataSet();
            // The values are listed as MonthID, SalRegType, SalYear to line up with the name array
            // rather than with the method's own parameter order.
            ds = SystemClass.GlobalConnection.GetDataSet("uspPRSalRegEP", new string[] {  "MonthID", "SalRegType", "SalYear", "strFilterEmployee", "OrderString" }, new object[] {  MonthID, SalRegType, SalYear, strFilterEmployee, OrderString }, ConnectionString);
            return ds;
        }
         public DataSet blGetFilterEmployee(string Region, string Area, string Station, string Locality, string Department)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspFilterEmployee", new string[] { "Region", "Area", "Station", "Locality", "Department" }, new object[] { Region, Area, Station, Locality, Department }, ConnectionString);
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            
            // Positions are handed out in call order, so the flag decides both which columns exist
            // and where the later ones land.
            int ColPos = 0;

            AddColumn("Sr.No", ("Sr.No"), 6, true, true, DBNull.Value, typeof(long), ColPos++);
            AddIDColumn("PkEmpID", ("PkEmpID"), 10, false, false, ColPos++);
            AddStringColumn("Employee", ("Employee"), 16, true, true, ColPos++);
            AddColumn("SalYear", ("Year"), 10, true, true, DBNull.Value, typeof(long), ColPos++);
            AddStringColumn("SalMonthName", ("Month"), 10, true, true, ColPos++);
            AddIDColumn("FKMonthID", ("FKMonthID"), 10, false, false, ColPos++);
            
            AddAmountColumn("CTC", ("CTC"), 12, true, true, ColPos++);
            AddAmountColumn("Basics", ("Basic"), 12, true, true, ColPos++);
            AddAmountColumn("Days", ("Days"), 12, true, true, ColPos++);
            AddAmountColumn("Payable", ("Payable"), 12, true, true, ColPos++);
            AddAmountColumn("Gross", ("Gross"), 12, true, true, ColPos++);
            // Only the exact strings "PF" and "ESI" add columns; any other flag yields the common
            // set. With PF, PF takes position 11, NetSalary 12, FPFCal 13 and FPFAmt 14. With ESI,
            // HRA, CONV and ESI take 11 to 13 and NetSalary 14. Both give Region 15, while with
            // neither flag NetSalary is 11 and Region 12.
            if (ReportFlag == "PF")
                AddAmountColumn("PF", ("PF"), 12, true, true, ColPos++);
            if (ReportFlag == "ESI")
            {
             AddAmountColumn("HRA", ("HRA"), 12, true, true, ColPos++);
            AddAmountColumn("CONV", ("CONV"), 12, true, true, ColPos++);
            AddAmountColumn("ESI", ("ESI"), 12, true, true, ColPos++);
            }
            AddAmountColumn("NetSalary", ("NetSalary"), 12, true, true, ColPos++);
            if (ReportFlag == "PF")
            {
                AddAmountColumn("FPFCal", ("FPFCal"), 12, true, true, ColPos++);
                AddAmountColumn("FPFAmt", ("FPFAmt"), 12, true, true, ColPos++);
            }
            AddStringColumn("Region", ("Region"), 12, false, false, ColPos++);
            AddStringColumn("Area", ("Area"), 12, false, false, ColPos++);
            AddStringColumn("Station", ("Station"), 12, false, false, ColPos++);
            AddStringColumn("Locality", ("Locality"), 12, false, false, ColPos++);
            AddStringColumn("Country", ("Country"), 12, false, false, ColPos++);
            AddStringColumn("State", ("State"), 12, false, false, ColPos++);
            AddStringColumn("District", ("District"), 12, false, false, ColPos++);
            AddStringColumn("Department", ("Department"), 12, false, false, ColPos++);



        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // The first control is the register-type selector, registered under the name ESI.
            AddParam("ESI", "cboSalRegType", typeof(Int64), "rtabHome", "rgb1", 1, 0, ("Salary Register Type"), 100, 100, true);
            AddParam("Year", "cboYear", typeof(Int64), "rtabHome", "rgb1", 2, 2, ("Year"), 100, 100, true);
            AddParam("Month", "cboMonth", typeof(Int64), "rtabHome", "rgb1", 3, 1, ("Month"), 100, 100, true);
            AddParam("Employee", "btnEmployeeFilter", typeof(String), "rtabHome", "rgb2", 4, 3, ("Employee"), 100, 100, true, null);
            AddParam("PayrollGrp", "rgbPayroll", typeof(String), "rtabHome", "", 5, 4, ("Payroll"), 100, 100, true, null);

            // ParamCount matches the five AddParam calls, and OrderByStrPos equals the index 4
            // given to PayrollGrp. Both need updating if the parameters change.
            ParamCount = 5;

            OrderByStrPos = 4;
        }
    }
}
