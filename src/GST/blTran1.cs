/*
 * Builds the stock-transition export: one method asks a stored procedure to update stock data for
 * an ID and series pair, and the other reads a multi-table result from another stored procedure
 * and writes it into a three-sheet Excel workbook through LibExcel and the libxl sheet API. The
 * first result table drives a flat detail sheet and decides whether any file is produced. The
 * second and third tables fill the two numbered lists on the 7A sheet, and the fourth fills the
 * list on the 7C/7D sheet. Both methods use the ConnectionString held by blBase. Neither method
 * calls the other, so any order between them is left to the caller.
 */
using System;
using System.Data.OleDb;
using SystemClass;

namespace BL.GST
{
    /// <summary>
    /// Business-layer class for the transition stock report; it declares no fields of its own and
    /// reads ConnectionString from blBase.
    /// </summary>
    class blTran1 : blBase
    {
        /// <summary>
        /// Empty constructor; it hands no connection string to blBase, so a caller using it relies
        /// on the base class alone for ConnectionString.
        /// </summary>
        public blTran1()
        {

        }
        /// <summary>
        /// Forwards all three arguments unchanged to blBase; the methods below read
        /// ConnectionString from there.
        /// </summary>
        public blTran1(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
           : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        /// <summary>
        /// Runs uspUpdateTranStk for one FKID and FKSeriesID pair and returns nothing, so no result
        /// of the procedure is reported back through this method.
        /// </summary>
        public void blGenerateData(long FKID, long FKSeriesID)
        {
            // The name and value arrays are matched by position, so @FKID pairs with FKID and
            // @FKSeriesID with FKSeriesID; reordering one array without the other would swap the
            // arguments.
            string[] ParameterName = { "@FKID", "@FKSeriesID" };
            object[] ParameterValue = { FKID, FKSeriesID };
            GlobalConnection.ExecuteSP("uspUpdateTranStk", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Writes the workbook to Path and returns true when the first result table has at least
        /// one row; otherwise it returns false and saves nothing. Tables 1, 2 and 3 are then read
        /// by index without checks, so the procedure must return at least four tables whenever the
        /// first has rows.
        /// </summary>
        public bool blExportData(string Path)
        {
            // Starts true and is cleared only on the no-data branch; no other path changes it.
            bool _with1 = true;
            System.Data.DataSet ds = GlobalConnection.GetDataSet("uspGetTranStk", ConnectionString);
            // Both checks are needed: the count test guards the Tables[0] index, and an empty
            // first table means no workbook is created or saved.
            if (ds.Tables.Count>0 && ds.Tables[0].Rows.Count > 0)
            {
                // Workbook wrapper that supplies oBook and the shared cell formats used on every
                // sheet below.
                BL.Main.LibExcel oLibExcel = new BL.Main.LibExcel(Path);
                // Sheets appear in the workbook in this add order (7A, 7C/7D, detail), although
                // the detail sheet is filled first; the fill order does not matter because each
                // block writes only to its own sheet.
                libxl.Sheet ReportHeader = oLibExcel.oBook.addSheet("GST-TRAN-1(7A)");
                libxl.Sheet ReportDetail = oLibExcel.oBook.addSheet("GST-TRAN-1(7C)(7D)");
                libxl.Sheet oSheet = oLibExcel.oBook.addSheet("GST-TRAN-Detail");

                {
                    // Detail sheet: one header row at row 0, then one row per record of the first
                    // table across columns 0 to 20.
                    var withBlock = oSheet;
                    // Column 6 is widened to 30 for product names; the other written columns are
                    // 15 or 20 wide.
                    withBlock.setCol(0, 5, 15);
                    withBlock.setCol(6, 6, 30);
                    withBlock.setCol(7, 25, 20);
                    withBlock.writeStr(0, 0, "Type");
                    withBlock.writeStr(0, 1, "Purchase Entry No.");
                    withBlock.writeStr(0, 2, "Purchase Entry Date");
                    withBlock.writeStr(0, 3, "Purchase Ref. No.");
                    withBlock.writeStr(0, 4, "Purchase Ref. Date");
                    withBlock.writeStr(0, 5, "Product Alias");
                    withBlock.writeStr(0, 6, "Product Name");
                    withBlock.writeStr(0, 7, "HSNCODE");
                    withBlock.writeStr(0, 8, "Lot No.");
                    withBlock.writeStr(0, 9, "Quantity");
                    withBlock.writeStr(0, 10, "Rate");
                    withBlock.writeStr(0, 11, "Amount");
                    withBlock.writeStr(0, 12, "Tax Amount");
                    withBlock.writeStr(0, 13, "Excise Amount");
                    withBlock.writeStr(0, 14, "Purchase Tax Type");
                    withBlock.writeStr(0, 15, "Sales Tax Type");
                    withBlock.writeStr(0, 16, "Stock Location");
                    withBlock.writeStr(0, 17, "Batch");
                    withBlock.writeStr(0, 18, "Color");
                    withBlock.writeStr(0, 19, "MRP");
                    withBlock.writeStr(0, 20, "Taxable Amount");                                    
                    // Data starts at row 1, directly under the header row, and advances by one per
                    // record; for example, three records land on rows 1, 2 and 3.
                    int _currRowDtl = 1;

                    foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                    {
                        // A record is labelled 7A only when its excise amount is above zero; zero
                        // or a negative amount gives 7B.
                        if (GeneralClass.BrironexConvert.ToDecimal(dr["ExciseAmt"]) > 0)
                        {
                            withBlock.writeStr(_currRowDtl, 0, "7A");
                        }
                        else
                        {
                            withBlock.writeStr(_currRowDtl, 0, "7B");
                        }
                        withBlock.writeStr(_currRowDtl, 1, dr["InvoiceNo"].ToString());
                        withBlock.writeStr(_currRowDtl, 2, dr["InvoiceDate"].ToString());
                        withBlock.writeStr(_currRowDtl, 3, dr["RefNo"].ToString());
                        withBlock.writeStr(_currRowDtl, 4, dr["RefDate"].ToString());
                        withBlock.writeStr(_currRowDtl, 5, dr["ProdAlias"].ToString());
                        withBlock.writeStr(_currRowDtl, 6, dr["NameToDisplay"].ToString());
                        withBlock.writeStr(_currRowDtl, 7, dr["HSNCode"].ToString());
                        // FKLotID is written as text, so the lot key keeps its raw form instead of
                        // being formatted as a number.
                        withBlock.writeStr(_currRowDtl, 8, dr["FKLotID"].ToString());
                        // Numeric columns are converted to double and share one numeric format, so
                        // they stay numbers in the sheet rather than text.
                        withBlock.writeNum(_currRowDtl, 9, GeneralClass.BrironexConvert.ToDouble(dr["Qty"]), oLibExcel.oNumD2Format);
                        withBlock.writeNum(_currRowDtl, 10, GeneralClass.BrironexConvert.ToDouble(dr["Rate"]), oLibExcel.oNumD2Format);
                        withBlock.writeNum(_currRowDtl, 11, GeneralClass.BrironexConvert.ToDouble(dr["Value"]), oLibExcel.oNumD2Format);
                        withBlock.writeNum(_currRowDtl, 12, GeneralClass.BrironexConvert.ToDouble(dr["TaxAmt"]), oLibExcel.oNumD2Format);
                        withBlock.writeNum(_currRowDtl, 13, GeneralClass.BrironexConvert.ToDouble(dr["ExciseAmt"]), oLibExcel.oNumD2Format);
                        withBlock.writeStr(_currRowDtl, 14, dr["PTaxCode"].ToString());
                        withBlock.writeStr(_currRowDtl, 15, dr["STaxCode"].ToString());
                        withBlock.writeStr(_currRowDtl, 16, dr["StockLocation"].ToString());
                        withBlock.writeStr(_currRowDtl, 17, dr["Batch"].ToString());
                        withBlock.writeStr(_currRowDtl, 18, dr["Color"].ToString());
                        withBlock.writeNum(_currRowDtl, 19, GeneralClass.BrironexConvert.ToDouble(dr["MRP"]), oLibExcel.oNumD2Format);
                        withBlock.writeNum(_currRowDtl, 20, GeneralClass.BrironexConvert.ToDouble(dr["TaxableAmt"]), oLibExcel.oNumD2Format);
                        _currRowDtl = _currRowDtl + 1;
                    }
                }

                {
                    // 7A sheet: a fixed heading block on rows 0 to 9, then the second table's
                    // rows, two blank rows, the 7B block and the third table's rows, all within
                    // columns 0 to 5.
                    var withBlock = ReportHeader;
                    withBlock.setCol(0, 0, 8);
                    withBlock.setCol(1, 1, 20);
                    withBlock.setCol(2, 2, 15);
                    withBlock.setCol(3, 3, 15);
                    withBlock.setCol(4, 4, 15);
                    withBlock.setCol(5, 5, 35);

                    // currRow is the only cursor for this sheet; every block writes at it and then
                    // advances it, so inserting a row means adding one increment at that point.
                    int currRow = 0;
                    withBlock.setMerge(currRow, currRow, 0, 5);
                    withBlock.writeStr(currRow, 0, "Details of the inputs held in stock in terms of sections 140(3), 140(4)(b), 140(5) and 140(6)", oLibExcel.oLTextBoldWrap);
                    currRow = currRow + 1;
                    // The second increment leaves row 1 blank between the title and the (a)
                    // heading on row 2.
                    currRow = currRow + 1;
                    withBlock.setMerge(currRow, currRow, 0, 5);
                    withBlock.writeStr(currRow, 0, "(a) Amount of duties and taxes on inputs claimed as credit excluding the credit claimed under Table 5(a)(under section 140(3), 140(4)(b), 140(6) and 140(7)", oLibExcel.oLTextBoldWrap);
                    // Height 30 gives the wrapped (a) heading room for its long text.
                    withBlock.setRow(currRow, 30);
                    currRow = currRow + 1;
                    // Row 3 merges columns 1 to 5 for the group caption, and Sr.No. is merged down
                    // over rows 3 and 4 so it sits beside both caption rows.
                    withBlock.setMerge(currRow, currRow, 1, 5);
                    withBlock.setMerge(currRow, currRow + 1, 0, 0);
                    withBlock.writeStr(currRow, 0, "Sr.No.", oLibExcel.oLTextBoldBorder);
                    withBlock.writeStr(currRow, 1, "Details of inputs held in stock or inputs contained in semi-finished or finished goods held in stock", oLibExcel.oCTextBoldBorder);
                    // Cells covered by the merge still get a bordered format so the border runs
                    // along the whole merged span.
                    withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                    currRow = currRow + 1;
                    withBlock.writeStr(currRow, 1, "HSN as applicable", oLibExcel.oCTextBoldBorder);
                    withBlock.writeStr(currRow, 2, "Unit", oLibExcel.oCTextBoldBorder);
                    withBlock.writeStr(currRow, 3, "Qty", oLibExcel.oCTextBoldBorder);
                    withBlock.writeStr(currRow, 4, "Value", oLibExcel.oCTextBoldBorder);
                    withBlock.writeStr(currRow, 5, "Eligible Duties paid on such inputs", oLibExcel.oCTextBoldBorder);
                    currRow = currRow + 1;
                    // Row 5 numbers the six columns 1 to 6 as plain numbers in a bold bordered
                    // format.
                    withBlock.writeNum(currRow, 0, 1, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 1, 2, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 2, 3, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 3, 4, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 4, 5, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 5, 6, oLibExcel.oCTextBoldBorder);
                    currRow = currRow + 1;
                    withBlock.setMerge(currRow, currRow, 0, 5);
                    withBlock.writeStr(currRow, 0, "7A Where duty paid invoices are available", oLibExcel.oLTextBoldBorder);
                    withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);

                    currRow = currRow + 1;
                    withBlock.setMerge(currRow, currRow, 0, 5);
                    withBlock.writeStr(currRow, 0, "Inputs", oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                    // Row 8 is an empty bordered row left under the Inputs label; no data is
                    // written to it.
                    currRow = currRow + 1;
                    withBlock.setCellFormat(currRow, 0, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                    currRow = currRow + 1;
                    withBlock.setMerge(currRow, currRow, 0, 5);
                    withBlock.writeStr(currRow, 0, "Inputs contained in semi-finished and finished goods", oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                    currRow = currRow + 1;
                    // Serial numbers start at 1 for each list and count only data rows,
                    // independent of the sheet row.
                    int _currRowHdr = 1;
                    // Second result table: one row per record starting at row 10, holding its
                    // serial, HSN code, unit, quantity, value and excise amount.
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow dt in ds.Tables[1].Rows)
                        {
                            withBlock.writeNum(currRow, 0, _currRowHdr, oLibExcel.oLTextBorder);
                            withBlock.writeStr(currRow, 1, dt["HSNCode"].ToString(), oLibExcel.oLTextBorder);
                            withBlock.writeStr(currRow, 2, dt["Unit"].ToString(), oLibExcel.oLTextBorder);
                            withBlock.writeNum(currRow, 3, GeneralClass.BrironexConvert.ToDouble(dt["Qty"]), oLibExcel.oNumD2Border);
                            withBlock.writeNum(currRow, 4, GeneralClass.BrironexConvert.ToDouble(dt["Value"]), oLibExcel.oNumD2Border);
                            withBlock.writeNum(currRow, 5, GeneralClass.BrironexConvert.ToDouble(dt["ExciseAmt"]), oLibExcel.oNumD2Border);
                            currRow = currRow + 1;
                            _currRowHdr = _currRowHdr + 1;
                        }
                    }
                    else
                    {
                        // With no records, one empty bordered row is drawn instead so the table
                        // outline stays closed, and the cursor still moves past it.
                        withBlock.setCellFormat(currRow, 0, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                        currRow = currRow + 1;
                    }

                    // Two blank rows separate the lists; for example, three records in the second
                    // table fill rows 10 to 12, rows 13 and 14 stay blank, and the 7B heading
                    // lands on row 15. With no records, the empty row is 10 and 7B lands on row
                    // 13.
                    currRow = currRow + 1;
                    currRow = currRow + 1;
                    withBlock.setMerge(currRow, currRow, 0, 5);
                    withBlock.writeStr(currRow, 0, "7B Where duty paid invoices are not available (Applicable only for person other than manufacturers or service provider)-Credit in terms of Rule 117(4)", oLibExcel.oLTextBoldWrap);
                    // Height 30 gives the wrapped 7B heading room, as for the (a) heading.
                    withBlock.setRow(currRow, 30);
                    currRow = currRow + 1;
                    withBlock.setMerge(currRow, currRow, 0, 5);
                    withBlock.writeStr(currRow, 0, "Inputs", oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                    currRow = currRow + 1;

                    // The serial counter is reset so the 7B list numbers from 1 again.
                    _currRowHdr = 1;
                    // Third result table fills the 7B list with the same columns and the same
                    // empty-row fallback as the 7A list.
                    if (ds.Tables[2].Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow dt in ds.Tables[2].Rows)
                        {
                            withBlock.writeNum(currRow, 0, _currRowHdr, oLibExcel.oLTextBorder);
                            withBlock.writeStr(currRow, 1, dt["HSNCode"].ToString(), oLibExcel.oLTextBorder);
                            withBlock.writeStr(currRow, 2, dt["Unit"].ToString(), oLibExcel.oLTextBorder);
                            withBlock.writeNum(currRow, 3, GeneralClass.BrironexConvert.ToDouble(dt["Qty"]), oLibExcel.oNumD2Border);
                            withBlock.writeNum(currRow, 4, GeneralClass.BrironexConvert.ToDouble(dt["Value"]), oLibExcel.oNumD2Border);
                            withBlock.writeNum(currRow, 5, GeneralClass.BrironexConvert.ToDouble(dt["ExciseAmt"]), oLibExcel.oNumD2Border);
                            currRow = currRow + 1;
                            _currRowHdr = _currRowHdr + 1;
                        }
                    }
                    else
                    {
                        withBlock.setCellFormat(currRow, 0, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                        currRow = currRow + 1;
                    }
                }

                {
                    // 7C/7D sheet: nine columns, a heading block on rows 0 to 7, and the fourth
                    // table's rows from row 8 onward.
                    var withBlock = ReportDetail;
                    withBlock.setCol(0, 0, 8);
                    withBlock.setCol(1, 1, 20);
                    withBlock.setCol(2, 2, 15);
                    withBlock.setCol(3, 3, 15);
                    withBlock.setCol(4, 4, 15);
                    withBlock.setCol(5, 5, 30);
                    withBlock.setCol(6, 6, 30);
                    withBlock.setCol(7, 7, 30);
                    withBlock.setCol(8, 8, 30);
                    int currRow = 0;
                    withBlock.setMerge(currRow, currRow, 0, 8);
                    // Row index 0 is written literally here; it equals currRow at this point, so
                    // moving this heading means changing both.
                    withBlock.writeStr(0, 0, "(c) Amount of VAT and Entry Tax paid on inputs supported by invoices/documents evidencing payment of tax carried forward to electronic credit ledger as SGST/UTGST under sections 140(3),140(4)(b) and 140(6)", oLibExcel.oLTextBoldWrap);
                    currRow = currRow + 1;
                    currRow = currRow + 1;
                    // Rows 2 and 3 form a two-level header: Sr.No. and the three credit columns 6
                    // to 8 are merged down both rows, while columns 1 to 5 share one caption on
                    // row 2 and get their own captions on row 3.
                    withBlock.setMerge(currRow, currRow + 1, 0, 0);
                    withBlock.writeStr(currRow, 0, "Sr.No.", oLibExcel.oLTextBoldBorder);
                    withBlock.setMerge(currRow, currRow, 1, 5);
                    withBlock.writeStr(currRow, 1, "Details of inputs in stock", oLibExcel.oCTextBoldBorder);
                    withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                    withBlock.setMerge(currRow, currRow + 1, 6, 6);
                    withBlock.writeStr(currRow, 6, "Total input tax credit claimed under earlier law", oLibExcel.oLTextBoldWrapBorder);
                    withBlock.setMerge(currRow, currRow + 1, 7, 7);
                    withBlock.writeStr(currRow, 7, "Total input tax credit related to exempt sales not claimed under earlier law", oLibExcel.oLTextBoldWrapBorder);
                    withBlock.setMerge(currRow, currRow + 1, 8, 8);
                    withBlock.writeStr(currRow, 8, "Total input tax credit admissible as SGST/UTGST", oLibExcel.oLTextBoldWrapBorder);
                    // The lower halves of the vertical merges in columns 6 to 8 get a border
                    // format so those merged cells are outlined on both rows.
                    withBlock.setCellFormat(currRow + 1, 6, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow + 1, 7, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow + 1, 8, oLibExcel.oLTextBorder);
                    currRow = currRow + 1;
                    // Height 30 is set on row 3, the row holding the column captions.
                    withBlock.setRow(currRow, 30);
                    withBlock.writeStr(currRow, 1, "Description", oLibExcel.oLTextBoldBorder);
                    withBlock.writeStr(currRow, 2, "Unit", oLibExcel.oLTextBoldBorder);
                    withBlock.writeStr(currRow, 3, "Qty", oLibExcel.oLTextBoldBorder);
                    withBlock.writeStr(currRow, 4, "Value", oLibExcel.oLTextBoldBorder);
                    withBlock.writeStr(currRow, 5, "VAT(and Entry Tax) paid", oLibExcel.oLTextBoldBorder);
                    currRow = currRow + 1;
                    // Row 4 numbers the nine columns 1 to 9.
                    withBlock.writeNum(currRow, 0, 1, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 1, 2, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 2, 3, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 3, 4, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 4, 5, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 5, 6, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 6, 7, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 7, 8, oLibExcel.oCTextBoldBorder);
                    withBlock.writeNum(currRow, 8, 9, oLibExcel.oCTextBoldBorder);
                    currRow = currRow + 1;
                    withBlock.setMerge(currRow, currRow, 0, 8);
                    withBlock.writeStr(currRow, 0, "Inputs", oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 8, oLibExcel.oLTextBorder);
                    currRow = currRow + 1;
                    // Row 6 is an empty bordered row under the Inputs label.
                    withBlock.setCellFormat(currRow, 0, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 6, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 7, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 8, oLibExcel.oLTextBorder);
                    currRow = currRow + 1;
                    withBlock.setMerge(currRow, currRow, 0, 8);
                    withBlock.writeStr(currRow, 0, "Inputs contained in semi-finished and finished goods", oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 6, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 7, oLibExcel.oLTextBorder);
                    withBlock.setCellFormat(currRow, 8, oLibExcel.oLTextBorder);
                    currRow = currRow + 1;
                    // Fourth result table: description, unit, quantity, value and TaxAmt go into
                    // columns 1 to 5 with serials from 1, while columns 6 to 8 are only bordered
                    // and left empty.
                    int _currRowHdr = 1;
                    if (ds.Tables[3].Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow dt in ds.Tables[3].Rows)
                        {
                            withBlock.writeNum(currRow, 0, _currRowHdr, oLibExcel.oLTextBorder);
                            withBlock.writeStr(currRow, 1, dt["Description"].ToString(), oLibExcel.oLTextBorder);
                            withBlock.writeStr(currRow, 2, dt["Unit"].ToString(), oLibExcel.oLTextBorder);
                            withBlock.writeNum(currRow, 3, GeneralClass.BrironexConvert.ToDouble(dt["Qty"]), oLibExcel.oNumD2Border);
                            withBlock.writeNum(currRow, 4, GeneralClass.BrironexConvert.ToDouble(dt["Value"]), oLibExcel.oNumD2Border);
                            withBlock.writeNum(currRow, 5, GeneralClass.BrironexConvert.ToDouble(dt["TaxAmt"]), oLibExcel.oNumD2Border);
                            withBlock.setCellFormat(currRow, 6, oLibExcel.oLTextBorder);
                            withBlock.setCellFormat(currRow, 7, oLibExcel.oLTextBorder);
                            withBlock.setCellFormat(currRow, 8, oLibExcel.oLTextBorder);
                            currRow = currRow + 1;
                            _currRowHdr = _currRowHdr + 1;
                        }
                    }
                    else
                    {
                        // The empty fallback draws one bordered row but does not advance currRow,
                        // which has no effect because nothing is written after it on this sheet.
                        withBlock.setCellFormat(currRow, 0, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 1, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 2, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 3, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 4, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 5, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 6, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 7, oLibExcel.oLTextBorder);
                        withBlock.setCellFormat(currRow, 8, oLibExcel.oLTextBorder);
                    }
                }

                // Saving happens only on the data branch, after all three sheets are filled, and
                // targets the same Path given to LibExcel.
                oLibExcel.oBook.save(Path);
            }
            else
            {
                // No rows in the first table: no workbook is created or saved, and the caller gets
                // false.
                _with1 = false;
            }
            return _with1;
        }
    }
}
