/*
 * Builds a marketing-group outstanding report from uspMktWiseOutstanding, which both constructors
 * set as GetDataSP. blViewData forwards a date range, one marketing group ID and a party filter
 * table to blGetReportData. SetColumnList lays out entry, party, location and amount columns.
 * SetParamList declares the date range, marketing group and customer inputs that supply those
 * values.
 */
using System;
using System.Data;


using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    class blMktGroupOutstandingRpt : blReports
    {
        #region Declaration
        #endregion

        #region Constructor
        public blMktGroupOutstandingRpt()
        {
            GetDataSP = "uspMktWiseOutstanding";
        }

        public blMktGroupOutstandingRpt(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspMktWiseOutstanding";
        }
        #endregion

        #region ViewData
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, long FKMktGroupID, DataTable PartyFilter)
        {
            // Names and values are matched by position; PartyFilter is sent as a DataTable, not as
            // a string list.
            string[] ParaList = { "FromDate", "ToDate", "FKMktGroupID", "PartyFilter" };
            object[] ValueList = { FromDate, ToDate, FKMktGroupID, PartyFilter };
            return base.blGetReportData(ParaList, ValueList);          
        }
        #endregion

        #region SetColumnList
        public override void SetColumnList(string ReportFlag)
        {
            int j = 0;
            base.SetColumnList(ReportFlag);

            // Several string columns use the overload with the extra char argument 'x', while
            // PartyAddress and PartyAlias do not; keep the same overload when editing a column so
            // its behaviour stays as it is.
            AddStringColumn("EntryNo", "EntryNo", 25, true, true, j++, 'x', false);
            AddStringColumn("EntryDate", "EntryDate", 25, true, true, j++, 'x', false);
            AddStringColumn("Party", "Party", 25 , true, true, j++, 'x', false);
            AddStringColumn("PartyAddress", "PartyAddress", 30, true, true, j++, false);
            AddStringColumn("PartyAlias", "PartyAlias", 10, true, true, j++, false);
            AddStringColumn("Station", "Station", 15, true, true, j++, 'x', false);
            AddStringColumn("Locality", "Locality", 15, true, true, j++, 'x', false);
            // NetAmt is the only column here given true for the last two amount flags. NoOfDays
            // and OverDueDays are int columns added through the generic AddColumn with
            // DBNull.Value.
            AddAmountColumn("NetAmt", "NetAmt", 15, true, true, j++, true, true);
            AddColumn("NoOfDays", "No Of Days", 10, false, false, DBNull.Value, typeof(int), j++, false, false);
            AddColumn("OverDueDays", "Overdue Days", 15, false, false, DBNull.Value, typeof(int), j++, false, false);
        }
        #endregion SetColumnList

        #region SetParamList
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            #region ParameterList
            base.AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true);
            base.AddParam("MarketingGrp", "cboMktGrp", typeof(long), "rtabHome", "rgb1", 2, 2, "Marketing Group", 90, 150, true);
            base.AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 3, 3, "Customer", 100, 100, true);
            
            base.ParamCount = 4;
            #endregion

        }
        #endregion SetParamList
    }
}
