/*
 * Declares an enum without named members; default(BackgroundJobs) is 0.
 */
namespace clEnum.cEnum
{
    public enum BackgroundJobs
    {
    }
}
