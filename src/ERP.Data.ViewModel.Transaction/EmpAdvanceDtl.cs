using System;

namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>An advance of the employee and what this month deducts from it.</summary>
    public class EmpAdvanceDtl
    {
        public long PKAdvID { get; set; }
        public DateTime AdvDt { get; set; }
        public decimal AdvAmount { get; set; }
        public decimal DeductAmount { get; set; }
    }
}
