/*
 * Declares a memberless enum; any value must be cast from an int.
 */
namespace clEnum.cEnum
{
    public enum AssignmentViews
    {
    }
}
