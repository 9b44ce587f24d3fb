namespace ErrorClass
{
    /// <summary>
    /// Imported with "using static" by some files, which use none of its members; the files that
    /// only name the namespace log through SystemClass.GlobalError.
    /// </summary>
    internal static class ErrorLog
    {
    }
}
