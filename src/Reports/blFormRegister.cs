/*
 * Fetches the form register for a date range, optionally narrowed by form type and by a table of
 * form numbers. blViewData hands its four values to the inherited blGetReportData under the fixed
 * procedure name that both constructors set. SetColumnList describes sixteen grid columns, and
 * SetParamList registers the date range, form type and form number controls.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
   class blFormRegister: blReports
    {
        public blFormRegister()
        {
            GetDataSP = "uspFormRegisterReport";
        }
        public blFormRegister(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef,objReturnTypes)
        {
            GetDataSP = "uspFormRegisterReport";
        }

        public DataSet blViewData(DateTime FromDate, DateTime ToDate, char FormType, DataTable FormNoFilter)
        {
            // Names and values are paired by position, so FormType always occupies the third slot,
            // even when it is sent as null.
            string[] colName = {"FromDate", "ToDate", "FormType", "FormNoFilter"};
            object[] values;
            // A FormType of '\0' is sent as null rather than as a character, so no form type value
            // reaches the procedure; any other char goes through unchanged.
            if (FormType == '\0')
                {values = new Object[] { FromDate, ToDate, null, FormNoFilter };}
            else
                values = new Object[]{FromDate,ToDate,FormType, FormNoFilter};

            
            return blGetReportData(colName, values);
        } 

        public override void SetColumnList(string ReportFlag)
        {
            
            int pColPos = 0;
            
            base.SetColumnList(ReportFlag);
            AddDateColumn("Date Of Receipt", "Date Of Receipt", 15, true, true, pColPos++);
            AddStringColumn("Authority", "Authority", 15, true, true, pColPos++);
            AddStringColumn("Form No.", "Form No.", 12, true, true, pColPos++);
            AddDateColumn("Issue Date", "Issue Date", 15, true, true, pColPos++);
            AddColumn("SrNo", "SrNo", 10, true, true, DBNull.Value, typeof(Int64), pColPos++, false, false, DBNull.Value, false);
            AddStringColumn("Transaction Type", "Transaction Type", 10, true, true, pColPos++);
            AddStringColumn("Party", "Party", 20, true, true, pColPos++);
            AddStringColumn("Goods Description", "Goods Description", 15, true, true, pColPos++);
            // The field Date Of Order is shown under the caption No & Date Of Order.
            AddStringColumn("Date Of Order", "No & Date Of Order", 15, true, true, pColPos++);
            AddAmountColumn("Value Of Goods", "Value Of Goods", 18,true,true,pColPos++,true,true,'y');
            AddStringColumn("Bill No.", "Bill No.", 15, true, true, pColPos++);
            AddDateColumn("Bill Date", "Bill Date", 15, true, true, pColPos++);
            AddAmountColumn("Freight Amount", "Freight Amount", 18, true, true, pColPos++, true, true, 'y');
            AddStringColumn("LR No.", "LR No.", 15, true, true, pColPos++);
            AddDateColumn("LR Date", "LR Date", 15, true, true, pColPos++);
            AddStringColumn("Surrendered Authority", "Surrendered Authority", 15, true, true, pColPos++);
            
         }
        
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true);
            AddParam("FormType", "cboFormType", typeof(char), "rtabHome", "rgb1", 2, 2, "Form Type", 100, 100, true);
            AddParam("FormNoFilter", "btnFormNo", typeof(string), "rtabHome", "rgb2", 3, 3, "Form No", 100, 100, true);
            ParamCount = 4;

        }
       
    }
}
