/*
 * Three states: Enrolled 0, Enrolling 1 and AlternateInProgress 2.
 */
namespace clEnum.cEnum
{
    public enum StudentSectionEnrollmentStatus
    {
        Enrolled = 0,
        Enrolling = 1,
        AlternateInProgress = 2
    }
}
