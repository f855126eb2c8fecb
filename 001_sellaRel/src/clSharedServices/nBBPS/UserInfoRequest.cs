/*
 * Asks who the caller is to the payment service.
 */
namespace clSharedServices.nBBPS
{
    public class UserInfoRequest : ServiceRequest
    {
    }
}
