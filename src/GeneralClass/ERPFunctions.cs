namespace GeneralClass
{
    /// <summary>Imported with "using static" by some files, which use none of its members.</summary>
    internal static class ERPFunctions
    {
    }
}
