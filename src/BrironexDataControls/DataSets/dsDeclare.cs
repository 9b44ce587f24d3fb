/*
 * Holds declaration forms in two tables. Declare_Mas has one row per form, with its number,
 * receipt and issue dates, a date span, a one-character status and the customer or vendor key.
 * Declare_Dtl declares only a Checked flag. The set's properties find each table by the name its
 * parameterless constructor gives it. drDeclareMas exposes every Declare_Mas column as a property,
 * and all four dates come back typed as object.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Declaration forms: the forms received (a range of numbers) and issued (Declare_Mas), and the bills an issued form covers (Declare_Dtl).</summary>
    public class dsDeclare : BrironexDataSet
    {
        public dsDeclare()
        {
            this.DataSetName = "dsDeclare";
            this.Tables.Add(new dtDeclareMas());
            this.Tables.Add(new dtDeclareDtl());
        }

        public dtDeclareMas Declare_Mas => (dtDeclareMas)this.Tables["Declare_Mas"];

        public dtDeclareDtl Declare_Dtl => (dtDeclareDtl)this.Tables["Declare_Dtl"];
    }

    public class dtDeclareMas : BrironexDataTable<drDeclareMas>
    {
        public dtDeclareMas() : this("Declare_Mas") { }

        public dtDeclareMas(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("FormType", typeof(string));
            AddColumn("FormNo", typeof(string));
            AddColumn("To", typeof(string));
            AddColumn("ReceiptDate", typeof(DateTime));
            AddColumn("IssueDate", typeof(DateTime));
            // Status is a single char, and drDeclareMas.Status returns it as char.
            AddColumn("Status", typeof(char));
            AddColumn("Type", typeof(string));
            AddColumn("FromDate", typeof(DateTime));
            AddColumn("ToDate", typeof(DateTime));
            // Both a customer key and a vendor key are columns here, so one layout serves a form
            // for either kind of party.
            AddColumn("FKCustomerID", typeof(long));
            AddColumn("FKVendorID", typeof(long));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drDeclareMas : BrironexDataRow
    {
        public drDeclareMas(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string FormType { get => Get<string>("FormType"); set => Set("FormType", value); }

        public string FormNo { get => Get<string>("FormNo"); set => Set("FormNo", value); }

        public string To { get => Get<string>("To"); set => Set("To", value); }

        /// <summary>
        /// The four date properties return object rather than DateTime, so callers cast them.
        /// Status and the keys come back already typed.
        /// </summary>
        public object ReceiptDate { get => Get<object>("ReceiptDate"); set => Set("ReceiptDate", value); }

        public object IssueDate { get => Get<object>("IssueDate"); set => Set("IssueDate", value); }

        public char Status { get => Get<char>("Status"); set => Set("Status", value); }

        public string Type { get => Get<string>("Type"); set => Set("Type", value); }

        public object FromDate { get => Get<object>("FromDate"); set => Set("FromDate", value); }

        public object ToDate { get => Get<object>("ToDate"); set => Set("ToDate", value); }

        public long FKCustomerID { get => Get<long>("FKCustomerID"); set => Set("FKCustomerID", value); }

        public long FKVendorID { get => Get<long>("FKVendorID"); set => Set("FKVendorID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }
    }

    public class dtDeclareDtl : BrironexDataTable<drDeclareDtl>
    {
        public dtDeclareDtl() : this("Declare_Dtl") { }

        public dtDeclareDtl(string tableName) : base(tableName)
        {
            // Checked is the only column declared here. drDeclareDtl adds no properties over the
            // base row.
            AddColumn("Checked", typeof(bool));
        }
    }

    public class drDeclareDtl : BrironexDataRow
    {
        public drDeclareDtl(DataRowBuilder builder) : base(builder) { }
    }
}
