/*
 * Fetches product-wise detail rows for one record. blViewData passes a table name, column name, ID
 * field name, ID and series ID through the inherited blGetReportData, and both constructors set
 * GetDataSP to the same procedure name. SetColumnList lays out five columns: a product ID column
 * with both leading flags false, then product, rate, total quantity and total amount. SetParamList
 * adds a single group-on control.
 */
using System;
using System.Data;

using SystemClass;

namespace BL.Reports
{
    class blProductWiseDtl : blReports
    {
        #region Constructor
        public blProductWiseDtl()
        {
            GetDataSP = "uspGetProdColDtl";
        }

        /// <summary>
        /// Used to create server object for Getting Data by Web Methods
        /// </summary>
        public blProductWiseDtl(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetProdColDtl";
        }
        #endregion

        #region Called From PL
        /// <summary>
        /// Used to return Data
        /// </summary>
        public DataSet blViewData(string tableName, string ColName, string IDFieldName, Int64 ID, Int64 FKSeriesID)
        {
            // Names and values pair by index, five each, in the same order as the method's
            // arguments.
            string[] ParamNames = { "tableName", "ColName", "IDFieldName", "ID", "FKSeriesID" };
            object[] ParamValues = { tableName, ColName, IDFieldName, ID, FKSeriesID };
            return blGetReportData(ParamNames, ParamValues);
        }
        #endregion

        #region Overrides
        public override void SetColumnList(string ReportFlag)
        {
            // Counter hands out 0 to 4, from FKProdID to Total Amount.
            int Counter = 0;
            base.SetColumnList(ReportFlag);
            AddIDColumn("FKProdID", "FKProdID", 10, false, false, Counter++, false);
            AddStringColumn("Product", "Product", 30, true, true, Counter++, 'x', false);
            AddAmountColumn("Rate", "Rate", 18, true, true, Counter++, true, true, 'y', false);
            AddQtyColumn("Total Qty", "Total Qty", 10, true, true, Counter++, true, true, 'y', false);
            AddAmountColumn("Total Amount", "Total Amount", 18, true, true, Counter++, true, true, 'y', false);
        }
        #endregion
        #region SetParamList
        /// <summary>
        /// Set parameters used from presentation layer
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The second number, 1, is ColName's zero-based position among blViewData's arguments,
            // and ParamCount 5 below equals that method's argument count.
            AddParam("GroupOn", "cboGroupOn", typeof(string), "rtabHome", "rgb1", 1, 1, "Group On", 100, 100, true, null, 0);
            ParamCount = 5;
        }
        #endregion
    }
}
