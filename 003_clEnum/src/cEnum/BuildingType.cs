/*
 * Dorm at 0, with Dormitory as a second name for it.
 */
namespace clEnum.cEnum
{
    public enum BuildingType
    {
        Dorm = 0,
        Dormitory = Dorm
    }
}
