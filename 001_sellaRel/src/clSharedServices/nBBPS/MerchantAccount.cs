/*
 * A merchant account kept by the payment service.
 */
using System;

namespace clSharedServices.nBBPS
{
    public class MerchantAccount
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
    }
}
