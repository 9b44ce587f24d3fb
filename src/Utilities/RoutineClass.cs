namespace BL.Utilities
{
    /// <summary>
    /// The masters that tag their DataSet (ExtendedProperties["Tag"]) with the form they belong to;
    /// the master save reads the tag as the form ID of its log. The menu's form numbers are not in
    /// this program, so a master named here carries no form number of its own (0).
    /// </summary>
    internal static class RoutineClass
    {
        internal enum enumMasters
        {
            ReceiveForm
        }
    }
}
