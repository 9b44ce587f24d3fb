/*
 * Builds the pay-slip report on top of blReports. blViewData fetches salary-register rows for an
 * employee, month and year through the uspPRGetSalaryReg stored procedure. SetColumnList lays out
 * the identity, period, pay, deduction and location columns in the order they are added.
 * SetParamList declares the five filter controls whose values feed that query.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using GeneralClass;

namespace BL.Payroll
{
    class blPaySlips : BL.Reports.blReports
    {
        public blPaySlips()
        {
        }

        public blPaySlips(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Parameter names and values are paired by index, so each name must stay at the same
        /// position as its value. strFilterEmployee and OrderString pass straight through to the
        /// procedure.
        /// </summary>
        public DataSet blViewData(Int64 EmployeeID, Int64 MonthID, long SalYear, string strFilterEmployee, string OrderString)
        {
            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspPRGetSalaryReg", new string[] { "EmployeeID", "MonthID", "SalYear", "strFilterEmployee", "OrderString" }, new object[] { EmployeeID, MonthID, SalYear, strFilterEmployee, OrderString }, ConnectionString);
            return ds;
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);

            // ColPos++ hands out consecutive positions in call order: Sr.No is 0, Employee 2, CTC
            // 6, Gross 12 and Department 28. Inserting or moving a call shifts every column after
            // it.
            int ColPos = 0;
                  

            AddColumn("Sr.No", ("Sr.No"), 10, true, true, DBNull.Value, typeof(long), ColPos++);
            AddIDColumn("PkEmpID",("PkEmpID"), 10, false, false, ColPos++);
            AddStringColumn("Employee", ("Employee"), 16, true, true, ColPos++);
            AddColumn("SalYear", ("Year"), 9, true, true, DBNull.Value, typeof(long), ColPos++);
            AddIDColumn("FKMonthID", ("FKMonthID"), 10, false, false, ColPos++);
            AddStringColumn("SalMonthName", ("Month"), 9, true, true, ColPos++);
            
            AddAmountColumn("CTC", ("CTC"), 10, true, true, ColPos++);
            AddAmountColumn("Basics", ("Basics"), 10, true, true, ColPos++);
            AddAmountColumn("Days", ("Days"), 6, true, true, ColPos++);
            AddAmountColumn("Payable", ("Payable"), 10, true, true, ColPos++);

            AddAmountColumn("OverTimeDays", ("OverTimeDays"), 15, false, true, ColPos++);
            AddAmountColumn("OverTimeAmount", ("OverTimeAmount"), 15, false, true, ColPos++);
            AddAmountColumn("Gross", ("Gross"), 10, true, true, ColPos++);
            AddAmountColumn("HRA", ("HRA"), 10, true, true, ColPos++);
            AddAmountColumn("CONV", ("CONV"), 8, true, true, ColPos++);
            AddAmountColumn("PF", ("PF"), 8, true, true, ColPos++);
            AddAmountColumn("ESI", ("ESI"), 8, true, true, ColPos++);
            AddAmountColumn("NetSalary", ("NetSalary"), 10, true, true, ColPos++);
            AddAmountColumn("AdvanceDeducted", ("AdvanceDeducted"), 15, true, true, ColPos++);
            AddAmountColumn("TotalAmount", ("TotalAmount"), 12, true, true, ColPos++);
            AddAmountColumn("By Bank Transfer", ("By Bank Transfer"), 12, false, false, ColPos++);

            AddStringColumn("Region", ("Region"), 12, false, false, ColPos++);
            AddStringColumn("Area", ("Area"), 12, false, false, ColPos++);
            AddStringColumn("Station", ("Station"), 12, false, false, ColPos++);
            AddStringColumn("Locality", ("Locality"), 12, false, false, ColPos++);
            AddStringColumn("Country", ("Country"), 12, false, false, ColPos++);
            AddStringColumn("State", ("State"), 10, false, false, ColPos++);
            AddStringColumn("District", ("District"), 10, false, false, ColPos++);
            AddStringColumn("Department", ("Department"), 10, false, false, ColPos++);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // The seventh argument gives Emp 0, Month 1, Year 2, the Employee filter 3 and
            // PayrollGrp 4. This is the same order as EmployeeID, MonthID, SalYear,
            // strFilterEmployee and OrderString in blViewData's argument list.
            AddParam("Emp", "cboEmployee", typeof(Int64), "rtabHome", "rgb1", 1, 0, ("Emp"), 100, 100, true);
            AddParam("Year", "cboYear", typeof(Int64), "rtabHome", "rgb1", 2, 2, ("Year"), 100, 100, true);
            AddParam("Month", "cboMonth", typeof(Int64), "rtabHome", "rgb1", 3, 1, ("Month"), 100, 100, true);
            AddParam("Employee", "btnEmployeeFilter", typeof(String), "rtabHome", "rgb2", 4, 3, ("Employee"), 100, 100, true, null);
            AddParam("PayrollGrp", "rgbPayroll", typeof(String), "rtabHome", "", 5, 4, ("Payroll"), 100, 100, true, null);

            // ParamCount equals the five AddParam calls above, and OrderByStrPos equals the index
            // 4 given to PayrollGrp. Adding or reordering a parameter means updating both values.
            ParamCount = 5;

            OrderByStrPos = 4;
        }
    }
}
