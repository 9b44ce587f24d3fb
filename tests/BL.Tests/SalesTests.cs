/*
 * Tests that create sales and receivable objects the way their screens do, fill their typed
 * DataSets directly, and check validation messages, fields the objects fill in, and rows they
 * build before saving. The connection reaches no server, so each test stops at or before the point
 * where data would be sent. Helpers read message texts, build a cash receipt whose financial year
 * spans 2000 to 2099 so dates near today fall inside it, and add pending bill rows. Messages are
 * compared in order, either by their text code or by their MessageCenter area.
 */
using System;
using System.Data;
using System.Linq;
using BL.Receivable;
using BL.Sale;
using BrironexDataControls.DataSets;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    /// <summary>Sales and receivables, created as their screens create them (no server behind the connection).</summary>
    public class SalesTests
    {
        /// <summary>
        /// Port 1 with a one-second timeout, so a save that opens the connection fails fast.
        /// </summary>
        const string NoServer = "Server=localhost,1;Database=ERP;User ID=erp;Password=erp;Connect Timeout=1;TrustServerCertificate=true";

        /// <summary>
        /// Reads the Message of each row, in the order the object added them.
        /// </summary>
        static string[] Texts(dtMessage messages) => messages.Rows.Cast<drMessage>().Select(m => m.Message).ToArray();

        // A receipt dated within the year, with one cash row for account 5 not yet added to it.
        static blReceiptEntry CashReceipt(out drTransaction paid)
        {
            // The year runs from 2000 to 2099, so an entry date ten days ahead is still inside it.
            SystemDef def = new SystemDef { CurrFRDate = new DateTime(2000, 4, 1), CurrTODate = new DateTime(2099, 3, 31) };
            blReceiptEntry receipt = new blReceiptEntry(NoServer, def, new ReturnTypes());
            drTransaction tran = receipt.dsInvoice.Transaction.GetNewRow();
            tran.FKSeriesID = 1;
            tran.EntryDate = DateTime.Now.Date.AddDays(10);
            receipt.dsInvoice.Transaction.AddRow(tran);
            // The row is returned without being added, so the caller can set its amount or names
            // before AddRow.
            paid = receipt.dsInvoice.ReceiptEntry.GetNewRow();
            paid.FKPostAccID = 5;
            paid.FKSeriesID = 1;
            paid.Cash = true;
            return receipt;
        }

        /// <summary>
        /// Builds one pending bill and adds it to the table.
        /// </summary>
        static drPendingBills Bill(dsPendingBills ds, long party, long location, long series, decimal due, object invDate, string invNo)
        {
            drPendingBills dr = ds.PendingBills.GetNewRow();
            dr.FKPartyID = party;
            dr.FKLocationID = location;
            dr.FKInvSrID = series;
            dr.DueAmt = due;
            dr.InvDate = invDate;
            dr.InvNo = invNo;
            ds.PendingBills.AddRow(dr);
            return dr;
        }

        [Fact]
        public void PendingBillLeavesBlankLinesOutAndFillsDueDateAndOnAccount()
        {
            blPendingBill bills = new blPendingBill(NoServer, new SystemDef(), new ReturnTypes());
            // The row has all zero ids and amount, no date and no number, which makes it blank.
            drPendingBills blank = Bill(bills.dsPendingBills, 0, 0, 0, 0m, DBNull.Value, "");
            drPendingBills bill = Bill(bills.dsPendingBills, 7, 1, 3, 500m, new DateTime(2026, 4, 1), "");

            dsMessage messages = bills.blValidData();

            Assert.Empty(Texts(messages.Messages));
            // The blank row gets ModeForm 2 and raises no message, so it is left out instead of
            // being refused.
            Assert.Equal(2, blank.ModeForm);
            Assert.Equal(new DateTime(2026, 4, 1), bill.DueDate);
            // The empty DueDate is filled from InvDate, and the empty invoice number becomes "On
            // A/c".
            Assert.Equal("On A/c", bill.InvNo);
        }

        [Fact]
        public void PendingBillsOfCustomersAndVendorsNameWhatIsMissing()
        {
            blPendingBill customer = new blPendingBill(NoServer, new SystemDef(), new ReturnTypes());
            blPendingPurBill vendor = new blPendingPurBill(NoServer, new SystemDef(), new ReturnTypes());
            // The invoice number keeps each row from being blank, so every missing field is
            // reported. The messages differ only in the first, SelCust or SelVend.
            Bill(customer.dsPendingBills, 0, 0, 0, 0m, DBNull.Value, "INV-1");
            Bill(vendor.dsPendingBills, 0, 0, 0, 0m, DBNull.Value, "INV-1");

            Assert.Equal(new[] { "SelCust", "FilLoc", "FilEntDt", "FilDueAmt", "SelTrn" }, Texts(customer.blValidData().Messages));
            Assert.Equal(new[] { "SelVend", "FilLoc", "FilEntDt", "FilDueAmt", "SelTrn" }, Texts(vendor.blValidData().Messages));

            // With no bill at all, only the customer side refuses to save.
            customer.dsPendingBills.Clear();
            vendor.dsPendingBills.Clear();
            Assert.Equal(new[] { "NoDataSave" }, Texts(customer.blValidData().Messages));
            Assert.Empty(Texts(vendor.blValidData().Messages));
        }

        [Fact]
        public void ChequeBookNeedsABankAndAChequeNumber()
        {
            blChequeBook book = new blChequeBook(NoServer, new SystemDef(), new ReturnTypes());
            drChequeBook dr = book.dsChequeBook.ChequeBook.GetNewRow();
            // "0" counts as no cheque number, so both the bank and the number are reported.
            dr.ChequeNo = "0";
            book.dsChequeBook.ChequeBook.AddRow(dr);

            dsMessage messages = book.blValidData();

            Assert.Equal(new[] { "Bank", "Cheque Number" }, messages.Messages.Rows.Cast<drMessage>().Select(m => m.MessageCenter).ToArray());
        }

        [Fact]
        public void NewChequeBookIsOneRowACheque()
        {
            SystemDef def = new SystemDef { UserID = 5 };
            blChequeBook book = new blChequeBook(NoServer, def, new ReturnTypes());
            drChequeBook dr = book.dsChequeBook.ChequeBook.GetNewRow();
            dr.FKBankID = 4;
            dr.FKAccountID = 9;
            dr.ChequeAmount = 250m;
            dr.ChequeNo = "CHQ100";
            // From CHQ100 to 103, the numeric tail is counted up and the prefix kept, which gives
            // four rows.
            dr.EndTo = "103";
            book.dsChequeBook.ChequeBook.AddRow(dr);
            string error = "";

            // The rows are built before the save, which has no server to reach.
            Assert.ThrowsAny<Exception>(() => book.blSaveData(ref error));

            drChequeBook[] rows = book.dsChequeBook.ChequeBook.Rows.Cast<drChequeBook>().ToArray();
            Assert.Equal(new[] { "CHQ100", "CHQ101", "CHQ102", "CHQ103" }, rows.Select(r => r.ChequeNo).ToArray());
            // Each row copies the bank, account and amount of the entered row, and takes FKUserID
            // from SystemDef.UserID, which is 5 here.
            Assert.All(rows, r => Assert.Equal((4L, 9L, 250m, 5L), (r.FKBankID, r.FKAccountID, r.ChequeAmount, r.FKUserID)));
        }

        [Fact]
        public void NewChequeBookEndingBeforeItsFirstChequeIsRefused()
        {
            blChequeBook book = new blChequeBook(NoServer, new SystemDef(), new ReturnTypes());
            drChequeBook dr = book.dsChequeBook.ChequeBook.GetNewRow();
            dr.FKBankID = 4;
            dr.ChequeNo = "CHQ105";
            // The end number 100 is below the 105 of CHQ105, so the row is refused under "End
            // Number".
            dr.EndTo = "100";
            book.dsChequeBook.ChequeBook.AddRow(dr);

            dsMessage messages = book.blValidData();

            Assert.Equal(new[] { "End Number" }, messages.Messages.Rows.Cast<drMessage>().Select(m => m.MessageCenter).ToArray());
        }

        [Fact]
        public void ReceiptRowGivenItsAccountAfterAValidationIsCheckedAgain()
        {
            blReceiptEntry receipt = CashReceipt(out drTransaction paid);
            paid.CashAmt = 100m;
            // The first row has an amount. The second has no posting account, so the first check
            // skips it.
            receipt.dsInvoice.ReceiptEntry.AddRow(paid);
            drTransaction later = receipt.dsInvoice.ReceiptEntry.GetNewRow();
            later.FKSeriesID = 1;
            later.Cash = true;
            receipt.dsInvoice.ReceiptEntry.AddRow(later);

            Assert.Empty(Texts(receipt.blValidData().Messages));

            // The account is filled in after the first check; the row's zero amount is then refused.
            later.FKPostAccID = 6;
            Assert.Equal(new[] { "Detail" }, receipt.blValidData().Messages.Rows.Cast<drMessage>().Select(m => m.MessageCenter).ToArray());
        }

        [Fact]
        public void ChequeDepositLeavesOutUnselectedChequesAndRefusesADateBeforeTheReceipt()
        {
            SystemDef def = new SystemDef { CurrFRDate = new DateTime(2000, 4, 1), CurrTODate = new DateTime(2099, 3, 31) };
            blChequeDeposit deposit = new blChequeDeposit(NoServer, def, new ReturnTypes());
            drTransaction tran = deposit.dsInvoice.Transaction.GetNewRow();
            tran.EntryDate = DateTime.Now.Date.AddDays(10);
            deposit.dsInvoice.Transaction.AddRow(tran);
            drDetail unselected = deposit.dsInvoice.Detail.GetNewRow();
            // Account 0 means the cheque is not selected.
            unselected["FKAccountID"] = 0L;
            deposit.dsInvoice.Detail.AddRow(unselected);
            drDetail cheque = deposit.dsInvoice.Detail.GetNewRow();
            cheque["FKAccountID"] = 5L;
            // The cheque date is one day after the deposit's entry date, which gives
            // DpDtNtLessRcptDt.
            cheque.InvoiceDate = tran.EntryDate.AddDays(1);
            deposit.dsInvoice.Detail.AddRow(cheque);

            dsMessage messages = deposit.blValidData();

            Assert.Equal(2, unselected.ModeForm);
            // DepBankAcc and RecSeries come from the header, which has neither a deposit bank
            // account nor a series.
            Assert.Equal(new[] { "DepBankAcc", "RecSeries", "DpDtNtLessRcptDt" }, Texts(messages.Messages));
            // A date after today is only a warning.
            Assert.Equal(new[] { "DtGrToday" }, Texts(messages.Warnings));

            cheque["FKAccountID"] = 0L;
            // With no cheque left that has an account, the deposit asks for at least one.
            Assert.Contains("SelOneChk", Texts(deposit.blValidData().Messages));
        }

        [Fact]
        public void SalesInvoiceWithAChargedLineAtNoRateIsNotSaved()
        {
            blSalesInvoice invoice = new blSalesInvoice(NoServer, new SystemDef(), new ReturnTypes());
            invoice.dsInvoice.Transaction.AddRow(invoice.dsInvoice.Transaction.GetNewRow());
            drDetail line = invoice.dsInvoice.Detail.GetNewRow();
            line.Qty = 2m;
            // A quantity with a zero rate is a charged line at no rate.
            line.Rate = 0m;
            invoice.dsInvoice.Detail.AddRow(line);
            string error = "";

            // The save returns 0 and puts the code in error, and it does so before any connection
            // is opened.
            Assert.Equal(0, invoice.blSaveData(false, false, ref error));
            Assert.Equal("ZeroRate", error);
        }

        [Fact]
        public void NewSalesInvoiceTaxesALineByThePartysGSTINElseByItsState()
        {
            blSalesInvoice invoice = new blSalesInvoice(NoServer, new SystemDef(), new ReturnTypes());
            // A new document only clears the DataSets; the header row is the screen's.
            invoice.blGetData(0, 0, General.FormMode.Add);
            drTransaction head = invoice.dsInvoice.Transaction.GetNewRow();
            head.BranchGSTIN = "27AAAAA0000A1Z5";
            head.StateCodeLoc = "27";
            invoice.dsInvoice.Transaction.AddRow(head);
            // The party chosen: unregistered (no GSTIN), in another state.
            head.FKPartyID = 7;
            head.StateCode = "29";
            DataTable products = new DataTable();
            foreach (string column in new[] { "FKSaleTaxID", "SalesTax", "FKSalesTaxIDWithoutCForm", "SalesTaxWithoutCForm" })
                products.Columns.Add(column, typeof(object));
            // The product carries two taxes: id 5 "GST 12" and, without C form, id 12 "IGST 12".
            DataRow product = products.Rows.Add(5L, "GST 12", 12L, "IGST 12");
            drDetail line = invoice.dsInvoice.Detail.GetNewRow();
            invoice.dsInvoice.Detail.AddRow(line);

            // With no party GSTIN, the party state "29" differs from the branch state "27", so the
            // without-C-form tax is chosen.
            invoice.SetTaxID(line, 'S', invoice.dsInvoice, "SINV", product);
            Assert.Equal((12L, "IGST 12"), (line.FKTaxID, (string)line["TaxCode"]));

            // A registered party: its GSTIN, here of the branch's state, decides over the state code.
            head["PartyGSTNo"] = "27BBBBB1111B1Z6";
            // The state code "29" is still set on the header, but the GSTIN decides, so tax 5 is
            // chosen.
            invoice.SetTaxID(line, 'S', invoice.dsInvoice, "SINV", product);
            Assert.Equal((5L, "GST 12"), (line.FKTaxID, (string)line["TaxCode"]));
        }

        [Fact]
        public void ReceiptBalanceIsWhatWasPaidLessWhatTheBillsTakeUp()
        {
            blReceipts receipt = new blReceipts(NoServer, new SystemDef(), new ReturnTypes());
            drTransaction tran = receipt.dsInvoice.Transaction.GetNewRow();
            tran.CashAmt = 1000m;
            receipt.dsInvoice.Transaction.AddRow(tran);
            foreach (decimal paid in new[] { 400m, 500m })
            {
                drDetail bill = receipt.dsInvoice.Detail.GetNewRow();
                bill.PayRcptAmt = paid;
                bill.Interest = 0m;
                // Only the 500 bill carries a rebate, of 50.
                bill.Rebate = paid == 500m ? 50m : 0m;
                receipt.dsInvoice.Detail.AddRow(bill);
            }
            drDetail dropped = receipt.dsInvoice.Detail.GetNewRow();
            dropped.PayRcptAmt = 300m;
            dropped.ModeForm = 2;
            receipt.dsInvoice.Detail.AddRow(dropped);

            // 1000 paid + 50 rebate - (900 settled + 50 rebate); the dropped line counts for nothing.
            Assert.Equal(100m, receipt.blCalculateBalanceAmount(receipt.dsInvoice));
            // Rebate is the sum over the active lines, and TotalAmt is the cash paid. The 300 on
            // the dropped line is in neither.
            Assert.Equal((50m, 1000m), (tran.Rebate, tran.TotalAmt));
        }

        [Fact]
        public void TCSDebitNotesNeedTheTCSRegistration()
        {
            blCreateTCSDebitNote notes = new blCreateTCSDebitNote(NoServer, new SystemDef { TCSPWD = "12345678" }, new ReturnTypes());
            DataSet ds = new DataSet();
            // One table with a Checked column and no rows.
            ds.Tables.Add().Columns.Add("Checked", typeof(bool));

            // Returns the code PassInCorr for the TCSPWD value given.
            Assert.Equal("PassInCorr", notes.blAddTCSDebitNote(ds, 1, DateTime.Today));
        }

        [Fact]
        public void ReceiptEntryChecksOnlyRowsWithAPostingAccountEachByItsMode()
        {
            SystemDef def = new SystemDef { CurrFRDate = new DateTime(2000, 4, 1), CurrTODate = new DateTime(2099, 3, 31) };
            blReceiptEntry entry = new blReceiptEntry(NoServer, def, new ReturnTypes());
            drTransaction head = entry.dsInvoice.Transaction.GetNewRow();
            head.FKSeriesID = 1;
            head.EntryDate = DateTime.Now.Date.AddDays(1);
            entry.dsInvoice.Transaction.AddRow(head);
            // The ReceiptEntry table is reached through the concrete dsReceiptEntry type.
            dsReceiptEntry.ReceiptEntryDataTable rows = ((dsReceiptEntry)entry.dsInvoice).ReceiptEntry;
            drTransaction blank = rows.GetNewRow();
            rows.AddRow(blank);
            drTransaction cash = rows.GetNewRow();
            cash.FKPostAccID = 5;
            cash.FKSeriesID = 1;
            cash.Cash = true;
            rows.AddRow(cash);
            drTransaction cheque = rows.GetNewRow();
            cheque.FKPostAccID = 5;
            cheque.Cheque = true;
            cheque.ChequeAmt = 100m;
            rows.AddRow(cheque);

            dsMessage messages = entry.blValidData();

            // The row with no posting account gets Points set to 2 and adds no message.
            Assert.Equal(2m, blank.Points);
            // Row 2 has no amount; row 3 no series, cheque details or bank, the bank reported once for the header.
            Assert.Equal(new[] { "Detail", "Detail", "Detail", "Header" }, messages.Messages.Rows.Cast<drMessage>().Select(m => m.MessageCenter).ToArray());
            // The second message says which row lacks a series.
            Assert.Equal("SeriesForRowNo", messages.Messages[1].Message);

            // With no row that has a posting account, the entry asks for at least one detail.
            cash.FKPostAccID = cheque.FKPostAccID = 0;
            Assert.Contains("EntOneDtl", Texts(entry.blValidData().Messages));
        }

        [Fact]
        public void DishonouredChequeNeedsItsBankAccountWhereAReturnedOneDoesNot()
        {
            SystemDef def = new SystemDef { CurrFRDate = new DateTime(2000, 4, 1), CurrTODate = new DateTime(2099, 3, 31) };
            // Both entry types share the base blTran and get the same header, dated tomorrow.
            BL.Main.blTran[] entries = { new blChequeDishonoured(NoServer, def, new ReturnTypes()), new blChequeReturn(NoServer, def, new ReturnTypes()) };
            foreach (BL.Main.blTran entry in entries)
            {
                drTransaction head = entry.dsInvoice.Transaction.GetNewRow();
                head.EntryDate = DateTime.Now.Date.AddDays(1);
                entry.dsInvoice.Transaction.AddRow(head);
            }

            // The dishonoured entry adds the SelAcc message before the others. SelAcc and Series
            // are compared as message texts, while ChqNo stays a code.
            Assert.Equal(new[] { GlobalError.GetMessage("SelAcc"), "ChqNo", GlobalError.GetMessage("Series") }, Texts(entries[0].blValidData().Messages));
            Assert.Equal(new[] { "ChqNo", GlobalError.GetMessage("Series") }, Texts(entries[1].blValidData().Messages));
        }

        [Fact]
        public void ReceiptRowNamesWithAnApostropheStayAsTypedThroughRepeatedChecks()
        {
            blReceiptEntry receipt = CashReceipt(out drTransaction paid);
            // Names with apostrophes go through two checks below.
            paid.Party = "D'Souza Traders";
            paid.PostingAccount = "D'Souza A/c";
            paid.BankCheque = "St. Mary's Bank";
            receipt.dsInvoice.ReceiptEntry.AddRow(paid);

            // The row has no amount yet; the user enters it and the receipt is checked again.
            Assert.Equal(new[] { "Detail" }, receipt.blValidData().Messages.Rows.Cast<drMessage>().Select(m => m.MessageCenter).ToArray());
            paid.CashAmt = 100m;
            Assert.Empty(Texts(receipt.blValidData().Messages));

            // The names are unchanged after both checks, with no doubled quotes left in the row.
            Assert.Equal(new[] { "D'Souza Traders", "D'Souza A/c", "St. Mary's Bank" }, new[] { paid.Party, paid.PostingAccount, paid.BankCheque });
        }
    }
}
