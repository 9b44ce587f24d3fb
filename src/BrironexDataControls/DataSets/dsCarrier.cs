/*
 * Defines a carrier master dataset with one table, Carrier_Mas, holding a carrier name, user ID
 * and PKID, and a typed row class that reads and writes those three columns by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsCarrier : BrironexDataSet
    {
        public dsCarrier()
        {
            this.DataSetName = "dsCarrier";
            this.Tables.Add(new dtCarrierMas());
        }

        /// <summary>
        /// Looks the table up by name, so a dtCarrierMas built under another name is not found and
        /// this returns null.
        /// </summary>
        public dtCarrierMas Carrier_Mas => (dtCarrierMas)this.Tables["Carrier_Mas"];
    }

    public class dtCarrierMas : BrironexDataTable<drCarrier>
    {
        public dtCarrierMas() : this("Carrier_Mas") { }

        public dtCarrierMas(string tableName) : base(tableName)
        {
            AddColumn("Carrier", typeof(string));
            AddColumn("FKUserID", typeof(long));
            AddColumn("PKID", typeof(long));
        }
    }

    public class drCarrier : BrironexDataRow
    {
        public drCarrier(DataRowBuilder builder) : base(builder) { }

        public string Carrier { get => Get<string>("Carrier"); set => Set("Carrier", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }
    }
}
