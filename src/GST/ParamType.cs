namespace BL.GST
{
    /// <summary>Kind of value a report parameter takes.</summary>
    public enum ParamType
    {
        MonthYear
    }
}
