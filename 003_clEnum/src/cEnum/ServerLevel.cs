/*
 * Two levels: Staging is 0, and so the default, and Dev is 1.
 */
namespace clEnum.cEnum
{
    public enum ServerLevel
    {
        Staging = 0,
        Dev = 1
    }
}
