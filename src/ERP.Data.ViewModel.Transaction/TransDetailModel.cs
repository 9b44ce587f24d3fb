namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>A line of a stock transaction, and the template line a new row starts from.</summary>
    public class TransDetailModel
    {
        public int RowIndex { get; set; }
        public long FKLocationID { get; set; }
        public string StockFlag { get; set; }
        public long ReturnTypeID { get; set; }
        public string ReturnType { get; set; }
        public string SchemeDiscType { get; set; }
        public string SchemeDiscTypeDesc { get; set; }
        public string TaxCalcMethod { get; set; }
        public string ExciseType { get; set; }
        public string Remarks { get; set; }
    }
}
