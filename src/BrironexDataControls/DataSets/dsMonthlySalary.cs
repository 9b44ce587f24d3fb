/*
 * Reshapes the purchase voucher data set for a monthly salary. The constructor keeps every base
 * table except Transaction and SalHeadAttn and puts salary-specific replacements under those same
 * names at the front, followed by an EmpAdvanceDtl table. It then re-adds the kept tables after
 * them in their old order. The replacement tables override the row factory so that the rows they
 * create are drSalaryHeadTrn and drSalStructureDtl, and the accessors cast by name, relying on
 * that replacement.
 */
using System;
using System.Data;
using System.Linq;

namespace BrironexDataControls.DataSets
{
    /// <summary>
    /// Monthly salary of an employee. The attendance procedures return the salary header, its
    /// salary heads and the employee's advances in that order, so these come first; the other
    /// voucher tables follow.
    /// </summary>
    public class dsMonthlySalary : dsPurchase
    {
        public dsMonthlySalary()
        {
            this.DataSetName = "dsMonthlySalary";
            // Snapshots the base tables before clearing, dropping the two whose names the new
            // tables take; without the filter, adding dtSalaryHeadTrn would collide with the kept
            // Transaction table. ToArray makes the list survive Tables.Clear. Example: if the base
            // held Transaction, A, SalHeadAttn, B, the result is Transaction (salary header),
            // SalHeadAttn (amounts), EmpAdvanceDtl, A, B.
            DataTable[] rest = this.Tables.Cast<DataTable>().Where(t => t.TableName != "Transaction" && t.TableName != "SalHeadAttn").ToArray();
            // Clearing and re-adding is what lets the three new tables take the first positions,
            // since Add alone would append them last.
            this.Tables.Clear();
            this.Tables.Add(new dtSalaryHeadTrn());
            this.Tables.Add(new dtSalHeadAmount());
            this.Tables.Add(new dtEmpAdvanceDtl());
            foreach (DataTable table in rest)
                this.Tables.Add(table);
        }

        /// <summary>
        /// The cast holds because the constructor replaced the base Transaction table with a
        /// dtSalaryHeadTrn of that name.
        /// </summary>
        public dtSalaryHeadTrn SalaryHeadTrn => (dtSalaryHeadTrn)this.Tables["Transaction"];

        /// <summary>
        /// The constructor adds a table of this name, so right after construction the lookup finds
        /// it.
        /// </summary>
        public dtEmpAdvanceDtl EmpAdvanceDtl => (dtEmpAdvanceDtl)this.Tables["EmpAdvanceDtl"];
    }

    /// <summary>The voucher header with the month's attendance and pay; its rows are <see cref="drSalaryHeadTrn"/>.</summary>
    public class dtSalaryHeadTrn : dtTransaction
    {
        /// <summary>
        /// The default name Transaction matches the base voucher table this one replaces in
        /// dsMonthlySalary.
        /// </summary>
        public dtSalaryHeadTrn() : this("Transaction") { }

        public dtSalaryHeadTrn(string tableName) : base(tableName)
        {
            // These columns are added after the dtTransaction(tableName) constructor has run,
            // since a base constructor always runs first.
            AddColumn("FKMonthID", typeof(long));
            AddColumn("SalYear", typeof(long));
            AddColumn("SalCTC", typeof(decimal));
            AddColumn("BasicSal", typeof(decimal));
            AddColumn("BasicPayable", typeof(decimal));
            AddColumn("WorkingDays", typeof(decimal));
            AddColumn("OvertimeDays", typeof(decimal));
            AddColumn("OvertimeFactor", typeof(decimal));
            AddColumn("EmpLeaveTaken", typeof(decimal));
            AddColumn("EmpLeaveDedu", typeof(decimal));
            AddColumn("GrossSalary", typeof(decimal));
            AddColumn("DeductAmount", typeof(decimal));
            AddColumn("NetSalary", typeof(decimal));
        }

        /// <summary>
        /// GetRowType and NewRowFromBuilder are overridden together so that NewRow and the row
        /// collection use drSalaryHeadTrn. Because it derives from drTransaction, code typed
        /// against the base row still accepts these rows.
        /// </summary>
        protected override Type GetRowType()
        {
            return typeof(drSalaryHeadTrn);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new drSalaryHeadTrn(builder);
        }
    }

    public class drSalaryHeadTrn : drTransaction
    {
        public drSalaryHeadTrn(DataRowBuilder builder) : base(builder) { }

        public long FKMonthID { get => Get<long>("FKMonthID"); set => Set("FKMonthID", value); }

        public long SalYear { get => Get<long>("SalYear"); set => Set("SalYear", value); }

        public decimal SalCTC { get => Get<decimal>("SalCTC"); set => Set("SalCTC", value); }

        public decimal BasicSal { get => Get<decimal>("BasicSal"); set => Set("BasicSal", value); }

        public decimal BasicPayable { get => Get<decimal>("BasicPayable"); set => Set("BasicPayable", value); }

        public decimal WorkingDays { get => Get<decimal>("WorkingDays"); set => Set("WorkingDays", value); }

        public decimal OvertimeDays { get => Get<decimal>("OvertimeDays"); set => Set("OvertimeDays", value); }

        public decimal OvertimeFactor { get => Get<decimal>("OvertimeFactor"); set => Set("OvertimeFactor", value); }

        public decimal EmpLeaveTaken { get => Get<decimal>("EmpLeaveTaken"); set => Set("EmpLeaveTaken", value); }

        public decimal EmpLeaveDedu { get => Get<decimal>("EmpLeaveDedu"); set => Set("EmpLeaveDedu", value); }

        public decimal GrossSalary { get => Get<decimal>("GrossSalary"); set => Set("GrossSalary", value); }

        public decimal DeductAmount { get => Get<decimal>("DeductAmount"); set => Set("DeductAmount", value); }

        public decimal NetSalary { get => Get<decimal>("NetSalary"); set => Set("NetSalary", value); }
    }

    /// <summary>The month's salary heads with their amounts; its rows are <see cref="drSalStructureDtl"/>.</summary>
    public class dtSalHeadAmount : dtSalHeadAttn
    {
        /// <summary>
        /// Named SalHeadAttn so that it takes the place of the base table of that name.
        /// </summary>
        public dtSalHeadAmount() : this("SalHeadAttn") { }

        public dtSalHeadAmount(string tableName) : base(tableName)
        {
            // These five columns are added after the dtSalHeadAttn(tableName) constructor has run.
            AddColumn("SalHeadType", typeof(int));
            AddColumn("SaleHeadAmount", typeof(decimal));
            AddColumn("RoundOfFactor", typeof(decimal));
            AddColumn("RoundOfToNext", typeof(bool));
            AddColumn("RoundOfToPrev", typeof(bool));
        }

        /// <summary>
        /// Both overrides are kept in step so that every row this table creates is a
        /// drSalStructureDtl.
        /// </summary>
        protected override Type GetRowType()
        {
            return typeof(drSalStructureDtl);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new drSalStructureDtl(builder);
        }
    }

    /// <summary>The employee's advances and what is deducted from them this month.</summary>
    public class dtEmpAdvanceDtl : BrironexDataTable
    {
        /// <summary>
        /// Passes the name EmpAdvanceDtl straight to the base and adds no columns; the
        /// EmpAdvanceDtl property finds it under that name.
        /// </summary>
        public dtEmpAdvanceDtl() : base("EmpAdvanceDtl") { }
    }
}
