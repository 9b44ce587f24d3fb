/*
 * Builds a one-table set of cost centers. The set's constructor adds a dtCostCenter, which lays
 * down PKID, CostCenter and FKCostCenterID. The CostCenter property finds that table again by
 * name, and drCostCenter reads and writes the three columns by name through Get and Set.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsCostCenter : BrironexDataSet
    {
        public dsCostCenter()
        {
            this.DataSetName = "dsCostCenter";
            this.Tables.Add(new dtCostCenter());
        }

        /// <summary>
        /// The lookup uses the name that the parameterless dtCostCenter constructor passes. If the
        /// table were renamed, the lookup would give null and the cast would return null rather
        /// than throw.
        /// </summary>
        public dtCostCenter CostCenter => (dtCostCenter)this.Tables["CostCenter"];
    }

    public class dtCostCenter : BrironexDataTable<drCostCenter>
    {
        public dtCostCenter() : this("CostCenter") { }

        public dtCostCenter(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("CostCenter", typeof(string));
            AddColumn("FKCostCenterID", typeof(long));
        }
    }

    public class drCostCenter : BrironexDataRow
    {
        public drCostCenter(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string CostCenter { get => Get<string>("CostCenter"); set => Set("CostCenter", value); }

        public long FKCostCenterID { get => Get<long>("FKCostCenterID"); set => Set("FKCostCenterID", value); }
    }
}
