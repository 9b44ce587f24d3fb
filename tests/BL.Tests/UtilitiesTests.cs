/*
 * Tests the utility business-logic jobs by building each one as a screen would and giving it
 * hand-made datasets, JSON, workbooks or local sockets. The connection string given to every job
 * points at a port with a one-second timeout, so the cases only cover paths that finish without
 * the database. Several jobs read static settings in SystemClass.General, such as the program
 * folder, server names and proxy. Each test that changes them saves the old values first and
 * restores them in a finally block or through TempFolderAndProxy. Network cases use loopback
 * listeners on ports the operating system picks.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BL.Utilities;
using BrironexDataControls.DataSets;
using SystemClass;
using Xunit;

// The program's settings are static (SystemClass.General): tests that set them must not run beside
// tests that read them, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BL.Tests
{
    /// <summary>
    /// A stand-in card terminal that the credit-card job loads by reflection, as it loads the
    /// terminal's own component: it keeps what it was sent and writes the reply into the second
    /// argument.
    /// </summary>
    public class FakeCardTerminal
    {
        /// <summary>
        /// Static so the test can set and read it on the loaded copy of this class through
        /// reflection; that copy is a separate assembly, so its statics are not the ones this
        /// assembly compiles against.
        /// </summary>
        public static string Reply = "";
        public static object[] Sent;

        /// <summary>
        /// The job calls this by name with the request string it builds and reads the reply back
        /// through the ref argument.
        /// </summary>
        public void Pay(string Request, ref string Response)
        {
            // Only the latest request is kept; each call replaces the array.
            Sent = new object[] { Request };
            Response = Reply;
        }
    }

    /// <summary>
    /// The utility jobs, created as a screen creates them. No SQL Server or partner host is here:
    /// every case stops before the job asks the database or another server anything.
    /// </summary>
    public class UtilitiesTests
    {
        /// <summary>
        /// Port 1 of this machine with a one-second connect timeout, so any job that did try the
        /// database would fail fast instead of hanging the run.
        /// </summary>
        const string NoServer = "Server=localhost,1;Database=ERP;User ID=erp;Password=erp;Connect Timeout=1;TrustServerCertificate=true";

        /// <summary>
        /// Returns the trimmed MessageCenter of each row in the validation result, in row order, so
        /// a test can compare the complaints as a plain array; an empty array means the data
        /// passed.
        /// </summary>
        static string[] Centers(dsMessage messages) => messages.Messages.Rows.Cast<drMessage>().Select(m => m.MessageCenter.Trim()).ToArray();

        /// <summary>
        /// Builds the two-table layout the CSV format jobs check. The header row always has ID 12.
        /// A null field ID or map ID becomes DBNull. FKCSVFormatDefID and ModeForm start as DBNull
        /// so the test can see what validation fills in.
        /// </summary>
        static DataSet FormatDef(string Format, params (string Field, object FieldID, object MapID, string LineID)[] Lines)
        {
            DataSet ds = new DataSet();
            DataTable head = ds.Tables.Add("Transaction");
            head.Columns.Add("PKCSVFormatDefID", typeof(long));
            head.Columns.Add("Format", typeof(string));
            head.Rows.Add(12L, Format);
            DataTable detail = ds.Tables.Add("Detail");
            detail.Columns.Add("FKCSVFormatDefID", typeof(long));
            detail.Columns.Add("BrironexField", typeof(string));
            detail.Columns.Add("BrironexFieldID", typeof(long));
            detail.Columns.Add("MapFieldID", typeof(long));
            detail.Columns.Add("LineID", typeof(string));
            detail.Columns.Add("ModeForm", typeof(int));
            foreach (var l in Lines)
                detail.Rows.Add(DBNull.Value, l.Field, l.FieldID ?? DBNull.Value, l.MapID ?? DBNull.Value, l.LineID, DBNull.Value);
            return ds;
        }

        [Fact]
        public void CsvFormatDefinitionDropsBlankLinesAndLinksTheRestToItsHeader()
        {
            // Validation alone needs no database, so the job can be built on the unreachable
            // connection.
            blCSVFormatDef def = new blCSVFormatDef(NoServer, new SystemDef(), new ReturnTypes());
            DataSet ds = FormatDef("Party list", ("PartyName", 3L, 7L, "1"), ("", null, null, ""));

            // An empty string means valid; the second, blank line does not cause a refusal.
            Assert.Equal("", def.blValiData(ds));
            // The filled line is linked to header ID 12 during validation.
            Assert.Equal(12L, ds.Tables[1].Rows[0]["FKCSVFormatDefID"]);
            // The blank line is marked with ModeForm 2 and keeps no header link, so it is left out
            // rather than rejected.
            Assert.Equal(2, ds.Tables[1].Rows[1]["ModeForm"]);
            Assert.Equal(DBNull.Value, ds.Tables[1].Rows[1]["FKCSVFormatDefID"]);
        }

        [Fact]
        public void CsvFormatDefinitionRefusesNoNameNoLinesAndUnmappedLines()
        {
            blCSVFormatDef def = new blCSVFormatDef(NoServer, new SystemDef(), new ReturnTypes());

            // A name of spaces counts as empty. Each later call fixes the earlier fault and breaks
            // one more rule, so each message is reached on its own.
            Assert.Equal("FormatName Empty", def.blValiData(FormatDef("  ", ("PartyName", 3L, 7L, "1"))));
            Assert.Equal("Detail Not Exist", def.blValiData(FormatDef("Party list")));
            // A line with a field but no map ID is refused.
            Assert.Equal("Detail Not Proper", def.blValiData(FormatDef("Party list", ("PartyName", 3L, null, "1"))));
            // The price-list check refuses the opposite case as well: a map ID with no field ID.
            Assert.Equal("Detail Not Proper", def.blPriceListValiData(FormatDef("Rates", ("MRP", null, 4L, ""))));
        }

        [Fact]
        public void TheCommandLoopChecksACsvFormatDefinitionReadFromItsXmlFile()
        {
            // A unique file name lets parallel or repeated runs avoid collisions.
            string path = Path.Combine(Path.GetTempPath(), "csvdef" + Guid.NewGuid().ToString("N") + ".xml");
            // WriteSchema keeps the column types, so the long and string columns come back with
            // the same types when the command loop reads the file.
            FormatDef(" ", ("PartyName", 3L, 7L, "1")).WriteXml(path, XmlWriteMode.WriteSchema);
            StringWriter output = new StringWriter();

            // The path is quoted so the command loop reads it as one argument even if the temp
            // path contains spaces.
            Program.RunCommands(new StringReader("blCSVFormatDef blValiData \"" + path + "\"\nexit\n"), output);

            // The name is a single space, so the first check fails and the command loop prints its
            // message.
            Assert.Equal("FormatName Empty", output.ToString().Trim());
            File.Delete(path);
        }

        /// <summary>
        /// Column types follow the name: a name ending in Date becomes DateTime, one ending in Amt
        /// becomes decimal, and any other becomes string. The table gets one empty row, which is
        /// returned for the job to read and fill.
        /// </summary>
        static DataRow Payment(params string[] Columns)
        {
            DataTable t = new DataTable("Payment");
            foreach (string c in Columns)
                t.Columns.Add(c, c.EndsWith("Date") ? typeof(DateTime) : c.EndsWith("Amt") ? typeof(decimal) : typeof(string));
            DataRow dr = t.NewRow();
            t.Rows.Add(dr);
            return dr;
        }

        /// <summary>Puts a copy of this assembly where the job looks for the terminal's component.</summary>
        static string TerminalBesideProgram()
        {
            // A fresh folder per call, so a copy loaded by an earlier test cannot block this one.
            string dir = Path.Combine(Path.GetTempPath(), "cardterm" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The job finds the terminal component through this global, so it is pointed at the
            // new folder; callers restore the old value.
            General.gblstrExecutableDir = dir;
            // The path is joined with a backslash, the same way RemoveTerminal builds it.
            File.Copy(typeof(FakeCardTerminal).Assembly.Location, dir + "\\Terminal.dll");
            return "Terminal.dll";
        }

        static void RemoveTerminal()
        {
            // The copy has been loaded into the process and cannot be unloaded, so deleting it can
            // fail. Those failures are ignored so the caller's finally block still restores the
            // folder setting.
            try
            {
                File.Delete(General.gblstrExecutableDir + "\\Terminal.dll");
                Directory.Delete(General.gblstrExecutableDir, true);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        [Fact]
        public void CardPaymentSendsTheAmountInPaiseAndKeepsTheSlipNumberAndExpiryOfAnApprovedReply()
        {
            // Saved before TerminalBesideProgram replaces it, and put back in the finally block.
            string exeDir = General.gblstrExecutableDir;
            try
            {
                string assembly = TerminalBesideProgram();
                DataRow dr = Payment("CreditCardNo", "CreditCardDate", "CreditCardAmt");
                // 12.50 is sent as 1250.00, which is the amount multiplied by 100 as the first
                // assertion expects.
                dr["CreditCardAmt"] = 12.50m;
                blCreditCardProcessing card = new blCreditCardProcessing();
                string error = "";

                // The terminal component is a copy loaded on its own, so its reply is set through that copy.
                Type terminal = System.Reflection.Assembly.LoadFile(General.gblstrExecutableDir + "\\" + assembly).GetType(typeof(FakeCardTerminal).FullName);
                // A comma-separated reply. The tests rely on the third field as the status, the
                // fourth as the slip number and the fifth as the expiry; the other fields are only
                // there to fill the positions.
                terminal.GetField("Reply").SetValue(null, "0,\"4111\",\"APPROVED\",\"S-778\",\"0226\",5,6,7,8,9,10,\"AUTH 991\"");
                // The last argument names the request parts before the semicolon, joined by commas
                // into the request string, and the ref argument after it, which receives the
                // reply.
                bool ok = card.GetCreditCard(dr, "SINV", assembly, typeof(FakeCardTerminal).FullName, "Pay", "TranType,AMOUNT;Response", ref error);

                Assert.True(ok);
                // For an SINV document the transaction type sent is 4001, followed by the amount.
                Assert.Equal("4001,1250.00", ((object[])terminal.GetField("Sent").GetValue(null))[0]);
                // The slip number from an approved reply goes into the card number column.
                Assert.Equal("S-778", dr["CreditCardNo"]);
                // The expiry 0226 is stored as the last day of that month, 28 February 2026.
                Assert.Equal(new DateTime(2026, 2, 28), dr["CreditCardDate"]);

                // Empty slip number and a DECLINED status.
                terminal.GetField("Reply").SetValue(null, "0,\"4111\",\"DECLINED\",\"\",\"0226\"");
                Assert.False(card.GetCreditCard(dr, "PCRN", assembly, typeof(FakeCardTerminal).FullName, "Pay", "TranType;Response", ref error));
                // The status text of a refused reply is passed back as the error.
                Assert.Equal("DECLINED", error);
                // A PCRN document sends a different transaction type, and with no AMOUNT in the
                // parts list the request is only that type.
                Assert.Equal("4002", ((object[])terminal.GetField("Sent").GetValue(null))[0]);
            }
            finally
            {
                RemoveTerminal();
                General.gblstrExecutableDir = exeDir;
            }
        }

        [Fact]
        public void CardPaymentFailsWhenTheTerminalComponentIsMissingOrSilent()
        {
            string exeDir = General.gblstrExecutableDir;
            try
            {
                string assembly = TerminalBesideProgram();
                blCreditCardProcessing card = new blCreditCardProcessing();
                string error = "";

                // When the named component file is absent the call fails, and the error is left
                // empty.
                Assert.False(card.GetCreditCard(Payment("DocNo", "DocDate"), "RCPT", "NoSuch.dll", "X", "Pay", "AMOUNT;Response", ref error));
                Assert.Equal("", error);

                Type terminal = System.Reflection.Assembly.LoadFile(General.gblstrExecutableDir + "\\" + assembly).GetType(typeof(FakeCardTerminal).FullName);
                // A reply of only whitespace counts as no answer from the machine.
                terminal.GetField("Reply").SetValue(null, " ");
                Assert.False(card.GetCreditCard(Payment("DocNo", "DocDate"), "RCPT", assembly, typeof(FakeCardTerminal).FullName, "Pay", "AMOUNT;Response", ref error));
                Assert.Equal("Credit Card Machine Not Connected.", error);
            }
            finally
            {
                RemoveTerminal();
                General.gblstrExecutableDir = exeDir;
            }
        }

        [Fact]
        public void ReportTemplatePointsEveryConnectionAtTheCurrentDatabase()
        {
            // Saved together and restored in the finally block, because SetFormat reads these
            // globals and later tests must see the originals.
            string server = General.gblstrServerName, db = General.gblstrDBName, uid = General.gblstrUID, pwd = General.gblstrPassword;
            try
            {
                General.gblstrServerName = "HOST1";
                General.gblstrDBName = "ERP2025";
                // With an empty user ID the job writes a connection string that uses Windows
                // security.
                General.gblstrUID = "";
                blExportImpFormat format = new blExportImpFormat(NoServer, new SystemDef(), new ReturnTypes());
                // Every ConnectionString element is replaced, not just the first, and the rest of
                // the markup is kept as it is.
                string template = "<R><ConnectionString>old one</ConnectionString><X/><ConnectionString>old two</ConnectionString></R>";

                format.SetFormat(ref template);
                string windows = "<ConnectionString>Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=ERP2025;Data Source=HOST1</ConnectionString>";
                Assert.Equal("<R>" + windows + "<X/>" + windows + "</R>", template);

                // With a user ID set, the job writes a connection string that has the user name
                // and password instead.
                General.gblstrUID = "sa";
                General.gblstrPassword = "pw";
                template = "<ConnectionString>x</ConnectionString>";
                format.SetFormat(ref template);
                Assert.Equal("<ConnectionString>Provider=SQLOLEDB.1;Password=pw;Persist Security Info=True;User ID=sa;Initial Catalog=ERP2025;Data Source=HOST1</ConnectionString>", template);
            }
            finally
            {
                General.gblstrServerName = server; General.gblstrDBName = db; General.gblstrUID = uid; General.gblstrPassword = pwd;
            }
        }

        [Fact]
        public void MarketDataLoginRefusesEveryEmptyFieldAtOnce()
        {
            blAWACSDtl awacs = new blAWACSDtl(NoServer, new SystemDef(), new ReturnTypes());
            // New rows from GetNewRow start with empty fields, so any field not set below is also
            // checked as empty.
            drAWACSDtl row = awacs.dsAWACSDtl.AWACS_Dtl.GetNewRow();
            // A code of only spaces counts as empty.
            row.AWACSCode = " ";
            row.AWACSUserName = "";
            row.AWACSPwd = "";
            awacs.dsAWACSDtl.AWACS_Dtl.AddRow(row);

            // All four complaints come back from one call, in this order, instead of stopping at
            // the first.
            Assert.Equal(new[] { "Code", "User Name", "Password", "Issue Date" }, Centers(awacs.blValidData()));

            row.AWACSCode = "AW1";
            row.AWACSUserName = "dist";
            row.AWACSPwd = "secret";
            row.IssueDate = new DateTime(2025, 4, 1);
            // With every field filled, the result has no messages.
            Assert.Empty(Centers(awacs.blValidData()));
        }

        [Fact]
        public void MailAccountNeedsHostUserAndPassword()
        {
            blmailretrival mail = new blmailretrival(NoServer, new SystemDef(), new ReturnTypes());
            // A row with nothing set fails all three required fields at once.
            mail.dsMailRetrive.Mail_Account.AddRow(mail.dsMailRetrive.Mail_Account.GetNewRow());

            Assert.Equal(new[] { "HostName", "UserName", "Password" }, Centers(mail.blValidData()));
        }

        [Fact]
        public void UnifyDownloadMapsTheLastTransactionIntoTheImportLayout()
        {
            // The return-type names and IDs given here are what the line return types are matched
            // against: Expiry maps to 2 and anything else to the saleable ID 1.
            blSwilUnify unify = new blSwilUnify(NoServer, new SystemDef { RegSrNo = "A12345" }, new ReturnTypes { Saleable = "Saleable", SaleableID = 1, Expiry = "Expiry", ExpiryID = 2 });
            string json = "{\"success\":\"true\",\"transactions\":[" +
                "{\"TransactionDetails\":{\"transactionID\":\"OLD-1\",\"transactionDate\":\"2025-01-02\"},\"senderDetails\":{\"address\":{\"location\":\"Pune\"}},\"valueDetails\":{},\"lineItems\":[],\"otherCharges\":[]}," +
                "{\"TransactionDetails\":{\"transactionID\":\"INV-9KEY\",\"transactionDate\":\"2025-03-31\",\"RatesInclTax\":true}," +
                "\"senderDetails\":{\"address\":{\"location\":\"Nagpur\"}}," +
                "\"valueDetails\":{\"totalAmount\":1180.5,\"totalCashDiscountAmount\":10,\"totalAdditionalChargeAmount\":5,\"totalFreightAmount\":20,\"FreightType\":\"A\"}," +
                "\"lineItems\":[{\"serialNumber\":1,\"productName\":\"Paracetamol 500\",\"BatchNumber\":\"B1\",\"ExpiryDate\":\"2027-06-30\",\"IGSTPrec\":0,\"CGSTPrec\":6,\"SGSTPrec\":6," +
                "\"MRP\":30,\"pricePerUnit\":20,\"Quantity\":10,\"FreeQuantity\":2,\"unitOfMeasurement\":\"Loose\",\"returnType\":\"Expiry\",\"Scheme\":\"10+2\"," +
                "\"ProductDetails\":{\"CompanyCode\":\"C1\",\"CompanyName\":\"Cipla\",\"Alias\":\"PCM500\",\"ManufactureDate\":\"/  /\"}}," +
                "{\"serialNumber\":2,\"productName\":\"ORS\",\"IGSTPrec\":12,\"returnType\":\"Unknown\",\"ProductDetails\":{}}]," +
                "\"otherCharges\":[{\"Description\":\"Freight\",\"Amount\":20,\"NetAmount\":22.4,\"AddLess\":\"A\"}]}]}";

            // The third argument is the key. The document number INV-9KEY comes back as INV-9, so
            // a key at the end of the transaction ID is removed.
            DataSet ds = unify.blGetSwilUnifyTransaction(json, null, "KEY");

            // Two transactions are sent, but only one header row comes out, taken from the last
            // transaction.
            DataRow head = ds.Tables["Transaction"].Rows.Cast<DataRow>().Single();
            Assert.Equal("INV-9", head["DocumentNo"]);
            Assert.Equal(new DateTime(2025, 3, 31), head["EntryDate"]);
            Assert.Equal("Nagpur", head["PartyStation"]);
            Assert.Equal(1180.5m, head["NetAmt"]);
            Assert.Equal(true, head["RatesInclTax"]);
            DataRow[] lines = ds.Tables["Detail"].Rows.Cast<DataRow>().ToArray();
            Assert.Equal(2, lines.Length);
            // The first line has IGST 0, so CGST 6 is used as its rate; the second line has IGST
            // 12.
            Assert.Equal(6m, lines[0]["TaxRate"]);
            Assert.Equal(12m, lines[1]["TaxRate"]);
            // A unit of Loose maps to 2, and a missing unit maps to 1.
            Assert.Equal("2", lines[0]["QtyUnit"]);
            Assert.Equal("1", lines[1]["QtyUnit"]);
            Assert.Equal(2L, lines[0]["ReturnTypeID"]);
            Assert.Equal(1L, lines[1]["ReturnTypeID"]);
            // A manufacture date of "/  /" cannot be read as a date and is stored as DBNull.
            Assert.Equal(DBNull.Value, lines[0]["MfgDate"]);
            Assert.Equal(new DateTime(2027, 6, 30), lines[0]["ExpiryDate"]);
            Assert.Equal(10m, lines[0]["Charged"]);
            Assert.Equal(2m, lines[0]["Free"]);
            // The second line has no quantity, so Charged stays DBNull rather than 0.
            Assert.Equal(DBNull.Value, lines[1]["Charged"]);
            // Each entry in otherCharges becomes a row in BillingHead_Dtl, named by its
            // description.
            Assert.Equal("Freight", ds.Tables["BillingHead_Dtl"].Rows[0]["BillingHead"]);
        }

        [Fact]
        public void UnifyRequestThatCannotReachTheServiceComesBackAsARefusedReply()
        {
            // The port was free a moment ago, so a connection to it is refused.
            string url = "http://127.0.0.1:" + FreePort() + "/";
            // Nothing listens on the port, so each request fails as with the service down.
            using TempFolderAndProxy folder = new TempFolderAndProxy(null);
            blSwilUnify unify = new blSwilUnify(NoServer, new SystemDef { RegSrNo = "A12345" }, new ReturnTypes());

            // A download that fails still returns JSON, with success false and a message, so
            // callers can parse it as a normal reply.
            SwlUnifyIsAlreadyUpload list = Newtonsoft.Json.JsonConvert.DeserializeObject<SwlUnifyIsAlreadyUpload>(unify.DownloadData(url + "summarizedTransaction", "List"));
            // The failed upload's reply goes through the same mapping and gives an empty
            // Transaction table instead of an error.
            DataSet ds = unify.blGetSwilUnifyTransaction(unify.UploadData(url + "TransactionInfo", "{}", "GetTransaction"), null, "KEY");

            Assert.False(list.success);
            Assert.False(string.IsNullOrEmpty(list.message));
            Assert.Empty(ds.Tables["Transaction"].Rows);
        }

        [Fact]
        public void PartnerAddOnsStayLockedWhateverPasswordIsTyped()
        {
            // Each add-on's check uses these registration values. Note the argument order differs
            // between the classes: some take the password first, others the stock code or user
            // first.
            SystemDef def = new SystemDef { RegSrNo = "A12345", RegTo = "M/S  Shree  Pharma", BranchNo = 1 };
            DateTime till = DateTime.Today.AddYears(1);
            ReturnTypes rt = new ReturnTypes();

            Assert.False(new blAllScan(NoServer, def, rt).blCheckPassword("ANYPASSWORD", till));
            Assert.False(new blRetailio(NoServer, def, rt).blCheckPassword("ANYPASSWORD", "STK1", till));
            Assert.False(new blOrderGenie(NoServer, def, rt).blCheckPassword("ANYPASSWORD", "STK1", till));
            Assert.False(new blPharamarackFENROTOR(NoServer, def, rt).blCheckPassword("STK1", "ANYPASSWORD", till));
            Assert.False(new blCapillary(NoServer, def, rt).blCheckPassword("STK1", "ANYPASSWORD", till));
            Assert.False(new blSmartStockist(NoServer, def, rt).blCheckPassword("ANYPASSWORD", "user1", till));
            Assert.False(new blIMS(NoServer, def, rt).blCheckPassword("api", "apipw", "STK1", "ANYPASSWORD", till));
        }

        /// <summary>
        /// Adds one empty form row to the set and returns it, so the job validates exactly that
        /// row.
        /// </summary>
        static drDeclareMas NewForm(dsDeclare ds)
        {
            drDeclareMas row = ds.Declare_Mas.GetNewRow();
            ds.Declare_Mas.AddRow(row);
            return row;
        }

        [Fact]
        public void IssuedDeclarationFormNeedsDatesStatusPartyAndBills()
        {
            blIssueForm issue = new blIssueForm(NoServer, new SystemDef(), new ReturnTypes());
            drDeclareMas form = NewForm(issue.dsIssueForm);
            // A space status counts as unset.
            form.Status = ' ';
            Assert.Equal(new[] { "Receive Date", "Issue Date", "Status" }, Centers(issue.blValidData()));

            form.ReceiptDate = new DateTime(2025, 4, 1);
            form.IssueDate = new DateTime(2025, 4, 2);
            form.FromDate = new DateTime(2025, 3, 31);
            // ToDate is before FromDate, which gives the Date Range complaint.
            form.ToDate = new DateTime(2025, 3, 1);
            form.Status = 'B';
            // With status B and type S, a party and at least one checked bill are required.
            form.Type = "S";
            Assert.Equal(new[] { "Date Range", "Party", "Bills" }, Centers(issue.blValidData()));

            form.ToDate = new DateTime(2025, 3, 31);
            form.FKCustomerID = 7;
            // A single checked detail row is enough to satisfy the Bills rule.
            DataRow bill = issue.dsIssueForm.Declare_Dtl.NewRow();
            bill["Checked"] = true;
            issue.dsIssueForm.Declare_Dtl.Rows.Add(bill);
            Assert.Empty(Centers(issue.blValidData()));

            // With status W, the transaction type becomes required, so an empty type is the only
            // complaint.
            form.Status = 'W';
            form.Type = "";
            Assert.Equal(new[] { "Transaction Type" }, Centers(issue.blValidData()));
        }

        [Fact]
        public void FeedbackNeedsASenderAndAText()
        {
            blFeedback feedback = new blFeedback(NoServer, new SystemDef(), new ReturnTypes());
            drFeedback row = feedback.dsFeedback.Feedback.GetNewRow();
            // A name of spaces counts as missing, and the text, never set, is missing too.
            row.SenderName = " ";
            feedback.dsFeedback.Feedback.AddRow(row);

            Assert.Equal(new[] { "Empty Name", "Empty FeedBack" }, Centers(feedback.blValidData()));
        }

        [Fact]
        public void BankRequestsAreRefusedWithoutALicensedBankPassword()
        {
            // The bank password is set to an arbitrary value, which the job rejects.
            SystemDef def = new SystemDef { RegSrNo = "A12345", ICICIPWD = "ANYPASSWORD" };
            SystemDef global = General.objSystemDef;
            try
            {
                // Both the global and the passed definition carry the same values, so the check
                // sees them whichever it reads; the global is restored in the finally block.
                General.objSystemDef = def;
                blICICI bank = new blICICI(NoServer, def, new ReturnTypes());
                string message = "";

                DataSet ds = bank.blCallApi("BI", "", "", ref message);

                Assert.Equal("Invalid Password, Please Contact Customer Care", message);
                // A refused request returns a DataSet with no tables at all, not an empty table.
                Assert.Empty(ds.Tables.Cast<DataTable>());
            }
            finally
            {
                General.objSystemDef = global;
            }
        }

        [Fact]
        public void DemoRegistrationsSendNothingToTheCentralServices()
        {
            SystemDef demo = new SystemDef { RegSrNo = "R99999", MultiCompany = 1 };

            // With this registration the export reports false, while the upload at 468 reports
            // true without sending anything.
            Assert.False(new blDynamic(NoServer, demo, new ReturnTypes()).blExportDynamicForm(12));
            Assert.True(new blSyncLMSData(NoServer, demo).blUploadData(true));
        }

        [Fact]
        public void BarcodePreviewShowsEachProductOnceWithItsTotalQuantity()
        {
            blPrintBarcode barcode = new blPrintBarcode(NoServer, new SystemDef(), new ReturnTypes());
            DataTable lots = new DataTable("BarDetail");
            lots.Columns.Add("FKProdID", typeof(long));
            lots.Columns.Add("Batch", typeof(string));
            lots.Columns.Add("TotQty", typeof(decimal));
            // Product 5 appears twice, with batches B1 and B2.
            lots.Rows.Add(5L, "B1", 10m);
            lots.Rows.Add(6L, "C1", 1m);
            lots.Rows.Add(5L, "B2", 2.5m);

            // Rows are grouped by product in order of first appearance. Each group keeps the batch
            // of its first row and sums the quantities, so 10 + 2.5 = 12.5.
            DataTable preview = barcode.blSetDtBarDetail(lots).Tables[0];

            Assert.Equal(2, preview.Rows.Count);
            Assert.Equal("B1", preview.Rows[0]["Batch"]);
            Assert.Equal(12.5m, preview.Rows[0]["TotQty"]);
            Assert.Equal(1m, preview.Rows[1]["TotQty"]);
        }

        [Fact]
        public void MasterImportReadsTheWorkbookIntoTheMasterLayoutSkippingBlankRows()
        {
            string path = Path.Combine(Path.GetTempPath(), "import" + Guid.NewGuid().ToString("N") + ".xlsx");
            DataSet sheet = new DataSet();
            DataTable t = sheet.Tables.Add("Station");
            t.Columns.Add("Station");
            t.Columns.Add("Pincode");
            t.Rows.Add("Nagpur", "440001");
            // An all-empty row is skipped on import, while the Pune row, whose pincode is a single
            // space, is kept.
            t.Rows.Add("", "");
            t.Rows.Add("Pune", " ");
            // Writes the sheet to a real workbook, so the import reads it through the same library
            // that wrote it.
            Assert.True(new BL.Main.LibExcel(path).SetDataToBook(path, sheet, 0, null, true));
            DataSet master = new DataSet();
            DataTable m = master.Tables.Add("Station_Mas");
            m.Columns.Add("Station", typeof(string));
            m.Columns.Add("Pincode", typeof(long));
            m.Columns.Add("FKDistrictID", typeof(long));
            blImportMasters import = new blImportMasters(NoServer, new SystemDef(), new ReturnTypes());

            DataSet ds = import.ImportFromExcel(master, path);

            Assert.Equal(2, ds.Tables[0].Rows.Count);
            // The text 440001 is converted to the long type of the master column.
            Assert.Equal(440001L, ds.Tables[0].Rows[0]["Pincode"]);
            Assert.Equal("Pune", ds.Tables[0].Rows[1]["Station"]);
            // A blank pincode becomes 0 instead of DBNull.
            Assert.Equal(0L, ds.Tables[0].Rows[1]["Pincode"]);
            // The import marks each master column with whether the sheet supplied it; FKDistrictID
            // is absent from the sheet and is marked False.
            Assert.Equal("True", m.Columns["Pincode"].ExtendedProperties["Import"]);
            Assert.Equal("False", m.Columns["FKDistrictID"].ExtendedProperties["Import"]);
            File.Delete(path);
        }

        [Fact]
        public void MasterImportFailsOnAnUnreadableWorkbookOrASheetColumnTheMasterLacks()
        {
            string path = Path.Combine(Path.GetTempPath(), "import" + Guid.NewGuid().ToString("N") + ".xlsx");
            DataSet sheet = new DataSet();
            DataTable t = sheet.Tables.Add("Station");
            t.Columns.Add("Station");
            t.Columns.Add("Remarks");
            t.Rows.Add("Nagpur", "main depot");
            Assert.True(new BL.Main.LibExcel(path).SetDataToBook(path, sheet, 0, null, true));
            DataSet master = new DataSet();
            master.Tables.Add("Station_Mas").Columns.Add("Station", typeof(string));
            blImportMasters import = new blImportMasters(NoServer, new SystemDef(), new ReturnTypes());

            // The sheet has a Remarks column that the master lacks, which makes the import throw.
            Assert.ThrowsAny<Exception>(() => import.ImportFromExcel(master, path));
            // Overwrites the workbook with plain text, so the second attempt fails while reading
            // the file.
            File.WriteAllText(path, "not a workbook");
            Assert.ThrowsAny<Exception>(() => import.ImportFromExcel(master, path));
            File.Delete(path);
        }

        [Fact]
        public void DashboardWithoutChartsIsNotSaved()
        {
            blDashBoardMas board = new blDashBoardMas(NoServer, new SystemDef(), new ReturnTypes());
            DataSet ds = new DataSet();
            ds.Tables.Add("DashBoard_Mas");
            DataTable detail = ds.Tables.Add("DashBoard_Dtl");
            detail.Columns.Add("ChartID");
            detail.Columns.Add("FKDashBoardID", typeof(long));
            detail.Columns.Add("ModeForm", typeof(int));

            // The detail table has no rows, so saving is refused before any database work.
            Assert.False(board.blSaveDashBoard(ds));
        }

        [Fact]
        public async System.Threading.Tasks.Task CapillaryUploadSendsNonAsciiCustomerNamesUnchanged()
        {
            int port = FreePort();
            System.Net.HttpListener listener = new System.Net.HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            // Null proxy so the request reaches the listener directly.
            listener.Start();
            // The settings' proxy stands in for the partner host; here the partner is this listener.
            using TempFolderAndProxy folder = new TempFolderAndProxy(null);
            try
            {
                blCapillary capillary = new blCapillary(NoServer, new SystemDef { RegSrNo = "R12345" }, new ReturnTypes());
                string bill = "{\"firstname\":\"Sree Gan\u00e9sh M\u00e9dicals\"}";
                // Runs on a worker thread because the upload waits for a response, which the test
                // can only send after it has received the request.
                var upload = System.Threading.Tasks.Task.Run(() => capillary.UploadData("http://127.0.0.1:" + port + "/", bill, "Sale"));
                // The 20-second limits make a stuck request fail the test instead of hanging the
                // run.
                System.Net.HttpListenerContext received = await listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(20));
                string body = await new StreamReader(received.Request.InputStream, System.Text.Encoding.UTF8).ReadToEndAsync();
                // Closing the response lets the pending upload finish.
                received.Response.Close();
                await upload.WaitAsync(TimeSpan.FromSeconds(20));

                // The accented letters must arrive exactly as written, which shows the body was
                // sent as UTF-8 and not escaped.
                Assert.Equal(bill, body);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task SmartStockistOrderDownloadLeavesItsOrderFileFreeForTheNextDownload()
        {
            // Port 0 lets the operating system choose a free port, which is then read back for the
            // proxy address.
            System.Net.Sockets.TcpListener partner = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            partner.Start();
            // The partner is reached through the settings' proxy; here that proxy is this listener, answering as the partner.
            using TempFolderAndProxy folder = new TempFolderAndProxy(new System.Net.WebProxy("http://127.0.0.1:" + ((System.Net.IPEndPoint)partner.LocalEndpoint).Port));
            string orders = General.gblstrExecutableDir + "\\SalesOrders_Response_Data.CSV";
            try
            {
                // The partner's result is a Base64 string holding pipe-separated CSV with one
                // order.
                string csv = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("OrderNumber|BuyerCode|ProductCode|Quantity\r\nAO-1|7|15|10\r\n"));
                string soap = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<SalesOrdersResponse xmlns=\"http://smartproject.in/\"><SalesOrdersResult>" + csv + "</SalesOrdersResult></SalesOrdersResponse></soap:Body></soap:Envelope>";
                // A minimal HTTP exchange: read the header lines up to the blank line, read the
                // body by its Content-Length, then send the SOAP reply and close. soap.Length
                // works as the byte count because the reply is ASCII.
                var answer = System.Threading.Tasks.Task.Run(async () =>
                {
                    using (System.Net.Sockets.TcpClient client = await partner.AcceptTcpClientAsync())
                    {
                        StreamReader request = new StreamReader(client.GetStream(), System.Text.Encoding.ASCII);
                        int length = 0;
                        for (string line = request.ReadLine(); line != ""; line = request.ReadLine())
                            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                                length = int.Parse(line.Substring(15));
                        request.ReadBlock(new char[length], 0, length);
                        client.GetStream().Write(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + soap.Length + "\r\nConnection: close\r\n\r\n" + soap));
                    }
                });
                string error = "";

                DataSet ds = new blSmartStockist(NoServer, new SystemDef { RegSrNo = "A12345" }, new ReturnTypes()).blOrderToUser("DEV1", "user1", "pw", false, ref error);
                await answer.WaitAsync(TimeSpan.FromSeconds(20));

                Assert.Equal("", error);
                // The third table holds the parsed order rows.
                Assert.Equal("AO-1", ds.Tables[2].Rows[0]["OrderNumber"]);
                // Opening with FileShare.None fails if the job still holds the orders file open,
                // which would block the next download.
                File.Open(orders, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            }
            finally
            {
                partner.Stop();
            }
        }

        /// <summary>
        /// Points the program's folder at a new temporary one and the default proxy at the given
        /// one until disposed, then deletes what the program wrote there and restores both.
        /// </summary>
        internal sealed class TempFolderAndProxy : IDisposable
        {
            /// <summary>
            /// Field initializers run before the constructor body, so the original folder and proxy
            /// are captured before they are replaced.
            /// </summary>
            readonly string dir = General.gblstrExecutableDir;
            readonly System.Net.IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;

            public TempFolderAndProxy(System.Net.IWebProxy partner)
            {
                General.gblstrExecutableDir = Path.Combine(Path.GetTempPath(), "run" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(General.gblstrExecutableDir);
                // A null proxy sends requests directly; otherwise they go through the given one.
                System.Net.WebRequest.DefaultWebProxy = partner;
            }

            public void Dispose()
            {
                // The program joins its file names with '\', so on this machine its files sit
                // beside the folder, under names that begin with the folder's own.
                foreach (string file in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(General.gblstrExecutableDir) + "*"))
                    File.Delete(file);
                // Deleted recursively, then both globals are restored.
                Directory.Delete(General.gblstrExecutableDir, true);
                General.gblstrExecutableDir = dir;
                System.Net.WebRequest.DefaultWebProxy = proxy;
            }
        }

        /// <summary>A loopback port that nothing listens on at the time of the call.</summary>
        static int FreePort()
        {
            // Port 0 makes the operating system choose a port, which is read back and then freed.
            // Another process could take it before the test uses it.
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }
    }
}
