// Replacement for the libxl spreadsheet library (not served by any registry): an Office Open XML
// (.xlsx) workbook, written by NPOI's XSSF.
using NPOI.XSSF.UserModel;

namespace libxl
{
    public class XmlBook : Book
    {
        public XmlBook() : base(new XSSFWorkbook())
        {
        }
    }
}
