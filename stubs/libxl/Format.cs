// Replacement for the libxl spreadsheet library (not served by any registry): a cell format of a
// book, kept as an NPOI cell style.
using NPOI.SS.UserModel;

namespace libxl
{
    /// <summary>
    /// alignH: a value other than centre or right gives left alignment here, whereas libxl also has
    /// a general alignment of its own.
    /// </summary>
    public class Format
    {
        internal readonly ICellStyle style;

        internal Format(ICellStyle style)
        {
            this.style = style;
        }

        private AlignH _alignH;
        public AlignH alignH
        {
            get => _alignH;
            set
            {
                _alignH = value;
                style.Alignment = value == AlignH.ALIGNH_CENTER ? HorizontalAlignment.Center : value == AlignH.ALIGNH_RIGHT ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            }
        }

        private AlignV _alignV;
        public AlignV alignV
        {
            get => _alignV;
            // Whatever value is set, the NPOI style gets centre vertical alignment; libxl applies
            // the value given.
            set
            {
                _alignV = value;
                style.VerticalAlignment = VerticalAlignment.Center;
            }
        }

        public bool wrap
        {
            get => style.WrapText;
            set => style.WrapText = value;
        }

        private Font _font;
        public Font font
        {
            get => _font;
            set
            {
                _font = value;
                style.SetFont(value.font);
            }
        }

        /// <summary>The same border on all four sides.</summary>
        public void setBorder(BorderStyle borderStyle)
        {
            NPOI.SS.UserModel.BorderStyle border = borderStyle == BorderStyle.BORDERSTYLE_THIN ? NPOI.SS.UserModel.BorderStyle.Thin : NPOI.SS.UserModel.BorderStyle.None;
            style.BorderLeft = border;
            style.BorderRight = border;
            style.BorderTop = border;
            style.BorderBottom = border;
        }

        public void setNumFormat(NumFormat numFormat)
        {
            style.DataFormat = (short)numFormat;
        }

        /// <summary>A format index that Book.addCustomNumFormat returned.</summary>
        public void setNumFormat(int numFormat)
        {
            style.DataFormat = (short)numFormat;
        }
    }
}
