/*
 * Builds an Excel workbook of summary and HSN tables for a GST annual return and saves it to a
 * given path. One database call returns a DataSet whose tables are read strictly by position.
 * Tables 0 to 12 each give one row of totals, held in local doubles. Those doubles are written,
 * with a few summed sub-totals, into two fixed-layout sheets, "4.Outward" and "5.Outward". Tables
 * 13 and 14 are listed row by row into the two HSN sheets. A single row cursor is reused and reset
 * for each sheet, and the workbook is saved only after every sheet is filled.
 */
using System;
using System.Data;

using GeneralClass;
using BL.Main;
using SystemClass;

using libxl;

namespace BL.GST
{
    /// <summary>
    /// Declared with no access modifier, so this top-level class is internal to its assembly; it
    /// inherits the connection string used by blGenerateData from blGST.
    /// </summary>
    class blGSTR9 : blGST
    {
        /// <summary>
        /// Runs only the base class's parameterless constructor, so the connection string that
        /// blGenerateData reads from base.ConnectionString is whatever that constructor leaves; use
        /// the three-argument overload when data will be generated.
        /// </summary>
        public blGSTR9()
        {
            
        }

        /// <summary>
        /// Hands the connection string, system definition and return types to blGST, which exposes
        /// ConnectionString for the dataset query below.
        /// </summary>
        public blGSTR9(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }


        /// <summary>
        /// Runs the query, copies the fixed set of totals into locals, lays out four sheets with
        /// merged three-column value blocks, and saves once at the end. Any exception while reading
        /// tables 0 to 12 happens before the workbook object is created; a failure in the HSN loops
        /// happens before save, so this call writes no file in either case.
        /// </summary>
        public void blGenerateData( string Path,  DateTime DateFrom, DateTime DateUpto, long FKLocationID, long FKUserID,  string ExportType, bool IsConsolidated)
        {
            // Parameter names and values are paired by position, so these two arrays must stay the
            // same length and in the same order; adding a parameter means adding to both at the
            // same index.
            string[] strlabel = { "DateFrom", "DateUpto" , "FKUserID" , "IsConsolidated" };
            object[] values1 = { DateFrom, DateUpto , FKUserID , IsConsolidated };

            // The result is read by table index 0 to 14 with no name checks, so the query must
            // return at least fifteen tables in exactly this order; asking for an index the
            // DataSet lacks throws instead of producing a partial sheet.
            DataSet ds = GlobalConnection.GetDataSet("uspGetGSTR9", strlabel, values1, base.ConnectionString);

            // Totals for row 4A of the "4.Outward" sheet, filled from the first row of table 0.
            // Every total starts at zero so that an empty table yields a zero cell instead of
            // leaving the variable unset.
            double decFWDTaxableTxn = 0;
            double decFWDIGSTTaxAmount = 0;
            double decFWDCGSTTaxAmount = 0;
            double decFWDSGSTTaxAmount = 0;
            double decFWDCessTaxAmount = 0;

           
            // Totals for row 4B, taken from table 1.
            double decOutwardSuppliedB2B = 0;
            double decOutwardSuppliedB2BIGSTTaxAmount = 0;
            double decOutwardSuppliedB2BCGSTTaxAmount = 0;
            double decOutwardSuppliedB2BSGSTTaxAmount = 0;
            double decOutwardSuppliedB2BCessTaxAmount = 0;


            // Totals for row 4C, from table 2. This group has only taxable, integrated and cess
            // amounts, so row 4C leaves its Central and State/UT cells blank and the 4H Central
            // and State/UT sums skip it.
            double decOutwardZeroNotPayment = 0;
            double decOutwardZeroNotPaymentIGSTTaxAmount = 0;
            double decOutwardZeroNotPaymentCessTaxAmount = 0;


            // Totals for row 4G, from table 3.
            double decOutwardReverseCharge = 0;
            double decOutwardReverseChargeIGSTTaxAmount = 0;
            double decOutwardReverseChargeCGSTTaxAmount = 0;
            double decOutwardReverseChargeSGSTTaxAmount = 0;
            double decOutwardReverseChargeCessTaxAmount = 0;
            

             // Totals for row 4I, from table 4.
             double decOutwardTxnuByCreditNoteAmount=0;
             double decOutwardTxnuByCreditNoteIGSTTaxAmount=0;
             double decOutwardTxnuByCreditNoteCGSTTaxAmount=0;
             double decOutwardTxnuByCreditNoteSGSTTaxAmount=0;
             double decOutwardTxnuByCreditNoteCessTaxAmount=0;


             // Totals for row 4J, from table 5.
             double decOutwardTxnuByDebitNoteAmount=0;
             double decOutwardTxnuByDebitNoteIGSTTaxAmount=0;
             double decOutwardTxnuByDebitNoteCGSTTaxAmount=0;
             double decOutwardTxnuByDebitNoteSGSTTaxAmount=0;
             double decOutwardTxnuByDebitNoteCessTaxAmount=0;


            // Taxable-only totals from tables 6 to 10, which fill rows 5A, 5D, 5E, 5H and 5I of
            // the "5.Outward" sheet in that order.
            double decOutwardTaxPayableZero = 0;
            double decOutwardExempted = 0;
            double decOutwardNilRated = 0;
            double decOutwardNonTaxCreditNote = 0;
            double decOutwardNonTaxDebitNote = 0;

            // Tax amounts read from the first row of table 11.
            double decOutwardTaxPayableZeroIGSTTaxAmount = 0;
            double decOutwardTaxPayableZeroCGSTTaxAmount = 0;
            double decOutwardTaxPayableZeroSGSTTaxAmount = 0;
            double decOutwardTaxPayableZeroCessTaxAmount = 0;

            // Tax amounts read from the first row of table 12.
            double decOutwardOtherIGSTTaxAmount = 0;
            double decOutwardOtherCGSTTaxAmount = 0;
            double decOutwardOtherSGSTTaxAmount = 0;
            double decOutwardOtherCessTaxAmount = 0;




            // Every summary table is handled the same way: only Rows[0] is read, any further rows
            // are ignored, and an empty table keeps the zero defaults.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // BrironexConvert turns the column value into a double, so a database null must come
                // out as a number here for the writes below to work.
                decFWDTaxableTxn = BrironexConvert.ToDouble(ds.Tables[0].Rows[0]["TaxableAmt"]);
                // Column names must match the query's output exactly. The tax columns are read in
                // the order IGST, CGST, SGST, but the sheet places Central in column 5, State/UT
                // in 8 and Integrated in 11, so the write order below differs from this read
                // order.
                decFWDIGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[0].Rows[0]["IGSTAmt"]);
                decFWDCGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[0].Rows[0]["CGSTAmt"]);
                decFWDSGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[0].Rows[0]["SGSTAmt"]);
                decFWDCessTaxAmount = BrironexConvert.ToDouble(ds.Tables[0].Rows[0]["CessAmt"]);
            }

            // Table 1 uses the same five column names as table 0.
            if (ds.Tables[1].Rows.Count > 0)
            {
                decOutwardSuppliedB2B = BrironexConvert.ToDouble(ds.Tables[1].Rows[0]["TaxableAmt"]);
                decOutwardSuppliedB2BIGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[1].Rows[0]["IGSTAmt"]);
                decOutwardSuppliedB2BCGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[1].Rows[0]["CGSTAmt"]);
                decOutwardSuppliedB2BSGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[1].Rows[0]["SGSTAmt"]);
                decOutwardSuppliedB2BCessTaxAmount = BrironexConvert.ToDouble(ds.Tables[1].Rows[0]["CessAmt"]);
            }

            // Table 2 supplies only TaxableAmt, IGSTAmt and CessAmt; its CGSTAmt and SGSTAmt are
            // not looked up at all.
            if (ds.Tables[2].Rows.Count > 0)
            {
                decOutwardZeroNotPayment = BrironexConvert.ToDouble(ds.Tables[2].Rows[0]["TaxableAmt"]);
                decOutwardZeroNotPaymentIGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[2].Rows[0]["IGSTAmt"]);
                decOutwardZeroNotPaymentCessTaxAmount = BrironexConvert.ToDouble(ds.Tables[2].Rows[0]["CessAmt"]);
            }

            // Table 3 uses the full five-column set.
            if (ds.Tables[3].Rows.Count > 0)
            {
                decOutwardReverseCharge = BrironexConvert.ToDouble(ds.Tables[3].Rows[0]["TaxableAmt"]);
                decOutwardReverseChargeIGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[3].Rows[0]["IGSTAmt"]);
                decOutwardReverseChargeCGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[3].Rows[0]["CGSTAmt"]);
                decOutwardReverseChargeSGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[3].Rows[0]["SGSTAmt"]);
                decOutwardReverseChargeCessTaxAmount = BrironexConvert.ToDouble(ds.Tables[3].Rows[0]["CessAmt"]);
            }

            // Table 4 uses the full five-column set.
            if (ds.Tables[4].Rows.Count > 0)
            {
                decOutwardTxnuByCreditNoteAmount = BrironexConvert.ToDouble(ds.Tables[4].Rows[0]["TaxableAmt"]);
                decOutwardTxnuByCreditNoteIGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[4].Rows[0]["IGSTAmt"]);
                decOutwardTxnuByCreditNoteCGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[4].Rows[0]["CGSTAmt"]);
                decOutwardTxnuByCreditNoteSGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[4].Rows[0]["SGSTAmt"]);
                decOutwardTxnuByCreditNoteCessTaxAmount = BrironexConvert.ToDouble(ds.Tables[4].Rows[0]["CessAmt"]);
            }

            // Table 5 uses the full five-column set.
            if (ds.Tables[5].Rows.Count > 0)
            {
                decOutwardTxnuByDebitNoteAmount = BrironexConvert.ToDouble(ds.Tables[5].Rows[0]["TaxableAmt"]);
                decOutwardTxnuByDebitNoteIGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[5].Rows[0]["IGSTAmt"]);
                decOutwardTxnuByDebitNoteCGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[5].Rows[0]["CGSTAmt"]);
                decOutwardTxnuByDebitNoteSGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[5].Rows[0]["SGSTAmt"]);
                decOutwardTxnuByDebitNoteCessTaxAmount = BrironexConvert.ToDouble(ds.Tables[5].Rows[0]["CessAmt"]);
                
            }

            // Tables 6 to 10 each contribute one TaxableAmt and nothing else, which is why section
            // 5 rows carry a taxable value only.
            if (ds.Tables[6].Rows.Count > 0)
            {
                decOutwardTaxPayableZero = BrironexConvert.ToDouble(ds.Tables[6].Rows[0]["TaxableAmt"]);
            }

            if (ds.Tables[7].Rows.Count > 0)
            {
                decOutwardExempted = BrironexConvert.ToDouble(ds.Tables[7].Rows[0]["TaxableAmt"]);
            }

            if (ds.Tables[8].Rows.Count > 0)
            {
                decOutwardNilRated = BrironexConvert.ToDouble(ds.Tables[8].Rows[0]["TaxableAmt"]);
            }

            if (ds.Tables[9].Rows.Count > 0)
            {
                decOutwardNonTaxCreditNote = BrironexConvert.ToDouble(ds.Tables[9].Rows[0]["TaxableAmt"]);
            }

            if (ds.Tables[10].Rows.Count > 0)
            {
                decOutwardNonTaxDebitNote = BrironexConvert.ToDouble(ds.Tables[10].Rows[0]["TaxableAmt"]);
            }

            // Table 11 is read for its four tax columns only, with no TaxableAmt.
            if (ds.Tables[11].Rows.Count > 0)
            {
                decOutwardTaxPayableZeroIGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[11].Rows[0]["IGSTAmt"]);
                decOutwardTaxPayableZeroCGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[11].Rows[0]["CGSTAmt"]);
                decOutwardTaxPayableZeroSGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[11].Rows[0]["SGSTAmt"]);
                decOutwardTaxPayableZeroCessTaxAmount = BrironexConvert.ToDouble(ds.Tables[11].Rows[0]["CessAmt"]);
            }

            // Table 12 is likewise read for its four tax columns only.
            if (ds.Tables[12].Rows.Count > 0)
            {
                decOutwardOtherIGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[12].Rows[0]["IGSTAmt"]);
                decOutwardOtherCGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[12].Rows[0]["CGSTAmt"]);
                decOutwardOtherSGSTTaxAmount = BrironexConvert.ToDouble(ds.Tables[12].Rows[0]["SGSTAmt"]);
                decOutwardOtherCessTaxAmount = BrironexConvert.ToDouble(ds.Tables[12].Rows[0]["CessAmt"]);
            }

            // A single row cursor is shared by all four sheets; each sheet's block sets it back to
            // its own starting row before writing, so the sheets never depend on each other's row
            // counts.
            int Row = 0;

            // The same Path is both given to LibExcel here and passed to save at the end; nothing
            // reaches disk until that save call.
            LibExcel oExcel = new LibExcel(Path);

            // Sheets are added in this order, which sets their tab order relative to each other;
            // the names appear verbatim as tab titles.
            Sheet sheet4 = oExcel.oBook.addSheet("4.Outward");
            Sheet sheet5 = oExcel.oBook.addSheet("5.Outward");
            Sheet sheet17 = oExcel.oBook.addSheet("17 HSN Outward");
            Sheet sheet18 = oExcel.oBook.addSheet("18 HSN Inward");

            // Each sheet gets the same widths: column 0 at 8, the wide description column 1 at 50,
            // column 2 at 10, and columns 3 to 16 at 6. Columns 17 and up keep the default width,
            // including the validation block and the wider HSN headers.
            sheet4.setCol(0, 0, 8);
            sheet4.setCol(1, 1, 50);
            sheet4.setCol(2, 2, 10);
            sheet4.setCol(3, 16, 6);

            sheet5.setCol(0, 0, 8);
            sheet5.setCol(1, 1, 50);
            sheet5.setCol(2, 2, 10);
            sheet5.setCol(3, 16, 6);

            sheet17.setCol(0, 0, 8);
            sheet17.setCol(1, 1, 50);
            sheet17.setCol(2, 2, 10);
            sheet17.setCol(3, 16, 6);

            sheet18.setCol(0, 0, 8);
            sheet18.setCol(1, 1, 50);
            sheet18.setCol(2, 2, 10);
            sheet18.setCol(3, 16, 6);


            // Row 0 is the header. Labels span columns 0 to 1, then five value blocks of three
            // merged columns each (2-4, 5-7, 8-10, 11-13, 14-16) and a validation block at 17-19;
            // every data row below uses the same six blocks.
            sheet4.setMerge(Row, Row, 0, 1);
            sheet4.writeStr(Row, 0, "Nature of Supplies", oExcel.oLTextBoldBorder);

            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.writeStr(Row, 2, "Taxable Value", oExcel.oCTextBoldWrapBorder);
            // Only the top-left cell of a merged range holds the text, so the other cells in the
            // range get a bordered format of their own; without these calls the merged block's
            // border would be drawn only around its first cell.
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.writeStr(Row, 5, "Central Tax ", oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.writeStr(Row, 8, "State/UT Tax", oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.writeStr(Row, 11, "Integrated Tax", oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.writeStr(Row, 14, "Cess", oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            // The validation block is headed here, but no row of this method writes a value into
            // it; body rows only merge and format those cells.
            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.writeStr(Row, 17, "Sheet Validation Errors", oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);

            // Row advances by one after every printed row; the layout is fixed, so each label
            // letter always lands on the same spreadsheet row.
            Row++;



            // Row 1 is the section heading: the number "4" in column 0 and the description merged
            // across columns 1 to 19.
            sheet4.writeStr(Row, 0, "4", oExcel.oLTextBorder);
            sheet4.writeStr(Row, 1, "Details of Advance,inward and outward supplies declared during the financial year on which tax is payable", oExcel.oCTextBorderWrap);
            sheet4.setMerge(Row, Row, 1, 19);
            Row++;

            // Row 4A sits at Row 2. Its values come from table 0.
            sheet4.writeStr(Row, 0, "A", oExcel.oLTextBorder);
            sheet4.writeStr(Row, 1, "Supplies made to un-registered persons(B2C)", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            // The taxable amount goes in column 2, the start of the 2-4 block.
            sheet4.writeNum(Row, 2, decFWDTaxableTxn, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            // Central tax in column 5 takes the CGST total, State/UT in column 8 the SGST total,
            // and Integrated in column 11 the IGST total; swapping these variables would put
            // amounts under the wrong headings without any error.
            sheet4.writeNum(Row, 5, decFWDCGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.writeNum(Row, 8, decFWDSGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.writeNum(Row, 11, decFWDIGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.writeNum(Row, 14, decFWDCessTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            // Column 17 gets the same format as the value cells but no value, leaving an empty
            // bordered validation cell.
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;
            //B
            sheet4.writeStr(Row, 0, "B", oExcel.oLTextBorder);
            // Row 4B, from table 1, uses the same block layout and tax-to-column mapping as row
            // 4A.
            sheet4.writeStr(Row, 1, "Supplies made to registered persons(B2B)", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.writeNum(Row, 2, decOutwardSuppliedB2B, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.writeNum(Row, 5, decOutwardSuppliedB2BCGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.writeNum(Row, 8, decOutwardSuppliedB2BSGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.writeNum(Row, 11, decOutwardSuppliedB2BIGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.writeNum(Row, 14, decOutwardSuppliedB2BCessTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;
            //C
            sheet4.writeStr(Row, 0, "C", oExcel.oLTextBorder);
            // Row 4C, from table 2: a taxable value, Integrated tax and Cess only.
            sheet4.writeStr(Row, 1, "Zero rated supply(Export)on payment of tax(except supplies to SEZs)", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.writeNum(Row, 2, decOutwardZeroNotPayment, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            // The Central and State/UT blocks of row 4C are merged and formatted but left empty,
            // since table 2 supplies no such amounts.
            sheet4.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            // Integrated tax for row 4C lands in column 11 like the other rows.
            sheet4.writeNum(Row, 11, decOutwardZeroNotPaymentIGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.writeNum(Row, 14, decOutwardZeroNotPaymentCessTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //D
            sheet4.writeStr(Row, 0, "D", oExcel.oLTextBorder);
            // Row 4D gets no value in any block; every cell is merged and formatted so the table's
            // grid stays unbroken.
            sheet4.writeStr(Row, 1, "Supply to SEZs on payment of tax", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;
            //E
            sheet4.writeStr(Row, 0, "E", oExcel.oLTextBorder);
            // Row 4E is likewise a formatted row with no values.
            sheet4.writeStr(Row, 1, "Deemed Exports", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //F
            sheet4.writeStr(Row, 0, "F", oExcel.oLTextBorder);
            // Row 4F is likewise a formatted row with no values.
            sheet4.writeStr(Row, 1, "Advances on which tax has been paid but invoice has not been issued(not covered under(A)to(E)above)", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //G
            sheet4.writeStr(Row, 0, "G", oExcel.oLTextBorder);
            // Row 4G, from table 3, is written with the full five-value layout.
            sheet4.writeStr(Row, 1, "Inward supplies on which tax is to be paid on reverse charge basis", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.writeNum(Row, 2, decOutwardReverseCharge, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.writeNum(Row, 5, decOutwardReverseChargeCGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.writeNum(Row, 8, decOutwardReverseChargeSGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.writeNum(Row, 11, decOutwardReverseChargeIGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.writeNum(Row, 14, decOutwardReverseChargeCessTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;







            //H
            sheet4.writeStr(Row, 0, "H", oExcel.oLTextBorder);
            // Row 4H adds up only the rows that carry values: A, B, C and G. Taxable example: 1000
            // + 2000 + 500 + 300 writes 3800 in column 2. Rows D to F add nothing because they
            // have no variables.
            sheet4.writeStr(Row, 1, "Sub-total(A to G above)", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.writeNum(Row, 2, decFWDTaxableTxn + decOutwardSuppliedB2B + decOutwardZeroNotPayment + decOutwardReverseCharge, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            // The Central and State/UT sums cover A, B and G only, because row C has no such
            // amounts. Example: 90 + 180 + 27 writes 297 in column 5.
            sheet4.writeNum(Row, 5, decFWDCGSTTaxAmount + decOutwardSuppliedB2BCGSTTaxAmount + decOutwardReverseChargeCGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.writeNum(Row, 8, decFWDSGSTTaxAmount + decOutwardSuppliedB2BSGSTTaxAmount + decOutwardReverseChargeSGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            // Integrated tax and Cess include all four rows, row C among them; for instance 0 +
            // 180 + 90 + 54 writes 324.
            sheet4.writeNum(Row, 11, decFWDIGSTTaxAmount + decOutwardSuppliedB2BIGSTTaxAmount + decOutwardZeroNotPaymentIGSTTaxAmount + decOutwardReverseChargeIGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.writeNum(Row, 14, decFWDCessTaxAmount + decOutwardSuppliedB2BCessTaxAmount + decOutwardZeroNotPaymentCessTaxAmount + decOutwardReverseChargeCessTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //I
            sheet4.writeStr(Row, 0, "I", oExcel.oLTextBorder);
            // Row 4I, from table 4, written with the full five-value layout.
            sheet4.writeStr(Row, 1, "Credit Notes issued in respect of tranaction specified in (B)to(E)above ", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.writeNum(Row, 2, decOutwardTxnuByCreditNoteAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.writeNum(Row, 5, decOutwardTxnuByCreditNoteCGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.writeNum(Row, 8, decOutwardTxnuByCreditNoteSGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.writeNum(Row, 11, decOutwardTxnuByCreditNoteIGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.writeNum(Row, 14, decOutwardTxnuByCreditNoteCessTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //J
            sheet4.writeStr(Row, 0, "J", oExcel.oLTextBorder);
            // Row 4J, from table 5, written with the full five-value layout.
            sheet4.writeStr(Row, 1, "Debit notes issued in repect of transactions specified in (B)to(E)above", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.writeNum(Row, 2, decOutwardTxnuByDebitNoteAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.writeNum(Row, 5, decOutwardTxnuByDebitNoteCGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.writeNum(Row, 8, decOutwardTxnuByDebitNoteSGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.writeNum(Row, 11, decOutwardTxnuByDebitNoteIGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.writeNum(Row, 14, decOutwardTxnuByDebitNoteCessTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //K
            sheet4.writeStr(Row, 0, "K", oExcel.oLTextBorder);
            // Row 4K is a formatted row with no values.
            sheet4.writeStr(Row, 1, "Supplies /tax declared through Amendments(+)", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;
            //L
            sheet4.writeStr(Row, 0, "L", oExcel.oLTextBorder);
            // Row 4L is a formatted row with no values.
            sheet4.writeStr(Row, 1, "Supplies /tax reduced through Amentments(-)", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;


            //M
            sheet4.writeStr(Row, 0, "M", oExcel.oLTextBorder);
            // Row 4M adds the credit-note and debit-note totals together in each block; rows K and
            // L add nothing. Example: a credit total of 100 and a debit total of 40 write 140 in
            // column 2.
            sheet4.writeStr(Row, 1, "Sub-total(I to L above)", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.writeNum(Row, 2, decOutwardTxnuByCreditNoteAmount + decOutwardTxnuByDebitNoteAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.writeNum(Row, 5, decOutwardTxnuByCreditNoteCGSTTaxAmount + decOutwardTxnuByDebitNoteCGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.writeNum(Row, 8, decOutwardTxnuByCreditNoteSGSTTaxAmount + decOutwardTxnuByDebitNoteSGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.writeNum(Row, 11, decOutwardTxnuByCreditNoteIGSTTaxAmount + decOutwardTxnuByDebitNoteIGSTTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.writeNum(Row, 14, decOutwardTxnuByCreditNoteCessTaxAmount + decOutwardTxnuByDebitNoteCessTaxAmount, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //N
            sheet4.writeStr(Row, 0, "N", oExcel.oLTextBorder);
            // Row 4N gets formatted empty blocks, no computed value, and no Row++ after it, since
            // the next statement resets the cursor.
            sheet4.writeStr(Row, 1, "Supplies and advances on which tax is to be paid(H+M)above", oExcel.oLTextBorderWrap);
            sheet4.setMerge(Row, Row, 2, 4);
            sheet4.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 5, 7);
            sheet4.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 8, 10);
            sheet4.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 11, 13);
            sheet4.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 14, 16);
            sheet4.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet4.setMerge(Row, Row, 17, 19);
            sheet4.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet4.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet4.setCellFormat(Row, 19, oExcel.oLTextBorder);

            // Back to row 0 for the second sheet, so "5.Outward" starts at the top whatever row
            // sheet4 finished on.
            Row = 0;

            // The header row repeats the "4.Outward" layout exactly, block for block, so both
            // sheets line up column for column.
            sheet5.setMerge(Row, Row, 0, 1);
            sheet5.writeStr(Row, 0, "Nature of Supplies", oExcel.oLTextBoldBorder);

            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.writeStr(Row, 2, "Taxable Value", oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.writeStr(Row, 5, "Central Tax ", oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.writeStr(Row, 8, "State/UT Tax", oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.writeStr(Row, 11, "Integrated Tax", oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.writeStr(Row, 14, "Cess", oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.writeStr(Row, 17, "Sheet Validation Errors", oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);

            Row++;

            // Section heading "5", with its description merged across columns 1 to 19 as in
            // section 4.
            sheet5.writeStr(Row, 0, "5", oExcel.oLTextBorder);
            sheet5.writeStr(Row, 1, "Details of Ourward supplies on which tax is not payable as declared in returns filed during the financial year", oExcel.oCTextBorderWrap);
            sheet5.setMerge(Row, Row, 1, 19);
            Row++;

            //A
            sheet5.writeStr(Row, 0, "A", oExcel.oLTextBorder);
            // Row 5A holds only the taxable total from table 6; all of its tax blocks are
            // formatted but left empty.
            sheet5.writeStr(Row, 1, "Zero rated supply(Export)without payment of tax", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            // The value goes in column 2 under "Taxable Value".
            sheet5.writeNum(Row, 2, decOutwardTaxPayableZero, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;
            //B
            sheet5.writeStr(Row, 0, "B", oExcel.oLTextBorder);
            // Row 5B is a formatted row with no values.
            sheet5.writeStr(Row, 1, "Supplies to SEZs without payment of tax", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //C
            sheet5.writeStr(Row, 0, "C", oExcel.oLTextBorder);
            // Row 5C is a formatted row with no values.
            sheet5.writeStr(Row, 1, "Supplies on which tax is to be paid by the recipient on reverse charge basis", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;
            //D
            sheet5.writeStr(Row, 0, "D", oExcel.oLTextBorder);
            // Row 5D shows the table 7 taxable total.
            sheet5.writeStr(Row, 1, "Exempted", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.writeNum(Row, 2, decOutwardExempted, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //E
            sheet5.writeStr(Row, 0, "E", oExcel.oLTextBorder);
            // Row 5E shows the table 8 taxable total.
            sheet5.writeStr(Row, 1, "Nil Rated", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.writeNum(Row, 2, decOutwardNilRated, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //F
            sheet5.writeStr(Row, 0, "F", oExcel.oLTextBorder);
            // Row 5F is a formatted row with no values.
            sheet5.writeStr(Row, 1, "Non-GST supply", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //G
            sheet5.writeStr(Row, 0, "G", oExcel.oLTextBorder);
            // Row 5G is the sum of the taxable values actually written in A to F, which are A, D
            // and E. Example: 700 + 200 + 100 writes 1000 in column 2.
            sheet5.writeStr(Row, 1, "Sub-total(A to F above)", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.writeNum(Row, 2, decOutwardTaxPayableZero + decOutwardExempted + decOutwardNilRated, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            // Section 5 carries no tax amounts, so every tax block in the sub-total row stays
            // blank.
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //H
            sheet5.writeStr(Row, 0, "H", oExcel.oLTextBorder);
            // Row 5H shows the table 9 taxable total.
            sheet5.writeStr(Row, 1, "Credit Notes issued in respect of transactions specified in A to F above(-)", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.writeNum(Row, 2, decOutwardNonTaxCreditNote, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;
            //I
            sheet5.writeStr(Row, 0, "I", oExcel.oLTextBorder);
            // Row 5I shows the table 10 taxable total.
            sheet5.writeStr(Row, 1, "Debit Notes issued in respect of tranaction specified in (A)to(F)above(+) ", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.writeNum(Row, 2, decOutwardNonTaxDebitNote, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //J
            sheet5.writeStr(Row, 0, "J", oExcel.oLTextBorder);
            // Row 5J is a formatted row with no values.
            sheet5.writeStr(Row, 1, "Supplies declared through Amendments(+)", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //K
            sheet5.writeStr(Row, 0, "K", oExcel.oLTextBorder);
            // Row 5K is a formatted row with no values.
            sheet5.writeStr(Row, 1, "Supplies reduced through Amendments(-)", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //L
            sheet5.writeStr(Row, 0, "L", oExcel.oLTextBorder);
            // Row 5L adds the two note totals from H and I. Example: 60 + 25 writes 85 in column
            // 2.
            sheet5.writeStr(Row, 1, "Sub-total(H to K above)", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.writeNum(Row, 2, decOutwardNonTaxCreditNote + decOutwardNonTaxDebitNote, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;
            //M
            sheet5.writeStr(Row, 0, "M", oExcel.oLTextBorder);
            // Row 5M is formatted with no computed value.
            sheet5.writeStr(Row, 1, "Turnover on which tax is not to be paid(G + L above)", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);
            Row++;

            //N
            sheet5.writeStr(Row, 0, "N", oExcel.oLTextBorder);
            // Row 5N is formatted with no computed value and is the last row of this sheet; no
            // Row++ follows.
            sheet5.writeStr(Row, 1, "Total turnover (including advances)(4N +5M -4G above)", oExcel.oLTextBorderWrap);
            sheet5.setMerge(Row, Row, 2, 4);
            sheet5.setCellFormat(Row, 2, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 3, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 4, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 5, 7);
            sheet5.setCellFormat(Row, 5, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 6, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 7, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 8, 10);
            sheet5.setCellFormat(Row, 8, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 9, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 10, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 11, 13);
            sheet5.setCellFormat(Row, 11, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 12, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 13, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 14, 16);
            sheet5.setCellFormat(Row, 14, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 15, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 16, oExcel.oLTextBorder);

            sheet5.setMerge(Row, Row, 17, 19);
            sheet5.setCellFormat(Row, 17, oExcel.oCTextBoldWrapBorder);
            sheet5.setCellFormat(Row, 18, oExcel.oLTextBorder);
            sheet5.setCellFormat(Row, 19, oExcel.oLTextBorder);

            // The cursor resets for the outward HSN sheet.
            Row = 0;


            // Row 0 puts "17" in column 0 and the title merged across columns 1 to 37, the full
            // width of the HSN table.
            sheet17.writeStr(Row, 0, "17", oExcel.oLTextBorder);
            sheet17.writeStr(Row, 1, "HSN wise summary of outward supplies", oExcel.oCTextBoldBorder);
            sheet17.setMerge(Row, Row, 1, 37);
            Row++;

            // Row 1 is the column header: HSN code in 0, description across 1-3, UQC across 4-5,
            // then quantity, taxable value, concessional flag, rate, the three taxes, cess, action
            // and two validation blocks out to column 37. The data loop below must use the same
            // spans.
            sheet17.writeStr(Row, 0, "HSN Code", oExcel.oLTextBorderWrap);
            sheet17.setMerge(Row, Row, 1, 3);
            sheet17.writeStr(Row, 1, "Description", oExcel.oLTextBorderWrap);
            sheet17.setCellFormat(Row, 2, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 3, oExcel.oCTextBorderWrap);
            sheet17.setMerge(Row, Row, 4, 5);
            sheet17.writeStr(Row, 4, "UQC", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 5, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 6, 8);
            sheet17.writeStr(Row, 6, "Total Quantity", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 7, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 8, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 9, 11);
            sheet17.writeStr(Row, 9, "Total Taxable Value", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 10, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 11, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 12, 15);
            // This block is four columns wide (12 to 15), unlike the three-column value blocks
            // around it.
            sheet17.writeStr(Row, 12, "Is supply applicable for concessional rate of tax", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 13, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 14, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 15, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 16, 18);
            sheet17.writeStr(Row, 16, "Rate of tax", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 17, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 18, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 19, 21);
            sheet17.writeStr(Row, 19, "Integrated tax", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 20, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 21, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 22, 24);
            sheet17.writeStr(Row, 22, "Central Tax", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 23, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 24, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 25, 27);
            sheet17.writeStr(Row, 25, "State Tax/UT tax", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 26, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 27, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 28, 29);
            sheet17.writeStr(Row, 28, "Cess", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 29, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 30, 31);
            sheet17.writeStr(Row, 30, "Action", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 31, oExcel.oCTextBorderWrap);

            sheet17.setMerge(Row, Row, 32, 34);
            sheet17.writeStr(Row, 32, "Sheet Validation errors", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 33, oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 34, oExcel.oCTextBorderWrap);

            // The last two cells of this block use a different format from the rest of the header
            // row; the data rows repeat the same pairing.
            sheet17.setMerge(Row, Row, 35, 37);
            sheet17.writeStr(Row, 35, "GST portal Validation Errors", oExcel.oCTextBorderWrap);
            sheet17.setCellFormat(Row, 36, oExcel.oLTextBorder);
            sheet17.setCellFormat(Row, 37, oExcel.oLTextBorder);

            // The inward HSN sheet gets the same two-row heading, with the same spans, under its
            // own title.
            Row = 0;

            sheet18.writeStr(Row, 0, "18", oExcel.oLTextBorder);
            sheet18.writeStr(Row, 1, "HSN wise summary of inward supplies", oExcel.oCTextBoldBorder);
            sheet18.setMerge(Row, Row, 1, 37);
            Row++;

            sheet18.writeStr(Row, 0, "HSN Code", oExcel.oLTextBorderWrap);
            sheet18.setMerge(Row, Row, 1, 3);
            sheet18.writeStr(Row, 1, "Description", oExcel.oLTextBorderWrap);
            sheet18.setCellFormat(Row, 2, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 3, oExcel.oCTextBorderWrap);
            sheet18.setMerge(Row, Row, 4, 5);
            sheet18.writeStr(Row, 4, "UQC", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 5, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 6, 8);
            sheet18.writeStr(Row, 6, "Total Quantity", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 7, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 8, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 9, 11);
            sheet18.writeStr(Row, 9, "Total Taxable Value", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 10, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 11, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 12, 15);
            sheet18.writeStr(Row, 12, "Is supply applicable for concessional rate of tax", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 13, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 14, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 15, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 16, 18);
            sheet18.writeStr(Row, 16, "Rate of tax", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 17, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 18, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 19, 21);
            sheet18.writeStr(Row, 19, "Integrated tax", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 20, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 21, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 22, 24);
            sheet18.writeStr(Row, 22, "Central Tax", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 23, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 24, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 25, 27);
            sheet18.writeStr(Row, 25, "State Tax/UT tax", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 26, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 27, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 28, 29);
            sheet18.writeStr(Row, 28, "Cess", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 29, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 30, 31);
            sheet18.writeStr(Row, 30, "Action", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 31, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 32, 34);
            sheet18.writeStr(Row, 32, "Sheet Validation errors", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 33, oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 34, oExcel.oCTextBorderWrap);

            sheet18.setMerge(Row, Row, 35, 37);
            sheet18.writeStr(Row, 35, "GST portal Validation Errors", oExcel.oCTextBorderWrap);
            sheet18.setCellFormat(Row, 36, oExcel.oLTextBorder);
            sheet18.setCellFormat(Row, 37, oExcel.oLTextBorder);



            // Data starts at row 2, just below the title row 0 and the header row 1.
            Row = 2;

            // One spreadsheet row is written for each row of table 13, in the order the query
            // returns them. An empty table leaves only the two heading rows.
            foreach (DataRow dtr in ds.Tables[13].Rows)
            {
                sheet17.writeStr(Row, 0, dtr["HSNCODE"].ToString(), oExcel.oLTextBorderWrap);
                sheet17.setMerge(Row, Row, 1, 3);
                sheet17.writeStr(Row, 1, dtr["Description"].ToString(), oExcel.oLTextBorderWrap);
                sheet17.setCellFormat(Row, 2, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 3, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 4, 5);
                sheet17.writeStr(Row, 4, dtr["UQC"].ToString(), oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 5, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 6, 8);
                sheet17.writeNum(Row, 6, BrironexConvert.ToDouble(dtr["TotalQty"]), oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 7, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 8, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 9, 11);
                sheet17.writeNum(Row, 9, BrironexConvert.ToDouble(dtr["TaxableAmt"]), oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 10, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 11, oExcel.oCTextBorderWrap);

                // The concessional-rate block gets no value for any data row; it is only merged
                // and formatted.
                sheet17.setMerge(Row, Row, 12, 15);
                sheet17.setCellFormat(Row, 12, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 13, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 14, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 15, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 16, 18);
                // TaxRate is written as a plain number in column 16, in whatever units the query
                // returns.
                sheet17.writeNum(Row, 16, BrironexConvert.ToDouble(dtr["TaxRate"]), oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 17, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 18, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 19, 21);
                sheet17.writeNum(Row, 19, BrironexConvert.ToDouble(dtr["IGSTAmt"]), oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 20, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 21, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 22, 24);
                sheet17.writeNum(Row, 22, BrironexConvert.ToDouble(dtr["CGSTAmt"]), oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 23, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 24, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 25, 27);
                sheet17.writeNum(Row, 25, BrironexConvert.ToDouble(dtr["SGSTAmt"]), oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 26, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 27, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 28, 29);
                sheet17.writeNum(Row, 28, BrironexConvert.ToDouble(dtr["CessAmt"]), oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 29, oExcel.oCTextBorderWrap);

                // The Action and both validation blocks are left empty in every data row.
                sheet17.setMerge(Row, Row, 30, 31);
                sheet17.setCellFormat(Row, 30, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 31, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 32, 34);
                sheet17.setCellFormat(Row, 32, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 33, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 34, oExcel.oCTextBorderWrap);

                sheet17.setMerge(Row, Row, 35, 37);
                sheet17.setCellFormat(Row, 35, oExcel.oCTextBorderWrap);
                sheet17.setCellFormat(Row, 36, oExcel.oLTextBorder);
                sheet17.setCellFormat(Row, 37, oExcel.oLTextBorder);

                // Advancing once per DataRow makes three table rows fill spreadsheet rows 2, 3 and
                // 4.
                Row++;
            }

            // Resets to row 2 for the inward sheet, independent of how many outward rows were
            // written.
            Row = 2;

            // Table 14 fills the inward HSN sheet with the same columns and spans as the outward
            // loop; a change to one loop's layout has to be made in the other as well to keep the
            // two sheets matching.
            foreach (DataRow dtr in ds.Tables[14].Rows)
            {
                sheet18.writeStr(Row, 0, dtr["HSNCODE"].ToString(), oExcel.oLTextBorderWrap);
                sheet18.setMerge(Row, Row, 1, 3);
                sheet18.writeStr(Row, 1, dtr["Description"].ToString(), oExcel.oLTextBorderWrap);
                sheet18.setCellFormat(Row, 2, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 3, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 4, 5);
                sheet18.writeStr(Row, 4, dtr["UQC"].ToString(), oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 5, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 6, 8);
                sheet18.writeNum(Row, 6, BrironexConvert.ToDouble(dtr["TotalQty"]), oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 7, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 8, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 9, 11);
                sheet18.writeNum(Row, 9, BrironexConvert.ToDouble(dtr["TaxableAmt"]), oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 10, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 11, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 12, 15);
                sheet18.setCellFormat(Row, 12, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 13, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 14, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 15, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 16, 18);
                sheet18.writeNum(Row, 16, BrironexConvert.ToDouble(dtr["TaxRate"]), oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 17, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 18, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 19, 21);
                sheet18.writeNum(Row, 19, BrironexConvert.ToDouble(dtr["IGSTAmt"]), oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 20, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 21, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 22, 24);
                sheet18.writeNum(Row, 22, BrironexConvert.ToDouble(dtr["CGSTAmt"]), oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 23, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 24, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 25, 27);
                sheet18.writeNum(Row, 25, BrironexConvert.ToDouble(dtr["SGSTAmt"]), oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 26, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 27, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 28, 29);
                sheet18.writeNum(Row, 28, BrironexConvert.ToDouble(dtr["CessAmt"]), oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 29, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 30, 31);
                sheet18.setCellFormat(Row, 30, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 31, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 32, 34);
                sheet18.setCellFormat(Row, 32, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 33, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 34, oExcel.oCTextBorderWrap);

                sheet18.setMerge(Row, Row, 35, 37);
                sheet18.setCellFormat(Row, 35, oExcel.oCTextBorderWrap);
                sheet18.setCellFormat(Row, 36, oExcel.oLTextBorder);
                sheet18.setCellFormat(Row, 37, oExcel.oLTextBorder);

                // One spreadsheet row per DataRow, as in the outward loop.
                Row++;
            }


            // Writes the whole workbook to Path in one step. Every sheet must be complete before
            // this call, since nothing in this method writes to the file earlier.
            oExcel.oBook.save(Path);

        }

    }
}
