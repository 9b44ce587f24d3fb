// Stand-in for the JioMoney payment library (JioMoneyDLL, not served by any registry). There is
// no JioMoney service on these machines: the history request answers with no transactions and a
// message code that is neither success nor all-returned, so a caller stops asking for pages.
using JioBillingPos.POCO;
using System.Collections.Generic;

namespace JioMoneyDLL
{
    public class TransactionManagement
    {
        public TransactionResponse HistoryTransaction(string MerchantID, string TerminalID, string ActivationCode, string FromDate, string ToDate,
            string PageOffset, string RefNo, string p8, string p9, string TransStatus, string p11)
        {
            return new TransactionResponse
            {
                NewActivationCode = "",
                PageOffset = PageOffset,
                MessageCode = "SERVICE_NOT_AVAILABLE",
                transactionList = new List<TransactionList>()
            };
        }
    }
}
