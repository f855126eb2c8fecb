/*
 * Names only Amount, at 0, which is also the default.
 */
namespace clEnum.cEnum
{
    public enum EnrollmentDepositFacultyMethod
    {
        Amount = 0
    }
}
