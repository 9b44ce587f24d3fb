// Stand-in for the JioMoney payment library (JioBillingPos.POCO, not served by any registry): the
// answer to a transaction-history request, with the members the program reads.
using System.Collections.Generic;

namespace JioBillingPos.POCO
{
    public class TransactionResponse
    {
        public string NewActivationCode { get; set; }
        public List<TransactionList> transactionList { get; set; }
        public string PageOffset { get; set; }
        public string MessageCode { get; set; }
    }
}
