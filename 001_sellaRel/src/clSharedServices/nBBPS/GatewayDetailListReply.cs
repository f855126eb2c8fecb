/*
 * The gateways on offer.
 */
namespace clSharedServices.nBBPS
{
    public class GatewayDetailListReply
    {
        public GatewayDetail[] Details { get; set; }
    }
}
