/*
 * Describes an employee set holding one Employee_Mas table of nine columns. drEmployee gives typed
 * access to six of them, while PKID, ClientID and FKUserID are reached by column name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Employee master.</summary>
    public class dsEmployeeMas : BrironexDataSet
    {
        public dsEmployeeMas()
        {
            this.DataSetName = "dsEmployeeMas";
            this.Tables.Add(new dtEmployee());
        }

        public dtEmployee Employee_Mas => (dtEmployee)this.Tables["Employee_Mas"];
    }

    /// <summary>Typed table whose rows are <see cref="drEmployee"/>.</summary>
    public class dtEmployee : BrironexDataTable<drEmployee>
    {
        /// <summary>
        /// The default name "Employee_Mas" must match the lookup in dsEmployeeMas.Employee_Mas, or
        /// that property returns null.
        /// </summary>
        public dtEmployee() : this("Employee_Mas") { }

        public dtEmployee(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("Employee", typeof(string));
            AddColumn("Code", typeof(string));
            AddColumn("Prefix", typeof(string));
            AddColumn("DOJ", typeof(DateTime));
            AddColumn("Married", typeof(char));
            AddColumn("DOW", typeof(DateTime));
            AddColumn("ClientID", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drEmployee : BrironexDataRow
    {
        public drEmployee(DataRowBuilder builder) : base(builder) { }

        public string Employee { get => Get<string>("Employee"); set => Set("Employee", value); }

        public string Code { get => Get<string>("Code"); set => Set("Code", value); }

        public string Prefix { get => Get<string>("Prefix"); set => Set("Prefix", value); }

        /// <summary>
        /// DOJ reads straight from the DataRow indexer as object, so an unset date comes back as
        /// DBNull.Value rather than a DateTime. The setter still goes through Set.
        /// </summary>
        public object DOJ { get => this["DOJ"]; set => Set("DOJ", value); }

        /// <summary>
        /// Married is backed by a char column, so it holds exactly one character.
        /// </summary>
        public char Married { get => Get<char>("Married"); set => Set("Married", value); }

        /// <summary>
        /// Same raw object read as DOJ, with the same DBNull.Value result for an unset date.
        /// </summary>
        public object DOW { get => this["DOW"]; set => Set("DOW", value); }
    }
}
