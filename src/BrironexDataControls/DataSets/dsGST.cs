using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>GST code master.</summary>
    public class dsGST : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsGST()
        {
            this.DataSetName = "NewDataSet";
            this.GST_Mas = new dtGST();
            this.GST_Mas.TableName = "GST_Mas";
            this.Tables.Add(this.GST_Mas);
        }

        public dtGST GST_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drGST"/>.</summary>
    public class dtGST : BrironexDataTable<drGST>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtGST()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("GSTCODE", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drGST : BrironexDataRow
    {
        public drGST(DataRowBuilder builder) : base(builder) { }

        public string GSTCODE { get => this.Get<string>("GSTCODE"); set => this.Set("GSTCODE", value); }
    }
}
