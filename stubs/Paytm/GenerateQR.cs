// Stand-in for the Paytm payment library (not served by any registry). There is no payment
// service on these machines, so every request returns no response (null), as the program does
// itself when a request is not allowed.
namespace Paytm
{
    /// <summary>QR-code payments: the QR, its status and refunds.</summary>
    public class GenerateQR
    {
        public QRResponse CreateQR(string OrderID, decimal Amount, string RequestTimestamp) => null;

        public StatusResponse CheckTranStatus(string OrderID, decimal Amount, string RequestTimestamp, string CardTypeParameter) => null;

        public RefundResponse ApplyRefund(string OrderID, string TransID, string RefID, decimal Amount) => null;

        public RefundStatusResponse CheckRefundStatus(string OrderID, decimal Amount, string RefID) => null;
    }
}
