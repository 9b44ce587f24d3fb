/*
 * Holds one table, MktGroup_Mas, with a group name, ID, alias and user ID. The property finds the
 * table by the same name its default constructor gives it. drMktGroupMas types only GroupName, so
 * the other columns are read by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsMkgMktMaster : BrironexDataSet
    {
        public dsMkgMktMaster()
        {
            this.DataSetName = "dsMkgMktMaster";
            this.Tables.Add(new dtMktGroupMas());
        }

        /// <summary>
        /// Returns null rather than throwing if no table of that name exists, since
        /// DataTableCollection's name indexer does so.
        /// </summary>
        public dtMktGroupMas MktGroup_Mas => (dtMktGroupMas)this.Tables["MktGroup_Mas"];
    }

    public class dtMktGroupMas : BrironexDataTable<drMktGroupMas>
    {
        public dtMktGroupMas() : this("MktGroup_Mas") { }

        public dtMktGroupMas(string tableName) : base(tableName)
        {
            AddColumn("GroupName", typeof(string));
            AddColumn("PKID", typeof(long));
            AddColumn("FKUserID", typeof(long));
            AddColumn("Alias", typeof(string));
        }
    }

    public class drMktGroupMas : BrironexDataRow
    {
        public drMktGroupMas(DataRowBuilder builder) : base(builder) { }

        public string GroupName { get => Get<string>("GroupName"); set => Set("GroupName", value); }
    }
}
