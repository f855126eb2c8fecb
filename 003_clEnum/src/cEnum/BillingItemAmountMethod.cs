/*
 * Four ways an amount is set, numbered 0 to 3; Single is the default.
 */
namespace clEnum.cEnum
{
    public enum BillingItemAmountMethod
    {
        Single = 0,
        Amount = 1,
        SourceAmount_Multiplier = 2,
        MaximumAmount_OR_SourceAmount_Multiplier = 3
    }
}
