/*
 * Builds the invoice summary report as a three-table DataSet and can hand detail data on to create
 * a load voucher. blViewData fills "Summary" from uspInvoiceSummry when product summary is
 * requested. It fills "Detail" from a second call to the same procedure with the product flag off,
 * then appends totals and cash/credit rows. It fills "Print" through blPrintSummary, which groups
 * the detail rows by ReferBy into bill-number ranges. A flag that is off puts an empty table in
 * that slot, and SetColumnList and SetParamList describe the grid columns per tab and the filter
 * controls.
 */
using GeneralClass;
using System;
using System.Data;

namespace BL.Reports
{
    /// <summary>
    /// blPrintSummary reads the detail table by position as Tables[1], so blViewData must add the
    /// Summary table first and Detail second.
    /// </summary>
    class blInvoiceSummary : blReports
    {
        public blInvoiceSummary()
        {
        }
        public blInvoiceSummary(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        /// <summary>
        /// Tables are built in the order Summary, Detail, Print. When the flag for Summary or
        /// Detail is off, that slot gets an empty table so later indexes do not shift.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, bool ProductSummary, bool BillWiseDetail, bool ProductPrnSummary, bool BillWisePrnSummary, long FKSalesPersonID, string LRNoFilter, DataTable ReferByFilter, DataTable SeriesFilter, DataTable LocationFilter, DataTable SalesPersonFilter, string InvoiceIDFilter, bool InclImage)
        {
            DataSet ds = new DataSet();

            if (ProductSummary)
            {
                // Names and values are paired by position, so both arrays must keep the same
                // length and order; "ProductSummry" is used as it stands.
                string[] ParameterList = new string[] { "FromDate", "ToDate", "ProductSummry", "IDFilter", "SeriesFilter", "LocationFilter", "LRNoFilter", "SalesPersonFilter", "ReferByFilter", "InclImage" };
                object[] ValueList = new object[] { FromDate, ToDate, ProductSummary, InvoiceIDFilter, SeriesFilter, LocationFilter, LRNoFilter, SalesPersonFilter, ReferByFilter, InclImage };
                ds = SystemClass.GlobalConnection.GetDataSet("uspInvoiceSummry", ParameterList, ValueList, ConnectionString);
            }
            else
            {
                // Empty placeholder so Summary still occupies index 0 and the Detail table lands
                // at index 1.
                ds.Tables.Add();
            }
            ds.Tables[0].TableName = "Summary";
            if (BillWiseDetail | ProductPrnSummary | BillWisePrnSummary)
            {
                // Same procedure with ProductSummry forced to false and without InclImage,
                // returning bill-wise rows instead of the product summary.
                string[] ParameterList = new string[] { "FromDate", "ToDate", "ProductSummry", "IDFilter", "SeriesFilter", "LocationFilter", "LRNoFilter", "SalesPersonFilter", "ReferByFilter" };
                object[] ValueList = new object[] { FromDate, ToDate, false, InvoiceIDFilter, SeriesFilter, LocationFilter, LRNoFilter, SalesPersonFilter, ReferByFilter };
                ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspInvoiceSummry", ParameterList, ValueList, ConnectionString));
                ds.Tables[1].TableName = "Detail";
                // A blank row separates the bills from the summary rows below; its null values are
                // ignored by the Sum aggregates that follow.
                DataRow dr = ds.Tables["Detail"].NewRow();
                ds.Tables["Detail"].Rows.Add(dr);
                // Each total is computed before dr1 is added, so it sums the procedure's rows
                // only. For example, Amount values 100 and 250 give a Totals Amount of 350.
                DataRow dr1 = ds.Tables["Detail"].NewRow();
                dr1["Party"] = "Totals";
                dr1["Amount"] = ds.Tables["Detail"].Compute("Sum(Amount)", "");
                dr1["TotalAmt"] = ds.Tables["Detail"].Compute("Sum(TotalAmt)", "");
                dr1["TaxAmt"] = ds.Tables["Detail"].Compute("Sum(TaxAmt)", "");
                dr1["SchemeDisc"] = ds.Tables["Detail"].Compute("Sum(SchemeDisc)", "");
                dr1["TradeDisc"] = ds.Tables["Detail"].Compute("Sum(TradeDisc)", "");
                dr1["LotDisc"] = ds.Tables["Detail"].Compute("Sum(LotDisc)", "");
                dr1["CashDiscAmt"] = ds.Tables["Detail"].Compute("Sum(CashDiscAmt)", "");
                dr1["AdjAmt"] = ds.Tables["Detail"].Compute("Sum(AdjAmt)", "");
                dr1["OtherAdjAmt"] = ds.Tables["Detail"].Compute("Sum(OtherAdjAmt)", "");
                dr1["CashAmt"] = ds.Tables["Detail"].Compute("Sum(CashAmt)", "");
                dr1["CreditAmt"] = ds.Tables["Detail"].Compute("Sum(CreditAmt)", "");
                dr1["ChequeAmt"] = ds.Tables["Detail"].Compute("Sum(ChequeAmt)", "");
                ds.Tables["Detail"].Rows.Add(dr1);
                DataRow dr2 = ds.Tables["Detail"].NewRow();
                dr2["Party"] = "Cash Bills";
                // The ID > 0 filter drops the blank, Totals and later summary rows, whose ID is
                // null, so only real bills count. The bill count goes into the Amount column:
                // CashAmt values 0, 50 and 20 give 2.
                dr2["Amount"] = ds.Tables["Detail"].Compute("Count(CashAmt)", "CashAmt > 0 And ID > 0");
                ds.Tables["Detail"].Rows.Add(dr2);
                DataRow dr3 = ds.Tables["Detail"].NewRow();
                dr3["Party"] = "Cash Amt";
                // Without ID > 0 this sum would also take in the Totals row and report double the
                // cash.
                dr3["Amount"] = ds.Tables["Detail"].Compute("Sum(CashAmt)", "ID > 0");
                ds.Tables["Detail"].Rows.Add(dr3);
                DataRow dr4 = ds.Tables["Detail"].NewRow();
                dr4["Party"] = "Credit Bills";
                // Credit rows mirror the cash rows: a count of bills with CreditAmt > 0, then the
                // credit sum, both limited to ID > 0.
                dr4["Amount"] = ds.Tables["Detail"].Compute("Count(CreditAmt)", "CreditAmt > 0 And ID > 0");
                ds.Tables["Detail"].Rows.Add(dr4);
                DataRow dr5 = ds.Tables["Detail"].NewRow();
                dr5["Party"] = "Credit Amt";
                dr5["Amount"] = ds.Tables["Detail"].Compute("Sum(CreditAmt)", "ID > 0");
                ds.Tables["Detail"].Rows.Add(dr5);
            }
            else
            {
                // Reached only when all three detail flags are off, so blPrintSummary is skipped
                // below and an empty Print table follows.
                ds.Tables.Add();
                ds.Tables[1].TableName = "Detail";
            }
            if (ProductPrnSummary | BillWisePrnSummary)
            {
                // Appends the grouped table as the third table, built from the Detail table at
                // index 1, including its blank and summary rows.
                blPrintSummary(ds, "Detail");
            }
            else
            {
                ds.Tables.Add();
            }
            // Both branches add this table without a name, so it is named here.
            ds.Tables[2].TableName = "Print";


            return ds;
        }
        /// <summary>
        /// Passes the caller's dataset together with sales person, LR number and carrier to
        /// uspCreateLoadVoucher through SetAddDataXML; nothing is returned to the caller.
        /// </summary>
        public void blCreateLoadVoucher(DataSet dsDetail, long SPerson, string LRNo, long FKCarrierID)
        {
            string[] ParameterList = new string[] { "SPerson", "LRNo", "FKCarrierID" };
            object[] ValueList = new object[] { SPerson, LRNo, FKCarrierID };
            SystemClass.GlobalConnection.SetAddDataXML("uspCreateLoadVoucher", dsDetail, ParameterList, ValueList, ConnectionString);
        }
        /// <summary>
        /// Builds one print row per ReferBy group with bill count, summed amount, merged
        /// localities, compact bill-number ranges and a list of series:ID pairs. It reads
        /// dsReport.Tables[1] regardless of the name passed.
        /// </summary>
        public void blPrintSummary(DataSet dsReport, string TableName)
        {
            DataRow[] Drs;
            DataTable dt = new DataTable();
            // Sorting by ReferBy, TranAlias, Series and EntryNo keeps each group's bills together
            // and in number order, which the consecutive-range logic below relies on.
            Drs = dsReport.Tables[1].Select("", "ReferBy,TranAlias,Series,EntryNo");
            if (Drs.Length > 0)
            {
                dt.Columns.Add("ReferBy");
                dt.Columns.Add("Locality");
                dt.Columns.Add("BillNos");
                dt.Columns.Add("Bills", typeof(int));
                dt.Columns.Add("Amount", typeof(decimal));
                dt.Columns.Add("BillNoList");
                // These carry the previous bill's group, number, series and alias across
                // iterations so a range can be closed when the run breaks.
                string LastRefer = "";
                long LastNo = 0;
                string LastSeries = "";
                string LastTranAlias = "";
                DataRow dr;
                // One-based count of rows visited, used to spot the final row when Drs.Length ==
                // i.
                int i = 1;
                foreach (DataRow dr2 in Drs)
                {
                    // Rows whose EntryNo converts to an empty string are skipped, but i still
                    // advances for them.
                    if (BrironexConvert.ToString(dr2["EntryNo"]) != "")
                    {
                        // The Rows.Count == 0 test makes the first bill open a group even when its
                        // ReferBy equals the initial empty LastRefer.
                        if (dr2["ReferBy"].ToString() != LastRefer || dt.Rows.Count == 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                // Closes the previous group's open range with its last No. A group
                                // opened as "SI-5" whose last bill had No 7 becomes "SI-5-7"; a
                                // one-bill group gives "SI-5-5".
                                dr = dt.Rows[dt.Rows.Count - 1];
                                dr["BillNos"] = BrironexConvert.ToString(dr["BillNos"]) + "-" + LastNo.ToString();
                            }
                            dr = dt.NewRow();
                            dr["ReferBy"] = dr2["ReferBy"];
                            dr["Locality"] = dr2["Locality"];
                            // Range starts use EntryNo, while range ends and the consecutiveness
                            // test use the No column.
                            dr["BillNos"] = dr2["TranAlias"].ToString() + "-" + dr2["EntryNo"]?.ToString();
                            dr["Bills"] = 1;
                            dr["Amount"] = dr2["Amount"];
                            // On a new row BillNoList is empty, so the list begins with a comma,
                            // e.g. ",3:101"; later bills append ",3:102" and so on.
                            dr["BillNoList"] = dr["BillNoList"]?.ToString() + "," + dr2["FKSeriesID"].ToString() + ":" + dr2["ID"]?.ToString();
                            dt.Rows.Add(dr);
                            LastRefer = dr2["ReferBy"].ToString();
                            LastNo = BrironexConvert.ToInt64(dr2["No"]);
                            LastSeries = BrironexConvert.ToString(dr2["Series"]);
                            LastTranAlias = BrironexConvert.ToString(dr2["TranAlias"]);
                        }
                        else
                        {
                            dr = dt.Rows[dt.Rows.Count - 1];
                            dr["Amount"] = BrironexConvert.ToDecimal(dr["Amount"]) + BrironexConvert.ToDecimal(dr2["Amount"]);
                            dr["Bills"] = BrironexConvert.ToInt16(dr["Bills"]) + 1;
                            // A locality is appended only when it is not already a substring of
                            // the merged text, so "Park" is not added once "Park Road" is present.
                            if (!dr["Locality"].ToString().Contains(dr2["Locality"].ToString()))
                            {
                                dr["Locality"] = BrironexConvert.ToString(dr["Locality"]) + ", " + BrironexConvert.ToString(dr2["Locality"]);
                            }
                            // LastNo now holds the number this bill must have to continue the
                            // current run.
                            LastNo += 1;
                            // A gap in No, or a change of series or alias, closes the range at the
                            // previous number and opens a new one. With "SI-5", last No 7 and next
                            // No 9: LastNo becomes 8, 9 ≠ 8, so the text becomes "SI-5-7,SI-9" and
                            // LastNo resets to 9.
                            if (BrironexConvert.ToInt64(dr2["No"]) != LastNo || BrironexConvert.ToString(dr2["Series"]) != LastSeries || BrironexConvert.ToString(dr2["TranAlias"]) != LastTranAlias)
                            {

                                dr["BillNos"] = BrironexConvert.ToString(dr["BillNos"]) + "-" + (LastNo - 1).ToString() + "," + dr2["TranAlias"].ToString() + "-" + dr2["EntryNo"].ToString();
                                LastNo = BrironexConvert.ToInt64(dr2["No"]);
                                LastSeries = BrironexConvert.ToString(dr2["Series"]);
                                LastTranAlias = BrironexConvert.ToString(dr2["TranAlias"]);
                            }
                            else if (Drs.Length == i)
                            {
                                dr["BillNos"] = BrironexConvert.ToString(dr["BillNos"]) + "-" + LastNo.ToString();
                            }
                            dr["BillNoList"] = dr["BillNoList"]?.ToString() + "," + dr2["FKSeriesID"].ToString() + ":" + dr2["ID"]?.ToString();
                        }
                    }
                    i++;
                }
                // The table is added unnamed; blViewData names it "Print".
                dsReport.Tables.Add(dt);
            }
        }
        /// <summary>
        /// With only a report flag, the product summary tab's columns are built.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            SetColumnList(ReportFlag, "tcpProductSummary");
        }
        /// <summary>
        /// Base columns come first, then the tab's own columns; Cnt hands each added column the
        /// next position. A TabName other than the three handled here adds nothing beyond the base
        /// list.
        /// </summary>
        public override void SetColumnList(string ReportFlag, string TabName)
        {
            int Cnt = 0;
            // Calls the base single-argument version rather than this class's override, which
            // would call straight back into this method.
            base.SetColumnList(ReportFlag);
            if (TabName == "tcpProductSummary")
            {
                AddProductColumns(ref Cnt, true);
                AddStringColumn("Batch", "Batch", 15, true, true, Cnt++, DBNull.Value, false);
                AddStringColumn("Color", "Color", 15, true, true, Cnt++, DBNull.Value, false);
                AddAmountColumn("MRP", "MRP", 12, true, true, Cnt++, true, true, 'y');
                AddDateColumn("ExpiryDate", "Exp.Date", 10, objSystemDef.ProdExpiryDt, objSystemDef.ProdExpiryDt, Cnt++, DBNull.Value, false);
                AddQtyColumn("Loose Qty", "Loose Qty", 12, true, true, Cnt++, true, true, 'y');
                AddQtyColumn("Qty", "Qty", 10, true, true, Cnt++, true, true, 'y');
                AddStringColumn("Unit", "Unit", 20, true, true, Cnt++, DBNull.Value, false);
                AddQtyColumn("Qty(Unit1)", "Qty(Unit1)", 10, true, true, Cnt++, true, true, 'y');
                AddStringColumn("Unit1", "Unit1", 20, true, true, Cnt++, DBNull.Value, false);
                AddQtyColumn("Qty(Unit2)", "Qty(Unit2)", 10, true, true, Cnt++, true, true, 'y');
                AddStringColumn("Unit2", "Unit2", 20, true, true, Cnt++, DBNull.Value, false);
                AddQtyColumn("FreeQty", "Free Qty", 10, true, true, Cnt++, true, true, 'y');
                AddQtyColumn("FreeQty(Unit1)", "Free Qty(Unit1)", 10, true, true, Cnt++, true, true, 'y');
                AddQtyColumn("FreeQty(Unit2)", "Free Qty(Unit2)", 10, true, true, Cnt++, true, true, 'y');
                AddAmountColumn("Amount", "Amount", 12, true, true, Cnt++, true, true, 'y');
                AddAmountColumn("Rate", "Rate", 12, true, true, Cnt++, true, true, 'y');
                AddStringColumn("RateUnit", "Rate Unit", 20, true, true, Cnt++, DBNull.Value, false);
                AddAmountColumn("SchemeDiscAmt", "Scheme Disc. Amount", 12, true, true, Cnt++, true, true, 'y');
            }
            if (TabName == "tcpBillWise")
            {
                // The bill-wise tab starts with a bool Select column before the entry and customer
                // columns.
                AddColumn("Select", "Select", 10, true, false, "", typeof(bool), Cnt++, false, false, DBNull.Value, true);
                AddEntryDtlColumns(ref Cnt, true);
                AddCustomerColumns(ref Cnt, true, false, false);
                AddAmountColumn("Amount", "Amount", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("TotalAmt", "TotalAmt", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("TaxAmt", "TaxAmt", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("SchemeDisc", "SchemeDisc", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("TradeDisc", "TradeDisc", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("LotDisc", "LotDisc", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("CashDiscAmt", "CashDiscAmt", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("AdjAmt", "AdjAmt", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("CashAmt", "CashAmt", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("CreditAmt", "CreditAmt", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("CreditCardAmt", "CreditCardAmt", 12, true, true, Cnt++, false, false, 'y');
                AddAmountColumn("ChequeAmt", "ChequeAmt", 12, true, true, Cnt++, false, false, 'y');
                AddStringColumn("ChequeNo", "Cheque No", 20, true, true, Cnt++, DBNull.Value, false);
                AddColumn("Credit", "Credit", 5, true, true, DBNull.Value, typeof(int), Cnt++, false, false, DBNull.Value);
                AddIDColumn("FKSalesPerID", "FKSalesPerID", 10, false, false, Cnt++);

            }
            if (TabName == "tcpPrintSummary")
            {
                AddStringColumn("ReferBy", "ReferBy", 30, true, true, Cnt++, DBNull.Value, false);
                AddStringColumn("Locality", "Locality", 30, true, true, Cnt++, DBNull.Value, false);
                AddStringColumn("BillNos", "Bill Nos", 30, true, true, Cnt++, DBNull.Value, false);
                AddColumn("Bills", "Bills", 10, true, true, DBNull.Value, typeof(long), Cnt++, false, false, DBNull.Value);
                AddAmountColumn("Amount", "Amount", 12, true, true, Cnt++, true, true, 'y');


            }
        }
        /// <summary>
        /// Registers the date range, four report-type checkboxes, sales person, LR number, filter
        /// buttons, carrier and the load-voucher button, then sets ParamCount to 14.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "Date Range", 0, 0);
            AddParam("ProductSummary", "CheckBox", typeof(bool), ReportFlag, "rgb1", 2, 2, "Product Summary", 150, 50);
            AddParam("BillWiseDetail", "CheckBox", typeof(bool), ReportFlag, "rgb1", 3, 3, "Bill Wise Detail", 150, 50);
            AddParam("ProductPrnSummary", "CheckBox", typeof(bool), ReportFlag, "rgb1", 4, 4, "Product Print Summary", 150, 50);
            AddParam("BillWisePrnSummary", "CheckBox", typeof(bool), ReportFlag, "rgb1", 5, 5, "Bill Wise Print Summary", 150, 50);
            AddParam("SPerson", "cboNewEmployee", typeof(long), "rtabHome", "rgb2", 7, 6, "Sales Person", 77, 108, true, DBNull.Value);
            AddParam("LRNo", "cboLRNo", typeof(string), ReportFlag, "rgb2", 8, 7, "LR No", 77, 108);
            AddParam("ReferBy", "btnReferBy", typeof(string), ReportFlag, "rgb3", 9, 8, "Refer By", 100, 100);
            AddParam("btnSeriesFilter", "btnSeriesFilter", typeof(string), ReportFlag, "rgb3", 11, 9, "Series", 0, 100);
            AddParam("btnSalesPersonFilter", "btnSalesPersonFilter", typeof(string), ReportFlag, "rgb3", 10, 11, "Sales Person", 0, 100);
            AddParam("btnInvoiceFilter", "btnInvoiceFilter", typeof(string), ReportFlag, "rgb2", 6, 12, "Invoices", 0, 100);
            AddParam("cboCarrier", "cboCarrier", typeof(long), ReportFlag, "rgb2", 7, -1, "Carrier", 40, 175);
            AddParam("btnLoadVoucher", "Button", typeof(string), ReportFlag, "rgb2", 8, -1, "Create Load Voucher", 120, 120);

            ParamCount = 14;
        }
    }
}
