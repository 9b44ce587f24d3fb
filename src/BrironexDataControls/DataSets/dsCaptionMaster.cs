/*
 * Builds a one-table dataset of captions, each row pairing an English name with an alternate name,
 * plus region, user and modification-date columns. The dataset constructor creates the table, adds
 * it and then renames it to Caption_Mas. The Caption_Mas property hands back the stored field
 * rather than looking the table up by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Screen captions and their alternate names.</summary>
    public class dsCaptionMaster : BrironexDataSet
    {
        protected dtCaptionMaster dtCaption_Mas;

        public dsCaptionMaster()
        {
            this.DataSetName = "NewDataSet";
            this.dtCaption_Mas = new dtCaptionMaster();
            this.Tables.Add(this.dtCaption_Mas);
            // This lookup needs the table to still carry the name "BrironexDataTable" from its
            // construction. DataTableCollection returns null for an unknown name, so any other
            // starting name would throw here; afterwards the table is found as Caption_Mas.
            this.Tables["BrironexDataTable"].TableName = "Caption_Mas";
        }

        public dtCaptionMaster Caption_Mas
        {
            get { return this.dtCaption_Mas; }
        }
    }

    public class dtCaptionMaster : BrironexDataTable<drCaptionMaster>
    {
        public dtCaptionMaster()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("EnglishName", typeof(System.String));
            AddColumn("AlternateName", typeof(System.String));
            AddColumn("FKRegionID", typeof(System.Int64));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drCaptionMaster : BrironexDataRow
    {
        public drCaptionMaster(DataRowBuilder builder) : base(builder) { }

        public string EnglishName
        {
            get { return Get<string>("EnglishName"); }
            set { Set("EnglishName", value); }
        }

        public string AlternateName
        {
            get { return Get<string>("AlternateName"); }
            set { Set("AlternateName", value); }
        }
    }
}
