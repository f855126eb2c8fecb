/*
 * Declares an enum with no members; callers can only cast ints.
 */
namespace clEnum.cEnum
{
    public enum BillingFamilySituation
    {
    }
}
