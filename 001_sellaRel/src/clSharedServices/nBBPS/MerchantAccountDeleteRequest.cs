/*
 * Removes the merchant account ID.
 */
using System;

namespace clSharedServices.nBBPS
{
    public class MerchantAccountDeleteRequest : ServiceRequest
    {
        public Guid ID { get; set; }
    }
}
