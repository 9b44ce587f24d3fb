using System;
using System.Data;
using System.Globalization;
using System.IO;
using libxl;
using XL = NPOI.SS.UserModel;
using SystemClass;

namespace GeneralClass
{
    /// <summary>
    /// One LibXL workbook for the file at Path (.xlsx as an XML book, anything else as a binary
    /// .xls book) with the cell formats the returns and exports apply to cells of sheets they add
    /// to oBook; SetDataToBook writes whole tables, GetDataFromBook reads a workbook back.
    /// </summary>
    public class LibExcel
    {
        public Book oBook;
        public Format oFormatRAlign;
        private Format oFormatWrap;

        //without Border Format
        public Format oCTextFormat;
        public Format oLTextFormat;
        public Format oNumD2Format;

        //With Border Format
        public Format oCTextBorder;
        public Format oLTextBorder;
        public Format oNumD2Border;

        //With Wrap, without and with Border
        public Format oCTextWrap;
        public Format oLTextWrap;
        public Format oCTextBorderWrap;
        public Format oLTextBorderWrap;

        //Bold: plain, wrapped, with border, wrapped with border
        public Format oCTextBold;
        public Format oLTextBold;
        public Format oLTextBoldWrap;
        public Format oCTextBoldBorder;
        public Format oLTextBoldBorder;
        public Format oCTextBoldWrapBorder;
        public Format oLTextBoldWrapBorder;

        /// <summary>SetDataToBook writes dates as MM/dd/yyyy instead of dd/MM/yyyy.</summary>
        public bool MMddyyyyFormat;

        public LibExcel(string Path)
        {
            if (string.Equals(System.IO.Path.GetExtension(Path), ".xlsx", StringComparison.OrdinalIgnoreCase))
                oBook = new XmlBook();
            else
                oBook = new BinBook();

            oFormatRAlign = AddFormat(AlignH.ALIGNH_RIGHT, null, false, true);
            oFormatWrap = oBook.addFormat();
            oFormatWrap.wrap = true;

            // All the bold formats share this font.
            Font oFont = oBook.addFont();
            oFont.name = "Arial Rounded MT Bold";
            oFont.size = 10;

            oCTextFormat = AddFormat(AlignH.ALIGNH_CENTER, null, false, false);
            oLTextFormat = AddFormat(AlignH.ALIGNH_LEFT, null, false, false);
            oCTextBorder = AddFormat(AlignH.ALIGNH_CENTER, null, true, false);
            oLTextBorder = AddFormat(AlignH.ALIGNH_LEFT, null, true, false);
            oCTextWrap = AddFormat(AlignH.ALIGNH_CENTER, null, false, true);
            oLTextWrap = AddFormat(AlignH.ALIGNH_LEFT, null, false, true);
            oCTextBorderWrap = AddFormat(AlignH.ALIGNH_CENTER, null, true, true);
            oLTextBorderWrap = AddFormat(AlignH.ALIGNH_LEFT, null, true, true);
            oCTextBold = AddFormat(AlignH.ALIGNH_CENTER, oFont, false, false);
            oLTextBold = AddFormat(AlignH.ALIGNH_LEFT, oFont, false, false);
            oLTextBoldWrap = AddFormat(AlignH.ALIGNH_LEFT, oFont, false, true);
            oCTextBoldBorder = AddFormat(AlignH.ALIGNH_CENTER, oFont, true, false);
            oLTextBoldBorder = AddFormat(AlignH.ALIGNH_LEFT, oFont, true, false);
            oCTextBoldWrapBorder = AddFormat(AlignH.ALIGNH_CENTER, oFont, true, true);
            oLTextBoldWrapBorder = AddFormat(AlignH.ALIGNH_LEFT, oFont, true, true);

            oNumD2Format = oBook.addFormat();
            oNumD2Format.setNumFormat(NumFormat.NUMFORMAT_NUMBER_D2);
            oNumD2Border = oBook.addFormat();
            oNumD2Border.setNumFormat(NumFormat.NUMFORMAT_NUMBER_D2);
            oNumD2Border.setBorder(BorderStyle.BORDERSTYLE_THIN);
        }

        private Format AddFormat(AlignH Align, Font oFont, bool Border, bool Wrap)
        {
            Format oFormat = oBook.addFormat();
            oFormat.alignH = Align;
            oFormat.alignV = AlignV.ALIGNV_CENTER;
            if (oFont != null)
                oFormat.font = oFont;
            if (Border)
                oFormat.setBorder(BorderStyle.BORDERSTYLE_THIN);
            oFormat.wrap = Wrap;
            return oFormat;
        }

        /// <summary>
        /// Writes every table to a sheet of its own, in table order: the column captions at
        /// StartRowNo and the rows beneath (zero-based, as LibXL counts). ColWidthArray[n], when
        /// given, holds the column widths of table n. Numbers and switches are written as such,
        /// dates as text, the rest as text; an empty cell gets what BrironexConvert gives for it.
        /// Returns false when writing or saving failed.
        /// </summary>
        public bool SetDataToBook(string Path, DataSet dsData, int StartRowNo, int[][] ColWidthArray, bool Save = true)
        {
            try
            {
                for (int t = 0; t < dsData.Tables.Count; t++)
                {
                    DataTable dt = dsData.Tables[t];
                    int[] Widths = ColWidthArray != null && ColWidthArray.Length > t ? ColWidthArray[t] : null;
                    Sheet oSheet = oBook.addSheet(dt.TableName);
                    for (int c = 0; c < dt.Columns.Count; c++)
                    {
                        DataColumn dc = dt.Columns[c];
                        oSheet.writeStr(StartRowNo, c, dc.Caption);
                        // Header styling and height come with a given width: numeric captions sit
                        // right over their numbers, the others wrap.
                        if (Widths != null && Widths.Length > c)
                        {
                            oSheet.setCol(c, Widths[c]);
                            oSheet.setCellFormat(StartRowNo, c, dc.DataType == typeof(decimal) || dc.DataType == typeof(int) ? oFormatRAlign : oFormatWrap);
                            oSheet.setRow(StartRowNo, 30D);
                        }
                    }
                    int Row = StartRowNo + 1;
                    foreach (DataRow dr in dt.Rows)
                    {
                        for (int c = 0; c < dt.Columns.Count; c++)
                        {
                            Type type = dt.Columns[c].DataType;
                            object Value = dr[c];
                            if (type == typeof(decimal) || type == typeof(int) || type == typeof(long) || type == typeof(double))
                                oSheet.writeNum(Row, c, BrironexConvert.ToDouble(Value));
                            else if (type == typeof(bool))
                                oSheet.writeBool(Row, c, BrironexConvert.ToBoolean(Value));
                            else if (type == typeof(DateTime))
                                oSheet.writeStr(Row, c, Value is DateTime d ? d.ToString(MMddyyyyFormat ? "MM/dd/yyyy" : "dd/MM/yyyy", CultureInfo.InvariantCulture) : "");
                            else
                                oSheet.writeStr(Row, c, BrironexConvert.ToString(Value));
                        }
                        Row++;
                    }
                }
                if (Save)
                    oBook.save(Path);
                return true;
            }
            catch (Exception ex)
            {
                GlobalError.ErrorHandling("Exception", ex, true, ex.Message, "Problem occurred during Execution.");
                return false;
            }
        }

        /// <summary>
        /// Reads the workbook at Path: a table a sheet, in sheet order and under the sheet's name,
        /// its columns named by the first row and each later row's cells as text (dates as the
        /// machine's culture writes them).
        /// </summary>
        public DataSet GetDataFromBook(string Path)
        {
            DataSet ds = new DataSet();
            using (FileStream fs = File.OpenRead(Path))
            {
                XL.IWorkbook Book = XL.WorkbookFactory.Create(fs);
                for (int s = 0; s < Book.NumberOfSheets; s++)
                {
                    XL.ISheet Sheet = Book.GetSheetAt(s);
                    DataTable dt = ds.Tables.Add(Sheet.SheetName);
                    XL.IRow Header = Sheet.GetRow(Sheet.FirstRowNum);
                    if (Header == null)
                        continue;
                    for (int c = 0; c < Header.LastCellNum; c++)
                        dt.Columns.Add(CellText(Header.GetCell(c)) is string Name && Name != "" && !dt.Columns.Contains(Name) ? Name : "Column" + (c + 1), typeof(string));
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

        private static string CellText(XL.ICell Cell)
        {
            if (Cell == null)
                return "";
            XL.CellType type = Cell.CellType == XL.CellType.Formula ? Cell.CachedFormulaResultType : Cell.CellType;
            switch (type)
            {
                case XL.CellType.Numeric:
                    return XL.DateUtil.IsCellDateFormatted(Cell) ? Cell.DateCellValue?.ToString(CultureInfo.CurrentCulture) ?? ""
                        : Cell.NumericCellValue.ToString(CultureInfo.CurrentCulture);
                case XL.CellType.Boolean:
                    return Cell.BooleanCellValue.ToString();
                case XL.CellType.String:
                    return Cell.StringCellValue;
                default:
                    return "";
            }
        }
    }
}
