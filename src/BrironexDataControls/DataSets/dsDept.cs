/*
 * Holds the department master in one table, Dept_Mas. Its rows are drDept, with typed Department,
 * PKID and FKUserID properties. The Dept_Mas property finds the table by the name the
 * parameterless dtDeptMas constructor passes.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsDept : BrironexDataSet
    {
        public dsDept()
        {
            this.DataSetName = "dsDept";
            this.Tables.Add(new dtDeptMas());
        }

        public dtDeptMas Dept_Mas => (dtDeptMas)this.Tables["Dept_Mas"];
    }

    public class dtDeptMas : BrironexDataTable<drDept>
    {
        public dtDeptMas() : this("Dept_Mas") { }

        /// <summary>
        /// The tableName overload lets the same three columns serve under another table name.
        /// </summary>
        public dtDeptMas(string tableName) : base(tableName)
        {
            AddColumn("Department", typeof(string));
            AddColumn("PKID", typeof(long));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drDept : BrironexDataRow
    {
        public drDept(DataRowBuilder builder) : base(builder) { }

        public string Department { get => Get<string>("Department"); set => Set("Department", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }
    }
}
