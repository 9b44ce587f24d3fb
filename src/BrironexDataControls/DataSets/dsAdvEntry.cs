using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Advance paid to an employee on a date.</summary>
    public class dsAdvEntry : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsAdvEntry()
        {
            this.DataSetName = "NewDataSet";
            this.AdvEntry_Dtl = new dtAdvEntry();
            this.AdvEntry_Dtl.TableName = "AdvEntry_Dtl";
            this.Tables.Add(this.AdvEntry_Dtl);
        }

        public dtAdvEntry AdvEntry_Dtl { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drAdvEntry"/>.</summary>
    public class dtAdvEntry : BrironexDataTable<drAdvEntry>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtAdvEntry()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("FKEmpID", typeof(System.Int64));
            this.AddColumn("Employee", typeof(System.String));
            this.AddColumn("AdvDt", typeof(System.DateTime));
            this.AddColumn("AdvAmount", typeof(System.Decimal));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drAdvEntry : BrironexDataRow
    {
        public drAdvEntry(DataRowBuilder builder) : base(builder) { }

        public long FKEmpID { get => this.Get<long>("FKEmpID"); set => this.Set("FKEmpID", value); }

        public string Employee { get => this.Get<string>("Employee"); set => this.Set("Employee", value); }

        public object AdvDt { get => this["AdvDt"]; set => this.Set("AdvDt", value); }

        public decimal AdvAmount { get => this.Get<decimal>("AdvAmount"); set => this.Set("AdvAmount", value); }
    }
}
