/*
 * Runs the validation and reference checks of stock transfer, transfer indent, the generic
 * masters, stock valuation and hospital admission. Each test works on a freshly created class with
 * one empty header from NewHeader. It then reads either the message centers that blValidData
 * returns or the flags that call writes back on the header. Only the fields a case needs are set,
 * so the remaining messages show exactly which checks fire.
 */
using System;
using System.Linq;
using BL.HMS;
using BL.Inventory;
using BrironexDataControls.DataSets;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    /// <summary>
    /// Stock vouchers and admissions, created as a screen creates them. No SQL Server is here: the
    /// rights lookup at creation fails at once and is passed over, and every case below stops
    /// before the voucher asks the database anything.
    /// </summary>
    public class InventoryTests
    {
        /// <summary>
        /// Internal so the start tests can reuse it. The one-second timeout keeps the failed
        /// lookups short.
        /// </summary>
        internal const string NoServer = "Server=localhost,1;Database=ERP;User ID=erp;Password=erp;Connect Timeout=1;TrustServerCertificate=true";

        /// <summary>
        /// MessageCenter names the field a message belongs to. Values are trimmed and kept in
        /// message order, so the assertions check both which checks failed and in what order.
        /// </summary>
        static string[] Centers(dsMessage messages) => messages.Messages.Rows.Cast<drMessage>().Select(m => m.MessageCenter.Trim()).ToArray();

        static drTransaction NewHeader(dsPurchase ds)
        {
            // The row is added before any field is set, so every later assignment goes to the
            // stored header.
            drTransaction row = ds.Transaction.GetNewRow();
            ds.Transaction.AddRow(row);
            return row;
        }

        [Fact]
        public void StockTransferIsRefusedWithoutTransitAndNonSaleableLocations()
        {
            blStkTransfer transfer = new blStkTransfer(NoServer, new SystemDef(), new ReturnTypes());
            drTransaction header = NewHeader(transfer.dsInvoice);
            // Only the destination is set; with default settings the test expects two Header
            // messages.
            header.ToLocationID = 5;

            dsMessage messages = transfer.blValidData();

            Assert.Equal(new[] { "Header", "Header" }, Centers(messages));
        }

        [Fact]
        public void StockTransferKeepsStockInTransitUntilReceivedButReceivesAtOnceIntoTheHoldLocation()
        {
            SystemDef def = new SystemDef { InTransitStockLoc = 9 };
            blStkTransfer transfer = new blStkTransfer(NoServer, def, new ReturnTypes());
            drTransaction header = NewHeader(transfer.dsInvoice);
            // Hold location 7 decides the outcome below. A transfer to any other location waits in
            // transit, while one to the hold location counts as received.
            header.FKHoldID = 7;

            header.ToLocationID = 8;
            // blValidData writes IsReceived and TempLocationID back on the header. For destination
            // 8 the stock sits in transit location 9 and is not yet received.
            transfer.blValidData();
            Assert.False(header.IsReceived);
            Assert.Equal(9, header.TempLocationID);

            header.ToLocationID = 7;
            // The same header is checked again. With destination 7, equal to FKHoldID, the stock
            // is received at once and its temporary location is the hold location itself.
            transfer.blValidData();
            Assert.True(header.IsReceived);
            Assert.Equal(7, header.TempLocationID);
        }

        [Fact]
        public void ReceivedTransferIndentCannotBeDeletedCancelledOrMadeDraft()
        {
            blStkTransferIndent indent = new blStkTransferIndent(NoServer, new SystemDef(), new ReturnTypes());
            drTransaction header = NewHeader(indent.dsInvoice);
            string error = "";

            // A true result means the action is refused. A fresh indent is not received, so the
            // call returns false; once IsReceived is set, it returns true and the error text
            // starts with the received notice.
            Assert.False(indent.blCheckReferences(1, 2, ref error));
            header.IsReceived = true;
            Assert.True(indent.blCheckReferences(1, 2, ref error));
            Assert.StartsWith("This Indent is Received.", error);
        }

        [Fact]
        public void GenericAndScheduleMastersRefuseABlankNameWithoutLookingForDuplicates()
        {
            blGenericMaster generic = new blGenericMaster(NoServer, new SystemDef(), new ReturnTypes());
            var name = generic.dsGeneric.Generic_Mas.GetNewRow();
            // A name made only of spaces counts as blank. Each master gets exactly one message, so
            // the duplicate check, which would need the database, is never reached.
            name.GenericName = "   ";
            generic.dsGeneric.Generic_Mas.AddRow(name);
            blGenericScheduleMaster schedule = new blGenericScheduleMaster(NoServer, new SystemDef(), new ReturnTypes());
            schedule.dsGenericSchedule.Generic_Mas.AddRow(schedule.dsGenericSchedule.Generic_Mas.GetNewRow());

            Assert.Equal(new[] { "Generic Name" }, Centers(generic.blValidData()));
            Assert.Equal(new[] { "Schedule Name" }, Centers(schedule.blValidData()));
        }

        [Fact]
        public void StockValuationWithinTheGracePeriodChecksSeriesAndFinancialYear()
        {
            SystemDef def = new SystemDef
            {
                ValidTill = new DateTime(2024, 3, 1),
                CurrFRDate = new DateTime(2024, 4, 1),
                CurrTODate = new DateTime(2025, 3, 31)
            };
            blStkValuation valuation = new blStkValuation(NoServer, def, new ReturnTypes());
            drTransaction header = NewHeader(valuation.dsInvoice);
            // The entry date lies after ValidTill but before CurrFRDate, which puts it outside the
            // current financial year. The header also has no series, and the test expects two
            // Header messages.
            header.EntryDate = new DateTime(2024, 3, 30);

            dsMessage messages = valuation.blValidData();

            Assert.Equal(new[] { "Header", "Header" }, Centers(messages));
        }

        [Fact]
        public void AdmissionNeedsSeriesPatientAndWard()
        {
            blAdmissionDtl admission = new blAdmissionDtl(NoServer, new SystemDef(), new ReturnTypes());
            // IsType checks that dsInvoice is exactly a dsAdmission, the type the next test casts
            // to.
            dsAdmission ds = Assert.IsType<dsAdmission>(admission.dsInvoice);
            NewHeader(ds);

            dsMessage messages = admission.blValidData();

            // An empty header gives exactly these three messages, in this order.
            Assert.Equal(new[] { "Series", "Name", "Ward" }, Centers(messages));
        }

        [Fact]
        public void AdmissionDailyNoteNeedsDateTextAndDoctor()
        {
            blAdmissionDtl admission = new blAdmissionDtl(NoServer, new SystemDef(), new ReturnTypes());
            dsAdmission ds = (dsAdmission)admission.dsInvoice;
            drTransaction header = NewHeader(ds);
            header.FKSeriesID = 1;
            header.FKPartyID = 2;
            // Setting these three keys removes the Series, Name and Ward messages of the previous
            // test, so only the empty daily note's messages remain.
            header.FKCarrierID = 3;
            ds.DailyNotes.AddRow(ds.DailyNotes.GetNewRow());

            dsMessage messages = admission.blValidData();

            Assert.Equal(new[] { "Notes Date", "Notes", "Consulting Doctor" }, Centers(messages));
        }
    }
}
