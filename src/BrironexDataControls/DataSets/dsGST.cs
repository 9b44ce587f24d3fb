/*
 * Defines a one-table set for GST_Mas with three columns. drGST types only GSTCODE, and the PKID
 * and FKUserID columns are reached by column name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>GST code master.</summary>
    public class dsGST : BrironexDataSet
    {
        public dsGST()
        {
            this.DataSetName = "dsGST";
            this.Tables.Add(new dtGST());
        }

        public dtGST GST_Mas => (dtGST)this.Tables["GST_Mas"];
    }

    /// <summary>Typed table whose rows are <see cref="drGST"/>.</summary>
    public class dtGST : BrironexDataTable<drGST>
    {
        /// <summary>
        /// The default name must match the lookup in dsGST.GST_Mas. The second constructor lets the
        /// same schema be added under another name.
        /// </summary>
        public dtGST() : this("GST_Mas") { }

        public dtGST(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("GSTCODE", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drGST : BrironexDataRow
    {
        public drGST(DataRowBuilder builder) : base(builder) { }

        public string GSTCODE { get => Get<string>("GSTCODE"); set => Set("GSTCODE", value); }
    }
}
