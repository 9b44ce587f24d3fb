namespace BL.CommonUI
{
    /// <summary>
    /// Form tags (FKFormID) of the masters that store their tag in the DataSet's "Tag" property
    /// from here rather than as a number.
    /// </summary>
    internal static class TagEntry
    {
        public const int District = 105;
        public const int Locality = 108;
        public const int Mac_Master = 219;
    }
}
