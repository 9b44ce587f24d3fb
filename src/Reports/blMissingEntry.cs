/*
 * Lists missing entry numbers per series. blViewData passes a table of chosen series to
 * uspGetMissingEntryNo through blGetReportData. It then folds the returned rows so that each
 * series appears once, with its entry numbers joined by commas. blGetSeriesForMissingNo reads a
 * series list from its own procedure without parameters, and SetParamList declares the single
 * Series input that matches blViewData's only parameter.
 */
using System;
using System.Linq;
using System.Data;
using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    class blMissingEntry : blReports
    {
        #region Declaration
        #endregion

        #region Constructor
        public blMissingEntry()
        {
            GetDataSP = "uspGetMissingEntryNo";
        }

        public blMissingEntry(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetMissingEntryNo";
        }
        #endregion

        #region ViewData
        public DataSet blViewData(DataTable dtSeries)
        {
            DataSet dsReturn = new DataSet();
            string[] ParaList = { "Series"};
            object[] ValueList = { dtSeries};
            DataSet ds = new DataSet();
            ds = blGetReportData(ParaList, ValueList);
            // Clone copies the table schema without rows, so dsReturn starts empty with the same
            // columns as the result.
            dsReturn = ds.Clone();
            dsReturn.AcceptChanges();

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                string strEntryNo = "";
                DataRow dr = ds.Tables[0].Rows[i];
                // Selects every row of the current row's series, the current row included, and
                // appends each EntryNo after a comma; for entry numbers 5 and 9 this builds
                // ",5,9".
                DataRow[] drs = ds.Tables[0].Select("PKSeriesID = " + dr["PKSeriesID"]?.ToString());
                foreach (DataRow drSel in drs)
                {
                    strEntryNo = strEntryNo + "," + BrironexConvert.ToString(drSel["EntryNo"]);
                }

                // Drops the leading comma, so ",5,9" becomes "5,9"; the length check keeps
                // Substring from running on an empty string.
                if (strEntryNo.Trim().Length > 0)
                {
                    strEntryNo = strEntryNo.Substring(1, strEntryNo.Length - 1);
                }
                
                dr["EntryNo"] = strEntryNo;
                dsReturn.Tables[0].Rows.Add(dr.ItemArray);
                // Skips the rows just merged: for a series with 3 rows, i grows by 2 here and by 1
                // in the loop header, landing on the row after them, which is the next series when
                // the rows of a series come back together.
                i = i + drs.Length - 1;
            }
            return dsReturn;
        }
        public DataSet blGetSeriesForMissingNo()
        {
            DataSet DS = new DataSet();
            DS = GlobalConnection.GetDataSet("uspGetSeriesForMissingNo", ConnectionString);
            return DS;
        }
        #endregion


        #region SetColumnList
        public override void SetColumnList(string ReportFlag)
        {
            int i = 0;
            base.SetColumnList(ReportFlag);
            AddStringColumn("TranName", "Transaction", 30, true, true, i++, false);
            AddStringColumn("TranAlias", "Alias", 10, true, true, i++, false);
            AddStringColumn("Series", "Series", 30, true, true, i++, false);
            AddStringColumn("EntryNo", "Entry No.", 15, true, true, i++, false);
        }
        #endregion SetColumnList

        #region SetParamList
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            #region ParameterList
            base.AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb1", 1, 0, "Series", 100, 100, true);
            base.ParamCount = 1;
            #endregion

        }
        #endregion SetParamList
    }
}
