/*
 * Lists customers' cards with issue and expiry dates from uspIssueExpiryCard, filtered by an issue
 * date range, an expiry range and a customer filter table. blViewData passes its five values to
 * blGetReportData in a fixed name/value order. SetColumnList lays out the customer, contact and
 * location columns, followed by issue date, expiry date and card number. SetParamList registers
 * the matching date pickers and customer button.
 */
using System;
using System.Data;

namespace BL.Reports
{
    class blIssueExipryCard : blReports
    { 
        public blIssueExipryCard()
        {
            GetDataSP = "uspIssueExpiryCard";
        }
        public blIssueExipryCard(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspIssueExpiryCard";
        }

        /// <summary>
        /// The date arguments are typed object and are passed to the procedure as given, without
        /// conversion.
        /// </summary>
        public DataSet blViewData(object IssueFrDate, object IssueToDate, object ExpiryFrDate, object ExpiryToDate, DataTable PartyFilter)
        {
            // Names pair with values by position, so the two arrays must keep the same order.
            string[] ParameterList = new string[] { "IssueFrDate", "IssueToDate", "ExpiryFrDate", "ExpiryToDate", "PartyFilter" };
            object[] ValueList = new object[] { IssueFrDate, IssueToDate, ExpiryFrDate, ExpiryToDate, PartyFilter };
            return blGetReportData(ParameterList, ValueList);
        }
        public override void SetColumnList(string ReportFlag)
        {

            int Cnt = 0;
            // Base columns come first; Cnt gives each column below the next display position.
            base.SetColumnList(ReportFlag);
            AddIDColumn("PKCustomerID", "PKCustomerID", 10, false, false, Cnt++);
            AddStringColumn("Customer", "Customer", 20, true, true, Cnt++, 'x');
            AddStringColumn("Alias", "Alias", 20, false, false, Cnt++, DBNull.Value, false);
            AddStringColumn("Address", "Address", 10, false, false, Cnt++, DBNull.Value, false);
            AddStringColumn("Phone", "Phone", 10, false, false, Cnt++, DBNull.Value, false);
            AddStringColumn("Mobile", "Mobile", 10, false, false, Cnt++, DBNull.Value, false);
            AddStringColumn("Fax", "Fax", 10, false, false, Cnt++, DBNull.Value, false);
            AddStringColumn("Email", "Email", 10, false, false, Cnt++, DBNull.Value, false);
            AddStringColumn("Website", "Website", 10, false, false, Cnt++, DBNull.Value, false);
            AddDateColumn("DOB", "DOB", 10, false, false, Cnt++, DBNull.Value, false);
            AddDateColumn("DOW", "DOW", 10, false, false, Cnt++, DBNull.Value, false);
            AddStringColumn("Station", "Station", 10, false, false, Cnt++, 'x');
            AddStringColumn("Region", "Region", 10, false, false, Cnt++, 'x');
            AddStringColumn("Area", "Area", 10, false, false, Cnt++, 'x');
            AddStringColumn("Locality", "Locality", 10, false, false, Cnt++, 'x');
            AddDateColumn("Issue Date", "Issue Date", 15, true, true, Cnt++, DBNull.Value);
            AddDateColumn("Expiry Date", "Expiry Date", 15, true, true, Cnt++, DBNull.Value);
            AddStringColumn("Card No", "Card No", 20, true, true, Cnt++, DBNull.Value, false);

        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The DateRange control supplies the issue dates, and the two pickers bound the expiry
            // date from below and above.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Issue Date", 100, 100);
            AddParam("ExpiryDateFrom", "DateTimePicker", typeof(DateTime), "rtabHome", "rgb1", 2, 2, "Valid Till >=", 65, 100);
            AddParam("ExpiryDateUpto", "DateTimePicker", typeof(DateTime), "rtabHome", "rgb1", 3, 3, "Valid Till <=", 65, 100);
            AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 4, 4, "Customer", 100, 100);


            // Four controls are added here, and ParamCount is set to 5.
            ParamCount = 5;
        }


    }
}
