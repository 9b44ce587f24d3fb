namespace BL.GST
{
    /// <summary>Control that shows a report parameter.</summary>
    public enum UIParamType
    {
        ComboBox
    }
}
