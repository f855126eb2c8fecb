/*
 * Asks for the card types of gateway GatewayID.
 */
using System;

namespace clSharedServices.nBBPS
{
    public class GatewayCardDetailsRequest : ServiceRequest
    {
        public Guid GatewayID { get; set; }
    }
}
