/*
 * Day (0) and Boarding (1), with uppercase aliases sharing those values.
 */
namespace clEnum.cEnum
{
    public enum BoardingOrDay
    {
        Day = 0,
        Boarding = 1,
        BOARDING = Boarding,
        DAY = Day
    }
}
