// Stand-in for the Paytm payment library (not served by any registry): the response types its
// requests return. The program reads none of their members.
namespace Paytm
{
    public class QRResponse { }

    public class StatusResponse { }

    public class SMSResponse { }

    public class RefundResponse { }

    public class RefundStatusResponse { }

    public class EDCRes { }

    public class EDCStatusRes { }

    public class EDCRefundRes { }

    public class EDCRefundStatusRes { }
}
