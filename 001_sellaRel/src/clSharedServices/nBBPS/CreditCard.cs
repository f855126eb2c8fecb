/*
 * A card type a merchant account accepts, by the gateway's id for it.
 */
using System;

namespace clSharedServices.nBBPS
{
    public class CreditCard
    {
        public Guid GatewayPaymentCardID { get; set; }
    }
}
