/*
 * Provides a single MasterIDs table whose rows carry a master type, a party master ID, alias and
 * name, a linked ID, a party ID and a party type. The table uses BrironexDataRow itself as its row
 * type, so there are no typed properties and columns are read by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsMasterIDs : BrironexDataSet
    {
        public dsMasterIDs()
        {
            this.DataSetName = "dsMasterIDs";
            this.Tables.Add(new dtMasterIDs());
        }

        public dtMasterIDs MasterIDs => (dtMasterIDs)this.Tables["MasterIDs"];
    }

    public class dtMasterIDs : BrironexDataTable<BrironexDataRow>
    {
        public dtMasterIDs() : this("MasterIDs") { }

        public dtMasterIDs(string tableName) : base(tableName)
        {
            AddColumn("MasterType", typeof(string));
            AddColumn("PartyMasterID", typeof(long));
            AddColumn("PartyMasterAlias", typeof(string));
            AddColumn("PartyMasterName", typeof(string));
            AddColumn("FKLinkedID", typeof(long));
            AddColumn("PKPartyID", typeof(long));
            AddColumn("PartyType", typeof(string));
        }
    }
}
