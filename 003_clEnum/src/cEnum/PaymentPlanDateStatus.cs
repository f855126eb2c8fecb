/*
 * Five date states numbered 0 to 4, starting with Future at 0.
 */
namespace clEnum.cEnum
{
    public enum PaymentPlanDateStatus
    {
        Future = 0,
        Paid = 1,
        PartiallyPaid = 2,
        PastDue = 3,
        Deferred = 4
    }
}
