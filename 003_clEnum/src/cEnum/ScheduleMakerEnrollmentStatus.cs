/*
 * Four states: Done 0 and Enrolling 1, then two Error_ states at 2 and 3.
 */
namespace clEnum.cEnum
{
    public enum ScheduleMakerEnrollmentStatus
    {
        Done = 0,
        Enrolling = 1,
        Error_SectionNotFound = 2,
        Error_SectionIsFull = 3
    }
}
