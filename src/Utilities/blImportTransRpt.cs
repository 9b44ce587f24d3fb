/*
 * Builds an import-transaction report for a date range and status, returning the local database's
 * rows plus, for most registrations, rows fetched through a web service and appended to the same
 * table. The remote rows get DataFlag set to 'C' before being added. SetParamList and
 * SetColumnList describe the report's date-range parameter and its ten display columns.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using SystemClass;

namespace BL.Utilities
{
    class blImportTransRpt : Reports.blReports
    {
        public blImportTransRpt()
        {
        }

        public blImportTransRpt(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        public DataSet blViewData(DateTime FromDate,DateTime ToDate,char TransStatus)
        {
            var ParamNames = new[] { "FromDate", "ToDate", "Status", "RegNo", "DBName" };
            // RegNo joins the registration number and a two-digit branch, e.g. "R00012" with
            // branch 3 gives "R00012/03"; DBName is passed only to the local call.
            object[] ParamValues = { FromDate,ToDate, TransStatus, objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0'), General.gblstrLogDBName };

            DataSet ds = GlobalConnection.GetDataSet("uspImportTransRpt", ParamNames, ParamValues, ConnectionString);
            // Registrations R99999 and S99999 get local rows only.
            if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999")
            {
                try
                {
                    ParamNames = new[] { "FromDate", "ToDate", "Status", "RegNo" };
                    ParamValues = new object[] { FromDate, ToDate, TransStatus,  objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0')};

                    wsGeneral.IwsGeneralClient IwsGeneralClient = GetWebService();
                    DataSet dsWS = IwsGeneralClient.wsGetDataset("uspImportTransRpt", ParamNames, ParamValues, "BRIRONEX", "BRIRONEX");
                    // Remote rows are merged only when the first returned table has at least one
                    // row.
                    if (dsWS != null && dsWS.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in dsWS.Tables[0].Rows)
                        {
                            dr["DataFlag"] = 'C';
                            // Copying ItemArray avoids adding a row owned by another table; values
                            // map by position, so the remote column order must match the local
                            // table.
                            ds.Tables[0].Rows.Add(dr.ItemArray);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A remote failure is logged and not rethrown, so the local rows are still
                    // returned.
                    GlobalError.ErrorHandling(100, ex, false, ex.Message, "blGetExportedXMLLog");
                }
            }
            return ds;
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);
            ParamCount = 2;
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int SrNo = 0;

            // SrNo increments after each call, giving columns positions 0 through 9 in listed
            // order.
            AddStringColumn("RegNo", "Reg. No", 12, true, true, SrNo++, DBNull.Value, false);
            AddDateColumn("EntryDate", "Entry Date", 12, true, true, SrNo++, DBNull.Value, false);
            AddStringColumn("EntryNo", "Entry No", 15, true, true, SrNo++, DBNull.Value, false);
            AddStringColumn("ExportTran", "ExportTran", 15, true, true, SrNo++, DBNull.Value, false);
            AddStringColumn("DocumentAlias", "DocumentAlias", 15, true, true, SrNo++, DBNull.Value, false);
            AddStringColumn("PartyName", "Party Name", 25, true, true, SrNo++, DBNull.Value, false);
            AddStringColumn("TrnsStatus", "Status", 10, true, true, SrNo++, DBNull.Value, false);
            AddDateColumn("ImpDate", "Import Date", 15, true, true, SrNo++, DBNull.Value, false);
            AddStringColumn("DataFlag", "DataFlag", 10, true, true, SrNo++, DBNull.Value, false);
            AddAmountColumn("Amount", "Amount", 10, true, true, SrNo++, false, false, 'y', false);


        }



    }
}
