/*
 * The card types of a gateway.
 */
namespace clSharedServices.nBBPS
{
    public class GatewayCardDetailsReply
    {
        public GatewayCardDetail[] Details { get; set; }
    }
}
