/*
 * One member, Amount, at 0, the same value as the default.
 */
namespace clEnum.cEnum
{
    public enum EnrollmentDepositFinancialAidMethod
    {
        Amount = 0
    }
}
