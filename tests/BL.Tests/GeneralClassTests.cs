using System;
using System.Data;
using System.IO;
using System.Text;
using GeneralClass;
using BL.Main;
using Xunit;

namespace BL.Tests
{
    public class GeneralClassTests
    {
        [Fact]
        public void LibExcelWritesEmptyCellsAsWhatBrironexConvertGivesAndReadsTheBookBack()
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("Stock");
            dt.Columns.Add("Qty", typeof(decimal));
            dt.Columns.Add("Sold", typeof(bool));
            dt.Columns.Add("Batch", typeof(string));
            dt.Columns.Add("Expiry", typeof(DateTime));
            dt.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            dt.Rows.Add(12.5m, true, "B1", new DateTime(2026, 12, 31));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            // As blImportMasters exports: no column widths, dates month first.
            LibExcel excel = new LibExcel(path);
            excel.MMddyyyyFormat = true;

            Assert.True(excel.SetDataToBook(path, ds, 0, null, true));
            DataTable read = new LibExcel(path).GetDataFromBook(path).Tables["Stock"];
            File.Delete(path);

            Assert.Equal(new[] { "Qty", "Sold", "Batch", "Expiry" }, new[] { read.Columns[0].ColumnName, read.Columns[1].ColumnName, read.Columns[2].ColumnName, read.Columns[3].ColumnName });
            Assert.Equal(new object[] { "0", "False", "", "" }, read.Rows[0].ItemArray);
            Assert.Equal(new object[] { "12.5", "True", "B1", "12/31/2026" }, read.Rows[1].ItemArray);
        }

        [Fact]
        public void NullDBNullAndUnreadableTextGiveZeroFalseAndEmpty()
        {
            foreach (object empty in new object[] { null, DBNull.Value, "", "abc" })
            {
                Assert.Equal(0m, BrironexConvert.ToDecimal(empty));
                Assert.Equal(0L, BrironexConvert.ToInt64(empty));
                Assert.Equal(0, BrironexConvert.ToInt32(empty));
                Assert.Equal(0d, BrironexConvert.ToDouble(empty));
                Assert.False(BrironexConvert.ToBoolean(empty));
            }
            Assert.Equal("", BrironexConvert.ToString(DBNull.Value));
            Assert.Equal("", BrironexConvert.ToString(null));
            Assert.Equal('\0', BrironexConvert.ToChar(DBNull.Value));
            Assert.Equal('\0', BrironexConvert.ToChar(""));
        }

        [Fact]
        public void TextAndNumbersConvertAsTheCallersReadThem()
        {
            Assert.Equal(12.5m, BrironexConvert.ToDecimal(" 12.50 "));
            Assert.Equal(1m, BrironexConvert.ToDecimal(true));
            // Whole numbers drop the fraction: 0.40 counts as 0, and 5.2 - 5 is the fraction
            // the promotion check compares with 0.1.
            Assert.Equal(0L, BrironexConvert.ToInt64(0.40m));
            Assert.Equal(5L, BrironexConvert.ToInt64(5.2m));
            Assert.Equal(-5L, BrironexConvert.ToInt64("-5.9"));
            Assert.Equal(8901234567897L, BrironexConvert.ToLong("8901234567897"));
            Assert.Equal((short)9, BrironexConvert.ToInt16("09"));
            Assert.Equal(0, BrironexConvert.ToInt32(1e12m));
            Assert.True(BrironexConvert.ToBoolean("True"));
            Assert.True(BrironexConvert.ToBoolean(1L));
            Assert.False(BrironexConvert.ToBoolean("0"));
            // A stored tin flag "SV" is reduced to 'S'; a char code moves on to the next letter.
            Assert.Equal('S', BrironexConvert.ToChar("SV"));
            Assert.Equal('K', BrironexConvert.ToChar(BrironexConvert.ToChar('J') + 1));
        }

        [Fact]
        public void DatesReadBackFromTheirTextAndAnEmptyDateIsMinValue()
        {
            Assert.Equal(DateTime.MinValue, BrironexConvert.ToDateTime(DBNull.Value));
            Assert.Equal(DateTime.MinValue, BrironexConvert.ToDateTime(""));
            Assert.Equal(DateTime.MinValue, BrironexConvert.ToDateTime("not a date"));
            // blAllScan stores ValidTill as yyyy/MM/dd text.
            Assert.Equal(new DateTime(2026, 3, 5), BrironexConvert.ToDateTime(new DateTime(2026, 3, 5).ToString("yyyy/MM/dd")));

            string text = BrironexConvert.ToDateTimeString(new DateTime(2026, 4, 1));
            Assert.Equal("01/04/2026", text);
            Assert.Equal(new DateTime(2026, 4, 1), BrironexConvert.ToDateTime(text));
            // A printed invoice number needs a date: no date gives "".
            Assert.Equal("", BrironexConvert.ToDateTimeString(DBNull.Value));
        }

        [Fact]
        public void RoundUsesMathRoundsMidpointAndRoundQtyTheQuantityFormat()
        {
            Assert.Equal(2.34m, BrironexConvert.Round(2.345m, 2));
            Assert.Equal(2.35m, Math.Round(2.345m, 2, MidpointRounding.AwayFromZero));
            Assert.Equal(1250.5m, BrironexConvert.Round(1250.5m, 2));
            Assert.Equal(0m, BrironexConvert.Round(DBNull.Value, 2));
            Assert.Equal(12.35m, BrironexConvert.Round("12.3456", 2));

            Assert.Equal("10+1", BrironexConvert.RoundQty(10.000m, "0.###") + "+" + BrironexConvert.RoundQty(1.000m, "0.###"));
            Assert.Equal("2.5", BrironexConvert.RoundQty(2.5m));
            Assert.Equal("0", BrironexConvert.RoundQty(DBNull.Value, ""));
            Assert.Equal("3.00", BrironexConvert.RoundQty(3, "0.00"));
        }

        [Fact]
        public void AESEncryptionGivesTheSameCipherForTheSameTextAndReadsItBack()
        {
            // The financial-year lock record is stored encrypted and split again after Decrypt.
            string cipher = AESEncryption.Encrypt("R12345/250/31032026");
            Assert.NotEqual("R12345/250/31032026", cipher);
            Assert.Equal(cipher, AESEncryption.Encrypt("R12345/250/31032026"));
            Assert.Equal("R12345/250/31032026", AESEncryption.Decrypt(cipher));
            Assert.Equal("", AESEncryption.Encrypt(""));

            // A settings key encrypted by the registration serial is found again under the same
            // serial only.
            Assert.Equal(AESEncryption.EncryptByRegNo("CashDrawerCmd", "R12345"), AESEncryption.EncryptByRegNo("CashDrawerCmd", "R12345"));
            Assert.NotEqual(AESEncryption.EncryptByRegNo("CashDrawerCmd", "R12345"), AESEncryption.EncryptByRegNo("CashDrawerCmd", "R12346"));
            Assert.Equal("R12345", AESEncryption.Decrypt(AESEncryption.EncryptRegNo("R12345")));
        }

        [Fact]
        public void BarcodeCheckDigitAndSignedInvoicePartsDecode()
        {
            Assert.Equal(1, EAN13Checksum.Checksum("4006381333931"));
            Assert.Equal(0, EAN13Checksum.Checksum("8901234567890"));

            string part = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"alg\":\"RS256\"}????")).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            Assert.Equal("{\"alg\":\"RS256\"}????", Encoding.UTF8.GetString(Base64Url.Decode(part)));
        }

        public class ChequeModel
        {
            public long PKID { get; set; } = -1;
            public DateTime ChequeDate { get; set; }
            public string Remarks { get; set; }
        }

        [Fact]
        public void DeserializeObjectKeepsTheModelsDefaultsForNullColumns()
        {
            // A DataTable row as Newtonsoft writes it, with DBNull columns as null.
            ChequeModel model = BrironexJsonConvert.DeserializeObject<ChequeModel>("{\"PKID\":null,\"ChequeDate\":null,\"Remarks\":\"ok\"}");

            Assert.Equal(-1, model.PKID);
            Assert.Equal(DateTime.MinValue, model.ChequeDate);
            Assert.Equal("ok", model.Remarks);
        }
    }
}
