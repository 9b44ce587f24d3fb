using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>HSN/SAC code master.</summary>
    public class dsHSN : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsHSN()
        {
            this.DataSetName = "NewDataSet";
            this.HSN_Mas = new dtHSN();
            this.HSN_Mas.TableName = "HSN_Mas";
            this.Tables.Add(this.HSN_Mas);
        }

        public dtHSN HSN_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drHSN"/>.</summary>
    public class dtHSN : BrironexDataTable<drHSN>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtHSN()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("HSNCODE", typeof(System.String));
            this.AddColumn("FKGSTID", typeof(System.Int64));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drHSN : BrironexDataRow
    {
        public drHSN(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => this.Get<long>("PKID"); set => this.Set("PKID", value); }

        public string HSNCODE { get => this.Get<string>("HSNCODE"); set => this.Set("HSNCODE", value); }

        public long FKGSTID { get => this.Get<long>("FKGSTID"); set => this.Set("FKGSTID", value); }

        public long FKUserID { get => this.Get<long>("FKUserID"); set => this.Set("FKUserID", value); }
    }
}
