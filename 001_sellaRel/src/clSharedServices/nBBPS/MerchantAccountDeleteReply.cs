/*
 * Answer to MerchantAccountDeleteRequest.
 */
namespace clSharedServices.nBBPS
{
    public class MerchantAccountDeleteReply
    {
    }
}
