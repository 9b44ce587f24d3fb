/*
 * Builds the purchase credit/debit note status report. blViewData chooses a summary or detail
 * stored procedure from the Summary character and fetches rows through the base class's
 * blGetReportData, passing dates, status options and two filter tables. For the detail layout it
 * then blanks repeated note header values, so each note's header shows once above its adjusted
 * lines. SetColumnList describes the grid columns for either layout, and SetParamList declares the
 * filter inputs. The detail column names in SetColumnList must match the columns that
 * MergingCommonRowsForDtlReport filters on and clears.
 */
using System;
using System.Data;
using GeneralClass;

namespace BL.Reports
{
    class blPurchaseCrDrNoteStatus : blReports
    {
        public blPurchaseCrDrNoteStatus()
        {
            // GetDataSP starts empty here; blViewData assigns it before each call to
            // blGetReportData.
            GetDataSP = "";
        }
        /// <summary>
        /// Passes the connection and system settings to blReports. GetDataSP is not set here
        /// either, so blViewData supplies it.
        /// </summary>
        public blPurchaseCrDrNoteStatus(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            :
            base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        public DataSet blViewData(DateTime fromDate, DateTime toDate, char Summary,
            bool All, bool Pending, bool Adjusted, bool PartiallyAdjusted, string TranAlias,
            DataTable PartyFilter, DataTable SeriesFilter)
        {
            DataSet dsPending = new DataSet();
            TranAlias = "PCRN";
            // ParamName and value are parallel arrays paired by index, so reordering one without
            // the other sends values to the wrong procedure parameter. Summary is not among them:
            // the layout choice reaches the database only through which procedure is named.
            string[] ParamName ={ "FromDate", "ToDate", "All", "Pending", "Adjusted", "PartiallyAdjusted", "PartyFilter", "SeriesFilter" };
            object[] value ={ fromDate, toDate, All, Pending, Adjusted,
                                PartiallyAdjusted, PartyFilter, SeriesFilter };

            // 'S' selects the summary procedure and any other character selects the detail one.
            // Only 'L' triggers the merge below, so a character that is neither 'S' nor 'L'
            // returns detail rows without merging.
            if (Summary == 'S')
            {
                GetDataSP = "uspGetPurchaseDrCrNoteStatusSummry";
            }
            else
            {
                GetDataSP = "uspGetPurchaseDrCrNoteStatusDetail";
            }
            // The merge below reads Tables[0] of this result, so the detail procedure's first
            // table must contain every column the merge filters on, or Select fails.
            dsPending = blGetReportData(ParamName, value);

            // The merge runs only for the detail layout; summary rows are returned as fetched.
            if (Summary == 'L')
            {
                MergingCommonRowsForDtlReport(dsPending, TranAlias, 'P');
            }

            return dsPending;

        }

        /// <summary>
        /// For each row, selects every row of the first table with the same entry number, vendor,
        /// tax and net amounts, note ID, series ID, status and transaction name. When more than one
        /// row matches, it clears those header columns on every match after the first. Example:
        /// note CN-7 for vendor V comes back as three rows, one per adjusted invoice. The second
        /// and third rows keep their invoice columns but lose the note columns, so the header
        /// appears once. Rows are edited in place and none are added or removed.
        /// </summary>
        private void MergingCommonRowsForDtlReport(DataSet dsPending, string TranAlias, char TranType)
        {
            string EntryNoColum = "";
            string EntryDateColumn = "";
            string IDColumn = "";
            string SrIDColumn = "";
            string TranNameColumn = "";
            // These names are used both in the Select filter and in the clearing block, and must
            // match the detail columns declared in SetColumnList.
            string PartyColumn = "Vendor";
            EntryNoColum = "CrDrEntryNo";
            EntryDateColumn = "CrDrEntryDate";

            IDColumn = "CrDrID";
            SrIDColumn = "CrDrSrID";
            TranNameColumn = "CrDrTranName";
            foreach (DataRow dr in dsPending.Tables[0].Rows)
            {
                // The filter is rebuilt for every row as one string. Text values are wrapped in
                // single quotes, with quotes stripped from the vendor value, and amounts and IDs
                // are written as plain numbers through ToString. A match must therefore be equal
                // on all eight columns. Rows cleared by an earlier group are still visited, and
                // they build their filter from the cleared values.
                System.Data.DataRow[] drGroup = dsPending.Tables[0].Select("" + EntryNoColum + "='" + BrironexConvert.ToString(dr[EntryNoColum]) + "' And " + PartyColumn + " ='" + BrironexConvert.ToString(dr[PartyColumn]).Replace("'", "") + "' And TaxAmt  = " + BrironexConvert.ToDecimal(dr["TaxAmt"]).ToString() + " " +
                    "And NetAmt  = " + BrironexConvert.ToDecimal(dr["NetAmt"]).ToString() + " And " + IDColumn + " =" + BrironexConvert.ToInt64(dr[IDColumn]).ToString() + "" +
                    " And " + SrIDColumn + " = " + BrironexConvert.ToInt64(dr[SrIDColumn]).ToString() + "" +
                    " And Status ='" + BrironexConvert.ToString(dr["Status"]) + "' And " + TranNameColumn + "='" + BrironexConvert.ToString(dr[TranNameColumn]) + "'");

                // A single match means the note has one line, so nothing is cleared.
                if (drGroup.Length > 1)
                {
                    // Count numbers the matches from 1. Only the first match keeps its header
                    // values, whichever position the current row holds in the group.
                    int Count = 1;

                    foreach (DataRow drTmp in drGroup)
                    {

                        if (Count > 1)
                        {
                            // EntryNo and Vendor become empty strings, while the other header
                            // columns get DBNull.
                            drTmp[EntryNoColum] = "";
                            drTmp[EntryDateColumn] = System.DBNull.Value;
                            drTmp[PartyColumn] = "";
                            drTmp["TaxAmt"] = System.DBNull.Value;
                            drTmp["NetAmt"] = System.DBNull.Value;
                            drTmp[IDColumn] = System.DBNull.Value;
                            drTmp[SrIDColumn] = System.DBNull.Value;
                            drTmp["Status"] = System.DBNull.Value;
                            drTmp[TranNameColumn] = System.DBNull.Value;

                        }
                        Count = Count + 1;

                    }
                }
            }
        }

        /// <summary>
        /// Builds the grid columns in ColumnSeq order. 'L' gives the detail layout, with note
        /// columns followed by the adjusted document's columns; any other flag gives the summary
        /// layout. Example: the 'L' branch adds 41 columns (0 to 40), so AdjustedAmt and PendingAmt
        /// take 41 and 42. The other branch adds 26 columns, so they take 26 and 27.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int ColumnSeq = 0;
            if (ReportFlag == "L")
            {
                // base.SetColumnList runs first in each branch, before any of this report's
                // columns are added.
                base.SetColumnList(ReportFlag);
                AddStringColumn("CrDrEntryNo", "CrDrEntryNo", 20, true, true, ColumnSeq++, DBNull.Value, false);
                AddStringColumn("CrDrTranName", "CrDrTranName", 20, true, true, ColumnSeq++, DBNull.Value, false);
                AddDateColumn("CrDrEntryDate", "CrDrEntryDate", 18, true, true, ColumnSeq++, DBNull.Value, false);
                AddStringColumn("Vendor", "Vendor", 25, true, true, ColumnSeq++, 'x');
                AddStringColumn("Alias", "Alias", 10, false, false, ColumnSeq++);
                AddStringColumn("Address", "Address", 10, false, false, ColumnSeq++);
                AddStringColumn("Phone", "Phone", 10, false, false, ColumnSeq++);
                AddStringColumn("Mobile", "Mobile", 10, false, false, ColumnSeq++);
                AddStringColumn("Fax", "Fax", 10, false, false, ColumnSeq++);
                AddStringColumn("Email", "Email", 10, false, false, ColumnSeq++);
                AddStringColumn("Website", "Website", 10, false, false, ColumnSeq++);
                AddDateColumn("DOB", "DOB", 10, false, false, ColumnSeq++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 10, false, false, ColumnSeq++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 10, false, false, ColumnSeq++, 'x');
                AddStringColumn("Region", "Region", 10, false, false, ColumnSeq++, 'x');
                AddStringColumn("Area", "Area", 10, false, false, ColumnSeq++, 'x');
                AddStringColumn("Locality", "Locality", 10, false, false, ColumnSeq++, 'x');
                // TaxAmt, NetAmt, CrDrID and CrDrSrID are among the columns the merge clears, so
                // they show blank on a note's later lines.
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, ColumnSeq++, false, false, 'y', false);
                AddIDColumn("CrDrID", "CrDrID", 10, false, false, ColumnSeq++, false);
                AddIDColumn("CrDrSrID", "CrDrSrID", 10, false, false, ColumnSeq++, false);
                AddStringColumn("Status", "Status", 18, true, true, ColumnSeq++, DBNull.Value, false);
                AddStringColumn("TranName", "TranName", 20, true, true, ColumnSeq++, DBNull.Value, true);
                AddStringColumn("EntryNo", "EntryNo", 20, true, true, ColumnSeq++, DBNull.Value, false);
                AddDateColumn("EntryDate", "EntryDate", 10, true, true, ColumnSeq++, DBNull.Value, false);
                AddStringColumn("RefNo", "Ref No", 18, true, true, ColumnSeq++, DBNull.Value, false);
                AddDateColumn("RefDate", "Ref Date", 12, true, true, ColumnSeq++, DBNull.Value, false);
                AddAmountColumn("InvTaxAmt", "InvTaxAmt", 18, true, true, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("Amount", "Amount", 18, true, true, ColumnSeq++, true, true, 'y', false);
                AddIDColumn("ID", "ID", 10, false, false, ColumnSeq++, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColumnSeq++, true);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 18, false, false, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("ICAmt", "ICAmt", 18, false, false, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("ExciseAmt", "ExciseAmt", 18, false, false, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("GrossAmt", "GrossAmt", 18, false, false, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("TotalAmt", "TotalAmt", 18, false, false, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("AdjAmt", "AdjAmt", 18, true, true, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("CashAmt", "CashAmt", 18, false, false, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("CreditAmt", "CreditAmt", 18, false, false, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("ChequeAmt", "ChequeAmt", 18, false, false, ColumnSeq++, false, false, 'y', false);
                AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, false, false, ColumnSeq++, false, false, 'y', false);

            }
            else
            {
                base.SetColumnList(ReportFlag);
                // The summary layout has no merge step, so every column here is shown as the
                // summary procedure returns it.
                AddStringColumn("Transaction", "Transaction", 18, true, true, ColumnSeq++, 'x');
                AddStringColumn("TranName", "TranName", 20, true, true, ColumnSeq++, 'x');
                AddStringColumn("EntryNo", "EntryNo", 18, true, true, ColumnSeq++, 'x');
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, ColumnSeq++);
                AddStringColumn("RefNo", "Ref No", 18, true, true, ColumnSeq++, DBNull.Value, false);
                AddDateColumn("RefDate", "Ref Date", 12, true, true, ColumnSeq++, DBNull.Value, false);
                AddStringColumn("Vendor", "Vendor", 25, true, true, ColumnSeq++, 'x');
                AddStringColumn("Alias", "Alias", 10, false, false, ColumnSeq++);
                AddStringColumn("Address", "Address", 10, false, false, ColumnSeq++);
                AddStringColumn("Phone", "Phone", 10, false, false, ColumnSeq++);
                AddStringColumn("Mobile", "Mobile", 10, false, false, ColumnSeq++);
                AddStringColumn("Fax", "Fax", 10, false, false, ColumnSeq++);
                AddStringColumn("Email", "Email", 10, false, false, ColumnSeq++);
                AddStringColumn("Website", "Website", 10, false, false, ColumnSeq++);
                AddDateColumn("DOB", "DOB", 10, false, false, ColumnSeq++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 10, false, false, ColumnSeq++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 10, false, false, ColumnSeq++, 'x');
                AddStringColumn("Region", "Region", 10, false, false, ColumnSeq++, 'x');
                AddStringColumn("Area", "Area", 10, false, false, ColumnSeq++, 'x');
                AddStringColumn("Locality", "Locality", 10, false, false, ColumnSeq++, 'x');
                AddAmountColumn("Tax Amount", "Tax Amount", 18, false, false, ColumnSeq++, true, true, 'y', false);
                AddAmountColumn("Amount", "Amount", 18, true, true, ColumnSeq++, true, true);
                AddStringColumn("Status", "Status", 18, true, true, ColumnSeq++, DBNull.Value, false);
                AddIDColumn("ID", "ID", 10, false, false, ColumnSeq++, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColumnSeq++, false);
                AddStringColumn("Remarks", "Remarks", 18, true, true, ColumnSeq++, DBNull.Value, false);
            }

            // Added after either branch, so these two are always the last columns.
            AddAmountColumn("AdjustedAmt", "Adjusted Amount", 18, true, true, ColumnSeq++);
            AddAmountColumn("PendingAmt", "Pending Amount", 18, true, true, ColumnSeq++);
        }
        /// <summary>
        /// Declares the filter inputs after the base ones. All, Adjusted and Pending share the
        /// group name rgb2, Partially Adjusted uses rgb3, and the vendor and series filters share
        /// rgb4.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0);
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 2, 2, "Report Type", 75, 75, true, "S");
            AddParam("OptAll", "RadioButton", typeof(bool), "rtabHome", "rgb2", 3, 3, "All", 75, 50, true, true);
            AddParam("OptAdjusted", "RadioButton", typeof(bool), "rtabHome", "rgb2", 4, 5, "Adjusted", 75, 50, true, false);
            AddParam("OptPending", "RadioButton", typeof(bool), "rtabHome", "rgb2", 5, 4, "Pending", 75, 50, true, false);
            AddParam("PartiallyAdjusted", "CheckBox", typeof(bool), "rtabHome", "rgb3", 6, 6, "Partially Adjusted", 115, 10, true, false);
            // The vendor filter is registered under the name Customer, with the caption Vendor.
            AddParam("Customer", "btnVendorFilter", typeof(string), "rtabHome", "rgb4", 7, 8, "Vendor", 75, 75, true, null);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb4", 8, 9, "Series", 75, 75, true, null);

            ParamCount = 10;
        }
    }
}
