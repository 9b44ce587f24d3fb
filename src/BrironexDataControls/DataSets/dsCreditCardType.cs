/*
 * Holds credit card types in a one-table set. The constructor adds a dtCreditCardType, renames it
 * to CreditCardType_Mas and keeps it in a field for the property. drCreditCardType gives typed
 * access to the type name and its posting key.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Credit card types and the account each posts to.</summary>
    public class dsCreditCardType : BrironexDataSet
    {
        protected dtCreditCardType dtCreditCardType_Mas;

        public dsCreditCardType()
        {
            this.DataSetName = "NewDataSet";
            this.dtCreditCardType_Mas = new dtCreditCardType();
            this.Tables.Add(this.dtCreditCardType_Mas);
            // Renames the table from the default name it got without a tableName. The property
            // returns the field, so it does not depend on this name.
            this.Tables["BrironexDataTable"].TableName = "CreditCardType_Mas";
        }

        public dtCreditCardType CreditCardType_Mas
        {
            get { return this.dtCreditCardType_Mas; }
        }
    }

    public class dtCreditCardType : BrironexDataTable<drCreditCardType>
    {
        public dtCreditCardType()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("CreditCardType", typeof(System.String));
            AddColumn("FKPostingID", typeof(System.Int64));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drCreditCardType : BrironexDataRow
    {
        public drCreditCardType(DataRowBuilder builder) : base(builder) { }

        public string CreditCardType
        {
            get { return Get<string>("CreditCardType"); }
            set { Set("CreditCardType", value); }
        }

        /// <summary>
        /// Read and written as a long through the base row. PKID, FKUserID and DATE_MODIFIED have
        /// no typed property on this row class.
        /// </summary>
        public long FKPostingID
        {
            get { return Get<long>("FKPostingID"); }
            set { Set("FKPostingID", value); }
        }
    }
}
