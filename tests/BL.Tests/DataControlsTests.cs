using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    public class DataControlsTests
    {
        private static blBase NewBase()
        {
            return new blBase("", new SystemDef(), new ReturnTypes());
        }

        [Fact]
        public void ErrorAndWarningMessagesGoToTheirOwnTablesOfTheMessageSet()
        {
            blBase bl = NewBase();
            dsMessage messages = new dsMessage();

            bl.blSetErrorMessage(messages, "Series is mandatory.", "Header");
            bl.blSetwrnMess(messages, "Rate is below cost.", "Detail");
            bl.blSetwrnMess(messages, "Qty is above stock.", "Detail");

            Assert.Equal(1, messages.Messages.Count);
            Assert.Equal("Header", messages.Messages[0].MessageCenter);
            Assert.Equal("Series is mandatory.", messages.Messages[0].Message);
            Assert.Equal(2, messages.Warnings.Count);
            Assert.Equal("Qty is above stock.", messages.Warnings[1].Message);
            Assert.Equal(0, messages.StockMessage.Count);
        }
    }
}
