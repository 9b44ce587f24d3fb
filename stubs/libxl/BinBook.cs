// Replacement for the libxl spreadsheet library (not served by any registry): a binary (.xls)
// workbook, written by NPOI's HSSF.
using NPOI.HSSF.UserModel;

namespace libxl
{
    public class BinBook : Book
    {
        public BinBook() : base(new HSSFWorkbook())
        {
        }
    }
}
