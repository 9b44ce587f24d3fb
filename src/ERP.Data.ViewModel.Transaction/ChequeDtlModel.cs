namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>A cheque line of a cheque deposit, dishonour or return entry.</summary>
    public class ChequeDtlModel
    {
        public string ChequeStatus { get; set; }
    }
}
