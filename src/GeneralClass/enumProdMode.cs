namespace GeneralClass
{
    /// <summary>The ModeForm of a lot row that is still live: added (0) or kept (1); 2 is deleted.</summary>
    public enum enumProdMode
    {
        Normal = 0,
        Child = 1
    }
}
