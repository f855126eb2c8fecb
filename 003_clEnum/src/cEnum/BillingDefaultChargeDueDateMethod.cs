/*
 * Declares an enum with no named members; values come from casts.
 */
namespace clEnum.cEnum
{
    public enum BillingDefaultChargeDueDateMethod
    {
    }
}
