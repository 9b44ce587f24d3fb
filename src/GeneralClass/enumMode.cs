namespace GeneralClass
{
    /// <summary>The ModeForm of a row that is deleted (2): such rows are skipped when copying.</summary>
    public enum enumMode
    {
        Delete = 2
    }
}
