/*
 * Names only AmountsByDate, at 0, which is also the default.
 */
namespace clEnum.cEnum
{
    public enum EnrollmentDepositAmountMethod
    {
        AmountsByDate = 0
    }
}
