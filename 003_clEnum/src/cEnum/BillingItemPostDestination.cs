/*
 * Defines one member, Or, at 0, which is also the default.
 */
namespace clEnum.cEnum
{
    public enum BillingItemPostDestination
    {
        Or = 0
    }
}
