/*
 * Holds customer attributes in one table, CustAttribute_Mas, which has PKID and Attribute columns.
 * The property finds the table by the name that the dtCustAttribute_Mas constructor passes.
 */
using System;

namespace BrironexDataControls.DataSets
{
    /// <summary>Customer attribute master: the list and the record being edited.</summary>
    public class dsCustAttribute : BrironexDataSet
    {
        public dsCustAttribute()
        {
            this.DataSetName = "dsCustAttribute";
            this.Tables.Add(new dtCustAttribute_Mas());
        }

        public dtCustAttribute_Mas CustAttribute_Mas => (dtCustAttribute_Mas)this.Tables["CustAttribute_Mas"];
    }

    public class dtCustAttribute_Mas : BrironexDataTable<drCustAttribute_Mas>
    {
        public dtCustAttribute_Mas() : base("CustAttribute_Mas")
        {
            AddColumn("PKID", typeof(long));
            // Sets IsMandatory on the column that AddColumn returns. Only Attribute is flagged;
            // PKID is not.
            AddColumn("Attribute", typeof(string)).IsMandatory = true;
        }
    }

    public class drCustAttribute_Mas : BrironexDataRow
    {
        public drCustAttribute_Mas(System.Data.DataRowBuilder builder) : base(builder) { }

        public string Attribute { get => Get<string>("Attribute"); set => Set("Attribute", value); }
    }
}
