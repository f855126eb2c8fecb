/*
 * Declares no members, so only unnamed values such as the default 0 exist.
 */
namespace clEnum.cEnum
{
    public enum LateFeeDueDateType
    {
    }
}
