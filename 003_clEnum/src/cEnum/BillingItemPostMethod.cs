/*
 * Posting schedules numbered 0 to 2; Monthly is the default value.
 */
namespace clEnum.cEnum
{
    public enum BillingItemPostMethod
    {
        Monthly = 0,
        Annually = 1,
        PostDate = 2
    }
}
