/*
 * Defines a report over scheduled mail and SMS items, read through the uspScheduleRpt procedure.
 * blViewData passes a date range, three status flags, a report-for character and five party filter
 * tables to the base data call. SetColumnList and SetParamList describe the grid and the filter
 * controls on the home ribbon tab.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace BL.Reports
{
    internal class blScheduleReport : blReports
    {
        public blScheduleReport()
        {
            GetDataSP = "uspScheduleRpt";
        }
        public blScheduleReport(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspScheduleRpt";
        }


        /// <summary>
        /// Fld and obj must stay in the same order, because each name is matched to the value at
        /// the same index. RptFor is passed as a single character.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, bool IsSent, bool IsPending, bool IsCancel,char RptFor,
            DataTable FilterCustomer, DataTable FilterVendor, DataTable FilterReferBy, DataTable FilterAccount, DataTable FilterAddressBook)
        {
            string[] Fld = { "FromDate", "ToDate", "IsSent", "IsPending", "IsCancel", "RptFor", "FilterCustomer", "FilterVendor", "FilterReferBy", "FilterAccount", "FilterAddressBook" };
            object[] obj = { FromDate, ToDate, IsSent, IsPending, IsCancel, RptFor,FilterCustomer, FilterVendor, FilterReferBy, FilterAccount, FilterAddressBook };

            return blGetReportData(Fld, obj);
        }
        public override void SetColumnList(string ReportFlag)
        {
            int seqNo = 0;
            base.SetColumnList(ReportFlag);
            // The three key columns are added hidden, and they take the first sequence numbers 0
            // to 2, ahead of the visible Type column.
            AddIDColumn("PKMailSMSScheduleID", "PKMailSMSScheduleID", 10, false, false, seqNo++);
            AddIDColumn("PKMailID", "PKMailID", 10, false, false, seqNo++);
            AddIDColumn("PKSMSID", "PKSMSID", 10, false, false, seqNo++);
            AddStringColumn("Type", "Type", 30, true, true, seqNo++, DBNull.Value);
            AddStringColumn("ScheduleFor", "ScheduleFor", 30, true, true, seqNo++, DBNull.Value);
            AddStringColumn("Party", "Party", 30, true, true, seqNo++, 'x');
            AddStringColumn("Receiver", "Receiver", 30, true, true, seqNo++, DBNull.Value);
            AddStringColumn("Message", "Message", 30, false, false, seqNo++, DBNull.Value);
            AddStringColumn("FormName", "FormName", 30, true, true, seqNo++, DBNull.Value);
            AddStringColumn("AttachmentType", "AttachmentType", 30, true, true, seqNo++, DBNull.Value);
            AddDateColumn("SentDate", "SentDate", 18, false, false, seqNo++, DBNull.Value);
            AddStringColumn("SentStatus", "SentStatus", 30, true, true, seqNo++, DBNull.Value);
            AddStringColumn("Subject", "Subject", 100, false, false, seqNo++, DBNull.Value);
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0);
            // The Sent, Pending and Cancelled check boxes share one group and pass the same extra
            // trailing arguments.
            AddParam("Sent", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 2, "Sent", 100, 20, true, true);
            AddParam("Pending", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 3, "Pending", 100, 20, true, true);
            AddParam("Cancelled", "CheckBox", typeof(bool), "rtabHome", "rgb1", 4, 4, "Cancelled", 100, 20, true, true);
            AddParam("ReportFor", "cboReportFor", typeof(Char), "rtabHome", "rgb2", 5, 5, "For", 40, 100);
            AddParam("ContactList", "btnContactList", typeof(string), "rtabHome", "rgb3", 6, 6, "Contact List", 100, 100);

            // Assigned directly as a count and not derived from the AddParam calls above.
            ParamCount = 11;
        }
    }
}
