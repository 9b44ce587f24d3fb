/*
 * Wraps the bank reconciliation stored procedures. Two methods load a statement for an account and
 * date range, one saves an edited statement back for the same account and range, and one loads
 * vouchers for an account. Each call goes through GlobalConnection with the inherited
 * ConnectionString, and no state is kept between calls.
 */
using System;
using System.Data;
using SystemClass;
using static SystemClass.MessageClass;

namespace BL.Account
{
    class blBankReconciliation:blBase
    {
        public blBankReconciliation()
        {

        }
        public blBankReconciliation(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
        public DataSet blGetBankStmt(long FKAccID, DateTime FrmDt, DateTime ToDt)
        {
            DataSet dsRecon = new DataSet();
            // Names and values are paired by position, so the two arrays must keep the same order.
            string[] ParaName ={ "FKAccID", "FrmDt","ToDate" };
            object[] ParaValue ={ FKAccID, FrmDt, ToDt};

            dsRecon = SystemClass.GlobalConnection.GetDataSet("uspGetBankStatement", ParaName, ParaValue, ConnectionString);
            // Rows added later to the returned table get 0 rather than DBNull in these two
            // columns; this requires the procedure's first table to contain both columns.
            dsRecon.Tables[0].Columns["ModeForm"].DefaultValue = 0;
           dsRecon.Tables[0].Columns["PrevModeForm"].DefaultValue = 0;
            return dsRecon;
        }
        public DataSet blReImportBankStmt(long FKAccID, DateTime FrmDt, DateTime ToDt)
        {
            DataSet dsRecon = new DataSet();
            string[] ParaName ={ "FKAccID", "FrmDt", "ToDate" };
            object[] ParaValue ={ FKAccID, FrmDt, ToDt };

            dsRecon = SystemClass.GlobalConnection.GetDataSet("uspReimportBankStatement", ParaName, ParaValue, ConnectionString);
            dsRecon.Tables[0].Columns["ModeForm"].DefaultValue = 0;
            dsRecon.Tables[0].Columns["PrevModeForm"].DefaultValue = 0;
            return dsRecon;
        }

        public bool blSetBankStmt(DataSet dsPurchase, DateTime FrmDate, DateTime ToDate, long FKAccID)
        {
            string[] ParaName ={ "AccID", "FrmDt", "ToDt"};
            object[] ParaValue ={ FKAccID, FrmDate, ToDate };

            // The whole data set is sent along with the account and range, and the result is the
            // bool that SetAddDataXML returns.
            return SystemClass.GlobalConnection.SetAddDataXML("uspInsertBankStatement", dsPurchase, ParaName, ParaValue, ConnectionString);
           

        }
        public DataSet blGetVoucher(long FKAccID)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetReconVoucher", "FKAccountID",FKAccID,ConnectionString);
        }


    }
}
