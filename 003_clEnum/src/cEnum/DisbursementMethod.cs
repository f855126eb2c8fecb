/*
 * Six disbursement methods numbered 0 to 5, with OnTermStart as the default.
 */
namespace clEnum.cEnum
{
    public enum DisbursementMethod
    {
        OnTermStart = 0,
        OnTheDate = 1,
        OnAccount = 2,
        DisbursementDaysDivided = 3,
        DisbursementDaysEach = 4,
        DisbursementDate = 5
    }
}
