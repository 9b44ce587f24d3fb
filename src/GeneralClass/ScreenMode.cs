namespace GeneralClass
{
    /// <summary>
    /// The ModeForm of a detail row as the entry screen sets it: 0 a row being inserted, 3 a row
    /// only browsed, which the detail checks leave alone.
    /// </summary>
    public enum ScreenMode
    {
        Insert = 0,
        Browse = 3
    }
}
