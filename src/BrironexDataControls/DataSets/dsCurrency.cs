/*
 * Holds the currency master in a one-table set. The constructor adds a dtCurrency, renames it to
 * Currency_Mas and keeps it in a field for the Currency_Mas property. drCurrency gives typed
 * access only to the Currency column.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Currency master.</summary>
    public class dsCurrency : BrironexDataSet
    {
        protected dtCurrency dtCurrency_Mas;

        public dsCurrency()
        {
            this.DataSetName = "NewDataSet";
            this.dtCurrency_Mas = new dtCurrency();
            this.Tables.Add(this.dtCurrency_Mas);
            // The lookup only succeeds while the new table still has its default name. Adding
            // another unrenamed table of that name first would make the two names clash.
            this.Tables["BrironexDataTable"].TableName = "Currency_Mas";
        }

        public dtCurrency Currency_Mas
        {
            get { return this.dtCurrency_Mas; }
        }
    }

    public class dtCurrency : BrironexDataTable<drCurrency>
    {
        public dtCurrency()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Currency", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drCurrency : BrironexDataRow
    {
        public drCurrency(DataRowBuilder builder) : base(builder) { }

        public string Currency
        {
            get { return Get<string>("Currency"); }
            set { Set("Currency", value); }
        }
    }
}
