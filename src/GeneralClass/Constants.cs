namespace GeneralClass
{
    public static class Constants
    {
        /// <summary>
        /// The ModeForm column of a detail row: 0 added, 2 deleted (the filters test "ModeForm
        /// <> 2"), 3 a serial unit released back to stock in a transaction.
        /// </summary>
        public enum Modeform
        {
            Add = 0,
            Delete = 2,
            AddInBTran = 3
        }
    }
}
