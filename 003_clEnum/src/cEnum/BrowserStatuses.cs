/*
 * Two statuses: Exception at 0, the default, and Warn at 1.
 */
namespace clEnum.cEnum
{
    public enum BrowserStatuses
    {
        Exception = 0,
        Warn = 1
    }
}
