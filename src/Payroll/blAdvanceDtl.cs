/*
 * Builds an employee advance report on top of the base report class. blViewData runs one stored
 * procedure with an employee, a filter text, an ordering text and a date range, and returns the
 * DataSet it produces. The two overrides describe the report's grid columns and its input
 * parameters. Each override calls the base first and then adds its own entries, so the base's
 * entries come before these.
 */
using System;
using System.Data;
using GeneralClass;

namespace BL.Payroll
{
  class blAdvanceDtl: BL.Reports.blReports
    {
        #region Constructor

        public blAdvanceDtl()
            : base()
        {

        }
        public blAdvanceDtl(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        #endregion Constructor

        #region Procedures
        /// <summary>
        /// EmployeeID is sent under the name "EmpID". Names and values are matched by position, so
        /// the two arrays must keep the same order and length.
        /// </summary>
        public DataSet blViewData(Int64 EmployeeID, string FilterEmployee, string OrderString, DateTime FromDate, DateTime ToDate)
        {
            DataSet ds = new DataSet();
            string[] strParam1 = { "EmpID", "FilterEmployee", "OrderString", "FromDate", "ToDate" };
            object[] objValue1 = { EmployeeID, FilterEmployee, OrderString, FromDate, ToDate };
            // The empty DataSet created above is replaced by the one the procedure returns.
            ds = SystemClass.GlobalConnection.GetDataSet("uspPRAdvAmountRpt", strParam1, objValue1, ConnectionString);
            return ds;
        }
        #endregion Procedures
        #region Common Procedure
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);

           //Setting Columns for FGrid



            AddColumn("Sr.No", "Sr.No", 10, true, true, DBNull.Value, typeof(Int64), 0, false, false, DBNull.Value, false);
            AddIDColumn("FKEmpID", "FKEmpID", 10, false, false,1,false);
            AddStringColumn("Employee", "Employee", 16, true, true, 2);
            AddAmountColumn("AdvanceAmount", "AdvanceAmount", 15, true, true,3, true, true, 'y', false);
            AddAmountColumn("DeductAmount", "DeductAmount", 15, true, true,4, true, true, 'y', false);
            AddAmountColumn("Balance", "Balance", 15, true, true,5, true, true, 'y', false);

             // Region through Department pass false for the two flags that Employee and the amount
             // columns pass as true.
             AddStringColumn("Region", "Region", 12, false, false,6);
            AddStringColumn("Area", "Area", 12, false, false,7);
            AddStringColumn("Station", "Station", 12, false, false,8);
            AddStringColumn("Locality", "Locality", 12, false, false,9);
            AddStringColumn("Country", "Country", 12, false, false,10);
            AddStringColumn("State", "State", 12, false, false,11);
            AddStringColumn("District", "District", 12, false, false,12);

            AddStringColumn("Department", "Department", 12, false, false,13);
        }
        #endregion Common Procedure
        #region Common Properties
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            //PARAMETER LIST
            AddParam("Employee", "cboEmployee", typeof(Int64), "rtabHome", "rgb1", 1, 0, "Employee", 75, 150, true, DBNull.Value,0);
            AddParam("Employee", "btnEmployeeFilter", typeof(string), "rtabHome", "rgb2", 2, 1, "Employee", 100, 100, true, null,0);

            AddParam("PayrollGrp", "rgbPayroll", typeof(string), "rtabHome", "", 3,  2, "Payroll", 100, 100, true, null,0);

            
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 4,3, "", 0, 0, true, null,0);

      


            ParamCount = 5;
            // 2 is the position of OrderString in the parameter arrays of blViewData.
            OrderByStrPos = 2;
        }

        #endregion Common Properties
    }
}
