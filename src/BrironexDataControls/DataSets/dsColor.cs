/*
 * Defines a colour master dataset with one table, Color_Mas, holding a colour name, user ID and
 * PKID, and a typed row class that reads and writes those columns by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsColor : BrironexDataSet
    {
        public dsColor()
        {
            this.DataSetName = "dsColor";
            this.Tables.Add(new dtColorMas());
        }

        public dtColorMas Color_Mas => (dtColorMas)this.Tables["Color_Mas"];
    }

    public class dtColorMas : BrironexDataTable<drColor>
    {
        public dtColorMas() : this("Color_Mas") { }

        /// <summary>
        /// The Color_Mas property finds the table by the name given here, so a table built with any
        /// other name leaves that property null.
        /// </summary>
        public dtColorMas(string tableName) : base(tableName)
        {
            AddColumn("Color", typeof(string));
            AddColumn("FKUserID", typeof(long));
            AddColumn("PKID", typeof(long));
        }
    }

    public class drColor : BrironexDataRow
    {
        public drColor(DataRowBuilder builder) : base(builder) { }

        public string Color { get => Get<string>("Color"); set => Set("Color", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }
    }
}
