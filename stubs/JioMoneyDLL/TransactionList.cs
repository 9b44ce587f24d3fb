// Stand-in for the JioMoney payment library (JioBillingPos.POCO, not served by any registry): one
// transaction of a history answer, with the members the program reads.
namespace JioBillingPos.POCO
{
    public class TransactionList
    {
        public string CustomerName { get; set; }
        public string CustId { get; set; }
        public string AuthCode { get; set; }
        public string TransactionAmount { get; set; }
        public string TransClass { get; set; }
        public string Status { get; set; }
        public string InvoiceNumber { get; set; }
        public string IssuerInstitution { get; set; }
        public string Date { get; set; }
        public string CardType { get; set; }
        public string MasBatchId { get; set; }
        public string Time { get; set; }
        public string RrefNo { get; set; }
        public string TransType { get; set; }
        public string PrimaryKey { get; set; }
        public string TransactionDisposition { get; set; }
        public string Mid { get; set; }
        public string Tid { get; set; }
        public string Transid { get; set; }
        public string CardNumber { get; set; }
    }
}
