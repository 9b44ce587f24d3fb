/*
 * Checks two invoice calculations of the transaction logic on in-memory datasets: the add/less
 * total taken from billing heads, and the tax summary that groups invoice lines. Each test fills a
 * header and child rows through the two private helpers, calls one method, then reads back either
 * the header or the TaxDetail table the call filled. The tax test also assigns the shared static
 * tax list that the tax lookup reads.
 */
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    public class DataControlsTests
    {
        [Fact]
        public void AddLessAmountSumsTheBillingHeadsThatAreNotDeleted()
        {
            // The test passes with an empty connection string, so blSetAddlessAmount needs no
            // database here.
            Main.blTran tran = new Main.blTran("", new SystemDef(), new ReturnTypes());
            dsPurchase invoice = new dsPurchase();
            drTransaction header = invoice.Transaction.GetNewRow();
            header.CashAmt = 1000;
            header.Rebate = 20;
            header.Interest = 50;
            invoice.Transaction.AddRow(header);
            AddBillingHead(invoice, 30, 0);
            AddBillingHead(invoice, 45, 1);
            AddBillingHead(invoice, 500, 2);

            tran.blSetAddlessAmount(invoice);

            // The deleted head (ModeForm 2) is left out; unset amounts count as 0.
            Assert.Equal(75, invoice.Transaction[0].AddLessAmt);
            // TotalAmt adds cash, rebate and the add/less amount and subtracts interest: 1000 + 20
            // + 75 - 50 = 1045.
            Assert.Equal(1000 + 20 + 75 - 50, invoice.Transaction[0].TotalAmt);
            // The call wrote new amounts to the header, yet the header must end Unchanged, so
            // those changes have to be accepted after they are written.
            Assert.Equal(DataRowState.Unchanged, invoice.Transaction[0].RowState);
        }

        [Fact]
        public void TaxSummaryMergesLinesOfOneTaxMethodAndPostingAccounts()
        {
            // The expected sums below are whole numbers, so a rounding factor of 2 leaves them as
            // they are.
            SystemDef def = new SystemDef { AmountRoundOfFactor = 2 };
            Main.blTran tran = new Main.blTran("", def, new ReturnTypes());
            // The tax list is already loaded, so FindTaxRow reads it instead of the database.
            dsTaxMaster taxes = new dsTaxMaster();
            drTaxMaster tax = taxes.Tax_Mas.GetNewRow();
            tax["PKTaxID"] = 5L;
            tax.FKSPPostAccID = 100;
            tax.FKTPostAccID = 200;
            taxes.Tax_Mas.AddRow(tax);
            // Rows.Find needs a primary key, so PKTaxID is made the key before tax 5 is looked up.
            taxes.Tax_Mas.PrimaryKey = new DataColumn[] { taxes.Tax_Mas.Columns["PKTaxID"] };
            // gbldsTax is static and stays set for any later test in the same process.
            General.gbldsTax = taxes;

            drTransaction header = tran.dsInvoice.Transaction.GetNewRow();
            header.DocType = 'S';
            tran.dsInvoice.Transaction.AddRow(header);
            AddLine(tran.dsInvoice, 'T', 100, 12, 0);
            AddLine(tran.dsInvoice, 'T', 50, 6, 0);
            AddLine(tran.dsInvoice, 'N', 40, 0, 0);
            AddLine(tran.dsInvoice, 'T', 1000, 120, 2);

            tran.blGetTaxDetail(false);

            // 'N' lines post their tax to the purchase account, so they key a row of their own;
            // the deleted line (ModeForm 2) is left out.
            Assert.Equal(2, tran.dsInvoice.TaxDetail.Count);
            // The key is the tax ID and the calc method followed by seven long values. For 'T'
            // lines these are 100 and then six 200s, the two posting accounts of tax 5. Traced:
            // PostingAmt 100 + 50 = 150, TaxAmt 12 + 6 = 18, TotalAmt 150 + 18 = 168, and the
            // deleted 1000 line adds nothing.
            drTaxDetail taxed = tran.dsInvoice.TaxDetail.Find(new object[] { 5L, 'T', 100L, 200L, 200L, 200L, 200L, 200L, 200L });
            Assert.Equal(150, taxed.PostingAmt);
            Assert.Equal(150, taxed.InvPostingAmt);
            Assert.Equal(18, taxed.TaxAmt);
            Assert.Equal(168, taxed.TotalAmt);
            drTaxDetail untaxed = tran.dsInvoice.TaxDetail.Find(new object[] { 5L, 'N', 100L, 100L, 100L, 100L, 100L, 100L, 100L });
            Assert.Equal(40, untaxed.PostingAmt);
        }

        private static void AddLine(dsPurchase invoice, char calcMethod, decimal totalAftDisc, decimal taxAmt, int modeForm)
        {
            drDetail line = invoice.Detail.GetNewRow();
            // Every line points at tax 5, the only row in the tax list.
            line.FKTaxID = 5;
            line.TaxCalcMethod = calcMethod;
            line.TotalAftDisc = totalAftDisc;
            line.TaxAmt = taxAmt;
            line.ModeForm = modeForm;
            invoice.Detail.AddRow(line);
        }

        private static void AddBillingHead(dsPurchase invoice, decimal finalAmt, int modeForm)
        {
            drBillingHead head = invoice.BillingHeadDtl.GetNewRow();
            head["FinalAmt"] = finalAmt;
            head["ModeForm"] = modeForm;
            invoice.BillingHeadDtl.AddRow(head);
        }
    }
}
