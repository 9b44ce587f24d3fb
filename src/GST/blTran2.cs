/*
 * Produces the GST TRAN-2 return. blGenerateData runs a procedure for a month and year, and
 * blExportData reads the stock data for a month and writes it into an Excel workbook through
 * LibExcel. The export expects three tables: table 0 holds the detail lines, table 1 the section 4
 * rows with central and integrated tax, and table 2 the section 5 rows with state tax. Two sheets
 * are created, a form-shaped summary and a detail list with one column per field. The workbook is
 * saved to Path only when detail rows exist.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;
using BL.Main;
using libxl;
using System.IO;

namespace BL.GST
{
    internal class blTran2 : blBase
    {
        public blTran2()
        {
        }
        public blTran2(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        public void blGenerateData(int Month, int Year)
        {
            // Runs the generation procedure without reading any result; the export below fetches
            // its data separately.
            GlobalConnection.ExecuteSP("uspGenerateTran2", new string[] { "Month", "Year" }, new object[] { Month,Year }, ConnectionString);
        }
        public bool blExportData(string Path,int Month)
        {
            // Stays true only when the first table has rows and the workbook is written; otherwise
            // false is returned.
            bool flag = true;
            // The month is the only filter passed, so the year given to blGenerateData is not part
            // of this read.
            DataSet dataSet = GlobalConnection.GetDataSet("uspGetTranStk", new string[] { "Month" }, new object[] { Month }, ConnectionString);
            // Only table 0 is checked here. Tables 1 and 2 are indexed directly further down, so
            // the procedure must return at least three tables whenever table 0 has rows.
            if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // LibExcel is created with the same Path that the workbook is later saved to. Its
                // oBook and format fields supply the sheets and cell styles used throughout.
                LibExcel libExcel = new LibExcel(Path);
                // The form sheet is added first, so it is the first tab, even though the detail
                // sheet is written first below.
                Sheet sheet = libExcel.oBook.addSheet("GST-TRAN-2");
                Sheet sheet2 = libExcel.oBook.addSheet("GST-TRAN-2 Detail");
                // Column widths for the detail sheet are set before any writes, and column 6,
                // which holds MRP, gets the widest setting.
                sheet2.setCol(0, 5, 15);
                sheet2.setCol(6, 6, 30);
                sheet2.setCol(7,25, 20);
                // Row 0 holds 28 headers for columns 0 to 27, in the same order the data loop
                // writes each row.
                sheet2.writeStr(0, 0, "Product Name");
                sheet2.writeStr(0, 1, "Product Alias");
                sheet2.writeStr(0, 2, "HSNCODE");
                sheet2.writeStr(0, 3, "Lot No.");
                sheet2.writeStr(0, 4, "Batch");
                sheet2.writeStr(0, 5, "Color");
                sheet2.writeStr(0, 6, "MRP");
                sheet2.writeStr(0, 7, "Opening Qty");
                sheet2.writeStr(0, 8, "Sales Qty");
                sheet2.writeStr(0,9, "Sales Value");
                sheet2.writeStr(0, 10, "SGST");
                sheet2.writeStr(0, 11, "CGST");
                sheet2.writeStr(0, 12, "IGST");
                sheet2.writeStr(0, 13, "ITC");
                sheet2.writeStr(0, 14, "Closing Qty");
                sheet2.writeStr(0, 15, "Purchase Entry No.");
                sheet2.writeStr(0, 16, "Purchase Entry Date");
                sheet2.writeStr(0, 17, "Purchase Ref. No.");
                sheet2.writeStr(0, 18, "Purchase Ref. Date");
                sheet2.writeStr(0, 19, "Quantity");
                sheet2.writeStr(0, 20, "Rate");
                sheet2.writeStr(0, 21, "Amount");
                sheet2.writeStr(0, 22, "Tax Amount");
                sheet2.writeStr(0, 23, "Excise Amount");
                sheet2.writeStr(0, 24, "Purchase Tax Type");
                sheet2.writeStr(0, 25, "Sales Tax Type");
                sheet2.writeStr(0, 26, "Stock Location");
                sheet2.writeStr(0, 27, "Taxable Amount");
                // Data rows start at row 1, directly under the header, with one spreadsheet row
                // per detail line.
                int i = 1;
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    sheet2.writeStr(i, 0, row["NameToDisplay"].ToString());
                    sheet2.writeStr(i, 1, row["ProdAlias"].ToString());
                    sheet2.writeStr(i, 2, row["HSNCode"].ToString());
                    // Lot number, batch and color are written as text through ToString, so a
                    // database null shows as an empty cell.
                    sheet2.writeStr(i, 3, row["FKLotID"].ToString());
                    sheet2.writeStr(i, 4, row["Batch"].ToString());
                    sheet2.writeStr(i, 5, row["Color"].ToString());
                    sheet2.writeNum(i, 6, BrironexConvert.ToDouble(row["MRP"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 7, BrironexConvert.ToDouble(row["OpQty"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 8, BrironexConvert.ToDouble(row["OutQty"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 9, BrironexConvert.ToDouble(row["OutVal"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 10, BrironexConvert.ToDouble(row["SGST"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 11, BrironexConvert.ToDouble(row["CGST"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 12, BrironexConvert.ToDouble(row["IGST"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 13, BrironexConvert.ToDouble(row["ITC"]), libExcel.oNumD2Format);
                    // Closing Qty is computed here rather than read: OpQty 10 and OutQty 4 give 6.
                    sheet2.writeNum(i, 14, BrironexConvert.ToDouble(row["OpQty"])-BrironexConvert.ToDouble(row["OutQty"]), libExcel.oNumD2Format);
                    sheet2.writeStr(i, 15, row["InvoiceNo"].ToString());
                    // Invoice and reference dates are written through ToString, so they land as
                    // text rather than as spreadsheet date values.
                    sheet2.writeStr(i, 16, row["InvoiceDate"].ToString());
                    sheet2.writeStr(i, 17, row["RefNo"].ToString());
                    sheet2.writeStr(i, 18, row["RefDate"].ToString());
                    sheet2.writeNum(i, 19, BrironexConvert.ToDouble(row["Qty"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 20, BrironexConvert.ToDouble(row["Rate"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 21, BrironexConvert.ToDouble(row["Value"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 22, BrironexConvert.ToDouble(row["TaxAmt"]), libExcel.oNumD2Format);
                    sheet2.writeNum(i, 23, BrironexConvert.ToDouble(row["ExciseAmt"]), libExcel.oNumD2Format);
                    sheet2.writeStr(i, 24, row["PTaxCode"].ToString());
                    sheet2.writeStr(i, 25, row["STaxCode"].ToString());
                    sheet2.writeStr(i, 26, row["StockLocation"].ToString());
                    sheet2.writeNum(i, 27, BrironexConvert.ToDouble(row["TaxableAmt"]), libExcel.oNumD2Format);

                    i++;
                }
                sheet.setCol(1, 1, 20);
                sheet.setCol(2,7 , 10);
                sheet.setCol(8, 8, 15);
                // j is the row cursor for the form sheet. Every block writes at j and then
                // advances it, and a bare j++ leaves a blank row.
                int j = 0;
                // Title lines are merged across columns 0 to 16 so that the wrapped text spans the
                // form width.
                sheet.setMerge(j, j, 0, 16);
                sheet.writeStr(j, 0, "Form GST TRAN-2 ", libExcel.oLTextBoldWrap);
                j++;
                sheet.setMerge(j, j, 0,16);
                sheet.writeStr(j, 0, "[See Rule 117(4)]", libExcel.oLTextBoldWrap);
                j++;
                sheet.setMerge(j, j, 0,16);
                sheet.writeStr(j, 0, "1.GSTIN ", libExcel.oLTextBoldWrap);
                j++;
                sheet.setMerge(j, j, 0,16);
                sheet.writeStr(j, 0, "2.Name of Taxable person- ", libExcel.oLTextBoldWrap);
                j++;
                sheet.setMerge(j, j, 0,16);
                // Rows 0 to 4 hold the title lines. The extra increment below leaves row 5 blank,
                // so section 4 starts at row 6.
                sheet.writeStr(j, 0, "3. Tax Period:  month...............................year....................", libExcel.oLTextBoldWrap);
                j++;
                j++;
                sheet.setMerge(j, j, 0,16);
                sheet.writeStr(j, 0, "4.Details of inputs held on stock on appointed date in respect of which he is not in possession of any invoice/document evidencing payment of tax carried forward to Electronic Credit ledger.", libExcel.oLTextBoldWrap);
                j++;
                // In the group headings, columns 0 to 2 and 3 to 7 are merged, and column 8 stands
                // alone for the closing balance.
                sheet.setMerge(j, j, 0,2);
                sheet.writeStr(j, 0, "Opening stock for the tax period", libExcel.oLTextBoldBorder);
                sheet.setMerge(j, j, 3,7);
                sheet.writeStr(j, 3, "Outward supply made", libExcel.oCTextBoldBorder);
                sheet.writeStr(j, 8, "Closing balance", libExcel.oCTextBoldBorder);
                j++;
                sheet.writeStr(j, 0, "HSN as applicable   ", libExcel.oLTextBoldWrapBorder);
                sheet.writeStr(j, 1, "Unit", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 2, "Qty.", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 3, "Qty", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 4, "Value", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 5, "Central Tax", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 6, "Integrated Tax", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 7, "ITC allowed", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 8, "Qty", libExcel.oCTextBoldWrapBorder);
                j++;
                // A row of column numbers 1 to 9 follows the captions, so data starts four rows
                // after the section heading, at row 10.
                sheet.writeStr(j, 0, "1", libExcel.oLTextBoldWrapBorder);
                sheet.writeStr(j, 1, "2",libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 2, "3", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 3, "4", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 4, "5", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 5, "6", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 6, "7", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 7, "8", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 8, "9", libExcel.oCTextBoldWrapBorder);
                j++;
                // Each table 1 row becomes one bordered line. With two rows, they fill rows 10 and
                // 11 and j ends at 12.
                if (dataSet.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[1].Rows)
                    {
                        // Unit comes only from tables 1 and 2; the detail sheet has no unit
                        // column.
                        sheet.writeStr(j, 0, row["HSNCode"].ToString(), libExcel.oLTextBorder);
                        sheet.writeStr(j, 1, row["Unit"].ToString(),libExcel.oLTextBorder);
                        sheet.writeNum(j, 2, BrironexConvert.ToDouble(row["Qty"]), libExcel.oNumD2Border);
                        sheet.writeNum(j, 3, BrironexConvert.ToDouble(row["OutQty"]), libExcel.oNumD2Border);
                        sheet.writeNum(j, 4, BrironexConvert.ToDouble(row["Value"]), libExcel.oNumD2Border);
                        // Section 4 takes CGST and IGST from the row, while SGST is reported only
                        // in section 5.
                        sheet.writeNum(j, 5, BrironexConvert.ToDouble(row["CGST"]), libExcel.oNumD2Border);
                        sheet.writeNum(j, 6, BrironexConvert.ToDouble(row["IGST"]), libExcel.oNumD2Border);
                        sheet.writeNum(j, 7, BrironexConvert.ToDouble(row["ITC"]), libExcel.oNumD2Border);
                        // Closing quantity is again Qty minus OutQty; for example, 8 minus 3 gives
                        // 5.
                        sheet.writeNum(j, 8, BrironexConvert.ToDouble(row["Qty"])-BrironexConvert.ToDouble(row["OutQty"]), libExcel.oNumD2Border);                        
                        j++;
                    }
                }
                else
                {
                    // With no rows, one empty bordered line is formatted so the grid still shows a
                    // body row, and j then moves past it.
                    sheet.setCellFormat(j, 0, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 1, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 2, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 3, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 4, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 5, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 6, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 7, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 8, libExcel.oLTextBorder);
                    j++;
                }
                // Two blank rows separate the sections, so after two data rows section 5 starts at
                // row 14.
                j++;
                j++;
                // From here on, merges run across columns 0 to 20 instead of 0 to 16.
                sheet.setMerge(j, j, 0,20);
                sheet.writeStr(j, 0, "5. Credit of State Tax on the stock mentioned in 4 above(To be there only in states having VAT at single point)", libExcel.oLTextBoldWrap);
                j++;
                sheet.setMerge(j, j, 0,2);
                sheet.writeStr(j, 0, "Opening stock for the tax period", libExcel.oLTextBoldBorder);
                // Section 5 has one column fewer than section 4, with a single State Tax column.
                // The outward supply group therefore merges columns 3 to 6, and the closing
                // balance moves to column 7.
                sheet.setMerge(j, j, 3, 6);
                sheet.writeStr(j, 3, "Outward supply made", libExcel.oCTextBoldBorder);
                sheet.writeStr(j, 7, "Closing balance", libExcel.oCTextBoldBorder);
                j++;
                sheet.writeStr(j, 0, "HSN as applicable   ", libExcel.oLTextBoldWrapBorder);
                sheet.writeStr(j, 1, "Unit", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 2, "Qty.", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 3, "Qty", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 4, "Value", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 5, "State Tax", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 6, "ITC allowed", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 7, "Qty", libExcel.oCTextBoldWrapBorder);
                j++;
                sheet.writeStr(j, 0, "1", libExcel.oLTextBoldWrapBorder);
                sheet.writeStr(j, 1, "2", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 2, "3", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 3, "4", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 4, "5", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 5, "6", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 6, "7", libExcel.oCTextBoldWrapBorder);
                sheet.writeStr(j, 7, "8", libExcel.oCTextBoldWrapBorder);
                j++;
                if (dataSet.Tables[2].Rows.Count>0)
                {
                    foreach (DataRow row in dataSet.Tables[2].Rows)
                    {
                        sheet.writeStr(j, 0, row["HSNCode"].ToString(), libExcel.oLTextBorder);
                        sheet.writeStr(j, 1, row["Unit"].ToString(), libExcel.oLTextBorder);
                        sheet.writeNum(j, 2, BrironexConvert.ToDouble(row["Qty"]), libExcel.oNumD2Border);
                        sheet.writeNum(j, 3, BrironexConvert.ToDouble(row["OutQty"]), libExcel.oNumD2Border);
                        sheet.writeNum(j, 4, BrironexConvert.ToDouble(row["Value"]), libExcel.oNumD2Border);
                        // State Tax is filled from SGST, and ITC goes into column 6.
                        sheet.writeNum(j, 5, BrironexConvert.ToDouble(row["SGST"]), libExcel.oNumD2Border);
                        sheet.writeNum(j, 6, BrironexConvert.ToDouble(row["ITC"]), libExcel.oNumD2Border);
                        sheet.writeNum(j, 7, BrironexConvert.ToDouble(row["Qty"])-BrironexConvert.ToDouble(row["OutQty"]), libExcel.oNumD2Border);
                        j++;
                    }
                }
                else
                {
                    // The empty case mirrors section 4 but formats only the eight columns 0 to 7.
                    sheet.setCellFormat(j, 0, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 1, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 2, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 3, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 4, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 5, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 6, libExcel.oLTextBorder);
                    sheet.setCellFormat(j, 7, libExcel.oLTextBorder);
                    j++;
                }
                // The verification block follows after one blank row. Each line is a merged text
                // row, with blank rows before Signature and before Designation.
                j++;
                sheet.setMerge(j, j, 0,20);
                sheet.writeStr(j, 0, "Verification(by authorised signatory)", libExcel.oLTextBoldWrap);
                j++;
                sheet.setMerge(j, j, 0,20);
                sheet.writeStr(j, 0, "I hereby solemnly affirm and declare that the information given herein above is true and correct to the best of my knowledge and belief and nothing has been concealed therefrom", libExcel.oLTextBoldWrap);
                j++;
                j++;
                sheet.setMerge(j, j, 0,20);
                sheet.writeStr(j, 0, "Signature", libExcel.oLTextBoldWrap);
                j++;
                sheet.setMerge(j, j, 0,20);
                sheet.writeStr(j, 0, "Name of Authorized Signatory.........", libExcel.oLTextBoldWrap);
                j++;
                sheet.setMerge(j, j, 0,20);
                sheet.writeStr(j, 0, "Place", libExcel.oLTextBoldWrap);
                j++;
                sheet.setMerge(j, j, 0,20);
                sheet.writeStr(j, 0, "Date", libExcel.oLTextBoldWrap);
                j++;
                j++;
                sheet.setMerge(j, j, 0,20);
                sheet.writeStr(j, 0, "Designation/Status.........", libExcel.oLTextBoldWrap);                
                // Save is called only inside this branch, after both form sections and the
                // verification lines are written.
                libExcel.oBook.save(Path);
            }
            else
            {
                flag = false;
            }
            return flag;
        }
    }
}
