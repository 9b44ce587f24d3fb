using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Department master.</summary>
    public class dsDept : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsDept()
        {
            this.DataSetName = "NewDataSet";
            this.Dept_Mas = new dtDept();
            this.Dept_Mas.TableName = "Dept_Mas";
            this.Tables.Add(this.Dept_Mas);
        }

        public dtDept Dept_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drDept"/>.</summary>
    public class dtDept : BrironexDataTable<drDept>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtDept()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Department", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drDept : BrironexDataRow
    {
        public drDept(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => this.Get<long>("PKID"); set => this.Set("PKID", value); }

        public string Department { get => this.Get<string>("Department"); set => this.Set("Department", value); }

        public long FKUserID { get => this.Get<long>("FKUserID"); set => this.Set("FKUserID", value); }
    }
}
