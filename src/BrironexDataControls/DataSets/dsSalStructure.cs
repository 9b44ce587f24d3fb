using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Salary structure of an employee: the header and its salary heads.</summary>
    public class dsSalStructure : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsSalStructure()
        {
            this.DataSetName = "NewDataSet";
            this.Transaction = new dtSalStructure();
            this.Transaction.TableName = "Transaction";
            this.Tables.Add(this.Transaction);
            this.Salehead = new dtSalStructureDtl();
            this.Salehead.TableName = "Salehead";
            this.Tables.Add(this.Salehead);
        }

        public dtSalStructure Transaction { get; set; }

        public dtSalStructureDtl Salehead { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drSalStructure"/>.</summary>
    public class dtSalStructure : BrironexDataTable<drSalStructure>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtSalStructure()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("FKEmpID", typeof(System.Int64));
            this.AddColumn("Employee", typeof(System.String));
            this.AddColumn("SalBasic", typeof(System.Decimal));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drSalStructure : BrironexDataRow
    {
        public drSalStructure(DataRowBuilder builder) : base(builder) { }

        public long FKEmpID { get => this.Get<long>("FKEmpID"); set => this.Set("FKEmpID", value); }

        public string Employee { get => this.Get<string>("Employee"); set => this.Set("Employee", value); }

        public decimal SalBasic { get => this.Get<decimal>("SalBasic"); set => this.Set("SalBasic", value); }
    }

    /// <summary>Typed table whose rows are <see cref="drSalStructureDtl"/>.</summary>
    public class dtSalStructureDtl : BrironexDataTable<drSalStructureDtl>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtSalStructureDtl()
        {
            this.AddColumn("FKID", typeof(System.Int64));
            this.AddColumn("FKSalHeadID", typeof(System.Int64));
            this.AddColumn("SalHeadName", typeof(System.String));
            this.AddColumn("SalHeadType", typeof(System.Int32));
            this.AddColumn("SalHeadFormula", typeof(System.Int32));
            this.AddColumn("SalHeadFormulaDef", typeof(System.String));
            this.AddColumn("SalHeadValue", typeof(System.Decimal));
            this.AddColumn("SaleHeadAmount", typeof(System.Decimal));
            this.AddColumn("RoundOfFactor", typeof(System.Decimal));
            this.AddColumn("RoundOfToNext", typeof(System.Boolean));
            this.AddColumn("RoundOfToPrev", typeof(System.Boolean));
            this.AddColumn("ModeForm", typeof(System.Int32));
        }

        public BrironexDataColumn FKIDColumn => this.Column("FKID");
    }

    public class drSalStructureDtl : BrironexDataRow
    {
        public drSalStructureDtl(DataRowBuilder builder) : base(builder) { }

        public long FKSalHeadID { get => this.Get<long>("FKSalHeadID"); set => this.Set("FKSalHeadID", value); }

        public string SalHeadName { get => this.Get<string>("SalHeadName"); set => this.Set("SalHeadName", value); }

        public int SalHeadType { get => this.Get<int>("SalHeadType"); set => this.Set("SalHeadType", value); }

        public int SalHeadFormula { get => this.Get<int>("SalHeadFormula"); set => this.Set("SalHeadFormula", value); }

        public string SalHeadFormulaDef { get => this.Get<string>("SalHeadFormulaDef"); set => this.Set("SalHeadFormulaDef", value); }

        public decimal SalHeadValue { get => this.Get<decimal>("SalHeadValue"); set => this.Set("SalHeadValue", value); }

        public decimal SaleHeadAmount { get => this.Get<decimal>("SaleHeadAmount"); set => this.Set("SaleHeadAmount", value); }

        public decimal RoundOfFactor { get => this.Get<decimal>("RoundOfFactor"); set => this.Set("RoundOfFactor", value); }

        public bool RoundOfToNext { get => this.Get<bool>("RoundOfToNext"); set => this.Set("RoundOfToNext", value); }

        public bool RoundOfToPrev { get => this.Get<bool>("RoundOfToPrev"); set => this.Set("RoundOfToPrev", value); }

        public int ModeForm { get => this.Get<int>("ModeForm"); set => this.Set("ModeForm", value); }
    }
}
