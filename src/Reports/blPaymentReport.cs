/*
 * Builds a payment/collection report on top of blReports. blViewData sends eleven filter values,
 * paired by position with eleven parameter names, to the stored procedure "uspCollectionReport"
 * through GlobalConnection.GetDataSet and returns the DataSet it yields. SetColumnList first lets
 * the base register its columns, then registers this report's columns with indexes 0 through 43,
 * choosing the boolean flags by ReportFlag. SetParamList registers the filter parameters, adds an
 * Area or Station parameter for two specific flags, and sets ParamCount and OrderByStrPos so that
 * they line up with blViewData's arrays.
 */
using System.Data;
using SystemClass;

namespace BL.Reports
{
    class blPaymentReport : blReports
    {
        /// <summary>
        /// paraName and paraValue are matched by index, so adding, removing or reordering a
        /// parameter means changing both arrays at the same position. Otherwise a value would be
        /// sent under the wrong name.
        /// </summary>
        public DataSet blViewData(System.DateTime FromDate, System.DateTime ToDate, char BasisOf, long FKLocationID, char RptType, DataTable AccountFilter, DataTable ReferByFilter, DataTable SeriesFilter, DataTable SalesPersonFilter, char TranType, string OrderString)
        {
            // TranType is sent as "FlagSalePurchase" and OrderString as "OrderBy", so these names
            // differ from the C# argument names at those positions.
            string[] paraName = new string[] { "FromDate", "ToDate", "BasisOf", "FKLocationID", "RptType", "AccountFilter", "ReferByFilter", "SeriesFilter", "SalesPersonFilter", "FlagSalePurchase", "OrderBy" };
            object[] paraValue = new object[] { FromDate, ToDate, BasisOf, FKLocationID, RptType, AccountFilter, ReferByFilter, SeriesFilter, SalesPersonFilter, TranType, OrderString };
            return GlobalConnection.GetDataSet("uspCollectionReport", paraName, paraValue);
        }

        public override void SetColumnList(string ReportFlag)
        {
            // The base call runs first, so any columns it registers come before the ones added
            // here.
            base.SetColumnList(ReportFlag);
            AddStringColumn("ReceiptNo", "PaymentNo", 30, true, true, 0, System.DBNull.Value);
            AddDateColumn("ReceiptDate", "PaymentDate", 18, true, true, 1, System.DBNull.Value);
            AddAmountColumn("ReceiptAmt", "PaymentAmt", 18, true, true, 2, true, true, 'y');
            AddStringColumn("InvoiceNo", "InvoiceNo", 30, true, true, 3, System.DBNull.Value);
            AddDateColumn("InvoiceDate", "InvoiceDate", 18, true, true, 4, System.DBNull.Value);
            AddAmountColumn("InvoiceAmt", "InvoiceAmt", 18, true, true, 5, true, true, 'y');
            AddAmountColumn("RecdAgstInv", "RecdAgstInv", 18, true, true, 6, true, true, 'y');
            AddAmountColumn("InvDueAmt", "InvDueAmt", 18, true, true, 7, true, true, 'y');
            // For example, with ReportFlag "Summary" the PDC, cheque and bank columns (8 to 11)
            // are added with both boolean flags false. Any other flag, including "", adds them
            // with both flags true. The credit-card block at 56 follows the same rule.
            if (ReportFlag != "Summary")
            {
                AddAmountColumn("InvPDCAmt", "InvPDCAmt", 18, true, true, 8, true, true, 'y');
                AddStringColumn("ChequeNo", "ChequeNo", 30, true, true, 9, System.DBNull.Value);
                AddDateColumn("ChequeDate", "ChequeDate", 18, true, true, 10, System.DBNull.Value);
                AddStringColumn("Bank", "Bank", 30, true, true, 11, System.DBNull.Value);
            }
            else
            {
                AddAmountColumn("InvPDCAmt", "InvPDCAmt", 18, false, false, 8, true, true, 'y');
                AddStringColumn("ChequeNo", "ChequeNo", 30, false, false, 9, System.DBNull.Value);
                AddDateColumn("ChequeDate", "ChequeDate", 18, false, false, 10, System.DBNull.Value);
                AddStringColumn("Bank", "Bank", 30, false, false, 11, System.DBNull.Value);
            }
            AddStringColumn("BankAccount", "BankAccount", 30, true, true, 12, System.DBNull.Value);
            AddStringColumn("DepositNo", "DepositNo", 30, true, true, 13, System.DBNull.Value);
            AddDateColumn("DepositDate", "DepositDate", 18, true, true, 14, System.DBNull.Value);
            if (ReportFlag != "Summary")
            {
                AddStringColumn("CreditCardNo", "CreditCardNo", 30, true, true, 15, System.DBNull.Value);
                AddDateColumn("CreditCardDate", "CreditCardDate", 18, true, true, 16, System.DBNull.Value);
                AddStringColumn("CreditCardType", "CreditCardType", 30, true, true, 17, System.DBNull.Value);
            }
            else
            {
                AddStringColumn("CreditCardNo", "CreditCardNo", 30, false, false, 15, System.DBNull.Value);
                AddDateColumn("CreditCardDate", "CreditCardDate", 18, false, false, 16, System.DBNull.Value);
                AddStringColumn("CreditCardType", "CreditCardType", 30, false, false, 17, System.DBNull.Value);
            }
            AddAmountColumn("RcptAmt", "PayAmt", 18, true, true, 18, true, true, 'y');
            AddAmountColumn("Rebate", "Rebate", 18, true, true, 19, true, true, 'y');
            AddAmountColumn("Interest", "Interest", 18, true, true, 20, true, true, 'y');
            AddIDColumn("FKReferByID", "FKReferByID", 10, false, false, 21);
            AddStringColumn("ReferBy", "ReferBy", 30, true, true, 22, System.DBNull.Value);
            // Only an exactly empty ReportFlag gives the Party, Account and SalesPerson columns
            // true flags. "Summary" and every tab flag, such as "rtabArea", fall into the false
            // branch.
            if (ReportFlag == "")
            {
                AddStringColumn("Party", "Party", 30, true, true, 34, System.DBNull.Value);
                AddStringColumn("Account", "Account", 30, true, true, 35, System.DBNull.Value);
                AddStringColumn("SalesPerson", "SalesPerson", 30, true, true, 36, System.DBNull.Value);
            }
            else
            {
                AddStringColumn("Party", "Party", 30, false, false, 34, System.DBNull.Value);
                AddStringColumn("Account", "Account", 30, false, false, 35, System.DBNull.Value);
                AddStringColumn("SalesPerson", "SalesPerson", 30, false, false, 36, System.DBNull.Value);
            }
            // Indexes 23 to 33 are registered after 34 to 36, so a column's index is set by its
            // argument and not by the order of these calls.
            AddStringColumn("Station", "Station", 30, false, false, 23, System.DBNull.Value);
            AddStringColumn("District", "District", 30, false, false, 24, System.DBNull.Value);
            AddStringColumn("State", "State", 30, false, false, 25, System.DBNull.Value);
            AddStringColumn("Country", "Country", 30, false, false, 26, System.DBNull.Value);
            AddStringColumn("Locality", "Locality", 30, false, false, 27, System.DBNull.Value);
            AddStringColumn("Area", "Area", 30, false, false, 28, System.DBNull.Value);
            AddStringColumn("Zone", "Zone", 30, false, false, 29, System.DBNull.Value);
            AddStringColumn("Region", "Region", 30, false, false, 30, System.DBNull.Value);
            AddStringColumn("Month", "Month", 30, false, false, 31, System.DBNull.Value);
            AddIDColumn("FKRcptID", "FKRcptID", 10, false, false, 32);
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, 33);
            AddStringColumn("PartyReferBy", "PartyReferBy", 30, false, false, 37, System.DBNull.Value);
            AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 30, false, false, 38, System.DBNull.Value);
            AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 30, false, false, 39, System.DBNull.Value);
            AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 30, false, false, 40, System.DBNull.Value);
            AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 30, false, false, 41, System.DBNull.Value);
            AddStringColumn("EntryDateYearID", "EntryDateYearID", 30, false, false, 42, System.DBNull.Value);
            AddStringColumn("EntryDateMonthID", "EntryDateMonthID", 30, false, false, 43, System.DBNull.Value);
        }

        public override void SetParamList(string ReportFlag)
        {
            // The base parameters are registered before this report's own parameters.
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(System.DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null);
            AddParam("Location", "cboLocation", typeof(System.Int64), ReportFlag, "rgb1", 2, 3, "Location", 100, 100, true, null);
            // Report Type defaults to 'S' and Generate Basis to 'C'. These are the char values
            // later passed as RptType and BasisOf.
            AddParam("ReportType", "cboReportType", typeof(System.Char), ReportFlag, "rgb1", 3, 4, "Report Type", 100, 100, true, 'S');
            AddParam("GenerateBasis", "cboReferByForBasis", typeof(System.Char), ReportFlag, "rgb1", 4, 2, "Generate Basis", 100, 100, true, 'C');

            AddParam("Account", "btnAccountFilter", typeof(System.String), ReportFlag, "rgb2", 5, 5, "Account", 100, 100, true, null);
            AddParam("ReferBy", "btnReferBy", typeof(System.String), ReportFlag, "rgb2", 6, 6, "Refer By", 100, 100, true, null);
            AddParam("Series", "btnSeriesFilter", typeof(System.String), ReportFlag, "rgb2", 7, 7, "Series", 100, 100, true, null);
            AddParam("SalesPerson", "btnSalesPersonFilter", typeof(System.String), ReportFlag, "rgb2", 8, 8, "Sales Person", 100, 100, true, null);

            // Area and Station share positions 9 and 10. Because ReportFlag cannot equal both
            // strings, at most one of them is added.
            if (ReportFlag == "rtabArea")
                AddParam("Area", "rgbArea", typeof(System.String), ReportFlag, "", 9, 10, "Area", 100, 100, true, null);
            if (ReportFlag == "rtabStation")
                AddParam("Station", "rgbStation", typeof(System.String), ReportFlag, "", 9, 10, "Station", 100, 100, true, null);

            // ParamCount 11 equals the length of blViewData's paraName and paraValue arrays, and
            // OrderByStrPos 10 is the index of "OrderBy" in paraName. Changing those arrays means
            // updating these values too.
            ParamCount = 11;
            OrderByStrPos = 10;
        }
    }
}
