using System;
using System.Data;
using System.IO;
using System.Xml.Linq;
using Microsoft.Data.SqlClient;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    public class SystemClassTests
    {
        [Fact]
        public void GetDatabaseInfoReadsTheSettingsShippedBesideTheProgram()
        {
            XElement file = XElement.Load(Path.Combine(AppContext.BaseDirectory, General.SettingsFile));

            Assert.True(General.GetDatabaseInfo());

            Assert.Equal((string)file.Element("Server"), General.gblstrServerName);
            Assert.Equal((string)file.Element("Database"), General.gblstrDBName);
            Assert.Equal((string)file.Element("LogDatabase"), General.gblstrLogDBName);
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(General.ConnectionString);
            Assert.Equal(General.gblstrServerName, csb.DataSource);
            Assert.Equal(General.gblstrDBName, csb.InitialCatalog);
            // No UserID in the file: the Windows account logs in.
            Assert.Equal(string.IsNullOrEmpty((string)file.Element("UserID")), csb.IntegratedSecurity);
        }

        [Fact]
        public void GetMessageTakesTheLoadedTextOfItsKeyThenTheBuiltInOneAndFillsTheArguments()
        {
            // A message table that blLogin finds short gets the built-in texts added; its own stay.
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("MsgDtl");
            dt.Columns.Add("PKMsgKey", typeof(string));
            dt.Columns.Add("Message", typeof(string));
            dt.Rows.Add("Empty", "Please enter {0}");
            GlobalError.gbldsMsgDtl = ds;
            GlobalError.AddDefaultData();
            try
            {
                Assert.Equal("Please enter Rebate A/c", GlobalError.GetMessage("Empty", "Rebate A/c"));
                Assert.Equal("To Date cannot be less than From Date.", GlobalError.GetMessage(GlobalError.MessageType.NtLessThan, "To Date", "From Date"));
                // A key the table lacks is shown as it is: callers also pass ready texts.
                Assert.Equal("Invalid GSTIN/UIN Format", GlobalError.GetMessage("Invalid GSTIN/UIN Format"));
            }
            finally
            {
                GlobalError.gbldsMsgDtl = null;
                GlobalError.AddDefaultData();
            }
        }

        [Fact]
        public void SetSysDefToGeneralCopiesStoredKeysIntoSystemDefWithTheUsersOwnRowsLast()
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("SysDefaults");
            dt.Columns.Add("SysDefKey", typeof(string));
            dt.Columns.Add("SysDefValue", typeof(string));
            dt.Columns.Add("FKUserID", typeof(long));
            dt.Rows.Add("CompanyName", "Shree Traders", 0L);
            dt.Rows.Add("Promt1", "Doctor", 0L);          // stored under another name
            dt.Rows.Add("BatchYN", "True", 0L);
            dt.Rows.Add("HSNWidthInGSTR", "6", 0L);
            dt.Rows.Add("EditRate", "False", 0L);
            dt.Rows.Add("EditRate", "True", 7L);           // the user's own right wins
            dt.Rows.Add("EditMRP", "True", 8L);            // another user's row is not read
            dt.Rows.Add("NoSuchSetting", "1", 0L);
            dt.Rows.Add("FRDate", "01/04/2026", 0L);       // saved day first by blSetSystemDefault
            SystemDef def = new SystemDef();

            General.SetSysDefToGeneral(ds, 7, def);

            Assert.Equal("Shree Traders", def.CompanyName);
            Assert.Equal("Doctor", def.Prompt1);
            Assert.True(def.DefBatch);
            Assert.Equal(6, def.HSNWidthInGSTR);
            Assert.True(def.EditRate);
            Assert.False(def.EditMRP);
            Assert.Equal(new DateTime(2026, 4, 1), def.FRDate);
        }

        [Fact]
        public void NoOfDaysCarriesAMonthPastDecemberIntoTheNextYear()
        {
            // The VAT forms ask for Month + 1 and Month + 2 of a quarter.
            Assert.Equal(31, General.NoOfDays(13, 2023));
            Assert.Equal(29, General.NoOfDays(14, 2023));
            Assert.Equal(28, General.NoOfDays(2, 2023));
        }

        [Fact]
        public void ValidateGSTINPassesAPartyWithoutGSTAndRefusesAWrongNumber()
        {
            // The customer, vendor, branch and ledger masters check the GSTIN before they test it
            // for blanks; those masters read the database when created, so the rule is checked here.
            Assert.True(General.ValidateGSTIN("", new SystemDef()));
            Assert.True(General.ValidateGSTIN("  ", new SystemDef()));
            Assert.False(General.ValidateGSTIN("27AAPFU0939F1Z", new SystemDef()));
        }
    }
}
