/*
 * Defines the statement bill report, which reads invoice rows for a customer and statement period.
 * Unlike the other reports here, blViewData calls the uspGetStatementBill procedure directly
 * through GlobalConnection instead of using GetDataSP. The "Statement Bill Details" flag adds a
 * selection column, received amount and basis columns, and the date and customer filters. Any
 * other flag gets only the base parameters.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    class blStatementBillRpt : blReports
    {
        BL.Receivable.blStatementPeriod objSP;

        /// <summary>
        /// The parameterless constructor builds the statement period helper from whatever
        /// connection and system values the base object already holds.
        /// </summary>
        public blStatementBillRpt()
        {
            objSP = new Receivable.blStatementPeriod(ConnectionString, objSystemDef, objReturnTypes);
        }
        public blStatementBillRpt(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            objSP = new Receivable.blStatementPeriod(ConnectionString, objSystemDef, objReturnTypes);
        }

        public DataSet blViewData(DateTime FromDate, DateTime ToDate, long FKCustomerID, int StmtPeriod, int Flag, string ReportFlag, long PKID,long FKSeriesID)
        {
            DataSet ds = new DataSet();
            
            string[] Fld = { "FromDate", "ToDate", "FKCustomerID", "StmtPeriod","Flag","ReportFlag","PKID","FKSeriesID"};
            Object[] obj = { FromDate, ToDate, FKCustomerID, StmtPeriod, Flag, ReportFlag, PKID,FKSeriesID };
            // The procedure's parameter names come from Fld, matched by position with obj.
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetStatementBill", Fld, obj, ConnectionString);
            return ds;
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int seqNo = 0;
            if (ReportFlag == "Statement Bill Details")
            {
                // Because this column takes sequence 0 in details mode, every later column shifts
                // by one. InvoiceNo is 1 here and 0 otherwise.
                AddColumn("Select", "Select", 10, true, true, DBNull.Value, typeof(bool), seqNo++, false, false, DBNull.Value);
            }
            AddStringColumn("InvoiceNo", "InvoiceNo", 15, true, true, seqNo++, DBNull.Value);
            AddDateColumn("EntryDate", "Entry Date", 15, true, true, seqNo++, DBNull.Value);
            AddStringColumn("Customer", "Customer", 30, true, true, seqNo++, DBNull.Value);
            AddAmountColumn("NetAmt", "Net Amount", 15, true, true, seqNo++, true, true, DBNull.Value);
            AddAmountColumn("DueAmt", "Due Amount", 15, true, true, seqNo++, true, true, DBNull.Value);
            if (ReportFlag == "Statement Bill Details")
            {
                AddAmountColumn("ReceivedAmt", "Received Amount", 15, true, true, seqNo++, true, true, DBNull.Value);
                AddStringColumn("Basics", "Basis", 10, true, true, seqNo++, DBNull.Value);
            }
            // The key and alias columns are added hidden at the end, after the visible columns.
            AddStringColumn("PKID", "PKID", 10, false, false, seqNo++, DBNull.Value);
            AddStringColumn("FKSeriesID", "FKSeriesID", 10, false, false, seqNo++, DBNull.Value);
            AddStringColumn("TranAlias", "TranAlias", 10, false, false, seqNo++, DBNull.Value);
        }

        public override void SetParamList(string ReportFlag)
        {

            base.SetParamList(ReportFlag);
            // Other flags add no parameters of their own and leave ParamCount at whatever the base
            // set.
            if (ReportFlag == "Statement Bill Details")
            {
                AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100);
                AddParam("Customer", "cboCustomer", typeof(string), "rtabHome", "rgb1", 2, 2, "Customer", 70, 180);
                ParamCount = 3;
            }

        }
    }
}
