/*
 * Drives blGeneral, blTran, blRegistration and blQueryStepDesigner in memory. Each test builds its
 * class with an empty or unreachable connection string, fills the class's typed dataset or a
 * hand-built DataTable with only the columns the method reads, and calls one method. Results are
 * read back from the same rows, tables or ref arguments the method writes to, which shows where
 * each method puts its output. Two tests touch shared state. The registration test writes a .reg
 * file beside the executable and deletes it in a finally block. The margin test replaces the
 * static General.gbldsTax.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BL.Main;
using BrironexDataControls.DataSets;
using SystemClass;
using Xunit;

namespace BL.Tests
{
    public class MainTests
    {
        [Fact]
        public void RoundAmountBelowOneGoesToTheNearestMultipleOfTheFactor()
        {
            blGeneral objGeneral = new blGeneral("", new SystemDef(), new ReturnTypes());

            // Two cents above a multiple of 0.05 go down, and digits below a cent count too.
            Assert.Equal(12.30M, objGeneral.RoundAmount(12.32M, 0.05M));
            // 12.326 is 0.026 above 12.30 and 0.024 below 12.35, so it goes up. 12.32 is 0.02
            // above and 0.03 below, so it goes down.
            Assert.Equal(12.35M, objGeneral.RoundAmount(12.326M, 0.05M));
        }

        [Fact]
        public void TheDeductionFromInvoiceDateChoiceIsSavedApartFromTheDueDateChoiceAndReadsBack()
        {
            DataSet ds = new DataSet();
            // blSetSystemDefault writes key/value rows into a table named SysDef; the four untyped
            // columns are the ones it fills.
            DataTable dt = ds.Tables.Add("SysDef");
            foreach (string name in new[] { "PKSysDefID", "SysDefKey", "SysDefValue", "FKUserID" })
                dt.Columns.Add(name);
            // The two settings are given opposite values so the read-back can tell them apart.
            SystemDef def = new SystemDef { InvoiceDate = true, DeductionByInvoiceDate = false };

            // The rows are written before the save, which has no server to reach.
            Assert.ThrowsAny<Exception>(() => new blGeneral(InventoryTests.NoServer, def, new ReturnTypes()).blSetSystemDefault(ds, def, false, false));

            SystemDef read = new SystemDef();
            // SetSysDefToGeneral reads the SysDef rows of ds into a fresh SystemDef, so only what
            // was written can come back.
            General.SetSysDefToGeneral(ds, 0, read);
            Assert.True(read.InvoiceDate);
            Assert.False(read.DeductionByInvoiceDate);
        }

        // The PriceList table the price-list readers fill.
        private static DataTable PriceListTable(DataSet dsCSV)
        {
            // The readers add rows to a table named PriceList by column name. The test owns the
            // table so it can inspect the rows afterwards; the prices are decimals and the bounds
            // are DateTime.
            DataTable dtPrice = dsCSV.Tables.Add("PriceList");
            foreach (string col in new[] { "NameToDisplay", "Batch", "Color", "AppliedOn" })
                dtPrice.Columns.Add(col);
            dtPrice.Columns.Add("MRP", typeof(decimal));
            dtPrice.Columns.Add("Rate", typeof(decimal));
            dtPrice.Columns.Add("FromDate", typeof(DateTime));
            dtPrice.Columns.Add("ToDate", typeof(DateTime));
            return dtPrice;
        }

        [Fact]
        public void PriceListFromASheetKeepsACommaInACellAndReadsAShortMonthFirstDate()
        {
            DataSet dsFormat = new DataSet();
            dsFormat.Tables.Add("Transaction");
            // Each Detail row maps a sheet column to a price-list field. LineID "T" marks a line
            // of the transaction, and ColFormat gives the date layout where one is needed.
            DataTable dtMap = dsFormat.Tables.Add("Detail");
            dtMap.Columns.Add("LineID");
            dtMap.Columns.Add("SwilField");
            dtMap.Columns.Add("SwilFieldID", typeof(int));
            dtMap.Columns.Add("MapFieldID", typeof(int));
            dtMap.Columns.Add("ColFormat");
            // MapFieldID is the sheet column index: 0 to 4 match the Name, Batch, MRP, Rate and
            // From columns in order.
            dtMap.Rows.Add("T", "Product Name", 0, 0, "");
            dtMap.Rows.Add("T", "Batch", 1, 1, "");
            dtMap.Rows.Add("T", "MRP", 3, 2, "");
            dtMap.Rows.Add("T", "Rate", 4, 3, "");
            // MM-DD-YYYY applied to the single-digit "4-1-2026" must give 1 April, not 4 January.
            dtMap.Rows.Add("T", "From Date", 6, 4, "MM-DD-YYYY");
            DataTable dtSheet = new DataTable();
            foreach (string col in new[] { "Name", "Batch", "MRP", "Rate", "From" })
                dtSheet.Columns.Add(col);
            // Every sheet cell is a string. The comma in the name must reach NameToDisplay
            // unchanged.
            dtSheet.Rows.Add("Paracetamol, 500mg", "B1", "15", "10.5", "4-1-2026");
            DataSet dsSheet = new DataSet();
            dsSheet.Tables.Add(dtSheet);
            DataSet dsCSV = new DataSet();
            DataTable dtPrice = PriceListTable(dsCSV);
            string ErrorLog = "";

            // The result lands in dsCSV's PriceList table, and problems are added to ErrorLog
            // through the ref argument.
            new blGeneral("", new SystemDef(), new ReturnTypes()).blCreateDataSetFromPriceListExcelFormat(dsSheet, dsCSV, dsFormat, ref ErrorLog);

            DataRow dr = Assert.Single(dtPrice.Rows.Cast<DataRow>());
            Assert.Equal(("Paracetamol, 500mg", "B1", 15M, 10.5M), ((string)dr["NameToDisplay"], (string)dr["Batch"], (decimal)dr["MRP"], (decimal)dr["Rate"]));
            Assert.Equal(new DateTime(2026, 4, 1), dr["FromDate"]);
        }

        [Fact]
        public void APriceListRowWithARejectedValueIsLeftOutAndTheNextRowsStillCome()
        {
            DataTable dtSheet = new DataTable();
            for (int i = 0; i < 8; i++)
                dtSheet.Columns.Add(i.ToString());
            // With no format map, this reader works by position: column 0 becomes NameToDisplay
            // and column 3 must hold a number.
            dtSheet.Rows.Add("Crocin", "B1", "", "15", "10", "", "", "");
            // "Fifteen" in column 3 is not a number, so this row is dropped and logged while the
            // row after it is still read.
            dtSheet.Rows.Add("Dolo", "B2", "", "Fifteen", "12", "", "", "");
            dtSheet.Rows.Add("Cetzine", "B3", "", "20", "14", "", "", "");
            DataSet dsSheet = new DataSet();
            dsSheet.Tables.Add(dtSheet);
            DataSet dsCSV = new DataSet();
            DataTable dtPrice = PriceListTable(dsCSV);
            string ErrorLog = "";

            new blGeneral("", new SystemDef(), new ReturnTypes()).CreateDataSetFromPriceListExcel(dsSheet, dsCSV, ref ErrorLog);

            // A non-empty ErrorLog is the only trace of the dropped row.
            Assert.NotEqual("", ErrorLog);
            Assert.Equal(new object[] { "Crocin", "Cetzine" }, dtPrice.Rows.Cast<DataRow>().Select(dr => dr["NameToDisplay"]).ToArray());
        }

        [Fact]
        public void RegistrationIsReadFromBesideTheProgramAndNoPasswordPassesIt()
        {
            // A version tag of its own keeps this registration file apart from any other.
            string VerTag = "Test" + Guid.NewGuid().ToString("N");
            SystemDef objSystemDef = new SystemDef();
            blRegistration objRegistration = new blRegistration("", objSystemDef, new ReturnTypes());

            // No registration yet: every field is empty, which blLogin treats as a demo.
            objRegistration.ReadClientInfo(272, @"\BLTEST.EXE", VerTag, "", false, 1);
            Assert.Equal("", objSystemDef.RegPassword);
            Assert.Equal(0, objSystemDef.NoOfRegUsers);

            // Written as the LMS sync writes a demo registration: name, address and station padded into one block.
            DateTime ValidTill = new DateTime(2026, 1, 12);
            // The padded parts are separated by single spaces. Read back, each arrives trimmed:
            // name, address and station come back without their padding.
            objRegistration.WriteClientInfo(272, VerTag, "D123", "Acme Traders".PadRight(100) + " " + "12 Main Road".PadRight(150) + " " + "Pune".PadRight(20),
                @"\BLTEST.EXE", "", "FTFFFFFTFFFFF0FFFFFF", ValidTill, "1", "99999999", "1", "M", ValidTill, "", "");
            // The finally block removes the .reg file even when an assertion fails, so no
            // registration is left for later runs.
            try
            {
                objRegistration.ReadClientInfo(272, @"\BLTEST.EXE", VerTag, "", false, 1);

                Assert.Equal(("D123", "Acme Traders", "12 Main Road", "Pune"), (objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation));
                Assert.Equal((1, 1, ValidTill, "M"), (objSystemDef.NoOfRegUsers, objSystemDef.NoOfRegLocations, objSystemDef.ValidTill, objSystemDef.RegBusinessType));
                // Neither the password read back, an empty one nor an arbitrary one passes
                // blCheckPassword for this registration.
                foreach (string Password in new[] { objSystemDef.RegPassword, "", "A1B2C3D4" })
                    Assert.False(objRegistration.blCheckPassword(Password, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation,
                        objSystemDef.RegKey, objSystemDef.RegUsers, "TCS1.1", objSystemDef.ExtraFlags, objSystemDef.ValidTill, objSystemDef.RegLocations,
                        objSystemDef.AscDueDate, objSystemDef.RegBrand, objSystemDef.MasterRegSrNo, ""));
            }
            finally
            {
                // The file sits in General.gblstrExecutableDir and is named from the executable
                // name given to ReadClientInfo and WriteClientInfo, followed by VerTag.
                File.Delete(Path.Combine(General.gblstrExecutableDir, "BLTEST" + VerTag + ".reg"));
            }
        }

        [Fact]
        public void DistributorCsvRepeatsTheBillOnEachLineAndFillsOneTaxGroup()
        {
            // AmountRoundOfFactor 2 and NumberFormat "0.###" shape the text: 250.456 becomes
            // 250.46, 105.456 becomes 105.46, and 10.500 becomes 10.5.
            SystemDef objSystemDef = new SystemDef { AmountRoundOfFactor = 2, NumberFormat = "0.###", BranchGSTIN = "27AAAAA0000A1Z5" };
            DataSet ds = new DataSet();
            DataTable dtTran = ds.Tables.Add("Transaction");
            dtTran.Columns.Add("ID", typeof(long));
            dtTran.Columns.Add("DocumentNo");
            dtTran.Columns.Add("EntryDate", typeof(DateTime));
            dtTran.Columns.Add("NetAmt", typeof(decimal));
            dtTran.Columns.Add("CreditDate", typeof(DateTime));
            dtTran.Columns.Add("EWayNo");
            // One bill with NetAmt 250.456. Its number, date, net amount, credit date and e-way
            // number are repeated on every line.
            dtTran.Rows.Add(7L, "SI/7", new DateTime(2026, 1, 5), 250.456M, new DateTime(2026, 2, 4), "EW1");
            DataTable dtDtl = ds.Tables.Add("Detail");
            foreach (string col in new[] { "Alias", "NameToDisplay", "Unit2", "MfgGroupName", "GroupName", "BatchToPrint", "HSNCode" })
                dtDtl.Columns.Add(col);
            foreach (string col in new[] { "ProdConv1", "Rate", "MRPToPrint", "TotalAftDisc", "Qty", "FreeQty", "SchemeDisc", "TradeDisc", "TradeRate",
                "SCRate", "SCAmt", "TaxRate", "TaxAmt", "AdSCRate", "AdSCAmt" })
                dtDtl.Columns.Add(col, typeof(decimal));
            dtDtl.Columns.Add("ID", typeof(long));
            dtDtl.Columns.Add("SrNo", typeof(int));
            dtDtl.Columns.Add("FKProdID", typeof(long));
            dtDtl.Columns.Add("ExpiryDate", typeof(DateTime));
            // Intra-state line: SGST and CGST; the item has no alias and a comma in its name.
            DataRow dr = dtDtl.Rows.Add("", "Paracetamol, 500mg", "TAB", "Cipla", "Analgesic", "B1", "3004",
                10M, 10.5M, 15M, 105.456M, 10.500M, 1M, 0M, 2M, 9M, 6M, 6.33M, 6M, 12.66M, 0M, 0M, 7L, 1, 501L);
            // Inter-state line: IGST is the tax less the cess.
            dtDtl.Rows.Add("AMX", "Amoxicillin", "CAP", "Cipla", "Antibiotic", "B2", "3004",
                10M, 20M, 30M, 200M, 10M, 0M, 0M, 0M, 18M, 0M, 0M, 12M, 24M, 1M, 2M, 7L, 2, 502L);

            // The output is split on either line ending so the count does not depend on which one
            // the builder uses.
            string[] lines = new blGeneral("", objSystemDef, new ReturnTypes()).blCreateCSVFromDataSetSamarth(ds).ToString()
                .Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

            // A caption line, then one line for each of the two detail rows.
            Assert.Equal(3, lines.Length);
            // Splitting on commas only works because the comma in "Paracetamol, 500mg" was turned
            // into a space.
            string[] first = lines[1].Split(','), second = lines[2].Split(',');
            // Dates are written day first. With Alias empty, the fourth field falls back to
            // FKProdID 501; the second line shows its alias AMX there.
            Assert.Equal(new[] { "SI/7", "05/01/2026", "1", "501", "Paracetamol  500mg", "10 TAB" }, first[0..6]);
            Assert.Equal("", first[9]);
            // Quantities in the quantity format, without trailing zeros.
            Assert.Equal(("105.46", "10.5", "1", "250.46", "04/02/2026"), (first[12], first[13], first[14], first[21], first[23]));
            // The intra-state line fills the first two tax pairs and leaves the IGST pair empty.
            Assert.Equal(new[] { "6", "6.33", "6", "6.33", "", "" }, first[25..31]);
            Assert.Equal(new[] { "3004", "27AAAAA0000A1Z5", "EW1" }, first[33..36]);
            // The second line repeats the bill's 250.46, as every line of a bill does.
            Assert.Equal(("AMX", "250.46"), (second[3], second[21]));
            // The inter-state line leaves the first two pairs empty and fills IGST with 12 and 22.
            Assert.Equal(new[] { "", "", "", "", "12", "22" }, second[25..31]);
        }

        [Fact]
        public void ValidationStopsADocumentPastTheLicenceOrInTheLockedPeriod()
        {
            SystemDef objSystemDef = new SystemDef { ValidTill = new DateTime(2026, 1, 1) };
            blTran objTran = new blTran("", objSystemDef, new ReturnTypes());
            drTransaction drTran = objTran.dsInvoice.Transaction.GetNewRow();
            objTran.dsInvoice.Transaction.AddRow(drTran);
            // LockExtendDays is set through the column name; blValidData reads it with LockDate
            // below.
            drTran["LockExtendDays"] = 5;

            // More than 60 days past the licence: that one message, whatever else the document holds.
            drTran.EntryDate = new DateTime(2026, 3, 3);
            dsMessage dsMsg = objTran.blValidData();
            Assert.Equal("Services Discontinued", Assert.Single(dsMsg.Messages.Rows.Cast<drMessage>()).MessageCenter);

            // The 60th day passes that check; a lock on 10 March, moved 5 days earlier, still holds 2 March.
            drTran.EntryDate = new DateTime(2026, 3, 2);
            // 10 March less 5 days is 5 March, and 2 March falls before it.
            objSystemDef.LockDate = new DateTime(2026, 3, 10);
            dsMsg = objTran.blValidData();
            Assert.Equal("Invalid Date", Assert.Single(dsMsg.Messages.Rows.Cast<drMessage>()).MessageCenter);
        }

        [Fact]
        public void QuantityTotalsAreCountedInTheFirstUnit()
        {
            blTran objTran = new blTran("", new SystemDef(), new ReturnTypes());
            DataTable dt = new DataTable();
            // The units are chars. '1' counts in the first unit and '2' in the second, and
            // ProdConv1 gives the number of second units in one first unit.
            dt.Columns.Add("QtyUnit", typeof(char));
            dt.Columns.Add("FreeQtyUnit", typeof(char));
            dt.Columns.Add("ProdConv1", typeof(decimal));
            dt.Columns.Add("FreeQty", typeof(decimal));

            // 2 boxes of 10 with 5 loose free: 2.5 boxes.
            Assert.Equal(2.5M, objTran.blCalculateTotalQty(dt.Rows.Add('1', '2', 10M, 5M), 2M));
            // 25 loose with a box free: 3.5 boxes, rounded to 4 places (1 of 3 is 0.3333).
            Assert.Equal(3.5M, objTran.blCalculateTotalQty(dt.Rows.Add('2', '1', 10M, 1M), 25M));
            Assert.Equal(0.3333M, objTran.blCalculateTotalQty(dt.Rows.Add('2', '1', 3M, 0M), 1M));
            // Without a conversion the quantity stands as entered and the free quantity is left out.
            Assert.Equal(25M, objTran.blCalculateTotalQty(dt.Rows.Add('2', '1', 0M, 1M), 25M));
        }

        [Fact]
        public void CashDiscountIsAPercentOfTheChosenSubtotalOrAFlatAmount()
        {
            // AmountRoundOfFactor 2 rounds the percentage results to two places.
            blTran objTran = new blTran("", new SystemDef { AmountRoundOfFactor = 2 }, new ReturnTypes());
            dsPurchase dsInvoice = objTran.dsInvoice;
            drTransaction drTran = dsInvoice.Transaction.GetNewRow();
            dsInvoice.Transaction.AddRow(drTran);
            // The ModeForm 1 line counts; the ModeForm 2 line is the deleted one the sums must
            // skip.
            foreach ((int ModeForm, decimal AftDisc, decimal Final) in new[] { (1, 1234.6M, 1400M), (2, 500M, 590M) })
            {
                drDetail drDtl = dsInvoice.Detail.GetNewRow();
                drDtl.ModeForm = ModeForm;
                drDtl.TotalAftDisc = AftDisc;
                drDtl.FinalAmt = Final;
                dsInvoice.Detail.AddRow(drDtl);
            }
            drTran.CashDisc = 2.5M;

            // 'I': on the amount after discount; the deleted line (ModeForm 2) is left out. 30.865 rounds to the even 30.86.
            drTran.CashDiscType = "I";
            Assert.Equal(30.86M, objTran.blSetCashDiscount());
            // 'N': on the final amount with tax.
            drTran.CashDiscType = "N";
            // 2.5% of 1400 is 35. The deleted line's 590 is left out here too.
            Assert.Equal(35M, objTran.blSetCashDiscount());
            // Any other type: the value itself is the amount.
            drTran.CashDiscType = "A";
            Assert.Equal(2.5M, objTran.blSetCashDiscount());
            // blSetCashDiscount also writes its result to CashDiscAmt on the transaction row.
            Assert.Equal(2.5M, drTran.CashDiscAmt);
            // No cash discount: nothing.
            drTran.CashDisc = 0M;
            Assert.Equal(0M, objTran.blSetCashDiscount());
        }

        [Fact]
        public void InvoiceExportCarriesItsUniqueIDsServiceLinesAndChargesIntoTheExchangeSet()
        {
            SystemDef objSystemDef = new SystemDef { IsServInv = true };
            blGeneral objGeneral = new blGeneral("", objSystemDef, new ReturnTypes());
            dsPurchase dsInvoice = new dsPurchase();
            foreach ((string UniqueID, string Image) in new[] { ("SN-1", "-1"), ("SN-2", "12") })
            {
                // Image "-1" and "12" are both given, so the export's handling of each can be
                // checked.
                DataRow drUnique = dsInvoice.Tables["ProdUniqueMas"].NewRow();
                (drUnique["FKProdID"], drUnique["UniqueID"], drUnique["OutTrnID"], drUnique["OutTrnSrNo"], drUnique["Image"]) = (9L, UniqueID, 7L, 1L, Image);
                dsInvoice.Tables["ProdUniqueMas"].Rows.Add(drUnique);
            }
            DataTable dtServ = dsInvoice.Tables.Add("ServSalesInv_Dtl");
            foreach (string Col in ("FKServSalesInvID FKSeriesID ServSalesInvSrNo FKServID ServName ServCharge ServUnit ChargePUnit ConsumedQty GrossAmt TaxAmt ServTax "
                + "ServTaxAmt EduTax EduTaxAmt HighEduTax HighEduTaxAmt TotalAftDisc ModeForm Remarks ServType ServFrDate ServToDate PostingAccId DiscAmt FKServCatgID ServCatgName").Split(' '))
                dtServ.Columns.Add(Col);
            DataRow drServ = dtServ.NewRow();
            (drServ["FKServSalesInvID"], drServ["FKSeriesID"], drServ["ServName"], drServ["DiscAmt"], drServ["ModeForm"]) = ("7", "3", "Installation", "50", "0");
            dtServ.Rows.Add(drServ);
            drBillingHead drHead = dsInvoice.BillingHeadDtl.GetNewRow();
            (drHead["FKID"], drHead["Account"], drHead["Amount"]) = (7L, "Freight", 20M);
            dsInvoice.BillingHeadDtl.AddRow(drHead);

            DataSet dsExport = objGeneral.AddData("SINV", dsInvoice, "", "", 0, 1, new dsCommon(), false, "", false, false, false, false, false);

            // The imports read the unique IDs as table 2, by the exporting invoice's line.
            DataRow[] drs = dsExport.Tables[2].Select("OutTrnID = 7 And OutTrnSrNo = 1");
            Assert.Equal(new[] { "SN-1", "SN-2" }, drs.Select(dr => (string)dr["UniqueID"]));
            // Image "-1" is exported as DBNull, while "12" is kept as it is.
            Assert.Equal(new object[] { DBNull.Value, "12" }, drs.Select(dr => dr["Image"]));
            DataRow drExpServ = Assert.Single(dsExport.Tables["ServInv_Dtl"].Rows.Cast<DataRow>());
            Assert.Equal((7L, 3L, "Installation", 50M), ((long)drExpServ["FKServInvID"], (long)drExpServ["FKServInvSrID"], (string)drExpServ["ServName"], (decimal)drExpServ["ServDisc"]));
            DataRow drExpHead = Assert.Single(dsExport.Tables["BillingHead_Dtl"].Rows.Cast<DataRow>());
            Assert.Equal((7L, "Freight", 20M), ((long)drExpHead["FKInvID"], (string)drExpHead["AccountName"], (decimal)drExpHead["Amount"]));

            // Without service invoicing the service lines stay behind.
            objSystemDef.IsServInv = false;
            // With IsServInv off, the ServInv_Dtl table is still present but has no rows.
            Assert.Empty(objGeneral.AddData("SINV", dsInvoice, "", "", 0, 1, new dsCommon(), false, "", false, false, false, false, false).Tables["ServInv_Dtl"].Rows);
        }

        [Fact]
        public void ALooseRateIsConvertedToTheCaseLotMRPUnit()
        {
            blTran objTran = new blTran("", new SystemDef { AmountRoundOfFactor = 2 }, new ReturnTypes());
            // 5 a piece, 10 pieces a box and a case of 12 boxes: 600 a case.
            decimal Rate = 5M;
            // ConvertRate writes the converted rate back into Rate through ref: 5 times 10 times
            // 12 is 600.
            objTran.ConvertRate('2', '3', 10M, 1, 12, ref Rate);
            Assert.Equal(600M, Rate);
        }

        [Fact]
        public void AReplacementNoteTotalsItsLiveReplacementLinesOnly()
        {
            // ReplID 2 marks a replacement line and SaleableID 1 a saleable return.
            blTran objTran = new blTran("", new SystemDef { AmountRoundOfFactor = 2 }, new ReturnTypes { SaleableID = 1, ReplID = 2 });
            objTran.TranAlias = "SGRN";
            dsPurchase dsInvoice = objTran.dsInvoice;
            dsInvoice.Transaction.AddRow(dsInvoice.Transaction.GetNewRow());
            // A live replacement line of 400 and a deleted one of 250 in Detail, plus a saleable
            // return of 400 in Return.
            foreach ((dtDetail dtLines, int ModeForm, long ReturnTypeID, decimal AftDisc) in new[] { (dsInvoice.Detail, 0, 2L, 400M), (dsInvoice.Detail, 2, 2L, 250M), (dsInvoice.Return, 0, 1L, 400M) })
            {
                drDetail drDtl = dtLines.GetNewRow();
                (drDtl["ModeForm"], drDtl["ReturnTypeID"], drDtl["TaxCalcMethod"], drDtl["TotalAftDisc"], drDtl["FinalAmt"]) = (ModeForm, ReturnTypeID, 'N', AftDisc, AftDisc);
                dtLines.AddRow(drDtl);
            }

            // blSetTotalForGrid writes TotalAmt and ReturnAmt onto the first Transaction row.
            objTran.blSetTotalForGrid(dsInvoice);

            // The deleted line (ModeForm 2) is left out: the goods given in replacement, as returned.
            Assert.Equal((400M, 400M), (dsInvoice.Transaction[0].TotalAmt, dsInvoice.Transaction[0].ReturnAmt));
        }

        [Fact]
        public void ADraftLineWithUniqueIDsButNoSerialStillLoads()
        {
            blTran objTran = new blTran("", new SystemDef(), new ReturnTypes());
            dsPurchase dsInvoice = objTran.dsInvoice;
            drTransaction drTran = dsInvoice.Transaction.GetNewRow();
            drTran.DraftMode = true;
            dsInvoice.Transaction.AddRow(drTran);
            // One line with no UniqueID value and one carrying the list "A,B".
            foreach (object UniqueID in new object[] { DBNull.Value, "A,B" })
            {
                drDetail drDtl = dsInvoice.Detail.GetNewRow();
                (drDtl["IsUniqueIDApplied"], drDtl["UniqueID"], drDtl["StockFlag"], drDtl["FKChallanID"], drDtl["FKInvoiceID"]) = (true, UniqueID, 'I', 0L, 0L);
                dsInvoice.Detail.AddRow(drDtl);
            }

            // The comma list is split into one ProdUniqueMas row per ID, and the line with no
            // value adds nothing without stopping the load.
            objTran.blGetUniqueIDValue(dsInvoice.Detail, dsInvoice.ProdUniqueMas, 5);

            Assert.Equal(new[] { "A", "B" }, dsInvoice.ProdUniqueMas.Rows.Cast<drProdUnique>().Select(dr => dr.UniqueID));
        }

        [Fact]
        public void ALineListsEachOfItsUnitsOnceEvenWhenOneIDEndsAnother()
        {
            blTran objTran = new blTran("", new SystemDef(), new ReturnTypes());
            dsPurchase dsInvoice = objTran.dsInvoice;
            drDetail drDtl = dsInvoice.Detail.GetNewRow();
            (drDtl["SrNo"], drDtl["StockFlag"], drDtl["FKChallanID"], drDtl["FKProdID"], drDtl["FKLotID"]) = (1L, 'O', 0L, 9L, 4L);
            dsInvoice.Detail.AddRow(drDtl);
            foreach (string UniqueID in new[] { "11", "1", "11" })
            {
                drProdUnique drUnique = dsInvoice.ProdUniqueMas.GetNewRow();
                (drUnique["PKProdUniqueID"], drUnique["FKProdID"], drUnique["FKLotID"], drUnique["OutTrnSrNo"], drUnique["Sold"], drUnique["UniqueID"]) = (7L, 9L, 4L, 1L, true, UniqueID);
                dsInvoice.ProdUniqueMas.AddRow(drUnique);
            }

            objTran.SetUniqueIDs(dsInvoice.Detail, dsInvoice.ProdUniqueMas, false);

            // The repeated "11" appears once, and "1" is kept as its own entry even though "11"
            // ends in it.
            Assert.Equal("11,1", drDtl["UniqueID"]);
        }

        [Fact]
        public void AQueryWithADeletedStepValidatesItsRemainingSteps()
        {
            blQueryStepDesigner objQuery = new blQueryStepDesigner("", new SystemDef(), new ReturnTypes());
            dsQueryMas dsQuery = objQuery.dsQuery;
            dsQuery.Query_Mas.Rows.Add("Pending orders", 4L);
            foreach (long StepID in new[] { 1L, 2L })
                dsQuery.Query_Dtl.Rows.Add(0, StepID, StepID);
            // Without AcceptChanges, Delete on a newly added row would remove it outright. After
            // it, the row stays in the table in the Deleted state, which is the case blValidData
            // has to skip.
            dsQuery.AcceptChanges();

            // The second step, as loaded, is deleted in the designer: the first one alone is checked.
            dsQuery.Query_Dtl.Rows[1].Delete();
            Assert.Empty(objQuery.blValidData().Messages.Rows);

            // A step added without a number is still reported.
            dsQuery.Query_Dtl.Rows.Add(0, 3L, 0L);
            Assert.Equal("Query", Assert.Single(objQuery.blValidData().Messages.Rows.Cast<drMessage>()).MessageCenter);
        }

        [Fact]
        public void AShelfLifeInMonthsOrYearsEndsTheDayBeforeWhenExpiryFallsOnTheFirst()
        {
            // ExpiryDay "1st" puts expiry on the first of the month, so the shelf life ends the
            // day before.
            blTran objTran = new blTran("", new SystemDef { ExpiryDay = "1st", DateFormatMfgExp = "dd/MM/yyyy" }, new ReturnTypes());
            drDetail drDtl = objTran.dsInvoice.Detail.GetNewRow();
            objTran.dsInvoice.Detail.AddRow(drDtl);
            drDtl["FKProdID"] = 1L;
            drDtl["IsExpiryApplied"] = true;
            drDtl["BestBefore"] = 24;
            drDtl["BestBeforeUnit"] = "Month";
            drDtl["MfgDate"] = new DateTime(2026, 3, 1);

            // Calling blDetailColumnChanged for MfgDate recomputes ExpiryDate from BestBefore and
            // BestBeforeUnit.
            objTran.blDetailColumnChanged(drDtl, "MfgDate", drDtl["MfgDate"], false, false, false);

            // 1 March 2026 plus 24 months is 1 March 2028. The day before is 29 February, since
            // 2028 is a leap year.
            Assert.Equal(new DateTime(2028, 2, 29), drDtl["ExpiryDate"]);

            // A shelf life of one year ends the day before the same date next year.
            drDtl["BestBefore"] = 1;
            drDtl["BestBeforeUnit"] = "Year";
            objTran.blDetailColumnChanged(drDtl, "MfgDate", drDtl["MfgDate"], false, false, false);

            // 1 March 2026 plus one year is 1 March 2027. The day before is 28 February.
            Assert.Equal(new DateTime(2027, 2, 28), drDtl["ExpiryDate"]);
        }

        [Fact]
        public void IssuingFromAvailableStockPutsBackWhatPendingOrdersHoldOnALotTheyEmpty()
        {
            blTran objTran = new blTran("", new SystemDef(), new ReturnTypes { PriceDiffID = 7 });
            dsPurchase dsInvoice = objTran.dsInvoice;
            drTransaction drTran = dsInvoice.Transaction.GetNewRow();
            (drTran.DraftMode, drTran.BillingRate) = (false, "S");
            dsInvoice.Transaction.AddRow(drTran);
            drDetail drDtl = dsInvoice.Detail.GetNewRow();
            foreach (string Col in new[] { "IsUniqueIDApplied", "IsVirtual", "AutoAlreadyPurchased" })
                drDtl[Col] = false;
            foreach (string Col in new[] { "ReturnTypeID", "FKTaxID", "Barcode", "FKLotID", "pFKLotID", "FKLinkedProdID" })
                drDtl[Col] = 0L;
            foreach (string Col in new[] { "TotFreeQty", "TotFreeQtyUnit2", "FreeQty", "GrossAmt", "LotDisc", "ExciseRate", "pTotalQty", "pTotalQtyUnit2" })
                drDtl[Col] = 0M;
            // The line asks for 5 units in every quantity column.
            foreach (string Col in new[] { "TotQty", "TotQtyUnit2", "Qty", "TotalQty", "TotalQtyUnit2" })
                drDtl[Col] = 5M;
            (drDtl["FKProdID"], drDtl["FKLocationID"], drDtl["QtyUnit"], drDtl["RateUnit"], drDtl["ExciseType"], drDtl["ProdSaleRate"], drDtl["Rate"]) = (9L, 1L, '1', '1', 'N', 10M, 10M);
            dsInvoice.Detail.AddRow(drDtl);
            // The product's one lot holds 5, all of it kept for pending orders.
            objTran.dsLots = new DataSet();
            // The tables carry no names, so they are found by position: the lots first, then the
            // stock per product and location.
            DataTable dtLots = objTran.dsLots.Tables.Add();
            foreach (string Col in new[] { "FKProdID", "FKLotID", "FKLocationID", "Barcode", "SrNo", "RowNo" })
                dtLots.Columns.Add(Col, typeof(long));
            foreach (string Col in new[] { "CurStock", "CurStockUnit2", "pQty", "ProdConv1" })
                dtLots.Columns.Add(Col, typeof(decimal));
            // The lot row holds CurStock 5, CurStockUnit2 5, pQty 5 and ProdConv1 1: all 5 in the
            // lot are held by pending orders.
            DataRow drLot = dtLots.Rows.Add(9L, 11L, 1L, 0L, 1L, 1L, 5M, 5M, 5M, 1M);
            DataTable dtStock = objTran.dsLots.Tables.Add();
            dtStock.Columns.Add("FKProdID", typeof(long));
            dtStock.Columns.Add("FKLocationID", typeof(long));
            dtStock.Columns.Add("ProdStock", typeof(decimal));
            dtStock.Rows.Add(9L, 1L, 5M);

            // blGetLotNew changes CurStock on the lot row in place as it issues stock, which is
            // why the row is read back.
            objTran.blGetLotNew(drDtl, true, dsInvoice.Detail, dsInvoice.ProdUniqueMas, false);

            // Nothing was free to issue, so the lot keeps its 5 for the lines that follow.
            Assert.Equal((5M, 5M), ((decimal)drLot["CurStock"], (decimal)drLot["CurStockUnit2"]));
        }

        [Fact]
        public void ALotDiscountOnTheLineComesOffTheNetSaleRateOncePerUnit()
        {
            blTran objTran = new blTran("", new SystemDef { AmountRoundOfFactor = 2 }, new ReturnTypes());
            // The tax list is already loaded, so FindTaxRow reads it instead of the database.
            dsTaxMaster taxes = new dsTaxMaster();
            drTaxMaster tax = taxes.Tax_Mas.GetNewRow();
            tax["PKTaxID"] = 5L;
            taxes.Tax_Mas.AddRow(tax);
            taxes.Tax_Mas.PrimaryKey = new DataColumn[] { taxes.Tax_Mas.Columns["PKTaxID"] };
            // gbldsTax is static, so the replaced tax list stays in place for any later code in
            // the same run.
            General.gbldsTax = taxes;
            drDetail drDtl = objTran.dsInvoice.Detail.GetNewRow();
            foreach (string Col in new[] { "SchemeDiscAmt", "TradeDiscAmt", "SchemeDisc", "TradeDisc", "MRP", "PurchaseRate" })
                drDtl[Col] = 0M;
            // 4 units at 100 with a lot discount of 40 on the line: 10 a unit.
            (drDtl["FKTaxID"], drDtl["FKPurchaseTaxID"], drDtl["RateUnit"], drDtl["SaleRate"], drDtl["Rate"], drDtl["TotQty"], drDtl["TotalQty"], drDtl["LotDisc"], drDtl["CostRate"])
                = (0L, 5L, '1', 100M, 100M, 4M, 4M, 40M, 60M);
            objTran.dsInvoice.Detail.AddRow(drDtl);
            decimal VendorMargin = 0, MRPMargin = 0, BillingRateMargin = 0, SaleRateMargin = 0, SaleRate = 0, MRPRate = 0, NetRate = 0, NetSaleRate = 0, CostRate = 0, PurchaseRate = 0, VATAmt = 0, TaxAmtonMRP = 0;

            objTran.blCalculateSalesMargins(drDtl, "S", ref VendorMargin, ref MRPMargin, ref BillingRateMargin, ref SaleRateMargin, ref SaleRate, ref MRPRate, ref NetRate, ref NetSaleRate,
                ref CostRate, ref PurchaseRate, ref VATAmt, ref TaxAmtonMRP);

            Assert.Equal((90M, 90M), (NetRate, NetSaleRate));
            // SaleRate and Rate are both 100, so the billing-rate margin equals the sale-rate
            // margin.
            Assert.Equal(BillingRateMargin, SaleRateMargin);
        }

        [Fact]
        public void AnOrderNumberMissingFromTheOrderListLeavesTheLineAsItWas()
        {
            blTran objTran = new blTran("", new SystemDef(), new ReturnTypes());
            drDetail drOrder = objTran.dsOrderList.InvList.GetNewRow();
            (drOrder["ValID"], drOrder["ID"], drOrder["FKSeriesID"], drOrder["SrNo"]) = ("SO/1", 3L, 1L, 1L);
            // The order list holds only "SO/1".
            objTran.dsOrderList.InvList.AddRow(drOrder);
            drDetail drDtl = objTran.dsInvoice.Detail.GetNewRow();
            (drDtl["FKProdID"], drDtl["FKOrderID"]) = (0L, 0L);
            objTran.dsInvoice.Detail.AddRow(drDtl);

            // A number that is not in the list, and one with an apostrophe in it.
            foreach (string OrderNo in new[] { "SO/2", "SO/1'A" })
                Assert.Equal("", objTran.blDetailColumnChanged(drDtl, "OrderNo", OrderNo, false, false));

            // FKOrderID keeps its 0 after both failed lookups.
            Assert.Equal(0L, drDtl["FKOrderID"]);
        }

        [Fact]
        public void AnOrderBookThatFailsToSaveKeepsItsLinesAndReturnsTheError()
        {
            blTran objTran = new blTran("", new SystemDef(), new ReturnTypes { PriceDiffID = 7 });
            dsPurchase dsOrderBook = new dsPurchase();
            drTransaction drTran = dsOrderBook.Transaction.GetNewRow();
            (drTran.DraftMode, drTran.AutoAddCustomer, drTran.AllowWalkIn) = (false, false, false);
            dsOrderBook.Transaction.AddRow(drTran);
            // A line without a lot: the save refuses it.
            drDetail drDtl = dsOrderBook.Detail.GetNewRow();
            (drDtl["ModeForm"], drDtl["StockFlag"], drDtl["FKLotID"], drDtl["FKLinkedProdID"], drDtl["ReturnTypeID"], drDtl["IsAlreadyPurchased"], drDtl["AutoAlreadyPurchased"])
                = (0, 'O', 0L, 0L, 0L, false, false);
            // The line is 'O' stock with FKLotID 0.
            dsOrderBook.Detail.AddRow(drDtl);

            // The error text ends in "\r\n", and the line is still in the dataset afterwards.
            Assert.Equal("Lots not Assigned Properly, Unable to Save Data\r\n", objTran.blSetOrderBookData(dsOrderBook));
            Assert.Single(dsOrderBook.Detail.Rows);
        }

        [Fact]
        public void ChangingTheSeriesKeepsTheReferByTheUserPickedWithItsName()
        {
            blTran objTran = new blTran("", new SystemDef(), new ReturnTypes());
            drTransaction drTran = objTran.dsInvoice.Transaction.GetNewRow();
            (drTran["PKInvID"], drTran["FKReferByID1"], drTran["ReferBy1"], drTran["FKSeriesReferByID"]) = (0L, 9L, "Ravi", 3L);
            objTran.dsInvoice.Transaction.AddRow(drTran);
            DataTable dtSeries = new DataTable();
            foreach (string Col in ("AllowAdj AllowChallan AllowFreeQty AllowOrder AllowPartScheme AllowWalkIn AllowZeroRate AutoAddCustomer AutoApplyPromo AutoOpenBatchList AutoOpenPay "
                + "AutoOpenShipping AutoVerify BHCount BillingRate BranchGSTIN CFTradeDisc CheckedByMandatory CursorOnDetail DefaultQty Description DocType ExciseType FKBankAccountID "
                + "FKHoldLocationID FKLocationID FKNonSaleableID FKReferByID FKStateID FKTaxID LockExtendDays MultiQtyEditor PaymentMode PostInAc ProdCatgFilter RateHikeBy ReferBy "
                + "ReferByMandatory ReturnType RoundOff SellLooseUnit Series SingleUniqueID StateCode StockLocation TaxCode TaxType UploadEInvoice ZeroValue").Split(' '))
                dtSeries.Columns.Add(Col);
            DataRow drSeries = dtSeries.NewRow();
            (drSeries["MultiQtyEditor"], drSeries["FKReferByID"], drSeries["ReferBy"]) = ("false", "4", "Series Agent");

            objTran.blSetSeriesInfo(drSeries);

            // The refer-by picked by the user stays, ID and name; the new series default is noted.
            Assert.Equal((9L, "Ravi", 4L), ((long)drTran["FKReferByID1"], (string)drTran["ReferBy1"], (long)drTran["FKSeriesReferByID"]));
        }

        [Fact]
        public void AReturnLineSavedTwiceHoldsOnePromotionBlockEndingInItsTag()
        {
            blTran objTran = new blTran("", new SystemDef(), new ReturnTypes()) { CheckDetailCount = false };
            dsPurchase dsInvoice = objTran.dsInvoice;
            drTransaction drTran = dsInvoice.Transaction.GetNewRow();
            foreach (string Col in new[] { "AllowWalkIn", "AutoAddCustomer", "SingleUniqueID", "MultiQtyEditor", "AutoApplyPromo", "EditPromo", "pDraftMode", "DraftMode" })
                drTran[Col] = false;
            (drTran["FKPartyID"], drTran["FKSeriesID"], drTran["PKInvID"], drTran["EntryDate"], drTran["GRDate"], drTran["LockExtendDays"]) = (4L, 1L, 0L, new DateTime(2026, 1, 5), new DateTime(2026, 1, 5), 0);
            dsInvoice.Transaction.AddRow(drTran);
            drDetail drRtn = dsInvoice.Return.GetNewRow();
            (drRtn["FKProdID"], drRtn["IsUniqueIDApplied"], drRtn["DiscDtl"], drRtn["PromoDtl"], drRtn["Remarks"]) = (9L, false, "", "PRSC7", "Damaged");
            dsInvoice.Return.AddRow(drRtn);

            objTran.blValidData();
            // A second validation of the same return line must not add a second block.
            objTran.blValidData();

            // "Damaged" followed by "PROM", the promotion "PRSC7" and "~PROM", once.
            Assert.Equal("DamagedPROMPRSC7~PROM", drRtn["Remarks"]);
        }

        [Fact]
        public void AReturnTypeSuffixHoldsForItsOwnDetailLineOnly()
        {
            DataSet dsCSV = new DataSet();
            DataTable dtTran = dsCSV.Tables.Add("Transaction");
            foreach (string Col in "DocumentNo EntryDate IsThroughBank IsCash IsCreditInv ChequeNo IsCheque CreditDate Carrier LRNo LRDate PartyStation ID".Split(' '))
                dtTran.Columns.Add(Col);
            DataTable dtDtl = dsCSV.Tables.Add("Detail");
            foreach (string Col in ("ReturnTypeID RateUnit QtyUnit FreeQtyUnit SrNo GroupAlias GroupName Alias NameToDisplay Strength MfgGroupName Batch TaxRate TradeRate "
                + "Rate MRP AddLT ExciseRate Qty FreeQty TradeDisc SchemeDisc SchemeDiscType BarCode ID").Split(' '))
                dtDtl.Columns.Add(Col);
            // An expired line, then a plain line of the same bill and one of the next bill.
            string Csv = "H,1.0,SI/1,05/01/2026\nT-E,,,A1,,Crocin\nT,,,A2,,Dolo\nH,1.0,SI/2,06/01/2026\nT,,,A3,,Cetzine\n";
            string ErrorLog = "";

            // ExpiryID 2 is the value the expired line is expected to receive.
            new blGeneral("", new SystemDef(), new ReturnTypes { ExpiryID = 2 })
                .CreateDataSetFromCSVA1(new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Csv))), dsCSV, false, true, "1.0", 'P', ref ErrorLog);

            Assert.Equal("", ErrorLog);
            // Only the "T-E" line gets ReturnTypeID "2". The plain lines after it, on the same
            // bill and the next, stay DBNull.
            Assert.Equal(new object[] { "2", DBNull.Value, DBNull.Value }, dtDtl.Rows.Cast<DataRow>().Select(dr => dr["ReturnTypeID"]).ToArray());
        }
    }
}
