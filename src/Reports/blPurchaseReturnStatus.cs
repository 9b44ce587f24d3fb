/*
 * Builds the purchase return status report the same way as the purchase order report, from a
 * summary or a detail stored procedure. blViewData pairs parameter names with values, picks the
 * procedure by the Summary character and fetches through blGetReportData. For 'L' it merges
 * repeated return header rows in place. While merging, it also works out an unadjusted amount on
 * the first row of each repeated group from NetAmt and the summed TotalAmt of the group.
 * SetColumnList and SetParamList add this report's columns and filter controls after the base
 * ones.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;
using BrironexDataControls;
using BL;

namespace BL.Reports
{
    class blPurchaseReturnStatus : blReports
    {

        /// <summary>
        /// GetDataSP stays empty until blViewData assigns the summary or detail procedure.
        /// </summary>
        public blPurchaseReturnStatus()
        {
            GetDataSP = "";
        }

        /// <summary>
        /// Passes connection and definition objects to blReports without adding state of its own.
        /// </summary>
        public blPurchaseReturnStatus(String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Returns the fetched DataSet, changed in place when Summary is 'L'. Summary chooses the
        /// procedure and whether merging runs, and is not sent as a parameter.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate,
                                   Char Summary, Boolean All, Boolean Pending, Boolean Adjusted, Boolean PartiallyAdjusted, String TranAlias,
                                   DataTable PartyFilter, DataTable SeriesFilter)
        {
            DataSet retDS = new DataSet();

            // The incoming TranAlias is replaced by "PRTN" before it is passed to the merge step.
            TranAlias = "PRTN";


            // Names and values are paired by index across two eight-entry arrays, so both must
            // change together.
            string[] paramList = new string[8] { "FromDate", "ToDate", "All", "Pending", "Adjusted", "PartiallyAdjusted", "PartyFilter", "SeriesFilter" };

            object[] Values = new object[8] { fromDate, toDate, All, Pending,
                                             Adjusted, PartiallyAdjusted, PartyFilter, SeriesFilter };

            // Only 'S' selects the summary procedure; any other character selects the detail
            // procedure.
            if (Summary == 'S')
            {
                GetDataSP = "uspGetPurchaseRtnStatusSummry";
            }
            else
            {
                GetDataSP = "uspGetPurchaseRtnStatusDetail";
            }

            // GetDataSP is assigned before this call.
            retDS = blGetReportData(paramList, Values);

            // Only 'L' triggers merging; another non-'S' value returns detail rows unmerged, with
            // UnAdjAmt left as the procedure produced it.
            if (Summary == 'L')
            {
                MergingCommonRowsForDtlReport(retDS, TranAlias, 'P');
            }

            return retDS;
        }


        /// <summary>
        /// It is use for merging the repated rows into a particular cell whose value is same...
        /// </summary>
        private void MergingCommonRowsForDtlReport(DataSet dsPending, string TranAlias, Char TranType)
        {
            // Groups detail rows that share the return number, vendor, TaxAmt, NetAmt, ReturnID,
            // ReturnSrID, Status and ReturnTranName. It keeps the header on the first row of each
            // group and blanks it on the others. It also puts the group's unadjusted amount on the
            // first row.
            DataRow[] drarrRepeated;

            String DocColName = "";
            String DocDateColName = "";
            String PkColName, FkSrColName, TranColName;

            // These column names must match the "L" column list and the detail procedure's result.
            String PartyColName = "Vendor";
            DocColName = "RetEntryNo";
            DocDateColName = "RetEntryDate";
            PkColName = "ReturnID";
            FkSrColName = "ReturnSrID";
            TranColName = "ReturnTranName";

            // Each row of the first table serves as the pattern for finding its own group.
            foreach (DataRow dr1 in dsPending.Tables[0].Rows)
            {
                // The Select expression quotes string values and leaves numbers unquoted. Single
                // quotes are removed only from the vendor value.
                drarrRepeated = dsPending.Tables[0].Select(" " + DocColName + "='" +
                      BrironexConvert.ToString(dr1[DocColName]) + "' And " + PartyColName + " ='" + BrironexConvert.ToString(dr1[PartyColName]).Replace("'", "") +
                      "' And TaxAmt  = " + BrironexConvert.ToDecimal(dr1["TaxAmt"]).ToString() + "  And NetAmt  = " + BrironexConvert.ToDecimal(dr1["NetAmt"]).ToString() + "  " +
                      " And " + PkColName + " =" + BrironexConvert.ToInt64(dr1[PkColName]).ToString() + "  " +
                      " And " + FkSrColName + " = " + BrironexConvert.ToInt64(dr1[FkSrColName]).ToString() + "  " +
                      " And Status ='" + BrironexConvert.ToString(dr1["Status"]) + "' And " + TranColName + "='" + BrironexConvert.ToString(dr1[TranColName]) + "'");

                // Single-row groups are skipped, so their UnAdjAmt is never recalculated here.
                if (drarrRepeated.Length > 1)
                {
                    int count = 1;
                    // RowAdjAmt restarts at zero for each group, so totals never carry over
                    // between groups.
                    decimal RowAdjAmt = 0.00m;
                    foreach (DataRow dr in drarrRepeated)
                    {
                        // TotalAmt is added for every row in the group, including the first,
                        // before any blanking, so the sum covers all lines.
                        RowAdjAmt = RowAdjAmt + BrironexConvert.ToDecimal(dr["TotalAmt"]);

                        // From the second matched row onward the header cells are cleared.
                        if (count > 1)
                        {
                            dr[DocColName] = "";
                            dr[DocDateColName] = DBNull.Value;
                            dr[PartyColName] = "";
                            dr["TaxAmt"] = DBNull.Value;
                            dr["NetAmt"] = DBNull.Value;

                            dr[PkColName] = DBNull.Value;
                            dr[FkSrColName] = DBNull.Value;
                            dr["Status"] = DBNull.Value;
                            dr[TranColName] = DBNull.Value;

                            // UnAdjAmt is cleared on later rows so the group's unadjusted amount
                            // is shown once.
                            dr["UnAdjAmt"] = DBNull.Value;

                        }
                        count++;
                    }

                    // The first row's UnAdjAmt becomes its NetAmt minus the summed TotalAmt.
                    // Example: NetAmt 1000 and rows with TotalAmt 200, 300 and 100 give 1000 - 600
                    // = 400.
                    drarrRepeated[0]["UnAdjAmt"] = BrironexConvert.ToDecimal(drarrRepeated[0]["NetAmt"]) - RowAdjAmt;
                }
            }
        }

        /// <summary>
        /// Registers the detail ("L") or summary (any other flag) columns.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            // ctrlCount numbers the columns from 0 in call order, so moving a call reorders the
            // grid.
            int ctrlCount = 0;


            if (ReportFlag == "L")
            {
                // The base columns come first.
                base.SetColumnList(ReportFlag);

                // The columns the merge step clears or reads (RetEntryNo, ReturnTranName,
                // RetEntryDate, Vendor, TaxAmt, NetAmt, ReturnID, ReturnSrID, Status, TotalAmt,
                // UnAdjAmt) all appear in this list.
                AddStringColumn("RetEntryNo", "RetEntryNo", 10, false, false, ctrlCount++, DBNull.Value, false);
                AddStringColumn("ReturnTranName", "ReturnTranName", 20, true, true, ctrlCount++, DBNull.Value, false);
                AddDateColumn("RetEntryDate", "RetEntryDate", 18, true, true, ctrlCount++, DBNull.Value, false);
                AddStringColumn("Vendor", "Vendor", 25, true, true, ctrlCount++, 'x');

                AddStringColumn("Alias", "Alias", 10, false, false, ctrlCount++, DBNull.Value, false);
                AddStringColumn("Address", "Address", 10, false, false, ctrlCount++, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 10, false, false, ctrlCount++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 10, false, false, ctrlCount++, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 10, false, false, ctrlCount++, DBNull.Value, false);
                AddStringColumn("Email", "Email", 10, false, false, ctrlCount++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 10, false, false, ctrlCount++, DBNull.Value, false); ;
                AddDateColumn("DOB", "DOB", 10, false, false, ctrlCount++, DBNull.Value, false); ;
                AddDateColumn("DOW", "DOW", 10, false, false, ctrlCount++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 10, false, false, ctrlCount++, 'x');
                AddStringColumn("Region", "Region", 10, false, false, ctrlCount++, 'x');
                AddStringColumn("Area", "Area", 10, false, false, ctrlCount++, 'x');
                AddStringColumn("Locality", "Locality", 10, false, false, ctrlCount++, 'x');

                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, ctrlCount++, false, false, 'y');
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, ctrlCount++, false, false, 'y');

                AddIDColumn("ReturnID", "ReturnID", 10, false, false, ctrlCount++);
                AddIDColumn("ReturnSrID", "ReturnSrID", 10, false, false, ctrlCount++);
                AddStringColumn("Status", "Status", 10, true, true, ctrlCount++, DBNull.Value);
                AddStringColumn("TranName", "TranName", 20, true, true, ctrlCount++, DBNull.Value, true);
                AddStringColumn("EntryNo", "EntryNo", 18, true, true, ctrlCount++, DBNull.Value, false);
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, ctrlCount++, DBNull.Value, false);
                AddStringColumn("RefNo", "Ref No", 18, true, true, ctrlCount++, DBNull.Value, false);
                AddDateColumn("RefDate", "Ref Date", 12, true, true, ctrlCount++, DBNull.Value, false);


                AddAmountColumn("InvTaxAmt", "InvTaxAmt", 18, true, true, ctrlCount++, false, false, 'y');
                AddIDColumn("ID", "ID", 10, false, false, ctrlCount++, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ctrlCount++, true);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("ICAmt", "ICAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("ExciseAmt", "ExciseAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("GrossAmt", "GrossAmt", 18, false, false, ctrlCount++, false, false, 'y');
                // TotalAmt, which the merge step sums, is shown under the caption "Amount".
                AddAmountColumn("TotalAmt", "Amount", 18, true, true, ctrlCount++, true, true, 'y');
                AddAmountColumn("AdjAmt", "AdjAmt", 18, true, true, ctrlCount++, false, false, 'y');
                AddAmountColumn("CashAmt", "CashAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("CreditAmt", "CreditAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("ChequeAmt", "ChequeAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, false, false, ctrlCount++, false, false, 'y');
                // UnAdjAmt receives the value the merge step calculates; it is registered last
                // with both flags false.
                AddAmountColumn("UnAdjAmt", "UnadjustedAmt", 18, false, false, ctrlCount++, false, false, 'y');
            }
            else
            {
                // The summary layout starts from the base columns too, with ctrlCount numbering
                // again from 0.
                base.SetColumnList(ReportFlag);

                AddStringColumn("Transaction", "Transaction", 20, true, true, ctrlCount++, 'x');
                AddStringColumn("TranName", "Tran Name", 25, true, true, ctrlCount++, 'x');
                AddStringColumn("EntryNo", "EntryNo", 18, true, true, ctrlCount++, 'x');
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, ctrlCount++, DBNull.Value);
                AddStringColumn("RefNo", "Ref No", 18, true, true, ctrlCount++, DBNull.Value);
                AddDateColumn("RefDate", "Ref Date", 12, true, true, ctrlCount++, DBNull.Value);
                AddStringColumn("Vendor", "Vendor", 25, true, true, ctrlCount++, 'x');

                AddStringColumn("Alias", "Alias", 10, false, false, ctrlCount++, DBNull.Value);
                AddStringColumn("Address", "Address", 10, false, false, ctrlCount++, DBNull.Value);
                AddStringColumn("Phone", "Phone", 10, false, false, ctrlCount++, DBNull.Value);
                AddStringColumn("Mobile", "Mobile", 10, false, false, ctrlCount++, DBNull.Value);
                AddStringColumn("Fax", "Fax", 10, false, false, ctrlCount++, DBNull.Value);
                AddStringColumn("Email", "Email", 10, false, false, ctrlCount++, DBNull.Value);
                AddStringColumn("Website", "Website", 10, false, false, ctrlCount++, DBNull.Value); ;
                AddDateColumn("DOB", "DOB", 10, false, false, ctrlCount++, DBNull.Value); ;
                AddDateColumn("DOW", "DOW", 10, false, false, ctrlCount++, DBNull.Value);
                AddStringColumn("Station", "Station", 10, false, false, ctrlCount++, 'x');
                AddStringColumn("Region", "Region", 10, false, false, ctrlCount++, 'x');
                AddStringColumn("Area", "Area", 10, false, false, ctrlCount++, 'x');
                AddStringColumn("Locality", "Locality", 10, false, false, ctrlCount++, 'x');

                // The summary tax column name contains a space, "Tax Amount".
                AddAmountColumn("Tax Amount", "Tax Amount", 18, false, false, ctrlCount++, true, true, 'y');
                AddAmountColumn("Amount", "Amount", 18, true, true, ctrlCount++, true, true, 'y');

                AddStringColumn("Status", "Status", 15, true, true, ctrlCount++, DBNull.Value);
                AddIDColumn("ID", "ID", 10, false, false, ctrlCount++);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ctrlCount++);
                AddStringColumn("Remarks", "Remarks", 20, true, true, ctrlCount++, DBNull.Value);
            }
        }



        /// <summary>
        /// Adds the filter controls on the "rtabHome" tab after the base parameters.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0);
            // The report type combo's final value "S" matches the character blViewData checks for
            // the summary procedure.
            AddParam("ReportType", "cboSumDtl", typeof(Char), "rtabHome", "rgb1", 2, 2, "Report Type", 75, 75, true, "S");
            // OptAll is the only radio button in group "rgb2" whose last argument is true.
            AddParam("OptAll", "RadioButton", typeof(Boolean), "rtabHome", "rgb2", 3, 3, "All", 75,50, true, true);
            AddParam("OptAdjusted", "RadioButton", typeof(Boolean), "rtabHome", "rgb2", 4, 5, "Adjusted", 75, 50, true, false);
            AddParam("OptPending", "RadioButton", typeof(Boolean), "rtabHome", "rgb2", 5, 4, "Pending", 75, 50, true, false);
            AddParam("PartiallyAdjusted", "CheckBox", typeof(Boolean), "rtabHome", "rgb3", 6, 6, "Partially Adjusted", 115, 10, true, false);
            // This parameter is named "Customer" but uses btnVendorFilter and the caption
            // "Vendor".
            AddParam("Customer", "btnVendorFilter", typeof(String), "rtabHome", "rgb4", 7, 8, "Vendor", 75, 75);
            AddParam("Series", "btnSeriesFilter", typeof(String), "rtabHome", "rgb4", 8, 9, "Series", 75, 75);

            // ParamCount is fixed at 10 after the calls above, not counted from them.
            ParamCount = 10;

        }

    }
}
