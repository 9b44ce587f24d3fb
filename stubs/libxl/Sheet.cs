// Replacement for the libxl spreadsheet library (not served by any registry): one sheet of a
// book. Rows and columns are zero-based, as in libxl; the work is handed to NPOI.
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace libxl
{
    public class Sheet
    {
        private readonly ISheet sheet;

        internal Sheet(ISheet sheet)
        {
            this.sheet = sheet;
        }

        private ICell Cell(int row, int col, Format format)
        {
            IRow r = sheet.GetRow(row) ?? sheet.CreateRow(row);
            ICell cell = r.GetCell(col) ?? r.CreateCell(col);
            if (format != null) cell.CellStyle = format.style;
            return cell;
        }

        /// <summary>Without a format the cell keeps the format it has.</summary>
        public bool writeStr(int row, int col, string value, Format format = null)
        {
            Cell(row, col, format).SetCellValue(value);
            return true;
        }

        public bool writeNum(int row, int col, double value, Format format = null)
        {
            Cell(row, col, format).SetCellValue(value);
            return true;
        }

        public bool writeBool(int row, int col, bool value, Format format = null)
        {
            Cell(row, col, format).SetCellValue(value);
            return true;
        }

        public bool writeBlank(int row, int col, Format format)
        {
            Cell(row, col, format).SetBlank();
            return true;
        }

        public void setCellFormat(int row, int col, Format format)
        {
            Cell(row, col, format);
        }

        /// <summary>Merges the cells from (rowFirst, colFirst) to (rowLast, colLast); one cell alone is left as it is.</summary>
        public bool setMerge(int rowFirst, int rowLast, int colFirst, int colLast)
        {
            if (rowFirst == rowLast && colFirst == colLast) return true;
            sheet.AddMergedRegionUnsafe(new CellRangeAddress(rowFirst, rowLast, colFirst, colLast));
            return true;
        }

        public bool setCol(int col, double width)
        {
            return setCol(col, col, width);
        }

        /// <summary>Width in characters; a width of -1 fits the columns to their contents.</summary>
        public bool setCol(int colFirst, int colLast, double width)
        {
            for (int col = colFirst; col <= colLast; col++)
            {
                if (width < 0) sheet.AutoSizeColumn(col);
                else sheet.SetColumnWidth(col, (int)(width * 256));
            }
            return true;
        }

        /// <summary>Height in points.</summary>
        public bool setRow(int row, double height)
        {
            (sheet.GetRow(row) ?? sheet.CreateRow(row)).HeightInPoints = (float)height;
            return true;
        }
    }
}
