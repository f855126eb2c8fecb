/*
 * Declares an enum with no named members; default(CSLogType) is 0.
 */
namespace clEnum.cEnum
{
    public enum CSLogType
    {
    }
}
