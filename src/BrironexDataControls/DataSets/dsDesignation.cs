/*
 * Holds the designation master in one table, Designation_Mas, which has PKID, Designation and
 * FKUserID columns. The set's property finds it by that name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Designation master.</summary>
    public class dsDesignation : BrironexDataSet
    {
        public dsDesignation()
        {
            this.DataSetName = "dsDesignation";
            this.Tables.Add(new dtDesignation());
        }

        /// <summary>
        /// Casts a lookup by name, so it returns null if the table no longer carries
        /// Designation_Mas.
        /// </summary>
        public dtDesignation Designation_Mas => (dtDesignation)this.Tables["Designation_Mas"];
    }

    /// <summary>Typed table whose rows are <see cref="drDesignation"/>.</summary>
    public class dtDesignation : BrironexDataTable<drDesignation>
    {
        public dtDesignation() : this("Designation_Mas") { }

        public dtDesignation(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("Designation", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drDesignation : BrironexDataRow
    {
        public drDesignation(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// Only Designation has a typed property; PKID and FKUserID are not exposed on
        /// drDesignation.
        /// </summary>
        public string Designation { get => Get<string>("Designation"); set => Set("Designation", value); }
    }
}
