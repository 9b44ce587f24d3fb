/*
 * Defines the column schemas of the two typed tables used by dsIntCalStm. The detail table holds
 * per-entry rows with dates, amounts, rate, days, balance, product and interest. The header table
 * holds the account, rate, date range and totals. Each constructor only adds typed columns, so
 * rows come from whatever code fills the tables.
 */
namespace BL
{
    using System;

    internal class dtIntCalStmDtl : BrironexDataControls.BrironexDataTable
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtIntCalStmDtl()
        {
            this.Columns.Add("FKID", typeof(System.Int64));
            this.Columns.Add("FKSeriesID", typeof(System.Int64));
            this.Columns.Add("SrNo", typeof(System.Int32));
            this.Columns.Add("RowNo", typeof(System.Int32));
            // EntryNo is text here but Int64 in dtIntCalStmTrn, so values moved between the two
            // tables need converting.
            this.Columns.Add("EntryNo", typeof(System.String));
            this.Columns.Add("RefNo", typeof(System.String));
            this.Columns.Add("EntryDate", typeof(System.DateTime));
            this.Columns.Add("EffDate", typeof(System.DateTime));
            this.Columns.Add("RefDate", typeof(System.DateTime));
            this.Columns.Add("VoucherAmt", typeof(System.Decimal));
            this.Columns.Add("EffAmt", typeof(System.Decimal));
            this.Columns.Add("VoucherNarration", typeof(System.String));
            this.Columns.Add("InterestRate", typeof(System.Decimal));
            this.Columns.Add("NoOfDays", typeof(System.Int32));
            this.Columns.Add("Balance", typeof(System.Decimal));
            this.Columns.Add("Product", typeof(System.Decimal));
            this.Columns.Add("Interest", typeof(System.Decimal));
            this.Columns.Add("ModeForm", typeof(System.Int32));
            // The three Actual columns sit beside NoOfDays, Balance and EffAmt and share their
            // types, Int32 and Decimal.
            this.Columns.Add("ActualNoOfDays", typeof(System.Int32));
            this.Columns.Add("ActualBalance", typeof(System.Decimal));
            this.Columns.Add("ActualEffAmt", typeof(System.Decimal));
        }
    }

    internal class dtIntCalStmTrn : BrironexDataControls.BrironexDataTable
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtIntCalStmTrn()
        {
            // The header holds PKID and FKSeriesID, while the detail table holds FKID and
            // FKSeriesID columns of the same Int64 type.
            this.Columns.Add("PKID", typeof(System.Int64));
            this.Columns.Add("FKSeriesID", typeof(System.Int64));
            this.Columns.Add("Series", typeof(System.String));
            this.Columns.Add("EntryNo", typeof(System.Int64));
            this.Columns.Add("Basisof", typeof(System.String));
            this.Columns.Add("EntryDate", typeof(System.DateTime));
            this.Columns.Add("FKAccountID", typeof(System.Int64));
            this.Columns.Add("InterestOn", typeof(System.String));
            this.Columns.Add("Rate", typeof(System.Decimal));
            this.Columns.Add("FromDate", typeof(System.DateTime));
            this.Columns.Add("ToDate", typeof(System.DateTime));
            this.Columns.Add("TotalProduct", typeof(System.Decimal));
            this.Columns.Add("TotalInterest", typeof(System.Decimal));
            this.Columns.Add("FKUserID", typeof(System.Int64));
            this.Columns.Add("DATE_MODIFIED", typeof(System.DateTime));
            this.Columns.Add("Alias", typeof(System.String));
            this.Columns.Add("Station", typeof(System.String));
            this.Columns.Add("FKLocationID", typeof(System.Int64));
            this.Columns.Add("Account", typeof(System.String));
        }
    }
}
