namespace BL.Reports
{
    /// <summary>
    /// Name of the procedure that reads the products for the product print-details report.
    /// </summary>
    static class clsProductPrintDetails
    {
        public const string spGetProPrintDtl = "uspProductGetAll";
    }
}
