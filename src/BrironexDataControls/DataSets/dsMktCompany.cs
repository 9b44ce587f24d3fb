using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Marketing company master.</summary>
    public class dsMktCompany : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsMktCompany()
        {
            this.DataSetName = "NewDataSet";
            this.MktCompany_Mas = new dtMktCompany();
            this.MktCompany_Mas.TableName = "MktCompany_Mas";
            this.Tables.Add(this.MktCompany_Mas);
        }

        public dtMktCompany MktCompany_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drMktCompany"/>.</summary>
    public class dtMktCompany : BrironexDataTable<drMktCompany>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtMktCompany()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("CompanyName", typeof(System.String));
            this.AddColumn("Alias", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drMktCompany : BrironexDataRow
    {
        public drMktCompany(DataRowBuilder builder) : base(builder) { }

        public string CompanyName { get => this.Get<string>("CompanyName"); set => this.Set("CompanyName", value); }
    }
}
