/*
 * Defines a one-table set for Generic_Mas with GenericName and PKID. The table's constructor fixes
 * the name that the set's accessor casts back.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsGeneric : BrironexDataSet
    {
        public dsGeneric()
        {
            this.DataSetName = "dsGeneric";
            this.Tables.Add(new dtGenericMas());
        }

        public dtGenericMas Generic_Mas => (dtGenericMas)this.Tables["Generic_Mas"];
    }

    public class dtGenericMas : BrironexDataTable<drGenericMas>
    {
        public dtGenericMas() : this("Generic_Mas") { }

        public dtGenericMas(string tableName) : base(tableName)
        {
            AddColumn("GenericName", typeof(string));
            AddColumn("PKID", typeof(long));
        }
    }

    /// <summary>
    /// Only GenericName has a typed property, so PKID is reached by column name.
    /// </summary>
    public class drGenericMas : BrironexDataRow
    {
        public drGenericMas(DataRowBuilder builder) : base(builder) { }

        public string GenericName { get => Get<string>("GenericName"); set => Set("GenericName", value); }
    }
}
