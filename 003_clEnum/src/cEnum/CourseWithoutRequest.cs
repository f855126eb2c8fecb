/*
 * Declares a memberless enum; any value must come from a cast.
 */
namespace clEnum.cEnum
{
    public enum CourseWithoutRequest
    {
    }
}
