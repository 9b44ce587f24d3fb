namespace SystemClass
{
    /// <summary>Public enums of the menu.</summary>
    internal static class EnumPubVar
    {
        /// <summary>Form IDs (FKFormID) of the menu's own masters, set as the DataSet's "Tag".</summary>
        internal enum MenuForms
        {
            FormName = 1001,
            FormMaster = 1002,
            GroupFormMenu = 1003,
            ExpenseGroup = 1004,
            ExpenseMethod = 1005
        }
    }
}
