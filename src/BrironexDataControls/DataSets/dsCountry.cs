/*
 * Holds the country master in a one-table set. The constructor adds a dtCountry and renames it to
 * Country_Mas. A field keeps a reference to that table, and the Country_Mas property returns it.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Country master.</summary>
    public class dsCountry : BrironexDataSet
    {
        protected dtCountry dtCountry_Mas;

        public dsCountry()
        {
            this.DataSetName = "NewDataSet";
            this.dtCountry_Mas = new dtCountry();
            this.Tables.Add(this.dtCountry_Mas);
            // The table is found under BrironexDataTable, the name it has after its parameterless
            // constructor. Renaming it straight after Add keeps a second table of that default
            // name from clashing with it. The field and the property keep working whatever the
            // name becomes.
            this.Tables["BrironexDataTable"].TableName = "Country_Mas";
        }

        public dtCountry Country_Mas
        {
            get { return this.dtCountry_Mas; }
        }
    }

    public class dtCountry : BrironexDataTable<drCountry>
    {
        public dtCountry()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Country", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drCountry : BrironexDataRow
    {
        public drCountry(DataRowBuilder builder) : base(builder) { }

        public string Country
        {
            get { return Get<string>("Country"); }
            set { Set("Country", value); }
        }
    }
}
