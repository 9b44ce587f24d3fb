/*
 * Holds MAC address rows per application, with two status columns and a user ID, in a single table
 * that is renamed to Mac_Mas after it is added. drMac exposes the address and the application name
 * as typed properties.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>MAC addresses allowed for an application.</summary>
    public class dsMac : BrironexDataSet
    {
        protected dtMac dtMac_Mas;

        public dsMac()
        {
            this.DataSetName = "NewDataSet";
            this.dtMac_Mas = new dtMac();
            this.Tables.Add(this.dtMac_Mas);
            // dtMac's constructor names no table, so the freshly added table is found as
            // BrironexDataTable and renamed. The Mac_Mas property reaches the table through the
            // field, not through this name.
            this.Tables["BrironexDataTable"].TableName = "Mac_Mas";
        }

        public dtMac Mac_Mas
        {
            get { return this.dtMac_Mas; }
        }
    }

    public class dtMac : BrironexDataTable<drMac>
    {
        public dtMac()
        {
            AddColumn("MacAddress", typeof(System.String));
            AddColumn("AppName", typeof(System.String));
            AddColumn("MacStatus", typeof(System.String));
            AddColumn("LogStatus", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drMac : BrironexDataRow
    {
        public drMac(DataRowBuilder builder) : base(builder) { }

        public string MacAddress
        {
            get { return Get<string>("MacAddress"); }
            set { Set("MacAddress", value); }
        }

        public string AppName
        {
            get { return Get<string>("AppName"); }
            set { Set("AppName", value); }
        }
    }
}
