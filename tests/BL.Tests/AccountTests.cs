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

        private static SystemDef Def()
        {
            SystemDef def = new SystemDef();
            // Entry dates tomorrow lie in the year but after today: a warning, no lock look-up.
            def.CurrFRDate = DateTime.Today.AddMonths(-6);
            def.CurrTODate = DateTime.Today.AddMonths(6);
            def.AmountRoundOfFactor = 2;
            // Lines in these groups need a party; the lines of these tests are in none of them.
            def.SundryCreditors = 901;
            def.SundryDebtors = 902;
            General.objSystemDef = def;
            return def;
        }

        private static string[] Errors(dsMessage ds)
        {
            return ds.Messages.Rows.Cast<DataRow>().Select(r => r["Message"].ToString()).ToArray();
        }

        private static drTransaction Header(dsPurchase ds)
        {
            drTransaction tr = ds.Transaction.GetNewRow();
            tr.FKSeriesID = 1;
            tr.EntryDate = DateTime.Today.AddDays(1);
            tr.DraftMode = true;
            ds.Transaction.AddRow(tr);
            return tr;
        }

        private static drVoucherDtl Line(dsPurchase ds, long account, string name, decimal debit, decimal credit)
        {
            drVoucherDtl dr = ds.VoucherDtl.GetNewRow();
            dr.FKAccountID = account;
            dr.Account = name;
            dr.FKLocationID = 1;
            dr.Debit = debit;
            dr.Credit = credit;
            dr.VoucherAmt = credit - debit;
            dr.SrNo = ds.VoucherDtl.Count + 1;
            dr.ModeForm = 0;
            ds.VoucherDtl.AddRow(dr);
            return dr;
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
            dt.Rows.Add(1L, "1", 100m, 0m);
            dt.Rows.Add(1L, "1", 0m, 250m);
            // A row of Seq 2 shows the balance but does not move it.
            dt.Rows.Add(1L, "2", 999m, 0m);
            dt.Rows.Add(2L, "1", 40m, 0m);

            bl.blCalculateBalance(ds, 'V', false);
            Assert.Equal(new object[] { 100m, 150m, 150m, 40m }, dt.Rows.Cast<DataRow>().Select(r => r["Bal"]));
            Assert.Equal(new[] { "Cr", "Dr", "Dr", "Cr" }, dt.Rows.Cast<DataRow>().Select(r => r["Balancetype"].ToString()));

            // Any other report type runs one balance through all the rows.
            bl.blCalculateBalance(ds, 'A', false);
            Assert.Equal(110m, dt.Rows[3]["Bal"]);
            Assert.Equal("Dr", dt.Rows[3]["Balancetype"]);
        }
    }
}
