/*
 * Builds a purchase register workbook from the data set returned by uspGetGSTR1 and writes a run
 * log. Only ExportType "XLS" produces a workbook: a blank Read Me sheet and a Purchase Register
 * sheet with a header block, column titles and one row per record of table 20. Error messages from
 * table 21 are collected after the save. The log file is written whatever the export type, and it
 * holds only a line break when nothing was generated.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.OleDb;
using System.IO;
using System.Data;
using GeneralClass;
using BL.Main;
using Newtonsoft.Json;

namespace BL.GST
{
    class blPurchaseRegister : blGST
    {
        #region Constructor

        public blPurchaseRegister() { }

        public blPurchaseRegister(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// DateFrom and DateUpto bound the procedure's query and also name the tax period; Monthly
        /// decides whether one month or a range of months is printed.
        /// </summary>
        public void blGenerateData(string Path, DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID, string ExportType, bool IsConsolidated, bool Monthly)
        {
            StringBuilder sbLog = new StringBuilder();
            string message = "";
            string[] strParam = { "DateFrom", "DateUpto", "FKUserID", "IsConsolidated", "ExportType", "New" };
            // Values line up with strParam by position; New is always sent as 1.
            object[] objValues = { DateFrom, DateUpto, FKUserID, IsConsolidated, ExportType, 1 };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetGSTR1", strParam, objValues, ConnectionString);
            if (ExportType == "XLS")
            {
                int r;

                string strMonth = "";
                if (Monthly)
                {
                    // Monthly uses only DateUpto's month name. Otherwise both ends are joined, so
                    // April to June gives "April-June". Month names follow the current culture.
                    strMonth = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(DateUpto.Month);
                }
                else
                {
                    strMonth = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(DateFrom.Month) + "-" + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(DateUpto.Month);
                }
                LibExcel oLibExcel = new LibExcel(Path);
                oLibExcel.oBook.addSheet("Read Me");
                libxl.Sheet WsB2B = oLibExcel.oBook.addSheet("Purchase Register");
                // Sets columns 0 through 11, the twelve columns used below, to width 23.
                WsB2B.setCol(0, 11, 23);

                WsB2B.writeStr(0, 1, "GSTIN of recipient*:", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(0, 2, objSystemDef.BranchGSTIN, oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(0, 3, "Financial year*:", oLibExcel.oLTextBoldBorder);
                // The financial year is the start year plus the last two digits of the end year,
                // so 2023 and 2024 give "2023-24".
                WsB2B.writeStr(0, 4, objSystemDef.CurrFRDate.Year.ToString() + "-" + objSystemDef.CurrTODate.Year.ToString().Remove(0, 2), oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(1, 1, "Trade/Legal name:", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(1, 2, objSystemDef.BranchName, oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(1, 3, "Tax period*:", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(1, 4, strMonth, oLibExcel.oLTextBoldBorder);

                WsB2B.writeStr(4, 0, "GSTIN of supplier*", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 1, "Trade/Legal name", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 2, "Type of inward supplies*", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 3, "Document type*", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 4, "Document number*", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 5, "Document date*", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 6, "Taxable value*", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 7, "Total tax*", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 8, "Integrated tax", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 9, "Central tax", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 10, "State/UT tax", oLibExcel.oLTextBoldBorder);
                WsB2B.writeStr(4, 11, "Cess", oLibExcel.oLTextBoldBorder);
                // Data starts at row 5, below the two header rows and the titles on row 4; rows 2
                // and 3 stay empty.
                r = 5;
                Double TotalTaxAmt = 0;
                foreach (DataRow drB2B in ds.Tables[20].Rows)
                {
                    // Total tax is the sum of the four tax columns; for example, IGST 18, CGST 0,
                    // SGST 0 and cess 2 give 20. It is recomputed for each row, so nothing carries
                    // over between records.
                    TotalTaxAmt = BrironexConvert.ToDouble(drB2B["IGSTAmt"]) + BrironexConvert.ToDouble(drB2B["CGSTAmt"]) + BrironexConvert.ToDouble(drB2B["SGSTAmt"]) + BrironexConvert.ToDouble(drB2B["CessAmt"]);
                    WsB2B.writeStr(r, 0, BrironexConvert.ToString(drB2B["GSTNo"]), oLibExcel.oLTextBorder);
                    WsB2B.writeStr(r, 1, BrironexConvert.ToString(drB2B["PartyName"]), oLibExcel.oLTextBorder);
                    // The inward supply type is fixed to B2B for every row.
                    WsB2B.writeStr(r, 2, "B2B", oLibExcel.oLTextBorder);
                    WsB2B.writeStr(r, 3, BrironexConvert.ToString(drB2B["DocumentType"]), oLibExcel.oLTextBorder);
                    WsB2B.writeStr(r, 4, BrironexConvert.ToString(drB2B["InvoiceNo"]), oLibExcel.oLTextBorder);
                    WsB2B.writeStr(r, 5, BrironexConvert.ToString(drB2B["InvoiceDate"]), oLibExcel.oLTextBorder);
                    WsB2B.writeNum(r, 6, BrironexConvert.ToDouble(drB2B["TaxableAmt"]), oLibExcel.oNumD2Border);
                    WsB2B.writeNum(r, 7, TotalTaxAmt, oLibExcel.oNumD2Border);
                    WsB2B.writeNum(r, 8, BrironexConvert.ToDouble(drB2B["IGSTAmt"]), oLibExcel.oNumD2Border);
                    WsB2B.writeNum(r, 9, BrironexConvert.ToDouble(drB2B["CGSTAmt"]), oLibExcel.oNumD2Border);
                    WsB2B.writeNum(r, 10, BrironexConvert.ToDouble(drB2B["SGSTAmt"]), oLibExcel.oNumD2Border);
                    WsB2B.writeNum(r, 11, BrironexConvert.ToDouble(drB2B["CessAmt"]), oLibExcel.oNumD2Border);
                    r = r + 1;
                }
                oLibExcel.oBook.save(Path);
                message = "Excel File " + Path + " Generated";
                // Table 21 is optional. The count check avoids an index error when the procedure
                // returns fewer tables, and each ErrorMessage becomes one log line.
                if (ds.Tables.Count > 21 && ds.Tables[21].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[21].Rows)
                    {
                        sbLog.AppendLine(dr["ErrorMessage"].ToString());
                    }
                }
            }
            // The log goes to a fixed file name under the executable's SWILTemp folder and
            // replaces any earlier log. The message comes first, followed by the error lines.
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\SWILTemp\GSTR1Error.txt", message + "\r\n" + sbLog.ToString());
        }

        #endregion
    }
}
