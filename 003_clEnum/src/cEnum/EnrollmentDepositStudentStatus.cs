/*
 * Incoming at 0, the default, and Returning at 1.
 */
namespace clEnum.cEnum
{
    public enum EnrollmentDepositStudentStatus
    {
        Incoming = 0,
        Returning = 1
    }
}
