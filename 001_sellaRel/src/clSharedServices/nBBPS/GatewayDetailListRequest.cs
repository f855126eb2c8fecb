/*
 * Asks for the gateways on offer, PayPal among them when IncludePaypal is set.
 */
namespace clSharedServices.nBBPS
{
    public class GatewayDetailListRequest : ServiceRequest
    {
        public bool IncludePaypal { get; set; }
    }
}
