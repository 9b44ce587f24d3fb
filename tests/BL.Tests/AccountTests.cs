/*
 * Tests for the accounts business classes. Each test builds a business object from a connection
 * string, a fresh SystemDef and ReturnTypes, then fills its typed dataset, often through the
 * Header and Line helpers. It then asserts on the messages from blValidData, on the voucher rows a
 * posting writes, or on balances computed in place. Def writes General.objSystemDef and one test
 * writes General.gbldsTax, so these tests share static state.
 */
using System;
using System.Data;
using System.Linq;
using BL.Account;
using BrironexDataControls.DataSets;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    /// <summary>
    /// The accounts jobs, created as a screen creates them (connection string, system definition,
    /// return types), then validated, posted or computed. No path here waits on a server.
    /// </summary>
    public class AccountTests
    {
        // A server that is never reached: the paths below do not open a connection.
        private const string NoServer = "Data Source=(local);Initial Catalog=NoDB;Connect Timeout=1";

        /// <summary>
        /// Builds the system definition and also installs it in the static General.objSystemDef.
        /// Each call therefore replaces whatever an earlier test left there.
        /// </summary>
        private static SystemDef Def()
        {
            SystemDef def = new SystemDef();
            // Entry dates tomorrow lie in the year but after today: a warning, no lock look-up.
            def.CurrFRDate = DateTime.Today.AddMonths(-6);
            def.CurrTODate = DateTime.Today.AddMonths(6);
            // The rounding test relies on this factor: 100.004 against -99.99 must end with the
            // first entry at exactly 99.99.
            def.AmountRoundOfFactor = 2;
            // Lines in these groups need a party; the lines of these tests are in none of them.
            def.SundryCreditors = 901;
            def.SundryDebtors = 902;
            General.objSystemDef = def;
            return def;
        }

        /// <summary>
        /// Keeps the messages in the order they were added, so the assertions check both the
        /// sequence and the count.
        /// </summary>
        private static string[] Errors(dsMessage ds)
        {
            return ds.Messages.Rows.Cast<DataRow>().Select(r => r["Message"].ToString()).ToArray();
        }

        /// <summary>
        /// A draft in series 1, dated tomorrow, is added straight to the Transaction table. The
        /// voucher tests use it as their single header row.
        /// </summary>
        private static drTransaction Header(dsPurchase ds)
        {
            drTransaction tr = ds.Transaction.GetNewRow();
            tr.FKSeriesID = 1;
            tr.EntryDate = DateTime.Today.AddDays(1);
            tr.DraftMode = true;
            ds.Transaction.AddRow(tr);
            return tr;
        }

        /// <summary>
        /// VoucherAmt is credit minus debit: a debit of 100 gives -100 and a credit of 90 gives 90.
        /// SrNo is Count + 1, so lines are numbered from 1 while rows are only added.
        /// </summary>
        private static drVoucherDtl Line(dsPurchase ds, long account, string name, decimal debit, decimal credit)
        {
            drVoucherDtl dr = ds.VoucherDtl.GetNewRow();
            dr.FKAccountID = account;
            dr.Account = name;
            dr.FKLocationID = 1;
            dr.Debit = debit;
            dr.Credit = credit;
            dr.VoucherAmt = credit - debit;
            // Bills and cost centre splits point back to their line through this SrNo.
            dr.SrNo = ds.VoucherDtl.Count + 1;
            dr.ModeForm = 0;
            ds.VoucherDtl.AddRow(dr);
            return dr;
        }

        #region Vouchers

        [Fact]
        public void JournalVoucherRefusesCreditsAndDebitsThatDoNotBalance()
        {
            blJournalVoucher bl = new blJournalVoucher(NoServer, Def(), new ReturnTypes());
            Header(bl.dsInvoice);
            Line(bl.dsInvoice, 10, "Rent", 100, 0);
            Line(bl.dsInvoice, 11, "Bank", 0, 90);

            // The message takes the credit total 90 first and the debit total 100 second.
            Assert.Equal(new[] { GlobalError.GetMessage("CrDrAmtBal", GeneralClass.BrironexConvert.ToString(90m), GeneralClass.BrironexConvert.ToString(100m)) }, Errors(bl.blValidData()));

            // Index 1 is the Bank line, so the totals become 100 and 100.
            bl.dsInvoice.VoucherDtl[1].Credit = 100;
            Assert.Empty(Errors(bl.blValidData()));
        }

        [Fact]
        public void VoucherLinesAreCheckedForAccountsPartiesAndTotals()
        {
            blPaymentVoucher bl = new blPaymentVoucher(NoServer, Def(), new ReturnTypes());
            Header(bl.dsInvoice);
            // A line without an account is dropped, not reported, and the bills under it go too.
            drVoucherDtl empty = Line(bl.dsInvoice, 0, "", 0, 0);
            drDetail bill = bl.dsInvoice.Detail.GetNewRow();
            bill.SrNo = empty.SrNo;
            bill.FKInvoiceID = 5;
            bill.ModeForm = 0;
            bl.dsInvoice.Detail.AddRow(bill);

            // With the account-less line dropped, exactly these two messages come back, in this
            // order.
            Assert.Equal(new[] { GlobalError.GetMessage("CrDrAmtZero"), GlobalError.GetMessage("AcNtInVouch") }, Errors(bl.blValidData()));
            // The line and its bill are marked Remove rather than taken out of their tables.
            Assert.Equal((int)General.FormMode.Remove, empty.ModeForm);
            Assert.Equal((int)General.FormMode.Remove, bill.ModeForm);

            // The same account twice with no party is refused once.
            Line(bl.dsInvoice, 10, "Rent", 50, 0);
            // Both Rent lines use account 10 with no party. The totals, 100 against 100, balance,
            // so only the party rule fires.
            Line(bl.dsInvoice, 10, "Rent", 50, 0);
            Line(bl.dsInvoice, 11, "Bank", 0, 100);
            Assert.Equal(new[] { GlobalError.GetMessage("SameAccNotParty", "Rent") }, Errors(bl.blValidData()));
        }

        [Fact]
        public void LinesWithCostCentresMustBeSplitToTheirFullAmount()
        {
            blJournalVoucher bl = new blJournalVoucher(NoServer, Def(), new ReturnTypes());
            Header(bl.dsInvoice);
            drVoucherDtl rent = Line(bl.dsInvoice, 10, "Rent", 100, 0);
            // The flag requires cost centre rows under this line that add up to its amount.
            rent.ApplyCostCenter = true;
            Line(bl.dsInvoice, 11, "Bank", 0, 100);

            Assert.Equal(new[] { "Rent," + GlobalError.GetMessage("CostCentEmpty") }, Errors(bl.blValidData()));

            DataRow split = bl.dsInvoice.CostCenterDtl.NewRow();
            split["SrNo"] = rent.SrNo;
            // The split uses the line's VoucherAmt sign: the debit of 100 is -100. A split of -60
            // covers only part of it.
            split["VoucherAmount"] = -60m;
            split["ModeForm"] = 0;
            bl.dsInvoice.CostCenterDtl.Rows.Add(split);
            Assert.Equal(new[] { "Rent," + GlobalError.GetMessage("CostCentDtl") }, Errors(bl.blValidData()));

            // Now the split equals the line's -100, so validation passes.
            split["VoucherAmount"] = -100m;
            Assert.Empty(Errors(bl.blValidData()));
        }

        [Fact]
        public void SalesInvoicePostingBalancesPartyAgainstSaleAndTaxAccounts()
        {
            blSalesInvoiceVoucher bl = new blSalesInvoiceVoucher(NoServer, Def(), new ReturnTypes());
            dsPurchase inv = bl.dsInvoice;
            drTransaction tr = Header(inv);
            tr.FKLocationID = 1;
            // The party total of 118 is PostingAmt 100 plus TaxAmt 18.
            tr.CreditAmt = 118;
            tr.FKPostAccID = 30;
            drTaxDetail tax = inv.TaxDetail.GetNewRow();
            // Primary key columns of a DataTable reject nulls, so each key gets a value: 'N' for
            // char columns and 0 for the rest.
            foreach (DataColumn key in inv.TaxDetail.PrimaryKey)
                tax[key] = key.DataType == typeof(char) ? (object)'N' : 0L;
            tax.FKTaxID = 3;
            tax.PostingAmt = 100;
            tax.TaxAmt = 18;
            tax.FKSPPostAccID = 40;
            tax.FKTPostAccID = 41;
            tax.TaxCode = "OG18";
            inv.TaxDetail.AddRow(tax);

            bl.blPostingAccount(inv, "Sale", "SINV", 'S');

            // Sums one account's VoucherAmt, leaving out rows whose ModeForm is 2.
            decimal Amt(long acc) => inv.VoucherDtl.ComputeSum("VoucherAmt", "FKAccountID=" + acc + " And ModeForm<>2");
            // The party is credited -118 and the sale (100) and tax (18) accounts take the other
            // side, so all rows net to 0.
            Assert.Equal(-118m, Amt(30));
            Assert.Equal(100m, Amt(40));
            Assert.Equal(18m, Amt(41));
            // The transaction row holds the positive voucher total.
            Assert.Equal(118m, inv.VoucherTrn[0].VoucherAmt);
            Assert.Equal(0m, inv.VoucherDtl.ComputeSum("VoucherAmt", "ModeForm<>2"));
        }

        [Fact]
        public void RoundingDifferenceGoesToTheFirstAccount()
        {
            blJournalVoucher bl = new blJournalVoucher(NoServer, Def(), new ReturnTypes());
            dsPurchase ds = bl.dsInvoice;
            // As the tax posting adds it before its first entry.
            ds.VoucherDtl.Columns.Add("IsFirstAc", typeof(bool));
            // Only this entry passes true, so it is the one that takes the rounding difference.
            bl.VoucherEntry(ds, 40, 100.004m, "", 1, true, 0, 0);
            bl.VoucherEntry(ds, 41, -99.99m, "", 1, false, 0, 0);

            // The entries differ by 0.014. Taking it from the first gives 100.004 - 0.014 = 99.99,
            // and the voucher nets to 0.
            bl.CheckVoucherAmt(ds);

            Assert.Equal(99.99m, ds.VoucherDtl[0].VoucherAmt);
            Assert.Equal(0m, ds.VoucherDtl.ComputeSum("VoucherAmt", ""));
        }

        [Fact]
        public void EntriesForOneAccountAndLocationAddUp()
        {
            blJournalVoucher bl = new blJournalVoucher(NoServer, Def(), new ReturnTypes());
            dsPurchase ds = bl.dsInvoice;
            // Same account, location and string argument: 10 and 5 merge into one row of 15.
            bl.VoucherEntry(ds, 40, 10, "a", 1);
            bl.VoucherEntry(ds, 40, 5, "a", 1);
            // A different location (2) or string ("b") opens a row of its own, for 3 rows in all.
            bl.VoucherEntry(ds, 40, 7, "a", 2);
            bl.VoucherEntry(ds, 40, 1, "b", 1);

            Assert.Equal(3, ds.VoucherDtl.Count);
            Assert.Equal(15m, ds.VoucherDtl[0].VoucherAmt);
        }

        [Fact]
        public void DetailBalanceIsTheLineLessItsAdjustedBills()
        {
            blReceiptVoucher bl = new blReceiptVoucher(NoServer, Def(), new ReturnTypes());
            drVoucherDtl line = Line(bl.dsInvoice, 10, "Party", 0, 100);
            foreach (decimal paid in new[] { 60m, 40m })
            {
                drDetail bill = bl.dsInvoice.Detail.GetNewRow();
                bill.SrNo = line.SrNo;
                bill.ModeForm = 0;
                bill["PayRcptAmt"] = paid;
                bill["CrDr"] = 1;
                bl.dsInvoice.Detail.AddRow(bill);
            }

            // The line's VoucherAmt is 100 (a credit), and bills of 60 and 40 with CrDr 1 use it
            // up: 100 - 60 - 40 = 0.
            Assert.Equal(0m, bl.blCalculateDetailBalance(bl.dsInvoice.Detail, line));
        }

        [Fact]
        public void AReplacementLineOfAReturnNoteTurnsTheSignOfItsOwnPostingOnly()
        {
            // These IDs tell the posting which ReturnTypeID on a detail row is saleable (1) and
            // which is a replacement (2).
            blVouchers bl = new blVouchers(NoServer, Def(), new ReturnTypes { SaleableID = 1, ReplID = 2 });
            // The tax list is already loaded, so FindTaxRow reads it instead of the database.
            dsTaxMaster taxes = new dsTaxMaster();
            drTaxMaster tax = taxes.Tax_Mas.GetNewRow();
            tax["PKTaxID"] = 5L;
            tax.FKSPPostAccID = 40;
            taxes.Tax_Mas.AddRow(tax);
            taxes.Tax_Mas.PrimaryKey = new DataColumn[] { taxes.Tax_Mas.Columns["PKTaxID"] };
            General.gbldsTax = taxes;
            dsPurchase ds = bl.dsInvoice;
            // A replacement line of 10, then a saleable line of 100.
            foreach ((long type, decimal amt) in new[] { (2L, 10m), (1L, 100m) })
            {
                drDetail dr = ds.Detail.GetNewRow();
                (dr["ModeForm"], dr["ReturnTypeID"], dr["FKTaxID"], dr["TaxCalcMethod"]) = (0, type, 5L, 'T');
                (dr["TotalAftDisc"], dr["TaxAmt"], dr["SCAmt"], dr["AdSCAmt"]) = (amt, 0m, 0m, 0m);
                ds.Detail.AddRow(dr);
            }

            // The replacement line posts with its sign turned, so tax account 40 gets 100 - 10 =
            // 90.
            bl.CategoryTaxEntries(ds, "Detail", 1, 'S', "SDRN");

            Assert.Equal(90m, ds.VoucherDtl.ComputeSum("VoucherAmt", "FKAccountID=40"));
        }

        [Fact]
        public void AMonthlyRecurringVoucherWithAZeroIntervalGoesOnToItsSaveAsADailyOneDoes()
        {
            // This test and the next one use InventoryTests.NoServer rather than this class's
            // connection string.
            blJournalVoucher bl = new blJournalVoucher(InventoryTests.NoServer, Def(), new ReturnTypes());
            Header(bl.dsInvoice);
            Line(bl.dsInvoice, 10, "Rent", 100, 0);
            Line(bl.dsInvoice, 11, "Bank", 0, 100);
            string error = "";

            // Without a database the first save stops; each basis must get that far.
            Exception daily = Record.Exception(() => bl.blGenerateMultipleVoucher(DateTime.Today, DateTime.Today.AddMonths(3), 'D', 0, 100, 100, 1, ref error));
            Exception monthly = Record.Exception(() => bl.blGenerateMultipleVoucher(DateTime.Today, DateTime.Today.AddMonths(3), 'M', 0, 100, 100, 1, ref error));

            // Equal exception type and message show that the monthly basis with interval 0 reached
            // the same failing save as the daily one.
            Assert.Equal((daily.GetType(), daily.Message), (monthly.GetType(), monthly.Message));
        }

        [Fact]
        public void VouchersOfAPeriodAreLoadedIntoTheCallersDatasetThatHeldAnEarlierLoad()
        {
            // As the voucher export loads a series. Nothing listens on port 1 of this machine, so
            // the load stops at its first procedure, once its table is set up in the dataset.
            blJournalVoucher bl = new blJournalVoucher(InventoryTests.NoServer, Def(), new ReturnTypes());
            DataSet ds = new DataSet();
            // One row stands for an earlier load, with PKInvID 7.
            ds.Tables.Add("Voucher_Trn").Columns.Add("PKInvID", typeof(long));
            ds.Tables[0].Rows.Add(7L);
            ds.Tables.Add("Voucher_Dtl");

            Assert.ThrowsAny<Exception>(() => bl.blVoucherMasGetById(ds, DateTime.Today, DateTime.Today, 5, "", true, false));

            // Before the failure, the load drops Voucher_Dtl and empties Voucher_Trn, so the
            // earlier row does not survive.
            Assert.Equal(new[] { "Voucher_Trn" }, ds.Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Empty(ds.Tables["Voucher_Trn"].Rows);
        }

        #endregion

        [Fact]
        public void InterestStatementNeedsASeriesAndDetailRows()
        {
            blInterestCalStatement bl = new blInterestCalStatement(NoServer, Def(), new ReturnTypes());
            DataTable trn = bl.dsInvoice.Tables["IntCalStmTrn"];
            DataRow hdr = trn.NewRow();
            // Series 0 counts as no series, so the first check reports against the header.
            hdr["FKSeriesID"] = 0;
            hdr["EntryDate"] = DateTime.Today;
            trn.Rows.Add(hdr);

            // Validation here is checked on MessageCenter, the area each message belongs to, not
            // on the message text.
            Assert.Equal(new[] { "Header" }, bl.blValidData().Messages.Rows.Cast<DataRow>().Select(r => r["MessageCenter"].ToString()));

            hdr["FKSeriesID"] = 1;
            Assert.Equal(new[] { "Detail" }, bl.blValidData().Messages.Rows.Cast<DataRow>().Select(r => r["MessageCenter"].ToString()));

            // One blank detail row is enough to clear the last message.
            bl.dsInvoice.Tables["IntCalStmDtl"].Rows.Add(bl.dsInvoice.Tables["IntCalStmDtl"].NewRow());
            Assert.Empty(bl.blValidData().Messages.Rows);
        }

        [Fact]
        public void LedgerDisplayRunsTheBalanceAccountByAccount()
        {
            blAccReports bl = new blAccReports(NoServer, Def(), new ReturnTypes());
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add();
            dt.Columns.Add("PKAccountID", typeof(long));
            dt.Columns.Add("Seq", typeof(string));
            dt.Columns.Add("Credit", typeof(decimal));
            dt.Columns.Add("Debit", typeof(decimal));
            dt.Columns.Add("Bal", typeof(decimal));
            dt.Columns.Add("Balancetype", typeof(string));
            // Bal and Balancetype start as null, and blCalculateBalance fills them in place.
            dt.Rows.Add(1L, "1", 100m, 0m);
            dt.Rows.Add(1L, "1", 0m, 250m);
            // A row of Seq 2 shows the balance but does not move it.
            dt.Rows.Add(1L, "2", 999m, 0m);
            dt.Rows.Add(2L, "1", 40m, 0m);

            // For 'V', account 1 runs 100 Cr, then 100 - 250 = 150 Dr. The Seq 2 row repeats 150
            // Dr, and account 2 restarts at 40 Cr.
            bl.blCalculateBalance(ds, 'V', false);
            Assert.Equal(new object[] { 100m, 150m, 150m, 40m }, dt.Rows.Cast<DataRow>().Select(r => r["Bal"]));
            Assert.Equal(new[] { "Cr", "Dr", "Dr", "Cr" }, dt.Rows.Cast<DataRow>().Select(r => r["Balancetype"].ToString()));

            // Any other report type runs one balance through all the rows.
            bl.blCalculateBalance(ds, 'A', false);
            Assert.Equal(110m, dt.Rows[3]["Bal"]);
            Assert.Equal("Dr", dt.Rows[3]["Balancetype"]);
        }

        [Fact]
        public void PaymentGatewayIsRefusedWithoutARegisteredPassword()
        {
            SystemDef def = Def();
            // A password is set, but it is not a registered one.
            def.PaytmPWD = "any";
            blPaytm bl = new blPaytm(NoServer, def, new ReturnTypes());

            Assert.False(bl.ValidPWD);
            // While ValidPWD is false, no QR result is produced.
            Assert.Null(bl.blGetQR("ORD1", 10, "20260101120000"));
        }

        [Fact]
        public void PaymentLineFullyAdjustedAgainstItsBillsIsAcceptedAndOverAdjustedIsNot()
        {
            blPaymentVoucher bl = new blPaymentVoucher(NoServer, Def(), new ReturnTypes());
            Header(bl.dsInvoice);
            drVoucherDtl line = Line(bl.dsInvoice, 10, "Party", 0, 100);
            Line(bl.dsInvoice, 11, "Bank", 100, 0);
            drDetail last = null;
            // The two bills, 60 and 40, together cover the 100 credit line.
            foreach (decimal paid in new[] { 60m, 40m })
            {
                last = bl.dsInvoice.Detail.GetNewRow();
                last.SrNo = line.SrNo;
                last.FKInvoiceID = 5;
                last.ModeForm = 0;
                last["PayRcptAmt"] = paid;
                last["CrDr"] = 1;
                bl.dsInvoice.Detail.AddRow(last);
            }

            // The bills take up the whole line: the balance is 0.
            Assert.Empty(Errors(bl.blValidData()));

            // Bills of 120 against a line of 100 leave -20.
            last["PayRcptAmt"] = 60m;
            // The over-adjustment is the only message reported.
            Assert.Equal(new[] { GlobalError.GetMessage("AdvNtAllowAdj") }, Errors(bl.blValidData()));
        }
    }
}
