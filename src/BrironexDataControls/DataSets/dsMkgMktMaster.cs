using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Manufacturing and marketing group master.</summary>
    public class dsMkgMktMaster : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsMkgMktMaster()
        {
            this.DataSetName = "NewDataSet";
            this.MktGroup_Mas = new dtMktGroup();
            this.MktGroup_Mas.TableName = "MktGroup_Mas";
            this.Tables.Add(this.MktGroup_Mas);
        }

        public dtMktGroup MktGroup_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drMktGroup"/>.</summary>
    public class dtMktGroup : BrironexDataTable<drMktGroup>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtMktGroup()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("GroupName", typeof(System.String));
            this.AddColumn("Alias", typeof(System.String));
            this.AddColumn("FKStationID", typeof(System.Int64));
            this.AddColumn("FKLocalityID", typeof(System.Int64));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drMktGroup : BrironexDataRow
    {
        public drMktGroup(DataRowBuilder builder) : base(builder) { }

        public string GroupName { get => this.Get<string>("GroupName"); set => this.Set("GroupName", value); }
    }
}
