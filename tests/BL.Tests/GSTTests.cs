/*
 * Drives the GST return and VAT form classes with no database behind them. Each test builds a
 * class from the unreachable connection string, a SystemDef and an empty ReturnTypes, then feeds
 * it in-memory tables, row objects or a temp file and checks what comes back. A nested subclass of
 * blGST reaches the base class's line check and CSV builder so the tests can call them directly.
 * Tests that need a file name it by a new GUID in the temp folder and delete it. No state passes
 * between tests apart from the constant connection string.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using BL.GST;
using BL.Main;
using BL.VAT_Forms;
using BL.VatForms;
using BrironexDataControls.DataSets;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    /// <summary>
    /// GST returns and VAT forms, created as a screen creates them (connection string, system
    /// definition, return types). The returns read their data from stored procedures first, so
    /// what is driven here is what runs without the server: the workbook the returns write, the
    /// checks every return line goes through, the portal file import, the VAT quarters and the
    /// VAT masters' validation.
    /// </summary>
    public class GSTTests
    {
        // A server that is never reached: the paths below do not open a connection.
        private const string NoServer = "Data Source=(local);Initial Catalog=NoDB;Connect Timeout=1";

        /// <summary>
        /// Collects the MessageCenter text of every message row in row order, so one Assert.Equal
        /// can compare the whole list of refused fields. A message set with no rows gives an empty
        /// array, which Assert.Empty checks.
        /// </summary>
        private static string[] Centers(dsMessage ds)
        {
            return ds.Messages.Rows.Cast<DataRow>().Select(r => r["MessageCenter"].ToString()).ToArray();
        }

        /// <summary>Runs blGST's line checks, which every return applies to the lines it reads.</summary>
        private class GSTLineCheck : blGST
        {
            /// <summary>
            /// Only the SystemDef varies between callers; the tests set HSNWidthInGSTR on it before
            /// the HSN checks run.
            /// </summary>
            public GSTLineCheck(SystemDef def) : base(NoServer, def, new ReturnTypes()) { }

            public string[] Check(DataRow dr)
            {
                StringBuilder sb = new StringBuilder();
                // ValidateData appends its messages to the builder, separated by newlines.
                // Splitting with empty entries removed gives one array element per message, and an
                // empty array for a line that passes.
                ValidateData(sb, dr);
                return sb.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            }

            public string Csv(DataTable dt, bool ExtraComma)
            {
                // GenerateCSVString hands back a StringBuilder. With ExtraComma set, every line
                // gets a trailing comma, the caption line included, as the CSV test shows.
                return GenerateCSVString(dt, ExtraComma).ToString();
            }
        }

        /// <summary>
        /// Builds a one-row table with just the columns the line check reads. CGST and SGST share
        /// the rate CRate while their amounts are separate, which lets a test make the two halves
        /// unequal. TranDesc, BillNo and TaxCode are fixed, and the first two reappear in the HSN
        /// messages as "Sales" and "SI/1".
        /// </summary>
        private static DataRow Line(string GSTNo, string HSN, decimal Taxable, decimal CRate, decimal CAmt, decimal SAmt, decimal IRate = 0, decimal IAmt = 0)
        {
            DataTable dt = new DataTable();
            foreach (string c in new[] { "GSTNo", "TranDesc", "BillNo", "HSNCODE", "TaxCode" })
                dt.Columns.Add(c);
            foreach (string c in new[] { "TaxableAmt", "CGSTRate", "SGSTRate", "IGSTRate", "CGSTAmt", "SGSTAmt", "IGSTAmt" })
                dt.Columns.Add(c, typeof(decimal));
            // Values go in column order: the five text columns, then taxable, the CGST, SGST and
            // IGST rates, and the CGST, SGST and IGST amounts.
            return dt.Rows.Add(GSTNo, "Sales", "SI/1", HSN, "GST18", Taxable, CRate, CRate, IRate, CAmt, SAmt, IAmt);
        }

        [Fact]
        public void GSTR1WorkbookPutsEachTableOnItsSheetUnderItsSummary()
        {
            DataSet dsData = new DataSet();
            // The comma-laden name is also the key the read-back uses, so the sheet keeps the
            // table's name.
            DataTable b2b = dsData.Tables.Add("b2b,sez,de");
            b2b.Columns.Add("GSTIN/UIN of Recipient");
            b2b.Columns.Add("Invoice Value", typeof(decimal));
            b2b.Rows.Add("27AAPFU0939F1ZV", 1180m);
            b2b.Rows.Add("", 590.5m);
            DataSet dsHeader = new DataSet();
            // Header cells are given as Row/Col/Text triples: row 0 holds the summary titles and
            // row 2 holds the summary value under its title.
            DataTable head = dsHeader.Tables.Add("b2b");
            head.Columns.Add("Row", typeof(int));
            head.Columns.Add("Col", typeof(int));
            head.Columns.Add("Text");
            head.Rows.Add(0, 0, "Summary For B2B(4)");
            head.Rows.Add(0, 1, "Total Invoice Value");
            head.Rows.Add(2, 1, "1770.50");
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            blGSTR1 gstr1 = new blGSTR1(NoServer, new SystemDef(), new ReturnTypes());

            // LibExcel is called on the path before SetDataToBook writes the tables into it.
            gstr1.LibExcel(path);
            // The 3 passed here matches the sheet row on which the captions are expected below.
            Assert.True(gstr1.SetDataToBook(path, dsData, 3, new int[][] { new[] { 20, 15 } }, dsHeader));
            // A new LibExcel reads the book back as a DataTable of strings, so the decimals return
            // as text: 1180m becomes "1180" and 590.5m becomes "590.5".
            DataTable read = new LibExcel(path).GetDataFromBook(path).Tables["b2b,sez,de"];
            // The file is removed before the assertions, so a failing assertion does not leave it
            // behind in the temp folder.
            File.Delete(path);

            // Row 0 (the summary titles) is read as the header; the summary value stands where its
            // row says (row 2, column 1), the captions on row 3 and the lines after them.
            Assert.Equal("Total Invoice Value", read.Columns[1].ColumnName);
            // Sheet row 1 holds nothing and does not appear; the first row read is sheet row 2,
            // which is empty except for the summary value in column 1.
            Assert.Equal(new object[] { "", "1770.50" }, read.Rows[0].ItemArray);
            Assert.Equal(new object[] { "GSTIN/UIN of Recipient", "Invoice Value" }, read.Rows[1].ItemArray);
            Assert.Equal(new object[] { "27AAPFU0939F1ZV", "1180" }, read.Rows[2].ItemArray);
            Assert.Equal(new object[] { "", "590.5" }, read.Rows[3].ItemArray);
        }

        [Fact]
        public void ReturnLineChecksReportWrongGSTINTaxSplitAndHSN()
        {
            SystemDef def = new SystemDef { HSNWidthInGSTR = 8 };
            GSTLineCheck check = new GSTLineCheck(def);

            // A valid line: a real GSTIN, 9% + 9% of 1000 in equal halves, a 4-digit HSN.
            Assert.Empty(check.Check(Line("27AAPFU0939F1ZV", "3004", 1000m, 9m, 90m, 90m)));
            // One character off: the check character no longer matches.
            Assert.StartsWith("Invalid GSTIN/UIN of Recipient27AAPFU0939F1ZW", Assert.Single(check.Check(Line("27AAPFU0939F1ZW", "3004", 1000m, 9m, 90m, 90m))));

            // Three faults on one line: a six-character GSTIN with letters where the state code
            // goes, CGST 90 against SGST 80, and a five-digit HSN. The GSTIN alone accounts for
            // three messages.
            string[] wrong = check.Check(Line("AB1234", "30041", 1000m, 9m, 90m, 80m));
            // The messages come in a fixed order: the three GSTIN messages, the unequal-halves
            // message, the total-tax message and then HSN.
            Assert.Equal(6, wrong.Length);
            Assert.StartsWith("Invalid GSTIN/UIN of Recipient, First two characters must be state code AB1234", wrong[0]);
            Assert.StartsWith("Invalid GSTIN/UIN of Recipient, Length must be 15 characters", wrong[1]);
            Assert.StartsWith("Invalid GSTIN/UIN of RecipientAB1234", wrong[2]);
            Assert.StartsWith("Invalid SGST/CGST Amount", wrong[3]);
            // 170 against the 180 that 18% of 1000 gives.
            Assert.Contains("Tax Amount 170 Calculated Tax Amount 180", wrong[4]);
            // Five digits is refused even with HSNWidthInGSTR at 8, while the four-digit 3004 and
            // the six-digit 300490 in the other lines pass.
            Assert.StartsWith("HSN Length Not Valid:HSNCode: 30041", wrong[5]);
        }

        [Fact]
        public void ReturnLineChecksAllowHalfARupeeOfRoundingAndNeedADigitHSN()
        {
            GSTLineCheck check = new GSTLineCheck(new SystemDef { HSNWidthInGSTR = 8 });

            // No GSTIN (an unregistered buyer) is not checked; IGST 18% of 999 is 179.82, 180 passes.
            Assert.Empty(check.Check(Line("", "300490", 999m, 0m, 0m, 0m, 18m, 180m)));
            // 180.50 is 0.68 above the computed 179.82, past the half-rupee allowance, so exactly
            // one message is produced.
            Assert.Single(check.Check(Line("", "300490", 999m, 0m, 0m, 0m, 18m, 180.50m)));
            // An empty HSN gives two messages, one naming the bill number alone and one naming the
            // description and bill. The zero amounts raise nothing.
            Assert.Equal(new[] { "Empty HSN/SAC (SI/1)", "Invalid HSN/SAC (Sales SI/1)" }, check.Check(Line("", "", 0m, 0m, 0m, 0m)));
        }

        [Fact]
        public void ReturnCsvHasCaptionsThenLinesWithCommasTakenOut()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Party").Caption = "Receiver Name";
            dt.Columns.Add("Value", typeof(decimal)).Caption = "Invoice Value";
            // The comma inside the value must not split the field.
            dt.Rows.Add("Shah, Sons", 1180m);
            GSTLineCheck check = new GSTLineCheck(new SystemDef());

            // Captions, not column names, form the first line. The comma in "Shah, Sons" becomes a
            // space, leaving two spaces, and 1180m is written without decimals.
            Assert.Equal("Receiver Name,Invoice Value" + Environment.NewLine + "Shah  Sons,1180" + Environment.NewLine, check.Csv(dt, false));
            Assert.Equal("Receiver Name,Invoice Value," + Environment.NewLine + "Shah  Sons,1180," + Environment.NewLine, check.Csv(dt, true));
        }

        [Fact]
        public void GSTR2ImportRefusesAPortalFileOfAnotherGSTIN()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            // The file's top-level gstin differs from the BranchGSTIN set below. Its b2b section
            // carries one complete invoice, whose ctin is the branch's own number.
            File.WriteAllText(path, "{\"gstin\":\"29AAPFU0939F1ZV\",\"fp\":\"072018\",\"b2b\":[{\"ctin\":\"27AAPFU0939F1ZV\",\"cfs\":\"Y\",\"inv\":[{\"inum\":\"S1\",\"idt\":\"05-07-2018\",\"val\":1180,\"itms\":[{\"num\":1,\"itm_det\":{\"txval\":1000,\"rt\":18,\"iamt\":180}}]}]}]}");
            blGSTR2 gstr2 = new blGSTR2(NoServer, new SystemDef { BranchGSTIN = "27AAPFU0939F1ZV" }, new ReturnTypes());

            // Nothing is matched or saved: the file belongs to another branch.
            Assert.Equal("", gstr2.blImportJson(path, new DataTable()));
            File.Delete(path);
        }

        [Fact]
        public void GSTR2ReconciliationShowsPortalNextToBookFiguresForEachLevel()
        {
            blReconcileGSTR2 rec = new blReconcileGSTR2(NoServer, new SystemDef(), new ReturnTypes());

            // SetParamList and SetColumnList take the level code and rebuild ParamList and
            // ColumnList for it. The GSTIN level has a single month combo at tab index 0.
            rec.SetParamList("GSTIN");
            Assert.Equal(("Month", "cboMonth", 0, 0), (rec.ParamList.Single().ControlName, rec.ParamList.Single().ControlType, rec.ParamList.Single().TabIndex, rec.ParamList.Single().ValueSeq));

            rec.SetColumnList("GSTIN");
            Assert.Equal(new[] { "GSTIN", "FiledGSTR1", "Party", "GSTNCount", "InvCount", "GSTNAmount", "Amount", "GSTNTaxAmount", "TaxAmount" }, rec.ColumnList.Select(c => c.FieldName));
            rec.SetColumnList("IMP");
            Assert.Equal(9, rec.ColumnList.Count);
            rec.SetColumnList("INV");
            Assert.Equal(16, rec.ColumnList.Count);
            Assert.Equal(("Status", "CheckSum"), (rec.ColumnList.First().FieldName, rec.ColumnList.Last().FieldName));
            rec.SetColumnList("TAX");
            // Each portal (GSTN) amount stands before the book amount it is checked against.
            Assert.Equal(new[] { "TaxRate", "Taxable", "TaxAmt", "PTaxable", "PTaxAmt", "IGST", "PIGST", "SGST", "PSGST", "CGST", "PCGST", "CESS", "PCESS", "Eligible", "ITCIGST", "ITCSGST", "ITCCGST", "ITCCESS" },
                rec.ColumnList.Select(c => c.FieldName));
            // ColumnSeq runs 0 to 17 in list order, so the grid shows the fields in the order they
            // are added.
            Assert.Equal(Enumerable.Range(0, 18), rec.ColumnList.Select(c => c.ColumnSeq));
            rec.SetColumnList("OTHER");
            // An unknown level leaves the list empty rather than keeping the TAX columns from the
            // call before.
            Assert.Empty(rec.ColumnList);
        }

        [Fact]
        public void VATQuartersFollowTheFinancialYear()
        {
            // An April-to-March year.
            SystemDef def = new SystemDef { CurrFRDate = new DateTime(2025, 4, 1), CurrTODate = new DateTime(2026, 3, 31) };
            blVatForms vat = new blVatForms(NoServer, def, new ReturnTypes());

            // Mid-April and mid-June fall in quarter 1, July in 2, October and December in 3, and
            // 5 January and 31 March in 4. Quarters count from the year's first month, not from
            // January.
            Assert.Equal(new[] { 1, 1, 2, 3, 3, 4, 4 }, new[] { 4, 6, 7, 10, 12 }.Select(m => new DateTime(2025, m, 15))
                .Concat(new[] { new DateTime(2026, 1, 5), new DateTime(2026, 3, 31) }).Select(d => vat.GetQuarters(d)).ToArray());
            // A July and an October year run on into the next calendar year's quarters.
            Func<int, int, int, int, int> quarter = (fy, y, m, d) => new blVatForms(NoServer,
                new SystemDef { CurrFRDate = new DateTime(2025, fy, 1), CurrTODate = new DateTime(2026, fy, 1).AddDays(-1) }, new ReturnTypes()).GetQuarters(new DateTime(y, m, d));
            // July year: November is 4 months in, so quarter 2; January is 6 in, so 3; May is 10
            // in, so 4. October year: December is 2 in, so 1; January is 3 in, so 2; May is 7 in,
            // so 3; August is 10 in, so 4. AddDays(-1) ends each year on the last day of the month
            // before its start.
            Assert.Equal(new[] { 2, 3, 4, 1, 2, 3, 4 }, new[] { quarter(7, 2025, 11, 15), quarter(7, 2026, 1, 15), quarter(7, 2026, 5, 15),
                quarter(10, 2025, 12, 15), quarter(10, 2026, 1, 15), quarter(10, 2026, 5, 15), quarter(10, 2026, 8, 15) });
            // No financial year set: the first quarter.
            Assert.Equal(1, new blVatForms(NoServer, new SystemDef(), new ReturnTypes()).GetQuarters(new DateTime(2025, 11, 1)));
        }

        [Fact]
        public void InputVATCreditRefusesAnEmptyEntryAndAReversedPeriod()
        {
            blInputVATCredit bl = new blInputVATCredit(NoServer, new SystemDef(), new ReturnTypes());
            // GetNewRow followed by AddRow puts a blank row into VATSum, and blValidData checks
            // that row.
            drVATSum dr = bl.dsInputVAT.VATSum.GetNewRow();
            bl.dsInputVAT.VATSum.AddRow(dr);

            // Each empty field gives its own message, in field order, with the two dates last.
            Assert.Equal(new[] { "Entry Date", "Type", "Description", "Total Amount", "Months", "Monthly Amount", "DateFrom", "DateUpto" }, Centers(bl.blValidData()));

            dr.EntryDate = new DateTime(2025, 4, 1);
            dr.Type = "CG";
            dr.Description = "Capital goods";
            dr.TotalAmt = 1200m;
            dr.Months = 12;
            dr.MonthlyAmt = 100m;
            dr.DateFrom = new DateTime(2026, 3, 1);
            // DateFrom falls after DateUpto, and with every field filled this is the only fault
            // left.
            dr.DateUpto = new DateTime(2025, 4, 1);
            Assert.Equal(new[] { "Date Range" }, Centers(bl.blValidData()));

            dr.DateFrom = new DateTime(2025, 4, 1);
            dr.DateUpto = new DateTime(2026, 3, 31);
            Assert.Empty(Centers(bl.blValidData()));
        }

        [Fact]
        public void VATPaymentWithAMissingFieldIsRefusedBeforeThePeriodLookup()
        {
            blVatPayments bl = new blVatPayments(NoServer, new SystemDef(), new ReturnTypes());
            drVATPaymentDtl dr = bl.dsVatPayment.VATPayment_Dtl.GetNewRow();
            bl.dsVatPayment.VATPayment_Dtl.AddRow(dr);

            // All five required fields are empty, so five messages come back with Tax Due last.
            Assert.Equal(new[] { "Challan No", "Deposit Amount", "TaxPeriodFromDate", "TaxPeriodToDate", "Tax Due" }, Centers(bl.blValidData()));

            // Everything but the tax due: the period lookup on the server is not made.
            dr.ChallanNo = "CH-1";
            dr.DepositAmt = 5000m;
            dr.TaxPeriodFromDate = new DateTime(2025, 4, 1);
            dr.TaxPeriodToDate = new DateTime(2025, 6, 30);
            Assert.Equal(new[] { "Tax Due" }, Centers(bl.blValidData()));
        }
    }
}
