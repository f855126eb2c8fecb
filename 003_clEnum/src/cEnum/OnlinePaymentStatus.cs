/*
 * Two outcomes: Successful is 0, and so also the default; Failed is 1.
 */
namespace clEnum.cEnum
{
    public enum OnlinePaymentStatus
    {
        Successful = 0,
        Failed = 1
    }
}
