namespace BL.Reports
{
    /// <summary>
    /// Name of the procedure that reads a party's pending challan items for the product
    /// show-details report.
    /// </summary>
    static class clsProductShowDetails
    {
        public const string spGetProShowDtl = "uspSalesInvGetChallan";
    }
}
