using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Inventory product attribute master.</summary>
    public class dsInvProdAttribute : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsInvProdAttribute()
        {
            this.DataSetName = "NewDataSet";
            this.InvProdAttr_Mas = new dtInvProdAttr();
            this.InvProdAttr_Mas.TableName = "InvProdAttr_Mas";
            this.Tables.Add(this.InvProdAttr_Mas);
        }

        public dtInvProdAttr InvProdAttr_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drInvProdAttr"/>.</summary>
    public class dtInvProdAttr : BrironexDataTable<drInvProdAttr>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtInvProdAttr()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Name", typeof(System.String));
            this.AddColumn("Alias", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drInvProdAttr : BrironexDataRow
    {
        public drInvProdAttr(DataRowBuilder builder) : base(builder) { }

        public string Name { get => this.Get<string>("Name"); set => this.Set("Name", value); }
    }
}
