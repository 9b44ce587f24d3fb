using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Drug generic master.</summary>
    public class dsGeneric : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsGeneric()
        {
            this.DataSetName = "NewDataSet";
            this.Generic_Mas = new dtGeneric();
            this.Generic_Mas.TableName = "Generic_Mas";
            this.Tables.Add(this.Generic_Mas);
        }

        public dtGeneric Generic_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drGeneric"/>.</summary>
    public class dtGeneric : BrironexDataTable<drGeneric>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtGeneric()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("GenericName", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drGeneric : BrironexDataRow
    {
        public drGeneric(DataRowBuilder builder) : base(builder) { }

        public string GenericName { get => this.Get<string>("GenericName"); set => this.Set("GenericName", value); }
    }
}
