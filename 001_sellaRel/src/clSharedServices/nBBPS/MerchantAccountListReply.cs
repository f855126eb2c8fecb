/*
 * The caller's merchant accounts.
 */
namespace clSharedServices.nBBPS
{
    public class MerchantAccountListReply
    {
        public MerchantAccount[] Details { get; set; }
    }
}
