/*
 * Defines a one-table set for InvProdAttr_Mas with PKID, Name, Alias and FKUserID. drInvProdAttr
 * types only Name, and the other three are reached by column name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Inventory product attribute master.</summary>
    public class dsInvProdAttribute : BrironexDataSet
    {
        public dsInvProdAttribute()
        {
            this.DataSetName = "dsInvProdAttribute";
            this.Tables.Add(new dtInvProdAttr());
        }

        public dtInvProdAttr InvProdAttr_Mas => (dtInvProdAttr)this.Tables["InvProdAttr_Mas"];
    }

    /// <summary>Typed table whose rows are <see cref="drInvProdAttr"/>.</summary>
    public class dtInvProdAttr : BrironexDataTable<drInvProdAttr>
    {
        /// <summary>
        /// The default name must match the lookup in dsInvProdAttribute.InvProdAttr_Mas, or that
        /// property returns null.
        /// </summary>
        public dtInvProdAttr() : this("InvProdAttr_Mas") { }

        public dtInvProdAttr(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("Name", typeof(string));
            AddColumn("Alias", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drInvProdAttr : BrironexDataRow
    {
        public drInvProdAttr(DataRowBuilder builder) : base(builder) { }

        public string Name { get => Get<string>("Name"); set => Set("Name", value); }
    }
}
