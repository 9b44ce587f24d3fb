/*
 * Sets up a dataset with one table, ProdAttribute_Mas, holding an Attribute text and a PKID per
 * row. Only Attribute has a typed row property.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsProdAttribute : BrironexDataSet
    {
        public dsProdAttribute()
        {
            this.DataSetName = "dsProdAttribute";
            this.Tables.Add(new dtProdAttributeMas());
        }

        /// <summary>
        /// Finds the table by name on each call and returns null if the table has been renamed.
        /// </summary>
        public dtProdAttributeMas ProdAttribute_Mas => (dtProdAttributeMas)this.Tables["ProdAttribute_Mas"];
    }

    public class dtProdAttributeMas : BrironexDataTable<drProdAttributeMas>
    {
        public dtProdAttributeMas() : this("ProdAttribute_Mas") { }

        public dtProdAttributeMas(string tableName) : base(tableName)
        {
            AddColumn("Attribute", typeof(string));
            AddColumn("PKID", typeof(long));
        }
    }

    public class drProdAttributeMas : BrironexDataRow
    {
        public drProdAttributeMas(DataRowBuilder builder) : base(builder) { }

        public string Attribute { get => Get<string>("Attribute"); set => Set("Attribute", value); }
    }
}
