/*
 * Turns gender and boarding-or-day enum values into the display labels stored with user records.
 * Both helpers return null for any enum value other than the two cases they handle, so callers
 * must be ready for a missing label.
 */
using quateBex;

namespace sellaRel.nUserManagement
{
    public static class Common
    {
        public static string BuildGender(clEnum.cEnum.Gender gender)
        {
            switch (gender)
            {
                case clEnum.cEnum.Gender.MALE:
                    return "Male";
                case clEnum.cEnum.Gender.FEMALE:
                    return "Female";
            }

            return null;
        }

        public static string BuildBoardingOrDay(clEnum.cEnum.BoardingOrDay boardingOrDay)
        {
            switch (boardingOrDay)
            {
                case clEnum.cEnum.BoardingOrDay.BOARDING:
                    return "Boarding";
                case clEnum.cEnum.BoardingOrDay.DAY:
                    return "Day";
            }

            return null;
        }

    } // end of class
}
