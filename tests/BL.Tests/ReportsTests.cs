/*
 * Tests that create report objects the way a screen does and check only what they work out
 * locally: SQL parameter declarations, column lists, running ledger balances, grouped bill
 * summaries, and e-invoice and e-way bill checks. Each report is created by reflection with a
 * connection string that reaches no database, and its results are read back through small helpers
 * for field names and one-row tables. Some tests change static fields of General, which every test
 * in the process shares. The tests that change the Nepal GST flag or the executable folder put
 * them back in finally blocks. The last test sets a local listener as the web proxy and reads the
 * first request line the portal call sends, without the call ever reaching the portal.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using BL.Reports;
using SystemClass;
using static SystemClass.General;
using Xunit;

namespace BL.Tests
{
    /// <summary>
    /// Reports of the first half and their base, created as a screen creates them. No SQL Server is
    /// here: every case works on a DataSet made in the test, on the columns and filters a report
    /// sets up, or on what it builds before anything is sent.
    /// </summary>
    public class ReportsTests
    {
        /// <summary>
        /// Port 1 on localhost with a one-second connect timeout, so any step that does try to open
        /// the connection fails fast instead of waiting for a server.
        /// </summary>
        const string NoServer = "Server=localhost,1;Database=ERP;User ID=erp;Password=erp;Connect Timeout=1;TrustServerCertificate=true";

        /// <summary>
        /// Activator needs every T to have a public constructor taking (string, SystemDef,
        /// ReturnTypes); a missing one shows up only at run time. With no SystemDef given, one with
        /// UserID 7 is used.
        /// </summary>
        static T Create<T>(SystemDef def = null) where T : class
            => (T)Activator.CreateInstance(typeof(T), NoServer, def ?? new SystemDef { UserID = 7 }, new ReturnTypes());

        /// <summary>
        /// Keeps ColumnList order, which matters because several asserts compare whole arrays.
        /// </summary>
        static string[] Fields(blReports report) => report.ColumnList.Select(c => c.FieldName).ToArray();

        /// <summary>
        /// Columns added by name alone are string columns, so every value is stored as its text;
        /// the row is added to its table before it is returned.
        /// </summary>
        static DataRow Row(params (string Name, object Value)[] values)
        {
            DataTable dt = new DataTable();
            foreach (var v in values)
                dt.Columns.Add(v.Name);
            DataRow dr = dt.NewRow();
            foreach (var v in values)
                dr[v.Name] = v.Value;
            dt.Rows.Add(dr);
            return dr;
        }

        // ---- blReports: the base of every report ----

        [Fact]
        public void QueryStatementDeclaresEachParameterWithTheTypeOfItsValue()
        {
            blReports report = Create<blReports>();

            // Names are given with and without the @ prefix, and each comes out with exactly one.
            // The SQL type follows the .NET type of the value, and a null value gets "XML=null"
            // with no Set line.
            string sql = report.SetQueryStatement(
                new[] { "@DateFrom", "ID", "Rate", "Name", "AddData", "Empty" },
                new object[] { new DateTime(2024, 4, 5), 12L, 2.5m, "O'Neil", "<x/>", null });

            // The date is written year/month/day without leading zeros (2024/4/5), the apostrophe
            // in O'Neil is doubled, and each Declare and Set line ends in \r\n.
            Assert.Equal(
                "Declare @DateFrom DateTime \r\nSet @DateFrom='2024/4/5'\r\n" +
                "Declare @ID Bigint \r\nSet @ID=12\r\n" +
                "Declare @Rate Decimal(18,4) \r\nSet @Rate=2.5\r\n" +
                "Declare @Name Varchar(Max) \r\nSet @Name='O''Neil'\r\n" +
                "Declare @AddData XML \r\nSet @AddData='<x/>'\r\n" +
                "Declare @Empty XML=null \r\n", sql);
        }

        [Fact]
        public void ColumnsTheProcedureReturnsAreAddedForTheVisibleDetailMarkers()
        {
            blReports report = Create<blReports>();
            DataSet ds = new DataSet();
            // These are the columns a procedure result would carry: three with marker suffixes
            // (_CR, _BH, _AttrCatg), one plain amount and one key.
            DataTable dt = ds.Tables.Add("Report");
            foreach (string c in new[] { "Party", "Visa_CR", "Freight_BH", "Size_AttrCatg", "Bonus", "FKPartyID" })
                dt.Columns.Add(c);

            report.AddStringColumn("Party", "Party", 30, true, true, 0);
            // The card and attribute markers are visible; the billing-head marker is added with
            // both flags false, and its _BH column is left out below.
            report.AddStringColumn("CreditCardDetail", "Card", 30, true, true, 1);
            report.AddStringColumn("BillingHeadDetail", "Heads", 30, false, false, 2);
            report.AddStringColumn("Attribute", "Attribute", 30, true, true, 3);
            // Only the result columns whose suffix belongs to a visible marker are appended, after
            // the markers, so Freight_BH, Bonus and FKPartyID are not added in this mode.
            report.SetBHCRAttrColumn(ds);

            // Card columns come as amounts, attribute columns as text; billing heads are hidden.
            Assert.Equal(new[] { "Party", "CreditCardDetail", "BillingHeadDetail", "Attribute", "Visa_CR", "Size_AttrCatg" }, Fields(report));
            ColumnStr visa = report.ColumnList[4];
            // The caption is the part before the suffix ("Visa" from "Visa_CR"), with column type
            // 'A' and sequence 5.
            Assert.Equal(("Visa", 'A', 5), (visa.Caption, (char)visa.ColumnType, visa.ColumnSeq));
            Assert.Equal(("Size", typeof(string).ToString()), (report.ColumnList[5].Caption, report.ColumnList[5].DataType));

            // An extra procedure's result: every column not yet defined and not a key is an amount.
            report.ColumnList.Clear();
            report.AddStringColumn("Party", "Party", 30, true, true, 0);
            // With the second argument true, only Bonus is appended: Party is already defined,
            // FKPartyID is left out, and the suffixed columns are not added either.
            report.SetBHCRAttrColumn(ds, true);
            Assert.Equal(new[] { "Party", "Bonus" }, Fields(report));
        }

        [Fact]
        public void DateColumnsGetANepaliTwinWhenNepalGstIsOn()
        {
            blReports report = Create<blReports>();
            try
            {
                // The flag is static, so it is on only around this one call and is reset even if
                // the call throws; DueDate, added after the reset, gets no twin.
                General.gblboolNepalGST = true;
                report.AddDateColumn("EntryDate", "Date", 18, true, true, 4);
            }
            finally
            {
                General.gblboolNepalGST = false;
            }
            report.AddDateColumn("DueDate", "Due", 18, true, true, 5);

            // The twin follows its date column directly, with "_Nepal" appended to the field name.
            Assert.Equal(new[] { "EntryDate", "EntryDate_Nepal", "DueDate" }, Fields(report));
            // The twin's caption is the date's caption with "(Nepal)" added, and it keeps the same
            // sequence, 4.
            Assert.Equal(("Date(Nepal)", 4), (report.ColumnList[1].Caption, report.ColumnList[1].ColumnSeq));
            // The English date is kept in every layout once it has a twin.
            Assert.True(report.ColumnList[0].IsMandatory);
        }

        [Fact]
        public void ProductColumnsShowRatesOnlyToManagersAndGenericsOnlyToMedicalTrade()
        {
            // The clerk is not an inventory manager and has business type "D"; the manager has the
            // flag set and type "M". Both build the "tcpProductSummary" column set.
            blInvoiceSummary clerk = Create<blInvoiceSummary>(new SystemDef { RegBusinessType = "D" });
            clerk.SetColumnList("", "tcpProductSummary");
            blInvoiceSummary manager = Create<blInvoiceSummary>(new SystemDef { IsInventoryManager = true, RegBusinessType = "M" });
            manager.SetColumnList("", "tcpProductSummary");

            Assert.DoesNotContain("ProdPurchaseRate", Fields(clerk));
            Assert.DoesNotContain("Generic", Fields(clerk));
            Assert.Contains("ProdCostRate", Fields(manager));
            Assert.Contains("GenericSchedule", Fields(manager));
            // A second call starts from an empty list.
            int count = manager.ColumnList.Count;
            // The count stays the same, so the list is cleared before it is rebuilt rather than
            // appended to.
            manager.SetColumnList("", "tcpProductSummary");
            Assert.Equal(count, manager.ColumnList.Count);
        }

        // ---- ledger, invoice summary, outstanding ----

        static DataSet Ledger(params (long Acc, string Seq, decimal Credit, decimal Debit)[] rows)
        {
            // Every row is dated today; Bal and Balancetype stay null until blCalculateBalance
            // fills them.
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("Ledger");
            dt.Columns.Add("PKAccountID", typeof(long));
            dt.Columns.Add("Seq", typeof(string));
            dt.Columns.Add("LedgerDate", typeof(DateTime));
            dt.Columns.Add("Credit", typeof(decimal));
            dt.Columns.Add("Debit", typeof(decimal));
            dt.Columns.Add("Bal", typeof(decimal));
            dt.Columns.Add("Balancetype", typeof(string));
            foreach (var r in rows)
                dt.Rows.Add(r.Acc, r.Seq, DateTime.Today, r.Credit, r.Debit);
            return ds;
        }

        [Fact]
        public void LedgerBalanceRunsPerAccountAndMarksDebitBalances()
        {
            blLedgerDisplayRpt report = Create<blLedgerDisplayRpt>();
            // Two accounts are interleaved to show that the balance is kept per account and not by
            // row position.
            DataSet ds = Ledger((2, "1", 0, 150), (1, "1", 100, 0), (2, "1", 50, 0), (1, "2", 0, 500), (1, "1", 0, 30));

            // A balance is credit minus debit, stored as a positive number with "Cr" or "Dr" for
            // its sign. For example, account 2's first row gives 0 - 150, stored as 150 with "Dr".
            report.blCalculateBalance(ds, 'V', false, true);

            string[] bal = ds.Tables[0].Rows.Cast<DataRow>().Select(r => $"{r["PKAccountID"]}:{r["Bal"]:0}{r["Balancetype"]}").ToArray();
            // Account 1: 100 Cr, the Seq 2 row does not move the balance, then 70 Cr; account 2: 150 Dr, then 100 Dr.
            Assert.Equal(new[] { "2:150Dr", "1:100Cr", "2:100Dr", "1:100Cr", "1:70Cr" }, bal);
        }

        [Fact]
        public void LedgerDropsAccountsThatCloseAtZeroOnlyWhenZeroBalancesAreHidden()
        {
            blLedgerDisplayRpt report = Create<blLedgerDisplayRpt>();
            // Accounts 1 and 3 close at zero (100 - 100 and 20 - 20); account 2 closes at 40 Dr.
            DataSet ds = Ledger((1, "1", 100, 0), (1, "1", 0, 100), (2, "1", 0, 40), (3, "1", 20, 0), (3, "1", 0, 20));

            // With the last argument false, the rows of zero-closing accounts are marked deleted,
            // and AcceptChanges takes them out of Rows, leaving account 2's row.
            report.blCalculateBalance(ds, 'V', false, false);
            ds.AcceptChanges();
            Assert.Equal(new long[] { 2 }, ds.Tables[0].Rows.Cast<DataRow>().Select(r => (long)r["PKAccountID"]).ToArray());

            // Any other report type runs one balance over all rows in their order and keeps them all.
            ds = Ledger((1, "1", 100, 0), (2, "1", 0, 100), (3, "1", 0, 40));
            // One running total: 100 Cr, then 100 - 100 = 0 (marked Cr), then 0 - 40 = 40 Dr. The
            // row where the balance passes zero is kept.
            report.blCalculateBalance(ds, 'A', false, false);
            Assert.Equal(new[] { "100Cr", "0Cr", "40Dr" }, ds.Tables[0].Rows.Cast<DataRow>().Select(r => $"{r["Bal"]:0}{r["Balancetype"]}").ToArray());
        }

        [Fact]
        public void PrintSummaryGroupsBillsByReferByInRunsOfNumbers()
        {
            blInvoiceSummary report = Create<blInvoiceSummary>();
            DataSet ds = new DataSet();
            // Tables[0] "Summary" is left empty and Tables[1] holds the bills; the grouped result
            // is added as Tables[2].
            ds.Tables.Add("Summary");
            DataTable dt = ds.Tables.Add("Detail");
            foreach (string c in new[] { "ReferBy", "TranAlias", "Series", "EntryNo", "No", "Locality", "Amount", "FKSeriesID", "ID" })
                dt.Columns.Add(c);
            dt.Rows.Add("Anil", "S", "A", "1", 1, "East", 100, 1, 11);
            dt.Rows.Add("Anil", "S", "A", "2", 2, "West", 50, 1, 12);
            dt.Rows.Add("Anil", "S", "A", "4", 4, "East", 25, 1, 14);
            dt.Rows.Add("Bina", "S", "A", "3", 3, "North", 10, 1, 13);
            // This row has an empty EntryNo and ID 0. It adds nothing to its group (one bill,
            // amount 10), so it is skipped.
            dt.Rows.Add("Bina", "S", "A", "", 0, "", 999, 0, 0);

            // For the first group, numbers 1, 2 and 4 make the runs "S-1-2" and "S-4-4".
            // Localities are listed once each in first-seen order, and amounts are summed (100 +
            // 50 + 25 = 175). BillNoList appends ",series:ID" for each bill.
            report.blPrintSummary(ds, "Summary");

            DataTable sum = ds.Tables[2];
            string[] rows = sum.Rows.Cast<DataRow>().Select(r => $"{r["ReferBy"]}|{r["Locality"]}|{r["BillNos"]}|{r["Bills"]}|{r["Amount"]:0}|{r["BillNoList"]}").ToArray();
            Assert.Equal(new[]
            {
                "Anil|East, West|S-1-2,S-4-4|3|175|,1:11,1:12,1:14",
                "Bina|North|S-3|1|10|,1:13",
            }, rows);
        }

        [Fact]
        public void OutstandingShowsKeysAndInvoiceColumnsOnlyInTheLedgerLayout()
        {
            // This report has a parameterless constructor, so the static SystemDef is set before
            // it is created.
            General.objSystemDef = new SystemDef();
            blGetOutStandingDtl report = new blGetOutStandingDtl();

            // Layout "L" puts the four key columns first and shows Account; layout "M" below
            // rebuilds the list without PKID, adds DueDateMonth and hides Account.
            report.SetColumnList("L");
            ColumnStr account = report.ColumnList.Find(c => c.FieldName == "Account");
            Assert.Equal(new[] { "PKID", "FKSeriesID", "AccID", "FKPartyID" }, Fields(report).Take(4).ToArray());
            Assert.True(account.Visible);

            report.SetColumnList("M");
            Assert.DoesNotContain("PKID", Fields(report));
            Assert.Contains("DueDateMonth", Fields(report));
            Assert.False(report.ColumnList.Find(c => c.FieldName == "Account").Visible);
        }

        // ---- e-invoice and e-way bill ----

        static DataRow Invoice(string phone = "9822012345", string email = "a@b.in", string pin = "411001", string hsn = "")
            => Row(("BranchGSTIN", "27AAAAA0000A1Z5"), ("FromPlace", "Pune"), ("FromPin", "411002"), ("FromStateCode", "27"),
                   ("Pincode", pin), ("PartyStateCode", "27"), ("Address", "MG Road"), ("FromPhone", "020123456"),
                   ("Phone", phone), ("FromEmail", "sales@firm.in"), ("Email", email), ("ProductHSNLenODD", hsn),
                   ("TransDistance", "12"));

        [Fact]
        public void EInvoiceIsCheckedForAddressPhoneAndMailBeforeUpload()
        {
            blEInvoice job = Create<blEInvoice>();

            // Every default value passes, so the result is the empty string.
            Assert.Equal("", job.blValidateInvoice(Invoice()));
            // A blank pin, a phone with a hyphen and a mail with no dot after the @ are each named
            // in one comma-separated line, followed by " Not Proper." and two line breaks.
            Assert.Equal("Party PinCode,Party Phone No.,Party Email Not Proper.\r\n\r\n",
                job.blValidateInvoice(Invoice(phone: "98-220", email: "a@b", pin: " ")));
            // The HSN text is trimmed ("Soap 340 " is shown as "Soap 340") and is listed between
            // fixed heading and closing lines.
            Assert.EndsWith("Following HSN Length Not Valid:\r\n\r\nSoap 340\r\n\r\nPlease Check HSN Code in Master.",
                job.blValidateInvoice(Invoice(hsn: "Soap 340 ")));
        }

        [Fact]
        public void SignedInvoiceIsReadBackFromTheMiddleOfItsToken()
        {
            blEInvoice job = Create<blEInvoice>();
            // The "data" field is itself a JSON string that holds DocDtls, so it is parsed twice.
            string payload = "{\"data\":\"{\\\"DocDtls\\\":{\\\"Typ\\\":\\\"INV\\\",\\\"No\\\":\\\"S/12\\\",\\\"Dt\\\":\\\"05/04/2024\\\"}}\",\"iss\":\"NIC\"}";
            // Base64url as in a JWT part: no padding, '+' becomes '-' and '/' becomes '_'.
            string Part(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

            // The token is header.payload.signature; only the middle part is decoded, so the
            // header and signature contents do not change the result.
            SignedInvData inv = job.DecodeSignedInv(Part("{\"alg\":\"RS256\"}") + "." + Part(payload) + "." + Part("sig"));

            Assert.Equal(("INV", "S/12", "05/04/2024"), (inv.DocDtls.Typ, inv.DocDtls.No, inv.DocDtls.Dt));
        }

        [Fact]
        public void EWayBillNeedsDistanceAndSplitsLongAddressesAt120()
        {
            blEWayBill job = Create<blEWayBill>();
            DataRow dr = Invoice();
            // The default row has a distance of "12" and passes.
            Assert.Equal("", job.blValidateInvoice(dr));
            dr["TransDistance"] = "";
            dr["Pincode"] = "";
            // Each missing field gets its own line starting with "\n ", with the pin before the
            // distance.
            Assert.Equal("\n Party PinCode is blank\n Distance is blank", job.blValidateInvoice(dr));

            string add1 = "", add2 = "";
            string address = new string('a', 120) + "bcd";
            // The address is trimmed first; its first 120 characters go to add1 and the rest to
            // add2.
            job.SetAddress("  " + address + " ", ref add1, ref add2);
            Assert.Equal((new string('a', 120), "bcd"), (add1, add2));
            job.SetAddress(" Shop 4 ", ref add1, ref add2);
            // A short address fits in add1, and add2 is reset to empty, so the earlier "bcd" does
            // not carry over.
            Assert.Equal(("Shop 4", ""), (add1, add2));
        }

        [Fact]
        public void DorbenorEWayBillCancelAndGenerateReturnEverySelectedBillsOutcome()
        {
            // The executable folder is static. It is pointed at a fresh temp subfolder so anything
            // the job writes lands there, then restored and the temp folder deleted.
            string dir = General.gblstrExecutableDir;
            string temp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ewb" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(temp);
            General.gblstrExecutableDir = System.IO.Path.Combine(temp, "run");
            try
            {
                DataTable dt = new DataTable();
                foreach (string c in new[] { "TranAlias", "EInvEwbNo", "CancelRemark", "EntryNoSNo", "IRN", "TransportID", "TransMode",
                                             "TransportName", "TransportDoc", "TransportDate", "VehicleNo", "VehicleType" })
                    dt.Columns.Add(c);
                // Both rows have Select true, so both bills are processed.
                dt.Columns.Add("Select", typeof(bool));
                dt.Rows.Add("SINV", "331000000001", "Wrong Entry", "S/1", "irn1", "", "", "", "", "", "", "", true);
                dt.Rows.Add("SINV", "331000000002", "Wrong Entry", "S/2", "irn2", "", "", "", "", "", "", "", true);
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);
                blEInvoice job = Create<blEInvoice>();

                // No portal token is set up, so each bill is refused before anything is sent.
                Assert.Equal("Please Provide valid Token\nPlease Provide valid Token", job.blDORBENORCancelEwayBill(ds));
                Assert.Equal("Please Provide valid Token\nPlease Provide valid Token", job.blDORBENORGenerateEwayBill(ds));
            }
            finally
            {
                General.gblstrExecutableDir = dir;
                System.IO.Directory.Delete(temp, true);
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task EWayPortalValidationSendsThePasswordAndTokenOnlyInsideAnEncryptedConnection()
        {
            // Port 0 lets the operating system pick a free port, which is read back from
            // LocalEndpoint.
            System.Net.Sockets.TcpListener proxyPort = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            proxyPort.Start();
            // The settings' proxy is this listener, so the first line the portal request sends can be read.
            using UtilitiesTests.TempFolderAndProxy folder = new UtilitiesTests.TempFolderAndProxy(new System.Net.WebProxy("http://127.0.0.1:" + ((System.Net.IPEndPoint)proxyPort.LocalEndpoint).Port));
            try
            {
                blEWayBill job = Create<blEWayBill>(new SystemDef { UserID = 7, BranchGSTIN = "27AAAAA0000A1Z5" });
                string validError = "";
                // The call blocks until the proxy answers, so it runs on another task while this
                // thread plays the proxy.
                var validate = System.Threading.Tasks.Task.Run(() => job.ValidateCompuTax("cms1", "CmsPass1", "ewb1", "EwbPass1", "Tok123", ref validError));
                string requestLine;
                // Both waits are capped at 20 seconds, so a request that never arrives fails the
                // test instead of hanging it.
                using (System.Net.Sockets.TcpClient client = await proxyPort.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(20)))
                {
                    System.IO.StreamReader request = new System.IO.StreamReader(client.GetStream());
                    requestLine = request.ReadLine();
                    // Reads and discards the headers up to the blank line that ends them.
                    while (request.ReadLine() is string header && header != "") { }
                    // A 403 with Connection: close makes the portal call end, so the validate task
                    // can finish.
                    byte[] refused = Encoding.ASCII.GetBytes("HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    client.GetStream().Write(refused, 0, refused.Length);
                }
                await validate.WaitAsync(TimeSpan.FromSeconds(20));

                // A CONNECT to port 443 means the client asks the proxy for a tunnel and does TLS
                // inside it, so the user names, passwords and token never reach the proxy as plain
                // text.
                Assert.Equal("CONNECT compuewaybill.azurewebsites.net:443 HTTP/1.1", requestLine);
            }
            finally
            {
                proxyPort.Stop();
            }
        }
    }
}
