/*
 * Holds one narration table and keeps a direct reference to it in a field. After adding the table
 * it renames it to Narration_Mas, and the Narration_Mas property returns the field rather than
 * looking the table up by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Standard narrations.</summary>
    public class dsNarration : BrironexDataSet
    {
        protected dtNarration dtNarration_Mas;

        public dsNarration()
        {
            this.DataSetName = "NewDataSet";
            this.dtNarration_Mas = new dtNarration();
            this.Tables.Add(this.dtNarration_Mas);
            // The table is found by the name it carried when it was added, which comes from
            // dtNarration's parameterless base constructor. If no table is named
            // BrironexDataTable, the indexer returns null and this line throws.
            this.Tables["BrironexDataTable"].TableName = "Narration_Mas";
        }

        public dtNarration Narration_Mas
        {
            get { return this.dtNarration_Mas; }
        }
    }

    public class dtNarration : BrironexDataTable<drNarration>
    {
        public dtNarration()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Description", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drNarration : BrironexDataRow
    {
        public drNarration(DataRowBuilder builder) : base(builder) { }

        public string Description
        {
            get { return Get<string>("Description"); }
            set { Set("Description", value); }
        }
    }
}
