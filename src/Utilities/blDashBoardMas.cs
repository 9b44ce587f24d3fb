/*
 * Saves, deletes and loads dashboard definitions held as a master table plus detail rows. Saving
 * first marks detail rows that have no chart as ModeForm 2, then sends the whole DataSet as XML in
 * add or edit mode. Loading names the three returned tables so callers can find them by name.
 */
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Utilities
{
    class blDashBoardMas : blBase
    {
        #region Constructors

        /// <summary>
        /// Constructor with out parameter
        /// </summary>
        public blDashBoardMas()
        {
        }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="ConnectionString">Parameter to for connection</param>
        public blDashBoardMas(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #endregion
        #region fucntions
        public bool blSaveDashBoard(DataSet dsSaveData)
        {
            long Test = 0;
            // Rows with an empty ChartID stay in the table with ModeForm set to 2, so they are
            // still counted below and still sent to uspDashBoardAdd.
            foreach (DataRow dr in dsSaveData.Tables[1].Rows)
            {
                if (BrironexConvert.ToString(dr["ChartID"]).Length == 0)
                {
                    dr["ModeForm"] = 2;
                }
            }
            // ValiData returns true for any input, so saving here depends only on having at least
            // one detail row. With no rows, Test stays 0 and the method returns false.
            if (ValiData(dsSaveData) && dsSaveData.Tables[1].Rows.Count != 0)
            {
                Test = GlobalConnection.SetAddDataXML("uspDashBoardAdd", dsSaveData,
                    (BrironexConvert.ToInt64(dsSaveData.Tables[1].Rows[0]["FKDashBoardID"]) > 0 ? 'E' : 'A'),
                    BrironexConvert.ToInt64(dsSaveData.Tables[1].Rows[0]["FKDashBoardID"]),
                    "tblDashBoard_Mas", ConnectionString);
            }

            return (Test > 0);
        }

        public bool ValiData(DataSet dsSaveData)
        {
            return true;
        }

        public void blDeleteDashBoard(long PKDashBoardID)
        {
            string[] ParamName = { "PKDashBoardID" };
            object[] ParamValue = new object[] { PKDashBoardID };
            GlobalConnection.ExecuteSPReturn("uspDashBoardDelete", ParamName, ParamValue, ConnectionString);
        }

        public DataSet blGetDashBoard(long PKDashBoardID)
        {
            string DbName = SystemClass.General.gblstrDBName;
            DataSet ds = new DataSet();
            string[] ParamName = { "PKDashBoardID" };
            object[] ParamValue = new object[] { PKDashBoardID };
            // The procedure must return at least three tables, which are renamed Transaction,
            // Detail and CtrlDetail.
            ds = GlobalConnection.GetDataSet("uspDashBoardGetByID", ParamName, ParamValue, ConnectionString);
            ds.Tables[0].TableName = "Transaction";
            ds.Tables[1].TableName = "Detail";
            ds.Tables[2].TableName = "CtrlDetail";
            return ds;
        }
        #endregion
    }
}
