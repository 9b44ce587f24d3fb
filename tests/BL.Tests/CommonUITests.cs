/*
 * These tests drive the business objects as a screen does, with one pattern repeated: build an
 * object on a server string it never connects to, add a row to its DataSet, call blValidData and
 * read the refusals from the returned message set. Most assertions compare the MessageCenter of
 * each refusal, in order, or just how many refusals there are. One test instead runs the program's
 * command loop on a scripted input and reads the XML it prints back into a DataSet. The last test
 * checks the computed print-name column against options set on the shared system definition.
 */
using System;
using System.Data;
using System.Linq;
using BL.CommonUI;
using BrironexDataControls.DataSets;
using Xunit;

namespace BL.Tests
{
    /// <summary>
    /// The common masters and the print-name column, driven as a screen drives them: created
    /// with a connection string, the system definition and the return types, then validated.
    /// Every path here stays off the database.
    /// </summary>
    public class CommonUITests
    {
        // A server that is never reached: the paths below do not open a connection.
        private const string NoServer = "Data Source=(local);Initial Catalog=NoDB;Connect Timeout=1";

        /// <summary>
        /// Each call makes a fresh definition and installs it as the global
        /// SystemClass.General.objSystemDef. Code that reads the global then sees the same object
        /// the test configures, and a test's settings do not carry into the next test that calls
        /// Def.
        /// </summary>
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

        /// <summary>
        /// Keeps the refusals in the order blValidData wrote them, so an equality assertion checks
        /// both which fields were refused and their order.
        /// </summary>
        private static string[] Centers(dsMessage ds)
        {
            return ds.Messages.Rows.Cast<DataRow>().Select(r => r["MessageCenter"].ToString()).ToArray();
        }

        [Fact]
        public void ZoneMasterRefusesAnEmptyName()
        {
            blZoneMaster bl = new blZoneMaster(NoServer, Def(), Ret());
            drZone dr = bl.dsZone.Zone_Mas.GetNewRow();
            // A name of spaces alone is refused exactly like an empty one, with the single message
            // "Zone Name".
            dr.Zone = "   ";
            bl.dsZone.Zone_Mas.AddRow(dr);

            Assert.Equal(new[] { "Zone Name" }, Centers(bl.blValidData()));
        }

        [Fact]
        public void CaptionMasterAsksForTheEnglishNameBeforeTheAlternateOne()
        {
            blCaptionMaster bl = new blCaptionMaster(NoServer, Def(), Ret());
            drCaptionMaster dr = bl.dsCaptionMaster.Caption_Mas.GetNewRow();
            bl.dsCaptionMaster.Caption_Mas.AddRow(dr);
            // Traced: with no names there is one refusal; with only the English name there is
            // still one; with both names set there is none.
            Assert.Single(bl.blValidData().Messages.Rows);

            dr.EnglishName = "Customer";
            Assert.Single(bl.blValidData().Messages.Rows);

            dr.AlternateName = "Client";
            Assert.Empty(bl.blValidData().Messages.Rows);
        }

        [Fact]
        public void SchemeMasterNeedsScopeQuantityAndFreeItem()
        {
            blSchemeMaster bl = new blSchemeMaster('S', NoServer, Def(), Ret());
            drDiscountMas dr = bl.dsSchemeMas.Discount_Mas.GetNewRow();
            bl.dsSchemeMas.Discount_Mas.AddRow(dr);

            // An empty row gives three refusals.
            Assert.Equal(3, bl.blValidData().Messages.Count);
            // The instance's During is stamped on the row that is validated and saved.
            Assert.Equal('S', dr.During);

            dr.FKProdID = 7;
            dr.ApplyQty = 10;
            // Every other field is now filled, so the blank unit is the only refusal; the digit
            // '1' then clears it.
            dr.ApplyQtyUnit = ' ';
            dr.FreeQty = 1;
            Assert.Equal(new[] { "Unit" }, Centers(bl.blValidData()));

            dr.ApplyQtyUnit = '1';
            Assert.Empty(bl.blValidData().Messages.Rows);
        }

        [Fact]
        public void AdvanceBookingChecksRequiredFieldsThenTheDateOrder()
        {
            blAdvanceBooking bl = new blAdvanceBooking(NoServer, Def(), Ret());
            drAdvBooking dr = bl.dsAdvBooking.AdvBooking.GetNewRow();
            bl.dsAdvBooking.AdvBooking.AddRow(dr);
            // Required fields are reported in this order. The date-order check only runs once they
            // all pass.
            Assert.Equal(new[] { "Booking Date", "Accom Type OR Accom", "From Date", "From Time", "Reference" }, Centers(bl.blValidData()));

            // A booking by room type alone is not checked against the database for clashes.
            dr.BookingDate = new DateTime(2025, 4, 1);
            dr.FKAccomTypeID = 3;
            dr.FromDate = new DateTime(2025, 4, 10);
            dr.FromTime = "10:00";
            dr.Reference = "Walk-in";
            Assert.Empty(bl.blValidData().Messages.Rows);

            // A to-date of 9 April, one day before the 10 April from-date, is refused under
            // "Advance Booking".
            dr.ToDate = new DateTime(2025, 4, 9);
            Assert.Equal(new[] { "Advance Booking" }, Centers(bl.blValidData()));
        }

        [Fact]
        public void MailScheduleDropsUnusedRecipientsAndChecksTheSchedule()
        {
            blSendSms bl = new blSendSms(NoServer, Def(), Ret());
            drMailSMSSchedule dr = bl.dsMailSMSSchedule.MailSMSSchedule_Mas.GetNewRow();
            // SendToList and ToGiveMailID keep their defaults here. Validation then empties the
            // typed address and deletes the contact rows instead of refusing them.
            dr.MailFlag = 'E';
            dr.TranFlag = 'F';
            dr.FKFormID = 12;
            dr.EMailID = "a@b.example";
            bl.dsMailSMSSchedule.MailSMSSchedule_Mas.AddRow(dr);
            drContact contact = bl.dsMailSMSSchedule.Contact_Mas.GetNewRow();
            contact.Party = "Shop";
            bl.dsMailSMSSchedule.Contact_Mas.AddRow(contact);

            // Neither a list nor a typed address: both are cleared and nothing is refused.
            Assert.Empty(bl.blValidData().Messages.Rows);
            Assert.Equal("", dr.EMailID);
            Assert.Empty(bl.dsMailSMSSchedule.Contact_Mas.Rows);
        }

        [Fact]
        public void MailScheduleRefusesWhatItsOptionsMakeInvalid()
        {
            blSendSms bl = new blSendSms(NoServer, Def(), Ret());
            drMailSMSSchedule dr = bl.dsMailSMSSchedule.MailSMSSchedule_Mas.GetNewRow();
            dr.MailFlag = ' ';
            dr.TranFlag = ' ';
            dr.ToGiveMailID = true;
            bl.dsMailSMSSchedule.MailSMSSchedule_Mas.AddRow(dr);
            // The blank flags plus the request for an address with none given yield three
            // refusals.
            Assert.Equal(3, bl.blValidData().Messages.Count);

            // A monthly repeat of a form schedule needs at least 15 days, and a list may not take
            // several addresses.
            dr.MailFlag = 'U';
            dr.TranFlag = 'F';
            dr.FKFormID = 5;
            dr.ToGiveMailID = true;
            dr.SendToList = true;
            dr.EMailID = "a@b.example;c@d.example";
            dr.RepeatEvery = "M";
            dr.RecurEveryDay = 14;
            // Two refusals, one for each rule above: 14 days is under the 15 needed, and the list
            // is given two addresses split by ';'.
            Assert.Equal(2, bl.blValidData().Messages.Count);

            // A report schedule needs a start time and, for weekly reports, the week days.
            dr.TranFlag = 'R';
            dr.SendToList = false;
            dr.EMailID = "a@b.example";
            dr.StartDate = new DateTime(2025, 4, 1);
            dr.StartTime = "00:00";
            dr.Report = 'W';
            Assert.Equal(2, bl.blValidData().Messages.Count);
        }

        [Fact]
        public void MailScheduleToAListNeedsAChosenContact()
        {
            blSendSms bl = new blSendSms(NoServer, Def(), Ret());
            drMailSMSSchedule dr = bl.dsMailSMSSchedule.MailSMSSchedule_Mas.GetNewRow();
            dr.MailFlag = 'E';
            dr.TranFlag = 'T';
            dr.FKFormID = 3;
            dr.SendToList = true;
            dr.SendAttachment = true;
            dr.AttachmentType = "PDF";
            bl.dsMailSMSSchedule.MailSMSSchedule_Mas.AddRow(dr);
            drContact contact = bl.dsMailSMSSchedule.Contact_Mas.GetNewRow();
            contact.Party = "Shop";
            bl.dsMailSMSSchedule.Contact_Mas.AddRow(contact);
            // The one contact was never marked Selected, so sending to a list is refused once.
            Assert.Single(bl.blValidData().Messages.Rows);

            // A saved schedule read back without party names has every contact chosen.
            dr.PKID = 9;
            contact.Party = "";
            // With PKID set and Party empty, validation marks the contact Selected itself, and
            // nothing is refused.
            Assert.Empty(bl.blValidData().Messages.Rows);
            Assert.True(contact.Selected);

            // A transaction schedule that sends an attachment must say its type.
            dr.AttachmentType = "";
            // SendAttachment is still true, so the emptied type is the only refusal.
            Assert.Single(bl.blValidData().Messages.Rows);
        }

        [Fact]
        public void TheCommandLoopListsTheIntegrationSchedulesThroughTheMailJob()
        {
            Def();
            System.IO.StringWriter output = new System.IO.StringWriter();
            // The script calls blMail's blGetDataToSchedule with the arguments I, S, an empty
            // quoted string and 0, then exits. Whatever the loop writes must parse as the XML of a
            // DataSet with one table.
            Program.RunCommands(new System.IO.StringReader("blMail blGetDataToSchedule I S \"\" 0\nexit\n"), output);

            DataSet ds = new DataSet();
            ds.ReadXml(new System.IO.StringReader(output.ToString()));
            DataTable dt = Assert.Single(ds.Tables.Cast<DataTable>());
            Assert.Equal(new[] { "PKFormID", "FormDesc", "Col1" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The schedulable forms include the Pharmarack import order under the negative ID -9.
            Assert.Contains(dt.Rows.Cast<DataRow>(), r => r["PKFormID"].ToString() == "-9" && r["FormDesc"].ToString() == "PHARMARACK (Import Order)");
            // The row count equals the number of distinct PKFormID values, so no form is listed
            // twice.
            Assert.Equal(dt.Rows.Count, dt.Rows.Cast<DataRow>().Select(r => r["PKFormID"]).Distinct().Count());
        }

        [Fact]
        public void NameToPrintAddsTheChosenPartsOfTheAddress()
        {
            // Only the address and the second phone are switched on. Station, pincode and the
            // first phone stay out of the result although the rows have them.
            SystemClass.SystemDef def = Def();
            def.AddressToPrint = true;
            def.Phone2ToPrint = true;
            DataTable dt = new DataTable();
            foreach (string col in new[] { "Party", "Address", "Station", "Pincode", "Phone1", "Phone2" })
                dt.Columns.Add(col, typeof(string));
            BL.Custom_Controls.dcNameToPrint dc = new BL.Custom_Controls.dcNameToPrint();
            // The expression names the party column the print name starts from, and it is set
            // before the column joins the table. The rows below read the result under the name
            // NameToPrint.
            dc.SetExpression("Party");
            dt.Columns.Add(dc);
            dt.Rows.Add("Shop", "Main Road", "Pune", "411001", "020", "98");
            dt.Rows.Add("Kiosk", null, "Pune", "411001", "020", null);

            // Traced: "Shop", then the address "Main Road", then Phone2 "98" under the label
            // "Mobile No-", joined by single spaces.
            Assert.Equal("Shop Main Road Mobile No-98", dt.Rows[0]["NameToPrint"]);
            // The null address and the null second phone add nothing, not even a space, so only
            // the party name remains.
            Assert.Equal("Kiosk", dt.Rows[1]["NameToPrint"]);
        }
    }
}
