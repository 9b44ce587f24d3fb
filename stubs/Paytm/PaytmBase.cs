// Stand-in for the Paytm payment library (not served by any registry): the check that payments
// can be taken. There is no payment service on these machines, so it always says so.
namespace Paytm
{
    public class PaytmBase
    {
        /// <summary>An empty string when payments can be taken, else the reason why not.</summary>
        public string Validata(string CardType)
        {
            return "Paytm payment service is not available on this machine.";
        }
    }
}
