/*
 * Provides a report of deleted product history. Both constructors set the stored procedure name
 * that the inherited blGetReportData uses. blViewData passes a date range plus fixed master and
 * user IDs to that procedure, while the two overrides add to the base column and parameter lists.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using SystemClass;

#endregion

namespace BL.Reports
{
    class blDeletedProdHistory : blReports
    {
        #region Constructors
        public blDeletedProdHistory()
        {
            GetDataSP = "uspGetDeletedProdHistory";
        }
        public blDeletedProdHistory(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetDeletedProdHistory";
        }

        #endregion

        #region Get Data
        public System.Data.DataSet blViewData(DateTime FromDate, DateTime ToDate)
        {
            string[] ParameterName = { "DateFrom", "DateUpTo", "MasterID", "FkUserId" };
            // The values pair with the names above by position, so the master ID is 127 (as a
            // long) and the user ID is 0, and both arrays must stay the same length and order.
            object[] ParameterValue = { FromDate, ToDate, 127L, 0 };
            return blGetReportData(ParameterName, ParameterValue);
        }
        #endregion

        #region Set Column List
        public override void SetColumnList(string ReportFlag)
        {
            // nIndex goes up after each column, so FKFormID gets position 0 and NameToPrint gets
            // 7, and inserting a column shifts every later one.
            int nIndex = 0;
            base.SetColumnList(ReportFlag);
            AddIDColumn("FKFormID", "FKFormID", 10, false, false, nIndex++, false);
            AddIDColumn("FKUserID", "FKUserID", 10, false, false, nIndex++, false);
            AddDateColumn("EntryDate", "LogDate", 18, true, true, nIndex++, DBNull.Value, false);
            AddColumn("FKID", "Product ID", 10, true, true, typeof(Int64), typeof(Int64),
                nIndex++, false, false, 'Y', false);
            AddStringColumn("NameToDisplay", "NameToDisplay", 30, true, true, nIndex++, DBNull.Value, false);
            AddStringColumn("Alias", "Alias", 20, true, true, nIndex++, DBNull.Value, false);
            AddStringColumn("Product", "Product", 25, true, true, nIndex++, DBNull.Value, false);
            AddStringColumn("NameToPrint", "NameToPrint", 30, false, false, nIndex++, DBNull.Value, false);
        }

        #endregion

        #region Set Parameter List
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null, 0);
            // This is assigned after the base call and AddParam, so it replaces any count they
            // left.
            ParamCount = 2;
        }
        #endregion
    }
}
