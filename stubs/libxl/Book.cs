// Replacement for the libxl spreadsheet library (not served by any registry): the workbook.
// Only the members the program calls; the work is handed to NPOI.
using System;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace libxl
{
    public abstract class Book
    {
        internal readonly IWorkbook workbook;

        protected Book(IWorkbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>The vendor's licence key; NPOI needs none, so nothing is done with it.</summary>
        public void setKey(string name, string key)
        {
        }

        public Sheet addSheet(string name)
        {
            return new Sheet(workbook.CreateSheet(WorkbookUtil.CreateSafeSheetName(name)));
        }

        /// <summary>The sheet at the zero-based index, or null when the book has fewer sheets.</summary>
        public Sheet getSheet(int index)
        {
            return index >= 0 && index < workbook.NumberOfSheets ? new Sheet(workbook.GetSheetAt(index)) : null;
        }

        public Format addFormat()
        {
            return new Format(workbook.CreateCellStyle());
        }

        public Font addFont()
        {
            return new Font(workbook.CreateFont());
        }

        /// <summary>Registers a number format string and returns its index for Format.setNumFormat.</summary>
        public int addCustomNumFormat(string format)
        {
            return workbook.CreateDataFormat().GetFormat(format);
        }

        /// <summary>A date as the serial number Excel stores.</summary>
        public double datePack(int year, int month, int day)
        {
            return new DateTime(year, month, day).ToOADate();
        }

        public bool save(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
            return true;
        }
    }
}
