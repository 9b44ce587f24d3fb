/*
 * Defines a category-group dataset with one table, CatgGroup_Mas, whose rows carry a group name,
 * an integer level and a PKID. The typed row exposes only the name and level, so PKID is reached
 * through its column name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsCategoryGroupLevel : BrironexDataSet
    {
        public dsCategoryGroupLevel()
        {
            this.DataSetName = "dsCategoryGroupLevel";
            this.Tables.Add(new dtCatgGroupMas());
        }

        public dtCatgGroupMas CatgGroup_Mas => (dtCatgGroupMas)this.Tables["CatgGroup_Mas"];
    }

    public class dtCatgGroupMas : BrironexDataTable<drCatgGroupMas>
    {
        public dtCatgGroupMas() : this("CatgGroup_Mas") { }

        /// <summary>
        /// The CatgGroup_Mas property looks up the name passed here, so only a table built with
        /// "CatgGroup_Mas" can be found through it.
        /// </summary>
        public dtCatgGroupMas(string tableName) : base(tableName)
        {
            AddColumn("CategoryGroup", typeof(string));
            AddColumn("GroupLevel", typeof(int));
            AddColumn("PKID", typeof(long));
        }
    }

    public class drCatgGroupMas : BrironexDataRow
    {
        public drCatgGroupMas(DataRowBuilder builder) : base(builder) { }

        public string CategoryGroup { get => Get<string>("CategoryGroup"); set => Set("CategoryGroup", value); }

        public int GroupLevel { get => Get<int>("GroupLevel"); set => Set("GroupLevel", value); }
    }
}
