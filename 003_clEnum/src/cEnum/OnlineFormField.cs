/*
 * Five form fields numbered 0 to 4, with FIRSTNAME as the default.
 */
namespace clEnum.cEnum
{
    public enum OnlineFormField
    {
        FIRSTNAME = 0,
        TRANSACT_ID = 1,
        TRANSACT_RESULT = 2,
        ISWAIVERED = 3,
        WAIVERED = 4
    }
}
