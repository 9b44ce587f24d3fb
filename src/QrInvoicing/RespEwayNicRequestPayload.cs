namespace QrInvoicing
{
    /// <summary>The request echoed in an e-way bill reply (RespEwayData.nic_request_payload); nothing reads its fields.</summary>
    public class RespEwayNicRequestPayload
    {
    }
}
