/*
 * Moves DataSet contents to and from spreadsheet files. Writing goes through libxl: the
 * constructor builds one binary workbook and a set of shared cell formats, and SetDataToBook adds
 * a sheet per table to that workbook and then saves it. Reading goes through NPOI and does not
 * touch the libxl workbook: GetDataFromBook opens a file, turns each sheet into a DataTable of
 * string columns, and relies on CellText to render each cell. Because oBook lives as long as the
 * instance, sheets from repeated SetDataToBook calls build up in one workbook.
 */
using System;
using System.Globalization;
using System.IO;
using libxl;
using System.Data;
using XL = NPOI.SS.UserModel;
using GeneralClass;
using SystemClass;

namespace BL.Main
{
  public  class LibExcel
    {
        /// <summary>
        /// Created once by the constructor. Every Format field below is made by this book's
        /// addFormat, so those formats belong to this book.
        /// </summary>
        public Book oBook;  
        public Format  oFormatWrap;
        public Format oFormatRAlign;
        public Format oFormatCAlign;

        //General Format
        public Format oNumFormat;
        public Format oNumD2Format;
        public Format oDateFormat;

        //without Border Format
        public Format oCTextFormat;
        public Format oLTextFormat;

        //With Border Format
        public Format oCTextBorder;
        public Format oLTextBorder;

        //With Wrap and without Border Format
        public Format oCTextWrap;
        public Format oLTextWrap;

        //With Wrap and with Border Format
        public Format oCTextBorderWrap;
        public Format oLTextBorderWrap;

        //Bold Format
        public Format oCTextBold;
        public Format oLTextBold;

        //With Wrap and Bold Format
        public Format oCTextBoldWrap;
        public Format oLTextBoldWrap;

        //With Wrap and with Border and Bold Format
        public Format oCTextBoldWrapBorder;
        public Format oLTextBoldWrapBorder;

        //With  with Border and Bold Format
        public Format oCTextBoldBorder;
        public Format oLTextBoldBorder;

        //With  with Border
        public Format oNumBorder;
        public Format oNumD2Border;
        public Format oDateBorder;

        /// <summary>SetDataToBook writes dates as MM/dd/yyyy instead of dd/MM/yyyy.</summary>
        public bool MMddyyyyFormat;

        /// <summary>The workbook for the file at Path, which SetDataToBook saves to.</summary>
        public LibExcel(string Path) : this()
        {
        }

        /// <summary>
        /// Builds the book first and then its formats. The custom date number format and the font
        /// are created before the formats that use them.
        /// </summary>
        public LibExcel()
        {
            oBook = new BinBook();
            oBook.setKey("LICENSE_NAME", "LICENSE_KEY");

            oFormatWrap = oBook.addFormat();
            oFormatWrap.wrap = true;

            oFormatRAlign = oBook.addFormat();
            oFormatRAlign.alignH = AlignH.ALIGNH_RIGHT;
            oFormatRAlign.wrap = true;

            oFormatCAlign = oBook.addFormat();
            oFormatCAlign.alignH = AlignH.ALIGNH_CENTER;

            // One font is shared by every format that is assigned it below, so changing its name
            // or size changes all of those formats at once.
            Font oFont = oBook.addFont();
            oFont.name  = "Arial Rounded MT Bold";
            oFont.size = 10;

            //General Format
            oNumFormat = oBook.addFormat();
            oNumFormat.setNumFormat(NumFormat.NUMFORMAT_NUMBER);

            oNumD2Format = oBook.addFormat();
            oNumD2Format.setNumFormat(NumFormat.NUMFORMAT_NUMBER_D2);

            // The returned index is reused by oDateFormat and oDateBorder, so both display
            // dd/mm/yyyy. It has no effect on SetDataToBook, which writes dates as text.
            int nDateFormatIndex = oBook.addCustomNumFormat("dd/mm/yyyy");
            oDateFormat = oBook.addFormat();
            oDateFormat.setNumFormat(nDateFormatIndex);

            //without Border Format
            oCTextFormat = oBook.addFormat();
            oCTextFormat.alignH = AlignH.ALIGNH_CENTER;
            oCTextFormat.alignV = AlignV.ALIGNV_CENTER;

            oLTextFormat = oBook.addFormat();
            oLTextFormat.alignH = AlignH.ALIGNH_LEFT;
            oLTextFormat.alignV = AlignV.ALIGNV_CENTER;

            //With Border Format
            oCTextBorder = oBook.addFormat();
            oCTextBorder.alignH = AlignH.ALIGNH_CENTER;
            oCTextBorder.alignV = AlignV.ALIGNV_CENTER;
            oCTextBorder.setBorder(BorderStyle.BORDERSTYLE_THIN);

            oLTextBorder = oBook.addFormat();
            oLTextBorder.alignH = AlignH.ALIGNH_LEFT;
            oLTextBorder.alignV = AlignV.ALIGNV_CENTER;
            oLTextBorder.setBorder(BorderStyle.BORDERSTYLE_THIN);

            //With Wrap and without Border Format
            oCTextWrap = oBook.addFormat();
            oCTextWrap.alignH = AlignH.ALIGNH_CENTER;
            oCTextWrap.alignV = AlignV.ALIGNV_CENTER;
            oCTextWrap.wrap = true;

            oLTextWrap = oBook.addFormat();
            oLTextWrap.alignH = AlignH.ALIGNH_LEFT;
            oLTextWrap.alignV = AlignV.ALIGNV_CENTER;
            oLTextWrap.wrap = true;

            //With Wrap and with Border Format
            oCTextBorderWrap = oBook.addFormat();
            oCTextBorderWrap.alignH = AlignH.ALIGNH_CENTER;
            oCTextBorderWrap.alignV = AlignV.ALIGNV_CENTER;
            oCTextBorderWrap.setBorder(BorderStyle.BORDERSTYLE_THIN);
            oCTextBorderWrap.wrap = true;

            oLTextBorderWrap = oBook.addFormat();
            oLTextBorderWrap.alignH = AlignH.ALIGNH_LEFT;
            oLTextBorderWrap.alignV = AlignV.ALIGNV_CENTER;
            oLTextBorderWrap.setBorder(BorderStyle.BORDERSTYLE_THIN);
            oLTextBorderWrap.wrap = true;

            //Bold Format
            oCTextBold = oBook.addFormat();
            oCTextBold.alignH = AlignH.ALIGNH_CENTER;
            oCTextBold.alignV = AlignV.ALIGNV_CENTER;
            oCTextBold.font = oFont;

            oLTextBold = oBook.addFormat();
            oLTextBold.alignH = AlignH.ALIGNH_LEFT;
            oLTextBold.alignV = AlignV.ALIGNV_CENTER;
            oLTextBold.font = oFont;

            //With Wrap and Bold Format
            oCTextBoldWrap = oBook.addFormat();
            oCTextBoldWrap.alignH = AlignH.ALIGNH_CENTER;
            oCTextBoldWrap.alignV = AlignV.ALIGNV_CENTER;
            oCTextBoldWrap.font = oFont;
            oCTextBoldWrap.wrap = true;
 
            oLTextBoldWrap = oBook.addFormat();
            oLTextBoldWrap.alignH = AlignH.ALIGNH_LEFT;
            oLTextBoldWrap.alignV = AlignV.ALIGNV_CENTER;
            oLTextBoldWrap.font = oFont;
            oLTextBoldWrap.wrap = true;

            //With Wrap and with Border and Bold Format
            oCTextBoldWrapBorder = oBook.addFormat();
            oCTextBoldWrapBorder.alignH = AlignH.ALIGNH_CENTER;
            oCTextBoldWrapBorder.alignV = AlignV.ALIGNV_CENTER;
            oCTextBoldWrapBorder.font = oFont;
            oCTextBoldWrapBorder.wrap = true;
            oCTextBoldWrapBorder.setBorder(BorderStyle.BORDERSTYLE_THIN);
 
            oLTextBoldWrapBorder = oBook.addFormat();
            oLTextBoldWrapBorder.alignH = AlignH.ALIGNH_LEFT;
            oLTextBoldWrapBorder.alignV = AlignV.ALIGNV_CENTER;
            oLTextBoldWrapBorder.font = oFont;
            oLTextBoldWrapBorder.wrap = true;
            oLTextBoldWrapBorder.setBorder(BorderStyle.BORDERSTYLE_THIN);

            //With with Border and Bold Format
            oCTextBoldBorder = oBook.addFormat();
            oCTextBoldBorder.alignH = AlignH.ALIGNH_CENTER;
            oCTextBoldBorder.alignV = AlignV.ALIGNV_CENTER;
            oCTextBoldBorder.font = oFont;
            oCTextBoldBorder.setBorder(BorderStyle.BORDERSTYLE_THIN);
 
            oLTextBoldBorder = oBook.addFormat();
            oLTextBoldBorder.alignH = AlignH.ALIGNH_LEFT;
            oLTextBoldBorder.alignV = AlignV.ALIGNV_CENTER;
            oLTextBoldBorder.font = oFont;
            oLTextBoldBorder.setBorder(BorderStyle.BORDERSTYLE_THIN);

            //numeric Format
            oNumBorder = oBook.addFormat();
            oNumBorder.setNumFormat(NumFormat.NUMFORMAT_NUMBER);
            oNumBorder.setBorder(BorderStyle.BORDERSTYLE_THIN);

            oNumD2Border = oBook.addFormat();
            oNumD2Border.setNumFormat(NumFormat.NUMFORMAT_NUMBER_D2);
            oNumD2Border.setBorder(BorderStyle.BORDERSTYLE_THIN);

            oDateBorder = oBook.addFormat();
            oDateBorder.setNumFormat(nDateFormatIndex);
            oDateBorder.setBorder(BorderStyle.BORDERSTYLE_THIN);

        }
        /// <summary>
        /// Writes each table of dsData to its own new sheet, named after the table. Column captions
        /// go on row StartRowNo and the data rows follow directly below. ColWidthArray is indexed
        /// by table position and then by column position. A missing table entry or a too-short
        /// inner array leaves those columns unsized and their headers unformatted. Returns false
        /// when writing threw an exception, but still saves when Save is true.
        /// </summary>
        public bool SetDataToBook(string Path, DataSet dsData, int StartRowNo, int[][] ColWidthArray,bool Save = true)
        {
            bool Written = true;
            try{
            // Counts the tables processed so far, which selects the matching width array.
            int m_pnt = 0;
            foreach (DataTable dsI in dsData.Tables)
            {
               // m_j is the current row and m_jC is the current column; both restart for each
               // sheet.
               int m_j = StartRowNo;
               int m_jC = 0;
               Sheet oSheet = oBook.addSheet(dsI.TableName);

               foreach (DataColumn dcI in dsI.Columns)
               {
                   oSheet.writeStr(m_j, m_jC, dcI.Caption);

                   // Width, header alignment and the header row height are applied only when this
                   // column has a width entry. For example, with ColWidthArray {{20,10}}, a
                   // three-column first table gets nothing on its third header.
                   if (ColWidthArray != null && ColWidthArray.Length > m_pnt && ColWidthArray[m_pnt] != null && ColWidthArray[m_pnt].Length > m_jC)
                   {
                       oSheet.setCol(m_jC, ColWidthArray[m_pnt][m_jC]);

                       if (dcI.DataType == typeof(decimal) || dcI.DataType == typeof(int))
                       {
                           oSheet.setCellFormat(m_j, m_jC,oFormatRAlign);
                       }
                       else
                       {
                           oSheet.setCellFormat(m_j, m_jC, oFormatWrap);
                       }
                       // Runs again for every sized column, but it always targets the same header
                       // row.
                       oSheet.setRow(m_j, 30D);
                   }
                   m_jC = m_jC + 1;
               }
               // With StartRowNo 2 and three data rows, the header sits on row 2 and the data on
               // rows 3 to 5.
               m_j = m_j + 1;

               foreach (DataRow dr in dsI.Rows)
               {
                   m_jC = 0;
                   foreach (DataColumn dcII in dsI.Columns)
                   {
                       //switch type of data and assign value into report field
                       if (dcII.DataType == typeof(decimal) || dcII.DataType == typeof(int))
                       {
                           // A DBNull or otherwise unconvertible cell becomes whatever BrironexConvert
                           // returns for it, not an empty cell.
                           oSheet.writeNum(m_j, m_jC, BrironexConvert.ToDouble(dr[dcII.ColumnName]));
                       }
                       else if (dcII.DataType == typeof(DateTime))
                       {
                           // A DBNull or non-DateTime value fails the pattern and is written as an
                           // empty string. Dates are stored as text, not as date values. Day 5 of
                           // month 3 becomes 05/03/year, or 03/05/year when MMddyyyyFormat is set.
                           oSheet.writeStr(m_j, m_jC, dr[dcII.ColumnName] is DateTime Date ? Date.ToString(MMddyyyyFormat ? "MM/dd/yyyy" : "dd/MM/yyyy", CultureInfo.InvariantCulture) : "");
                       }
                       else if (dcII.DataType == typeof(bool))
                       {
                           oSheet.writeBool(m_j, m_jC, BrironexConvert.ToBoolean(dr[dcII.ColumnName]));
                       }
                       else
                       {
                           // Every other column type lands here, including double and long
                           // columns, since only decimal and int take the numeric branch.
                           oSheet.writeStr(m_j, m_jC, BrironexConvert.ToString(dr[dcII.ColumnName]));
                       }
                       m_jC = m_jC + 1;
                   }
                   m_j = m_j + 1;
               }
               m_pnt=m_pnt + 1;

            }
            }
            catch (Exception ex)
            {
                // The error is reported and then swallowed. Sheets and rows written before the
                // exception stay in oBook.
                GlobalError.ErrorHandling("Exception", ex, true, ex.Message, "Problem occurred during Execution.");
                Written = false;
            }

            // The save sits outside the try, so a partly written book is still saved after a
            // caught failure, and an error from save itself reaches the caller. Passing false lets
            // several calls fill one book before a final save.
            if(Save)
            oBook.save(Path);
            return Written;
        }

        /// <summary>
        /// Reads the workbook at Path: a table a sheet, in sheet order and under the sheet's name,
        /// its columns named by the first row and each later row's cells as text (dates as the
        /// machine's culture writes them).
        /// </summary>
        public DataSet GetDataFromBook(string Path)
        {
            DataSet ds = new DataSet();
            // The using block closes the stream after all sheets are read. WorkbookFactory works
            // out the file format from the content.
            using (FileStream fs = File.OpenRead(Path))
            {
                XL.IWorkbook Book = XL.WorkbookFactory.Create(fs);
                for (int s = 0; s < Book.NumberOfSheets; s++)
                {
                    XL.ISheet Sheet = Book.GetSheetAt(s);
                    // The table is added before the header check, so an empty sheet still yields a
                    // table with no columns or rows.
                    DataTable dt = ds.Tables.Add(Sheet.SheetName);
                    XL.IRow Header = Sheet.GetRow(Sheet.FirstRowNum);
                    if (Header == null)
                        continue;
                    // LastCellNum is one past the last cell index. A blank or repeated header
                    // falls back to Column plus its 1-based position, so the headers Name, blank,
                    // Name give Name, Column2, Column3.
                    for (int c = 0; c < Header.LastCellNum; c++)
                        dt.Columns.Add(CellText(Header.GetCell(c)) is string Name && Name != "" && !dt.Columns.Contains(Name) ? Name : "Column" + (c + 1), typeof(string));
                    // Missing rows are skipped rather than kept as empty rows. Cells beyond the
                    // header width are ignored, and absent cells become empty strings.
                    for (int r = Sheet.FirstRowNum + 1; r <= Sheet.LastRowNum; r++)
                    {
                        XL.IRow Row = Sheet.GetRow(r);
                        if (Row == null)
                            continue;
                        DataRow dr = dt.NewRow();
                        for (int c = 0; c < dt.Columns.Count; c++)
                            dr[c] = CellText(Row.GetCell(c));
                        dt.Rows.Add(dr);
                    }
                }
            }
            return ds;
        }

        /// <summary>
        /// Renders one cell as text and returns an empty string for a null, blank or error cell.
        /// </summary>
        private static string CellText(XL.ICell Cell)
        {
            if (Cell == null)
                return "";
            // A formula cell is judged by its cached result, so the text is the value last stored
            // in the file, not a fresh calculation.
            XL.CellType type = Cell.CellType == XL.CellType.Formula ? Cell.CachedFormulaResultType : Cell.CellType;
            switch (type)
            {
                case XL.CellType.Numeric:
                    // Numbers formatted as dates come back as a date string. Other numbers use the
                    // current culture, so 1234.5 reads 1234,5 where a comma is the decimal mark.
                    return XL.DateUtil.IsCellDateFormatted(Cell) ? Cell.DateCellValue?.ToString(CultureInfo.CurrentCulture) ?? ""
                        : Cell.NumericCellValue.ToString(CultureInfo.CurrentCulture);
                case XL.CellType.Boolean:
                    // bool.ToString gives True or False.
                    return Cell.BooleanCellValue.ToString();
                case XL.CellType.String:
                    return Cell.StringCellValue;
                default:
                    return "";
            }
        }
    }
}
