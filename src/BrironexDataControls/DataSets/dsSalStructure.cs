/*
 * Defines a salary structure data set with a header table named Transaction and a detail table
 * named Salehead, each reached through a property that looks it up by that name. Header rows are
 * drSalStructure objects. Detail rows are drSalStructureDtl, which builds on drSalHeadAttn and
 * adds accessors for the type, amount and rounding columns. Every accessor passes a column name
 * string, so that string must match the AddColumn name exactly.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Salary structure of an employee: the header and its salary heads.</summary>
    public class dsSalStructure : BrironexDataSet
    {
        public dsSalStructure()
        {
            this.DataSetName = "dsSalStructure";
            this.Tables.Add(new dtSalStructure());
            this.Tables.Add(new dtSalStructureDtl());
        }

        public dtSalStructure Transaction => (dtSalStructure)this.Tables["Transaction"];

        public dtSalStructureDtl Salehead => (dtSalStructureDtl)this.Tables["Salehead"];
    }

    /// <summary>Typed table whose rows are <see cref="drSalStructure"/>.</summary>
    public class dtSalStructure : BrironexDataTable<drSalStructure>
    {
        public dtSalStructure() : this("Transaction") { }

        public dtSalStructure(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("FKEmpID", typeof(long));
            AddColumn("Employee", typeof(string));
            AddColumn("SalBasic", typeof(decimal));
            AddColumn("FKUserID", typeof(long));
        }
    }

    /// <summary>
    /// Exposes FKEmpID, Employee and SalBasic; the table's PKID and FKUserID columns have no typed
    /// property here.
    /// </summary>
    public class drSalStructure : BrironexDataRow
    {
        public drSalStructure(DataRowBuilder builder) : base(builder) { }

        public long FKEmpID { get => Get<long>("FKEmpID"); set => Set("FKEmpID", value); }

        public string Employee { get => Get<string>("Employee"); set => Set("Employee", value); }

        public decimal SalBasic { get => Get<decimal>("SalBasic"); set => Set("SalBasic", value); }
    }

    /// <summary>Salary heads with their formula, value and amount; its rows are <see cref="drSalStructureDtl"/>.</summary>
    public class dtSalStructureDtl : BrironexDataTable<drSalStructureDtl>
    {
        public dtSalStructureDtl() : this("Salehead") { }

        public dtSalStructureDtl(string tableName) : base(tableName)
        {
            AddColumn("FKID", typeof(long));
            // AddColumn returns the new column, so its DefaultValue can be set here: new rows get
            // ModeForm 0 unless the caller sets another value.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("FKSalHeadID", typeof(long));
            AddColumn("SalHeadName", typeof(string));
            AddColumn("SalHeadType", typeof(int));
            // SalHeadFormula is stored as an int code, while SalHeadFormulaDef beside it is a
            // string.
            AddColumn("SalHeadFormula", typeof(int));
            AddColumn("SalHeadFormulaDef", typeof(string));
            AddColumn("SalHeadValue", typeof(decimal));
            // Spelled SaleHeadAmount, unlike the SalHead prefix of the columns around it. The
            // SaleHeadAmount property uses the same spelling, and renaming one without the other
            // breaks the lookup.
            AddColumn("SaleHeadAmount", typeof(decimal));
            AddColumn("RoundOfFactor", typeof(decimal));
            AddColumn("RoundOfToNext", typeof(bool));
            AddColumn("RoundOfToPrev", typeof(bool));
        }
    }

    /// <summary>A salary head of a structure or of a month's salary (the month's SalHeadAttn rows).</summary>
    public class drSalStructureDtl : drSalHeadAttn
    {
        /// <summary>
        /// Passes the builder to drSalHeadAttn. The table creates rows of this type because it
        /// names drSalStructureDtl as its row type.
        /// </summary>
        public drSalStructureDtl(DataRowBuilder builder) : base(builder) { }

        public int SalHeadType { get => Get<int>("SalHeadType"); set => Set("SalHeadType", value); }

        public decimal SaleHeadAmount { get => Get<decimal>("SaleHeadAmount"); set => Set("SaleHeadAmount", value); }

        public decimal RoundOfFactor { get => Get<decimal>("RoundOfFactor"); set => Set("RoundOfFactor", value); }

        public bool RoundOfToNext { get => Get<bool>("RoundOfToNext"); set => Set("RoundOfToNext", value); }

        public bool RoundOfToPrev { get => Get<bool>("RoundOfToPrev"); set => Set("RoundOfToPrev", value); }
    }
}
