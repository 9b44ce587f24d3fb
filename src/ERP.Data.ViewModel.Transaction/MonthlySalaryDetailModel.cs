namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>A salary head of a monthly salary, as its row of the heads table.</summary>
    public class MonthlySalaryDetailModel
    {
        public long FKID { get; set; }
        public long FKSalHeadID { get; set; }
        public string SalHeadName { get; set; }
        public int SalHeadType { get; set; }
        public int SalHeadFormula { get; set; }
        public string SalHeadFormulaDef { get; set; }
        public decimal SalHeadValue { get; set; }
        public decimal SaleHeadAmount { get; set; }
        public int ModeForm { get; set; }
    }
}
