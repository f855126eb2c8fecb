/*
 * The saved merchant account's id.
 */
using System;

namespace clSharedServices.nBBPS
{
    public class MerchantAccountSaveReply
    {
        public Guid ID { get; set; }
    }
}
