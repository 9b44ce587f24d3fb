// Stand-in for the Paytm payment library (not served by any registry). There is no payment
// service on these machines, so every request returns no response (null), as the program does
// itself when a request is not allowed.
namespace Paytm
{
    /// <summary>Card payments on the EDC (card machine).</summary>
    public class GenerateEDC
    {
        public EDCRes SendRequest(string OrderID, decimal Amount, string RequestTimestamp) => null;

        public EDCStatusRes RequestStatus(string OrderID, decimal Amount, string RequestTimestamp, string CardTypeParameter) => null;

        public EDCRefundRes Refund(string OrderID, string TransID, string RefID, decimal Amount) => null;

        public EDCRefundStatusRes RefundStatus(string OrderID, decimal Amount, string RefID) => null;
    }
}
