/*
 * Defines an enum with no members; only cast int values can be held.
 */
namespace clEnum.cEnum
{
    public enum BillingActionCategory
    {
    }
}
