/*
 * Defines a data set with a single salary head table named SalaryHead, reached through a property
 * that looks it up by that name and casts it. Rows are drSalaryHead objects whose accessors read
 * and write each column by its name string.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Salary head master.</summary>
    public class dsSalaryHead : BrironexDataSet
    {
        public dsSalaryHead()
        {
            this.DataSetName = "dsSalaryHead";
            this.Tables.Add(new dtSalaryHead());
        }

        public dtSalaryHead SalaryHead => (dtSalaryHead)this.Tables["SalaryHead"];
    }

    /// <summary>Typed table whose rows are <see cref="drSalaryHead"/>.</summary>
    public class dtSalaryHead : BrironexDataTable<drSalaryHead>
    {
        public dtSalaryHead() : this("SalaryHead") { }

        public dtSalaryHead(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("SalHeadName", typeof(string));
            AddColumn("Alias", typeof(string));
            // Formula and criteria each come as an int column with a string Desc column beside it.
            // The code keeps these as separate columns with no link between them.
            AddColumn("SalHeadFormula", typeof(int));
            AddColumn("SalHeadFormulaDesc", typeof(string));
            // SalHeadValue and CriteriaValue are decimal, so their typed getters return decimal.
            AddColumn("SalHeadValue", typeof(decimal));
            AddColumn("CriteriaType", typeof(int));
            AddColumn("CriteriaTypeDesc", typeof(string));
            AddColumn("Criteria", typeof(int));
            AddColumn("CriteriaValue", typeof(decimal));
            AddColumn("FKUserID", typeof(long));
        }
    }

    /// <summary>
    /// Covers every column except PKID and FKUserID, which have no typed property here.
    /// </summary>
    public class drSalaryHead : BrironexDataRow
    {
        public drSalaryHead(DataRowBuilder builder) : base(builder) { }

        public string SalHeadName { get => Get<string>("SalHeadName"); set => Set("SalHeadName", value); }

        public string Alias { get => Get<string>("Alias"); set => Set("Alias", value); }

        public int SalHeadFormula { get => Get<int>("SalHeadFormula"); set => Set("SalHeadFormula", value); }

        public string SalHeadFormulaDesc { get => Get<string>("SalHeadFormulaDesc"); set => Set("SalHeadFormulaDesc", value); }

        public decimal SalHeadValue { get => Get<decimal>("SalHeadValue"); set => Set("SalHeadValue", value); }

        public int CriteriaType { get => Get<int>("CriteriaType"); set => Set("CriteriaType", value); }

        public string CriteriaTypeDesc { get => Get<string>("CriteriaTypeDesc"); set => Set("CriteriaTypeDesc", value); }

        public int Criteria { get => Get<int>("Criteria"); set => Set("Criteria", value); }

        public decimal CriteriaValue { get => Get<decimal>("CriteriaValue"); set => Set("CriteriaValue", value); }
    }
}
