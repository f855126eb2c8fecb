/*
 * Names the application calling the payment service and its time zone.
 */
namespace clSharedServices.nBBPS
{
    public class ClientAppInfoHeader
    {
        public string ClientAppName { get; set; }
        public string TimeZone { get; set; }
    }
}
