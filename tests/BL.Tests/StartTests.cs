using System;
using System.IO;
using BL.Main;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    public class StartTests
    {
        static string Run(string Commands)
        {
            StringWriter output = new StringWriter();
            Program.RunCommands(new StringReader(Commands), output);
            return output.ToString();
        }

        [Fact]
        public void CommandLoopCreatesTheClassCallsTheMethodAndStopsAtExit()
        {
            string output = Run("blLogin blCheckStrongPwd Abcdefg1\nblLogin blCheckStrongPwd abcdefg1\nexit\nblLogin blCheckStrongPwd Abcdefg1\n");

            Assert.Equal("True" + Environment.NewLine + "False" + Environment.NewLine, output);
        }

        [Fact]
        public void CommandLoopAnswersAWrongCommandAndGoesOn()
        {
            string output = Run("blNoSuchClass blGetData\nblLogin blNoSuchMethod\nblLogin blCheckStrongPwd\nblLogin blCheckStrongPwd Abcdefg1\n");

            Assert.Equal(new[] { "No class blNoSuchClass", "No method blNoSuchMethod of blLogin takes these arguments.",
                "No method blCheckStrongPwd of blLogin takes these arguments.", "True" },
                output.TrimEnd().Split(Environment.NewLine));
        }

        [Fact]
        public void CommandLoopHandsTheClassTheValuesItsScreenGivesFirst()
        {
            // blSchemeMaster has no constructor without the During letter that its screens pass; with
            // it, the validation runs on the empty master.
            string[] output = Run("blSchemeMaster blValidData\nblSchemeMaster(S) blValidData\n").TrimEnd().Split(Environment.NewLine);

            Assert.NotEqual("There is no row at position 0.", output[0]);
            Assert.Equal("There is no row at position 0.", output[1]);
        }

        [Fact]
        public void LoginIsRefusedWhenTheServerCannotBeReached()
        {
            // Nothing listens on port 1 of this machine; the connection is given up after a second,
            // as is the check of the settings' server that blLogin makes first.
            General.gblintConnectTimeout = 1;
            string connection = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder
            {
                DataSource = "localhost,1",
                InitialCatalog = "ERP",
                ConnectTimeout = 1
            }.ConnectionString;
            string ErrorMsg = "";
            long UserID = 0;

            using (blLogin objLogin = new blLogin(connection, new SystemDef(), new ReturnTypes()))
                Assert.ThrowsAny<Exception>(() => UserID = objLogin.blValidateLogin("admin", "secret", ref ErrorMsg, ""));

            Assert.Equal(0, UserID);
        }

        [Fact]
        public void GuestIsNotRecordedWhenTheWelcomeMailCannotBeSent()
        {
            // The mistyped address makes the send fail before any server is asked; the guest is
            // recorded only after a sent mail, so the server of this connection is never reached.
            using (blLogin objLogin = new blLogin(InventoryTests.NoServer, new SystemDef(), new ReturnTypes()))
                Assert.False(objLogin.blGuestInsert("guest.example.com"));
        }
    }
}
