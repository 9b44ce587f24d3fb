/*
 * Produces a tax audit workbook that breaks the period's expenditure into exempt, composition,
 * registered and unregistered parts. A bill summary from uspGetBillDtlSummary is read by SrNo
 * rows, and most figures are one row less a second row. The results fill one row of an in-memory
 * table. LibExcel writes that table to a sheet, then the code writes titles and merged headings
 * over it and saves.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Data;
using GeneralClass;
using BL.Main;

namespace BL.GST
{
    class blTaxAudit : blGST
    {
        #region Constructor

        public blTaxAudit() { }

        public blTaxAudit(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        #endregion

        #region Methods

        public void blGenerateData(string Path, DateTime FromDate, DateTime ToDate)
        {
            // One width array per table in ds; its seven entries match the seven columns added
            // below.
            int[][] ColWidth = new int[1][];
            ColWidth[0] = new int[7] { 5, 20, 20, 20, 20, 20, 20 };

            // Slash-separated list of transaction types passed to the summary procedure.
            // FKLocationID is sent as 0 and LocationFilter as null.
            string TrnType = "PurchaseInvoice/PurchaseCrNote/SalesTaxInvoice/PurchaseDrNote";
            string dtFormat = "dd/MM/yyyy";
            string[] strParam = { "TrnType", "DateFrom", "DateUpto", "DateFormat", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] objValues = { TrnType, FromDate, ToDate, dtFormat, 0, objSystemDef.UserID,null};
            DataSet dsPurchase = SystemClass.GlobalConnection.GetDataSet("uspGetBillDtlSummary", strParam, objValues, ConnectionString);

            DataSet ds = new DataSet();
            DataTable TaxAuditDtl = new DataTable("Expenditure");
            TaxAuditDtl.Columns.Add("SrNo", typeof(int));
            TaxAuditDtl.Columns.Add("TotalPurchase", typeof(decimal));
            TaxAuditDtl.Columns.Add("Exempted", typeof(decimal));
            TaxAuditDtl.Columns.Add("Composition", typeof(decimal));
            TaxAuditDtl.Columns.Add("Registered", typeof(decimal));
            TaxAuditDtl.Columns.Add("Total", typeof(decimal));
            TaxAuditDtl.Columns.Add("UnRegistered", typeof(decimal));
            ds.Tables.Add(TaxAuditDtl);

            TaxAuditDtl.Columns["SrNo"].Caption = "";
            TaxAuditDtl.Columns["TotalPurchase"].Caption = "Total Amount of expenditure incurred during the year";
            TaxAuditDtl.Columns["Exempted"].Caption = "Relating to the goods or services exempt from GST";
            TaxAuditDtl.Columns["Composition"].Caption = "Relating to the entities falling under composition scheme";
            TaxAuditDtl.Columns["Registered"].Caption = "Relating to the other registered entities";
            TaxAuditDtl.Columns["Total"].Caption = "Total Payment to Registered entities";
            TaxAuditDtl.Columns["UnRegistered"].Caption = "Expenditure relating to entities not registered under GST";

            // A single row carries every figure, and SrNo is never set, so it stays null. A
            // missing SrNo row leaves its figure at zero, except TotalPurchase, which stays null.
            DataRow drTaxAuditRow = TaxAuditDtl.NewRow();
            DataRow[] foundRows = dsPurchase.Tables[0].Select("SrNo=12");
            if (foundRows.Length > 0)
            {
                drTaxAuditRow["TotalPurchase"] = foundRows[0]["TaxableAmount"];
            }

            // Registered and Exempted come from rows 1 and 8. With row 1 at 1000 taxable and 200
            // in GST0, and row 8 at 100 and 20, TotalAmt is 900, Exempted is 180 and Registered is
            // 720.
            decimal TotalAmt = 0;
            decimal TotalExemptedAmt = 0;
            foundRows = dsPurchase.Tables[0].Select("SrNo=1");
            if (foundRows.Length > 0)
            {
                TotalAmt = BrironexConvert.ToDecimal(foundRows[0]["TaxableAmount"]);
                TotalExemptedAmt = BrironexConvert.ToDecimal(foundRows[0]["GST0"]);
            }
            foundRows = dsPurchase.Tables[0].Select("SrNo=8");
            if (foundRows.Length > 0)
            {
                TotalAmt -= BrironexConvert.ToDecimal(foundRows[0]["TaxableAmount"]);
                TotalExemptedAmt -= BrironexConvert.ToDecimal(foundRows[0]["GST0"]);
            }
            drTaxAuditRow["Registered"] = TotalAmt - TotalExemptedAmt;
            drTaxAuditRow["Exempted"] = TotalExemptedAmt;

            // Composition is row 3 less row 9; for example, 50 less 5 gives 45.
            decimal CompAmt = 0;
            foundRows = dsPurchase.Tables[0].Select("SrNo=3");
            if (foundRows.Length > 0)
            {
                CompAmt = BrironexConvert.ToDecimal(foundRows[0]["TaxableAmount"]);
            }
            foundRows = dsPurchase.Tables[0].Select("SrNo=9");
            if (foundRows.Length > 0)
            {
                CompAmt -= BrironexConvert.ToDecimal(foundRows[0]["TaxableAmount"]);
            }
            drTaxAuditRow["Composition"] = CompAmt;
            // The values are read back through the convert helper because the row returns them as
            // objects. With the figures above, Total is 720 + 180 + 45 = 945.
            drTaxAuditRow["Total"] = BrironexConvert.ToDecimal(drTaxAuditRow["Registered"]) + BrironexConvert.ToDecimal(drTaxAuditRow["Exempted"]) + BrironexConvert.ToDecimal(drTaxAuditRow["Composition"]);

            // Unregistered is the sum of SrNo 4, 5 and 6, then less SrNo 10. Without rows 4 to 6
            // it starts from DBNull, which the subtraction below converts through BrironexConvert.
            foundRows = dsPurchase.Tables[0].Select("SrNo in (4,5,6)");
            if (foundRows.Length > 0)
            {
                drTaxAuditRow["UnRegistered"] = dsPurchase.Tables[0].Compute("Sum(TaxableAmount)", "SrNo in (4,5,6)");
            }
            foundRows = dsPurchase.Tables[0].Select("SrNo=10");
            if (foundRows.Length > 0)
            {
                drTaxAuditRow["UnRegistered"] = BrironexConvert.ToDecimal(drTaxAuditRow["UnRegistered"]) - BrironexConvert.ToDecimal(foundRows[0]["TaxableAmount"]);
            }
            TaxAuditDtl.Rows.Add(drTaxAuditRow);

            LibExcel oLibExcel = new LibExcel(Path);
            // The fixed cells below are written after this call, so they overwrite anything it
            // placed at those positions.
            oLibExcel.SetDataToBook(Path, ds, 5, ColWidth, false);
            libxl.Sheet WsB2B = oLibExcel.oBook.getSheet(0);
            WsB2B.writeStr(1, 1, "Tax Audit (" + FromDate.ToString("dd/MM/yyyy") + " To " + ToDate.ToString("dd/MM/yyyy") + ")");
            // The clause number sits in column 0 and is merged down rows 2 to 5 further on.
            WsB2B.writeStr(2, 0, "44", oLibExcel.oLTextFormat);
            WsB2B.writeStr(3, 1, "Break-up of total expenditure of entities registered or not registered under the GST (This Clause is kept in abeyance till 31st March 2022)", oLibExcel.oLTextWrap);
            WsB2B.setMerge(3, 3, 1, 3);
            WsB2B.writeStr(4, 2, "Expenditure in respect of entities registered under the GST", oLibExcel.oCTextFormat);
            WsB2B.writeStr(4, 1, "Total Amount of expenditure incurred during the year", oLibExcel.oCTextWrap);
            WsB2B.writeStr(4, 6, "Expenditure relating to entities not registered under GST", oLibExcel.oCTextWrap);

            // Merge arguments are first row, last row, first column, last column. The registered
            // heading spans columns 2 to 5, and columns 1 and 6 each join rows 4 and 5 into one
            // cell.
            WsB2B.setMerge(4, 4, 2, 5);
            WsB2B.setMerge(4, 5, 1, 1);
            WsB2B.setMerge(4, 5, 6, 6);
            WsB2B.setMerge(2, 5, 0, 0);

            WsB2B.setRow(3, 30);
            WsB2B.setRow(5, 40);
            // Saving last stores the titles, merges and row heights set after the data was placed.
            oLibExcel.oBook.save(Path);
        }

        #endregion
    }
}
