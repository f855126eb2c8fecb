/*
 * Asks for the caller's merchant accounts.
 */
namespace clSharedServices.nBBPS
{
    public class MerchantAccountListRequest : ServiceRequest
    {
    }
}
