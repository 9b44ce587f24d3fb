/*
 * Builds a purchase challan status report in summary or detail form, filtered by date range,
 * adjustment status flags, party and series. blViewData picks one of two stored procedures from
 * the Summary character, fetches through blGetReportData and, for the detail form 'L', calls
 * MergingCommonRowsForDtlReport to blank repeated challan fields. SetColumnList lays out columns
 * for "L" and for every other flag, and the challan column names it uses are the ones the merge
 * step reads and clears.
 */
using SystemClass;
using System;
using System.Data;
using GeneralClass;

namespace BL.Reports
{
    internal class blPurchaseChallanStatus : blReports
    {
        /// <summary>
        /// GetDataSP starts empty; blViewData assigns it before every fetch.
        /// </summary>
        public blPurchaseChallanStatus()
        {
            GetDataSP = "";
        }

        public blPurchaseChallanStatus(string ConnectionString, SystemDef objSystemDef,
            ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// All, Pending, Adjusted and PartiallyAdjusted go through unchanged as separate booleans,
        /// and PartyFilter and SeriesFilter go to the procedure as DataTables.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate, char Summary,
            bool All, bool Pending, bool Adjusted, bool PartiallyAdjusted, string TranAlias,
            DataTable PartyFilter, DataTable SeriesFilter)
        {
            DataSet dsBluePrint = new DataSet();
            // Whatever the caller passes, TranAlias is replaced with a fixed alias before it
            // reaches the merge step.
            TranAlias = "PPSL";

            // Summary and TranAlias are not sent to the database; the eight names and values are
            // paired by position, so both arrays must keep the same order.
            string[] paramsNames = {"FromDate",
                                    "ToDate",
                                    "All",
                                    "Pending",
                                    "Adjusted",
                                    "PartiallyAdjusted",
                                    "PartyFilter",
                                    "SeriesFilter"};
            object[] args = { fromDate,
                              toDate,
                              All,
                              Pending,
                              Adjusted,
                              PartiallyAdjusted,
                              PartyFilter,
                              SeriesFilter };

            // Only 'S' selects the summary procedure; 'L' and any other character select the
            // detail one, but only 'L' is followed by the merge below.
            if (Summary == 'S')
            {
                GetDataSP = "uspGetPurchaseChallanStatusSummary";
            }
            else
            {
                GetDataSP = "uspGetPurchaseChallanStatusDetail";
            }

            dsBluePrint = blGetReportData(paramsNames, args);

            // The merge runs after the fetch and only on detail data, since it rewrites rows
            // already loaded into Tables[0].
            if (Summary == 'L')
            {
                MergingCommonRowsForDtlReport(dsBluePrint, TranAlias, 'P');
            }

            return dsBluePrint;
        }

        /// <summary>
        /// For n rows this runs n Select calls over the whole table, each building its filter from
        /// that row's current values.
        /// </summary>
        private void MergingCommonRowsForDtlReport(DataSet dsPending, string TranAlias, char TranType)
        {
            string ChallanEntryNoFn = "";
            string ChallanEntryDateFn = "";
            string PKChallanIDFn = "";
            string PKChallanIDSrFn = "";
            string ChallanTranNameFn = "";
            // These locals hold the column names shared by the Select filter and the clearing
            // step; each must exist in Tables[0] as laid out by the "L" branch of SetColumnList,
            // or reading dr by that name throws.
            string VenCusNameFn = "Vendor";

            ChallanEntryNoFn = "ChallanEntryNo";
            ChallanEntryDateFn = "ChallanEntryDate";
            PKChallanIDFn = "ChallanID";
            PKChallanIDSrFn = "ChallanSrID";
            ChallanTranNameFn = "ChallanTranName";

            DataRow[] TranRows;
            // Each row serves as a key to find every row of the same challan; rows are only
            // edited, never added or removed, so changing values while enumerating Rows is
            // allowed.
            foreach (DataRow dr in dsPending.Tables[0].Rows)
            {
                // The filter matches rows that agree on challan number, vendor, TaxAmt, NetAmt,
                // challan ID, challan series ID, Status and challan transaction name, so the
                // invoice rows of one challan form one group while a different challan sharing the
                // number but not the ID does not.
                TranRows = dsPending.Tables[0].Select(" " + ChallanEntryNoFn + "='" + GeneralClass.BrironexConvert.ToString(dr[ChallanEntryNoFn]) + "' And " +
                                                                VenCusNameFn + " ='" + GeneralClass.BrironexConvert.ToString(dr[VenCusNameFn]).Replace("'", "") + "' And " +
                                                                " TaxAmt  = " + GeneralClass.BrironexConvert.ToDecimal(dr["TaxAmt"]).ToString() + "  And " +
                                                                " NetAmt  = " + GeneralClass.BrironexConvert.ToDecimal(dr["NetAmt"]).ToString() + "  And " +
                                                                " " + PKChallanIDFn + " =" + GeneralClass.BrironexConvert.ToInt64(dr[PKChallanIDFn]).ToString() + "  And " +
                                                                " " + PKChallanIDSrFn + " = " + GeneralClass.BrironexConvert.ToInt64(dr[PKChallanIDSrFn]).ToString() + "  And " +
                                                                " Status ='" + GeneralClass.BrironexConvert.ToString(dr["Status"]) + "' And " +
                                                                " " + ChallanTranNameFn + "='" + GeneralClass.BrironexConvert.ToString(dr[ChallanTranNameFn]) + "'");

                // A single match means the challan has only one row, so nothing is changed.
                if (TranRows.Length > 1)
                {
                    // Cnt counts the matches, so the first row returned by Select keeps its
                    // challan fields and every later one is cleared: for challan CH1 with three
                    // invoice rows, the first still shows CH1, its date, vendor and amounts, while
                    // the other two show empty challan columns but keep their own EntryNo, RefNo
                    // and Amount.
                    int Cnt = 1;
                    foreach (DataRow dt in TranRows)
                    {
                        if (Cnt > 1)
                        {
                            dt[ChallanEntryNoFn] = "";
                            dt[ChallanEntryDateFn] = DBNull.Value;
                            dt[VenCusNameFn] = "";
                            dt["TaxAmt"] = DBNull.Value;
                            dt["NetAmt"] = DBNull.Value;
                            dt[PKChallanIDFn] = DBNull.Value;
                            dt[PKChallanIDSrFn] = DBNull.Value;
                            dt["Status"] = DBNull.Value;
                            dt[ChallanTranNameFn] = DBNull.Value;
                        }
                        Cnt += 1;
                    }
                }
            }
        }

        public override void SetColumnList(string ReportFlag)
        {
            int colIndex = 0;

            // Flag "L" gives the detail layout, with challan-level columns first and the invoice
            // columns (TranName, EntryNo, RefNo, InvTaxAmt, Amount and the payment splits) after
            // them; every other flag gives the summary layout below.
            if (ReportFlag == "L")
            {
                base.SetColumnList(ReportFlag);

                // The challan columns from here to ChallanSrID, together with Status, carry the
                // names that MergingCommonRowsForDtlReport reads and clears, so renaming one means
                // changing the matching local or literal there too.
                AddStringColumn("ChallanEntryNo", "ChallanEntryNo", 18, false, false, colIndex++);
                AddStringColumn("ChallanTranName", "ChallanTranName", 18, true, true, colIndex++, IsMandatory: true);
                AddDateColumn("ChallanEntryDate", "ChallanEntryDate", 18, true, true, colIndex++, IsMandatory: true);
                AddStringColumn("Vendor", "Vendor", 18, true, true, colIndex++, IsMandatory: true);
                AddStringColumn("Alias", "Alias", 18, false, false, colIndex++);
                AddStringColumn("Address", "Address", 18, false, false, colIndex++);
                AddStringColumn("Phone", "Phone", 10, false, false, colIndex++);
                AddStringColumn("Mobile", "Mobile", 10, false, false, colIndex++);
                AddStringColumn("Fax", "Fax", 10, false, false, colIndex++);
                AddStringColumn("Email", "Email", 10, false, false, colIndex++);
                AddStringColumn("Website", "Website", 10, false, false, colIndex++);
                AddDateColumn("DOB", "DOB", 10, false, false, colIndex++);
                AddDateColumn("DOW", "DOW", 10, false, false, colIndex++);
                AddStringColumn("Station", "Station", 15, false, false, colIndex++, 'x');
                AddStringColumn("Region", "Region", 15, false, false, colIndex++, 'x');
                AddStringColumn("Area", "Area", 100, false, false, colIndex++, 'x');
                AddStringColumn("Locality", "Locality", 100, false, false, colIndex++, 'x');
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, colIndex++, false, false, 'y', IsMandatory: true);
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, colIndex++, false, false, 'y', IsMandatory: true);
                AddIDColumn("ChallanID", "ChallanID", 10, false, false, colIndex++);
                AddIDColumn("ChallanSrID", "ChallanSrID", 10, false, false, colIndex++);
                AddStringColumn("Status", "Status", 18, true, true, colIndex++, IsMandatory: true);
                AddStringColumn("TranName", "TranName", 10, true, true, colIndex++, DBNull.Value, true);
                AddStringColumn("EntryNo", "EntryNo", 10, true, true, colIndex++, IsMandatory: true);
                AddDateColumn("EntryDate", "EntryDate", 12, true, true, colIndex++, IsMandatory: true);
                AddStringColumn("RefNo", "Ref No", 18, true, true, colIndex++, IsMandatory: true);
                AddDateColumn("RefDate", "Ref Date", 12, true, true, colIndex++, IsMandatory: true);
                AddAmountColumn("InvTaxAmt", "InvTaxAmt", 12, true, true, colIndex++, false, false, 'y', IsMandatory: true);
                AddAmountColumn("Amount", "Amount", 12, true, true, colIndex++, true, true, 'y');
                AddIDColumn("ID", "ID", 10, false, false, colIndex++, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, colIndex++, true);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 15, false, false, colIndex++, false, false, 'y');
                AddAmountColumn("ICAmt", "ICAmt", 15, false, false, colIndex++, false, false, 'y');
                AddAmountColumn("ExciseAmt", "ExciseAmt", 15, false, false, colIndex++, false, false, 'y');
                AddAmountColumn("GrossAmt", "GrossAmt", 15, false, false, colIndex++, false, false, 'y');
                AddAmountColumn("TotalAmt", "TotalAmt", 15, false, false, colIndex++, false, false, 'y');
                AddAmountColumn("AdjAmt", "AdjAmt", 15, true, true, colIndex++, false, false, 'y', IsMandatory: true);
                AddAmountColumn("CashAmt", "CashAmt", 15, false, false, colIndex++, false, false, 'y');
                AddAmountColumn("CreditAmt", "CreditAmt", 15, false, false, colIndex++, false, false, 'y');
                AddAmountColumn("ChequeAmt", "ChequeAmt", 15, false, false, colIndex++, false, false, 'y');
                AddAmountColumn("CreditCardAmt", "CreditCardAmt", 15, false, false, colIndex++, false, false, 'y');
            }
            else
            {
                // base.SetColumnList runs in both branches before any column is added here.
                base.SetColumnList(ReportFlag);

                AddStringColumn("Transaction", "Transaction", 18, true, true, colIndex++, 'x', IsMandatory: true);
                AddStringColumn("TranName", "TranName", 25, true, true, colIndex++, 'x', IsMandatory: true);
                AddStringColumn("EntryNo", "EntryNo", 18, true, true, colIndex++, 'x', IsMandatory: true);
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, colIndex++, IsMandatory: true);
                AddStringColumn("RefNo", "Ref No", 18, true, true, colIndex++, IsMandatory: true);
                AddDateColumn("RefDate", "Ref Date", 12, true, true, colIndex++, IsMandatory: true);
                AddStringColumn("Vendor", "Vendor", 25, true, true, colIndex++, 'x', IsMandatory: true);
                AddStringColumn("Alias", "Alias", 10, false, false, colIndex++);
                AddStringColumn("Address", "Address", 15, false, false, colIndex++);
                AddStringColumn("Phone", "Phone", 10, false, false, colIndex++);
                AddStringColumn("Mobile", "Mobile", 10, false, false, colIndex++);
                AddStringColumn("Fax", "Fax", 10, false, false, colIndex++);
                AddStringColumn("Email", "Email", 15, false, false, colIndex++);
                AddStringColumn("Website", "Website", 15, false, false, colIndex++);
                AddDateColumn("DOB", "DOB", 10, false, false, colIndex++);
                AddDateColumn("DOW", "DOW", 10, false, false, colIndex++);
                AddStringColumn("Station", "Station", 100, false, false, colIndex++);
                AddStringColumn("Region", "Region", 100, false, false, colIndex++, 'x');
                AddStringColumn("Area", "Area", 100, false, false, colIndex++, 'x');
                AddStringColumn("Locality", "Locality", 100, false, false, colIndex++, 'x');
                AddAmountColumn("Tax Amount", "Tax Amount", 18, false, false, colIndex++, true, true, 'y');
                AddAmountColumn("Amount", "Amount", 18, true, true, colIndex++, true, true, 'y');
                AddStringColumn("Status", "Status", 18, true, true, colIndex++, IsMandatory: true);
                AddIDColumn("ID", "ID", 100, false, false, colIndex++);
                AddIDColumn("FKSeriesID", "FKSeriesID", 100, false, false, colIndex++);
                AddStringColumn("Remarks", "Remarks", 18, true, true, colIndex++, IsMandatory: true);
            }
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // ReportType defaults to "S", the value blViewData treats as summary; the three
            // RadioButton options share group rgb2 with only OptAll defaulting to true, while
            // PartiallyAdjusted is a separate CheckBox in rgb3.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true);
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 2, 2, "Report Type", 75, 75, true, "S");
            AddParam("OptAll", "RadioButton", typeof(bool), "rtabHome", "rgb2", 3, 3, "All", 75, 50, true, true);
            AddParam("OptAdjusted", "RadioButton", typeof(bool), "rtabHome", "rgb2", 4, 5, "Adjusted", 75, 50, true, false);
            AddParam("OptPending", "RadioButton", typeof(bool), "rtabHome", "rgb2", 5, 4, "Pending", 75, 50, true, false);
            AddParam("PartiallyAdjusted", "CheckBox", typeof(bool), "rtabHome", "rgb3", 6, 6, "Partially Adjusted", 115, 10, true, false);
            AddParam("Vendor", "btnVendorFilter", typeof(string), "rtabHome", "rgb4", 7, 8, "Vendor", 75, 75, true);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb4", 8, 9, "Series", 75, 75, true);
            ParamCount = 10;
        }
    }
}
