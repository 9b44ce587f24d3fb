/*
 * Defines a one-table set, VATSum, of rows with an entry date, amounts, a month count and a period
 * from DateFrom to DateUpto. drVATSum reads its three dates as DateTime? and its Description
 * through Get<object>, unlike the other row classes.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsInputVAT : BrironexDataSet
    {
        public dsInputVAT()
        {
            this.DataSetName = "dsInputVAT";
            this.Tables.Add(new dtVATSum());
        }

        public dtVATSum VATSum => (dtVATSum)this.Tables["VATSum"];
    }

    public class dtVATSum : BrironexDataTable<drVATSum>
    {
        public dtVATSum() : this("VATSum") { }

        public dtVATSum(string tableName) : base(tableName)
        {
            AddColumn("EntryDate", typeof(DateTime));
            AddColumn("Type", typeof(string));
            AddColumn("Description", typeof(string));
            AddColumn("TotalAmt", typeof(decimal));
            // Months is an int, and TotalAmt and MonthlyAmt are decimals. This class only declares
            // them and computes nothing between them.
            AddColumn("Months", typeof(int));
            AddColumn("MonthlyAmt", typeof(decimal));
            AddColumn("DateFrom", typeof(DateTime));
            AddColumn("DateUpto", typeof(DateTime));
            AddColumn("PKID", typeof(long));
        }
    }

    public class drVATSum : BrironexDataRow
    {
        public drVATSum(DataRowBuilder builder) : base(builder) { }

        /// <summary>An empty date reads as null.</summary>
        public DateTime? EntryDate { get => Get<DateTime?>("EntryDate"); set => Set("EntryDate", value); }

        /// <summary>
        /// Description below reads with Get&lt;object&gt; and an as cast, which gives null for any
        /// non-string value such as DBNull.Value. Type uses Get&lt;string&gt; instead, so it gets
        /// no such conversion here.
        /// </summary>
        public string Type { get => Get<string>("Type"); set => Set("Type", value); }

        /// <summary>An empty description reads as null.</summary>
        public string Description { get => Get<object>("Description") as string; set => Set("Description", value); }

        public decimal TotalAmt { get => Get<decimal>("TotalAmt"); set => Set("TotalAmt", value); }

        public int Months { get => Get<int>("Months"); set => Set("Months", value); }

        public decimal MonthlyAmt { get => Get<decimal>("MonthlyAmt"); set => Set("MonthlyAmt", value); }

        /// <summary>
        /// Same nullable read as EntryDate, so a row can carry a DateFrom without a DateUpto or the
        /// reverse.
        /// </summary>
        public DateTime? DateFrom { get => Get<DateTime?>("DateFrom"); set => Set("DateFrom", value); }

        public DateTime? DateUpto { get => Get<DateTime?>("DateUpto"); set => Set("DateUpto", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }
    }
}
