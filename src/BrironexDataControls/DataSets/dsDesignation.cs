using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Designation master.</summary>
    public class dsDesignation : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsDesignation()
        {
            this.DataSetName = "NewDataSet";
            this.Designation_Mas = new dtDesignation();
            this.Designation_Mas.TableName = "Designation_Mas";
            this.Tables.Add(this.Designation_Mas);
        }

        public dtDesignation Designation_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drDesignation"/>.</summary>
    public class dtDesignation : BrironexDataTable<drDesignation>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtDesignation()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Designation", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drDesignation : BrironexDataRow
    {
        public drDesignation(DataRowBuilder builder) : base(builder) { }

        public string Designation { get => this.Get<string>("Designation"); set => this.Set("Designation", value); }
    }
}
