/*
 * Produces the sales order status report in summary or detail form. blViewData picks a summary or
 * detail stored procedure from the report-type character and fetches the data through
 * blGetReportData. For type 'L' it then calls MergingCommonRowsForDtlReport, which blanks repeated
 * order header values so they appear only once per group. SetColumnList follows the same split:
 * the "L" flag gets order header columns followed by per-row document columns, and any other flag
 * gets a flat list. SetParamList declares the date range, report type, adjustment-status options
 * and the customer and series filters.
 */
using System;
using System.Linq;
using System.Data;
using BrironexDataControls.TextBox;
using BrironexDataControls;
using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    class blSalesOrderStatus : blReports
    {
        /// <summary>
        /// The parameterless constructor leaves GetDataSP empty until blViewData picks a procedure.
        /// </summary>
        public blSalesOrderStatus()
        {
            GetDataSP = "";
        }
        /// <summary>
        /// This constructor passes the connection string and the system and return-type objects to
        /// the base class, which blGetReportData relies on.
        /// </summary>
        public blSalesOrderStatus(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        public DataSet blViewData(DateTime fromDate, DateTime toDate, char Summary, bool All, bool Pending, bool Adjusted, bool PartiallyAdjusted, string TranAlias, DataTable PartyFilter, DataTable SeriesFilter)
        {
            // This empty DataSet is replaced by the result of blGetReportData below.
            DataSet dsPending = new DataSet();
            // TranAlias is overwritten with "SORD" before any use, so the merge step receives that
            // value whatever the caller passes; it is not one of the procedure parameters.
            TranAlias = "SORD";
            // Names and values are matched by position, so both arrays must keep the same order;
            // neither Summary nor TranAlias is sent to the procedure.
            string[] paramname = { "FromDate", "ToDate", "All", "Pending", "Adjusted", "PartiallyAdjusted", "PartyFilter", "SeriesFilter" };
            object[] paramvalue = { fromDate, toDate, All, Pending, Adjusted, PartiallyAdjusted, PartyFilter, SeriesFilter };
            // Only 'S' selects the summary procedure; every other character, including 'L',
            // selects the detail procedure.
            if (Summary == 'S')
            {
                GetDataSP = "uspGetSalesOrdStatusSummary";
            }
            else
            {
                GetDataSP = "uspGetSalesOrdStatusDetail";
            }
            // blGetReportData reads GetDataSP, so the assignment above has to happen before this
            // call.
            dsPending = blGetReportData(paramname, paramvalue);
            // Merging runs only for 'L', so a character other than 'S' or 'L' returns detail rows
            // with their repeated header values left in place.
            if (Summary == 'L')
            {
                MergingCommonRowsForDtlReport(dsPending, TranAlias, 'S');
            }
            return dsPending;
        }
        /// <summary>
        /// Blanks repeated order header values in the first table so each order's header shows
        /// once. For each row it selects every row sharing the same order entry number, customer,
        /// tax and net amounts, order ID, order series ID, status and order transaction name. When
        /// two or more rows match, every match after the first has those fields cleared. Example:
        /// three rows for one order all match each other; on the first pass the second and third
        /// lose their header values and the first keeps them.
        /// </summary>
        private void MergingCommonRowsForDtlReport(DataSet dsPending,string TranAlias,char TranType)
        {
            // Column names are held in variables so the Select filter and the blanking below refer
            // to the same columns; they match the "L" layout in SetColumnList.
            string ColEntryNo = "";
            string ColEntryDate = "";
            string ColOrderID = "";
            string ColOrderSrID = "";
            string ColOrderTranAlias = "";
            string ColParty = "Customer";
            ColEntryNo = "OrdEntryNo"; ;
            ColEntryDate = "OrdEntryDate";
            ColOrderID = "OrderID";
            ColOrderSrID = "OrderSrID";
            ColOrderTranAlias = "OrderTranName";
            // Row values are changed inside this loop, but no rows are added or removed, so
            // enumerating Rows can continue.
            foreach (DataRow dr in dsPending.Tables[0].Rows)
            {
                // The filter is built as DataTable expression text. String values are quoted, with
                // apostrophes stripped from the customer value first. Amounts and IDs are written
                // unquoted after conversion through BrironexConvert.
                DataRow[] drarray = dsPending.Tables[0].Select(" "+ColEntryNo+"='" + GeneralClass.BrironexConvert.ToString(dr[ColEntryNo])
                      + "' And "+ColParty+" ='" + GeneralClass.BrironexConvert.ToString(dr[ColParty]).Replace("'", "")
                      + "' And TaxAmt  = " + GeneralClass.BrironexConvert.ToDecimal(dr["TaxAmt"]).ToString()
                      + "  And NetAmt  = " + GeneralClass.BrironexConvert.ToDecimal(dr["NetAmt"]).ToString()
                      + "  And "+ColOrderID+" =" + GeneralClass.BrironexConvert.ToInt64(dr[ColOrderID]).ToString()
                      + "  And "+ColOrderSrID+" = " + GeneralClass.BrironexConvert.ToInt64(dr[ColOrderSrID]).ToString()
                      + "  And Status ='" + GeneralClass.BrironexConvert.ToString(dr["Status"]) + "'"
                      + " And "+ColOrderTranAlias+"='" + GeneralClass.BrironexConvert.ToString(dr[ColOrderTranAlias]) + "'");
                
                // A single match is the row itself, so there is nothing to blank.
                if (drarray.Length > 1)
                {
                    // i counts matches in the order Select returns them; the match at position 1
                    // keeps its values, and positions 2 onward are cleared.
                    int i = 1;
                    foreach (DataRow drdetail in drarray)
                    {
                        if (i > 1)
                        {
                            // Entry number and customer become empty strings while the other
                            // header fields become DBNull, so these cells hold no value on the
                            // grouped rows.
                            drdetail[ColEntryNo] = "";
                            drdetail[ColEntryDate] = System.DBNull.Value;
                            drdetail[ColParty] = "";
                            drdetail["TaxAmt"] = System.DBNull.Value;
                            drdetail["NetAmt"] = System.DBNull.Value;
                            drdetail[ColOrderID] = System.DBNull.Value;
                            drdetail[ColOrderSrID] = System.DBNull.Value;
                            drdetail["Status"] = System.DBNull.Value;
                            drdetail[ColOrderTranAlias] = System.DBNull.Value;
                        }
                        i++;
                    }
                }
            }
        }

        public override void SetColumnList(string ReportFlag)
        {
            // i is the running column position; each Add call takes i++, so the order of the calls
            // below fixes the column order in either branch.
            int i = 0;
            // ReportFlag must equal exactly "L" to get the detail layout, matching the 'L' check
            // in blViewData that triggers the merge.
            if (ReportFlag == "L")
            {
                base.SetColumnList(ReportFlag);
                AddStringColumn("OrdEntryNo", "OrdEntryNo", 20, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("OrderTranName", "OrderTranName", 25, true, true, i++, DBNull.Value, false);
                AddDateColumn("OrdEntryDate", "OrdEntryDate", 18, true, true, i++, System.DBNull.Value, false);
                AddStringColumn("Customer", "Customer", 25, true, true, i++, 'x', false);
                AddStringColumn("Alias", "Alias", 10, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("Address", "Address", 10, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 10, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 10, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 10, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("Email", "Email", 10, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("Website", "Website", 10, false, false, i++, System.DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 10, false, false, i++, System.DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 10, false, false, i++, System.DBNull.Value, false);
                AddStringColumn("Station", "Station", 10, false, false, i++, 'x', false);
                AddStringColumn("Region", "Region", 10, false, false, i++, 'x', false);
                AddStringColumn("Area", "Area", 10, false, false, i++, 'x', false);
                AddStringColumn("Locality", "Locality", 10, false, false, i++, 'x', false);
                // TaxAmt and NetAmt are among the fields the merge step clears on repeated rows;
                // InvTaxAmt and Amount further down are never cleared, so they keep a value on
                // every row.
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, i++, false, false, 'y', false);
                AddIDColumn("OrderID", "OrderID", 10, false, false, i++, false);
                AddIDColumn("OrderSrID", "OrderSrID", 10, false, false, i++, false);
                AddStringColumn("Status", "Status", 18, true, true, i++, DBNull.Value, false);                
                AddStringColumn("TranName", "TranName", 25, true, true, i++, DBNull.Value,true);
                AddStringColumn("EntryNo", "EntryNo", 18, true, true, i++, System.DBNull.Value, false);
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, i++, System.DBNull.Value, false);
                AddAmountColumn("InvTaxAmt", "InvTaxAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("Amount", "Amount", 18, true, true, i++, true, true, 'y', false);
                AddIDColumn("ID", "ID", 10, false, false, i++, true);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, true);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("ICAmt", "ICAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("ExciseAmt", "ExciseAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("GrossAmt", "GrossAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("TotalAmt", "TotalAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("AdjAmt", "AdjAmt", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashAmt", "CashAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("CreditAmt", "CreditAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("ChequeAmt", "ChequeAmt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, false, false, i++, false, false, 'y', false);
            }
            else
            {
                // Every flag other than "L", including the default "S", gets this single-level
                // layout.
                base.SetColumnList(ReportFlag);
                
                AddStringColumn("Transaction", "Transaction", 18,true , true, i++,'x', false);
                AddStringColumn("TranName", "TranName", 18,true , true, i++, 'x', false);
                AddStringColumn("EntryNo", "EntryNo", 10,true , true, i++, 'x', false);
                AddDateColumn("EntryDate", "EntryDate", 10, true, true, i++, DBNull.Value, false);
                AddStringColumn("Customer", "Customer", 20, true, true, i++, DBNull.Value, false);

                AddStringColumn("Alias", "Alias", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Address", "Address", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Email", "Email", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 10, false, false, i++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 10, false, false, i++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 10, false, false, i++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 10, false, false, i++, 'x', false);
                AddStringColumn("Region", "Region", 10, false, false, i++, 'x', false);
                AddStringColumn("Area", "Area", 10, false, false, i++, 'x', false);
                AddStringColumn("Locality", "Locality", 10, false, false, i++, 'x', false);
                AddAmountColumn("Tax Amount", "Tax Amount", 18, false, false, i++, true, true, 'y', false);
                AddAmountColumn("Amount", "Amount", 18, true, true, i++, true, true, 'y', false);
                AddStringColumn("Status", "Status", 18, true, true, i++, DBNull.Value, false);
                AddIDColumn("ID", "ID", 10, false, false, i++, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, false);
                AddStringColumn("Remarks", "Remarks", 18, true, true, i++, DBNull.Value, false);


            }
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null);
            // Report type defaults to "S", the value blViewData treats as the summary report.
            AddParam("ReportType", "cboSumDtl", typeof(Char), "rtabHome", "rgb1", 2, 2, "Report Type", 75, 75, true, "S");
            // All, Adjusted and Pending share radio group rgb2, with All selected by default;
            // Partially Adjusted is a separate check box in rgb3.
            AddParam("OptAll", "RadioButton", typeof(Boolean), "rtabHome", "rgb2", 3, 3, "All", 75, 50, true, true);
            AddParam("OptAdjusted", "RadioButton", typeof(Boolean), "rtabHome", "rgb2", 4, 5, "Adjusted", 75, 50, true, false);
            AddParam("OptPending", "RadioButton", typeof(Boolean), "rtabHome", "rgb2", 5, 4, "Pending", 75, 50, true, false);
            AddParam("PartiallyAdjusted", "CheckBox", typeof(Boolean), "rtabHome", "rgb3", 6, 6, "Partially Adjusted", 115, 10, true, false);
            // The customer and series filter buttons share group rgb4.
            AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb4", 7, 8, "Customer", 75, 75, true, null);
            AddParam("Series","btnSeriesFilter",typeof(string),"rtabHome","rgb4",8,9,"Series",75,75,true,null);
            ParamCount = 10;

        }
    }
}
