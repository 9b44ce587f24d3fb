/*
 * Reads bank balances as on one date by calling the stored procedure directly through
 * GlobalConnection with this object's connection string, rather than through blGetReportData. It
 * also sets up five grid columns and one date input for the report.
 */
using System;
using System.Collections.Generic;

using System.Data;

using GeneralClass;
using SystemClass;
namespace BL.Reports
{
    class blBankStatusRpt : blReports
    {

        public blBankStatusRpt()
        {

        }
        public blBankStatusRpt(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)

        {

        }
		
		public DataSet blViewData(DateTime AsOnDate)
        {
         DataSet ds = new DataSet();
            // The single parameter name and value are passed as one-element parallel arrays. The
            // dataset returned by GetDataSet replaces the empty one created above.
            string[] ParamName=new string[]{"AsOnDate"};
            object[] ParamValue=new object[]{AsOnDate} ;
            ds = GlobalConnection.GetDataSet("uspBankStautsRpt", ParamName, ParamValue,ConnectionString);
            return ds; 
        }


        #region - DataGridView Preparation -
        /// <summary>
        /// Set Column List for this Class
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            
            // Columns get tab indices 0 to 4 in the order added. The three amount columns all use
            // the same formatting arguments.
            int Tabindex = 0;
            AddStringColumn("Account", "Bank Account", 30, true, true, Tabindex++, 'x');
            AddStringColumn("Alias", "Alias", 25, true, true, Tabindex++, 'x');
            AddAmountColumn("OpeningBal", "Opening Balance", 18, true, true, Tabindex++, true, true,'y', false);
           
            AddAmountColumn("PDCPayment", "PDC Payment", 18, true, true, Tabindex++, true, true, 'y', false);
            AddAmountColumn("Balance", "Balance", 18, true, true, Tabindex++, true, true,'y', false);
              
        }

        /// <summary>
        /// Set Param List for this class
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The only input is a date picker with a null default, which is why ParamCount is 1.
            AddParam("Date", "DateTimePicker", typeof(DateTime), "rtabHome", "rgb1", 1, 0, "As on Date", 110, 58, true, null);
            ParamCount = 1;
        }
        #endregion


    }
}
