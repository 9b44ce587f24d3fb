// Replacement for the libxl spreadsheet library (not served by any registry): its enumerations,
// with the members the program uses and libxl's values (number formats are Excel's built-in
// format indexes).
namespace libxl
{
    public enum AlignH
    {
        ALIGNH_LEFT = 1,
        ALIGNH_CENTER = 2,
        ALIGNH_RIGHT = 3
    }

    public enum AlignV
    {
        ALIGNV_CENTER = 1
    }

    public enum BorderStyle
    {
        BORDERSTYLE_THIN = 1,
        // The short name some callers use for the same thin border.
        BORDER_THIN = BORDERSTYLE_THIN
    }

    public enum NumFormat
    {
        NUMFORMAT_NUMBER = 1,
        NUMFORMAT_NUMBER_D2 = 2,
        NUMFORMAT_DATE = 14
    }
}
