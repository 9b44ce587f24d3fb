// Stand-in for the Paytm payment library (not served by any registry). There is no payment
// service on these machines, so every request returns no response (null), as the program does
// itself when a request is not allowed.
namespace Paytm
{
    /// <summary>Payment links sent by SMS.</summary>
    public class GenerateSMS
    {
        public SMSResponse SendSMS(string OrderID, decimal Amount, string RequestTimestamp, string MobileNo) => null;

        public SMSResponse ResendSMS(string OrderID, decimal Amount, string RequestTimestamp, string MobileNo) => null;
    }
}
