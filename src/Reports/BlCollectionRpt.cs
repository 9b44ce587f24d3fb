/*
 * Builds a receipt collection report from a stored procedure, with columns chosen by a report
 * flag. blViewData sends filters and an order-by string to blGetReportData as name and value
 * arrays matched by position, and returns the result unchanged. SetColumnList adds columns only
 * for the flags "S", "L", "M" and "D". "S" passes false in the two flags of the cheque, card and
 * party columns, where the other three flags pass true. SetParamList receives tab names instead
 * and places every control on that tab. The integers in each AddParam match positions in
 * blViewData's argument list.
 */
using System;
using System.Data;
using SystemClass; using static SystemClass.General; using static SystemClass.Common;


namespace BL.Reports
{
   
   internal class blCollectionRpt : blReports
    {
        #region Constructors

        public blCollectionRpt()
        {
            GetDataSP = "uspCollectionReport";
        }

        public blCollectionRpt(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCollectionReport";
        }

        #endregion
        #region CustomFunctions

        /// <summary>
        /// The two arrays must stay the same length and in the same order. FlagSalePurchase is
        /// fixed at 'S' in the value array, and OrderString is sent under the name OrderBy.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, char BasisOf, long FKLocationID, char RptType, DataTable AccountFilter, DataTable ReferByFilter, DataTable SeriesFilter, DataTable SalesPersonFilter, char TranType, string OrderString)
        {
            var Params = new[] { "FromDate", "ToDate", "BasisOf", "FKLocationID", "RptType", "AccountFilter", "ReferByFilter", "SeriesFilter", "SalesPersonFilter", "FlagSalePurchase", "OrderBy" };
            var Vals = new object[] { FromDate, ToDate, BasisOf, FKLocationID, RptType, AccountFilter, ReferByFilter, SeriesFilter, SalesPersonFilter, 'S', OrderString };

            return blGetReportData(Params, Vals);
        }

        /// <summary>
        /// Any flag other than "S", "L", "M" or "D" leaves only what base.SetColumnList added.
        /// Within the accepted flags, NxtColPos gives consecutive positions in the order of the
        /// calls.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int NxtColPos = 0;

            base.SetColumnList(ReportFlag);

            if (ReportFlag == "S" || ReportFlag == "L" || ReportFlag == "M" || ReportFlag == "D")
            {
                AddStringColumn("ReceiptNo", "ReceiptNo", 30, true, true, NxtColPos++, 'x');
                AddStringColumn("CreatedBy", "Created By", 30, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("UserName", "UserName", 30, false, false, NxtColPos++, DBNull.Value);
                AddDateColumn("ReceiptDate", "ReceiptDate", 18, true, true, NxtColPos++, 'x');
                AddAmountColumn("ReceiptAmt", "ReceiptAmt", 18, true, true, NxtColPos++, true, true, 'y');
                AddStringColumn("InvoiceNo", "InvoiceNo", 30, true, true, NxtColPos++, 'x');
                AddDateColumn("InvoiceDate", "InvoiceDate", 18, true, true, NxtColPos++, 'x');
                AddAmountColumn("InvoiceAmt", "InvoiceAmt", 18, true, true, NxtColPos++, true, true, 'y');
                AddAmountColumn("RecdAgstInv", "RecdAgstInv", 18, true, true, NxtColPos++, true, true, 'y');
                AddAmountColumn("InvDueAmt", "InvDueAmt", 18, true, true, NxtColPos++, true, true, 'y');

                // Under "S" these four columns pass false, false; under "L", "M" and "D" they pass
                // true, true. Each branch adds exactly four columns, so the columns after it keep
                // the same positions in every layout.
                if (ReportFlag == "S")
                {
                    AddAmountColumn("InvPDCAmt", "InvPDCAmt", 18, false, false, NxtColPos++, true, true, 'y');
                    AddStringColumn("ChequeNo", "ChequeNo", 30, false, false, NxtColPos++, DBNull.Value);
                    AddDateColumn("ChequeDate", "ChequeDate", 18, false, false, NxtColPos++, DBNull.Value);
                    AddStringColumn("Bank", "Bank", 30, false, false, NxtColPos++, 'x');                }
                else
                {
                    AddAmountColumn("InvPDCAmt", "InvPDCAmt", 18, true, true, NxtColPos++, true, true, 'y');
                    AddStringColumn("ChequeNo", "ChequeNo", 30, true, true, NxtColPos++, DBNull.Value);
                    AddDateColumn("ChequeDate", "ChequeDate", 18, true, true, NxtColPos++, DBNull.Value);
                    AddStringColumn("Bank", "Bank", 30, true, true, NxtColPos++, 'x');
                }
                // These three are added for every accepted flag, at the same positions each time.
                AddStringColumn("BankAccount", "BankAccount", 30, true, true, NxtColPos++, 'x');
                AddStringColumn("DepositNo", "DepositNo", 30, true, true, NxtColPos++, DBNull.Value);
                AddDateColumn("DepositDate", "DepositDate", 18, true, true, NxtColPos++, DBNull.Value);

                // Same split as the cheque block: three card columns in each branch, with false
                // flags only under "S", so later positions stay aligned.
                if (ReportFlag == "S")
                {
                    AddStringColumn("CreditCardNo", "CreditCardNo", 30, false, false, NxtColPos++, DBNull.Value);
                    AddDateColumn("CreditCardDate", "CreditCardDate", 18, false, false, NxtColPos++, DBNull.Value);
                    AddStringColumn("CreditCardType", "CreditCardType", 30, false, false, NxtColPos++, DBNull.Value);
                }
                else
                {
                    AddStringColumn("CreditCardNo", "CreditCardNo", 30, true, true, NxtColPos++, DBNull.Value);
                    AddDateColumn("CreditCardDate", "CreditCardDate", 18, true, true, NxtColPos++, DBNull.Value);
                    AddStringColumn("CreditCardType", "CreditCardType", 30, true, true, NxtColPos++, DBNull.Value);
                }
                
                AddAmountColumn("RcptAmt", "RcptAmt", 18, true, true, NxtColPos++, true, true, 'y');
                AddAmountColumn("Rebate", "Rebate", 18, true, true, NxtColPos++, true, true, 'y');
                AddAmountColumn("Interest", "Interest", 18, true, true, NxtColPos++, true, true, 'y');
                AddIDColumn("FKReferByID", "FKReferByID", 10, false, false, NxtColPos++, false);
                AddStringColumn("ReferBy", "ReferBy", 30, true, true, NxtColPos++, DBNull.Value);
                AddStringColumn("Address", "Address", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("Station", "Station", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("District", "District", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("State", "State", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("Country", "Country", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("Locality", "Locality", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("Area", "Area", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("Zone", "Zone", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("Region", "Region", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("RcptReferBy", "Receipt ReferBy", 30, false, false, NxtColPos++, 'x');
                AddStringColumn("License1", "License 1", 15, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("License2", "License 2", 15, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("License3", "License 3", 15, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("License4", "License 4", 15, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("License5", "License 5", 15, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("GSTNo", "GSTIN", 15, false, false, NxtColPos++, DBNull.Value);
                AddDateColumn("GSTDate", "GST Date", 12, false, false, NxtColPos++, DBNull.Value);
                // Month is the only column whose flags depend on "M" alone: true, true under "M"
                // and false, false under "S", "L" and "D".
                if(ReportFlag == "M")
                {
                    AddStringColumn("Month", "Month", 30, true, true, NxtColPos++, DBNull.Value);
                }
                else
                {
                    AddStringColumn("Month", "Month", 30, false, false, NxtColPos++, DBNull.Value);
                }
                

                AddIDColumn("FKRcptID", "FKRcptID", 10, false, false, NxtColPos++, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, NxtColPos++, true);


                // Under "S" all four party columns pass false, false. Otherwise the first three
                // pass true, true, and PartyAlias passes true, false.
                if (ReportFlag == "S")
                {
                    AddStringColumn("Party", "Party", 30, false, false, NxtColPos++, 'x');
                    AddStringColumn("Account", "Account", 30, false, false, NxtColPos++, 'x');
                    AddStringColumn("SalesPerson", "SalesPerson", 30, false, false, NxtColPos++, DBNull.Value);
                    AddStringColumn("PartyAlias", "PartyAlias", 30, false, false, NxtColPos++, 'x');
                }
                else
                {
                    AddStringColumn("Party", "Party", 30, true, true, NxtColPos++, 'x');
                    AddStringColumn("Account", "Account", 30, true, true, NxtColPos++, 'x');
                    AddStringColumn("SalesPerson", "SalesPerson", 30, true, true, NxtColPos++, DBNull.Value);
                    AddStringColumn("PartyAlias", "PartyAlias", 30, true, false, NxtColPos++, 'x');
                }
                AddStringColumn("PartyReferBy", "PartyReferBy", 30, false, false, NxtColPos++, DBNull.Value);

                AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 30, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 30, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 30, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 30, false, false, NxtColPos++, DBNull.Value);

                AddStringColumn("EntryDateYearID", "EntryDateYearID", 30, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("EntryDateMonthID", "EntryDateMonthID", 30, false, false, NxtColPos++, DBNull.Value);

                AddDateColumn("GRNo", "RefNo", 18, false, false, NxtColPos++, DBNull.Value);
                AddStringColumn("GRDate", "RefDate", 30, false, false, NxtColPos++,DBNull.Value);
            }
        }

        /// <summary>
        /// Here ReportFlag is the tab name given to every control and is compared with "rtabArea"
        /// and "rtabStation", so its values differ from the letter flags SetColumnList checks. The
        /// second integers map to blViewData's positions: Location 3 (FKLocationID), ReportType 4
        /// (RptType), GenerateBasis 2 (BasisOf), Account 5, ReferBy 6, Series 7 and SalesPerson 8.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true);
            AddParam("Location", "cboLocation", typeof(long), ReportFlag, "rgb1", 2, 3, "Location", 100, 100, true, null, 1);
            AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 4, "Report Type", 100, 100, true, "S");
            AddParam("GenerateBasis", "cboReferByForBasis", typeof(char), ReportFlag, "rgb1", 4, 2, "Refer By On Basis", 100, 100, true, "C");
            AddParam("Account", "btnAccountFilter", typeof(string), ReportFlag, "rgb2", 5, 5, "Account", 100, 100, true,null,2);
            AddParam("ReferBy", "btnReferBy", typeof(string), ReportFlag, "rgb2", 6, 6, "Refer By", 100, 100, true);
            AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 7, 7, "Series", 100, 100, true);
            AddParam("SalesPerson", "btnSalesPersonFilter", typeof(string), ReportFlag, "rgb2", 8, 8, "Sales Person", 100, 100, true);

            // Area and Station controls are added only on their own tabs, and both use position
            // 10, the slot of OrderString. Only one of them can be added, because the flag can
            // equal only one of the two names.
            if(ReportFlag == "rtabArea")
            {
                AddParam("Area", "rgbAreaWp", typeof(string), ReportFlag, "", 9, 10, "Area", 100, 100, true,null,3) ;
            }

            if (ReportFlag == "rtabStation")
            {
                AddParam("Station", "rgbStationWp", typeof(string), ReportFlag, "", 9, 10, "Station", 100, 100, true, null, 3);
            }

            // ParamCount matches blViewData's eleven arguments, and OrderByStrPos 10 is
            // OrderString's zero-based position. Reordering blViewData's arguments means updating
            // both numbers and every AddParam position.
            ParamCount = 11;
            OrderByStrPos = 10;
        }

        #endregion


    }
}
