/*
 * One status, PUBLISH, valued 0, which is the enum's default.
 */
namespace clEnum.cEnum
{
    public enum ScheduleDurationStatus
    {
        PUBLISH = 0
    }
}
