/*
 * Defines a typed DataSet with one tray master table, whose rows expose Name and Status through
 * Get and Set by column name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Tray master.</summary>
    public class dsTray : BrironexDataSet
    {
        protected dtTray dtTray_Mas;

        public dsTray()
        {
            this.DataSetName = "NewDataSet";
            this.dtTray_Mas = new dtTray();
            this.Tables.Add(this.dtTray_Mas);
            // The table is created without a name and is found here by its default name
            // "BrironexDataTable", then renamed Tray_Mas. If it were added under any other name
            // the lookup would return null and this line would throw.
            this.Tables["BrironexDataTable"].TableName = "Tray_Mas";
        }

        public dtTray Tray_Mas
        {
            get { return this.dtTray_Mas; }
        }
    }

    public class dtTray : BrironexDataTable<drTray>
    {
        public dtTray()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Name", typeof(System.String));
            AddColumn("Status", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drTray : BrironexDataRow
    {
        public drTray(DataRowBuilder builder) : base(builder) { }

        public string Name
        {
            get { return Get<string>("Name"); }
            set { Set("Name", value); }
        }

        public string Status
        {
            get { return Get<string>("Status"); }
            set { Set("Status", value); }
        }
    }
}
