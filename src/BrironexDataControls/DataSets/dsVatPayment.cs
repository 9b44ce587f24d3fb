/*
 * Defines a typed DataSet with one VAT payment detail table. The table is added under its default
 * name VATPayment_Dtl and found again by that name through the accessor property. Row properties
 * map each column by name through Get and Set.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsVatPayment : BrironexDataSet
    {
        public dsVatPayment()
        {
            this.DataSetName = "dsVatPayment";
            this.Tables.Add(new dtVATPaymentDtl());
        }

        /// <summary>
        /// Casts the table looked up by name; this returns null if the set has no table of that
        /// name.
        /// </summary>
        public dtVATPaymentDtl VATPayment_Dtl => (dtVATPaymentDtl)this.Tables["VATPayment_Dtl"];
    }

    public class dtVATPaymentDtl : BrironexDataTable<drVATPaymentDtl>
    {
        public dtVATPaymentDtl() : this("VATPayment_Dtl") { }

        public dtVATPaymentDtl(string tableName) : base(tableName)
        {
            AddColumn("ChallanNo", typeof(string));
            AddColumn("DepositAmt", typeof(decimal));
            AddColumn("TaxPeriodFromDate", typeof(DateTime));
            AddColumn("TaxPeriodToDate", typeof(DateTime));
            AddColumn("TaxDue", typeof(decimal));
            AddColumn("PKID", typeof(long));
        }
    }

    public class drVATPaymentDtl : BrironexDataRow
    {
        public drVATPaymentDtl(DataRowBuilder builder) : base(builder) { }

        public string ChallanNo { get => Get<string>("ChallanNo"); set => Set("ChallanNo", value); }

        public decimal DepositAmt { get => Get<decimal>("DepositAmt"); set => Set("DepositAmt", value); }

        /// <summary>An empty date reads as null.</summary>
        public DateTime? TaxPeriodFromDate { get => Get<DateTime?>("TaxPeriodFromDate"); set => Set("TaxPeriodFromDate", value); }

        /// <summary>
        /// Read as nullable like the From date, so the end of the tax period can be left unset.
        /// </summary>
        public DateTime? TaxPeriodToDate { get => Get<DateTime?>("TaxPeriodToDate"); set => Set("TaxPeriodToDate", value); }

        public decimal TaxDue { get => Get<decimal>("TaxDue"); set => Set("TaxDue", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }
    }
}
