// Replacement for the libxl spreadsheet library (not served by any registry): a font of a book,
// kept as an NPOI font.
using NPOI.SS.UserModel;

namespace libxl
{
    public class Font
    {
        internal readonly IFont font;

        internal Font(IFont font)
        {
            this.font = font;
        }

        public string name
        {
            get => font.FontName;
            set => font.FontName = value;
        }

        /// <summary>Size in points.</summary>
        public int size
        {
            get => (int)font.FontHeightInPoints;
            set => font.FontHeightInPoints = value;
        }

        public bool bold
        {
            get => font.IsBold;
            set => font.IsBold = value;
        }
    }
}
