using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Employee master.</summary>
    public class dsEmployeeMas : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsEmployeeMas()
        {
            this.DataSetName = "NewDataSet";
            this.Employee_Mas = new dtEmployee();
            this.Employee_Mas.TableName = "Employee_Mas";
            this.Tables.Add(this.Employee_Mas);
        }

        public dtEmployee Employee_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drEmployee"/>.</summary>
    public class dtEmployee : BrironexDataTable<drEmployee>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtEmployee()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("Employee", typeof(System.String));
            this.AddColumn("Code", typeof(System.String));
            this.AddColumn("Prefix", typeof(System.String));
            this.AddColumn("DOJ", typeof(System.DateTime));
            this.AddColumn("Married", typeof(System.Char));
            this.AddColumn("DOW", typeof(System.DateTime));
            this.AddColumn("ClientID", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drEmployee : BrironexDataRow
    {
        public drEmployee(DataRowBuilder builder) : base(builder) { }

        public string Employee { get => this.Get<string>("Employee"); set => this.Set("Employee", value); }

        public string Code { get => this.Get<string>("Code"); set => this.Set("Code", value); }

        public string Prefix { get => this.Get<string>("Prefix"); set => this.Set("Prefix", value); }

        public object DOJ { get => this["DOJ"]; set => this.Set("DOJ", value); }

        public char Married { get => this.Get<char>("Married"); set => this.Set("Married", value); }

        public object DOW { get => this["DOW"]; set => this.Set("DOW", value); }
    }
}
