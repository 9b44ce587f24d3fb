using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Qualification master.</summary>
    public class dsQualification : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsQualification()
        {
            this.DataSetName = "NewDataSet";
            this.Qualification_Mas = new dtQualification();
            this.Qualification_Mas.TableName = "Qualification_Mas";
            this.Tables.Add(this.Qualification_Mas);
        }

        public dtQualification Qualification_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drQualification"/>.</summary>
    public class dtQualification : BrironexDataTable<drQualification>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtQualification()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Qualification", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drQualification : BrironexDataRow
    {
        public drQualification(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => this.Get<long>("PKID"); set => this.Set("PKID", value); }

        public string Qualification { get => this.Get<string>("Qualification"); set => this.Set("Qualification", value); }

        public long FKUserID { get => this.Get<long>("FKUserID"); set => this.Set("FKUserID", value); }
    }
}
