/*
 * Maps four card networks to the leading digit of their card numbers.
 */
namespace clEnum.cEnum
{
    public enum IINCodes
    {
        Visa = 4,
        Mastercard = 5,
        Discover = 6,
        AmEx = 3
    }
}
