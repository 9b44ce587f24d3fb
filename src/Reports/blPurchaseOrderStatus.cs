/*
 * Builds the purchase order status report from one of two stored procedures and describes its
 * columns and filter controls to the blReports base class. blViewData turns the caller's dates,
 * option flags and filter tables into parallel name and value arrays. It picks the summary or the
 * detail procedure and runs it through blGetReportData. For detail output it then blanks repeated
 * order header cells in place with MergingCommonRowsForDtlReport. SetColumnList and SetParamList
 * each call the base version first and then register this report's own columns and parameters in a
 * fixed order.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;
using BrironexDataControls;
using BL;

namespace BL.Reports
{
    class blPurchaseOrderStatus : blReports
    {

        /// <summary>
        /// The parameterless constructor leaves GetDataSP empty; blViewData sets a real procedure
        /// name before any data is fetched.
        /// </summary>
        public blPurchaseOrderStatus()
        {
            GetDataSP = "";
        }

        /// <summary>
        /// Hands the connection string and the two definition objects straight to blReports without
        /// adding any state of its own.
        /// </summary>
        public blPurchaseOrderStatus(String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Returns the DataSet from blGetReportData, changed in place when Summary is 'L'; the
        /// Summary character only selects the procedure and whether merging runs, and is never sent
        /// as a parameter.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate,
                                   Char Summary, Boolean All, Boolean Pending, Boolean Adjusted, Boolean PartiallyAdjusted, String TranAlias,
                                   DataTable PartyFilter, DataTable SeriesFilter)
        {
            DataSet retDS = new DataSet();

            // Whatever the caller passes for TranAlias is replaced by "PORD" before it is passed
            // on to the merge step.
            TranAlias = "PORD";


            // paramList and Values are matched by position, so a name added, removed or moved here
            // needs the same change in Values; both arrays hold eight entries.
            string[] paramList = new string[8] { "FromDate", "ToDate", "All", "Pending", "Adjusted", "PartiallyAdjusted", "PartyFilter", "SeriesFilter" };

            object[] Values = new object[8] { fromDate, toDate, All, Pending,
                                             Adjusted, PartiallyAdjusted, PartyFilter, SeriesFilter };

            // Only 'S' selects the summary procedure; every other character, including 'L',
            // selects the detail one.
            if (Summary == 'S')
            {
                GetDataSP = "uspGetPurchaseOrdStatusSummary";
            }
            else
            {
                GetDataSP = "uspGetPurchaseOrdStatusDetail";
            }

            // GetDataSP has already been assigned by this point, so the procedure name is set
            // before blGetReportData runs.
            retDS = blGetReportData(paramList, Values);

            // Merging runs only for 'L'. A value such as 'D' still gets the detail procedure but
            // keeps every header cell as returned.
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
            // Blanks header cells on repeated detail rows so each order's header values appear
            // once. Rows count as repeats when they share the order number, vendor, TaxAmt,
            // NetAmt, OrderID, OrderSrID, Status and OrderTranName. Works directly on the first
            // table of dsPending and returns nothing.
            DataRow[] drarrRepeated;

            String DocColName = "";
            String DocDateColName = "";
            String PkColName, FkSrColName, TranColName;

            // The filter and the blanking both use these detail column names, which must match the
            // "L" columns in SetColumnList and the detail procedure's result.
            String PartyColName = "Vendor";
            DocColName = "OrdEntryNo";
            DocDateColName = "OrdEntryDate";
            PkColName = "OrderID";
            FkSrColName = "OrderSrID";
            TranColName = "OrderTranName";

            // Every row of the first table is used in turn as the pattern for finding its group.
            foreach (DataRow dr1 in dsPending.Tables[0].Rows)
            {
                // Builds a DataTable.Select expression from the current row's values. String
                // values go inside single quotes, and single quotes are removed from the vendor
                // value. Decimal and Int64 values are written unquoted.
                drarrRepeated = dsPending.Tables[0].Select(" " + DocColName + "='" +
                      BrironexConvert.ToString(dr1[DocColName]) + "' And " + PartyColName + " ='" + BrironexConvert.ToString(dr1[PartyColName]).Replace("'", "") +
                      "' And TaxAmt  = " + BrironexConvert.ToDecimal(dr1["TaxAmt"]).ToString() + "  And NetAmt  = " + BrironexConvert.ToDecimal(dr1["NetAmt"]).ToString() + "  " +
                      " And " + PkColName + " =" + BrironexConvert.ToInt64(dr1[PkColName]).ToString() + "  " +
                      " And " + FkSrColName + " = " + BrironexConvert.ToInt64(dr1[FkSrColName]).ToString() + "  " +
                      " And Status ='" + BrironexConvert.ToString(dr1["Status"]) + "' And " + TranColName + "='" + BrironexConvert.ToString(dr1[TranColName]) + "'");

                // A match of exactly one row is only the current row itself, so nothing is
                // blanked.
                if (drarrRepeated.Length > 1)
                {
                    // count starts at 1, so the first row returned by Select keeps its header
                    // values and every later match is cleared.
                    int count = 1;
                    foreach (DataRow dr in drarrRepeated)
                    {
                        if (count > 1)
                        {
                            // Text columns are set to an empty string and the other header columns
                            // to DBNull. For example, three matching lines for one order leave the
                            // order number, date and vendor on the first line only.
                            dr[DocColName] = "";
                            dr[DocDateColName] = DBNull.Value;
                            dr[PartyColName] = "";
                            dr["TaxAmt"] = DBNull.Value;
                            dr["NetAmt"] = DBNull.Value;

                            dr[PkColName] = DBNull.Value;
                            dr[FkSrColName] = DBNull.Value;
                            dr["Status"] = DBNull.Value;
                            dr[TranColName] = DBNull.Value;
                        }
                        count++;
                    }
                }
            }
        }

        /// <summary>
        /// Registers the grid columns for the detail layout ("L") or the summary layout (any other
        /// flag); the detail and summary column sets differ.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            // ctrlCount gives each column the next position index starting at 0, so the order of
            // these calls fixes the column order, and inserting a call moves every later column
            // along by one.
            int ctrlCount = 0;


            if (ReportFlag == "L")
            {
                // The base columns are registered before this report's own columns are added.
                base.SetColumnList(ReportFlag);

                // The header columns cleared by the merge step (OrdEntryNo, OrderTranName,
                // OrdEntryDate, Vendor, TaxAmt, NetAmt, OrderID, OrderSrID, Status) are all part
                // of this list.
                AddStringColumn("OrdEntryNo", "OrdEntryNo", 20, false, false, ctrlCount++, DBNull.Value, false);
                AddStringColumn("OrderTranName", "OrderTranName", 20, true, true, ctrlCount++, DBNull.Value, false);
                AddDateColumn("OrdEntryDate", "OrdEntryDate", 18, true, true, ctrlCount++, DBNull.Value, false);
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

                // OrderID and OrderSrID are added with their two flags false; they are still
                // needed in the data because the merge filter matches on them.
                AddIDColumn("OrderID", "OrderID", 10, false, false, ctrlCount++);
                AddIDColumn("OrderSrID", "OrderSrID", 10, false, false, ctrlCount++);
                AddStringColumn("Status", "Status", 18, true, true, ctrlCount++, DBNull.Value);
                AddStringColumn("TranName", "TranName", 20, true, true, ctrlCount++, DBNull.Value,true);
                AddStringColumn("EntryNo", "EntryNo", 20, true, true, ctrlCount++, DBNull.Value,false);
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, ctrlCount++, DBNull.Value,false);
                AddStringColumn("RefNo", "Ref No", 18, true, true, ctrlCount++, DBNull.Value,false);
                AddDateColumn("RefDate", "Ref Date", 12, true, true, ctrlCount++, DBNull.Value,false);
                AddAmountColumn("InvTaxAmt", "InvTaxAmt", 18, true, true, ctrlCount++, false, false, 'y');
                AddAmountColumn("Amount", "Amount", 18, true, true, ctrlCount++, true, true, 'y');
                AddIDColumn("ID", "ID", 10, false, false, ctrlCount++, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ctrlCount++, true);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("ICAmt", "ICAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("ExciseAmt", "ExciseAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("GrossAmt", "GrossAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("TotalAmt", "TotalAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("AdjAmt", "AdjAmt", 18, true, true, ctrlCount++, false, false, 'y');
                AddAmountColumn("CashAmt", "CashAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("CreditAmt", "CreditAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("ChequeAmt", "ChequeAmt", 18, false, false, ctrlCount++, false, false, 'y');
                AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, false, false, ctrlCount++, false, false, 'y');
            }
            else
            {
                // The summary layout also starts from the base columns, and its ctrlCount sequence
                // starts again at 0.
                base.SetColumnList(ReportFlag);

                AddStringColumn("Transaction", "Transaction", 18, true, true, ctrlCount++, 'x');
                AddStringColumn("TranName", "TranName", 20, true, true, ctrlCount++, 'x');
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

                // In the summary layout the tax column name contains a space, "Tax Amount", unlike
                // TaxAmt in the detail layout.
                AddAmountColumn("Tax Amount", "Tax Amount", 18, false, false, ctrlCount++, true, true, 'y');
                AddAmountColumn("Amount", "Amount", 18, true, true, ctrlCount++, true, true,  'y');

                AddStringColumn("Status", "Status", 18, true, true, ctrlCount++, DBNull.Value);
                AddIDColumn("ID", "ID", 100, false, false, ctrlCount++);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ctrlCount++);
                AddStringColumn("Remarks", "Remarks", 18, true, true, ctrlCount++, DBNull.Value);
            }
        }



        /// <summary>
        /// Registers the filter controls, which appear on the "rtabHome" tab and are grouped by the
        /// rgb names.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            // The base parameters are registered before this report's own parameters.
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0);

            // The report type combo is given a final value of "S", which matches the character
            // blViewData checks for the summary procedure.
            AddParam("ReportType", "cboSumDtl", typeof(Char), "rtabHome", "rgb1", 2, 2, "Report Type", 75, 75,true,"S");
            // The three radio buttons share group "rgb2". OptAll is the only one whose last
            // argument is true.
            AddParam("OptAll", "RadioButton", typeof(Boolean), "rtabHome", "rgb2", 3, 3, "All", 75,50, true, true);
            // Adjusted and Pending have their fourth and fifth positional numbers crossed:
            // Adjusted gets 4 and 5, Pending gets 5 and 4.
            AddParam("OptAdjusted", "RadioButton", typeof(Boolean), "rtabHome", "rgb2", 4, 5, "Adjusted", 75, 50, true, false);
            AddParam("OptPending", "RadioButton", typeof(Boolean), "rtabHome", "rgb2", 5, 4, "Pending", 75, 50, true, false);
            AddParam("PartiallyAdjusted", "CheckBox", typeof(Boolean), "rtabHome", "rgb3", 6, 6, "Partially Adjusted", 115, 10, true, false);
            AddParam("Vendor", "btnVendorFilter", typeof(String), "rtabHome", "rgb4", 7, 8, "Vendor", 75, 75);
            AddParam("Series", "btnSeriesFilter", typeof(String), "rtabHome", "rgb4", 8, 9, "Series", 75, 75);

            // ParamCount is set to a fixed 10 after the calls above, not counted from them.
            ParamCount = 10;

        }

    }
}
