namespace AppUIList.User.Common
{
    /// <summary>
    /// The filter-list control of the screens. The reports read only its standard column widths,
    /// which they pass as the ColumnWidth of a report column.
    /// </summary>
    internal class ucFilterList
    {
        internal static class ColumnSize
        {
            public const int Name = 50;
            public const int Normal = 20;
            public const int Small = 15;
            public const int VerySmall = 12;
            public const int VeryShort = 10;
        }
    }
}
