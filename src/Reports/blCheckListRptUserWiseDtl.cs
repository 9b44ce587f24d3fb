/*
 * Sets up a report of transaction activity per user. Both constructors point GetDataSP at
 * uspGetTranDtlUserWise, blViewData sends the caller's filters on through blGetReportData, and the
 * two overrides add the grid columns and the filter parameters after the base class has added its
 * own.
 */
using System;
using SystemClass;
using System.Data;


namespace BL.Reports
{
    class blCheckListRptUserWiseDtl : blReports
    {

        /// <summary>
        /// Both constructors set the same procedure name, so the report uses it whichever
        /// constructor creates it.
        /// </summary>
        public blCheckListRptUserWiseDtl()
        {
            GetDataSP = "uspGetTranDtlUserWise";
        }
        public blCheckListRptUserWiseDtl(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            :base( ConnectionString,  objSystemDef,  objReturnTypes)
        {
            GetDataSP = "uspGetTranDtlUserWise";
        }

        /// <summary>
        /// Builds two parallel arrays and lets blGetReportData run the query; names and values are
        /// matched by position, so a new value needs its name at the same index. IsCreatedRecord is
        /// forwarded as an untyped object exactly as given.
        /// </summary>
        public DataSet blViewData(string UserFilter, DateTime FromDate,DateTime  ToDate, object IsCreatedRecord, string StrTranName, long UserID, bool IsPrintCount)
        {

            string[] QryParam = { "FilterUser", "FromDate", "ToDate", "IsCreatedRecord", "StrTranName", "UserID", "IsPrintCount" };

            object[] Values = { UserFilter, FromDate, ToDate, IsCreatedRecord, StrTranName, UserID,  IsPrintCount };
            
            return blGetReportData(QryParam, Values);
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // Toggle numbers the columns 0 to 9 in call order; SRNo goes through the general
            // AddColumn with an explicit int type.
            int Toggle = 0;
            AddIDColumn("FKUserID", "FKUserID", 10, false, false, Toggle++,false);
            AddStringColumn("UserName", "UserName", 30, true, true, Toggle++, 'x',false);
            AddStringColumn("TranName", "TranName", 30, true, true, Toggle++, 'x',false);
            AddDateColumn("DATE_MODIFIED", "DATE_MODIFIED", 18,true, true, Toggle++, System.DBNull.Value, false);
            AddStringColumn("Remark", "Remark", 50, true, true, Toggle++, System.DBNull.Value, false);
            AddStringColumn("Activity", "Activity", 30, true, true, Toggle++,System.DBNull.Value, false);
            AddColumn("SRNo", "SRNo", 20, false, false, System.DBNull.Value, typeof(int), Toggle++, false, false, System.DBNull.Value, false);

            // These last three columns pass true as their final argument, as the key and status
            // columns of the check list do.
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, Toggle++, true);
            AddIDColumn("FKID", "FKID", 10, false, false, Toggle++, true);
            AddStringColumn("TranAlias", "TranAlias", 30, true, true, Toggle++, System.DBNull.Value, true);
        }
        public override void SetParamList( string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 1, "Date Range", 0, 0, true,null,0);
            AddParam("Transaction", "btnTransactionFilter", typeof(string), "rtabHome", "rgb1", 2, 4, "Transaction",100,100, true,null,0);
            AddParam("Users", "btnUserFilter", typeof(string), "rtabHome", "rgb1", 3, 0, "Users",100,100,true,null,0);
            // ParamCount is assigned a literal rather than computed from the AddParam calls.
            ParamCount = 6;
        }
    }
}
