/*
 * Defines a one-table set for HSN_Mas. Each of its seven columns has a typed property in drHSN,
 * and the row class is named drHSN while the table class is dtHSNMas.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsHSN : BrironexDataSet
    {
        public dsHSN()
        {
            this.DataSetName = "dsHSN";
            this.Tables.Add(new dtHSNMas());
        }

        public dtHSNMas HSN_Mas => (dtHSNMas)this.Tables["HSN_Mas"];
    }

    public class dtHSNMas : BrironexDataTable<drHSN>
    {
        /// <summary>
        /// The default "HSN_Mas" must match the lookup in dsHSN.HSN_Mas, or that property returns
        /// null.
        /// </summary>
        public dtHSNMas() : this("HSN_Mas") { }

        public dtHSNMas(string tableName) : base(tableName)
        {
            AddColumn("HSNCODE", typeof(string));
            // FKGSTID is a long column. No DataRelation is declared, so nothing here checks it
            // against another table.
            AddColumn("FKGSTID", typeof(long));
            AddColumn("FKUserID", typeof(long));
            AddColumn("PKID", typeof(long));
            AddColumn("Description", typeof(string));
            AddColumn("ShortDesc", typeof(string));
            AddColumn("Exempted", typeof(bool));
        }
    }

    /// <summary>
    /// Properties are not in column order. The Get&lt;T&gt; type of each matches its column type in
    /// dtHSNMas.
    /// </summary>
    public class drHSN : BrironexDataRow
    {
        public drHSN(DataRowBuilder builder) : base(builder) { }

        public string Description { get => Get<string>("Description"); set => Set("Description", value); }

        public bool Exempted { get => Get<bool>("Exempted"); set => Set("Exempted", value); }

        public long FKGSTID { get => Get<long>("FKGSTID"); set => Set("FKGSTID", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public string HSNCODE { get => Get<string>("HSNCODE"); set => Set("HSNCODE", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string ShortDesc { get => Get<string>("ShortDesc"); set => Set("ShortDesc", value); }
    }
}
