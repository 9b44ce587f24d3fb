/*
 * Drives the purchase, payment and job work classes on in-memory rows. The tests cover cost
 * spreading and material keeping in job work receipts, reorder report sorting, reverse charge
 * posting and the TDS debit note check. They also cover payment balances and validation, one
 * report's column and filter lists, and the command loop run on an XML file. The connection
 * reaches no server, so each case either stops before any database call or expects the throw that
 * call causes.
 */
using System;
using System.Data;
using System.Linq;
using BL.Job_Work;
using BL.Purchase;
using BrironexDataControls.DataSets;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    /// <summary>Purchase and job work, created as their screens create them (no server behind the connection).</summary>
    public class PurchaseTests
    {
        const string NoServer = "Server=localhost,1;Database=ERP;User ID=erp;Password=erp;Connect Timeout=1;TrustServerCertificate=true";

        /// <summary>
        /// Returns the message texts in the order validation added them.
        /// </summary>
        static string[] Texts(dtMessage messages) => messages.Rows.Cast<drMessage>().Select(m => m.Message).ToArray();

        static drDetail Line(dtDetail table, decimal qty, decimal rate, decimal saleRate, decimal mrp)
        {
            drDetail dr = table.GetNewRow();
            dr.FKProdID = 1;
            // All four unit fields share one unit code and ProdConv1 is 1, so each line uses a
            // single common unit.
            dr.QtyUnit = dr.RateUnit = dr.MRPUnit = dr.PurchaseRateUnit = '1';
            dr.ProdConv1 = 1m;
            dr.Qty = qty;
            dr["ReturnQty"] = qty;
            dr.Rate = rate;
            dr.PurchaseRate = rate;
            dr.SaleRate = saleRate;
            dr.MRP = mrp;
            table.AddRow(dr);
            return dr;
        }

        [Fact]
        public void JobWorkCostOfMaterialIsSpreadOverTheGoodsBySaleValue()
        {
            blJobWorkReceive receive = new blJobWorkReceive(NoServer, new SystemDef(), new ReturnTypes());
            dsPurchase job = receive.dsInvoice;
            Line(job.Return, 10m, 50m, 0m, 0m);
            drDetail first = Line(job.Detail, 10m, 0m, 60m, 80m);
            drDetail second = Line(job.Detail, 5m, 0m, 80m, 100m);
            decimal sale = 0, purchase = 0, mrp = 0;

            // Traced: sale value 10 × 60 + 5 × 80 = 1000; material from the Return table 10 × 50 =
            // 500; MRP value 10 × 80 + 5 × 100 = 1300. Each CostRate is then SaleRate × 500 /
            // 1000.
            receive.blCalculateCostRate(job, false, ref sale, ref purchase, ref mrp);

            Assert.Equal((1000m, 500m, 1300m), (sale, purchase, mrp));
            // 500 of material over 1000 of sales: half of each sale rate.
            Assert.Equal((30m, 40m), (first.CostRate, second.CostRate));
        }

        [Fact]
        public void JobWorkReceiptNeedsItsIssueAndKeepsTheLargerOfUsedAndIssuedMaterial()
        {
            blJobWorkReceive receive = new blJobWorkReceive(NoServer, new SystemDef(), new ReturnTypes());
            receive.dsInvoice.Transaction.AddRow(receive.dsInvoice.Transaction.GetNewRow());

            // An empty header gets only the SelJW message, which refers to the missing job work
            // issue.
            Assert.Equal(new[] { "SelJW" }, Texts(receive.blValidData().Messages));

            drDetail used = receive.dsInvoice.Return.GetNewRow();
            used.OrderBookQty = 7m;
            used["OrderedQty"] = 5m;
            receive.dsInvoice.Return.AddRow(used);
            drDetail issued = receive.dsInvoice.Return.GetNewRow();
            issued.OrderBookQty = 2m;
            issued["OrderedQty"] = 5m;
            receive.dsInvoice.Return.AddRow(issued);

            // Each material line keeps the larger of OrderBookQty and OrderedQty: 7 against 5
            // gives 7, and 2 against 5 gives 5. The header's VoucherNarration is also set to "C".
            receive.blUpdateKeepMatrial();

            Assert.Equal((7m, 5m), (used.Qty, issued.Qty));
            Assert.Equal("C", receive.dsInvoice.Transaction[0].VoucherNarration);
        }

        [Fact]
        public void ReorderReportRowsAreTheSelectedOnesInVendorOrder()
        {
            blPurchaseOrder order = new blPurchaseOrder(NoServer, new SystemDef(), new ReturnTypes());
            DataSet report = new DataSet();
            DataTable dt = report.Tables.Add();
            dt.Columns.Add("Select", typeof(bool));
            dt.Columns.Add("FKVendorID", typeof(long));
            dt.Columns.Add("FKVendorID0", typeof(long));
            dt.Columns.Add("NameToDisplay", typeof(string));
            dt.Columns.Add("MarketingCo", typeof(string));
            dt.Columns.Add("PurchaseDtl", typeof(string));
            dt.Rows.Add(true, 0L, 9L, "B", "ACME", "");
            dt.Rows.Add(true, 3L, 1L, "A", "ACME", "last bought at 10");
            // The third row is unticked and is never returned. The first row has no vendor
            // (FKVendorID 0) but shares its MarketingCo with the second row.
            dt.Rows.Add(false, 2L, 2L, "C", "OTHER", "");

            // 'L' returns B before A, which fits FKVendorID order (0 before 3). 'B' returns A
            // before B, which fits FKVendorID0 order (1 before 9).
            DataRow[] byLastVendor = order.ReportData(report, 'L', true);
            DataRow[] byBestVendor = order.ReportData(report, 'B', true);

            Assert.Equal(new[] { "B", "A" }, byLastVendor.Select(r => (string)r["NameToDisplay"]).ToArray());
            Assert.Equal(new[] { "A", "B" }, byBestVendor.Select(r => (string)r["NameToDisplay"]).ToArray());
            // A row with no vendor takes the purchase detail of its marketing company.
            Assert.Equal("last bought at 10", dt.Rows[0]["PurchaseDtl"]);
            // A DataSet without tables gives an empty array rather than an error.
            Assert.Empty(order.ReportData(new DataSet(), 'L', true));
        }

        [Fact]
        public void RCMMarksOnlyTheRowsWhoseTickDiffersFromTheirFlag()
        {
            blCreateRCMInvoice rcm = new blCreateRCMInvoice(NoServer, new SystemDef(), new ReturnTypes());
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add();
            dt.Columns.Add("Select", typeof(bool));
            dt.Columns.Add("RCM", typeof(bool));
            dt.Columns.Add("FKSeriesID", typeof(long));
            dt.Columns.Add("PKID", typeof(long));
            // Both rows have Select equal to RCM, so blPostRCMInvoice has nothing to post.
            dt.Rows.Add(true, true, 1L, 1L);
            dt.Rows.Add(false, false, 1L, 2L);

            // Rows already in step are not sent, so nothing reaches the (absent) server.
            rcm.blPostRCMInvoice(ds);

            // This row's tick differs from its flag, so the call goes on to the server and the
            // unreachable connection throws.
            dt.Rows.Add(true, false, 1L, 3L);
            Assert.ThrowsAny<Exception>(() => rcm.blPostRCMInvoice(ds));
        }

        [Fact]
        public void TDSDebitNotesNeedTheTDSRegistration()
        {
            blCreateTDSDebitNote notes = new blCreateTDSDebitNote(NoServer, new SystemDef { TDSPWD = "12345678", BHTDSDrNote = 1 }, new ReturnTypes());
            DataSet ds = new DataSet();
            ds.Tables.Add().Columns.Add("Checked", typeof(bool));

            // With TDSPWD and BHTDSDrNote set, the method returns the code PassInCorr; the table
            // passed in has one column and no rows.
            Assert.Equal("PassInCorr", notes.blAddTDSCreditNote(ds, 1, DateTime.Today, false, false));
        }

        [Fact]
        public void PaymentRowBalanceIsWhatWasPaidLessItsAdjustedBills()
        {
            blPaymentEntry payment = new blPaymentEntry(NoServer, new SystemDef(), new ReturnTypes());
            dsReceiptEntry ds = (dsReceiptEntry)payment.dsInvoice;
            drTransaction row = ds.ReceiptEntry.GetNewRow();
            row.CashAmt = 1000m;
            // NoOfCases "1" matches the SrNo of the first two bills, and the bill with SrNo 2 is
            // not counted.
            row["NoOfCases"] = "1";
            ds.ReceiptEntry.AddRow(row);
            foreach (long srNo in new[] { 1L, 1L, 2L })
            {
                drDetail bill = ds.Detail.GetNewRow();
                bill.SrNo = srNo;
                bill.PayRcptAmt = 400m;
                bill.Interest = 0m;
                bill.Rebate = srNo == 1 ? 10m : 0m;
                ds.Detail.AddRow(bill);
            }

            // 1000 paid + 20 rebate - (800 settled + 20 rebate) for the bills of row 1 only.
            Assert.Equal(200m, payment.blCalculateBalanceAmount(ds.Detail, row));
            // The call also writes the rebate of the matched bills, 10 + 10 = 20, to the row, and
            // TotalAmt stays at the 1000 paid.
            Assert.Equal((20m, 1000m), (row.Rebate, row.TotalAmt));
        }

        [Fact]
        public void PaymentEntryNamesTheMissingChequeDetailsOfEachRowAlone()
        {
            // A static setup call, made before validation builds its messages.
            GlobalError.AddDefaultData();
            // The financial year is wide enough that tomorrow's entry date falls inside it.
            // CustSelectInRcpt "A" selects the area basis that the first message names.
            SystemDef def = new SystemDef { CurrFRDate = new DateTime(2000, 4, 1), CurrTODate = new DateTime(2099, 3, 31), CustSelectInRcpt = "A" };
            blPaymentEntry payment = new blPaymentEntry(NoServer, def, new ReturnTypes());
            drTransaction head = payment.dsInvoice.Transaction.GetNewRow();
            head.FKSeriesID = 1;
            head.EntryDate = DateTime.Now.Date.AddDays(1);
            payment.dsInvoice.Transaction.AddRow(head);
            dsReceiptEntry.ReceiptEntryDataTable rows = ((dsReceiptEntry)payment.dsInvoice).ReceiptEntry;
            foreach (string chequeNo in new[] { "", "000123" })
            {
                drTransaction dr = rows.GetNewRow();
                // Account, series and party are filled so each row can fail only on its cheque
                // details.
                dr.FKPostAccID = dr.FKSeriesID = dr.FKPartyID = 5;
                dr.Cheque = true;
                dr.ChequeAmt = 100m;
                // The first row has no cheque number and the second has one. Neither row has a
                // bank, so row 1 lists both missing details and row 2 lists only the bank.
                dr.ChequeNo = chequeNo;
                dr.ChequeDate = DateTime.Today;
                rows.AddRow(dr);
            }

            dsMessage messages = payment.blValidData();

            // No refer-by on the header names the selection basis (area); each row lists only what it lacks.
            Assert.Equal(new[] { "Area cannot be empty.", "Cheque No ,Bank  is not valid in row 1.", "Bank  is not valid in row 2." }, Texts(messages.Messages));
        }

        [Fact]
        public void BreakageAndExpiryReturnListsVendorsWithAHiddenTickAndADateRange()
        {
            blCreateBrkExpRtn returns = new blCreateBrkExpRtn(NoServer, new SystemDef(), new ReturnTypes());

            returns.SetColumnList("");
            returns.SetParamList("");

            // Checked is the first column and the only hidden one.
            Assert.Equal(new[] { "Checked", "Name", "Station", "Products", "Amount" }, returns.ColumnList.Select(c => c.FieldName).ToArray());
            Assert.Equal(new[] { false, true, true, true, true }, returns.ColumnList.Select(c => c.Visible).ToArray());
            Assert.Contains(returns.ParamList, p => p.ControlName == "DateRange");
        }

        [Fact]
        public void RCMPostingRunsFromTheStartWithTheRowsReadFromAnXmlFile()
        {
            DataSet ds = new DataSet("RCM");
            DataTable dt = ds.Tables.Add("Invoices");
            dt.Columns.Add("Select", typeof(bool));
            dt.Columns.Add("RCM", typeof(bool));
            dt.Rows.Add(true, true);
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // WriteSchema stores the column types in the file, so Select and RCM read back as
            // bool.
            ds.WriteXml(path, XmlWriteMode.WriteSchema);
            System.IO.StringWriter output = new System.IO.StringWriter();

            // One command line gives the class, the method and the quoted file path. The row's
            // tick equals its flag, so nothing is posted and the loop prints only "Done." before
            // exit stops it.
            Program.RunCommands(new System.IO.StringReader("blCreateRCMInvoice blPostRCMInvoice \"" + path + "\"\nexit\n"), output);
            System.IO.File.Delete(path);

            Assert.Equal("Done." + Environment.NewLine, output.ToString());
        }
    }
}
