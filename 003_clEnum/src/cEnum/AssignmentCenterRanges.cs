/*
 * Declares an enum without named members, so values exist only as ints.
 */
namespace clEnum.cEnum
{
    public enum AssignmentCenterRanges
    {
    }
}
