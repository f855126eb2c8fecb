/*
 * Two item kinds, with TransactionResponsibilityPayment at 0 as the default.
 */
namespace clEnum.cEnum
{
    public enum BillingItemType
    {
        TransactionResponsibilityPayment = 0,
        Charge = 1
    }
}
