using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Product attribute master.</summary>
    public class dsProdAttribute : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsProdAttribute()
        {
            this.DataSetName = "NewDataSet";
            this.ProdAttribute_Mas = new dtProdAttributeMas();
            this.ProdAttribute_Mas.TableName = "ProdAttribute_Mas";
            this.Tables.Add(this.ProdAttribute_Mas);
        }

        public dtProdAttributeMas ProdAttribute_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drProdAttributeMas"/>.</summary>
    public class dtProdAttributeMas : BrironexDataTable<drProdAttributeMas>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtProdAttributeMas()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Attribute", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drProdAttributeMas : BrironexDataRow
    {
        public drProdAttributeMas(DataRowBuilder builder) : base(builder) { }

        public string Attribute { get => this.Get<string>("Attribute"); set => this.Set("Attribute", value); }
    }
}
