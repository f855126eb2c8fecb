/*
 * Declares a memberless enum; its default value is the unnamed 0.
 */
namespace clEnum.cEnum
{
    public enum BillingDefaultChargeDueDateMonth
    {
    }
}
