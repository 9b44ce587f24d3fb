/*
 * Builds a dataset of two tables: Query_Mas, which holds a query name and PKID, and Query_Dtl,
 * which holds ordered steps as SrNo and StepID with a ModeForm. Both tables follow the pattern of
 * a parameterless constructor chaining to a named one, with typed rows that read cells by column
 * name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsQueryMas : BrironexDataSet
    {
        public dsQueryMas()
        {
            this.DataSetName = "dsQueryMas";
            this.Tables.Add(new dtQueryMas());
            this.Tables.Add(new dtQueryDtl());
        }

        /// <summary>
        /// Looked up by name on every read; the result is null if no table named Query_Mas is
        /// present.
        /// </summary>
        public dtQueryMas Query_Mas => (dtQueryMas)this.Tables["Query_Mas"];

        public dtQueryDtl Query_Dtl => (dtQueryDtl)this.Tables["Query_Dtl"];
    }

    public class dtQueryMas : BrironexDataTable<drQueryMas>
    {
        public dtQueryMas() : this("Query_Mas") { }

        public dtQueryMas(string tableName) : base(tableName)
        {
            AddColumn("QueryName", typeof(string));
            AddColumn("PKID", typeof(long));
        }
    }

    public class drQueryMas : BrironexDataRow
    {
        public drQueryMas(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// Only QueryName has a property; PKID is read by column name.
        /// </summary>
        public string QueryName { get => Get<string>("QueryName"); set => Set("QueryName", value); }
    }

    public class dtQueryDtl : BrironexDataTable<drQueryDtl>
    {
        public dtQueryDtl() : this("Query_Dtl") { }

        public dtQueryDtl(string tableName) : base(tableName)
        {
            // Only ModeForm has a DefaultValue, so NewRow fills it with 0 while SrNo and StepID
            // start as DBNull until they are set.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("SrNo", typeof(long));
            AddColumn("StepID", typeof(long));
        }
    }

    public class drQueryDtl : BrironexDataRow
    {
        public drQueryDtl(DataRowBuilder builder) : base(builder) { }

        public long StepID { get => Get<long>("StepID"); set => Set("StepID", value); }
    }
}
