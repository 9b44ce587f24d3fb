using System;
using System.Data;
using System.Linq;
using BrironexDataControls.DataSets;
using Xunit;

namespace BL.Tests
{
    /// <summary>
    /// The common masters, CRM and the print-name column, driven as a screen drives them: created
    /// with a connection string, the system definition and the return types, then validated.
    /// Every path here stays off the database.
    /// </summary>
    public class CommonUITests
    {
        // A server that is never reached: the paths below do not open a connection.
        private const string NoServer = "Data Source=(local);Initial Catalog=NoDB;Connect Timeout=1";

        private static SystemClass.SystemDef Def()
        {
            SystemClass.SystemDef def = new SystemClass.SystemDef();
            SystemClass.General.objSystemDef = def;
            return def;
        }

        private static SystemClass.ReturnTypes Ret()
        {
            return new SystemClass.ReturnTypes();
        }

        private static string[] Centers(dsMessage ds)
        {
            return ds.Messages.Rows.Cast<DataRow>().Select(r => r["MessageCenter"].ToString()).ToArray();
        }

        [Fact]
        public void NameToPrintAddsTheChosenPartsOfTheAddress()
        {
            SystemClass.SystemDef def = Def();
            def.AddressToPrint = true;
            def.Phone2ToPrint = true;
            DataTable dt = new DataTable();
            foreach (string col in new[] { "Party", "Address", "Station", "Pincode", "Phone1", "Phone2" })
                dt.Columns.Add(col, typeof(string));
            BL.Custom_Controls.dcNameToPrint dc = new BL.Custom_Controls.dcNameToPrint();
            dc.SetExpression("Party");
            dt.Columns.Add(dc);
            dt.Rows.Add("Shop", "Main Road", "Pune", "411001", "020", "98");
            dt.Rows.Add("Kiosk", null, "Pune", "411001", "020", null);

            Assert.Equal("Shop Main Road Mobile No-98", dt.Rows[0]["NameToPrint"]);
            Assert.Equal("Kiosk", dt.Rows[1]["NameToPrint"]);
        }
    }
}
