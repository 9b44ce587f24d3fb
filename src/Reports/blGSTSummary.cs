/*
 * Builds a GST summary report on the uspGetBillDetails stored procedure. blViewData packs the
 * filter values into parallel name and value arrays and hands them to the inherited
 * blGetReportData. SetParamList adds a date range and four transaction-type check boxes on top of
 * the base parameters. Both constructors set GetDataSP, so either one queries the same procedure.
 */
using System;
using System.Data;
using SystemClass;
using Microsoft.Data.SqlClient;

namespace BL.Reports
{
    class blGSTSummary : blReports
    {
        public blGSTSummary() : base()
        {
            GetDataSP = "uspGetBillDetails";
        }

        public blGSTSummary(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetBillDetails";
        }

        public DataSet blViewData(string TrnType, DateTime DateFrom, DateTime DateUpto, string DateFormat,
                                  string TaxTypeStr, long FKLocationID,DataTable LocationFilter,bool InclCrDrData)
        {
            // Names and values pair by position, so both arrays must keep the same order and
            // length, nine entries each. DateUpto is sent as midnight of the following day, so 15
            // Mar 10:30 becomes 16 Mar 00:00. The user ID comes from objSystemDef rather than from
            // the caller.
            string[] ParaName = {"TrnType", "DateFrom", "DateUpto", "DateFormat","TaxTypeStr", "FKLocationID", "FKUserID",
                                 "LocationFilter", "InclCrDrData" };
            object[] ParaValue ={TrnType, DateFrom, DateUpto.AddDays(1).Date, DateFormat,TaxTypeStr, FKLocationID,
                                 objSystemDef.UserID,LocationFilter, InclCrDrData};

            return blGetReportData(ParaName, ParaValue);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "", 0, 0, true, null);

            AddParam("chkSalesInv", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 3, "Sales Invoice/Debit Note", 175, 100, true, false,1);
            AddParam("chkSalesCrNote", "CheckBox", typeof(bool), "rtabHome", "rgb1", 4, 4, "Sales Credit Note", 175, 100, true, false,1);
            AddParam("chkPurInv", "CheckBox", typeof(bool), "rtabHome", "rgb1", 5, 5, "Purchase Invoice/Credit Note", 175, 100, true, false,1);
            AddParam("chkPurCrNote", "CheckBox", typeof(bool), "rtabHome", "rgb1", 6, 6, "Purchase Debit Note", 175, 100, true, false,1);

            ParamCount = 7;
        }
    }
}
