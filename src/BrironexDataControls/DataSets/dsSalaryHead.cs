using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Salary head master.</summary>
    public class dsSalaryHead : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsSalaryHead()
        {
            this.DataSetName = "NewDataSet";
            this.SalaryHead = new dtSalaryHead();
            this.SalaryHead.TableName = "SalaryHead";
            this.Tables.Add(this.SalaryHead);
        }

        public dtSalaryHead SalaryHead { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drSalaryHead"/>.</summary>
    public class dtSalaryHead : BrironexDataTable<drSalaryHead>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtSalaryHead()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("SalHeadName", typeof(System.String));
            this.AddColumn("Alias", typeof(System.String));
            this.AddColumn("SalHeadFormula", typeof(System.Int32));
            this.AddColumn("SalHeadFormulaDesc", typeof(System.String));
            this.AddColumn("SalHeadValue", typeof(System.Decimal));
            this.AddColumn("CriteriaType", typeof(System.Int32));
            this.AddColumn("CriteriaTypeDesc", typeof(System.String));
            this.AddColumn("Criteria", typeof(System.Int32));
            this.AddColumn("CriteriaValue", typeof(System.Decimal));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drSalaryHead : BrironexDataRow
    {
        public drSalaryHead(DataRowBuilder builder) : base(builder) { }

        public string SalHeadName { get => this.Get<string>("SalHeadName"); set => this.Set("SalHeadName", value); }

        public string Alias { get => this.Get<string>("Alias"); set => this.Set("Alias", value); }

        public int SalHeadFormula { get => this.Get<int>("SalHeadFormula"); set => this.Set("SalHeadFormula", value); }

        public string SalHeadFormulaDesc { get => this.Get<string>("SalHeadFormulaDesc"); set => this.Set("SalHeadFormulaDesc", value); }

        public decimal SalHeadValue { get => this.Get<decimal>("SalHeadValue"); set => this.Set("SalHeadValue", value); }

        public int CriteriaType { get => this.Get<int>("CriteriaType"); set => this.Set("CriteriaType", value); }

        public string CriteriaTypeDesc { get => this.Get<string>("CriteriaTypeDesc"); set => this.Set("CriteriaTypeDesc", value); }

        public int Criteria { get => this.Get<int>("Criteria"); set => this.Set("Criteria", value); }

        public decimal CriteriaValue { get => this.Get<decimal>("CriteriaValue"); set => this.Set("CriteriaValue", value); }
    }
}
