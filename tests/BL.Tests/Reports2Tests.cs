/*
 * Tests the second group of report classes without a database. Each case builds a report through
 * the `Create` helper, calls `SetColumnList` or `SetParamList` with a flag string, and checks the
 * `ColumnStr` and `ParamStr` entries that result. The GST error report is run two ways: through
 * `Program.RunCommands`, whose XML output is read back into a `DataSet`, and by calling
 * `blViewData` directly on a temporary JSON file. The NDPS cases pass a hand-built `DataSet` to
 * `blGenerateJSon` and parse the JSON file it writes under `gblstrExecutableDir`. That directory
 * is a shared global, so each of those cases points it at a fresh temp folder and restores it in a
 * `finally` block.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BL.Reports;
using Newtonsoft.Json.Linq;
using SystemClass;
using static SystemClass.General;
using Xunit;

namespace BL.Tests
{
    /// <summary>
    /// Reports of the second half, created as a screen creates them. No SQL Server is here: every
    /// case works on the columns and filters a report sets up, on a DataSet or file made in the
    /// test, or on what a report builds from it.
    /// </summary>
    public class Reports2Tests
    {
        /// <summary>
        /// A connection string with a one-second connect timeout. The reports are built with it,
        /// but no case here queries a server, so any stray connection attempt fails within about a
        /// second.
        /// </summary>
        const string NoServer = "Server=localhost,1;Database=ERP;User ID=erp;Password=erp;Connect Timeout=1;TrustServerCertificate=true";

        /// <summary>
        /// Builds a report through its three-argument constructor by reflection: connection string,
        /// `SystemDef` and a new `ReturnTypes`. When no definition is passed, a `SystemDef` with
        /// only `UserID` 7 set is used. A type without that constructor makes `Activator` throw
        /// `MissingMethodException`.
        /// </summary>
        static T Create<T>(SystemDef def = null) where T : class
            => (T)Activator.CreateInstance(typeof(T), NoServer, def ?? new SystemDef { UserID = 7 }, new ReturnTypes());

        /// <summary>
        /// `Single` throws when the field is missing or listed twice, so a duplicated column also
        /// fails the case that looks it up.
        /// </summary>
        static ColumnStr Col(blReports report, string field) => report.ColumnList.Single(c => c.FieldName == field);

        /// <summary>
        /// Field names in `ColumnList` order, which the array `Contains` checks and `Intersect`
        /// below rely on.
        /// </summary>
        static string[] Fields(blReports report) => report.ColumnList.Select(c => c.FieldName).ToArray();

        /// <summary>
        /// Joins six layout flags with slashes. Booleans print as `True` or `False`, so a visible,
        /// printed, mandatory column on the y axis reads `True/True/False/False/True/y`.
        /// </summary>
        static string Layout(ColumnStr c) => $"{c.Visible}/{c.Print}/{c.ShowTotal}/{c.ShowGrandTotal}/{c.IsMandatory}/{c.AxisForGraph}";

        /// <summary>
        /// Prefixes the four display flags with the field name, so a failed sequence comparison
        /// shows which column differs.
        /// </summary>
        static string Shown(ColumnStr c) => $"{c.FieldName}:{c.Visible}/{c.Print}/{c.ShowTotal}/{c.ShowGrandTotal}";

        // ---- GST error report (blErrorData) ----

        [Fact]
        public void ErrorReportFileIsListedThroughTheStartOneRowForEachRejectedParty()
        {
            string file = Path.GetTempFileName();
            // The first party has two invoices (`S/1` and `S/2`) and the second has one (`S/3`).
            // The expected output has one row per party, not one per invoice.
            File.WriteAllText(file, "{\"error_report\":{\"b2b\":[" +
                "{\"ctin\":\"27AAAAA0000A1Z5\",\"error_cd\":\"RET191\",\"error_msg\":\"Invalid invoice\",\"inv\":[" +
                "{\"inum\":\"S/1\",\"idt\":\"01-04-2026\",\"val\":100.5,\"inv_typ\":\"R\"},{\"inum\":\"S/2\",\"idt\":\"02-04-2026\",\"val\":20,\"inv_typ\":\"R\"}]}," +
                "{\"ctin\":\"29BBBBB1111B1Z3\",\"error_cd\":\"RET192\",\"error_msg\":\"Duplicate\",\"inv\":[{\"inum\":\"S/3\",\"idt\":\"03-04-2026\",\"val\":7,\"inv_typ\":\"SEZWP\"}]}]}}");
            StringWriter output = new StringWriter();
            // Runs the report as a command script of one line: class, method, then the file path
            // in quotes. The output is captured as text.
            Program.RunCommands(new StringReader("blErrorData blViewData \"" + file + "\"\n"), output);

            DataSet ds = new DataSet();
            // The captured output is `DataSet` XML. `ReadXml` rebuilds the table so its rows and
            // columns can be checked by name.
            ds.ReadXml(new StringReader(output.ToString()));
            DataTable dt = ds.Tables[0];
            // A party's row keeps its last invoice.
            Assert.Equal(new[] { "27AAAAA0000A1Z5|S/2|02-04-2026|20|RET191", "29BBBBB1111B1Z3|S/3|03-04-2026|7|RET192" },
                dt.Rows.Cast<DataRow>().Select(r => $"{r["CTIN"]}|{r["ENTRYNO"]}|{r["DATE"]}|{r["VALUE"]}|{r["ERROR_CD"]}").ToArray());

            // Every column the grid shows is one the report fills.
            blErrorData report = Create<blErrorData>();
            // An empty flag gives the grid's default columns. Each one is then checked against the
            // columns the command run produced.
            report.SetColumnList("");
            // The field name is passed as the message, so a failure names the missing column.
            Assert.All(Fields(report), f => Assert.True(dt.Columns.Contains(f), f));
        }

        [Fact]
        public void ErrorReportOfAFileWithoutErrorsSaysItIsNotTheReport()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "{\"status\":\"ok\"}");

            // Calls the report method directly, without the command runner. The file has no
            // `error_report` object.
            DataTable dt = Create<blErrorData>().blViewData(file).Tables[0];

            // `Assert.Single` fails unless there is exactly one row. Compare this with an
            // `error_report` that has no parties, which gives no rows (see the later case).
            Assert.Equal("ImproperJson", Assert.Single(dt.Rows.Cast<DataRow>())["ERROR_CD"]);
        }

        // ---- scheduled drugs (NDPS) ----

        [Fact]
        public void NdpsFileGroupsLinesByGenericAndBrandAndSplitsPurchasesFromSales()
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("Report");
            // Columns added by name alone are string-typed, so the `DateTime` values below are
            // stored as text.
            foreach (string c in new[] { "GenericName", "NameToDisplay", "TranType", "State", "Party", "LicNo", "LicExpDate", "Batch", "ExpiryDate", "Unit2", "ProdConv1", "Qty", "SeriesNo", "EntryDate" })
                dt.Columns.Add(c);
            DateTime d = new DateTime(2026, 3, 5);
            // Four lines under one generic name: `Cofex` has a purchase and a sale, and `Tusq` has
            // a sale and a transfer. The transfer is the line expected to be dropped.
            dt.Rows.Add("Codeine", "Cofex", "Purchase", "MH", "Pharma Ltd", "L1", d, "B1", d, "Bottle", "100", "10", "P/1", d);
            dt.Rows.Add("Codeine", "Cofex", "Sales", "MH", "City Chemist", "L2", d, "B1", d, "Bottle", "100", "4", "S/9", d);
            dt.Rows.Add("Codeine", "Tusq", "Sales", "GJ", "Town Chemist", "L3", d, "B7", d, "Bottle", "60", "2", "S/10", d);
            dt.Rows.Add("Codeine", "Tusq", "Transfer", "GJ", "Branch", "L4", d, "B7", d, "Bottle", "60", "1", "T/1", d);

            // `gblstrExecutableDir` is a static global that the writer builds its output path
            // from. It is saved here and restored in `finally` so later tests see the original
            // value. xUnit does not run the cases of one class in parallel with each other.
            string dir = gblstrExecutableDir;
            gblstrExecutableDir = Path.Combine(Path.GetTempPath(), "ndps" + Guid.NewGuid().ToString("N"));
            JObject json;
            try
            {
                // This one-argument constructor takes the sales-or-purchases flag directly, unlike
                // the helper's three-argument form.
                new blScheduleGenericWiseReport("S").blGenerateJSon(ds);
                // The file is read back with backslash separators, the same way the writer is
                // expected to place it.
                json = JObject.Parse(File.ReadAllText(gblstrExecutableDir + "\\NDPS\\NDPSJSon.json"));
            }
            finally
            {
                gblstrExecutableDir = dir;
            }

            JArray groups = (JArray)json["GenericList"];
            Assert.Equal(new[] { "Cofex", "Tusq" }, groups.Select(g => (string)g["Brand"]).ToArray());
            // 5 March 2026 is expected as `05/03/2026`, day before month.
            Assert.Equal(("P/1", "S/9", "05/03/2026"), ((string)groups[0]["PurchaseDtl"][0]["InvoiceNo"], (string)groups[0]["SalesDtl"][0]["InvoiceNo"], (string)groups[0]["SalesDtl"][0]["InvoiceDate"]));
            // A line that is neither a purchase nor a sale is left out.
            Assert.Equal((0, 1), (((JArray)groups[1]["PurchaseDtl"]).Count, ((JArray)groups[1]["SalesDtl"]).Count));
        }

        [Fact]
        public void ScheduleReportWordsItsColumnsForSalesOrPurchases()
        {
            blScheduleGenericWiseReport sale = Create<blScheduleGenericWiseReport>();
            // The helper's constructor is expected to give the sales wording. The `P` instance
            // below is expected to give the purchase wording.
            sale.SetColumnList("");
            blScheduleGenericWiseReport purchase = new blScheduleGenericWiseReport("P");
            purchase.SetColumnList("");

            Assert.Equal(("Name of Firm to whom Sold", "Sale Invoice Number"), (Col(sale, "Party").Caption, Col(sale, "SeriesNo").Caption));
            Assert.Equal(("Name of Purchase Firm", "Purchase Invoice Date"), (Col(purchase, "Party").Caption, Col(purchase, "EntryDate").Caption));
        }

        // ---- column layouts of the reports written against other argument names ----

        [Fact]
        public void PurchaseChallanStatusShowsItsColumnsAsTheSalesChallanStatusDoes()
        {
            // Both reports are compared under each of the two flags.
            foreach (string flag in new[] { "L", "S" })
            {
                blPurchaseChallanStatus purchase = Create<blPurchaseChallanStatus>();
                purchase.SetColumnList(flag);
                blSalesChallanStatus sales = Create<blSalesChallanStatus>();
                sales.SetColumnList(flag);

                // `Intersect` keeps the purchase report's order, and both sides are then projected
                // in that same order. The count check stops the comparison from passing on only a
                // few shared columns.
                string[] shared = Fields(purchase).Intersect(Fields(sales)).ToArray();
                Assert.True(shared.Length > 20);
                Assert.Equal(shared.Select(f => Shown(Col(sales, f))), shared.Select(f => Shown(Col(purchase, f))));
                // Customer on the sales side and Vendor on the purchase side are matching columns
                // under different names.
                Assert.Equal(Col(sales, "Customer").Visible, Col(purchase, "Vendor").Visible);
                // The purchase side marks its key columns mandatory.
                Assert.All(new[] { flag == "L" ? "ChallanTranName" : "Transaction", "Vendor", "EntryNo", "Status" }, f => Assert.True(Col(purchase, f).IsMandatory, f));
            }
        }

        [Fact]
        public void ProfitAndLossLaysOutItsGroupsAsTheBalanceSheetDoes()
        {
            foreach (string flag in new[] { "LY", "" })
            {
                blProfitLoss pl = Create<blProfitLoss>();
                // The second argument is passed the same to both reports, so only the report class
                // differs.
                pl.SetColumnList(flag, "tab");
                blBalanceSheet bs = Create<blBalanceSheet>();
                bs.SetColumnList(flag, "tab");

                // Compares whole column lists in order, axis included, so both reports must have
                // the same number of columns in the same order. `IsMandatory` is left out because
                // profit and loss marks some columns mandatory that the balance sheet does not, as
                // checked next.
                Assert.Equal(bs.ColumnList.Select(c => Shown(c) + "/" + c.AxisForGraph), pl.ColumnList.Select(c => Shown(c) + "/" + c.AxisForGraph));
                // Profit and loss marks its group name and detail balance mandatory.
                Assert.True(Col(pl, "GrpAccName").IsMandatory && Col(pl, "GrpAccDtlBal").IsMandatory);
            }
        }

        [Fact]
        public void SalesAndStockStatementColumnsFollowTheDetailLevel()
        {
            // Both the business type in `SystemDef` and the flag string differ between the two
            // instances. Each pair decides which column groups get added.
            blSalesAndStkStatement batch = Create<blSalesAndStkStatement>(new SystemDef { RegBusinessType = "M" });
            batch.SetColumnList("S1:D");
            blSalesAndStkStatement movement = Create<blSalesAndStkStatement>(new SystemDef { RegBusinessType = "D" });
            movement.SetColumnList("L2");

            // Batch level with issue details: batch and issue columns, no inward movements.
            Assert.True(Col(batch, "Batch").Visible);
            Assert.Contains("IssueAttrValue", Fields(batch));
            Assert.DoesNotContain("PurchaseQty", Fields(batch));
            Assert.Contains("GenericSchedule", Fields(batch));
            // Period level: the dates and the inward movements, no batches, no issue details.
            Assert.Contains("FromDate", Fields(movement));
            Assert.Contains("PurchaseQty", Fields(movement));
            Assert.DoesNotContain("Batch", Fields(movement));
            Assert.DoesNotContain("IssueAttrValue", Fields(movement));
            // Array `Contains` matches whole names, so this checks for a field called exactly
            // `Generic`. It does not catch `GenericSchedule`.
            Assert.DoesNotContain("Generic", Fields(movement));

            Assert.True(Col(movement, "NameToDisplay").IsMandatory);
            // Values carry totals, rates do not.
            Assert.Equal((true, true, false), (Col(movement, "OpValue").ShowTotal, Col(movement, "PurchaseValue").ShowGrandTotal, Col(movement, "OpRate").ShowTotal));
            // Positions follow the order of addition.
            Assert.Equal(Enumerable.Range(0, movement.ColumnList.Count), movement.ColumnList.Select(c => c.ColumnSeq));
        }

        [Fact]
        public void StockValuationByProductShowsLotsAndLocationOnlyInDetail()
        {
            blProductWiseSTK summary = Create<blProductWiseSTK>();
            summary.SetColumnList("S");
            blProductWiseSTK detail = Create<blProductWiseSTK>();
            detail.SetColumnList("D");

            // The location column exists at both levels but is visible only in detail. Batch
            // columns exist only in detail.
            Assert.Equal((false, true), (Col(summary, "StockLocation").Visible, Col(detail, "StockLocation").Visible));
            Assert.DoesNotContain("Batch", Fields(summary));
            Assert.Contains("Batch", Fields(detail));
            Assert.True(Col(summary, "EntryNo").IsMandatory && Col(summary, "EntryNo").Visible);
            Assert.True(Col(summary, "NameToDisplay").Visible);
        }

        [Fact]
        public void StockTransferByProductShowsTheIssuedAndReceivedSides()
        {
            blProductWiseStkTfr report = Create<blProductWiseStkTfr>();
            report.SetColumnList("S");

            Assert.True(Col(report, "NameToDisplay").IsMandatory);
            // The received quantity is shown and printed, has no totals, is mandatory, and is on
            // the y axis.
            Assert.Equal("True/True/False/False/True/y", Layout(Col(report, "Received Qty(SellLoose)")));
            Assert.True(Col(report, "Issued Location").IsMandatory && Col(report, "Rate").IsMandatory);
            // The issued quantity is hidden, not printed and not mandatory, but still on the y
            // axis.
            Assert.Equal("False/False/False/False/False/y", Layout(Col(report, "Issued Qty(Unit2)")));
            Assert.DoesNotContain("Batch", Fields(report));
        }

        [Fact]
        public void ProductWiseSalesAddsLocationStockExceptForOrders()
        {
            blProductWiseSales invoices = Create<blProductWiseSales>();
            // The two flag strings differ only in their last part, `SINV` and `SORD`.
            invoices.SetColumnList("rtabAnalysis:RptType:L:RptType1:SINV");
            blProductWiseSales orders = Create<blProductWiseSales>();
            orders.SetColumnList("rtabAnalysis:RptType:L:RptType1:SORD");

            Assert.True(Col(invoices, "StockLocation").Visible);
            Assert.Contains("StockAge", Fields(invoices));
            Assert.DoesNotContain("StockAge", Fields(orders));
            Assert.Contains("AdvRcptAmt", Fields(orders));
        }

        [Fact]
        public void LedgerAndExpiryReportsMarkTheirKeyColumnsMandatory()
        {
            blVendorLedger ledger = Create<blVendorLedger>();
            ledger.SetColumnList("L");
            blVendorWiseNearExpiry expiry = Create<blVendorWiseNearExpiry>();
            expiry.SetColumnList("");

            // The ledger's remark column is both mandatory and printed under flag `L`.
            Assert.True(Col(ledger, "Remark").IsMandatory && Col(ledger, "Remark").Print);
            Assert.True(Col(expiry, "QtyI").IsMandatory);
        }

        [Fact]
        public void DateRangeFilterComesFirstAndShownInTheReportsThatNameNoWidth()
        {
            blPurchaseLedger report = Create<blPurchaseLedger>();

            // Sets up only the filters. No query is run.
            report.SetParamList("rtabHome");

            ParamStr p = report.ParamList[0];
            // The first filter is the date range, visible, with label and control widths both
            // zero.
            Assert.Equal(("DateRange", 0, 0, true), (p.ControlName, p.LabelWidth, p.ControlWidth, p.Visible));
        }

        [Fact]
        public void ErrorReportWithoutRejectedPartiesIsAnEmptyTable()
        {
            string file = Path.GetTempFileName();
            // `error_report` is present but holds no `b2b` list.
            File.WriteAllText(file, "{\"error_report\":{}}");

            DataTable dt = Create<blErrorData>().blViewData(file).Tables[0];
            // The temp file is removed before asserting, so a failing assert does not leave it
            // behind.
            File.Delete(file);

            Assert.Empty(dt.Rows);
        }

        [Fact]
        public void NdpsFileWritesDatesWithSlashesWhateverTheMachinesDateSeparator()
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("Report");
            // The three date columns are typed `DateTime` here, unlike the first NDPS case. The
            // row values below follow the order the columns were added: eleven strings, then the
            // three dates.
            foreach (string c in new[] { "GenericName", "NameToDisplay", "TranType", "State", "Party", "LicNo", "Batch", "Unit2", "ProdConv1", "Qty", "SeriesNo" })
                dt.Columns.Add(c);
            foreach (string c in new[] { "LicExpDate", "ExpiryDate", "EntryDate" })
                dt.Columns.Add(c, typeof(DateTime));
            dt.Rows.Add("Codeine", "Cofex", "Sales", "MH", "City Chemist", "L2", "B1", "Bottle", "100", "4", "S/9", new DateTime(2027, 1, 31), new DateTime(2026, 12, 1), new DateTime(2026, 3, 5));

            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // `InvariantCulture` is read-only, so a clone is changed instead. In a .NET custom
            // date format, `/` stands for the culture's date separator. Under this culture, 31 Jan
            // 2027 would come out as `31-01-2027` unless the writer keeps a literal slash.
            System.Globalization.CultureInfo dashes = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
            dashes.DateTimeFormat.DateSeparator = "-";
            string dir = gblstrExecutableDir;
            gblstrExecutableDir = Path.Combine(Path.GetTempPath(), "ndps" + Guid.NewGuid().ToString("N"));
            JObject json;
            try
            {
                // The culture is switched inside `try` so the `finally` block restores it even if
                // generation throws.
                System.Globalization.CultureInfo.CurrentCulture = dashes;
                new blScheduleGenericWiseReport("S").blGenerateJSon(ds);
                json = JObject.Parse(File.ReadAllText(gblstrExecutableDir + "\\NDPS\\NDPSJSon.json"));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
                File.Delete(gblstrExecutableDir + "\\NDPS\\NDPSJSon.json");
                // The NDPS folder is deleted recursively before `gblstrExecutableDir` is restored,
                // so the deletion targets the temp folder.
                Directory.Delete(gblstrExecutableDir + "\\NDPS\\", true);
                gblstrExecutableDir = dir;
            }

            JToken sale = json["GenericList"][0]["SalesDtl"][0];
            // The dates map in order: licence expiry from `LicExpDate`, product expiry from
            // `ExpiryDate`, and invoice date from `EntryDate`.
            Assert.Equal(("31/01/2027", "01/12/2026", "05/03/2026"), ((string)sale["LicExpDate"], (string)sale["ExpiryDate"], (string)sale["InvoiceDate"]));
        }
    }
}
