/*
 * Declares a holder that pairs an AggregateFunction with an input and an output column name. It
 * also declares an ICICI statement report class whose only behaviour, beyond its constructors, is
 * adding its grid columns after the base column list.
 */
using System;
using SystemClass;
using Microsoft.Data.SqlClient;

namespace BL.Reports
{
    public class DataTableAggregateFunction
    {
        public AggregateFunction enmFunction { get; set; }
        public string ColumnName { get; set; }
        public string OutPutColumnName { get; set; }
    }

    class blICICIStatement : blReports
    {
        public blICICIStatement() : base() { }

        public blICICIStatement(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        { }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
           
            // Each Add call takes intCounter++ as its position, so the eight columns get indexes 0
            // to 7 in call order. Inserting or moving a call renumbers every column after it.
            int intCounter = 0;

            AddStringColumn("TRANSACTIONID", "TRANSACTIONID",20, true, true, intCounter++, 'y');
            AddDateColumn("TXNDATE","TXNDATE",20,true,true,intCounter++,DBNull.Value);
            AddStringColumn("CHEQUENO", "CHEQUENO",20, true, true, intCounter++, 'y');            
            AddStringColumn("TYPE", "TYPE",8, true, true, intCounter++, 'y');            
            AddAmountColumn("AMOUNT","AMOUNT",15, true, true, intCounter++, false,false,'y');            
            AddAmountColumn("BALANCE", "BALANCE",15, true, true, intCounter++, false, false, 'y');            
            AddStringColumn("REMARKS", "REMARKS",30, true, true, intCounter++, 'y');            
            AddDateColumn("VALUEDATE", "VALUEDATE",20, true, true, intCounter++,DBNull.Value);
        }
    }
}
