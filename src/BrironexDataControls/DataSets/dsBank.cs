/*
 * Declares a one-table DataSet of banks whose table names itself Bank_Mas, the name the DataSet
 * property looks it up by. Its rows are drBank.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsBank : BrironexDataSet
    {
        public dsBank()
        {
            this.DataSetName = "dsBank";
            this.Tables.Add(new dtBankMas());
        }

        public dtBankMas Bank_Mas => (dtBankMas)this.Tables["Bank_Mas"];
    }

    public class dtBankMas : BrironexDataTable<drBank>
    {
        public dtBankMas() : this("Bank_Mas") { }

        public dtBankMas(string tableName) : base(tableName)
        {
            AddColumn("Bank", typeof(string));
            AddColumn("Address", typeof(string));
            AddColumn("Station", typeof(string));
            AddColumn("Phone1", typeof(string));
            AddColumn("PKID", typeof(long));
            AddColumn("FKUserID", typeof(long));
        }
    }

    /// <summary>
    /// Only Bank, FKUserID and PKID are typed. Address, Station and Phone1 are read by column name.
    /// </summary>
    public class drBank : BrironexDataRow
    {
        public drBank(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// An unset Bank reads as an empty string; unset keys read as 0.
        /// </summary>
        public string Bank { get => Get<string>("Bank"); set => Set("Bank", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }
    }
}
