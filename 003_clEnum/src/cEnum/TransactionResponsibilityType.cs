/*
 * Sixteen distinct responsibility kinds numbered 0 to 15, from Percentage to Resonsibility, with
 * no shared values.
 */
namespace clEnum.cEnum
{
    public enum TransactionResponsibilityType
    {
        Percentage = 0,
        OnAccount = 1,
        EvenSplit = 2,
        Amount = 3,
        Overrided = 4,
        Normal = 5,
        Student = 6,
        ManuallyEntered = 7,
        Statement = 8,
        Broken = 9,
        Collective = 10,
        Individual = 11,
        EntireRevenueCycle = 12,
        CustomAmounts = 13,
        Payer = 14,
        Resonsibility = 15
    }
}
