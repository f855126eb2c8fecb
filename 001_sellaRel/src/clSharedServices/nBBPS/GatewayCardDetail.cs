/*
 * A card type a gateway can take.
 */
using System;

namespace clSharedServices.nBBPS
{
    public class GatewayCardDetail
    {
        public Guid GatewayCardID { get; set; }
        public string Name { get; set; }
    }
}
