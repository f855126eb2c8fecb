/*
 * A payment gateway the payment service offers.
 */
using System;

namespace clSharedServices.nBBPS
{
    public class GatewayDetail
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public GatewayCurrency[] Currencies { get; set; }
    }
}
