/*
 * How the payment processor answered a payment request.
 */
namespace clCCProcessing.nGateway
{
    public enum ProcessingResultCode
    {
        Failure = 0,
        Success = 1,
        Pending = 2
    }
}
