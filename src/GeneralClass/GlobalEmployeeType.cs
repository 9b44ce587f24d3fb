namespace GeneralClass
{
    /// <summary>Whom a salary head's criterion applies to (the CriteriaType of a salary head).</summary>
    internal static class GlobalEmployeeType
    {
        public enum EmployeeType
        {
            Company = 0,
            Employee = 1,
            Common = 2
        }
    }
}
