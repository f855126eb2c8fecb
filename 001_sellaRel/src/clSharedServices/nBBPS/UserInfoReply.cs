/*
 * Answer to UserInfoRequest.
 */
namespace clSharedServices.nBBPS
{
    public class UserInfoReply
    {
    }
}
