/*
 * Holds one table, MktCompany_Mas, with a company ID, name, alias and user ID. The MktCompany_Mas
 * property casts the table found under that name, so the default constructor's name and the
 * property string must agree.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Marketing company master.</summary>
    public class dsMktCompany : BrironexDataSet
    {
        public dsMktCompany()
        {
            this.DataSetName = "dsMktCompany";
            this.Tables.Add(new dtMktCompany());
        }

        public dtMktCompany MktCompany_Mas => (dtMktCompany)this.Tables["MktCompany_Mas"];
    }

    /// <summary>Typed table whose rows are <see cref="drMktCompany"/>.</summary>
    public class dtMktCompany : BrironexDataTable<drMktCompany>
    {
        public dtMktCompany() : this("MktCompany_Mas") { }

        public dtMktCompany(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("CompanyName", typeof(string));
            AddColumn("Alias", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drMktCompany : BrironexDataRow
    {
        public drMktCompany(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// Only CompanyName is typed; PKID, Alias and FKUserID are reached by column name.
        /// </summary>
        public string CompanyName { get => Get<string>("CompanyName"); set => Set("CompanyName", value); }
    }
}
