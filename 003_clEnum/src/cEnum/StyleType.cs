/*
 * One style, GLOBAL_STYLE, valued 4, so the default 0 is unnamed.
 */
namespace clEnum.cEnum
{
    public enum StyleType
    {
        GLOBAL_STYLE = 4
    }
}
