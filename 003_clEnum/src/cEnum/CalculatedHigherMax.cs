/*
 * Declares a memberless enum, so only cast int values exist.
 */
namespace clEnum.cEnum
{
    public enum CalculatedHigherMax
    {
    }
}
