/*
 * What every request to the payment service carries: the calling application.
 */
namespace clSharedServices.nBBPS
{
    public class ServiceRequest
    {
        public ClientAppInfoHeader ClientAppInfo { get; set; }
    }
}
