/*
 * Extends the purchase DataSet with two more tables, the ward details and the daily notes; each is
 * named by its own default constructor. The base constructor runs first, so its tables are in
 * place before these two are added. The DataSetName set here replaces whatever name the base set.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Hospital admission: the voucher tables with the ward details and the daily notes.</summary>
    public class dsAdmission : dsPurchase
    {
        public dsAdmission()
        {
            this.DataSetName = "dsAdmission";
            // Add throws a DuplicateNameException if the base already holds a table with either of
            // these names.
            this.Tables.Add(new dtAdmissionDtl());
            this.Tables.Add(new dtDailyNotes());
        }

        public dtAdmissionDtl Admission_Dtl => (dtAdmissionDtl)this.Tables["Admission_Dtl"];

        public dtDailyNotes DailyNotes => (dtDailyNotes)this.Tables["DailyNotes"];
    }

    /// <summary>Typed table whose rows are <see cref="drAdmissionDtl"/>.</summary>
    public class dtAdmissionDtl : BrironexDataTable<drAdmissionDtl>
    {
        public dtAdmissionDtl() : this("Admission_Dtl") { }

        public dtAdmissionDtl(string tableName) : base(tableName)
        {
            AddColumn("FKAccomID", typeof(long));
        }
    }

    public class drAdmissionDtl : BrironexDataRow
    {
        public drAdmissionDtl(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// An unset FKAccomID reads as 0.
        /// </summary>
        public long FKAccomID { get => Get<long>("FKAccomID"); set => Set("FKAccomID", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drDailyNotes"/>.</summary>
    public class dtDailyNotes : BrironexDataTable<drDailyNotes>
    {
        public dtDailyNotes() : this("DailyNotes") { }

        public dtDailyNotes(string tableName) : base(tableName)
        {
            AddColumn("NotesDate", typeof(DateTime));
            AddColumn("Notes", typeof(string));
            AddColumn("FKAttendByID", typeof(long));
        }
    }

    public class drDailyNotes : BrironexDataRow
    {
        public drDailyNotes(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// Reads the raw column value, so an unset date is DBNull.Value, the same as through
        /// Get&lt;object&gt;.
        /// </summary>
        public object NotesDate { get => this["NotesDate"]; set => Set("NotesDate", value); }

        public string Notes { get => Get<string>("Notes"); set => Set("Notes", value); }

        /// <summary>
        /// An unset FKAttendByID reads as 0, and Notes reads as "" when empty.
        /// </summary>
        public long FKAttendByID { get => Get<long>("FKAttendByID"); set => Set("FKAttendByID", value); }
    }
}
