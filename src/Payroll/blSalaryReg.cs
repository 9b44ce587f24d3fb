/*
 * Provides data access for payroll registers. Each method hands its arguments to one stored
 * procedure through GlobalConnection.GetDataSet and returns the resulting DataSet, with names and
 * values paired by index. The methods cover the salary register, the register read by
 * uspPRSalRegEP, advance amounts, and an employee filter by location and department.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using GeneralClass;

namespace BL.Payroll
{
    class blSalaryReg : blBase
    {
        public blSalaryReg()
        {
        }

        public blSalaryReg(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public DataSet blGetSalaryReg(Int64 EmployeeID, Int64 MonthID, long SalYear, string strFilterEmployee, string OrderString)
        {
            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspPRGetSalaryReg", new string[] { "EmployeeID", "MonthID", "SalYear", "strFilterEmployee", "OrderString" }, new object[] { EmployeeID, MonthID, SalYear, strFilterEmployee, OrderString }, ConnectionString);
            return ds;
        }

        public DataSet blGetSalRegESI(long MonthID, long SalYear, long SalRegType, string strFilterEmployee, string OrderString)
         {
            DataSet ds = new DataSet();
            // The value array lists MonthID, SalRegType, SalYear to match the name array, which
            // differs from the method's parameter order.
            ds = SystemClass.GlobalConnection.GetDataSet("uspPRSalRegEP", new string[] { "MonthID", "SalRegType", "SalYear", "strFilterEmployee", "OrderString" }, new object[] { MonthID, SalRegType, SalYear, strFilterEmployee, OrderString }, ConnectionString);
            return ds;
        }

        public DataSet blGetAdvAmtDtl(long EmployeeID, string FilterEmployee, string OrderString)
        {
            DataSet ds = new DataSet();
            // EmployeeID is sent under the procedure parameter name EmpID.
            ds = SystemClass.GlobalConnection.GetDataSet("uspPRAdvAmountRpt", new string[] { "EmpID", "FilterEmployee", "OrderString" }, new object[] { EmployeeID, FilterEmployee, OrderString }, ConnectionString);
            return ds;
        }

        public DataSet blGetFilterEmployee(string Region, string Area, string Station, string Locality, string Department)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspFilterEmployee", new string[] { "Region", "Area", "Station", "Locality", "Department" }, new object[] { Region, Area, Station, Locality, Department }, ConnectionString);
        }

    }
}
