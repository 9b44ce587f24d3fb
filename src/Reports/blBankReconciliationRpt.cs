/*
 * Fetches bank reconciliation rows for one account and date range through the stored procedure
 * name set in the constructors. It also declares the grid columns and the two input controls that
 * feed blViewData.
 */
using System;
using System.Collections.Generic;

using System.Data;

using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    class blBankReconciliationRpt : blReports
    {
        public blBankReconciliationRpt()
        {
            // Both constructors set the same procedure name, so it is in place whichever one
            // creates the object.
            GetDataSP = "uspGetReconReport";
        }
        public blBankReconciliationRpt(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetReconReport";
        }
        
         public DataSet blViewData(DateTime FrmDt, DateTime ToDt,long FKAccID)
         {
             // Names and values are paired by position, so the two arrays must keep the same order
             // and length.
             string[] ParamName = new string[] { "FrDate", "ToDate", "AccID" };
             object[] ParamValue = new object[] { FrmDt, ToDt, FKAccID};
             return blGetReportData(ParamName, ParamValue);
         }
        
        
            
        
            



        #region - DataGridView Preparation -
        /// <summary>
        /// Set Column List for this Class
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {

            // Tab order starts at 0 here, so SeqNo and CrDr get 5 and 6. Those two are added with
            // false for the two flags that the visible columns set to true.
            int TabIndex = 0;

            base.SetColumnList(ReportFlag);

            AddStringColumn("Transaction Type", "Transaction Type", 30, true, true, TabIndex++, 'x');
            AddStringColumn("Narration", "Narration", 30, true, true, TabIndex++);
            AddDateColumn("BankDate", "BankDate", 18, true, true, TabIndex++, 'x');
            AddAmountColumn("Amount", "Amount", 18, true, true, TabIndex++, true, true, 'y', false);
            AddAmountColumn("Balance", "Balance", 18, true, true, TabIndex++, true, true, 'y', false);
            AddColumn("SeqNo", "SeqNo", 20, false, false, DBNull.Value, typeof(int), TabIndex++, false, false, DBNull.Value, false);
            AddStringColumn("CrDr", "CrDr", 30, false, false, TabIndex++, DBNull.Value, false);








        }



        /// <summary>
        /// Set  Param List for this Class
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
           base.SetParamList(ReportFlag);

            // Date Range is given position 1 and tab 0, and Bank position 2 and tab 2. The count
            // of 3 is assigned only after both are added.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null);
            AddParam("Bank", "cboAccount", typeof(long), "rtabHome", "rgb1", 2, 2, "Bank", 70, 150, true, null);
            ParamCount = 3;
        }

        #endregion



    }
}
