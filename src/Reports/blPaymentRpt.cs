/*
 * Produces the collection report. blViewData sends a date range, basis, location, report type,
 * four filter tables, a transaction flag and an ordering string to uspCollectionReport through
 * blGetReportData. SetColumnList registers columns only for report flags S, L, M and D, and shows
 * fewer of them for S. SetParamList builds the filter controls. The OrderByStrPos it sets is the
 * slot of OrderBy in blViewData's name array, so the two must stay aligned.
 */
using System.Data;

namespace BL.Reports
{
    internal class blPaymentRpt : blReports
    {
        public blPaymentRpt()
        {
            GetDataSP = "uspCollectionReport";
        }

        public blPaymentRpt(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCollectionReport";
        }

        /// <summary>
        /// The sale/purchase flag comes from the caller as TranType and is sent under the name
        /// FlagSalePurchase.
        /// </summary>
        public DataSet blViewData(System.DateTime FromDate, System.DateTime ToDate, char BasisOf, long FKLocationID, char RptType, DataTable AccountFilter, DataTable ReferByFilter, DataTable SeriesFilter, DataTable SalesPersonFilter, char TranType, string OrderString)
        {
            // Names and values are matched by index; OrderBy is slot 10, the last one, which is
            // the value OrderByStrPos holds.
            string[] objParamName = { "FromDate", "ToDate", "BasisOf", "FKLocationID", "RptType", "AccountFilter", "ReferByFilter", "SeriesFilter", "SalesPersonFilter", "FlagSalePurchase", "OrderBy"};
            object[] objParamValue = { FromDate, ToDate, BasisOf, FKLocationID, RptType, AccountFilter, ReferByFilter, SeriesFilter, SalesPersonFilter, TranType, OrderString};
            return blGetReportData(objParamName, objParamValue);
        }

        public override void SetColumnList(string ReportFlag)
        {
            // The counter starts before the base call, but the base cannot see this local, so the
            // first column added here still gets position 0.
            int i = 0;
            base.SetColumnList(ReportFlag);

            // For flags S, L, M and D the same columns are added in the same order, and only
            // visibility differs. For example, ReceiptNo is 0, InvDueAmt 7 and InvPDCAmt 8 for
            // every one of them. Any other flag keeps only what the base registered.
            if (ReportFlag == "S" || ReportFlag == "L" || ReportFlag == "M" || ReportFlag == "D")
            {
                AddStringColumn("ReceiptNo", "ReceiptNo", 30, true, true, i++, System.DBNull.Value);
                AddDateColumn("ReceiptDate", "ReceiptDate", 18, true, true, i++, System.DBNull.Value);
                AddAmountColumn("ReceiptAmt", "ReceiptAmt", 18, true, true, i++, true, true, 'y');

                AddStringColumn("InvoiceNo", "InvoiceNo", 30, true, true, i++, System.DBNull.Value);
                AddDateColumn("InvoiceDate", "InvoiceDate", 18, true, true, i++, System.DBNull.Value);
                AddAmountColumn("InvoiceAmt", "InvoiceAmt", 18, true, true, i++, true, true, 'y');
                AddAmountColumn("RecdAgstInv", "RecdAgstInv", 18, true, true, i++, true, true, 'y');
                AddAmountColumn("InvDueAmt", "InvDueAmt", 18, true, true, i++, true, true, 'y');

                // S registers the PDC and cheque columns hidden, while L, M and D show them. Both
                // branches fill the same four slots, so later positions do not depend on the flag.
                if (ReportFlag == "S")
                {
                    AddAmountColumn("InvPDCAmt", "InvPDCAmt", 18, false, false, i++, true, true, 'y');
                    AddStringColumn("ChequeNo", "ChequeNo", 30, false, false, i++, System.DBNull.Value);
                    AddDateColumn("ChequeDate", "ChequeDate", 18, false, false, i++, System.DBNull.Value);
                    AddStringColumn("Bank", "Bank", 30, false, false, i++, System.DBNull.Value);
                }
                else
                {
                    AddAmountColumn("InvPDCAmt", "InvPDCAmt", 18, true, true, i++, true, true, 'y');
                    AddStringColumn("ChequeNo", "ChequeNo", 30, true, true, i++, System.DBNull.Value);
                    AddDateColumn("ChequeDate", "ChequeDate", 18, true, true, i++, System.DBNull.Value);
                    AddStringColumn("Bank", "Bank", 30, true, true, i++, System.DBNull.Value);
                }

                AddStringColumn("BankAccount", "BankAccount", 30, true, true, i++, System.DBNull.Value);
                AddStringColumn("DepositNo", "DepositNo", 30, true, true, i++, System.DBNull.Value);
                AddDateColumn("DepositDate", "DepositDate", 18, true, true, i++, System.DBNull.Value);

                // The card columns follow the same rule: hidden for S and shown for the other
                // three flags.
                if (ReportFlag == "S")
                {
                    AddStringColumn("CreditCardNo", "CreditCardNo", 30, false, false, i++, System.DBNull.Value);
                    AddDateColumn("CreditCardDate", "CreditCardDate", 18, false, false, i++, System.DBNull.Value);
                    AddStringColumn("CreditCardType", "CreditCardType", 30, false, false, i++, System.DBNull.Value);
                }
                else
                {
                    AddStringColumn("CreditCardNo", "CreditCardNo", 30, true, true, i++, System.DBNull.Value);
                    AddDateColumn("CreditCardDate", "CreditCardDate", 18, true, true, i++, System.DBNull.Value);
                    AddStringColumn("CreditCardType", "CreditCardType", 30, true, true, i++, System.DBNull.Value);
                }
                AddAmountColumn("RcptAmt", "RcptAmt", 18, true, true, i++, true, true, 'y');
                AddAmountColumn("Rebate", "Rebate", 18, true, true, i++, true, true, 'y');
                AddAmountColumn("Interest", "Interest", 18, true, true, i++, true, true, 'y');
                // FKReferByID passes false as its last argument, while FKRcptID and FKSeriesID
                // below pass true.
                AddIDColumn("FKReferByID", "FKReferByID", 10, false, false, i++, false);
                AddStringColumn("ReferBy", "ReferBy", 30, true, true, i++, System.DBNull.Value);
                AddStringColumn("Station", "Station", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("District", "District", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("State", "State", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("Country", "Country", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("Locality", "Locality", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("Area", "Area", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("Zone", "Zone", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("Region", "Region", 30, false, false, i++, System.DBNull.Value);

                // Month is visible only for M, but every flag here keeps its slot.
                if (ReportFlag == "M")
                {
                    AddStringColumn("Month", "Month", 30, true, true, i++, System.DBNull.Value);
                }
                else
                {
                    AddStringColumn("Month", "Month", 30, false, false, i++, System.DBNull.Value);
                }
                AddIDColumn("FKRcptID", "FKRcptID", 10, false, false, i++, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, true);

                // Party, Account and SalesPerson are hidden for S and shown otherwise.
                if (ReportFlag == "S")
                {
                    AddStringColumn("Party", "Party", 30, false, false, i++, System.DBNull.Value);
                    AddStringColumn("Account", "Account", 30, false, false, i++, System.DBNull.Value);
                    AddStringColumn("SalesPerson", "SalesPerson", 30, false, false, i++, System.DBNull.Value);
                }
                else
                {
                    AddStringColumn("Party", "Party", 30, true, true, i++, System.DBNull.Value);
                    AddStringColumn("Account", "Account", 30, true, true, i++, System.DBNull.Value);
                    AddStringColumn("SalesPerson", "SalesPerson", 30, true, true, i++, System.DBNull.Value);
                }
                // The remaining refer-by and entry-date columns are hidden for all four flags.
                AddStringColumn("PartyReferBy", "PartyReferBy", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("EntryDateYearID", "EntryDateYearID", 30, false, false, i++, System.DBNull.Value);
                AddStringColumn("EntryDateMonthID", "EntryDateMonthID", 30, false, false, i++, System.DBNull.Value);
            }
        }

        /// <summary>
        /// DateRange has no group, caption or size, unlike the other controls. Report type defaults
        /// to S and the refer-by basis to C.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(System.DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);
            AddParam("Location", "cboLocation", typeof(long), ReportFlag, "rgb1", 2, 3, "Location", 100, 100, true, null, 1);
            AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 4, "Report Type", 100, 100, true, "S", 0);
            AddParam("GenerateBasis", "cboReferByForBasis", typeof(char), ReportFlag, "rgb1", 4, 2, "Refer By On Basis", 100, 100, true, "C", 0);

            AddParam("Account", "btnAccountFilter", typeof(string), ReportFlag, "rgb2", 5, 5, "Account", 100, 100, true, null, 2);
            AddParam("ReferBy", "btnReferBy", typeof(string), ReportFlag, "rgb2", 6, 6, "Refer By", 100, 100, true, null, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 7, 7, "Series", 100, 100, true, null, 0);
            AddParam("SalesPerson", "btnSalesPersonFilter", typeof(string), ReportFlag, "rgb2", 8, 8, "Sales Person", 100, 100, true, null, 0);
            // The Area and Station filters are added only on their own tabs, in slot 9.
            if (ReportFlag == "rtabArea")
            {
                AddParam("Area", "rgbAreaWp", typeof(string), ReportFlag, "", 9, 10, "Area", 100, 100, true, null, 3);
            }
            if (ReportFlag == "rtabStation")
            {
                AddParam("Station", "rgbStationWp", typeof(string), ReportFlag, "", 9, 10, "Station", 100, 100, true, null, 3);
            }
            // OrderByStrPos 10 matches OrderBy's slot in blViewData. No ColumnStrPos is set here,
            // and blViewData sends no column string parameter.
            ParamCount = 11;
            OrderByStrPos = 10;
        }
    }
}
