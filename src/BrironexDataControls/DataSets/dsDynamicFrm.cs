/*
 * Defines the dynamic-form set of two tables, DynamicFrmTrn and DynamicFrmDtl, whose parameterless
 * constructors fix the names that the set's accessor properties look up. dsDynamicFrmExport reuses
 * the same table types. No DataRelation is declared, so nothing here ties a
 * DynamicFrmDtl.ConnectFormID to a DynamicFrmTrn.PKFormID.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>The definition of a dynamic form: the form (DynamicFrmTrn) and its controls (DynamicFrmDtl).</summary>
    public class dsDynamicFrm : BrironexDataSet
    {
        public dsDynamicFrm()
        {
            this.DataSetName = "dsDynamicFrm";
            this.Tables.Add(new dtDynamicFrmTrn());
            this.Tables.Add(new dtDynamicFrmDtl());
        }

        /// <summary>
        /// The cast finds the table only while it keeps the name "DynamicFrmTrn". For a missing
        /// name the indexer returns null, and the cast passes that through as null.
        /// </summary>
        public dtDynamicFrmTrn DynamicFrmTrn => (dtDynamicFrmTrn)this.Tables["DynamicFrmTrn"];

        public dtDynamicFrmDtl DynamicFrmDtl => (dtDynamicFrmDtl)this.Tables["DynamicFrmDtl"];
    }

    public class dtDynamicFrmTrn : BrironexDataTable<drDynamicFrmTrn>
    {
        public dtDynamicFrmTrn() : this("DynamicFrmTrn") { }

        /// <summary>
        /// The named constructor lets the same three-column schema be added under another table
        /// name. The parameterless one fixes it to "DynamicFrmTrn".
        /// </summary>
        public dtDynamicFrmTrn(string tableName) : base(tableName)
        {
            AddColumn("PKFormID", typeof(long));
            AddColumn("GridQuery", typeof(string));
            AddColumn("IsMainForm", typeof(bool));
        }
    }

    public class drDynamicFrmTrn : BrironexDataRow
    {
        public drDynamicFrmTrn(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// The property is spelled PKFormId, but it reads and writes the column "PKFormID".
        /// </summary>
        public long PKFormId { get => Get<long>("PKFormID"); set => Set("PKFormID", value); }

        public string GridQuery { get => Get<string>("GridQuery"); set => Set("GridQuery", value); }

        public bool IsMainForm { get => Get<bool>("IsMainForm"); set => Set("IsMainForm", value); }
    }

    public class dtDynamicFrmDtl : BrironexDataTable<drDynamicFrmDtl>
    {
        public dtDynamicFrmDtl() : this("DynamicFrmDtl") { }

        public dtDynamicFrmDtl(string tableName) : base(tableName)
        {
            AddColumn("ConnectFormID", typeof(long));
        }
    }

    public class drDynamicFrmDtl : BrironexDataRow
    {
        public drDynamicFrmDtl(DataRowBuilder builder) : base(builder) { }

        public long ConnectFormID { get => Get<long>("ConnectFormID"); set => Set("ConnectFormID", value); }
    }
}
