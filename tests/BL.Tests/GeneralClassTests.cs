/*
 * Exercises shared helpers of the business layer without a database. The tests cover a spreadsheet
 * written and read back, a saved query connection string encrypted before its save fails, an
 * EAN-13 check digit, a signed e-invoice token decoded to its document details, and a loaded
 * header row turned into a receipt model through JSON. Each test builds its input in memory. The
 * classes that take a connection get one that cannot be reached.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using GeneralClass;
using BL.Main;
using BL.Reports;
using BrironexDataControls.DataSets;
using ERP.Data.ViewModel.Transaction;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    public class GeneralClassTests
    {
        /// <summary>
        /// Points at port 1 of the local machine with a one-second timeout, so any database call
        /// fails within about a second.
        /// </summary>
        const string NoServer = "Server=localhost,1;Database=ERP;User ID=erp;Password=erp;Connect Timeout=1;TrustServerCertificate=true";

        [Fact]
        public void LibExcelWritesEmptyCellsAsWhatBrironexConvertGivesAndReadsTheBookBack()
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("Stock");
            dt.Columns.Add("Qty", typeof(decimal));
            dt.Columns.Add("Sold", typeof(bool));
            dt.Columns.Add("Batch", typeof(string));
            dt.Columns.Add("Expiry", typeof(DateTime));
            // The first row is all nulls, to show how each column type is written when empty; the
            // second row holds one value of each type.
            dt.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            dt.Rows.Add(12.5m, true, "B1", new DateTime(2026, 12, 31));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            // As blImportMasters exports: no column widths, dates month first.
            LibExcel excel = new LibExcel(path);
            excel.MMddyyyyFormat = true;

            Assert.True(excel.SetDataToBook(path, ds, 0, null, true));
            DataTable read = new LibExcel(path).GetDataFromBook(path).Tables["Stock"];
            // The file is removed before the assertions run, so a failing assertion leaves no
            // temporary file behind.
            File.Delete(path);

            Assert.Equal(new[] { "Qty", "Sold", "Batch", "Expiry" }, new[] { read.Columns[0].ColumnName, read.Columns[1].ColumnName, read.Columns[2].ColumnName, read.Columns[3].ColumnName });
            // Every cell comes back as text: the empty decimal reads "0", the empty bool "False",
            // and the empty string and date both read "".
            Assert.Equal(new object[] { "0", "False", "", "" }, read.Rows[0].ItemArray);
            Assert.Equal(new object[] { "12.5", "True", "B1", "12/31/2026" }, read.Rows[1].ItemArray);
        }

        [Fact]
        public void QueryConnectionIsSavedEncryptedTheSameEachTimeAndReadsBack()
        {
            blQueryDesigner query = new blQueryDesigner(NoServer, new SystemDef(), new ReturnTypes());
            drQueryStepMas step = query.dsQuery.QueryStep_Mas.GetNewRow();
            step.Connection = "Server=Branch2;Database=ERP";
            query.dsQuery.QueryStep_Mas.AddRow(step);
            string error = "";

            // The connection is encrypted before the save, which has no server to reach.
            Assert.ThrowsAny<Exception>(() => query.blSaveData(ref error));
            string cipher = step.EncConnection;
            // The second save encrypts the same text again. The next assertion needs the same
            // cipher both times, so for a given input the encryption gives the same output.
            Assert.ThrowsAny<Exception>(() => query.blSaveData(ref error));

            Assert.NotEqual(step.Connection, cipher);
            Assert.Equal(cipher, step.EncConnection);
            // As blGetUniqueData reads it back for the editor.
            Assert.Equal("Server=Branch2;Database=ERP", AESEncryption.Decrypt(cipher));
        }

        [Fact]
        public void BarcodeCheckDigitIsTheEAN13One()
        {
            // The product master and the invoice lines warn when the last digit differs; both
            // look the barcode up on the server first.
            Assert.Equal(1, EAN13Checksum.Checksum("4006381333931"));
            // The check digit weights the first twelve digits 1 and 3 alternately. For the first
            // code they sum to 89, and (10 - 9) mod 10 = 1. For the second code the sum is 130,
            // which gives 0.
            Assert.Equal(0, EAN13Checksum.Checksum("8901234567890"));
        }

        [Fact]
        public void SignedEInvoiceIsDecodedToItsDocumentDetails()
        {
            // Base64url without padding: standard Base64 with '=' stripped, '+' changed to '-' and
            // '/' changed to '_'.
            static string Part(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // The payload's bytes give '+' and '/' in plain Base64, which the portal sends as '-' and '_'.
            string data = Newtonsoft.Json.JsonConvert.SerializeObject(new { DocDtls = new { Typ = "INV", No = "SI/7??", Dt = "05/01/2026" } });
            // The token has three dot-separated parts. The payload's data field holds the document
            // JSON as a string, so the decoder has to parse JSON nested inside JSON.
            string signed = Part("{\"alg\":\"RS256\"}") + "." + Part(Newtonsoft.Json.JsonConvert.SerializeObject(new { data, iss = "NIC" })) + "." + Part("sig");

            DocDtls doc = new blEInvoice(NoServer, new SystemDef(), new ReturnTypes()).DecodeSignedInv(signed).DocDtls;

            Assert.Equal(("INV", "SI/7??", "05/01/2026"), (doc.Typ, doc.No, doc.Dt));
        }

        [Fact]
        public void ReceiptModelKeepsItsDefaultsForTheHeadersNullColumns()
        {
            // As blReceipts.blGetData turns the loaded header table into its web model.
            DataTable header = new DataTable("Transaction");
            header.Columns.Add("PKInvID", typeof(long));
            header.Columns.Add("EntryDate", typeof(DateTime));
            header.Columns.Add("ThroughBank", typeof(bool));
            header.Columns.Add("TrnStatus", typeof(string));
            header.Rows.Add(DBNull.Value, DBNull.Value, true, "A");
            // Serializing a table gives a JSON array; with one row, dropping the brackets leaves
            // the single object the model is read from.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(header).Replace("[", "").Replace("]", "");

            ReceiptPaymentModel model = BrironexJsonConvert.DeserializeObject<ReceiptPaymentModel>(json);

            // The null PKInvID and EntryDate come out as 0 and DateTime.MinValue, while the filled
            // columns keep their values.
            Assert.Equal((0L, DateTime.MinValue, true, "A"), (model.PKInvID, model.EntryDate, model.ThroughBank, model.TrnStatus));
        }
    }
}
