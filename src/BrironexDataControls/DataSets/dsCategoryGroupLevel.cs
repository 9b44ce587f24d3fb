using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Category group master with its group level.</summary>
    public class dsCategoryGroupLevel : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsCategoryGroupLevel()
        {
            this.DataSetName = "NewDataSet";
            this.CatgGroup_Mas = new dtCatgGroup();
            this.CatgGroup_Mas.TableName = "CatgGroup_Mas";
            this.Tables.Add(this.CatgGroup_Mas);
        }

        public dtCatgGroup CatgGroup_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drCatgGroup"/>.</summary>
    public class dtCatgGroup : BrironexDataTable<drCatgGroup>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtCatgGroup()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("CategoryGroup", typeof(System.String));
            this.AddColumn("GroupLevel", typeof(System.Int32));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drCatgGroup : BrironexDataRow
    {
        public drCatgGroup(DataRowBuilder builder) : base(builder) { }

        public string CategoryGroup { get => this.Get<string>("CategoryGroup"); set => this.Set("CategoryGroup", value); }

        public int GroupLevel { get => this.Get<int>("GroupLevel"); set => this.Set("GroupLevel", value); }
    }
}
